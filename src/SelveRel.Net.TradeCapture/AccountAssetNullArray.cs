/*
 * Holds an array of optional AccountAsset groups in a MessageData buffer. Resize sizes each
 * element at 4 rather than the 56 a full group takes, because elements are reached through
 * AccountAssetNull views, not stored inline. New allocates a group for one element and returns a
 * view on it. The indexer returns the nullable view. Resize, Length and the indexer share the same
 * minor-version gate as AccountAssetArray.
 */
using System;
using System.Collections.Immutable;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct AccountAssetNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;
        
        public AccountAssetNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }
        
        public void Resize(int length)
        {
            // Elements are 4 wide here, versus 56 in AccountAssetArray, since only the slot lives
            // in the array.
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
        /// <summary>
        /// New has no version check, unlike the other members. It passes the element's slot and 56
        /// to NewGroup and wraps the offset NewGroup returns. The AccountAsset it hands back
        /// therefore points at the new group, not at the slot.
        /// </summary>
        public AccountAsset New(int index)
        {
            var itemOffset = data_.GetArrayItemOffset(offset_, index);
            var groupOffset = data_.NewGroup(itemOffset, 56);
            
            return new AccountAsset(data_, groupOffset);
        }
        
        public AccountAssetNull
        this[int index]
        {
            get
            {
                // Reads throw on a version mismatch while Length quietly returns 0, so callers
                // should check Length first.
                if(protocolMinorVersion_ > data_.ProtocolMinorVersion) throw new Exception("The array of groups cannot be obtained due to protocol version: AccountAsset");
                
                var itemOffset = data_.GetArrayItemOffset(offset_, index);
                return new AccountAssetNull(data_, itemOffset);
            }
        }
    }
}
