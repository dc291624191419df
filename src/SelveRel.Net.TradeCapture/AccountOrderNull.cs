/*
 * Exposes the same order fields as AccountOrder, but for an optional order record reached
 * indirectly. The int stored at offset_ holds the record's position in the MessageData buffer, and
 * 0 there means no record has been allocated. Every field member calls GetDataOffset afresh, so
 * the slot is re-read on each access and a record allocated after this view was built is picked
 * up. Field positions match AccountOrder but are added to the resolved record start. Nothing here
 * allocates a record, so reading or writing any field while the slot holds 0 throws.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Immutable;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct AccountOrderNull
    {
        /// <summary>
        /// Buffer shared with the message; the record and the slot that locates it both live here.
        /// </summary>
        private MessageData data_;
        /// <summary>
        /// Position of the int slot, not of the order data itself.
        /// </summary>
        private int offset_;
        
        /// <summary>
        /// Only stores the slot position and reads nothing, so building a view over an empty slot
        /// never fails.
        /// </summary>
        public AccountOrderNull(MessageData data, int offset)
        {
            data_ = data;
            offset_ = offset;
        }
        
        /// <summary>
        /// Reads the slot directly instead of calling GetDataOffset, so it reports an empty slot
        /// without throwing. Use it to guard Value and the field members.
        /// </summary>
        public bool HasValue
        {
            get
            {
                return data_.GetInt(offset_) != 0;
            }
        }
        
        /// <summary>
        /// Returns a plain AccountOrder fixed at the record start, so reads through it skip the
        /// slot lookup. It keeps that position even if the slot is changed later.
        /// </summary>
        public AccountOrder
        Value
        {
            get
            {
                return new AccountOrder(data_, GetDataOffset());
            }
        }
        
        /// <summary>
        /// Example: if the slot holds 400, OrderId is read at 408. If it holds 0, the exception is
        /// raised before any field is touched.
        /// </summary>
        private int GetDataOffset()
        {
            var _dataOffset = data_.GetInt(offset_);
            
            if(_dataOffset == 0) throw new Exception("Group is not allocated");
            
            return _dataOffset;
        }
        
        /// <summary>
        /// Setters resolve the slot too, so assigning OrigClOrdId on an empty slot throws rather
        /// than creating the record.
        /// </summary>
        public string OrigClOrdId
        {
            get
            {
                return data_.GetStringNull(GetDataOffset());
            }
            set
            {
                data_.SetStringNull(GetDataOffset(), value);
            }
        }
        /// <summary>
        /// Each helper pays its own GetDataOffset call, so code touching many fields re-reads the
        /// slot every time; taking Value once avoids that.
        /// </summary>
        public int? GetOrigClOrdIdLength()
        {
            return data_.GetStringNullLength(GetDataOffset());
        }
        public void SetOrigClOrdId(char[] value, int offset, int count)
        {
            data_.SetString(GetDataOffset(), value, offset, count);
        }
        public void GetOrigClOrdId(char[] value, int offset)
        {
            data_.GetString(GetDataOffset(), value, offset);
        }
        /// <summary>
        /// The slot is resolved before ReadString runs, so nothing is consumed from the stream when
        /// the record is missing.
        /// </summary>
        public void ReadOrigClOrdId(System.IO.Stream stream, int size)
        {
            data_.ReadString(GetDataOffset(), stream, size);
        }
        public void WriteOrigClOrdId(System.IO.Stream stream)
        {
            data_.WriteString(GetDataOffset(), stream);
        }
        
        /// <summary>
        /// OrderId at +8 and ParentOrderId at +16 keep AccountOrder's positions, so both views
        /// decode the same bytes.
        /// </summary>
        public long OrderId
        {
            get
            {
                return data_.GetLong(GetDataOffset() + 8);
            }
            set
            {
                data_.SetLong(GetDataOffset() + 8, value);
            }
        }
        
        public long? ParentOrderId
        {
            get
            {
                return data_.GetLongNull(GetDataOffset() + 16);
            }
            set
            {
                data_.SetLongNull(GetDataOffset() + 16, value);
            }
        }
        
        /// <summary>
        /// SymbolId is required in the layout but still cannot be reached when the slot is empty:
        /// reads throw instead of returning a default.
        /// </summary>
        public string SymbolId
        {
            get
            {
                return data_.GetString(GetDataOffset() + 24);
            }
            set
            {
                data_.SetString(GetDataOffset() + 24, value);
            }
        }
        public int GetSymbolIdLength()
        {
            return data_.GetStringLength(GetDataOffset() + 24);
        }
        public void SetSymbolId(char[] value, int offset, int count)
        {
            data_.SetString(GetDataOffset() + 24, value, offset, count);
        }
        public void GetSymbolId(char[] value, int offset)
        {
            data_.GetString(GetDataOffset() + 24, value, offset);
        }
        public void ReadSymbolId(System.IO.Stream stream, int size)
        {
            data_.ReadString(GetDataOffset() + 24, stream, size);
        }
        public void WriteSymbolId(System.IO.Stream stream)
        {
            data_.WriteString(GetDataOffset() + 24, stream);
        }
        
        /// <summary>
        /// Type and Side are written as uint at +32 and +36. Reading casts any stored number,
        /// including ones with no named OrderType or OrderSide.
        /// </summary>
        public OrderType Type
        {
            get
            {
                return (OrderType)data_.GetUInt(GetDataOffset() + 32);
            }
            set
            {
                data_.SetUInt(GetDataOffset() + 32, (uint)value);
            }
        }
        
        public OrderSide Side
        {
            get
            {
                return (OrderSide)data_.GetUInt(GetDataOffset() + 36);
            }
            set
            {
                data_.SetUInt(GetDataOffset() + 36, (uint)value);
            }
        }
        
        /// <summary>
        /// Qty at +40 and LeavesQty at +48 are required doubles, 8 bytes each.
        /// </summary>
        public double Qty
        {
            get
            {
                return data_.GetDouble(GetDataOffset() + 40);
            }
            set
            {
                data_.SetDouble(GetDataOffset() + 40, value);
            }
        }
        
        public double LeavesQty
        {
            get
            {
                return data_.GetDouble(GetDataOffset() + 48);
            }
            set
            {
                data_.SetDouble(GetDataOffset() + 48, value);
            }
        }
        
        /// <summary>
        /// Six nullable doubles run from +56 to +96 in the same order as in AccountOrder.
        /// </summary>
        public double? MaxVisibleQty
        {
            get
            {
                return data_.GetDoubleNull(GetDataOffset() + 56);
            }
            set
            {
                data_.SetDoubleNull(GetDataOffset() + 56, value);
            }
        }
        
        public double? Price
        {
            get
            {
                return data_.GetDoubleNull(GetDataOffset() + 64);
            }
            set
            {
                data_.SetDoubleNull(GetDataOffset() + 64, value);
            }
        }
        
        public double? StopPrice
        {
            get
            {
                return data_.GetDoubleNull(GetDataOffset() + 72);
            }
            set
            {
                data_.SetDoubleNull(GetDataOffset() + 72, value);
            }
        }
        
        public double? Slippage
        {
            get
            {
                return data_.GetDoubleNull(GetDataOffset() + 80);
            }
            set
            {
                data_.SetDoubleNull(GetDataOffset() + 80, value);
            }
        }
        
        public double? StopLoss
        {
            get
            {
                return data_.GetDoubleNull(GetDataOffset() + 88);
            }
            set
            {
                data_.SetDoubleNull(GetDataOffset() + 88, value);
            }
        }
        
        public double? TakeProfit
        {
            get
            {
                return data_.GetDoubleNull(GetDataOffset() + 96);
            }
            set
            {
                data_.SetDoubleNull(GetDataOffset() + 96, value);
            }
        }
        
        /// <summary>
        /// Margin at +104 and the 4-byte Status at +112 put Comment's start at +116.
        /// </summary>
        public double Margin
        {
            get
            {
                return data_.GetDouble(GetDataOffset() + 104);
            }
            set
            {
                data_.SetDouble(GetDataOffset() + 104, value);
            }
        }
        
        public OrderStatus Status
        {
            get
            {
                return (OrderStatus)data_.GetUInt(GetDataOffset() + 112);
            }
            set
            {
                data_.SetUInt(GetDataOffset() + 112, (uint)value);
            }
        }
        
        /// <summary>
        /// Comment and Tag use the U-prefixed string accessors and take 8 bytes each, at +116 and
        /// +124.
        /// </summary>
        public string Comment
        {
            get
            {
                return data_.GetUStringNull(GetDataOffset() + 116);
            }
            set
            {
                data_.SetUStringNull(GetDataOffset() + 116, value);
            }
        }
        /// <summary>
        /// The length is nullable; as with every member here, it throws instead of returning null
        /// when the slot is empty.
        /// </summary>
        public int? GetCommentLength()
        {
            return data_.GetUStringNullLength(GetDataOffset() + 116);
        }
        public void SetComment(char[] value, int offset, int count)
        {
            data_.SetUString(GetDataOffset() + 116, value, offset, count);
        }
        public void GetComment(char[] value, int offset)
        {
            data_.GetUString(GetDataOffset() + 116, value, offset);
        }
        public void ReadComment(System.IO.Stream stream, int size)
        {
            data_.ReadUString(GetDataOffset() + 116, stream, size);
        }
        public void WriteComment(System.IO.Stream stream)
        {
            data_.WriteUString(GetDataOffset() + 116, stream);
        }
        
        public string Tag
        {
            get
            {
                return data_.GetUStringNull(GetDataOffset() + 124);
            }
            set
            {
                data_.SetUStringNull(GetDataOffset() + 124, value);
            }
        }
        public int? GetTagLength()
        {
            return data_.GetUStringNullLength(GetDataOffset() + 124);
        }
        public void SetTag(char[] value, int offset, int count)
        {
            data_.SetUString(GetDataOffset() + 124, value, offset, count);
        }
        public void GetTag(char[] value, int offset)
        {
            data_.GetUString(GetDataOffset() + 124, value, offset);
        }
        public void ReadTag(System.IO.Stream stream, int size)
        {
            data_.ReadUString(GetDataOffset() + 124, stream, size);
        }
        public void WriteTag(System.IO.Stream stream)
        {
            data_.WriteUString(GetDataOffset() + 124, stream);
        }
        
        /// <summary>
        /// Magic is a nullable 4-byte integer at +132, which puts ExpireTime at +136.
        /// </summary>
        public int? Magic
        {
            get
            {
                return data_.GetIntNull(GetDataOffset() + 132);
            }
            set
            {
                data_.SetIntNull(GetDataOffset() + 132, value);
            }
        }
        
        /// <summary>
        /// Five nullable DateTime values follow 8 bytes apart, from +136 through +168.
        /// </summary>
        public DateTime? ExpireTime
        {
            get
            {
                return data_.GetDateTimeNull(GetDataOffset() + 136);
            }
            set
            {
                data_.SetDateTimeNull(GetDataOffset() + 136, value);
            }
        }
        
        public DateTime? Created
        {
            get
            {
                return data_.GetDateTimeNull(GetDataOffset() + 144);
            }
            set
            {
                data_.SetDateTimeNull(GetDataOffset() + 144, value);
            }
        }
        
        public DateTime? Modified
        {
            get
            {
                return data_.GetDateTimeNull(GetDataOffset() + 152);
            }
            set
            {
                data_.SetDateTimeNull(GetDataOffset() + 152, value);
            }
        }
        
        public DateTime? Filled
        {
            get
            {
                return data_.GetDateTimeNull(GetDataOffset() + 160);
            }
            set
            {
                data_.SetDateTimeNull(GetDataOffset() + 160, value);
            }
        }
        
        public DateTime? ExecutionExpired
        {
            get
            {
                return data_.GetDateTimeNull(GetDataOffset() + 168);
            }
            set
            {
                data_.SetDateTimeNull(GetDataOffset() + 168, value);
            }
        }
        
        /// <summary>
        /// CommissionFlags is a 4-byte value at +176, so the doubles after it start at +180, off an
        /// 8-byte boundary.
        /// </summary>
        public CommissionFlags CommissionFlags
        {
            get
            {
                return (CommissionFlags)data_.GetUInt(GetDataOffset() + 176);
            }
            set
            {
                data_.SetUInt(GetDataOffset() + 176, (uint)value);
            }
        }
        
        /// <summary>
        /// Commission, AgentCommission and Swap are required doubles at +180, +188 and +196; Rebate
        /// at +204 is nullable.
        /// </summary>
        public double Commission
        {
            get
            {
                return data_.GetDouble(GetDataOffset() + 180);
            }
            set
            {
                data_.SetDouble(GetDataOffset() + 180, value);
            }
        }
        
        public double AgentCommission
        {
            get
            {
                return data_.GetDouble(GetDataOffset() + 188);
            }
            set
            {
                data_.SetDouble(GetDataOffset() + 188, value);
            }
        }
        
        public double Swap
        {
            get
            {
                return data_.GetDouble(GetDataOffset() + 196);
            }
            set
            {
                data_.SetDouble(GetDataOffset() + 196, value);
            }
        }
        
        public double? Rebate
        {
            get
            {
                return data_.GetDoubleNull(GetDataOffset() + 204);
            }
            set
            {
                data_.SetDoubleNull(GetDataOffset() + 204, value);
            }
        }
        
        /// <summary>
        /// ReqType, ReqQty and ReqPrice occupy +212, +216 and +224, matching AccountOrder.
        /// </summary>
        public OrderType ReqType
        {
            get
            {
                return (OrderType)data_.GetUInt(GetDataOffset() + 212);
            }
            set
            {
                data_.SetUInt(GetDataOffset() + 212, (uint)value);
            }
        }
        
        public double ReqQty
        {
            get
            {
                return data_.GetDouble(GetDataOffset() + 216);
            }
            set
            {
                data_.SetDouble(GetDataOffset() + 216, value);
            }
        }
        
        public double? ReqPrice
        {
            get
            {
                return data_.GetDoubleNull(GetDataOffset() + 224);
            }
            set
            {
                data_.SetDoubleNull(GetDataOffset() + 224, value);
            }
        }
        
        /// <summary>
        /// Flags ends at +236, where the three one-byte bools begin.
        /// </summary>
        public OrderFlags Flags
        {
            get
            {
                return (OrderFlags)data_.GetUInt(GetDataOffset() + 232);
            }
            set
            {
                data_.SetUInt(GetDataOffset() + 232, (uint)value);
            }
        }
        
        public bool ImmediateOrCancelFlag
        {
            get
            {
                return data_.GetBool(GetDataOffset() + 236);
            }
            set
            {
                data_.SetBool(GetDataOffset() + 236, value);
            }
        }
        
        public bool OneCancelsTheOtherFlag
        {
            get
            {
                return data_.GetBool(GetDataOffset() + 237);
            }
            set
            {
                data_.SetBool(GetDataOffset() + 237, value);
            }
        }
        
        public bool ContingentOrderFlag
        {
            get
            {
                return data_.GetBool(GetDataOffset() + 238);
            }
            set
            {
                data_.SetBool(GetDataOffset() + 238, value);
            }
        }
        
        /// <summary>
        /// Packed layout: 238 + 1 puts RelatedOrderId at +239, and the next field at 239 + 8 = 247.
        /// </summary>
        public long? RelatedOrderId
        {
            get
            {
                return data_.GetLongNull(GetDataOffset() + 239);
            }
            set
            {
                data_.SetLongNull(GetDataOffset() + 239, value);
            }
        }
        
        /// <summary>
        /// Null round-trips as null; other values are cast between uint and the enum without a
        /// range check.
        /// </summary>
        public ContingentOrderTriggerType? TriggerType
        {
            get
            {
                var value = data_.GetUIntNull(GetDataOffset() + 247);
                
                return value == null ? null : (ContingentOrderTriggerType?)value;
            }
            set
            {
                data_.SetUIntNull(GetDataOffset() + 247, value == null ? null : (uint?)value);
            }
        }
        
        public long? OrderIdTriggeredBy
        {
            get
            {
                return data_.GetLongNull(GetDataOffset() + 251);
            }
            set
            {
                data_.SetLongNull(GetDataOffset() + 251, value);
            }
        }
        
        /// <summary>
        /// Last field of the record, after TriggerType at +247 (4 bytes) and OrderIdTriggeredBy at
        /// +251 (8 bytes).
        /// </summary>
        public DateTime? TriggerTime
        {
            get
            {
                return data_.GetDateTimeNull(GetDataOffset() + 259);
            }
            set
            {
                data_.SetDateTimeNull(GetDataOffset() + 259, value);
            }
        }
    }
}
