/*
 * Reads and writes the fields of one order record in place inside a MessageData buffer, at fixed
 * byte positions counted from offset_. AccountOrder holds no values of its own: every getter and
 * setter calls the matching typed accessor of MessageData. Two copies of the struct over the same
 * buffer and offset therefore see each other's changes. Nullable properties use the Null
 * accessors, and enums are stored as unsigned 32-bit integers and cast on the way in and out. The
 * positions are packed with no gaps, so widening any field means recomputing every later offset.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Immutable;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct AccountOrder
    {
        /// <summary>
        /// Buffer shared with the enclosing message and every other view into it; this struct only
        /// refers to it.
        /// </summary>
        private MessageData data_;
        /// <summary>
        /// Start of the order record within data_; every property adds its fixed position to this.
        /// </summary>
        private int offset_;
        
        /// <summary>
        /// The offset is not validated. It must already point at an order record, as
        /// AccountOrderNull.Value supplies from its stored slot.
        /// </summary>
        public AccountOrder(MessageData data, int offset)
        {
            data_ = data;
            offset_ = offset;
        }
        
        /// <summary>
        /// Occupies bytes +0 to +8 of the record, since OrderId starts at +8, and goes through the
        /// nullable string accessors.
        /// </summary>
        public string OrigClOrdId
        {
            get
            {
                return data_.GetStringNull(offset_);
            }
            set
            {
                data_.SetStringNull(offset_, value);
            }
        }
        /// <summary>
        /// Returns int? because the field is nullable; the required SymbolId's length helper
        /// returns plain int.
        /// </summary>
        public int? GetOrigClOrdIdLength()
        {
            return data_.GetStringNullLength(offset_);
        }
        /// <summary>
        /// The char-array helpers work on a slice. The setter takes count chars of value starting
        /// at offset; the getter fills value from offset, so value needs room for
        /// GetOrigClOrdIdLength chars past offset.
        /// </summary>
        public void SetOrigClOrdId(char[] value, int offset, int count)
        {
            data_.SetString(offset_, value, offset, count);
        }
        public void GetOrigClOrdId(char[] value, int offset)
        {
            data_.GetString(offset_, value, offset);
        }
        /// <summary>
        /// ReadOrigClOrdId and WriteOrigClOrdId move the field between the buffer and a Stream
        /// without building a .NET string.
        /// </summary>
        public void ReadOrigClOrdId(System.IO.Stream stream, int size)
        {
            data_.ReadString(offset_, stream, size);
        }
        public void WriteOrigClOrdId(System.IO.Stream stream)
        {
            data_.WriteString(offset_, stream);
        }
        
        /// <summary>
        /// Required 8-byte integer at +8.
        /// </summary>
        public long OrderId
        {
            get
            {
                return data_.GetLong(offset_ + 8);
            }
            set
            {
                data_.SetLong(offset_ + 8, value);
            }
        }
        
        /// <summary>
        /// Nullable counterpart of OrderId with the same 8-byte width at +16. Being optional
        /// changes only which accessor is called, not the layout.
        /// </summary>
        public long? ParentOrderId
        {
            get
            {
                return data_.GetLongNull(offset_ + 16);
            }
            set
            {
                data_.SetLongNull(offset_ + 16, value);
            }
        }
        
        /// <summary>
        /// SymbolId is required, so it uses the non-null string accessors, and it takes 8 bytes
        /// from +24 to +32 like OrigClOrdId.
        /// </summary>
        public string SymbolId
        {
            get
            {
                return data_.GetString(offset_ + 24);
            }
            set
            {
                data_.SetString(offset_ + 24, value);
            }
        }
        /// <summary>
        /// Plain int, because a required field always has a length to report.
        /// </summary>
        public int GetSymbolIdLength()
        {
            return data_.GetStringLength(offset_ + 24);
        }
        public void SetSymbolId(char[] value, int offset, int count)
        {
            data_.SetString(offset_ + 24, value, offset, count);
        }
        public void GetSymbolId(char[] value, int offset)
        {
            data_.GetString(offset_ + 24, value, offset);
        }
        public void ReadSymbolId(System.IO.Stream stream, int size)
        {
            data_.ReadString(offset_ + 24, stream, size);
        }
        public void WriteSymbolId(System.IO.Stream stream)
        {
            data_.WriteString(offset_ + 24, stream);
        }
        
        /// <summary>
        /// Type and Side are 4-byte unsigned values at +32 and +36. Any number stored there casts
        /// to the enum without error, so callers may see values that match no named member.
        /// </summary>
        public OrderType Type
        {
            get
            {
                return (OrderType)data_.GetUInt(offset_ + 32);
            }
            set
            {
                data_.SetUInt(offset_ + 32, (uint)value);
            }
        }
        
        public OrderSide Side
        {
            get
            {
                return (OrderSide)data_.GetUInt(offset_ + 36);
            }
            set
            {
                data_.SetUInt(offset_ + 36, (uint)value);
            }
        }
        
        /// <summary>
        /// Qty and LeavesQty are required doubles, 8 bytes each, at +40 and +48.
        /// </summary>
        public double Qty
        {
            get
            {
                return data_.GetDouble(offset_ + 40);
            }
            set
            {
                data_.SetDouble(offset_ + 40, value);
            }
        }
        
        public double LeavesQty
        {
            get
            {
                return data_.GetDouble(offset_ + 48);
            }
            set
            {
                data_.SetDouble(offset_ + 48, value);
            }
        }
        
        /// <summary>
        /// From +56 to +96, six nullable doubles sit back to back, 8 bytes apart: MaxVisibleQty,
        /// Price, StopPrice, Slippage, StopLoss and TakeProfit.
        /// </summary>
        public double? MaxVisibleQty
        {
            get
            {
                return data_.GetDoubleNull(offset_ + 56);
            }
            set
            {
                data_.SetDoubleNull(offset_ + 56, value);
            }
        }
        
        public double? Price
        {
            get
            {
                return data_.GetDoubleNull(offset_ + 64);
            }
            set
            {
                data_.SetDoubleNull(offset_ + 64, value);
            }
        }
        
        public double? StopPrice
        {
            get
            {
                return data_.GetDoubleNull(offset_ + 72);
            }
            set
            {
                data_.SetDoubleNull(offset_ + 72, value);
            }
        }
        
        public double? Slippage
        {
            get
            {
                return data_.GetDoubleNull(offset_ + 80);
            }
            set
            {
                data_.SetDoubleNull(offset_ + 80, value);
            }
        }
        
        public double? StopLoss
        {
            get
            {
                return data_.GetDoubleNull(offset_ + 88);
            }
            set
            {
                data_.SetDoubleNull(offset_ + 88, value);
            }
        }
        
        public double? TakeProfit
        {
            get
            {
                return data_.GetDoubleNull(offset_ + 96);
            }
            set
            {
                data_.SetDoubleNull(offset_ + 96, value);
            }
        }
        
        /// <summary>
        /// Margin at +104 is required. Status then takes only 4 bytes at +112, which is why Comment
        /// begins at +116 rather than +120.
        /// </summary>
        public double Margin
        {
            get
            {
                return data_.GetDouble(offset_ + 104);
            }
            set
            {
                data_.SetDouble(offset_ + 104, value);
            }
        }
        
        public OrderStatus Status
        {
            get
            {
                return (OrderStatus)data_.GetUInt(offset_ + 112);
            }
            set
            {
                data_.SetUInt(offset_ + 112, (uint)value);
            }
        }
        
        /// <summary>
        /// Comment and Tag use the U-prefixed string accessors, not the plain ones used by
        /// OrigClOrdId and SymbolId. Each takes 8 bytes in the record, and Tag starts at +124.
        /// </summary>
        public string Comment
        {
            get
            {
                return data_.GetUStringNull(offset_ + 116);
            }
            set
            {
                data_.SetUStringNull(offset_ + 116, value);
            }
        }
        /// <summary>
        /// Nullable length, as with OrigClOrdId; the char-array and stream helpers below follow the
        /// same slice and stream rules.
        /// </summary>
        public int? GetCommentLength()
        {
            return data_.GetUStringNullLength(offset_ + 116);
        }
        public void SetComment(char[] value, int offset, int count)
        {
            data_.SetUString(offset_ + 116, value, offset, count);
        }
        public void GetComment(char[] value, int offset)
        {
            data_.GetUString(offset_ + 116, value, offset);
        }
        public void ReadComment(System.IO.Stream stream, int size)
        {
            data_.ReadUString(offset_ + 116, stream, size);
        }
        public void WriteComment(System.IO.Stream stream)
        {
            data_.WriteUString(offset_ + 116, stream);
        }
        
        public string Tag
        {
            get
            {
                return data_.GetUStringNull(offset_ + 124);
            }
            set
            {
                data_.SetUStringNull(offset_ + 124, value);
            }
        }
        public int? GetTagLength()
        {
            return data_.GetUStringNullLength(offset_ + 124);
        }
        public void SetTag(char[] value, int offset, int count)
        {
            data_.SetUString(offset_ + 124, value, offset, count);
        }
        public void GetTag(char[] value, int offset)
        {
            data_.GetUString(offset_ + 124, value, offset);
        }
        public void ReadTag(System.IO.Stream stream, int size)
        {
            data_.ReadUString(offset_ + 124, stream, size);
        }
        public void WriteTag(System.IO.Stream stream)
        {
            data_.WriteUString(offset_ + 124, stream);
        }
        
        /// <summary>
        /// Magic is a nullable 4-byte integer at +132, so the first timestamp, ExpireTime, starts
        /// at +136.
        /// </summary>
        public int? Magic
        {
            get
            {
                return data_.GetIntNull(offset_ + 132);
            }
            set
            {
                data_.SetIntNull(offset_ + 132, value);
            }
        }
        
        /// <summary>
        /// ExpireTime, Created, Modified, Filled and ExecutionExpired are five nullable DateTime
        /// values, 8 bytes apart from +136 to +168.
        /// </summary>
        public DateTime? ExpireTime
        {
            get
            {
                return data_.GetDateTimeNull(offset_ + 136);
            }
            set
            {
                data_.SetDateTimeNull(offset_ + 136, value);
            }
        }
        
        public DateTime? Created
        {
            get
            {
                return data_.GetDateTimeNull(offset_ + 144);
            }
            set
            {
                data_.SetDateTimeNull(offset_ + 144, value);
            }
        }
        
        public DateTime? Modified
        {
            get
            {
                return data_.GetDateTimeNull(offset_ + 152);
            }
            set
            {
                data_.SetDateTimeNull(offset_ + 152, value);
            }
        }
        
        public DateTime? Filled
        {
            get
            {
                return data_.GetDateTimeNull(offset_ + 160);
            }
            set
            {
                data_.SetDateTimeNull(offset_ + 160, value);
            }
        }
        
        public DateTime? ExecutionExpired
        {
            get
            {
                return data_.GetDateTimeNull(offset_ + 168);
            }
            set
            {
                data_.SetDateTimeNull(offset_ + 168, value);
            }
        }
        
        /// <summary>
        /// Flag values are stored as a uint at +176; the cast keeps every bit, so combined flags
        /// survive a round trip unchanged.
        /// </summary>
        public CommissionFlags CommissionFlags
        {
            get
            {
                return (CommissionFlags)data_.GetUInt(offset_ + 176);
            }
            set
            {
                data_.SetUInt(offset_ + 176, (uint)value);
            }
        }
        
        /// <summary>
        /// Commission, AgentCommission and Swap are required doubles at +180, +188 and +196,
        /// followed by the nullable Rebate at +204. Because CommissionFlags is 4 wide, these start
        /// off an 8-byte boundary.
        /// </summary>
        public double Commission
        {
            get
            {
                return data_.GetDouble(offset_ + 180);
            }
            set
            {
                data_.SetDouble(offset_ + 180, value);
            }
        }
        
        public double AgentCommission
        {
            get
            {
                return data_.GetDouble(offset_ + 188);
            }
            set
            {
                data_.SetDouble(offset_ + 188, value);
            }
        }
        
        public double Swap
        {
            get
            {
                return data_.GetDouble(offset_ + 196);
            }
            set
            {
                data_.SetDouble(offset_ + 196, value);
            }
        }
        
        public double? Rebate
        {
            get
            {
                return data_.GetDoubleNull(offset_ + 204);
            }
            set
            {
                data_.SetDoubleNull(offset_ + 204, value);
            }
        }
        
        /// <summary>
        /// ReqType, ReqQty and ReqPrice repeat the shapes of Type, Qty and Price in a second block
        /// from +212 to +232, with ReqPrice nullable as Price is.
        /// </summary>
        public OrderType ReqType
        {
            get
            {
                return (OrderType)data_.GetUInt(offset_ + 212);
            }
            set
            {
                data_.SetUInt(offset_ + 212, (uint)value);
            }
        }
        
        public double ReqQty
        {
            get
            {
                return data_.GetDouble(offset_ + 216);
            }
            set
            {
                data_.SetDouble(offset_ + 216, value);
            }
        }
        
        public double? ReqPrice
        {
            get
            {
                return data_.GetDoubleNull(offset_ + 224);
            }
            set
            {
                data_.SetDoubleNull(offset_ + 224, value);
            }
        }
        
        /// <summary>
        /// Flags is 4 bytes at +232. The three bool fields after it take one byte each, at +236,
        /// +237 and +238.
        /// </summary>
        public OrderFlags Flags
        {
            get
            {
                return (OrderFlags)data_.GetUInt(offset_ + 232);
            }
            set
            {
                data_.SetUInt(offset_ + 232, (uint)value);
            }
        }
        
        public bool ImmediateOrCancelFlag
        {
            get
            {
                return data_.GetBool(offset_ + 236);
            }
            set
            {
                data_.SetBool(offset_ + 236, value);
            }
        }
        
        public bool OneCancelsTheOtherFlag
        {
            get
            {
                return data_.GetBool(offset_ + 237);
            }
            set
            {
                data_.SetBool(offset_ + 237, value);
            }
        }
        
        public bool ContingentOrderFlag
        {
            get
            {
                return data_.GetBool(offset_ + 238);
            }
            set
            {
                data_.SetBool(offset_ + 238, value);
            }
        }
        
        /// <summary>
        /// The three one-byte flags leave RelatedOrderId at +239. Example: 238 + 1 = 239, then 239
        /// + 8 = 247 for TriggerType, so the fields from here on are not aligned to their width.
        /// </summary>
        public long? RelatedOrderId
        {
            get
            {
                return data_.GetLongNull(offset_ + 239);
            }
            set
            {
                data_.SetLongNull(offset_ + 239, value);
            }
        }
        
        /// <summary>
        /// Stored through the nullable uint accessors. Null maps to null both ways; any other value
        /// is cast without a range check, so an unknown stored number becomes an unnamed
        /// ContingentOrderTriggerType.
        /// </summary>
        public ContingentOrderTriggerType? TriggerType
        {
            get
            {
                var value = data_.GetUIntNull(offset_ + 247);
                
                return value == null ? null : (ContingentOrderTriggerType?)value;
            }
            set
            {
                data_.SetUIntNull(offset_ + 247, value == null ? null : (uint?)value);
            }
        }
        
        /// <summary>
        /// The 4-byte TriggerType ends at +251, where this nullable long begins. TriggerTime
        /// follows at +259 and is the last field of the record.
        /// </summary>
        public long? OrderIdTriggeredBy
        {
            get
            {
                return data_.GetLongNull(offset_ + 251);
            }
            set
            {
                data_.SetLongNull(offset_ + 251, value);
            }
        }
        
        public DateTime? TriggerTime
        {
            get
            {
                return data_.GetDateTimeNull(offset_ + 259);
            }
            set
            {
                data_.SetDateTimeNull(offset_ + 259, value);
            }
        }
    }
}
