/*
 * Comparisons whose Description holds the operator symbol, for example HigherThan carries ">".
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public enum LocalIndicatorConditions
    {
        [Description("<")]
        LowerThan,
        [Description("<=")]
        EqualsOrLowerThan,
        [Description(">")]
        HigherThan,
        [Description(">=")]
        EqualsOrHigherThan,

    }
}
