/*
 * Presents a repeated block of AccountAsset groups held inside a MessageData buffer at offset_. It
 * copies nothing: each element comes back as an AccountAsset view over the shared buffer. Every
 * member first compares the array's minor protocol version with the message's. When the array is
 * newer, the message behaves as if the array were absent.
 */
using System;
using System.Collections.Immutable;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct AccountAssetArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;
        
        /// <summary>
        /// With the default minor version of 0, the gate passes for any message whose minor version
        /// is zero or more.
        /// </summary>
        public AccountAssetArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }
        
        public void Resize(int length)
        {
            // Resizing is skipped silently when the array is newer than the message.
            // AccountAssetNullArray passes the same 56 to NewGroup when it allocates one
            // AccountAsset, so this value must track that group's width.
            if(protocolMinorVersion_ <= data_.ProtocolMinorVersion) data_.ResizeArray(offset_, length, 56);
        }
        
        public int Length
        {
            get
            {
                // Example: an array tagged minor 3 in a message at minor 2 gives 3 > 2, so Length
                // reports 0 instead of reading a length the message does not carry.
                if(protocolMinorVersion_ > data_.ProtocolMinorVersion) return 0;
                
                return data_.GetArrayLength(offset_);
            }
        }
        public AccountAsset
        this[int index]
        {
            get
            {
                // Unlike Length, element access throws when the version check fails, so test
                // Length before indexing.
                if(protocolMinorVersion_ > data_.ProtocolMinorVersion) throw new Exception("The array of groups cannot be obtained due to protocol version: AccountAsset");
                
                var itemOffset = data_.GetArrayItemOffset(offset_, index);
                return new AccountAsset(data_, itemOffset);
            }
        }
    }
}
