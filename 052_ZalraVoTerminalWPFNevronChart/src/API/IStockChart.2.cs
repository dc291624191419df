using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Media;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;
using ZalraVo.Terminal.WPFNevronChart.Utility;
using Color = System.Windows.Media.Color;

namespace ZalraVo.Terminal.WPFNevronChart.API
{
    /// <summary>
    /// A candle chart with volumes, indicators and last bid and ask lines.
    /// </summary>
    public interface IStockChart : IBaseChart
    {
        /// <summary>
        /// Asks the host to load more bars, passing a time and a count.
        /// </summary>
        event Action<DateTime, int> NeedToReceiveData;
        event Action<bool> TradeVolumeVisibilityChanged;
        /// <summary>
        /// Carries four boolean flags about the chart type.
        /// </summary>
        event Action<bool, bool, bool, bool> ChartTypeChanged;
        event Action<bool> RightShiftChanged;
        event System.Action<string[]> CursorCandleChanged;
        event Model.StringListHandler IndicatorAlertActivatedEvent;
        event Delegates.ChartIndicatorWindowIdEventHandler IndicatorLineWindowIdChangedEvent;
        event Delegates.ChartIndicatorGuidsChangedEventHandler IndicatorGuidsChangedEvent;
        event Delegates.AddIndicatorWindowEventHandler AddIndicatorWindowEvent;
        event System.Action IndicatorsRestarted;

        Color UpCandleBorderColor { set; }
        Color DownCandleBorderColor { set; }
        Color UpCandleFillColor { set; }
        Color DownCandleFillColor { set; }
        Color HighLowColor { set; }
        Color LineChartColor { set; }
        Color AskLineChartColor { set; }
        Color AreaColor { set; }

        Color BuyVolumeColor { set; }
        Color SellVolumeColor { set; }
        Color LastAskLineColor { set; }
        Color LastBidLineColor { set; }
        IStockChartDataModel StockDataMdl { get; }
        ChartPriceType CandlePriceType { get; }
        ChartViewEnum ChartView { get; set; }
        ChartShowVolumes ShowVolumes { get; set; }
        ChartVolumeModes VolumeMode { get; set; }

        void UpdateLastValue(EasyPairBar bar);
        bool IsRightShiftEnabled { get; set; }
        bool IsAutoScroll { get; set; }
        bool LastBidLineVisible { get; set; }
        bool LastAskLineVisible { get; set; }
        bool TitleVisability { get; set; }
        bool ShowPeriodSeparators { get; set; }

        /// <summary>
        /// When isUpdateDataModel is false, only the price type is switched and the data model is
        /// left as it is.
        /// </summary>
        void ChangeChartPriceType(ChartPriceType priceType, bool isUpdateDataModel = true);

        /// <summary>
        /// The largest number of bars that fits on the screen.
        /// </summary>
        int MaxBarCountAtScreen { get; }
        void UpdateChart();
        void UpdateIndicators(bool isForceRestart);
        /// <summary>
        /// Called after bars have loaded, with whether the bars were initialized.
        /// </summary>
        void OnBarsLoaded(bool isBarsInitialized);
    }
}
