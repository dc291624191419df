namespace SelveRel.Net.Core
{
    /// <summary>
    /// Untyped view over a MessageData buffer: the typed message structs convert to it for sending,
    /// and listeners receive it. A default Message has neither Info nor Data.
    /// </summary>
    public struct Message
    {
        public Message(MessageInfo info, MessageData data)
        {
            info_ = info;
            data_ = data;
        }

        public MessageInfo Info { get { return info_; } }
        public MessageData Data { get { return data_; } }

        public override string ToString() { return data_.ToString(info_); }

        private MessageInfo info_;
        private MessageData data_;
    }
}
