/*
 * Views an array of optional LoginRejectReason values at a fixed offset in a MessageData buffer,
 * using the nullable UInt32 accessors so an element can hold no value. Every member first compares
 * the minor version given at construction with the message's minor version. When the given version
 * is higher, Length is 0, Resize and writes are ignored, and reads throw.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.OrderEntry
{
    public struct LoginRejectReasonNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public LoginRejectReasonNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 4);
        }

        public int Length
        {
            get { return protocolMinorVersion_ > data_.ProtocolMinorVersion ? 0 : data_.GetArrayLength(offset_); }
        }

        public LoginRejectReason? this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of enums cannot be obtained due to protocol version: LoginRejectReason");

                int itemOffset = data_.GetArrayItemOffset(offset_, index);
                UInt32? itemValue = data_.GetUIntNull(itemOffset);
                // A null from GetUIntNull becomes a null reason. Any other number is cast without
                // a range check.
                return itemValue.HasValue ? (LoginRejectReason?)itemValue.Value : null;
            }
            set
            {
                // On a newer-version array even a null assignment is dropped, while the getter
                // throws for the same index.
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    return;

                int itemOffset = data_.GetArrayItemOffset(offset_, index);
                data_.SetUIntNull(itemOffset, value.HasValue ? (UInt32?)value.Value : null);
            }
        }
    }
}
