/*
 * Exposes an array of 12-byte ThrottlingMethodInfoEx groups in a MessageData. ThrottlingInfoEx
 * reaches it at its offset 12 with the default minor version 0.
 */
using System;
using SelveRel.Net.Core;


namespace SelveRel.Net.OrderEntry
{
	public struct ThrottlingMethodInfoExArray
	{
		public ThrottlingMethodInfoExArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;
			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		/// <summary>
		/// Resizing is skipped without error on an older message; 12 is the group size of
		/// ThrottlingMethodInfoEx.
		/// </summary>
		public void Resize(int length)
		{
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray(offset_, length, 12);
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

		public ThrottlingMethodInfoEx this[int index]
		{
			get
			{
				// Indexing an array that the message's version lacks throws instead of returning
				// an empty view.
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of groups cannot be obtained due to protocol version: ThrottlingMethodInfoEx");

				int elementOffset = data_.GetArrayItemOffset(offset_, index);
				return new ThrottlingMethodInfoEx(data_, elementOffset);
			}
		}

		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;
	}
}
