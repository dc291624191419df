/*
 * Works like OrderStatusArray, but elements are nullable. They are read and written through the
 * nullable uint accessors, and a null element stays null in both directions. The same
 * minor-version gate applies: Length 0 and ignored writes when the array is newer than the
 * message, and an exception on reads.
 */
using System;
using System.Collections.Immutable;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct OrderStatusNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;
        
        public OrderStatusNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }
        
        public void Resize(int length)
        {
            // Uses the same per-element 4 as OrderStatusArray.
            if(protocolMinorVersion_ <= data_.ProtocolMinorVersion) data_.ResizeArray(offset_, length, 4);
        }
        
        public int Length
        {
            get
            {
                // Example: an array tagged minor 3 in a message at minor 3 passes the check, since
                // 3 > 3 is false.
                if(protocolMinorVersion_ > data_.ProtocolMinorVersion) return 0;
                
                return data_.GetArrayLength(offset_);
            }
        }
        public OrderStatus?
        this[int index]
        {
            get
            {
                // The check runs before any buffer access, so a mismatch never reads element data.
                if(protocolMinorVersion_ > data_.ProtocolMinorVersion) throw new Exception("The array of enums cannot be obtained due to protocol version: OrderStatus");
                
                var itemOffset = data_.GetArrayItemOffset(offset_, index);
                var value = data_.GetUIntNull(itemOffset);
                
                // Only null is special-cased; any other stored number is cast to OrderStatus
                // without a range check.
                return value == null ? null : (OrderStatus?)value;
            }
            set
            {
                // A mismatched version makes the write a silent no-op, for null and non-null
                // values alike.
                if(protocolMinorVersion_ > data_.ProtocolMinorVersion) return;
                
                var itemOffset = data_.GetArrayItemOffset(offset_, index);
                data_.SetUIntNull(itemOffset, value == null ? null : (uint?)value);
            }
        }
    }
}
