/*
 * Converts alert conditions between three forms: the full AlertConditions set; a reduced
 * AlertConditionsToSelect set that merges each "equals or lower" and "equals or higher" pair into
 * one Equals option; and description strings taken from AlertIndicatorConditionsToSelect. ToSelect
 * drops the direction of those pairs and ToCondition restores it from the current tick, so the two
 * are used together around a choice. The indicator conversions match members of two enums by name
 * and read their DescriptionAttribute text. Any input without a match falls back to BidLowerThan
 * or its description.
 */
using System.ComponentModel;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Extensions
{
    public static class AlertExtensions
    {
        /// <summary>
        /// Both directions of each Equals pair give the same option, so ToSelect followed by
        /// ToCondition can return the other direction when the price has moved to the other side of
        /// the condition price.
        /// </summary>
        public static AlertConditionsToSelect ToSelect(this AlertConditions condition)
        {
            switch (condition)
            {
                case AlertConditions.BidLowerThan: return AlertConditionsToSelect.AlertCondition_BidLowerThan;
                case AlertConditions.BidHigherThan: return AlertConditionsToSelect.AlertCondition_BidHigherThan;
                case AlertConditions.BidEqualsOrLowerThan: return AlertConditionsToSelect.AlertCondition_BidEquals;
                case AlertConditions.BidEqualsOrHigherThan: return AlertConditionsToSelect.AlertCondition_BidEquals;
                case AlertConditions.AskLowerThan: return AlertConditionsToSelect.AlertCondition_AskLowerThan;
                case AlertConditions.AskHigherThan: return AlertConditionsToSelect.AlertCondition_AskHigherThan;
                case AlertConditions.AskEqualsOrLowerThan: return AlertConditionsToSelect.AlertCondition_AskEquals;
                case AlertConditions.AskEqualsOrHigherThan: return AlertConditionsToSelect.AlertCondition_AskEquals;
                case AlertConditions.SpreadLowerThan: return AlertConditionsToSelect.AlertCondition_SpreadLowerThan;
                case AlertConditions.SpreadHigherThan: return AlertConditionsToSelect.AlertCondition_SpreadHigherThan;
                case AlertConditions.SpreadEqualsOrLowerThan: return AlertConditionsToSelect.AlertCondition_SpreadEquals;
                case AlertConditions.SpreadEqualsOrHigherThan: return AlertConditionsToSelect.AlertCondition_SpreadEquals;
                // Any value not listed above maps to the bid lower-than option.
                default: return AlertConditionsToSelect.AlertCondition_BidLowerThan;
            }
        }

        public static AlertConditions ToCondition(this AlertConditionsToSelect selectableCondition, decimal conditionPrice, FeedTick tick, Symbol symbol)
        {
            switch (selectableCondition)
            {
                case AlertConditionsToSelect.AlertCondition_BidLowerThan: return AlertConditions.BidLowerThan;
                case AlertConditionsToSelect.AlertCondition_BidHigherThan: return AlertConditions.BidHigherThan;
                case AlertConditionsToSelect.AlertCondition_BidEquals:
                    // Example: a bid of 1.1050 and a conditionPrice of 1.1000 give
                    // BidEqualsOrLowerThan. A price equal to or above the bid, a null tick or a
                    // null bid gives BidEqualsOrHigherThan.
                    if (tick != null && tick.BestBidPrice != null && conditionPrice < tick.BestBidPrice)
                        return AlertConditions.BidEqualsOrLowerThan;
                    else return AlertConditions.BidEqualsOrHigherThan;
                case AlertConditionsToSelect.AlertCondition_AskLowerThan: return AlertConditions.AskLowerThan;
                case AlertConditionsToSelect.AlertCondition_AskHigherThan: return AlertConditions.AskHigherThan;
                case AlertConditionsToSelect.AlertCondition_AskEquals:
                    if (tick != null && tick.BestAskPrice != null && conditionPrice < tick.BestAskPrice)
                        return AlertConditions.AskEqualsOrLowerThan;
                    else return AlertConditions.AskEqualsOrHigherThan;
                case AlertConditionsToSelect.AlertCondition_SpreadLowerThan: return AlertConditions.SpreadLowerThan;
                case AlertConditionsToSelect.AlertCondition_SpreadHigherThan: return AlertConditions.SpreadHigherThan;
                case AlertConditionsToSelect.AlertCondition_SpreadEquals:
                    // Same rule as the bid case, using the value of tick.GetSpread(symbol), which
                    // is called twice here.
                    if (tick != null && tick.GetSpread(symbol) != null && conditionPrice < tick.GetSpread(symbol))
                        return AlertConditions.SpreadEqualsOrLowerThan;
                    else return AlertConditions.SpreadEqualsOrHigherThan;
                default: return AlertConditions.BidLowerThan;
            }
        }

        /// <summary>
        /// Compares the string exactly with each indicator option's Description. On a match whose
        /// member name also parses as AlertConditions it returns that value; otherwise the scan
        /// goes on to the next option.
        /// </summary>
        public static AlertConditions ConvertIndicatorConditionStrToAlertCondition(string indicatorConditionStr)
        {
            foreach (AlertIndicatorConditionsToSelect item in System.Enum.GetValues(typeof(AlertIndicatorConditionsToSelect)))
                if (indicatorConditionStr == item.GetAttributeOfType<DescriptionAttribute>().Description)
                    if (System.Enum.TryParse<AlertConditions>(item.ToString(), out AlertConditions temp))
                        return temp;

            return AlertConditions.BidLowerThan;
        }

        public static string ToIndicatorConditionStr(this AlertConditions alertCondition)
        {
            // Relies on both enums sharing member names; a condition with no same-named indicator
            // option gets the BidLowerThan description instead.
            if (System.Enum.TryParse<AlertIndicatorConditionsToSelect>(alertCondition.ToString(), out AlertIndicatorConditionsToSelect temp))
                return temp.GetAttributeOfType<DescriptionAttribute>().Description;

            return AlertIndicatorConditionsToSelect.BidLowerThan.GetAttributeOfType<DescriptionAttribute>().Description;
        }
    }
}
