/*
 * Presents a repeated TradeReason field from a MessageData block as an indexable array, both as
 * plain values and as nullable values. Each view stores the block, the offset of the array slot
 * and the protocol minor version that introduced the field. Every member compares that version
 * with the block's ProtocolMinorVersion. When the field is newer than the data, Length is 0,
 * Resize and the setter do nothing and the getter throws. Elements are unsigned ints whose
 * positions GetArrayItemOffset works out.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct TradeReasonArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        /// <summary>
        /// The minor version at which the field appears. It defaults to 0, which leaves the gate
        /// open for any data at minor version 0 or more.
        /// </summary>
        private int protocolMinorVersion_;

        public TradeReasonArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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
                // The element size given to ResizeArray is 4, matching the uint used for each
                // TradeReason.
                data_.ResizeArray(offset_, length, 4);
            }
        }

        public int Length
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    // Example: with a view built for minor version 5 and data at minor version 4,
                    // the length is 0. With data at 5 or higher, GetArrayLength answers.
                    return 0;
                }

                return data_.GetArrayLength(offset_);
            }
        }

        public TradeReason this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    // Unlike Length and the setter, the getter throws when the gate is closed, so
                    // code that iterates up to Length never gets here.
                    throw new Exception($"The array of enums cannot be obtained due to protocol version: {nameof(TradeReason)}");
                }

                int elementOffset = data_.GetArrayItemOffset(offset_, index);
                // The uint at the element's position is cast to TradeReason with no check that the
                // enum defines it.
                return (TradeReason)data_.GetUInt(elementOffset);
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

    public struct TradeReasonNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public TradeReasonNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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

        public TradeReason? this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    throw new Exception($"The array of enums cannot be obtained due to protocol version: {nameof(TradeReason)}");
                }

                int elementOffset = data_.GetArrayItemOffset(offset_, index);
                // GetUIntNull returns a uint?. A null becomes a null TradeReason, and any number
                // is cast without checking.
                var value = data_.GetUIntNull(elementOffset);
                if (value != null)
                {
                    return (TradeReason)value.Value;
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
                // A value is written as its number, and a null element is handed to SetUIntNull as
                // null rather than cast.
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
