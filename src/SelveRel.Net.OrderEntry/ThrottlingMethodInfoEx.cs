/*
 * Views one 12-byte group in a MessageData: the throttling method as an unsigned int at offset_,
 * then nullable ints for requests per second at 4 and concurrent requests at 8.
 */
using SelveRel.Net.Core;


namespace SelveRel.Net.OrderEntry
{
	public struct ThrottlingMethodInfoEx
	{
		public ThrottlingMethodInfoEx(MessageData data, int offset)
		{
			data_ = data;
			offset_ = offset;
		}

		public ThrottlingMethod Method
		{
			get { return (ThrottlingMethod) (int) data_.GetUInt(offset_); }
			set { data_.SetUInt(offset_, (uint) (int) value); }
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

		private MessageData data_;
		private int offset_;
	}
}
