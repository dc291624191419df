/*
 * Heartbeat message with id 202 and no fields. HeartbeatMessage wraps a MessageInfo and
 * MessageData pair and converts implicitly to Message, and HeartbeatMessageInfo describes its
 * 8-byte minimum size through one shared static Instance.
 */
namespace SelveRel.Net.Core
{
	internal struct HeartbeatMessage
	{
        public static implicit operator Message(HeartbeatMessage message)
        {
            return new Message(message.Info, message.Data);
        }

        private MessageInfo info_;
        private MessageData data_;

        public HeartbeatMessage(int i)
        {
            info_ = HeartbeatMessageInfo.Instance;
            data_ = HeartbeatMessageInfo.Instance.CreateData();
        }

        public HeartbeatMessage(MessageInfo info, MessageData data) { info_ = info; data_ = data; }
        public MessageInfo Info { get { return info_; } }
        public MessageData Data { get { return data_; } }

        public HeartbeatMessage Clone()
        {
            MessageData data = data_.Clone();
            return new HeartbeatMessage(info_, data);
        }

        public void Reset() { data_.Reset(info_.MinSize); }
        public override string ToString() { return data_.ToString(info_); }
    }

	internal class HeartbeatMessageInfo : MessageInfo
	{
        public HeartbeatMessageInfo()
        {
            Name = "HeartbeatMessage";
            Id = 202;
            MinSize = 8;
            Fields = new FieldInfo[] { };
        }

        /// <summary>
        /// Set by a field initializer, so it exists before HeartbeatMessage(int) reads it to create
        /// fresh data.
        /// </summary>
        public static HeartbeatMessageInfo Instance = new HeartbeatMessageInfo();
    }
}
