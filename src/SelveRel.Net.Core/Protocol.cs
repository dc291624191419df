/*
 * Registry of message layouts for one protocol version, looked up by message id.
 */
using System;

namespace SelveRel.Net.Core
{
    public class Protocol
    {
        public string Name;
        public int MajorVersion;
        public int MinorVersion;
        public MessageInfo[] MessageInfoTable;

        public Protocol()
        {
            // Fixed 256 slots indexed by Id % 256; ids 1 and 257 share slot 1, so adding the
            // second throws instead of replacing the first.
            MessageInfoTable = new MessageInfo[256];
        }

        public void AddMessageInfo(MessageInfo messageInfo)
        {
            if (MessageInfoTable[messageInfo.Id % MessageInfoTable.Length] != null)
            {
                throw new Exception("Could not add message type info");
            }

            MessageInfoTable[messageInfo.Id % MessageInfoTable.Length] = messageInfo;
        }

        public MessageInfo FindMessageInfo(int id)
        {
            if (id < 0)
            {
                return null;
            }

            MessageInfo messageInfo = MessageInfoTable[id % MessageInfoTable.Length];
            // The id check stops a colliding id from returning another message's layout: with id 1
            // stored, FindMessageInfo(257) returns null.
            return messageInfo != null && messageInfo.Id == id ? messageInfo : null;
        }
    }
}
