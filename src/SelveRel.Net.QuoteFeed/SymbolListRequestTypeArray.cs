/*
 * Presents a run of 4-byte uint items in a MessageData buffer as SymbolListRequestType values. The
 * view keeps the buffer, the array header offset and a required minor version, and every access
 * compares that version with the message's own ProtocolMinorVersion first.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.QuoteFeed
{
	//-----------------------------------------------------------
	//SymbolListRequestType array
	//-----------------------------------------------------------

	public struct SymbolListRequestTypeArray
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

		public SymbolListRequestTypeArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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
			// Skipped without error when the message's minor version is lower than the one this
			// view requires.
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray(offset_, length, 4);
		}

		//-----------------------------------------------------------
		//Properties
		//-----------------------------------------------------------

		public int Length { get { return protocolMinorVersion_ <= data_.ProtocolMinorVersion ? data_.GetArrayLength(offset_) : 0; } }
		public SymbolListRequestType this[int index]
		{
			get
			{
				// The getter throws on an unsupported version, while the setter below silently
				// does nothing.
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of enums cannot be obtained due to protocol version: SymbolListRequestType");

				var itemOffset = data_.GetArrayItemOffset(offset_, index);
				// The raw uint is cast to the enum with no check that it names a defined member.
				return (SymbolListRequestType)data_.GetUInt(itemOffset);
			}
			set
			{
				// Ignoring the write keeps the buffer unchanged for messages at older versions.
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return;

				var itemOffset = data_.GetArrayItemOffset(offset_, index);
				data_.SetUInt(itemOffset, (uint)value);
			}
		}
	}
}
