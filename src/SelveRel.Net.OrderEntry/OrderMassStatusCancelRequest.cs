/*
 * Gives typed access to an OrderMassStatusCancelRequest held in a MessageData buffer. It carries
 * two strings, Id and RequestId, in consecutive 8-byte slots. New data is created from the type's
 * info, or existing info and data are wrapped after a type check. Unlike the report structs, the
 * implicit operators turn it into a Request or a Message, passing on the same info and data.
 */
using System.Runtime.InteropServices;
using System.IO;
using System;

using SelveRel.Net.Core;

namespace SelveRel.Net.OrderEntry
{
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct OrderMassStatusCancelRequest
    {
        MessageInfo info_;
        MessageData data_;

        /// <summary>
        /// Converts to Request rather than Response, and so marks this message as one that is sent.
        /// </summary>
        public static implicit operator Request(OrderMassStatusCancelRequest message) { return new Request(message.Info, message.Data); }
        public static implicit operator Message(OrderMassStatusCancelRequest message) { return new Message(message.Info, message.Data); }

        public OrderMassStatusCancelRequest(int i)
        {
            info_ = SelveRel.Net.OrderEntry.Info.OrderMassStatusCancelRequest;
            data_ = SelveRel.Net.OrderEntry.Info.OrderMassStatusCancelRequest.CreateData();
        }

        public OrderMassStatusCancelRequest(MessageInfo info, MessageData data)
        {
            // Throws for info of any other message type, so the fixed offsets below never address
            // a different layout.
            if (!info.Is(SelveRel.Net.OrderEntry.Info.OrderMassStatusCancelRequest)) { throw new Exception("Invalid message type cast operation"); }
            info_ = info;
            data_ = data;
        }

        /// <summary>
        /// Id is the first field, at 8 + 0 * 8 = 8.
        /// </summary>
        public String Id { get { return data_.GetString(8 + 0 * 8); } set { data_.SetString(8 + 0 * 8, value); } }
        public int GetIdLength() { return data_.GetStringLength(8 + 0 * 8); }
        /// <summary>
        /// The char-array, read and write variants act on the same slot as the Id property. They
        /// pass their buffer, position, count or stream straight through to MessageData.
        /// </summary>
        public void SetId(Char[] value, int offset, int count) { data_.SetString(8 + 0 * 8, value, offset, count); }
        public void GetId(Char[] value, int offset) { data_.GetString(8 + 0 * 8, value, offset); }
        public void ReadId(Stream stream, int size) { data_.ReadString(8 + 0 * 8, stream, size); }
        public void WriteId(Stream stream) { data_.WriteString(8 + 0 * 8, stream); }
        /// <summary>
        /// RequestId is the second slot, at 8 + 1 * 8 = 16.
        /// </summary>
        public String RequestId { get { return data_.GetString(8 + 1 * 8); } set { data_.SetString(8 + 1 * 8, value); } }
        public int GetRequestIdLength() { return data_.GetStringLength(8 + 1 * 8); }
        public void SetRequestId(Char[] value, int offset, int count) { data_.SetString(8 + 1 * 8, value, offset, count); }
        public void GetRequestId(Char[] value, int offset) { data_.GetString(8 + 1 * 8, value, offset); }
        public void ReadRequestId(Stream stream, int size) { data_.ReadString(8 + 1 * 8, stream, size); }
        public void WriteRequestId(Stream stream) { data_.WriteString(8 + 1 * 8, stream); }

        public MessageInfo Info { get { return info_; } }
        public MessageData Data { get { return data_; } }
        /// <summary>
        /// The copy has its own data from data_.Clone() and shares info_.
        /// </summary>
        public OrderMassStatusCancelRequest Clone() { var _data = data_.Clone(); return new OrderMassStatusCancelRequest(info_, _data); }
        /// <summary>
        /// Resets the buffer to the minimum size recorded in this type's info.
        /// </summary>
        public void Reset() { data_.Reset(info_.MinSize); }
        public override String ToString() { return data_.ToString(info_); }
    }

}
