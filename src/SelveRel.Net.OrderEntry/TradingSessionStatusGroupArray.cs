/*
 * Lays out TradingSessionStatusGroup items inline, one 48-byte block each, after an array header
 * at a fixed offset in a MessageData buffer. The indexer returns a group view at the item's
 * offset. If the message's minor version is older than the one given at construction, the array
 * counts as absent: Length is 0, Resize is ignored and indexing throws.
 */
using SelveRel.Net.Core;
using System;

namespace SelveRel.Net.OrderEntry
{
    public struct TradingSessionStatusGroupArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public TradingSessionStatusGroupArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                return;

            // 48 is the group size: the group's last field, the 4-byte feature value, sits at
            // offset 44.
            data_.ResizeArray(offset_, length, 48);
        }

        public int Length
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    return 0;

                return data_.GetArrayLength(offset_);
            }
        }

        public TradingSessionStatusGroup this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of groups cannot be obtained due to protocol version: TradingSessionStatusGroup");

                int dataOffset = data_.GetArrayItemOffset(offset_, index);
                return new TradingSessionStatusGroup(data_, dataOffset);
            }
        }
    }
}
