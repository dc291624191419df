/*
 * Models a request to open a trading order as a protobuf message. It holds an operation id,
 * symbol, type, side and amount, plus optional price and risk levels stored as nullable wrapper
 * fields, execution flags, links to other orders, and nested child requests of the same type.
 * Bytes come in through Parser or MergeFrom(CodedInputStream), which route to InternalMergeFrom,
 * and go out through WriteTo, which routes to InternalWriteTo. CalculateSize must agree byte for
 * byte with what InternalWriteTo emits. The properties at the top adapt the message to
 * ITradeRequest and IOrderLogDetailsInfo by converting or reshaping the stored fields. Each field
 * appears in the copy constructor, Equals, GetHashCode, the writer, CalculateSize and both merge
 * paths, so a new field must be added to all of them.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using System;
using System.Linq;
using Ticks = ZalraVo.Algo.Domain.UtcTicks;

namespace ZalraVo.Algo.Domain
{
    /// <summary>
    /// Implements IBufferMessage so serialization runs through the span-based WriteContext and
    /// ParseContext; the domain interfaces add a second view over the same state.
    /// </summary>
    public sealed class OpenOrderRequest : IOrderLogDetailsInfo, ITradeRequest, pb::IMessage<OpenOrderRequest>, pb::IBufferMessage
    {
        /// <summary>
        /// Reinterprets the raw int of field 15 as OrderExecOptions flags. Both directions are
        /// plain casts, so any bit pattern round-trips, including bits the enum has no name for.
        /// </summary>
        public OrderExecOptions ExecOptions { get { return (OrderExecOptions)ExecOptionsBitmask; } set { ExecOptionsBitmask = (int)value; } }
        /// <summary>
        /// Exposes field 12 as a nullable UtcTicks through the ToUtcTicks and ToInt64 extensions,
        /// so this property and ExpirationTicks read and write the same stored value.
        /// </summary>
        public Ticks? Expiration { get { return ExpirationTicks.ToUtcTicks(); } set { ExpirationTicks = value.ToInt64(); } }
        /// <summary>
        /// Always empty: no field backs it, so it cannot be set and is never serialized.
        /// </summary>
        public string OrderId { get { return string.Empty; } }
        /// <summary>
        /// Always empty, like OrderId, and not backed by any field.
        /// </summary>
        public string LogDetails { get { return string.Empty; } }
        /// <summary>
        /// Builds a new list on every read by upcasting each child. Adding or removing items in the
        /// returned list leaves the message unchanged, but editing an element changes the child it
        /// refers to.
        /// </summary>
        public scg::List<ITradeRequest> SubRequests { get { return SubOpenRequests.Select(r => (ITradeRequest)r).ToList(); } }

        /// <summary>
        /// Widens Amount to a nullable double for the interface. The result is never null, and an
        /// unset amount reads as 0.
        /// </summary>
        double? IOrderLogDetailsInfo.Amount => Amount;

        /// <summary>
        /// Shared parser whose factory makes an empty request for parsing to fill. The codec for
        /// SubOpenRequests also uses it, so children are read the same way as the parent.
        /// </summary>
        private static readonly pb::MessageParser<OpenOrderRequest> _parser = new pb::MessageParser<OpenOrderRequest>(() => new OpenOrderRequest());
        /// <summary>
        /// Holds fields read with tags this type does not handle, so they survive a parse-and-write
        /// round trip. It stays null until the first such field arrives.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        public static pb::MessageParser<OpenOrderRequest> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public static pbr::MessageDescriptor Descriptor {
            // Looks the descriptor up by its position in the file's message list, so this index
            // must follow the order of message declarations in the schema.
            get { return global::ZalraVo.Algo.Domain.RuntimeTradeReflection.Descriptor.MessageTypes[15]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public OpenOrderRequest() {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public OpenOrderRequest(OpenOrderRequest other) : this() {
            // Copying string references is enough because strings are immutable. OtoTrigger and
            // the child list are cloned below, so the copy shares no mutable message with the
            // source.
            operationId_ = other.operationId_;
            symbol_ = other.symbol_;
            type_ = other.type_;
            side_ = other.side_;
            amount_ = other.amount_;
            MaxVisibleAmount = other.MaxVisibleAmount;
            Price = other.Price;
            StopPrice = other.StopPrice;
            StopLoss = other.StopLoss;
            TakeProfit = other.TakeProfit;
            Slippage = other.Slippage;
            ExpirationTicks = other.ExpirationTicks;
            Comment = other.Comment;
            Tag = other.Tag;
            execOptionsBitmask_ = other.execOptionsBitmask_;
            OcoRelatedOrderId = other.OcoRelatedOrderId;
            ocoEqualVolume_ = other.ocoEqualVolume_;
            // Deep-clones the trigger, so merging into the copy's trigger cannot alter the source.
            otoTrigger_ = other.otoTrigger_ != null ? other.otoTrigger_.Clone() : null;
            // RepeatedField.Clone deep-clones message elements, so each child request is copied as
            // well.
            subOpenRequests_ = other.subOpenRequests_.Clone();
            // Carries unknown fields over, so the copy serializes to the same bytes as the source.
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public OpenOrderRequest Clone() {
            return new OpenOrderRequest(this);
        }

        /// <summary>
        /// The wire tag used below for this field is 10 = (1 &lt;&lt; 3) | 2, which is field 1 with
        /// the length-delimited wire type.
        /// </summary>
        public const int OperationIdFieldNumber = 1;
        private string operationId_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        public string OperationId {
            get { return operationId_; }
            // Rejects null with ArgumentNullException. An empty string counts as unset and is left
            // out on the wire.
            set { operationId_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int SymbolFieldNumber = 2;
        private string symbol_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        public string Symbol {
            get { return symbol_; }
            set { symbol_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int TypeFieldNumber = 3;
        /// <summary>
        /// The zero enum member counts as unset: it is never written and never merged over an
        /// existing value.
        /// </summary>
        private OrderInfo.Types.Type type_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public OrderInfo.Types.Type Type {
            get { return type_; }
            set { type_ = value; }
        }

        public const int SideFieldNumber = 4;
        private OrderInfo.Types.Side side_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public OrderInfo.Types.Side Side {
            get { return side_; }
            set { side_ = value; }
        }

        public const int AmountFieldNumber = 5;
        /// <summary>
        /// Plain double with no presence, so 0 cannot be told apart from absent, unlike the
        /// nullable price fields below.
        /// </summary>
        private double amount_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public double Amount {
            get { return amount_; }
            set { amount_ = value; }
        }

        public const int MaxVisibleAmountFieldNumber = 6;
        /// <summary>
        /// Wrapper codec: the value travels as an embedded message under tag 50 = (6 &lt;&lt; 3) |
        /// 2. Null means absent, and an explicit 0 can still be sent.
        /// </summary>
        private static readonly pb::FieldCodec<double?> _single_maxVisibleAmount_codec = pb::FieldCodec.ForStructWrapper<double>(50);
        private double? maxVisibleAmount_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public double? MaxVisibleAmount {
            get { return maxVisibleAmount_; }
            set { maxVisibleAmount_ = value; }
        }

        public const int PriceFieldNumber = 7;
        /// <summary>
        /// Same wrapper encoding, with tag 58 = (7 &lt;&lt; 3) | 2; null means no price was given.
        /// </summary>
        private static readonly pb::FieldCodec<double?> _single_price_codec = pb::FieldCodec.ForStructWrapper<double>(58);
        private double? price_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public double? Price {
            get { return price_; }
            set { price_ = value; }
        }

        public const int StopPriceFieldNumber = 8;
        private static readonly pb::FieldCodec<double?> _single_stopPrice_codec = pb::FieldCodec.ForStructWrapper<double>(66);
        private double? stopPrice_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public double? StopPrice {
            get { return stopPrice_; }
            set { stopPrice_ = value; }
        }

        public const int StopLossFieldNumber = 9;
        private static readonly pb::FieldCodec<double?> _single_stopLoss_codec = pb::FieldCodec.ForStructWrapper<double>(74);
        private double? stopLoss_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public double? StopLoss {
            get { return stopLoss_; }
            set { stopLoss_ = value; }
        }

        public const int TakeProfitFieldNumber = 10;
        private static readonly pb::FieldCodec<double?> _single_takeProfit_codec = pb::FieldCodec.ForStructWrapper<double>(82);
        private double? takeProfit_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public double? TakeProfit {
            get { return takeProfit_; }
            set { takeProfit_ = value; }
        }

        public const int SlippageFieldNumber = 11;
        private static readonly pb::FieldCodec<double?> _single_slippage_codec = pb::FieldCodec.ForStructWrapper<double>(90);
        private double? slippage_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public double? Slippage {
            get { return slippage_; }
            set { slippage_ = value; }
        }

        public const int ExpirationTicksFieldNumber = 12;
        /// <summary>
        /// Nullable long wrapper under tag 98 = (12 &lt;&lt; 3) | 2. Null leaves Expiration unset,
        /// while 0 is a distinct present value.
        /// </summary>
        private static readonly pb::FieldCodec<long?> _single_expirationTicks_codec = pb::FieldCodec.ForStructWrapper<long>(98);
        private long? expirationTicks_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public long? ExpirationTicks {
            get { return expirationTicks_; }
            set { expirationTicks_ = value; }
        }

        public const int CommentFieldNumber = 13;
        /// <summary>
        /// String wrapper. Unlike OperationId and Symbol, null here means absent and the setter
        /// accepts it; an empty string is still present and is written.
        /// </summary>
        private static readonly pb::FieldCodec<string> _single_comment_codec = pb::FieldCodec.ForClassWrapper<string>(106);
        private string comment_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public string Comment {
            get { return comment_; }
            set { comment_ = value; }
        }

        public const int TagFieldNumber = 14;
        private static readonly pb::FieldCodec<string> _single_tag_codec = pb::FieldCodec.ForClassWrapper<string>(114);
        private string tag_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public string Tag {
            get { return tag_; }
            set { tag_ = value; }
        }

        public const int ExecOptionsBitmaskFieldNumber = 15;
        /// <summary>
        /// Raw flag bits behind ExecOptions. A value of 0 means no options and is not written.
        /// </summary>
        private int execOptionsBitmask_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public int ExecOptionsBitmask {
            get { return execOptionsBitmask_; }
            set { execOptionsBitmask_ = value; }
        }

        public const int OcoRelatedOrderIdFieldNumber = 16;
        private static readonly pb::FieldCodec<string> _single_ocoRelatedOrderId_codec = pb::FieldCodec.ForClassWrapper<string>(130);
        /// <summary>
        /// String wrapper like Comment, so null means absent.
        /// </summary>
        private string ocoRelatedOrderId_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public string OcoRelatedOrderId {
            get { return ocoRelatedOrderId_; }
            set { ocoRelatedOrderId_ = value; }
        }

        public const int OcoEqualVolumeFieldNumber = 17;
        /// <summary>
        /// Plain bool with no presence: false is the default and is never written.
        /// </summary>
        private bool ocoEqualVolume_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool OcoEqualVolume {
            get { return ocoEqualVolume_; }
            set { ocoEqualVolume_ = value; }
        }

        public const int OtoTriggerFieldNumber = 18;
        /// <summary>
        /// Embedded message where null means no trigger. A non-null trigger is written even when
        /// all its own fields are defaults.
        /// </summary>
        private ContingentOrderTrigger otoTrigger_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public ContingentOrderTrigger OtoTrigger {
            get { return otoTrigger_; }
            set { otoTrigger_ = value; }
        }

        public const int SubOpenRequestsFieldNumber = 19;
        /// <summary>
        /// Tag 154 = (19 &lt;&lt; 3) | 2. Each child is written as its own length-delimited entry
        /// and read back with the shared Parser, so children can carry children of their own.
        /// </summary>
        private static readonly pb::FieldCodec<OpenOrderRequest> _repeated_subOpenRequests_codec = pb::FieldCodec.ForMessage(154, OpenOrderRequest.Parser);
        /// <summary>
        /// The list object is never replaced; callers add and remove entries through the property.
        /// </summary>
        private readonly pbc::RepeatedField<OpenOrderRequest> subOpenRequests_ = new pbc::RepeatedField<OpenOrderRequest>();
        [global::System.Diagnostics.DebuggerNonUserCode]
        public pbc::RepeatedField<OpenOrderRequest> SubOpenRequests {
            get { return subOpenRequests_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public override bool Equals(object other) {
            // The as cast turns null or any other type into null, which the typed overload treats
            // as unequal.
            return Equals(other as OpenOrderRequest);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool Equals(OpenOrderRequest other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (OperationId != other.OperationId) return false;
            if (Symbol != other.Symbol) return false;
            if (Type != other.Type) return false;
            if (Side != other.Side) return false;
            // Bitwise comparison: NaN equals NaN, while 0.0 and -0.0 are unequal, unlike with the
            // == operator.
            if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Amount, other.Amount)) return false;
            if (!pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.Equals(MaxVisibleAmount, other.MaxVisibleAmount)) return false;
            if (!pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.Equals(Price, other.Price)) return false;
            if (!pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.Equals(StopPrice, other.StopPrice)) return false;
            if (!pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.Equals(StopLoss, other.StopLoss)) return false;
            if (!pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.Equals(TakeProfit, other.TakeProfit)) return false;
            if (!pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.Equals(Slippage, other.Slippage)) return false;
            // Nullable long equality: null equals only null and differs from 0.
            if (ExpirationTicks != other.ExpirationTicks) return false;
            if (Comment != other.Comment) return false;
            if (Tag != other.Tag) return false;
            if (ExecOptionsBitmask != other.ExecOptionsBitmask) return false;
            if (OcoRelatedOrderId != other.OcoRelatedOrderId) return false;
            if (OcoEqualVolume != other.OcoEqualVolume) return false;
            // object.Equals treats two null triggers as equal and otherwise calls the trigger's
            // own Equals.
            if (!object.Equals(OtoTrigger, other.OtoTrigger)) return false;
            // Compares children element by element in order, so the same requests in a different
            // order are unequal.
            if (!subOpenRequests_.Equals(other.subOpenRequests_)) return false;
            // Unknown fields count too, so two requests with the same known fields but different
            // extra wire data are unequal.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public override int GetHashCode() {
            // Mixes in only fields that are non-default or present, the same conditions that
            // decide what is written, so equal messages hash alike.
            int hash = 1;
            if (OperationId.Length != 0) hash ^= OperationId.GetHashCode();
            if (Symbol.Length != 0) hash ^= Symbol.GetHashCode();
            if (Type != default(OrderInfo.Types.Type)) hash ^= Type.GetHashCode();
            if (Side != default(OrderInfo.Types.Side)) hash ^= Side.GetHashCode();
            if (Amount != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Amount);
            if (maxVisibleAmount_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.GetHashCode(MaxVisibleAmount);
            if (price_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.GetHashCode(Price);
            if (stopPrice_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.GetHashCode(StopPrice);
            if (stopLoss_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.GetHashCode(StopLoss);
            if (takeProfit_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.GetHashCode(TakeProfit);
            if (slippage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.GetHashCode(Slippage);
            if (expirationTicks_ != null) hash ^= ExpirationTicks.GetHashCode();
            if (comment_ != null) hash ^= Comment.GetHashCode();
            if (tag_ != null) hash ^= Tag.GetHashCode();
            if (ExecOptionsBitmask != 0) hash ^= ExecOptionsBitmask.GetHashCode();
            if (ocoRelatedOrderId_ != null) hash ^= OcoRelatedOrderId.GetHashCode();
            if (OcoEqualVolume != false) hash ^= OcoEqualVolume.GetHashCode();
            if (otoTrigger_ != null) hash ^= OtoTrigger.GetHashCode();
            // Mixed in without a presence check because the list is never null.
            hash ^= subOpenRequests_.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public override string ToString() {
            // Uses the JSON formatter's diagnostic mode, which is meant for logs and debugging
            // rather than for exchange.
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void WriteTo(pb::CodedOutputStream output) {
            // WriteRawMessage calls back into InternalWriteTo below through the IBufferMessage
            // interface.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
            // Fields are written in field-number order, each only when set. Plain scalars and
            // strings must be non-default; wrappers and the trigger must be non-null. A request
            // with every field at its default and no unknown fields serializes to zero bytes.
            if (OperationId.Length != 0) {
                output.WriteRawTag(10);
                output.WriteString(OperationId);
            }
            if (Symbol.Length != 0) {
                output.WriteRawTag(18);
                output.WriteString(Symbol);
            }
            if (Type != default(OrderInfo.Types.Type)) {
                output.WriteRawTag(24);
                output.WriteEnum((int)Type);
            }
            if (Side != default(OrderInfo.Types.Side)) {
                output.WriteRawTag(32);
                output.WriteEnum((int)Side);
            }
            if (Amount != 0D) {
                // Tag 41 = (5 << 3) | 1 is the fixed 64-bit wire type, so exactly 8 bytes of
                // double follow.
                output.WriteRawTag(41);
                output.WriteDouble(Amount);
            }
            if (maxVisibleAmount_ != null) {
                // The codec writes the tag, a length and an inner message holding the double, so a
                // present 0 still produces bytes.
                _single_maxVisibleAmount_codec.WriteTagAndValue(ref output, MaxVisibleAmount);
            }
            if (price_ != null) {
                _single_price_codec.WriteTagAndValue(ref output, Price);
            }
            if (stopPrice_ != null) {
                _single_stopPrice_codec.WriteTagAndValue(ref output, StopPrice);
            }
            if (stopLoss_ != null) {
                _single_stopLoss_codec.WriteTagAndValue(ref output, StopLoss);
            }
            if (takeProfit_ != null) {
                _single_takeProfit_codec.WriteTagAndValue(ref output, TakeProfit);
            }
            if (slippage_ != null) {
                _single_slippage_codec.WriteTagAndValue(ref output, Slippage);
            }
            if (expirationTicks_ != null) {
                _single_expirationTicks_codec.WriteTagAndValue(ref output, ExpirationTicks);
            }
            if (comment_ != null) {
                _single_comment_codec.WriteTagAndValue(ref output, Comment);
            }
            if (tag_ != null) {
                _single_tag_codec.WriteTagAndValue(ref output, Tag);
            }
            if (ExecOptionsBitmask != 0) {
                // Tag 120 = (15 << 3) | 0 is a varint; a negative int32 takes 10 bytes.
                output.WriteRawTag(120);
                output.WriteInt32(ExecOptionsBitmask);
            }
            if (ocoRelatedOrderId_ != null) {
                _single_ocoRelatedOrderId_codec.WriteTagAndValue(ref output, OcoRelatedOrderId);
            }
            if (OcoEqualVolume != false) {
                // Field 17 with the varint wire type gives 136, which does not fit in one varint
                // byte and is written as 136 then 1.
                output.WriteRawTag(136, 1);
                output.WriteBool(OcoEqualVolume);
            }
            if (otoTrigger_ != null) {
                // Field 18, length-delimited, gives 146, again a two-byte tag; WriteMessage puts
                // the trigger's length prefix before its body.
                output.WriteRawTag(146, 1);
                output.WriteMessage(OtoTrigger);
            }
            // Writes each child under tag 154; an empty list writes nothing.
            subOpenRequests_.WriteTo(ref output, _repeated_subOpenRequests_codec);
            if (_unknownFields != null) {
                // Unknown fields go last, after every known field.
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public int CalculateSize() {
            // The total must match the bytes InternalWriteTo emits exactly. Each leading 1 or 2
            // counts the tag bytes for that field number.
            int size = 0;
            if (OperationId.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(OperationId);
            }
            if (Symbol.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(Symbol);
            }
            if (Type != default(OrderInfo.Types.Type)) {
                size += 1 + pb::CodedOutputStream.ComputeEnumSize((int)Type);
            }
            if (Side != default(OrderInfo.Types.Side)) {
                size += 1 + pb::CodedOutputStream.ComputeEnumSize((int)Side);
            }
            if (Amount != 0D) {
                // One tag byte plus the fixed eight bytes of a double.
                size += 1 + 8;
            }
            if (maxVisibleAmount_ != null) {
                size += _single_maxVisibleAmount_codec.CalculateSizeWithTag(MaxVisibleAmount);
            }
            if (price_ != null) {
                size += _single_price_codec.CalculateSizeWithTag(Price);
            }
            if (stopPrice_ != null) {
                size += _single_stopPrice_codec.CalculateSizeWithTag(StopPrice);
            }
            if (stopLoss_ != null) {
                size += _single_stopLoss_codec.CalculateSizeWithTag(StopLoss);
            }
            if (takeProfit_ != null) {
                size += _single_takeProfit_codec.CalculateSizeWithTag(TakeProfit);
            }
            if (slippage_ != null) {
                size += _single_slippage_codec.CalculateSizeWithTag(Slippage);
            }
            if (expirationTicks_ != null) {
                size += _single_expirationTicks_codec.CalculateSizeWithTag(ExpirationTicks);
            }
            if (comment_ != null) {
                size += _single_comment_codec.CalculateSizeWithTag(Comment);
            }
            if (tag_ != null) {
                size += _single_tag_codec.CalculateSizeWithTag(Tag);
            }
            if (ExecOptionsBitmask != 0) {
                // ComputeInt32Size counts 10 bytes for a negative value, which matches WriteInt32.
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(ExecOptionsBitmask);
            }
            if (ocoRelatedOrderId_ != null) {
                size += _single_ocoRelatedOrderId_codec.CalculateSizeWithTag(OcoRelatedOrderId);
            }
            if (OcoEqualVolume != false) {
                // Two tag bytes for field 17 plus one byte for the bool.
                size += 2 + 1;
            }
            if (otoTrigger_ != null) {
                // ComputeMessageSize already includes the trigger's length prefix, so the 2 covers
                // only the tag.
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(OtoTrigger);
            }
            size += subOpenRequests_.CalculateSize(_repeated_subOpenRequests_codec);
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(OpenOrderRequest other) {
            // Merging null does nothing and raises no error.
            if (other == null) {
                return;
            }
            // A plain field is copied only when other holds a non-default value, so a merge can
            // never reset a field here to empty, zero or false.
            if (other.OperationId.Length != 0) {
                OperationId = other.OperationId;
            }
            if (other.Symbol.Length != 0) {
                Symbol = other.Symbol;
            }
            if (other.Type != default(OrderInfo.Types.Type)) {
                Type = other.Type;
            }
            if (other.Side != default(OrderInfo.Types.Side)) {
                Side = other.Side;
            }
            if (other.Amount != 0D) {
                Amount = other.Amount;
            }
            if (other.maxVisibleAmount_ != null) {
                // A present wrapper value in other overwrites this one, but a present 0 is taken
                // only when this field is still null. With this at 5.0 and other at 0, the result
                // stays 5.0; with this null and other at 0, it becomes 0.
                if (maxVisibleAmount_ == null || other.MaxVisibleAmount != 0D) {
                    MaxVisibleAmount = other.MaxVisibleAmount;
                }
            }
            if (other.price_ != null) {
                if (price_ == null || other.Price != 0D) {
                    Price = other.Price;
                }
            }
            if (other.stopPrice_ != null) {
                if (stopPrice_ == null || other.StopPrice != 0D) {
                    StopPrice = other.StopPrice;
                }
            }
            if (other.stopLoss_ != null) {
                if (stopLoss_ == null || other.StopLoss != 0D) {
                    StopLoss = other.StopLoss;
                }
            }
            if (other.takeProfit_ != null) {
                if (takeProfit_ == null || other.TakeProfit != 0D) {
                    TakeProfit = other.TakeProfit;
                }
            }
            if (other.slippage_ != null) {
                if (slippage_ == null || other.Slippage != 0D) {
                    Slippage = other.Slippage;
                }
            }
            if (other.expirationTicks_ != null) {
                // Same rule for the ticks: a present 0 fills only a null field.
                if (expirationTicks_ == null || other.ExpirationTicks != 0L) {
                    ExpirationTicks = other.ExpirationTicks;
                }
            }
            if (other.comment_ != null) {
                // Same rule for wrapper strings, with "" in the role of 0.
                if (comment_ == null || other.Comment != "") {
                    Comment = other.Comment;
                }
            }
            if (other.tag_ != null) {
                if (tag_ == null || other.Tag != "") {
                    Tag = other.Tag;
                }
            }
            // A zero bitmask in other leaves the current flags untouched, so flags cannot be
            // cleared by merging.
            if (other.ExecOptionsBitmask != 0) {
                ExecOptionsBitmask = other.ExecOptionsBitmask;
            }
            if (other.ocoRelatedOrderId_ != null) {
                if (ocoRelatedOrderId_ == null || other.OcoRelatedOrderId != "") {
                    OcoRelatedOrderId = other.OcoRelatedOrderId;
                }
            }
            if (other.OcoEqualVolume != false) {
                OcoEqualVolume = other.OcoEqualVolume;
            }
            // The trigger is merged field by field into the existing one instead of being
            // replaced; a new one is created first when this side has none.
            if (other.otoTrigger_ != null) {
                if (otoTrigger_ == null) {
                    OtoTrigger = new ContingentOrderTrigger();
                }
                OtoTrigger.MergeFrom(other.OtoTrigger);
            }
            // Children are appended, so merging the same source twice adds its children twice.
            subOpenRequests_.Add(other.subOpenRequests_);
            // The result is assigned back because either side's set may be null and a new set may
            // be returned.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(pb::CodedInputStream input) {
            // ReadRawMessage calls back into InternalMergeFrom below. Parsing merges into the
            // current state, so parsing into a used instance combines old and new values.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
            uint tag;
            // ReadTag returns 0 at the end of the input or of the current message's length limit,
            // which ends the loop.
            while ((tag = input.ReadTag()) != 0) {
                switch (tag) {
                    // Unhandled tags are kept as unknown fields rather than rejected. This
                    // includes a known field number that arrives with a different wire type, whose
                    // tag then matches no case.
                    default:
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10: {
                        // A later occurrence of the same field overwrites an earlier one.
                        OperationId = input.ReadString();
                        break;
                    }
                    case 18: {
                        Symbol = input.ReadString();
                        break;
                    }
                    case 24: {
                        // The cast keeps numbers the enum does not define as raw values instead of
                        // failing.
                        Type = (OrderInfo.Types.Type)input.ReadEnum();
                        break;
                    }
                    case 32: {
                        Side = (OrderInfo.Types.Side)input.ReadEnum();
                        break;
                    }
                    case 41: {
                        Amount = input.ReadDouble();
                        break;
                    }
                    case 50: {
                        double? value = _single_maxVisibleAmount_codec.Read(ref input);
                        // A present 0 fills only a field that is still null, so a non-zero value
                        // read earlier in the same input survives a later explicit 0. For example,
                        // 7.5 followed by 0 leaves 7.5.
                        if (maxVisibleAmount_ == null || value != 0D) {
                            MaxVisibleAmount = value;
                        }
                        break;
                    }
                    case 58: {
                        double? value = _single_price_codec.Read(ref input);
                        if (price_ == null || value != 0D) {
                            Price = value;
                        }
                        break;
                    }
                    case 66: {
                        double? value = _single_stopPrice_codec.Read(ref input);
                        if (stopPrice_ == null || value != 0D) {
                            StopPrice = value;
                        }
                        break;
                    }
                    case 74: {
                        double? value = _single_stopLoss_codec.Read(ref input);
                        if (stopLoss_ == null || value != 0D) {
                            StopLoss = value;
                        }
                        break;
                    }
                    case 82: {
                        double? value = _single_takeProfit_codec.Read(ref input);
                        if (takeProfit_ == null || value != 0D) {
                            TakeProfit = value;
                        }
                        break;
                    }
                    case 90: {
                        double? value = _single_slippage_codec.Read(ref input);
                        if (slippage_ == null || value != 0D) {
                            Slippage = value;
                        }
                        break;
                    }
                    case 98: {
                        long? value = _single_expirationTicks_codec.Read(ref input);
                        if (expirationTicks_ == null || value != 0L) {
                            ExpirationTicks = value;
                        }
                        break;
                    }
                    case 106: {
                        string value = _single_comment_codec.Read(ref input);
                        if (comment_ == null || value != "") {
                            Comment = value;
                        }
                        break;
                    }
                    case 114: {
                        string value = _single_tag_codec.Read(ref input);
                        if (tag_ == null || value != "") {
                            Tag = value;
                        }
                        break;
                    }
                    case 120: {
                        // Unlike the wrappers, a later 0 does overwrite earlier flags here.
                        ExecOptionsBitmask = input.ReadInt32();
                        break;
                    }
                    case 130: {
                        string value = _single_ocoRelatedOrderId_codec.Read(ref input);
                        if (ocoRelatedOrderId_ == null || value != "") {
                            OcoRelatedOrderId = value;
                        }
                        break;
                    }
                    case 136: {
                        // ReadTag decodes the two-byte varint into the whole value 136, so a
                        // single case label matches it.
                        OcoEqualVolume = input.ReadBool();
                        break;
                    }
                    case 146: {
                        // A second trigger entry in the input merges into the first instead of
                        // replacing it.
                        if (otoTrigger_ == null) {
                            OtoTrigger = new ContingentOrderTrigger();
                        }
                        input.ReadMessage(OtoTrigger);
                        break;
                    }
                    case 154: {
                        // Each tag-154 entry adds one more child, so repeated entries accumulate
                        // in input order.
                        subOpenRequests_.AddEntriesFrom(ref input, _repeated_subOpenRequests_codec);
                        break;
                    }
                }
            }
        }
    }
}

#endregion Designer generated code
