/*
 * Exposes an array of 8-byte ThrottlingMethodInfo groups in a MessageData. ThrottlingInfo reaches
 * it at its offset 8 with the default minor version 0.
 */
using System;
using SelveRel.Net.Core;


namespace SelveRel.Net.OrderEntry
{
	public struct ThrottlingMethodInfoArray
	{
		public ThrottlingMethodInfoArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;
			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		/// <summary>
		/// Each element takes 8 bytes: the method word plus the nullable int.
		/// </summary>
		public void Resize(int length)
		{
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray(offset_, length, 8);
		}

		public int Length
		{
			get
			{
				// With the default protocolMinorVersion_ of 0, this gate passes for any message
				// whose minor version is 0 or more.
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return 0;

				return data_.GetArrayLength(offset_);
			}
		}

		public ThrottlingMethodInfo this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of groups cannot be obtained due to protocol version: ThrottlingMethodInfo");

				int elementOffset = data_.GetArrayItemOffset(offset_, index);
				return new ThrottlingMethodInfo(data_, elementOffset);
			}
		}

		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;
	}
}
