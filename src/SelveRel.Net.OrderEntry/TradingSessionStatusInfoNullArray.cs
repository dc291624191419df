/*
 * Keeps TradingSessionStatusInfo records out of line: each array item is a 4-byte slot, and New
 * allocates a 52-byte record for one slot and returns a view over it. The indexer wraps a slot in
 * TradingSessionStatusInfoNull, so an unallocated entry can be detected with HasValue. When the
 * message's minor version is older than the one given at construction, the array reads as empty,
 * ignores Resize and throws on indexing.
 */
using SelveRel.Net.Core;
using System;

namespace SelveRel.Net.OrderEntry
{
    public struct TradingSessionStatusInfoNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public TradingSessionStatusInfoNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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
        /// NewGroup receives the slot's offset and the 52-byte record size, and the returned view
        /// is built on the offset NewGroup gives back.
        /// </summary>
        public TradingSessionStatusInfo New(int index)
        {
            int itemOffset = data_.GetArrayItemOffset(offset_, index);
            int groupOffset = data_.NewGroup(itemOffset, 52);
            return new TradingSessionStatusInfo(data_, groupOffset);
        }

        public TradingSessionStatusInfoNull this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of groups cannot be obtained due to protocol version: TradingSessionStatusInfo");

                int dataOffset = data_.GetArrayItemOffset(offset_, index);
                return new TradingSessionStatusInfoNull(data_, dataOffset);
            }
        }
    }
}
