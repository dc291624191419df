/*
 * Exposes an array of ContingentOrderTriggerType values stored in a MessageData buffer, one
 * unsigned 32-bit integer per element, cast to and from the enum on access. Each member first
 * compares the array's minor protocol version with the message's. When the array is newer, Resize
 * does nothing and Length is 0. Reading an element throws, and writing one is silently dropped.
 */
using System;
using System.Collections.Immutable;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct ContingentOrderTriggerTypeArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;
        
        public ContingentOrderTriggerTypeArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }
        
        public void Resize(int length)
        {
            // The 4 matches the uint the indexer reads and writes for each element.
            if(protocolMinorVersion_ <= data_.ProtocolMinorVersion) data_.ResizeArray(offset_, length, 4);
        }
        
        public int Length
        {
            get
            {
                // Example: an array tagged minor 5 in a message at minor 4 reports length 0.
                if(protocolMinorVersion_ > data_.ProtocolMinorVersion) return 0;
                
                return data_.GetArrayLength(offset_);
            }
        }
        public ContingentOrderTriggerType
        this[int index]
        {
            get
            {
                if(protocolMinorVersion_ > data_.ProtocolMinorVersion) throw new Exception("The array of enums cannot be obtained due to protocol version: ContingentOrderTriggerType");
                
                var itemOffset = data_.GetArrayItemOffset(offset_, index);
                // Any stored number casts without error, so a value this enum does not name comes
                // back as an unnamed member.
                return (ContingentOrderTriggerType)data_.GetUInt(itemOffset);
            }
            set
            {
                // The setter returns quietly where the getter throws, so a write into a message of
                // an older minor version is lost without notice.
                if(protocolMinorVersion_ > data_.ProtocolMinorVersion) return;
                
                var itemOffset = data_.GetArrayItemOffset(offset_, index);
                data_.SetUInt(itemOffset, (uint)value);
            }
        }
    }
}
