/*
 * Wraps an array of nullable ConditionalOrderFlags stored inside a MessageData at a fixed offset.
 * Each item is a 4-byte unsigned integer read and written through the null-aware accessors. Only
 * the minor versions are compared. If the version given at construction is above the message's
 * ProtocolMinorVersion, Length is 0, reads throw, and writes and resizes do nothing.
 */
using System;
using SelveRel.Net.Core;
using System.Runtime.InteropServices;

namespace SelveRel.Net.OrderEntry
{
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct ConditionalOrderFlagsNullArray
    {
        MessageData data_;
        int offset_;
        int protocolMajorVersion_;
        int protocolMinorVersion_;

        public ConditionalOrderFlagsNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }


        public void Resize(int length)
        {
            // The item size of 4 matches the 4-byte uint each element occupies.
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 4);
        }

        public int Length { get { if (protocolMinorVersion_ > data_.ProtocolMinorVersion) return 0; return data_.GetArrayLength(offset_); } }

        public ConditionalOrderFlags? this[int index]
        {
            // A stored null comes back as null instead of being cast. A non-null value is cast
            // from the stored uint.
            get { if (protocolMinorVersion_ > data_.ProtocolMinorVersion) throw new Exception("The array of sets cannot be obtained due to protocol version: ConditionalOrderFlags"); var offset = data_.GetArrayItemOffset(offset_, index); var _retVal = data_.GetUIntNull(offset); if (_retVal.HasValue) { return (ConditionalOrderFlags)_retVal.Value; } else { return null; } }
            // A null value is passed to SetUIntNull as null, so the element keeps a null state
            // rather than a zero.
            set { if (protocolMinorVersion_ > data_.ProtocolMinorVersion) return; var offset = data_.GetArrayItemOffset(offset_, index); if (value.HasValue) data_.SetUIntNull(offset, (uint)value.Value); else data_.SetUIntNull(offset, null); }
        }

    }

}
