using SelveRel.Net.Core;

using System;

namespace SelveRel.Net.TradeCapture
{
    /// <summary>
    /// TriggerHistoryDownloadBeginReport message
    /// </summary>
    public struct TriggerHistoryDownloadBeginReport
    {
        MessageInfo info_;
        MessageData data_;
        /// <summary>
        /// The conversions wrap the same info and buffer without copying.
        /// </summary>
        public static implicit operator Response(TriggerHistoryDownloadBeginReport message) { return new Response(message.Info, message.Data); }
        public static implicit operator Message(TriggerHistoryDownloadBeginReport message) { return new Message(message.Info, message.Data); }
        /// <summary>
        /// Initializes the structure
        /// </summary>
        /// <param name="i">parameter does not meter</param>
        public TriggerHistoryDownloadBeginReport(int i)
        {
            // The int argument is unused; this constructor only allocates a fresh buffer.
            this.info_ = SelveRel.Net.TradeCapture.Info.TriggerHistoryDownloadBeginReport;
            this.data_ = SelveRel.Net.TradeCapture.Info.TriggerHistoryDownloadBeginReport.CreateData();
        }
        /// <summary>
        /// Initializes the structure
        /// </summary>
        /// <param name="info">message informations</param>
        /// <param name="data">buffer for store message data</param>
        public TriggerHistoryDownloadBeginReport(MessageInfo info, MessageData data)
        {
            // Rejects info of any other message type, so one message's buffer cannot be read as
            // another's.
            if (!info.Is(SelveRel.Net.TradeCapture.Info.TriggerHistoryDownloadBeginReport))
                throw new Exception("Invalid message type cast operation");
            this.info_ = info;
            this.data_ = data;
        }
        /// <summary>
        /// Id from related TriggerHistoryDownloadRequest message
        /// </summary>
        public string RequestId
        {
            // RequestId occupies 8 bytes at offset 8; TotalCount follows at 16.
            get { return data_.GetString(8); }
            set { data_.SetString(8, value); }
        }
        public int GetRequestIdLength()
        {
            return data_.GetStringLength(8);
        }
        public void SetRequestId(char[] value, int offset, int count)
        {
            data_.SetString(8, value, offset, count);
        }
        public void GetRequestId(char[] value, int offset)
        {
            data_.GetString(8, value, offset);
        }
        public void ReadRequestId(System.IO.Stream stream, int size)
        {
            data_.ReadString(8, stream, size);
        }
        public void WriteRequestId(System.IO.Stream stream)
        {
            data_.WriteString(8, stream);
        }
        /// <summary>
        /// Total count of results
        /// </summary>
        public Int32 TotalCount
        {
            get { return data_.GetInt(16); }
            set { data_.SetInt(16, value); }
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
        public TriggerHistoryDownloadBeginReport Clone()
        {
            // The buffer is cloned so the copy is independent of this message.
            var newData = data_.Clone();
            return new TriggerHistoryDownloadBeginReport(info_, newData);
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
