/*
 * Alert conditions pairing bid or ask with strict and equal-or comparisons, plus a time match,
 * each carrying a Description text.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public enum ChartAlertConditions
    {
        [Description("AlertCondition_BidLowerThan")]
        BidLowerThan,
        [Description("AlertCondition_BidHigherThan")]
        BidHigherThan,

        [Description("AlertCondition_AskLowerThan")]
        AskLowerThan,
        [Description("AlertCondition_AskHigherThan")]
        AskHigherThan,

        [Description("AlertCondition_BidEqualsOrLowerThan")]
        BidEqualsOrLowerThan,
        [Description("AlertCondition_BidEqualsOrHigherThan")]
        BidEqualsOrHigherThan,

        [Description("AlertCondition_AskEqualsOrLowerThan")]
        AskEqualsOrLowerThan,
        [Description("AlertCondition_AskEqualsOrHigherThan")]
        AskEqualsOrHigherThan,

        [Description("AlertCondition_TimeEquals")]
        TimeEquals,
        /// <summary>
        /// Undefined is the only member without a Description and has the value 9.
        /// </summary>
        Undefined
    }
}
