/*
 * Wraps a MessageData buffer as a Reject response, exposing a request id string at offset 8, a
 * 4-byte RejectReason at 16 and an optional Unicode text at 20. The struct holds only the message
 * info and buffer, so each property reads or writes the buffer directly.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.QuoteFeed
{
	//-----------------------------------------------------------
	//Reject
	//-----------------------------------------------------------

	public struct Reject
	{
		//-----------------------------------------------------------
		//Data
		//-----------------------------------------------------------

		private MessageInfo info_;
		private MessageData data_;

		//-----------------------------------------------------------
		//Converting
		//-----------------------------------------------------------

		public static implicit operator Response(Reject message) { return new Response(message.Info, message.Data); }
		public static implicit operator Message(Reject message) { return new Message(message.Info, message.Data); }
		/// <summary>
		/// The int argument is not read; this overload only creates an empty buffer from the Reject
		/// message info.
		/// </summary>
		public Reject(int i) { info_ = QuoteFeed.Info.Reject; data_ = info_.CreateData(); }
		public Reject(MessageInfo info, MessageData data)
		{
			// Refuses info of any other message type, since the offsets below only fit this
			// layout.
			if (!info.Is(QuoteFeed.Info.Reject)) throw new Exception("Invalid message type cast operation");

			info_ = info; data_ = data;
		}

		//-----------------------------------------------------------
		//Properties
		//-----------------------------------------------------------

		public string RequestId { get { return data_.GetString(8); } set { data_.SetString(8, value); } }
		public int GetRequestIdLength() { return data_.GetStringLength(8); }
		public void SetRequestId(char[] value, int offset, int count) { data_.SetString(8, value, offset, count); }
		public void GetRequestId(char[] value, int offset) { data_.GetString(8, value, offset); }
		public void ReadRequestId(System.IO.Stream stream, int size) { data_.ReadString(8, stream, size); }
		public void WriteRequestId(System.IO.Stream stream) { data_.WriteString(8, stream); }
		/// <summary>
		/// Stored as a raw uint and cast back without a range check.
		/// </summary>
		public RejectReason Reason { get { return (RejectReason)data_.GetUInt(16); } set { data_.SetUInt(16, (uint)value); } }
		/// <summary>
		/// Text may be null; the property uses the UStringNull accessors.
		/// </summary>
		public string Text { get { return data_.GetUStringNull(20); } set { data_.SetUStringNull(20, value); } }
		public int? GetTextLength() { return data_.GetUStringNullLength(20); }
		/// <summary>
		/// Writes count chars of value starting at offset through SetUString; the Text property is
		/// the way to store null.
		/// </summary>
		public void SetText(char[] value, int offset, int count) { data_.SetUString(20, value, offset, count); }
		public void GetText(char[] value, int offset) { data_.GetUString(20, value, offset); }
		public void ReadText(System.IO.Stream stream, int size) { data_.ReadUString(20, stream, size); }
		public void WriteText(System.IO.Stream stream) { data_.WriteUString(20, stream); }

		public MessageInfo Info { get { return info_; } }
		public MessageData Data { get { return data_; } }

		/// <summary>
		/// Copies the buffer with data_.Clone and wraps it with the same info, so the copy passes
		/// the type check.
		/// </summary>
		public Reject Clone()
		{
			var clone = data_.Clone();
			return new Reject(info_, clone);
		}
		public void Reset()
		{
			data_.Reset(info_.MinSize);
		}

		public override string ToString() { return data_.ToString(info_); }
	}
}
