/*
 * Defines two protocol buffer messages for drawing levels. DrawableLevelPropsInfo holds one
 * level's value plus optional styling: text, ARGB color, line thickness, line style, font family
 * and font size. DrawableObjectLevelsList holds an ordered list of such levels together with
 * list-wide defaults. Both messages serialize through Google.Protobuf's buffer path: WriteTo and
 * CalculateSize walk the same fields in field-number order, and MergeFrom over a stream reads tag
 * by tag, keeping unrecognized fields in an unknown-field set that is written back out. Optional
 * fields use nullable wrapper codecs, so null means absent and is not written, while a present 0
 * or empty string is written.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
#endregion
namespace ZalraVo.Algo.Domain {

  #region Messages
  /// <summary>
  /// One level's properties. Value is a plain double that is left off the wire when it equals 0;
  /// every other field is nullable, so an unset style can be told apart from a zero or empty one.
  /// </summary>
  public sealed class DrawableLevelPropsInfo : pb::IMessage<DrawableLevelPropsInfo>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser. Its factory builds an empty instance, so every nullable field starts null and
    /// Value starts at 0 before the stream is read.
    /// </summary>
    private static readonly pb::MessageParser<DrawableLevelPropsInfo> _parser = new pb::MessageParser<DrawableLevelPropsInfo>(() => new DrawableLevelPropsInfo());
    /// <summary>
    /// Holds fields read with tags this class does not handle, so MergeFrom, WriteTo,
    /// CalculateSize, Equals and the hash carry them along. It stays null until the first such
    /// field is read or merged.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<DrawableLevelPropsInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 9 selects this message from the file descriptor's message list. It must match the
      // message's position there, or reflection and the JSON formatter would use another message's
      // layout.
      get { return global::ZalraVo.Algo.Domain.DrawableReflection.Descriptor.MessageTypes[9]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public DrawableLevelPropsInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public DrawableLevelPropsInfo(DrawableLevelPropsInfo other) : this() {
      // Fields are copied one by one. Doubles and nullable uints are values and strings are
      // immutable, so only the line-style wrapper message needs Clone to avoid being shared with
      // the source.
      value_ = other.value_;
      Text = other.Text;
      ColorArgb = other.ColorArgb;
      LineThickness = other.LineThickness;
      lineStyleWrapper_ = other.lineStyleWrapper_ != null ? other.lineStyleWrapper_.Clone() : null;
      FontFamily = other.FontFamily;
      FontSize = other.FontSize;
      // The unknown-field set is cloned rather than shared with the source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public DrawableLevelPropsInfo Clone() {
      return new DrawableLevelPropsInfo(this);
    }

    /// <summary>Field number for the "Value" field.</summary>
    public const int ValueFieldNumber = 1;
    private double value_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public double Value {
      get { return value_; }
      set {
        value_ = value;
      }
    }

    /// <summary>Field number for the "Text" field.</summary>
    public const int TextFieldNumber = 2;
    /// <summary>
    /// Codec for the string wrapper. 18 is the tag for field 2 with the length-delimited wire type,
    /// (2 &lt;&lt; 3) | 2, and a null string counts as absent.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_text_codec = pb::FieldCodec.ForClassWrapper<string>(18U);
    private string text_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Text {
      get { return text_; }
      set {
        text_ = value;
      }
    }

    /// <summary>Field number for the "ColorArgb" field.</summary>
    public const int ColorArgbFieldNumber = 3;
    /// <summary>
    /// Tag 26 is field 3, length-delimited, because the uint travels inside a wrapper message
    /// rather than as a bare varint.
    /// </summary>
    private static readonly pb::FieldCodec<uint?> _single_colorArgb_codec = pb::FieldCodec.ForStructWrapper<uint>(26U);
    private uint? colorArgb_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint? ColorArgb {
      get { return colorArgb_; }
      set {
        colorArgb_ = value;
      }
    }

    /// <summary>Field number for the "LineThickness" field.</summary>
    public const int LineThicknessFieldNumber = 4;
    private static readonly pb::FieldCodec<uint?> _single_lineThickness_codec = pb::FieldCodec.ForStructWrapper<uint>(34U);
    private uint? lineThickness_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint? LineThickness {
      get { return lineThickness_; }
      set {
        lineThickness_ = value;
      }
    }

    /// <summary>Field number for the "LineStyleWrapper" field.</summary>
    public const int LineStyleWrapperFieldNumber = 5;
    /// <summary>
    /// The line style travels in its own wrapper message; null means no style was set.
    /// </summary>
    private global::ZalraVo.Algo.Domain.LineStyleWrapper lineStyleWrapper_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::ZalraVo.Algo.Domain.LineStyleWrapper LineStyleWrapper {
      get { return lineStyleWrapper_; }
      set {
        lineStyleWrapper_ = value;
      }
    }

    /// <summary>
    ///redirected
    /// </summary>
    public global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle? LineStyle {
      // Convenience view over LineStyleWrapper. Reading unwraps it or returns null. Assigning a
      // value installs a new wrapper rather than mutating the old one, and assigning null removes
      // the wrapper.
      get { return lineStyleWrapper_ == null ? (global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle?) null : lineStyleWrapper_.Value; }
      set {
        lineStyleWrapper_ = value == null ? null : new global::ZalraVo.Algo.Domain.LineStyleWrapper { Value = value.Value };
      }
    }

    /// <summary>Field number for the "FontFamily" field.</summary>
    public const int FontFamilyFieldNumber = 6;
    private static readonly pb::FieldCodec<string> _single_fontFamily_codec = pb::FieldCodec.ForClassWrapper<string>(50U);
    private string fontFamily_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string FontFamily {
      get { return fontFamily_; }
      set {
        fontFamily_ = value;
      }
    }

    /// <summary>Field number for the "FontSize" field.</summary>
    public const int FontSizeFieldNumber = 7;
    private static readonly pb::FieldCodec<uint?> _single_fontSize_codec = pb::FieldCodec.ForStructWrapper<uint>(58U);
    private uint? fontSize_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint? FontSize {
      get { return fontSize_; }
      set {
        fontSize_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as DrawableLevelPropsInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(DrawableLevelPropsInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Doubles compare bitwise. Two NaNs with the same bits are therefore equal, while 0.0 and
      // -0.0 are not, unlike with the == operator.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Value, other.Value)) return false;
      if (Text != other.Text) return false;
      if (ColorArgb != other.ColorArgb) return false;
      if (LineThickness != other.LineThickness) return false;
      // Wrappers compare by content through their own Equals, and two null wrappers are equal.
      if (!object.Equals(LineStyleWrapper, other.LineStyleWrapper)) return false;
      if (FontFamily != other.FontFamily) return false;
      if (FontSize != other.FontSize) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // Fields in their absent state (0 for Value, null for the rest) are skipped, so a message
      // with nothing set hashes to 1.
      if (Value != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Value);
      if (text_ != null) hash ^= Text.GetHashCode();
      if (colorArgb_ != null) hash ^= ColorArgb.GetHashCode();
      if (lineThickness_ != null) hash ^= LineThickness.GetHashCode();
      if (lineStyleWrapper_ != null) hash ^= LineStyleWrapper.GetHashCode();
      if (fontFamily_ != null) hash ^= FontFamily.GetHashCode();
      if (fontSize_ != null) hash ^= FontSize.GetHashCode();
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
      // Goes through the buffer-based writer, which calls InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (Value != 0D) {
        // Tag 9 is field 1 with the 64-bit wire type; the double follows as eight little-endian
        // bytes.
        output.WriteRawTag(9);
        output.WriteDouble(Value);
      }
      if (text_ != null) {
        _single_text_codec.WriteTagAndValue(ref output, Text);
      }
      if (colorArgb_ != null) {
        _single_colorArgb_codec.WriteTagAndValue(ref output, ColorArgb);
      }
      if (lineThickness_ != null) {
        _single_lineThickness_codec.WriteTagAndValue(ref output, LineThickness);
      }
      // Tag 42 is field 5, length-delimited. WriteMessage writes the wrapper's size before its
      // bytes.
      if (lineStyleWrapper_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(LineStyleWrapper);
      }
      if (fontFamily_ != null) {
        _single_fontFamily_codec.WriteTagAndValue(ref output, FontFamily);
      }
      if (fontSize_ != null) {
        _single_fontSize_codec.WriteTagAndValue(ref output, FontSize);
      }
      // Unknown fields are written after all known fields, so a parse-and-write round trip keeps
      // them.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Value != 0D) {
        // One tag byte plus the fixed eight bytes of a double. Every branch here must agree with
        // the matching write in InternalWriteTo, because callers such as ToByteArray size their
        // buffer from this total.
        size += 1 + 8;
      }
      if (text_ != null) {
        size += _single_text_codec.CalculateSizeWithTag(Text);
      }
      if (colorArgb_ != null) {
        size += _single_colorArgb_codec.CalculateSizeWithTag(ColorArgb);
      }
      if (lineThickness_ != null) {
        size += _single_lineThickness_codec.CalculateSizeWithTag(LineThickness);
      }
      if (lineStyleWrapper_ != null) {
        // One byte for tag 42, plus the wrapper's length prefix and body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(LineStyleWrapper);
      }
      if (fontFamily_ != null) {
        size += _single_fontFamily_codec.CalculateSizeWithTag(FontFamily);
      }
      if (fontSize_ != null) {
        size += _single_fontSize_codec.CalculateSizeWithTag(FontSize);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(DrawableLevelPropsInfo other) {
      // Merging null changes nothing.
      if (other == null) {
        return;
      }
      // Value overwrites only when other's value is nonzero, so 2.5 merged with 0 stays 2.5.
      if (other.Value != 0D) {
        Value = other.Value;
      }
      if (other.text_ != null) {
        // A present text from other replaces this one unless this one is already set and other's
        // is empty. Merging "" into "High" keeps "High", while merging "" into an unset field sets
        // it to "".
        if (text_ == null || other.Text != "") {
          Text = other.Text;
        }
      }
      if (other.colorArgb_ != null) {
        // Same rule for the nullable uints: a ColorArgb of 5 merged with a present 0 stays 5, but
        // an unset ColorArgb becomes 0.
        if (colorArgb_ == null || other.ColorArgb != 0) {
          ColorArgb = other.ColorArgb;
        }
      }
      if (other.lineThickness_ != null) {
        if (lineThickness_ == null || other.LineThickness != 0) {
          LineThickness = other.LineThickness;
        }
      }
      if (other.lineStyleWrapper_ != null) {
        if (lineStyleWrapper_ == null) {
          LineStyleWrapper = new global::ZalraVo.Algo.Domain.LineStyleWrapper();
        }
        // The line style merges into the existing wrapper instead of replacing it. An empty
        // wrapper is created first when this side has none.
        LineStyleWrapper.MergeFrom(other.LineStyleWrapper);
      }
      if (other.fontFamily_ != null) {
        if (fontFamily_ == null || other.FontFamily != "") {
          FontFamily = other.FontFamily;
        }
      }
      if (other.fontSize_ != null) {
        if (fontSize_ == null || other.FontSize != 0) {
          FontSize = other.FontSize;
        }
      }
      // Unknown fields from both messages are combined.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Reads tags until ReadTag returns 0 at the end of this message's data. Each case matches a
      // full tag, so a known field number that arrives with another wire type falls to default and
      // is kept as unknown.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            // A later occurrence of field 1 replaces an earlier one, even when the later value is
            // 0.
            Value = input.ReadDouble();
            break;
          }
          case 18: {
            string value = _single_text_codec.Read(ref input);
            // Same rule as MergeFrom(other): an empty string read from the stream does not replace
            // text already set, so occurrences "A" then "" leave "A".
            if (text_ == null || value != "") {
              Text = value;
            }
            break;
          }
          case 26: {
            uint? value = _single_colorArgb_codec.Read(ref input);
            if (colorArgb_ == null || value != 0) {
              ColorArgb = value;
            }
            break;
          }
          case 34: {
            uint? value = _single_lineThickness_codec.Read(ref input);
            if (lineThickness_ == null || value != 0) {
              LineThickness = value;
            }
            break;
          }
          case 42: {
            // Repeated occurrences of field 5 merge into one wrapper rather than replacing it.
            if (lineStyleWrapper_ == null) {
              LineStyleWrapper = new global::ZalraVo.Algo.Domain.LineStyleWrapper();
            }
            input.ReadMessage(LineStyleWrapper);
            break;
          }
          case 50: {
            string value = _single_fontFamily_codec.Read(ref input);
            if (fontFamily_ == null || value != "") {
              FontFamily = value;
            }
            break;
          }
          case 58: {
            uint? value = _single_fontSize_codec.Read(ref input);
            if (fontSize_ == null || value != 0) {
              FontSize = value;
            }
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// An ordered list of levels plus defaults for the whole list. Unlike the level message, three
  /// defaults are plain scalars with no presence, and their constructor-set values are in place
  /// before any parse.
  /// </summary>
  public sealed class DrawableObjectLevelsList : pb::IMessage<DrawableObjectLevelsList>, pb::IBufferMessage {
    /// <summary>
    /// The factory goes through the parameterless constructor, so parsed instances start from the
    /// OnConstruction defaults and only fields found on the wire change them.
    /// </summary>
    private static readonly pb::MessageParser<DrawableObjectLevelsList> _parser = new pb::MessageParser<DrawableObjectLevelsList>(() => new DrawableObjectLevelsList());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<DrawableObjectLevelsList> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::ZalraVo.Algo.Domain.DrawableReflection.Descriptor.MessageTypes[10]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// The initializer runs for every constructor, including the count constructor that does not
    /// chain to this().
    /// </summary>
    private readonly pbc::RepeatedField<global::ZalraVo.Algo.Domain.DrawableLevelPropsInfo> levels_ = new pbc::RepeatedField<global::ZalraVo.Algo.Domain.DrawableLevelPropsInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public DrawableObjectLevelsList() {
      OnConstruction();
    }

      /// <summary>
      /// Builds a list of cnt empty levels, each with Value 0 and every styling field unset. A cnt
      /// of 0 or less gives an empty list, and the same defaults are set as in the parameterless
      /// constructor.
      /// </summary>
      public DrawableObjectLevelsList(int cnt)
      {
          OnConstruction();

          for (int i = 0; i < cnt; i++)
              Levels.Add(new DrawableLevelPropsInfo());
      }

      public int Count => Levels.Count;

      /// <summary>
      /// Read-only indexer over Levels. It returns the stored level object itself, so changing that
      /// level's properties changes this list.
      /// </summary>
      public DrawableLevelPropsInfo this[int index] => Levels[index];

    /// <summary>
    /// Seeds the list-wide defaults: the color constant, thickness 1, Solid style, Arial and font
    /// size 10. The parameterless and count constructors run it first, so parsing and copying start
    /// from these values.
    /// </summary>
    private void OnConstruction() {
      DefaultColorArgb = 4278222848U;
      DefaultLineThickness = 1U;
      DefaultLineStyle = global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle.Solid;
      DefaultFontFamily = "Arial";
      DefaultFontSize = 10U;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public DrawableObjectLevelsList(DrawableObjectLevelsList other) : this() {
      // levels_ is readonly but may still be assigned in a constructor. The clone gives the copy
      // its own list and its own level messages.
      levels_ = other.levels_.Clone();
      DefaultColorArgb = other.DefaultColorArgb;
      defaultLineThickness_ = other.defaultLineThickness_;
      defaultLineStyle_ = other.defaultLineStyle_;
      DefaultFontFamily = other.DefaultFontFamily;
      defaultFontSize_ = other.defaultFontSize_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public DrawableObjectLevelsList Clone() {
      return new DrawableObjectLevelsList(this);
    }

    /// <summary>Field number for the "Levels" field.</summary>
    public const int LevelsFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1, length-delimited; each level is written as its own tagged message.
    /// </summary>
    private static readonly pb::FieldCodec<global::ZalraVo.Algo.Domain.DrawableLevelPropsInfo> _repeated_levels_codec
        = pb::FieldCodec.ForMessage(10, global::ZalraVo.Algo.Domain.DrawableLevelPropsInfo.Parser);
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::ZalraVo.Algo.Domain.DrawableLevelPropsInfo> Levels {
      get { return levels_; }
    }

    /// <summary>Field number for the "DefaultColorArgb" field.</summary>
    public const int DefaultColorArgbFieldNumber = 2;
    private static readonly pb::FieldCodec<uint?> _single_defaultColorArgb_codec = pb::FieldCodec.ForStructWrapper<uint>(18U);
    /// <summary>
    /// Nullable like the level fields, so a present color of 0 is kept apart from no color.
    /// </summary>
    private uint? defaultColorArgb_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint? DefaultColorArgb {
      get { return defaultColorArgb_; }
      set {
        defaultColorArgb_ = value;
      }
    }

    /// <summary>Field number for the "DefaultLineThickness" field.</summary>
    public const int DefaultLineThicknessFieldNumber = 3;
    private uint defaultLineThickness_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint DefaultLineThickness {
      get { return defaultLineThickness_; }
      set {
        defaultLineThickness_ = value;
      }
    }

    /// <summary>Field number for the "DefaultLineStyle" field.</summary>
    public const int DefaultLineStyleFieldNumber = 4;
    private global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle defaultLineStyle_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle DefaultLineStyle {
      get { return defaultLineStyle_; }
      set {
        defaultLineStyle_ = value;
      }
    }

    /// <summary>Field number for the "DefaultFontFamily" field.</summary>
    public const int DefaultFontFamilyFieldNumber = 5;
    private static readonly pb::FieldCodec<string> _single_defaultFontFamily_codec = pb::FieldCodec.ForClassWrapper<string>(42U);
    private string defaultFontFamily_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string DefaultFontFamily {
      get { return defaultFontFamily_; }
      set {
        defaultFontFamily_ = value;
      }
    }

    /// <summary>Field number for the "DefaultFontSize" field.</summary>
    public const int DefaultFontSizeFieldNumber = 6;
    private uint defaultFontSize_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint DefaultFontSize {
      get { return defaultFontSize_; }
      set {
        defaultFontSize_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as DrawableObjectLevelsList);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(DrawableObjectLevelsList other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Levels compare element by element in order, using each level's Equals.
      if(!levels_.Equals(other.levels_)) return false;
      if (DefaultColorArgb != other.DefaultColorArgb) return false;
      if (DefaultLineThickness != other.DefaultLineThickness) return false;
      if (DefaultLineStyle != other.DefaultLineStyle) return false;
      if (DefaultFontFamily != other.DefaultFontFamily) return false;
      if (DefaultFontSize != other.DefaultFontSize) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= levels_.GetHashCode();
      if (defaultColorArgb_ != null) hash ^= DefaultColorArgb.GetHashCode();
      // A zero thickness and the Solid style are skipped in the hash. This still agrees with
      // Equals, because equal lists skip the same terms.
      if (DefaultLineThickness != 0) hash ^= DefaultLineThickness.GetHashCode();
      if (DefaultLineStyle != global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle.Solid) hash ^= DefaultLineStyle.GetHashCode();
      if (defaultFontFamily_ != null) hash ^= DefaultFontFamily.GetHashCode();
      if (DefaultFontSize != 0) hash ^= DefaultFontSize.GetHashCode();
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
      // Each level is written with tag 10 and a length prefix; an empty list writes nothing.
      levels_.WriteTo(ref output, _repeated_levels_codec);
      if (defaultColorArgb_ != null) {
        _single_defaultColorArgb_codec.WriteTagAndValue(ref output, DefaultColorArgb);
      }
      // This plain scalar is always written, including 0. A reader parsing into a new instance
      // would otherwise see the constructor's 1 rather than 0.
      {
        output.WriteRawTag(24);
        output.WriteUInt32(DefaultLineThickness);
      }
      // Solid is not written. A parser starts from OnConstruction's Solid, so it still reads Solid
      // back.
      if (DefaultLineStyle != global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle.Solid) {
        output.WriteRawTag(32);
        output.WriteEnum((int) DefaultLineStyle);
      }
      if (defaultFontFamily_ != null) {
        _single_defaultFontFamily_codec.WriteTagAndValue(ref output, DefaultFontFamily);
      }
      if (DefaultFontSize != 0) {
        output.WriteRawTag(48);
        output.WriteUInt32(DefaultFontSize);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      size += levels_.CalculateSize(_repeated_levels_codec);
      if (defaultColorArgb_ != null) {
        size += _single_defaultColorArgb_codec.CalculateSizeWithTag(DefaultColorArgb);
      }
      {
        // Mirrors the unconditional write above: one tag byte plus the varint length of the value,
        // for example 2 bytes for a thickness of 1.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(DefaultLineThickness);
      }
      if (DefaultLineStyle != global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle.Solid) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) DefaultLineStyle);
      }
      if (defaultFontFamily_ != null) {
        size += _single_defaultFontFamily_codec.CalculateSizeWithTag(DefaultFontFamily);
      }
      if (DefaultFontSize != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(DefaultFontSize);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(DrawableObjectLevelsList other) {
      if (other == null) {
        return;
      }
      // Levels from other are appended after this list's own rather than matched by position, so 2
      // levels merged with 3 gives 5.
      levels_.Add(other.levels_);
      // A present color from other always replaces this one, even 0, unlike the rule in the level
      // merge.
      if (other.defaultColorArgb_ != null) {
        {
          DefaultColorArgb = other.DefaultColorArgb;
        }
      }
      // Thickness, style and size overwrite only when other's value is not 0 or Solid, so merging
      // a thickness of 0 into 3 keeps 3.
      if (other.DefaultLineThickness != 0) {
        DefaultLineThickness = other.DefaultLineThickness;
      }
      if (other.DefaultLineStyle != global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle.Solid) {
        DefaultLineStyle = other.DefaultLineStyle;
      }
      if (other.defaultFontFamily_ != null) {
        {
          DefaultFontFamily = other.DefaultFontFamily;
        }
      }
      if (other.DefaultFontSize != 0) {
        DefaultFontSize = other.DefaultFontSize;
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
      // Reads until the end of this message's data; unknown tags go to the unknown-field set.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Each occurrence of tag 10 appends one parsed level, so levels build up in stream
            // order.
            levels_.AddEntriesFrom(ref input, _repeated_levels_codec);
            break;
          }
          case 18: {
            uint? value = _single_defaultColorArgb_codec.Read(ref input);
            // A wrapped value read from the wire, including 0, replaces the constructor's default.
            if (value != null) {
              DefaultColorArgb = value;
            }
            break;
          }
          case 24: {
            // Any value read, including 0, replaces the current thickness.
            DefaultLineThickness = input.ReadUInt32();
            break;
          }
          case 32: {
            // The enum number is cast without a range check, so a number with no named member is
            // stored as it is.
            DefaultLineStyle = (global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle) input.ReadEnum();
            break;
          }
          case 42: {
            string value = _single_defaultFontFamily_codec.Read(ref input);
            if (value != null) {
              // A wrapped value read from the wire, including "", replaces the constructor's default.
              DefaultFontFamily = value;
            }
            break;
          }
          case 48: {
            // Any size read, including 0, replaces the constructor's 10.
            DefaultFontSize = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }
    #endregion
}
