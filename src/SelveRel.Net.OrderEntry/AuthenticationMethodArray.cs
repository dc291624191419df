/*
 * Views an array of AuthenticationMethod values inside a MessageData buffer at a fixed offset,
 * holding no items of its own. Every member first compares the minor version given at construction
 * with the message's minor version. If the given version is higher, the array is treated as
 * absent: Length is 0, Resize and writes do nothing, and reads throw.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.OrderEntry
{
    public struct AuthenticationMethodArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public AuthenticationMethodArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            // Passes 4 as the item size, the width of the UInt32 each element is stored as.
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 4);
        }

        public int Length
        {
            get { return protocolMinorVersion_ > data_.ProtocolMinorVersion ? 0 : data_.GetArrayLength(offset_); }
        }

        public AuthenticationMethod this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of enums cannot be obtained due to protocol version: AuthenticationMethod");

                int itemOffset = data_.GetArrayItemOffset(offset_, index);
                // The cast does not check the number, so a stored value outside the enum yields an
                // unnamed AuthenticationMethod.
                return (AuthenticationMethod)data_.GetUInt(itemOffset);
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
