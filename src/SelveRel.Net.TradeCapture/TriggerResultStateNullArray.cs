/*
 * TriggerResultStateNullArray views an array of optional TriggerResultState values in MessageData,
 * each in a 4-byte slot read and written as a nullable uint. It applies the same
 * required-minor-version gate as the other arrays: Length is 0 and Resize does nothing on older
 * messages. Reads throw and writes are skipped there.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct TriggerResultStateNullArray
    {
        private MessageData data_;
        private int offset_;

        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public TriggerResultStateNullArray(MessageData data, int offset, int protocolMajorVersion = default, int protocolMinorVersion = default)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            // Elements stay 4 bytes even though they are nullable; the encoding of null is left to
            // GetUIntNull and SetUIntNull.
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 4);
        }

        public int Length => protocolMinorVersion_ <= data_.ProtocolMinorVersion ? data_.GetArrayLength(offset_) : 0;

        public TriggerResultState? this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of enums cannot be obtained due to protocol version: TriggerResultState");
                var itemOffset = data_.GetArrayItemOffset(offset_, index);
                var result = data_.GetUIntNull(itemOffset);
                // A null slot maps to a null enum, and any other value is cast to the enum without
                // a range check.
                return result.HasValue ? (TriggerResultState?)(TriggerResultState)result.Value : default;
            }
            set
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    return;
                var itemOffset = data_.GetArrayItemOffset(offset_, index);
                // A null enum is stored as a null uint; otherwise the enum's uint value is
                // written.
                data_.SetUIntNull(itemOffset, value.HasValue ? (uint?)value.Value : default);
            }
        }
    }
}
