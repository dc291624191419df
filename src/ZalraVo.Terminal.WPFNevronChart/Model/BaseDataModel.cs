/*
 * Holds the chart state shared by concrete chart data models: the X positions of the visible bars,
 * the Y range, axis label formats, and the indicators, shapes, histogram, alerts and trade-history
 * markers drawn on top. Subclasses supply the mapping between time and position, the X-axis range,
 * the grid step and the rebuilding of data arrays through abstract members. This class builds the
 * axis ticks and labels and pads the Y range. It also hit-tests the cursor for tooltips and maps
 * indicator output points onto visible bars for drawing. Slot i of the X array stands for bar
 * BeginIndex.Id + i in Source. Lookups over that array take DataArrSync first, then the source's
 * read lock when Source is a CacheItemsArray.
 */
using Nevron.Chart;
using Nevron.Chart.WinForm;
using Nevron.Collections;
using Nevron.GraphicsCore;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Text;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Histogram;
using ZalraVo.Terminal.WPFNevronChart.Shapes;
namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    /// <summary>
    /// Base for the concrete chart models. The abstract members and the virtual defaults below
    /// decide which features a given chart supports. A default returns empty, false or -1 until a
    /// subclass overrides it.
    /// </summary>
    public abstract class BaseDataModel
    {
        #region Tick-specific properties & methods
        /// <summary>
        /// Callbacks set by the hosting window. CopySettingsTo passes the same delegates on, so a
        /// cloned model queries the same source.
        /// </summary>
        public Func<double> GetBestAsk;
        public Func<double> GetBestBid;
        public Func<bool> GetIsSymbolAvailable;
        /// <summary>
        /// Read only by GetSymbolStatusToolTip. When it is null, no symbol-status tooltip is
        /// produced.
        /// </summary>
        public Func<List<ToolTipRow>> GetSymbolStatusToolTipRows;
        public Func<long, decimal, SlTpProfit> GetSlTpProfitCallBack;
        #endregion

        #region Fields
        protected string _xAxisLabelTimeFormat;

        protected string _xCursorLabelTimeFormat;

        protected string _xAxisFirstLabelTimeFormat;

        /// <summary>
        /// Passed by ref in CopySettingsTo, so the zoom info can replace the target model's
        /// instance rather than only fill it.
        /// </summary>
        protected internal IZoomInfo _zoomInfo;

        public bool CanStartAlgoIndicators { get; set; } = true;

        /// <summary>
        /// X-axis positions of the visible bars, one per slot. Index i maps to Source[BeginIndex.Id
        /// + i]. It is replaced or read under DataArrSync.
        /// </summary>
        protected double[] _arXValMain;
        protected double[] _arXValAsk;

        /// <summary>
        /// Source index and time of the first visible bar. An Id of -1, set by ResetDataArrays,
        /// means no bar is mapped, and the indicator drawing methods then return empty lists.
        /// </summary>
        protected TickIndex BeginIndex;

        /// <summary>
        /// Both values are kept in the range 0 to 1 by their property setters. Defaults are 0.95
        /// and 0.8.
        /// </summary>
        protected double _xAxisDataPopulationLimit;
        protected double _xAxisDataOffsetPos;

        private const double _xAxisDefaultDataPopulationLimit = 0.95;
        private const double _xAxisDefaultDataOffsetPos = 0.8;
        /// <summary>
        /// Fractions of the plot height reserved above and below the data. AxisRangeY reads them
        /// when it pads the Y range.
        /// </summary>
        internal YAxisShift _yAxisShift;
        protected NRange1DD _axisRangeX;

        public PeriodSeparatorsInfo PeriodSeparators;
        private bool _isCrossHairEnabled;

        public CursorNearesPoint CursorNearesPt;
        /// <summary>
        /// Markers shown in tooltips. UpdateTradeHistory, ClearTradeHistory and
        /// GetTradeHistoryPoints read or swap this reference under DataArrSync.
        /// </summary>
        private List<AlgoOutputPoint> _tradeHistoryPoints;

        /// <summary>
        /// Guards _arXValMain, _arXValAsk and _tradeHistoryPoints. Code that also takes the
        /// source's read lock takes this one first, so the two locks are always acquired in the
        /// same order.
        /// </summary>
        internal readonly object DataArrSync = new object();

        protected string _indicatorToolTipFormat;

        // Constants
        protected const string _BidAskToStrFormat = "{0} / {1}";
        internal const int MajorTickStep = 32;
        /// <summary>
        /// Half-size in pixels of the hit box around the cursor for tooltips. SelectRectShift is
        /// the wider half-size used when picking a shape to select.
        /// </summary>
        public const int ToolTipRectShift = 3;
        public const int SelectRectShift = 12;
        protected const int RequestHistoryRectWidth = 64;
        #endregion

        #region Constructor

        protected BaseDataModel()
        {
            // Must be created before IsCrossHairEnabled is assigned further down, because that
            // setter calls CursorNearesPt.Reset().
            CursorNearesPt = new CursorNearesPoint();
            // A missing config value gives the neutral sensitivity of 1.
            ScrollSensitivity = Config.Instance.Chart.ScrollSensitivity ?? 1f;
            IsOnline = true;
            NeedToUpdateChart = false;
            NeedToUpdateChartAndRecalculateGrid = false;
            CanZoom = true;
            CanScroll = true;
            AutoScrollToLastPos = true;
            ShowTradeLevels = true;
            ToolTipEnabled = true;
            PeriodSeparators = new PeriodSeparatorsInfo();
            // The tooltip format set here is replaced at once by the Precision setter on the next
            // line, which makes it "0.##". YLabelFormat keeps "0.00".
            YLabelFormat = _indicatorToolTipFormat = "0.00";
            Precision = 2;
            InitXAxisDataPopulationLimit();
            _yAxisShift = new YAxisShift(0.05, 0.05);
            Indicators = new AlgoIndicatorsModel();
            Shapes = new ShapesModel();
            Histogram = new HistogramModel();
            Alerts = new AlertsModel();
            IsCrossHairEnabled = false;
        }

        /// <summary>
        /// Returns the model to its no-data state. The placeholder Y range of 1 to 2 keeps
        /// AxisRangeY non-degenerate, and NeedToUpdateXLabels makes the next
        /// CalculateXAxisCustomTicks rebuild its labels.
        /// </summary>
        protected virtual void ResetDataArrays()
        {
            _arXValMain = new double[0];
            _arXValAsk = new double[0];
            MinY = 1;
            MaxY = 2;
            NeedToUpdateXLabels = true;
            // The Id of -1 means no visible bar. The current time is only a placeholder anchor.
            BeginIndex = new TickIndex(-1, DateTime.Now.Ticks);
        }

        private void InitXAxisDataPopulationLimit()
        {
            XAxisDataPopulationLimit = _xAxisDefaultDataPopulationLimit;
            XAxisDataOffsetPos = _xAxisDefaultDataOffsetPos;
        }

        /// <summary>
        /// Default for models without time-range queries: an empty list.
        /// </summary>
        public virtual List<double> GetDataRangeInTimeInterval(DateTime timeFrom, DateTime timeTo, int windowId)
        {
            return new List<double>();
        }

        #endregion Constructor

        #region Events

        public abstract void SourceChanged(NotifyCollectionChangedEventArgs e, int chartClientWidth, bool fillChartWithDataTillAutoScrollPos = false);

        #endregion Events

        #region Properties
        public bool CanZoom { get; set; }
        public bool CanScroll { get; set; }
        public bool AutoScrollToLastPos { get; set; }
        public bool ShowTradeLevels { get; set; }
        public bool ToolTipEnabled { get; set; }
        public float ScrollSensitivity { get; set; }
        #endregion Properties

        #region Properties

        /// <summary>
        /// Exposes the live array reference, not a copy. Readers that must not see a swap in the
        /// middle of a read should hold DataArrSync.
        /// </summary>
        public double[] ArXval
        {
            get { return _arXValMain; }
        }

        public double[] ArXvalAsk
        {
            get { return _arXValAsk; }
        }

        public AlgoIndicatorsModel Indicators { get; set; }
        public ShapesModel Shapes { get; set; }
        public HistogramModel Histogram { get; set; }
        public AlertsModel Alerts { get; set; }

        // for updating chart in RefreshView method in chart window
        public bool NeedToUpdateChart { get; set; }
        internal bool NeedToUpdateXLabels { get; set; }

        // if symbol was not available and now is becoming available again, we recalculate grid in chart
        public bool NeedToUpdateChartAndRecalculateGrid { get; set; }

        // for automatically updating chart from right
        public bool IsOnline { get; set; }

        public string Tag = string.Empty;

        /// <summary>
        /// Changing the cross-hair state always clears the remembered nearest point, so a stale
        /// point from the previous mode is not shown.
        /// </summary>
        public bool IsCrossHairEnabled
        {
            get
            {
                return _isCrossHairEnabled;
            }
            set
            {
                _isCrossHairEnabled = value;
                CursorNearesPt.Reset();
            }
        }

        public string Comment { get; set; }

        public bool IsColorPrint { get; set; }

        public string UniqueSymbolName { get; set; }

        public string DisplaySymbolName { get; set; }

        /// <summary>
        /// Default title for every sub-window is the display symbol name. The volume formatter is
        /// for subclasses.
        /// </summary>
        public virtual string GetTitleByWindowId(int windowId, Func<double, string> volumeToString)
        {
            return DisplaySymbolName;
        }
        #endregion

        #region Properties: Axes and AxisLabels
        public double MinY { get; protected set; }
        public double MaxY { get; protected set; }
        internal NRange1DD AxisRangeX
        {
            get
            {
                return _axisRangeX;
            }
        }
        /// <summary>
        /// Returns the Y range to plot. It first repairs NaN bounds, then widens the range so the
        /// upper and lower shift fractions stay empty, and clamps the bottom at 0.
        /// </summary>
        internal NRange1DD AxisRangeY
        {
            get
            {
                var min = MinY;
                var max = MaxY;
                // The repairs write back to MinY and MaxY. If max is NaN and min is 5, then max
                // becomes 50. If min is 0, max becomes 1. If min is NaN and max is 200, min
                // becomes 20. If both are NaN, the range falls back to 1 to 2.
                if (double.IsNaN(max) || double.IsNaN(min))
                {
                    if (double.IsNaN(max) && !double.IsNaN(min))
                        max = MaxY = min == 0 ? min + 1 : min * 10;
                    else if (!double.IsNaN(max) && double.IsNaN(min))
                        min = MinY = max == 0 ? max - 1 : max / 10;
                    else
                    {
                        min = MinY = 1;
                        max = MaxY = 2;
                    }
                }

                // Computed in decimal to limit rounding. With min 100, max 200 and shifts of 0.05
                // each, range is 100 and scale is 0.9, so minY is 94.44 and maxY is 205.56. The
                // data then fills the middle 90 percent of the height.
                decimal range = (decimal)max - (decimal)min;
                decimal scale = 1 - (decimal)_yAxisShift._upper - (decimal)_yAxisShift._lower;
                decimal minY = (decimal)min - range * (decimal)_yAxisShift._lower / scale;
                decimal maxY = (decimal)max + range * (decimal)_yAxisShift._upper / scale;
                return new NRange1DD((double)Math.Max(minY, decimal.Zero), (double)maxY);
            }
        }

        /// <summary>
        /// Widest Y label seen so far, in characters. It only ever grows, so the axis does not jump
        /// narrower.
        /// </summary>
        internal int YLabelLength = 7;
        internal bool IsYLabelLengthIncreased()
        {
            // Digits of the integer part plus the decimals. MinY 123456 with Precision 2 gives 6 +
            // 2 = 8, which exceeds 7, so the length grows and the method returns true. MinY below
            // 1 counts as one digit.
            int ysym = ((MinY < 1) ? 1 : (int)(Math.Log10(MinY) + 1)) + Precision;
            if (YLabelLength < ysym)
            {
                YLabelLength = ysym;
                return true;
            }
            return false;
        }
        #endregion Properties: Axes and AxisLabels

        /// <summary>
        /// Values outside 0 to 1 are not ignored. They reset both the population limit and the
        /// offset to their defaults.
        /// </summary>
        public double XAxisDataPopulationLimit
        {
            get { return _xAxisDataPopulationLimit; }
            set
            {
                if (value >= 0 && value <= 1)
                    _xAxisDataPopulationLimit = value;
                else
                    InitXAxisDataPopulationLimit();
            }
        }

        /// <summary>
        /// Accepts a value in 0 to 1 only while the current offset is below the current population
        /// limit. Otherwise both properties are reset to their defaults.
        /// </summary>
        public double XAxisDataOffsetPos
        {
            get { return _xAxisDataOffsetPos; }
            set
            {
                if (value >= 0 && value <= 1 && _xAxisDataOffsetPos < _xAxisDataPopulationLimit)
                    _xAxisDataOffsetPos = value;
                else
                    InitXAxisDataPopulationLimit();
            }
        }

        #region Properties: Chart settings

        public string YLabelFormat { get; set; }

        int _precision;
        /// <summary>
        /// The setter also rebuilds the indicator tooltip format with up to value optional
        /// decimals: 3 gives "0.###" and 0 gives "0.".
        /// </summary>
        public virtual int Precision
        {
            get { return _precision; }
            set
            {
                _precision = value;
                _indicatorToolTipFormat = string.Format("{0}{1}", "0.", new string('#', value));
            }
        }

        #endregion Properties: Chart settings

        #region Data Source
        public virtual IList Source { get; set; }
        #endregion Data Source

        public XAxisCustomTicks XAxisTicks { get; private set; }

        /// <summary>
        /// Rebuilds tick positions and labels only when NeedToUpdateXLabels is set.
        /// ResetUpdateFlags clears that flag after a redraw.
        /// </summary>
        internal void CalculateXAxisCustomTicks(NScaleLabelStyle xAxisLabelStyle)
        {
            if (!NeedToUpdateXLabels)
                return;

            var majorTicksArr = new NDoubleList();

            // Major ticks sit two grid steps apart, starting at the range start. With Begin 0, End
            // 100 and step 10, majors are at 0, 20, 40, 60 and 80.
            for (double pos = AxisRangeX.Begin; pos < AxisRangeX.End; pos += GridStepByX * 2)
            {
                majorTicksArr.Add(pos);
            }

            NCustomLabelCollection customTickArr = GetXAxisClientLabelsByViewPoint(majorTicksArr, xAxisLabelStyle, (int) GridStepByX);

            var minorTicksArr = new NDoubleList();

            // Minor ticks fall halfway between majors, at 10, 30, 50, 70 and 90 in the same
            // example. Only majors get labels.
            for (double pos = AxisRangeX.Begin + GridStepByX; pos < AxisRangeX.End; pos += GridStepByX * 2)
            {
                minorTicksArr.Add(pos);
            }

            XAxisTicks = new XAxisCustomTicks
            {
                CustomMajorTicks = majorTicksArr,
                CustomLabels = customTickArr,
                CustomMinorTicks = minorTicksArr
            };
        }

        /// <summary>
        /// Labels each major position with the time at that position. The first label uses the
        /// first-label format and the rest use the normal axis format.
        /// </summary>
        internal NCustomLabelCollection GetXAxisClientLabelsByViewPoint(NDoubleList nDblLst, NScaleLabelStyle labelStyle, int gridNativeSize)
        {
            var customLabelArr = new NCustomLabelCollection();
            lock (DataArrSync)
            {
                if (Source != null && Source.Count > 0 && _arXValMain != null && _arXValMain.Length > 0)
                {
                    // The last visible bar's X, truncated to a whole number. Positions beyond it
                    // get no label, so labels never extend past the data.
                    var lastTickTimeInArXValMainPoint = (long)_arXValMain.Last();
                    for (int i = 0; i < nDblLst.Count; i++)
                    {
                        if (nDblLst[i] > lastTickTimeInArXValMainPoint)
                            break;

                        string excelTimeFormat;
                        if (i == 0)
                            excelTimeFormat = _xAxisFirstLabelTimeFormat;
                        else
                        {
                            if (nDblLst.Count > i + 1 && nDblLst[i + 1] > lastTickTimeInArXValMainPoint)
                                excelTimeFormat = _xAxisLabelTimeFormat;
                            else
                                excelTimeFormat = _xAxisLabelTimeFormat;
                        }

                        // A position the subclass cannot map to a time is skipped rather than
                        // labelled.
                        if (GetTimeByPosOnXAxis(nDblLst[i], out DateTime time))
                        {
                            var label = new NCustomValueLabel(nDblLst[i], time.ToString(excelTimeFormat)) {Style = labelStyle};
                            customLabelArr.Add(label);
                        }
                    }
                }
                else if(nDblLst != null && nDblLst.Count > 0)
                {
                    GetTimeByPosOnXAxis(nDblLst[0], out DateTime time);
                    var label = new NCustomValueLabel(nDblLst[0], time.ToString(_xAxisFirstLabelTimeFormat)) { Style = labelStyle };
                    customLabelArr.Add(label);
                }
                return customLabelArr;
            }
        }

        protected string _toolTipDateTimeFormat = TimeCommon.DateTimeOutputFormat; // used for drawing a tooltip on screen

        /// <summary>
        /// The cursor format and the axis format can differ, for example to show more detail beside
        /// the cross-hair. An unmappable position gives an empty string.
        /// </summary>
        public string GetXLabelByCursorPos(double x, bool isCursor = false, bool isCalcOutrange = false)
        {
            string csF = isCursor ? _xCursorLabelTimeFormat : _xAxisLabelTimeFormat;
            if (!GetTimeByPosOnXAxis(x, out DateTime time, isCalcOutrange))
                return string.Empty;
            return time.ToString(csF);
        }

        public virtual bool GetItemByCursorPos(double x, out string bidAsk, out string volume)
        {
            bidAsk = volume = string.Empty;
            return false;
        }
        public virtual void SetNearestPtByCursor(NVector2DD cursorScalePt)
        {
        }
        public virtual int GetDiffInCandlesBy2ScalePoints(double x1, double x2)
        {
            return -1;
        }
        public virtual int? GetDiffInCandlesBy2TimePoints(double x1, double x2)
        {
            return null;
        }
        public virtual string GetDiffInPipsBy2Points(double y1, double y2, out string percentage)
        {
            percentage = string.Empty;
            return string.Empty;
        }
        public virtual string[] GetNearesPtCharacteristics(Func<double, string> volumeToString)
        {
            return new string[0];
        }

        /// <summary>
        /// Default tooltip covers only the symbol-status annotation on the main chart. Subclasses
        /// add the indicator, shape, alert and marker lookups defined below.
        /// </summary>
        public virtual string GetToolTipInfo(Point cursorPt, NChartControl nChartCtrl, ChartCollection charts, out IToolTipUpdatable ttUpdatableObj)
        {
            ttUpdatableObj = null;
            return GetSymbolStatusToolTip(cursorPt, nChartCtrl, charts.MainChart);
        }

        public virtual string GetToolTipByObj(IToolTipUpdatable ttUpdatableObj, BaseChart chart)
        {
            return string.Empty;
        }

        /// <summary>
        /// Empty when nothing is under the cursor. Otherwise the text is built from the hit found
        /// by GetIndicatorUnderCursor.
        /// </summary>
        protected string GetIndicatorToolTip(Point cursorPt, NChartControl chartControl, BaseChart chart)
        {
            if (GetIndicatorUnderCursor(cursorPt, chartControl, chart, out var time, out var indicator, out var indicatorLine, out var value, out var outputMarkerText))
            {
                return CreateIndicatorToolTipString(time.Value, indicator.Title, indicatorLine.Name, value, outputMarkerText);
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Finds the first indicator output point inside the cursor hit box on the given chart. The
        /// search takes the visible bar nearest the cursor, requires that bar's X to lie inside the
        /// box, and then matches the indicator point with exactly that bar's time. Indicators are
        /// searched in collection order and their lines in order.
        /// </summary>
        internal bool GetIndicatorUnderCursor(Point cursorPt, NChartControl chartControl, BaseChart chart, out DateTime? outputTime, out AlgoIndicator outputIndicator, out AlgoIndicatorLine outputIndicatorLine, out double outputValue, out string outputMarkerText)
        {
            outputTime = null;
            outputIndicator = null;
            outputIndicatorLine = null;
            outputValue = double.NaN;
            outputMarkerText = null;

            if (Indicators.Count == 0)
                return false;

            // arScalePt holds the box's top-left corner, its bottom-right corner and the cursor
            // itself, all in chart scale units (see CreateRectAroundPt).
            if (!ConvertCursorPtToArScalePt(cursorPt, chartControl, chart, out NVector2DD[] arScalePt))
                return false;

            lock (DataArrSync)
            {
                // A cursor to the right of the last visible bar never hits anything.
                if (_arXValMain == null || _arXValMain.Length < 1 || arScalePt[2].X > _arXValMain.Last())
                    return false;

                int index = CalcSubs.FindNearestIndexByVal(_arXValMain, arScalePt[2].X);
                if (index < 0)
                    return false;

                // Only bar sources carry the times needed to match indicator points.
                if (!(Source is IList<EasyPairBar> barSource))
                    return false;

                var cia = Source as CacheItemsArray<EasyPairBar>;
                // The read lock keeps the bar list stable while it is indexed. The finally block
                // always releases it.
                cia?.ReadLock();

                try
                {
                    double minX = Math.Min(arScalePt[0].X, arScalePt[1].X);
                    double maxX = Math.Max(arScalePt[0].X, arScalePt[1].X);
                    double minY = Math.Min(arScalePt[0].Y, arScalePt[1].Y);
                    double maxY = Math.Max(arScalePt[0].Y, arScalePt[1].Y);

                    // Turns the visible slot into an index into the full bar source.
                    int realIndex = index + BeginIndex.Id;

                    foreach (var indic in Indicators)
                    {
                        using (indic.GetReadLock())
                        {
                            if (indic.OutputLines == null)
                                continue;

                            // looking for the outputLine in the specificwindow
                            bool checkAllLinesIndicator = !indic.HasNewOutputs;

                            foreach (var indicLine in indic.OutputLines)
                            {
                                if ((!checkAllLinesIndicator && indicLine.WindowId == chart.WindowId)
                                        || (checkAllLinesIndicator && indic.WindowId == chart.WindowId))
                                {
                                    if (realIndex >= 0 && realIndex < barSource.Count && minX <= _arXValMain[index] && _arXValMain[index] <= maxX)
                                    {
                                        var indicPoints = indicLine.Points;
                                        CalcSubs.FindIndexByTime(indicPoints, barSource[realIndex].Time, out int indicPtIndex, out _);
                                        if (indicPtIndex >= 0 && indicPtIndex < indicPoints.Count)
                                        {
                                            // FindIndexByTime may return a neighbouring point, so
                                            // only an exact tick match counts as being on this
                                            // bar.
                                            if (indicPoints[indicPtIndex].Time.Ticks == barSource[realIndex].Time)
                                            {
                                                // A histogram bar covers the span from 0 to its
                                                // value, so the box only has to overlap that span.
                                                // For value 5, a box from 2 to 3 hits. For value -3,
                                                // the box must reach 0 and also reach -3 or lower. A
                                                // value of exactly 0 never hits here.
                                                if (indicLine.Type == IndicatorLineTypes.Histogram && indicLine.DataType != IndicatorOutputDataType.Marker)
                                                {
                                                    if ((indicPoints[indicPtIndex].Value > 0 && maxY >= 0 && minY <= indicPoints[indicPtIndex].Value)
                                                        || (indicPoints[indicPtIndex].Value < 0 && minY <= 0 && maxY >= indicPoints[indicPtIndex].Value))
                                                    {
                                                        outputTime = new DateTime(barSource[realIndex].Time);
                                                        outputIndicator = indic;
                                                        outputIndicatorLine = indicLine;
                                                        outputValue = indicPoints[indicPtIndex].Value;
                                                        return true;
                                                    }
                                                }
                                                else if (minY <= indicPoints[indicPtIndex].Value && indicPoints[indicPtIndex].Value <= maxY)
                                                {
                                                    outputTime = new DateTime(barSource[realIndex].Time);
                                                    outputIndicator = indic;
                                                    outputIndicatorLine = indicLine;
                                                    outputValue = indicPoints[indicPtIndex].Value;
                                                    outputMarkerText = indicPoints[indicPtIndex].Metadata?.DisplayText;
                                                    return true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    cia?.ReadUnlock();
                }
            }
            return false;
        }

        /// <summary>
        /// Builds up to four lines: the indicator title, the time, "line: value" in invariant
        /// culture, and the marker text when present. A NaN value or an empty bar source gives an
        /// empty string.
        /// </summary>
        private string CreateIndicatorToolTipString(DateTime time, string indicatorTitle, string indicatorLineName, double value, string markerText = null)
        {
            lock (DataArrSync)
            {
                var sb = new StringBuilder();

                if (Source is IList<EasyPairBar> barSource && barSource.Count > 0 && !double.IsNaN(value))
                {
                    sb.Append(indicatorTitle);
                    sb.Append(Environment.NewLine);
                    sb.Append(string.Format("Time: {0}", time.ToString(_toolTipDateTimeFormat)));
                    sb.Append(Environment.NewLine);
                    sb.Append(string.Format("{0}: {1}", indicatorLineName, value.ToString(_indicatorToolTipFormat, System.Globalization.CultureInfo.InvariantCulture)));
                    if (!string.IsNullOrEmpty(markerText))
                    {
                        sb.Append(Environment.NewLine);
                        sb.Append(string.Format("Marker output: {0}", markerText));
                    }
                    return sb.ToString();
                }

                return string.Empty;
            }
        }


        protected string GetTradeHistoryMarkersToolTip(Point cursorPt, NChartControl chartControl, BaseChart chart)
        {
            if (GetTradeHistoryMarkerTextsUnderCursor(cursorPt, chartControl, chart, out string markersText))
            {
                return markersText;
            }

            return string.Empty;
        }

        /// <summary>
        /// Collects every trade-history marker that has display text, whose time equals the bar
        /// nearest the cursor, and whose value lies within the box's vertical span. The texts are
        /// joined one per line.
        /// </summary>
        protected bool GetTradeHistoryMarkerTextsUnderCursor(Point cursorPt, NChartControl chartControl, BaseChart chart, out string outputMarkersText)
        {
            outputMarkersText = null;

            if (!ConvertCursorPtToArScalePt(cursorPt, chartControl, chart, out NVector2DD[] arScalePt))
                return false;

            lock (DataArrSync)
            {
                // No markers are stored, so there is nothing to hit. It is checked before the X
                // array.
                if (_tradeHistoryPoints == null || _tradeHistoryPoints.Count == 0)
                    return false;

                if (_arXValMain == null || _arXValMain.Length < 1 || arScalePt[2].X > _arXValMain.Last())
                    return false;

                int index = CalcSubs.FindNearestIndexByVal(_arXValMain, arScalePt[2].X);
                if (index < 0)
                    return false;

                if (!(Source is IList<EasyPairBar> barSource))
                    return false;

                var cia = Source as CacheItemsArray<EasyPairBar>;
                cia?.ReadLock();

                try
                {
                    double minX = Math.Min(arScalePt[0].X, arScalePt[1].X);
                    double maxX = Math.Max(arScalePt[0].X, arScalePt[1].X);
                    double minY = Math.Min(arScalePt[0].Y, arScalePt[1].Y);
                    double maxY = Math.Max(arScalePt[0].Y, arScalePt[1].Y);

                    int tickId = index + BeginIndex.Id;

                    // As with indicators, the nearest bar's X must itself be inside the hit box,
                    // or a marker on a far bar could be reported.
                    if (tickId >= 0 && tickId < barSource.Count && minX <= _arXValMain[index] && _arXValMain[index] <= maxX)
                    {
                        var texts = _tradeHistoryPoints.Where(p => p.Time.Ticks == barSource[tickId].Time && minY <= p.Value && p.Value <= maxY && !string.IsNullOrEmpty(p.Metadata?.DisplayText)).Select(p => p.Metadata.DisplayText).ToArray();
                        if (texts.Length > 0)
                        {
                            outputMarkersText = string.Join(Environment.NewLine, texts);
                            return true;
                        }
                    }
                }
                finally
                {
                    cia?.ReadUnlock();
                }
            }

            return false;
        }

        /// <summary>
        /// Fails unless the conversion yields exactly the three points built by CreateRectAroundPt.
        /// </summary>
        protected bool ConvertCursorPtToArScalePt(Point cursorPt, NChartControl nChartCtrl, BaseChart chart, out NVector2DD[] arScalePt)
        {
            var rect = CreateRectAroundPt(cursorPt);

            CalcSubs.ConvertCoordsToScale2D(nChartCtrl, chart, rect, out arScalePt);

            if (arScalePt == null || arScalePt.Length != 3)
                return false;
            return true;
        }

        /// <summary>
        /// With cursor (100, 50) and the tooltip half-size of 3, this returns (97, 47), (103, 53)
        /// and the cursor (100, 50). Selection widens the box to 12 pixels each way.
        /// </summary>
        internal static Point[] CreateRectAroundPt(Point cursorPt, bool isSelectingShape = false)
        {
            var ltPt = cursorPt;
            var rbPt = cursorPt;

            var shape = isSelectingShape ? SelectRectShift : ToolTipRectShift;
            ltPt.Offset(-shape, -shape);
            rbPt.Offset(shape, shape);
            return new[] { ltPt, rbPt, cursorPt };
        }

        /// <summary>
        /// User shapes are checked first. Then indicator shapes are checked from the last indicator
        /// back, each indicator's list reversed. The first shape under the box supplies the
        /// tooltip, with the cursor's Y value in the chart's label format.
        /// </summary>
        protected string GetShapeToolTip(Point cursorPt, NChartControl chartControl, BaseChart chart)
        {
            var rect = CreateRectAroundPt(cursorPt);
            NVector2DD[] arScalePt;
            foreach (var shape in Shapes)
            {
                if(shape.WindowId == chart.WindowId)
                {
                    if (shape.IsShapeUnderCursor(rect, chartControl, chart, this))
                    {
                        CalcSubs.ConvertCoordsToScale2D(chartControl, chart, new[] { cursorPt }, out arScalePt);
                        return shape.GetToolTip(chart, arScalePt[0].Y.ToString(chart.YLabelFormat));
                    }
                }

            }

            for (int i = Indicators.Count - 1; i >= 0; i--)
            {
                foreach (var shape in Indicators[i].DrawableObjects.Shapes.Reverse())
                {
                    if (shape.WindowId == chart.WindowId)
                    {
                        if (shape.IsShapeUnderCursor(rect, chartControl, chart, this))
                        {
                            CalcSubs.ConvertCoordsToScale2D(chartControl, chart, new[] { cursorPt }, out arScalePt);
                            return shape.GetToolTip(chart, arScalePt[0].Y.ToString(chart.YLabelFormat));
                        }
                    }
                }

            }
            return String.Empty;
        }

        /// <summary>
        /// The alert check spans all charts. The Y value is formatted with the main chart's label
        /// format.
        /// </summary>
        protected string GetAlertToolTip(Point cursorPt, NChartControl chartControl, ChartCollection charts)
        {
            var alert = Alerts.GetAlertUnderCursor(cursorPt, chartControl, charts);
            if (alert != null)
            {
                return alert.GetToolTip(charts.MainChart.YLabelFormat);
            }
            return String.Empty;
        }

        /// <summary>
        /// Produces "name: value" rows separated by line breaks, with no trailing break, when the
        /// cursor is on the symbol-status annotation. Any exception along the way gives an empty
        /// string.
        /// </summary>
        protected string GetSymbolStatusToolTip(Point cursorPt, NChartControl chartControl, BaseChart chart)
        {
            try
            {
                if (chart.Annotations.IsCursorOnSymbolStatus(cursorPt, chartControl, chart))
                {
                    if (GetSymbolStatusToolTipRows != null)
                    {
                        var list = GetSymbolStatusToolTipRows?.Invoke();
                        var sb = new StringBuilder();
                        var isFirst = true;

                        foreach (var row in list)
                        {
                            if (!isFirst)
                                sb.AppendLine();

                            sb.Append($"{row.RowName}: {row.RowValue}");

                            if (isFirst)
                                isFirst = false;
                        }
                        return sb.ToString();
                    }
                }
            }
            catch(Exception ex)
            {
                
            }
            return string.Empty;
        }

        /// <summary>
        /// Looks only in the chart under the cursor, using the wider selection box. A selected
        /// shape under the box is returned at once. Otherwise the first hit in collection order is
        /// returned.
        /// </summary>
        public ZalraVo.Terminal.WPFNevronChart.Shapes.ShapeBase GetShapeUnderCursor(Point cursorPt, NChartControl chartControl, ChartCollection charts)
        {
            ZalraVo.Terminal.WPFNevronChart.Shapes.ShapeBase shapeToReturn = null;

            // Holds the charts lock so the chart list and its indexes stay consistent during the
            // scan.
            lock (charts.ChartsLocker)
            {
                if (Shapes.Count == 0)
                    return null;

                int chartId = charts.GetChartIdByCursorPos(chartControl, cursorPt);
                if (chartId == -1)
                    return null;

                var rect = CreateRectAroundPt(cursorPt, true);

                foreach (var shape in Shapes)
                {
                    if (shape.WindowId != charts[chartId].WindowId)
                        continue;
                    if (!shape.IsShapeUnderCursor(rect, chartControl, charts[chartId], this))
                        continue;

                    if(shapeToReturn==null)
                    {
                        shapeToReturn = shape;

                    }
                    
                    if(shape.IsSelected)
                    {
                        return shape;
                        
                    }
                }
            }
            return shapeToReturn;
        }

        /// <summary>
        /// Toggles the selection of the shape GetShapeUnderCursor picks. Because a selected shape
        /// is preferred, repeated clicks on overlapping shapes deselect before they select another.
        /// </summary>
        public bool SelectShape(Point cursorPt, NChartControl chartControl, ChartCollection charts)
        {
            var shape = GetShapeUnderCursor(cursorPt, chartControl, charts);

            if (shape != null)
            {
                shape.IsSelected = !shape.IsSelected; //toggle selection
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fails only when another shape already uses the new shape's name. On success the existing
        /// instance with the same Guid takes the new values and is recalculated against this model.
        /// If no shape has that Guid, the result is still true and nothing changes.
        /// </summary>
        public bool ChangeShape(ZalraVo.Terminal.WPFNevronChart.Shapes.ShapeBase newShape)
        {
            var currShape = Shapes.GetByGuid(newShape.Guid);
            bool res = !Shapes.IsShapeNameExistExceptCurrentShape(newShape);
            if (res && currShape != null)
            {
                currShape.CopyFrom(newShape);
                currShape.Recalculate(this);
            }
            return res;
        }

        public virtual bool Scroll(int chartClientWidth, int diffX, ref ReceiveData receiveData, bool isScrollPage = false)
        {
            return false;
        }

        public virtual void MakeDateByCenter(int chartClientWidth, DateTime centerDate)
        {
        }

        public virtual void GoToHome(int chartClientWidth)
        {
        }

        public virtual void GoToEnd(int chartClientWidth)
        {
        }

        /// <summary>
        /// Default: no zoom happened and both zoom directions stay enabled.
        /// </summary>
        public virtual bool Zoom(int chartClientWidth, bool isZoomIn, out ReceiveData receiveData, out bool isZoomMinusEnabled, out bool isZoomPlusEnabled)
        {
            receiveData = new ReceiveTickData();
            isZoomMinusEnabled = true;
            isZoomPlusEnabled = true;
            return false;
        }

        public virtual bool ChangeVerticalShift(bool isIncrease)
        {
            return _yAxisShift.Change(isIncrease, MaxY, MinY);
        }

        public void SetVerticalShiftToDefault()
        {
            // The OR keeps an already pending redraw request set when the shift was already at its
            // default.
            NeedToUpdateChart |= _yAxisShift.SetVerticalShiftToDefault();
        }

        /// <summary>
        /// The X range must be set for the new width before the data arrays are rebuilt from it.
        /// The null event argument means a full rebuild, not a collection change.
        /// </summary>
        public virtual void ResizeWnd(int chartClientWidth)
        {
            NeedToUpdateChart = true;
            NeedToUpdateXLabels = true;
            SetXAxisRange(chartClientWidth);
            UpdateDataArrays(null, chartClientWidth);
        }

        public virtual double[] GetNearestMagnetPointsByTime(double xVal, out double xCoord)
        {
            xCoord = double.NaN;
            return new double[0];
        }

        public virtual double GetXCoordinateByTime(double xVal, bool isCalcOutrange = false, bool isRoundToBorder = false)
        {
            return xVal;
        }

        protected abstract void UpdateDataArrays(NotifyCollectionChangedEventArgs e, int chartClientWidth, bool autoScrollAnyWay = false);

        protected abstract void SetXAxisRange(int chartClientWidth);

        public virtual string GetPrintTitle()
        {
            return string.Empty;
        }

        public virtual string GetTitle()
        {
            return string.Empty;
        }

        /// <summary>
        /// Distance in X scale units between adjacent grid lines. Majors are placed two steps
        /// apart.
        /// </summary>
        public abstract long GridStepByX { get; }

        public virtual string GetSaveAsBitmapTitle()
        {
            // Custom-class-formed title
            return string.Empty;
        }

        /// <summary>
        /// The non-short-circuit OR makes both lookups run, so both times are filled. The range is
        /// shown if either lookup succeeds.
        /// </summary>
        protected string GetActiveRangeByX(string dtFormat)
        {
            if (GetTimeByPosOnXAxis(_arXValMain[0], out DateTime from) | GetTimeByPosOnXAxis(_arXValMain[_arXValMain.Length - 1], out DateTime to))
                return $"  {from.ToString(dtFormat)} - {to.ToString(dtFormat)}";
            return string.Empty;
        }

        public abstract bool GetTimeByPosOnXAxis(double x, out DateTime time, bool isCalcOutrange = false, bool isRoundToBorder = false);
        public abstract bool GetShiftedTimeByPosOnXAxis(double x, out DateTime time, int shift);

        // if we should fill chart with data at the beginning
        protected bool _isDataFromBeginIfZoomRequestedOnce;

        /// <summary>
        /// Copies display settings, formats, callbacks, zoom and position into another model.
        /// BeginIndex is cloned so later scrolling of one model does not move the other.
        /// </summary>
        public virtual void CopySettingsTo(BaseDataModel model)
        {
            model.GetBestAsk = GetBestAsk;
            model.GetBestBid = GetBestBid;
            model.GetIsSymbolAvailable = GetIsSymbolAvailable;
            model.GetSymbolStatusToolTipRows = GetSymbolStatusToolTipRows;
            model.GetSlTpProfitCallBack = GetSlTpProfitCallBack;
            model._xAxisLabelTimeFormat = _xAxisLabelTimeFormat;
            model._xCursorLabelTimeFormat = _xCursorLabelTimeFormat;
            model._xAxisFirstLabelTimeFormat = _xAxisFirstLabelTimeFormat;
            _zoomInfo.CopySettingsTo(ref model._zoomInfo);
            model.BeginIndex = (TickIndex)BeginIndex.Clone();
            // The raw fields are written first so that the property setters below validate against
            // this model's values. The offset setter reads the target's current offset and limit.
            model._xAxisDataPopulationLimit = _xAxisDataPopulationLimit;
            model._xAxisDataOffsetPos = _xAxisDataOffsetPos;
            model._yAxisShift = _yAxisShift;
            model.IsColorPrint = IsColorPrint;
            model.ScrollSensitivity = ScrollSensitivity;
            model.IsOnline = IsOnline;
            model.UniqueSymbolName = UniqueSymbolName;
            model.DisplaySymbolName = DisplaySymbolName;
            model.AutoScrollToLastPos = AutoScrollToLastPos;
            model.ShowTradeLevels = ShowTradeLevels;
            model.ToolTipEnabled = ToolTipEnabled;
            model.XAxisDataPopulationLimit = XAxisDataPopulationLimit;
            model.XAxisDataOffsetPos = XAxisDataOffsetPos;
            model.YLabelFormat = YLabelFormat;
            model._axisRangeX.Begin = _axisRangeX.Begin;
        }

        /// <summary>
        /// Maps indicator points onto visible bars. Points are walked in time order from the one
        /// FindIndexByTime gives for the first visible bar. For each point the visible slots are
        /// scanned forward until a bar with the same time is found. A point without a matching bar
        /// ends the walk. min and max widen only by matched points.
        /// </summary>
        internal void GetIndicatorLineDataArrayToDraw(IList<AlgoOutputPoint> lstData, ref double min, ref double max, IndicatorLineTypes lineType,
            out List<double> indicXData, out List<double> indicYData)
        {
            indicXData = new List<double>();
            indicYData = new List<double>();
            if (BeginIndex.Id >= 0)
            {
                if (!(Source is IList<EasyPairBar> barSource))
                    return;

                var cia = Source as CacheItemsArray<EasyPairBar>;

                cia?.ReadLock();
                try
                {
                    // A source shorter than the start index has nothing visible to map.
                    if (barSource.Count < BeginIndex.Id)
                        return;

                    CalcSubs.FindIndexByTime(lstData, BeginIndex.Time, out var indicIndex, out int indicPtIndex);

                    int indicDrawPoint = indicPtIndex;
                    if (indicDrawPoint >= 0 && indicDrawPoint < lstData.Count)
                    {
                        int indicDrIndex = indicDrawPoint;
                        int newIndicIndex = 0;
                        while (indicDrIndex < lstData.Count)
                        {
                            AlgoOutputPoint pnt = lstData[indicDrIndex];
                            bool newPointFound = false;
                            for (int xValInd = newIndicIndex; xValInd < _arXValMain.Length; xValInd++)
                            {
                                int index = BeginIndex.Id + xValInd;

                                if (index < barSource.Count)
                                {
                                    if (pnt.Time.Ticks == barSource[index].Time)
                                    {
                                        indicXData.Add(_arXValMain[xValInd]);
                                        indicYData.Add(pnt.Value);
                                        min = Math.Min(min, pnt.Value);
                                        max = Math.Max(max, pnt.Value);
                                        newIndicIndex = xValInd + 1;
                                        indicDrIndex++;
                                        newPointFound = true;
                                        break;
                                    }
                                }

                                // For discontinuous lines each slot passed over without a match
                                // gets a NaN, which breaks the drawn line across bars that have no
                                // indicator value.
                                if (lineType == IndicatorLineTypes.DiscontinuousLine)
                                {
                                    indicXData.Add(_arXValMain[xValInd]);
                                    indicYData.Add(double.NaN);
                                }

                            }
                            if (!newPointFound)
                                break;
                        }
                    }
                    // Plain lines get one extra point on each side, outside the visible range, so
                    // the line runs off the edges. Its X is extrapolated by rateStep per bar. With
                    // first X 1000, BeginIndex.Id 50, the match at bar 48 and rateStep 10, the
                    // extra point lands at 980. Models other than StockChartDataModel use a step
                    // of 0, which puts the extra points on the edge X.
                    if (lineType == IndicatorLineTypes.Line)
                    {
                        int rateStep = 0;
                        var stockModel = this as StockChartDataModel;
                        if (stockModel != null)
                            rateStep = stockModel.XValueStep;
                        if (indicIndex >= 0 && indicIndex < lstData.Count)
                        {
                            AlgoOutputPoint indicPt = lstData[indicIndex];
                            if (BeginIndex.Id < barSource.Count && _arXValMain.Length != 0)
                            {
                                // Walks back from the first visible bar to the bar whose time
                                // equals the point before the visible range.
                                for (int index = BeginIndex.Id; index >= 0; index--)
                                {
                                    if (indicPt.Time.Ticks == barSource[index].Time)
                                    {
                                        indicXData.Insert(0, _arXValMain[0] - (BeginIndex.Id - index) * rateStep);
                                        indicYData.Insert(0, indicPt.Value);
                                        break;
                                    }
                                }
                            }
                        }

                        // Source index of the last visible bar. The same lookup is repeated
                        // forward from there for the point after the range.
                        int endIndexOfLine = BeginIndex.Id + _arXValMain.Length - 1;
                        if (endIndexOfLine < barSource.Count && _arXValMain.Length != 0)
                        {
                            CalcSubs.FindIndexByTime(lstData, (Source as IList<EasyPairBar>)[endIndexOfLine].Time, out var indicIndex2, out int indicPtIndex2);
                            if (indicPtIndex2 >= 0 && indicPtIndex2 < lstData.Count)
                            {
                                AlgoOutputPoint indicPt2 = lstData[indicPtIndex2];
                                for (int index = endIndexOfLine; index < barSource.Count; index++)
                                {
                                    if (indicPt2.Time.Ticks == barSource[index].Time)
                                    {
                                        indicXData.Add(_arXValMain.Last() + (index - (BeginIndex.Id + _arXValMain.Length - 1)) * rateStep);
                                        indicYData.Add(indicPt2.Value);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    cia?.ReadUnlock();
                }
            }
        }

        /// <summary>
        /// Same walk as GetIndicatorLineDataArrayToDraw, but without NaN padding or extra edge
        /// points. It fills colour and shape lists kept parallel to the X and Y lists. A point
        /// without metadata gets no colour and a bar shape, so all four lists keep the same length.
        /// </summary>
        internal void GetIndicatorMarkerLineDataArrayToDraw(IList<AlgoOutputPoint> lstData, ref double min, ref double max,
            out List<double> indicXData, out List<double> indicYData, out List<Color?> colorData, out List<PointShape> shapeData)
        {
            indicXData = new List<double>();
            indicYData = new List<double>();
            colorData = new List<Color?>();
            shapeData = new List<PointShape>();
            if (BeginIndex.Id >= 0)
            {
                if (!(Source is IList<EasyPairBar> barSource))
                    return;

                var cia = Source as CacheItemsArray<EasyPairBar>;

                cia?.ReadLock();
                try
                {
                    if (barSource.Count < BeginIndex.Id)
                        return;

                    CalcSubs.FindIndexByTime(lstData, BeginIndex.Time, out var indicIndex, out int indicPtIndex);

                    if (indicPtIndex >= 0 && indicPtIndex < lstData.Count)
                    {
                        int indicDrIndex = indicPtIndex;
                        int newIndicIndex = 0;
                        while (indicDrIndex < lstData.Count)
                        {
                            AlgoOutputPoint pnt = lstData[indicDrIndex];
                            bool newPointFound = false;
                            for (int xValInd = newIndicIndex; xValInd < _arXValMain.Length; xValInd++)
                            {
                                int index = BeginIndex.Id + xValInd;
                                if (index >= barSource.Count)
                                    break;

                                if (pnt.Time.Ticks == barSource[index].Time)
                                {
                                    indicXData.Add(_arXValMain[xValInd]);
                                    indicYData.Add(pnt.Value);

                                    if (pnt.Metadata != null)
                                    {
                                        colorData.Add(pnt.Metadata.Color?.ConvertToSystemDrawingColor());
                                        shapeData.Add(pnt.Metadata.Icon.ToChartPointShape());
                                    }
                                    else
                                    {
                                        colorData.Add(null);
                                        shapeData.Add(PointShape.Bar);
                                    }

                                    min = Math.Min(min, pnt.Value);
                                    max = Math.Max(max, pnt.Value);
                                    indicDrIndex++;
                                    // The next search starts at the matched slot again, not the
                                    // one after it, so several points may share the same bar.
                                    newIndicIndex = xValInd;
                                    newPointFound = true;
                                    break;
                                }
                            }
                            if (!newPointFound)
                                break;
                        }
                    }
                }
                finally
                {
                    cia?.ReadUnlock();
                }
            }
        }
        #region Methods: Indicators, shapes

        /// <summary>
        /// Removes the indicators and shapes shown in the given window.
        /// </summary>
        public void RemoveAllByWindowId(int windowId)
        {
            Indicators.RemoveAllByWindowId(windowId);
            Shapes.RemoveAllByWindowId(windowId);
        }

        /// <summary>
        /// Shifts every window id above windowId down by one, in indicators and shapes alike.
        /// </summary>
        public void DecreaseWindowIdIfHigher(int windowId)
        {
            Indicators.DecreaseWindowIdIfHigher(windowId);
            Shapes.DecreaseWindowIdIfHigher(windowId);
        }

        public void Switch2WindowsId(int wndId1, int wndId2)
        {
            Indicators.Switch2WindowsId(wndId1, wndId2);
            Shapes.Switch2WindowsId(wndId1, wndId2);
        }
        #endregion Methods: Indicators, shapes

        /// <summary>
        /// Clears every pending redraw request, including the period separators' update flag, once
        /// the chart has been refreshed.
        /// </summary>
        public void ResetUpdateFlags()
        {
            NeedToUpdateChart = false;
            NeedToUpdateChartAndRecalculateGrid = false;
            NeedToUpdateXLabels = false;
            PeriodSeparators.IsUpdated = false;
        }


        public virtual void SubscribeToIndicatorsEvents()
        {
        }


        public virtual void UnsubscribeFromIndicatorsEvents()
        {
        }

        public virtual void OnBarsLoaded(bool isBarsLoaded)
        {
        }

        public virtual void UpdateIndicators(bool isForceRestart)
        {
        }

        public virtual void UpdateIndicatorOutputs()
        {
        }

        public virtual void RemoveBarsSourceFromCache()
        {

        }


        /// <summary>
        /// Stores the caller's list itself. Later changes the caller makes to that list show up in
        /// hit-testing.
        /// </summary>
        public void UpdateTradeHistory(List<AlgoOutputPoint> tradeHistoryPoints)
        {
            lock (DataArrSync)
                _tradeHistoryPoints = tradeHistoryPoints;
        }

        public void ClearTradeHistory()
        {
            lock (DataArrSync)
                _tradeHistoryPoints = null;
        }

        /// <summary>
        /// Returns the stored reference, not a copy. The lock only makes the read consistent with
        /// concurrent swaps.
        /// </summary>
        public List<AlgoOutputPoint> GetTradeHistoryPoints()
        {
            lock (DataArrSync)
                return _tradeHistoryPoints;
        }

        public static string PropertiesChartTag = "PropertiesChart";
    }
}
