/*
 * Wraps a request message whose only typed field is the Id string at offset 8, read and written
 * through a descriptor and data block pair. Id can be moved as a string, through a caller's char
 * array, or directly to and from a stream, always against that one slot.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct Request
    {
        private MessageInfo info_;
        private MessageData data_;

        public static implicit operator Message(Request message)
        {
            return new Message(message.Info, message.Data);
        }

        public Request(int i)
        {
            info_ = SelveRel.Net.TradeCapture.Info.Request;
            data_ = SelveRel.Net.TradeCapture.Info.Request.CreateData();
        }

        public Request(MessageInfo info, MessageData data)
        {
            // Any descriptor that fails Is(Info.Request) is refused, so the offset-8 string is
            // never read from another message layout.
            if (!info.Is(SelveRel.Net.TradeCapture.Info.Request))
            {
                throw new Exception("Invalid message type cast operation");
            }

            info_ = info;
            data_ = data;
        }

        public string Id
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return data_.GetString(8); }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { data_.SetString(8, value); }
        }

        /// <summary>
        /// Gives the stored length, which a caller can use to size the buffer passed to GetId.
        /// </summary>
        public int GetIdLength()
        { return data_.GetStringLength(8); }

        public void SetId(char[] value, int offset, int count)
        { data_.SetString(8, value, offset, count); }

        public void GetId(char[] value, int offset)
        { data_.GetString(8, value, offset); }

        /// <summary>
        /// Stream and size go straight to ReadString at offset 8, which decides what size counts.
        /// </summary>
        public void ReadId(Stream stream, int size)
        { data_.ReadString(8, stream, size); }

        public void WriteId(Stream stream)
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

        public Request Clone()
        {
            MessageData clonedData = data_.Clone();
            // The copy shares this descriptor but holds cloned data, and it is checked again by
            // the two-argument constructor.
            return new Request(info_, clonedData);
        }

        /// <summary>
        /// Reset hands the descriptor's MinSize to the data block, so the reset size belongs to the
        /// Request type rather than to the current contents.
        /// </summary>
        public void Reset()
        { data_.Reset(info_.MinSize); }

        public override string ToString()
        { return data_.ToString(info_); }
    }
}
