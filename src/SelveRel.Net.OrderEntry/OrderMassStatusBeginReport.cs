/*
 * Gives typed access to an OrderMassStatusBeginReport held in a MessageData buffer: a request id
 * string and an order count. New data is created from the type's info, or existing info and data
 * are wrapped after a type check. The accessors read and write fixed byte offsets. The implicit
 * operators hand the same info and data on as a Response or a Message.
 */
using System.Runtime.InteropServices;
using System.IO;
using System;

using SelveRel.Net.Core;

namespace SelveRel.Net.OrderEntry
{
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct OrderMassStatusBeginReport
    {
        MessageInfo info_;
        MessageData data_;

        public static implicit operator Response(OrderMassStatusBeginReport message) { return new Response(message.Info, message.Data); }
        public static implicit operator Message(OrderMassStatusBeginReport message) { return new Message(message.Info, message.Data); }

        public OrderMassStatusBeginReport(int i)
        {
            // The int argument plays no part in construction. It only distinguishes this
            // constructor from the default struct constructor.
            info_ = SelveRel.Net.OrderEntry.Info.OrderMassStatusBeginReport;
            data_ = SelveRel.Net.OrderEntry.Info.OrderMassStatusBeginReport.CreateData();
        }

        public OrderMassStatusBeginReport(MessageInfo info, MessageData data)
        {
            // Rejects info of any other message type, so these fixed offsets are never applied to
            // another message's layout.
            if (!info.Is(SelveRel.Net.OrderEntry.Info.OrderMassStatusBeginReport)) { throw new Exception("Invalid message type cast operation"); }
            info_ = info;
            data_ = data;
        }

        /// <summary>
        /// Fields begin at offset 8, and each takes an 8-byte slot. RequestId is the first, at 8 +
        /// 0 * 8 = 8.
        /// </summary>
        public String RequestId { get { return data_.GetString(8 + 0 * 8); } set { data_.SetString(8 + 0 * 8, value); } }
        public int GetRequestIdLength() { return data_.GetStringLength(8 + 0 * 8); }
        public void SetRequestId(Char[] value, int offset, int count) { data_.SetString(8 + 0 * 8, value, offset, count); }
        public void GetRequestId(Char[] value, int offset) { data_.GetString(8 + 0 * 8, value, offset); }
        public void ReadRequestId(Stream stream, int size) { data_.ReadString(8 + 0 * 8, stream, size); }
        public void WriteRequestId(Stream stream) { data_.WriteString(8 + 0 * 8, stream); }
        /// <summary>
        /// OrderCount comes after the 8-byte RequestId slot, at 8 + 1 * 8 + 0 * 4 = 16, as a 4-byte
        /// int.
        /// </summary>
        public int OrderCount { get { return data_.GetInt(8 + 1 * 8 + 0 * 4); } set { data_.SetInt(8 + 1 * 8 + 0 * 4, value); } }

        public MessageInfo Info { get { return info_; } }
        public MessageData Data { get { return data_; } }
        /// <summary>
        /// The copy gets its own data from data_.Clone() and shares info_.
        /// </summary>
        public OrderMassStatusBeginReport Clone() { var _data = data_.Clone(); return new OrderMassStatusBeginReport(info_, _data); }
        /// <summary>
        /// Resets the buffer using the minimum size recorded in this type's info.
        /// </summary>
        public void Reset() { data_.Reset(info_.MinSize); }
        public override String ToString() { return data_.ToString(info_); }
    }

}
