using SelveRel.Net.Core;

using System;

namespace SelveRel.Net.TradeCapture
{
    /// <summary>
    /// TriggerHistorySubscribeRequest message
    /// </summary>
    public struct TriggerHistorySubscribeRequest
    {
        MessageInfo info_;
        MessageData data_;
        /// <summary>
        /// The conversions wrap the same info and buffer without copying.
        /// </summary>
        public static implicit operator Request(TriggerHistorySubscribeRequest message) { return new Request(message.Info, message.Data); }
        public static implicit operator Message(TriggerHistorySubscribeRequest message) { return new Message(message.Info, message.Data); }
        /// <summary>
        /// Initializes the structure
        /// </summary>
        /// <param name="i">parameter does not meter</param>
        public TriggerHistorySubscribeRequest(int i)
        {
            // The int argument is unused; this constructor only allocates a fresh buffer.
            this.info_ = SelveRel.Net.TradeCapture.Info.TriggerHistorySubscribeRequest;
            this.data_ = SelveRel.Net.TradeCapture.Info.TriggerHistorySubscribeRequest.CreateData();
        }
        /// <summary>
        /// Initializes the structure
        /// </summary>
        /// <param name="info">message informations</param>
        /// <param name="data">buffer for store message data</param>
        public TriggerHistorySubscribeRequest(MessageInfo info, MessageData data)
        {
            // Rejects info of any other message type.
            if (!info.Is(SelveRel.Net.TradeCapture.Info.TriggerHistorySubscribeRequest))
                throw new Exception("Invalid message type cast operation");
            this.info_ = info;
            this.data_ = data;
        }
        /// <summary>
        /// Client-side session's unique identifier in trigger history synchronization with further updates process
        /// </summary>
        public string Id
        {
            // Unlike the download request, this message has no Direction or To field, so From sits
            // right after Id at 16.
            get { return data_.GetString(8); }
            set { data_.SetString(8, value); }
        }
        public int GetIdLength()
        {
            return data_.GetStringLength(8);
        }
        public void SetId(char[] value, int offset, int count)
        {
            data_.SetString(8, value, offset, count);
        }
        public void GetId(char[] value, int offset)
        {
            data_.GetString(8, value, offset);
        }
        public void ReadId(System.IO.Stream stream, int size)
        {
            data_.ReadString(8, stream, size);
        }
        public void WriteId(System.IO.Stream stream)
        {
            data_.WriteString(8, stream);
        }
        /// <summary>
        /// Lower bound of trigger stats history time interval
        /// </summary>
        public DateTime? From
        {
            // From is 8 bytes at offset 16, so SkipFailed follows at 24.
            get { return data_.GetDateTimeNull(16); }
            set { data_.SetDateTimeNull(16, value); }
        }
        /// <summary>
        /// Set true if you want to skip failed trigger records
        /// </summary>
        public Boolean SkipFailed
        {
            get { return data_.GetBool(24); }
            set { data_.SetBool(24, value); }
        }
        /// <summary>
        /// Gets message informations
        /// </summary>
        public MessageInfo Info { get { return info_; } }
        /// <summary>
        /// Gets buffer for store message data
        /// </summary>
        public MessageData Data { get { return data_; } }
        /// <summary>
        /// Create copy of message
        /// </summary>
        /// <returns>structure copy</returns>
        public TriggerHistorySubscribeRequest Clone()
        {
            // The buffer is cloned so the copy is independent of this message.
            var newData = data_.Clone();
            return new TriggerHistorySubscribeRequest(info_, newData);
        }
        /// <summary>
        /// Resets the state of all fields of the message to their default values
        /// </summary>
        public void Reset()
        {
            // Resetting shrinks the buffer back to the message's minimum size.
            data_.Reset(info_.MinSize);
        }
        /// <summary>
        /// Convert message to string
        /// </summary>
        /// <returns>description of message</returns>
        public override string ToString()
        {
            return data_.ToString(info_);
        }
    }
}
