/*
 * Provides access to one symbol's bar-update record inside a MessageData buffer. The record holds
 * a symbol id, previous-session Ask and Bid closes, a nested array of BarEntry updates, two volume
 * deltas and a closed-bar flag. BarSymbolEntry uses its offset as the record start.
 * BarSymbolEntryNull reads an int at its offset, uses it as the start, and throws when it is zero.
 * Later fields depend on the message's minor version: the volume deltas need 27 and the flag needs
 * 28. Below those versions, getters return null or false and setters do nothing.
 */
namespace SelveRel.Net.QuoteFeed
{
    using System;
    using System.IO;
    using SelveRel.Net.Core;

    public struct BarSymbolEntry
    {
        private MessageData data_;
        private int offset_;

        /// <summary>
        /// Offsets are from the record start. IsClosedBarUpdate at 48 is the last field, and 49
        /// minus 48 leaves one byte for it, giving the 49-byte record size the array types use.
        /// </summary>
        const int SymbolIdOffset = 0;
        const int AskCloseOffset = 8;
        const int BidCloseOffset = 16;
        const int UpdatesOffset = 24;
        const int AskVolumeDeltaOffset = 32;
        const int BidVolumeDeltaOffset = 40;
        const int IsClosedBarUpdateOffset = 48;


        public BarSymbolEntry(MessageData data, int offset) { data_ = data; offset_ = offset; }

        /// <summary> Symbol's identifier </summary>
        public string SymbolId
        {
            get { return data_.GetString(offset_ + SymbolIdOffset); }
            set { data_.SetString(offset_ + SymbolIdOffset, value); }
        }

        public int GetSymbolIdLength()
        {
            return data_.GetStringLength(offset_ + SymbolIdOffset);
        }

        /// <summary>
        /// Copies count chars from value, beginning at value[offset]. The offset argument indexes
        /// the char array, not the message.
        /// </summary>
        public void SetSymbolId(char[] value, int offset, int count)
        {
            data_.SetString(offset_ + SymbolIdOffset, value, offset, count);
        }

        public void GetSymbolId(char[] value, int offset)
        {
            data_.GetString(offset_ + SymbolIdOffset, value, offset);
        }

        public void ReadSymbolId(Stream stream, int size)
        {
            data_.ReadString(offset_ + SymbolIdOffset, stream, size);
        }

        public void WriteSymbolId(Stream stream)
        {
            data_.WriteString(offset_ + SymbolIdOffset, stream);
        }

        /// <summary> The closing level of the previous trading session on Ask price </summary>
        public double? AskClose
        {
            get { return data_.GetDoubleNull(offset_ + AskCloseOffset); }
            set { data_.SetDoubleNull(offset_ + AskCloseOffset, value); }
        }

        /// <summary> The closing level of the previous trading session on Bid price </summary>
        public double? BidClose
        {
            get { return data_.GetDoubleNull(offset_ + BidCloseOffset); }
            set { data_.SetDoubleNull(offset_ + BidCloseOffset, value); }
        }

        /// <summary> List of symbol bar updates </summary>
        public BarEntryArray Updates
        {
            // The nested array is addressed at byte 24 of this record. Minimum version 0 keeps its
            // Length and indexer available for any non-negative message version.
            get { return new BarEntryArray(data_, offset_ + UpdatesOffset, 0, 0); }
        }

        /// <summary> Increment of volume on Ask price </summary>
        public double? AskVolumeDelta
        {
            // On minor version 26 this returns null and ignores sets, whatever the buffer holds at
            // this offset.
            get { return (data_.ProtocolMinorVersion >= 27) ? data_.GetDoubleNull(offset_ + AskVolumeDeltaOffset) : (double?)null; }
            set { if (data_.ProtocolMinorVersion >= 27) data_.SetDoubleNull(offset_ + AskVolumeDeltaOffset, value); }
        }

        /// <summary> Increment of volume on Bid price </summary>
        public double? BidVolumeDelta
        {
            get { return (data_.ProtocolMinorVersion >= 27) ? data_.GetDoubleNull(offset_ + BidVolumeDeltaOffset) : (double?)null; }
            set { if (data_.ProtocolMinorVersion >= 27) data_.SetDoubleNull(offset_ + BidVolumeDeltaOffset, value); }
        }

        /// <summary> If true, server reports bar has been completed </summary>
        public bool IsClosedBarUpdate
        {
            // Below minor version 28 a read gives false, which cannot be told apart from a stored
            // false, and a set is dropped.
            get { return (data_.ProtocolMinorVersion >= 28) ? data_.GetBool(offset_ + IsClosedBarUpdateOffset) : false; }
            set { if (data_.ProtocolMinorVersion >= 28) data_.SetBool(offset_ + IsClosedBarUpdateOffset, value); }
        }
    }



    public struct BarSymbolEntryNull
    {
        private MessageData data_;
        private int offset_;

        const int SymbolIdOffset = 0;
        const int AskCloseOffset = 8;
        const int BidCloseOffset = 16;
        const int UpdatesOffset = 24;
        const int AskVolumeDeltaOffset = 32;
        const int BidVolumeDeltaOffset = 40;
        const int IsClosedBarUpdateOffset = 48;


        public BarSymbolEntryNull(MessageData data, int offset) { data_ = data; offset_ = offset; }

        public bool HasValue
        {
            // Reads the int slot at offset_; zero means no record has been allocated for it.
            get { return data_.GetInt(offset_) != 0; }
        }

        public BarSymbolEntry Value
        {
            // Throws when the slot is zero, so check HasValue first.
            get { return new BarSymbolEntry(data_, GetDataOffset()); }
        }

        /// <summary> Symbol's identifier </summary>
        public string SymbolId
        {
            get { return data_.GetString(GetDataOffset() + SymbolIdOffset); }
            set { data_.SetString(GetDataOffset() + SymbolIdOffset, value); }
        }

        public int GetSymbolIdLength()
        {
            return data_.GetStringLength(GetDataOffset() + SymbolIdOffset);
        }

        public void SetSymbolId(char[] value, int offset, int count)
        {
            data_.SetString(GetDataOffset() + SymbolIdOffset, value, offset, count);
        }

        public void GetSymbolId(char[] value, int offset)
        {
            data_.GetString(GetDataOffset() + SymbolIdOffset, value, offset);
        }

        public void ReadSymbolId(Stream stream, int size)
        {
            data_.ReadString(GetDataOffset() + SymbolIdOffset, stream, size);
        }

        public void WriteSymbolId(Stream stream)
        {
            data_.WriteString(GetDataOffset() + SymbolIdOffset, stream);
        }

        /// <summary> The closing level of the previous trading session on Ask price </summary>
        public double? AskClose
        {
            get { return data_.GetDoubleNull(GetDataOffset() + AskCloseOffset); }
            set { data_.SetDoubleNull(GetDataOffset() + AskCloseOffset, value); }
        }

        /// <summary> The closing level of the previous trading session on Bid price </summary>
        public double? BidClose
        {
            get { return data_.GetDoubleNull(GetDataOffset() + BidCloseOffset); }
            set { data_.SetDoubleNull(GetDataOffset() + BidCloseOffset, value); }
        }

        /// <summary> List of symbol bar updates </summary>
        public BarEntryArray Updates
        {
            // Resolves the slot on each call. If it holds 500, the updates array is addressed at
            // 524.
            get { return new BarEntryArray(data_, GetDataOffset() + UpdatesOffset, 0, 0); }
        }

        /// <summary> Increment of volume on Ask price </summary>
        public double? AskVolumeDelta
        {
            // The version check runs first, so below 27 this returns null without reading the
            // slot, even when it is zero.
            get { return (data_.ProtocolMinorVersion >= 27) ? data_.GetDoubleNull(GetDataOffset() + AskVolumeDeltaOffset) : (double?)null; }
            set { if (data_.ProtocolMinorVersion >= 27) data_.SetDoubleNull(GetDataOffset() + AskVolumeDeltaOffset, value); }
        }

        /// <summary> Increment of volume on Bid price </summary>
        public double? BidVolumeDelta
        {
            get { return (data_.ProtocolMinorVersion >= 27) ? data_.GetDoubleNull(GetDataOffset() + BidVolumeDeltaOffset) : (double?)null; }
            set { if (data_.ProtocolMinorVersion >= 27) data_.SetDoubleNull(GetDataOffset() + BidVolumeDeltaOffset, value); }
        }

        /// <summary> If true, server reports bar has been completed </summary>
        public bool IsClosedBarUpdate
        {
            get { return (data_.ProtocolMinorVersion >= 28) ? data_.GetBool(GetDataOffset() + IsClosedBarUpdateOffset) : false; }
            set { if (data_.ProtocolMinorVersion >= 28) data_.SetBool(GetDataOffset() + IsClosedBarUpdateOffset, value); }
        }

        /// <summary>
        /// Every field accessor of the Null type goes through this. A zero slot raises an Exception
        /// with the message "Group is not allocated".
        /// </summary>
        private int GetDataOffset()
        {
            int offset = data_.GetInt(offset_);
            if (offset == 0) throw new Exception("Group is not allocated");
            return offset;
        }
    }
}
