/*
 * Maps a run of 4-byte unsigned values in a MessageData buffer to OffTimeDisabledFeatures and
 * offers length, resize and indexed get/set over them. Every member first compares the minor
 * version supplied at construction with the message's own. When the message is older, the array
 * behaves as missing: Length is 0, Resize and the setter do nothing, and the getter throws.
 */
using SelveRel.Net.Core;
using System;

namespace SelveRel.Net.OrderEntry
{
    public struct OffTimeDisabledFeaturesArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public OffTimeDisabledFeaturesArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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

        public OffTimeDisabledFeatures this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of sets cannot be obtained due to protocol version: OffTimeDisabledFeatures");

                int dataOffset = data_.GetArrayItemOffset(offset_, index);
                // Values are kept as raw uint and cast in both directions, so any stored bit
                // pattern round-trips unchanged.
                return (OffTimeDisabledFeatures)data_.GetUInt(dataOffset);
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
