/*
 * Provides access to a bar's parameters group, a price type and a periodicity string, inside a
 * MessageData buffer. BarParameters addresses the fields from a known start offset.
 * BarParametersNull first reads an int at its offset, uses it as the start, and throws when it is
 * zero. The char-array and stream methods move the periodicity without building a string, each
 * delegating to MessageData at the same field offset.
 */
namespace SelveRel.Net.QuoteFeed
{
    using System;
    using System.IO;
    using SelveRel.Net.Core;

    public struct BarParameters
    {
        private MessageData data_;
        private int offset_;

        /// <summary>
        /// PriceType sits at 0 and Periodicity starts at 4. The whole group spans 12 bytes, the
        /// space BarEntry reserves before Open.
        /// </summary>
        const int PriceTypeOffset = 0;
        const int PeriodicityOffset = 4;


        public BarParameters(MessageData data, int offset) { data_ = data; offset_ = offset; }

        /// <summary> Requested bars price type </summary>
        public MarketDataEntryType PriceType
        {
            // The stored uint is cast straight to the enum with no range check, so an unknown
            // number comes back as an undefined MarketDataEntryType value.
            get { return (MarketDataEntryType)data_.GetUInt(offset_ + PriceTypeOffset); }
            set { data_.SetUInt(offset_ + PriceTypeOffset, (uint)value); }
        }

        /// <summary> Bar periodicity </summary>
        public string Periodicity
        {
            get { return data_.GetString(offset_ + PeriodicityOffset); }
            set { data_.SetString(offset_ + PeriodicityOffset, value); }
        }

        public int GetPeriodicityLength()
        {
            return data_.GetStringLength(offset_ + PeriodicityOffset);
        }

        /// <summary>
        /// Writes count chars from value, starting at value[offset]. Here offset indexes the char
        /// array, not the message.
        /// </summary>
        public void SetPeriodicity(char[] value, int offset, int count)
        {
            data_.SetString(offset_ + PeriodicityOffset, value, offset, count);
        }

        public void GetPeriodicity(char[] value, int offset)
        {
            data_.GetString(offset_ + PeriodicityOffset, value, offset);
        }

        public void ReadPeriodicity(Stream stream, int size)
        {
            data_.ReadString(offset_ + PeriodicityOffset, stream, size);
        }

        public void WritePeriodicity(Stream stream)
        {
            data_.WriteString(offset_ + PeriodicityOffset, stream);
        }
    }



    public struct BarParametersNull
    {
        private MessageData data_;
        private int offset_;

        const int PriceTypeOffset = 0;
        const int PeriodicityOffset = 4;


        public BarParametersNull(MessageData data, int offset) { data_ = data; offset_ = offset; }

        public bool HasValue
        {
            // A non-zero slot means a group start has been stored. When this is false, Value and
            // every field accessor throw.
            get { return data_.GetInt(offset_) != 0; }
        }

        public BarParameters Value
        {
            get { return new BarParameters(data_, GetDataOffset()); }
        }

        /// <summary> Requested bars price type </summary>
        public MarketDataEntryType PriceType
        {
            get { return (MarketDataEntryType)data_.GetUInt(GetDataOffset() + PriceTypeOffset); }
            set { data_.SetUInt(GetDataOffset() + PriceTypeOffset, (uint)value); }
        }

        /// <summary> Bar periodicity </summary>
        public string Periodicity
        {
            get { return data_.GetString(GetDataOffset() + PeriodicityOffset); }
            set { data_.SetString(GetDataOffset() + PeriodicityOffset, value); }
        }

        public int GetPeriodicityLength()
        {
            return data_.GetStringLength(GetDataOffset() + PeriodicityOffset);
        }

        public void SetPeriodicity(char[] value, int offset, int count)
        {
            data_.SetString(GetDataOffset() + PeriodicityOffset, value, offset, count);
        }

        public void GetPeriodicity(char[] value, int offset)
        {
            data_.GetString(GetDataOffset() + PeriodicityOffset, value, offset);
        }

        public void ReadPeriodicity(Stream stream, int size)
        {
            data_.ReadString(GetDataOffset() + PeriodicityOffset, stream, size);
        }

        public void WritePeriodicity(Stream stream)
        {
            data_.WriteString(GetDataOffset() + PeriodicityOffset, stream);
        }

        /// <summary>
        /// For example, with 300 stored at offset_, PriceType reads at 300 and Periodicity at 304.
        /// </summary>
        private int GetDataOffset()
        {
            int offset = data_.GetInt(offset_);
            if (offset == 0) throw new Exception("Group is not allocated");
            return offset;
        }
    }
}
