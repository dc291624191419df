/*
 * Lists the ways an indicator line set can be drawn, from a plain line to none. Each member's
 * Description attribute holds a fixed string made of IndicatorLineType_ followed by the member's
 * name.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Settings.Templates
{
    public enum SetType
    {
        [Description("IndicatorLineType_Line")]
        Line,
        [Description("IndicatorLineType_Histogram")]
        Histogram,
        [Description("IndicatorLineType_Symbols")]
        Symbols,
        [Description("IndicatorLineType_DiscontinuousLine")]
        DiscontinuousLine,
        [Description("IndicatorLineType_None")]
        None,
        [Description("IndicatorLineType_Collorize")]
        Collorize
    }
}
