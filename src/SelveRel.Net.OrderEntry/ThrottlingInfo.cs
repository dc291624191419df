/*
 * Reads and writes one ThrottlingInfo group inside a MessageData starting at offset_: nullable
 * ints at 0 and 4, then a nested method-info array whose header starts at 8 and fills the rest of
 * the 16 bytes.
 */
using SelveRel.Net.Core;


namespace SelveRel.Net.OrderEntry
{
	public struct ThrottlingInfo
	{
		public ThrottlingInfo(MessageData data, int offset)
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

		public ThrottlingMethodInfoArray ThrottlingMethods
		{
			get { return new ThrottlingMethodInfoArray(data_, offset_ + 8); }
		}

		private MessageData data_;
		private int offset_;
	}
}
