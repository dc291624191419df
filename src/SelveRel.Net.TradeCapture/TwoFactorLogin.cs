/*
 * Wraps a two-factor login message with four fields at fixed offsets: a TwoFactorReason uint at 8,
 * an optional OneTimePassword string at 12, an optional ExpireTime at 20 and an optional Text at
 * 28. Both string fields offer property, char-array and stream access to their own slot. Instances
 * are created fresh from Info.TwoFactorLogin or wrap an existing pair that passes the type check,
 * and they convert implicitly to Message.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct TwoFactorLogin
    {
        private MessageInfo info_;
        private MessageData data_;

        public static implicit operator Message(TwoFactorLogin message)
        {
            return new Message(message.Info, message.Data);
        }

        public TwoFactorLogin(int i)
        {
            info_ = SelveRel.Net.TradeCapture.Info.TwoFactorLogin;
            data_ = SelveRel.Net.TradeCapture.Info.TwoFactorLogin.CreateData();
        }

        public TwoFactorLogin(MessageInfo info, MessageData data)
        {
            // Refuses a descriptor that fails Is(Info.TwoFactorLogin), so none of the four offsets
            // is applied to another message layout.
            if (!info.Is(SelveRel.Net.TradeCapture.Info.TwoFactorLogin))
            {
                throw new Exception("Invalid message type cast operation");
            }

            info_ = info;
            data_ = data;
        }

        public TwoFactorReason Reason
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return (TwoFactorReason)data_.GetUInt(8); }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { data_.SetUInt(8, (uint)value); }
        }

        /// <summary>
        /// Offsets 12, 20 and 28 leave 8 positions each for OneTimePassword and ExpireTime. Moving
        /// one field shifts every later offset in all of its accessors.
        /// </summary>
        public string OneTimePassword
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return data_.GetUStringNull(12); }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { data_.SetUStringNull(12, value); }
        }

        public int? GetOneTimePasswordLength()
        { return data_.GetUStringNullLength(12); }

        /// <summary>
        /// This goes through SetUString rather than the Null variant, so setting the password to
        /// null is only possible through the OneTimePassword property.
        /// </summary>
        public void SetOneTimePassword(char[] value, int offset, int count)
        { data_.SetUString(12, value, offset, count); }

        public void GetOneTimePassword(char[] value, int offset)
        { data_.GetUString(12, value, offset); }

        public void ReadOneTimePassword(Stream stream, int size)
        { data_.ReadUString(12, stream, size); }

        public void WriteOneTimePassword(Stream stream)
        { data_.WriteUString(12, stream); }

        public DateTime? ExpireTime
        {
            // The DateTime? lets the slot report no expiry, and a null given to the setter is
            // passed unchanged to SetDateTimeNull.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return data_.GetDateTimeNull(20); }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { data_.SetDateTimeNull(20, value); }
        }

        public string Text
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return data_.GetUStringNull(28); }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { data_.SetUStringNull(28, value); }
        }

        /// <summary>
        /// Reads the length of the Text slot at 28, not the password slot at 12, even though both
        /// use the same nullable string accessors.
        /// </summary>
        public int? GetTextLength()
        { return data_.GetUStringNullLength(28); }

        public void SetText(char[] value, int offset, int count)
        { data_.SetUString(28, value, offset, count); }

        public void GetText(char[] value, int offset)
        { data_.GetUString(28, value, offset); }

        public void ReadText(Stream stream, int size)
        { data_.ReadUString(28, stream, size); }

        public void WriteText(Stream stream)
        { data_.WriteUString(28, stream); }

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

        public TwoFactorLogin Clone()
        {
            MessageData clonedData = data_.Clone();
            // The copy keeps the descriptor and takes cloned data, and the constructor checks its
            // type again.
            return new TwoFactorLogin(info_, clonedData);
        }

        public void Reset()
        { data_.Reset(info_.MinSize); }

        public override string ToString()
        { return data_.ToString(info_); }
    }
}
