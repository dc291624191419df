namespace SelveRel.Net.OrderEntry
{
	using System;
	using System.IO;
	using SelveRel.Net.Core;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("messagesgen.exe", "10.56.0.326")]
	public struct MergerAndAcquisitionListRequest
	{
		private MessageInfo info_;
		private MessageData data_;
		public static implicit operator Request(MergerAndAcquisitionListRequest message) { return new Request(message.Info, message.Data); }
		public static implicit operator Message(MergerAndAcquisitionListRequest message) { return new Message(message.Info, message.Data); }
		public MergerAndAcquisitionListRequest(int i) { info_ = Info.MergerAndAcquisitionListRequest; data_ = Info.MergerAndAcquisitionListRequest.CreateData(); }
		public MergerAndAcquisitionListRequest(MessageInfo info, MessageData data) { if (!info.Is(Info.MergerAndAcquisitionListRequest)) throw new Exception("Invalid message type cast operation"); info_ = info; data_ = data; }
		public string Id { get { return data_.GetString(8); } set { data_.SetString(8, value); } }
		public int GetIdLength() { return data_.GetStringLength(8); }
		public void SetId(char[] value, int offset, int count) { data_.SetString(8, value, offset, count); }
		public void GetId(char[] value, int offset) { data_.GetString(8, value, offset); }
		public void ReadId(Stream stream, int size) { data_.ReadString(8, stream, size); }
		public void WriteId(Stream stream) { data_.WriteString(8, stream); }
		public MessageInfo Info { get { return info_; } }
		public MessageData Data { get { return data_; } }
		public MergerAndAcquisitionListRequest Clone() { var data = data_.Clone(); return new MergerAndAcquisitionListRequest(info_, data); }
		public void Reset() { data_.Reset(info_.MinSize); }
		public override string ToString() { return data_.ToString(info_); }
	}
}
