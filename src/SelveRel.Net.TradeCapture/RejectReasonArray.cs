/*
 * Exposes a repeated RejectReason field stored in a MessageData block as an array view, with a
 * plain variant and a nullable variant. Each view holds the block, the offset of the array slot
 * and the minor protocol version at which the field appears. Every member first checks whether
 * that version is newer than the block's ProtocolMinorVersion. If it is, the array looks empty,
 * Resize and writes are skipped and reads throw. Each element is stored as an unsigned int found
 * through GetArrayItemOffset.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct RejectReasonArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        /// <summary>
        /// Compared against data_.ProtocolMinorVersion on every call. The default of 0 keeps the
        /// field available for any data at minor version 0 or above.
        /// </summary>
        private int protocolMinorVersion_;

        public RejectReasonArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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
                // ResizeArray is told each element is 4 wide, the size of the uint each
                // RejectReason is stored as.
                data_.ResizeArray(offset_, length, 4);
            }
        }

        public int Length
        {
            get
            {
                // Example: a view made for minor version 4 over data at minor version 3 reports
                // length 0. The same view over data at version 4 reads the stored length.
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    return 0;
                }

                return data_.GetArrayLength(offset_);
            }
        }

        public RejectReason this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    // Only the getter fails loudly when the gate is closed. Length returns 0 and
                    // the setter returns without writing.
                    throw new Exception($"The array of enums cannot be obtained due to protocol version: {nameof(RejectReason)}");
                }

                int elementOffset = data_.GetArrayItemOffset(offset_, index);
                // The stored number is cast to RejectReason without checking that the enum defines
                // it.
                return (RejectReason)data_.GetUInt(elementOffset);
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

    public struct RejectReasonNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public RejectReasonNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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

        public RejectReason? this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    throw new Exception($"The array of enums cannot be obtained due to protocol version: {nameof(RejectReason)}");
                }

                int elementOffset = data_.GetArrayItemOffset(offset_, index);
                // A null uint? from GetUIntNull is returned as a null RejectReason. Otherwise the
                // number is cast unchecked.
                var value = data_.GetUIntNull(elementOffset);
                if (value != null)
                {
                    return (RejectReason)value.Value;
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
                // A non-null value is written as its underlying number, while null is passed
                // through unchanged to SetUIntNull.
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
