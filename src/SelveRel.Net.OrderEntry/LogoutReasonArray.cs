/*
 * Views an array of LogoutReason values inside a MessageData buffer at a fixed offset, holding no
 * items of its own. Every member first compares the minor version given at construction with the
 * message's minor version. If the given version is higher, the array counts as absent: Length is
 * 0, Resize and writes do nothing, and reads throw.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.OrderEntry
{
    public struct LogoutReasonArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public LogoutReasonArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            // The 4 passed here is the item size, the width of the UInt32 each element is stored
            // as.
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 4);
        }

        public int Length
        {
            get { return protocolMinorVersion_ > data_.ProtocolMinorVersion ? 0 : data_.GetArrayLength(offset_); }
        }

        public LogoutReason this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of enums cannot be obtained due to protocol version: LogoutReason");

                int itemOffset = data_.GetArrayItemOffset(offset_, index);
                // The cast does not validate, so only 1 to 5 and 100 map to named LogoutReason
                // values.
                return (LogoutReason)data_.GetUInt(itemOffset);
            }
            set
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    return;

                int itemOffset = data_.GetArrayItemOffset(offset_, index);
                data_.SetUInt(itemOffset, (UInt32)value);
            }
        }
    }
}
