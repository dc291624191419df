/*
 * Wraps a four-byte slot at offset_ that is 0 when no ThrottlingMethodInfoEx group exists, or else
 * holds that group's offset. Method, RequestsPerSecond and ConcurrentRequestCount each resolve the
 * slot on every call, so they throw on an empty slot; HasValue lets callers check first.
 */
using System;
using SelveRel.Net.Core;


namespace SelveRel.Net.OrderEntry
{
	public struct ThrottlingMethodInfoExNull
	{
		public ThrottlingMethodInfoExNull(MessageData data, int offset)
		{
			data_ = data;
			offset_ = offset;
		}

		public bool HasValue
		{
			get { return data_.GetInt(offset_) != 0; }
		}

		public ThrottlingMethodInfoEx Value
		{
			get { return new ThrottlingMethodInfoEx(data_, GetDataOffset()); }
		}

		public ThrottlingMethod Method
		{
			// The slot is followed first, so with a slot holding 200 the method word is read at
			// 200 and ConcurrentRequestCount at 208.
			get { return (ThrottlingMethod) (int) data_.GetUInt(GetDataOffset()); }
			set { data_.SetUInt(GetDataOffset(), (uint) (int) value); }
		}

		public int? RequestsPerSecond
		{
			get { return data_.GetIntNull(GetDataOffset() + 4); }
			set { data_.SetIntNull(GetDataOffset() + 4, value); }
		}

		public int? ConcurrentRequestCount
		{
			get { return data_.GetIntNull(GetDataOffset() + 8); }
			set { data_.SetIntNull(GetDataOffset() + 8, value); }
		}


		private int GetDataOffset()
		{
			int dataOffset = data_.GetInt(offset_);

			if (dataOffset == 0)
				throw new Exception("Group is not allocated");

			return dataOffset;
		}

		private MessageData data_;
		private int offset_;
	}
}
