/*
 * Provides length, resize and indexed access to TradingSessionStatusInfo records laid out inline
 * after an array header at a fixed offset in a MessageData buffer. The indexer returns a record
 * view at the item's offset, so edits go into the message. If the message's minor version is older
 * than the one given at construction, the array looks empty, ignores Resize and throws on
 * indexing.
 */
using SelveRel.Net.Core;
using System;

namespace SelveRel.Net.OrderEntry
{
    public struct TradingSessionStatusInfoArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public TradingSessionStatusInfoArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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

            // 52 bytes per record, because the last field of TradingSessionStatusInfo is a 4-byte
            // uint at offset 48.
            data_.ResizeArray(offset_, length, 52);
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

        public TradingSessionStatusInfo this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of groups cannot be obtained due to protocol version: TradingSessionStatusInfo");

                int dataOffset = data_.GetArrayItemOffset(offset_, index);
                return new TradingSessionStatusInfo(data_, dataOffset);
            }
        }
    }
}
