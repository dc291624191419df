/*
 * Typed view over a MessageData buffer for the logout message, with a LogoutReason at byte offset
 * 8 and an optional text at offset 12, just after the 4-byte reason. An instance is built fresh
 * from Info.Logout or wraps an existing info and data pair that must be of that type. Either way
 * it converts implicitly to Message.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.OrderEntry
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
            info_ = SelveRel.Net.OrderEntry.Info.Logout;
            data_ = SelveRel.Net.OrderEntry.Info.Logout.CreateData();
        }

        public Logout(MessageInfo info, MessageData data)
        {
            // The Is check makes wrapping any message type other than Info.Logout throw before a
            // field is read.
            if (!info.Is(SelveRel.Net.OrderEntry.Info.Logout))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        public LogoutReason Reason
        {
            // The cast does not validate, so a stored number outside the defined reasons yields an
            // unnamed LogoutReason.
            get { return (LogoutReason)data_.GetUInt(8); }
            set { data_.SetUInt(8, (UInt32)value); }
        }

        public String Text
        {
            // Text can be null, and GetTextLength returns a nullable length to match.
            get { return data_.GetUStringNull(12); }
            set { data_.SetUStringNull(12, value); }
        }

        public int? GetTextLength()
        {
            return data_.GetUStringNullLength(12);
        }

        /// <summary>
        /// The char-array and stream helpers use the UString accessors, unlike the Text property,
        /// which uses the UStringNull ones.
        /// </summary>
        public void SetText(Char[] value, int offset, int count)
        {
            data_.SetUString(12, value, offset, count);
        }

        public void GetText(Char[] value, int offset)
        {
            data_.GetUString(12, value, offset);
        }

        public void ReadText(System.IO.Stream stream, int size)
        {
            data_.ReadUString(12, stream, size);
        }

        public void WriteText(System.IO.Stream stream)
        {
            data_.WriteUString(12, stream);
        }

        public MessageInfo Info => info_;

        public MessageData Data => data_;

        public Logout Clone()
        {
            // The cloned data keeps the same info_, so the type check in the wrapping constructor
            // passes.
            var d = data_.Clone();
            return new Logout(info_, d);
        }

        public void Reset()
        {
            data_.Reset(info_.MinSize);
        }

        public override String ToString()
        {
            return data_.ToString(info_);
        }
    }
}
