#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace ZalraVo.Algo.Domain {
  #region Messages
  public sealed class ColoredLineOutputConfig : pb::IMessage<ColoredLineOutputConfig>, pb::IBufferMessage, IOutputConfig, IPropertyConfig {
    private static readonly pb::MessageParser<ColoredLineOutputConfig> _parser = new pb::MessageParser<ColoredLineOutputConfig>(() => new ColoredLineOutputConfig());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<ColoredLineOutputConfig> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::ZalraVo.Algo.Domain.RuntimePluginReflection.Descriptor.MessageTypes[18]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public ColoredLineOutputConfig() {
    }

    public ColoredLineOutputConfig(ColoredLineOutputConfig other) : this() {
      propertyId_ = other.propertyId_;
      isEnabled_ = other.isEnabled_;
      lineColorArgb_ = other.lineColorArgb_;
      lineThickness_ = other.lineThickness_;
      lineStyle_ = other.lineStyle_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public ColoredLineOutputConfig Clone() {
      return new ColoredLineOutputConfig(this);
    }

    /// <summary>Field number for the "propertyId" field.</summary>
    public const int PropertyIdFieldNumber = 1;
    private string propertyId_ = "";
    public string PropertyId {
      get { return propertyId_; }
      set {
        propertyId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "isEnabled" field.</summary>
    public const int IsEnabledFieldNumber = 2;
    private bool isEnabled_;
    public bool IsEnabled {
      get { return isEnabled_; }
      set {
        isEnabled_ = value;
      }
    }

    /// <summary>Field number for the "lineColorArgb" field.</summary>
    public const int LineColorArgbFieldNumber = 3;
    private uint lineColorArgb_;
    public uint LineColorArgb {
      get { return lineColorArgb_; }
      set {
        lineColorArgb_ = value;
      }
    }

    /// <summary>Field number for the "lineThickness" field.</summary>
    public const int LineThicknessFieldNumber = 4;
    private int lineThickness_;
    public int LineThickness {
      get { return lineThickness_; }
      set {
        lineThickness_ = value;
      }
    }

    /// <summary>Field number for the "lineStyle" field.</summary>
    public const int LineStyleFieldNumber = 5;
    private global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle lineStyle_;
    public global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle LineStyle {
      get { return lineStyle_; }
      set {
        lineStyle_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as ColoredLineOutputConfig);
    }

    public bool Equals(ColoredLineOutputConfig other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (PropertyId != other.PropertyId) return false;
      if (IsEnabled != other.IsEnabled) return false;
      if (LineColorArgb != other.LineColorArgb) return false;
      if (LineThickness != other.LineThickness) return false;
      if (LineStyle != other.LineStyle) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (PropertyId.Length != 0) hash ^= PropertyId.GetHashCode();
      if (IsEnabled != false) hash ^= IsEnabled.GetHashCode();
      if (LineColorArgb != 0) hash ^= LineColorArgb.GetHashCode();
      if (LineThickness != 0) hash ^= LineThickness.GetHashCode();
      if (LineStyle != 0) hash ^= LineStyle.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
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
      if (LineStyle != 0) {
        output.WriteRawTag(40);
        output.WriteEnum((int) LineStyle);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (PropertyId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PropertyId);
      }
      if (IsEnabled != false) {
        size += 1 + 1;
      }
      if (LineColorArgb != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(LineColorArgb);
      }
      if (LineThickness != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(LineThickness);
      }
      if (LineStyle != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) LineStyle);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(ColoredLineOutputConfig other) {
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
      if (other.LineStyle != 0) {
        LineStyle = other.LineStyle;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            PropertyId = input.ReadString();
            break;
          }
          case 16: {
            IsEnabled = input.ReadBool();
            break;
          }
          case 24: {
            LineColorArgb = input.ReadUInt32();
            break;
          }
          case 32: {
            LineThickness = input.ReadInt32();
            break;
          }
          case 40: {
            LineStyle = (global::ZalraVo.Algo.Domain.Metadata.Types.LineStyle) input.ReadEnum();
            break;
          }
        }
      }
    }
  }

  public sealed class MarkerSeriesOutputConfig : pb::IMessage<MarkerSeriesOutputConfig>, pb::IBufferMessage, IOutputConfig, IPropertyConfig {
    private static readonly pb::MessageParser<MarkerSeriesOutputConfig> _parser = new pb::MessageParser<MarkerSeriesOutputConfig>(() => new MarkerSeriesOutputConfig());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<MarkerSeriesOutputConfig> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::ZalraVo.Algo.Domain.RuntimePluginReflection.Descriptor.MessageTypes[19]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public MarkerSeriesOutputConfig() {
    }

    public MarkerSeriesOutputConfig(MarkerSeriesOutputConfig other) : this() {
      propertyId_ = other.propertyId_;
      isEnabled_ = other.isEnabled_;
      lineColorArgb_ = other.lineColorArgb_;
      lineThickness_ = other.lineThickness_;
      markerSize_ = other.markerSize_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public MarkerSeriesOutputConfig Clone() {
      return new MarkerSeriesOutputConfig(this);
    }

    /// <summary>Field number for the "propertyId" field.</summary>
    public const int PropertyIdFieldNumber = 1;
    private string propertyId_ = "";
    public string PropertyId {
      get { return propertyId_; }
      set {
        propertyId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "isEnabled" field.</summary>
    public const int IsEnabledFieldNumber = 2;
    private bool isEnabled_;
    public bool IsEnabled {
      get { return isEnabled_; }
      set {
        isEnabled_ = value;
      }
    }

    /// <summary>Field number for the "lineColorArgb" field.</summary>
    public const int LineColorArgbFieldNumber = 3;
    private uint lineColorArgb_;
    public uint LineColorArgb {
      get { return lineColorArgb_; }
      set {
        lineColorArgb_ = value;
      }
    }

    /// <summary>Field number for the "lineThickness" field.</summary>
    public const int LineThicknessFieldNumber = 4;
    private int lineThickness_;
    public int LineThickness {
      get { return lineThickness_; }
      set {
        lineThickness_ = value;
      }
    }

    /// <summary>Field number for the "markerSize" field.</summary>
    public const int MarkerSizeFieldNumber = 5;
    private global::ZalraVo.Algo.Domain.Metadata.Types.MarkerSize markerSize_;
    public global::ZalraVo.Algo.Domain.Metadata.Types.MarkerSize MarkerSize {
      get { return markerSize_; }
      set {
        markerSize_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as MarkerSeriesOutputConfig);
    }

    public bool Equals(MarkerSeriesOutputConfig other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (PropertyId != other.PropertyId) return false;
      if (IsEnabled != other.IsEnabled) return false;
      if (LineColorArgb != other.LineColorArgb) return false;
      if (LineThickness != other.LineThickness) return false;
      if (MarkerSize != other.MarkerSize) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (PropertyId.Length != 0) hash ^= PropertyId.GetHashCode();
      if (IsEnabled != false) hash ^= IsEnabled.GetHashCode();
      if (LineColorArgb != 0) hash ^= LineColorArgb.GetHashCode();
      if (LineThickness != 0) hash ^= LineThickness.GetHashCode();
      if (MarkerSize != 0) hash ^= MarkerSize.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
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
      if (MarkerSize != 0) {
        output.WriteRawTag(40);
        output.WriteEnum((int) MarkerSize);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (PropertyId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PropertyId);
      }
      if (IsEnabled != false) {
        size += 1 + 1;
      }
      if (LineColorArgb != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(LineColorArgb);
      }
      if (LineThickness != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(LineThickness);
      }
      if (MarkerSize != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) MarkerSize);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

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
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            PropertyId = input.ReadString();
            break;
          }
          case 16: {
            IsEnabled = input.ReadBool();
            break;
          }
          case 24: {
            LineColorArgb = input.ReadUInt32();
            break;
          }
          case 32: {
            LineThickness = input.ReadInt32();
            break;
          }
          case 40: {
            MarkerSize = (global::ZalraVo.Algo.Domain.Metadata.Types.MarkerSize) input.ReadEnum();
            break;
          }
        }
      }
    }
  }

  #endregion
}

#endregion Designer generated code
