/*
 * Provides indexed access to a repeated TwoFactorReason field stored in a MessageData block, as a
 * plain array and as a nullable array. Each view keeps the block, the offset of the array's slot
 * and the protocol minor version at which the field exists. Before any access, that version is
 * compared with the block's ProtocolMinorVersion. If the field is newer, Length is 0, Resize and
 * writes are ignored and reads throw. Every element is an unsigned int at the position
 * GetArrayItemOffset returns.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct TwoFactorReasonArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        /// <summary>
        /// This version is checked against data_.ProtocolMinorVersion in every member. The default
        /// of 0 lets any data at minor version 0 or above through.
        /// </summary>
        private int protocolMinorVersion_;

        public TwoFactorReasonArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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
                // A width of 4 is passed for each element, matching the uint each TwoFactorReason
                // is stored as.
                data_.ResizeArray(offset_, length, 4);
            }
        }

        public int Length
        {
            get
            {
                // Example: a view for minor version 1 over data at minor version 0 reports length
                // 0. Over data at minor version 1 or above, the stored length is returned.
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    return 0;
                }

                return data_.GetArrayLength(offset_);
            }
        }

        public TwoFactorReason this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    // The getter is the only member that throws when the gate is closed. Length
                    // gives 0 and the setter leaves without writing.
                    throw new Exception($"The array of enums cannot be obtained due to protocol version: {nameof(TwoFactorReason)}");
                }

                int elementOffset = data_.GetArrayItemOffset(offset_, index);
                // The stored uint is cast to TwoFactorReason whether or not the enum names it.
                return (TwoFactorReason)data_.GetUInt(elementOffset);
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

    public struct TwoFactorReasonNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public TwoFactorReasonNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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

        public TwoFactorReason? this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    throw new Exception($"The array of enums cannot be obtained due to protocol version: {nameof(TwoFactorReason)}");
                }

                int elementOffset = data_.GetArrayItemOffset(offset_, index);
                // GetUIntNull gives a uint?. A null comes back as a null TwoFactorReason, and
                // anything else is cast unchecked.
                var value = data_.GetUIntNull(elementOffset);
                if (value != null)
                {
                    return (TwoFactorReason)value.Value;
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
                // A present value is stored as its number, and a null one is passed to SetUIntNull
                // as null instead of being cast.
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
