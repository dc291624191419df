/*
 * AccountOrderArray gives indexed access to inline AccountOrder groups of 267 bytes each inside
 * MessageData. A required minor protocol version given at construction gates every member: on
 * older messages Resize does nothing, Length is 0 and the indexer throws. Account.Orders sets that
 * version to 17 for messages below minor version 17 and to 0 otherwise.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct AccountOrderArray
    {
        private MessageData data_;
        private int offset_;

        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public AccountOrderArray(MessageData data, int offset, int protocolMajorVersion = default, int protocolMinorVersion = default)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            // Each AccountOrder item takes 267 bytes inline, so 2 orders reserve 534 bytes.
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 267);
        }

        public int Length => protocolMinorVersion_ <= data_.ProtocolMinorVersion ? data_.GetArrayLength(offset_) : 0;

        public AccountOrder this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of groups cannot be obtained due to protocol version: AccountOrder");
                // The AccountOrder returned is a view at the item's offset, not a copy; writes go
                // straight into the message.
                var itemOffset = data_.GetArrayItemOffset(offset_, index);
                return new AccountOrder(data_, itemOffset);
            }
        }
    }
}
