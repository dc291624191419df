namespace SelveRel.Net.OrderEntry
{
	using System;
	using System.IO;
	using SelveRel.Net.Core;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("messagesgen.exe", "10.56.0.326")]
	public struct NewOrderSingleGroup
	{
		private MessageData data_;
		private int offset_;
		public NewOrderSingleGroup(MessageData data, int offset) { data_ = data; offset_ = offset; }
		public string ClOrdId { get { return data_.GetString(offset_); } set { data_.SetString(offset_, value); } }
		public int GetClOrdIdLength() { return data_.GetStringLength(offset_); }
		public void SetClOrdId(char[] value, int offset, int count) { data_.SetString(offset_, value, offset, count); }
		public void GetClOrdId(char[] value, int offset) { data_.GetString(offset_, value, offset); }
		public void ReadClOrdId(Stream stream, int size) { data_.ReadString(offset_, stream, size); }
		public void WriteClOrdId(Stream stream) { data_.WriteString(offset_, stream); }
		public OrderType Type { get { return (OrderType)data_.GetUInt(offset_ + 8); } set { data_.SetUInt(offset_ + 8, (uint)value); } }
		public OrderSide Side { get { return (OrderSide)data_.GetUInt(offset_ + 12); } set { data_.SetUInt(offset_ + 12, (uint)value); } }
		public double Qty { get { return data_.GetDouble(offset_ + 16); } set { data_.SetDouble(offset_ + 16, value); } }
		public double? MaxVisibleQty { get { return data_.GetDoubleNull(offset_ + 24); } set { data_.SetDoubleNull(offset_ + 24, value); } }
		public double? Price { get { return data_.GetDoubleNull(offset_ + 32); } set { data_.SetDoubleNull(offset_ + 32, value); } }
		public double? StopPrice { get { return data_.GetDoubleNull(offset_ + 40); } set { data_.SetDoubleNull(offset_ + 40, value); } }
		public OrderTimeInForce? TimeInForce { get { var value = data_.GetUIntNull(offset_ + 48); return value.HasValue ? (OrderTimeInForce?)value.Value : null; } set { data_.SetUIntNull(offset_ + 48, value != null ? (uint)value.Value : (uint?)null); } }
		public DateTime? ExpireTime { get { return data_.GetDateTimeNull(offset_ + 52); } set { data_.SetDateTimeNull(offset_ + 52, value); } }
		public double? StopLoss { get { return data_.GetDoubleNull(offset_ + 60); } set { data_.SetDoubleNull(offset_ + 60, value); } }
		public double? TakeProfit { get { return data_.GetDoubleNull(offset_ + 68); } set { data_.SetDoubleNull(offset_ + 68, value); } }
		public OrderFlags Flags { get { return (OrderFlags)data_.GetUInt(offset_ + 76); } set { data_.SetUInt(offset_ + 76, (uint)value); } }
		public string Comment { get { return data_.GetUStringNull(offset_ + 80); } set { data_.SetUStringNull(offset_ + 80, value); } }
		public int? GetCommentLength() { return data_.GetUStringNullLength(offset_ + 80); }
		public void SetComment(char[] value, int offset, int count) { data_.SetUString(offset_ + 80, value, offset, count); }
		public void GetComment(char[] value, int offset) { data_.GetUString(offset_ + 80, value, offset); }
		public void ReadComment(Stream stream, int size) { data_.ReadUString(offset_ + 80, stream, size); }
		public void WriteComment(Stream stream) { data_.WriteUString(offset_ + 80, stream); }
		public string Tag { get { return data_.GetUStringNull(offset_ + 88); } set { data_.SetUStringNull(offset_ + 88, value); } }
		public int? GetTagLength() { return data_.GetUStringNullLength(offset_ + 88); }
		public void SetTag(char[] value, int offset, int count) { data_.SetUString(offset_ + 88, value, offset, count); }
		public void GetTag(char[] value, int offset) { data_.GetUString(offset_ + 88, value, offset); }
		public void ReadTag(Stream stream, int size) { data_.ReadUString(offset_ + 88, stream, size); }
		public void WriteTag(Stream stream) { data_.WriteUString(offset_ + 88, stream); }
		public int? Magic { get { return data_.GetIntNull(offset_ + 96); } set { data_.SetIntNull(offset_ + 96, value); } }
		public double? Slippage { get { return data_.GetDoubleNull(offset_ + 100); } set { data_.SetDoubleNull(offset_ + 100, value); } }
		public ConditionalOrderFlags? ConditionalFlags { get { var value = data_.GetUIntNull(offset_ + 108); return value.HasValue ? (ConditionalOrderFlags?)value.Value : null; } set { data_.SetUIntNull(offset_ + 108, value != null ? (uint)value.Value : (uint?)null); } }
	}
}
