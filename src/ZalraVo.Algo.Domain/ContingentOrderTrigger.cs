/*
 * Describes what sets off a contingent order as a protobuf message: a trigger kind, an optional
 * trigger time in ticks and an optional id of the order that caused it. The time and the id are
 * wrapper fields, so null means absent and is distinct from 0 or an empty string. The partial
 * class in ContingentOrderTrigger.TriggerTime.cs builds a UtcTicks? view on the tick field.
 * Writing, sizing, hashing and merging all test the same presence rules, so a change to one must
 * be mirrored in the others.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalraVo.Algo.Domain {

#region Messages
public sealed partial class ContingentOrderTrigger : pb::IMessage<ContingentOrderTrigger>, pb::IBufferMessage {
  private static readonly pb::MessageParser<ContingentOrderTrigger> _parser = new pb::MessageParser<ContingentOrderTrigger>(() => new ContingentOrderTrigger());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<ContingentOrderTrigger> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Position 14 in the trade descriptor's message list, not a field or tag number.
    get { return global::ZalraVo.Algo.Domain.RuntimeTradeReflection.Descriptor.MessageTypes[14]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public ContingentOrderTrigger() {
    OnConstruction();
  }

  partial void OnConstruction();

  /// <summary>
  /// Copies the wrapper fields through their properties, so null presence carries over unchanged;
  /// only the unknown field set is deep-cloned.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public ContingentOrderTrigger(ContingentOrderTrigger other) : this() {
    type_ = other.type_;
    TriggerTimeTicks = other.TriggerTimeTicks;
    OrderIdTriggeredBy = other.OrderIdTriggeredBy;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public ContingentOrderTrigger Clone() {
    return new ContingentOrderTrigger(this);
  }

  /// <summary>Field number for the "type" field.</summary>
  public const int TypeFieldNumber = 1;
  /// <summary>
  /// OnPendingOrderExpired is the zero default: it is never written and adds nothing to the size or
  /// hash. Merging a trigger of that type onto one of type OnTime leaves OnTime in place.
  /// </summary>
  private global::ZalraVo.Algo.Domain.ContingentOrderTrigger.Types.TriggerType type_ = global::ZalraVo.Algo.Domain.ContingentOrderTrigger.Types.TriggerType.OnPendingOrderExpired;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::ZalraVo.Algo.Domain.ContingentOrderTrigger.Types.TriggerType Type {
    get { return type_; }
    set {
      type_ = value;
    }
  }

  /// <summary>Field number for the "triggerTimeTicks" field.</summary>
  public const int TriggerTimeTicksFieldNumber = 2;
  /// <summary>
  /// Tag 18 is field 2, length-delimited: the long is wrapped in its own nested message, so a value
  /// of 0 can still be sent and told apart from no value.
  /// </summary>
  private static readonly pb::FieldCodec<long?> _single_triggerTimeTicks_codec = pb::FieldCodec.ForStructWrapper<long>(18);
  private long? triggerTimeTicks_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public long? TriggerTimeTicks {
    get { return triggerTimeTicks_; }
    set {
      triggerTimeTicks_ = value;
    }
  }

  /// <summary>Field number for the "orderIdTriggeredBy" field.</summary>
  public const int OrderIdTriggeredByFieldNumber = 3;
  /// <summary>
  /// Tag 26 is field 3, length-delimited and wrapped the same way, so a null id and an empty id
  /// stay distinct.
  /// </summary>
  private static readonly pb::FieldCodec<string> _single_orderIdTriggeredBy_codec = pb::FieldCodec.ForClassWrapper<string>(26);
  private string orderIdTriggeredBy_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string OrderIdTriggeredBy {
    get { return orderIdTriggeredBy_; }
    set {
      orderIdTriggeredBy_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as ContingentOrderTrigger);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(ContingentOrderTrigger other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Type != other.Type) return false;
    // Lifted comparison on long?: two nulls are equal, while null and 0 are not.
    if (TriggerTimeTicks != other.TriggerTimeTicks) return false;
    if (OrderIdTriggeredBy != other.OrderIdTriggeredBy) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    int hash = 1;
    if (Type != global::ZalraVo.Algo.Domain.ContingentOrderTrigger.Types.TriggerType.OnPendingOrderExpired) hash ^= Type.GetHashCode();
    // Presence is tested on the backing field, so a set 0 still contributes its hash while null
    // contributes nothing.
    if (triggerTimeTicks_ != null) hash ^= TriggerTimeTicks.GetHashCode();
    if (orderIdTriggeredBy_ != null) hash ^= OrderIdTriggeredBy.GetHashCode();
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

  /// <summary>
  /// Tag 8 is field 1 as a varint; the wrapper codecs write their own tags, 18 and 26, along with
  /// the nested wrapper bytes.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (Type != global::ZalraVo.Algo.Domain.ContingentOrderTrigger.Types.TriggerType.OnPendingOrderExpired) {
      output.WriteRawTag(8);
      output.WriteEnum((int) Type);
    }
    if (triggerTimeTicks_ != null) {
      _single_triggerTimeTicks_codec.WriteTagAndValue(ref output, TriggerTimeTicks);
    }
    if (orderIdTriggeredBy_ != null) {
      _single_orderIdTriggeredBy_codec.WriteTagAndValue(ref output, OrderIdTriggeredBy);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    int size = 0;
    if (Type != global::ZalraVo.Algo.Domain.ContingentOrderTrigger.Types.TriggerType.OnPendingOrderExpired) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
    }
    if (triggerTimeTicks_ != null) {
      // The codec's count includes the tag, the length prefix and the nested wrapper message, so
      // no separate 1 is added as it is for Type.
      size += _single_triggerTimeTicks_codec.CalculateSizeWithTag(TriggerTimeTicks);
    }
    if (orderIdTriggeredBy_ != null) {
      size += _single_orderIdTriggeredBy_codec.CalculateSizeWithTag(OrderIdTriggeredBy);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(ContingentOrderTrigger other) {
    if (other == null) {
      return;
    }
    if (other.Type != global::ZalraVo.Algo.Domain.ContingentOrderTrigger.Types.TriggerType.OnPendingOrderExpired) {
      Type = other.Type;
    }
    if (other.triggerTimeTicks_ != null) {
      // An incoming value replaces the current one unless the current one is set and the incoming
      // one is 0: a current 500 with an incoming 0 stays 500, while a current null with an
      // incoming 0 becomes 0.
      if (triggerTimeTicks_ == null || other.TriggerTimeTicks != 0L) {
        TriggerTimeTicks = other.TriggerTimeTicks;
      }
    }
    if (other.orderIdTriggeredBy_ != null) {
      // Same rule for the id: an incoming empty string only fills a null id and never clears a set
      // one.
      if (orderIdTriggeredBy_ == null || other.OrderIdTriggeredBy != "") {
        OrderIdTriggeredBy = other.OrderIdTriggeredBy;
      }
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  /// <summary>
  /// Reading stops when ReadTag returns 0 at the end of input; any tag other than 8, 18 or 26 goes
  /// to the unknown field set.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          Type = (global::ZalraVo.Algo.Domain.ContingentOrderTrigger.Types.TriggerType) input.ReadEnum();
          break;
        }
        case 18: {
          long? value = _single_triggerTimeTicks_codec.Read(ref input);
          // Applies the MergeFrom(other) rule, so a later wire value of 0 does not overwrite a
          // time already read earlier in the same stream.
          if (triggerTimeTicks_ == null || value != 0L) {
            TriggerTimeTicks = value;
          }
          break;
        }
        case 26: {
          string value = _single_orderIdTriggeredBy_codec.Read(ref input);
          if (orderIdTriggeredBy_ == null || value != "") {
            OrderIdTriggeredBy = value;
          }
          break;
        }
      }
    }
  }

  #region Nested types

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static partial class Types {
    /// <summary>
    /// OriginalName keeps the proto enum names used by reflection and JSON formatting; the member
    /// with value 0 is the field default.
    /// </summary>
    public enum TriggerType {
      [pbr::OriginalName("ON_PENDING_ORDER_EXPIRED")] OnPendingOrderExpired = 0,
      [pbr::OriginalName("ON_PENDING_ORDER_PARTIALLY_FILLED")] OnPendingOrderPartiallyFilled = 1,
      [pbr::OriginalName("ON_TIME")] OnTime = 2,
    }

  }
  #endregion

}

#endregion

}

#endregion Designer generated code
