/*
 * Holds the data behind a stock chart: two sets of x, open, high, low, close and volume arrays,
 * the second with Ask names. It also holds the last bar, zoom, period and view state, active
 * candle selection, rectangle and color, volume and price-type options, an OctModel, an indicators
 * model and a bar generation switch.
 */
using System;
using System.Drawing;
using Nevron.Chart;
using Nevron.Chart.WinForm;
using ZalraVo.Terminal.WPFNevronChart.Model;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.ControlsLibrary.OctPanel.Models;

namespace ZalraVo.Terminal.WPFNevronChart.API
{
    public interface IStockChartDataModel
    {
        double[] ArXval { get; }
        double[] ArOpen { get; }
        double[] ArHigh { get; }
        double[] ArLow { get; }
        double[] ArClose { get; }
        double[] ArVolume { get; }

        /// <summary>
        /// The Ask set repeats the six array names with an Ask suffix.
        /// </summary>
        double[] ArXvalAsk { get; }
        double[] ArOpenAsk { get; }
        double[] ArHighAsk { get; }
        double[] ArLowAsk { get; }
        double[] ArCloseAsk { get; }
        double[] ArVolumeAsk { get; }

        EasyBar LastBar { get; }
        StockZoomInfo ZoomInfo { get; }
        BarPeriod Periodicity { get; set; }
        ChartViewEnum ChartView { get; set; }
        bool VolumeVisible { get; }

        /// <summary>
        /// Like GetTimeByCenterScreen, it takes the chart client width, so callers pass the current
        /// width on each call.
        /// </summary>
        void UpdateLastValue(int chartClientWidth, EasyPairBar bar);
        /// <summary>
        /// Returns nothing; its results come back through two out bools, isNeedToUpdateCandleFrame
        /// and isNewCandleFound, which every caller must declare.
        /// </summary>
        void SelectActiveCandle(NChartControl chartControl, Nevron.Chart.NChart chart, Point pt, out bool isNeedToUpdateCandleFrame, out bool isNewCandleFound);
        void CalculateActiveCandleRect(NChartControl chartControl, NChart chart);
        Rectangle ActiveCandleRect { get; }
        int ActiveCandleId { get; }
        Color ActiveCandleColor { get; set; }
        RightStockShift RightSideShift { get; }
        bool GetTimeByCenterScreen(int chartClientWidth, out DateTime dtCenter);

        void ClearActiveCandle();

        ChartPriceType CandlePriceType { get; set; }
        ChartShowVolumes ShowVolumes { get; set; }
        ChartVolumeModes VolumeMode { get; set; }
        bool IsStackingVolume { get; }
        int XValueStep { get; }
        OctModel OctMdl { get; set; }
        /// <summary>
        /// Takes a decimal amount step, unlike the double-based arrays above.
        /// </summary>
        void SetTradeVolumeRoundDigits(decimal tradeAmountStep);
   
        AlgoIndicatorsModel Indicators { get; set; }
        void UpdateIndicators(bool isForceRestart);

        bool IsEnableBarGeneration { get; set; }
    }
}
