/*
 * Wraps an array of PositionListRequestType enums stored inside a MessageData at a fixed offset.
 * Each item is read and written as a 4-byte unsigned integer. Every member compares the minor
 * version given at construction with the message's ProtocolMinorVersion. When the array is newer
 * than the message, Length is 0, the getter throws, and the setter and Resize do nothing.
 */
using System;
using SelveRel.Net.Core;
using System.Runtime.InteropServices;

namespace SelveRel.Net.OrderEntry
{
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct PositionListRequestTypeArray
    {
        MessageData data_;
        /// <summary>
        /// offset_ locates the array inside the message buffer, and each access to an element or to
        /// the length goes through it.
        /// </summary>
        int offset_;
        int protocolMajorVersion_;
        int protocolMinorVersion_;

        public PositionListRequestTypeArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }


        public void Resize(int length)
        {
            // The item size of 4 matches the 4-byte uint each enum value is stored as.
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 4);
        }

        public int Length { get { if (protocolMinorVersion_ > data_.ProtocolMinorVersion) return 0; return data_.GetArrayLength(offset_); } }

        public PositionListRequestType this[int index]
        {
            // The enum is recovered by casting the stored uint. Any stored value is returned, even
            // one that names no member of the enum.
            get { if (protocolMinorVersion_ > data_.ProtocolMinorVersion) throw new Exception("The array of enums cannot be obtained due to protocol version: PositionListRequestType"); var offset = data_.GetArrayItemOffset(offset_, index); return (PositionListRequestType)data_.GetUInt(offset); }
            set { if (protocolMinorVersion_ > data_.ProtocolMinorVersion) return; var offset = data_.GetArrayItemOffset(offset_, index); data_.SetUInt(offset, (uint)value); }
        }

    }

}
