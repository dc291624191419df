/*
 * Names the kinds of notification the terminal can show, each tied through its Description
 * attribute to a text key; None at 0 is also what an unset field holds.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Only None is numbered; the rest follow in order, so inserting a member shifts every value
    /// after it.
    /// </summary>
    public enum NotificationType
    {
        [Description("None")]
        None = 0,
        /// <summary>
        /// MarginCall is 1 and each later member adds one, so UserMessage ends at 14; the seven
        /// members from here to ReduceQuoteFrequency use keys unlike their names, while the later
        /// ones repeat the member name.
        /// </summary>
        [Description("marginCallReached")]
        MarginCall,
        [Description("marginCallRevoked")]
        MarginCallRevocation,
        [Description("stopOutReached")]
        StopOut,
        [Description("balanceOperation")]
        Balance,
        [Description("serverConfigUpdate")]
        ConfigUpdate,
        [Description("stockEventUpdate")]
        StockEventUpdate,
        [Description("quoteFrequencyReduced")]
        ReduceQuoteFrequency,
        [Description("AccountBalanceLow")]
        AccountBalanceLow,
        [Description("AccountMarginLevelLargeExposureCloseOrder")]
        AccountMarginLevelLargeExposureCloseOrder,
        [Description("AccountMarginLevelLargeExposureMarginOrderBlock")]
        AccountMarginLevelLargeExposureMarginOrderBlock,
        [Description("AccountMarginLevelOpenOrderBlock")]
        AccountMarginLevelOpenOrderBlock,
        [Description("AccountMarginLevelPriorMarginCall")]
        AccountMarginLevelPriorMarginCall,
        [Description("EnableImMobile")]
        EnableImMobile,
        [Description("UserMessage")]
        UserMessage,
    }
}
