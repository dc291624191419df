/*
 * Wraps an array of ConditionalOrderFlags stored inside a MessageData at a fixed offset, and reads
 * and writes each item as a 4-byte unsigned integer. Every member first compares the minor version
 * given at construction with the message's ProtocolMinorVersion. When the array needs a newer
 * version than the message has, Length reports 0, reads throw, and writes and resizes are skipped.
 */
using System;
using SelveRel.Net.Core;
using System.Runtime.InteropServices;

namespace SelveRel.Net.OrderEntry
{
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct ConditionalOrderFlagsArray
    {
        /// <summary>
        /// The message buffer that holds the array. offset_ locates the array inside it.
        /// </summary>
        MessageData data_;
        int offset_;
        int protocolMajorVersion_;
        int protocolMinorVersion_;

        public ConditionalOrderFlagsArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }


        public void Resize(int length)
        {
            // The item size of 4 matches the 4-byte uint each element is stored as.
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 4);
        }

        public int Length { get { if (protocolMinorVersion_ > data_.ProtocolMinorVersion) return 0; return data_.GetArrayLength(offset_); } }

        public ConditionalOrderFlags this[int index]
        {
            // For example, an array built with minor version 35 on a message at minor version 30
            // throws here, while the setter below returns without writing.
            get { if (protocolMinorVersion_ > data_.ProtocolMinorVersion) throw new Exception("The array of sets cannot be obtained due to protocol version: ConditionalOrderFlags"); var offset = data_.GetArrayItemOffset(offset_, index); return (ConditionalOrderFlags)data_.GetUInt(offset); }
            set { if (protocolMinorVersion_ > data_.ProtocolMinorVersion) return; var offset = data_.GetArrayItemOffset(offset_, index); data_.SetUInt(offset, (uint)value); }
        }

    }

}
