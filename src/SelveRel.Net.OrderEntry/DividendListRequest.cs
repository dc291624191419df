namespace SelveRel.Net.OrderEntry
{
	using System;
	using System.IO;
	using SelveRel.Net.Core;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("messagesgen.exe", "10.56.0.326")]
	public struct DividendListRequest
	{
		private MessageInfo info_;
		private MessageData data_;
		public static implicit operator Request(DividendListRequest message) { return new Request(message.Info, message.Data); }
		public static implicit operator Message(DividendListRequest message) { return new Message(message.Info, message.Data); }
		public DividendListRequest(int i) { info_ = Info.DividendListRequest; data_ = Info.DividendListRequest.CreateData(); }
		public DividendListRequest(MessageInfo info, MessageData data) { if (!info.Is(Info.DividendListRequest)) throw new Exception("Invalid message type cast operation"); info_ = info; data_ = data; }
		public string Id { get { return data_.GetString(8); } set { data_.SetString(8, value); } }
		public int GetIdLength() { return data_.GetStringLength(8); }
		public void SetId(char[] value, int offset, int count) { data_.SetString(8, value, offset, count); }
		public void GetId(char[] value, int offset) { data_.GetString(8, value, offset); }
		public void ReadId(Stream stream, int size) { data_.ReadString(8, stream, size); }
		public void WriteId(Stream stream) { data_.WriteString(8, stream); }
		public MessageInfo Info { get { return info_; } }
		public MessageData Data { get { return data_; } }
		public DividendListRequest Clone() { var data = data_.Clone(); return new DividendListRequest(info_, data); }
		public void Reset() { data_.Reset(info_.MinSize); }
		public override string ToString() { return data_.ToString(info_); }
	}
}
