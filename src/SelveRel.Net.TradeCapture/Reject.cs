/*
 * Wraps a reject message as a descriptor plus a data block. RequestId is a string at offset 8,
 * Reason is a RejectReason uint at 16 and the optional Text is at 20. Each string field has a
 * property plus char-array and stream methods over the same slot, so the offsets in all of them
 * must stay in step. A Reject converts implicitly to both Response and Message, each built from
 * the same Info and Data.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct Reject
    {
        private MessageInfo info_;
        private MessageData data_;

        public static implicit operator Response(Reject message)
        {
            // The Response constructor checks the descriptor with Is(Info.Response). This
            // conversion succeeds only if the Reject descriptor passes that test; otherwise it
            // throws.
            return new Response(message.Info, message.Data);
        }

        public static implicit operator Message(Reject message)
        {
            return new Message(message.Info, message.Data);
        }

        public Reject(int i)
        {
            info_ = SelveRel.Net.TradeCapture.Info.Reject;
            data_ = SelveRel.Net.TradeCapture.Info.Reject.CreateData();
        }

        public Reject(MessageInfo info, MessageData data)
        {
            // Any descriptor that fails Is(Info.Reject) is refused before either field is stored.
            if (!info.Is(SelveRel.Net.TradeCapture.Info.Reject))
            {
                throw new Exception("Invalid message type cast operation");
            }

            info_ = info;
            data_ = data;
        }

        /// <summary>
        /// RequestId starts at 8 and Reason at 16, so the string slot takes up the 8 positions
        /// between them.
        /// </summary>
        public string RequestId
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return data_.GetString(8); }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { data_.SetString(8, value); }
        }

        /// <summary>
        /// Returns a plain int, unlike GetTextLength's int?, because RequestId uses the
        /// non-nullable string accessors.
        /// </summary>
        public int GetRequestIdLength()
        { return data_.GetStringLength(8); }

        public void SetRequestId(char[] value, int offset, int count)
        { data_.SetString(8, value, offset, count); }

        public void GetRequestId(char[] value, int offset)
        { data_.GetString(8, value, offset); }

        public void ReadRequestId(Stream stream, int size)
        { data_.ReadString(8, stream, size); }

        public void WriteRequestId(Stream stream)
        { data_.WriteString(8, stream); }

        public RejectReason Reason
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return (RejectReason)data_.GetUInt(16); }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { data_.SetUInt(16, (uint)value); }
        }

        public string Text
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return data_.GetUStringNull(20); }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { data_.SetUStringNull(20, value); }
        }

        public int? GetTextLength()
        { return data_.GetUStringNullLength(20); }

        /// <summary>
        /// The char-array path uses SetUString rather than the Null variant. Only the Text property
        /// setter can pass a null through.
        /// </summary>
        public void SetText(char[] value, int offset, int count)
        { data_.SetUString(20, value, offset, count); }

        public void GetText(char[] value, int offset)
        { data_.GetUString(20, value, offset); }

        public void ReadText(Stream stream, int size)
        { data_.ReadUString(20, stream, size); }

        public void WriteText(Stream stream)
        { data_.WriteUString(20, stream); }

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

        public Reject Clone()
        {
            MessageData clonedData = data_.Clone();
            // The clone keeps this descriptor and cloned data, and it passes the Reject type check
            // again in the constructor.
            return new Reject(info_, clonedData);
        }

        public void Reset()
        { data_.Reset(info_.MinSize); }

        public override string ToString()
        { return data_.ToString(info_); }
    }
}
