/*
 * Presents a MessageData buffer as a typed trading session status request whose single field is an
 * id string at offset 8. It is created fresh from the request's MessageInfo through the int
 * constructor, or over an existing info/data pair that must match that type. It converts
 * implicitly to a generic Request or Message built from the same pair. The id can be handled as a
 * string, through caller-supplied char arrays, or streamed to and from a Stream.
 */
using SelveRel.Net.Core;
using System;
using System.IO;

namespace SelveRel.Net.OrderEntry
{
    public struct TradingSessionStatusRequest
    {
        private MessageInfo info_;
        private MessageData data_;

        public static implicit operator Request(TradingSessionStatusRequest message) { return new Request(message.Info, message.Data); }

        public static implicit operator Message(TradingSessionStatusRequest message) { return new Message(message.Info, message.Data); }

        /// <summary>
        /// The int parameter is ignored; this constructor is the way to get fresh data from
        /// CreateData for this message type.
        /// </summary>
        public TradingSessionStatusRequest(int i)
        {
            info_ = Info.TradingSessionStatusRequest;
            data_ = Info.TradingSessionStatusRequest.CreateData();
        }

        public TradingSessionStatusRequest(MessageInfo info, MessageData data)
        {
            // Throws for any info where Is(Info.TradingSessionStatusRequest) is false, so the id
            // accessors only ever run over a matching message.
            if (!info.Is(Info.TradingSessionStatusRequest))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        public string Id
        {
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

        /// <summary>
        /// size is passed to ReadString unchanged, and the id is read from the stream into the slot
        /// at offset 8.
        /// </summary>
        public void ReadId(Stream stream, int size)
        {
            data_.ReadString(8, stream, size);
        }

        public void WriteId(Stream stream)
        {
            data_.WriteString(8, stream);
        }

        public MessageInfo Info { get { return info_; } }

        public MessageData Data { get { return data_; } }

        public TradingSessionStatusRequest Clone()
        {
            MessageData data = data_.Clone();
            return new TradingSessionStatusRequest(info_, data);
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
