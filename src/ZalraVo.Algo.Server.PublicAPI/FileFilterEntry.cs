/*
 * A protobuf message carrying two strings, a file type name (field 1) and a file mask (field 2),
 * with copying, equality, hashing, binary writing, size calculation and parsing. WriteTo and
 * MergeFrom(CodedInputStream) hand off to the InternalWriteTo and InternalMergeFrom methods, and
 * CalculateSize must count exactly the bytes InternalWriteTo emits. Empty strings are the default
 * and are never written or merged, so an empty field cannot be told apart from an absent one. Tags
 * this type does not recognize are kept in _unknownFields, written back out, and included in
 * equality and hashing.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalraVo.Algo.Server.PublicAPI {

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class FileFilterEntry : pb::IMessage<FileFilterEntry>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<FileFilterEntry> _parser = new pb::MessageParser<FileFilterEntry>(() => new FileFilterEntry());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<FileFilterEntry> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Index 3 selects the fourth message type of the PropertyDescriptorInfoReflection file
      // descriptor, so reordering messages there changes what this returns.
      get { return global::ZalraVo.Algo.Server.PublicAPI.PropertyDescriptorInfoReflection.Descriptor.MessageTypes[3]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public FileFilterEntry() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public FileFilterEntry(FileFilterEntry other) : this() {
      fileTypeName_ = other.fileTypeName_;
      fileMask_ = other.fileMask_;
      // The unknown-field set is cloned so the two messages do not share it, while the strings can
      // be shared because .NET strings are immutable.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public FileFilterEntry Clone() {
      return new FileFilterEntry(this);
    }

    /// <summary>Field number for the "file_type_name" field.</summary>
    public const int FileTypeNameFieldNumber = 1;
    private string fileTypeName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string FileTypeName {
      get { return fileTypeName_; }
      set {
        // Null is rejected with an exception, so assign "" to clear the field.
        fileTypeName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "file_mask" field.</summary>
    public const int FileMaskFieldNumber = 2;
    private string fileMask_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string FileMask {
      get { return fileMask_; }
      set {
        fileMask_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as FileFilterEntry);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(FileFilterEntry other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (FileTypeName != other.FileTypeName) return false;
      if (FileMask != other.FileMask) return false;
      // Retained unknown fields take part in equality, so messages whose known fields match can
      // still compare unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // Empty strings are skipped here, as they are on the wire, which keeps a default message's
      // hash at 1.
      if (FileTypeName.Length != 0) hash ^= FileTypeName.GetHashCode();
      if (FileMask.Length != 0) hash ^= FileMask.GetHashCode();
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
      if (FileTypeName.Length != 0) {
        // The tag is the field number shifted left three bits, ORed with wire type 2
        // (length-delimited): 1*8+2 = 10.
        output.WriteRawTag(10);
        output.WriteString(FileTypeName);
      }
      if (FileMask.Length != 0) {
        // By the same rule, field 2 gives 2*8+2 = 18.
        output.WriteRawTag(18);
        output.WriteString(FileMask);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (FileTypeName.Length != 0) {
        // One byte covers the tag, since 10 and 18 each fit in a single varint byte, and
        // ComputeStringSize adds the length prefix and the UTF-8 bytes. For "*.txt" that is 1 + 1
        // + 5 = 7.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(FileTypeName);
      }
      if (FileMask.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(FileMask);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(FileFilterEntry other) {
      if (other == null) {
        return;
      }
      // Only non-empty values overwrite, so merging in a message with an empty type name leaves
      // this one's name unchanged.
      if (other.FileTypeName.Length != 0) {
        FileTypeName = other.FileTypeName;
      }
      if (other.FileMask.Length != 0) {
        FileMask = other.FileMask;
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
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any other tag is preserved here, including field 1 or 2 arriving with an unexpected
            // wire type (for example tag 8).
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If the field appears more than once, each read overwrites the last, so the final
            // value wins.
            FileTypeName = input.ReadString();
            break;
          }
          case 18: {
            FileMask = input.ReadString();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
