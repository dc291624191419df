/*
 * Works like ContingentOrderTriggerTypeArray, except that each element may be null. Elements go
 * through the nullable uint accessors of MessageData, and null maps to a null enum in both
 * directions. The minor-version gate is the same: Length 0 and ignored writes on an older message,
 * and an exception on reads.
 */
using System;
using System.Collections.Immutable;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct ContingentOrderTriggerTypeNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;
        
        public ContingentOrderTriggerTypeNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }
        
        public void Resize(int length)
        {
            // Uses the same per-element 4 as the non-null array.
            if(protocolMinorVersion_ <= data_.ProtocolMinorVersion) data_.ResizeArray(offset_, length, 4);
        }
        
        public int Length
        {
            get
            {
                if(protocolMinorVersion_ > data_.ProtocolMinorVersion) return 0;
                
                return data_.GetArrayLength(offset_);
            }
        }
        public ContingentOrderTriggerType?
        this[int index]
        {
            get
            {
                // The check runs before the item offset is computed, so no buffer read happens
                // when the array is newer than the message.
                if(protocolMinorVersion_ > data_.ProtocolMinorVersion) throw new Exception("The array of enums cannot be obtained due to protocol version: ContingentOrderTriggerType");
                
                var itemOffset = data_.GetArrayItemOffset(offset_, index);
                var value = data_.GetUIntNull(itemOffset);
                
                // Non-null values are cast without a range check, so unknown numbers become
                // unnamed enum members.
                return value == null ? null : (ContingentOrderTriggerType?)value;
            }
            set
            {
                // When the version does not allow the array, writes are dropped rather than
                // rejected, and that includes writes of null.
                if(protocolMinorVersion_ > data_.ProtocolMinorVersion) return;
                
                var itemOffset = data_.GetArrayItemOffset(offset_, index);
                data_.SetUIntNull(itemOffset, value == null ? null : (uint?)value);
            }
        }
    }
}
