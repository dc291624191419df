/*
 * Renders price bars as a Nevron stock series that draws either candles or bars, placed by
 * explicit X values. Update copies the open, high, low and close arrays and a zoom-dependent
 * candle width from a stock data model. The ask subclass reads the model's ask-side arrays
 * instead. ChangeView switches the drawing style and either restores the stroke widths captured at
 * construction or applies one fixed bar width.
 */
using Nevron.Chart;
using Nevron.GraphicsCore;
using System;
using System.Collections;
using System.Drawing;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Extensions;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    public class StockSeries : NStockSeries, IStockSeries
    {
        /// <summary>
        /// Default stroke widths, captured in the constructor so that ChangeView can restore them
        /// when going from bar view back to candle view.
        /// </summary>
        private readonly NLength _upCandleWidth;
        private readonly NLength _downCandleWidth;
        private readonly NLength _barWidth;

        public StockSeries()
        {
            DataLabelStyle.Visible = false;
            // Points are placed by XValues rather than by index, so Update must fill XValues
            // together with the price arrays.
            UseXValues = true;

            _upCandleWidth = UpStrokeStyle.Width;
            _downCandleWidth = DownStrokeStyle.Width;
            _barWidth = new NLength(1.5f);
        }

        public Color UpCandleBorderColor
        {
            set { UpStrokeStyle.Color = value; }
        }

        public Color DownCandleBorderColor
        {
            set { DownStrokeStyle.Color = value; }
        }

        public Color UpCandleFillColor
        {
            set { UpFillStyle = new NColorFillStyle(value); }
        }

        public Color DownCandleFillColor
        {
            set { DownFillStyle = new NColorFillStyle(value); }
        }

        public Color HighLowColor
        {
            set { HighLowStrokeStyle.Color = value; }
        }

        /// <summary>
        /// Only the data-model overload is supported; this generic interface overload always
        /// throws.
        /// </summary>
        public void Update(IEnumerable xData, IEnumerable yData)
        {
            throw new NotSupportedException();
        }

        public virtual void Update(IStockChartDataModel stockDm)
        {
            XValues.FillDoubleSeriesFromEnumerable(stockDm.ArXval);
            OpenValues.FillDoubleSeriesFromEnumerable(stockDm.ArOpen);
            HighValues.FillDoubleSeriesFromEnumerable(stockDm.ArHigh);
            LowValues.FillDoubleSeriesFromEnumerable(stockDm.ArLow);
            CloseValues.FillDoubleSeriesFromEnumerable(stockDm.ArClose);
            // Candle width follows the model's current zoom and is given in points.
            CandleWidth = new NLength(stockDm.ZoomInfo.StockWidth, NGraphicsUnit.Point);
        }

        public void ChangeView(ChartViewEnum chartView)
        {
            if (chartView == ChartViewEnum.Stock)
            {
                CandleStyle = CandleStyle.Candle;
                UpStrokeStyle.Width = _upCandleWidth;
                DownStrokeStyle.Width = _downCandleWidth;
            }
            else
            {
                CandleStyle = CandleStyle.Bar;
                UpStrokeStyle.Width = _barWidth;
                DownStrokeStyle.Width = _barWidth;
            }
        }
    }

    public class StockAskSeries : StockSeries
    {
        /// <summary>
        /// Same steps as the base Update, but it reads the ask-side arrays, so one model can feed
        /// both a bid series and an ask series.
        /// </summary>
        public override void Update(IStockChartDataModel stockDm)
        {
            XValues.FillDoubleSeriesFromEnumerable(stockDm.ArXvalAsk);
            OpenValues.FillDoubleSeriesFromEnumerable(stockDm.ArOpenAsk);
            HighValues.FillDoubleSeriesFromEnumerable(stockDm.ArHighAsk);
            LowValues.FillDoubleSeriesFromEnumerable(stockDm.ArLowAsk);
            CloseValues.FillDoubleSeriesFromEnumerable(stockDm.ArCloseAsk);
            CandleWidth = new NLength(stockDm.ZoomInfo.StockWidth, NGraphicsUnit.Point);
        }
    }
}
