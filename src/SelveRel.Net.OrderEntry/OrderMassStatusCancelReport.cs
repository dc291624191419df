/*
 * Gives typed access to an OrderMassStatusCancelReport held in a MessageData buffer. Its one field
 * is a request id string. New data is created from the type's info, or existing info and data are
 * wrapped after a type check. The implicit operators pass the same info and data on as a Response
 * or a Message.
 */
using System.Runtime.InteropServices;
using System.IO;
using System;

using SelveRel.Net.Core;

namespace SelveRel.Net.OrderEntry
{
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct OrderMassStatusCancelReport
    {
        MessageInfo info_;
        MessageData data_;

        public static implicit operator Response(OrderMassStatusCancelReport message) { return new Response(message.Info, message.Data); }
        public static implicit operator Message(OrderMassStatusCancelReport message) { return new Message(message.Info, message.Data); }

        public OrderMassStatusCancelReport(int i)
        {
            // The int argument is not read. New data comes from CreateData on this type's info.
            info_ = SelveRel.Net.OrderEntry.Info.OrderMassStatusCancelReport;
            data_ = SelveRel.Net.OrderEntry.Info.OrderMassStatusCancelReport.CreateData();
        }

        public OrderMassStatusCancelReport(MessageInfo info, MessageData data)
        {
            // Throws for info of any other message type, so the offset below only ever addresses
            // this layout.
            if (!info.Is(SelveRel.Net.OrderEntry.Info.OrderMassStatusCancelReport)) { throw new Exception("Invalid message type cast operation"); }
            info_ = info;
            data_ = data;
        }

        /// <summary>
        /// RequestId occupies the first field slot, at 8 + 0 * 8 = 8.
        /// </summary>
        public String RequestId { get { return data_.GetString(8 + 0 * 8); } set { data_.SetString(8 + 0 * 8, value); } }
        public int GetRequestIdLength() { return data_.GetStringLength(8 + 0 * 8); }
        /// <summary>
        /// The char-array and stream methods below address the same slot as the string property.
        /// </summary>
        public void SetRequestId(Char[] value, int offset, int count) { data_.SetString(8 + 0 * 8, value, offset, count); }
        public void GetRequestId(Char[] value, int offset) { data_.GetString(8 + 0 * 8, value, offset); }
        public void ReadRequestId(Stream stream, int size) { data_.ReadString(8 + 0 * 8, stream, size); }
        public void WriteRequestId(Stream stream) { data_.WriteString(8 + 0 * 8, stream); }

        public MessageInfo Info { get { return info_; } }
        public MessageData Data { get { return data_; } }
        /// <summary>
        /// The clone gets its own data from data_.Clone() and reuses info_.
        /// </summary>
        public OrderMassStatusCancelReport Clone() { var _data = data_.Clone(); return new OrderMassStatusCancelReport(info_, _data); }
        /// <summary>
        /// Resets the buffer to the minimum size recorded in this type's info.
        /// </summary>
        public void Reset() { data_.Reset(info_.MinSize); }
        public override String ToString() { return data_.ToString(info_); }
    }

}
