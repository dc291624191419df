/*
 * Works like the plain OffTimeDisabledFeatures array, but each 4-byte item can also hold null,
 * read through GetUIntNull and written through SetUIntNull. When the message's minor version is
 * older than the one given at construction, Length is 0, Resize and the setter are ignored, and
 * the getter throws.
 */
using SelveRel.Net.Core;
using System;

namespace SelveRel.Net.OrderEntry
{
    public struct OffTimeDisabledFeaturesNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public OffTimeDisabledFeaturesNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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

        public OffTimeDisabledFeatures? this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of sets cannot be obtained due to protocol version: OffTimeDisabledFeatures");

                int dataOffset = data_.GetArrayItemOffset(offset_, index);
                // A null from the buffer stays null. Any other value is cast to the enum, so a
                // stored 3 comes back as (OffTimeDisabledFeatures)3.
                uint? value = data_.GetUIntNull(dataOffset);
                if (value != null)
                    return (OffTimeDisabledFeatures)value;

                return null;
            }
            set
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    return;

                int dataOffset = data_.GetArrayItemOffset(offset_, index);
                // Null is handed to SetUIntNull as is rather than cast, because casting a null
                // OffTimeDisabledFeatures? to uint would throw InvalidOperationException.
                if (value != null)
                    data_.SetUIntNull(dataOffset, (uint)value);
                else
                    data_.SetUIntNull(dataOffset, null);
            }
        }
    }
}
