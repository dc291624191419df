/*
 * Presents a bool array stored inside a MessageData at offset_ as an indexable view, and every
 * member checks the protocol minor version first. When the version given at construction is higher
 * than data_.ProtocolMinorVersion, Length reports 0, Resize and writes are dropped, and reads
 * throw IndexOutOfRangeException. Otherwise each call is forwarded to data_ together with offset_.
 */
using System;

namespace SelveRel.Net.Core
{
    public struct BoolArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public BoolArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            // For example, a view built for minor version 3 over a message at version 2 skips the
            // resize without any error. When the resize runs, element size 1 is passed along with
            // the new length.
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 1);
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

        public bool this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new IndexOutOfRangeException("The array cannot be obtained due to protocol version.");
                var i = data_.GetArrayItemOffset(offset_, index);
                return data_.GetBool(i);
            }
            set
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    return;
                var i = data_.GetArrayItemOffset(offset_, index);
                data_.SetBool(i, value);
            }
        }
    }
}
