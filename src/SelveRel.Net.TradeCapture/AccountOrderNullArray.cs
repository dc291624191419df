/*
 * AccountOrderNullArray keeps an array of 4-byte pointer slots, each zero or the offset of an
 * AccountOrder group in the same MessageData. Resize sizes the slots, New allocates a 267-byte
 * group behind one slot, and the indexer returns an AccountOrderNull over a slot. A required minor
 * protocol version gates Resize, Length and the indexer.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct AccountOrderNullArray
    {
        private MessageData data_;
        private int offset_;

        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public AccountOrderNullArray(MessageData data, int offset, int protocolMajorVersion = default, int protocolMinorVersion = default)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            // Pointer slots are 4 bytes each, so resizing to 3 reserves 12 bytes and allocates no
            // orders.
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 4);
        }

        public int Length => protocolMinorVersion_ <= data_.ProtocolMinorVersion ? data_.GetArrayLength(offset_) : 0;

        /// <summary>
        /// New does not check the protocol version before allocating.
        /// </summary>
        public AccountOrder New(int index)
        {
            var pointerOffset = data_.GetArrayItemOffset(offset_, index);
            // Allocates the 267-byte order and stores its offset in the slot; the result points at
            // the group itself.
            var valueOffset = data_.NewGroup(pointerOffset, 267);
            return new AccountOrder(data_, valueOffset);
        }

        public AccountOrderNull this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of groups cannot be obtained due to protocol version: AccountOrder");
                var itemOffset = data_.GetArrayItemOffset(offset_, index);
                // Returns a wrapper over the slot, not the order, so HasValue stays false until
                // New has run for this index.
                return new AccountOrderNull(data_, itemOffset);
            }
        }
    }
}
