/*
 * Indicator line types, each with a Description text; None is the default 0.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public enum IndicatorLineTypes { [Description("IndicatorLineType_None")]None, [Description("IndicatorLineType_Line")]Line, [Description("IndicatorLineType_Histogram")]Histogram, [Description("IndicatorLineType_Symbols")]Symbols, [Description("IndicatorLineType_DiscontinuousLine")]DiscontinuousLine };
}
