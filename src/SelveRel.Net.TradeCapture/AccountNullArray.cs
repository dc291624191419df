/*
 * AccountNullArray holds an array of 4-byte pointer slots, each either zero or the offset of an
 * Account group in the same MessageData. Resize grows or shrinks the slots, New allocates the
 * group behind one slot, and the indexer returns an AccountNull over a slot. The same
 * required-minor-version gate as the other arrays applies.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct AccountNullArray
    {
        private MessageData data_;
        private int offset_;

        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public AccountNullArray(MessageData data, int offset, int protocolMajorVersion = default, int protocolMinorVersion = default)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            // Items are 4-byte pointers, so 5 slots take 20 bytes; resizing creates slots, not
            // groups.
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 4);
        }

        public int Length => protocolMinorVersion_ <= data_.ProtocolMinorVersion ? data_.GetArrayLength(offset_) : 0;

        /// <summary>
        /// New has no version check, unlike Resize, Length and the indexer.
        /// </summary>
        public Account New(int index)
        {
            var pointerOffset = data_.GetArrayItemOffset(offset_, index);
            // Allocates a full 221-byte Account and links it from the slot; the returned Account
            // points straight at the group, not at the slot.
            var valueOffset = data_.NewGroup(pointerOffset, 221);
            return new Account(data_, valueOffset);
        }

        public AccountNull this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of groups cannot be obtained due to protocol version: Account");
                var itemOffset = data_.GetArrayItemOffset(offset_, index);
                // The AccountNull wraps the slot, so HasValue is false until New has run for this
                // index.
                return new AccountNull(data_, itemOffset);
            }
        }
    }
}
