/*
 * Presents an array region of MessageData as CurrencyTypeInfo records. The plain variant stores
 * them inline at 16 bytes each. The Null variant stores 4-byte slots, which New fills by
 * allocating a record. Both variants compare their minimum protocol minor version with the
 * message's on each call. When the message is older, Length is 0, Resize does nothing and indexing
 * throws.
 */
namespace SelveRel.Net.QuoteFeed
{
    using System;
    using SelveRel.Net.Core;

    public struct CurrencyTypeInfoArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;


        public CurrencyTypeInfoArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 16);
        }

        public int Length
        {
            get { return (protocolMinorVersion_ <= data_.ProtocolMinorVersion) ? data_.GetArrayLength(offset_) : 0; }
        }

        public CurrencyTypeInfo this[int index]
        {
            // For a message older than this array's minimum version, this throws even for index 0,
            // while Length already reports 0.
            get { if (protocolMinorVersion_ > data_.ProtocolMinorVersion) throw new Exception("The array of groups cannot be obtained due to protocol version: CurrencyTypeInfo"); int offset = data_.GetArrayItemOffset(offset_, index); return new CurrencyTypeInfo(data_, offset); }
        }
    }


    public struct CurrencyTypeInfoNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;


        public CurrencyTypeInfoNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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
        /// Allocates a 16-byte record for the slot at index and returns a view at its start. The
        /// indexer on the same index then returns a CurrencyTypeInfoNull whose HasValue reads that
        /// slot.
        /// </summary>
        public CurrencyTypeInfo New(int index)
        {
            int ptrOffset = data_.GetArrayItemOffset(offset_, index);
            int dataOffset = data_.NewGroup(ptrOffset, 16);
            return new CurrencyTypeInfo(data_, dataOffset);
        }

        public CurrencyTypeInfoNull this[int index]
        {
            get { if (protocolMinorVersion_ > data_.ProtocolMinorVersion) throw new Exception("The array of groups cannot be obtained due to protocol version: CurrencyTypeInfo"); int offset = data_.GetArrayItemOffset(offset_, index); return new CurrencyTypeInfoNull(data_, offset); }
        }
    }
}
