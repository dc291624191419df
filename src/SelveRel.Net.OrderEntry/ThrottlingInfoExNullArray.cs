/*
 * Manages an array of four-byte slots, each either 0 or the offset of a separately allocated
 * 20-byte ThrottlingInfoEx group. The indexer returns a nullable wrapper over a slot, and New
 * allocates the group behind one.
 */
using System;
using SelveRel.Net.Core;


namespace SelveRel.Net.OrderEntry
{
	public struct ThrottlingInfoExNullArray
	{
		public ThrottlingInfoExNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;
			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		/// <summary>
		/// Element size is 4 because only the slot is stored inline, not the 20-byte group.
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
		/// Asks NewGroup for a 20-byte group tied to the slot at index and returns a plain view at
		/// the offset it gives back, so fields can be set without going through the nullable
		/// wrapper.
		/// </summary>
		public ThrottlingInfoEx New(int index)
		{
			int elementOffset = data_.GetArrayItemOffset(offset_, index);
			int groupOffset = data_.NewGroup(elementOffset, 20);
			return new ThrottlingInfoEx(data_, groupOffset);
		}

		public ThrottlingInfoExNull this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of groups cannot be obtained due to protocol version: ThrottlingInfoEx");

				int elementOffset = data_.GetArrayItemOffset(offset_, index);
				return new ThrottlingInfoExNull(data_, elementOffset);
			}
		}

		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;
	}
}
