/*
 * Manages an array of four-byte slots, each 0 or the offset of a 12-byte ThrottlingMethodInfoEx
 * group that New allocates on demand. The indexer wraps a slot in ThrottlingMethodInfoExNull.
 */
using System;
using SelveRel.Net.Core;


namespace SelveRel.Net.OrderEntry
{
	public struct ThrottlingMethodInfoExNullArray
	{
		public ThrottlingMethodInfoExNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;
			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		/// <summary>
		/// 4 is the slot size, not the 12-byte group size used by New.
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
		/// Gets the slot's offset for index, has NewGroup allocate 12 bytes against it, and returns
		/// a plain view over the group offset that NewGroup returns.
		/// </summary>
		public ThrottlingMethodInfoEx New(int index)
		{
			int elementOffset = data_.GetArrayItemOffset(offset_, index);
			int groupOffset = data_.NewGroup(elementOffset, 12);
			return new ThrottlingMethodInfoEx(data_, groupOffset);
		}

		public ThrottlingMethodInfoExNull this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of groups cannot be obtained due to protocol version: ThrottlingMethodInfoEx");

				int elementOffset = data_.GetArrayItemOffset(offset_, index);
				return new ThrottlingMethodInfoExNull(data_, elementOffset);
			}
		}

		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;
	}
}
