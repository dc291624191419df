/*
 * Presents an array region of MessageData as BarSymbolEntry records. The plain variant stores them
 * inline at 49 bytes each; the Null variant reaches them through 4-byte slots. When the array's
 * minimum protocol minor version is above the message's, Length returns 0, Resize makes no change
 * and the indexer throws. Code that loops up to Length therefore sees an empty array on older
 * messages. New allocates a record behind a slot and returns a BarSymbolEntry to fill.
 */
namespace SelveRel.Net.QuoteFeed
{
    using System;
    using SelveRel.Net.Core;

    public struct BarSymbolEntryArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;


        public BarSymbolEntryArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 49);
        }

        public int Length
        {
            get { return (protocolMinorVersion_ <= data_.ProtocolMinorVersion) ? data_.GetArrayLength(offset_) : 0; }
        }

        public BarSymbolEntry this[int index]
        {
            // The version check comes before the lookup. The caller's index goes straight to
            // GetArrayItemOffset.
            get { if (protocolMinorVersion_ > data_.ProtocolMinorVersion) throw new Exception("The array of groups cannot be obtained due to protocol version: BarSymbolEntry"); int offset = data_.GetArrayItemOffset(offset_, index); return new BarSymbolEntry(data_, offset); }
        }
    }


    public struct BarSymbolEntryNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;


        public BarSymbolEntryNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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
        /// Unlike Length and the indexer, this has no version check. It takes the slot for index,
        /// asks NewGroup for 49 bytes there, and returns a view at the returned start.
        /// </summary>
        public BarSymbolEntry New(int index)
        {
            int ptrOffset = data_.GetArrayItemOffset(offset_, index);
            int dataOffset = data_.NewGroup(ptrOffset, 49);
            return new BarSymbolEntry(data_, dataOffset);
        }

        public BarSymbolEntryNull this[int index]
        {
            get { if (protocolMinorVersion_ > data_.ProtocolMinorVersion) throw new Exception("The array of groups cannot be obtained due to protocol version: BarSymbolEntry"); int offset = data_.GetArrayItemOffset(offset_, index); return new BarSymbolEntryNull(data_, offset); }
        }
    }
}
