/*
 * Describes a message type by id, name, minimum size and fields, with an optional parent that
 * links message types into a chain.
 */
namespace SelveRel.Net.Core
{
    public class MessageInfo
    {
        public MessageInfo ParentInfo;
        public string Name;
        public int Id;
        public int MinSize;
        public FieldInfo[] Fields;

        public MessageInfo() { }

        public MessageInfo(int id, string name, int size, FieldInfo[] fields, MessageInfo parent = null)
        {
            Id = id;
            Name = name;
            MinSize = size;
            ParentInfo = parent;
            Fields = fields;
        }

        /// <summary>
        /// True when info is this message or any ancestor along the ParentInfo chain; the
        /// comparison is by reference.
        /// </summary>
        public bool Is(MessageInfo info)
        {
            if (this == info)
            {
                return true;
            }

            for (var parent = ParentInfo; parent != null; parent = parent.ParentInfo)
            {
                if (parent == info)
                {
                    return true;
                }
            }

            return false;
        }

        public MessageData CreateData()
        {
            var data = new MessageData(MinSize);

            // The id goes at byte offset 4; ReceiveQueue also fills received messages from offset
            // 4, after the 4-byte size.
            data.SetInt(4, Id);

            return data;
        }
    }
}
