/*
 * Gives indexed access to a run of TradingSessionStatus values stored as 4-byte unsigned integers
 * in a MessageData buffer. Length and Resize go through the buffer's array header at the given
 * offset. A minor version passed at construction gates every member: against an older message, the
 * array reads as length 0, Resize and writes are ignored, and reading an item throws.
 */
using SelveRel.Net.Core;
using System;

namespace SelveRel.Net.OrderEntry
{
    public struct TradingSessionStatusArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public TradingSessionStatusArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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

            // Each item takes 4 bytes, the width of the uint the indexer reads and writes.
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

        public TradingSessionStatus this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of enums cannot be obtained due to protocol version: TradingSessionStatus");

                int dataOffset = data_.GetArrayItemOffset(offset_, index);
                return (TradingSessionStatus)data_.GetUInt(dataOffset);
            }
            set
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    return;

                int dataOffset = data_.GetArrayItemOffset(offset_, index);
                data_.SetUInt(dataOffset, (uint)value);
            }
        }
    }
}
