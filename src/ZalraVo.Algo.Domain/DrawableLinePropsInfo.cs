/*
 * Models a protobuf message with a nullable colour value, a thickness and a line style, and
 * converts it to and from the protobuf wire format. The constructor fills in defaults through
 * OnConstruction, so a parsed message starts from those values and only fields found in the input
 * replace them. Serialization runs through WriteTo and CalculateSize, which must agree field for
 * field. Parsing runs through MergeFrom(CodedInputStream) into InternalMergeFrom. Unrecognised
 * fields are kept and written back out, so they survive a parse-and-write round trip.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalraVo.Algo.Domain {

#region Messages
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
public sealed partial class DrawableLinePropsInfo : pb::IMessage<DrawableLinePropsInfo>
    , pb::IBufferMessage
{
  /// <summary>
  /// The factory calls the public constructor, so every parsed instance begins with the
  /// OnConstruction defaults rather than zero values.
  /// </summary>
  private static readonly pb::MessageParser<DrawableLinePropsInfo> _parser = new pb::MessageParser<DrawableLinePropsInfo>(() => new DrawableLinePropsInfo());
  /// <summary>
  /// Stays null until an unrecognised tag is read or merged in.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<DrawableLinePropsInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Index 2 must match this message's position among the message types of the descriptor's file.
    get { return global::ZalraVo.Algo.Domain.DrawableReflection.Descriptor.MessageTypes[2]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DrawableLinePropsInfo() {
    OnConstruction();
  }

  partial void OnConstruction();

  /// <summary>
  /// The colour default is non-null, so a newly constructed message writes field 1 unless ColorArgb
  /// is set to null.
  /// </summary>
  partial void OnConstruction() {
    ColorArgb = 4278222848u;
    Thickness = 1u;
    Style = global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle.Solid;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DrawableLinePropsInfo(DrawableLinePropsInfo other) : this() {
    ColorArgb = other.ColorArgb;
    thickness_ = other.thickness_;
    style_ = other.style_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public DrawableLinePropsInfo Clone() {
    return new DrawableLinePropsInfo(this);
  }

  /// <summary>Field number for the "color_argb" field.</summary>
  public const int ColorArgbFieldNumber = 1;
  /// <summary>
  /// Null means the colour is absent: it is then skipped when writing, hashing and merging.
  /// </summary>
  private uint? colorArgb_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint? ColorArgb {
    get { return colorArgb_; }
    set {
      colorArgb_ = value;
    }
  }

  /// <summary>Field number for the "thickness" field.</summary>
  public const int ThicknessFieldNumber = 2;
  private uint thickness_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public uint Thickness {
    get { return thickness_; }
    set {
      thickness_ = value;
    }
  }

  /// <summary>Field number for the "style" field.</summary>
  public const int StyleFieldNumber = 3;
  private global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle style_ = global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle.Solid;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle Style {
    get { return style_; }
    set {
      style_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as DrawableLinePropsInfo);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(DrawableLinePropsInfo other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Nullable comparison: null equals only null, so an absent colour never equals an explicit
    // one.
    if (ColorArgb != other.ColorArgb) return false;
    if (Thickness != other.Thickness) return false;
    if (Style != other.Style) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    // Skipping Thickness 0 and the Solid style still keeps the hash consistent with Equals,
    // because equal messages skip the same fields.
    if (colorArgb_ != null) hash ^= ColorArgb.GetHashCode();
    if (Thickness != 0) hash ^= Thickness.GetHashCode();
    if (Style != global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle.Solid) hash ^= Style.GetHashCode();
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
    // Tag 10 is field 1 shifted left by 3, combined with wire type 2, because the value is encoded
    // as a nested wrapper message.
    if (colorArgb_ != null) {
      _single_colorArgb_codec.WriteTagAndValue(ref output, ColorArgb);
    }
    // Thickness is always written, including 0. A receiver would otherwise keep its constructor
    // default of 1.
    {
      output.WriteRawTag(16);
      output.WriteUInt32(Thickness);
    }
    // Solid is omitted, and a receiver built through the constructor already has Solid. Tag 24 is
    // field 3 with the varint wire type.
    if (Style != global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle.Solid) {
      output.WriteRawTag(24);
      output.WriteEnum((int) Style);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (colorArgb_ != null) {
      size += _single_colorArgb_codec.CalculateSizeWithTag(ColorArgb);
    }
    {
      // One tag byte plus the varint length. For example, Thickness 1 gives 1 + 1 = 2 bytes, and
      // 300 gives 1 + 2 = 3 bytes.
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Thickness);
    }
    if (Style != global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle.Solid) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Style);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(DrawableLinePropsInfo other) {
    if (other == null) {
      return;
    }
    if (other.colorArgb_ != null) {
      // A present colour, including 0, overwrites the target.
      {
        ColorArgb = other.ColorArgb;
      }
    }
    // A Thickness of 0 or a Solid style in other leaves the target unchanged. In wire parsing, by
    // contrast, an explicit 0 does overwrite the thickness.
    if (other.Thickness != 0) {
      Thickness = other.Thickness;
    }
    if (other.Style != global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle.Solid) {
      Style = other.Style;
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
    // ReadTag returns 0 at the end of the input, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Unrecognised tags are stored rather than dropped, so InternalWriteTo can emit them
          // again.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          uint? value = _single_colorArgb_codec.Read(ref input);
          // Same rule as merging: a decoded colour, including 0, replaces the existing one.
          {
            ColorArgb = value;
          }
          break;
        }
        case 16: {
          Thickness = input.ReadUInt32();
          break;
        }
        case 24: {
          // The cast does no range check, so a number without a named enum member is kept as that
          // raw value.
          Style = (global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle) input.ReadEnum();
          break;
        }
      }
    }
  }

  /// <summary>
  /// The wrapper codec reads and writes field 1 as a nested message, and uses null to represent
  /// absence.
  /// </summary>
  private static readonly pb::FieldCodec<uint?> _single_colorArgb_codec = pb::FieldCodec.ForStructWrapper<uint>(10);
}

#endregion

}

#endregion Designer generated code
