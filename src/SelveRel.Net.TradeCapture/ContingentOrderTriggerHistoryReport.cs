/*
 * Gives typed read and write access to one contingent-order trigger history record held inside a
 * MessageData buffer, without copying the record out. Each member adds a fixed byte offset to
 * offset_ and calls the matching MessageData getter or setter, so the record layout is set
 * entirely by those constants. String, 64-bit, floating-point and time fields take 8-byte slots,
 * and enum fields take 4-byte unsigned slots. The record spans 96 bytes, which is the element size
 * the array wrappers use. The array and nullable wrappers create these views by passing the
 * record's start position as offset.
 */
using SelveRel.Net.Core;

using System;
using System.IO;

namespace SelveRel.Net.TradeCapture
{
    /// <summary>
    /// Message describes contingent order trigger history record 
    /// </summary>
    public struct ContingentOrderTriggerHistoryReport
    {
        /// <summary>
        /// Buffer the record lives in. Every property reads and writes it directly, and the struct
        /// keeps no copy of any field value.
        /// </summary>
        MessageData data_;
        /// <summary>
        /// Start of this record within data_. Field offsets such as +8 and +48 are relative to it.
        /// It is not validated here, so it must point at the start of a record.
        /// </summary>
        int offset_;
        public ContingentOrderTriggerHistoryReport(MessageData data, int offset)
        {
            this.data_ = data;
            this.offset_ = offset;
        }

        /// <summary>
        /// Unique observation record identifier
        /// </summary>
        public string Id
        {
            // The Id slot sits at offset 0, so the record start is itself the string's location.
            get { return data_.GetString(this.offset_); }
            set { data_.SetString(this.offset_, value); }
        }
        /// <summary>
        /// Useful for sizing the char array that GetId fills from the given offset.
        /// </summary>
        public int GetIdLength()
        {
            return data_.GetStringLength(this.offset_);
        }
        public void SetId(char[] value, int offset, int count)
        {
            data_.SetString(this.offset_, value, offset, count);
        }
        public void GetId(char[] value, int offset)
        {
            data_.GetString(this.offset_, value, offset);
        }
        /// <summary>
        /// Moves the Id between the buffer and a stream without building a string. The size
        /// argument is passed straight to MessageData.ReadString.
        /// </summary>
        public void ReadId(Stream stream, int size)
        {
            data_.ReadString(this.offset_, stream, size);
        }
        public void WriteId(Stream stream)
        {
            data_.WriteString(this.offset_, stream);
        }
        /// <summary>
        /// Contingent order's unique ID
        /// </summary>
        public Int64 ContingentOrderId
        {
            get { return data_.GetLong(this.offset_ + 8); }
            set { data_.SetLong(this.offset_ + 8, value); }
        }
        /// <summary>
        /// Date and time of observation record creation
        /// </summary>
        public DateTime TransactionTime
        {
            get { return data_.GetDateTime(this.offset_ + 16); }
            set { data_.SetDateTime(this.offset_ + 16, value); }
        }
        /// <summary>
        /// ID of the order that triggered contingent order activation
        /// </summary>
        public Int64? OrderIdTriggeredBy
        {
            // Nullable slot: null round-trips through SetLongNull and GetLongNull, unlike
            // ContingentOrderId, which always yields a number.
            get { return data_.GetLongNull(this.offset_ + 24); }
            set { data_.SetLongNull(this.offset_ + 24, value); }
        }
        /// <summary>
        /// Time of contingent order activation
        /// </summary>
        public DateTime? TriggerTime
        {
            get { return data_.GetDateTimeNull(this.offset_ + 32); }
            set { data_.SetDateTimeNull(this.offset_ + 32, value); }
        }
        /// <summary>
        /// Current status of contingent order's trigger
        /// </summary>
        public TriggerResultState TriggerState
        {
            // Stored as a 4-byte unsigned value and cast back. A stored number with no matching
            // TriggerResultState member comes back as is, because an enum cast does not validate.
            get { return (TriggerResultState)data_.GetUInt(this.offset_ + 40); }
            set { data_.SetUInt(this.offset_ + 40, (UInt32)value); }
        }
        /// <summary>
        /// Type of dependency between contingent order activation and execution of other order(s)
        /// </summary>
        public ContingentOrderTriggerType TriggerType
        {
            // Uses the 4 bytes after TriggerState, so the two enums together fill bytes 40 to 47,
            // just before Symbol at 48.
            get { return (ContingentOrderTriggerType)data_.GetUInt(this.offset_ + 44); }
            set { data_.SetUInt(this.offset_ + 44, (UInt32)value); }
        }
        /// <summary>
        /// Order's instrument symbol
        /// </summary>
        public string Symbol
        {
            get { return data_.GetString(this.offset_ + 48); }
            set { data_.SetString(this.offset_ + 48, value); }
        }
        public int GetSymbolLength()
        {
            return data_.GetStringLength(this.offset_ + 48);
        }
        public void SetSymbol(char[] value, int offset, int count)
        {
            data_.SetString(this.offset_ + 48, value, offset, count);
        }
        public void GetSymbol(char[] value, int offset)
        {
            data_.GetString(this.offset_ + 48, value, offset);
        }
        public void ReadSymbol(Stream stream, int size)
        {
            data_.ReadString(this.offset_ + 48, stream, size);
        }
        public void WriteSymbol(Stream stream)
        {
            data_.WriteString(this.offset_ + 48, stream);
        }
        /// <summary>
        /// Order type
        /// </summary>
        public OrderType Type
        {
            // Type and Side share bytes 56 to 63 in the same way that TriggerState and TriggerType
            // share bytes 40 to 47.
            get { return (OrderType)data_.GetUInt(this.offset_ + 56); }
            set { data_.SetUInt(this.offset_ + 56, (UInt32)value); }
        }
        /// <summary>
        /// Order side
        /// </summary>
        public OrderSide Side
        {
            get { return (OrderSide)data_.GetUInt(this.offset_ + 60); }
            set { data_.SetUInt(this.offset_ + 60, (UInt32)value); }
        }
        /// <summary>
        /// Order price
        /// </summary>
        public Double? Price
        {
            get { return data_.GetDoubleNull(this.offset_ + 64); }
            set { data_.SetDoubleNull(this.offset_ + 64, value); }
        }
        /// <summary>
        /// Order stop price
        /// </summary>
        public Double? StopPrice
        {
            get { return data_.GetDoubleNull(this.offset_ + 72); }
            set { data_.SetDoubleNull(this.offset_ + 72, value); }
        }
        /// <summary>
        /// Order volume
        /// </summary>
        public Double Amount
        {
            // Non-nullable, unlike Price and StopPrice just before it, so it always reads as a
            // number.
            get { return data_.GetDouble(this.offset_ + 80); }
            set { data_.SetDouble(this.offset_ + 80, value); }
        }
        /// <summary>
        /// Related order ID
        /// </summary>
        public Int64? RelatedOrderId
        {
            // Last field: 88 plus 8 bytes gives the 96-byte record size used by
            // ContingentOrderTriggerHistoryReportArray.Resize and
            // ContingentOrderTriggerHistoryReportNullArray.New.
            get { return data_.GetLongNull(this.offset_ + 88); }
            set { data_.SetLongNull(this.offset_ + 88, value); }
        }
    }
}
