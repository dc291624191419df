/*
 * Sets the read contracts that symbols and currencies share for sorted lists, and makes SymbolInfo
 * meet the flat symbol contract by reading through its nested slippage, commission, margin and
 * swap infos. When a nested info is absent, each flat property falls back to a fixed value (0,
 * false, an empty string, or an enum value such as Pips, Points or Forex). The nullable ones stay
 * null instead. Margin and profit currency map onto the base and counter currencies, and the
 * volume limits map onto the trade volume fields.
 */
namespace ZalraVo.Algo.Domain
{
    /// <summary>
    /// What symbols and currencies share for ordering in lists.
    /// </summary>
    public interface IBaseSymbolInfo
    {
        string Name { get; }

        int SortOrder { get; }

        int GroupSortOrder { get; }
    }

    public interface ICurrencyInfo : IBaseSymbolInfo
    {
        int Digits { get; }

        string Type { get; }
    }

    /// <summary>
    /// A flat view of a symbol's settings over the nested infos of SymbolInfo.
    /// </summary>
    public interface ISymbolInfo : IBaseSymbolInfo
    {
        bool TradeAllowed { get; }
        string MarginCurrency { get; }
        string ProfitCurrency { get; }
        int Digits { get; }
        double LotSize { get; }
        double MinVolume { get; }
        double MaxVolume { get; }
        double VolumeStep { get; }
        string Description { get; }
        string Security { get; }

        /// <summary>
        /// Null here means the symbol has no slippage info. It does not mean a slippage of 0.
        /// </summary>
        double? Slippage { get; }
        SlippageInfo.Types.Type SlippageType { get; }

        double Commission { get; }
        double LimitsCommission { get; }
        CommissonInfo.Types.ValueType CommissionType { get; }
        double MinCommission { get; }
        string MinCommissionCurr { get; }

        MarginInfo.Types.CalculationMode MarginMode { get; }
        double MarginFactor { get; }
        double MarginHedged { get; }
        double? StopOrderMarginReduction { get; }
        double? HiddenLimitOrderMarginReduction { get; }

        bool SwapEnabled { get; }
        SwapInfo.Types.Type SwapType { get; }
        double? SwapSizeLong { get; }
        double? SwapSizeShort { get; }
        int TripleSwapDay { get; }
    }

    /// <summary>
    /// A symbol without one of its nested infos reads that info's defaults.
    /// </summary>
    public sealed partial class SymbolInfo : ISymbolInfo
    {
        public string MarginCurrency => BaseCurrency;
        public string ProfitCurrency => CounterCurrency;
        public double MinVolume => MinTradeVolume;
        public double MaxVolume => MaxTradeVolume;
        public double VolumeStep => TradeVolumeStep;

        /// <summary>
        /// Slippage and Commission are implemented explicitly because SymbolInfo's own properties
        /// of those names hold the nested infos, so the interface reads the value inside them.
        /// </summary>
        double? ISymbolInfo.Slippage => Slippage?.DefaultValue;
        /// <summary>
        /// A missing slippage info reads as Pips, the same fallback the other enum properties use.
        /// </summary>
        public SlippageInfo.Types.Type SlippageType => Slippage?.Type ?? SlippageInfo.Types.Type.Pips;

        double ISymbolInfo.Commission => Commission?.Commission ?? 0;
        public double LimitsCommission => Commission?.LimitsCommission ?? 0;
        public CommissonInfo.Types.ValueType CommissionType => Commission?.ValueType ?? CommissonInfo.Types.ValueType.Points;
        public double MinCommission => Commission?.MinCommission ?? 0;
        /// <summary>
        /// A missing commission info gives an empty currency rather than null, so callers can
        /// compare it without a null check.
        /// </summary>
        public string MinCommissionCurr => Commission?.MinCommissionCurrency ?? string.Empty;

        /// <summary>
        /// A symbol without margin info is treated as Forex with factor and hedged both 0.
        /// </summary>
        public MarginInfo.Types.CalculationMode MarginMode => Margin?.Mode ?? MarginInfo.Types.CalculationMode.Forex;
        public double MarginFactor => Margin?.Factor ?? 0;
        public double MarginHedged => Margin?.Hedged ?? 0;
        /// <summary>
        /// The two reductions stay null without margin info, which keeps "not set" apart from a
        /// reduction of 0.
        /// </summary>
        public double? StopOrderMarginReduction => Margin?.StopOrderReduction;
        public double? HiddenLimitOrderMarginReduction => Margin?.HiddenLimitOrderReduction;

        /// <summary>
        /// Without swap info, swaps are off and both sizes read null.
        /// </summary>
        public bool SwapEnabled => Swap?.Enabled ?? false;
        public SwapInfo.Types.Type SwapType => Swap?.Type ?? SwapInfo.Types.Type.Points;
        public double? SwapSizeLong => Swap?.SizeLong;
        public double? SwapSizeShort => Swap?.SizeShort;
        /// <summary>
        /// Reads 0 when no swap info is present.
        /// </summary>
        public int TripleSwapDay => Swap?.TripleSwapDay ?? 0;
    }
}
