/*
 * Views one 8-byte group in a MessageData: the throttling method is stored as an unsigned int at
 * offset_, followed by a nullable requests-per-second int at 4.
 */
using SelveRel.Net.Core;


namespace SelveRel.Net.OrderEntry
{
	public struct ThrottlingMethodInfo
	{
		public ThrottlingMethodInfo(MessageData data, int offset)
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

		private MessageData data_;
		private int offset_;
	}
}
