/*
 * Holds a request to change an existing order and converts it to and from the Protocol Buffers
 * wire format. Plain fields such as OperationId, Type and CurrentAmount are left out of the output
 * when they hold their default. Nullable fields such as Price, Comment and OcoEqualVolume are
 * written as wrapper messages whenever they are non-null, so null means "not given" and a real
 * zero can still be sent. InternalWriteTo, CalculateSize and InternalMergeFrom walk the same field
 * numbers in the same order and must stay in step. MergeFrom(ModifyOrderRequest), Equals and
 * GetHashCode use the same presence rules. ExecOptions, Expiration and IOrderLogDetailsInfo.Amount
 * are views over the stored fields.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#pragma warning disable 1591, 0612, 3021, 8981
namespace ZalraVo.Algo.Domain {

  #region Messages
  /// <summary>
  ///Is used to modify existing order.
  ///You may set either new values of parameters or changes to existing ones.
  ///If new value is set it overrules the previous value.
  ///</summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class ModifyOrderRequest : pb::IMessage<ModifyOrderRequest>
      , pb::IBufferMessage
      , IOrderLogDetailsInfo
      , ITradeRequest
  {
    /// <summary>
    /// Shared parser; its factory gives each parse a fresh instance that InternalMergeFrom then
    /// fills.
    /// </summary>
    private static readonly pb::MessageParser<ModifyOrderRequest> _parser = new pb::MessageParser<ModifyOrderRequest>(() => new ModifyOrderRequest());
    /// <summary>
    /// Keeps tags that InternalMergeFrom does not recognise, so they are written back out unchanged
    /// by InternalWriteTo. It stays null until the first unknown tag arrives.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ModifyOrderRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Looks the message up by position 16 in the descriptor's message list, so that position
      // must match this type's place in the descriptor.
      get { return global::ZalraVo.Algo.Domain.RuntimeTradeReflection.Descriptor.MessageTypes[16]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ModifyOrderRequest() {
    }

    /// <summary>
    /// Copy constructor used by Clone. Value fields and strings are copied directly; strings are
    /// immutable, so sharing them is harmless. OtoTrigger is a mutable message, so it is cloned,
    /// and a later change to the copy's trigger does not reach the source.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ModifyOrderRequest(ModifyOrderRequest other) : this() {
      operationId_ = other.operationId_;
      orderId_ = other.orderId_;
      symbol_ = other.symbol_;
      type_ = other.type_;
      side_ = other.side_;
      currentAmount_ = other.currentAmount_;
      NewAmount = other.NewAmount;
      amountChange_ = other.amountChange_;
      MaxVisibleAmount = other.MaxVisibleAmount;
      Price = other.Price;
      StopPrice = other.StopPrice;
      StopLoss = other.StopLoss;
      TakeProfit = other.TakeProfit;
      Slippage = other.Slippage;
      ExpirationTicks = other.ExpirationTicks;
      Comment = other.Comment;
      Tag = other.Tag;
      ExecOptionsBitmask = other.ExecOptionsBitmask;
      ocoRelatedOrderId_ = other.ocoRelatedOrderId_;
      ocoEqualVolume_ = other.ocoEqualVolume_;
      OtoTrigger = other.otoTrigger_ != null ? other.OtoTrigger.Clone() : null;
      // Unknown fields are cloned as well, so both instances can be merged into independently.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ModifyOrderRequest Clone() {
      // Returns a copy whose only nested message, OtoTrigger, is its own instance; see the copy
      // constructor.
      return new ModifyOrderRequest(this);
    }

    /// <summary>Field number for the "OperationId" field.</summary>
    public const int OperationIdFieldNumber = 1;
    /// <summary>
    /// Plain proto3 string: presence is not tracked, and "" means unset. Non-empty values are
    /// written, merged and hashed only.
    /// </summary>
    private string operationId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string OperationId {
      get { return operationId_; }
      set {
        // Rejects null with an exception, so operationId_ is never null; the Length checks in the
        // write, size, hash and merge code depend on this.
        operationId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "OrderId" field.</summary>
    public const int OrderIdFieldNumber = 2;
    private string orderId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string OrderId {
      get { return orderId_; }
      set {
        orderId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Symbol" field.</summary>
    public const int SymbolFieldNumber = 3;
    private string symbol_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Symbol {
      get { return symbol_; }
      set {
        symbol_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Type" field.</summary>
    public const int TypeFieldNumber = 4;
    /// <summary>
    /// The Market default (the zero value) is never written, and a message without this field
    /// reads back as Market. Side follows the same rule with Buy.
    /// </summary>
    private global::ZalraVo.Algo.Domain.OrderInfo.Types.Type type_ = global::ZalraVo.Algo.Domain.OrderInfo.Types.Type.Market;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::ZalraVo.Algo.Domain.OrderInfo.Types.Type Type {
      get { return type_; }
      set {
        type_ = value;
      }
    }

    /// <summary>Field number for the "Side" field.</summary>
    public const int SideFieldNumber = 5;
    private global::ZalraVo.Algo.Domain.OrderInfo.Types.Side side_ = global::ZalraVo.Algo.Domain.OrderInfo.Types.Side.Buy;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::ZalraVo.Algo.Domain.OrderInfo.Types.Side Side {
      get { return side_; }
      set {
        side_ = value;
      }
    }

    /// <summary>Field number for the "CurrentAmount" field.</summary>
    public const int CurrentAmountFieldNumber = 6;
    /// <summary>
    /// Plain double: 0 is treated as unset. It is left out of the output and ignored by MergeFrom,
    /// so it cannot clear a non-zero value.
    /// </summary>
    private double currentAmount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public double CurrentAmount {
      get { return currentAmount_; }
      set {
        currentAmount_ = value;
      }
    }

    /// <summary>Field number for the "NewAmount" field.</summary>
    public const int NewAmountFieldNumber = 7;
    /// <summary>
    /// Null means the caller gave no new amount. Any non-null value, 0 included, is written as a
    /// wrapper message.
    /// </summary>
    private double? newAmount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public double? NewAmount {
      get { return newAmount_; }
      set {
        newAmount_ = value;
      }
    }

    /// <summary>Field number for the "AmountChange" field.</summary>
    public const int AmountChangeFieldNumber = 8;
    /// <summary>
    /// Unlike NewAmount this is a plain double, so an AmountChange of 0 cannot be told apart from
    /// "not given".
    /// </summary>
    private double amountChange_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public double AmountChange {
      get { return amountChange_; }
      set {
        amountChange_ = value;
      }
    }

    /// <summary>Field number for the "MaxVisibleAmount" field.</summary>
    public const int MaxVisibleAmountFieldNumber = 9;
    /// <summary>
    /// MaxVisibleAmount through Slippage follow the NewAmount rule: null is absent and 0 is a value
    /// that is sent.
    /// </summary>
    private double? maxVisibleAmount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public double? MaxVisibleAmount {
      get { return maxVisibleAmount_; }
      set {
        maxVisibleAmount_ = value;
      }
    }

    /// <summary>Field number for the "Price" field.</summary>
    public const int PriceFieldNumber = 10;
    private double? price_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public double? Price {
      get { return price_; }
      set {
        price_ = value;
      }
    }

    /// <summary>Field number for the "StopPrice" field.</summary>
    public const int StopPriceFieldNumber = 11;
    private double? stopPrice_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public double? StopPrice {
      get { return stopPrice_; }
      set {
        stopPrice_ = value;
      }
    }

    /// <summary>Field number for the "StopLoss" field.</summary>
    public const int StopLossFieldNumber = 12;
    private double? stopLoss_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public double? StopLoss {
      get { return stopLoss_; }
      set {
        stopLoss_ = value;
      }
    }

    /// <summary>Field number for the "TakeProfit" field.</summary>
    public const int TakeProfitFieldNumber = 13;
    private double? takeProfit_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public double? TakeProfit {
      get { return takeProfit_; }
      set {
        takeProfit_ = value;
      }
    }

    /// <summary>Field number for the "Slippage" field.</summary>
    public const int SlippageFieldNumber = 14;
    private double? slippage_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public double? Slippage {
      get { return slippage_; }
      set {
        slippage_ = value;
      }
    }

    /// <summary>Field number for the "ExpirationTicks" field.</summary>
    public const int ExpirationTicksFieldNumber = 15;
    /// <summary>
    /// Raw tick count behind the Expiration property; null means no expiration was given.
    /// </summary>
    private long? expirationTicks_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long? ExpirationTicks {
      get { return expirationTicks_; }
      set {
        expirationTicks_ = value;
      }
    }

    /// <summary>Field number for the "Comment" field.</summary>
    public const int CommentFieldNumber = 16;
    /// <summary>
    /// Unlike OperationId, this string may be null, which marks it absent. "" is a real value that
    /// still goes on the wire.
    /// </summary>
    private string comment_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Comment {
      get { return comment_; }
      set {
        comment_ = value;
      }
    }

    /// <summary>Field number for the "Tag" field.</summary>
    public const int TagFieldNumber = 17;
    private string tag_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Tag {
      get { return tag_; }
      set {
        tag_ = value;
      }
    }

    /// <summary>Field number for the "ExecOptionsBitmask" field.</summary>
    public const int ExecOptionsBitmaskFieldNumber = 18;
    /// <summary>
    /// Raw storage behind ExecOptions; null means no options were given.
    /// </summary>
    private int? execOptionsBitmask_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int? ExecOptionsBitmask {
      get { return execOptionsBitmask_; }
      set {
        execOptionsBitmask_ = value;
      }
    }

    /// <summary>
    /// Casts the stored int to and from OrderExecOptions without checking it against the enum's
    /// defined members, so any bit pattern round-trips.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public OrderExecOptions? ExecOptions
    {
      get { return (OrderExecOptions?)execOptionsBitmask_; }
      set { execOptionsBitmask_ = (int?)value; }
    }

    /// <summary>Field number for the "OcoRelatedOrderId" field.</summary>
    public const int OcoRelatedOrderIdFieldNumber = 19;
    private string ocoRelatedOrderId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string OcoRelatedOrderId {
      get { return ocoRelatedOrderId_; }
      set {
        ocoRelatedOrderId_ = value;
      }
    }

    /// <summary>Field number for the "OcoEqualVolume" field.</summary>
    public const int OcoEqualVolumeFieldNumber = 20;
    /// <summary>
    /// Tri-state: null is absent, and false is written and kept apart from "not given".
    /// </summary>
    private bool? ocoEqualVolume_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool? OcoEqualVolume {
      get { return ocoEqualVolume_; }
      set {
        ocoEqualVolume_ = value;
      }
    }

    /// <summary>Field number for the "OtoTrigger" field.</summary>
    public const int OtoTriggerFieldNumber = 21;
    /// <summary>
    /// Nested trigger message. Null means absent; parsing and merging create it on demand.
    /// </summary>
    private global::ZalraVo.Algo.Domain.ContingentOrderTrigger otoTrigger_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::ZalraVo.Algo.Domain.ContingentOrderTrigger OtoTrigger {
      get { return otoTrigger_; }
      set {
        otoTrigger_ = value;
      }
    }

    /// <summary>
    /// Expiration and ExpirationTicks share one field, so setting one changes the other; the
    /// conversion goes through the ToUtcTicks and ToInt64 helpers.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UtcTicks? Expiration
    {
      get { return ExpirationTicks.ToUtcTicks(); }
      set { ExpirationTicks = value.ToInt64(); }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string LogDetails => string.Empty;

    /// <summary>
    /// Reports the new amount when one is set and the current amount otherwise: NewAmount null with
    /// CurrentAmount 5 gives 5, and NewAmount 0 with CurrentAmount 5 gives 0.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    double? IOrderLogDetailsInfo.Amount => NewAmount ?? CurrentAmount;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public System.Collections.Generic.List<ITradeRequest> SubRequests => null;

    /// <summary>
    /// Any object that is not a ModifyOrderRequest, null included, becomes null through the as cast
    /// and so compares unequal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as ModifyOrderRequest);
    }

    /// <summary>
    /// Compares each field in the same order as the declarations, then the unknown fields; it stops
    /// at the first difference.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ModifyOrderRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (OperationId != other.OperationId) return false;
      if (OrderId != other.OrderId) return false;
      if (Symbol != other.Symbol) return false;
      if (Type != other.Type) return false;
      if (Side != other.Side) return false;
      // Doubles are compared by bit pattern, so NaN equals a NaN with the same bits, while 0.0 and
      // -0.0 differ.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(CurrentAmount, other.CurrentAmount)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.Equals(NewAmount, other.NewAmount)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(AmountChange, other.AmountChange)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.Equals(MaxVisibleAmount, other.MaxVisibleAmount)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.Equals(Price, other.Price)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.Equals(StopPrice, other.StopPrice)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.Equals(StopLoss, other.StopLoss)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.Equals(TakeProfit, other.TakeProfit)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.Equals(Slippage, other.Slippage)) return false;
      // Nullable comparison: null equals only null, and null differs from 0.
      if (ExpirationTicks != other.ExpirationTicks) return false;
      if (Comment != other.Comment) return false;
      if (Tag != other.Tag) return false;
      if (ExecOptionsBitmask != other.ExecOptionsBitmask) return false;
      if (OcoRelatedOrderId != other.OcoRelatedOrderId) return false;
      if (OcoEqualVolume != other.OcoEqualVolume) return false;
      // object.Equals treats two null triggers as equal and otherwise defers to the trigger's own
      // Equals.
      if (!object.Equals(OtoTrigger, other.OtoTrigger)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // XORs the hashes of the fields that InternalWriteTo would emit, so fields at their default
      // leave the hash unchanged and equal messages hash alike.
      int hash = 1;
      if (OperationId.Length != 0) hash ^= OperationId.GetHashCode();
      if (OrderId.Length != 0) hash ^= OrderId.GetHashCode();
      if (Symbol.Length != 0) hash ^= Symbol.GetHashCode();
      if (Type != global::ZalraVo.Algo.Domain.OrderInfo.Types.Type.Market) hash ^= Type.GetHashCode();
      if (Side != global::ZalraVo.Algo.Domain.OrderInfo.Types.Side.Buy) hash ^= Side.GetHashCode();
      if (CurrentAmount != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(CurrentAmount);
      // Nullable fields contribute whenever they are non-null, so a NewAmount of 0 changes the
      // hash while a null NewAmount does not.
      if (newAmount_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.GetHashCode(NewAmount);
      if (AmountChange != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(AmountChange);
      if (maxVisibleAmount_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.GetHashCode(MaxVisibleAmount);
      if (price_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.GetHashCode(Price);
      if (stopPrice_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.GetHashCode(StopPrice);
      if (stopLoss_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.GetHashCode(StopLoss);
      if (takeProfit_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.GetHashCode(TakeProfit);
      if (slippage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.GetHashCode(Slippage);
      if (expirationTicks_ != null) hash ^= ExpirationTicks.GetHashCode();
      if (comment_ != null) hash ^= Comment.GetHashCode();
      if (tag_ != null) hash ^= Tag.GetHashCode();
      if (execOptionsBitmask_ != null) hash ^= ExecOptionsBitmask.GetHashCode();
      if (ocoRelatedOrderId_ != null) hash ^= OcoRelatedOrderId.GetHashCode();
      if (ocoEqualVolume_ != null) hash ^= OcoEqualVolume.GetHashCode();
      if (otoTrigger_ != null) hash ^= OtoTrigger.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each raw tag is the field number shifted left three bits, ORed with the wire type. For
      // example, field 1 as a length-delimited string gives (1 << 3) | 2 = 10, and field 3 gives
      // 26.
      if (OperationId.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(OperationId);
      }
      if (OrderId.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(OrderId);
      }
      if (Symbol.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(Symbol);
      }
      // Wire type 0 (varint) for enums: field 4 gives 32 and field 5 gives 40. The enum is written
      // as its int value.
      if (Type != global::ZalraVo.Algo.Domain.OrderInfo.Types.Type.Market) {
        output.WriteRawTag(32);
        output.WriteEnum((int) Type);
      }
      if (Side != global::ZalraVo.Algo.Domain.OrderInfo.Types.Side.Buy) {
        output.WriteRawTag(40);
        output.WriteEnum((int) Side);
      }
      if (CurrentAmount != 0D) {
        // Wire type 1 (fixed 64-bit) for doubles: (6 << 3) | 1 = 49. Field 8 likewise gives 65.
        output.WriteRawTag(49);
        output.WriteDouble(CurrentAmount);
      }
      if (newAmount_ != null) {
        // The codec writes its own tag, 58, then the value wrapped in a nested message.
        _single_newAmount_codec.WriteTagAndValue(ref output, NewAmount);
      }
      if (AmountChange != 0D) {
        output.WriteRawTag(65);
        output.WriteDouble(AmountChange);
      }
      if (maxVisibleAmount_ != null) {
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
      if (execOptionsBitmask_ != null) {
        _single_execOptionsBitmask_codec.WriteTagAndValue(ref output, ExecOptionsBitmask);
      }
      if (ocoRelatedOrderId_ != null) {
        _single_ocoRelatedOrderId_codec.WriteTagAndValue(ref output, OcoRelatedOrderId);
      }
      if (ocoEqualVolume_ != null) {
        _single_ocoEqualVolume_codec.WriteTagAndValue(ref output, OcoEqualVolume);
      }
      if (otoTrigger_ != null) {
        // Field 21 gives (21 << 3) | 2 = 170, which is above 127 and so takes two varint bytes:
        // 170 & 0x7F | 0x80 = 170, followed by 170 >> 7 = 1.
        output.WriteRawTag(170, 1);
        output.WriteMessage(OtoTrigger);
      }
      // Unknown fields are written last, after all known fields, so they round-trip even though
      // this class ignores them.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Must count exactly the bytes InternalWriteTo writes; the two methods check the same
      // conditions in the same order.
      int size = 0;
      if (OperationId.Length != 0) {
        // A single tag byte is enough for field numbers 1 to 15; ComputeStringSize adds the length
        // prefix and the UTF-8 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(OperationId);
      }
      if (OrderId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(OrderId);
      }
      if (Symbol.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Symbol);
      }
      if (Type != global::ZalraVo.Algo.Domain.OrderInfo.Types.Type.Market) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
      }
      if (Side != global::ZalraVo.Algo.Domain.OrderInfo.Types.Side.Buy) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Side);
      }
      if (CurrentAmount != 0D) {
        // One tag byte plus eight bytes of fixed-width double.
        size += 1 + 8;
      }
      if (newAmount_ != null) {
        // The wrapper codec counts its own tag, including the two-byte tags of fields 16 to 20.
        size += _single_newAmount_codec.CalculateSizeWithTag(NewAmount);
      }
      if (AmountChange != 0D) {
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
      if (execOptionsBitmask_ != null) {
        size += _single_execOptionsBitmask_codec.CalculateSizeWithTag(ExecOptionsBitmask);
      }
      if (ocoRelatedOrderId_ != null) {
        size += _single_ocoRelatedOrderId_codec.CalculateSizeWithTag(OcoRelatedOrderId);
      }
      if (ocoEqualVolume_ != null) {
        size += _single_ocoEqualVolume_codec.CalculateSizeWithTag(OcoEqualVolume);
      }
      if (otoTrigger_ != null) {
        // Two bytes for the field-21 tag (see InternalWriteTo); ComputeMessageSize adds the length
        // prefix and the trigger's body.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(OtoTrigger);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Overlays the set fields of other onto this instance; a null other leaves it unchanged.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ModifyOrderRequest other) {
      if (other == null) {
        return;
      }
      // Plain fields are copied only when other holds a non-default value, so "", 0, Market and
      // Buy in other never overwrite this instance.
      if (other.OperationId.Length != 0) {
        OperationId = other.OperationId;
      }
      if (other.OrderId.Length != 0) {
        OrderId = other.OrderId;
      }
      if (other.Symbol.Length != 0) {
        Symbol = other.Symbol;
      }
      if (other.Type != global::ZalraVo.Algo.Domain.OrderInfo.Types.Type.Market) {
        Type = other.Type;
      }
      if (other.Side != global::ZalraVo.Algo.Domain.OrderInfo.Types.Side.Buy) {
        Side = other.Side;
      }
      if (other.CurrentAmount != 0D) {
        CurrentAmount = other.CurrentAmount;
      }
      if (other.newAmount_ != null) {
        // A non-null value in other fills a null here. Over an existing value it replaces it only
        // when it is non-zero. For example, NewAmount 3 merged with 0 stays 3, while 3 merged with
        // 4 becomes 4.
        if (newAmount_ == null || other.NewAmount != 0D) {
          NewAmount = other.NewAmount;
        }
      }
      if (other.AmountChange != 0D) {
        AmountChange = other.AmountChange;
      }
      if (other.maxVisibleAmount_ != null) {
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
        if (expirationTicks_ == null || other.ExpirationTicks != 0L) {
          ExpirationTicks = other.ExpirationTicks;
        }
      }
      if (other.comment_ != null) {
        // Same rule for strings: an empty string in other fills a null here, but does not replace
        // a non-empty value already set.
        if (comment_ == null || other.Comment != "") {
          Comment = other.Comment;
        }
      }
      if (other.tag_ != null) {
        if (tag_ == null || other.Tag != "") {
          Tag = other.Tag;
        }
      }
      if (other.execOptionsBitmask_ != null) {
        if (execOptionsBitmask_ == null || other.ExecOptionsBitmask != 0) {
          ExecOptionsBitmask = other.ExecOptionsBitmask;
        }
      }
      if (other.ocoRelatedOrderId_ != null) {
        if (ocoRelatedOrderId_ == null || other.OcoRelatedOrderId != "") {
          OcoRelatedOrderId = other.OcoRelatedOrderId;
        }
      }
      if (other.ocoEqualVolume_ != null) {
        // A false from other sets the field only when it is null here, so an existing true
        // survives merging a false.
        if (ocoEqualVolume_ == null || other.OcoEqualVolume != false) {
          OcoEqualVolume = other.OcoEqualVolume;
        }
      }
      if (other.otoTrigger_ != null) {
        // The trigger is merged field by field into the existing one rather than replaced; a fresh
        // instance is made first if none exists.
        if (otoTrigger_ == null) {
          OtoTrigger = new global::ZalraVo.Algo.Domain.ContingentOrderTrigger();
        }
        OtoTrigger.MergeFrom(other.OtoTrigger);
      }
      // Unknown fields from both messages are combined, not replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      // Goes through the buffer-based path and ends in InternalMergeFrom.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // A tag of 0 marks the end of the input. A field seen twice keeps the later plain value,
      // while repeated OtoTrigger entries are merged.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Tags this class does not handle, including known field numbers arriving with an
            // unexpected wire type, are stored in _unknownFields instead of being dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            OperationId = input.ReadString();
            break;
          }
          case 18: {
            OrderId = input.ReadString();
            break;
          }
          case 26: {
            Symbol = input.ReadString();
            break;
          }
          case 32: {
            Type = (global::ZalraVo.Algo.Domain.OrderInfo.Types.Type) input.ReadEnum();
            break;
          }
          case 40: {
            Side = (global::ZalraVo.Algo.Domain.OrderInfo.Types.Side) input.ReadEnum();
            break;
          }
          case 49: {
            CurrentAmount = input.ReadDouble();
            break;
          }
          case 58: {
            // Reads the wrapper message. An empty wrapper decodes as 0, which replaces the field
            // only if it is still null, the same rule MergeFrom applies.
            double? value = _single_newAmount_codec.Read(ref input);
            if (newAmount_ == null || value != 0D) {
              NewAmount = value;
            }
            break;
          }
          case 65: {
            AmountChange = input.ReadDouble();
            break;
          }
          case 74: {
            double? value = _single_maxVisibleAmount_codec.Read(ref input);
            if (maxVisibleAmount_ == null || value != 0D) {
              MaxVisibleAmount = value;
            }
            break;
          }
          case 82: {
            double? value = _single_price_codec.Read(ref input);
            if (price_ == null || value != 0D) {
              Price = value;
            }
            break;
          }
          case 90: {
            double? value = _single_stopPrice_codec.Read(ref input);
            if (stopPrice_ == null || value != 0D) {
              StopPrice = value;
            }
            break;
          }
          case 98: {
            double? value = _single_stopLoss_codec.Read(ref input);
            if (stopLoss_ == null || value != 0D) {
              StopLoss = value;
            }
            break;
          }
          case 106: {
            double? value = _single_takeProfit_codec.Read(ref input);
            if (takeProfit_ == null || value != 0D) {
              TakeProfit = value;
            }
            break;
          }
          case 114: {
            double? value = _single_slippage_codec.Read(ref input);
            if (slippage_ == null || value != 0D) {
              Slippage = value;
            }
            break;
          }
          case 122: {
            long? value = _single_expirationTicks_codec.Read(ref input);
            if (expirationTicks_ == null || value != 0L) {
              ExpirationTicks = value;
            }
            break;
          }
          case 130: {
            string value = _single_comment_codec.Read(ref input);
            if (comment_ == null || value != "") {
              Comment = value;
            }
            break;
          }
          case 138: {
            string value = _single_tag_codec.Read(ref input);
            if (tag_ == null || value != "") {
              Tag = value;
            }
            break;
          }
          case 146: {
            int? value = _single_execOptionsBitmask_codec.Read(ref input);
            if (execOptionsBitmask_ == null || value != 0) {
              ExecOptionsBitmask = value;
            }
            break;
          }
          case 154: {
            string value = _single_ocoRelatedOrderId_codec.Read(ref input);
            if (ocoRelatedOrderId_ == null || value != "") {
              OcoRelatedOrderId = value;
            }
            break;
          }
          case 162: {
            bool? value = _single_ocoEqualVolume_codec.Read(ref input);
            if (ocoEqualVolume_ == null || value != false) {
              OcoEqualVolume = value;
            }
            break;
          }
          case 170: {
            // Creates the trigger on first sight so that ReadMessage has a target; later
            // occurrences merge into the same instance.
            if (otoTrigger_ == null) {
              OtoTrigger = new global::ZalraVo.Algo.Domain.ContingentOrderTrigger();
            }
            input.ReadMessage(OtoTrigger);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Each codec is built with the full tag of its field, made up as field number times 8 plus
    /// wire type 2: 7 gives 58, 15 gives 122, and 20 gives 162. Reads and writes of these fields go
    /// through the codec, not through raw tags.
    /// </summary>
    private static readonly pb::FieldCodec<double?> _single_newAmount_codec = pb::FieldCodec.ForStructWrapper<double>(58);
    private static readonly pb::FieldCodec<double?> _single_maxVisibleAmount_codec = pb::FieldCodec.ForStructWrapper<double>(74);
    private static readonly pb::FieldCodec<double?> _single_price_codec = pb::FieldCodec.ForStructWrapper<double>(82);
    private static readonly pb::FieldCodec<double?> _single_stopPrice_codec = pb::FieldCodec.ForStructWrapper<double>(90);
    private static readonly pb::FieldCodec<double?> _single_stopLoss_codec = pb::FieldCodec.ForStructWrapper<double>(98);
    private static readonly pb::FieldCodec<double?> _single_takeProfit_codec = pb::FieldCodec.ForStructWrapper<double>(106);
    private static readonly pb::FieldCodec<double?> _single_slippage_codec = pb::FieldCodec.ForStructWrapper<double>(114);
    private static readonly pb::FieldCodec<long?> _single_expirationTicks_codec = pb::FieldCodec.ForStructWrapper<long>(122);
    /// <summary>
    /// The string wrappers use ForClassWrapper, because null stands for absence on the reference
    /// type itself.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_comment_codec = pb::FieldCodec.ForClassWrapper<string>(130);
    private static readonly pb::FieldCodec<string> _single_tag_codec = pb::FieldCodec.ForClassWrapper<string>(138);
    private static readonly pb::FieldCodec<int?> _single_execOptionsBitmask_codec = pb::FieldCodec.ForStructWrapper<int>(146);
    private static readonly pb::FieldCodec<string> _single_ocoRelatedOrderId_codec = pb::FieldCodec.ForClassWrapper<string>(154);
    private static readonly pb::FieldCodec<bool?> _single_ocoEqualVolume_codec = pb::FieldCodec.ForStructWrapper<bool>(162);

  }

  #endregion

}
