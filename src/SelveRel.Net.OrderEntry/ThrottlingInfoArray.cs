/*
 * Exposes an array of 16-byte ThrottlingInfo groups stored in a MessageData. The array is usable
 * only when the message's protocol minor version reaches protocolMinorVersion_.
 */
using System;
using SelveRel.Net.Core;


namespace SelveRel.Net.OrderEntry
{
	public struct ThrottlingInfoArray
	{
		public ThrottlingInfoArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;
			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		/// <summary>
		/// Does nothing when the message's minor version is below the required one; otherwise each
		/// element gets 16 bytes, the ThrottlingInfo group size.
		/// </summary>
		public void Resize(int length)
		{
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray(offset_, length, 16);
		}

		public int Length
		{
			get
			{
				// A message older than the required minor version reads as an empty array rather
				// than throwing.
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return 0;

				return data_.GetArrayLength(offset_);
			}
		}

		public ThrottlingInfo this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of groups cannot be obtained due to protocol version: ThrottlingInfo");

				int elementOffset = data_.GetArrayItemOffset(offset_, index);
				return new ThrottlingInfo(data_, elementOffset);
			}
		}

		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;
	}
}
