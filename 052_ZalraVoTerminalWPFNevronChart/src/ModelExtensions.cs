using System;
using System.Globalization;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart
{
    /// <summary>
    /// Parsing and conversions the indicator model uses for saved parameter values and line
    /// widths.
    /// </summary>
    public static class ModelExtensions
    {
        /// <summary>
        /// An empty text is a valid null; otherwise the text must be an invariant-culture integer.
        /// </summary>
        public static bool TryParseNullableInt(this string text, out int? value)
        {
            value = null;
            if (string.IsNullOrEmpty(text))
                return true;
            if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var parsed))
                return false;
            value = parsed;
            return true;
        }

        /// <summary>
        /// An empty text is a valid null; otherwise the text must be an invariant-culture number.
        /// </summary>
        public static bool TryParseNullableDouble(this string text, out double? value)
        {
            value = null;
            if (string.IsNullOrEmpty(text))
                return true;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var parsed))
                return false;
            value = parsed;
            return true;
        }

        /// <summary>
        /// The nearest width the chart draws, from one to five pixels.
        /// </summary>
        public static IndicatorLineWidths ToChartLineWidths(this double thickness)
        {
            int width = (int)Math.Round(thickness, MidpointRounding.AwayFromZero);
            return (IndicatorLineWidths)Math.Max((int)IndicatorLineWidths.OnePixel, Math.Min((int)IndicatorLineWidths.FivePixels, width));
        }

        public static IndicatorLineWidths ToChartLineWidths(this int thickness)
        {
            return ((double)thickness).ToChartLineWidths();
        }
    }
}
