/*
 * Wraps a four-byte slot at offset_ that is 0 when no ThrottlingMethodInfo group exists, or else
 * holds that group's offset. Each field accessor resolves the slot anew and throws while it is 0;
 * Value returns a direct view for repeated access.
 */
using System;
using SelveRel.Net.Core;


namespace SelveRel.Net.OrderEntry
{
	public struct ThrottlingMethodInfoNull
	{
		public ThrottlingMethodInfoNull(MessageData data, int offset)
		{
			data_ = data;
			offset_ = offset;
		}

		public bool HasValue
		{
			get { return data_.GetInt(offset_) != 0; }
		}

		public ThrottlingMethodInfo Value
		{
			get { return new ThrottlingMethodInfo(data_, GetDataOffset()); }
		}

		public ThrottlingMethod Method
		{
			get { return (ThrottlingMethod) (int) data_.GetUInt(GetDataOffset()); }
			set { data_.SetUInt(GetDataOffset(), (uint) (int) value); }
		}

		public int? RequestsPerSecond
		{
			get { return data_.GetIntNull(GetDataOffset() + 4); }
			set { data_.SetIntNull(GetDataOffset() + 4, value); }
		}


		/// <summary>
		/// A slot holding 40 places Method at 40 and RequestsPerSecond at 44.
		/// </summary>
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
