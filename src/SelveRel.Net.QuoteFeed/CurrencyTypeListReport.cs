/*
 * Wraps the currency type list report message: a MessageInfo for the type and a MessageData
 * holding a request id and an array of CurrencyTypeInfo records. One constructor creates fresh
 * data from Info.CurrencyTypeListReport. The other accepts existing info and data after checking
 * the type with Is. Implicit conversions build a Response or Message from the same Info and Data,
 * so the report can be passed where either is expected.
 */
namespace SelveRel.Net.QuoteFeed
{
    using System;
    using System.IO;
    using SelveRel.Net.Core;

    public struct CurrencyTypeListReport
    {
        private MessageInfo info_;
        private MessageData data_;

        /// <summary>
        /// These are absolute offsets in the message data, not relative to a group; the fields
        /// start at 8.
        /// </summary>
        const int RequestIdOffset = 8;
        const int CurrencyTypesOffset = 16;

        public static implicit operator Response(CurrencyTypeListReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static implicit operator Message(CurrencyTypeListReport message)
        {
            return new Message(message.Info, message.Data);
        }

        /// <summary>
        /// The argument's value has no effect. Both info and new data come from
        /// Info.CurrencyTypeListReport.
        /// </summary>
        public CurrencyTypeListReport(int i)
        {
            info_ = SelveRel.Net.QuoteFeed.Info.CurrencyTypeListReport;
            data_ = SelveRel.Net.QuoteFeed.Info.CurrencyTypeListReport.CreateData();
        }

        public CurrencyTypeListReport(MessageInfo info, MessageData data)
        {
            // Throws for any info that does not pass Is against the report type, so a message of
            // another type is not read with these offsets.
            if (!info.Is(SelveRel.Net.QuoteFeed.Info.CurrencyTypeListReport))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        /// <summary> Request identifier </summary>
        public string RequestId
        {
            get { return data_.GetString(RequestIdOffset); }
            set { data_.SetString(RequestIdOffset, value); }
        }

        public int GetRequestIdLength()
        {
            return data_.GetStringLength(RequestIdOffset);
        }

        public void SetRequestId(char[] value, int offset, int count)
        {
            data_.SetString(RequestIdOffset, value, offset, count);
        }

        public void GetRequestId(char[] value, int offset)
        {
            data_.GetString(RequestIdOffset, value, offset);
        }

        public void ReadRequestId(Stream stream, int size)
        {
            data_.ReadString(RequestIdOffset, stream, size);
        }

        public void WriteRequestId(Stream stream)
        {
            data_.WriteString(RequestIdOffset, stream);
        }

        /// <summary> List of currency types </summary>
        public CurrencyTypeInfoArray CurrencyTypes
        {
            // Minimum version 0 keeps the array available for any non-negative message version.
            get { return new CurrencyTypeInfoArray(data_, CurrencyTypesOffset, 0, 0); }
        }
        /// <summary> Messages metadata </summary>
        public MessageInfo Info
        {
            get { return info_; }
        }

        /// <summary> Messages data </summary>
        public MessageData Data
        {
            get { return data_; }
        }

        /// <summary>
        /// Clones the data and passes it through the checked constructor with the same info.
        /// </summary>
        public CurrencyTypeListReport Clone()
        {
            MessageData data = data_.Clone();
            return new CurrencyTypeListReport(info_, data);
        }

        public void Reset()
        {
            // Resets the data to info_.MinSize, the size taken from this message type's info.
            data_.Reset(info_.MinSize);
        }

        public override string ToString()
        {
            return data_.ToString(info_);
        }
    }
}
