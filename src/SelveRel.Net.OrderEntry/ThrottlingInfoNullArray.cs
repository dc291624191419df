/*
 * Holds an array of four-byte slots that point at separately allocated 16-byte ThrottlingInfo
 * groups. It uses the same minor-version gate as the other group arrays.
 */
using System;
using SelveRel.Net.Core;


namespace SelveRel.Net.OrderEntry
{
	public struct ThrottlingInfoNullArray
	{
		public ThrottlingInfoNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;
			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		/// <summary>
		/// Only the four-byte slots are resized; the groups behind them come from New.
		/// </summary>
		public void Resize(int length)
		{
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray(offset_, length, 4);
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

		/// <summary>
		/// Allocates a 16-byte group for the slot at index through NewGroup and returns a direct
		/// ThrottlingInfo view at the offset NewGroup returns.
		/// </summary>
		public ThrottlingInfo New(int index)
		{
			int elementOffset = data_.GetArrayItemOffset(offset_, index);
			int groupOffset = data_.NewGroup(elementOffset, 16);
			return new ThrottlingInfo(data_, groupOffset);
		}

		public ThrottlingInfoNull this[int index]
		{
			get
			{
				// Throws on an older message, whereas Length returns 0 and Resize does nothing.
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of groups cannot be obtained due to protocol version: ThrottlingInfo");

				int elementOffset = data_.GetArrayItemOffset(offset_, index);
				return new ThrottlingInfoNull(data_, elementOffset);
			}
		}

		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;
	}
}
