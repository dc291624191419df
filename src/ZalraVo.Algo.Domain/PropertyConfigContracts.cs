using Google.Protobuf.WellKnownTypes;

namespace ZalraVo.Algo.Domain
{
    /// <summary>
    /// One configured property of a plugin. PluginConfig carries these packed in Any; the
    /// TryUnpack helpers of ParameterConfig, InputConfig and OutputConfig turn them back.
    /// </summary>
    public interface IPropertyConfig
    {
        string PropertyId { get; }
    }

    public interface IParameterConfig : IPropertyConfig
    {
        object ValObj { get; }
    }

    public interface IParameterConfig<T> : IParameterConfig
    {
        T Value { get; }
    }

    public interface IOutputConfig : IPropertyConfig
    {
    }

    public sealed partial class Int32ParameterConfig : IParameterConfig<int>
    {
        public object ValObj => Value;
    }

    public sealed partial class NullableInt32ParameterConfig : IParameterConfig<int?>
    {
        public object ValObj => Value;
    }

    public sealed partial class DoubleParameterConfig : IParameterConfig<double>
    {
        public object ValObj => Value;
    }

    public sealed partial class NullableDoubleParameterConfig : IParameterConfig<double?>
    {
        public object ValObj => Value;
    }

    public sealed partial class BarToBarInputConfig : IPropertyConfig
    {
    }

    public sealed partial class BarToDoubleInputConfig : IPropertyConfig
    {
    }

    public static class InputConfig
    {
        /// <summary>
        /// Unpacks the first input config type that matches. Parameters, outputs and unknown types
        /// give false and a null input.
        /// </summary>
        public static bool TryUnpack(Any payload, out IPropertyConfig input)
        {
            input = null;
            if (payload.Is(BarToBarInputConfig.Descriptor))
                input = payload.Unpack<BarToBarInputConfig>();
            else if (payload.Is(BarToDoubleInputConfig.Descriptor))
                input = payload.Unpack<BarToDoubleInputConfig>();
            return input != null;
        }
    }

    public static class OutputConfig
    {
        /// <summary>
        /// Unpacks the first output config type that matches. Parameters, inputs and unknown types
        /// give false and a null output.
        /// </summary>
        public static bool TryUnpack(Any payload, out IPropertyConfig output)
        {
            output = null;
            if (payload.Is(ColoredLineOutputConfig.Descriptor))
                output = payload.Unpack<ColoredLineOutputConfig>();
            else if (payload.Is(MarkerSeriesOutputConfig.Descriptor))
                output = payload.Unpack<MarkerSeriesOutputConfig>();
            return output != null;
        }
    }
}
