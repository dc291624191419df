/*
 * AccountDownloadReport is a typed message that pairs the AccountDownloadReport MessageInfo with a
 * MessageData buffer. It exposes a request id string at byte 8 and an inline Account group at byte
 * 16. Implicit conversions wrap the same info and data as Response or Message without copying the
 * buffer.
 */
using System;
using System.IO;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct AccountDownloadReport
    {
        private MessageInfo info_;
        private MessageData data_;

        public static implicit operator TradeCapture.Response(AccountDownloadReport message) => new TradeCapture.Response(message.Info, message.Data);
        public static implicit operator Message(AccountDownloadReport message) => new Message(message.Info, message.Data);

        /// <summary>
        /// Builds a new, empty report whose data is created from the type's own info.
        /// </summary>
        public AccountDownloadReport(int i)
        {
            info_ = TradeCapture.Info.AccountDownloadReport;
            data_ = TradeCapture.Info.AccountDownloadReport.CreateData();
        }

        public AccountDownloadReport(MessageInfo info, MessageData data)
        {
            // Wrapping data of another message type would make every offset below read the wrong
            // bytes, so the type check throws first.
            if (!info.Is(TradeCapture.Info.AccountDownloadReport))
                throw new Exception("Invalid message type cast operation");
            info_ = info;
            data_ = data;
        }

        public string RequestId
        {
            // The request id is a required string in the slot at byte 8; unlike Account's nullable
            // strings it has no version check.
            get => data_.GetString(8);
            set => data_.SetString(8, value);
        }

        public int GetRequestIdLength() => data_.GetStringLength(8);

        public void SetRequestId(char[] value, int offset, int count) => data_.SetString(8, value, offset, count);

        public void GetRequestId(char[] value, int offset) => data_.GetString(8, value, offset);

        public void ReadRequestId(Stream stream, int size) => data_.ReadString(8, stream, size);

        public void WriteRequestId(Stream stream) => data_.WriteString(8, stream);

        /// <summary>
        /// The Account is inline at byte 16, not behind a pointer, so it is always present and
        /// needs no allocation.
        /// </summary>
        public Account Account => new Account(data_, 16);

        public MessageInfo Info => info_;

        public MessageData Data => data_;

        /// <summary>
        /// Clone copies the data buffer, so edits to the clone do not reach this message; the info
        /// is shared.
        /// </summary>
        public AccountDownloadReport Clone() => new AccountDownloadReport(info_, data_.Clone());

        /// <summary>
        /// Resets the buffer to the type's minimum size.
        /// </summary>
        public void Reset() => data_.Reset(info_.MinSize);

        public override string ToString() => data_.ToString(info_);
    }
}
