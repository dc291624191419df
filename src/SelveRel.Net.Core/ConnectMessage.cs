/*
 * Gives typed access to a connect message stored in a MessageData buffer whose layout comes from
 * ConnectMessageInfo. Each property reads or writes a fixed byte offset in that buffer. The
 * implicit conversion wraps the same info and data in a generic Message. Clone pairs the same info
 * with the result of data_.Clone().
 */
using System.IO;
using System.Text;
namespace SelveRel.Net.Core
{
    internal struct ConnectMessage
    {
        public static implicit operator Message(ConnectMessage message) { return new Message(message.Info, message.Data); }

        /// <summary>
        /// The int argument is ignored. It exists so the struct can have a constructor that
        /// attaches the shared ConnectMessageInfo and freshly created data.
        /// </summary>
        public ConnectMessage(int i)
        {
            info_ = ConnectMessageInfo.Instance;
            data_ = ConnectMessageInfo.Instance.CreateData();
        }
        public ConnectMessage(MessageInfo info, MessageData data)
        {
            info_ = info;
            data_ = data;
        }

        /// <summary>
        /// Offsets match ConnectMessageInfo: MajorVersion at 8, MinorVersion at 9 and
        /// HeartbeatInterval at 10. The next field starts at 14, which leaves four bytes for the
        /// int.
        /// </summary>
        public byte MajorVersion
        {
            get { return data_.GetByte(8); }
            set { data_.SetByte(8, value); }
        }
        public byte MinorVersion
        {
            get { return data_.GetByte(9); }
            set { data_.SetByte(9, value); }
        }
        public int HeartbeatInterval
        {
            get { return data_.GetInt(10); }
            set { data_.SetInt(10, value); }
        }
        public string SessionGuid
        {
            get { return data_.GetString(14); }
            set { data_.SetString(14, value); }
        }
        /// <summary>
        /// These overloads use the same offset-14 string slot as SessionGuid, either with char
        /// arrays or by streaming straight to and from a Stream.
        /// </summary>
        public int GetSessionGuidLength() { return data_.GetStringLength(14); }
        public void SetSessionGuid(char[] value, int offset, int count) { data_.SetString(14, value, offset, count); }
        public void GetSessionGuid(char[] value, int offset) { data_.GetString(14, value, offset); }
        public void ReadSessionGuid(Stream stream, int size) { data_.ReadString(14, stream, size); }
        public void WriteSessionGuid(Stream stream) { data_.WriteString(14, stream); }
        public byte CoreVersion
        {
            get { return data_.GetByte(22); }
            set { data_.SetByte(22, value); }
        }

        public MessageInfo Info { get { return info_; } }
        public MessageData Data { get { return data_; } }

        public ConnectMessage Clone()
        {
            MessageData data = data_.Clone();
            return new ConnectMessage(info_, data);
        }

        /// <summary>
        /// Resets the data back to the layout's minimum size, 23 bytes for this message.
        /// </summary>
        public void Reset() { data_.Reset(info_.MinSize); }

        public override string ToString() { return data_.ToString(info_); }

        private MessageInfo info_;
        private MessageData data_;
    }
}
