/*
 * Keeps the visible window of a candle chart: it copies the on-screen slice of an EasyPairBar list
 * into parallel open, high, low, close, volume and x arrays, and sets the Y range. The slice
 * starts at BeginIndex. Source changes, scrolling, zooming and jumps move BeginIndex, and each
 * time they clear the selected candle and call FillDataArrays again, because every screen array is
 * indexed relative to BeginIndex. Title, crosshair, tooltip, magnet and time-conversion methods
 * map between pixel x, screen-relative candle ids and absolute source indexes through BeginIndex
 * and XValueStep. Most writes and reads of the arrays happen under DataArrSync. The model also
 * tracks the candle picked by the mouse, builds tooltip text, and passes bar-load state to
 * AlgoAgent for the algo indicators.
 */
using Nevron.Chart;
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.ControlsLibrary.OctPanel.Models;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.WPFNevronChart.AlgoIndicators;
using ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.ChartHost;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Chart;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    /// <summary>
    /// Stock (candle) data model. Screen index i always means source bar BeginIndex.Id + i, and its
    /// x position is i * XValueStep pixels, so any change to BeginIndex or zoom must be followed by
    /// FillDataArrays before the arrays are read again.
    /// </summary>
    public class StockChartDataModel : BaseDataModel, IStockChartDataModel, IToolTipUpdatable
    {
        //active candle
        private int _activeCandleId;
        /// <summary>
        /// True when the candle picked in BidAsk mode is the ask one. GetCandleById and
        /// CalculateActiveCandleRect then read the ask arrays instead of the main ones.
        /// </summary>
        private bool _isActiveCandleAsk;
        /// <summary>
        /// Pixel rectangle of the selected candle's body only, from open to close, set by
        /// CalculateActiveCandleRect and exposed through ActiveCandleRect.
        /// </summary>
        private Rectangle _activeCandleRect;
        /// <summary>
        /// Hit-test rectangle stored by SelectActiveCandle, covering the wick and grown by 1 px on
        /// each side. GetToolTipInfo shows the candle tooltip only while the cursor is inside it.
        /// </summary>
        private Rectangle _activeCandleFillRect;
        //stock arrays-main
        private double[] _arOpenMain; //array of open values of stock (main)
        /// <summary>
        /// Same length and index base as the open array; FillYvalArrays fills all four together.
        /// </summary>
        private double[] _arHighMain; //array of high values of stock (main)
        /// <summary>
        /// Low values, also used as the lower bound when FillYvalArrays tracks the minimum Y.
        /// </summary>
        private double[] _arLowMain; //array of low values of stock (main)
        /// <summary>
        /// Close values; CalculateActiveCandleRect uses them with the open values to draw the body
        /// frame.
        /// </summary>
        private double[] _arCloseMain; //array of close values of stock (main)
        /// <summary>
        /// Raw bid or single-side volumes (tick or trade volume, depending on ShowVolumes).
        /// ArVolume converts them to chart coordinates on read.
        /// </summary>
        private double[] _arVolumeMain; //array of volume values of stock (main)
        //stock arrays-ask 
        private double[] _arOpenAsk; //array of open values of stock (ask)
        /// <summary>
        /// Ask highs; in BidAsk mode the ask hit box in SelectActiveCandle starts here.
        /// </summary>
        private double[] _arHighAsk; //array of high values of stock (ask)
        /// <summary>
        /// Ask lows, filled alongside the other ask arrays.
        /// </summary>
        private double[] _arLowAsk; //array of low values of stock (ask)
        /// <summary>
        /// Ask closes, read by CalculateActiveCandleRect when the ask candle is selected.
        /// </summary>
        private double[] _arCloseAsk; //array of close values of stock (ask)
        /// <summary>
        /// Ask volumes are refilled only while IsStackingVolume is true. Stacked ask bars are drawn
        /// on top of the main ones.
        /// </summary>
        private double[] _arVolumeAsk; //array of volume values of stock (ask)
        // trade volumes round
        private int _tradeVolumeRoundDigits;
        // AlgoIndicators
        private bool _isBarsLoaded;
        /// <summary>
        /// Params last built by CreateAlgoChartParams. OnBarsLoaded passes the previous value to
        /// AlgoAgent so the old cache entry can be replaced or removed.
        /// </summary>
        private AlgoChartParams _initAlgoParams;
        // each candle has its own sum trade volume, but we also need a sum for the last bar
        private double _lastBarSumTradeVolume;

        /// <summary>
        /// Gives the number of bars that fit on screen. This caps the last allowed BeginIndex in
        /// AutoScroll, Scroll and GoToEnd.
        /// </summary>
        public RightStockShift RightSideShift { get; private set; }
        /// <summary>
        /// Receives the chart precision whenever Precision is set.
        /// </summary>
        public OctModel OctMdl { get; set; }

        /// <summary>
        /// Gets the decimal scale of the trade amount step, i.e. its number of fractional digits.
        /// That count is later used to round volumes.
        /// </summary>
        public void SetTradeVolumeRoundDigits(decimal tradeAmountStep)
        {
            // decimal.GetBits()[3] holds the flags word, whose bits 16–23 are the scale; on a
            // little-endian layout that is byte 2. Example: 0.01m gives 2 and 1m gives 0. Trailing
            // zeros count, so 0.010m gives 3.
            _tradeVolumeRoundDigits = BitConverter.GetBytes(decimal.GetBits(tradeAmountStep)[3])[2]; // byte 2
        }

        /// <summary>
        /// Selects which side of each EasyPairBar is drawn. BidAsk draws both sides, with bid in
        /// the main arrays and ask in the ask arrays.
        /// </summary>
        public ChartPriceType CandlePriceType { get; set; }
        /// <summary>
        /// Chooses between no volumes, tick volumes (bar.Volume) and trade volumes (bar.TradeVolume
        /// or the pair's summed trade volume).
        /// </summary>
        public ChartShowVolumes ShowVolumes { get; set; }

        /// <summary>
        /// Volume bars are shown for any mode except ShowNoVolumes.
        /// </summary>
        public bool VolumeVisible { get { return ShowVolumes != ChartShowVolumes.ShowNoVolumes; } }
        /// <summary>
        /// Only in trade-volume mode do the title, tooltip and crosshair show the pair's summed
        /// trade volume.
        /// </summary>
        private bool IsShowTradeVolumes { get { return ShowVolumes == ChartShowVolumes.ShowTradeVolumes; } }
        /// <summary>
        /// Takes effect only through IsStackingVolume.
        /// </summary>
        public ChartVolumeModes VolumeMode { get; set; }

        /// <summary>
        /// Pixel rectangle of the selected candle body; Rectangle.Empty when nothing is selected.
        /// </summary>
        public Rectangle ActiveCandleRect
        {
            get { return _activeCandleRect; }
        }

        /// <summary>
        /// Screen-relative index of the selected candle, or -1 when none is selected.
        /// </summary>
        public int ActiveCandleId
        {
            get { return _activeCandleId; }
        }

        /// <summary>
        /// ResetDataArrays sets this back to IndianRed.
        /// </summary>
        public Color ActiveCandleColor { get; set; }
        /// <summary>
        /// View type; the constructor sets it to Stock.
        /// </summary>
        public ChartViewEnum ChartView { get; set; }
        /// <summary>
        /// Bar period. It drives the label formats, the period separators and the DateAdd/DateDiff
        /// extrapolation of times outside the data.
        /// </summary>
        public BarPeriod Periodicity { get; set; }

        /// <summary>
        /// The constructor always stores a StockZoomInfo in _zoomInfo, so this cast holds.
        /// </summary>
        public StockZoomInfo ZoomInfo
        {
            get { return (StockZoomInfo)_zoomInfo; }
        }

        /// <summary>
        /// Pixel width of one candle slot: 32 divided by StocksPerGridCell, truncated to int.
        /// Example: 4 candles per grid cell gives 8 px. Because GridStepByX is also 32, one grid
        /// cell spans StocksPerGridCell candles.
        /// </summary>
        public int XValueStep
        {
            // Many methods divide pixel widths and x offsets by this value, so it sets the candle
            // count per screen everywhere.
            get { return (int)(32f / ZoomInfo.StocksPerGridCell); }
        }

        /// <summary>
        /// Builds the title for a chart window. Window 0 gets symbol, period, price type and OHLC
        /// (plus volume when shown); other windows ask the indicators for their title.
        /// </summary>
        public override string GetTitleByWindowId(int windowId, Func<double, string> volumeToString)
        {
            // Locked so the bar read by GetTitleBar cannot change between its OHLC and volume
            // reads.
            lock (DataArrSync)
            {
                if (windowId == 0)
                {
                    double sumTradeVolume;
                    // The crosshair candle when the crosshair is on and over a candle; otherwise
                    // the last bar.
                    EasyBar bar = GetTitleBar(out sumTradeVolume);
                    // After ResetDataArrays LastBar holds only NaN, so an empty or offline chart
                    // shows just the short title without prices.
                    if (bar == null || double.IsNaN(bar.Open) || double.IsNaN(bar.High) || double.IsNaN(bar.Low) || double.IsNaN(bar.Close))
                        return string.Format("{0}, {1}, {2}", DisplaySymbolName, Periodicity, CandlePriceType);
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.Append(string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}", DisplaySymbolName, Periodicity, CandlePriceType, bar.Open.ToString(YLabelFormat, System.Globalization.CultureInfo.InvariantCulture),
                        bar.High.ToString(YLabelFormat, System.Globalization.CultureInfo.InvariantCulture), bar.Low.ToString(YLabelFormat, System.Globalization.CultureInfo.InvariantCulture), bar.Close.ToString(YLabelFormat, System.Globalization.CultureInfo.InvariantCulture)));
                    // For symbols where Symbol.IsLast is true, tick volume is an amount rounded to
                    // the trade step digits and formatted by the callback. Otherwise it is a count
                    // rounded to an integer.
                    if (ShowVolumes == ChartShowVolumes.ShowTickVolumes)
                    {
                        sb.Append(", ");
                        // A null volumeToString yields a null string, which StringBuilder.Append
                        // adds as nothing, leaving a trailing ", ".
                        var volumeStr = Symbol.IsLast(UniqueSymbolName) ? volumeToString?.Invoke(Math.Round(bar.Volume, _tradeVolumeRoundDigits)) : Math.Round(bar.Volume).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        sb.Append(volumeStr);
                    }
                    else if (ShowVolumes == ChartShowVolumes.ShowTradeVolumes)
                    {
                        sb.Append(", ");
                        sb.Append(volumeToString?.Invoke(Math.Round(sumTradeVolume, _tradeVolumeRoundDigits)));
                    }
                    return sb.ToString();
                }
                else
                    return Indicators.GetTiteleByWindowsId(windowId);
            }
        }

        /// <summary>
        /// Returns the crosshair candle with its summed trade volume if one is found. Otherwise it
        /// falls back to LastBar and the sum stored by SetLastBar.
        /// </summary>
        private EasyBar GetTitleBar(out double sumTradeVolume)
        {
            EasyBar result = null;
            sumTradeVolume = 0;
            // With the crosshair off, the title always tracks the last bar.
            if (IsCrossHairEnabled)
            {
                result = GetCandleById(CursorNearesPt.PointId, out sumTradeVolume); // _cursorNearesPt.PointId always less than _arXValMain.Length
            }
            if (result != null)
                return result;

            // Falls through here when the crosshair is off or GetCandleById found no bar (id out
            // of range or side missing).
            sumTradeVolume = _lastBarSumTradeVolume;
            //if no cursor or no ScreenBars
            return LastBar;
        }

        /// <summary>
        /// Returns time, open, high, low, close and volume strings for the candle nearest the
        /// cursor, or null when there is none. The volume rules match the title and tooltip.
        /// </summary>
        public override string[] GetNearesPtCharacteristics(Func<double, string> volumeToString)
        {
            string[] ohlcInfo = null;
            double sumTradeVolume;
            // CursorNearesPt is set by SetNearestPtByCursor and holds a screen-relative index.
            EasyBar bar = GetCandleById(CursorNearesPt.PointId, out sumTradeVolume); // _cursorNearesPt.PointId always less than _arXValMain.Length
            if (bar != null)
            {
                // The array order is fixed: time, O, H, L, C, volume. The caller relies on the
                // positions.
                ohlcInfo = new[]
                {
                    BarTimeToString(bar.Time),
                    OhlcToString(bar.Open),
                    OhlcToString(bar.High),
                    OhlcToString(bar.Low),
                    OhlcToString(bar.Close),
                    IsShowTradeVolumes ? volumeToString?.Invoke(Math.Round(sumTradeVolume, _tradeVolumeRoundDigits)) :
                        (Symbol.IsLast(UniqueSymbolName) ? volumeToString?.Invoke(Math.Round(bar.Volume, _tradeVolumeRoundDigits)) : Math.Round(bar.Volume).ToString(System.Globalization.CultureInfo.InvariantCulture))
                };
            }
            // Null when the cursor has no candle, for example after CursorNearesPt.Reset().
            return ohlcInfo;
        }

        /// <summary>
        /// Grid spacing in pixels; XValueStep is derived from the same 32.
        /// </summary>
        public override long GridStepByX
        {
            get { return 32; }
        }

        /// <summary>
        /// Returns the live array. FillYvalArrays reuses it in place when the length does not
        /// change, so a held reference sees later fills.
        /// </summary>
        public double[] ArOpen
        {
            get { return _arOpenMain; }
        }
        /// <summary>
        /// Live main highs, same sharing as ArOpen.
        /// </summary>
        public double[] ArHigh
        {
            get { return _arHighMain; }
        }
        /// <summary>
        /// Live main lows, same sharing as ArOpen.
        /// </summary>
        public double[] ArLow
        {
            get { return _arLowMain; }
        }
        /// <summary>
        /// Live main closes, same sharing as ArOpen.
        /// </summary>
        public double[] ArClose
        {
            get { return _arCloseMain; }
        }
        
        /// <summary>
        /// Builds a fresh array on every read, scaled to Y axis coordinates for the volume strip.
        /// Calling it repeatedly in a loop recomputes the scaling each time.
        /// </summary>
        public double[] ArVolume //calculated array of volume values
        {
            get { return GetVolumesInChartCoords(_arVolumeMain, AxisRangeY, true); }
        }

        /// <summary>
        /// When true, FillDataArrays fills both bid and ask volumes, and the scaling uses the
        /// per-bar sum of the two.
        /// </summary>
        public bool IsStackingVolume
        {
            get 
            {
                // Volume stacks whenever the user picks Stacking, and also for the BidAsk price
                // type, whatever VolumeMode says.
                return ((VolumeMode == ChartVolumeModes.Stacking) || (CandlePriceType == ChartPriceType.BidAsk));
            }
        }

        /// <summary>
        /// Keeps OctMdl.Digits equal to the chart precision.
        /// </summary>
        public override int Precision
        {
            get { return base.Precision; }
            set
            {
                base.Precision = value;
                if (OctMdl != null)
                    OctMdl.Digits = value;
            }
        }

        /// <summary>
        /// Converts raw volumes into Y axis values: bars fill the bottom (16 - 2)/100 = 14% of the
        /// axis height above its lower end. NaN or missing volumes map to 0, which is an axis
        /// value, not the axis bottom.
        /// </summary>
        private double[] GetVolumesInChartCoords(double[] arVolume, NRange1DD axisRangeY, bool isMainVolumes)
        {
            double[] arVolumeInChartUnits = new double[arVolume.Length];
            // Stacked mode: both arrays share one scale based on the largest bid+ask sum, so a
            // stacked pair never rises above 14%.
            if (IsStackingVolume)
            {
                double minVol, maxVol;
                // Gets min and max over the per-bar sums (or the single side where only one
                // exists).
                bool isExistNum = GetMinMaxOfSum2VolumeArray(out minVol, out maxVol);
                double diffMinMaxVolume = isExistNum ? maxVol - minVol : 0;
                double height = Math.Abs(axisRangeY.End - axisRangeY.Begin);
                double minY = Math.Min(axisRangeY.Begin, axisRangeY.End);
                // Equal or absent volumes: no proportional scale is possible, so every non-zero
                // bar gets one fixed height.
                if (diffMinMaxVolume == 0)
                {
                    if (isMainVolumes)
                    {
                        // Flat main bars stand at half the strip (7%) and flat ask bars at the
                        // full 14%, so both halves of a stacked pair stay visible. Example: axis
                        // 100..200 puts main at 107.
                        double volumeInPixels = isExistNum && minVol != 0 ? height * (16 - 2) / 2 / 100 + minY : 0;
                        for (int i = 0; i < arVolume.Length; i++)
                        {
                            arVolumeInChartUnits[i] = double.IsNaN(arVolume[i]) || arVolume[i] == 0 ? 0 : volumeInPixels;
                        }
                    }
                    else
                    {
                        double volumeInPixels = isExistNum && minVol != 0 ? height * (16 - 2) / 100 + minY : 0;
                        for (int i = 0; i < arVolume.Length; i++)
                        {
                            arVolumeInChartUnits[i] = double.IsNaN(arVolume[i]) || arVolume[i] == 0 ? 0 : volumeInPixels;
                        }
                    }
                }
                else
                {
                    // Dividing by maxVol (not max - min) keeps heights proportional to zero
                    // volume. Example: axis 100..200, max sum 50 → coeff 14/50 = 0.28, and a main
                    // volume of 20 maps to 105.6.
                    double coeffVolume = (height * (16 - 2) / 100) / maxVol;
                    for (int i = 0; i < arVolume.Length; i++)
                    {
                        if (double.IsNaN(arVolume[i]))
                        {
                            arVolumeInChartUnits[i] = 0;
                        }
                        else
                        {
                            if (isMainVolumes)
                            {
                                // Main bars are drawn from their own value; the ask bar drawn over
                                // them hides the upper part.
                                arVolumeInChartUnits[i] = arVolume[i] * coeffVolume + minY;
                            }
                            else
                            {
                                // An ask bar's top is main + ask, so it sits on the main bar.
                                // Example with coeff 0.28 and minY 100: main 20, ask 30 → 114.
                                // With no main value it stands alone.
                                if (i < _arVolumeMain.Length && !double.IsNaN(_arVolumeMain[i]))
                                    arVolumeInChartUnits[i] = (arVolume[i] + _arVolumeMain[i]) * coeffVolume + minY;
                                else
                                    arVolumeInChartUnits[i] = arVolume[i] * coeffVolume + minY;
                            }
                        }
                    }
                }
            }
            else 
            {
                // An empty input returns an empty array in non-stacked mode.
                if(arVolume.Length != 0)
                {
                    double minVol, maxVol;
                    // Scales against this array's own extremes only, ignoring the other side.
                    bool isExistNum = GetMinMaxOfArray(ref arVolume, out minVol, out maxVol);
                    double diffMinMaxVolume = isExistNum ? maxVol - minVol : 0;
                    double height = Math.Abs(axisRangeY.End - axisRangeY.Begin);
                    double minY = Math.Min(axisRangeY.Begin, axisRangeY.End);
                    if (diffMinMaxVolume == 0)
                    {
                        // Flat non-stacked volumes take the whole 14% strip; zero or NaN volumes
                        // stay at 0.
                        double volumeInPixels = isExistNum && minVol != 0 ? height * (16 - 2) / 100 + minY : 0;     
                        for (int i = 0; i < arVolume.Length; i++)
                        {
                            arVolumeInChartUnits[i] = double.IsNaN(arVolume[i]) || arVolume[i] == 0 ? 0 : volumeInPixels;
                        }
                    }
                    else
                    {
                        // Same proportional rule as stacked mode, from zero to maxVol over 14% of
                        // the height.
                        double coeffVolume = (height * (16 - 2) / 100) / maxVol;
                        for (int i = 0; i < arVolume.Length; i++)
                        {
                            if (double.IsNaN(arVolume[i]))
                            {
                                arVolumeInChartUnits[i] = 0;
                            }
                            else
                            {
                                arVolumeInChartUnits[i] = arVolume[i] * coeffVolume + minY;
                            }
                        }
                    }
                }
            }
            return arVolumeInChartUnits;
        }

        /// <summary>
        /// Gets min and max while skipping NaN. Returns false when every value is NaN or the array
        /// is empty, and then min stays double.MaxValue and max stays double.MinValue.
        /// </summary>
        private static bool GetMinMaxOfArray(ref double[] arr, out double minVol, out double maxVol)
        {
            minVol = double.MaxValue;
            maxVol = double.MinValue;

            bool isExistNum = false;
            foreach (double val in arr)
            {
                if (!double.IsNaN(val))
                {
                    minVol = Math.Min(minVol, val);
                    maxVol = Math.Max(maxVol, val);
                    isExistNum = true;
                }
            }

            return isExistNum;
        }

        /// <summary>
        /// Gets min and max of per-index bid+ask volume sums. Where one side is NaN or beyond its
        /// array's end, the other side counts alone. Example: main [10, NaN, 5] with ask [20, 7]
        /// gives 30, 7, 5, so min 5 and max 30.
        /// </summary>
        private bool GetMinMaxOfSum2VolumeArray(out double minVol, out double maxVol)
        {
            minVol = double.MaxValue;
            maxVol = double.MinValue;

            bool isExistNum = false;
            // Walks the longer array so trailing entries of either side are included.
            int maxLength = Math.Max(_arVolumeMain.Length, _arVolumeAsk.Length);
            double sum2Vol;
            for (int i = 0; i < maxLength; i++)
            {
                if (i < _arVolumeMain.Length && i < _arVolumeAsk.Length)
                {
                    if (!double.IsNaN(_arVolumeMain[i]) && !double.IsNaN(_arVolumeAsk[i]))
                    {
                        sum2Vol = _arVolumeMain[i] + _arVolumeAsk[i];
                        minVol = Math.Min(minVol, sum2Vol);
                        maxVol = Math.Max(maxVol, sum2Vol);
                        isExistNum = true;
                    }
                    else if (!double.IsNaN(_arVolumeMain[i]))
                    {
                        minVol = Math.Min(minVol, _arVolumeMain[i]);
                        maxVol = Math.Max(maxVol, _arVolumeMain[i]);
                        isExistNum = true;
                    }
                    else if (!double.IsNaN(_arVolumeAsk[i]))
                    {
                        minVol = Math.Min(minVol, _arVolumeAsk[i]);
                        maxVol = Math.Max(maxVol, _arVolumeAsk[i]);
                        isExistNum = true;
                    }
                }
                else if (i < _arVolumeMain.Length && !double.IsNaN(_arVolumeMain[i]))
                {
                    minVol = Math.Min(minVol, _arVolumeMain[i]);
                    maxVol = Math.Max(maxVol, _arVolumeMain[i]);
                    isExistNum = true;
                }
                else if (i < _arVolumeAsk.Length && !double.IsNaN(_arVolumeAsk[i]))
                {
                    minVol = Math.Min(minVol, _arVolumeAsk[i]);
                    maxVol = Math.Max(maxVol, _arVolumeAsk[i]);
                    isExistNum = true;
                }
            }

            return isExistNum;
        }

        /// <summary>
        /// Live ask opens, shared like ArOpen; only current in BidAsk mode.
        /// </summary>
        public double[] ArOpenAsk
        {
            get { return _arOpenAsk; }
        }
        /// <summary>
        /// Live ask highs, only current in BidAsk mode.
        /// </summary>
        public double[] ArHighAsk
        {
            get { return _arHighAsk; }
        }
        /// <summary>
        /// Live ask lows, only current in BidAsk mode.
        /// </summary>
        public double[] ArLowAsk
        {
            get { return _arLowAsk; }
        }
        /// <summary>
        /// Live ask closes, only current in BidAsk mode.
        /// </summary>
        public double[] ArCloseAsk
        {
            get { return _arCloseAsk; }
        }
        /// <summary>
        /// Passing false makes each ask value stack on the main volume at the same index.
        /// </summary>
        public double[] ArVolumeAsk //calculated array of volume values
        {
            get { return GetVolumesInChartCoords(_arVolumeAsk, AxisRangeY, false); }
        }

        /// <summary>
        /// The bar shown in the title when there is no crosshair. SetLastBar refreshes it only
        /// while online, UpdateLastValue replaces it, and ResetDataArrays sets it to NaN.
        /// </summary>
        public EasyBar LastBar { get; private set; }

        public bool IsEnableBarGeneration { get; set; } = true;

        /// <summary>
        /// Ф-я инициализирует модель данных для построения акции (бар)
        /// </summary>
        public StockChartDataModel(BarPeriod periodicity)
        {
            // Defaults are Bid candles, no volumes and stacking volume mode; callers change them
            // afterwards.
            Periodicity = periodicity;
            CandlePriceType = ChartPriceType.Bid;
            ShowVolumes = ChartShowVolumes.ShowNoVolumes;
            VolumeMode = ChartVolumeModes.Stacking;
            ChartView = ChartViewEnum.Stock;
            RightSideShift = new RightStockShift();
            // StockZoomInfo created here is what the ZoomInfo cast relies on.
            _zoomInfo = new StockZoomInfo(2);
            _xAxisFirstLabelTimeFormat = TimeCommon.DateOutputFormat;
            // Label format by period: S10 and shorter show seconds, D1 and longer show dates (also
            // in tooltips), and the rest show time without seconds.
            if (periodicity <= ZalraVo.Terminal.Common.BarPeriod.S10)
            {
                _xAxisLabelTimeFormat = TimeCommon.GraphTimeWithSecondsOutputFormat;
            }
            else if (periodicity >= ZalraVo.Terminal.Common.BarPeriod.D1)
            {
                _xAxisLabelTimeFormat = TimeCommon.DateOutputFormat;
                _toolTipDateTimeFormat = _xAxisLabelTimeFormat;
            }
            else
            {
                _xAxisLabelTimeFormat = TimeCommon.GraphTimeOutputFormat;
            }
            // The crosshair label uses the same format as the axis labels.
            _xCursorLabelTimeFormat = _xAxisLabelTimeFormat;
            _yAxisShift = new YAxisShift(0.02, 0.02);
            // Starts with empty arrays, so early readers see zero-length arrays rather than null.
            ResetDataArrays();

            // Created after ResetDataArrays; the Precision setter skips it while it is null.
            OctMdl = new OctModel();
        }

        /// <summary>
        /// Ф-я обнуляет все массивы данных. Очищает выделеную акцию
        /// </summary>
        protected sealed override void ResetDataArrays()
        {
            // Base reset first, then this model's arrays, last bar and selection.
            base.ResetDataArrays();
            _arOpenMain = new double[0];
            _arHighMain = new double[0];
            _arLowMain = new double[0];
            _arCloseMain = new double[0];
            _arVolumeMain = new double[0];
            _arOpenAsk = new double[0];
            _arHighAsk = new double[0];
            _arLowAsk = new double[0];
            _arCloseAsk = new double[0];
            _arVolumeAsk = new double[0];
            // A bar made of NaN stands for "no last bar". GetTitleByWindowId checks for NaN and
            // shows the short title.
            LastBar = new EasyBar{Close  = double.NaN, High = double.NaN, Low = double.NaN, Open = double.NaN, Time = 0L, Volume = double.NaN, TradeVolume = double.NaN};
            // Cleared with LastBar so the title shows no old trade volume.
            _lastBarSumTradeVolume = 0;
            ClearActiveCandle();
            // The selection color returns to its default on each reset.
            ActiveCandleColor = Color.IndianRed;
        }

        /// <summary>
        /// Entry point for source collection changes. It fixes BeginIndex against the new content,
        /// then refills the screen arrays.
        /// </summary>
        public override void SourceChanged(NotifyCollectionChangedEventArgs e, int chartClientWidth, bool fillChartWithDataTillAutoScrollPos = false)
        {
            // An empty source or negative width does no fill. The arrays are reset only if they
            // still hold data, so repeated empty notifications do nothing.
            if (Source == null || Source.Count < 1 || chartClientWidth < 0)
            {
                if (Source != null && Source.Count == 0 && _arXValMain.Length != 0)
                {
                    ResetDataArrays();
                }
                // A Reset action still asks for a redraw even when nothing is filled.
                if (e?.Action == NotifyCollectionChangedAction.Reset)
                    NeedToUpdateChart = true;
                return;
            }
            // BeginIndex -1 makes CorrectBeginIndex start from 0; autoScrollAnyWay in AutoScroll
            // then jumps to the last page.
            if (fillChartWithDataTillAutoScrollPos)
                BeginIndex.Id = -1;
            
            CorrectBeginIndex();

            // After scrolling left past the start, the axis begins at a negative x. Once
            // BeginIndex moves off 0 the normal 0..width range is restored.
            if (BeginIndex.Id > 0 && _axisRangeX.Begin < 0)
                SetXAxisRange(chartClientWidth);

            UpdateDataArrays(e, chartClientWidth, fillChartWithDataTillAutoScrollPos);
        }

        /// <summary>
        /// Keeps BeginIndex on the same bar time when bars are inserted before it. Example: Id 10
        /// with time T, then 100 older bars are prepended; bar 10 no longer has time T, and
        /// FindIndexByTime moves the Id to 110.
        /// </summary>
        private void CorrectBeginIndex()
        {
            if (!(Source is IList<EasyPairBar> barSource) || barSource.Count < 1)
                return;
            // -1 means "no position yet" and becomes the first bar.
            if (BeginIndex.Id == -1)
            {
                BeginIndex = new TickIndex(0, barSource);
                ClearActiveCandle();
                return;
            }
            // If the bar at the stored Id still has the stored time, nothing moved.
            if (BeginIndex.Id >= 0 && BeginIndex.Id < barSource.Count && barSource[BeginIndex.Id].Time == BeginIndex.Time)
                return;
            int correctBeginIndex = CalcSubs.FindIndexByTime(barSource, BeginIndex.Time);
            BeginIndex = new TickIndex(correctBeginIndex, barSource);
            // The screen index of the selected candle no longer points at the same bar, so the
            // selection is dropped.
            ClearActiveCandle();
        }

        /// <summary>
        /// Clamps or scrolls BeginIndex, refills the arrays, then updates shapes, all under one
        /// lock so shapes see consistent arrays.
        /// </summary>
        protected override void UpdateDataArrays(NotifyCollectionChangedEventArgs e, int chartClientWidth, bool autoScrollAnyWay = false)
        {
            if (!(Source is IList<EasyPairBar> barSource) || barSource.Count < 1)
                return;
            lock (DataArrSync)
            {
                AutoScroll(barSource, chartClientWidth, autoScrollAnyWay);
                FillDataArrays(barSource, chartClientWidth);
                Shapes.Update(e, this);
            }
        }

        /// <summary>
        /// Adjusts BeginIndex in two steps. The first keeps the screen full when too few bars
        /// remain to the right; the second jumps to the last page when auto-scroll is on. Example:
        /// 500 bars, 60 per screen, BeginIndex 470 leaves 30 bars, so BeginIndex becomes 440.
        /// </summary>
        private void AutoScroll(IList<EasyPairBar> barSource, int chartClientWidth, bool autoScrollAnyWay = false)
        {
            int maxBarCountInScreen = RightSideShift.GetBarCountInScreen(chartClientWidth, XValueStep);

            int idBarNewSource;
            bool isNeedNewXLables = false;
            if (barSource.Count - BeginIndex.Id < maxBarCountInScreen)
            {
                // With fewer bars than a screen, this is negative and is reset to 0.
                idBarNewSource = barSource.Count - maxBarCountInScreen;
                if (idBarNewSource < 0 || idBarNewSource >= barSource.Count)
                    idBarNewSource = 0;
                if (idBarNewSource != BeginIndex.Id)
                {
                    BeginIndex = new TickIndex(idBarNewSource, barSource);
                    isNeedNewXLables = true;
                }
            }

            // The second check uses the possibly changed BeginIndex, so both steps can run in one
            // call.
            if ((AutoScrollToLastPos || autoScrollAnyWay) && barSource.Count - BeginIndex.Id > maxBarCountInScreen)
            {
                idBarNewSource = barSource.Count - maxBarCountInScreen;
                BeginIndex = new TickIndex(idBarNewSource, barSource);
                isNeedNewXLables = true;
            }

            // Any BeginIndex change invalidates the selected candle and the time labels.
            if (isNeedNewXLables)
            {
                ClearActiveCandle();
                NeedToUpdateXLabels = true;
            }
        }

        /// <summary>
        /// Converts pixel x to a bar time. Inside the data it returns that bar's time. Outside,
        /// isCalcOutrange extrapolates by whole periods, isRoundToBorder clamps to the first or
        /// last bar, and with neither it returns false with time set to today.
        /// </summary>
        public override bool GetTimeByPosOnXAxis(double x, out DateTime time, bool isCalcOutrange = false, bool isRoundToBorder = false)
        {
            time = DateTime.Today;
            IList<EasyPairBar> barSource = Source as IList<EasyPairBar>;

            int idPush = GetTickIdByX(x);

            if (barSource != null && barSource.Count > 0)
            {
                if (idPush >= 0 && idPush < barSource.Count)
                {
                    time = new DateTime(barSource[idPush].Time);
                    return true;
                }
                
                if (isCalcOutrange)
                {
                    if (idPush < 0)
                    {
                        // idPush is negative here, so adding it steps back that many periods from
                        // the first bar. Example: -3 gives three periods before it.
                        time = BarPerodOperations.DateAdd(Periodicity, new DateTime(barSource[0].Time), idPush);
                        return true;
                    }

                    if (idPush >= barSource.Count)
                    {
                        // idPush equal to Count maps to one period after the last bar.
                        time = BarPerodOperations.DateAdd(Periodicity, new DateTime(barSource.Last().Time), idPush - barSource.Count + 1);
                        return true;
                    }
                }
                else if (isRoundToBorder)
                {
                    if (idPush < 0)
                    {
                        time = new DateTime(barSource[0].Time);
                        return true;
                    }

                    if (idPush >= barSource.Count)
                    {
                        time = new DateTime(barSource.Last().Time);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Like GetTimeByPosOnXAxis with isCalcOutrange, but first moves the index by shift
        /// candles. Positions outside the data are always extrapolated.
        /// </summary>
        public override bool GetShiftedTimeByPosOnXAxis(double x, out DateTime time, int shift)
        {
            time = DateTime.Today;
            IList<EasyPairBar> barSource = Source as IList<EasyPairBar>;

            int idPush = GetTickIdByX(x) + shift;

            if (barSource != null && barSource.Count > 0)
            {
                if (idPush >= 0 && idPush < barSource.Count)
                {
                    time = new DateTime(barSource[idPush].Time);
                    return true;
                }

                if (idPush < 0)
                {
                    time = BarPerodOperations.DateAdd(Periodicity, new DateTime(barSource[0].Time), idPush);
                    return true;
                }

                if (idPush >= barSource.Count)
                {
                    time = BarPerodOperations.DateAdd(Periodicity, new DateTime(barSource.Last().Time), idPush - barSource.Count + 1);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Pixel x to absolute source index. Example: step 8, x 50 → round(6.25) = 6, plus
        /// BeginIndex. Math.Round rounds halves to even, so x 4 gives round(0.5) = 0.
        /// </summary>
        private int GetTickIdByX(double x)
        {
            return (int) Math.Round(x/XValueStep, 0) + BeginIndex.Id;
        }

        /// <summary>
        /// Whole candle slots that fit in the width, with no extra partial ones.
        /// </summary>
        public int GetMaxBarCountInScreen(int chartClientWidth)
        {
            return (chartClientWidth/XValueStep);
        }

        /// <summary>
        /// Snaps the crosshair to the nearest candle x and keeps the cursor's own Y. Past the last
        /// candle, or with no data, the point is reset.
        /// </summary>
        public override void SetNearestPtByCursor(NVector2DD cursorScalePt)
        {
            if (_arXValMain == null || _arXValMain.Length < 1 || cursorScalePt.X > _arXValMain.Last())
            {
                CursorNearesPt.Reset();
                return;
            }

            lock (DataArrSync)
            {
                // Result is a screen-relative index into _arXValMain; negative means not found.
                int indexShiftCoord = CalcSubs.FindNearestIndexByVal(_arXValMain, cursorScalePt.X);

                if (indexShiftCoord < 0)
                {
                    CursorNearesPt.Reset();
                    return;
                }

                if (indexShiftCoord < _arXValMain.Length)
                {
                    var nearestPt = new NVector2DD { X = _arXValMain[indexShiftCoord], Y = cursorScalePt.Y };

                    CursorNearesPt.Update(indexShiftCoord, nearestPt);
                }
                else
                {
                    CursorNearesPt.Reset();
                }
            }
        }

        /// <summary>
        /// Absolute number of candles between two pixel x values. Returns -1 when there is no data
        /// or a point is past the last candle or not matched.
        /// </summary>
        public override int GetDiffInCandlesBy2ScalePoints(double x1, double x2)
        {
            if (_arXValMain == null || _arXValMain.Length < 1)
                return -1;

            if (x1 > _arXValMain.Last() || x2 > _arXValMain.Last())
                return -1;

            lock (DataArrSync)
            {
                int indexShiftCoord1 = CalcSubs.FindNearestIndexByVal(_arXValMain, x1);
                int indexShiftCoord2 = CalcSubs.FindNearestIndexByVal(_arXValMain, x2);

                if (indexShiftCoord1 < 0 || indexShiftCoord2 < 0)
                    return -1;

                if (indexShiftCoord1 < _arXValMain.Length && indexShiftCoord2 < _arXValMain.Length)
                {
                    return Math.Abs(indexShiftCoord1 - indexShiftCoord2);
                }
                else
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Signed candle count from x1 to x2 (both times as ticks), extrapolated outside the data.
        /// Both ids are relative to BeginIndex, so the offset cancels.
        /// </summary>
        public override int? GetDiffInCandlesBy2TimePoints(double x1, double x2)
        {
            int? id1 = GetStockIdByTime(x1, true);
            int? id2 = GetStockIdByTime(x2, true);
            if (id1 == null || id2 == null)
                return null;
            return id2 - id1;
        }

        /// <summary>
        /// Returns |y1 - y2| in pips, i.e. scaled by 10^Precision, and gives the percentage
        /// relative to y2 (0 when y2 is 0). Example: Precision 5, 1.10000 and 1.10250 gives 250
        /// pips and about 0.23%.
        /// </summary>
        public override string GetDiffInPipsBy2Points(double y1, double y2, out string percentage)
        {
            double res = Math.Abs(y1 - y2);
            percentage = y2 == 0 ? 0.ToString("N", System.Globalization.CultureInfo.InvariantCulture)
                :
                (res* 100/ y2).ToString("N", System.Globalization.CultureInfo.InvariantCulture);

            var multiplier = Math.Pow(10, Precision);
            // "N0" here uses the current culture, while the percentage uses the invariant culture.
            return (res * multiplier).ToString("N0");
        }

        /// <summary>
        /// Gathers values between two times for window 0 (bid closes) or for an indicator window
        /// (non-NaN output points). An empty list comes back when the range is empty, reversed or
        /// not found.
        /// </summary>
        public override List<double> GetDataRangeInTimeInterval(DateTime timeFrom, DateTime timeTo, int windowId)
        {
            var result = new List<double>();

            try
            {
                if (!(Source is IList<EasyPairBar> barSource))
                    return result;

                if (timeTo > timeFrom && barSource.Count > 0)
                {
                    // Both ends must resolve and the end must be strictly after the start.
                    // Otherwise the result stays empty.
                    int iIdxBegin = CalcSubs.FindIndexByTime(barSource, timeFrom.Ticks);
                    int iIdxEnd = CalcSubs.FindIndexByTime(barSource, timeTo.Ticks);

                    if (iIdxBegin >= 0 && iIdxEnd > iIdxBegin)
                    {
                        if (windowId == 0)
                        {
                            // Bounds are inclusive. A pair with no bid bar adds NaN, so the list
                            // stays aligned with the bar indexes.
                            for (int i = iIdxBegin; i <= iIdxEnd; i++)
                            {
                                if (barSource[i] == null || barSource[i].BidBar == null)
                                {
                                    result.Add(double.NaN);
                                    continue;
                                }

                                // Window 0 always reads the bid close, whatever CandlePriceType
                                // is.
                                result.Add(barSource[i].BidBar.Close);
                            }
                        }
                        else
                        {
                            // Each indicator is read under its own read lock. An exception from
                            // one indicator is caught, and the loop moves on to the next.
                            foreach (var indicator in Indicators)
                            {
                                try
                                {
                                    using (indicator.GetReadLock())
                                    {
                                        if (indicator.OutputLines == null)
                                            continue;

                                        // When HasNewOutputs is true each output line carries its
                                        // own WindowId; otherwise the indicator's WindowId applies
                                        // and only its first line is used.
                                        var isAlgoWindowIdNull = indicator.HasNewOutputs;

                                        AlgoIndicatorLine algoLine = null;

                                        if (isAlgoWindowIdNull)
                                            algoLine = indicator.OutputLines.FirstOrDefault(line => line.WindowId == windowId);
                                        else if(indicator.WindowId == windowId)
                                            algoLine =  indicator.OutputLines.FirstOrDefault();

                                        if (algoLine != null)
                                        {
                                            var points = algoLine.Points;
                                            // The first call yields the start id and the second
                                            // the end id; the loop stops before rangeEndId.
                                            CalcSubs.FindIndexByTime(points, timeFrom.Ticks, out var rangeBeginId, out _, false);
                                            CalcSubs.FindIndexByTime(points, timeTo.Ticks, out _, out var rangeEndId, true);

                                            if (rangeBeginId >= 0 && rangeBeginId < points.Count && rangeEndId < points.Count)
                                            {
                                                for (var j = rangeBeginId; j < rangeEndId; j ++)
                                                {
                                                    if (!double.IsNaN(points[j].Value))
                                                        result.Add(points[j].Value);
                                                }
                                            }
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                    }

                }
            }
            catch {}

            return result;
        }

        /// <summary>
        /// X axis runs from 0 to the chart width in pixels. Scroll moves it to -64 when the user
        /// drags past the first bar.
        /// </summary>
        protected override void SetXAxisRange(int chartClientWidth)
        {
            _axisRangeX = new NRange1DD(0, chartClientWidth);
        }

        /// <summary>
        /// Refills every screen array from BeginIndex. The visible count is width/step + 2, capped
        /// by the bars left. Example: width 800, step 8 gives 102; with BeginIndex 950 of 1000 bars
        /// it gives 50.
        /// </summary>
        private void FillDataArrays(IList<EasyPairBar> barSource, int chartClientWidth)
        {
            // The +2 covers partly visible slots at the edges. A BeginIndex past the end gives a
            // negative count, which the fill methods clamp to 0.
            int iBarCountInScreen = Math.Min(chartClientWidth/XValueStep + 2, barSource.Count - BeginIndex.Id);
            // BidAsk fills both sides and takes the Y range over their union. LastBar then comes
            // from the bid side.
            if (CandlePriceType == ChartPriceType.BidAsk)
            {
                double minYMain, maxYMain;
                FillYvalArrays(barSource, iBarCountInScreen, ChartPriceType.Bid, BeginIndex.Id, ref _arOpenMain, ref _arHighMain, ref _arLowMain, ref _arCloseMain, out minYMain, out maxYMain);

                double minYAsk, maxYAsk;
                FillYvalArrays(barSource, iBarCountInScreen, ChartPriceType.Ask, BeginIndex.Id, ref _arOpenAsk, ref _arHighAsk, ref _arLowAsk, ref _arCloseAsk, out minYAsk, out maxYAsk);

                minYMain = Math.Min(minYMain, minYAsk);
                maxYMain = Math.Max(maxYMain, maxYAsk);
                SetMinMaxY(minYMain, maxYMain);
                SetLastBar(barSource, ChartPriceType.Bid);
            }
            else
            {
                double minY, maxY;
                FillYvalArrays(barSource, iBarCountInScreen, CandlePriceType, BeginIndex.Id, ref _arOpenMain, ref _arHighMain, ref _arLowMain, ref _arCloseMain, out minY, out maxY);
                SetMinMaxY(minY, maxY);
                SetLastBar(barSource, CandlePriceType);
            }
            // Charts tagged PropertiesChartTag use tick volumes even in trade-volume mode.
            bool isShowTradeVolumes = (Tag != BaseDataModel.PropertiesChartTag) && IsShowTradeVolumes;
            // Stacked mode needs both sides' volumes even when only one candle side is drawn.
            if (IsStackingVolume)
            {
                FillVolumeArray(barSource, iBarCountInScreen, ChartPriceType.Bid, isShowTradeVolumes, BeginIndex.Id, ref _arVolumeMain);
                FillVolumeArray(barSource, iBarCountInScreen, ChartPriceType.Ask, isShowTradeVolumes, BeginIndex.Id, ref _arVolumeAsk);
            }
            else
            {
                FillVolumeArray(barSource, iBarCountInScreen, CandlePriceType, isShowTradeVolumes, BeginIndex.Id, ref _arVolumeMain);
            }
            // X values are filled after the Y arrays; hit tests and conversions assume all arrays
            // have the same length.
            FillXValArray(barSource, iBarCountInScreen);

            // Separator positions are rebuilt only when labels are marked stale. That flag is set
            // by every BeginIndex change that goes through AutoScroll, Scroll, Zoom and the jump
            // methods.
            if (PeriodSeparators.IsShowPeriodSeparators)
            {
                if (NeedToUpdateXLabels)
                {
                    PeriodSeparators.LstPeriodSeparatorId = FillPeriodSeparator(barSource, iBarCountInScreen, BeginIndex.Id, Periodicity);
                    PeriodSeparators.IsUpdated = true;
                }
            }
            else
            {
                // Turning separators off clears the list once and marks it updated so they
                // disappear.
                if (PeriodSeparators.LstPeriodSeparatorId.Count > 0)
                {
                    PeriodSeparators.LstPeriodSeparatorId.Clear();
                    PeriodSeparators.IsUpdated = true;
                }
            }

            NeedToUpdateChart = true;
            // While the chart still has fewer than 10 bars, each change in count also asks for the
            // grid to be recalculated.
            if (_prevBarCount < 10 && _prevBarCount != barSource.Count)
            {
                NeedToUpdateChartAndRecalculateGrid = true;
            }
            _prevBarCount = barSource.Count;
        }

        private int _prevBarCount;

        /// <summary>
        /// Copies OHLC for the side chosen by candlePriceType into screen-relative arrays and
        /// returns the min low and max high. If no bar has data, min and max keep their sentinel
        /// values, and SetMinMaxY maps that to 0..2.
        /// </summary>
        private static void FillYvalArrays(IList<EasyPairBar> barSource, int barCount, ChartPriceType candlePriceType, int beginIndexId, ref double[] arOpen, ref double[] arHigh, ref double[] arLow, ref double[] arClose, out double minY, out double maxY)
        {
            if (barCount < 0)
                barCount = 0;

            // Reallocates only when the length changes, so same-size refills write into the arrays
            // already returned by ArOpen and the others.
            if (arOpen == null || arOpen.Length != barCount)
                arOpen = new double[barCount];
            if (arHigh == null || arHigh.Length != barCount)
                arHigh = new double[barCount];
            if (arLow == null || arLow.Length != barCount)
                arLow = new double[barCount];
            if (arClose == null || arClose.Length != barCount)
                arClose = new double[barCount];

            minY = double.MaxValue;
            maxY = double.MinValue;
            // Needs beginIndexId + barCount <= barSource.Count; FillDataArrays ensures this with
            // its Min.
            for (int i = beginIndexId; i < beginIndexId + barCount; i++)
            {
                int idxShift = i - beginIndexId;
                var bar = barSource[i].GetBarByChartPriceType(candlePriceType);
                // A missing side is NaN and is left out of the min/max.
                if (bar == null)
                {
                    arOpen[idxShift] = double.NaN;
                    arHigh[idxShift] = double.NaN;
                    arLow[idxShift] = double.NaN;
                    arClose[idxShift] = double.NaN;
                    continue;
                }
                arOpen[idxShift] = bar.Open;
                arHigh[idxShift] = bar.High;
                arLow[idxShift] = bar.Low;
                arClose[idxShift] = bar.Close;

                minY = Math.Min(minY, arLow[idxShift]);
                maxY = Math.Max(maxY, arHigh[idxShift]);
            }
        }

        /// <summary>
        /// Copies tick or trade volume for the chosen side, with NaN where that side is missing.
        /// Allocation follows the same rule as FillYvalArrays.
        /// </summary>
        private static void FillVolumeArray(IList<EasyPairBar> barSource, int barCount, ChartPriceType candlePriceType, bool isShowTradeVolumes, int beginIndexId, ref double[] arVolume)
        {
            if (barCount < 0)
                barCount = 0;

            if (arVolume == null || arVolume.Length != barCount)
                arVolume = new double[barCount];

            for (int i = beginIndexId; i < beginIndexId + barCount; i++)
            {
                int idxShift = i - beginIndexId;
                var bar = barSource[i].GetBarByChartPriceType(candlePriceType);
                if (bar == null)
                {
                    arVolume[idxShift] = double.NaN;
                    continue;
                }
                arVolume[idxShift] = isShowTradeVolumes ? bar.TradeVolume : bar.Volume;
            }
        }

        /// <summary>
        /// Returns screen indexes of bars that start a new period compared with the previous source
        /// bar. Because that bar may be off screen, the first visible bar can be a separator when
        /// BeginIndex &gt; 0.
        /// </summary>
        private static List<int> FillPeriodSeparator(IList<EasyPairBar> barSource, int barCount, int beginIndexId, BarPeriod period)
        {
            if (barCount < 0)
                barCount = 0;

            var lstArr = new List<int>();
            for (int i = beginIndexId; i < beginIndexId + barCount; i++)
            {
                int idxShift = i - beginIndexId;

                if (i > 0 && IsPeriodSeparator(period, new DateTime(barSource[i - 1].Time), new DateTime(barSource[i].Time)))
                {
                    lstArr.Add(idxShift);
                }
            }

            return lstArr;
        }

        /// <summary>
        /// Period boundaries: S1/S10 split on hour change, M1–H1 on day change, H4 when DayOfWeek
        /// drops (Sunday = 0, so Friday 5 to Monday 1 counts), D1 on month, and W1/MN1 on year.
        /// Other periods never split.
        /// </summary>
        private static bool IsPeriodSeparator(BarPeriod period, DateTime time1, DateTime time2)
        {
            switch (period)
            {
                case BarPeriod.S1:
                case BarPeriod.S10:
                    if (time2.Hour != time1.Hour) return true;
                    break;
                case BarPeriod.M1:
                case BarPeriod.M5:
                case BarPeriod.M15:
                case BarPeriod.M30:
                case BarPeriod.H1:
                    if (time2.Day != time1.Day) return true;
                    break;
                case BarPeriod.H4:
                    if (time2.DayOfWeek < time1.DayOfWeek) return true;
                    break;
                case BarPeriod.D1:
                    if (time2.Month != time1.Month) return true;
                    break;
                case BarPeriod.W1:
                case BarPeriod.MN1:
                    if (time2.Year != time1.Year) return true;
                    break;
            }

            return false;
        }

        /// <summary>
        /// Sets the Y range. No data gives 0..2. A flat non-zero series gets a margin of a fifth of
        /// its value on each side; example 1.2 gives 0.96..1.44.
        /// </summary>
        private void SetMinMaxY(double minY, double maxY)
        {
            if (minY == double.MaxValue || maxY == double.MinValue)
            {
                MinY = 0;
                MaxY = 2;
            }
            else
            {
                if (minY == maxY)
                {
                    if (minY == 0)
                    {
                        MinY = 0;
                        MaxY = 2;
                    }
                    else
                    {
                        var diff = minY / 5;
                        MinY = minY - diff;
                        MaxY = maxY + diff;
                    }
                }
                else
                {
                    MinY = minY;
                    MaxY = maxY;
                }
            }
        }

        /// <summary>
        /// Refreshes LastBar and its summed trade volume from the newest pair only while online.
        /// Offline charts keep the previous LastBar.
        /// </summary>
        private void SetLastBar(IList<EasyPairBar> barSource, ChartPriceType candlePriceType)
        {
            // Runs inside FillDataArrays, so it also runs on scroll and zoom.
            if (IsOnline)
            {
                LastBar = barSource.Last().GetBarByChartPriceType(candlePriceType);
                _lastBarSumTradeVolume = barSource.Last().GetSumTradeVolume();
            }
        }

        /// <summary>
        /// X positions are i * step, starting at 0 for the first visible bar.
        /// </summary>
        private void FillXValArray(IList<EasyPairBar> barSource, int barCount)
        {
            if (barCount < 0)
                barCount = 0;

            // Read once so every slot in one fill uses the same zoom step.
            int valueXZoomStep = XValueStep;

            if (_arXValMain == null || _arXValMain.Length != barCount)
                _arXValMain = new double[barCount];

            for (int i = 0; i < _arXValMain.Length; i++)
            {
                _arXValMain[i] = i * valueXZoomStep;
            }

            if (CandlePriceType == ChartPriceType.BidAsk)
            {
                // In BidAsk mode the ask candle is drawn shifted right of the bid candle by 2 px. At
                // the two highest zoom ids the shift shrinks to 1 and then 0.
                int iDydramicStepForXAsk = 2; // ид динамического шага компенсации x
                if (ZoomInfo.CurrentZoomId == StockZoomInfo.ZoomCount - 1)
                    iDydramicStepForXAsk = 0;
                else if (ZoomInfo.CurrentZoomId == StockZoomInfo.ZoomCount - 2)
                    iDydramicStepForXAsk = 1;

                // The ask x array is rebuilt only in BidAsk mode and is otherwise left as it was.
                if (_arXValAsk == null || _arXValAsk.Length != barCount)
                    _arXValAsk = new double[barCount];

                for (int i = 0; i < _arXValAsk.Length; i++)
                {
                    _arXValAsk[i] = i * valueXZoomStep + iDydramicStepForXAsk;
                }
            }
        }

        /// <summary>
        /// Scrolls by a pixel drag or by a page. It clamps BeginIndex, may request more history,
        /// and refills the arrays. Returns true only when BeginIndex changed; receiveData is set
        /// either way.
        /// </summary>
        public override bool Scroll(int chartClientWidth, int diffX, ref ReceiveData receiveData, bool isScrollPage = false)
        {
            var receiveStockData = new ReceiveStockData();
            // Example: diffX 20 with sensitivity 1 stays 20. The int cast truncates fractions
            // toward zero.
            diffX = (int)(diffX * ScrollSensitivity);
            IList<EasyPairBar> barSource = Source as IList<EasyPairBar>;
            // A first bar with Time 0 is treated as not loaded yet, and no scrolling happens.
            if (barSource == null || barSource.Count < 1 || diffX == 0 || chartClientWidth < 0 ||
                barSource[0].Time == 0)
            {
                return false;
            }

            bool isScrolling = false;
            NeedToUpdateXLabels = true;
            lock (DataArrSync)
            {
                int newBeginId;

                if (isScrollPage)
                {
                    // A page is one screen plus one bar, moved in the sign of diffX.
                    int iBarCountInScreen = chartClientWidth / XValueStep + 1;
                    newBeginId = BeginIndex.Id + Math.Sign(diffX) * iBarCountInScreen;
                }
                else
                {
                    // Integer division truncates toward zero. Example: step 8 turns 20 into 2
                    // candles and -20 into -2.
                    newBeginId = BeginIndex.Id + diffX / XValueStep;
                }

                if (diffX > 0) //right
                {
                    if (_axisRangeX.Begin < 0)
                        SetXAxisRange(chartClientWidth);

                    // Clamps to the last page start; fewer bars than a screen clamps to 0.
                    int lastBeginIdx = barSource.Count - RightSideShift.GetBarCountInScreen(chartClientWidth, XValueStep);
                    if (newBeginId > lastBeginIdx)
                    {
                        newBeginId = lastBeginIdx < 0 ? 0 : lastBeginIdx;
                    }
                    // Asks for newer bars only when the view is neither auto-scrolling nor online.
                    if (!AutoScrollToLastPos && !IsOnline)
                    {
                        DefineNeedToReceiveDataFromEnd(barSource, newBeginId, chartClientWidth,
                            out receiveStockData);
                    }
                }
                else // left
                {
                    if (newBeginId < 0)
                    {
                        newBeginId = 0;
                        // Dragging past the start moves the axis to begin at -64, so the first
                        // candle is drawn 64 px in from the left.
                        _axisRangeX = new NRange1DD(-64, chartClientWidth - 64);
                    }
                    // Left scrolling always checks whether older bars should be requested.
                    DefineNeedToReceiveDataFromBegin(barSource, newBeginId, chartClientWidth, out receiveStockData);
                }

                // Compared before BeginIndex is replaced.
                isScrolling = !(BeginIndex.Id == newBeginId);
                BeginIndex = new TickIndex(newBeginId, barSource);
                ClearActiveCandle();
                FillDataArrays(barSource, chartClientWidth);
            }

            receiveData = receiveStockData;
            return isScrolling;
        }

        /// <summary>
        /// When the new start is within three screens of the first bar, requests four screens of
        /// older bars ending one period before it (a negative count). Example: width 800, step 8
        /// gives 100 per screen, so an Id under 300 requests -400.
        /// </summary>
        private void DefineNeedToReceiveDataFromBegin(IList<EasyPairBar> barSource, int newBeginId, int chartClientWidth, out ReceiveStockData receiveData)
        {
            if (newBeginId < (chartClientWidth/XValueStep)*3)
            {
                DateTime dtStart = new DateTime(barSource[0].Time);
                dtStart = BarPerodOperations.DateAdd(Periodicity, dtStart, -1);
                int countBar = -(chartClientWidth/XValueStep)*4;
                receiveData = new ReceiveStockData(dtStart, countBar);
            }
            else
            {
                receiveData = new ReceiveStockData();
            }
        }

        /// <summary>
        /// Forward version: when fewer than three screens remain after the new start, requests four
        /// screens starting one period after the last bar.
        /// </summary>
        private void DefineNeedToReceiveDataFromEnd(IList<EasyPairBar> barSource, int newBeginId, int chartClientWidth, out ReceiveStockData receiveData)
        {
            if (barSource.Count - newBeginId < (chartClientWidth / XValueStep) * 3)
            {
                DateTime dtStart = new DateTime(barSource.Last().Time);
                dtStart = BarPerodOperations.DateAdd(Periodicity, dtStart, 1);
                int countBar = (chartClientWidth / XValueStep) * 4;
                receiveData = new ReceiveStockData(dtStart, countBar);
            }
            else
            {
                receiveData = new ReceiveStockData();
            }
        }

        /// <summary>
        /// Jumps to the first bar; does nothing if already there.
        /// </summary>
        public override void GoToHome(int chartClientWidth)
        {
            IList<EasyPairBar> barSource = Source as IList<EasyPairBar>;
            if (barSource == null || barSource.Count < 1 || chartClientWidth < 0)
                return;

            if (BeginIndex.Id != 0)
            {
                NeedToUpdateXLabels = true;
                BeginIndex = new TickIndex(0, barSource);
                ClearActiveCandle();
                FillDataArrays(barSource, chartClientWidth);
            }
        }

        /// <summary>
        /// Jumps to the last full page, or 0 when all bars fit on one screen.
        /// </summary>
        public override void GoToEnd(int chartClientWidth)
        {
            IList<EasyPairBar> barSource = Source as IList<EasyPairBar>;
            if (barSource == null || barSource.Count < 1 || chartClientWidth < 0)
                return;

            int lastBeginIdx = barSource.Count - RightSideShift.GetBarCountInScreen(chartClientWidth, XValueStep);
            if (lastBeginIdx < 0)
                lastBeginIdx = 0;

            if (BeginIndex.Id != lastBeginIdx)
            {
                NeedToUpdateXLabels = true;
                BeginIndex = new TickIndex(lastBeginIdx, barSource);
                ClearActiveCandle();
                FillDataArrays(barSource, chartClientWidth);
            }
        }

        /// <summary>
        /// Steps the zoom level and reports whether zoom in or out is still possible. The level
        /// changes before the width check, so a negative width still changes zoom but skips the
        /// refill.
        /// </summary>
        public override bool Zoom(int chartClientWidth, bool isZoomIn, out ReceiveData receiveData, out bool isZoomMinusEnabled, out bool isZoomPlusEnabled)
        {
            receiveData = new ReceiveStockData();
            isZoomMinusEnabled = true;
            isZoomPlusEnabled = true;
            IList<EasyPairBar> barSource = Source as IList<EasyPairBar>;
            if (barSource == null || barSource.Count < 1 || !CanZoom)
                return false;


            bool isNeedUpdateDataArrays = isZoomIn ? _zoomInfo.ZoomIn() : _zoomInfo.ZoomOut();

            isZoomPlusEnabled = _zoomInfo.ZoomInEnabled;
            isZoomMinusEnabled = _zoomInfo.ZoomOutEnabled;

            if (chartClientWidth < 0)
                return false;
            
            if (isNeedUpdateDataArrays)
            {
                NeedToUpdateXLabels = true;
                lock (DataArrSync)
                {
                    // Checked before AutoScroll and the refill, using the bar count held before
                    // any request is answered.
                    DefineNeedToReceiveDataFromBeginIfZoom(barSource, chartClientWidth, out receiveData);
                    // A new step changes bars per screen, so BeginIndex is clamped again before
                    // filling.
                    AutoScroll(barSource, chartClientWidth);
                    FillDataArrays(barSource, chartClientWidth);
                    ClearActiveCandle();
                }
            }
            return isNeedUpdateDataArrays;
        }

        /// <summary>
        /// Once per model (while _isDataFromBeginIfZoomRequestedOnce is false), if there are fewer
        /// bars than pixels, requests the missing count of older bars. Example: width 800, 300 bars
        /// gives -500.
        /// </summary>
        private void DefineNeedToReceiveDataFromBeginIfZoom(IList<EasyPairBar> barSource, int chartClientWidth, out ReceiveData receiveData)
        {
            if (!_isDataFromBeginIfZoomRequestedOnce && barSource.Count < chartClientWidth)
            {
                var dtStart = new DateTime(barSource[0].Time);
                var countBar = - chartClientWidth + barSource.Count;
                receiveData = new ReceiveStockData(dtStart, countBar);
                _isDataFromBeginIfZoomRequestedOnce = true;
            }
            else
            {
                receiveData = new ReceiveStockData();
            }
        }

        /// <summary>
        /// Returns OHLC of the on-screen candle at time xVal and sets xCoord to its pixel x.
        /// Off-screen or unmatched times give an empty array and NaN.
        /// </summary>
        public override double[] GetNearestMagnetPointsByTime(double xVal, out double xCoord)
        {
            xCoord = double.NaN;

            lock (DataArrSync)
            {
                var id = GetStockIdByTime(xVal);

                if (id != null && id.Value >= 0 && id.Value < _arOpenMain.Length)
                {
                    xCoord = id.Value * XValueStep;
                    return new[] { _arOpenMain[id.Value], _arHighMain[id.Value], _arLowMain[id.Value], _arCloseMain[id.Value] };
                }
            }
            return new double[0];
        }

        /// <summary>
        /// Pixel x of the candle at time xVal, relative to BeginIndex. Negative ids are returned
        /// only when isCalcOutrange is set; otherwise they give NaN.
        /// </summary>
        public override double GetXCoordinateByTime(double xVal, bool isCalcOutrange = false, bool isRoundToBorder = false)
        {
            var id = GetStockIdByTime(xVal, isCalcOutrange, isRoundToBorder);

            if (id != null)
            {
                var xCoord = id.Value*XValueStep;
                return isCalcOutrange || (id >= 0) ? xCoord : double.NaN;
            }
            return double.NaN;
        }

        /// <summary>
        /// Returns the screen-relative candle id for a time in ticks, or null. Outside the data it
        /// extrapolates by periods when isCalcOutrange is set.
        /// </summary>
        private int? GetStockIdByTime(double xVal, bool isCalcOutrange = false, bool isRoundToBorder = false)
        {
            if (!(Source is IList<EasyPairBar> barSource) || barSource.Count < 1)
                return null;

            int id = CalcSubs.FindIndexByTime(barSource, xVal);

            if (id < 0)
            {
                if (isCalcOutrange)
                {
                    if (xVal < barSource[0].Time)
                    {
                        // Example: three periods before the first bar with BeginIndex 10 gives -3
                        // - 10 = -13.
                        id = (int)BarPerodOperations.DateDiff(Periodicity, new DateTime((long) xVal), new DateTime(barSource[0].Time));
                        return -id - BeginIndex.Id;
                    }

                    if (xVal > barSource.Last().Time)
                    {
                        // Example: two periods after the last of 100 bars with BeginIndex 40 gives
                        // 2 + 99 - 40 = 61.
                        id = (int)BarPerodOperations.DateDiff(Periodicity, new DateTime(barSource.Last().Time), new DateTime((long) xVal));
                        return id + barSource.Count - 1 - BeginIndex.Id;
                    }
                }
                else if (isRoundToBorder)
                {
                    // This rounds to the first or last bar. A time before the first bar gives 0;
                    // the last bar's id is relative to BeginIndex, as on the other paths.
                    if (xVal <= barSource[0].Time)
                        return 0;

                    if (xVal > barSource.Last().Time)
                        return barSource.Count - 1 - BeginIndex.Id;

                    return null;
                }
                return null;
            }

            // A found bar before the visible start has a negative shift; isRoundToBorder clamps it
            // to the first visible slot.
            int shift = id - BeginIndex.Id;
            if (isRoundToBorder && shift < 0)
                return 0;

            return shift;
        }

        /// <summary>
        /// Puts the bar at centerDate in the middle of the screen. Example: width 800, step 8 gives
        /// 101 slots; with the bar at 500, BeginIndex becomes 450.
        /// </summary>
        public override void MakeDateByCenter(int chartClientWidth, DateTime centerDate)
        {
            IList<EasyPairBar> barSource = Source as IList<EasyPairBar>;
            if (barSource == null || barSource.Count < 1 || chartClientWidth < 0)
                return;

            NeedToUpdateXLabels = true;
            lock (DataArrSync)
            {
                int iMidIndexBar = CalcSubs.FindIndexByTime(barSource, centerDate.Ticks);
                int iBarCountInScreen = chartClientWidth/XValueStep + 1;
                // Near the start this can be negative, and it is passed to TickIndex as is.
                int newBeginId = iMidIndexBar - iBarCountInScreen/2;
                BeginIndex = new TickIndex(newBeginId, barSource);
                ClearActiveCandle();
                FillDataArrays(barSource, chartClientWidth);
            }
        }

        /// <summary>
        /// Replaces only LastBar with the live bar, for the title. The screen arrays and the stored
        /// summed trade volume stay as the last fill left them.
        /// </summary>
        public void UpdateLastValue(int chartClientWidth, EasyPairBar bar)
        {
            if (chartClientWidth < 0)
                return;

            lock (DataArrSync) 
            {
                LastBar = bar.GetBarByChartPriceType(CandlePriceType);
            }
            NeedToUpdateChart = true;
        }

        /// <summary>
        /// Finds the candle under the mouse and updates the selection. isNewCandleFound is set when
        /// a different candle becomes selected. isNeedToUpdateCandleFrame is set then and also when
        /// the selection is cleared. Any exception clears the selection.
        /// </summary>
        public void SelectActiveCandle(NChartControl chartControl, NChart chart, Point pt, out bool isNeedToUpdateCandleFrame, out bool isNewCandleFound)
        {
            try
            {
                bool isCandleFound = false;
                isNewCandleFound = isNeedToUpdateCandleFrame = false;
                lock (DataArrSync)
                {
                    int cursorXval = pt.X;
                    // ArXval[0] is 0, so after a left overscroll (axis begin -64) the cursor x is
                    // moved by 64 to line up with candle slots.
                    if (ArXval.Length != 0 && AxisRangeX.Begin < ArXval[0])
                        cursorXval = pt.X - (int)(ArXval[0] - AxisRangeX.Begin);
                    // Nearest slot by float division, then rounding.
                    int idxCenter = (int)Math.Round((float)cursorXval / XValueStep);

                    // Checks the nearest slot first, then neighbors out to two on each side; the
                    // first rectangle that contains the point wins.
                    int[] aId = new[] {idxCenter, idxCenter - 1, idxCenter + 1, idxCenter - 2, idxCenter + 2};
                    for (int i = 0; i < aId.Length; i++)
                    {
                        int idx = aId[i];
                        if (idx < 0 || idx >= _arXValMain.Length)
                            continue;

                        if (CandlePriceType == ChartPriceType.BidAsk)
                        {
                            #region searching selected stock among the main and extra stock (if CandlePriceType == BidAsk)

                            #region main stock

                            // In BidAsk mode the bid box runs from the top of the body down to the
                            // low. The ask box runs from the high down to the bottom of the body.
                            // Each picks its own half of the overlapping pair.
                            double yTopMain = Math.Max(_arOpenMain[idx], _arCloseMain[idx]);
                            // The bid box spans the candle x from StockLeftWidthHalf to
                            // StockRigtWidthHalf.
                            var newActiveRectMain = GetCandleRect(chartControl, chart, _arXValMain[idx] - ZoomInfo.StockLeftWidthHalf, yTopMain, _arXValMain[idx] + ZoomInfo.StockRigtWidthHalf, _arLowMain[idx]);

                            if (newActiveRectMain.Contains(pt))
                            {
                                // A click on the bid half of an already selected ask candle also
                                // counts as a new selection.
                                if (_activeCandleId != idx || _isActiveCandleAsk)
                                {
                                    _activeCandleId = idx;
                                    _isActiveCandleAsk = false;
                                    _activeCandleFillRect = newActiveRectMain;
                                    CalculateActiveCandleRect(chartControl, chart);
                                    isNeedToUpdateCandleFrame = true;
                                    isNewCandleFound = true;
                                }
                                isCandleFound = true;
                                break;
                            }

                            #endregion main stock

                            #region ask stock

                            // Ask candles use their shifted x values from _arXValAsk.
                            double yBottomAsk = Math.Min(_arOpenAsk[idx], _arCloseAsk[idx]);
                            var newActiveRectAsk = GetCandleRect(chartControl, chart, _arXValAsk[idx] - ZoomInfo.StockLeftWidthHalf, _arHighAsk[idx], _arXValAsk[idx] + ZoomInfo.StockRigtWidthHalf, yBottomAsk);

                            if (newActiveRectAsk.Contains(pt))
                            {
                                if (_activeCandleId != idx || !_isActiveCandleAsk)
                                {
                                    _activeCandleId = idx;
                                    _isActiveCandleAsk = true;
                                    _activeCandleFillRect = newActiveRectAsk;
                                    CalculateActiveCandleRect(chartControl, chart);
                                    isNeedToUpdateCandleFrame = true;
                                    isNewCandleFound = true;
                                }
                                isCandleFound = true;
                                break;
                            }

                            #endregion ask stock

                            #endregion
                        }
                        else
                        {
                            #region searching selected stock among only 1 candle array

                            // One-side mode tests the full high-to-low range of the candle.
                            var newActiveRect = GetCandleRect(chartControl, chart, _arXValMain[idx] - ZoomInfo.StockLeftWidthHalf, _arHighMain[idx], _arXValMain[idx] + ZoomInfo.StockRigtWidthHalf, _arLowMain[idx]);

                            if (newActiveRect.Contains(pt))
                            {
                                // Only the index is compared, since _isActiveCandleAsk is always
                                // false in this mode.
                                if (_activeCandleId != idx)
                                {
                                    _activeCandleId = idx;
                                    _isActiveCandleAsk = false;
                                    _activeCandleFillRect = newActiveRect;
                                    CalculateActiveCandleRect(chartControl, chart);
                                    isNeedToUpdateCandleFrame = true;
                                    isNewCandleFound = true;
                                }
                                isCandleFound = true;
                                break;
                            }

                            #endregion
                        }
                    }

                    // Nothing under the cursor: an existing selection is dropped and the frame
                    // redrawn.
                    if (!isCandleFound && _activeCandleId != -1)
                    {
                        ClearActiveCandle();
                        isNeedToUpdateCandleFrame = true;
                    }
                }
            }
            catch
            {
                ClearActiveCandle();
                isNeedToUpdateCandleFrame = true;
                isNewCandleFound = false;
            }
        }

        /// <summary>
        /// Converts two scale points to a pixel rectangle, forces it to at least 1 px in each
        /// direction, then grows it by 1 px per side. Example: a zero-width wick becomes 3 px wide.
        /// </summary>
        private Rectangle GetCandleRect(NChartControl chartControl, NChart chart, double x0, double y0, double x1, double y1)
        {
            Rectangle activeCandleRect;
            NVector2DD[] activeCandleScalePts = new[] { new NVector2DD(x0, y0), new NVector2DD(x1, y1) };
            Point[] activeCandlePts;
            CalcSubs.ConvertCoordsToView(chartControl, chart, activeCandleScalePts, out activeCandlePts);
            activeCandleRect = CalcSubs.GetRectBy2DPointArr(activeCandlePts);
            if (activeCandleRect.Height == 0)
                activeCandleRect.Height++;
            if (activeCandleRect.Width == 0)
                activeCandleRect.Width++;
            activeCandleRect.Inflate(1, 1);
            return activeCandleRect;
        }

        
        /// <summary>
        /// Rebuilds the body frame of the selected candle from open/close in pixels, without the
        /// extra margin. Called on selection and can be called again after the view moves.
        /// </summary>
        public void CalculateActiveCandleRect(NChartControl chartControl, NChart chart)
        {
            if (_activeCandleId < 0 || _activeCandleId >= _arXValMain.Length)
                return;

            NVector2DD[] activeCandleScalePts = new NVector2DD[2];
            Point[] activeCandlePts;
            double xValue, yOpen, yClose;
            if (_isActiveCandleAsk)
            {
                // Ask arrays are checked on their own, since outside BidAsk mode they can differ
                // in length from the main x array.
                if (_activeCandleId >= _arOpenAsk.Length || _activeCandleId >= _arCloseAsk.Length || _activeCandleId >= _arXValAsk.Length)
                    return;
                xValue = _arXValAsk[_activeCandleId];
                yOpen = _arOpenAsk[_activeCandleId];
                yClose = _arCloseAsk[_activeCandleId];
            }
            else
            {
                xValue = _arXValMain[_activeCandleId];
                yOpen = _arOpenMain[_activeCandleId];
                yClose = _arCloseMain[_activeCandleId];
            }
            activeCandleScalePts[0] = new NVector2DD(xValue - ZoomInfo.StockLeftWidthHalf, yClose);
            activeCandleScalePts[1] = new NVector2DD(xValue + ZoomInfo.StockRigtWidthHalf, yOpen);

            CalcSubs.ConvertCoordsToView(chartControl, chart, activeCandleScalePts, out activeCandlePts);
            Rectangle activeCandleRect = CalcSubs.GetRectBy2DPointArr(activeCandlePts);
            if (activeCandleRect.Height == 0)
                activeCandleRect.Height++;
            if (activeCandleRect.Width == 0)
                activeCandleRect.Width++;
            _activeCandleRect = activeCandleRect;
        }

        /// <summary>
        /// -1 is the "no selection" value checked by SelectActiveCandle, CalculateActiveCandleRect
        /// and GetCandleById.
        /// </summary>
        public void ClearActiveCandle()
        {
            _activeCandleId = -1;
            _isActiveCandleAsk = false;
            _activeCandleRect = Rectangle.Empty;
            _activeCandleFillRect = Rectangle.Empty;
        }

        /// <summary>
        /// Picks the first non-empty tooltip in this order: order line, symbol status, trade
        /// markers, indicator, shape, alert, then the selected candle. A line or candle tooltip
        /// also returns an object that GetToolTipByObj can refresh later.
        /// </summary>
        public override string GetToolTipInfo(Point cursorPt, NChartControl chartControl, ChartCollection charts, out IToolTipUpdatable ttUpdatableObj)
        {
            string ttStr = string.Empty;
            ttUpdatableObj = null;
            // first check of lines under cursor
            var line = charts[0].Annotations.GetLineUnderCursor(BaseDataModel.CreateRectAroundPt(cursorPt, false), charts.DataMdl);

            if (line != null)
            {
                ttStr = GetLineToolTip(line, out ttUpdatableObj);
            }
            else
            {
                lock (charts.ChartsLocker)
                {
                    // Cursor outside every chart pane returns no tooltip, even over a candle.
                    int chartId = charts.GetChartIdByCursorPos(chartControl, cursorPt);

                    if (chartId == -1)
                        return string.Empty;

                    ttStr = GetSymbolStatusToolTip(cursorPt, chartControl, charts[chartId]);

                    if (string.IsNullOrEmpty(ttStr))
                    {
                        ttStr = GetTradeHistoryMarkersToolTip(cursorPt, chartControl, charts[chartId]);
                    }

                    if (string.IsNullOrEmpty(ttStr))
                    {
                        ttStr = GetIndicatorToolTip(cursorPt, chartControl, charts[chartId]);
                    }

                    if (string.IsNullOrEmpty(ttStr))
                    {
                        ttStr = GetShapeToolTip(cursorPt, chartControl, charts[chartId]);
                    }

                    if (string.IsNullOrEmpty(ttStr))
                    {
                        ttStr = GetAlertToolTip(cursorPt, chartControl, charts);
                    }
                }
                // if no dynamic annotation under cursor, then return tt for candle
                if (string.IsNullOrEmpty(ttStr) && _activeCandleFillRect.Contains(cursorPt))
                {
                    ttStr = CreateToolTipString(charts.MainChart);
                    ttUpdatableObj = this;
                }
            }
            return ttStr;
        }

        /// <summary>
        /// Market-level and limit/stop lines return themselves for refresh, with the drag hint only
        /// when draggable. SL/TP lines add profit lines from the callback and are not refreshed.
        /// Any other line gets the hint and its text.
        /// </summary>
        private string GetLineToolTip(IDynamicLabeledLine line, out IToolTipUpdatable ttUpdatableObj)
        {
            if (line.IsMarketLevel || line.IsLimitOrStop)
            {
                ttUpdatableObj = line;
                return line.CanDrag ? $"{WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "dragToModify")}{Environment.NewLine}{line.Text}" : line.Text;
            }
            if (line.IsSlOrTp)
            {
                ttUpdatableObj = null;
                var profitInfo = GetSlTpProfitCallBack(line.OrderId, (decimal)line.Value);
                var ttText = new System.Text.StringBuilder();
                ttText.AppendLine(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "dragToModify"));
                ttText.Append(line.Text);
                if (profitInfo != null)
                {
                    foreach (var infoLine in profitInfo.InfoLines)
                    {
                        ttText.AppendLine();
                        ttText.Append(infoLine);
                    }
                }
                return ttText.ToString();
            }
            ttUpdatableObj = null;
            return $"{WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "dragToModify")}{Environment.NewLine}{line.Text}";
        }

        /// <summary>
        /// Refreshes an open tooltip: lines are rebuilt through GetLineToolTip, and this model
        /// rebuilds the selected candle text. Anything else gives an empty string.
        /// </summary>
        public override string GetToolTipByObj(IToolTipUpdatable ttUpdatableObj, BaseChart chart)
        {
            IDynamicLabeledLine line = ttUpdatableObj as IDynamicLabeledLine;
            if (line != null)
            {
                return GetLineToolTip(line, out ttUpdatableObj);
            }
            
            if (ttUpdatableObj != null && ttUpdatableObj == this)
            {
                return CreateToolTipString(chart);
            }
            return string.Empty;
        }

        /// <summary>
        /// Tooltip text for the selected candle, or an empty string if it no longer maps to a bar.
        /// The volume labels depend on IsVolumeInLots.
        /// </summary>
        private string CreateToolTipString(BaseChart chart)
        {
            lock (DataArrSync)
            {
                double sumTradeVolume;
                var barResult = GetCandleById(_activeCandleId, out sumTradeVolume);
                System.Text.StringBuilder ttStr = new System.Text.StringBuilder();
                if (barResult != null)
                {
                    ttStr.Append($"{WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "time")}:\t{BarTimeToString(barResult.Time)}");
                    ttStr.Append(Environment.NewLine);
                    ttStr.Append($"{WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "open")}:\t{OhlcToString(barResult.Open)}");
                    ttStr.Append(Environment.NewLine);
                    ttStr.Append($"{WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "high")}\t{OhlcToString(barResult.High)}");
                    ttStr.Append(Environment.NewLine);
                    ttStr.Append($"{WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "low")}\t{OhlcToString(barResult.Low)}");
                    ttStr.Append(Environment.NewLine);
                    ttStr.Append($"{WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "close")}:\t{OhlcToString(barResult.Close)}");
                    ttStr.Append(Environment.NewLine);
                    // Same volume rule as the title: an amount rounded to trade digits for IsLast
                    // symbols, otherwise an integer tick count.
                    if (Symbol.IsLast(UniqueSymbolName))
                    {
                        string key = Config.Instance.Trading.IsVolumeInLots ? "tickVolume" : "tickAmount";
                        ttStr.Append($"{WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", key)}:\t{chart.VolumeToString(Math.Round(barResult.Volume, _tradeVolumeRoundDigits))}");
                    }
                    else
                    {
                        ttStr.Append($"{WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "ticksCount")}:\t{Math.Round(barResult.Volume).ToString(System.Globalization.CultureInfo.InvariantCulture)}");
                    }
                    if (IsShowTradeVolumes)
                    {
                        ttStr.Append(Environment.NewLine);
                        string key = Config.Instance.Trading.IsVolumeInLots ? "tradeVolume" : "tradeAmount";
                        ttStr.Append($"{WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", key)}:\t{chart.VolumeToString(Math.Round(sumTradeVolume, _tradeVolumeRoundDigits))}");
                    }
                }
                return ttStr.ToString();
            }
        }

        /// <summary>
        /// Bar times are ticks carried as double and cast back to long.
        /// </summary>
        private string BarTimeToString(double dblTime)
        {
            DateTime dt = new DateTime((long)dblTime);
            return dt.ToString(_toolTipDateTimeFormat);
        }

        private string OhlcToString(double a)
        {
            return a.ToString(YLabelFormat, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Maps a screen id to the source pair and returns the side being shown. Example: id 5 with
        /// BeginIndex 200 reads bar 205. Returns null for ids beyond the filled x array or the
        /// source.
        /// </summary>
        private EasyBar GetCandleById(int id, out double sumTradeVolume)
        {
            sumTradeVolume = 0;
            IList<EasyPairBar> barSource = Source as IList<EasyPairBar>;
            if (id < 0 || id >= _arXValMain.Length || barSource == null || barSource.Count < 1)
                return null;

            int barSourceId = id + BeginIndex.Id;
            if (barSourceId >= 0 && barSourceId < barSource.Count)
            {
                ChartPriceType priceType;
                if (CandlePriceType == ChartPriceType.BidAsk)
                {
                    // In BidAsk mode the tooltip and crosshair use whichever side of the pair is
                    // currently selected.
                    priceType = _isActiveCandleAsk ? ChartPriceType.Ask : ChartPriceType.Bid;
                }
                else
                {
                    priceType = CandlePriceType;
                }

                // The sum comes from the whole pair, whichever side is returned.
                sumTradeVolume = barSource[barSourceId].GetSumTradeVolume();
                return barSource[barSourceId].GetBarByChartPriceType(priceType);
            }

            return null;
        }

        /// <summary>
        /// Time of the bar at the screen center. Example: width 800, step 8, BeginIndex 200 gives
        /// 800/2/8 + 200 = 250. An index outside the data falls back to the last bar.
        /// </summary>
        public bool GetTimeByCenterScreen(int chartClientWidth, out DateTime dtCenter)
        {
            dtCenter = DateTime.Now;
            IList<EasyPairBar> barSource = Source as IList<EasyPairBar>;
            if (barSource == null || barSource.Count < 1 || chartClientWidth < 0)
                return false;

            lock(DataArrSync)
            {
                int idCenter = chartClientWidth / 2 / XValueStep + BeginIndex.Id;
                if (idCenter < 0 || idCenter >= barSource.Count)
                    idCenter = barSource.Count - 1;
                dtCenter = new DateTime(barSource[idCenter].Time);
            }
            return true;
        }

        public override string GetPrintTitle()
        {
            return GetTitle(TimeCommon.DateTimeOutputFormat2);
        }

        public override string GetSaveAsBitmapTitle()
        {
            return GetTitle(TimeCommon.DateTimeOutputFormat3);
        }

        /// <summary>
        /// Symbol and period, followed by the visible time range formatted with the given pattern.
        /// </summary>
        private string GetTitle(string format)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(string.Format("{0}, {1}", DisplaySymbolName, Periodicity));
            sb.Append(GetActiveRangeByX(format));

            return sb.ToString();
        }


        public override string GetTitle()
        {
            return string.Format("{0}, {1}", DisplaySymbolName, Periodicity);
        }

        /// <summary>
        /// Copies the right-shift switch and period after the base settings. The target must be a
        /// StockChartDataModel.
        /// </summary>
        public override void CopySettingsTo(BaseDataModel model)
        {
            base.CopySettingsTo(model);

            var stockChartDataModel = model as StockChartDataModel;

            stockChartDataModel.RightSideShift.IsEnabled = RightSideShift.IsEnabled;
            stockChartDataModel.Periodicity = Periodicity;
        }

        #region AlgoIndicators
        /// <summary>
        /// Pair with UnsubscribeFromIndicatorsEvents before Indicators is replaced, or handlers
        /// stay attached to the old collection.
        /// </summary>
        public override void SubscribeToIndicatorsEvents()
        {
            if (Indicators != null)
            {
                Indicators.SeriesDataUpdated += IndicatorsOnSeriesDataUpdated;
                Indicators.DrawableObjectsUpdated += IndicatorsOnDrawableObjectsUpdated;
            }
        }

        public override void UnsubscribeFromIndicatorsEvents()
        {
            if (Indicators != null)
            {
                Indicators.SeriesDataUpdated -= IndicatorsOnSeriesDataUpdated;
                Indicators.DrawableObjectsUpdated -= IndicatorsOnDrawableObjectsUpdated;
            }
        }

        /// <summary>
        /// Indicator data changes only mark the chart for redraw; the drawing happens elsewhere.
        /// </summary>
        private void IndicatorsOnSeriesDataUpdated(string seriesName)
        {
            try
            {
                NeedToUpdateChart = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Drawable-object changes also only set the redraw flag.
        /// </summary>
        private void IndicatorsOnDrawableObjectsUpdated()
        {
            try
            {
                NeedToUpdateChart = true;
            }
            catch
            {
            }
        }

        // BarsLoaded for Indicators
        public override void OnBarsLoaded(bool isBarsLoaded)
        {
            lock (DataArrSync)
            {
                // Read before _isBarsLoaded is overwritten, so the old params are kept only if
                // bars had already been loaded.
                AlgoChartParams? preLoadedAlgoParams = _isBarsLoaded ? (AlgoChartParams?) _initAlgoParams : null;
                _isBarsLoaded = isBarsLoaded;
                if (CanStartAlgoIndicators)
                {
                    // New params reflect the current symbol, period, price type and bar count.
                    // AlgoAgent gets both old and new so it can swap its cache entry.
                    _initAlgoParams = CreateAlgoChartParams();
                    if (isBarsLoaded)
                    {
                        AlgoAgent.Instance.UpdateBarsCacheSource(Source as CacheItemsArray<EasyPairBar>, preLoadedAlgoParams, _initAlgoParams);
                    }
                    else if (preLoadedAlgoParams.HasValue)
                    {
                        // On unload, the entry registered with the previous params is removed.
                        AlgoAgent.Instance.RemoveBarsCacheSource(Source as CacheItemsArray<EasyPairBar>, preLoadedAlgoParams.Value);
                    }
                    UpdateIndicators(true);
                }
            }
        }

        // BarsUpdated for Indicators
        public override void UpdateIndicators(bool isForceRestart)
        {
            lock (DataArrSync)
            {
                // Indicators run only if bars are loaded, indicators are allowed, the
                // symbol-available callback returns true and the period is defined. A null
                // callback counts as unavailable, and in every other case indicators stop.
                if (_isBarsLoaded && CanStartAlgoIndicators && (GetIsSymbolAvailable?.Invoke() ?? false) && Periodicity != BarPeriod.UNDEF)
                    Indicators.UpdateIndicators(_initAlgoParams, isForceRestart);
                else
                    Indicators.StopIndicators();
            }
        }

        // BarsUpdated for Indicators
        public override void UpdateIndicatorOutputs()
        {
            // Outputs are updated outside DataArrSync; only the channel shapes, which read the
            // screen arrays, are updated under it.
            Indicators.UpdateOutputs(this);
            lock (DataArrSync)
            {
                Shapes.UpdateChannelsInAdditionalWindows(this);
            }
        }

        /// <summary>
        /// Removes the cache entry with the params last registered, only if bars were loaded.
        /// </summary>
        public override void RemoveBarsSourceFromCache()
        {
            lock (DataArrSync)
            {
                if (_isBarsLoaded && CanStartAlgoIndicators)
                    AlgoAgent.Instance.RemoveBarsCacheSource(Source as CacheItemsArray<EasyPairBar>, this._initAlgoParams);
            }
        }

        /// <summary>
        /// Counts the bars that have the side indicators need: ask only, bid only, or both for
        /// BidAsk. The count is taken under the array's read lock, released in finally.
        /// </summary>
        private AlgoChartParams CreateAlgoChartParams()
        {
            var priceType = CandlePriceType.ToPriceType();

            int barCount = 0;
            var barArray = Source as CacheItemsArray<EasyPairBar>;
            if (barArray != null)
            {
                barArray.ReadLock();
                try
                {
                    if (CandlePriceType == ChartPriceType.Ask)
                        barCount = barArray.Count(pb => pb?.AskBar != null);
                    else if (CandlePriceType == ChartPriceType.Bid)
                        barCount = barArray.Count(pb => pb?.BidBar != null);
                    else
                        barCount = barArray.Count(pb => pb?.BidBar != null && pb?.AskBar != null);
                }
                finally
                {
                    barArray.ReadUnlock();
                }
            }

            // The AlgoChartParams value compared by AlgoAgent when adding or removing this chart's
            // cache source.
            return new AlgoChartParams(UniqueSymbolName, Periodicity, CandlePriceType, barCount);
        }
        #endregion
    }
}
