/*
 * Presents an array in MessageData as indexed BarParameters groups. The plain variant stores them
 * inline at 12 bytes each. The Null variant stores 4-byte slots, each pointing to a separately
 * allocated group. Both share a version gate: if the array's minimum protocol minor version
 * exceeds the message's, Length is 0, Resize is skipped and indexing throws. Instances hold only
 * the buffer, an offset and the two version numbers.
 */
namespace SelveRel.Net.QuoteFeed
{
    using System;
    using SelveRel.Net.Core;

    public struct BarParametersArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;


        public BarParametersArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            // 12 matches the 12 bytes BarEntry reserves for its parameters before OpenOffset.
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 12);
        }

        public int Length
        {
            get { return (protocolMinorVersion_ <= data_.ProtocolMinorVersion) ? data_.GetArrayLength(offset_) : 0; }
        }

        public BarParameters this[int index]
        {
            get { if (protocolMinorVersion_ > data_.ProtocolMinorVersion) throw new Exception("The array of groups cannot be obtained due to protocol version: BarParameters"); int offset = data_.GetArrayItemOffset(offset_, index); return new BarParameters(data_, offset); }
        }
    }


    public struct BarParametersNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;


        public BarParametersNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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
            get { return (protocolMinorVersion_ <= data_.ProtocolMinorVersion) ? data_.GetArrayLength(offset_) : 0; }
        }

        /// <summary>
        /// Allocates a 12-byte group for the slot at index through NewGroup and returns a view at
        /// the group's start. Callers fill in that returned view, not the slot.
        /// </summary>
        public BarParameters New(int index)
        {
            int ptrOffset = data_.GetArrayItemOffset(offset_, index);
            int dataOffset = data_.NewGroup(ptrOffset, 12);
            return new BarParameters(data_, dataOffset);
        }

        public BarParametersNull this[int index]
        {
            // Returns a wrapper over the slot rather than the group, so HasValue can be checked
            // before any field is read.
            get { if (protocolMinorVersion_ > data_.ProtocolMinorVersion) throw new Exception("The array of groups cannot be obtained due to protocol version: BarParameters"); int offset = data_.GetArrayItemOffset(offset_, index); return new BarParametersNull(data_, offset); }
        }
    }
}
