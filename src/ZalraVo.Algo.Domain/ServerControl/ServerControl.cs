/*
 * Defines protobuf message classes for several server control exchanges: two requests with no
 * fields, and three responses that each wrap domain info messages alongside a shared RequestResult
 * at field 101. Serialization goes through the Google.Protobuf buffer path. WriteTo hands the
 * message to CodedOutputStream.WriteRawMessage, which calls back into InternalWriteTo.
 * MergeFrom(CodedInputStream) goes through ReadRawMessage into InternalMergeFrom, which loops over
 * tags until the reader returns 0. CalculateSize has to count exactly the bytes InternalWriteTo
 * emits, and tags these classes do not handle are kept in an UnknownFieldSet so they survive a
 * parse and reserialize.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalraVo.Algo.Domain.ServerControl {

  #region Messages
  /// <summary>
  /// Declares no fields. An instance built in code serializes to zero bytes; only unknown fields
  /// read from input give it any content.
  /// </summary>
  public sealed class MappingsInfoRequest : pb::IMessage<MappingsInfoRequest>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser, exposed through Parser, whose factory makes a fresh empty instance for each
    /// parse.
    /// </summary>
    private static readonly pb::MessageParser<MappingsInfoRequest> _parser = new pb::MessageParser<MappingsInfoRequest>(() => new MappingsInfoRequest());
    /// <summary>
    /// Holds fields read from input whose tags the switch in InternalMergeFrom does not handle. It
    /// stays null until one appears, and the size, write, equality and hash steps all skip it while
    /// null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<MappingsInfoRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 13 selects this message's entry in the file descriptor's list of message types. It
      // has to match the position at which the schema declares this message, or reflection and
      // JSON formatting would describe a different type.
      get { return global::ZalraVo.Algo.Domain.ServerControl.ServerControlReflection.Descriptor.MessageTypes[13]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public MappingsInfoRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public MappingsInfoRequest(MappingsInfoRequest other) : this() {
      // Copies only the unknown fields, since the type has nothing else to copy.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public MappingsInfoRequest Clone() {
      return new MappingsInfoRequest(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      // The as cast yields null for any other type, and the typed overload turns null into false.
      return Equals(other as MappingsInfoRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(MappingsInfoRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // With no declared fields, two instances are equal exactly when their unknown fields are
      // equal, so two freshly built requests compare equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Starting from 1 and XOR-ing in only the parts that are present keeps the hash at 1 for an
      // empty message. This matches the equality rule above.
      int hash = 1;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo below through IBufferMessage.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      // Zero for an instance built in code; only retained unknown fields add bytes.
      int size = 0;
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(MappingsInfoRequest other) {
      if (other == null) {
        return;
      }
      // UnknownFieldSet.MergeFrom returns the combined set, so its result is assigned back to the
      // field.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage drives InternalMergeFrom below with a parse context over this stream.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length-limited message, and
      // that ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Every tag lands here because the type declares no fields, so all input is kept as
            // unknown fields.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
        }
      }
    }
  }

  /// <summary>
  /// Pairs a MappingCollectionInfo at field 1 with the shared RequestResult at field 101. Either
  /// may be null, and a null field is left off the wire entirely.
  /// </summary>
  public sealed class MappingsInfoResponse : pb::IMessage<MappingsInfoResponse>, pb::IBufferMessage {
    private static readonly pb::MessageParser<MappingsInfoResponse> _parser = new pb::MessageParser<MappingsInfoResponse>(() => new MappingsInfoResponse());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<MappingsInfoResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 14 is this message's position in the file descriptor's message list and must agree
      // with the schema's declaration order.
      get { return global::ZalraVo.Algo.Domain.ServerControl.ServerControlReflection.Descriptor.MessageTypes[14]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public MappingsInfoResponse() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public MappingsInfoResponse(MappingsInfoResponse other) : this() {
      // Clones the nested messages so the copy and the source never share mutable sub-messages. A
      // null field stays null.
      mappings_ = other.mappings_ != null ? other.mappings_.Clone() : null;
      execResult_ = other.execResult_ != null ? other.execResult_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public MappingsInfoResponse Clone() {
      return new MappingsInfoResponse(this);
    }

    /// <summary>Field number for the "mappings" field.</summary>
    public const int MappingsFieldNumber = 1;
    /// <summary>
    /// Null means the field is absent. The write, size, hash and merge steps test this backing
    /// field rather than going through the property.
    /// </summary>
    private global::ZalraVo.Algo.Domain.MappingCollectionInfo mappings_;
    /// <summary>
    /// Mappings info
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::ZalraVo.Algo.Domain.MappingCollectionInfo Mappings {
      get { return mappings_; }
      set {
        mappings_ = value;
      }
    }

    /// <summary>Field number for the "ExecResult" field.</summary>
    public const int ExecResultFieldNumber = 101;
    /// <summary>
    /// Field number 101 is above 15, so its tag takes two bytes on the wire, as seen in
    /// InternalWriteTo and CalculateSize.
    /// </summary>
    private global::ZalraVo.Algo.Domain.ServerControl.RequestResult execResult_;
    /// <summary>
    /// Generic request execution results
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::ZalraVo.Algo.Domain.ServerControl.RequestResult ExecResult {
      get { return execResult_; }
      set {
        execResult_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as MappingsInfoResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(MappingsInfoResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and a null against a value as unequal; otherwise
      // it defers to the nested message's own Equals.
      if (!object.Equals(Mappings, other.Mappings)) return false;
      if (!object.Equals(ExecResult, other.ExecResult)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // XORs in the hash of each present part. Equal messages give equal hashes, though unequal
      // ones may still collide.
      if (mappings_ != null) hash ^= Mappings.GetHashCode();
      if (execResult_ != null) hash ^= ExecResult.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (mappings_ != null) {
        // Tag 10 is field 1 with wire type 2 (length-delimited): (1 << 3) | 2 = 10, a single byte.
        output.WriteRawTag(10);
        // WriteMessage writes the nested message's size as a length prefix before its bytes.
        output.WriteMessage(Mappings);
      }
      if (execResult_ != null) {
        // Field 101 with wire type 2 gives tag (101 << 3) | 2 = 810. As a varint, 810 & 127 = 42
        // is written with the continuation bit set (42 + 128 = 170), followed by 810 >> 7 = 6.
        output.WriteRawTag(170, 6);
        output.WriteMessage(ExecResult);
      }
      if (_unknownFields != null) {
        // Unknown fields are written after the known ones.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (mappings_ != null) {
        // The 1 counts the single-byte tag 10; ComputeMessageSize already includes the nested
        // message's length prefix.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Mappings);
      }
      if (execResult_ != null) {
        // The 2 counts the two-byte tag 170, 6. It must stay in step with InternalWriteTo, or any
        // enclosing length prefix computed from this size would be wrong.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ExecResult);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(MappingsInfoResponse other) {
      if (other == null) {
        return;
      }
      // A present nested message is merged field by field into the existing one rather than
      // replacing it. When this side is null, an empty instance is created first so the merge has
      // a target.
      if (other.mappings_ != null) {
        if (mappings_ == null) {
          Mappings = new global::ZalraVo.Algo.Domain.MappingCollectionInfo();
        }
        Mappings.MergeFrom(other.Mappings);
      }
      if (other.execResult_ != null) {
        if (execResult_ == null) {
          ExecResult = new global::ZalraVo.Algo.Domain.ServerControl.RequestResult();
        }
        ExecResult.MergeFrom(other.ExecResult);
      }
      // Combines unknown fields from both sides after the known fields are merged.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Field 1, length-delimited. If the field appears more than once in the input, later
          // occurrences merge into the instance created by the first, following protobuf's rule
          // for embedded messages.
          case 10: {
            if (mappings_ == null) {
              Mappings = new global::ZalraVo.Algo.Domain.MappingCollectionInfo();
            }
            input.ReadMessage(Mappings);
            break;
          }
          // 810 is the full varint value of the two-byte tag that InternalWriteTo emits as 170, 6.
          case 810: {
            if (execResult_ == null) {
              ExecResult = new global::ZalraVo.Algo.Domain.ServerControl.RequestResult();
            }
            input.ReadMessage(ExecResult);
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Another request with no declared fields. Its parse sends every tag to unknown fields, and
  /// equality and hashing depend on those fields alone.
  /// </summary>
  public sealed class SetupContextRequest : pb::IMessage<SetupContextRequest>, pb::IBufferMessage {
    private static readonly pb::MessageParser<SetupContextRequest> _parser = new pb::MessageParser<SetupContextRequest>(() => new SetupContextRequest());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<SetupContextRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 15 is this message's position in the file descriptor's message list and must agree
      // with the schema's declaration order.
      get { return global::ZalraVo.Algo.Domain.ServerControl.ServerControlReflection.Descriptor.MessageTypes[15]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public SetupContextRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public SetupContextRequest(SetupContextRequest other) : this() {
      // Only unknown fields exist to copy.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public SetupContextRequest Clone() {
      return new SetupContextRequest(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as SetupContextRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(SetupContextRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Two instances with no unknown fields compare equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      // Zero unless unknown fields were retained from a parse.
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(SetupContextRequest other) {
      if (other == null) {
        return;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // With no declared fields, every tag is preserved here.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
        }
      }
    }
  }

  /// <summary>
  /// Same layout as MappingsInfoResponse but with SetupContextInfo at field 1, so its tags, sizes
  /// and merge rules trace the same way.
  /// </summary>
  public sealed class SetupContextResponse : pb::IMessage<SetupContextResponse>, pb::IBufferMessage {
    private static readonly pb::MessageParser<SetupContextResponse> _parser = new pb::MessageParser<SetupContextResponse>(() => new SetupContextResponse());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<SetupContextResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 16 is this message's position in the file descriptor's message list and must agree
      // with the schema's declaration order.
      get { return global::ZalraVo.Algo.Domain.ServerControl.ServerControlReflection.Descriptor.MessageTypes[16]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public SetupContextResponse() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public SetupContextResponse(SetupContextResponse other) : this() {
      // Deep-clones both sub-messages so that later edits to the copy leave the source untouched.
      setupContext_ = other.setupContext_ != null ? other.setupContext_.Clone() : null;
      execResult_ = other.execResult_ != null ? other.execResult_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public SetupContextResponse Clone() {
      return new SetupContextResponse(this);
    }

    /// <summary>Field number for the "setupContext" field.</summary>
    public const int SetupContextFieldNumber = 1;
    /// <summary>
    /// Null means absent; this field has no documentation summary of its own.
    /// </summary>
    private global::ZalraVo.Algo.Domain.SetupContextInfo setupContext_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::ZalraVo.Algo.Domain.SetupContextInfo SetupContext {
      get { return setupContext_; }
      set {
        setupContext_ = value;
      }
    }

    /// <summary>Field number for the "ExecResult" field.</summary>
    public const int ExecResultFieldNumber = 101;
    private global::ZalraVo.Algo.Domain.ServerControl.RequestResult execResult_;
    /// <summary>
    /// Generic request execution results
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::ZalraVo.Algo.Domain.ServerControl.RequestResult ExecResult {
      get { return execResult_; }
      set {
        execResult_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as SetupContextResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(SetupContextResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Sub-messages are compared before unknown fields, and the first mismatch returns false.
      if (!object.Equals(SetupContext, other.SetupContext)) return false;
      if (!object.Equals(ExecResult, other.ExecResult)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (setupContext_ != null) hash ^= SetupContext.GetHashCode();
      if (execResult_ != null) hash ^= ExecResult.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (setupContext_ != null) {
        // Tag 10: field 1, length-delimited, one byte.
        output.WriteRawTag(10);
        output.WriteMessage(SetupContext);
      }
      if (execResult_ != null) {
        // Two-byte tag for field 101, the same bytes used by every response in this namespace.
        output.WriteRawTag(170, 6);
        output.WriteMessage(ExecResult);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (setupContext_ != null) {
        // One tag byte plus the nested message's length prefix and body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SetupContext);
      }
      if (execResult_ != null) {
        // Two tag bytes for field 101; this has to match the bytes written in InternalWriteTo.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ExecResult);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(SetupContextResponse other) {
      if (other == null) {
        return;
      }
      // Creates an empty SetupContextInfo when none exists, so the incoming one is merged field by
      // field instead of being assigned by reference.
      if (other.setupContext_ != null) {
        if (setupContext_ == null) {
          SetupContext = new global::ZalraVo.Algo.Domain.SetupContextInfo();
        }
        SetupContext.MergeFrom(other.SetupContext);
      }
      if (other.execResult_ != null) {
        if (execResult_ == null) {
          ExecResult = new global::ZalraVo.Algo.Domain.ServerControl.RequestResult();
        }
        ExecResult.MergeFrom(other.ExecResult);
      }
      // Unknown fields from both messages are combined and assigned back.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Repeated occurrences of field 1 in the input merge into the same SetupContextInfo
          // instance.
          case 10: {
            if (setupContext_ == null) {
              SetupContext = new global::ZalraVo.Algo.Domain.SetupContextInfo();
            }
            input.ReadMessage(SetupContext);
            break;
          }
          // Tag value 810 is field 101 with wire type 2.
          case 810: {
            if (execResult_ == null) {
              ExecResult = new global::ZalraVo.Algo.Domain.ServerControl.RequestResult();
            }
            input.ReadMessage(ExecResult);
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Holds up to three optional sub-messages: ConnectionErrorInfo at field 1, AccountMetadataInfo
  /// at field 2 and the shared RequestResult at 101. Nothing in this class ties their presence
  /// together, so a reader may find error info and metadata both set, both null, or only one of
  /// them.
  /// </summary>
  public sealed class AccountMetadataResponse : pb::IMessage<AccountMetadataResponse>, pb::IBufferMessage {
    private static readonly pb::MessageParser<AccountMetadataResponse> _parser = new pb::MessageParser<AccountMetadataResponse>(() => new AccountMetadataResponse());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<AccountMetadataResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 18 is this message's position in the file descriptor's message list and must agree
      // with the schema's declaration order.
      get { return global::ZalraVo.Algo.Domain.ServerControl.ServerControlReflection.Descriptor.MessageTypes[18]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public AccountMetadataResponse() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public AccountMetadataResponse(AccountMetadataResponse other) : this() {
      // Each present sub-message is cloned on its own; absent ones stay null in the copy.
      errorInfo_ = other.errorInfo_ != null ? other.errorInfo_.Clone() : null;
      accountMetadata_ = other.accountMetadata_ != null ? other.accountMetadata_.Clone() : null;
      execResult_ = other.execResult_ != null ? other.execResult_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public AccountMetadataResponse Clone() {
      return new AccountMetadataResponse(this);
    }

    /// <summary>Field number for the "errorInfo" field.</summary>
    public const int ErrorInfoFieldNumber = 1;
    /// <summary>
    /// Null when no error info was set or parsed; presence checks use this field directly.
    /// </summary>
    private global::ZalraVo.Algo.Domain.ConnectionErrorInfo errorInfo_;
    /// <summary>
    /// Error info
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::ZalraVo.Algo.Domain.ConnectionErrorInfo ErrorInfo {
      get { return errorInfo_; }
      set {
        errorInfo_ = value;
      }
    }

    /// <summary>Field number for the "accountMetadata" field.</summary>
    public const int AccountMetadataFieldNumber = 2;
    /// <summary>
    /// Null when absent; written under tag 18.
    /// </summary>
    private global::ZalraVo.Algo.Domain.AccountMetadataInfo accountMetadata_;
    /// <summary>
    /// Account Metadata info
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::ZalraVo.Algo.Domain.AccountMetadataInfo AccountMetadata {
      get { return accountMetadata_; }
      set {
        accountMetadata_ = value;
      }
    }

    /// <summary>Field number for the "ExecResult" field.</summary>
    public const int ExecResultFieldNumber = 101;
    private global::ZalraVo.Algo.Domain.ServerControl.RequestResult execResult_;
    /// <summary>
    /// Generic request execution results
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::ZalraVo.Algo.Domain.ServerControl.RequestResult ExecResult {
      get { return execResult_; }
      set {
        execResult_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as AccountMetadataResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(AccountMetadataResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // All three sub-messages must match, in the order shown, before unknown fields are compared.
      if (!object.Equals(ErrorInfo, other.ErrorInfo)) return false;
      if (!object.Equals(AccountMetadata, other.AccountMetadata)) return false;
      if (!object.Equals(ExecResult, other.ExecResult)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      if (errorInfo_ != null) hash ^= ErrorInfo.GetHashCode();
      if (accountMetadata_ != null) hash ^= AccountMetadata.GetHashCode();
      if (execResult_ != null) hash ^= ExecResult.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (errorInfo_ != null) {
        // Tag 10: field 1, length-delimited.
        output.WriteRawTag(10);
        output.WriteMessage(ErrorInfo);
      }
      if (accountMetadata_ != null) {
        // Tag 18 is field 2 with wire type 2: (2 << 3) | 2 = 18.
        output.WriteRawTag(18);
        output.WriteMessage(AccountMetadata);
      }
      if (execResult_ != null) {
        // Known fields are written in field-number order 1, 2, 101, with unknown fields last.
        output.WriteRawTag(170, 6);
        output.WriteMessage(ExecResult);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (errorInfo_ != null) {
        // Fields 1 and 2 each take one tag byte, because any field number up to 15 fits in a
        // single tag byte alongside the wire type.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ErrorInfo);
      }
      if (accountMetadata_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AccountMetadata);
      }
      if (execResult_ != null) {
        // Field 101 needs two tag bytes, 170 and 6.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ExecResult);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(AccountMetadataResponse other) {
      if (other == null) {
        return;
      }
      // Each present sub-message from other is merged into the matching one here, creating an
      // empty target first when this side is null. Absent ones leave this side unchanged.
      if (other.errorInfo_ != null) {
        if (errorInfo_ == null) {
          ErrorInfo = new global::ZalraVo.Algo.Domain.ConnectionErrorInfo();
        }
        ErrorInfo.MergeFrom(other.ErrorInfo);
      }
      if (other.accountMetadata_ != null) {
        if (accountMetadata_ == null) {
          AccountMetadata = new global::ZalraVo.Algo.Domain.AccountMetadataInfo();
        }
        AccountMetadata.MergeFrom(other.AccountMetadata);
      }
      if (other.execResult_ != null) {
        if (execResult_ == null) {
          ExecResult = new global::ZalraVo.Algo.Domain.ServerControl.RequestResult();
        }
        ExecResult.MergeFrom(other.ExecResult);
      }
      // Unknown fields merge last, after the three known sub-messages.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Tag 10 reads ConnectionErrorInfo. A repeated occurrence merges into the existing
          // instance.
          case 10: {
            if (errorInfo_ == null) {
              ErrorInfo = new global::ZalraVo.Algo.Domain.ConnectionErrorInfo();
            }
            input.ReadMessage(ErrorInfo);
            break;
          }
          // Tag 18 reads AccountMetadataInfo, creating it on first sight.
          case 18: {
            if (accountMetadata_ == null) {
              AccountMetadata = new global::ZalraVo.Algo.Domain.AccountMetadataInfo();
            }
            input.ReadMessage(AccountMetadata);
            break;
          }
          // Tag 810 reads the shared RequestResult, as in the other responses.
          case 810: {
            if (execResult_ == null) {
              ExecResult = new global::ZalraVo.Algo.Domain.ServerControl.RequestResult();
            }
            input.ReadMessage(ExecResult);
            break;
          }
        }
      }
    }
  }

  #endregion

}

#endregion Designer generated code
