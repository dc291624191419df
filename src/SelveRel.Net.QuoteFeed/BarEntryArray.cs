/*
 * Presents an array region of MessageData as a sequence of bar records. BarEntryArray stores the
 * 52-byte records inline and returns a BarEntry for each index. BarEntryNullArray stores a 4-byte
 * slot per element, returns a BarEntryNull, and allocates a record behind a slot with New. Each
 * type carries a minimum protocol minor version. When the message's version is lower, Length
 * reports 0, Resize does nothing and the indexer throws.
 */
namespace SelveRel.Net.QuoteFeed
{
    using System;
    using SelveRel.Net.Core;

    public struct BarEntryArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;


        /// <summary>
        /// The version arguments default to 0, and the callers in BarSymbolEntry pass 0. For them
        /// the gate passes whenever the message version is not negative.
        /// </summary>
        public BarEntryArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 52);
        }

        public int Length
        {
            get { return (protocolMinorVersion_ <= data_.ProtocolMinorVersion) ? data_.GetArrayLength(offset_) : 0; }
        }

        public BarEntry this[int index]
        {
            get { if (protocolMinorVersion_ > data_.ProtocolMinorVersion) throw new Exception("The array of groups cannot be obtained due to protocol version: BarEntry"); int offset = data_.GetArrayItemOffset(offset_, index); return new BarEntry(data_, offset); }
        }
    }


    public struct BarEntryNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;


        public BarEntryNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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
        /// Finds the slot for index, asks NewGroup for a 52-byte record at that slot, and returns a
        /// BarEntry at the returned start.
        /// </summary>
        public BarEntry New(int index)
        {
            int ptrOffset = data_.GetArrayItemOffset(offset_, index);
            int dataOffset = data_.NewGroup(ptrOffset, 52);
            return new BarEntry(data_, dataOffset);
        }

        public BarEntryNull this[int index]
        {
            get { if (protocolMinorVersion_ > data_.ProtocolMinorVersion) throw new Exception("The array of groups cannot be obtained due to protocol version: BarEntry"); int offset = data_.GetArrayItemOffset(offset_, index); return new BarEntryNull(data_, offset); }
        }
    }
}
