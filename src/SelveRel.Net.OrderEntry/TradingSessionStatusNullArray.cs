/*
 * Same shape as TradingSessionStatusArray, but the items are nullable. Each 4-byte item is read
 * with GetUIntNull and written with SetUIntNull, and the indexer exposes TradingSessionStatus?.
 * Against a message older than the minor version given at construction, Length is 0, Resize and
 * the setter are ignored, and the getter throws.
 */
using SelveRel.Net.Core;
using System;

namespace SelveRel.Net.OrderEntry
{
    public struct TradingSessionStatusNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public TradingSessionStatusNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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

        public TradingSessionStatus? this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of enums cannot be obtained due to protocol version: TradingSessionStatus");

                int dataOffset = data_.GetArrayItemOffset(offset_, index);
                // A null result stays null. Any other uint is cast to TradingSessionStatus without
                // a range check, so a stored 7 comes back as (TradingSessionStatus)7 whether or
                // not a named member has that value.
                uint? value = data_.GetUIntNull(dataOffset);
                if (value != null)
                    return (TradingSessionStatus)value;

                return null;
            }
            set
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    return;

                int dataOffset = data_.GetArrayItemOffset(offset_, index);
                // Null is handed to SetUIntNull as is, because casting a null
                // TradingSessionStatus? to uint would throw InvalidOperationException.
                if (value != null)
                    data_.SetUIntNull(dataOffset, (uint)value);
                else
                    data_.SetUIntNull(dataOffset, null);
            }
        }
    }
}
