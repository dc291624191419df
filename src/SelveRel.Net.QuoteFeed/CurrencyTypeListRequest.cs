/*
 * Wraps the currency type list request message: a MessageInfo plus a MessageData holding a request
 * id string and a request type enum. Instances come either from the int constructor, which builds
 * fresh data from Info.CurrencyTypeListRequest, or from existing info and data that must pass the
 * Is check. Implicit conversions build a Request or Message from the same Info and Data. Clone,
 * Reset and ToString delegate to MessageData using this type's info.
 */
namespace SelveRel.Net.QuoteFeed
{
    using System;
    using System.IO;
    using SelveRel.Net.Core;

    public struct CurrencyTypeListRequest
    {
        private MessageInfo info_;
        private MessageData data_;

        /// <summary>
        /// These are absolute offsets: the id field starts at 8 and the type at 16.
        /// </summary>
        const int IdOffset = 8;
        const int TypeOffset = 16;

        public static implicit operator Request(CurrencyTypeListRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static implicit operator Message(CurrencyTypeListRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        public CurrencyTypeListRequest(int i)
        {
            info_ = SelveRel.Net.QuoteFeed.Info.CurrencyTypeListRequest;
            data_ = SelveRel.Net.QuoteFeed.Info.CurrencyTypeListRequest.CreateData();
        }

        public CurrencyTypeListRequest(MessageInfo info, MessageData data)
        {
            // Rejects info that is not this request type, throwing "Invalid message type cast
            // operation".
            if (!info.Is(SelveRel.Net.QuoteFeed.Info.CurrencyTypeListRequest))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        /// <summary> Request identifier </summary>
        public string Id
        {
            get { return data_.GetString(IdOffset); }
            set { data_.SetString(IdOffset, value); }
        }

        public int GetIdLength()
        {
            return data_.GetStringLength(IdOffset);
        }

        public void SetId(char[] value, int offset, int count)
        {
            data_.SetString(IdOffset, value, offset, count);
        }

        public void GetId(char[] value, int offset)
        {
            data_.GetString(IdOffset, value, offset);
        }

        public void ReadId(Stream stream, int size)
        {
            data_.ReadString(IdOffset, stream, size);
        }

        public void WriteId(Stream stream)
        {
            data_.WriteString(IdOffset, stream);
        }

        /// <summary> Request type </summary>
        public CurrencyTypeListRequestType Type
        {
            // The uint is cast to the enum without a range check, so an unknown number arrives as
            // an undefined CurrencyTypeListRequestType.
            get { return (CurrencyTypeListRequestType)data_.GetUInt(TypeOffset); }
            set { data_.SetUInt(TypeOffset, (uint)value); }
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
        /// The new request gets cloned data with the same info_ and is checked again by the
        /// two-argument constructor.
        /// </summary>
        public CurrencyTypeListRequest Clone()
        {
            MessageData data = data_.Clone();
            return new CurrencyTypeListRequest(info_, data);
        }

        public void Reset()
        {
            data_.Reset(info_.MinSize);
        }

        /// <summary>
        /// Passes info_ so MessageData can format the data according to this message type.
        /// </summary>
        public override string ToString()
        {
            return data_.ToString(info_);
        }
    }
}
