/*
 * Defines three protocol buffer messages for drawn objects: an anchor holding a raw tick time and
 * a price, a list of anchors, and bitmap properties with offsets, size and an optional file path.
 * Each message reads tags into fields in InternalMergeFrom and writes only non-default values in
 * InternalWriteTo. CalculateSize mirrors that output, and MergeFrom copies non-default values from
 * another instance. Unknown tags are kept in _unknownFields and written back out. The anchor and
 * bitmap constructors seed starting values through OnConstruction. Any field absent from the wire
 * leaves that starting value in place after parsing.
 */
using System;
using System.Diagnostics;
using global::Google.Protobuf.Collections;
using global::Google.Protobuf;
using global::Google.Protobuf.Reflection;

namespace ZalraVo.Algo.Domain
{
    public sealed class DrawableAnchorPropsInfo : IMessage<DrawableAnchorPropsInfo>, IEquatable<DrawableAnchorPropsInfo>, IDeepCloneable<DrawableAnchorPropsInfo>, IBufferMessage
    {
        private static readonly MessageParser<DrawableAnchorPropsInfo> _parser = new MessageParser<DrawableAnchorPropsInfo>(() => new DrawableAnchorPropsInfo());

        /// <summary>
        /// Null until an unrecognised tag arrives; every method checks for null before using it.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        public const int TimeRawFieldNumber = 1;
        private long timeRaw_;

        public const int PriceFieldNumber = 2;
        private double price_;

        /// <summary>
        /// Wraps TimeRaw in a UtcTicks. The setter stores the wrapper's Value, so Time and TimeRaw
        /// always read the same field.
        /// </summary>
        public UtcTicks Time
        {
            get { return new UtcTicks(TimeRaw); }
            set { TimeRaw = value.Value; }
        }

        [DebuggerNonUserCode]
        public static MessageParser<DrawableAnchorPropsInfo> Parser => _parser;

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor => DrawableReflection.Descriptor.MessageTypes[6];

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        public DrawableAnchorPropsInfo()
        {
            OnConstruction();
        }

        /// <summary>
        /// Runs from the default constructor, which Parser also uses, so parsing starts with
        /// TimeRaw at UtcTicks.Default.Value. A TimeRaw of 0 is never written, so a zero time reads
        /// back as that default rather than as 0.
        /// </summary>
        private void OnConstruction()
        {
            Price = 0;
            TimeRaw = UtcTicks.Default.Value;
        }

        [DebuggerNonUserCode]
        public DrawableAnchorPropsInfo(DrawableAnchorPropsInfo other) : this()
        {
            timeRaw_ = other.timeRaw_;
            price_ = other.price_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public DrawableAnchorPropsInfo Clone()
        {
            return new DrawableAnchorPropsInfo(this);
        }

        [DebuggerNonUserCode]
        public long TimeRaw
        {
            get { return timeRaw_; }
            set { timeRaw_ = value; }
        }

        [DebuggerNonUserCode]
        public double Price
        {
            get { return price_; }
            set { price_ = value; }
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as DrawableAnchorPropsInfo);
        }

        [DebuggerNonUserCode]
        public bool Equals(DrawableAnchorPropsInfo other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(other, this))
                return true;
            if (TimeRaw != other.TimeRaw) return false;
            // The bitwise comparison treats NaN as equal to NaN and 0.0 as different from -0.0,
            // unlike the == operator.
            if (!ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Price, other.Price)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            if (TimeRaw != 0L) hash ^= TimeRaw.GetHashCode();
            // -0.0 == 0D is true, so a negative-zero price is skipped here, in InternalWriteTo and
            // in MergeFrom, just like zero.
            if (Price != 0D) hash ^= ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Price);
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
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
            if (TimeRaw != 0L)
            {
                // Tag 9 is field 1 with wire type 1 (1<<3|1 = 9), and tag 17 is field 2 in the
                // same way. Both values always take eight bytes regardless of magnitude.
                output.WriteRawTag(9);
                output.WriteSFixed64(TimeRaw);
            }
            if (Price != 0D)
            {
                output.WriteRawTag(17);
                output.WriteDouble(Price);
            }
            if (_unknownFields != null)
                _unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            // Fixed-width fields take one tag byte plus eight data bytes each, so an anchor with
            // both fields set is 18 bytes before unknown fields.
            if (TimeRaw != 0L) size += 1 + 8;
            if (Price != 0D) size += 1 + 8;
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(DrawableAnchorPropsInfo other)
        {
            if (other == null)
                return;
            // Only non-zero values overwrite, so merging in an anchor whose time or price is 0
            // leaves this anchor's value untouched.
            if (other.TimeRaw != 0L) TimeRaw = other.TimeRaw;
            if (other.Price != 0D) Price = other.Price;
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 9:
                        // Only tags 9 and 17 are read as fixed 64-bit values. The same field sent
                        // with another wire type carries a different tag and lands in
                        // _unknownFields.
                        TimeRaw = input.ReadSFixed64();
                        break;
                    case 17:
                        Price = input.ReadDouble();
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }

    public sealed class DrawableObjectAnchorsList : IMessage<DrawableObjectAnchorsList>, IEquatable<DrawableObjectAnchorsList>, IDeepCloneable<DrawableObjectAnchorsList>, IBufferMessage
    {
        private static readonly MessageParser<DrawableObjectAnchorsList> _parser = new MessageParser<DrawableObjectAnchorsList>(() => new DrawableObjectAnchorsList());
        /// <summary>
        /// Codec for field 1 as length-delimited anchor messages (1&lt;&lt;3|2 = 10), shared by
        /// reading, writing and sizing the list.
        /// </summary>
        private static readonly FieldCodec<DrawableAnchorPropsInfo> _repeated_anchors_codec = FieldCodec.ForMessage(10, DrawableAnchorPropsInfo.Parser);

        private UnknownFieldSet _unknownFields;

        public const int AnchorsFieldNumber = 1;
        /// <summary>
        /// The field is readonly, so callers edit the list's contents through Anchors but cannot
        /// replace the list. Only constructors can assign it.
        /// </summary>
        private readonly RepeatedField<DrawableAnchorPropsInfo> anchors_ = new RepeatedField<DrawableAnchorPropsInfo>();

        /// <summary>
        /// Pre-fills the list with cnt anchors, each built through its own OnConstruction; a cnt of
        /// 0 or less leaves the list empty. Parser uses the parameterless constructor, not this
        /// one.
        /// </summary>
        public DrawableObjectAnchorsList(int cnt)
        {
            for (int i = 0; i < cnt; i++)
                Anchors.Add(new DrawableAnchorPropsInfo());
        }

        public int Count => Anchors.Count;
        /// <summary>
        /// Read-only indexer over Anchors; an index outside 0..Count-1 throws from the underlying
        /// RepeatedField.
        /// </summary>
        public DrawableAnchorPropsInfo this[int index] => Anchors[index];

        [DebuggerNonUserCode]
        public static MessageParser<DrawableObjectAnchorsList> Parser => _parser;

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor => DrawableReflection.Descriptor.MessageTypes[7];

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        public DrawableObjectAnchorsList()
        {
        }

        [DebuggerNonUserCode]
        public DrawableObjectAnchorsList(DrawableObjectAnchorsList other) : this()
        {
            // RepeatedField.Clone also clones each message element, so the copy's anchors can be
            // changed without affecting other's.
            anchors_ = other.anchors_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public DrawableObjectAnchorsList Clone()
        {
            return new DrawableObjectAnchorsList(this);
        }

        [DebuggerNonUserCode]
        public RepeatedField<DrawableAnchorPropsInfo> Anchors => anchors_;

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as DrawableObjectAnchorsList);
        }

        [DebuggerNonUserCode]
        public bool Equals(DrawableObjectAnchorsList other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(other, this))
                return true;
            // Lists are equal only when they have the same count and pairwise-equal anchors in the
            // same order.
            if (!anchors_.Equals(other.anchors_)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            // Hashed without a default check; an empty list still yields a stable hash.
            hash ^= anchors_.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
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
            // Writes one tag-10 record per anchor, in list order; an empty list writes nothing.
            anchors_.WriteTo(ref output, _repeated_anchors_codec);
            if (_unknownFields != null)
                _unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            // Sums each anchor's tag, length prefix and body. For example, two anchors with both
            // fields set take 2 × (1 + 1 + 18) = 40 bytes.
            size += anchors_.CalculateSize(_repeated_anchors_codec);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(DrawableObjectAnchorsList other)
        {
            if (other == null)
                return;
            // Appends rather than replaces: merging a 3-anchor list into a 2-anchor one yields 5
            // anchors, with this list's anchors first.
            anchors_.Add(other.anchors_);
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                // Each tag-10 record appends one anchor. Parsing into a list built with the count
                // constructor therefore keeps the pre-filled anchors ahead of the parsed ones.
                if (tag == 10)
                    anchors_.AddEntriesFrom(ref input, _repeated_anchors_codec);
                else
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }
        }
    }

    public sealed class DrawableBitmapPropsInfo : IMessage<DrawableBitmapPropsInfo>, IEquatable<DrawableBitmapPropsInfo>, IDeepCloneable<DrawableBitmapPropsInfo>, IBufferMessage
    {
        private static readonly MessageParser<DrawableBitmapPropsInfo> _parser = new MessageParser<DrawableBitmapPropsInfo>(() => new DrawableBitmapPropsInfo());
        /// <summary>
        /// Codec for field 5 (5&lt;&lt;3|2 = 42) that wraps the string in a nested message. This
        /// lets a null path stay absent while an empty string is still written.
        /// </summary>
        private static readonly FieldCodec<string> _single_filePath_codec = FieldCodec.ForClassWrapper<string>(42);

        private UnknownFieldSet _unknownFields;

        public const int OffsetXFieldNumber = 1;
        private int offsetX_;

        public const int OffsetYFieldNumber = 2;
        private int offsetY_;

        public const int WidthFieldNumber = 3;
        private uint width_;

        public const int HeightFieldNumber = 4;
        private uint height_;

        public const int FilePathFieldNumber = 5;
        /// <summary>
        /// Null means no path is set. Unlike the other fields, an empty string here is a distinct
        /// value that is serialized.
        /// </summary>
        private string filePath_;

        [DebuggerNonUserCode]
        public static MessageParser<DrawableBitmapPropsInfo> Parser => _parser;

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor => DrawableReflection.Descriptor.MessageTypes[12];

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        public DrawableBitmapPropsInfo()
        {
            OnConstruction();
        }

        /// <summary>
        /// Width and Height start at 16. Because 0 is not written, a Width or Height of 0 does not
        /// survive a write and parse: the fresh instance reads back 16.
        /// </summary>
        private void OnConstruction()
        {
            OffsetX = 0;
            OffsetY = 0;
            Width = 16;
            Height = 16;
            FilePath = null;
        }

        [DebuggerNonUserCode]
        public DrawableBitmapPropsInfo(DrawableBitmapPropsInfo other) : this()
        {
            offsetX_ = other.offsetX_;
            offsetY_ = other.offsetY_;
            width_ = other.width_;
            height_ = other.height_;
            // Copies through the property; a null path stays null, so the copy keeps the
            // difference between unset and empty.
            FilePath = other.FilePath;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public DrawableBitmapPropsInfo Clone()
        {
            return new DrawableBitmapPropsInfo(this);
        }

        [DebuggerNonUserCode]
        public int OffsetX
        {
            get { return offsetX_; }
            set { offsetX_ = value; }
        }

        [DebuggerNonUserCode]
        public int OffsetY
        {
            get { return offsetY_; }
            set { offsetY_ = value; }
        }

        [DebuggerNonUserCode]
        public uint Width
        {
            get { return width_; }
            set { width_ = value; }
        }

        [DebuggerNonUserCode]
        public uint Height
        {
            get { return height_; }
            set { height_ = value; }
        }

        [DebuggerNonUserCode]
        public string FilePath
        {
            get { return filePath_; }
            set { filePath_ = value; }
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as DrawableBitmapPropsInfo);
        }

        [DebuggerNonUserCode]
        public bool Equals(DrawableBitmapPropsInfo other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(other, this))
                return true;
            if (OffsetX != other.OffsetX) return false;
            if (OffsetY != other.OffsetY) return false;
            if (Width != other.Width) return false;
            if (Height != other.Height) return false;
            // String != compares by value and accepts null, so a null path and an empty path are
            // unequal.
            if (FilePath != other.FilePath) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            if (OffsetX != 0) hash ^= OffsetX.GetHashCode();
            if (OffsetY != 0) hash ^= OffsetY.GetHashCode();
            if (Width != 0) hash ^= Width.GetHashCode();
            if (Height != 0) hash ^= Height.GetHashCode();
            // Presence is tested by null rather than by length, so an empty path still changes the
            // hash.
            if (filePath_ != null) hash ^= FilePath.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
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
            if (OffsetX != 0)
            {
                output.WriteRawTag(8);
                output.WriteInt32(OffsetX);
            }
            if (OffsetY != 0)
            {
                output.WriteRawTag(16);
                output.WriteInt32(OffsetY);
            }
            if (Width != 0)
            {
                output.WriteRawTag(24);
                // Width and Height are written as unsigned varints. Tags 24 and 32 are fields 3
                // and 4 with wire type 0.
                output.WriteUInt32(Width);
            }
            if (Height != 0)
            {
                output.WriteRawTag(32);
                output.WriteUInt32(Height);
            }
            if (filePath_ != null)
                _single_filePath_codec.WriteTagAndValue(ref output, FilePath);
            if (_unknownFields != null)
                _unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            if (OffsetX != 0) size += 1 + CodedOutputStream.ComputeInt32Size(OffsetX);
            if (OffsetY != 0) size += 1 + CodedOutputStream.ComputeInt32Size(OffsetY);
            if (Width != 0) size += 1 + CodedOutputStream.ComputeUInt32Size(Width);
            if (Height != 0) size += 1 + CodedOutputStream.ComputeUInt32Size(Height);
            // Counts the outer tag and the wrapper's length prefix, so even an empty path adds at
            // least two bytes.
            if (filePath_ != null) size += _single_filePath_codec.CalculateSizeWithTag(FilePath);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(DrawableBitmapPropsInfo other)
        {
            if (other == null)
                return;
            // Zero offsets and sizes in other never overwrite, so a Width or Height of 0 cannot be
            // merged in.
            if (other.OffsetX != 0) OffsetX = other.OffsetX;
            if (other.OffsetY != 0) OffsetY = other.OffsetY;
            if (other.Width != 0) Width = other.Width;
            if (other.Height != 0) Height = other.Height;
            if (other.filePath_ != null)
            {
                // A non-null path from other replaces ours unless ours is already set and other's
                // is empty. Ours "a.png" with other "" stays "a.png", while ours null with other
                // "" becomes "".
                if (filePath_ == null || other.FilePath != "")
                    FilePath = other.FilePath;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            // Tags 8, 16, 24 and 32 are varints for fields 1 to 4. The same fields sent with a
            // different wire type fall through to _unknownFields.
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        OffsetX = input.ReadInt32();
                        break;
                    case 16:
                        OffsetY = input.ReadInt32();
                        break;
                    case 24:
                        Width = input.ReadUInt32();
                        break;
                    case 32:
                        Height = input.ReadUInt32();
                        break;
                    case 42:
                        {
                            string value = _single_filePath_codec.Read(ref input);
                            // Same rule as MergeFrom: an empty path read from the wire fills only
                            // a path that is still null.
                            if (filePath_ == null || value != "")
                                FilePath = value;
                        }
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }
}
