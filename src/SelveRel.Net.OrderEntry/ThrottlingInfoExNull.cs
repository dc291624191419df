/*
 * Wraps a four-byte slot at offset_ that holds either 0, meaning no group, or the offset of a
 * ThrottlingInfoEx group elsewhere in the MessageData. Every field accessor resolves that slot
 * again through GetDataOffset, so reading or writing an unset group throws; check HasValue first,
 * or take Value once for repeated access.
 */
using System;
using SelveRel.Net.Core;


namespace SelveRel.Net.OrderEntry
{
	public struct ThrottlingInfoExNull
	{
		public ThrottlingInfoExNull(MessageData data, int offset)
		{
			data_ = data;
			offset_ = offset;
		}

		public bool HasValue
		{
			get { return data_.GetInt(offset_) != 0; }
		}

		public ThrottlingInfoEx Value
		{
			get { return new ThrottlingInfoEx(data_, GetDataOffset()); }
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

		public int? ConcurrentRequestCount
		{
			get { return data_.GetIntNull(GetDataOffset() + 8); }
			set { data_.SetIntNull(GetDataOffset() + 8, value); }
		}

		public ThrottlingMethodInfoExArray ThrottlingMethods
		{
			get { return new ThrottlingMethodInfoExArray(data_, GetDataOffset() + 12); }
		}


		/// <summary>
		/// Follows the slot to the group; for example, a slot holding 96 puts RequestsPerSecond at
		/// 100 and the method array at 108.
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
