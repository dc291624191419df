/*
 * Provides access to one currency type record, an id string and a description, inside a
 * MessageData buffer. CurrencyTypeInfo addresses the fields from its start offset.
 * CurrencyTypeInfoNull first reads the start from an int slot and throws when that slot is zero.
 * Id uses the String family of MessageData calls, while Description uses the UString family and
 * reports its length as a nullable int.
 */
namespace SelveRel.Net.QuoteFeed
{
    using System;
    using System.IO;
    using SelveRel.Net.Core;

    public struct CurrencyTypeInfo
    {
        private MessageData data_;
        private int offset_;

        /// <summary>
        /// Id takes the first 8 bytes and Description the next 8, giving the 16-byte record size
        /// the array types use.
        /// </summary>
        const int IdOffset = 0;
        const int DescriptionOffset = 8;


        public CurrencyTypeInfo(MessageData data, int offset) { data_ = data; offset_ = offset; }

        /// <summary> Currency type identifier </summary>
        public string Id
        {
            get { return data_.GetString(offset_ + IdOffset); }
            set { data_.SetString(offset_ + IdOffset, value); }
        }

        public int GetIdLength()
        {
            return data_.GetStringLength(offset_ + IdOffset);
        }

        public void SetId(char[] value, int offset, int count)
        {
            data_.SetString(offset_ + IdOffset, value, offset, count);
        }

        public void GetId(char[] value, int offset)
        {
            data_.GetString(offset_ + IdOffset, value, offset);
        }

        public void ReadId(Stream stream, int size)
        {
            data_.ReadString(offset_ + IdOffset, stream, size);
        }

        public void WriteId(Stream stream)
        {
            data_.WriteString(offset_ + IdOffset, stream);
        }

        /// <summary> Currency type description </summary>
        public string Description
        {
            // The getter and setter use GetUStringNull and SetUStringNull. The char-array and
            // stream methods below use the plain UString calls on the same offset.
            get { return data_.GetUStringNull(offset_ + DescriptionOffset); }
            set { data_.SetUStringNull(offset_ + DescriptionOffset, value); }
        }

        /// <summary>
        /// Returns int? from GetUStringNullLength, unlike GetIdLength, which returns int.
        /// </summary>
        public int? GetDescriptionLength()
        {
            return data_.GetUStringNullLength(offset_ + DescriptionOffset);
        }

        /// <summary>
        /// offset and count select chars within value; the write lands at byte 8 of the record.
        /// </summary>
        public void SetDescription(char[] value, int offset, int count)
        {
            data_.SetUString(offset_ + DescriptionOffset, value, offset, count);
        }

        public void GetDescription(char[] value, int offset)
        {
            data_.GetUString(offset_ + DescriptionOffset, value, offset);
        }

        /// <summary>
        /// Passes the caller's size to ReadUString at the description offset; the matching Id
        /// method uses ReadString instead.
        /// </summary>
        public void ReadDescription(Stream stream, int size)
        {
            data_.ReadUString(offset_ + DescriptionOffset, stream, size);
        }

        public void WriteDescription(Stream stream)
        {
            data_.WriteUString(offset_ + DescriptionOffset, stream);
        }
    }



    public struct CurrencyTypeInfoNull
    {
        private MessageData data_;
        private int offset_;

        const int IdOffset = 0;
        const int DescriptionOffset = 8;


        public CurrencyTypeInfoNull(MessageData data, int offset) { data_ = data; offset_ = offset; }

        public bool HasValue
        {
            // A non-zero slot holds the record start. When it is zero, Value and every field
            // accessor throw.
            get { return data_.GetInt(offset_) != 0; }
        }

        public CurrencyTypeInfo Value
        {
            get { return new CurrencyTypeInfo(data_, GetDataOffset()); }
        }

        /// <summary> Currency type identifier </summary>
        public string Id
        {
            get { return data_.GetString(GetDataOffset() + IdOffset); }
            set { data_.SetString(GetDataOffset() + IdOffset, value); }
        }

        public int GetIdLength()
        {
            return data_.GetStringLength(GetDataOffset() + IdOffset);
        }

        public void SetId(char[] value, int offset, int count)
        {
            data_.SetString(GetDataOffset() + IdOffset, value, offset, count);
        }

        public void GetId(char[] value, int offset)
        {
            data_.GetString(GetDataOffset() + IdOffset, value, offset);
        }

        public void ReadId(Stream stream, int size)
        {
            data_.ReadString(GetDataOffset() + IdOffset, stream, size);
        }

        public void WriteId(Stream stream)
        {
            data_.WriteString(GetDataOffset() + IdOffset, stream);
        }

        /// <summary> Currency type description </summary>
        public string Description
        {
            // Each call rereads the slot. With 700 stored there, Description is addressed at 708.
            get { return data_.GetUStringNull(GetDataOffset() + DescriptionOffset); }
            set { data_.SetUStringNull(GetDataOffset() + DescriptionOffset, value); }
        }

        public int? GetDescriptionLength()
        {
            return data_.GetUStringNullLength(GetDataOffset() + DescriptionOffset);
        }

        public void SetDescription(char[] value, int offset, int count)
        {
            data_.SetUString(GetDataOffset() + DescriptionOffset, value, offset, count);
        }

        public void GetDescription(char[] value, int offset)
        {
            data_.GetUString(GetDataOffset() + DescriptionOffset, value, offset);
        }

        public void ReadDescription(Stream stream, int size)
        {
            data_.ReadUString(GetDataOffset() + DescriptionOffset, stream, size);
        }

        public void WriteDescription(Stream stream)
        {
            data_.WriteUString(GetDataOffset() + DescriptionOffset, stream);
        }

        /// <summary>
        /// This runs on every access, so storing a different offset in the slot changes where all
        /// later reads and writes go.
        /// </summary>
        private int GetDataOffset()
        {
            int offset = data_.GetInt(offset_);
            if (offset == 0) throw new Exception("Group is not allocated");
            return offset;
        }
    }
}
