namespace SelveRel.Net.OrderEntry
{
	using System;
	using System.IO;
	using SelveRel.Net.Core;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("messagesgen.exe", "10.56.0.326")]
	public struct SplitListReport
	{
		private MessageInfo info_;
		private MessageData data_;
		public static implicit operator Response(SplitListReport message) { return new Response(message.Info, message.Data); }
		public static implicit operator Message(SplitListReport message) { return new Message(message.Info, message.Data); }
		public SplitListReport(int i) { info_ = Info.SplitListReport; data_ = Info.SplitListReport.CreateData(); }
		public SplitListReport(MessageInfo info, MessageData data) { if (!info.Is(Info.SplitListReport)) throw new Exception("Invalid message type cast operation"); info_ = info; data_ = data; }
		public string RequestId { get { return data_.GetString(8); } set { data_.SetString(8, value); } }
		public int GetRequestIdLength() { return data_.GetStringLength(8); }
		public void SetRequestId(char[] value, int offset, int count) { data_.SetString(8, value, offset, count); }
		public void GetRequestId(char[] value, int offset) { data_.GetString(8, value, offset); }
		public void ReadRequestId(Stream stream, int size) { data_.ReadString(8, stream, size); }
		public void WriteRequestId(Stream stream) { data_.WriteString(8, stream); }
		public SplitArray SplitList { get { return new SplitArray(data_, 16); } }
		public MessageInfo Info { get { return info_; } }
		public MessageData Data { get { return data_; } }
		public SplitListReport Clone() { var data = data_.Clone(); return new SplitListReport(info_, data); }
		public void Reset() { data_.Reset(info_.MinSize); }
		public override string ToString() { return data_.ToString(info_); }
	}
}
