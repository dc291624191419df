/*
 * Exposes an array of 20-byte ThrottlingInfoEx groups stored in a MessageData. The array is usable
 * only when the message's protocol minor version reaches protocolMinorVersion_.
 */
using System;
using SelveRel.Net.Core;


namespace SelveRel.Net.OrderEntry
{
	public struct ThrottlingInfoExArray
	{
		public ThrottlingInfoExArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;
			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		/// <summary>
		/// Resizing is skipped without error on an older message; 20 matches the ThrottlingInfoEx
		/// group size.
		/// </summary>
		public void Resize(int length)
		{
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray(offset_, length, 20);
		}

		public int Length
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return 0;

				return data_.GetArrayLength(offset_);
			}
		}

		public ThrottlingInfoEx this[int index]
		{
			get
			{
				// Unlike Length, which reports 0 for an older message, indexing throws.
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of groups cannot be obtained due to protocol version: ThrottlingInfoEx");

				int elementOffset = data_.GetArrayItemOffset(offset_, index);
				return new ThrottlingInfoEx(data_, elementOffset);
			}
		}

		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;
	}
}
