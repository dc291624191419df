/*
 * Units for showing profit and loss: deposit currency, symbol profit currency, points or percent.
 * Each member has a Description string.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum ProfitLossDisplayMode
    {
        [Description("InDepositCurrency")]
        InDepositCurrency,
        [Description("InSymbolProfitCurrency")]
        InSymbolProfitCurrency,
        [Description("InPoints")]
        InPoints,
        [Description("InPercent")]
        InPercent
    }
}
