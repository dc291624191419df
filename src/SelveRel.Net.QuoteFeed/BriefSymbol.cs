/*
 * Gives typed access to symbol records stored inside a SelveRel.Net.Core.MessageData buffer, where
 * every accessor turns a field into a fixed offset plus one call on that buffer. A BriefSymbolNull
 * sits on a 4-byte slot holding the offset of a 64-byte record, or 0 when no record has been
 * allocated, and it resolves that slot again on every access. BriefSymbolArray stores its 64-byte
 * records inline. BriefSymbolNullArray stores only 4-byte slots, and its New method allocates the
 * record for one index. Both array types hide their contents when the message's protocol minor
 * version is older than the one they were built with.
 */
using System;

namespace SelveRel.Net.QuoteFeed
{
    /// <summary>
    /// Nullable handle to one symbol record: offset_ points at a slot that holds the record's
    /// offset, not at the record itself, and the slot is re-read on every access rather than cached
    /// in the handle.
    /// </summary>
    public struct BriefSymbolNull
    {
        SelveRel.Net.Core.MessageData data_;
        int offset_;
        public BriefSymbolNull(SelveRel.Net.Core.MessageData data, int offset)
        {
            data_ = data;
            offset_ = offset;
        }
        public bool HasValue
        {
            get
            {
                // A zero slot marks an unallocated record; GetDataOffset throws on the same
                // condition, so test this before reading any field.
                return data_.GetInt(offset_) != 0;
            }
        }
        public BriefSymbol Value
        {
            get
            {
                // The returned BriefSymbol is bound to the record offset read at this call; it
                // keeps that offset even if the slot is changed afterwards.
                return new BriefSymbol(data_, GetDataOffset());
            }
        }
            /// <summary>
            /// Each field accessor below resolves the record offset first, so each one throws when
            /// HasValue is false; Id is the string in the record's first 8-byte slot, at relative
            /// offset 0.
            /// </summary>
            public string Id
            {
                get
                {
                    return data_.GetString(GetDataOffset()+0);
                }
                set
                {
                    data_.SetString(GetDataOffset()+0, value);
                }
            }
            public int GetIdLength()
            {
                return data_.GetStringLength(GetDataOffset()+0);
            }
            public void SetId(char[] value, int offset, int count)
            {
                data_.SetString(GetDataOffset()+0, value, offset, count);
            }
            public void GetId(char[] value, int offset)
            {
                data_.GetString(GetDataOffset()+0, value, offset);
            }
            public void ReadId(System.IO.Stream stream, int size)
            {
                data_.ReadString(GetDataOffset()+0, stream, size);
            }
            public void WriteId(System.IO.Stream stream)
            {
                data_.WriteString(GetDataOffset()+0, stream);
            }
            /// <summary>
            /// Description and ExtendedName occupy the slots at 8 and 16 and use the U-prefixed
            /// string calls, while Id, ISIN and the three id fields use the plain string calls.
            /// </summary>
            public string Description
            {
                get
                {
                    return data_.GetUStringNull(GetDataOffset()+8);
                }
                set
                {
                    data_.SetUStringNull(GetDataOffset()+8, value);
                }
            }
            /// <summary>
            /// Returns int? because the value comes from GetUStringNullLength, so callers must
            /// handle a null length here, unlike GetIdLength.
            /// </summary>
            public int? GetDescriptionLength()
            {
                return data_.GetUStringNullLength(GetDataOffset()+8);
            }
            public void SetDescription(char[] value, int offset, int count)
            {
                data_.SetUString(GetDataOffset()+8, value, offset, count);
            }
            public void GetDescription(char[] value, int offset)
            {
                data_.GetUString(GetDataOffset()+8, value, offset);
            }
            public void ReadDescription(System.IO.Stream stream, int size)
            {
                data_.ReadUString(GetDataOffset()+8, stream, size);
            }
            public void WriteDescription(System.IO.Stream stream)
            {
                data_.WriteUString(GetDataOffset()+8, stream);
            }
            public string ExtendedName
            {
                get
                {
                    return data_.GetUStringNull(GetDataOffset()+16);
                }
                set
                {
                    data_.SetUStringNull(GetDataOffset()+16, value);
                }
            }
            public int? GetExtendedNameLength()
            {
                return data_.GetUStringNullLength(GetDataOffset()+16);
            }
            public void SetExtendedName(char[] value, int offset, int count)
            {
                data_.SetUString(GetDataOffset()+16, value, offset, count);
            }
            public void GetExtendedName(char[] value, int offset)
            {
                data_.GetUString(GetDataOffset()+16, value, offset);
            }
            public void ReadExtendedName(System.IO.Stream stream, int size)
            {
                data_.ReadUString(GetDataOffset()+16, stream, size);
            }
            public void WriteExtendedName(System.IO.Stream stream)
            {
                data_.WriteUString(GetDataOffset()+16, stream);
            }
            /// <summary>
            /// ISIN at relative offset 24 is the only plain-string field here that the property
            /// reads and writes through the Null variants, which is why GetISINLength returns int?.
            /// </summary>
            public string ISIN
            {
                get
                {
                    return data_.GetStringNull(GetDataOffset()+24);
                }
                set
                {
                    data_.SetStringNull(GetDataOffset()+24, value);
                }
            }
            public int? GetISINLength()
            {
                return data_.GetStringNullLength(GetDataOffset()+24);
            }
            public void SetISIN(char[] value, int offset, int count)
            {
                data_.SetString(GetDataOffset()+24, value, offset, count);
            }
            public void GetISIN(char[] value, int offset)
            {
                data_.GetString(GetDataOffset()+24, value, offset);
            }
            public void ReadISIN(System.IO.Stream stream, int size)
            {
                data_.ReadString(GetDataOffset()+24, stream, size);
            }
            public void WriteISIN(System.IO.Stream stream)
            {
                data_.WriteString(GetDataOffset()+24, stream);
            }
            /// <summary>
            /// SecurityId, MarginCurrencyId and ProfitCurrencyId follow at 32, 40 and 48; each is a
            /// non-nullable string with the same six accessors as Id.
            /// </summary>
            public string SecurityId
            {
                get
                {
                    return data_.GetString(GetDataOffset()+32);
                }
                set
                {
                    data_.SetString(GetDataOffset()+32, value);
                }
            }
            public int GetSecurityIdLength()
            {
                return data_.GetStringLength(GetDataOffset()+32);
            }
            public void SetSecurityId(char[] value, int offset, int count)
            {
                data_.SetString(GetDataOffset()+32, value, offset, count);
            }
            public void GetSecurityId(char[] value, int offset)
            {
                data_.GetString(GetDataOffset()+32, value, offset);
            }
            public void ReadSecurityId(System.IO.Stream stream, int size)
            {
                data_.ReadString(GetDataOffset()+32, stream, size);
            }
            public void WriteSecurityId(System.IO.Stream stream)
            {
                data_.WriteString(GetDataOffset()+32, stream);
            }
            public string MarginCurrencyId
            {
                get
                {
                    return data_.GetString(GetDataOffset()+40);
                }
                set
                {
                    data_.SetString(GetDataOffset()+40, value);
                }
            }
            public int GetMarginCurrencyIdLength()
            {
                return data_.GetStringLength(GetDataOffset()+40);
            }
            public void SetMarginCurrencyId(char[] value, int offset, int count)
            {
                data_.SetString(GetDataOffset()+40, value, offset, count);
            }
            public void GetMarginCurrencyId(char[] value, int offset)
            {
                data_.GetString(GetDataOffset()+40, value, offset);
            }
            public void ReadMarginCurrencyId(System.IO.Stream stream, int size)
            {
                data_.ReadString(GetDataOffset()+40, stream, size);
            }
            public void WriteMarginCurrencyId(System.IO.Stream stream)
            {
                data_.WriteString(GetDataOffset()+40, stream);
            }
            public string ProfitCurrencyId
            {
                get
                {
                    return data_.GetString(GetDataOffset()+48);
                }
                set
                {
                    data_.SetString(GetDataOffset()+48, value);
                }
            }
            public int GetProfitCurrencyIdLength()
            {
                return data_.GetStringLength(GetDataOffset()+48);
            }
            public void SetProfitCurrencyId(char[] value, int offset, int count)
            {
                data_.SetString(GetDataOffset()+48, value, offset, count);
            }
            public void GetProfitCurrencyId(char[] value, int offset)
            {
                data_.GetString(GetDataOffset()+48, value, offset);
            }
            public void ReadProfitCurrencyId(System.IO.Stream stream, int size)
            {
                data_.ReadString(GetDataOffset()+48, stream, size);
            }
            public void WriteProfitCurrencyId(System.IO.Stream stream)
            {
                data_.WriteString(GetDataOffset()+48, stream);
            }
            /// <summary>
            /// Precision is a 32-bit int at relative offset 56, and TradingMode at 60 takes 4 more
            /// bytes, so the record ends at 64, the item size the arrays pass to ResizeArray and
            /// NewGroup.
            /// </summary>
            public int Precision
            {
                get
                {
                    return data_.GetInt(GetDataOffset()+56);
                }
                set
                {
                    data_.SetInt(GetDataOffset()+56, value);
                }
            }
            public TradingMode TradingMode
            {
                get
                {
                    // Stored as an unsigned 32-bit value and cast through int to the enum; the
                    // setter applies the same casts in reverse, so any enum value round-trips by
                    // bit pattern.
                    return (TradingMode)(int)data_.GetUInt(GetDataOffset()+60);
                }
                set
                {
                    data_.SetUInt(GetDataOffset()+60, (UInt32)(int)value);
                }
            }
        /// <summary>
        /// Reads the slot at offset_ and returns the record's start. For example, a slot holding
        /// 200 puts ISIN at 224, Precision at 256 and TradingMode at 260.
        /// </summary>
        private int GetDataOffset()
        {
            int dataOffset = data_.GetInt(offset_);
            // Zero means the group was never allocated, so every field access fails here rather
            // than reading fields at small offsets from the start of the buffer.
            if (dataOffset == 0)
                throw new System.Exception("Group is not allocated");
            return dataOffset;
        }
    }
    /// <summary>
    /// Array of inline 64-byte symbol records at offset_; the minor protocol number given at
    /// construction decides whether the array is visible for the message's own minor version.
    /// </summary>
    public struct BriefSymbolArray
    {
        SelveRel.Net.Core.MessageData data_;
        int offset_;
        int protocolMajorVersion_;
        int protocolMinorVersion_;
        public BriefSymbolArray(SelveRel.Net.Core.MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }
        public void Resize(int length)
        {
            // Does nothing when the message's minor version is older than the array's, so a caller
            // must not assume the length changed after this call.
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                      data_.ResizeArray(offset_, length, 64);
        }
        public int Length
        {
            get
            {
                // With an array built for minor 3 and a message at minor 2, this returns 0 and the
                // indexer throws; with the default minor 0, the array is visible whenever the
                // message's minor version is 0 or above.
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    return 0;
                else
                    return data_.GetArrayLength(offset_);
            }
        }
        public BriefSymbol this[int index]
        {
            get
            {
                    if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new System.Exception("The array of groups cannot be obtained due to protocol version: BriefSymbol");
                // The element offset comes from GetArrayItemOffset, so handling of an out-of-range
                // index is left to that call.
                int itemOffset = data_.GetArrayItemOffset(offset_, index);
                return new BriefSymbol(data_, itemOffset);
            }
        }
    }
    /// <summary>
    /// Array of 4-byte slots, each holding a record offset or 0, so elements can be absent one by
    /// one, unlike BriefSymbolArray.
    /// </summary>
    public struct BriefSymbolNullArray
    {
        SelveRel.Net.Core.MessageData data_;
        int offset_;
        int protocolMajorVersion_;
        int protocolMinorVersion_;
        public BriefSymbolNullArray(SelveRel.Net.Core.MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }
        public void Resize(int length)
        {
            // Item size is 4 here, the slot width, not the 64-byte record size; resizing creates
            // empty slots, not records.
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                      data_.ResizeArray(offset_, length, 4);
        }
        public int Length
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    return 0;
                else
                    return data_.GetArrayLength(offset_);
            }
        }
        public BriefSymbol New(int index)
        {
                int itemOffset = data_.GetArrayItemOffset(offset_, index);
                // Allocates a 64-byte record for this index's slot through NewGroup and returns a
                // BriefSymbol over the new record's offset.
                int groupOffset = data_.NewGroup(itemOffset, 64);
                return new BriefSymbol(data_, groupOffset);
        }
        public BriefSymbolNull this[int index]
        {
            get
            {
                    if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new System.Exception("The array of groups cannot be obtained due to protocol version: BriefSymbol");
                int itemOffset = data_.GetArrayItemOffset(offset_, index);
                // Returns a BriefSymbolNull over the slot, so callers check HasValue before
                // reading fields of an element that may never have been created with New.
                return new BriefSymbolNull(data_, itemOffset);
            }
        }
    }
}
