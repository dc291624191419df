/*
 * Stores TradingSessionStatusGroup items out of line: the array holds one 4-byte slot per item,
 * and New allocates a 48-byte group for a chosen slot. Indexing yields a
 * TradingSessionStatusGroupNull over the slot, so callers can test HasValue before use. Against a
 * message older than the minor version given at construction, Length is 0, Resize does nothing and
 * indexing throws.
 */
using SelveRel.Net.Core;
using System;

namespace SelveRel.Net.OrderEntry
{
    public struct TradingSessionStatusGroupNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public TradingSessionStatusGroupNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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
        /// NewGroup receives the slot's offset and the 48-byte group size. The returned view is
        /// built on the offset NewGroup gives back, where the group's fields start.
        /// </summary>
        public TradingSessionStatusGroup New(int index)
        {
            int itemOffset = data_.GetArrayItemOffset(offset_, index);
            int groupOffset = data_.NewGroup(itemOffset, 48);
            return new TradingSessionStatusGroup(data_, groupOffset);
        }

        public TradingSessionStatusGroupNull this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of groups cannot be obtained due to protocol version: TradingSessionStatusGroup");

                int dataOffset = data_.GetArrayItemOffset(offset_, index);
                return new TradingSessionStatusGroupNull(data_, dataOffset);
            }
        }
    }
}
