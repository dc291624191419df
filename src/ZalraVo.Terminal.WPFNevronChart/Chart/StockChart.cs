/*
 * Drives a Nevron stock chart from a StockChartDataModel. It keeps one fixed set of bid or main
 * series (candles, line, area, volume bars) and a matching ask set. It swaps which of them sit in
 * Series when the view, price type or volume mode changes. Colours are stored as System.Drawing
 * values and pushed into whichever series exist. Templates are read and written through
 * ChartPropps. Scrolling, zooming and keyboard commands go to the model under the source write
 * lock and become NeedToReceiveData requests when the model reports missing bars. Indicator events
 * from the model are re-raised as the chart's own events between InitModel and Clear.
 */
using Nevron.Chart;
using Nevron.Chart.WinForm;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    /// <summary>
    /// The series objects are created once in InitChartItems and never replaced. Later changes only
    /// add or remove them from Series and reassign _mainLine and _mainAskLine.
    /// </summary>
    public class StockChart : BaseChart, IStockChart
    {
        public event Action<DateTime, int> NeedToReceiveData;
        public event Action<bool, bool, bool, bool> ChartTypeChanged;
        public event Action<bool> RightShiftChanged;
        public event Action<bool> TradeVolumeVisibilityChanged;
        public event Action<string[]> CursorCandleChanged;
        public event StringListHandler IndicatorAlertActivatedEvent;
        public event ChartIndicatorWindowIdEventHandler IndicatorLineWindowIdChangedEvent;
        public event ChartIndicatorGuidsChangedEventHandler IndicatorGuidsChangedEvent;
        public event AddIndicatorWindowEventHandler AddIndicatorWindowEvent;
        public event Action IndicatorsRestarted;

        #region lines
        /// <summary>
        /// Created in InitChartItems and registered as last-value annotations. UpdateLastValueLine
        /// moves them to the best ask and bid on each chart update.
        /// </summary>
        public IDynamicLabeledLine LastAskLine { get; private set; }
        public IDynamicLabeledLine LastBidLine { get; private set; }

        /// <summary>
        /// _mainLine is whichever main series the current view refreshes in UpdateLineSeries.
        /// ApplyChartView sets it to _simpleLine, _areaLine or _stockLine.
        /// </summary>
        private IMainSeries _mainLine;
        private ILineSeries _simpleLine;
        private IAreaSeries _areaLine;
        private IStockSeries _stockLine;
        private IBarSeries _barLine;

        /// <summary>
        /// Ask counterparts of the fields above. They are added to Series only when CandlePriceType
        /// is BidAsk.
        /// </summary>
        private IMainSeries _mainAskLine;
        private ILineSeries _simpleAskLine;
        private IAreaSeries _areaAskLine;
        private IStockSeries _stockAskLine;
        private IBarSeries _barAskLine;
        #endregion

        #region chart properties

        public bool IsRightShiftEnabled
        {
            // Reports false instead of failing when the model or its right-shift object is
            // missing.
            get { return StockDataMdl != null && StockDataMdl.RightSideShift != null && StockDataMdl.RightSideShift.IsEnabled; }
            set
            {
                // The model flag is set first so that the refill up to the auto-scroll position
                // uses the new shift, and only then are listeners told.
                StockDataMdl.RightSideShift.IsEnabled = value;
                FillChartWithDataTillAutoScrollPos();
                RightShiftChanged?.Invoke(value);
            }
        }
        /// <summary>
        /// The getter builds on the base template and overlays stock-specific settings. The setter
        /// applies a template back onto the chart, model and series.
        /// </summary>
        public override ChartTemplate ChartPropps
        {
            get
            {
                var res = base.ChartPropps;
                // A view outside the four handled cases leaves Type as the base template set it.
                if (ChartView == ChartViewEnum.Bar)
                    res.Type = ChartType.Bar;
                else if (ChartView == ChartViewEnum.Stock)
                    res.Type = ChartType.Candle;
                else if (ChartView == ChartViewEnum.Line)
                    res.Type = ChartType.Line;
                else if (ChartView == ChartViewEnum.Area)
                    res.Type = ChartType.Area;

                res.Shift = IsRightShiftEnabled;
                res.ShowBidLine = LastBidLineVisible;
                res.ShowAskLine = LastAskLineVisible;
                res.ShowPeriodSeparators = ShowPeriodSeparators;
                res.ShowOCT = StockDataMdl.OctMdl.IsVisible;

                res.ColorScheme.BarUpColor = UpCandleBorderColor;
                res.ColorScheme.BarDownColor = DownCandleBorderColor;
                res.ColorScheme.HiLowColor = HighLowColor;
                res.ColorScheme.BullCandleColor = UpCandleFillColor;
                res.ColorScheme.BearCandleColor = DownCandleFillColor;
                res.ColorScheme.LineChartColor = LineChartColor;
                res.ColorScheme.AskLineChartColor = AskLineChartColor;
                res.ColorScheme.AreaColor = AreaColor;
                res.ColorScheme.BuyVolumesColor = BuyVolumeColor;
                res.ColorScheme.SellVolumesColor = SellVolumeColor;
                res.ColorScheme.LastAskLineColor = LastAskLineColor;
                res.ColorScheme.LastBidLineColor = LastBidLineColor;
                //Histagram skipped.

                res.ShowVolumes = ShowVolumes;
                res.VolumeMode = VolumeMode;
                res.CandlePriceType = CandlePriceType;

                return res;
            }
            set
            {
                if (value == null)
                    return;

                // Base settings are applied first, then the stock-specific ones.
                base.ChartPropps = value;
                // The view is only assigned when it differs, because the ChartView setter rebuilds
                // the series and raises ChartTypeChanged.
                if (value.Type == ChartType.Bar)
                {
                    if (ChartView != ChartViewEnum.Bar)
                        ChartView = ChartViewEnum.Bar;
                }
                else if (value.Type == ChartType.Candle)
                {
                    if (ChartView != ChartViewEnum.Stock)
                        ChartView = ChartViewEnum.Stock;
                }
                else if (value.Type == ChartType.Line)
                {
                    if (ChartView != ChartViewEnum.Line)
                        ChartView = ChartViewEnum.Line;
                }
                else if (value.Type == ChartType.Area)
                {
                    if (ChartView != ChartViewEnum.Area)
                        ChartView = ChartViewEnum.Area;
                }
                
                // Assigning the shift refills data and raises RightShiftChanged, so it is skipped
                // when nothing changes.
                if (IsRightShiftEnabled != value.Shift)
                    IsRightShiftEnabled = value.Shift;
                if (LastBidLineVisible != value.ShowBidLine)
                    LastBidLineVisible = value.ShowBidLine;
                if(LastAskLineVisible!=value.ShowAskLine)
                    LastAskLineVisible = value.ShowAskLine;
                ShowPeriodSeparators = value.ShowPeriodSeparators;
                StockDataMdl.OctMdl.IsVisible = value.ShowOCT;

                ShowVolumes = value.ShowVolumes;
                VolumeMode = value.VolumeMode;
                // Passing isUpdateDataModel false skips the data-model update that
                // ChangeChartPriceType would otherwise do, while the series, volumes and
                // indicators are still rebuilt.
                ChangeChartPriceType(value.CandlePriceType, isUpdateDataModel: false);
                // A template without a histogram stores null here, after which the Histogram
                // getter hands out new empty instances.
                Histogram = (ChartHistogram)value.Histogram?.Clone();

                // Indicators are refreshed only after every setting above is in place.
                StockDataMdl.UpdateIndicators(isForceRestart: false);
            }
        }

        /// <summary>
        /// Each colour is assigned only when it differs, because every setter writes into live
        /// series. A single RefreshChartCtrl at the end redraws once for the whole scheme.
        /// </summary>
        public override void UpdateColors(ChartColorScheme colorScheme)
        {
            base.UpdateColors(colorScheme);

            //main colors
            if (UpCandleBorderColor != colorScheme.BarUpColor)
                UpCandleBorderColor = colorScheme.BarUpColor;
            if (DownCandleBorderColor != colorScheme.BarDownColor)
                DownCandleBorderColor = colorScheme.BarDownColor;

            if (HighLowColor != colorScheme.HiLowColor)
                HighLowColor = colorScheme.HiLowColor;

            if (UpCandleFillColor != colorScheme.BullCandleColor)
                UpCandleFillColor = colorScheme.BullCandleColor;
            if (DownCandleFillColor != colorScheme.BearCandleColor)
                DownCandleFillColor = colorScheme.BearCandleColor;

            //line colors
            if (LineChartColor != colorScheme.LineChartColor)
                LineChartColor = colorScheme.LineChartColor;

            if (AskLineChartColor != colorScheme.AskLineChartColor)
                AskLineChartColor = colorScheme.AskLineChartColor;

            if (AreaColor != colorScheme.AreaColor)
                AreaColor = colorScheme.AreaColor;

            //volume
            if (BuyVolumeColor != colorScheme.BuyVolumesColor)
                BuyVolumeColor = colorScheme.BuyVolumesColor;
            if (SellVolumeColor != colorScheme.SellVolumesColor)
                SellVolumeColor = colorScheme.SellVolumesColor;

            //Simple bid and simple ask
            if (LastAskLineColor != colorScheme.LastAskLineColor)
                LastAskLineColor = colorScheme.LastAskLineColor;
            if (LastBidLineColor != colorScheme.LastBidLineColor)
                LastBidLineColor = colorScheme.LastBidLineColor;
            RefreshChartCtrl();
        }

        /// <summary>
        /// Only the setter is overridden. The background colour is also handed to the model's OCT
        /// part so that it matches the chart.
        /// </summary>
        public override Color BackChartColor
        {
            set
            {
                base.BackChartColor = value;
                if (StockDataMdl != null && StockDataMdl.OctMdl != null)
                    StockDataMdl.OctMdl.BackColor = value;
            }
        }

        /// <summary>
        /// The last ask and bid axis labels take the foreground colour converted to System.Drawing,
        /// since those annotations use that colour type.
        /// </summary>
        public override Color ForeColor
        {
            set
            {
                base.ForeColor = value;
                var clr = CalcSubs.ConvertToSystemDrawingColor(value);
                if (LastAskLine != null)
                    LastAskLine.AxisLabel.ForeColor = clr;
                if (LastBidLine != null)
                    LastBidLine.AxisLabel.ForeColor = clr;
            }
        }

        /// <summary>
        /// The cast yields null when _dm is not a StockChartDataModel, which is why
        /// IsRightShiftEnabled and BackChartColor check for null.
        /// </summary>
        public IStockChartDataModel StockDataMdl { get { return _dm as Model.StockChartDataModel; } }

        /// <summary>
        /// Colours are kept in System.Drawing form, the type the series take. The public properties
        /// convert to and from WPF Media colours on every get and set.
        /// </summary>
        private System.Drawing.Color _upCandleFillColor;
        private System.Drawing.Color _downCandleFillColor;
        private System.Drawing.Color _highLowColor;

        private System.Drawing.Color _downCandleBorderColor;
        private System.Drawing.Color _upCandleBorderColor;

        private System.Drawing.Color _lineChartColor;
        private System.Drawing.Color _askLineChartColor;
        private System.Drawing.Color _areaColor;

        private System.Drawing.Color _buyVolumeColor;
        private System.Drawing.Color _sellVolumeColor;

        private System.Drawing.Color _lastAskLineColor;
        private System.Drawing.Color _lastBidLineColor;

        private ChartHistogram _histogram;

        /// <summary>
        /// Each candle colour setter stores the value and then updates only the candle series that
        /// already exist. The stored value is reapplied by nothing else, so it only reaches series
        /// present at the time of the set.
        /// </summary>
        public Color UpCandleBorderColor
        {
            get { return CalcSubs.ConvertToSystemWindowsMediaColor(_upCandleBorderColor); }
            set
            {
                _upCandleBorderColor = CalcSubs.ConvertToSystemDrawingColor(value);
                // Both the bid and ask candle series get the colour, so a BidAsk chart shows both
                // sides alike.
                if (_stockLine != null) _stockLine.UpCandleBorderColor = _upCandleBorderColor;
                if (_stockAskLine != null) _stockAskLine.UpCandleBorderColor = _upCandleBorderColor;
            }
        }
        public Color DownCandleBorderColor
        {
            get { return CalcSubs.ConvertToSystemWindowsMediaColor(_downCandleBorderColor); }
            set
            {
                _downCandleBorderColor = CalcSubs.ConvertToSystemDrawingColor(value);
                if (_stockLine != null) _stockLine.DownCandleBorderColor = _downCandleBorderColor;
                if (_stockAskLine != null) _stockAskLine.DownCandleBorderColor = _downCandleBorderColor;
            }
        }

        public Color UpCandleFillColor
        {
            get { return CalcSubs.ConvertToSystemWindowsMediaColor(_upCandleFillColor); }
            set
            {
                _upCandleFillColor = CalcSubs.ConvertToSystemDrawingColor(value);
                if (_stockLine != null) _stockLine.UpCandleFillColor = _upCandleFillColor;
                if (_stockAskLine != null) _stockAskLine.UpCandleFillColor = _upCandleFillColor;
            }
        }
        public Color DownCandleFillColor
        {
            get { return CalcSubs.ConvertToSystemWindowsMediaColor(_downCandleFillColor); }
            set
            {
                _downCandleFillColor = CalcSubs.ConvertToSystemDrawingColor(value);
                if (_stockLine != null) _stockLine.DownCandleFillColor = _downCandleFillColor;
                if (_stockAskLine != null) _stockAskLine.DownCandleFillColor = _downCandleFillColor;
            }
        }

        public Color HighLowColor
        {
            get { return CalcSubs.ConvertToSystemWindowsMediaColor(_highLowColor); }
            set
            {
                _highLowColor = CalcSubs.ConvertToSystemDrawingColor(value);
                if (_stockLine != null) _stockLine.HighLowColor = _highLowColor;
                if (_stockAskLine != null) _stockAskLine.HighLowColor = _highLowColor;
            }
        }

        public Color LineChartColor
        {
            // In Ask price type the simple line shows the ask colour, so this value is stored but
            // applied only for other price types. The CandlePriceType setter applies it when the
            // type changes.
            get { return CalcSubs.ConvertToSystemWindowsMediaColor(_lineChartColor); }
            set
            {
                _lineChartColor = CalcSubs.ConvertToSystemDrawingColor(value);
                if (CandlePriceType != ChartPriceType.Ask)
                    SetSimpleLineColor(_lineChartColor);
            }
        }

        private void SetSimpleLineColor(System.Drawing.Color c)
        {
            if (_simpleLine != null)
                _simpleLine.LineColor = c;
        }

        public Color AskLineChartColor
        {
            get { return CalcSubs.ConvertToSystemWindowsMediaColor(_askLineChartColor); }
            // Colours the ask line and ask area series, and also the simple line while the price
            // type is Ask.
            set
            {
                _askLineChartColor = CalcSubs.ConvertToSystemDrawingColor(value);
                if (_simpleAskLine != null) _simpleAskLine.LineColor = _askLineChartColor;
                if (_areaAskLine != null) _areaAskLine.LineColor = _askLineChartColor;
                if (CandlePriceType == ChartPriceType.Ask) SetSimpleLineColor(_askLineChartColor);
            }
        }

        public Color AreaColor
        {
            get { return CalcSubs.ConvertToSystemWindowsMediaColor(_areaColor); }
            set
            {
                _areaColor = CalcSubs.ConvertToSystemDrawingColor(value);
                if (_areaLine != null) _areaLine.AreaColor = _areaColor;
                if (_areaAskLine != null) _areaAskLine.AreaColor = _areaColor;
            }
        }

        /// <summary>
        /// The buy colour goes directly to the ask bar series only. ApplyVolumeVisibility may later
        /// also give it to _barLine when non-stacked volumes are shown in Ask mode.
        /// </summary>
        public Color BuyVolumeColor
        {
            get { return CalcSubs.ConvertToSystemWindowsMediaColor(_buyVolumeColor); }
            set
            {
                _buyVolumeColor = CalcSubs.ConvertToSystemDrawingColor(value);
                if (_barAskLine != null) _barAskLine.BarColor = _buyVolumeColor;
            }
        }

        /// <summary>
        /// The sell colour goes directly to _barLine, which ApplyVolumeVisibility recolours
        /// according to the volume mode and price type.
        /// </summary>
        public Color SellVolumeColor
        {
            get { return CalcSubs.ConvertToSystemWindowsMediaColor(_sellVolumeColor); }
            set
            {
                _sellVolumeColor = CalcSubs.ConvertToSystemDrawingColor(value);
                if (_barLine != null) _barLine.BarColor = _sellVolumeColor;
            }
        }

        /// <summary>
        /// The stored colour is also what the ChartPropps getter reports for the template.
        /// </summary>
        public Color LastAskLineColor
        {
            get { return CalcSubs.ConvertToSystemWindowsMediaColor(_lastAskLineColor); }
            set
            {
                _lastAskLineColor = CalcSubs.ConvertToSystemDrawingColor(value);
                if (LastAskLine != null)
                    LastAskLine.LineColor = _lastAskLineColor;
            }
        }

        public Color LastBidLineColor
        {
            get { return CalcSubs.ConvertToSystemWindowsMediaColor(_lastBidLineColor); }
            set
            {
                _lastBidLineColor = CalcSubs.ConvertToSystemDrawingColor(value);
                if (LastBidLine != null)
                    LastBidLine.LineColor = _lastBidLineColor;
            }
        }

        /// <summary>
        /// The view lives in the model. Setting it rebuilds Series through ApplyChartView and
        /// raises ChartTypeChanged even when the value is unchanged; callers such as KeyPress and
        /// the ChartPropps setter compare first.
        /// </summary>
        public ChartViewEnum ChartView
        {
            get { return StockDataMdl.ChartView; }
            set
            {
                StockDataMdl.ChartView = value;
                ApplyChartView(out var isStock, out var isBar, out var isLine, out var isArea);
                // ApplyChartView returns flags as isStock, isBar, isLine, isArea, but the event
                // takes them in the order isBar, isStock, isLine, isArea.
                ChartTypeChanged?.Invoke(isBar, isStock, isLine, isArea);
            }
        }

        /// <summary>
        /// Removes every main and ask series, then adds only those for the current view; the ask
        /// series is added only in BidAsk mode.
        /// </summary>
        private void ApplyChartView(out bool isStock, out bool isBar, out bool isLine, out bool isArea)
        {
            isStock = false;
            isBar = false;
            isLine = false;
            isArea = false;

            RemoveMainLineSeries();
            RemoveAskLineSeries();

            // New series are appended after whatever remains, such as volume bars, which
            // ApplyVolumeVisibility keeps at the front. Outside BidAsk mode _mainAskLine keeps its
            // previous value, which UpdateLineSeries does not use in that case.
            switch (StockDataMdl.ChartView)
            {
                case ChartViewEnum.Line:
                    isLine = true;
                    Series.Add(_simpleLine);
                    _mainLine = _simpleLine;
                    if (CandlePriceType == ChartPriceType.BidAsk)
                    {
                        Series.Add(_simpleAskLine);
                        _mainAskLine = _simpleAskLine;
                    }
                    break;
                case ChartViewEnum.Area:
                    // The area view shows both the filled area and the simple line over it, so
                    // UpdateLineSeries refreshes _simpleLine separately in this view.
                    isArea = true;
                    Series.Add(_areaLine);
                    Series.Add(_simpleLine);
                    _mainLine = _areaLine;
                    if (CandlePriceType == ChartPriceType.BidAsk)
                    {
                        Series.Add(_areaAskLine);
                        _mainAskLine = _areaAskLine;
                    }
                    break;
                case ChartViewEnum.Bar:
                    // Bar and Stock views share the same candle series objects. ChangeView
                    // switches how they draw for the current view.
                    isBar = true;
                    Series.Add(_stockLine);
                    _stockLine.ChangeView(StockDataMdl.ChartView);
                    _mainLine = _stockLine;
                    if (CandlePriceType == ChartPriceType.BidAsk)
                    {
                        Series.Add(_stockAskLine);
                        _stockAskLine.ChangeView(StockDataMdl.ChartView);
                        _mainAskLine = _stockAskLine;
                    }

                    break;
                case ChartViewEnum.Stock:
                    isStock = true;
                    Series.Add(_stockLine);
                    _stockLine.ChangeView(StockDataMdl.ChartView);
                    _mainLine = _stockLine;
                    if (CandlePriceType == ChartPriceType.BidAsk)
                    {
                        Series.Add(_stockAskLine);
                        _stockAskLine.ChangeView(StockDataMdl.ChartView);
                        _mainAskLine = _stockAskLine;
                    }
                    break;
            }
        }

        /// <summary>
        /// The setter only stores the type and recolours the simple line; it does not add or remove
        /// ask series. ChangeChartPriceType also rebuilds the view, volumes and indicators.
        /// </summary>
        public ChartPriceType CandlePriceType
        {
            get { return StockDataMdl.CandlePriceType; }
            set
            {
                StockDataMdl.CandlePriceType = value;
                if (value == ChartPriceType.Ask)
                {
                    SetSimpleLineColor(_askLineChartColor);
                }
                else
                {
                    SetSimpleLineColor(_lineChartColor);
                }
            }
        }

        public ChartVolumeModes VolumeMode
        {
            get { return StockDataMdl.VolumeMode; }
            set
            {
                StockDataMdl.VolumeMode = value;
                ApplyVolumeVisibility();
            }
        }

        public ChartShowVolumes ShowVolumes
        {
            get { return StockDataMdl.ShowVolumes; }
            set
            {
                StockDataMdl.ShowVolumes = value;
                // The lower Y limit leaves room for volumes only while volumes are shown.
                _dm._yAxisShift.ChangeLowerLimit(value != ChartShowVolumes.ShowNoVolumes);
                ApplyVolumeVisibility();
                // Listeners get true only for ShowTradeVolumes, and false for every other volume
                // option.
                TradeVolumeVisibilityChanged?.Invoke(value == ChartShowVolumes.ShowTradeVolumes);
            }
        }

        /// <summary>
        /// Stored in the base model's period separator object rather than in chart settings.
        /// </summary>
        public bool ShowPeriodSeparators
        {
            get { return _dm.PeriodSeparators.IsShowPeriodSeparators; }
            set
            {
                _dm.PeriodSeparators.IsShowPeriodSeparators = value;
            }
        }

        /// <summary>
        /// Puts the volume series into Series and colours them for the current mode. Stacked mode
        /// shows the sell-coloured _barLine and the buy-coloured _barAskLine. Otherwise only
        /// _barLine is shown, coloured sell for Bid and buy for Ask, and left as it was for other
        /// price types.
        /// </summary>
        private void ApplyVolumeVisibility()
        {
            if (StockDataMdl.VolumeVisible)
            {
                if (StockDataMdl.IsStackingVolume)
                {
                    if (!Series.Contains(_barAskLine))
                        Series.Insert(0, _barAskLine);
                    if (_barLine != null) _barLine.BarColor = _sellVolumeColor;
                    if (_barAskLine != null) _barAskLine.BarColor = _buyVolumeColor;
                }
                else
                {
                    if (Series.Contains(_barAskLine))
                        Series.Remove(_barAskLine);
                    if (StockDataMdl.CandlePriceType == ChartPriceType.Bid && _barLine != null)
                        _barLine.BarColor = _sellVolumeColor;
                    if (StockDataMdl.CandlePriceType == ChartPriceType.Ask && _barLine != null)
                        _barLine.BarColor = _buyVolumeColor;
                }
                // _barLine is removed and reinserted so that it always ends at index 0. In stacked
                // mode Series becomes barLine, barAskLine, then the price series, because the ask
                // bars were inserted at 0 just before.
                if (Series.Contains(_barLine))
                    Series.Remove(_barLine);
                Series.Insert(0, _barLine);
                // Bar data is refreshed only when the model holds points; with no X values the
                // series are placed but not updated.
                if (_dm.ArXval.Length != 0)
                {
                    _barLine.Update(StockDataMdl);
                    if (StockDataMdl.IsStackingVolume)
                        _barAskLine.Update(StockDataMdl);
                }
            }
            else
            {
                if (Series.Contains(_barLine))
                    Series.Remove(_barLine);
                if (Series.Contains(_barAskLine))
                    Series.Remove(_barAskLine);
            }
        }

        /// <summary>
        /// Visibility is persisted in ChartSettings, and the annotation follows it only once it
        /// exists.
        /// </summary>
        public bool LastAskLineVisible
        {
            get { return ChartSettings.AskLineVisible; }
            set
            {
                ChartSettings.AskLineVisible = value;
                if (LastAskLine != null) LastAskLine.IsShow = value;
            }
        }

        public bool LastBidLineVisible
        {
            get { return ChartSettings.BidLineVisible; }
            set
            {
                ChartSettings.BidLineVisible = value;
                if (LastBidLine != null) LastBidLine.IsShow = value;
            }
        }

        /// <summary>
        /// Each zoom step doubles the capacity. ZoomId 0 gives 60 bars and ZoomId 3 gives 2^3*60 =
        /// 480. Without a template the result is 0. Each read builds the template through the
        /// ChartPropps getter.
        /// </summary>
        public int MaxBarCountAtScreen
        {
            get
            {
                if (ChartPropps != null)
                    return (int)Math.Pow(2, ChartPropps.ZoomId) * 60;
                return 0;
            }
        }

        /// <summary>
        /// Never returns null. When nothing is stored, each read returns a new empty histogram, so
        /// changes made to that object are not kept.
        /// </summary>
        public ChartHistogram Histogram
        {
            get { return _histogram ?? new ChartHistogram(); }
            set { _histogram = value; }
        }

        #endregion

        /// <summary>
        /// Scroll redraws immediately only while the model has fewer X values than this. With 500
        /// or more points it only updates the model's calculations.
        /// </summary>
        private const int _maxTickCountToUpdateAtOnce = 500;

        /// <summary>
        /// The model must exist before the chart items, because InitChartItems reads the model's
        /// label format and price type.
        /// </summary>
        public StockChart(NChartControl chartControl, string yLabelFormat, int precision, BarPeriod periodicity, double screenEnlargeKoef)
            : base(chartControl, screenEnlargeKoef, isEnableUpdateTimer: true)
        {
            _isNormalizedXAxis = false;
            InitModel(yLabelFormat, precision, periodicity);
            InitChartItems();
        }

        private void InitModel(string yLabelFormat, int precision, BarPeriod periodicity)
        {
            // The model starts with auto-scroll to the last position, scrolling, zooming and
            // tooltips enabled. Every handler attached here is detached in Clear, so the two lists
            // have to stay matched.
            _dm = new Model.StockChartDataModel(periodicity)
            {
                YLabelFormat = yLabelFormat,
                Precision = precision,
                AutoScrollToLastPos = true,
                CanScroll = true,
                CanZoom = true,
                ToolTipEnabled = true
            };
            _dm.CursorNearesPt.Changed += CursorNearesPtOnChanged;
            _dm.SubscribeToIndicatorsEvents();
            _dm.Indicators.IndicatorAlertActivatedEvent += OnIndicatorAlertActivated;
            _dm.Indicators.IndicatorLineWindowIdChangedEvent += OnIndicatorLineWindowIdChanged;
            _dm.Indicators.AddIndicatorWindowEvent += OnAddIndicatorWindowEvent;
            _dm.Indicators.IndicatorsRestarted += OnIndicatorsRestarted;
        }

        /// <summary>
        /// The model formats the nearest point's values, using VolumeToString for volumes, and the
        /// resulting strings are passed to CursorCandleChanged.
        /// </summary>
        private void CursorNearesPtOnChanged()
        {
            CursorCandleChanged?.Invoke(_dm.GetNearesPtCharacteristics(VolumeToString));
        }

        /// <summary>
        /// Axes are configured first, then every series is created with default green, width-1 line
        /// colours. Only the candle series, plus the ask candles in BidAsk mode, go into Series.
        /// Volume bars are added later by ApplyVolumeVisibility.
        /// </summary>
        private void InitChartItems()
        {
            InitXAxisLabelStyle();
            CreateXScaleConfigurator();
            CreateYScaleConfigurator("");

            _stockLine = new StockSeries();
            _stockAskLine = new StockAskSeries();
            _simpleLine = new LineSeries(System.Drawing.Color.Green, 1);
            _areaLine = new AreaSeries(System.Drawing.Color.Green, 1);
            _simpleAskLine = new LineAskSeries(System.Drawing.Color.Green, 1);
            _areaAskLine = new AreaAskSeries(System.Drawing.Color.Green, 1);
            _mainLine = _stockLine;
            _mainAskLine = _stockAskLine;
            _barLine = new BarSeries();
            _barAskLine = new BarAskSeries();
            Series.Add(_stockLine);
            // On creation only the candle series are shown, plus the ask series in BidAsk mode.
            if (CandlePriceType == ChartPriceType.BidAsk)
                Series.Add(_stockAskLine);
            // Both last-value lines use the model's Y label format and the axis label font so that
            // their labels match the price axis.
            LastAskLine = new DynamicLabeledLine(PositionLineType.Horizontal, 0, string.Empty, 0, false)
            {
                TextFormat = _dm.YLabelFormat,
                TextFont = AxisLabelFont
            };
            LastBidLine = new DynamicLabeledLine(PositionLineType.Horizontal, 0, string.Empty, 0, false)
            {
                TextFormat = _dm.YLabelFormat,
                TextFont = AxisLabelFont
            };
            Annotations.AddLastValueLine(LastAskLine);
            Annotations.AddLastValueLine(LastBidLine);
        }

        /// <summary>
        /// Detaches the model and indicator handlers attached in InitModel, clears and disposes the
        /// indicators and removes the bar source from the cache. It then runs the base clear and
        /// drops Source.
        /// </summary>
        public override void Clear()
        {
            if (_dm != null)
            {
                _dm.CursorNearesPt.Changed -= CursorNearesPtOnChanged;
                _dm.UnsubscribeFromIndicatorsEvents();
                _dm.Indicators.IndicatorAlertActivatedEvent -= OnIndicatorAlertActivated;
                _dm.Indicators.IndicatorLineWindowIdChangedEvent -= OnIndicatorLineWindowIdChanged;
                _dm.Indicators.AddIndicatorWindowEvent -= OnAddIndicatorWindowEvent;
                _dm.Indicators.IndicatorsRestarted -= OnIndicatorsRestarted;
                _dm.Indicators.Clear(disposing: true);
                _dm.RemoveBarsSourceFromCache();
            }
            base.Clear();
            Source = null;
        }

        public void UpdateLastValue(EasyPairBar bar)
        {
            if (StockDataMdl != null)
            {
                // The model needs the current client width to place the updated last bar.
                int chartWidth = ChartClientWidth();
                StockDataMdl.UpdateLastValue(chartWidth, bar);
            }
        }

        /// <summary>
        /// Axis ranges are applied before the X custom ticks are calculated from them. Series,
        /// trade markers, indicator lines and last-value lines follow. In Stock view the active
        /// candle rectangle is recomputed only when the active candle is the last one.
        /// </summary>
        public override void UpdateChart()
        {
            UpdateAxisMinMax(StandardAxis.PrimaryY, _dm.AxisRangeY);
            UpdateAxisMinMax(StandardAxis.PrimaryX, _dm.AxisRangeX);
            _dm.CalculateXAxisCustomTicks(_xAxisLabelStyle);
            UpdateXAxisCustomTicks();
            UpdatePeriodSeparators();
            UpdateLineSeries();
            UpdateTradeHistoryMarkerSeries();
            UpdateIndicatorLines(out _, out _, out _);
            UpdateLastValueLine();

            if (ChartView == ChartViewEnum.Stock && StockDataMdl.ActiveCandleId == _dm.ArXval.Length - 1)
                StockDataMdl.CalculateActiveCandleRect(_chartControl, this);
        }

        private void UpdateLineSeries()
        {
            // With no data none of the series are updated. In Area view _mainLine is the area
            // series, so the overlaid simple line needs its own update.
            if (_dm.ArXval.Length != 0)
            {
                _mainLine.Update(StockDataMdl);
                if (StockDataMdl.ChartView == ChartViewEnum.Area)
                    _simpleLine.Update(StockDataMdl);
                if (StockDataMdl.VolumeVisible)
                {
                    _barLine.Update(StockDataMdl);
                    if (StockDataMdl.IsStackingVolume)
                        _barAskLine.Update(StockDataMdl);
                }
                // The ask series is refreshed only in BidAsk mode, the only mode in which
                // ApplyChartView adds it.
                if (CandlePriceType == ChartPriceType.BidAsk)
                    _mainAskLine.Update(StockDataMdl);
            }
        }

        private void UpdateLastValueLine()
        {
            // Either price source may be unset. A NaN price leaves the line at its previous value.
            if (_dm.GetBestAsk != null)
            {
                var bestAsk = _dm.GetBestAsk();
                if (!double.IsNaN(bestAsk))
                    LastAskLine.Value = bestAsk;
            }
            if (_dm.GetBestBid != null)
            {
                var bestBid = _dm.GetBestBid();
                if (!double.IsNaN(bestBid))
                    LastBidLine.Value = bestBid;
            }
        }

        /// <summary>
        /// Returns whether the key should be processed further. It returns false at once for
        /// non-interactive charts, for scroll keys, DELETE, F11 and any unlisted key. Keys such as
        /// HOME, END and zoom set Handled but still return true.
        /// </summary>
        public override bool KeyPress(string strKey, KeyEventArgs e, bool isCtrlPressed, bool isAltPressed, bool isShiftPressed)
        {
            if (!Restrictions.IsInteractive)
                return false;

            var isAllowKeyProcessing = true;

            switch (strKey)
            {
                case "LEFT":
                case "UP":
                    // A held-down key repeats the scroll but does not request missing history,
                    // because isAllowRequestData is the negation of e.IsRepeat.
                    Scroll(-64, !e.IsRepeat);
                    isAllowKeyProcessing = false;
                    e.Handled = true;
                    break;
                case "DOWN":
                case "RIGHT":
                    Scroll(64, !e.IsRepeat);
                    isAllowKeyProcessing = false;
                    e.Handled = true;
                    break;
                case "PAGEUP":
                    // Page keys pass the page flag, so the model scrolls by a page in the given
                    // direction rather than by the diff value.
                    Scroll(-1, !e.IsRepeat, true);
                    isAllowKeyProcessing = false;
                    e.Handled = true;
                    break;
                case "NEXT":
                    Scroll(1, !e.IsRepeat, true);
                    isAllowKeyProcessing = false;
                    e.Handled = true;
                    break;
                case "F12":
                    // F12 steps one X value step forward, or backward when Shift is held.
                    var a = isShiftPressed ? -1 : 1;
                    Scroll(a * StockDataMdl.XValueStep, !e.IsRepeat);
                    isAllowKeyProcessing = false;
                    e.Handled = true;
                    break;
                case "HOME":
                    GoToHome();
                    e.Handled = true;
                    break;
                case "END":
                    GoToEnd();
                    e.Handled = true;
                    break;
                case "NUMPAD5":
                    SetVerticalShiftToDefault();
                    e.Handled = true;
                    break;
                case "ADD":
                    Zoom(true);
                    e.Handled = true;
                    break;
                case "SUBTRACT":
                    Zoom(false);
                    e.Handled = true;
                    break;
                case "F":
                    if (!isCtrlPressed)
                        break;
                    // Ctrl+F toggles between crosshair and plain cursor mode.
                    CursorToolBarButtonCheckChange(ChartSettings.CursorMode == CursorModes.CrossHair ? CursorModes.Cursor : CursorModes.CrossHair);
                    break;
                case "G":
                    if (!isCtrlPressed)
                        break;
                    NeedToUpdateGridVisibility(!ChartSettings.GridVisible);
                    UpdateDataModel();
                    break;
                case "T":
                    if (!isAltPressed)
                        break;
                    // Alt+T cycles the price type, wrapping from the last enum value to the first.
                    ChangeChartPriceType(GetNextChartPriceType(CandlePriceType));
                    break;
                case "D1":
                    // Alt+1 to Alt+4 select the Bar, Stock, Line and Area views, and do nothing if
                    // that view is already active.
                    if (!isAltPressed || ChartView == ChartViewEnum.Bar)
                        break;
                    ChartView = ChartViewEnum.Bar;
                    RefreshChartCtrl();
                    break;
                case "D2":
                    if (!isAltPressed || ChartView == ChartViewEnum.Stock)
                        break;
                    ChartView = ChartViewEnum.Stock;
                    RefreshChartCtrl();
                    break;
                case "D3":
                    if (!isAltPressed || ChartView == ChartViewEnum.Line)
                        break;
                    ChartView = ChartViewEnum.Line;
                    RefreshChartCtrl();
                    break;
                case "D4":
                    if (!isAltPressed || ChartView == ChartViewEnum.Area)
                        break;
                    ChartView = ChartViewEnum.Area;
                    RefreshChartCtrl();
                    break;
                case "H":
                    if (!isCtrlPressed)
                        break;
                    TitleVisability = !TitleVisability;
                    RefreshChartCtrl();
                    break;
                case "DELETE":
                    DataMdl.Shapes.RemoveSelected();
                    isAllowKeyProcessing = false;
                    RefreshChartCtrl();
                    break;
                case "BACK":
                    // Alt+Backspace and Ctrl+Z both restore deleted shapes, but only when there is
                    // something to undo.
                    if (!isAltPressed || !DataMdl.Shapes.IsUndoExists)
                        break;
                    DataMdl.Shapes.UndoDeleted();
                    RefreshChartCtrl();
                    break;
                case "Z":
                    if (!isCtrlPressed || !DataMdl.Shapes.IsUndoExists)
                        break;
                    DataMdl.Shapes.UndoDeleted();
                    RefreshChartCtrl();
                    break;
                case "A":
                    if (!isCtrlPressed)
                        break;
                    break;
                case "F11":
                    isAllowKeyProcessing = false;
                    break;
                case "RETURN":
                    break;
                default:
                    isAllowKeyProcessing = false;
                    break;
            }

            return isAllowKeyProcessing;
        }

        /// <summary>
        /// The type is set first because ApplyChartView and ApplyVolumeVisibility both read it.
        /// Indicators are force-restarted for the new prices. The data-model update is skipped only
        /// when the caller, such as the ChartPropps setter, passes false.
        /// </summary>
        public void ChangeChartPriceType(ChartPriceType priceType, bool isUpdateDataModel = true)
        {
            CandlePriceType = priceType;
            // The view is rebuilt because BidAsk mode adds the ask series and other modes remove it.
            ApplyChartView(out _, out _, out _, out _);
            ApplyVolumeVisibility();
            UpdateIndicators(isForceRestart: true);
            if (isUpdateDataModel)
                UpdateDataModel();
        }

        /// <summary>
        /// Returns the enum value declared after the given one, wrapping to the first. For the last
        /// value the index equals Length, so element 0 is returned. A value not in the enum gives
        /// IndexOf -1, which also yields element 0.
        /// </summary>
        private ChartPriceType GetNextChartPriceType(ChartPriceType value)
        {
            var enumValuesArray = (ChartPriceType[])Enum.GetValues(typeof(ChartPriceType));
            var i = Array.IndexOf(enumValuesArray, value) + 1;
            if (i < enumValuesArray.Length)
                return enumValuesArray[i];
            return enumValuesArray[0];
        }

        /// <summary>
        /// ReceiveData is passed by reference so that the model can mark missing history with a
        /// start time and bar count. The model scroll runs under the source write lock when one is
        /// set.
        /// </summary>
        public override bool Scroll(int diffX, bool isAllowRequestData, bool isScrollPage = false)
        {
            ReceiveData receiveData = new ReceiveStockData();

            var chartWidth = ChartClientWidth();
            _lockSourceObject?.WriteLock();
            var isScrolled = _dm.Scroll(chartWidth, diffX, ref receiveData, isScrollPage);
            _lockSourceObject?.WriteUnlock();

            if (_dm.ArXval.Length < _maxTickCountToUpdateAtOnce)//if more then this value only need to update calculation
                NeedToUpdateChart();

            // History is requested only when the model flags a need, a handler is attached and the
            // caller allows requests.
            if (receiveData._needToReceiveData && (NeedToReceiveData != null && isAllowRequestData))
                NeedToReceiveData(((ReceiveStockData)receiveData)._from, ((ReceiveStockData)receiveData)._barCount);
            return isScrolled;
        }

        /// <summary>
        /// Moves the model to the start of the data under the write lock. No redraw is triggered
        /// here.
        /// </summary>
        public override void GoToHome()
        {
            var chartWidth = ChartClientWidth();
            _lockSourceObject?.WriteLock();
            _dm.GoToHome(chartWidth);
            _lockSourceObject?.WriteUnlock();
        }

        public override void GoToEnd()
        {
            var chartWidth = ChartClientWidth();
            _lockSourceObject?.WriteLock();
            _dm.GoToEnd(chartWidth);
            _lockSourceObject?.WriteUnlock();
        }

        /// <summary>
        /// The base zoom result carries the data request, which is raised through
        /// NeedToReceiveData. The method itself returns null.
        /// </summary>
        public override ReceiveData Zoom(bool isZoomIn)
        {
            var data = (ReceiveStockData)base.Zoom(isZoomIn);
            if (data._needToReceiveData)
                NeedToReceiveData?.Invoke(data._from, data._barCount);
            return null;
        }

        /// <summary>
        /// Removes only those main series currently in Series, so it can be called whatever the
        /// current view is.
        /// </summary>
        private void RemoveMainLineSeries()
        {
            if (Series.Contains(_stockLine))
                Series.Remove(_stockLine);
            if (Series.Contains(_simpleLine))
                Series.Remove(_simpleLine);
            if (Series.Contains(_areaLine))
                Series.Remove(_areaLine);

        }

        private void RemoveAskLineSeries()
        {
            if (Series.Contains(_stockAskLine))
                Series.Remove(_stockAskLine);
            if (Series.Contains(_simpleAskLine))
                Series.Remove(_simpleAskLine);
            if (Series.Contains(_areaAskLine))
                Series.Remove(_areaAskLine);
        }

        public override bool GetTimeByCenterScreen(out DateTime dtCenter)
        {
            // The centre time depends on the current client width, so it is measured at call time.
            int chartWidth = ChartClientWidth();
            return StockDataMdl.GetTimeByCenterScreen(chartWidth, out dtCenter);
        }

        /// <summary>
        /// Grabbing the right-shift triangle is possible only while the shift is enabled. A hit
        /// marks the shift as changing and switches the mouse into resize mode; every other press
        /// gets the default mode.
        /// </summary>
        internal ControlMouseDownMode GetChartModeOnMouseDown(NChartControl chartControl, NChart chart, System.Drawing.Point pt)
        {
            if (StockDataMdl.RightSideShift.IsEnabled)
            {
                if (StockDataMdl.RightSideShift.IsMouseOnShiftTriangle(chartControl, chart, pt))
                {
                    StockDataMdl.RightSideShift.IsChanging = true;
                    return ControlMouseDownMode.ResizeRightShift;
                }
            }
            return ControlMouseDownMode.Default;
        }

        /// <summary>
        /// Forwards the mapping from old to new indicator ids to IndicatorGuidsChangedEvent
        /// subscribers.
        /// </summary>
        internal void OnIndicatorGuidsChanged(IReadOnlyDictionary<string, string> oldToNewGuidMapping)
        {
            IndicatorGuidsChangedEvent?.Invoke(oldToNewGuidMapping);
        }

        /// <summary>
        /// These handlers relay the model's indicator events as the chart's own events. They are
        /// attached in InitModel and detached in Clear.
        /// </summary>
        private void OnIndicatorAlertActivated(List<string> alerts)
        {
            IndicatorAlertActivatedEvent?.Invoke(alerts);
        }

        private void OnIndicatorLineWindowIdChanged(ChartIndicatorWindowIdEventArgs e)
        {
            IndicatorLineWindowIdChangedEvent?.Invoke(e);
        }

        private void OnAddIndicatorWindowEvent(AddIndicatorWindowEventArgs e)
        {
            AddIndicatorWindowEvent?.Invoke(e);
        }

        private void OnIndicatorsRestarted()
        {
            IndicatorsRestarted?.Invoke();
        }
    }
}
