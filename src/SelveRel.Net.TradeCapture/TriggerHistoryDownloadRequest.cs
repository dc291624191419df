using SelveRel.Net.Core;

using System;

namespace SelveRel.Net.TradeCapture
{
    /// <summary>
    /// TriggerHistoryDownloadRequest message
    /// </summary>
    public struct TriggerHistoryDownloadRequest
    {
        /// <summary>
        /// The info describes the message type and its minimum size; the data is the buffer that
        /// the fields are read from and written to.
        /// </summary>
        MessageInfo info_;
        MessageData data_;
        /// <summary>
        /// The conversions wrap the same info and buffer without copying, so changes made through
        /// the result are visible here.
        /// </summary>
        public static implicit operator Request(TriggerHistoryDownloadRequest message) { return new Request(message.Info, message.Data); }
        public static implicit operator Message(TriggerHistoryDownloadRequest message) { return new Message(message.Info, message.Data); }
        /// <summary>
        /// Initializes the structure
        /// </summary>
        /// <param name="i">parameter does not meter</param>
        public TriggerHistoryDownloadRequest(int i)
        {
            // The int argument is unused. It exists only to give a constructor that allocates a
            // fresh buffer for this message type.
            this.info_ = SelveRel.Net.TradeCapture.Info.TriggerHistoryDownloadRequest;
            this.data_ = SelveRel.Net.TradeCapture.Info.TriggerHistoryDownloadRequest.CreateData();
        }
        /// <summary>
        /// Initializes the structure
        /// </summary>
        /// <param name="info">message informations</param>
        /// <param name="data">buffer for store message data</param>
        public TriggerHistoryDownloadRequest(MessageInfo info, MessageData data)
        {
            // A buffer is only accepted together with info of this message type, so a mismatched
            // cast fails here instead of misreading fields.
            if (!info.Is(SelveRel.Net.TradeCapture.Info.TriggerHistoryDownloadRequest))
                throw new Exception("Invalid message type cast operation");
            this.info_ = info;
            this.data_ = data;
        }
        /// <summary>
        /// Client-side session's unique identifier in trigger history synchronization process
        /// </summary>
        public string Id
        {
            // Message fields start at byte 8. Id takes 8 bytes, so Direction follows at 16.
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
        /// Record retrieval direction
        /// </summary>
        public TradeHistoryDirection Direction
        {
            // Direction at 16 is 4 bytes, so From follows at 20, To at 28, and SkipFailed at 36.
            get { return (TradeHistoryDirection)data_.GetUInt(16); }
            set { data_.SetUInt(16, (UInt32)value); }
        }
        /// <summary>
        /// Lower bound of trigger history time interval
        /// </summary>
        public DateTime? From
        {
            get { return data_.GetDateTimeNull(20); }
            set { data_.SetDateTimeNull(20, value); }
        }
        /// <summary>
        /// Upper bound of trigger history time interval
        /// </summary>
        public DateTime? To
        {
            get { return data_.GetDateTimeNull(28); }
            set { data_.SetDateTimeNull(28, value); }
        }
        /// <summary>
        /// Set true if you want to skip failed trigger records
        /// </summary>
        public Boolean SkipFailed
        {
            get { return data_.GetBool(36); }
            set { data_.SetBool(36, value); }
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
        public TriggerHistoryDownloadRequest Clone()
        {
            // The buffer is cloned so the copy can be changed without affecting this message.
            var newData = data_.Clone();
            return new TriggerHistoryDownloadRequest(info_, newData);
        }
        /// <summary>
        /// Resets the state of all fields of the message to their default values
        /// </summary>
        public void Reset()
        {
            // Resetting shrinks the buffer back to the message's minimum size, which clears fields
            // and any variable data.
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
