/*
 * Three marker sizes, each with a Description text; Small is the default 0.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public enum IndicatorMarkerSizes
    {
        [Description("IndicatorMarkerSize_Small")]
        Small,
        [Description("IndicatorMarkerSize_Medium")]
        Medium,
        [Description("IndicatorMarkerSize_Large")]
        Large
    }
}
