namespace SelveRel.Net.OrderEntry
{
	using System;
	using System.IO;
	using SelveRel.Net.Core;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("messagesgen.exe", "10.56.0.326")]
	public struct MergerAndAcquisitionListReport
	{
		private MessageInfo info_;
		private MessageData data_;
		public static implicit operator Response(MergerAndAcquisitionListReport message) { return new Response(message.Info, message.Data); }
		public static implicit operator Message(MergerAndAcquisitionListReport message) { return new Message(message.Info, message.Data); }
		public MergerAndAcquisitionListReport(int i) { info_ = Info.MergerAndAcquisitionListReport; data_ = Info.MergerAndAcquisitionListReport.CreateData(); }
		public MergerAndAcquisitionListReport(MessageInfo info, MessageData data) { if (!info.Is(Info.MergerAndAcquisitionListReport)) throw new Exception("Invalid message type cast operation"); info_ = info; data_ = data; }
		public string RequestId { get { return data_.GetString(8); } set { data_.SetString(8, value); } }
		public int GetRequestIdLength() { return data_.GetStringLength(8); }
		public void SetRequestId(char[] value, int offset, int count) { data_.SetString(8, value, offset, count); }
		public void GetRequestId(char[] value, int offset) { data_.GetString(8, value, offset); }
		public void ReadRequestId(Stream stream, int size) { data_.ReadString(8, stream, size); }
		public void WriteRequestId(Stream stream) { data_.WriteString(8, stream); }
		public MergerAndAcquisitionArray MergerAndAcquisitionList { get { return new MergerAndAcquisitionArray(data_, 16); } }
		public MessageInfo Info { get { return info_; } }
		public MessageData Data { get { return data_; } }
		public MergerAndAcquisitionListReport Clone() { var data = data_.Clone(); return new MergerAndAcquisitionListReport(info_, data); }
		public void Reset() { data_.Reset(info_.MinSize); }
		public override string ToString() { return data_.ToString(info_); }
	}
}
