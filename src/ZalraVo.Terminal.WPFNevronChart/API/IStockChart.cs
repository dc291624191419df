/*
 * Declares what a stock chart exposes on top of IBaseChart. Its events report missing history,
 * view and price-type changes, the candle under the cursor and indicator changes. Its properties
 * cover candle, line, area and volume colours, the view and price type, volume display, the last
 * bid and ask lines, and the zoom-dependent bar capacity.
 */
using Nevron.Chart;
using System;
using System.Windows.Media;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.API
{
    public partial interface IStockChart : IBaseChart
    {
        /// <summary>
        /// StockChart raises this with a start time and a bar count when scrolling or zooming finds
        /// that history must be loaded.
        /// </summary>
        event Action<DateTime, int> NeedToReceiveData;
        /// <summary>
        /// StockChart passes the flags in the order isBar, isStock, isLine, isArea, and exactly one
        /// of them is true for a known view.
        /// </summary>
        event Action<bool, bool, bool, bool> ChartTypeChanged;
        event Action<bool> RightShiftChanged;
        event Action<bool> TradeVolumeVisibilityChanged;

        event Action<string[]> CursorCandleChanged;

        event StringListHandler IndicatorAlertActivatedEvent;
        event ChartIndicatorWindowIdEventHandler IndicatorLineWindowIdChangedEvent;
        event ChartIndicatorGuidsChangedEventHandler IndicatorGuidsChangedEvent;
        event AddIndicatorWindowEventHandler AddIndicatorWindowEvent;

        event Action IndicatorsRestarted;

        IDynamicLabeledLine LastAskLine { get; }
        IDynamicLabeledLine LastBidLine { get; }

        IStockChartDataModel StockDataMdl { get; }

        Color UpCandleBorderColor { get; set; }
        Color DownCandleBorderColor { get; set; }

        Color UpCandleFillColor { get; set; }
        Color DownCandleFillColor { get; set; }

        Color HighLowColor { get; set; }

        Color LineChartColor { get; set; }
        Color AskLineChartColor { get; set; }
        Color AreaColor { get; set; }
        Color BuyVolumeColor { get; set; }
        Color SellVolumeColor { get; set; }

        Color LastAskLineColor { get; set; }
        Color LastBidLineColor { get; set; }

        ChartViewEnum ChartView { get; set; }
        bool IsRightShiftEnabled { get; set; }

        ChartPriceType CandlePriceType { get; set; }
        ChartVolumeModes VolumeMode { get; set; }
        ChartShowVolumes ShowVolumes { get; set; }

        bool LastAskLineVisible { get; set; }
        bool LastBidLineVisible { get; set; }

        /// <summary>
        /// StockChart computes this as 60 bars times two to the power of the template's ZoomId.
        /// </summary>
        int MaxBarCountAtScreen { get; }
        ChartHistogram Histogram { get; set; }
    }
}
