/*
 * Wraps a four-byte slot at offset_ that holds 0 when no ThrottlingInfo group is present, or else
 * that group's offset in the MessageData. Each accessor below resolves the slot anew and throws
 * while it is 0, so test HasValue before reading or writing.
 */
using System;
using SelveRel.Net.Core;


namespace SelveRel.Net.OrderEntry
{
	public struct ThrottlingInfoNull
	{
		public ThrottlingInfoNull(MessageData data, int offset)
		{
			data_ = data;
			offset_ = offset;
		}

		public bool HasValue
		{
			get { return data_.GetInt(offset_) != 0; }
		}

		public ThrottlingInfo Value
		{
			get { return new ThrottlingInfo(data_, GetDataOffset()); }
		}

		public int? SessionsPerAccount
		{
			get { return data_.GetIntNull(GetDataOffset()); }
			set { data_.SetIntNull(GetDataOffset(), value); }
		}

		public int? RequestsPerSecond
		{
			get { return data_.GetIntNull(GetDataOffset() + 4); }
			set { data_.SetIntNull(GetDataOffset() + 4, value); }
		}

		public ThrottlingMethodInfoArray ThrottlingMethods
		{
			get { return new ThrottlingMethodInfoArray(data_, GetDataOffset() + 8); }
		}


		/// <summary>
		/// Offset 0 is treated as the absent marker, so a group stored at 0 would read as missing.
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
