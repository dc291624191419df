/*
 * Holds AccountInfo groups out of line. Each array item is a 4-byte slot, and a group is only
 * allocated when New is called for that index. The indexer returns an AccountInfoNull wrapper over
 * the slot, which callers test with HasValue before reading fields. A message older than the minor
 * version given at construction makes the array read as empty.
 */
using SelveRel.Net.Core;
using System;

namespace SelveRel.Net.OrderEntry
{
    public struct AccountInfoNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public AccountInfoNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                return;

            data_.ResizeArray(offset_, length, 4);
        }

        public int Length
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    return 0;

                return data_.GetArrayLength(offset_);
            }
        }

        /// <summary>
        /// Allocates a 269-byte group for the slot at index through NewGroup. It returns an
        /// AccountInfo view at the offset NewGroup returns, ready for its fields to be set.
        /// </summary>
        public AccountInfo New(int index)
        {
            int itemOffset = data_.GetArrayItemOffset(offset_, index);
            int groupOffset = data_.NewGroup(itemOffset, 269);
            return new AccountInfo(data_, groupOffset);
        }

        public AccountInfoNull this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of groups cannot be obtained due to protocol version: AccountInfo");

                int dataOffset = data_.GetArrayItemOffset(offset_, index);
                return new AccountInfoNull(data_, dataOffset);
            }
        }
    }
}
