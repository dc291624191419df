/*
 * Defines two Google.Protobuf message classes. MappingCollectionInfo holds four lists of
 * MappingInfo entries plus one optional default MappingInfo per list. AccountModelInfo records an
 * account's id, connection state, last connection error and an optional display name. In each
 * class, Parser makes empty instances, InternalMergeFrom fills them tag by tag, and CalculateSize
 * and InternalWriteTo emit the same fields in ascending field-number order. Clone, Equals and
 * GetHashCode treat every field as part of the value, including unrecognized fields, which are
 * kept in _unknownFields and written back out so they survive a read-write round trip.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalraVo.Algo.Domain {

  #region Messages
  /// <summary>
  /// Fields 1 to 4 are repeated mapping lists and fields 5 to 8 are optional default mappings; a
  /// null default means the field is absent, so it is not written, not sized and not hashed.
  /// </summary>
  public sealed class MappingCollectionInfo : pb::IMessage<MappingCollectionInfo>, pb::IBufferMessage {
    /// <summary>
    /// The factory returns a fresh empty instance each time, which InternalMergeFrom then fills.
    /// </summary>
    private static readonly pb::MessageParser<MappingCollectionInfo> _parser = new pb::MessageParser<MappingCollectionInfo>(() => new MappingCollectionInfo());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<MappingCollectionInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Looks the descriptor up by position in ServerDataReflection's message list; index 1 ties
      // this class to that entry.
      get { return global::ZalraVo.Algo.Domain.ServerDataReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public MappingCollectionInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public MappingCollectionInfo(MappingCollectionInfo other) : this() {
      // The four lists are cloned rather than shared, so adding to or removing from the copy's
      // lists leaves the source's lists unchanged.
      barToBarMappings_ = other.barToBarMappings_.Clone();
      barToDoubleMappings_ = other.barToDoubleMappings_.Clone();
      quoteToBarMappings_ = other.quoteToBarMappings_.Clone();
      quoteToDoubleMappings_ = other.quoteToDoubleMappings_.Clone();
      // Each default is cloned when present and left null when absent, so "not set" stays distinct
      // from "set to an empty MappingInfo".
      DefaultBarToBarMapping = other.defaultBarToBarMapping_ != null ? other.DefaultBarToBarMapping.Clone() : null;
      DefaultBarToDoubleMapping = other.defaultBarToDoubleMapping_ != null ? other.DefaultBarToDoubleMapping.Clone() : null;
      DefaultQuoteToBarMapping = other.defaultQuoteToBarMapping_ != null ? other.DefaultQuoteToBarMapping.Clone() : null;
      DefaultQuoteToDoubleMapping = other.defaultQuoteToDoubleMapping_ != null ? other.DefaultQuoteToDoubleMapping.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public MappingCollectionInfo Clone() {
      return new MappingCollectionInfo(this);
    }

    public const int BarToBarMappingsFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field number 1 shifted left three bits (8) plus wire type 2, meaning
    /// length-delimited; InternalMergeFrom matches the same value in case 10.
    /// </summary>
    private static readonly pb::FieldCodec<global::ZalraVo.Algo.Domain.MappingInfo> _repeated_barToBarMappings_codec
        = pb::FieldCodec.ForMessage(10, global::ZalraVo.Algo.Domain.MappingInfo.Parser);
    /// <summary>
    /// The list is readonly and created eagerly, so it is never null; callers change it in place
    /// through BarToBarMappings and cannot replace it.
    /// </summary>
    private readonly pbc::RepeatedField<global::ZalraVo.Algo.Domain.MappingInfo> barToBarMappings_ = new pbc::RepeatedField<global::ZalraVo.Algo.Domain.MappingInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::ZalraVo.Algo.Domain.MappingInfo> BarToBarMappings {
      get { return barToBarMappings_; }
    }

    public const int BarToDoubleMappingsFieldNumber = 2;
    /// <summary>
    /// The same rule gives 18 = 2×8+2 here, and 26 and 34 for fields 3 and 4.
    /// </summary>
    private static readonly pb::FieldCodec<global::ZalraVo.Algo.Domain.MappingInfo> _repeated_barToDoubleMappings_codec
        = pb::FieldCodec.ForMessage(18, global::ZalraVo.Algo.Domain.MappingInfo.Parser);
    private readonly pbc::RepeatedField<global::ZalraVo.Algo.Domain.MappingInfo> barToDoubleMappings_ = new pbc::RepeatedField<global::ZalraVo.Algo.Domain.MappingInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::ZalraVo.Algo.Domain.MappingInfo> BarToDoubleMappings {
      get { return barToDoubleMappings_; }
    }

    public const int QuoteToBarMappingsFieldNumber = 3;
    private static readonly pb::FieldCodec<global::ZalraVo.Algo.Domain.MappingInfo> _repeated_quoteToBarMappings_codec
        = pb::FieldCodec.ForMessage(26, global::ZalraVo.Algo.Domain.MappingInfo.Parser);
    private readonly pbc::RepeatedField<global::ZalraVo.Algo.Domain.MappingInfo> quoteToBarMappings_ = new pbc::RepeatedField<global::ZalraVo.Algo.Domain.MappingInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::ZalraVo.Algo.Domain.MappingInfo> QuoteToBarMappings {
      get { return quoteToBarMappings_; }
    }

    public const int QuoteToDoubleMappingsFieldNumber = 4;
    private static readonly pb::FieldCodec<global::ZalraVo.Algo.Domain.MappingInfo> _repeated_quoteToDoubleMappings_codec
        = pb::FieldCodec.ForMessage(34, global::ZalraVo.Algo.Domain.MappingInfo.Parser);
    private readonly pbc::RepeatedField<global::ZalraVo.Algo.Domain.MappingInfo> quoteToDoubleMappings_ = new pbc::RepeatedField<global::ZalraVo.Algo.Domain.MappingInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::ZalraVo.Algo.Domain.MappingInfo> QuoteToDoubleMappings {
      get { return quoteToDoubleMappings_; }
    }

    /// <summary>Field number for the "DefaultBarToBarMapping" field.</summary>
    public const int DefaultBarToBarMappingFieldNumber = 5;
    /// <summary>
    /// The setter accepts null, and the serializing, sizing, hashing, merging and parsing code all
    /// test for it before touching the value.
    /// </summary>
    private global::ZalraVo.Algo.Domain.MappingInfo defaultBarToBarMapping_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::ZalraVo.Algo.Domain.MappingInfo DefaultBarToBarMapping {
      get { return defaultBarToBarMapping_; }
      set {
        defaultBarToBarMapping_ = value;
      }
    }

    /// <summary>Field number for the "DefaultBarToDoubleMapping" field.</summary>
    public const int DefaultBarToDoubleMappingFieldNumber = 6;
    private global::ZalraVo.Algo.Domain.MappingInfo defaultBarToDoubleMapping_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::ZalraVo.Algo.Domain.MappingInfo DefaultBarToDoubleMapping {
      get { return defaultBarToDoubleMapping_; }
      set {
        defaultBarToDoubleMapping_ = value;
      }
    }

    /// <summary>Field number for the "DefaultQuoteToBarMapping" field.</summary>
    public const int DefaultQuoteToBarMappingFieldNumber = 7;
    private global::ZalraVo.Algo.Domain.MappingInfo defaultQuoteToBarMapping_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::ZalraVo.Algo.Domain.MappingInfo DefaultQuoteToBarMapping {
      get { return defaultQuoteToBarMapping_; }
      set {
        defaultQuoteToBarMapping_ = value;
      }
    }

    /// <summary>Field number for the "DefaultQuoteToDoubleMapping" field.</summary>
    public const int DefaultQuoteToDoubleMappingFieldNumber = 8;
    private global::ZalraVo.Algo.Domain.MappingInfo defaultQuoteToDoubleMapping_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::ZalraVo.Algo.Domain.MappingInfo DefaultQuoteToDoubleMapping {
      get { return defaultQuoteToDoubleMapping_; }
      set {
        defaultQuoteToDoubleMapping_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as MappingCollectionInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(MappingCollectionInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Lists compare element by element in order, so the same mappings in a different order make
      // the messages unequal.
      if(!barToBarMappings_.Equals(other.barToBarMappings_)) return false;
      if(!barToDoubleMappings_.Equals(other.barToDoubleMappings_)) return false;
      if(!quoteToBarMappings_.Equals(other.quoteToBarMappings_)) return false;
      if(!quoteToDoubleMappings_.Equals(other.quoteToDoubleMappings_)) return false;
      // object.Equals treats two absent defaults as equal, and one absent and one present default
      // as unequal, without calling into MappingInfo.
      if (!object.Equals(DefaultBarToBarMapping, other.DefaultBarToBarMapping)) return false;
      if (!object.Equals(DefaultBarToDoubleMapping, other.DefaultBarToDoubleMapping)) return false;
      if (!object.Equals(DefaultQuoteToBarMapping, other.DefaultQuoteToBarMapping)) return false;
      if (!object.Equals(DefaultQuoteToDoubleMapping, other.DefaultQuoteToDoubleMapping)) return false;
      // Unrecognized fields count too: two messages whose known fields match but whose unknown
      // fields differ compare unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each part; absent defaults and a null unknown-field set are
      // skipped rather than hashed.
      int hash = 1;
      hash ^= barToBarMappings_.GetHashCode();
      hash ^= barToDoubleMappings_.GetHashCode();
      hash ^= quoteToBarMappings_.GetHashCode();
      hash ^= quoteToDoubleMappings_.GetHashCode();
      if (defaultBarToBarMapping_ != null) hash ^= DefaultBarToBarMapping.GetHashCode();
      if (defaultBarToDoubleMapping_ != null) hash ^= DefaultBarToDoubleMapping.GetHashCode();
      if (defaultQuoteToBarMapping_ != null) hash ^= DefaultQuoteToBarMapping.GetHashCode();
      if (defaultQuoteToDoubleMapping_ != null) hash ^= DefaultQuoteToDoubleMapping.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Produces JSON text for logs and debugging, not the binary wire form.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage ends in InternalWriteTo below, so both write paths produce the same bytes.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each list writes one tagged, length-prefixed entry per element and nothing when it is
      // empty; the present defaults follow, then the unknown fields.
      barToBarMappings_.WriteTo(ref output, _repeated_barToBarMappings_codec);
      barToDoubleMappings_.WriteTo(ref output, _repeated_barToDoubleMappings_codec);
      quoteToBarMappings_.WriteTo(ref output, _repeated_quoteToBarMappings_codec);
      quoteToDoubleMappings_.WriteTo(ref output, _repeated_quoteToDoubleMappings_codec);
      if (defaultBarToBarMapping_ != null) {
        // 42 = 5×8+2, field 5 length-delimited; WriteMessage then writes the sub-message's length
        // followed by its body. Tags 50, 58 and 66 do the same for fields 6 to 8.
        output.WriteRawTag(42);
        output.WriteMessage(DefaultBarToBarMapping);
      }
      if (defaultBarToDoubleMapping_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(DefaultBarToDoubleMapping);
      }
      if (defaultQuoteToBarMapping_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(DefaultQuoteToBarMapping);
      }
      if (defaultQuoteToDoubleMapping_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(DefaultQuoteToDoubleMapping);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // This must count exactly what InternalWriteTo emits, since an enclosing message takes its
      // length prefix from this total.
      int size = 0;
      size += barToBarMappings_.CalculateSize(_repeated_barToBarMappings_codec);
      size += barToDoubleMappings_.CalculateSize(_repeated_barToDoubleMappings_codec);
      size += quoteToBarMappings_.CalculateSize(_repeated_quoteToBarMappings_codec);
      size += quoteToDoubleMappings_.CalculateSize(_repeated_quoteToDoubleMappings_codec);
      if (defaultBarToBarMapping_ != null) {
        // One byte goes to the tag, because field numbers up to 15 keep the tag below 128. The
        // rest is the length prefix plus the body; for example, a 20-byte mapping costs 1 + 1 + 20
        // = 22 bytes.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DefaultBarToBarMapping);
      }
      if (defaultBarToDoubleMapping_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DefaultBarToDoubleMapping);
      }
      if (defaultQuoteToBarMapping_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DefaultQuoteToBarMapping);
      }
      if (defaultQuoteToDoubleMapping_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DefaultQuoteToDoubleMapping);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(MappingCollectionInfo other) {
      // A null source is ignored rather than rejected.
      if (other == null) {
        return;
      }
      // Lists are appended to, not replaced: merging a source with two entries into a target with
      // three leaves five, with the source entries after the target's.
      barToBarMappings_.Add(other.barToBarMappings_);
      barToDoubleMappings_.Add(other.barToDoubleMappings_);
      quoteToBarMappings_.Add(other.quoteToBarMappings_);
      quoteToDoubleMappings_.Add(other.quoteToDoubleMappings_);
      // A present source default is merged field by field into the target's default, which is
      // created empty first if needed, so target values the source leaves unset survive. An absent
      // source default leaves the target untouched.
      if (other.defaultBarToBarMapping_ != null) {
        if (defaultBarToBarMapping_ == null) {
          DefaultBarToBarMapping = new global::ZalraVo.Algo.Domain.MappingInfo();
        }
        DefaultBarToBarMapping.MergeFrom(other.DefaultBarToBarMapping);
      }
      if (other.defaultBarToDoubleMapping_ != null) {
        if (defaultBarToDoubleMapping_ == null) {
          DefaultBarToDoubleMapping = new global::ZalraVo.Algo.Domain.MappingInfo();
        }
        DefaultBarToDoubleMapping.MergeFrom(other.DefaultBarToDoubleMapping);
      }
      if (other.defaultQuoteToBarMapping_ != null) {
        if (defaultQuoteToBarMapping_ == null) {
          DefaultQuoteToBarMapping = new global::ZalraVo.Algo.Domain.MappingInfo();
        }
        DefaultQuoteToBarMapping.MergeFrom(other.DefaultQuoteToBarMapping);
      }
      if (other.defaultQuoteToDoubleMapping_ != null) {
        if (defaultQuoteToDoubleMapping_ == null) {
          DefaultQuoteToDoubleMapping = new global::ZalraVo.Algo.Domain.MappingInfo();
        }
        DefaultQuoteToDoubleMapping.MergeFrom(other.DefaultQuoteToDoubleMapping);
      }
      // Unknown fields from both sides are combined rather than one replacing the other.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage drives InternalMergeFrom, so reading into a non-empty instance merges into
      // it instead of resetting it.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length-limited sub-message,
      // and that ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any tag not listed is stored instead of rejected. That includes a known field number
            // sent with an unexpected wire type, because the tag value then differs.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Each occurrence of tag 10 appends one entry, so entries scattered through the input
            // accumulate in arrival order.
            barToBarMappings_.AddEntriesFrom(ref input, _repeated_barToBarMappings_codec);
            break;
          }
          case 18: {
            barToDoubleMappings_.AddEntriesFrom(ref input, _repeated_barToDoubleMappings_codec);
            break;
          }
          case 26: {
            quoteToBarMappings_.AddEntriesFrom(ref input, _repeated_quoteToBarMappings_codec);
            break;
          }
          case 34: {
            quoteToDoubleMappings_.AddEntriesFrom(ref input, _repeated_quoteToDoubleMappings_codec);
            break;
          }
          case 42: {
            // If field 5 appears more than once, later occurrences merge into the same instance
            // rather than replacing it.
            if (defaultBarToBarMapping_ == null) {
              DefaultBarToBarMapping = new global::ZalraVo.Algo.Domain.MappingInfo();
            }
            input.ReadMessage(DefaultBarToBarMapping);
            break;
          }
          case 50: {
            if (defaultBarToDoubleMapping_ == null) {
              DefaultBarToDoubleMapping = new global::ZalraVo.Algo.Domain.MappingInfo();
            }
            input.ReadMessage(DefaultBarToDoubleMapping);
            break;
          }
          case 58: {
            if (defaultQuoteToBarMapping_ == null) {
              DefaultQuoteToBarMapping = new global::ZalraVo.Algo.Domain.MappingInfo();
            }
            input.ReadMessage(DefaultQuoteToBarMapping);
            break;
          }
          case 66: {
            if (defaultQuoteToDoubleMapping_ == null) {
              DefaultQuoteToDoubleMapping = new global::ZalraVo.Algo.Domain.MappingInfo();
            }
            input.ReadMessage(DefaultQuoteToDoubleMapping);
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// AccountId is a string defaulting to empty, ConnectionState an enum defaulting to Offline and
  /// LastError an optional sub-message. DisplayName is an optional string carried in a wrapper, so
  /// null (absent) and empty stay distinct.
  /// </summary>
  public sealed class AccountModelInfo : pb::IMessage<AccountModelInfo>, pb::IBufferMessage {
    private static readonly pb::MessageParser<AccountModelInfo> _parser = new pb::MessageParser<AccountModelInfo>(() => new AccountModelInfo());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<AccountModelInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::ZalraVo.Algo.Domain.ServerDataReflection.Descriptor.MessageTypes[7]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AccountModelInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AccountModelInfo(AccountModelInfo other) : this() {
      accountId_ = other.accountId_;
      connectionState_ = other.connectionState_;
      // LastError is cloned when present; the strings and the enum value are copied directly,
      // since strings cannot change in place.
      LastError = other.lastError_ != null ? other.LastError.Clone() : null;
      DisplayName = other.DisplayName;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AccountModelInfo Clone() {
      return new AccountModelInfo(this);
    }

    /// <summary>Field number for the "AccountId" field.</summary>
    public const int AccountIdFieldNumber = 1;
    /// <summary>
    /// Starts empty rather than null, and the setter rejects null through CheckNotNull, so the
    /// AccountId.Length checks below never meet null.
    /// </summary>
    private string accountId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string AccountId {
      get { return accountId_; }
      set {
        accountId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ConnectionState" field.</summary>
    public const int ConnectionStateFieldNumber = 2;
    /// <summary>
    /// 0 is Offline, which a new or parsed message holds whenever field 2 was not sent.
    /// </summary>
    private global::ZalraVo.Algo.Domain.AccountModelInfo.Types.ConnectionState connectionState_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::ZalraVo.Algo.Domain.AccountModelInfo.Types.ConnectionState ConnectionState {
      get { return connectionState_; }
      set {
        connectionState_ = value;
      }
    }

    /// <summary>Field number for the "LastError" field.</summary>
    public const int LastErrorFieldNumber = 3;
    private global::ZalraVo.Algo.Domain.ConnectionErrorInfo lastError_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::ZalraVo.Algo.Domain.ConnectionErrorInfo LastError {
      get { return lastError_; }
      set {
        lastError_ = value;
      }
    }

    /// <summary>Field number for the "DisplayName" field.</summary>
    public const int DisplayNameFieldNumber = 4;
    /// <summary>
    /// Field 4 travels as a length-delimited wrapper sub-message holding the string (tag 34 =
    /// 4×8+2), so an empty string can be sent and told apart from no value.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_displayName_codec = pb::FieldCodec.ForClassWrapper<string>(34);
    /// <summary>
    /// Unlike AccountId, the setter takes null, which marks DisplayName as unset.
    /// </summary>
    private string displayName_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string DisplayName {
      get { return displayName_; }
      set {
        displayName_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as AccountModelInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(AccountModelInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Strings compare by value, and a null DisplayName does not equal an empty one.
      if (AccountId != other.AccountId) return false;
      if (ConnectionState != other.ConnectionState) return false;
      if (!object.Equals(LastError, other.LastError)) return false;
      if (DisplayName != other.DisplayName) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // Default values are skipped. A DisplayName that is set but empty still hashes, because only
      // null is skipped.
      if (AccountId.Length != 0) hash ^= AccountId.GetHashCode();
      if (ConnectionState != 0) hash ^= ConnectionState.GetHashCode();
      if (lastError_ != null) hash ^= LastError.GetHashCode();
      if (displayName_ != null) hash ^= DisplayName.GetHashCode();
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
      // AccountId and ConnectionState are written only when non-default, so an empty id or an
      // Offline state costs no bytes and reads back as the same default.
      if (AccountId.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(AccountId);
      }
      if (ConnectionState != 0) {
        // 16 = 2×8+0: field 2 with the varint wire type, carrying the enum's integer value.
        output.WriteRawTag(16);
        output.WriteEnum((int) ConnectionState);
      }
      if (lastError_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(LastError);
      }
      if (displayName_ != null) {
        // Written whenever it is non-null, even when empty; this is how the wrapper keeps empty
        // apart from absent.
        _single_displayName_codec.WriteTagAndValue(ref output, DisplayName);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (AccountId.Length != 0) {
        // An id of 5 ASCII characters costs 1 tag byte + 1 length byte + 5 = 7 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AccountId);
      }
      if (ConnectionState != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ConnectionState);
      }
      if (lastError_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(LastError);
      }
      if (displayName_ != null) {
        size += _single_displayName_codec.CalculateSizeWithTag(DisplayName);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(AccountModelInfo other) {
      if (other == null) {
        return;
      }
      // Only non-default values overwrite: a source in the Offline state leaves a target's
      // Connecting state as it was, and an empty source id never blanks the target's id.
      if (other.AccountId.Length != 0) {
        AccountId = other.AccountId;
      }
      if (other.ConnectionState != 0) {
        ConnectionState = other.ConnectionState;
      }
      // A present LastError merges into the target's error, which is created empty first if it is
      // missing.
      if (other.lastError_ != null) {
        if (lastError_ == null) {
          LastError = new global::ZalraVo.Algo.Domain.ConnectionErrorInfo();
        }
        LastError.MergeFrom(other.LastError);
      }
      if (other.displayName_ != null) {
        // A set source name replaces the target's unless it is empty and the target already has a
        // name. Target "Main" with source "" stays "Main"; target null with source "" becomes "".
        if (displayName_ == null || other.DisplayName != "") {
          DisplayName = other.DisplayName;
        }
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If field 1 appears more than once, the last value read wins.
            AccountId = input.ReadString();
            break;
          }
          case 16: {
            // The integer is cast without a range check, so a number outside the four declared
            // members is kept as that raw value and written back unchanged.
            ConnectionState = (global::ZalraVo.Algo.Domain.AccountModelInfo.Types.ConnectionState) input.ReadEnum();
            break;
          }
          case 26: {
            // Repeated occurrences of field 3 merge into one ConnectionErrorInfo instead of
            // replacing it.
            if (lastError_ == null) {
              LastError = new global::ZalraVo.Algo.Domain.ConnectionErrorInfo();
            }
            input.ReadMessage(LastError);
            break;
          }
          case 34: {
            string value = _single_displayName_codec.Read(ref input);
            // Same rule as MergeFrom: an empty incoming name is ignored when a name is already
            // held.
            if (displayName_ == null || value != "") {
              DisplayName = value;
            }
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the AccountModelInfo message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static class Types {
      /// <summary>
      /// Numbering starts at 0, so Offline doubles as the unset default. The OriginalName
      /// attributes give the upper-case names used for these values in the schema and in JSON text.
      /// </summary>
      public enum ConnectionState {
        [pbr::OriginalName("OFFLINE")] Offline = 0,
        [pbr::OriginalName("CONNECTING")] Connecting = 1,
        [pbr::OriginalName("ONLINE")] Online = 2,
        [pbr::OriginalName("DISCONNECTING")] Disconnecting = 3,
      }

    }
    #endregion

  }

  #endregion

}

#endregion Designer generated code
