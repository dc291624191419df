/*
 * Presents a run of 4-byte nullable uint items in a MessageData buffer as nullable RejectReason
 * values. The view stores the buffer, the array header offset and a required minor version, and
 * each access first checks that version against the message's own.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.QuoteFeed
{
	//-----------------------------------------------------------
	//RejectReason array
	//-----------------------------------------------------------

	public struct RejectReasonNullArray
	{
		//-----------------------------------------------------------
		//Data
		//-----------------------------------------------------------

		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_, protocolMinorVersion_;

		//-----------------------------------------------------------
		//Constructor
		//-----------------------------------------------------------

		public RejectReasonNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;

			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		//-----------------------------------------------------------
		//Resize
		//-----------------------------------------------------------

		public void Resize(int length)
		{
			// Below the required version nothing is resized and no error is raised.
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray(offset_, length, 4);
		}

		//-----------------------------------------------------------
		//Properties
		//-----------------------------------------------------------

		public int Length { get { return protocolMinorVersion_ <= data_.ProtocolMinorVersion ? data_.GetArrayLength(offset_) : 0; } }
		public RejectReason? this[int index]
		{
			get
			{
				// Reading an array the message version lacks throws, while Length reports 0 for
				// the same case.
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of enums cannot be obtained due to protocol version: RejectReason");

				var itemOffset = data_.GetArrayItemOffset(offset_, index);
				// A null item stays null in the result instead of becoming the enum value for 0.
				var value = data_.GetUIntNull(itemOffset);

				return value != null ? (RejectReason)value.Value : (RejectReason?)null;
			}
			set
			{
				// Writes are dropped silently when the version check fails, matching Resize.
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return;

				var itemOffset = data_.GetArrayItemOffset(offset_, index);
				data_.SetUIntNull(itemOffset, value != null ? (uint)value.Value : (uint?)null);
			}
		}
	}
}
