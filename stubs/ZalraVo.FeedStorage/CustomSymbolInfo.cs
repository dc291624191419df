// Stand-in for the ZalraVo feed storage (ZalraVo.FeedStorage), which is not part of this commit: the plain symbol and currency records a backtester config keeps.
using ZalraVo.Algo.Domain;

namespace ZalraVo.FeedStorage
{
    public class CustomSymbolInfo : ISymbolInfo
    {
        public string Name { get; set; }
        public int SortOrder { get; set; }
        public int GroupSortOrder { get; set; }
        public bool TradeAllowed { get; set; }
        public string MarginCurrency { get; set; }
        public string ProfitCurrency { get; set; }
        public int Digits { get; set; }
        public double LotSize { get; set; }
        public double MinVolume { get; set; }
        public double MaxVolume { get; set; }
        public double VolumeStep { get; set; }
        public string Description { get; set; }
        public string Security { get; set; }
        public double? Slippage { get; set; }
        public SlippageInfo.Types.Type SlippageType { get; set; }
        public double Commission { get; set; }
        public double LimitsCommission { get; set; }
        public CommissonInfo.Types.ValueType CommissionType { get; set; }
        public double MinCommission { get; set; }
        public string MinCommissionCurr { get; set; }
        public MarginInfo.Types.CalculationMode MarginMode { get; set; }
        public double MarginFactor { get; set; }
        public double MarginHedged { get; set; }
        public double? StopOrderMarginReduction { get; set; }
        public double? HiddenLimitOrderMarginReduction { get; set; }
        public bool SwapEnabled { get; set; }
        public SwapInfo.Types.Type SwapType { get; set; }
        public double? SwapSizeLong { get; set; }
        public double? SwapSizeShort { get; set; }
        public int TripleSwapDay { get; set; }

        public static CustomSymbolInfo ToData(ISymbolInfo info)
        {
            if (info == null)
                return null;
            return new CustomSymbolInfo
            {
                Name = info.Name,
                SortOrder = info.SortOrder,
                GroupSortOrder = info.GroupSortOrder,
                TradeAllowed = info.TradeAllowed,
                MarginCurrency = info.MarginCurrency,
                ProfitCurrency = info.ProfitCurrency,
                Digits = info.Digits,
                LotSize = info.LotSize,
                MinVolume = info.MinVolume,
                MaxVolume = info.MaxVolume,
                VolumeStep = info.VolumeStep,
                Description = info.Description,
                Security = info.Security,
                Slippage = info.Slippage,
                SlippageType = info.SlippageType,
                Commission = info.Commission,
                LimitsCommission = info.LimitsCommission,
                CommissionType = info.CommissionType,
                MinCommission = info.MinCommission,
                MinCommissionCurr = info.MinCommissionCurr,
                MarginMode = info.MarginMode,
                MarginFactor = info.MarginFactor,
                MarginHedged = info.MarginHedged,
                StopOrderMarginReduction = info.StopOrderMarginReduction,
                HiddenLimitOrderMarginReduction = info.HiddenLimitOrderMarginReduction,
                SwapEnabled = info.SwapEnabled,
                SwapType = info.SwapType,
                SwapSizeLong = info.SwapSizeLong,
                SwapSizeShort = info.SwapSizeShort,
                TripleSwapDay = info.TripleSwapDay,
            };
        }
    }

    public class CustomCurrency
    {
        public string Name { get; set; }
        public int Digits { get; set; }
    }
}
