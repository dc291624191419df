/*
 * Views one 20-byte group in a MessageData at offset_: nullable ints at 0, 4 and 8, then a nested
 * extended method-info array whose header fills bytes 12 to 19.
 */
using SelveRel.Net.Core;


namespace SelveRel.Net.OrderEntry
{
	public struct ThrottlingInfoEx
	{
		public ThrottlingInfoEx(MessageData data, int offset)
		{
			data_ = data;
			offset_ = offset;
		}

		public int? SessionsPerAccount
		{
			get { return data_.GetIntNull(offset_); }
			set { data_.SetIntNull(offset_, value); }
		}

		public int? RequestsPerSecond
		{
			get { return data_.GetIntNull(offset_ + 4); }
			set { data_.SetIntNull(offset_ + 4, value); }
		}

		public int? ConcurrentRequestCount
		{
			get { return data_.GetIntNull(offset_ + 8); }
			set { data_.SetIntNull(offset_ + 8, value); }
		}

		public ThrottlingMethodInfoExArray ThrottlingMethods
		{
			// The array view is built again on each access and holds only the buffer and the
			// offset.
			get { return new ThrottlingMethodInfoExArray(data_, offset_ + 12); }
		}

		private MessageData data_;
		private int offset_;
	}
}
