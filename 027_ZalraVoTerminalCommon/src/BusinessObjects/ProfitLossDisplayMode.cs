using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// The unit used to show profit or loss.
    /// </summary>
    public enum ProfitLossDisplayMode
    {
        [Description("InDepositCurrency")]
        InDepositCurrency,
        [Description("InSymbolProfitCurrency")]
        InSymbolProfitCurrency,
        [Description("InPoints")]
        InPoints,
        [Description("InPercent")]
        InPercent,
        [Description("amount")]
        Amount,
        [Description("BalanceCurrency")]
        BalanceCurrency,
        [Description("currency")]
        Currency,
        [Description("Money")]
        Money,
        [Description("MoneyInProfitCurrency")]
        MoneyInProfitCurrency,
        [Description("PL_IN_POINTS")]
        PL_IN_POINTS,
        [Description("Percent")]
        Percent,
        [Description("Percentage")]
        Percentage,
        [Description("pips")]
        Pips,
        [Description("points")]
        Points,
        [Description("profitCurrency")]
        ProfitCurrency,
        [Description("ProfitLoss")]
        ProfitLoss,
    }
}
