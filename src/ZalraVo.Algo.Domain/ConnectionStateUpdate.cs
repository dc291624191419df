/*
 * Carries one account's connection state change as a protobuf message: an account id plus the
 * state before and after. Instances come from the constructors or from Parser; WriteTo serializes
 * them and MergeFrom reads more into them. Writing, sizing and hashing all skip fields still at
 * their defaults (an empty id or Offline), so CalculateSize must stay in step with
 * InternalWriteTo. Tags that parsing does not recognise are kept in _unknownFields and written
 * back out, so they survive a round trip.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalraVo.Algo.Domain {

#region Messages
public sealed partial class ConnectionStateUpdate : pb::IMessage<ConnectionStateUpdate>, pb::IBufferMessage {
  /// <summary>
  /// Shared by all parsing calls; each parse starts from a fresh instance made by the factory
  /// lambda, so parsed messages never share state.
  /// </summary>
  private static readonly pb::MessageParser<ConnectionStateUpdate> _parser = new pb::MessageParser<ConnectionStateUpdate>(() => new ConnectionStateUpdate());
  /// <summary>
  /// Stays null until parsing meets a tag this class does not handle; every use below either checks
  /// for null or passes it to UnknownFieldSet helpers that accept it.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<ConnectionStateUpdate> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Index 0 is this message's position in the file descriptor's message list, so reordering the
    // messages in that file shifts it.
    get { return global::ZalraVo.Algo.Domain.RuntimeReflection.Descriptor.MessageTypes[0]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public ConnectionStateUpdate() {
    OnConstruction();
  }

  partial void OnConstruction();

  /// <summary>
  /// Leaves AccountId at its empty default, so no id is written to the wire.
  /// </summary>
  public ConnectionStateUpdate(global::ZalraVo.Algo.Domain.Account.Types.ConnectionState oldState, global::ZalraVo.Algo.Domain.Account.Types.ConnectionState newState) : this() {
    OldState = oldState;
    NewState = newState;
  }

  /// <summary>
  /// Goes through the AccountId setter, so a null accountId throws instead of being stored.
  /// </summary>
  public ConnectionStateUpdate(string accountId, global::ZalraVo.Algo.Domain.Account.Types.ConnectionState oldState, global::ZalraVo.Algo.Domain.Account.Types.ConnectionState newState) : this() {
    AccountId = accountId;
    OldState = oldState;
    NewState = newState;
  }

  /// <summary>
  /// Strings are immutable and the states are enum values, so sharing the id reference gives an
  /// independent copy; only the unknown field set needs a deep clone.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public ConnectionStateUpdate(ConnectionStateUpdate other) : this() {
    accountId_ = other.accountId_;
    oldState_ = other.oldState_;
    newState_ = other.newState_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public ConnectionStateUpdate Clone() {
    return new ConnectionStateUpdate(this);
  }

  /// <summary>Field number for the "accountId" field.</summary>
  public const int AccountIdFieldNumber = 1;
  private string accountId_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string AccountId {
    get { return accountId_; }
    set {
      // The field must never be null, because writing, sizing, hashing and merging read
      // AccountId.Length without a null check.
      accountId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "oldState" field.</summary>
  public const int OldStateFieldNumber = 2;
  /// <summary>
  /// Offline is the default: a state at Offline is not written, adds nothing to the size or hash,
  /// and does not overwrite the target in MergeFrom.
  /// </summary>
  private global::ZalraVo.Algo.Domain.Account.Types.ConnectionState oldState_ = global::ZalraVo.Algo.Domain.Account.Types.ConnectionState.Offline;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::ZalraVo.Algo.Domain.Account.Types.ConnectionState OldState {
    get { return oldState_; }
    set {
      oldState_ = value;
    }
  }

  /// <summary>Field number for the "newState" field.</summary>
  public const int NewStateFieldNumber = 3;
  private global::ZalraVo.Algo.Domain.Account.Types.ConnectionState newState_ = global::ZalraVo.Algo.Domain.Account.Types.ConnectionState.Offline;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::ZalraVo.Algo.Domain.Account.Types.ConnectionState NewState {
    get { return newState_; }
    set {
      newState_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as ConnectionStateUpdate);
  }

  /// <summary>
  /// Compares every field plus the unknown fields; the static object.Equals call treats two null
  /// unknown sets as equal.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(ConnectionStateUpdate other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (AccountId != other.AccountId) return false;
    if (OldState != other.OldState) return false;
    if (NewState != other.NewState) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  /// <summary>
  /// XORs in only non-default fields, starting from 1, so equal messages always hash equally and a
  /// message with every field at its default and no unknown fields hashes to 1.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    int hash = 1;
    if (AccountId.Length != 0) hash ^= AccountId.GetHashCode();
    if (OldState != global::ZalraVo.Algo.Domain.Account.Types.ConnectionState.Offline) hash ^= OldState.GetHashCode();
    if (NewState != global::ZalraVo.Algo.Domain.Account.Types.ConnectionState.Offline) hash ^= NewState.GetHashCode();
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
  /// Each tag is the field number shifted left three bits, ORed with the wire type: 10 is field 1,
  /// length-delimited, and 16 and 24 are fields 2 and 3 as varints.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (AccountId.Length != 0) {
      output.WriteRawTag(10);
      output.WriteString(AccountId);
    }
    if (OldState != global::ZalraVo.Algo.Domain.Account.Types.ConnectionState.Offline) {
      output.WriteRawTag(16);
      output.WriteEnum((int) OldState);
    }
    if (NewState != global::ZalraVo.Algo.Domain.Account.Types.ConnectionState.Offline) {
      output.WriteRawTag(24);
      output.WriteEnum((int) NewState);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  /// <summary>
  /// Each present field costs a one-byte tag plus its value; for AccountId "abc" that is 1 + 1
  /// length byte + 3 = 5 bytes.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    int size = 0;
    if (AccountId.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(AccountId);
    }
    if (OldState != global::ZalraVo.Algo.Domain.Account.Types.ConnectionState.Offline) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) OldState);
    }
    if (NewState != global::ZalraVo.Algo.Domain.Account.Types.ConnectionState.Offline) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) NewState);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  /// <summary>
  /// Copies only the fields that are non-default in other, so merging an update whose NewState is
  /// Offline keeps this message's NewState; a null other is a no-op.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(ConnectionStateUpdate other) {
    if (other == null) {
      return;
    }
    if (other.AccountId.Length != 0) {
      AccountId = other.AccountId;
    }
    if (other.OldState != global::ZalraVo.Algo.Domain.Account.Types.ConnectionState.Offline) {
      OldState = other.OldState;
    }
    if (other.NewState != global::ZalraVo.Algo.Domain.Account.Types.ConnectionState.Offline) {
      NewState = other.NewState;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  /// <summary>
  /// Reads tags until ReadTag returns 0 at the end of input. A field that appears again overwrites
  /// its earlier value, and unlike MergeFrom(other), an explicit Offline on the wire is assigned.
  /// Enum values are cast from the raw int without checking that they are defined.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          AccountId = input.ReadString();
          break;
        }
        case 16: {
          OldState = (global::ZalraVo.Algo.Domain.Account.Types.ConnectionState) input.ReadEnum();
          break;
        }
        case 24: {
          NewState = (global::ZalraVo.Algo.Domain.Account.Types.ConnectionState) input.ReadEnum();
          break;
        }
      }
    }
  }

}

#endregion

}

#endregion Designer generated code
