/*
 * Turns a protobuf Any payload into a typed parameter config by testing its type against each
 * known parameter message descriptor in order and unpacking the first match.
 */
using Google.Protobuf.WellKnownTypes;

namespace ZalraVo.Algo.Domain {
  public static class ParameterConfig {
    public static bool TryUnpack(Any payload, out IPropertyConfig parameter) {
      // Starts as null so that a payload of any other message type leaves it null and the method
      // returns false.
      parameter = null;
      if (payload.Is(BoolParameterConfig.Descriptor)) {
        parameter = payload.Unpack<BoolParameterConfig>();
      } else if (payload.Is(Int32ParameterConfig.Descriptor)) {
        parameter = payload.Unpack<Int32ParameterConfig>();
      } else if (payload.Is(NullableInt32ParameterConfig.Descriptor)) {
        parameter = payload.Unpack<NullableInt32ParameterConfig>();
      } else if (payload.Is(DoubleParameterConfig.Descriptor)) {
        parameter = payload.Unpack<DoubleParameterConfig>();
      } else if (payload.Is(NullableDoubleParameterConfig.Descriptor)) {
        parameter = payload.Unpack<NullableDoubleParameterConfig>();
      } else if (payload.Is(StringParameterConfig.Descriptor)) {
        parameter = payload.Unpack<StringParameterConfig>();
      } else if (payload.Is(EnumParameterConfig.Descriptor)) {
        parameter = payload.Unpack<EnumParameterConfig>();
      } else if (payload.Is(FileParameterConfig.Descriptor)) {
        parameter = payload.Unpack<FileParameterConfig>();
      }
      // True only when one of the descriptor checks matched and its Unpack produced a config.
      return parameter != null;
    }
  }
}
