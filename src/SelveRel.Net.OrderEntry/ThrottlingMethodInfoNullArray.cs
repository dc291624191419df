/*
 * Manages an array of four-byte slots, each 0 or the offset of an 8-byte ThrottlingMethodInfo
 * group. New allocates a group for a slot, and the indexer returns the nullable wrapper.
 */
using System;
using SelveRel.Net.Core;


namespace SelveRel.Net.OrderEntry
{
	public struct ThrottlingMethodInfoNullArray
	{
		public ThrottlingMethodInfoNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;
			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		/// <summary>
		/// Resizes only the slot array, at 4 bytes per element; on an older message nothing
		/// changes.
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
		/// NewGroup receives the slot offset and the 8-byte group size, and the offset it returns
		/// becomes the view's base.
		/// </summary>
		public ThrottlingMethodInfo New(int index)
		{
			int elementOffset = data_.GetArrayItemOffset(offset_, index);
			int groupOffset = data_.NewGroup(elementOffset, 8);
			return new ThrottlingMethodInfo(data_, groupOffset);
		}

		public ThrottlingMethodInfoNull this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of groups cannot be obtained due to protocol version: ThrottlingMethodInfo");

				int elementOffset = data_.GetArrayItemOffset(offset_, index);
				return new ThrottlingMethodInfoNull(data_, elementOffset);
			}
		}

		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;
	}
}
