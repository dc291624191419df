using SelveRel.Net.Core;

using System;

namespace SelveRel.Net.TradeCapture
{
    /// <summary>
    /// TriggerHistoryDownloadCancelRequest message
    /// </summary>
    public struct TriggerHistoryDownloadCancelRequest
    {
        MessageInfo info_;
        MessageData data_;
        /// <summary>
        /// The conversions wrap the same info and buffer without copying.
        /// </summary>
        public static implicit operator Request(TriggerHistoryDownloadCancelRequest message) { return new Request(message.Info, message.Data); }
        public static implicit operator Message(TriggerHistoryDownloadCancelRequest message) { return new Message(message.Info, message.Data); }
        /// <summary>
        /// Initializes the structure
        /// </summary>
        /// <param name="i">parameter does not meter</param>
        public TriggerHistoryDownloadCancelRequest(int i)
        {
            // The int argument is unused; this constructor only allocates a fresh buffer.
            this.info_ = SelveRel.Net.TradeCapture.Info.TriggerHistoryDownloadCancelRequest;
            this.data_ = SelveRel.Net.TradeCapture.Info.TriggerHistoryDownloadCancelRequest.CreateData();
        }
        /// <summary>
        /// Initializes the structure
        /// </summary>
        /// <param name="info">message informations</param>
        /// <param name="data">buffer for store message data</param>
        public TriggerHistoryDownloadCancelRequest(MessageInfo info, MessageData data)
        {
            // Rejects info of any other message type.
            if (!info.Is(SelveRel.Net.TradeCapture.Info.TriggerHistoryDownloadCancelRequest))
                throw new Exception("Invalid message type cast operation");
            this.info_ = info;
            this.data_ = data;
        }
        /// <summary>
        /// Unique session's identifier in trigger history synchronization procedure
        /// </summary>
        public string Id
        {
            // This message carries two strings: its own Id at 8 and RequestId at 16, 8 bytes each.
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
        /// Client-side session's unique identifier in trigger synchronization history
        /// </summary>
        public string RequestId
        {
            // RequestId sits at 16, separate from Id at 8, so setting one never overwrites the
            // other.
            get { return data_.GetString(16); }
            set { data_.SetString(16, value); }
        }
        public int GetRequestIdLength()
        {
            return data_.GetStringLength(16);
        }
        public void SetRequestId(char[] value, int offset, int count)
        {
            data_.SetString(16, value, offset, count);
        }
        public void GetRequestId(char[] value, int offset)
        {
            data_.GetString(16, value, offset);
        }
        public void ReadRequestId(System.IO.Stream stream, int size)
        {
            data_.ReadString(16, stream, size);
        }
        public void WriteRequestId(System.IO.Stream stream)
        {
            data_.WriteString(16, stream);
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
        public TriggerHistoryDownloadCancelRequest Clone()
        {
            // The buffer is cloned so the copy is independent of this message.
            var newData = data_.Clone();
            return new TriggerHistoryDownloadCancelRequest(info_, newData);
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
