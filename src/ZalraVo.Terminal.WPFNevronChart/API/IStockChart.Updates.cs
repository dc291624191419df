using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.WPFNevronChart.API
{
    /// <summary>
    /// The rest of the candle chart contract: the last bar, the chart options and the refreshes.
    /// </summary>
    public partial interface IStockChart
    {
        void UpdateLastValue(EasyPairBar bar);
        bool IsAutoScroll { get; set; }
        bool TitleVisability { get; set; }
        bool ShowPeriodSeparators { get; set; }

        /// <summary>
        /// When isUpdateDataModel is false, only the price type is switched and the data model is
        /// left as it is.
        /// </summary>
        void ChangeChartPriceType(ChartPriceType priceType, bool isUpdateDataModel = true);

        void UpdateChart();
        void UpdateIndicators(bool isForceRestart);
        /// <summary>
        /// Called after bars have loaded, with whether the bars were initialized.
        /// </summary>
        void OnBarsLoaded(bool isBarsInitialized);
    }
}
