/*
 * Indexable view over a repeated OrderType field held in a MessageData block at a given offset,
 * one unsigned int per element. Access depends on the protocol minor version the view was built
 * with. If that version exceeds the block's ProtocolMinorVersion, Length is 0, Resize and writes
 * are ignored and reads throw.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct OrderTypeArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public OrderTypeArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
            {
                // The element width of 4 given to ResizeArray must agree with the GetUInt and
                // SetUInt calls below.
                data_.ResizeArray(offset_, length, 4);
            }
        }

        public int Length
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    return 0;
                }

                return data_.GetArrayLength(offset_);
            }
        }

        public OrderType this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    throw new Exception($"The array of enums cannot be obtained due to protocol version: {nameof(OrderType)}");
                }

                int elementOffset = data_.GetArrayItemOffset(offset_, index);
                // GetArrayItemOffset turns the index into a position, and the value there is cast
                // to OrderType without a range check.
                return (OrderType)data_.GetUInt(elementOffset);
            }

            set
            {
                // When the gate is closed, the write is dropped without any signal to the caller.
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    return;
                }

                int elementOffset = data_.GetArrayItemOffset(offset_, index);
                data_.SetUInt(elementOffset, (uint)value);
            }
        }
    }
}
