/*
 * Builds the protobuf reflection metadata for a family of feed message types and defines
 * CurrencyListRequest, a message with no declared fields. The static constructor of
 * RuntimeFeedReflection decodes an embedded serialized descriptor, links it to the wrapper-type
 * and common descriptors it depends on, and registers each generated CLR type with its parser and
 * property names. Each message class then reads its own descriptor from that shared file
 * descriptor by position. CurrencyListRequest carries only unknown fields, so parsing, writing,
 * sizing, merging, equality and hashing all work on that one UnknownFieldSet.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalraVo.Algo.Domain {

  /// <summary>Holder for reflection information generated from runtime.feed.proto</summary>
  public static class RuntimeFeedReflection {
    #region Descriptor
    /// <summary>File descriptor for runtime.feed.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The backing field is set in the static constructor, which the runtime runs before any
      // static member of this class is first used, so callers get the built descriptor.
      get { return descriptor; }
    }
    /// <summary>
    /// Written once in the static constructor and only read afterwards, through Descriptor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once per application domain; every message type below that reaches Descriptor goes
    /// through here first.
    /// </summary>
    static RuntimeFeedReflection() {
      // The string literals are joined into one base64 text and decoded into the bytes of a
      // serialized protobuf file descriptor, which FromGeneratedCode parses next.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChJydW50aW1lLmZlZWQucHJvdG8SFnRpY2t0cmFkZXIuYWxnby5kb21haW4a", 
            "Hmdvb2dsZS9wcm90b2J1Zi93cmFwcGVycy5wcm90bxoMY29tbW9uLnByb3Rv", 
            "Ik4KDEN1cnJlbmN5SW5mbxIMCgRuYW1lGAEgASgJEg4KBmRpZ2l0cxgCIAEo", 
            "BRISCgpzb3J0X29yZGVyGAMgASgFEgwKBHR5cGUYBCABKAkiFQoTQ3VycmVu", 
            "Y3lMaXN0UmVxdWVzdCJQChRDdXJyZW5jeUxpc3RSZXNwb25zZRI4CgpjdXJy", 
            "ZW5jaWVzGAEgAygLMiQudGlja3RyYWRlci5hbGdvLmRvbWFpbi5DdXJyZW5j", 
            "eUluZm8i8AEKDUNvbW1pc3NvbkluZm8SEgoKY29tbWlzc2lvbhgBIAEoARIZ", 
            "ChFsaW1pdHNfY29tbWlzc2lvbhgCIAEoARJDCgp2YWx1ZV90eXBlGAMgASgO", 
            "Mi8udGlja3RyYWRlci5hbGdvLmRvbWFpbi5Db21taXNzb25JbmZvLlZhbHVl", 
            "VHlwZRIWCg5taW5fY29tbWlzc2lvbhgFIAEoARIfChdtaW5fY29tbWlzc2lv", 
            "bl9jdXJyZW5jeRgGIAEoCSIyCglWYWx1ZVR5cGUSCgoGUE9JTlRTEAASDgoK", 
            "UEVSQ0VOVEFHRRABEgkKBU1PTkVZEAIiwwIKCk1hcmdpbkluZm8SQAoEbW9k", 
            "ZRgBIAEoDjIyLnRpY2t0cmFkZXIuYWxnby5kb21haW4uTWFyZ2luSW5mby5D", 
            "YWxjdWxhdGlvbk1vZGUSDgoGZmFjdG9yGAIgASgBEg4KBmhlZGdlZBgDIAEo", 
            "ARI6ChRzdG9wX29yZGVyX3JlZHVjdGlvbhgEIAEoCzIcLmdvb2dsZS5wcm90", 
            "b2J1Zi5Eb3VibGVWYWx1ZRJCChxoaWRkZW5fbGltaXRfb3JkZXJfcmVkdWN0", 
            "aW9uGAUgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlIlMKD0Nh", 
            "bGN1bGF0aW9uTW9kZRIJCgVGT1JFWBAAEgcKA0NGRBABEgsKB0ZVVFVSRVMQ", 
            "AhINCglDRkRfSU5ERVgQAxIQCgxDRkRfTEVWRVJBR0UQBCL2AQoIU3dhcElu", 
            "Zm8SDwoHZW5hYmxlZBgBIAEoCBIzCgR0eXBlGAIgASgOMiUudGlja3RyYWRl", 
            "ci5hbGdvLmRvbWFpbi5Td2FwSW5mby5UeXBlEi8KCXNpemVfbG9uZxgDIAEo", 
            "CzIcLmdvb2dsZS5wcm90b2J1Zi5Eb3VibGVWYWx1ZRIwCgpzaXplX3Nob3J0", 
            "GAQgASgLMhwuZ29vZ2xlLnByb3RvYnVmLkRvdWJsZVZhbHVlEhcKD3RyaXBs", 
            "ZV9zd2FwX2RheRgFIAEoBSIoCgRUeXBlEgoKBlBPSU5UUxAAEhQKEFBFUkNF", 
            "TlRfUEVSX1lFQVIQASKbAQoMU2xpcHBhZ2VJbmZvEjMKDWRlZmF1bHRfdmFs", 
            "dWUYASABKAsyHC5nb29nbGUucHJvdG9idWYuRG91YmxlVmFsdWUSNwoEdHlw", 
            "ZRgCIAEoDjIpLnRpY2t0cmFkZXIuYWxnby5kb21haW4uU2xpcHBhZ2VJbmZv", 
            "LlR5cGUiHQoEVHlwZRIICgRQSVBTEAASCwoHUEVSQ0VOVBABIrsECgpTeW1i", 
            "b2xJbmZvEgwKBG5hbWUYASABKAkSFQoNdHJhZGVfYWxsb3dlZBgCIAEoCBIV", 
            "Cg1iYXNlX2N1cnJlbmN5GAMgASgJEhgKEGNvdW50ZXJfY3VycmVuY3kYBCAB", 
            "KAkSDgoGZGlnaXRzGAUgASgFEhAKCGxvdF9zaXplGAYgASgBEhgKEG1pbl90", 
            "cmFkZV92b2x1bWUYByABKAESGAoQbWF4X3RyYWRlX3ZvbHVtZRgIIAEoARIZ", 
            "ChF0cmFkZV92b2x1bWVfc3RlcBgJIAEoARI2CghzbGlwcGFnZRgKIAEoCzIk", 
            "LnRpY2t0cmFkZXIuYWxnby5kb21haW4uU2xpcHBhZ2VJbmZvEjkKCmNvbW1p", 
            "c3Npb24YCyABKAsyJS50aWNrdHJhZGVyLmFsZ28uZG9tYWluLkNvbW1pc3Nv", 
            "bkluZm8SMgoGbWFyZ2luGAwgASgLMiIudGlja3RyYWRlci5hbGdvLmRvbWFp", 
            "bi5NYXJnaW5JbmZvEi4KBHN3YXAYDSABKAsyIC50aWNrdHJhZGVyLmFsZ28u", 
            "ZG9tYWluLlN3YXBJbmZvEjEKC2Rlc2NyaXB0aW9uGA4gASgLMhwuZ29vZ2xl", 
            "LnByb3RvYnVmLlN0cmluZ1ZhbHVlEi4KCHNlY3VyaXR5GBAgASgLMhwuZ29v", 
            "Z2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEhIKCnNvcnRfb3JkZXIYESABKAUS", 
            "GAoQZ3JvdXBfc29ydF9vcmRlchgSIAEoBSITChFTeW1ib2xMaXN0UmVxdWVz", 
            "dCJJChJTeW1ib2xMaXN0UmVzcG9uc2USMwoHc3ltYm9scxgBIAMoCzIiLnRp", 
            "Y2t0cmFkZXIuYWxnby5kb21haW4uU3ltYm9sSW5mbyIWChRMYXN0UXVvdGVM", 
            "aXN0UmVxdWVzdCJOChVMYXN0UXVvdGVMaXN0UmVzcG9uc2USNQoGcXVvdGVz", 
            "GAEgAygLMiUudGlja3RyYWRlci5hbGdvLmRvbWFpbi5GdWxsUXVvdGVJbmZv", 
            "IlAKDUZ1bGxRdW90ZUluZm8SDgoGc3ltYm9sGAEgASgJEi8KBGRhdGEYAiAB", 
            "KAsyIS50aWNrdHJhZGVyLmFsZ28uZG9tYWluLlF1b3RlRGF0YSKOAQoJUXVv", 
            "dGVEYXRhEhEKCXV0Y190aWNrcxgBIAEoAxIZChFpc19iaWRfaW5kaWNhdGl2", 
            "ZRgCIAEoCBIZChFpc19hc2tfaW5kaWNhdGl2ZRgDIAEoCBIRCgliaWRfYnl0", 
            "ZXMYBCABKAwSEQoJYXNrX2J5dGVzGAUgASgMEhIKCnRpY2tfYnl0ZXMYBiAB", 
            "KAwiQgoJUXVvdGVQYWdlEjUKBnF1b3RlcxgBIAMoCzIlLnRpY2t0cmFkZXIu", 
            "YWxnby5kb21haW4uRnVsbFF1b3RlSW5mbyJPCgpRdW90ZUNodW5rEg4KBnN5", 
            "bWJvbBgBIAEoCRIxCgZxdW90ZXMYAiADKAsyIS50aWNrdHJhZGVyLmFsZ28u", 
            "ZG9tYWluLlF1b3RlRGF0YSIWChRRdW90ZVNuYXBzaG90UmVxdWVzdCIvCg5R", 
            "dW90ZVN1YlVwZGF0ZRIOCgZzeW1ib2wYASABKAkSDQoFZGVwdGgYAiABKAUi", 
            "UAoVTW9kaWZ5UXVvdGVTdWJSZXF1ZXN0EjcKB3VwZGF0ZXMYASADKAsyJi50", 
            "aWNrdHJhZGVyLmFsZ28uZG9tYWluLlF1b3RlU3ViVXBkYXRlIsEBCgdCYXJJ", 
            "bmZvEg4KBnN5bWJvbBgBIAEoCRI8CgttYXJrZXRfc2lkZRgCIAEoDjInLnRp", 
            "Y2t0cmFkZXIuYWxnby5kb21haW4uRmVlZC5NYXJrZXRTaWRlEjkKCXRpbWVm", 
            "cmFtZRgDIAEoDjImLnRpY2t0cmFkZXIuYWxnby5kb21haW4uRmVlZC5UaW1l", 
            "ZnJhbWUSLQoEZGF0YRgEIAEoCzIfLnRpY2t0cmFkZXIuYWxnby5kb21haW4u", 
            "QmFyRGF0YSKaAQoHQmFyRGF0YRIVCg1vcGVuX3RpbWVfcmF3GAEgASgDEhYK", 
            "DmNsb3NlX3RpbWVfcmF3GAIgASgDEgwKBG9wZW4YAyABKAESDQoFY2xvc2UY", 
            "BCABKAESDAoEaGlnaBgFIAEoARILCgNsb3cYBiABKAESEwoLcmVhbF92b2x1", 
            "bWUYByABKAESEwoLdGlja192b2x1bWUYCCABKAMiOAoHQmFyUGFnZRItCgRi", 
            "YXJzGAEgAygLMh8udGlja3RyYWRlci5hbGdvLmRvbWFpbi5CYXJJbmZvIsIB", 
            "CghCYXJDaHVuaxIOCgZzeW1ib2wYASABKAkSPAoLbWFya2V0X3NpZGUYAiAB", 
            "KA4yJy50aWNrdHJhZGVyLmFsZ28uZG9tYWluLkZlZWQuTWFya2V0U2lkZRI5", 
            "Cgl0aW1lZnJhbWUYAyABKA4yJi50aWNrdHJhZGVyLmFsZ28uZG9tYWluLkZl", 
            "ZWQuVGltZWZyYW1lEi0KBGJhcnMYBCADKAsyHy50aWNrdHJhZGVyLmFsZ28u", 
            "ZG9tYWluLkJhckRhdGEi6wEKDkJhckxpc3RSZXF1ZXN0Eg4KBnN5bWJvbBgB", 
            "IAEoCRI8CgttYXJrZXRfc2lkZRgCIAEoDjInLnRpY2t0cmFkZXIuYWxnby5k", 
            "b21haW4uRmVlZC5NYXJrZXRTaWRlEjkKCXRpbWVmcmFtZRgDIAEoDjImLnRp", 
            "Y2t0cmFkZXIuYWxnby5kb21haW4uRmVlZC5UaW1lZnJhbWUSEgoKZnJvbV90", 
            "aWNrcxgEIAEoAxIQCgh0b190aWNrcxgFIAEoAxIqCgVjb3VudBgGIAEoCzIb", 
            "Lmdvb2dsZS5wcm90b2J1Zi5JbnQzMlZhbHVlIhMKEUVuZE9mTGlzdFJlc3Bv", 
            "bnNlIoQBChBRdW90ZUxpc3RSZXF1ZXN0Eg4KBnN5bWJvbBgBIAEoCRIOCgZs", 
            "ZXZlbDIYAiABKAgSEgoKZnJvbV90aWNrcxgDIAEoAxIQCgh0b190aWNrcxgE", 
            "IAEoAxIqCgVjb3VudBgFIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5JbnQzMlZh", 
            "bHVlIlgKC0JhclN1YkVudHJ5Eg4KBnN5bWJvbBgBIAEoCRI5Cgl0aW1lZnJh", 
            "bWUYAiABKA4yJi50aWNrdHJhZGVyLmFsZ28uZG9tYWluLkZlZWQuVGltZWZy", 
            "YW1lIlcKDEJhclN1YlVwZGF0ZRIyCgVlbnRyeRgBIAEoCzIjLnRpY2t0cmFk", 
            "ZXIuYWxnby5kb21haW4uQmFyU3ViRW50cnkSEwoLY2hhbmdlX2ZsYWcYAiAB", 
            "KAgiTAoTTW9kaWZ5QmFyU3ViUmVxdWVzdBI1Cgd1cGRhdGVzGAEgAygLMiQu", 
            "dGlja3RyYWRlci5hbGdvLmRvbWFpbi5CYXJTdWJVcGRhdGUi4AEKCUJhclVw", 
            "ZGF0ZRIOCgZzeW1ib2wYASABKAkSOQoJdGltZWZyYW1lGAIgASgOMiYudGlj", 
            "a3RyYWRlci5hbGdvLmRvbWFpbi5GZWVkLlRpbWVmcmFtZRIxCghhc2tfZGF0", 
            "YRgDIAEoCzIfLnRpY2t0cmFkZXIuYWxnby5kb21haW4uQmFyRGF0YRIxCghi", 
            "aWRfZGF0YRgEIAEoCzIfLnRpY2t0cmFkZXIuYWxnby5kb21haW4uQmFyRGF0", 
            "YRIRCglpc19jbG9zZWQYBSABKAgSDwoHdmVyc2lvbhgGIAEoDUIZqgIWVGlj", 
            "a1RyYWRlci5BbGdvLkRvbWFpbmIGcHJvdG8z"));
      // The dependency array supplies the wrapper and common descriptors that this file's fields
      // refer to. The GeneratedClrTypeInfo entries must stay in the same order as the message
      // types inside the descriptor, because each class finds its metadata by index: CurrencyInfo
      // is entry 0, so CurrencyListRequest reads MessageTypes[1]. Each property-name array binds
      // descriptor fields to C# properties in field order, null marks a message without fields,
      // and the fifth argument names nested enum types such as CommissonInfo.Types.ValueType.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::ZalraVo.Algo.Domain.CommonReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.CurrencyInfo), global::ZalraVo.Algo.Domain.CurrencyInfo.Parser, new[]{ "Name", "Digits", "SortOrder", "Type" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.CurrencyListRequest), global::ZalraVo.Algo.Domain.CurrencyListRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.CurrencyListResponse), global::ZalraVo.Algo.Domain.CurrencyListResponse.Parser, new[]{ "Currencies" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.CommissonInfo), global::ZalraVo.Algo.Domain.CommissonInfo.Parser, new[]{ "Commission", "LimitsCommission", "ValueType", "MinCommission", "MinCommissionCurrency" }, null, new[]{ typeof(global::ZalraVo.Algo.Domain.CommissonInfo.Types.ValueType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.MarginInfo), global::ZalraVo.Algo.Domain.MarginInfo.Parser, new[]{ "Mode", "Factor", "Hedged", "StopOrderReduction", "HiddenLimitOrderReduction" }, null, new[]{ typeof(global::ZalraVo.Algo.Domain.MarginInfo.Types.CalculationMode) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.SwapInfo), global::ZalraVo.Algo.Domain.SwapInfo.Parser, new[]{ "Enabled", "Type", "SizeLong", "SizeShort", "TripleSwapDay" }, null, new[]{ typeof(global::ZalraVo.Algo.Domain.SwapInfo.Types.Type) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.SlippageInfo), global::ZalraVo.Algo.Domain.SlippageInfo.Parser, new[]{ "DefaultValue", "Type" }, null, new[]{ typeof(global::ZalraVo.Algo.Domain.SlippageInfo.Types.Type) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.SymbolInfo), global::ZalraVo.Algo.Domain.SymbolInfo.Parser, new[]{ "Name", "TradeAllowed", "BaseCurrency", "CounterCurrency", "Digits", "LotSize", "MinTradeVolume", "MaxTradeVolume", "TradeVolumeStep", "Slippage", "Commission", "Margin", "Swap", "Description", "Security", "SortOrder", "GroupSortOrder" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.SymbolListRequest), global::ZalraVo.Algo.Domain.SymbolListRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.SymbolListResponse), global::ZalraVo.Algo.Domain.SymbolListResponse.Parser, new[]{ "Symbols" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.LastQuoteListRequest), global::ZalraVo.Algo.Domain.LastQuoteListRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.LastQuoteListResponse), global::ZalraVo.Algo.Domain.LastQuoteListResponse.Parser, new[]{ "Quotes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.FullQuoteInfo), global::ZalraVo.Algo.Domain.FullQuoteInfo.Parser, new[]{ "Symbol", "Data" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.QuoteData), global::ZalraVo.Algo.Domain.QuoteData.Parser, new[]{ "UtcTicks", "IsBidIndicative", "IsAskIndicative", "BidBytes", "AskBytes", "TickBytes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.QuotePage), global::ZalraVo.Algo.Domain.QuotePage.Parser, new[]{ "Quotes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.QuoteChunk), global::ZalraVo.Algo.Domain.QuoteChunk.Parser, new[]{ "Symbol", "Quotes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.QuoteSnapshotRequest), global::ZalraVo.Algo.Domain.QuoteSnapshotRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.QuoteSubUpdate), global::ZalraVo.Algo.Domain.QuoteSubUpdate.Parser, new[]{ "Symbol", "Depth" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.ModifyQuoteSubRequest), global::ZalraVo.Algo.Domain.ModifyQuoteSubRequest.Parser, new[]{ "Updates" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.BarInfo), global::ZalraVo.Algo.Domain.BarInfo.Parser, new[]{ "Symbol", "MarketSide", "Timeframe", "Data" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.BarData), global::ZalraVo.Algo.Domain.BarData.Parser, new[]{ "OpenTimeRaw", "CloseTimeRaw", "Open", "Close", "High", "Low", "RealVolume", "TickVolume" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.BarPage), global::ZalraVo.Algo.Domain.BarPage.Parser, new[]{ "Bars" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.BarChunk), global::ZalraVo.Algo.Domain.BarChunk.Parser, new[]{ "Symbol", "MarketSide", "Timeframe", "Bars" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.BarListRequest), global::ZalraVo.Algo.Domain.BarListRequest.Parser, new[]{ "Symbol", "MarketSide", "Timeframe", "FromTicks", "ToTicks", "Count" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.EndOfListResponse), global::ZalraVo.Algo.Domain.EndOfListResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.QuoteListRequest), global::ZalraVo.Algo.Domain.QuoteListRequest.Parser, new[]{ "Symbol", "Level2", "FromTicks", "ToTicks", "Count" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.BarSubEntry), global::ZalraVo.Algo.Domain.BarSubEntry.Parser, new[]{ "Symbol", "Timeframe" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.BarSubUpdate), global::ZalraVo.Algo.Domain.BarSubUpdate.Parser, new[]{ "Entry", "ChangeFlag" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.ModifyBarSubRequest), global::ZalraVo.Algo.Domain.ModifyBarSubRequest.Parser, new[]{ "Updates" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalraVo.Algo.Domain.BarUpdate), global::ZalraVo.Algo.Domain.BarUpdate.Parser, new[]{ "Symbol", "Timeframe", "AskData", "BidData", "IsClosed", "Version" }, null, null, null, null)
          }));
    }
    #endregion

  }
  #region Messages
  /// <summary>
  /// Message with no fields of its own; whatever arrives on the wire is kept as unknown fields and
  /// written back out unchanged, so the message can round-trip through code that doesn't know those
  /// fields.
  /// </summary>
  public sealed class CurrencyListRequest : pb::IMessage<CurrencyListRequest>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser whose factory gives a fresh empty instance for each parse, which the parser
    /// then fills through MergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<CurrencyListRequest> _parser = new pb::MessageParser<CurrencyListRequest>(() => new CurrencyListRequest());
    /// <summary>
    /// Stays null until an unknown field is read or merged in, so each method that uses it checks
    /// for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Entry point for reading this message from bytes or streams.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<CurrencyListRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 1 matches this type's position in the GeneratedClrTypeInfo list built by the static
      // constructor; a reordering there must be mirrored here.
      get { return global::ZalraVo.Algo.Domain.RuntimeFeedReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Nothing to set up, since the message declares no fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public CurrencyListRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public CurrencyListRequest(CurrencyListRequest other) : this() {
      // Copies the unknown fields into a new set, so later merges into the copy don't change the
      // original.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public CurrencyListRequest Clone() {
      // Goes through the copy constructor, so a clone keeps the unknown fields.
      return new CurrencyListRequest(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // The as-cast yields null for any other type, and the typed overload returns false for null.
      return Equals(other as CurrencyListRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(CurrencyListRequest other) {
      // A null argument is never equal to an existing instance.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Same reference means equal without comparing any fields.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Only the unknown fields decide equality; two instances that never saw unknown data both
      // hold null, and object.Equals(null, null) is true, so they count as equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts at 1 and mixes in only the unknown fields, so all empty instances hash to 1,
      // consistent with Equals treating them as equal.
      int hash = 1;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Renders the message as JSON text for logging and debugging.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the message to the stream, which serializes it through the buffer-based
      // InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // The preserved unknown fields are the only content; with none, nothing is written and the
      // encoded message is zero bytes long.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Must agree with InternalWriteTo byte for byte: zero when there are no unknown fields,
      // otherwise exactly their encoded size.
      int size = 0;
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(CurrencyListRequest other) {
      // Merging null is a no-op, so callers need no guard.
      if (other == null) {
        return;
      }
      // Adds the other message's unknown fields to this one's, creating the set if this instance
      // had none.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      // The stream drives parsing through InternalMergeFrom below.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop; each non-zero tag starts
      // one field.
      while ((tag = input.ReadTag()) != 0) {
      // With no declared fields, every tag lands here, and the whole field (tag plus value) is
      // read and stored in the unknown set, so the input is consumed completely and can be written
      // back later.
      _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
      }
    }

  }
  #endregion

}

#endregion Designer generated code
