/*
 * Holds the display settings for one marker series output as a proto3 message: a property id, an
 * enabled flag, a packed ARGB line color, a line thickness and a marker size. It also converts
 * that message to and from the protobuf wire format. Writing goes from WriteTo through
 * WriteRawMessage into InternalWriteTo, and parsing goes from MergeFrom(CodedInputStream) through
 * ReadRawMessage into InternalMergeFrom. CalculateSize has to agree byte for byte with
 * InternalWriteTo. A field that holds its default value is not written, not counted and not
 * merged. Fields with unrecognized tags stay in _unknownFields through cloning, comparison and
 * rewriting.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Google.Protobuf.WellKnownTypes;

namespace ZalraVo.Algo.Server.PublicAPI
{
    public sealed class MarkerSeriesOutputConfig : IMessage<MarkerSeriesOutputConfig>, IBufferMessage {

        /// <summary>
        /// Collects fields read with unrecognized tags. It stays null until the first such field
        /// arrives, and it is written back after the known fields so a read-write round trip keeps
        /// them.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        #region Reflection
        /// <summary>
        /// One parser is shared by all callers. Its factory yields an empty instance, which parsing
        /// then fills through InternalMergeFrom.
        /// </summary>
        private static readonly MessageParser<MarkerSeriesOutputConfig> _parser =
            new MessageParser<MarkerSeriesOutputConfig>(() => new MarkerSeriesOutputConfig());

        public static MessageParser<MarkerSeriesOutputConfig> Parser {
            get { return _parser; }
        }

        public static MessageDescriptor Descriptor {
            // Looks the type up by position 1 in the message list of
            // OutputParameterConfigReflection's descriptor, so this index must match where the
            // type is registered there.
            get { return OutputParameterConfigReflection.Descriptor.MessageTypes[1]; }
        }

        MessageDescriptor IMessage.Descriptor {
            get { return Descriptor; }
        }
        #endregion

        #region Constructors
        public MarkerSeriesOutputConfig() {
        }

        /// <summary>
        /// Copies every field. Sharing propertyId_ is harmless because strings are immutable. The
        /// unknown-field set is cloned so the two instances do not share one mutable set.
        /// </summary>
        public MarkerSeriesOutputConfig(MarkerSeriesOutputConfig other) : this() {
            propertyId_ = other.propertyId_;
            isEnabled_ = other.isEnabled_;
            lineColorArgb_ = other.lineColorArgb_;
            lineThickness_ = other.lineThickness_;
            markerSize_ = other.markerSize_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        public MarkerSeriesOutputConfig Clone() {
            return new MarkerSeriesOutputConfig(this);
        }
        #endregion

        #region Properties
        public const int PropertyIdFieldNumber = 1;
        private string propertyId_ = "";
        public string PropertyId {
            get { return propertyId_; }
            // Null throws. An absent id is the empty string, which is also the default that
            // serialization skips.
            set { propertyId_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int IsEnabledFieldNumber = 2;
        private bool isEnabled_;
        public bool IsEnabled {
            get { return isEnabled_; }
            set { isEnabled_ = value; }
        }

        public const int LineColorArgbFieldNumber = 3;
        private uint lineColorArgb_;
        /// <summary>
        /// Packed ARGB representation of the line color (uint32).
        /// </summary>
        public uint LineColorArgb {
            get { return lineColorArgb_; }
            set { lineColorArgb_ = value; }
        }

        public const int LineThicknessFieldNumber = 4;
        private int lineThickness_;
        public int LineThickness {
            get { return lineThickness_; }
            set { lineThickness_ = value; }
        }

        public const int MarkerSizeFieldNumber = 5;
        /// <summary>
        /// Zero is the default and is not written. The parser casts the raw integer, so a number
        /// outside the declared members still survives a round trip.
        /// </summary>
        private Metadata.Types.MarkerSize markerSize_;
        public Metadata.Types.MarkerSize MarkerSize {
            get { return markerSize_; }
            set { markerSize_ = value; }
        }
        #endregion

        #region Equals / GetHashCode / ToString
        public override bool Equals(object other) {
            return Equals(other as MarkerSeriesOutputConfig);
        }
        public bool Equals(MarkerSeriesOutputConfig other) {
            if (other == null) return false;
            if (ReferenceEquals(other, this)) return true;
            if (PropertyId != other.PropertyId) return false;
            if (IsEnabled != other.IsEnabled) return false;
            if (LineColorArgb != other.LineColorArgb) return false;
            if (LineThickness != other.LineThickness) return false;
            if (MarkerSize != other.MarkerSize) return false;
            // Uses static object.Equals, so two null unknown-field sets compare equal without
            // dereferencing either one.
            return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Starts at 1 and XORs in only the non-default fields, so an all-default instance hashes
        /// to 1. Equal instances hold equal values, so their hashes match.
        /// </summary>
        public override int GetHashCode() {
            int hash = 1;
            if (PropertyId.Length != 0) hash ^= PropertyId.GetHashCode();
            if (IsEnabled) hash ^= IsEnabled.GetHashCode();
            if (LineColorArgb != 0) hash ^= LineColorArgb.GetHashCode();
            if (LineThickness != 0) hash ^= LineThickness.GetHashCode();
            if (MarkerSize != 0) hash ^= MarkerSize.GetHashCode();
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
        /// Each raw tag is (field number &lt;&lt; 3) | wire type. Tag 10 is field 1 as
        /// length-delimited data, and tags 16, 24, 32 and 40 are fields 2 to 5 as varints. Default
        /// values are skipped, so a reader sees them as unset and falls back to the same default.
        /// </summary>
        void IBufferMessage.InternalWriteTo(ref WriteContext output) {
            if (PropertyId.Length != 0) {
                output.WriteRawTag(10);
                output.WriteString(PropertyId);
            }
            if (IsEnabled != false) {
                output.WriteRawTag(16);
                output.WriteBool(IsEnabled);
            }
            if (LineColorArgb != 0) {
                output.WriteRawTag(24);
                output.WriteUInt32(LineColorArgb);
            }
            if (LineThickness != 0) {
                output.WriteRawTag(32);
                output.WriteInt32(LineThickness);
            }
            // The enum goes out as its int value. A negative value is sign-extended and takes 10
            // bytes as a varint.
            if (MarkerSize != 0) {
                output.WriteRawTag(40);
                output.WriteEnum((int)MarkerSize);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        /// <summary>
        /// Must sum exactly what InternalWriteTo emits: one tag byte plus the payload for each
        /// present field. For example, LineThickness 300 costs 1 + 2 = 3 bytes, because 300 needs
        /// nine bits and a varint carries seven per byte.
        /// </summary>
        public int CalculateSize() {
            int size = 0;
            if (PropertyId.Length != 0) {
                size += 1 + CodedOutputStream.ComputeStringSize(PropertyId);
            }
            if (IsEnabled != false) {
                size += 1 + CodedOutputStream.ComputeBoolSize(IsEnabled);
            }
            if (LineColorArgb != 0) {
                size += 1 + CodedOutputStream.ComputeUInt32Size(LineColorArgb);
            }
            if (LineThickness != 0) {
                size += 1 + CodedOutputStream.ComputeInt32Size(LineThickness);
            }
            if (MarkerSize != 0) {
                size += 1 + CodedOutputStream.ComputeEnumSize((int)MarkerSize);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        /// <summary>
        /// Copies only the other instance's non-default values, so a merge can never reset a field
        /// here back to "", false or 0. The two unknown-field sets are combined.
        /// </summary>
        public void MergeFrom(MarkerSeriesOutputConfig other) {
            if (other == null) {
                return;
            }
            if (other.PropertyId.Length != 0) {
                PropertyId = other.PropertyId;
            }
            if (other.IsEnabled != false) {
                IsEnabled = other.IsEnabled;
            }
            if (other.LineColorArgb != 0) {
                LineColorArgb = other.LineColorArgb;
            }
            if (other.LineThickness != 0) {
                LineThickness = other.LineThickness;
            }
            if (other.MarkerSize != 0) {
                MarkerSize = other.MarkerSize;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(CodedInputStream input) {
            input.ReadRawMessage(this);
        }

        /// <summary>
        /// ReadTag returns 0 at the end of the input, which ends the loop. A repeated tag
        /// overwrites the earlier value, so the last occurrence wins. An unrecognized tag,
        /// including a known field number with an unexpected wire type, is stored instead of
        /// dropped.
        /// </summary>
        void IBufferMessage.InternalMergeFrom(ref ParseContext input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                switch (tag) {
                    case 10: PropertyId = input.ReadString(); break;
                    case 16: IsEnabled = input.ReadBool(); break;
                    case 24: LineColorArgb = input.ReadUInt32(); break;
                    case 32: LineThickness = input.ReadInt32(); break;
                    case 40: MarkerSize = (Metadata.Types.MarkerSize)input.ReadEnum(); break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
        #endregion
    }
}
