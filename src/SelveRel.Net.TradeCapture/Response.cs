/*
 * Wraps a response message carrying a RequestId string at offset 8, the same offset Reject uses
 * for its RequestId. Construction either builds fresh data from Info.Response or adopts an
 * existing pair after a type check. Conversion to Message reuses the same Info and Data.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct Response
    {
        private MessageInfo info_;
        private MessageData data_;

        public static implicit operator Message(Response message)
        {
            return new Message(message.Info, message.Data);
        }

        public Response(int i)
        {
            info_ = SelveRel.Net.TradeCapture.Info.Response;
            data_ = SelveRel.Net.TradeCapture.Info.Response.CreateData();
        }

        public Response(MessageInfo info, MessageData data)
        {
            // Reject's implicit conversion to Response also passes through this check, so this
            // test also decides whether that conversion works.
            if (!info.Is(SelveRel.Net.TradeCapture.Info.Response))
            {
                throw new Exception("Invalid message type cast operation");
            }

            info_ = info;
            data_ = data;
        }

        public string RequestId
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return data_.GetString(8); }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { data_.SetString(8, value); }
        }

        /// <summary>
        /// A plain int, since RequestId uses the non-nullable string accessors. It tells a caller
        /// how large a buffer GetRequestId needs.
        /// </summary>
        public int GetRequestIdLength()
        { return data_.GetStringLength(8); }

        /// <summary>
        /// Passes value, offset and count straight to SetString at the RequestId slot without
        /// checking the bounds here.
        /// </summary>
        public void SetRequestId(char[] value, int offset, int count)
        { data_.SetString(8, value, offset, count); }

        public void GetRequestId(char[] value, int offset)
        { data_.GetString(8, value, offset); }

        public void ReadRequestId(Stream stream, int size)
        { data_.ReadString(8, stream, size); }

        public void WriteRequestId(Stream stream)
        { data_.WriteString(8, stream); }

        public MessageInfo Info
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return info_; }
        }

        public MessageData Data
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return data_; }
        }

        public Response Clone()
        {
            MessageData clonedData = data_.Clone();
            // The clone pairs the original descriptor with a copy of the data, and it passes the
            // Response type check again.
            return new Response(info_, clonedData);
        }

        public void Reset()
        { data_.Reset(info_.MinSize); }

        public override string ToString()
        { return data_.ToString(info_); }
    }
}
