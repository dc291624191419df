/*
 * Gives typed access to one order record in a MessageData buffer. It covers ids, symbol, type and
 * side, quantities and prices, time in force, comment and tag, fill state, requested values,
 * commissions, swap, and fields added in later protocol versions. Each property reads or writes a
 * fixed byte offset, written as 8 + n * 8 plus smaller steps wherever a field is 4 bytes or 1
 * byte. Fields from offset 280 on are gated by the message's ProtocolMinorVersion. On older
 * messages their getters return false or null and their setters do nothing, so one struct reads
 * both older and newer messages. New data comes from the type's info, and wrapped data is
 * type-checked first.
 */
using System.Runtime.InteropServices;
using System.IO;
using System;

using SelveRel.Net.Core;

namespace SelveRel.Net.OrderEntry
{
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct OrderMassStatusReport
    {
        MessageInfo info_;
        MessageData data_;

        public static implicit operator Response(OrderMassStatusReport message) { return new Response(message.Info, message.Data); }
        public static implicit operator Message(OrderMassStatusReport message) { return new Message(message.Info, message.Data); }

        public OrderMassStatusReport(int i)
        {
            info_ = SelveRel.Net.OrderEntry.Info.OrderMassStatusReport;
            data_ = SelveRel.Net.OrderEntry.Info.OrderMassStatusReport.CreateData();
        }

        public OrderMassStatusReport(MessageInfo info, MessageData data)
        {
            // Throws for info of any other message type, so the offsets below are never applied to
            // a different layout.
            if (!info.Is(SelveRel.Net.OrderEntry.Info.OrderMassStatusReport)) { throw new Exception("Invalid message type cast operation"); }
            info_ = info;
            data_ = data;
        }

        /// <summary>
        /// RequestId is the first field, at offset 8.
        /// </summary>
        public String RequestId { get { return data_.GetString(8 + 0 * 8); } set { data_.SetString(8 + 0 * 8, value); } }
        public int GetRequestIdLength() { return data_.GetStringLength(8 + 0 * 8); }
        public void SetRequestId(Char[] value, int offset, int count) { data_.SetString(8 + 0 * 8, value, offset, count); }
        public void GetRequestId(Char[] value, int offset) { data_.GetString(8 + 0 * 8, value, offset); }
        public void ReadRequestId(Stream stream, int size) { data_.ReadString(8 + 0 * 8, stream, size); }
        public void WriteRequestId(Stream stream) { data_.WriteString(8 + 0 * 8, stream); }
        /// <summary>
        /// The OrigClOrdId property uses the null-aware string accessors at 16, so it can be null.
        /// The char-array, read and write methods use the plain string accessors on the same slot.
        /// </summary>
        public String OrigClOrdId { get { return data_.GetStringNull(8 + 1 * 8); } set { data_.SetStringNull(8 + 1 * 8, value); } }
        public int? GetOrigClOrdIdLength() { return data_.GetStringNullLength(8 + 1 * 8); }
        public void SetOrigClOrdId(Char[] value, int offset, int count) { data_.SetString(8 + 1 * 8, value, offset, count); }
        public void GetOrigClOrdId(Char[] value, int offset) { data_.GetString(8 + 1 * 8, value, offset); }
        public void ReadOrigClOrdId(Stream stream, int size) { data_.ReadString(8 + 1 * 8, stream, size); }
        public void WriteOrigClOrdId(Stream stream) { data_.WriteString(8 + 1 * 8, stream); }
        /// <summary>
        /// OrderId is at 8 + 2 * 8 = 24. The nullable ParentOrderId follows at 32, and SymbolId at
        /// 40.
        /// </summary>
        public Int64 OrderId { get { return data_.GetLong(8 + 2 * 8); } set { data_.SetLong(8 + 2 * 8, value); } }
        public Int64? ParentOrderId { get { return data_.GetLongNull(8 + 3 * 8); } set { data_.SetLongNull(8 + 3 * 8, value); } }
        public String SymbolId { get { return data_.GetString(8 + 4 * 8); } set { data_.SetString(8 + 4 * 8, value); } }
        public int GetSymbolIdLength() { return data_.GetStringLength(8 + 4 * 8); }
        public void SetSymbolId(Char[] value, int offset, int count) { data_.SetString(8 + 4 * 8, value, offset, count); }
        public void GetSymbolId(Char[] value, int offset) { data_.GetString(8 + 4 * 8, value, offset); }
        public void ReadSymbolId(Stream stream, int size) { data_.ReadString(8 + 4 * 8, stream, size); }
        public void WriteSymbolId(Stream stream) { data_.WriteString(8 + 4 * 8, stream); }
        /// <summary>
        /// Type and Side share the slot at 48 as two 4-byte uints, Type at 48 and Side at 52. Each
        /// enum is stored by casting it to uint.
        /// </summary>
        public OrderType Type { get { return (OrderType)data_.GetUInt(8 + 5 * 8 + 0 * 4); } set { data_.SetUInt(8 + 5 * 8 + 0 * 4, (uint)value); } }
        public OrderSide Side { get { return (OrderSide)data_.GetUInt(8 + 5 * 8 + 1 * 4); } set { data_.SetUInt(8 + 5 * 8 + 1 * 4, (uint)value); } }
        /// <summary>
        /// Qty is at 56. MaxVisibleQty, Price and StopPrice follow at 64, 72 and 80 as nullable
        /// doubles.
        /// </summary>
        public Double Qty { get { return data_.GetDouble(8 + 6 * 8); } set { data_.SetDouble(8 + 6 * 8, value); } }
        public Double? MaxVisibleQty { get { return data_.GetDoubleNull(8 + 7 * 8); } set { data_.SetDoubleNull(8 + 7 * 8, value); } }
        public Double? Price { get { return data_.GetDoubleNull(8 + 8 * 8); } set { data_.SetDoubleNull(8 + 8 * 8, value); } }
        public Double? StopPrice { get { return data_.GetDoubleNull(8 + 9 * 8); } set { data_.SetDoubleNull(8 + 9 * 8, value); } }
        /// <summary>
        /// TimeInForce is a nullable 4-byte value at 88. A stored null reads back as null, and a
        /// null value is written as null rather than 0.
        /// </summary>
        public OrderTimeInForce? TimeInForce { get { var _retVal = data_.GetUIntNull(8 + 10 * 8 + 0 * 4); if (_retVal.HasValue) { return (OrderTimeInForce)_retVal.Value; } else { return null; } } set { if (value.HasValue) data_.SetUIntNull(8 + 10 * 8 + 0 * 4, (uint)value.Value); else data_.SetUIntNull(8 + 10 * 8 + 0 * 4, null); } }
        /// <summary>
        /// ExpireTime starts 4 bytes into the slot, at 92. Every field up to Flags carries that
        /// extra 4 bytes: StopLoss is at 100, TakeProfit at 108 and Flags at 116.
        /// </summary>
        public DateTime? ExpireTime { get { return data_.GetDateTimeNull(8 + 10 * 8 + 1 * 4); } set { data_.SetDateTimeNull(8 + 10 * 8 + 1 * 4, value); } }
        public Double? StopLoss { get { return data_.GetDoubleNull(8 + 11 * 8 + 1 * 4); } set { data_.SetDoubleNull(8 + 11 * 8 + 1 * 4, value); } }
        public Double? TakeProfit { get { return data_.GetDoubleNull(8 + 12 * 8 + 1 * 4); } set { data_.SetDoubleNull(8 + 12 * 8 + 1 * 4, value); } }
        public OrderFlags Flags { get { return (OrderFlags)data_.GetUInt(8 + 13 * 8 + 1 * 4); } set { data_.SetUInt(8 + 13 * 8 + 1 * 4, (uint)value); } }
        /// <summary>
        /// Comment returns to the 8-byte grid at 8 + 14 * 8 = 120, and Tag follows at 128. Both use
        /// the UString accessors, null-aware on the property and plain on the char-array and stream
        /// methods.
        /// </summary>
        public String Comment { get { return data_.GetUStringNull(8 + 14 * 8); } set { data_.SetUStringNull(8 + 14 * 8, value); } }
        public int? GetCommentLength() { return data_.GetUStringNullLength(8 + 14 * 8); }
        public void SetComment(Char[] value, int offset, int count) { data_.SetUString(8 + 14 * 8, value, offset, count); }
        public void GetComment(Char[] value, int offset) { data_.GetUString(8 + 14 * 8, value, offset); }
        public void ReadComment(Stream stream, int size) { data_.ReadUString(8 + 14 * 8, stream, size); }
        public void WriteComment(Stream stream) { data_.WriteUString(8 + 14 * 8, stream); }
        public String Tag { get { return data_.GetUStringNull(8 + 15 * 8); } set { data_.SetUStringNull(8 + 15 * 8, value); } }
        public int? GetTagLength() { return data_.GetUStringNullLength(8 + 15 * 8); }
        public void SetTag(Char[] value, int offset, int count) { data_.SetUString(8 + 15 * 8, value, offset, count); }
        public void GetTag(Char[] value, int offset) { data_.GetUString(8 + 15 * 8, value, offset); }
        public void ReadTag(Stream stream, int size) { data_.ReadUString(8 + 15 * 8, stream, size); }
        public void WriteTag(Stream stream) { data_.WriteUString(8 + 15 * 8, stream); }
        /// <summary>
        /// Magic is a nullable int at 136, and Status is a 4-byte uint at 140, in the same 8-byte
        /// slot.
        /// </summary>
        public Int32? Magic { get { return data_.GetIntNull(8 + 16 * 8); } set { data_.SetIntNull(8 + 16 * 8, value); } }
        public OrderStatus Status { get { return (OrderStatus)data_.GetUInt(8 + 16 * 8 + 1 * 4); } set { data_.SetUInt(8 + 16 * 8 + 1 * 4, (uint)value); } }
        /// <summary>
        /// CumQty, LeavesQty and AvgPrice are plain doubles at 144, 152 and 160. LastQty, LastPrice
        /// and the three timestamps that follow are nullable.
        /// </summary>
        public Double CumQty { get { return data_.GetDouble(8 + 17 * 8); } set { data_.SetDouble(8 + 17 * 8, value); } }
        public Double LeavesQty { get { return data_.GetDouble(8 + 18 * 8); } set { data_.SetDouble(8 + 18 * 8, value); } }
        public Double AvgPrice { get { return data_.GetDouble(8 + 19 * 8); } set { data_.SetDouble(8 + 19 * 8, value); } }
        public Double? LastQty { get { return data_.GetDoubleNull(8 + 20 * 8); } set { data_.SetDoubleNull(8 + 20 * 8, value); } }
        public Double? LastPrice { get { return data_.GetDoubleNull(8 + 21 * 8); } set { data_.SetDoubleNull(8 + 21 * 8, value); } }
        public DateTime? Created { get { return data_.GetDateTimeNull(8 + 22 * 8); } set { data_.SetDateTimeNull(8 + 22 * 8, value); } }
        public DateTime? Modified { get { return data_.GetDateTimeNull(8 + 23 * 8); } set { data_.SetDateTimeNull(8 + 23 * 8, value); } }
        public DateTime? Filled { get { return data_.GetDateTimeNull(8 + 24 * 8); } set { data_.SetDateTimeNull(8 + 24 * 8, value); } }
        /// <summary>
        /// ReqType is 4 bytes at 208, so ReqQty starts at 212. ReqPrice is at 220 and
        /// CommissionFlags at 228, and CommissionCurrencyId returns to the grid at 232.
        /// </summary>
        public OrderType ReqType { get { return (OrderType)data_.GetUInt(8 + 25 * 8 + 0 * 4); } set { data_.SetUInt(8 + 25 * 8 + 0 * 4, (uint)value); } }
        public Double ReqQty { get { return data_.GetDouble(8 + 25 * 8 + 1 * 4); } set { data_.SetDouble(8 + 25 * 8 + 1 * 4, value); } }
        public Double? ReqPrice { get { return data_.GetDoubleNull(8 + 26 * 8 + 1 * 4); } set { data_.SetDoubleNull(8 + 26 * 8 + 1 * 4, value); } }
        public OrderCommissionFlags CommissionFlags { get { return (OrderCommissionFlags)data_.GetUInt(8 + 27 * 8 + 1 * 4); } set { data_.SetUInt(8 + 27 * 8 + 1 * 4, (uint)value); } }
        public String CommissionCurrencyId { get { return data_.GetString(8 + 28 * 8); } set { data_.SetString(8 + 28 * 8, value); } }
        public int GetCommissionCurrencyIdLength() { return data_.GetStringLength(8 + 28 * 8); }
        public void SetCommissionCurrencyId(Char[] value, int offset, int count) { data_.SetString(8 + 28 * 8, value, offset, count); }
        public void GetCommissionCurrencyId(Char[] value, int offset) { data_.GetString(8 + 28 * 8, value, offset); }
        public void ReadCommissionCurrencyId(Stream stream, int size) { data_.ReadString(8 + 28 * 8, stream, size); }
        public void WriteCommissionCurrencyId(Stream stream) { data_.WriteString(8 + 28 * 8, stream); }
        /// <summary>
        /// The Commission, AgentCommission, Swap and MarginRateInitial doubles fill the slots from
        /// 240 to 272, with AgentCommissionCurrencyId at 248.
        /// </summary>
        public Double Commission { get { return data_.GetDouble(8 + 29 * 8); } set { data_.SetDouble(8 + 29 * 8, value); } }
        public String AgentCommissionCurrencyId { get { return data_.GetString(8 + 30 * 8); } set { data_.SetString(8 + 30 * 8, value); } }
        public int GetAgentCommissionCurrencyIdLength() { return data_.GetStringLength(8 + 30 * 8); }
        public void SetAgentCommissionCurrencyId(Char[] value, int offset, int count) { data_.SetString(8 + 30 * 8, value, offset, count); }
        public void GetAgentCommissionCurrencyId(Char[] value, int offset) { data_.GetString(8 + 30 * 8, value, offset); }
        public void ReadAgentCommissionCurrencyId(Stream stream, int size) { data_.ReadString(8 + 30 * 8, stream, size); }
        public void WriteAgentCommissionCurrencyId(Stream stream) { data_.WriteString(8 + 30 * 8, stream); }
        public Double AgentCommission { get { return data_.GetDouble(8 + 31 * 8); } set { data_.SetDouble(8 + 31 * 8, value); } }
        public Double Swap { get { return data_.GetDouble(8 + 32 * 8); } set { data_.SetDouble(8 + 32 * 8, value); } }
        public Double MarginRateInitial { get { return data_.GetDouble(8 + 33 * 8); } set { data_.SetDouble(8 + 33 * 8, value); } }
        /// <summary>
        /// Version gating starts here. ImmediateOrCancelFlag needs minor version 2 or higher and is
        /// one byte at 280. On older messages it reads false and writes are dropped.
        /// </summary>
        public bool ImmediateOrCancelFlag { get { if (data_.ProtocolMinorVersion < 2) return false; return data_.GetBool(8 + 34 * 8); } set { if (data_.ProtocolMinorVersion >= 2) { data_.SetBool(8 + 34 * 8, value); } } }
        /// <summary>
        /// MarketWithSlippageFlag is the next byte, at 281, under the same version-2 rule.
        /// </summary>
        public bool MarketWithSlippageFlag { get { if (data_.ProtocolMinorVersion < 2) return false; return data_.GetBool(8 + 34 * 8 + 1 * 1); } set { if (data_.ProtocolMinorVersion >= 2) { data_.SetBool(8 + 34 * 8 + 1 * 1, value); } } }
        /// <summary>
        /// Slippage needs minor version 3 and starts right after the two flag bytes, at 282. From
        /// here the offsets are packed rather than aligned to 8.
        /// </summary>
        public Double? Slippage { get { if (data_.ProtocolMinorVersion < 3) return null; return data_.GetDoubleNull(8 + 34 * 8 + 2 * 1); } set { if (data_.ProtocolMinorVersion >= 3) { data_.SetDoubleNull(8 + 34 * 8 + 2 * 1, value); } } }
        /// <summary>
        /// Minor version 25 adds three fields. OneCancelsTheOtherFlag is at 8 + 35 * 8 + 2 = 290,
        /// one byte after the 8-byte Slippage. RelatedOrderId follows at 291 and ExecutionExpired
        /// at 299.
        /// </summary>
        public bool OneCancelsTheOtherFlag { get { if (data_.ProtocolMinorVersion < 25) return false; return data_.GetBool(8 + 35 * 8 + 2 * 1); } set { if (data_.ProtocolMinorVersion >= 25) { data_.SetBool(8 + 35 * 8 + 2 * 1, value); } } }
        public Int64? RelatedOrderId { get { if (data_.ProtocolMinorVersion < 25) return null; return data_.GetLongNull(8 + 35 * 8 + 3 * 1); } set { if (data_.ProtocolMinorVersion >= 25) { data_.SetLongNull(8 + 35 * 8 + 3 * 1, value); } } }
        public DateTime? ExecutionExpired { get { if (data_.ProtocolMinorVersion < 25) return null; return data_.GetDateTimeNull(8 + 35 * 8 + 11 * 1); } set { if (data_.ProtocolMinorVersion >= 25) { data_.SetDateTimeNull(8 + 35 * 8 + 11 * 1, value); } } }
        /// <summary>
        /// RebateCurrencyId needs minor version 28. It sits at 307, right after the 8-byte
        /// ExecutionExpired, and reads null on older messages.
        /// </summary>
        public String RebateCurrencyId { get { if (data_.ProtocolMinorVersion < 28) return null; return data_.GetStringNull(8 + 36 * 8 + 11 * 1); } set { if (data_.ProtocolMinorVersion >= 28) { data_.SetStringNull(8 + 36 * 8 + 11 * 1, value); } } }
        /// <summary>
        /// On messages below version 28 this reports a length of 0.
        /// </summary>
        public int? GetRebateCurrencyIdLength() { if (data_.ProtocolMinorVersion < 28) return 0; return data_.GetStringNullLength(8 + 36 * 8 + 11 * 1); }
        /// <summary>
        /// The char-array and stream variants do nothing on messages below version 28. A buffer
        /// passed to GetRebateCurrencyId then keeps its contents, and nothing is written to a
        /// stream.
        /// </summary>
        public void SetRebateCurrencyId(Char[] value, int offset, int count) { if (data_.ProtocolMinorVersion >= 28) { data_.SetString(8 + 36 * 8 + 11 * 1, value, offset, count); } }
        public void GetRebateCurrencyId(Char[] value, int offset) { if (data_.ProtocolMinorVersion >= 28) { data_.GetString(8 + 36 * 8 + 11 * 1, value, offset); } }
        public void ReadRebateCurrencyId(Stream stream, int size) { if (data_.ProtocolMinorVersion >= 28) { data_.ReadString(8 + 36 * 8 + 11 * 1, stream, size); } }
        public void WriteRebateCurrencyId(Stream stream) { if (data_.ProtocolMinorVersion >= 28) { data_.WriteString(8 + 36 * 8 + 11 * 1, stream); } }
        /// <summary>
        /// Rebate follows the currency slot at 315 and reads null on messages below version 28.
        /// </summary>
        public Double? Rebate { get { if (data_.ProtocolMinorVersion < 28) return null; return data_.GetDoubleNull(8 + 37 * 8 + 11 * 1); } set { if (data_.ProtocolMinorVersion >= 28) { data_.SetDoubleNull(8 + 37 * 8 + 11 * 1, value); } } }
        /// <summary>
        /// Minor version 35 adds four fields. ContingentOrderFlag is one byte at 323, and
        /// TriggerType is a nullable uint at 324.
        /// </summary>
        public bool ContingentOrderFlag { get { if (data_.ProtocolMinorVersion < 35) return false; return data_.GetBool(8 + 38 * 8 + 11 * 1); } set { if (data_.ProtocolMinorVersion >= 35) { data_.SetBool(8 + 38 * 8 + 11 * 1, value); } } }
        /// <summary>
        /// The setter returns early on older messages. Otherwise a null value is stored as null
        /// through SetUIntNull.
        /// </summary>
        public ContingentOrderTriggerType? TriggerType { get { if (data_.ProtocolMinorVersion < 35) return null; var _retVal = data_.GetUIntNull(8 + 38 * 8 + 12 * 1); if (_retVal.HasValue) { return (ContingentOrderTriggerType)_retVal.Value; } else { return null; } } set { if (data_.ProtocolMinorVersion < 35) return; if (value.HasValue) data_.SetUIntNull(8 + 38 * 8 + 12 * 1, (uint)value.Value); else data_.SetUIntNull(8 + 38 * 8 + 12 * 1, null); } }
        /// <summary>
        /// OrderIdTriggeredBy starts after the 4-byte TriggerType, at 328. TriggerTime follows 8
        /// bytes later, at 336.
        /// </summary>
        public Int64? OrderIdTriggeredBy { get { if (data_.ProtocolMinorVersion < 35) return null; return data_.GetLongNull(8 + 38 * 8 + 12 * 1 + 1 * 4); } set { if (data_.ProtocolMinorVersion >= 35) { data_.SetLongNull(8 + 38 * 8 + 12 * 1 + 1 * 4, value); } } }
        public DateTime? TriggerTime { get { if (data_.ProtocolMinorVersion < 35) return null; return data_.GetDateTimeNull(8 + 38 * 8 + 12 * 1 + 1 * 4 + 1 * 8); } set { if (data_.ProtocolMinorVersion >= 35) { data_.SetDateTimeNull(8 + 38 * 8 + 12 * 1 + 1 * 4 + 1 * 8, value); } } }

        public MessageInfo Info { get { return info_; } }
        public MessageData Data { get { return data_; } }
        /// <summary>
        /// The clone gets its own data from data_.Clone() and shares info_.
        /// </summary>
        public OrderMassStatusReport Clone() { var _data = data_.Clone(); return new OrderMassStatusReport(info_, _data); }
        /// <summary>
        /// Resets the buffer to the minimum size recorded in this type's info.
        /// </summary>
        public void Reset() { data_.Reset(info_.MinSize); }
        public override String ToString() { return data_.ToString(info_); }
    }

}
