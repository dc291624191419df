/*
 * TriggerResultStateArray views an array of TriggerResultState values stored as 4-byte uints in a
 * MessageData buffer. Resize, Length and the indexer follow the same required-minor-version gate
 * as the group arrays. On an older message the getter throws while the setter silently returns, so
 * writes there are lost without any error.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct TriggerResultStateArray
    {
        private MessageData data_;
        private int offset_;

        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public TriggerResultStateArray(MessageData data, int offset, int protocolMajorVersion = default, int protocolMinorVersion = default)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            // Each enum element is a 4-byte uint, so 4 entries take 16 bytes.
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 4);
        }

        public int Length => protocolMinorVersion_ <= data_.ProtocolMinorVersion ? data_.GetArrayLength(offset_) : 0;

        public TriggerResultState this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of enums cannot be obtained due to protocol version: TriggerResultState");
                var itemOffset = data_.GetArrayItemOffset(offset_, index);
                // The raw uint is cast to the enum without range checking, so an unknown value
                // from the wire comes back as an undefined enum member rather than failing.
                return (TriggerResultState)data_.GetUInt(itemOffset);
            }
            set
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    return;
                var itemOffset = data_.GetArrayItemOffset(offset_, index);
                data_.SetUInt(itemOffset, (uint)value);
            }
        }
    }
}
