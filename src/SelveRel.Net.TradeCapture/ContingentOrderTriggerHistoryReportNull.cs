/*
 * Exposes a trigger history record that may be absent, reached through a 4-byte slot at offset_.
 * That slot holds the record's position in the buffer, not the record itself. A slot value of 0
 * means there is no record: HasValue reports false and every field accessor throws through
 * GetDataOffset. Otherwise each accessor resolves the slot on every call and adds the same field
 * offsets that ContingentOrderTriggerHistoryReport uses, so both types read one layout. Value
 * converts to that plain view once the slot is known to be filled.
 */
using SelveRel.Net.Core;

using System;
using System.IO;

namespace SelveRel.Net.TradeCapture
{
    /// <summary>
    /// Message describes contingent order trigger history record 
    /// </summary>
    public struct ContingentOrderTriggerHistoryReportNull
    {
        MessageData data_;
        /// <summary>
        /// Position of the indirection slot, not of the record. The record start is read from here
        /// on each access.
        /// </summary>
        int offset_;
        public ContingentOrderTriggerHistoryReportNull(MessageData data, int offset)
        {
            this.data_ = data;
            this.offset_ = offset;
        }
        /// <summary>
        /// Checks only the slot and never throws, so call it before any field accessor or Value.
        /// </summary>
        public bool HasValue { get { return data_.GetInt(this.offset_) != 0; } }
        /// <summary>
        /// Resolves the slot now and returns a direct view fixed at that start. The view does not
        /// follow the slot if the slot is changed later.
        /// </summary>
        public ContingentOrderTriggerHistoryReport Value { get { return new ContingentOrderTriggerHistoryReport(this.data_, this.GetDataOffset()); } }
        /// <summary>
        /// Unique observation record identifier
        /// </summary>
        public string Id
        {
            // Example: if the slot holds 200, Id is read at 200, TriggerState at 240 and Symbol at
            // 248.
            get { return data_.GetString(this.GetDataOffset()); }
            set { data_.SetString(this.GetDataOffset(), value); }
        }
        public int GetIdLength()
        {
            return data_.GetStringLength(this.GetDataOffset());
        }
        public void SetId(char[] value, int offset, int count)
        {
            data_.SetString(this.GetDataOffset(), value, offset, count);
        }
        public void GetId(char[] value, int offset)
        {
            data_.GetString(this.GetDataOffset(), value, offset);
        }
        public void ReadId(Stream stream, int size)
        {
            data_.ReadString(this.GetDataOffset(), stream, size);
        }
        public void WriteId(Stream stream)
        {
            data_.WriteString(this.GetDataOffset(), stream);
        }
        /// <summary>
        /// Contingent order's unique ID
        /// </summary>
        public Int64 ContingentOrderId
        {
            // Each field access re-reads the slot, which costs one extra GetInt per field. Taking
            // Value once and reading fields from it avoids the repeat lookups.
            get { return data_.GetLong(this.GetDataOffset() + 8); }
            set { data_.SetLong(this.GetDataOffset() + 8, value); }
        }
        /// <summary>
        /// Date and time of observation record creation
        /// </summary>
        public DateTime TransactionTime
        {
            get { return data_.GetDateTime(this.GetDataOffset() + 16); }
            set { data_.SetDateTime(this.GetDataOffset() + 16, value); }
        }
        /// <summary>
        /// ID of the order that triggered contingent order activation
        /// </summary>
        public Int64? OrderIdTriggeredBy
        {
            get { return data_.GetLongNull(this.GetDataOffset() + 24); }
            set { data_.SetLongNull(this.GetDataOffset() + 24, value); }
        }
        /// <summary>
        /// Time of contingent order activation
        /// </summary>
        public DateTime? TriggerTime
        {
            get { return data_.GetDateTimeNull(this.GetDataOffset() + 32); }
            set { data_.SetDateTimeNull(this.GetDataOffset() + 32, value); }
        }
        /// <summary>
        /// Current status of contingent order's trigger
        /// </summary>
        public TriggerResultState TriggerState
        {
            // As in the direct view, the stored 4-byte value is cast back without checking that it
            // names a TriggerResultState member.
            get { return (TriggerResultState)data_.GetUInt(this.GetDataOffset() + 40); }
            set { data_.SetUInt(this.GetDataOffset() + 40, (UInt32)value); }
        }
        /// <summary>
        /// Type of dependency between contingent order activation and execution of other order(s)
        /// </summary>
        public ContingentOrderTriggerType TriggerType
        {
            get { return (ContingentOrderTriggerType)data_.GetUInt(this.GetDataOffset() + 44); }
            set { data_.SetUInt(this.GetDataOffset() + 44, (UInt32)value); }
        }
        /// <summary>
        /// Order's instrument symbol
        /// </summary>
        public string Symbol
        {
            get { return data_.GetString(this.GetDataOffset() + 48); }
            set { data_.SetString(this.GetDataOffset() + 48, value); }
        }
        public int GetSymbolLength()
        {
            return data_.GetStringLength(this.GetDataOffset() + 48);
        }
        public void SetSymbol(char[] value, int offset, int count)
        {
            data_.SetString(this.GetDataOffset() + 48, value, offset, count);
        }
        public void GetSymbol(char[] value, int offset)
        {
            data_.GetString(this.GetDataOffset() + 48, value, offset);
        }
        public void ReadSymbol(Stream stream, int size)
        {
            data_.ReadString(this.GetDataOffset() + 48, stream, size);
        }
        public void WriteSymbol(Stream stream)
        {
            data_.WriteString(this.GetDataOffset() + 48, stream);
        }
        /// <summary>
        /// Order type
        /// </summary>
        public OrderType Type
        {
            get { return (OrderType)data_.GetUInt(this.GetDataOffset() + 56); }
            set { data_.SetUInt(this.GetDataOffset() + 56, (UInt32)value); }
        }
        /// <summary>
        /// Order side
        /// </summary>
        public OrderSide Side
        {
            get { return (OrderSide)data_.GetUInt(this.GetDataOffset() + 60); }
            set { data_.SetUInt(this.GetDataOffset() + 60, (UInt32)value); }
        }
        /// <summary>
        /// Order price
        /// </summary>
        public Double? Price
        {
            get { return data_.GetDoubleNull(this.GetDataOffset() + 64); }
            set { data_.SetDoubleNull(this.GetDataOffset() + 64, value); }
        }
        /// <summary>
        /// Order stop price
        /// </summary>
        public Double? StopPrice
        {
            get { return data_.GetDoubleNull(this.GetDataOffset() + 72); }
            set { data_.SetDoubleNull(this.GetDataOffset() + 72, value); }
        }
        /// <summary>
        /// Order volume
        /// </summary>
        public Double Amount
        {
            get { return data_.GetDouble(this.GetDataOffset() + 80); }
            set { data_.SetDouble(this.GetDataOffset() + 80, value); }
        }
        /// <summary>
        /// Related order ID
        /// </summary>
        public Int64? RelatedOrderId
        {
            get { return data_.GetLongNull(this.GetDataOffset() + 88); }
            set { data_.SetLongNull(this.GetDataOffset() + 88, value); }
        }

        /// <summary>
        /// Turns the slot into the record start. Zero is reserved to mean absent, so a record at
        /// buffer position 0 cannot be reached through this type.
        /// </summary>
        int GetDataOffset()
        {
            var offset = data_.GetInt(this.offset_);
            // Without this check, every field offset would be computed from 0, and the fields
            // would be read from the start of the buffer instead of from a record.
            if (offset == 0)
                throw new Exception("Group is not allocated");
            return offset;
        }
    }
}
