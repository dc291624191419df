/*
 * Presents a MessageData buffer as a typed account information report carrying a request id and
 * one inline AccountInfo group. It is built either fresh from the report's MessageInfo or over an
 * existing info/data pair that must match that type. Implicit conversions let the same pair travel
 * as a generic Response or Message. All accessors work at fixed byte offsets in the buffer.
 */
using SelveRel.Net.Core;
using System;
using System.IO;

namespace SelveRel.Net.OrderEntry
{
    public struct AccountInfoReport
    {
        private MessageInfo info_;
        private MessageData data_;

        public static implicit operator Response(AccountInfoReport message) { return new Response(message.Info, message.Data); }

        public static implicit operator Message(AccountInfoReport message) { return new Message(message.Info, message.Data); }

        /// <summary>
        /// The int argument is not read; calling this constructor is how a new buffer is obtained
        /// from CreateData.
        /// </summary>
        public AccountInfoReport(int i)
        {
            info_ = Info.AccountInfoReport;
            data_ = Info.AccountInfoReport.CreateData();
        }

        public AccountInfoReport(MessageInfo info, MessageData data)
        {
            // Throws for any info where Is(Info.AccountInfoReport) is false, so the typed
            // accessors are only reachable over a matching message.
            if (!info.Is(Info.AccountInfoReport))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        public string RequestId
        {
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

        public void ReadRequestId(Stream stream, int size)
        {
            data_.ReadString(8, stream, size);
        }

        public void WriteRequestId(Stream stream)
        {
            data_.WriteString(8, stream);
        }

        /// <summary>
        /// The group starts at 16, directly after the 8-byte request id slot at offset 8.
        /// </summary>
        public AccountInfo AccountInfo
        {
            get { return new AccountInfo(data_, 16); }
        }

        public MessageInfo Info { get { return info_; } }

        public MessageData Data { get { return data_; } }

        public AccountInfoReport Clone()
        {
            MessageData data = data_.Clone();
            return new AccountInfoReport(info_, data);
        }

        public void Reset()
        {
            data_.Reset(info_.MinSize);
        }

        public override string ToString()
        {
            return data_.ToString(info_);
        }
    }
}
