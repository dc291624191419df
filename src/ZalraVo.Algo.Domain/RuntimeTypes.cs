/*
 * Two protobuf messages, one for trade history and one for trigger history, each carry an optional
 * start and end bound in ticks and an integer options bitmask. Each bound is stored as a nullable
 * long and sent as a wrapped Int64 value, so "unset" and "zero" stay distinct on the wire. From,
 * To and Options convert the raw fields to UtcTicks and HistoryRequestOptions. InternalWriteTo,
 * CalculateSize and InternalMergeFrom use the same tags and the same null-or-zero rules, so they
 * must be changed together. Fields with tags the class does not know are kept and written back
 * unchanged.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace ZalraVo.Algo.Domain
{
    /// <summary>
    /// Request for trade history over an optional tick range, with option flags; built directly,
    /// through the copy constructor, or through Parser.
    /// </summary>
    public sealed class TradeHistoryRequest : pb::IMessage<TradeHistoryRequest>
    , pb::IBufferMessage
    {
        /// <summary>
        /// One shared parser whose factory creates an empty request for each message it reads.
        /// </summary>
        private readonly static pb::MessageParser<TradeHistoryRequest> _parser = new pb::MessageParser<TradeHistoryRequest>(() => new TradeHistoryRequest());
        /// <summary>
        /// Holds fields whose tags InternalMergeFrom does not recognise, so that WriteTo can emit
        /// them again; it stays null until the first such field is read.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static pb::MessageParser<TradeHistoryRequest> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static pbr::MessageDescriptor Descriptor {
          // Position of this message in the reflection file's list of message types; it must match
          // the order used there.
          get { return global::ZalraVo.Algo.Domain.RuntimeTradeReflection.Descriptor.MessageTypes[21]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public TradeHistoryRequest() {
        }

        /// <summary>
        /// Copies both nullable bounds and the bitmask, and clones the unknown-field set, so later
        /// merges into either instance do not reach the other.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public TradeHistoryRequest(TradeHistoryRequest other) : this() {
          FromTicks = other.FromTicks;
          ToTicks = other.ToTicks;
          optionsBitmask_ = other.optionsBitmask_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public TradeHistoryRequest Clone() {
          return new TradeHistoryRequest(this);
        }

        /// <summary>Field number for the "fromTicks" field.</summary>
        public const int FromTicksFieldNumber = 1;
        /// <summary>
        /// Tag 10 is field 1 with wire type 2 (length-delimited), since 1 &lt;&lt; 3 | 2 = 10; the
        /// value is written as a wrapped Int64 message.
        /// </summary>
        private static readonly pb::FieldCodec<long?> _single_fromTicks_codec = pb::FieldCodec.ForStructWrapper<long>(10);
        /// <summary>
        /// Null means the lower bound is absent; this is different from a bound of zero ticks.
        /// </summary>
        private long? fromTicks_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public long? FromTicks {
          get { return fromTicks_; }
          set {
            fromTicks_ = value;
          }
        }

        /// <summary>Field number for the "toTicks" field.</summary>
        public const int ToTicksFieldNumber = 2;
        private static readonly pb::FieldCodec<long?> _single_toTicks_codec = pb::FieldCodec.ForStructWrapper<long>(18);
        private long? toTicks_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public long? ToTicks {
          get { return toTicks_; }
          set {
            toTicks_ = value;
          }
        }

        /// <summary>Field number for the "optionsBitmask" field.</summary>
        public const int OptionsBitmaskFieldNumber = 3;
        /// <summary>
        /// A plain int field, so zero counts as unset and is not serialized.
        /// </summary>
        private int optionsBitmask_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int OptionsBitmask {
          get { return optionsBitmask_; }
          set {
            optionsBitmask_ = value;
          }
        }

        /// <summary>
        /// Container for nested types declared in the TradeHistoryRequest message type.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static class Types {
          /// <summary>
          /// Flag values 1 and 2 occupy separate bits, so both together give a bitmask of 3.
          /// </summary>
          public enum Options {
            [pbr::OriginalName("NO_OPTIONS")] NoOptions = 0,
            [pbr::OriginalName("SKIP_CANCELED")] SkipCanceled = 1,
            [pbr::OriginalName("BACKWARD")] Backward = 2,
          }
        }

        /// <summary>
        /// Converts between the raw tick field and UtcTicks in both directions, keeping null as
        /// null.
        /// </summary>
        public System.Nullable<UtcTicks> From
        {
            get { return FromTicks.ToUtcTicks(); }
            set { FromTicks = value.ToInt64(); }
        }

        public System.Nullable<UtcTicks> To
        {
            get { return ToTicks.ToUtcTicks(); }
            set { ToTicks = value.ToInt64(); }
        }

        /// <summary>
        /// A numeric cast in both directions: a bitmask of 2 reads back as the
        /// HistoryRequestOptions member whose value is 2, and unknown bits pass through unchanged.
        /// </summary>
        public HistoryRequestOptions Options
        {
            get { return (HistoryRequestOptions)OptionsBitmask; }
            set { OptionsBitmask = (int)value; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool Equals(object other) {
          return Equals(other as TradeHistoryRequest);
        }

        /// <summary>
        /// Compares field by field, including unknown fields. The nullable comparisons treat null
        /// and 0 as different, so a request with FromTicks null is not equal to one with FromTicks
        /// 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public bool Equals(TradeHistoryRequest other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (FromTicks != other.FromTicks) return false;
          if (ToTicks != other.ToTicks) return false;
          if (OptionsBitmask != other.OptionsBitmask) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Starts at 1 and XORs in only the fields that are set, matching Equals: two requests that
        /// are equal always produce the same hash.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override int GetHashCode() {
          int hash = 1;
          if (fromTicks_ != null) hash ^= FromTicks.GetHashCode();
          if (toTicks_ != null) hash ^= ToTicks.GetHashCode();
          if (OptionsBitmask != 0) hash ^= OptionsBitmask.GetHashCode();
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
        /// Writes the fields in field-number order and skips unset ones. A bound that is present is
        /// written even when its value is 0, because the wrapper keeps the zero.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (fromTicks_ != null) {
            _single_fromTicks_codec.WriteTagAndValue(ref output, FromTicks);
          }
          if (toTicks_ != null) {
            _single_toTicks_codec.WriteTagAndValue(ref output, ToTicks);
          }
          // Tag 24 is field 3 with wire type 0 (varint), since 3 << 3 = 24.
          if (OptionsBitmask != 0) {
            output.WriteRawTag(24);
            output.WriteInt32(OptionsBitmask);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// Must add up exactly the bytes that InternalWriteTo emits, with the same skip conditions,
        /// because the output buffer is sized from this total.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize() {
          int size = 0;
          if (fromTicks_ != null) {
            size += _single_fromTicks_codec.CalculateSizeWithTag(FromTicks);
          }
          if (toTicks_ != null) {
            size += _single_toTicks_codec.CalculateSizeWithTag(ToTicks);
          }
          if (OptionsBitmask != 0) {
            // The tag takes one byte. For example, a bitmask of 3 costs 1 + 1 = 2 bytes; a
            // negative bitmask is encoded in 10 bytes.
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(OptionsBitmask);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        /// <summary>
        /// Combines another request into this one. A null argument changes nothing, and absent
        /// fields on the other side leave this one unchanged.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(TradeHistoryRequest other) {
          if (other == null) {
            return;
          }
          if (other.fromTicks_ != null) {
            // A zero from the other request replaces only a missing bound. If this bound is 500
            // and the other's is 0, 500 stays; if this bound is null, it becomes 0.
            if (fromTicks_ == null || other.FromTicks != 0) {
              FromTicks = other.FromTicks;
            }
          }
          if (other.toTicks_ != null) {
            if (toTicks_ == null || other.ToTicks != 0) {
              ToTicks = other.ToTicks;
            }
          }
          // Options are copied only when nonzero, so merging cannot clear flags already set here.
          if (other.OptionsBitmask != 0) {
            OptionsBitmask = other.OptionsBitmask;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        /// <summary>
        /// Reads tags until the end of the input (tag 0), assigning known fields and storing any
        /// other field in the unknown set.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              // Unknown tags are kept rather than dropped, so a later write passes them through.
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                long? value = _single_fromTicks_codec.Read(ref input);
                // Uses the same rule as MergeFrom: a decoded 0 fills a missing bound but does not
                // overwrite one that is already set.
                if (fromTicks_ == null || value != 0L) {
                  FromTicks = value;
                }
                break;
              }
              case 18: {
                long? value = _single_toTicks_codec.Read(ref input);
                if (toTicks_ == null || value != 0L) {
                  ToTicks = value;
                }
                break;
              }
              case 24: {
                // Unlike the other two fields, the options value is overwritten on every read,
                // even with 0, so a repeated field 3 leaves the last value read.
                OptionsBitmask = input.ReadInt32();
                break;
              }
            }
          }
        }
    }

    /// <summary>
    /// Request for trigger history with the same field layout, tags and merge rules as
    /// TradeHistoryRequest; only its descriptor index and option names differ.
    /// </summary>
    public sealed class TriggerHistoryRequest : pb::IMessage<TriggerHistoryRequest>
    , pb::IBufferMessage
    {
        private readonly static pb::MessageParser<TriggerHistoryRequest> _parser = new pb::MessageParser<TriggerHistoryRequest>(() => new TriggerHistoryRequest());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static pb::MessageParser<TriggerHistoryRequest> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static pbr::MessageDescriptor Descriptor {
          // Index 26 in the reflection file's message list; it must stay in step with that list.
          get { return global::ZalraVo.Algo.Domain.RuntimeTradeReflection.Descriptor.MessageTypes[26]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public TriggerHistoryRequest() {
        }

        /// <summary>
        /// Copies the bounds and the bitmask and clones the unknown fields, as in the trade
        /// request.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public TriggerHistoryRequest(TriggerHistoryRequest other) : this() {
          FromTicks = other.FromTicks;
          ToTicks = other.ToTicks;
          optionsBitmask_ = other.optionsBitmask_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public TriggerHistoryRequest Clone() {
          return new TriggerHistoryRequest(this);
        }

        /// <summary>Field number for the "fromTicks" field.</summary>
        public const int FromTicksFieldNumber = 1;
        /// <summary>
        /// Field 1 as a wrapped Int64 under tag 10, so a lower bound of zero is still sent.
        /// </summary>
        private static readonly pb::FieldCodec<long?> _single_fromTicks_codec = pb::FieldCodec.ForStructWrapper<long>(10);
        private long? fromTicks_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public long? FromTicks {
          get { return fromTicks_; }
          set {
            fromTicks_ = value;
          }
        }

        /// <summary>Field number for the "toTicks" field.</summary>
        public const int ToTicksFieldNumber = 2;
        private static readonly pb::FieldCodec<long?> _single_toTicks_codec = pb::FieldCodec.ForStructWrapper<long>(18);
        private long? toTicks_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public long? ToTicks {
          get { return toTicks_; }
          set {
            toTicks_ = value;
          }
        }

        /// <summary>Field number for the "optionsBitmask" field.</summary>
        public const int OptionsBitmaskFieldNumber = 3;
        private int optionsBitmask_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int OptionsBitmask {
          get { return optionsBitmask_; }
          set {
            optionsBitmask_ = value;
          }
        }

        /// <summary>
        /// Container for nested types declared in the TriggerHistoryRequest message type.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static class Types {
          /// <summary>
          /// SkipFailed and Backward are separate bits, 1 and 2; the Options property does not use
          /// this enum but casts the bitmask to HistoryRequestOptions.
          /// </summary>
          public enum Options {
            [pbr::OriginalName("NO_OPTIONS")] NoOptions = 0,
            [pbr::OriginalName("SKIP_FAILED")] SkipFailed = 1,
            [pbr::OriginalName("BACKWARD")] Backward = 2,
          }
        }

        public System.Nullable<UtcTicks> From
        {
            get { return FromTicks.ToUtcTicks(); }
            set { FromTicks = value.ToInt64(); }
        }

        public System.Nullable<UtcTicks> To
        {
            get { return ToTicks.ToUtcTicks(); }
            set { ToTicks = value.ToInt64(); }
        }

        /// <summary>
        /// The same numeric cast as in the trade request, so a flag value means the same number in
        /// both requests.
        /// </summary>
        public HistoryRequestOptions Options
        {
            get { return (HistoryRequestOptions)OptionsBitmask; }
            set { OptionsBitmask = (int)value; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool Equals(object other) {
          return Equals(other as TriggerHistoryRequest);
        }

        /// <summary>
        /// Null and zero bounds compare as different, as they do in the trade request.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public bool Equals(TriggerHistoryRequest other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (FromTicks != other.FromTicks) return false;
          if (ToTicks != other.ToTicks) return false;
          if (OptionsBitmask != other.OptionsBitmask) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// XORs only the set fields onto 1, which keeps the hash consistent with Equals.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override int GetHashCode() {
          int hash = 1;
          if (fromTicks_ != null) hash ^= FromTicks.GetHashCode();
          if (toTicks_ != null) hash ^= ToTicks.GetHashCode();
          if (OptionsBitmask != 0) hash ^= OptionsBitmask.GetHashCode();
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
        /// Writes tags 10, 18 and 24 in order, then any unknown fields, skipping null bounds and a
        /// zero bitmask.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (fromTicks_ != null) {
            _single_fromTicks_codec.WriteTagAndValue(ref output, FromTicks);
          }
          if (toTicks_ != null) {
            _single_toTicks_codec.WriteTagAndValue(ref output, ToTicks);
          }
          if (OptionsBitmask != 0) {
            output.WriteRawTag(24);
            output.WriteInt32(OptionsBitmask);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// Must apply the same skip rules as InternalWriteTo so that the computed size matches the
        /// bytes written.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize() {
          int size = 0;
          if (fromTicks_ != null) {
            size += _single_fromTicks_codec.CalculateSizeWithTag(FromTicks);
          }
          if (toTicks_ != null) {
            size += _single_toTicks_codec.CalculateSizeWithTag(ToTicks);
          }
          if (OptionsBitmask != 0) {
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(OptionsBitmask);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        /// <summary>
        /// Null input is ignored, and only fields that are present on the other request are taken.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(TriggerHistoryRequest other) {
          if (other == null) {
            return;
          }
          if (other.fromTicks_ != null) {
            // A bound of 0 from the other request replaces only a null bound, so an existing
            // nonzero bound survives the merge.
            if (fromTicks_ == null || other.FromTicks != 0) {
              FromTicks = other.FromTicks;
            }
          }
          if (other.toTicks_ != null) {
            if (toTicks_ == null || other.ToTicks != 0) {
              ToTicks = other.ToTicks;
            }
          }
          if (other.OptionsBitmask != 0) {
            OptionsBitmask = other.OptionsBitmask;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        /// <summary>
        /// Parses until tag 0 is read; each tag not in the switch goes to the unknown-field set.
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
                long? value = _single_fromTicks_codec.Read(ref input);
                // The null-or-nonzero check keeps a bound that was already set when a later
                // occurrence of the field decodes to 0.
                if (fromTicks_ == null || value != 0L) {
                  FromTicks = value;
                }
                break;
              }
              case 18: {
                long? value = _single_toTicks_codec.Read(ref input);
                if (toTicks_ == null || value != 0L) {
                  ToTicks = value;
                }
                break;
              }
              case 24: {
                // Assigned unconditionally, so the last options value read wins, 0 included.
                OptionsBitmask = input.ReadInt32();
                break;
              }
            }
          }
        }
    }
}
