// Stand-in for the ZalraVo algo engine (ZalraVo.Algo.Core), which is not part of this commit: the sample package's moving average, computed for the chart host and the backtester.
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Algo.Domain;

namespace ZalraVo.Algo.IndicatorHost
{
    public static class SampleIndicator
    {
        /// <summary>
        /// The bar's value by the reduction the input is mapped to (Bid.Close, Close, Median, ...): the part after the last dot.
        /// </summary>
        public static double Reduce(BarData bar, string reduction)
        {
            var name = reduction == null ? "Close" : reduction.Substring(reduction.LastIndexOf('.') + 1);
            switch (name)
            {
                case "Open": return bar.Open;
                case "High": return bar.High;
                case "Low": return bar.Low;
                case "Median": return (bar.High + bar.Low) / 2;
                case "Typical": return (bar.High + bar.Low + bar.Close) / 3;
                default: return bar.Close;
            }
        }

        /// <summary>
        /// The plugin's configured whole-number parameter, else the descriptor's default, else 0.
        /// </summary>
        public static int GetInt(PluginConfig config, PluginDescriptor descriptor, string id)
        {
            foreach (var property in config.Properties)
            {
                if (ParameterConfig.TryUnpack(property, out var parameter) && parameter.PropertyId == id && parameter is IParameterConfig value)
                    return Convert.ToInt32(value.ValObj);
            }
            var defaultValue = descriptor?.Parameters.FirstOrDefault(p => p.Id == id)?.DefaultValue;
            return int.TryParse(defaultValue, out var result) ? result : 0;
        }

        /// <summary>
        /// The mean of the last period values at each bar, moved by shift bars; NaN where there are not yet period values.
        /// </summary>
        public static double[] MovingAverage(IReadOnlyList<BarData> bars, string reduction, int period, int shift)
        {
            var result = new double[bars.Count];
            for (var i = 0; i < result.Length; i++)
                result[i] = double.NaN;
            var sum = 0.0;
            for (var i = 0; i < bars.Count; i++)
            {
                sum += Reduce(bars[i], reduction);
                if (i >= period)
                    sum -= Reduce(bars[i - period], reduction);
                var at = i + shift;
                if (i >= period - 1 && at >= 0 && at < result.Length)
                    result[at] = sum / period;
            }
            return result;
        }
    }
}
