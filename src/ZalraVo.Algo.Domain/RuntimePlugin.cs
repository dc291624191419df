/*
 * Builds the protobuf file descriptor for the runtime plugin messages and defines
 * DataSeriesUpdate, a message with no declared fields that mainly carries its nested Action enum.
 * RuntimePluginReflection decodes a base64 descriptor once, in its static constructor. It links
 * that descriptor to the descriptors it depends on and to a table that maps each message type to
 * its class, parser, property names and nested enums. DataSeriesUpdate finds its own descriptor by
 * its position in that table, so the table order and the index it uses must stay in step. Because
 * it declares no fields, everything it reads off the wire goes into its unknown-field set, which
 * then drives its equality, hashing, sizing, merging and writing.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalraVo.Algo.Domain {

  /// <summary>Holder for reflection information generated from runtime.plugin.proto</summary>
  public static class RuntimePluginReflection {

    #region Descriptor
    /// <summary>File descriptor for runtime.plugin.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this property first triggers the static constructor, so callers never see the
      // field before it has been built.
      get { return descriptor; }
    }
    /// <summary>
    /// Nothing in the class assigns this field except the static constructor; DataSeriesUpdate
    /// reaches its descriptor through the public property above.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs a static constructor once, before the first use of any static member, so
    /// descriptor setup is deferred until something asks for it.
    /// </summary>
    static RuntimePluginReflection() {
      // The serialized descriptor is split into string pieces, joined, and then base64-decoded
      // into the bytes of a FileDescriptorProto; its message list must line up with the type table
      // passed below.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChRydW50aW1lLnBsdWdpbi5wcm90bxIWdGlja3RyYWRlci5hbGdvLmRvbWFp",
            "bhoeZ29vZ2xlL3Byb3RvYnVmL3dyYXBwZXJzLnByb3RvGh9nb29nbGUvcHJv",
            "dG9idWYvdGltZXN0YW1wLnByb3RvGhlnb29nbGUvcHJvdG9idWYvYW55LnBy",
            "b3RvGgxjb21tb24ucHJvdG8aEnJ1bnRpbWUuZmVlZC5wcm90bxoVcnVudGlt",
            "ZS5wYWNrYWdlLnByb3RvIs0CCg9QbHVnaW5Mb2dSZWNvcmQSLAoIdGltZV91",
            "dGMYASABKAsyGi5nb29nbGUucHJvdG9idWYuVGltZXN0YW1wEkUKCHNldmVy",
            "aXR5GAIgASgOMjMudGlja3RyYWRlci5hbGdvLmRvbWFpbi5QbHVnaW5Mb2dS",
            "ZWNvcmQuTG9nU2V2ZXJpdHkSLQoHbWVzc2FnZRgDIAEoCzIcLmdvb2dsZS5w",
            "cm90b2J1Zi5TdHJpbmdWYWx1ZRItCgdkZXRhaWxzGAQgASgLMhwuZ29vZ2xl",
            "LnByb3RvYnVmLlN0cmluZ1ZhbHVlImcKC0xvZ1NldmVyaXR5EggKBElORk8Q",
            "ABIJCgVFUlJPUhABEgkKBVRSQURFEAISEQoNVFJBREVfU1VDQ0VTUxADEg4K",
            "ClRSQURFX0ZBSUwQBBIKCgZDVVNUT00QBRIJCgVBTEVSVBAGIlYKElBsdWdp",
            "blN0YXR1c1VwZGF0ZRIRCglwbHVnaW5faWQYASABKAkSLQoHbWVzc2FnZRgC",
            "IAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZSKcAQoPT3V0cHV0",
            "UG9pbnRXaXJlEgwKBHRpbWUYASABKAMSDQoFdmFsdWUYAiABKAESOgoEdHlw",
            "ZRgDIAEoDjIsLnRpY2t0cmFkZXIuYWxnby5kb21haW4uT3V0cHV0UG9pbnRX",
            "aXJlLlR5cGUSEAoIbWV0YWRhdGEYBCABKAwiHgoEVHlwZRIKCgZET1VCTEUQ",
            "ABIKCgZNQVJLRVIQASI/ChBEYXRhU2VyaWVzVXBkYXRlIisKBkFjdGlvbhIK",
            "CgZBUFBFTkQQABIKCgZVUERBVEUQARIJCgVSRVNFVBACIuMBChJPdXRwdXRT",
            "ZXJpZXNVcGRhdGUSLwoJc2VyaWVzX2lkGAEgASgLMhwuZ29vZ2xlLnByb3Rv",
            "YnVmLlN0cmluZ1ZhbHVlEkYKDXVwZGF0ZV9hY3Rpb24YAiABKA4yLy50aWNr",
            "dHJhZGVyLmFsZ28uZG9tYWluLkRhdGFTZXJpZXNVcGRhdGUuQWN0aW9uEjcK",
            "BnBvaW50cxgDIAMoCzInLnRpY2t0cmFkZXIuYWxnby5kb21haW4uT3V0cHV0",
            "UG9pbnRXaXJlEhsKE2J1ZmZlcl90cnVuY2F0ZWRfYnkYBCABKAUipgIKD0Jh",
            "clNlcmllc1VwZGF0ZRJBCgtzZXJpZXNfdHlwZRgBIAEoDjIsLnRpY2t0cmFk",
            "ZXIuYWxnby5kb21haW4uQmFyU2VyaWVzVXBkYXRlLlR5cGUSLwoJc2VyaWVz",
            "X2lkGAIgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEkYKDXVw",
            "ZGF0ZV9hY3Rpb24YAyABKA4yLy50aWNrdHJhZGVyLmFsZ28uZG9tYWluLkRh",
            "dGFTZXJpZXNVcGRhdGUuQWN0aW9uEiwKA2JhchgEIAEoCzIfLnRpY2t0cmFk",
            "ZXIuYWxnby5kb21haW4uQmFyRGF0YSIpCgRUeXBlEg8KC1NZTUJPTF9SQVRF",
            "EAASEAoMTkFNRURfU1RSRUFNEAEi2gIKCk1hcmtlckluZm8SMgoMZGlzcGxh",
            "eV90ZXh0GAEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjkK",
            "BGljb24YAiABKA4yKy50aWNrdHJhZGVyLmFsZ28uZG9tYWluLk1hcmtlcklu",
            "Zm8uSWNvblR5cGUSMAoKY29sb3JfYXJnYhgDIAEoCzIcLmdvb2dsZS5wcm90",
            "b2J1Zi5VSW50MzJWYWx1ZRIRCglpY29uX2NvZGUYBCABKA0ilwEKCEljb25U",
            "eXBlEhUKEVVOS05PV05fSUNPTl9UWVBFEAASCgoGQ0lSQ0xFEAESDAoIVVBf",
            "QVJST1cQAhIOCgpET1dOX0FSUk9XEAMSDwoLVVBfVFJJQU5HTEUQBBIRCg1E",
            "T1dOX1RSSUFOR0xFEAUSCwoHRElBTU9ORBAGEgoKBlNRVUFSRRAHEg0KCVdJ",
            "TkdESU5HUxAIIjkKE0Jvb2xQYXJhbWV0ZXJDb25maWcSEwoLcHJvcGVydHlf",
            "aWQYASABKAkSDQoFdmFsdWUYAiABKAgiOgoUSW50MzJQYXJhbWV0ZXJDb25m",
            "aWcSEwoLcHJvcGVydHlfaWQYASABKAkSDQoFdmFsdWUYAiABKAUiXwocTnVs",
            "bGFibGVJbnQzMlBhcmFtZXRlckNvbmZpZxITCgtwcm9wZXJ0eV9pZBgBIAEo",
            "CRIqCgV2YWx1ZRgCIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5JbnQzMlZhbHVl",
            "IjsKFURvdWJsZVBhcmFtZXRlckNvbmZpZxITCgtwcm9wZXJ0eV9pZBgBIAEo",
            "CRINCgV2YWx1ZRgCIAEoASJhCh1OdWxsYWJsZURvdWJsZVBhcmFtZXRlckNv",
            "bmZpZxITCgtwcm9wZXJ0eV9pZBgBIAEoCRIrCgV2YWx1ZRgCIAEoCzIcLmdv",
            "b2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZSI7ChVTdHJpbmdQYXJhbWV0ZXJD",
            "b25maWcSEwoLcHJvcGVydHlfaWQYASABKAkSDQoFdmFsdWUYAiABKAkiOQoT",
            "RW51bVBhcmFtZXRlckNvbmZpZxITCgtwcm9wZXJ0eV9pZBgBIAEoCRINCgV2",
            "YWx1ZRgCIAEoCSI9ChNGaWxlUGFyYW1ldGVyQ29uZmlnEhMKC3Byb3BlcnR5",
            "X2lkGAEgASgJEhEKCWZpbGVfbmFtZRgCIAEoCSKSAQoMU3ltYm9sQ29uZmln",
            "EgwKBG5hbWUYASABKAkSQQoGb3JpZ2luGAIgASgOMjEudGlja3RyYWRlci5h",
            "bGdvLmRvbWFpbi5TeW1ib2xDb25maWcuU3ltYm9sT3JpZ2luIjEKDFN5bWJv",
            "bE9yaWdpbhIKCgZPTkxJTkUQABIKCgZDVVNUT00QARIJCgVUT0tFThACIqcB",
            "ChNCYXJUb0JhcklucHV0Q29uZmlnEhMKC3Byb3BlcnR5X2lkGAEgASgJEj0K",
            "D3NlbGVjdGVkX3N5bWJvbBgCIAEoCzIkLnRpY2t0cmFkZXIuYWxnby5kb21h",
            "aW4uU3ltYm9sQ29uZmlnEjwKEHNlbGVjdGVkX21hcHBpbmcYAyABKAsyIi50",
            "aWNrdHJhZGVyLmFsZ28uZG9tYWluLk1hcHBpbmdLZXkiqgEKFkJhclRvRG91",
            "YmxlSW5wdXRDb25maWcSEwoLcHJvcGVydHlfaWQYASABKAkSPQoPc2VsZWN0",
            "ZWRfc3ltYm9sGAIgASgLMiQudGlja3RyYWRlci5hbGdvLmRvbWFpbi5TeW1i",
            "b2xDb25maWcSPAoQc2VsZWN0ZWRfbWFwcGluZxgDIAEoCzIiLnRpY2t0cmFk",
            "ZXIuYWxnby5kb21haW4uTWFwcGluZ0tleSKzAQoXQ29sb3JlZExpbmVPdXRw",
            "dXRDb25maWcSEwoLcHJvcGVydHlfaWQYASABKAkSEgoKaXNfZW5hYmxlZBgC",
            "IAEoCBIXCg9saW5lX2NvbG9yX2FyZ2IYAyABKA0SFgoObGluZV90aGlja25l",
            "c3MYBCABKAUSPgoKbGluZV9zdHlsZRgFIAEoDjIqLnRpY2t0cmFkZXIuYWxn",
            "by5kb21haW4uTWV0YWRhdGEuTGluZVN0eWxlIrYBChhNYXJrZXJTZXJpZXNP",
            "dXRwdXRDb25maWcSEwoLcHJvcGVydHlfaWQYASABKAkSEgoKaXNfZW5hYmxl",
            "ZBgCIAEoCBIXCg9saW5lX2NvbG9yX2FyZ2IYAyABKA0SFgoObGluZV90aGlj",
            "a25lc3MYBCABKAUSQAoLbWFya2VyX3NpemUYBSABKA4yKy50aWNrdHJhZGVy",
            "LmFsZ28uZG9tYWluLk1ldGFkYXRhLk1hcmtlclNpemUiPAoRUGx1Z2luUGVy",
            "bWlzc2lvbnMSFQoNdHJhZGVfYWxsb3dlZBgBIAEoCBIQCghpc29sYXRlZBgC",
            "IAEoCCKyAwoMUGx1Z2luQ29uZmlnEi4KA2tleRgBIAEoCzIhLnRpY2t0cmFk",
            "ZXIuYWxnby5kb21haW4uUGx1Z2luS2V5EjkKCXRpbWVmcmFtZRgCIAEoDjIm",
            "LnRpY2t0cmFkZXIuYWxnby5kb21haW4uRmVlZC5UaW1lZnJhbWUSPwoPbW9k",
            "ZWxfdGltZWZyYW1lGAMgASgOMiYudGlja3RyYWRlci5hbGdvLmRvbWFpbi5G",
            "ZWVkLlRpbWVmcmFtZRI5CgttYWluX3N5bWJvbBgEIAEoCzIkLnRpY2t0cmFk",
            "ZXIuYWxnby5kb21haW4uU3ltYm9sQ29uZmlnEjwKEHNlbGVjdGVkX21hcHBp",
            "bmcYBSABKAsyIi50aWNrdHJhZGVyLmFsZ28uZG9tYWluLk1hcHBpbmdLZXkS",
            "EwoLaW5zdGFuY2VfaWQYBiABKAkSPgoLcGVybWlzc2lvbnMYByABKAsyKS50",
            "aWNrdHJhZGVyLmFsZ28uZG9tYWluLlBsdWdpblBlcm1pc3Npb25zEigKCnBy",
            "b3BlcnRpZXMYCCADKAsyFC5nb29nbGUucHJvdG9idWYuQW55QhmqAhZUaWNr",
            "VHJhZGVyLkFsZ28uRG9tYWluYgZwcm90bzM="));
      // Parses the bytes and resolves references to other files against the six dependency
      // descriptors passed in; reading their Descriptor properties forces their own static
      // constructors to run first. Each GeneratedClrTypeInfo pairs one message, in declaration
      // order, with its class, parser, field property names, oneof names, nested enums, extensions
      // and nested messages, and null means that kind is absent. DataSeriesUpdate gets null
      // property names because it has no fields, but it lists its Action enum.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.AnyReflection.Descriptor, global::ZalraVo.Algo.Domain.CommonReflection.Descriptor, global::ZalraVo.Algo.Domain.RuntimeFeedReflection.Descriptor, global::ZalraVo.Algo.Domain.RuntimePackageReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.PluginLogRecord), global::ZalraVo.Algo.Domain.PluginLogRecord.Parser, new[]{ "TimeUtc", "Severity", "Message", "Details" }, null, new[]{ typeof(global::ZalraVo.Algo.Domain.PluginLogRecord.Types.LogSeverity) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.PluginStatusUpdate), global::ZalraVo.Algo.Domain.PluginStatusUpdate.Parser, new[]{ "PluginId", "Message" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.OutputPointWire), global::ZalraVo.Algo.Domain.OutputPointWire.Parser, new[]{ "Time", "Value", "Type", "Metadata" }, null, new[]{ typeof(global::ZalraVo.Algo.Domain.OutputPointWire.Types.Type) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.DataSeriesUpdate), global::ZalraVo.Algo.Domain.DataSeriesUpdate.Parser, null, null, new[]{ typeof(global::ZalraVo.Algo.Domain.DataSeriesUpdate.Types.Action) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.OutputSeriesUpdate), global::ZalraVo.Algo.Domain.OutputSeriesUpdate.Parser, new[]{ "SeriesId", "UpdateAction", "Points", "BufferTruncatedBy" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.BarSeriesUpdate), global::ZalraVo.Algo.Domain.BarSeriesUpdate.Parser, new[]{ "SeriesType", "SeriesId", "UpdateAction", "Bar" }, null, new[]{ typeof(global::ZalraVo.Algo.Domain.BarSeriesUpdate.Types.Type) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.MarkerInfo), global::ZalraVo.Algo.Domain.MarkerInfo.Parser, new[]{ "DisplayText", "Icon", "ColorArgb", "IconCode" }, null, new[]{ typeof(global::ZalraVo.Algo.Domain.MarkerInfo.Types.IconType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.BoolParameterConfig), global::ZalraVo.Algo.Domain.BoolParameterConfig.Parser, new[]{ "PropertyId", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.Int32ParameterConfig), global::ZalraVo.Algo.Domain.Int32ParameterConfig.Parser, new[]{ "PropertyId", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.NullableInt32ParameterConfig), global::ZalraVo.Algo.Domain.NullableInt32ParameterConfig.Parser, new[]{ "PropertyId", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.DoubleParameterConfig), global::ZalraVo.Algo.Domain.DoubleParameterConfig.Parser, new[]{ "PropertyId", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.NullableDoubleParameterConfig), global::ZalraVo.Algo.Domain.NullableDoubleParameterConfig.Parser, new[]{ "PropertyId", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.StringParameterConfig), global::ZalraVo.Algo.Domain.StringParameterConfig.Parser, new[]{ "PropertyId", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.EnumParameterConfig), global::ZalraVo.Algo.Domain.EnumParameterConfig.Parser, new[]{ "PropertyId", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.FileParameterConfig), global::ZalraVo.Algo.Domain.FileParameterConfig.Parser, new[]{ "PropertyId", "FileName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.SymbolConfig), global::ZalraVo.Algo.Domain.SymbolConfig.Parser, new[]{ "Name", "Origin" }, null, new[]{ typeof(global::ZalraVo.Algo.Domain.SymbolConfig.Types.SymbolOrigin) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.BarToBarInputConfig), global::ZalraVo.Algo.Domain.BarToBarInputConfig.Parser, new[]{ "PropertyId", "SelectedSymbol", "SelectedMapping" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.BarToDoubleInputConfig), global::ZalraVo.Algo.Domain.BarToDoubleInputConfig.Parser, new[]{ "PropertyId", "SelectedSymbol", "SelectedMapping" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.ColoredLineOutputConfig), global::ZalraVo.Algo.Domain.ColoredLineOutputConfig.Parser, new[]{ "PropertyId", "IsEnabled", "LineColorArgb", "LineThickness", "LineStyle" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.MarkerSeriesOutputConfig), global::ZalraVo.Algo.Domain.MarkerSeriesOutputConfig.Parser, new[]{ "PropertyId", "IsEnabled", "LineColorArgb", "LineThickness", "MarkerSize" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.PluginPermissions), global::ZalraVo.Algo.Domain.PluginPermissions.Parser, new[]{ "TradeAllowed", "Isolated" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.PluginConfig), global::ZalraVo.Algo.Domain.PluginConfig.Parser, new[]{ "Key", "Timeframe", "ModelTimeframe", "MainSymbol", "SelectedMapping", "InstanceId", "Permissions", "Properties" }, null, null, null, null)
          }));
    }
    #endregion

  }
  #region Messages
  /// <summary>
  /// The only state this message holds is its unknown-field set, so any field it receives is kept
  /// and written back out rather than dropped.
  /// </summary>
  public sealed class DataSeriesUpdate : pb::IMessage<DataSeriesUpdate>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The one shared parser, whose factory creates an empty instance for each parse.
    /// </summary>
    private static readonly pb::MessageParser<DataSeriesUpdate> _parser = new pb::MessageParser<DataSeriesUpdate>(() => new DataSeriesUpdate());
    /// <summary>
    /// Holds every field read from input, since none are declared. It stays null until a field is
    /// read or merged, and every method below treats null as empty.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Callers build instances with Parser.ParseFrom; this returns the shared _parser.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<DataSeriesUpdate> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 3 is this message's position in the reflection type table: PluginLogRecord,
      // PluginStatusUpdate, OutputPointWire, then DataSeriesUpdate. If the table order shifts
      // while this index stays the same, the property returns another message's descriptor.
      get { return global::ZalraVo.Algo.Domain.RuntimePluginReflection.Descriptor.MessageTypes[3]; }
    }

    /// <summary>
    /// Explicit interface implementation, so code holding only an IMessage reaches the same static
    /// descriptor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }
    
    /// <summary>
    /// Leaves _unknownFields null, so a new instance is empty, has a size of zero bytes and equals
    /// any other empty instance.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public DataSeriesUpdate() {
    }

    /// <summary>
    /// Copy constructor used by Clone; it runs the parameterless constructor first and then takes
    /// the other message's unknown fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public DataSeriesUpdate(DataSeriesUpdate other) : this() {
      // Gives the copy a set produced by UnknownFieldSet.Clone instead of sharing the source's
      // reference.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public DataSeriesUpdate Clone() {
      // Delegates to the copy constructor, so the result carries the same unknown fields as this
      // instance.
      return new DataSeriesUpdate(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // The as cast yields null for any object of another type, and the typed overload answers
      // null with false.
      return Equals(other as DataSeriesUpdate);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(DataSeriesUpdate other) {
      // A null argument is never equal to an instance.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // The same reference is equal without comparing any contents.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // With no declared fields, equality depends only on the unknown fields. Static object.Equals
      // returns true when both sets are null, so two empty messages compare equal, and it returns
      // false when only one side is null.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starting at 1 means an empty message hashes to 1. A present unknown-field set is folded in
      // with XOR, which matches Equals, since that also looks only at this set.
      int hash = 1;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Uses the library's diagnostic JSON formatter, which is meant for logs and debugging rather
      // than as an interchange format.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the buffer-based path, which calls InternalWriteTo below with a WriteContext.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Writes the stored unknown fields back out; when none are stored nothing is written, and
      // the message encodes as zero bytes.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Example: an empty message returns 0. A message holding one unknown varint field 1 with
      // value 5 returns 2, one tag byte plus one value byte, which matches what InternalWriteTo
      // emits.
      int size = 0;
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(DataSeriesUpdate other) {
      // Merging null does nothing instead of throwing.
      if (other == null) {
        return;
      }
      // Combines the other message's unknown fields into this one's and assigns the returned set
      // back, because this instance may have had no set before the merge.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      // Routes through ReadRawMessage, which reaches InternalMergeFrom with a ParseContext over
      // the input.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      // ReadTag returns 0 at the end of the input, or at the limit of an enclosing message, which
      // ends the loop.
      while (input.ReadTag() != 0) {
        // Every tag lands here because no field number is recognised. MergeFieldFrom reads the
        // value for the current tag and keeps it, so parsing twice into one instance accumulates
        // fields from both inputs.
        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
      }
    }

    #region Nested types
    /// <summary>
    /// Holds the message's nested enum, following the protobuf convention of nesting types under a
    /// Types class so they cannot clash with member names.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static class Types {
      /// <summary>
      /// The enum values are the wire numbers, and Append is 0, so an unset proto3 field of this
      /// enum type reads as Append. An unrecognised number received from the wire is kept as that
      /// integer cast to Action rather than rejected.
      /// </summary>
      public enum Action {
        /// <summary>
        /// Each OriginalName attribute records the .proto spelling, which the JSON formatter and
        /// parser use for enum names.
        /// </summary>
        [pbr::OriginalName("APPEND")] Append = 0,
        [pbr::OriginalName("UPDATE")] Update = 1,
        [pbr::OriginalName("RESET")] Reset = 2,
      }

    }
    #endregion

  }

  #endregion

}

#endregion Designer generated code
