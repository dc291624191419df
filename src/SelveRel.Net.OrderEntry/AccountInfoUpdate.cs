/*
 * Presents a MessageData buffer as a typed account information update whose only payload is an
 * inline AccountInfo group at offset 8. It is created either fresh from the update's MessageInfo
 * or from an info/data pair that must match that type. It converts implicitly to a generic Message
 * built from the same pair.
 */
using SelveRel.Net.Core;
using System;

namespace SelveRel.Net.OrderEntry
{
    public struct AccountInfoUpdate
    {
        private MessageInfo info_;
        private MessageData data_;

        public static implicit operator Message(AccountInfoUpdate message) { return new Message(message.Info, message.Data); }

        public AccountInfoUpdate(int i)
        {
            info_ = Info.AccountInfoUpdate;
            data_ = Info.AccountInfoUpdate.CreateData();
        }

        public AccountInfoUpdate(MessageInfo info, MessageData data)
        {
            if (!info.Is(Info.AccountInfoUpdate))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        public AccountInfo AccountInfo
        {
            get { return new AccountInfo(data_, 8); }
        }

        public MessageInfo Info { get { return info_; } }

        public MessageData Data { get { return data_; } }

        /// <summary>
        /// Builds a new update over data_.Clone() with the same info, so the type check in the
        /// constructor passes again.
        /// </summary>
        public AccountInfoUpdate Clone()
        {
            MessageData data = data_.Clone();
            return new AccountInfoUpdate(info_, data);
        }

        public void Reset()
        {
            data_.Reset(info_.MinSize);
        }

        public override string ToString()
        {
            return data_.ToString(info_);
        }
    }
}
