/*
 * Exposes an array of OrderStatus values kept in a MessageData buffer as one unsigned 32-bit
 * integer per element, cast on each read and write. Every member is gated on the minor protocol
 * version. If the array is newer than the message, Resize is a no-op and Length is 0. Reads then
 * throw and writes are ignored.
 */
using System;
using System.Collections.Immutable;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct OrderStatusArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;
        
        public OrderStatusArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }
        
        public void Resize(int length)
        {
            // Each element is 4 wide, matching the uint accessors the indexer uses.
            if(protocolMinorVersion_ <= data_.ProtocolMinorVersion) data_.ResizeArray(offset_, length, 4);
        }
        
        public int Length
        {
            get
            {
                // Example: an array tagged minor 2 in a message at minor 1 reports length 0 rather
                // than reading the buffer.
                if(protocolMinorVersion_ > data_.ProtocolMinorVersion) return 0;
                
                return data_.GetArrayLength(offset_);
            }
        }
        public OrderStatus
        this[int index]
        {
            get
            {
                // Reads throw on a version mismatch while Length returns 0, so check Length before
                // indexing.
                if(protocolMinorVersion_ > data_.ProtocolMinorVersion) throw new Exception("The array of enums cannot be obtained due to protocol version: OrderStatus");
                
                var itemOffset = data_.GetArrayItemOffset(offset_, index);
                // The cast accepts any stored number, including ones with no named OrderStatus.
                return (OrderStatus)data_.GetUInt(itemOffset);
            }
            set
            {
                // Unlike the getter, the setter drops the value silently on a version mismatch.
                if(protocolMinorVersion_ > data_.ProtocolMinorVersion) return;
                
                var itemOffset = data_.GetArrayItemOffset(offset_, index);
                data_.SetUInt(itemOffset, (uint)value);
            }
        }
    }
}
