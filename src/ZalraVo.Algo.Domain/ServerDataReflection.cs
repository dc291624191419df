#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalraVo.Algo.Domain {

  /// <summary>Holder for reflection information generated from server.data.proto</summary>
  public static class ServerDataReflection {

    #region Descriptor
    /// <summary>File descriptor for server.data.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // No locking is needed here: the runtime runs the static constructor before the first access
      // to this getter and blocks other threads until it finishes. Every caller therefore gets the
      // same descriptor object, and descriptors can be compared by reference.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned in exactly one place, the static constructor below, and never replaced afterward.
    /// Nested message and enum descriptors hang off this single instance, so any code holding them
    /// shares its lifetime and identity.
    /// </summary>
    private static pbr::FileDescriptor descriptor;
    
    /// <summary>
    /// Runs at most once per application domain. If base64 decoding or descriptor building throws
    /// here, the runtime wraps the error in a TypeInitializationException. The class then stays
    /// unusable, and every later access to Descriptor rethrows that exception. Every message class
    /// whose descriptor comes from this file inherits that failure.
    /// </summary>
    static ServerDataReflection() {
      // The fragments are joined in the order written and decoded as one base64 text, so
      // reordering, dropping or editing a single fragment corrupts the bytes.
      // Convert.FromBase64String throws FormatException when the joined text has invalid
      // characters or a length that is not a multiple of four. The decoded bytes are the
      // serialized description of the file: its messages, fields, enums and imports, in a fixed
      // order.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChFzZXJ2ZXIuZGF0YS5wcm90bxIWdGlja3RyYWRlci5hbGdvLmRvbWFpbhof",
            "Z29vZ2xlL3Byb3RvYnVmL3RpbWVzdGFtcC5wcm90bxoeZ29vZ2xlL3Byb3Rv",
            "YnVmL3dyYXBwZXJzLnByb3RvGhVydW50aW1lLnBhY2thZ2UucHJvdG8aFHJ1",
            "bnRpbWUucGx1Z2luLnByb3RvGgxjb21tb24ucHJvdG8icgoLTWFwcGluZ0lu",
            "Zm8SLwoDa2V5GAEgASgLMiIudGlja3RyYWRlci5hbGdvLmRvbWFpbi5NYXBw",
            "aW5nS2V5EjIKDGRpc3BsYXlfbmFtZRgCIAEoCzIcLmdvb2dsZS5wcm90b2J1",
            "Zi5TdHJpbmdWYWx1ZSLXBAoVTWFwcGluZ0NvbGxlY3Rpb25JbmZvEkAKE2Jh",
            "cl90b19iYXJfbWFwcGluZ3MYASADKAsyIy50aWNrdHJhZGVyLmFsZ28uZG9t",
            "YWluLk1hcHBpbmdJbmZvEkMKFmJhcl90b19kb3VibGVfbWFwcGluZ3MYAiAD",
            "KAsyIy50aWNrdHJhZGVyLmFsZ28uZG9tYWluLk1hcHBpbmdJbmZvEkIKFXF1",
            "b3RlX3RvX2Jhcl9tYXBwaW5ncxgDIAMoCzIjLnRpY2t0cmFkZXIuYWxnby5k",
            "b21haW4uTWFwcGluZ0luZm8SRQoYcXVvdGVfdG9fZG91YmxlX21hcHBpbmdz",
            "GAQgAygLMiMudGlja3RyYWRlci5hbGdvLmRvbWFpbi5NYXBwaW5nSW5mbxJH",
            "ChpkZWZhdWx0X2Jhcl90b19iYXJfbWFwcGluZxgFIAEoCzIjLnRpY2t0cmFk",
            "ZXIuYWxnby5kb21haW4uTWFwcGluZ0luZm8SSgodZGVmYXVsdF9iYXJfdG9f",
            "ZG91YmxlX21hcHBpbmcYBiABKAsyIy50aWNrdHJhZGVyLmFsZ28uZG9tYWlu",
            "Lk1hcHBpbmdJbmZvEkkKHGRlZmF1bHRfcXVvdGVfdG9fYmFyX21hcHBpbmcY",
            "ByABKAsyIy50aWNrdHJhZGVyLmFsZ28uZG9tYWluLk1hcHBpbmdJbmZvEkwK",
            "H2RlZmF1bHRfcXVvdGVfdG9fZG91YmxlX21hcHBpbmcYCCABKAsyIy50aWNr",
            "dHJhZGVyLmFsZ28uZG9tYWluLk1hcHBpbmdJbmZvIucBCg9BcGlNZXRhZGF0",
            "YUluZm8SOwoLdGltZV9mcmFtZXMYASADKA4yJi50aWNrdHJhZGVyLmFsZ28u",
            "ZG9tYWluLkZlZWQuVGltZWZyYW1lEj8KC2xpbmVfc3R5bGVzGAIgAygOMiou",
            "dGlja3RyYWRlci5hbGdvLmRvbWFpbi5NZXRhZGF0YS5MaW5lU3R5bGUSEwoL",
            "dGhpY2tuZXNzZXMYAyADKAUSQQoMbWFya2VyX3NpemVzGAQgAygOMisudGlj",
            "a3RyYWRlci5hbGdvLmRvbWFpbi5NZXRhZGF0YS5NYXJrZXJTaXplItEBChBT",
            "ZXR1cENvbnRleHRJbmZvEkIKEmRlZmF1bHRfdGltZV9mcmFtZRgBIAEoDjIm",
            "LnRpY2t0cmFkZXIuYWxnby5kb21haW4uRmVlZC5UaW1lZnJhbWUSPAoOZGVm",
            "YXVsdF9zeW1ib2wYAiABKAsyJC50aWNrdHJhZGVyLmFsZ28uZG9tYWluLlN5",
            "bWJvbENvbmZpZxI7Cg9kZWZhdWx0X21hcHBpbmcYAyABKAsyIi50aWNrdHJh",
            "ZGVyLmFsZ28uZG9tYWluLk1hcHBpbmdLZXkingEKE0FjY291bnRNZXRhZGF0",
            "YUluZm8SEgoKYWNjb3VudF9pZBgBIAEoCRI1CgdzeW1ib2xzGAIgAygLMiQu",
            "dGlja3RyYWRlci5hbGdvLmRvbWFpbi5TeW1ib2xDb25maWcSPAoOZGVmYXVs",
            "dF9zeW1ib2wYAyABKAsyJC50aWNrdHJhZGVyLmFsZ28uZG9tYWluLlN5bWJv",
            "bENvbmZpZyLIAwoTQ29ubmVjdGlvbkVycm9ySW5mbxJDCgRjb2RlGAEgASgO",
            "MjUudGlja3RyYWRlci5hbGdvLmRvbWFpbi5Db25uZWN0aW9uRXJyb3JJbmZv",
            "LkVycm9yQ29kZRIyCgx0ZXh0X21lc3NhZ2UYAiABKAsyHC5nb29nbGUucHJv",
            "dG9idWYuU3RyaW5nVmFsdWUitwIKCUVycm9yQ29kZRIXChNOT19DT05ORUNU",
            "SU9OX0VSUk9SEAASHAoYVU5LTk9XTl9DT05ORUNUSU9OX0VSUk9SEAESEQoN",
            "TkVUV09SS19FUlJPUhACEgsKB1RJTUVPVVQQAxITCg9CTE9DS0VEX0FDQ09V",
            "TlQQBBIUChBDTElFTlRfSU5JVElBVEVEEAUSFwoTSU5WQUxJRF9DUkVERU5U",
            "SUFMUxAGEhMKD1NMT1dfQ09OTkVDVElPThAHEhAKDFNFUlZFUl9FUlJPUhAI",
            "EhEKDUxPR0lOX0RFTEVURUQQCRIRCg1TRVJWRVJfTE9HT1VUEAoSDAoIQ0FO",
            "Q0VMRUQQCxIWChJSRUpFQ1RFRF9CWV9TRVJWRVIQDBIcChhUV09fRkFDVE9S",
            "X05PVF9TVVBQT1JURUQQZSKyAQoMQWNjb3VudENyZWRzEhMKC2F1dGhfc2No",
            "ZW1lGAEgASgJEkAKBnNlY3JldBgCIAMoCzIwLnRpY2t0cmFkZXIuYWxnby5k",
            "b21haW4uQWNjb3VudENyZWRzLlNlY3JldEVudHJ5GksKC1NlY3JldEVudHJ5",
            "EgsKA2tleRgBIAEoCRIrCgV2YWx1ZRgCIAEoCzIcLmdvb2dsZS5wcm90b2J1",
            "Zi5TdHJpbmdWYWx1ZToCOAEivgIKEEFjY291bnRNb2RlbEluZm8SEgoKYWNj",
            "b3VudF9pZBgBIAEoCRJSChBjb25uZWN0aW9uX3N0YXRlGAIgASgOMjgudGlj",
            "a3RyYWRlci5hbGdvLmRvbWFpbi5BY2NvdW50TW9kZWxJbmZvLkNvbm5lY3Rp",
            "b25TdGF0ZRI/CgpsYXN0X2Vycm9yGAMgASgLMisudGlja3RyYWRlci5hbGdv",
            "LmRvbWFpbi5Db25uZWN0aW9uRXJyb3JJbmZvEjIKDGRpc3BsYXlfbmFtZRgE",
            "IAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZSJNCg9Db25uZWN0",
            "aW9uU3RhdGUSCwoHT0ZGTElORRAAEg4KCkNPTk5FQ1RJTkcQARIKCgZPTkxJ",
            "TkUQAhIRCg1ESVNDT05ORUNUSU5HEAMilwMKD1BsdWdpbk1vZGVsSW5mbxIT",
            "CgtpbnN0YW5jZV9pZBgBIAEoCRISCgphY2NvdW50X2lkGAIgASgJEkIKBXN0",
            "YXRlGAMgASgOMjMudGlja3RyYWRlci5hbGdvLmRvbWFpbi5QbHVnaW5Nb2Rl",
            "bEluZm8uUGx1Z2luU3RhdGUSMwoNZmF1bHRfbWVzc2FnZRgEIAEoCzIcLmdv",
            "b2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRI0CgZjb25maWcYBSABKAsyJC50",
            "aWNrdHJhZGVyLmFsZ28uZG9tYWluLlBsdWdpbkNvbmZpZxI8CgpkZXNjcmlw",
            "dG9yGAYgASgLMigudGlja3RyYWRlci5hbGdvLmRvbWFpbi5QbHVnaW5EZXNj",
            "cmlwdG9yIm4KC1BsdWdpblN0YXRlEgsKB1NUT1BQRUQQABIMCghTVEFSVElO",
            "RxABEgsKB0ZBVUxURUQQAhILCgdSVU5OSU5HEAMSDAoIU1RPUFBJTkcQBBIK",
            "CgZCUk9LRU4QBRIQCgxSRUNPTk5FQ1RJTkcQBiKzAQoNTG9nUmVjb3JkSW5m",
            "bxIsCgh0aW1lX3V0YxgBIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1lc3Rh",
            "bXASRQoIc2V2ZXJpdHkYAiABKA4yMy50aWNrdHJhZGVyLmFsZ28uZG9tYWlu",
            "LlBsdWdpbkxvZ1JlY29yZC5Mb2dTZXZlcml0eRItCgdtZXNzYWdlGAMgASgL",
            "MhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlIvcBCg9BbGVydFJlY29y",
            "ZEluZm8SLAoIdGltZV91dGMYASABKAsyGi5nb29nbGUucHJvdG9idWYuVGlt",
            "ZXN0YW1wEi0KB21lc3NhZ2UYAiABKAsyHC5nb29nbGUucHJvdG9idWYuU3Ry",
            "aW5nVmFsdWUSEQoJcGx1Z2luX2lkGAMgASgJEj8KBHR5cGUYBCABKA4yMS50",
            "aWNrdHJhZGVyLmFsZ28uZG9tYWluLkFsZXJ0UmVjb3JkSW5mby5BbGVydFR5",
            "cGUiMwoJQWxlcnRUeXBlEgoKBlBMVUdJThAAEgoKBlNFUlZFUhABEg4KCk1P",
            "TklUT1JJTkcQAiIsCg5QbHVnaW5GaWxlSW5mbxIMCgRuYW1lGAEgASgJEgwK",
            "BHNpemUYAiABKAMigwIKEFBsdWdpbkZvbGRlckluZm8SEQoJcGx1Z2luX2lk",
            "GAEgASgJEkoKCWZvbGRlcl9pZBgCIAEoDjI3LnRpY2t0cmFkZXIuYWxnby5k",
            "b21haW4uUGx1Z2luRm9sZGVySW5mby5QbHVnaW5Gb2xkZXJJZBIqCgRwYXRo",
            "GAMgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEjUKBWZpbGVz",
            "GAQgAygLMiYudGlja3RyYWRlci5hbGdvLmRvbWFpbi5QbHVnaW5GaWxlSW5m",
            "byItCg5QbHVnaW5Gb2xkZXJJZBINCglBTEdPX0RBVEEQABIMCghCT1RfTE9H",
            "UxABIogBCg1QYWNrYWdlVXBkYXRlEgoKAmlkGAEgASgJEjUKBmFjdGlvbhgC",
            "IAEoDjIlLnRpY2t0cmFkZXIuYWxnby5kb21haW4uVXBkYXRlLkFjdGlvbhI0",
            "CgdwYWNrYWdlGAMgASgLMiMudGlja3RyYWRlci5hbGdvLmRvbWFpbi5QYWNr",
            "YWdlSW5mbyIzChJQYWNrYWdlU3RhdGVVcGRhdGUSCgoCaWQYASABKAkSEQoJ",
            "aXNfbG9ja2VkGAIgASgIIpIBChJBY2NvdW50TW9kZWxVcGRhdGUSCgoCaWQY",
            "ASABKAkSNQoGYWN0aW9uGAIgASgOMiUudGlja3RyYWRlci5hbGdvLmRvbWFp",
            "bi5VcGRhdGUuQWN0aW9uEjkKB2FjY291bnQYAyABKAsyKC50aWNrdHJhZGVy",
            "LmFsZ28uZG9tYWluLkFjY291bnRNb2RlbEluZm8itQEKEkFjY291bnRTdGF0",
            "ZVVwZGF0ZRIKCgJpZBgBIAEoCRJSChBjb25uZWN0aW9uX3N0YXRlGAIgASgO",
            "MjgudGlja3RyYWRlci5hbGdvLmRvbWFpbi5BY2NvdW50TW9kZWxJbmZvLkNv",
            "bm5lY3Rpb25TdGF0ZRI/CgpsYXN0X2Vycm9yGAMgASgLMisudGlja3RyYWRl",
            "ci5hbGdvLmRvbWFpbi5Db25uZWN0aW9uRXJyb3JJbmZvIo8BChFQbHVnaW5N",
            "b2RlbFVwZGF0ZRIKCgJpZBgBIAEoCRI1CgZhY3Rpb24YAiABKA4yJS50aWNr",
            "dHJhZGVyLmFsZ28uZG9tYWluLlVwZGF0ZS5BY3Rpb24SNwoGcGx1Z2luGAMg",
            "ASgLMicudGlja3RyYWRlci5hbGdvLmRvbWFpbi5QbHVnaW5Nb2RlbEluZm8i",
            "mAEKEVBsdWdpblN0YXRlVXBkYXRlEgoKAmlkGAEgASgJEkIKBXN0YXRlGAIg",
            "ASgOMjMudGlja3RyYWRlci5hbGdvLmRvbWFpbi5QbHVnaW5Nb2RlbEluZm8u",
            "UGx1Z2luU3RhdGUSMwoNZmF1bHRfbWVzc2FnZRgDIAEoCzIcLmdvb2dsZS5w",
            "cm90b2J1Zi5TdHJpbmdWYWx1ZSJMChNQYWNrYWdlTGlzdFNuYXBzaG90EjUK",
            "CHBhY2thZ2VzGAEgAygLMiMudGlja3RyYWRlci5hbGdvLmRvbWFpbi5QYWNr",
            "YWdlSW5mbyJRChNBY2NvdW50TGlzdFNuYXBzaG90EjoKCGFjY291bnRzGAEg",
            "AygLMigudGlja3RyYWRlci5hbGdvLmRvbWFpbi5BY2NvdW50TW9kZWxJbmZv",
            "Ik4KElBsdWdpbkxpc3RTbmFwc2hvdBI4CgdwbHVnaW5zGAEgAygLMicudGlj",
            "a3RyYWRlci5hbGdvLmRvbWFpbi5QbHVnaW5Nb2RlbEluZm9CGaoCFlRpY2tU",
            "cmFkZXIuQWxnby5Eb21haW5iBnByb3RvMw=="));
      // Reading each dependency's Descriptor first triggers that class's own static constructor,
      // so imported files are built before this one. The library checks the dependency array
      // against the imports listed in the serialized bytes, position by position, so its order
      // must match. The outer GeneratedClrTypeInfo passes null for file-level enums and
      // extensions; its array holds 22 entries, which must follow the order in which the messages
      // appear in the bytes. In each entry, the property-name array must list one name per field
      // in field order, so adding a field means inserting its name at the matching position. The
      // fourth argument, the oneof names, is null throughout. Five messages (ConnectionErrorInfo,
      // AccountModelInfo, PluginModelInfo, AlertRecordInfo, PluginFolderInfo) name a nested enum
      // type in the fifth argument. AccountCreds alone passes a nested-type array, holding one
      // null entry, meaning a nested message with no CLR class of its own.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::ZalraVo.Algo.Domain.RuntimePackageReflection.Descriptor, global::ZalraVo.Algo.Domain.RuntimePluginReflection.Descriptor, global::ZalraVo.Algo.Domain.CommonReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.MappingInfo), global::ZalraVo.Algo.Domain.MappingInfo.Parser, new[]{ "Key", "DisplayName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.MappingCollectionInfo), global::ZalraVo.Algo.Domain.MappingCollectionInfo.Parser, new[]{ "BarToBarMappings", "BarToDoubleMappings", "QuoteToBarMappings", "QuoteToDoubleMappings", "DefaultBarToBarMapping", "DefaultBarToDoubleMapping", "DefaultQuoteToBarMapping", "DefaultQuoteToDoubleMapping" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.ApiMetadataInfo), global::ZalraVo.Algo.Domain.ApiMetadataInfo.Parser, new[]{ "TimeFrames", "LineStyles", "Thicknesses", "MarkerSizes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.SetupContextInfo), global::ZalraVo.Algo.Domain.SetupContextInfo.Parser, new[]{ "DefaultTimeFrame", "DefaultSymbol", "DefaultMapping" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.AccountMetadataInfo), global::ZalraVo.Algo.Domain.AccountMetadataInfo.Parser, new[]{ "AccountId", "Symbols", "DefaultSymbol" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.ConnectionErrorInfo), global::ZalraVo.Algo.Domain.ConnectionErrorInfo.Parser, new[]{ "Code", "TextMessage" }, null, new[]{ typeof(global::ZalraVo.Algo.Domain.ConnectionErrorInfo.Types.ErrorCode) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.AccountCreds), global::ZalraVo.Algo.Domain.AccountCreds.Parser, new[]{ "AuthScheme", "Secret" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.AccountModelInfo), global::ZalraVo.Algo.Domain.AccountModelInfo.Parser, new[]{ "AccountId", "ConnectionState", "LastError", "DisplayName" }, null, new[]{ typeof(global::ZalraVo.Algo.Domain.AccountModelInfo.Types.ConnectionState) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.PluginModelInfo), global::ZalraVo.Algo.Domain.PluginModelInfo.Parser, new[]{ "InstanceId", "AccountId", "State", "FaultMessage", "Config", "Descriptor_" }, null, new[]{ typeof(global::ZalraVo.Algo.Domain.PluginModelInfo.Types.PluginState) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.LogRecordInfo), global::ZalraVo.Algo.Domain.LogRecordInfo.Parser, new[]{ "TimeUtc", "Severity", "Message" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.AlertRecordInfo), global::ZalraVo.Algo.Domain.AlertRecordInfo.Parser, new[]{ "TimeUtc", "Message", "PluginId", "Type" }, null, new[]{ typeof(global::ZalraVo.Algo.Domain.AlertRecordInfo.Types.AlertType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.PluginFileInfo), global::ZalraVo.Algo.Domain.PluginFileInfo.Parser, new[]{ "Name", "Size" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.PluginFolderInfo), global::ZalraVo.Algo.Domain.PluginFolderInfo.Parser, new[]{ "PluginId", "FolderId", "Path", "Files" }, null, new[]{ typeof(global::ZalraVo.Algo.Domain.PluginFolderInfo.Types.PluginFolderId) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.PackageUpdate), global::ZalraVo.Algo.Domain.PackageUpdate.Parser, new[]{ "Id", "Action", "Package" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.PackageStateUpdate), global::ZalraVo.Algo.Domain.PackageStateUpdate.Parser, new[]{ "Id", "IsLocked" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.AccountModelUpdate), global::ZalraVo.Algo.Domain.AccountModelUpdate.Parser, new[]{ "Id", "Action", "Account" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.AccountStateUpdate), global::ZalraVo.Algo.Domain.AccountStateUpdate.Parser, new[]{ "Id", "ConnectionState", "LastError" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.PluginModelUpdate), global::ZalraVo.Algo.Domain.PluginModelUpdate.Parser, new[]{ "Id", "Action", "Plugin" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.PluginStateUpdate), global::ZalraVo.Algo.Domain.PluginStateUpdate.Parser, new[]{ "Id", "State", "FaultMessage" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.PackageListSnapshot), global::ZalraVo.Algo.Domain.PackageListSnapshot.Parser, new[]{ "Packages" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.AccountListSnapshot), global::ZalraVo.Algo.Domain.AccountListSnapshot.Parser, new[]{ "Accounts" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.PluginListSnapshot), global::ZalraVo.Algo.Domain.PluginListSnapshot.Parser, new[]{ "Plugins" }, null, null, null, null)
          }));
    }
    #endregion
  }
}
#endregion Designer generated code
