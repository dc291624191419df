/*
 * Presents a repeated OrderSide field inside a MessageData block as an indexable array, in a plain
 * form and a nullable form. Each view keeps the data block, the offset of the array's slot and the
 * protocol minor version at which the field exists. Every member first compares that version with
 * the block's ProtocolMinorVersion. When the field is newer than the data, Length reports 0,
 * Resize and the setter do nothing and the getter throws. Elements are unsigned ints, and their
 * positions come from GetArrayItemOffset.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct OrderSideArray
    {
        private MessageData data_;
        /// <summary>
        /// This is the position of the array's own slot in the block, not of any element, and it is
        /// passed to every array call.
        /// </summary>
        private int offset_;
        private int protocolMajorVersion_;
        /// <summary>
        /// With the default argument this is 0, so the gate stays open whenever the data reports a
        /// minor version of 0 or more.
        /// </summary>
        private int protocolMinorVersion_;

        public OrderSideArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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
                // Four is the element size handed to ResizeArray, and it matches the single uint
                // each element is read and written as.
                data_.ResizeArray(offset_, length, 4);
            }
        }

        public int Length
        {
            get
            {
                // Example: a view built with minor version 3 over data at minor version 2 takes
                // this branch and reports a length of 0. With both at 2, the real length is read.
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    return 0;
                }

                return data_.GetArrayLength(offset_);
            }
        }

        public OrderSide this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    // Reads throw here, whereas Length gives 0 and the setter returns quietly. A
                    // loop bounded by Length therefore never reaches this throw.
                    throw new Exception($"The array of enums cannot be obtained due to protocol version: {nameof(OrderSide)}");
                }

                int elementOffset = data_.GetArrayItemOffset(offset_, index);
                // The uint found at the element's offset is cast to OrderSide without checking
                // that it names a defined member.
                return (OrderSide)data_.GetUInt(elementOffset);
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

    public struct OrderSideNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public OrderSideNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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

        public OrderSide? this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    throw new Exception($"The array of enums cannot be obtained due to protocol version: {nameof(OrderSide)}");
                }

                int elementOffset = data_.GetArrayItemOffset(offset_, index);
                // GetUIntNull yields a uint?. A null result becomes a null OrderSide, and any
                // number is cast unchecked.
                var value = data_.GetUIntNull(elementOffset);
                if (value != null)
                {
                    return (OrderSide)value.Value;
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
                if (value != null)
                {
                    data_.SetUIntNull(elementOffset, (uint)value.Value);
                }
                else
                {
                    // A null element is handed to SetUIntNull as null instead of being cast, which
                    // leaves the encoding of an empty slot to the data block.
                    data_.SetUIntNull(elementOffset, null);
                }
            }
        }
    }
}
