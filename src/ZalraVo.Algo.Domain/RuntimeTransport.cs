/*
 * Defines three protobuf messages, each pairing a property identifier with one string: a plain
 * value, an enum value held as text, or a file name. Each class exposes that string through ValObj
 * for the IParameterConfig interfaces, and can encode itself, measure its encoded size, parse,
 * merge, clone and compare. Encoding goes through WriteTo, which reaches InternalWriteTo, and
 * parsing goes through MergeFrom(CodedInputStream), which reaches InternalMergeFrom. All three use
 * the same wire layout: field 1 as tag 10 and field 2 as tag 18. Bytes written by one class
 * therefore parse into either of the others without error.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Newtonsoft.Json;

namespace ZalraVo.Algo.Domain
{
    /// <summary>
    /// String-valued parameter; the only one of the three that also implements the typed
    /// IParameterConfig&lt;string&gt;.
    /// </summary>
    public sealed class StringParameterConfig : IParameterConfig<string>, IParameterConfig, IPropertyConfig, IMessage<StringParameterConfig>, IEquatable<StringParameterConfig>, IDeepCloneable<StringParameterConfig>, IBufferMessage
    {
        /// <summary>
        /// Shared parser whose factory starts each parse from a fresh instance with both strings
        /// empty.
        /// </summary>
        private static readonly MessageParser<StringParameterConfig> _parser = new MessageParser<StringParameterConfig>(() => new StringParameterConfig());

        /// <summary>
        /// Holds fields read from input that this class has no case for, so they survive a parse
        /// and re-encode round trip; stays null until such a field appears.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        /// <summary>
        /// Protobuf field numbers; combined with wire type 2 (length-delimited) they give the tags
        /// 10 and 18 used below.
        /// </summary>
        public const int PropertyIdFieldNumber = 1;
        public const int ValueFieldNumber = 2;

        /// <summary>
        /// Empty string is the proto3 default, so a new instance never holds null here and the
        /// length checks below are always safe.
        /// </summary>
        private string propertyId_ = "";
        private string value_ = "";

        /// <summary>
        /// Boxes Value so callers can read any parameter's value without knowing its concrete type.
        /// </summary>
        public object ValObj => Value;

        [DebuggerNonUserCode]
        public static MessageParser<StringParameterConfig> Parser => _parser;

        /// <summary>
        /// Looks this message up by position 12 in the reflection descriptor's message list; that
        /// position must match the schema order.
        /// </summary>
        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor => RuntimePluginReflection.Descriptor.MessageTypes[12];

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        public StringParameterConfig()
        {
        }

        /// <summary>
        /// Strings are immutable, so sharing the references is enough; only the unknown-field set
        /// needs a real copy so the clone does not share it.
        /// </summary>
        [DebuggerNonUserCode]
        public StringParameterConfig(StringParameterConfig other) : this()
        {
            propertyId_ = other.propertyId_;
            value_ = other.value_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public StringParameterConfig Clone()
        {
            return new StringParameterConfig(this);
        }

        [DebuggerNonUserCode]
        public string PropertyId
        {
            get { return propertyId_; }
            // CheckNotNull throws on null, which keeps the non-null rule the encoding and hashing
            // code depend on.
            set { propertyId_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        public string Value
        {
            get { return value_; }
            set { value_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as StringParameterConfig);
        }

        /// <summary>
        /// Two instances are equal only when both strings match ordinally and their unknown fields
        /// are equal too, so an instance that read an extra field differs from one that did not.
        /// </summary>
        [DebuggerNonUserCode]
        public bool Equals(StringParameterConfig other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(other, this))
                return true;
            if (PropertyId != other.PropertyId)
                return false;
            if (Value != other.Value)
                return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Starts at 1 and XORs in only non-empty parts, so an instance with every field at its
        /// default hashes to 1; equal instances always hash the same.
        /// </summary>
        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            if (PropertyId.Length != 0)
                hash ^= PropertyId.GetHashCode();
            if (Value.Length != 0)
                hash ^= Value.GetHashCode();
            if (_unknownFields != null)
                hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        /// <summary>
        /// Proto3 omits default values, so an empty string writes nothing; an instance with both
        /// strings empty and no unknown fields encodes to zero bytes.
        /// </summary>
        [DebuggerNonUserCode]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (PropertyId.Length != 0)
            {
                // 10 is field 1 shifted left three bits plus wire type 2, written as one byte
                // before the length-prefixed UTF-8 text.
                output.WriteRawTag(10);
                output.WriteString(PropertyId);
            }
            if (Value.Length != 0)
            {
                output.WriteRawTag(18);
                output.WriteString(Value);
            }
            // Unknown fields go last, after the known ones, so a re-encoded message keeps data
            // this class did not understand.
            if (_unknownFields != null)
                _unknownFields.WriteTo(ref output);
        }

        /// <summary>
        /// Must match InternalWriteTo byte for byte. Each tag costs 1 byte because 10 and 18 fit in
        /// one varint byte, and ComputeStringSize adds the length prefix and the UTF-8 bytes; for
        /// PropertyId "ab" and empty Value the result is 1 + (1 + 2) = 4.
        /// </summary>
        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            if (PropertyId.Length != 0)
                size += 1 + CodedOutputStream.ComputeStringSize(PropertyId);
            if (Value.Length != 0)
                size += 1 + CodedOutputStream.ComputeStringSize(Value);
            if (_unknownFields != null)
                size += _unknownFields.CalculateSize();
            return size;
        }

        /// <summary>
        /// Null input is ignored, and empty strings in other do not overwrite. Example: this
        /// {PropertyId "a", Value "x"} merged with {"", "y"} becomes {"a", "y"}; unknown fields
        /// from both sides are combined.
        /// </summary>
        [DebuggerNonUserCode]
        public void MergeFrom(StringParameterConfig other)
        {
            if (other == null)
                return;
            if (other.PropertyId.Length != 0)
                PropertyId = other.PropertyId;
            if (other.Value.Length != 0)
                Value = other.Value;
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        /// <summary>
        /// Reads tags until the input runs out; a field that appears more than once keeps the last
        /// value read.
        /// </summary>
        [DebuggerNonUserCode]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the message or buffer, which ends the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        PropertyId = input.ReadString();
                        break;
                    case 18:
                        Value = input.ReadString();
                        break;
                    default:
                        // Any other tag, including field 1 or 2 sent with a different wire type,
                        // is kept as an unknown field rather than rejected.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Same fields, wire tags and behaviour as StringParameterConfig; only the descriptor position
    /// differs, and it lacks the typed IParameterConfig&lt;string&gt; interface.
    /// </summary>
    public sealed class EnumParameterConfig : IParameterConfig, IPropertyConfig, IMessage<EnumParameterConfig>, IEquatable<EnumParameterConfig>, IDeepCloneable<EnumParameterConfig>, IBufferMessage
    {
        private static readonly MessageParser<EnumParameterConfig> _parser = new MessageParser<EnumParameterConfig>(() => new EnumParameterConfig());

        private UnknownFieldSet _unknownFields;

        public const int PropertyIdFieldNumber = 1;
        public const int ValueFieldNumber = 2;

        private string propertyId_ = "";
        private string value_ = "";

        public object ValObj => Value;

        [DebuggerNonUserCode]
        public static MessageParser<EnumParameterConfig> Parser => _parser;

        /// <summary>
        /// Position 13 in the same descriptor list; like the other classes it must stay aligned
        /// with the schema order.
        /// </summary>
        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor => RuntimePluginReflection.Descriptor.MessageTypes[13];

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        public EnumParameterConfig()
        {
        }

        [DebuggerNonUserCode]
        public EnumParameterConfig(EnumParameterConfig other) : this()
        {
            propertyId_ = other.propertyId_;
            value_ = other.value_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public EnumParameterConfig Clone()
        {
            return new EnumParameterConfig(this);
        }

        [DebuggerNonUserCode]
        public string PropertyId
        {
            get { return propertyId_; }
            set { propertyId_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        public string Value
        {
            get { return value_; }
            set { value_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as EnumParameterConfig);
        }

        /// <summary>
        /// Value is compared as ordinal text, so enum names differing only by case count as
        /// different.
        /// </summary>
        [DebuggerNonUserCode]
        public bool Equals(EnumParameterConfig other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(other, this))
                return true;
            if (PropertyId != other.PropertyId)
                return false;
            if (Value != other.Value)
                return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            if (PropertyId.Length != 0)
                hash ^= PropertyId.GetHashCode();
            if (Value.Length != 0)
                hash ^= Value.GetHashCode();
            if (_unknownFields != null)
                hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        /// <summary>
        /// Same encoding as the string parameter: each non-empty string is written after its tag,
        /// and unknown fields come last.
        /// </summary>
        [DebuggerNonUserCode]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (PropertyId.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(PropertyId);
            }
            if (Value.Length != 0)
            {
                output.WriteRawTag(18);
                output.WriteString(Value);
            }
            if (_unknownFields != null)
                _unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            if (PropertyId.Length != 0)
                size += 1 + CodedOutputStream.ComputeStringSize(PropertyId);
            if (Value.Length != 0)
                size += 1 + CodedOutputStream.ComputeStringSize(Value);
            if (_unknownFields != null)
                size += _unknownFields.CalculateSize();
            return size;
        }

        /// <summary>
        /// As in the string parameter, an empty Value in other leaves the current value in place,
        /// so a merge cannot reset it to empty.
        /// </summary>
        [DebuggerNonUserCode]
        public void MergeFrom(EnumParameterConfig other)
        {
            if (other == null)
                return;
            if (other.PropertyId.Length != 0)
                PropertyId = other.PropertyId;
            if (other.Value.Length != 0)
                Value = other.Value;
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        /// <summary>
        /// Tags 10 and 18 fill the two strings; everything else goes to the unknown-field set.
        /// </summary>
        [DebuggerNonUserCode]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        PropertyId = input.ReadString();
                        break;
                    case 18:
                        Value = input.ReadString();
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Parameter whose second field holds a file name instead of a value, with the same wire tags
    /// as the two classes above.
    /// </summary>
    public sealed class FileParameterConfig : IParameterConfig, IPropertyConfig, IMessage<FileParameterConfig>, IEquatable<FileParameterConfig>, IDeepCloneable<FileParameterConfig>, IBufferMessage
    {
        private static readonly MessageParser<FileParameterConfig> _parser = new MessageParser<FileParameterConfig>(() => new FileParameterConfig());

        private UnknownFieldSet _unknownFields;

        public const int PropertyIdFieldNumber = 1;
        public const int FileNameFieldNumber = 2;

        private string propertyId_ = "";
        private string fileName_ = "";

        /// <summary>
        /// Exposes the file name as the parameter's value, so ValObj callers get the name string
        /// and not any file contents.
        /// </summary>
        public object ValObj => FileName;

        [DebuggerNonUserCode]
        public static MessageParser<FileParameterConfig> Parser => _parser;

        /// <summary>
        /// Position 14 in the descriptor's message list.
        /// </summary>
        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor => RuntimePluginReflection.Descriptor.MessageTypes[14];

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        public FileParameterConfig()
        {
        }

        /// <summary>
        /// Copies both strings by reference and clones the unknown fields, so changing the clone's
        /// unknown data leaves the source unchanged.
        /// </summary>
        [DebuggerNonUserCode]
        public FileParameterConfig(FileParameterConfig other) : this()
        {
            propertyId_ = other.propertyId_;
            fileName_ = other.fileName_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public FileParameterConfig Clone()
        {
            return new FileParameterConfig(this);
        }

        [DebuggerNonUserCode]
        public string PropertyId
        {
            get { return propertyId_; }
            set { propertyId_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        public string FileName
        {
            get { return fileName_; }
            set { fileName_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as FileParameterConfig);
        }

        [DebuggerNonUserCode]
        public bool Equals(FileParameterConfig other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(other, this))
                return true;
            if (PropertyId != other.PropertyId)
                return false;
            if (FileName != other.FileName)
                return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// XOR of the non-empty parts, starting from 1, as in the other two classes.
        /// </summary>
        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            if (PropertyId.Length != 0)
                hash ^= PropertyId.GetHashCode();
            if (FileName.Length != 0)
                hash ^= FileName.GetHashCode();
            if (_unknownFields != null)
                hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (PropertyId.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(PropertyId);
            }
            if (FileName.Length != 0)
            {
                output.WriteRawTag(18);
                output.WriteString(FileName);
            }
            if (_unknownFields != null)
                _unknownFields.WriteTo(ref output);
        }

        /// <summary>
        /// Size is 1 tag byte plus the length-prefixed UTF-8 bytes for each non-empty string, plus
        /// the unknown fields; it must agree with InternalWriteTo.
        /// </summary>
        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            if (PropertyId.Length != 0)
                size += 1 + CodedOutputStream.ComputeStringSize(PropertyId);
            if (FileName.Length != 0)
                size += 1 + CodedOutputStream.ComputeStringSize(FileName);
            if (_unknownFields != null)
                size += _unknownFields.CalculateSize();
            return size;
        }

        /// <summary>
        /// Only non-empty strings from other replace the current ones; a null other changes
        /// nothing.
        /// </summary>
        [DebuggerNonUserCode]
        public void MergeFrom(FileParameterConfig other)
        {
            if (other == null)
                return;
            if (other.PropertyId.Length != 0)
                PropertyId = other.PropertyId;
            if (other.FileName.Length != 0)
                FileName = other.FileName;
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        /// <summary>
        /// Parses until ReadTag returns 0; bytes written by the string or enum parameter also parse
        /// here, with their second field landing in FileName.
        /// </summary>
        [DebuggerNonUserCode]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        PropertyId = input.ReadString();
                        break;
                    case 18:
                        // Goes through the FileName setter, so the null check applies during
                        // parsing too.
                        FileName = input.ReadString();
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }
}
