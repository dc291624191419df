/*
 * Two protobuf message classes carry drawing settings: border colour, thickness, style and fill
 * colour for shapes, and angle, scale, deviation, ray, fill, arc, direction and anchor options for
 * special drawings. In each class, WriteTo and MergeFrom(CodedInputStream) hand off to
 * InternalWriteTo and InternalMergeFrom. CalculateSize has to count exactly the bytes those
 * methods write. Nullable fields travel as wrapper messages and are left out when null; plain
 * fields are left out at zero or false, except border thickness, which is always written. Every
 * new instance, parsed ones and copies included, first receives the defaults set in
 * OnConstruction, so an omitted field reads back as that default rather than as zero. Tags that
 * match no case are kept in _unknownFields and written back after the known fields.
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
/// Equals, GetHashCode, CalculateSize, InternalWriteTo, both MergeFrom overloads and the copy
/// constructor each list the same four fields. They stay consistent only while every field is
/// handled in all of them.
/// </summary>
public sealed class DrawableShapePropsInfo : pb::IMessage<DrawableShapePropsInfo>
    , pb::IBufferMessage
{
  /// <summary>
  /// The factory uses the parameterless constructor, so every parsed message starts from the
  /// OnConstruction defaults before any field is read.
  /// </summary>
  private static readonly pb::MessageParser<DrawableShapePropsInfo> _parser = new pb::MessageParser<DrawableShapePropsInfo>(() => new DrawableShapePropsInfo());
  /// <summary>
  /// Holds fields whose tags match no case in InternalMergeFrom, such as anything numbered 4. It
  /// stays null until one is seen and is written back after the known fields.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<DrawableShapePropsInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
    // Index 3 picks this message from the reflection class's list of message types, so it has to
    // match this message's position in that list.
    get { return global::ZalraVo.Algo.Domain.DrawableReflection.Descriptor.MessageTypes[3]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public DrawableShapePropsInfo() {
    OnConstruction();
  }

  /// <summary>
  /// Runs before parsing and before the copy constructor's field copies, so a field absent from the
  /// input keeps these values rather than zero. A null border colour is never written, so a reader
  /// of such a message sees this default instead.
  /// </summary>
  private void OnConstruction() {
    BorderColorArgb = 0xFF008000;
    BorderThickness = 1;
    BorderStyle = global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle.Solid;
    FillColorArgb = null;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public DrawableShapePropsInfo(DrawableShapePropsInfo other) : this() {
    borderColorArgb_ = other.borderColorArgb_;
    borderThickness_ = other.borderThickness_;
    borderStyle_ = other.borderStyle_;
    fillColorArgb_ = other.fillColorArgb_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public DrawableShapePropsInfo Clone() {
    return new DrawableShapePropsInfo(this);
  }

  /// <summary>Field number for the "border_color_argb" field.</summary>
  public const int BorderColorArgbFieldNumber = 1;
  /// <summary>
  /// Tag 10 is field 1 with wire type 2 (1 &lt;&lt; 3 | 2). The value is sent as a length-delimited
  /// wrapper, so an absent value (null) stays distinct from 0.
  /// </summary>
  private static readonly pb::FieldCodec<uint?> _single_borderColorArgb_codec = pb::FieldCodec.ForStructWrapper<uint>(10);
  private uint? borderColorArgb_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint? BorderColorArgb {
    get { return borderColorArgb_; }
    set {
      borderColorArgb_ = value;
    }
  }

  /// <summary>Field number for the "border_thickness" field.</summary>
  public const int BorderThicknessFieldNumber = 2;
  /// <summary>
  /// OnConstruction sets this to 1. Unlike the other fields, it is written even at 0, so a 0 set
  /// here survives a write and parse.
  /// </summary>
  private uint borderThickness_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint BorderThickness {
    get { return borderThickness_; }
    set {
      borderThickness_ = value;
    }
  }

  /// <summary>Field number for the "border_style" field.</summary>
  public const int BorderStyleFieldNumber = 3;
  /// <summary>
  /// The initializer gives the enum's zero value, but OnConstruction replaces it with Solid, so
  /// Solid is what a new instance holds.
  /// </summary>
  private global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle borderStyle_ = default;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle BorderStyle {
    get { return borderStyle_; }
    set {
      borderStyle_ = value;
    }
  }

  /// <summary>Field number for the "fill_color_argb" field.</summary>
  public const int FillColorArgbFieldNumber = 5;
  /// <summary>
  /// Tag 42 is field 5 with wire type 2 (5 &lt;&lt; 3 | 2). No property here uses field number 4.
  /// </summary>
  private static readonly pb::FieldCodec<uint?> _single_fillColorArgb_codec = pb::FieldCodec.ForStructWrapper<uint>(42);
  private uint? fillColorArgb_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint? FillColorArgb {
    get { return fillColorArgb_; }
    set {
      fillColorArgb_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as DrawableShapePropsInfo);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(DrawableShapePropsInfo other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // These are lifted nullable comparisons: null equals only null, and a present 0 differs from
    // null.
    if (BorderColorArgb != other.BorderColorArgb) return false;
    if (BorderThickness != other.BorderThickness) return false;
    if (BorderStyle != other.BorderStyle) return false;
    if (FillColorArgb != other.FillColorArgb) return false;
    // Unknown fields count toward equality, so two messages with the same properties but different
    // unrecognised tags are not equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    // Starts at 1 and XORs in only fields that are present or non-zero. Equal messages still hash
    // alike, because Equals compares the same values.
    int hash = 1;
    if (borderColorArgb_ != null) hash ^= BorderColorArgb.GetHashCode();
    if (BorderThickness != 0) hash ^= BorderThickness.GetHashCode();
    if (BorderStyle != 0) hash ^= BorderStyle.GetHashCode();
    if (fillColorArgb_ != null) hash ^= FillColorArgb.GetHashCode();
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
    // Goes through the buffer-based InternalWriteTo below.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // A null border colour is skipped entirely rather than written as a wrapper holding 0.
    if (borderColorArgb_ != null) {
      _single_borderColorArgb_codec.WriteTagAndValue(ref output, BorderColorArgb);
    }
    {
      // 16 is field 2 as a varint (2 << 3). There is no zero check, so the thickness appears in
      // every encoding.
      output.WriteRawTag(16);
      output.WriteUInt32(BorderThickness);
    }
    // A style whose numeric value is 0 is not written, so a reader keeps its own constructor
    // default in its place.
    if (BorderStyle != 0) {
      output.WriteRawTag(24);
      output.WriteEnum((int) BorderStyle);
    }
    if (fillColorArgb_ != null) {
      _single_fillColorArgb_codec.WriteTagAndValue(ref output, FillColorArgb);
    }
    // Unknown fields go last, after all known fields.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    int size = 0;
    // Each condition mirrors InternalWriteTo, so the computed size matches the bytes actually
    // written.
    if (borderColorArgb_ != null) {
      size += _single_borderColorArgb_codec.CalculateSizeWithTag(BorderColorArgb);
    }
    {
      // Every tag here fits in one byte because all field numbers are below 16. For example,
      // thickness 1 costs 1 + 1 = 2 bytes, and thickness 300 costs 1 + 2 = 3, since 300 needs two
      // varint bytes.
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(BorderThickness);
    }
    if (BorderStyle != 0) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) BorderStyle);
    }
    if (fillColorArgb_ != null) {
      size += _single_fillColorArgb_codec.CalculateSizeWithTag(FillColorArgb);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  /// <summary>
  /// A present border colour from other, including 0, replaces this one; a wrapped fill colour
  /// of 0 only fills an empty slot. Thickness and style copy over only when non-zero,
  /// so a merge never resets them to 0.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(DrawableShapePropsInfo other) {
    if (other == null) {
      return;
    }
    if (other.borderColorArgb_ != null) {
      {
        BorderColorArgb = other.BorderColorArgb;
      }
    }
    // Because of this check, this merge never carries a thickness of 0 across, whereas parsing a 0
    // from the wire in case 16 does set it.
    if (other.BorderThickness != 0) {
      BorderThickness = other.BorderThickness;
    }
    if (other.BorderStyle != 0) {
      BorderStyle = other.BorderStyle;
    }
    if (other.fillColorArgb_ != null) {
      // Example: if this fill is 5 and other's is 0, this keeps 5; if this fill is null, it takes
      // other's 0.
      if (fillColorArgb_ == null || other.FillColorArgb != 0) {
        FillColorArgb = other.FillColorArgb;
      }
    }
    // UnknownFieldSet.MergeFrom returns the combined set, which is why the result is assigned
    // back.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    // Parsing merges into the current values rather than resetting them, so fields absent from the
    // input keep whatever this instance already held.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop. Repeated tags are applied in
    // order, so for most fields the last one wins.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Any other tag is stored rather than dropped. This covers field 4 and also a known
          // field number sent with a different wire type, since that changes the tag.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          uint? value = _single_borderColorArgb_codec.Read(ref input);
          // Same rule as MergeFrom: a decoded border colour, including 0, replaces the existing one.
          {
            BorderColorArgb = value;
          }
          break;
        }
        case 16: {
          BorderThickness = input.ReadUInt32();
          break;
        }
        case 24: {
          // Writes the backing field directly. The cast keeps any integer, so a number with no
          // named LineStyle member is stored as it is.
          borderStyle_ = (global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle) input.ReadEnum();
          break;
        }
        case 42: {
          uint? value = _single_fillColorArgb_codec.Read(ref input);
          // A decoded 0 does not overwrite a fill colour that is already present, but it does fill
          // a null one, which is the state a fresh parse starts from.
          if (fillColorArgb_ == null || value != 0) {
            FillColorArgb = value;
          }
          break;
        }
      }
    }
  }
}

/// <summary>
/// Follows the same message pattern as the shape class. Three nullable doubles are sent as
/// wrappers, and five plain fields are sent only when non-zero or true.
/// </summary>
public sealed class DrawableSpecialPropsInfo : pb::IMessage<DrawableSpecialPropsInfo>
    , pb::IBufferMessage
{
  private static readonly pb::MessageParser<DrawableSpecialPropsInfo> _parser = new pb::MessageParser<DrawableSpecialPropsInfo>(() => new DrawableSpecialPropsInfo());
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<DrawableSpecialPropsInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
    // Index 13 picks this message from the same reflection list of message types, so it has to
    // match this message's position there.
    get { return global::ZalraVo.Algo.Domain.DrawableReflection.Descriptor.MessageTypes[13]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public DrawableSpecialPropsInfo() {
    OnConstruction();
  }

  /// <summary>
  /// Parsed messages and copies start from these enum values; the field initializers below set the
  /// same three values.
  /// </summary>
  private void OnConstruction() {
    RayMode = global::ZalraVo.Algo.Domain.Drawable.Types.LineRayMode.RayNone;
    GannDirection = global::ZalraVo.Algo.Domain.Drawable.Types.GannDirection.UpTrend;
    AnchorPosition = global::ZalraVo.Algo.Domain.Drawable.Types.PositionMode.TopLeft;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public DrawableSpecialPropsInfo(DrawableSpecialPropsInfo other) : this() {
    angle_ = other.angle_;
    scale_ = other.scale_;
    deviation_ = other.deviation_;
    rayMode_ = other.rayMode_;
    fill_ = other.fill_;
    fiboArcsFullEllipse_ = other.fiboArcsFullEllipse_;
    gannDirection_ = other.gannDirection_;
    anchorPosition_ = other.anchorPosition_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public DrawableSpecialPropsInfo Clone() {
    return new DrawableSpecialPropsInfo(this);
  }

  /// <summary>Field number for the "angle" field.</summary>
  public const int AngleFieldNumber = 1;
  /// <summary>
  /// Tags 10, 18 and 26 are fields 1, 2 and 3 with wire type 2 (field &lt;&lt; 3 | 2). Each double
  /// sits in a wrapper, so null stays distinct from 0.
  /// </summary>
  private static readonly pb::FieldCodec<double?> _single_angle_codec = pb::FieldCodec.ForStructWrapper<double>(10);
  private double? angle_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public double? Angle {
    get { return angle_; }
    set {
      angle_ = value;
    }
  }

  /// <summary>Field number for the "scale" field.</summary>
  public const int ScaleFieldNumber = 2;
  private static readonly pb::FieldCodec<double?> _single_scale_codec = pb::FieldCodec.ForStructWrapper<double>(18);
  private double? scale_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public double? Scale {
    get { return scale_; }
    set {
      scale_ = value;
    }
  }

  /// <summary>Field number for the "deviation" field.</summary>
  public const int DeviationFieldNumber = 3;
  private static readonly pb::FieldCodec<double?> _single_deviation_codec = pb::FieldCodec.ForStructWrapper<double>(26);
  private double? deviation_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public double? Deviation {
    get { return deviation_; }
    set {
      deviation_ = value;
    }
  }

  /// <summary>Field number for the "ray_mode" field.</summary>
  public const int RayModeFieldNumber = 10;
  /// <summary>
  /// Fields 10 to 14 use wire type 0, giving tags field &lt;&lt; 3 = 80, 88, 96, 104 and 112. All
  /// of these still fit in one byte.
  /// </summary>
  private global::ZalraVo.Algo.Domain.Drawable.Types.LineRayMode rayMode_ = global::ZalraVo.Algo.Domain.Drawable.Types.LineRayMode.RayNone;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::ZalraVo.Algo.Domain.Drawable.Types.LineRayMode RayMode {
    get { return rayMode_; }
    set {
      rayMode_ = value;
    }
  }

  /// <summary>Field number for the "fill" field.</summary>
  public const int FillFieldNumber = 11;
  /// <summary>
  /// MergeFrom(DrawableSpecialPropsInfo) can only turn this on, while parsing a false from the wire
  /// turns it off.
  /// </summary>
  private bool fill_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Fill {
    get { return fill_; }
    set {
      fill_ = value;
    }
  }

  /// <summary>Field number for the "fibo_arcs_full_ellipse" field.</summary>
  public const int FiboArcsFullEllipseFieldNumber = 12;
  private bool fiboArcsFullEllipse_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool FiboArcsFullEllipse {
    get { return fiboArcsFullEllipse_; }
    set {
      fiboArcsFullEllipse_ = value;
    }
  }

  /// <summary>Field number for the "gann_direction" field.</summary>
  public const int GannDirectionFieldNumber = 13;
  private global::ZalraVo.Algo.Domain.Drawable.Types.GannDirection gannDirection_ = global::ZalraVo.Algo.Domain.Drawable.Types.GannDirection.UpTrend;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::ZalraVo.Algo.Domain.Drawable.Types.GannDirection GannDirection {
    get { return gannDirection_; }
    set {
      gannDirection_ = value;
    }
  }

  /// <summary>Field number for the "anchor_position" field.</summary>
  public const int AnchorPositionFieldNumber = 14;
  private global::ZalraVo.Algo.Domain.Drawable.Types.PositionMode anchorPosition_ = global::ZalraVo.Algo.Domain.Drawable.Types.PositionMode.TopLeft;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::ZalraVo.Algo.Domain.Drawable.Types.PositionMode AnchorPosition {
    get { return anchorPosition_; }
    set {
      anchorPosition_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as DrawableSpecialPropsInfo);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(DrawableSpecialPropsInfo other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // This comparer compares bit patterns, so NaN matches a NaN with the same bits, and 0.0 and
    // -0.0 are unequal, unlike with ==.
    if (!pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.Equals(Angle, other.Angle)) return false;
    if (!pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.Equals(Scale, other.Scale)) return false;
    if (!pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.Equals(Deviation, other.Deviation)) return false;
    if (RayMode != other.RayMode) return false;
    if (Fill != other.Fill) return false;
    if (FiboArcsFullEllipse != other.FiboArcsFullEllipse) return false;
    if (GannDirection != other.GannDirection) return false;
    if (AnchorPosition != other.AnchorPosition) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    int hash = 1;
    // Hashing uses the same bitwise comparer as Equals, so values that Equals treats as equal also
    // hash alike.
    if (angle_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.GetHashCode(Angle);
    if (scale_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.GetHashCode(Scale);
    if (deviation_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.GetHashCode(Deviation);
    if (RayMode != 0) hash ^= RayMode.GetHashCode();
    if (Fill != false) hash ^= Fill.GetHashCode();
    if (FiboArcsFullEllipse != false) hash ^= FiboArcsFullEllipse.GetHashCode();
    if (GannDirection != 0) hash ^= GannDirection.GetHashCode();
    if (AnchorPosition != 0) hash ^= AnchorPosition.GetHashCode();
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
    if (angle_ != null) {
      _single_angle_codec.WriteTagAndValue(ref output, Angle);
    }
    if (scale_ != null) {
      _single_scale_codec.WriteTagAndValue(ref output, Scale);
    }
    if (deviation_ != null) {
      _single_deviation_codec.WriteTagAndValue(ref output, Deviation);
    }
    // Enums at numeric 0 and bools at false are left out, so a reader keeps its own constructor
    // values for them.
    if (RayMode != 0) {
      output.WriteRawTag(80);
      output.WriteEnum((int) RayMode);
    }
    if (Fill != false) {
      output.WriteRawTag(88);
      output.WriteBool(Fill);
    }
    if (FiboArcsFullEllipse != false) {
      output.WriteRawTag(96);
      output.WriteBool(FiboArcsFullEllipse);
    }
    if (GannDirection != 0) {
      output.WriteRawTag(104);
      output.WriteEnum((int) GannDirection);
    }
    if (AnchorPosition != 0) {
      output.WriteRawTag(112);
      output.WriteEnum((int) AnchorPosition);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    int size = 0;
    if (angle_ != null) {
      size += _single_angle_codec.CalculateSizeWithTag(Angle);
    }
    if (scale_ != null) {
      size += _single_scale_codec.CalculateSizeWithTag(Scale);
    }
    if (deviation_ != null) {
      size += _single_deviation_codec.CalculateSizeWithTag(Deviation);
    }
    if (RayMode != 0) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) RayMode);
    }
    if (Fill != false) {
      // A bool always takes one tag byte and one value byte.
      size += 1 + 1;
    }
    if (FiboArcsFullEllipse != false) {
      size += 1 + 1;
    }
    if (GannDirection != 0) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) GannDirection);
    }
    if (AnchorPosition != 0) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) AnchorPosition);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(DrawableSpecialPropsInfo other) {
    if (other == null) {
      return;
    }
    if (other.angle_ != null) {
      // A present value from other replaces ours unless it equals 0D while ours is present.
      // Because -0.0 == 0D, a -0.0 also leaves ours alone, whereas NaN is not equal to 0 and so
      // replaces it. Example: ours 45 and other's 0 keeps 45; ours null takes the 0.
      if (angle_ == null || other.Angle != 0D) {
        Angle = other.Angle;
      }
    }
    if (other.scale_ != null) {
      if (scale_ == null || other.Scale != 0D) {
        Scale = other.Scale;
      }
    }
    if (other.deviation_ != null) {
      if (deviation_ == null || other.Deviation != 0D) {
        Deviation = other.Deviation;
      }
    }
    // Only non-zero enums and true bools copy across, so this merge cannot reset them to zero or
    // false.
    if (other.RayMode != 0) {
      RayMode = other.RayMode;
    }
    if (other.Fill != false) {
      Fill = other.Fill;
    }
    if (other.FiboArcsFullEllipse != false) {
      FiboArcsFullEllipse = other.FiboArcsFullEllipse;
    }
    if (other.GannDirection != 0) {
      GannDirection = other.GannDirection;
    }
    if (other.AnchorPosition != 0) {
      AnchorPosition = other.AnchorPosition;
    }
    // The combined unknown set is assigned back, as in the shape class.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // Stops when ReadTag returns 0 at the end of the input; unmatched tags fall to the default
    // case and are kept.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          double? value = _single_angle_codec.Read(ref input);
          // Same rule as MergeFrom: a decoded 0 or -0.0 keeps a value that is already present,
          // while a null slot takes it.
          if (angle_ == null || value != 0D) {
            Angle = value;
          }
          break;
        }
        case 18: {
          double? value = _single_scale_codec.Read(ref input);
          if (scale_ == null || value != 0D) {
            Scale = value;
          }
          break;
        }
        case 26: {
          double? value = _single_deviation_codec.Read(ref input);
          if (deviation_ == null || value != 0D) {
            Deviation = value;
          }
          break;
        }
        case 80: {
          // The cast keeps any integer, so an enum number unknown to LineRayMode is stored and
          // written back unchanged.
          rayMode_ = (global::ZalraVo.Algo.Domain.Drawable.Types.LineRayMode) input.ReadEnum();
          break;
        }
        case 88: {
          // Assigned unconditionally, so an explicit false on the wire clears a true that was set
          // before.
          Fill = input.ReadBool();
          break;
        }
        case 96: {
          FiboArcsFullEllipse = input.ReadBool();
          break;
        }
        case 104: {
          gannDirection_ = (global::ZalraVo.Algo.Domain.Drawable.Types.GannDirection) input.ReadEnum();
          break;
        }
        case 112: {
          anchorPosition_ = (global::ZalraVo.Algo.Domain.Drawable.Types.PositionMode) input.ReadEnum();
          break;
        }
      }
    }
  }
}

#endregion

}

#endregion Designer generated code
