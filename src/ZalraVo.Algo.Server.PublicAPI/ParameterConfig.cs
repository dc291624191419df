/*
 * Builds the protobuf file descriptor for a family of parameter configuration messages and defines
 * two of them, BoolParameterConfig and Int32ParameterConfig. Each of these two pairs a string
 * property id with a single value. ParameterConfigReflection builds the descriptor once from
 * serialized descriptor bytes and the descriptor of the protobuf wrapper types. Each message
 * class's Descriptor property then finds its own message there by position. Both classes share one
 * proto3 flow: WriteTo and MergeFrom hand off to the buffer-based InternalWriteTo and
 * InternalMergeFrom, and CalculateSize mirrors the write path. Values equal to their defaults are
 * neither written nor merged, and unrecognized fields are kept and written back.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Google.Protobuf.WellKnownTypes;
using System;

namespace ZalraVo.Algo.Server.PublicAPI
{
    /// <summary>
    /// Owns the single FileDescriptor that these message classes use for reflection and for the
    /// diagnostic JSON produced by ToString.
    /// </summary>
    public static class ParameterConfigReflection
    {
        #region Descriptors
        public static Google.Protobuf.Reflection.FileDescriptor Descriptor {
          get { return descriptor; }
        }
        private static Google.Protobuf.Reflection.FileDescriptor descriptor;
        
        /// <summary>
        /// The CLR runs this static constructor once, before the first access to Descriptor. As a
        /// result, every message's Descriptor getter sees a fully built descriptor.
        /// </summary>
        static ParameterConfigReflection()
        {
          // The dependency array supplies the wrapper-types descriptor this one refers to, and it
          // must be available before this descriptor can be built. The GeneratedClrTypeInfo
          // entries are matched to the descriptor's messages by position, so their order fixes the
          // indexes that the Descriptor getters use. Each name array must name real C# properties,
          // which is why FileParameterConfig lists "FileName" instead of "Value".
          descriptor = Google.Protobuf.Reflection.FileDescriptor.FromGeneratedCode(System.Convert.FromBase64String(
              "CixJbmZvL1BhcmFtZXRlckNvbmZpZ3MvcGFyYW1ldGVyLmNvbmZpZy5wcm90" +
              "bxIgdGlja3RyYWRlci5hbGdvLnNlcnZlci5wdWJsaWNBcGkaHmdvb2dsZS9w" +
              "cm90b2J1Zi93cmFwcGVycy5wcm90byI5ChNCb29sUGFyYW1ldGVyQ29uZmln" +
              "EhMKC3Byb3BlcnR5X2lkGAEgASgJEg0KBXZhbHVlGAIgASgIIjoKFEludDMy" +
              "UGFyYW1ldGVyQ29uZmlnEhMKC3Byb3BlcnR5X2lkGAEgASgJEg0KBXZhbHVl" +
              "GAIgASgFIl8KHE51bGxhYmxlSW50MzJQYXJhbWV0ZXJDb25maWcSEwoLcHJv" +
              "cGVydHlfaWQYASABKAkSKgoFdmFsdWUYAiABKAsyGy5nb29nbGUucHJvdG9i" +
              "dWYuSW50MzJWYWx1ZSI7ChVEb3VibGVQYXJhbWV0ZXJDb25maWcSEwoLcHJv" +
              "cGVydHlfaWQYASABKAkSDQoFdmFsdWUYAiABKAEiYQodTnVsbGFibGVEb3Vi" +
              "bGVQYXJhbWV0ZXJDb25maWcSEwoLcHJvcGVydHlfaWQYASABKAkSKwoFdmFs" +
              "dWUYAiABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWUiOwoVU3Ry" +
              "aW5nUGFyYW1ldGVyQ29uZmlnEhMKC3Byb3BlcnR5X2lkGAEgASgJEg0KBXZh" +
              "bHVlGAIgASgJIjkKE0VudW1QYXJhbWV0ZXJDb25maWcSEwoLcHJvcGVydHlf" +
              "aWQYASABKAkSDQoFdmFsdWUYAiABKAkiPQoTRmlsZVBhcmFtZXRlckNvbmZp" +
              "ZxITCgtwcm9wZXJ0eV9pZBgBIAEoCRIRCglmaWxlX25hbWUYAiABKAlCI6oC" +
              "IFRpY2tUcmFkZXIuQWxnby5TZXJ2ZXIuUHVibGljQVBJYgZwcm90bzM="),
              new Google.Protobuf.Reflection.FileDescriptor[] { WrappersReflection.Descriptor },
              new GeneratedClrTypeInfo(null, null, new GeneratedClrTypeInfo[] {
                  new GeneratedClrTypeInfo(typeof(BoolParameterConfig), BoolParameterConfig.Parser, new[] { "PropertyId", "Value" }, null, null, null, null),
                  new GeneratedClrTypeInfo(typeof(Int32ParameterConfig), Int32ParameterConfig.Parser, new[] { "PropertyId", "Value" }, null, null, null, null),
                  new GeneratedClrTypeInfo(typeof(NullableInt32ParameterConfig), NullableInt32ParameterConfig.Parser, new[] { "PropertyId", "Value" }, null, null, null, null),
                  new GeneratedClrTypeInfo(typeof(DoubleParameterConfig), DoubleParameterConfig.Parser, new[] { "PropertyId", "Value" }, null, null, null, null),
                  new GeneratedClrTypeInfo(typeof(NullableDoubleParameterConfig), NullableDoubleParameterConfig.Parser, new[] { "PropertyId", "Value" }, null, null, null, null),
                  new GeneratedClrTypeInfo(typeof(StringParameterConfig), StringParameterConfig.Parser, new[] { "PropertyId", "Value" }, null, null, null, null),
                  new GeneratedClrTypeInfo(typeof(EnumParameterConfig), EnumParameterConfig.Parser, new[] { "PropertyId", "Value" }, null, null, null, null),
                  new GeneratedClrTypeInfo(typeof(FileParameterConfig), FileParameterConfig.Parser, new[] { "PropertyId", "FileName" }, null, null, null, null)
              }));
        }
        #endregion
    }

    

    public sealed class BoolParameterConfig : IMessage<BoolParameterConfig>, IBufferMessage {

        /// <summary>
        /// Stays null until parsing meets a tag other than 10 or 16. Those unrecognized fields are
        /// then kept and re-emitted after the known fields.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        #region Reflection
        private static readonly MessageParser<BoolParameterConfig> _parser =
            new MessageParser<BoolParameterConfig>(() => new BoolParameterConfig());

        /// <summary>
        /// The parser builds an empty BoolParameterConfig and fills it through InternalMergeFrom,
        /// so parsed instances start from proto3 defaults.
        /// </summary>
        public static MessageParser<BoolParameterConfig> Parser {
            get { return _parser; }
        }

        public static MessageDescriptor Descriptor {
            // Position 0 matches BoolParameterConfig being the first entry in
            // ParameterConfigReflection's type list.
            get { return ParameterConfigReflection.Descriptor.MessageTypes[0]; }
        }

        MessageDescriptor IMessage.Descriptor {
            get { return Descriptor; }
        }
        #endregion

        #region Constructors
        public BoolParameterConfig() {
        }

        /// <summary>
        /// Field values are copied directly. The unknown-field set is cloned, so later changes to
        /// one instance's unknown fields do not affect the other.
        /// </summary>
        public BoolParameterConfig(BoolParameterConfig other) : this() {
            propertyId_ = other.propertyId_;
            value_ = other.value_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        public BoolParameterConfig Clone() {
            return new BoolParameterConfig(this);
        }
        #endregion

    #region Properties
        public const int PropertyIdFieldNumber = 1;
        private string propertyId_ = "";
      public string PropertyId {
            get { return propertyId_; }
            // Rejects null with an exception. The empty string is the unset value and is never
            // written.
            set { propertyId_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int ValueFieldNumber = 2;
        /// <summary>
        /// False is the default, so a false value never reaches the wire and a reader cannot tell
        /// it apart from an absent field.
        /// </summary>
        private bool value_;
      public bool Value {
            get { return value_; }
            set { value_ = value; }
        }
    #endregion

        #region Equals / GetHashCode / ToString
        public override bool Equals(object other) {
            return Equals(other as BoolParameterConfig);
        }

        public bool Equals(BoolParameterConfig other) {
            if (other == null) return false;
            if (ReferenceEquals(other, this)) return true;
            if (PropertyId != other.PropertyId) return false;
            if (Value != other.Value) return false;
            // Reached only after both declared fields match. Unknown fields then decide equality,
            // compared null-safely through static object.Equals.
            return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Only non-default fields feed the XOR. Two instances whose fields are all defaults and
        /// that have no unknown fields both hash to 1, consistent with Equals.
        /// </summary>
        public override int GetHashCode() {
            int hash = 1;
            if (PropertyId.Length != 0) hash ^= PropertyId.GetHashCode();
            if (Value) hash ^= Value.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        public override string ToString() {
            return JsonFormatter.ToDiagnosticString(this);
        }
        #endregion

        #region Serialization
        public void WriteTo(CodedOutputStream output) {
            output.WriteRawMessage(this);
        }

        /// <summary>
        /// Tag 10 is field 1 as length-delimited data, and tag 16 is field 2 as a varint. A true
        /// value is written as the single byte 1.
        /// </summary>
        void IBufferMessage.InternalWriteTo(ref WriteContext output) {
            if (PropertyId.Length != 0) {
                output.WriteRawTag(10);
                output.WriteString(PropertyId);
            }
            if (Value != false) {
                output.WriteRawTag(16);
                output.WriteBool(Value);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        public int CalculateSize() {
            int size = 0;
            if (PropertyId.Length != 0) {
                size += 1 + CodedOutputStream.ComputeStringSize(PropertyId);
            }
            if (Value != false) {
                // A bool varint always takes one byte, so the size is a constant tag byte plus one
                // payload byte rather than a computed value.
                size += 1 + 1;
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        /// <summary>
        /// Takes the other instance's id only if it is non-empty and its value only if it is true.
        /// Merging a false can therefore never clear a true already held here.
        /// </summary>
        public void MergeFrom(BoolParameterConfig other) {
            if (other == null) {
                return;
            }
            if (other.PropertyId.Length != 0) {
                PropertyId = other.PropertyId;
            }
            if (other.Value != false) {
                Value = other.Value;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(CodedInputStream input) {
            input.ReadRawMessage(this);
        }

        /// <summary>
        /// Loops until ReadTag returns 0 at the end of the input. If tag 16 appears more than once,
        /// the last value read wins.
        /// </summary>
        void IBufferMessage.InternalMergeFrom(ref ParseContext input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                switch (tag) {
                    case 10: PropertyId = input.ReadString(); break;
                    case 16: Value = input.ReadBool(); break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// Has the same layout and flow as BoolParameterConfig, with a signed 32-bit integer value as
    /// field 2.
    /// </summary>
    public sealed class Int32ParameterConfig : IMessage<Int32ParameterConfig>, IBufferMessage {

        private UnknownFieldSet _unknownFields;

        #region Reflection
        private static readonly MessageParser<Int32ParameterConfig> _parser =
            new MessageParser<Int32ParameterConfig>(() => new Int32ParameterConfig());

        public static MessageParser<Int32ParameterConfig> Parser {
            get { return _parser; }
        }

        public static MessageDescriptor Descriptor {
            // Position 1 matches Int32ParameterConfig being the second entry registered in
            // ParameterConfigReflection.
            get { return ParameterConfigReflection.Descriptor.MessageTypes[1]; }
        }

        MessageDescriptor IMessage.Descriptor {
            get { return Descriptor; }
        }
        #endregion

        #region Constructors
        public Int32ParameterConfig() {
        }

        /// <summary>
        /// Copies both field values and clones the unknown-field set, so the copy can be changed
        /// without affecting the source.
        /// </summary>
        public Int32ParameterConfig(Int32ParameterConfig other) : this() {
            propertyId_ = other.propertyId_;
            value_ = other.value_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        public Int32ParameterConfig Clone() {
            return new Int32ParameterConfig(this);
        }
        #endregion

        #region Properties
        public const int PropertyIdFieldNumber = 1;
        private string propertyId_ = "";
      public string PropertyId {
            get { return propertyId_; }
            // Null throws here as well, so propertyId_ is never null and the Length checks
            // elsewhere cannot fail.
            set { propertyId_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int ValueFieldNumber = 2;
        private int value_;
      /// <summary>
      /// Any int is accepted. Zero is the unwritten default, and a negative value is sign-extended
      /// to 64 bits on the wire, costing 10 payload bytes.
      /// </summary>
      public int Value {
            get { return value_; }
            set { value_ = value; }
        }
        #endregion

        #region Equals / GetHashCode / ToString
        public override bool Equals(object other) {
            return Equals(other as Int32ParameterConfig);
        }

        /// <summary>
        /// Compares the id and the value first, then the unknown fields. A reference to the same
        /// instance short-circuits to true.
        /// </summary>
        public bool Equals(Int32ParameterConfig other) {
            if (other == null) return false;
            if (ReferenceEquals(other, this)) return true;
            if (PropertyId != other.PropertyId) return false;
            if (Value != other.Value) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Skips a zero Value and an empty id, so these defaults add nothing to the hash that
        /// starts at 1.
        /// </summary>
        public override int GetHashCode() {
            int hash = 1;
            if (PropertyId.Length != 0) hash ^= PropertyId.GetHashCode();
            if (Value != 0) hash ^= Value.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        public override string ToString() {
            return JsonFormatter.ToDiagnosticString(this);
        }
        #endregion

        #region Serialization
        public void WriteTo(CodedOutputStream output) {
            output.WriteRawMessage(this);
        }

        /// <summary>
        /// Emits field 1 and then field 2, skipping each one when it holds its default, followed by
        /// any preserved unknown fields.
        /// </summary>
        void IBufferMessage.InternalWriteTo(ref WriteContext output) {
            if (PropertyId.Length != 0) {
                output.WriteRawTag(10);
                output.WriteString(PropertyId);
            }
            if (Value != 0) {
                output.WriteRawTag(16);
                output.WriteInt32(Value);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        /// <summary>
        /// For example, PropertyId "abc" with Value 300 gives (1 + 1 + 3) + (1 + 2) = 8 bytes. The
        /// string costs a tag, a one-byte length and three characters, and 300 is a two-byte
        /// varint.
        /// </summary>
        public int CalculateSize() {
            int size = 0;
            if (PropertyId.Length != 0) {
                size += 1 + CodedOutputStream.ComputeStringSize(PropertyId);
            }
            if (Value != 0) {
                size += 1 + CodedOutputStream.ComputeInt32Size(Value);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        /// <summary>
        /// A zero Value in the other instance leaves the current Value unchanged, so a merge cannot
        /// set Value back to 0.
        /// </summary>
        public void MergeFrom(Int32ParameterConfig other) {
            if (other == null) {
                return;
            }
            if (other.PropertyId.Length != 0) {
                PropertyId = other.PropertyId;
            }
            if (other.Value != 0) {
                Value = other.Value;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(CodedInputStream input) {
            input.ReadRawMessage(this);
        }

        /// <summary>
        /// Only tag 16, field 2 as a varint, sets Value. Field 2 sent with a different wire type,
        /// such as tag 18, is not read as the value and goes into the unknown fields.
        /// </summary>
        void IBufferMessage.InternalMergeFrom(ref ParseContext input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                switch (tag) {
                    case 10: PropertyId = input.ReadString(); break;
                    case 16: Value = input.ReadInt32(); break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
        #endregion
    }
}
