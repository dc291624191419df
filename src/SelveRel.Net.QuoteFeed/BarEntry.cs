/*
 * Reads and writes the fields of one bar record inside a MessageData buffer. BarEntry treats
 * offset_ as the start of the record and adds a fixed offset for each field. BarEntryNull instead
 * reads an int at offset_, uses it as the record start, and treats zero as no record allocated.
 * Both types use the same field offsets, so BarEntryNull.Value gives a BarEntry over the same
 * bytes. Volume is read and written only when the message's protocol minor version is at least 27.
 */
namespace SelveRel.Net.QuoteFeed
{
    using System;
    using SelveRel.Net.Core;

    public struct BarEntry
    {
        private MessageData data_;
        private int offset_;

        /// <summary>
        /// Offsets are measured from the record start. The parameters take the first 12 bytes, and
        /// each later value is 8 bytes apart, so Volume at 44 ends the record at byte 52, the
        /// element size the array types use.
        /// </summary>
        const int ParamsOffset = 0;
        const int OpenOffset = 12;
        const int HighOffset = 20;
        const int LowOffset = 28;
        const int TimeOffset = 36;
        const int VolumeOffset = 44;


        public BarEntry(MessageData data, int offset) { data_ = data; offset_ = offset; }

        /// <summary> Bar parameters </summary>
        public BarParameters Params
        {
            get { return new BarParameters(data_, offset_ + ParamsOffset); }
        }

        /// <summary> Open price </summary>
        public double? Open
        {
            get { return data_.GetDoubleNull(offset_ + OpenOffset); }
            set { data_.SetDoubleNull(offset_ + OpenOffset, value); }
        }

        /// <summary> High price </summary>
        public double? High
        {
            get { return data_.GetDoubleNull(offset_ + HighOffset); }
            set { data_.SetDoubleNull(offset_ + HighOffset, value); }
        }

        /// <summary> Low price </summary>
        public double? Low
        {
            get { return data_.GetDoubleNull(offset_ + LowOffset); }
            set { data_.SetDoubleNull(offset_ + LowOffset, value); }
        }

        /// <summary> Close bar's time </summary>
        public DateTime? Time
        {
            get { return data_.GetDateTimeNull(offset_ + TimeOffset); }
            set { data_.SetDateTimeNull(offset_ + TimeOffset, value); }
        }

        /// <summary> Volume </summary>
        public double? Volume
        {
            // Below minor version 27 the getter returns null without touching the buffer and the
            // setter drops the value. For example, on version 26, setting Volume to 5 and reading
            // it back gives null.
            get { return (data_.ProtocolMinorVersion >= 27) ? data_.GetDoubleNull(offset_ + VolumeOffset) : (double?)null; }
            set { if (data_.ProtocolMinorVersion >= 27) data_.SetDoubleNull(offset_ + VolumeOffset, value); }
        }
    }



    public struct BarEntryNull
    {
        private MessageData data_;
        private int offset_;

        const int ParamsOffset = 0;
        const int OpenOffset = 12;
        const int HighOffset = 20;
        const int LowOffset = 28;
        const int TimeOffset = 36;
        const int VolumeOffset = 44;


        public BarEntryNull(MessageData data, int offset) { data_ = data; offset_ = offset; }

        public bool HasValue
        {
            // True when the int stored at offset_ is non-zero, meaning a record start has been
            // written into this slot.
            get { return data_.GetInt(offset_) != 0; }
        }

        public BarEntry Value
        {
            // Goes through GetDataOffset, so it throws when the slot is zero; check HasValue
            // first.
            get { return new BarEntry(data_, GetDataOffset()); }
        }

        /// <summary> Bar parameters </summary>
        public BarParameters Params
        {
            get { return new BarParameters(data_, GetDataOffset() + ParamsOffset); }
        }

        /// <summary> Open price </summary>
        public double? Open
        {
            // Each access rereads the slot. For example, if the int at offset_ is 200, Open reads
            // at 200 + 12 = 212.
            get { return data_.GetDoubleNull(GetDataOffset() + OpenOffset); }
            set { data_.SetDoubleNull(GetDataOffset() + OpenOffset, value); }
        }

        /// <summary> High price </summary>
        public double? High
        {
            get { return data_.GetDoubleNull(GetDataOffset() + HighOffset); }
            set { data_.SetDoubleNull(GetDataOffset() + HighOffset, value); }
        }

        /// <summary> Low price </summary>
        public double? Low
        {
            get { return data_.GetDoubleNull(GetDataOffset() + LowOffset); }
            set { data_.SetDoubleNull(GetDataOffset() + LowOffset, value); }
        }

        /// <summary> Close bar's time </summary>
        public DateTime? Time
        {
            get { return data_.GetDateTimeNull(GetDataOffset() + TimeOffset); }
            set { data_.SetDateTimeNull(GetDataOffset() + TimeOffset, value); }
        }

        /// <summary> Volume </summary>
        public double? Volume
        {
            // The version check runs before GetDataOffset, so on versions below 27 this returns
            // null even when the slot is zero.
            get { return (data_.ProtocolMinorVersion >= 27) ? data_.GetDoubleNull(GetDataOffset() + VolumeOffset) : (double?)null; }
            set { if (data_.ProtocolMinorVersion >= 27) data_.SetDoubleNull(GetDataOffset() + VolumeOffset, value); }
        }

        /// <summary>
        /// Every field accessor of this type uses this to turn the slot into the record start,
        /// throwing when the slot is zero.
        /// </summary>
        private int GetDataOffset()
        {
            int offset = data_.GetInt(offset_);
            if (offset == 0) throw new Exception("Group is not allocated");
            return offset;
        }
    }
}
