/*
 * Wraps a logout message as a descriptor (MessageInfo) paired with a data block (MessageData), and
 * reads and writes its fields at fixed offsets in that block. Reason is stored as an unsigned int
 * at offset 8, and the optional Text is stored at offset 12. The char-array and stream methods
 * reach the same Text slot without building a string. A Logout is either created fresh from the
 * Logout descriptor's CreateData or wraps an existing info/data pair that passes the type check.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct Logout
    {
        private MessageInfo info_;
        private MessageData data_;

        public static implicit operator Message(Logout message)
        {
            return new Message(message.Info, message.Data);
        }

        public Logout(int i)
        {
            // Both the descriptor and a newly created data block come from Info.Logout, so no type
            // check is needed on this path.
            info_ = SelveRel.Net.TradeCapture.Info.Logout;
            data_ = SelveRel.Net.TradeCapture.Info.Logout.CreateData();
        }

        public Logout(MessageInfo info, MessageData data)
        {
            // Refuses any descriptor that does not answer Is(Info.Logout), so data from another
            // message type is never read through the offset-8 and offset-12 layout.
            if (!info.Is(SelveRel.Net.TradeCapture.Info.Logout))
            {
                throw new Exception("Invalid message type cast operation");
            }

            info_ = info;
            data_ = data;
        }

        public LogoutReason Reason
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return (LogoutReason)data_.GetUInt(8); }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { data_.SetUInt(8, (uint)value); }
        }

        public string Text
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return data_.GetUStringNull(12); }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { data_.SetUStringNull(12, value); }
        }

        public int? GetTextLength()
        { return data_.GetUStringNullLength(12); }

        /// <summary>
        /// This overload goes through SetUString, not SetUStringNull, so only the Text property
        /// setter passes a possible null on to the data block.
        /// </summary>
        public void SetText(char[] value, int offset, int count)
        { data_.SetUString(12, value, offset, count); }

        public void GetText(char[] value, int offset)
        { data_.GetUString(12, value, offset); }

        public void ReadText(Stream stream, int size)
        { data_.ReadUString(12, stream, size); }

        public void WriteText(Stream stream)
        { data_.WriteUString(12, stream); }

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

        public Logout Clone()
        {
            MessageData clonedData = data_.Clone();
            // The copy gets cloned data but keeps the same descriptor, and it goes through the
            // checking constructor again.
            return new Logout(info_, clonedData);
        }

        /// <summary>
        /// The reset size comes from the descriptor's MinSize, so it depends on the message type
        /// rather than on what the block currently holds.
        /// </summary>
        public void Reset()
        { data_.Reset(info_.MinSize); }

        public override string ToString()
        { return data_.ToString(info_); }
    }
}
