/*
 * Wraps a two-factor reject message whose single field is an optional Text at offset 8, with
 * property, char-array and stream access to that slot. Fresh instances take Info.TwoFactorReject
 * and its CreateData, while existing pairs must pass Is(Info.TwoFactorReject).
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct TwoFactorReject
    {
        private MessageInfo info_;
        private MessageData data_;

        public static implicit operator Message(TwoFactorReject message)
        {
            return new Message(message.Info, message.Data);
        }

        public TwoFactorReject(int i)
        {
            info_ = SelveRel.Net.TradeCapture.Info.TwoFactorReject;
            data_ = SelveRel.Net.TradeCapture.Info.TwoFactorReject.CreateData();
        }

        public TwoFactorReject(MessageInfo info, MessageData data)
        {
            // Keeps other message types out of this layout. For example, a TwoFactorLogin also has
            // Text, but at offset 28, not 8.
            if (!info.Is(SelveRel.Net.TradeCapture.Info.TwoFactorReject))
            {
                throw new Exception("Invalid message type cast operation");
            }

            info_ = info;
            data_ = data;
        }

        public string Text
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return data_.GetUStringNull(8); }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { data_.SetUStringNull(8, value); }
        }

        /// <summary>
        /// Returns an int? passed through from GetUStringNullLength, matching the nullable Text
        /// property.
        /// </summary>
        public int? GetTextLength()
        { return data_.GetUStringNullLength(8); }

        /// <summary>
        /// Writes through SetUString rather than the Null variant, so only the Text property setter
        /// can pass a null to the data block.
        /// </summary>
        public void SetText(char[] value, int offset, int count)
        { data_.SetUString(8, value, offset, count); }

        public void GetText(char[] value, int offset)
        { data_.GetUString(8, value, offset); }

        public void ReadText(Stream stream, int size)
        { data_.ReadUString(8, stream, size); }

        public void WriteText(Stream stream)
        { data_.WriteUString(8, stream); }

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

        public TwoFactorReject Clone()
        {
            MessageData clonedData = data_.Clone();
            // The clone keeps this descriptor with cloned data, and it is type-checked again on
            // construction.
            return new TwoFactorReject(info_, clonedData);
        }

        /// <summary>
        /// The data block is reset to the descriptor's MinSize, and info_ is left as it was.
        /// </summary>
        public void Reset()
        { data_.Reset(info_.MinSize); }

        public override string ToString()
        { return data_.ToString(info_); }
    }
}
