/*
 * Holds a point-in-time picture of one account: balance and its currency, profit, commission and
 * swap figures, equity and margin, status flags, currency conversion rates, assets and net
 * positions. Every value is stored exactly as assigned, and nothing here computes one member from
 * another.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Reports
{
    public class DailyAccountSnapshot
    {
        public DateTime Timestamp { get; set; }
        public string AccountId { get; set; }
        public AccountingType Type { get; set; }
        public int Leverage { get; set; }
        public double Balance { get; set; }
        public string BalanceCurrency { get; set; }

        public double Profit { get; set; }
        public double Commission { get; set; }
        public double AgentCommission { get; set; }
        /// <summary>
        /// This is stored beside Commission and AgentCommission, not derived from them, so whoever
        /// builds the snapshot must fill it separately.
        /// </summary>
        public double TotalCommission { get; set; }
        public double? Rebate { get; set; }
        public double Swap { get; set; }
        public double TotalProfitLoss { get; set; }

        public double Equity { get; set; }
        public double Margin { get; set; }
        public double MarginLevel { get; set; }

        public bool IsBlocked { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsValid { get; set; }

        /// <summary>
        /// Each rate is nullable, so a missing conversion reads as null rather than zero.
        /// </summary>
        public double? BalanceCurrencyToUsdConversionRate { get; set; }
        public double? UsdToBalanceCurrencyConversionRate { get; set; }
        public double? ProfitCurrencyToUsdConversionRate { get; set; }
        public double? UsdToProfitCurrencyConversionRate { get; set; }

        public ClientAssetInfo[] Assets { get; set; }
        public NetPosition[] Positions { get; set; }

        public string TokenCommissionCurrency { get; set; }
        public double? TokenCommissionCurrencyDiscount { get; set; }
        public bool IsTokenCommissionEnabled { get; set; }
    }
}
