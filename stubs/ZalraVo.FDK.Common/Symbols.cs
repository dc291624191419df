// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: the symbol and currency lists the feed session caches after logon.
namespace ZalraVo.FDK.Common
{
    public class SymbolInfo
    {
        public string Name { get; set; }

        public string ExtendedName { get; set; }

        public string Description { get; set; }

        /// <summary>The base (margin) currency.</summary>
        public string Currency { get; set; }

        /// <summary>The profit currency.</summary>
        public string SettlementCurrency { get; set; }

        public int Precision { get; set; }

        /// <summary>The contract size: the amount of the base currency in one lot.</summary>
        public double RoundLot { get; set; }

        public double MinTradeVolume { get; set; }

        public double MaxTradeVolume { get; set; }

        public double TradeVolumeStep { get; set; }

        public MarginCalcMode MarginCalcMode { get; set; }

        public double MarginFactor { get; set; }

        public double? MarginFactorFractional { get; set; }

        public double MarginHedge { get; set; }

        public ProfitCalcMode ProfitCalcMode { get; set; }

        public double Commission { get; set; }

        public double LimitsCommission { get; set; }

        public CommissionType CommissionType { get; set; }

        public CommissionChargeMethod CommissionChargeMethod { get; set; }

        public CommissionChargeType CommissionChargeType { get; set; }

        public double MinCommission { get; set; }

        public string MinCommissionCurrency { get; set; }

        public SwapType SwapType { get; set; }

        public bool SwapEnabled { get; set; }

        public double? SwapSizeShort { get; set; }

        public double? SwapSizeLong { get; set; }

        public int TripleSwapDay { get; set; }

        public TradingMode TradingMode { get; set; }

        public SlippageType SlippageType { get; set; }

        public double? DefaultSlippage { get; set; }

        public string StatusGroupId { get; set; }

        public string SecurityName { get; set; }

        public string SecurityDescription { get; set; }

        public string ISIN { get; set; }

        public double Rebate { get; set; }

        public int Color { get; set; }

        public int SortOrder { get; set; }

        public int GroupSortOrder { get; set; }

        public double? HiddenLimitOrderMarginReduction { get; set; }

        public double? StopOrderMarginReduction { get; set; }

        public SubscriptionInfo Subscription { get; set; }

        public bool IsSwapEnabled() => SwapEnabled;
    }

    /// <summary>The quote subscription limits of the session.</summary>
    public class SubscriptionInfo
    {
        public enum QuoteStreamCompressionTypes
        {
            None,
            Default,
            MinCompressionAllowed
        }

        public string Name { get; set; }

        public double FrequencyFilterMs { get; set; }

        public int TotalDepthLimit { get; set; }

        public QuoteStreamCompressionTypes Compression { get; set; }
    }

    public class CurrencyInfo
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public int SortOrder { get; set; }

        public int Precision { get; set; }

        public double? Tax { get; set; }

        public CurrencyType Type { get; set; }

        public string TypeId { get; set; }
    }
}
