/*
 * Gives array access to a repeated TradeType field inside a MessageData block, in a plain form and
 * a nullable form. A view holds the block, the array slot's offset and the protocol minor version
 * at which the field exists. Each member checks that version against the block's
 * ProtocolMinorVersion first. If the field is newer than the data, Length returns 0, Resize and
 * writes are skipped and reads throw. Elements are unsigned ints located by GetArrayItemOffset.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct TradeTypeArray
    {
        private MessageData data_;
        /// <summary>
        /// This is the slot of the whole array in the block, and it is passed with each index to
        /// find the element.
        /// </summary>
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public TradeTypeArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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
                // ResizeArray receives an element size of 4, the same width that GetUInt and
                // SetUInt use for each element.
                data_.ResizeArray(offset_, length, 4);
            }
        }

        public int Length
        {
            get
            {
                // Example: a view created for minor version 2 over data at minor version 1 reports
                // length 0. Over data at minor version 2 the gate opens, since 2 is not greater
                // than 2.
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    return 0;
                }

                return data_.GetArrayLength(offset_);
            }
        }

        public TradeType this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    // Reads raise an exception while the gate is closed, although Length quietly
                    // reports 0 and writes are ignored.
                    throw new Exception($"The array of enums cannot be obtained due to protocol version: {nameof(TradeType)}");
                }

                int elementOffset = data_.GetArrayItemOffset(offset_, index);
                // The number read is cast to TradeType without verifying that it is a defined
                // member.
                return (TradeType)data_.GetUInt(elementOffset);
            }

            set
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    return;
                }

                int elementOffset = data_.GetArrayItemOffset(offset_, index);
                data_.SetUInt(elementOffset, (uint)value);
            }
        }
    }

    public struct TradeTypeNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public TradeTypeNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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

        public TradeType? this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    throw new Exception($"The array of enums cannot be obtained due to protocol version: {nameof(TradeType)}");
                }

                int elementOffset = data_.GetArrayItemOffset(offset_, index);
                // A null uint? from GetUIntNull stays null, and any other value is cast to
                // TradeType unchecked.
                var value = data_.GetUIntNull(elementOffset);
                if (value != null)
                {
                    return (TradeType)value.Value;
                }

                return null;
            }

            set
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    return;
                }

                int elementOffset = data_.GetArrayItemOffset(offset_, index);
                // Non-null values go in as their underlying number, while null is passed as null
                // to SetUIntNull.
                if (value != null)
                {
                    data_.SetUIntNull(elementOffset, (uint)value.Value);
                }
                else
                {
                    data_.SetUIntNull(elementOffset, null);
                }
            }
        }
    }
}
