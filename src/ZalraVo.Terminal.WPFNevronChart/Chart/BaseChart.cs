/*
 * Abstract base for one Nevron Cartesian chart pane that is backed by a BaseDataModel (_dm). It
 * maps colour, font, grid and visibility settings onto the Nevron axes, scales, walls and
 * annotations. New data arrives through the CollectionChanged subscription made in Source, goes
 * through OnSourceArrayUpdated and UpdateDataModel, and ends in _dm.SourceChanged. An optional
 * timer polls the model, stops itself and raises UpdateChartRequest or ResizeYLabelShiftRequest,
 * and starts again only when ChartPaintCallBack reports that a paint has finished. Indicator
 * output lines become Nevron series at the front of Series, ordered by IndicatorSeries, and that
 * work is serialised on _dm.DataArrSync.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows.Input;
using System.Xml.Serialization;
using Nevron.Chart;
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using Nevron.Dom;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Model;
using ZalraVo.Terminal.WPFNevronChart.Extensions;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Templates;

namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    /// <summary>
    /// Derived charts supply the drawing itself (UpdateChart), key handling, scrolling and home/end
    /// navigation; this base owns model wiring, styling, the update timer and the series
    /// bookkeeping.
    /// </summary>
    public abstract class BaseChart : NCartesianChart, IBaseChart
    {
        /// <summary>
        /// Shared by every chart instance; its Left and Right values are subtracted from the
        /// control width in ChartClientWidth.
        /// </summary>
        internal static NMarginsL _ChartMargin = new NMarginsL(0, 0, 0, 2);
        /// <summary>
        /// Timer period in milliseconds for new charts; UpdateInterval also reports this value when
        /// the chart was built without a timer.
        /// </summary>
        public static int DefaultUpdateInterval = 300;
        /// <summary>
        /// Transparent fill shared by period-separator sections that are drawn as dotted grid lines
        /// instead of hatched ranges.
        /// </summary>
        private static NColorFillStyle SectionEmpyFillStyle = new NColorFillStyle(Color.Empty);
        private Color _marketLevelsColor = Color.FromArgb(255, 96, 96);
        private Color _stopLevelsColor = Color.FromArgb(255, 96, 96);
        private Color _limitLevelsColor = Color.FromArgb(255, 96, 96);
        /// <summary>
        /// Pixel width reserved on the right for Y labels. It sets the right dock-zone margins and
        /// is subtracted in ChartClientWidth, and it can only grow through ShiftForYLabels.
        /// </summary>
        private int _shiftForYLabels = 35;
        private bool _xAxisVisibility = true;

        /// <summary>
        /// Host-supplied callbacks, each invoked only after a null check and dropped by Clear so
        /// the host is no longer referenced.
        /// </summary>
        public Action RefreshParent;
        public Action LockParent;
        public Action UnlockParent;
        public Action<Color> SetCrossHairLineColor;
        public Action<Color> SetCrossHairLabelColor;
        public Action ResetToolTip;
        public Func<double, decimal> LotsToVolume;
        protected readonly NChartControl _chartControl;
        /// <summary>
        /// Last pixel width passed to UpdateChartSize; it stays 0 until then, so ChartClientWidth
        /// returns 0 before the first resize.
        /// </summary>
        protected int _chartControlWidth;
        protected BaseDataModel _dm;
        /// <summary>
        /// Indicator lines are drawn on this chart only when their WindowId (or their indicator's)
        /// equals this value.
        /// </summary>
        internal int WindowId = -1;
        /// <summary>
        /// Series names in their display order; UpdateIndicatorstLineSeries rebuilds the indicator
        /// series in this order.
        /// </summary>
        public List<string> IndicatorSeries { get; set; } = new List<string>();
        internal Color _foreColor;
        protected Color _backColor;
        internal Color _backAxesColor;
        protected Color _gridLineColor;
        protected bool _isNormalizedXAxis;

        internal ChartTitle _title;
        protected NScaleLabelStyle _xAxisLabelStyle;
        protected Font _axisLabelFont;
        internal Scale _xScale;
        protected Scale _yScale;

        private ChartPaintCallBack _paintCallBack;
        protected ILockableObject _lockSourceObject;
        /// <summary>
        /// Null when the constructor gets isEnableUpdateTimer false; every use of it checks for
        /// null.
        /// </summary>
        private readonly System.Timers.Timer _updateChartTimer;
        private const int PeriodSepAColor = 150;
        private const float _defaultMarkerSize = 4f;
        /// <summary>
        /// Created on demand by AddTradeHistoryMarkerSeries; null means no trade markers are shown
        /// and updates are skipped.
        /// </summary>
        private IMarkerSeries _tradeHistoryMarkerSeries;

        #region abstract method
        public abstract void UpdateChart();
        public abstract bool KeyPress(string strKey, KeyEventArgs e, bool isCtrlPressed, bool isAltPressed, bool isShiftPressed);
        public abstract bool Scroll(int diffX, bool isAllowRequestData, bool isScrollPage = false);
        public abstract void GoToHome();
        public abstract void GoToEnd();
        #endregion

        #region events
        /// <summary>
        /// Raised by EnableZoomToolBarBtns with the minus-enabled flag first and the plus-enabled
        /// flag second.
        /// </summary>
        public event Action<bool, bool> ZoomButtonsEnableChanged;
        public event Action<bool> AutoScrollChanged;
        public event Action UpdateChartRequest;
        public event Action<bool> UpdateGridVisibilityRequest;
        public event Action ChartDataModelChangedEvent;
        public event Action ResizeYLabelShiftRequest;
        public event Action<CursorModes> EnableCrossHair;
        #endregion

        #region propperties
        public Func<double, string> VolumeToString { get; set; }

        public CommonChartSettings ChartSettings { get; set; }
        public ChartRestrictions Restrictions { get; set; }
        public Rectangle GridRect { get; set; }

        /// <summary>
        /// The setter ignores any value that is not larger than the current shift, so the reserved
        /// label space never shrinks. For example, with the shift at 35, setting 30 does nothing,
        /// while setting 45 stores 45 and re-applies the dock-zone margins.
        /// </summary>
        internal int ShiftForYLabels
        {
            get
            {
                return _shiftForYLabels;
            }
            set
            {
                if (_shiftForYLabels < value)
                {
                    _shiftForYLabels = value;
                    SetShiftForYLabels();
                }
            }
        }

        /// <summary>
        /// Switches the outer major tick length between 3 and 0; the X labels follow this flag in
        /// UpdateXAxisCustomTicks.
        /// </summary>
        public bool XAxisVisibility
        {
            get { return _xAxisVisibility; }
            set
            {
                _xAxisVisibility = value;
                if (_xScale != null)
                {
                    if (value)
                        _xScale.OuterMajorTickStyle.Length = new NLength(3);
                    else
                        _xScale.OuterMajorTickStyle.Length = new NLength(0);
                }
            }
        }

        /// <summary>
        /// The getter builds a fresh snapshot including indicators, objects and histogram settings.
        /// The setter applies only auto-scroll, the OHLC title, the grid, trade levels, the zoom id
        /// and the colour scheme, and ignores a null template.
        /// </summary>
        [XmlIgnore]
        public virtual ChartTemplate ChartPropps
        {
            get
            {
                var p = new ChartTemplate(false);

                p.ColorScheme = new ChartColorScheme();
                p.AutoScroll = IsAutoScroll;
                p.ShowOHLC = TitleVisability;
                p.ShowGrid = ChartSettings.GridVisible;
                p.ShowTradeLevels = ShowTradeLevels;
                p.ZoomId = _dm._zoomInfo.CurrentZoomId;
                p.ColorScheme.BackgroundColor = BackChartColor;
                p.ColorScheme.ForegroundColor = ForeColor;
                p.ColorScheme.AxisBackgroundColor = BackAxesColor;
                p.ColorScheme.GridLineColor = GridLineColor;
                p.ColorScheme.MarketLevelsColor = MarketLevelsColor;
                p.ColorScheme.StopLevelsColor = StopLevelsColor;
                p.ColorScheme.LimitLevelsColor = LimitLevelsColor;
                p.Indicators = _dm.Indicators.ToSettings();
                p.Objects = _dm.Shapes.ToSettings();
                p.Histogram = _dm.Histogram.Props.ToChartMdl();
                return p;
            }
            set
            {
                if (value == null)
                    return;
                if (IsAutoScroll != value.AutoScroll)
                    IsAutoScroll = value.AutoScroll;

                if (TitleVisability != value.ShowOHLC)
                    TitleVisability = value.ShowOHLC;

                // Grid changes go out through UpdateGridVisibilityRequest instead of being applied
                // here; ChangeGridVisibility is what actually updates ChartSettings and the
                // scales.
                if (ChartSettings.GridVisible != value.ShowGrid)
                    NeedToUpdateGridVisibility(value.ShowGrid);

                if (ShowTradeLevels != value.ShowTradeLevels)
                    ShowTradeLevels = value.ShowTradeLevels;

                if (_dm._zoomInfo.CurrentZoomId != value.ZoomId)
                    _dm._zoomInfo.CurrentZoomId = value.ZoomId;

                UpdateColors(value.ColorScheme);
            }
        }

        /// <summary>
        /// The background is always re-assigned. Every other colour is assigned only when it
        /// differs, so the heavier setters (axis borders, label style, annotation lines) run only
        /// for real changes.
        /// </summary>
        public virtual void UpdateColors(ChartColorScheme colorScheme)
        {
            BackChartColor = colorScheme.BackgroundColor;

            if (ForeColor != colorScheme.ForegroundColor)
                ForeColor = colorScheme.ForegroundColor;

            if (BackAxesColor != colorScheme.AxisBackgroundColor)
                BackAxesColor = colorScheme.AxisBackgroundColor;

            if (GridLineColor != colorScheme.GridLineColor)
                GridLineColor = colorScheme.GridLineColor;

            if (MarketLevelsColor != colorScheme.MarketLevelsColor)
                MarketLevelsColor = colorScheme.MarketLevelsColor;

            if (StopLevelsColor != colorScheme.StopLevelsColor)
                StopLevelsColor = colorScheme.StopLevelsColor;

            if (LimitLevelsColor != colorScheme.LimitLevelsColor)
                LimitLevelsColor = colorScheme.LimitLevelsColor;
        }

        /// <summary>
        /// The value lives in the data model. The setter raises AutoScrollChanged on every
        /// assignment, even when the value is unchanged.
        /// </summary>
        public bool IsAutoScroll
        {
            get
            {
                return DataMdl.AutoScrollToLastPos;
            }
            set
            {
                DataMdl.AutoScrollToLastPos = value;
                if (AutoScrollChanged != null)
                    AutoScrollChanged(value);
            }
        }

        /// <summary>
        /// Reads false when there is no data model. The setter always re-applies the visibility to
        /// the annotations, even when there is no model to store the flag.
        /// </summary>
        public bool ShowTradeLevels
        {
            get
            {
                if (DataMdl == null)
                    return false;
                return DataMdl.ShowTradeLevels;
            }
            set
            {
                if (DataMdl != null)
                    DataMdl.ShowTradeLevels = value;
                ChangeTradeLevelsVisability();

            }
        }

        /// <summary>
        /// The level colour properties expose WPF colours but store System.Drawing colours forced
        /// to alpha 255, and they recolour the matching annotation lines when annotations exist.
        /// </summary>
        public System.Windows.Media.Color MarketLevelsColor
        {
            get { return CalcSubs.ConvertToSystemWindowsMediaColor(_marketLevelsColor); }
            set
            {
                _marketLevelsColor = CalcSubs.ConvertToSystemDrawingColor(value, alpha: 255);
                if (Annotations != null)
                    Annotations.ChangeMarketLevelLineColor(_marketLevelsColor);
            }
        }

        public System.Windows.Media.Color StopLevelsColor
        {
            get { return CalcSubs.ConvertToSystemWindowsMediaColor(_stopLevelsColor); }
            set
            {
                _stopLevelsColor = CalcSubs.ConvertToSystemDrawingColor(value, alpha: 255);
                if (Annotations != null)
                    Annotations.ChangeStopLevelLineColor(_stopLevelsColor);
            }
        }

        public System.Windows.Media.Color LimitLevelsColor
        {
            get { return CalcSubs.ConvertToSystemWindowsMediaColor(_limitLevelsColor); }
            set
            {
                _limitLevelsColor = CalcSubs.ConvertToSystemDrawingColor(value, alpha: 255);
                if (Annotations != null)
                    Annotations.ChangeLimitLevelLineColor(_limitLevelsColor);
            }
        }



        public bool IsNormalizedXAxis
        {
            get
            {
                return _isNormalizedXAxis;
            }
        }

        public bool HotKeyEnabled { get; set; }

        public IAnnotations Annotations { get; set; }
        #endregion

        #region propperties dependences

        public BaseDataModel DataMdl
        {
            get { return _dm; }
        }

        /// <summary>
        /// The setter moves the CollectionChanged subscription from the old list to the new one, so
        /// the list must implement INotifyCollectionChanged or the cast throws. It also caches the
        /// list as the write-lock target when it is lockable, and it does nothing when there is no
        /// model.
        /// </summary>
        public IList Source
        {
            get
            {
                return _dm.Source;
            }
            set
            {
                if (_dm == null) return;



                if (_dm.Source != null)
                    ((INotifyCollectionChanged)_dm.Source).CollectionChanged -= OnSourceArrayUpdated;

                _dm.Source = value;

                if (_dm.Source != null)
                    ((INotifyCollectionChanged)_dm.Source).CollectionChanged += OnSourceArrayUpdated;

                if (value is ILockableObject)
                    _lockSourceObject = value as ILockableObject;
                else
                    _lockSourceObject = null;
            }
        }

        /// <summary>
        /// Write-only counterpart of Source that does not subscribe to collection changes, so later
        /// edits to the list do not reach the model by themselves.
        /// </summary>
        public IList OfflineSource
        {
            set
            {
                if (_dm == null) return;
                _dm.Source = value;

                if (value is ILockableObject)
                    _lockSourceObject = value as ILockableObject;
                else
                    _lockSourceObject = null;
            }
        }

        /// <summary>
        /// Recolours the ruler borders of all four standard axes, both custom scales, the X label
        /// text style and, through the host callback, the crosshair line.
        /// </summary>
        public virtual System.Windows.Media.Color ForeColor
        {
            get { return CalcSubs.ConvertToSystemWindowsMediaColor(_foreColor); }
            set
            {
                _foreColor = CalcSubs.ConvertToSystemDrawingColor(value, alpha: 255);

                var priceAxis = Axis(StandardAxis.PrimaryY);
                priceAxis.ScaleConfigurator.RulerStyle.BorderStyle.Color = _foreColor;

                var volAxis = Axis(StandardAxis.SecondaryX);
                volAxis.ScaleConfigurator.RulerStyle.BorderStyle.Color = _foreColor;

                var secondaryYAxis = Axis(StandardAxis.SecondaryY);
                secondaryYAxis.ScaleConfigurator.RulerStyle.BorderStyle.Color = _foreColor;

                var xAxis = Axis(StandardAxis.PrimaryX);
                xAxis.ScaleConfigurator.RulerStyle.BorderStyle.Color = _foreColor;
                if (_xScale != null)
                {
                    _xScale.ScaleColor = _foreColor;
                }
                if (_yScale != null)
                {
                    _yScale.ScaleColor = _foreColor;
                }

                InitXAxisLabelStyle();

                if (SetCrossHairLineColor != null)
                    SetCrossHairLineColor(_foreColor);
            }
        }

        /// <summary>
        /// Stores the colour in both scales' GreedColor and invalidates each axis so the grid is
        /// redrawn with it.
        /// </summary>
        public virtual System.Windows.Media.Color GridLineColor
        {
            get { return CalcSubs.ConvertToSystemWindowsMediaColor(_gridLineColor); }
            set
            {
                _gridLineColor = CalcSubs.ConvertToSystemDrawingColor(value, alpha: 255);
                if (_xScale != null)
                {
                    _xScale.GreedColor = _gridLineColor;
                    Axis(Nevron.Chart.StandardAxis.PrimaryX).InvalidateScale();
                }
                if (_yScale != null)
                {
                    _yScale.GreedColor = _gridLineColor;
                    Axis(Nevron.Chart.StandardAxis.PrimaryY).InvalidateScale();
                }
            }
        }

        /// <summary>
        /// Only the graph wall, the plotting area, is filled with this colour.
        /// </summary>
        public virtual System.Windows.Media.Color BackChartColor
        {
            get { return CalcSubs.ConvertToSystemWindowsMediaColor(_backColor); }
            set
            {
                _backColor = CalcSubs.ConvertToSystemDrawingColor(value, alpha: 255);

                Wall(ChartWallType.Graph).FillStyle = new NColorFillStyle(_backColor);
            }
        }

        /// <summary>
        /// Fills the whole control background, which shows around the plot, and passes the same
        /// colour to the crosshair label callback.
        /// </summary>
        public System.Windows.Media.Color BackAxesColor
        {
            get { return CalcSubs.ConvertToSystemWindowsMediaColor(_backAxesColor); }
            set
            {
                _backAxesColor = CalcSubs.ConvertToSystemDrawingColor(value, alpha: 255);
                if (_chartControl != null)
                {
                    _chartControl.BackgroundStyle.FillStyle = new NColorFillStyle(_backAxesColor);
                }

                if (SetCrossHairLabelColor != null)
                    SetCrossHairLabelColor(_backAxesColor);
            }
        }

        /// <summary>
        /// Propagates the font to both scales, the annotations and the X label style; Clear
        /// disposes the font held here.
        /// </summary>
        public virtual Font AxisLabelFont
        {
            get
            {
                return _axisLabelFont;
            }
            set
            {
                _axisLabelFont = value;


                if (_xScale != null)
                {
                    _xScale.ScaleFont = _axisLabelFont;
                }
                if (_yScale != null)
                {
                    _yScale.ScaleFont = _axisLabelFont;
                }
                if (Annotations != null)
                {
                    Annotations.AxisLabelFont = _axisLabelFont;
                }

                InitXAxisLabelStyle();


            }

        }

        /// <summary>
        /// Reads false whenever no title has been created; setting it without a title does nothing.
        /// </summary>
        public bool TitleVisability
        {
            get { return _title != null && _title.IsVisible; }
            set
            {
                if (_title != null)
                    _title.IsVisible = value;
            }

        }

        public string ChartGuid { get; private set; }

        public CustomAxisMinMax CustomYAxisMinMax { get; private set; }

        public virtual string YLabelFormat 
        {
            get
            {
                return _dm?.YLabelFormat;
            }
        }
        #endregion
        public double HeightInProportions { get; set; }

        /// <summary>
        /// The value is in milliseconds; the setter is ignored when there is no timer and only
        /// touches the timer when the value changes.
        /// </summary>
        public int UpdateInterval
        {
            get
            {
                if (_updateChartTimer != null)
                    return (int)_updateChartTimer.Interval;

                return DefaultUpdateInterval;
            }
            set
            {
                if (_updateChartTimer != null && (int)_updateChartTimer.Interval != value)
                    _updateChartTimer.Interval = value;
            }
        }

        /// <summary>
        /// InitProperties runs first so colours and settings exist before any axis work. The
        /// annotations are created before the paint callback because the callback is built with
        /// them. The timer's SynchronizingObject is the chart control, so Elapsed runs on that
        /// control's thread, and the timer starts right away.
        /// </summary>
        protected BaseChart(NChartControl chartControl, double screenEnlargeKoef, bool isEnableUpdateTimer)
        {
            _chartControl = chartControl;
            InitProperties();

            // set width and the height of the chart
            BoundsMode = BoundsMode.Stretch;
            Axis(Nevron.Chart.StandardAxis.PrimaryY).Anchor = new NDockAxisAnchor(AxisDockZone.FrontRight, true);
            Axis(Nevron.Chart.StandardAxis.PrimaryX).Visible = true;
            SetShiftForYLabels();
            _axisLabelFont = new Font("Tahoma", 7f);
            Margins = _ChartMargin;

            Annotations = new SetOfAnnotations
            {
                AxisLabelFont = _axisLabelFont
            };
            
            _paintCallBack = new ChartPaintCallBack(chartControl, this, Annotations);
            PaintCallback = _paintCallBack;
            _paintCallBack.OnAfterPaintFinished += OnAfterPaintFinished;

            if (isEnableUpdateTimer)
            {
                _updateChartTimer = new System.Timers.Timer(DefaultUpdateInterval)
                {
                    SynchronizingObject = chartControl
                };
                _updateChartTimer.Elapsed += UpdateChartTimer_Elapsed;
                _updateChartTimer.Start();
            }
        }

        /// <summary>
        /// The timer stopped in UpdateChartTimer_Elapsed stays stopped until a paint has finished,
        /// so update requests are paced by painting and never pile up.
        /// </summary>
        private void OnAfterPaintFinished()
        {
            if (_updateChartTimer != null)
                _updateChartTimer.Start();
        }

        /// <summary>
        /// On each tick the model's indicator outputs are refreshed. When nothing needs redrawing
        /// and no animation runs, the timer keeps ticking. Otherwise it stops, and a grown Y label
        /// or a required grid recalculation asks the host for a label-shift resize instead of a
        /// plain chart update.
        /// </summary>
        private void UpdateChartTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_dm == null) return;

            _dm.UpdateIndicatorOutputs();

            if (_dm.NeedToUpdateChart || Annotations.AnimationRunning)
            {
                _updateChartTimer.Stop();
                if (_dm.IsYLabelLengthIncreased() || _dm.NeedToUpdateChartAndRecalculateGrid)
                {
                    NeedToResizeYLabelShift();
                    return;
                }
                NeedToUpdateChart();
            }
        }

        protected void NeedToUpdateChart()
        {
            if (UpdateChartRequest != null)
                UpdateChartRequest();
        }

        private void NeedToResizeYLabelShift()
        {
            if (ResizeYLabelShiftRequest != null)
                ResizeYLabelShiftRequest();
        }

        public void NeedToUpdateGridVisibility(bool isVisible)
        {
            if (UpdateGridVisibilityRequest != null)
                UpdateGridVisibilityRequest(isVisible);
        }

        public void ChartDataModelChanged()
        {
            if (ChartDataModelChangedEvent != null)
                ChartDataModelChangedEvent();
        }

        #region Init ChartControl

        #region SecondaryAxes
        /// <summary>
        /// Makes the secondary X axis at the top and the secondary Y axis at the left visible
        /// without ticks or labels, so their rulers form border lines; ForeColor later recolours
        /// them.
        /// </summary>
        private void AddSecondaryAxesForGridBorderReason()
        {
            var volAxis = Axis(Nevron.Chart.StandardAxis.SecondaryX);
            InitSecondaryAxis(ref volAxis);
            volAxis.Anchor = new NDockAxisAnchor(AxisDockZone.FrontTop, true);

            var secondaryYAxis = Axis(Nevron.Chart.StandardAxis.SecondaryY);
            InitSecondaryAxis(ref secondaryYAxis);
            secondaryYAxis.Anchor = new NDockAxisAnchor(AxisDockZone.FrontLeft, true);
        }

        /// <summary>
        /// Gives the axis a fixed 1..2 range, zero-length ticks, no automatic labels and a black
        /// ruler, so only the ruler line is drawn.
        /// </summary>
        private void InitSecondaryAxis(ref NAxis axis)
        {
            axis.Visible = true;
            axis.View = new NRangeAxisView(new NRange1DD(1, 2), true, true);
            NLinearScaleConfigurator vScaleConfigurator = new NLinearScaleConfigurator();
            vScaleConfigurator.InnerMajorTickStyle.Length = new NLength(0);
            vScaleConfigurator.OuterMajorTickStyle.Length = new NLength(0);
            vScaleConfigurator.AutoLabels = false;
            vScaleConfigurator.RulerStyle.BorderStyle.Color = Color.Black;
            axis.ScaleConfigurator = vScaleConfigurator;
        }
        #endregion

        #endregion

        /// <summary>
        /// Sets defaults of black text on a white background and a new GUID per chart instance,
        /// used as ChartGuid.
        /// </summary>
        private void InitProperties()
        {
            Restrictions = new ChartRestrictions();
            ChartSettings = new CommonChartSettings();
            HotKeyEnabled = true;
            _chartControlWidth = 0;
            _foreColor = Color.Black;
            _backColor = Color.White;
            ChartGuid = Guid.NewGuid().ToString();
            CustomYAxisMinMax = new CustomAxisMinMax();
            IndicatorSeries = new List<string>();
        }

        /// <summary>
        /// Reserves 5 pixels per label character. For example, a YLabelLength of 9 gives 45, which
        /// is above the default 35 and widens the margin, while 6 gives 30 and is ignored by
        /// ShiftForYLabels.
        /// </summary>
        internal void UpdateYLabelShift()
        {
            ShiftForYLabels = _dm.YLabelLength * 5;
        }

        /// <summary>
        /// The right dock-zone margin is fixed at the shift by making its minimum and maximum
        /// equal, while the top and bottom may grow up to 1000.
        /// </summary>
        private void SetShiftForYLabels()
        {
            MinDockZoneMargins = new NMarginsL(0, 0, _shiftForYLabels, 0);
            MaxDockZoneMargins = new NMarginsL(0, 1000, _shiftForYLabels, 1000);
        }

        /// <summary>
        /// The style object is created once and afterwards only its text style is replaced, so
        /// anything already holding the style picks up the new font and colour.
        /// </summary>
        protected void InitXAxisLabelStyle()
        {
            if (_xAxisLabelStyle == null)
            {
                _xAxisLabelStyle = new NValueScaleLabelStyle()
                {
                    TextStyle = new NTextStyle(_axisLabelFont, _foreColor),
                    ContentAlignment = ContentAlignment.MiddleLeft
                };
            }
            else
            {
                _xAxisLabelStyle.TextStyle = new NTextStyle(_axisLabelFont, _foreColor);
            }
        }

        /// <summary>
        /// X labels are not generated automatically; UpdateXAxisCustomTicks supplies custom ticks
        /// and labels. Calling this replaces _xScale, so the colour and font setters act on the new
        /// scale from then on.
        /// </summary>
        protected void CreateXScaleConfigurator()
        {
            _xScale = new Scale()
            {
                ScaleFont = AxisLabelFont,
                ScaleColor = _foreColor,
                MajorTickMode = MajorTickMode.ExtendedCount,
                AutoLabels = false
            };
            _xScale.MinorGridStyle.SetShowAtWall(ChartWallType.Graph, true);
            Axis(StandardAxis.PrimaryX).ScaleConfigurator = _xScale;
        }

        /// <summary>
        /// Helper function - configures the scale configurator for the Y axis
        /// </summary>
        protected void CreateYScaleConfigurator(string labelFormat = "")
        {
            // Major ticks are custom, labels stay inside the ruler and both label fit modes align
            // to the custom labels.
            _yScale = new Scale()
            {
                ScaleFont = AxisLabelFont,
                ScaleColor = _foreColor,
                LabelStyle =
                {
                    KeepInsideRuler = true,
                },
                MajorTickMode = MajorTickMode.Custom,
                AutoLabels = true,
                CreateNewLevelForCustomLabels = false,
                CustomLabelFitModes = new LabelFitMode[] { LabelFitMode.AlignToCustomLabels },
                LabelFitModes = new LabelFitMode[] { LabelFitMode.AlignToCustomLabels }
            };

            string format;
            // An empty or null format falls back to the data model's YLabelFormat, so _dm must be
            // set before this is called.
            if (String.IsNullOrEmpty(labelFormat))
            {
                format = _dm.YLabelFormat;
            }
            else
            {
                format = labelFormat;
            }

            // Invariant culture keeps the decimal separator a period whatever the UI culture is.
            _yScale.LabelValueFormatter = new NNumericValueFormatter(format)
            {
                CultureInfo = CultureInfo.InvariantCulture
            };

            Axis(StandardAxis.PrimaryY).ScaleConfigurator = _yScale;
        }



        /// <summary>
        /// Teardown runs in this order: detach the paint callback, stop and dispose the timer,
        /// clear annotations, dispose the title and font, drop host callbacks and crosshair
        /// subscribers, and remove every series. The timer is disposed, so it cannot be restarted
        /// after this.
        /// </summary>
        public virtual void Clear()
        {
            if (_paintCallBack != null)
                _paintCallBack.OnAfterPaintFinished -= OnAfterPaintFinished;
            PaintCallback = null;
            if (_updateChartTimer != null)
            {
                _updateChartTimer.Stop();
                _updateChartTimer.Dispose();
            }
            if (Annotations != null)
                Annotations.Clear();


            _tradeHistoryMarkerSeries = null;

            if (_title != null)
            {
                _title.Dispose();
                _title = null;
            }
            OverlayPaintCallback = null;
            if (_axisLabelFont != null)
                _axisLabelFont.Dispose();
            RefreshParent = null;
            LockParent = null;
            UnlockParent = null;
            EnableCrossHair = null;
            ResetToolTip = null;
            Series.Clear();
        }

        #region work with chart axis
        /// <summary>
        /// The Y range that is currently visible through the primary Y paging view.
        /// </summary>
        internal NRange1DD AxisRangeY
        {
            get
            {
                return Axis(StandardAxis.PrimaryY).PagingView.ViewRange;
            }
        }

        /// <summary>
        /// The view and paging view are replaced only when the range actually changed or the view
        /// is not a range view. This keeps the tooltip from being reset on every refresh that
        /// leaves the range the same.
        /// </summary>
        protected void UpdateAxisMinMax(StandardAxis axis, NRange1DD axisRange)
        {
            NRangeAxisView view = Axis(axis).View as NRangeAxisView;
            if (view == null || !view.Range.Equals(axisRange))
            {
                Axis(axis).View = new NRangeAxisView(axisRange, true, true);
                Axis(axis).PagingView = new NNumericAxisPagingView(axisRange);
                if (ResetToolTip != null)
                    ResetToolTip();
                
            }
        }

        /// <summary>
        /// Nothing changes when the model has no tick data. Labels are copied only while the X axis
        /// is visible and are cleared otherwise, while the ticks themselves are always copied.
        /// </summary>
        protected void UpdateXAxisCustomTicks()
        {
            if (_dm.XAxisTicks != null)
            {
                _xScale.CustomMajorTicks = _dm.XAxisTicks.CustomMajorTicks;
                _xScale.CustomMinorTicks = _dm.XAxisTicks.CustomMinorTicks;
                if (XAxisVisibility)
                    _xScale.CustomLabels = _dm.XAxisTicks.CustomLabels;
                else
                    _xScale.CustomLabels.Clear();
            }

        }

        /// <summary>
        /// Sections are rebuilt only when the model marks the separators as updated. Each separator
        /// id indexes ArXval, and ids outside the array are skipped. Each section spans one X unit.
        /// </summary>
        protected void UpdatePeriodSeparators()
        {
            if (_dm.PeriodSeparators.IsUpdated)
            {
                _xScale.Sections.Clear();
                NScaleSectionStyle section;
                int periodId;
                NHatchFillStyle vEmpty = new NHatchFillStyle(HatchStyle.DashedVertical, _foreColor, Color.Empty); ;
                NStrokeStyle vSections = new NStrokeStyle(1, _foreColor, LinePattern.Dot, 0, 2);

                foreach (int periodSepId in _dm.PeriodSeparators.LstPeriodSeparatorId)
                {
                    if (periodSepId >= 0 && periodSepId < _dm.ArXval.Length)
                    {
                        // For example, id 3 with ArXval[3] = 64 gives the range 64..65. Because 64
                        // % 32 == 0, with the grid visible this section gets dotted grid strokes
                        // and an empty fill, and every other section gets the dashed-vertical
                        // hatch.
                        periodId = (int)_dm.ArXval[periodSepId];
                        section = new NScaleSectionStyle()
                        {
                            Range = new NRange1DD(periodId, periodId + 1),
                        };
                        section.SetShowAtWall(ChartWallType.Graph, true);
                        if ((periodId % 32) == 0 && ChartSettings.GridVisible)
                        {
                            section.MajorGridStrokeStyle = vSections;
                            section.MinorGridStrokeStyle = vSections;
                            section.RangeFillStyle = SectionEmpyFillStyle;
                        }
                        else
                        {
                            section.RangeFillStyle = vEmpty;
                        }
                        _xScale.Sections.Add(section);
                    }
                }
            }
        }

        public void RefreshChartCtrl()
        {
            if (RefreshParent != null)
                RefreshParent();
        }
        #endregion

        /// <summary>
        /// Pixel sizes are converted to viewport units through CalcSubs, and a Y offset of 0 is
        /// used as is without conversion. X labels are marked for rebuild, and the model is resized
        /// to the client width that remains after the margins and the Y label shift.
        /// </summary>
        internal virtual void UpdateChartSize(int chartCtrlWidth, int chartCtrlHeight, int Y = 0)
        {
            _dm.NeedToUpdateXLabels = true;
            _chartControlWidth = chartCtrlWidth;
            float xNew = CalcSubs.X_ToViewPort(chartCtrlWidth);
            float yNew = CalcSubs.Y_ToViewPort(chartCtrlHeight);
            float y = Y == 0 ? 0 : CalcSubs.Y_ToViewPort(Y);
            Location = new NPointL(0, y);
            Size = new NSizeL(xNew, yNew);

            int width = ChartClientWidth();
            _dm.ResizeWnd(width);
        }

        /// <summary>
        /// Whenever new data arrives this function is called to append it to the bars array
        /// </summary>
        public void UpdateDataModel(NotifyCollectionChangedEventArgs e = null, bool fillChartWithDataTillAutoScrollPos = false, bool isNeedToUpdateXLabels = false)
        {
            int width = ChartClientWidth();
            // X labels are rebuilt unless the change is a Replace or the caller asks for it. A
            // null e makes e?.Action null, which is not Replace, so a call without arguments also
            // rebuilds them.
            if (isNeedToUpdateXLabels || e?.Action != NotifyCollectionChangedAction.Replace)
                _dm.NeedToUpdateXLabels = true;
            _dm.SourceChanged(e, width, fillChartWithDataTillAutoScrollPos);
        }

        /// <summary>
        /// For example, a control width of 800 with zero left and right margins and the default
        /// shift of 35 gives 765. Results below zero, such as before the first resize, are clamped
        /// to 0.
        /// </summary>
        internal int ChartClientWidth()
        {
            int width = _chartControlWidth - (int)_ChartMargin.Right.Value - (int)_ChartMargin.Left.Value - _shiftForYLabels;

            if (width < 0)
                width = 0;

            return width;
        }

        /// <summary>
        /// Stores the mode, enables the crosshair in the model only for CursorModes.CrossHair, and
        /// notifies subscribers.
        /// </summary>
        public void CursorToolBarButtonCheckChange(CursorModes cursorMode)
        {
            ChartSettings.CursorMode = cursorMode;
            _dm.IsCrossHairEnabled = cursorMode == CursorModes.CrossHair;
            if (EnableCrossHair != null)
            {
                EnableCrossHair(cursorMode);
            }
        }

        /// <summary>
        /// Grid visibility change can be initiated by chart properties or by contex menu
        /// </summary>
        internal void ChangeGridVisibility(bool isVisible)
        {
            // Nothing happens until both scales exist. After that, both scales get the same
            // grid-line flag and the X labels are marked for rebuild.
            if (_xScale == null || _yScale == null) return;
            ChartSettings.GridVisible = isVisible;

            _dm.NeedToUpdateXLabels = true;
            _xScale.ShowGridLines = _yScale.ShowGridLines = ChartSettings.GridVisible;
        }

        /// <summary>
        /// Applies the model's flag to the dynamic labelled lines; nothing happens without both a
        /// model and annotations.
        /// </summary>
        private void ChangeTradeLevelsVisability()
        {
            if (DataMdl != null && Annotations != null)
                Annotations.SetDynamicLabeledLineVisibility(DataMdl.ShowTradeLevels);

        }

        #region event callback
        internal void AddAnnotation(NChartControl nChartCtrl, ControlMouseDownMode _controlMouseDownMode, Point pt)
        {
        }

        /// <summary>
        /// Attached to the source list in the Source setter; it forwards the change arguments
        /// unchanged.
        /// </summary>
        public void OnSourceArrayUpdated(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateDataModel(e);
        }

        public void FillChartWithDataTillAutoScrollPos()
        {
            // Null arguments here also force the X labels to be rebuilt.
            UpdateDataModel(null, true);
        }

        /// <summary>
        /// Employed by the parent container to adjust the visible portion of the 
        /// log to a particular datetime
        /// </summary>

        public void MakeDateByCenter(DateTime centerDt)
        {
            var width = ChartClientWidth();

            // The model is repositioned under the source's write lock so writers to the source
            // cannot interleave; non-lockable sources are not locked.
            _lockSourceObject?.WriteLock();

            _dm.MakeDateByCenter(width, centerDt);

            _lockSourceObject?.WriteUnlock();
        }

        /// <summary>
        /// Returns the model's ReceiveData for the host. A chart update is requested only when the
        /// model reports a change, and the zoom buttons are refreshed in every case.
        /// </summary>
        public virtual ReceiveData Zoom(bool isZoomIn)
        {
            ReceiveData receiveData;
            bool isMinZoom;
            bool isMaxZoom;
            var width = ChartClientWidth();

            _lockSourceObject?.WriteLock();

            var needUpd = _dm.Zoom(width, isZoomIn, out receiveData, out isMinZoom, out isMaxZoom);

            _lockSourceObject?.WriteUnlock();

            if (needUpd)
                NeedToUpdateChart();


            // isMaxZoom is passed as the plus-enabled argument and isMinZoom as the minus-enabled
            // argument.
            EnableZoomToolBarBtns(isMaxZoom, isMinZoom);
            return receiveData;
        }

        public void EnableZoomToolBarBtns(bool isZoomPlusEnabled, bool isZoomMinusEnabled)
        {
            if (ZoomButtonsEnableChanged != null)
                ZoomButtonsEnableChanged(isZoomMinusEnabled, isZoomPlusEnabled);
        }

        public void ChangeVerticalShift(bool isIncrease)
        {
            // A chart update is requested only when the model reports that the shift changed.
            if (_dm.ChangeVerticalShift(isIncrease))
                NeedToUpdateChart();
        }

        protected void SetVerticalShiftToDefault()
        {
            _dm.SetVerticalShiftToDefault();
        }

        /// <summary>
        /// Base behaviour reports no centre time and returns false with the current time; derived
        /// charts override this.
        /// </summary>
        public virtual bool GetTimeByCenterScreen(out DateTime dtCenter)
        {
            dtCenter = DateTime.Now;
            return false;
        }
        #endregion

        #region Draw Algo Indicator lines
        /// <summary>
        /// Line and discontinuous types draw only the line with no markers, and Symbols draws only
        /// markers with zero line width. Other types keep the constructor settings. The series goes
        /// to the front of Series.
        /// </summary>
        private void AddIndicatorLineSeries(AlgoIndicatorLine line)
        {
            var lSeries = new LineSeries(color: CalcSubs.ConvertToSystemDrawingColor(line.Color, 255), lineWidth: (int)line.Width)
            {
                Name = line.SeriesName
            };
            
            lSeries.LineStyle = line.Style.ToChartLineStyle();

            ILineSeries mSeries = lSeries;
            switch (line.Type)
            {
                case IndicatorLineTypes.Line:
                case IndicatorLineTypes.DiscontinuousLine:
                    mSeries.LineWidth = (int)line.Width;
                    mSeries.MarkerPointShape = PointShape.None;
                    mSeries.MarkerSize = 0;
                    break;
                case IndicatorLineTypes.Symbols:
                    mSeries.LineWidth = 0;
                    mSeries.MarkerPointShape = line.PointShape.ToChartPointShape();
                    mSeries.MarkerSize = line.MarkerSize.ToChartMarkerSize();
                    break;
            }
            Series.Insert(0, mSeries);
        }

        /// <summary>
        /// Histogram outputs are drawn as bars in the line colour and inserted at the front of
        /// Series.
        /// </summary>
        private void AddIndicatorBarSeries(AlgoIndicatorLine line)
        {
            var bSeries = new BarSeries()
            {
                BarColor = CalcSubs.ConvertToSystemDrawingColor(line.Color, 255),
                Name = line.SeriesName
            };
            Series.Insert(0, bSeries);
        }

        /// <summary>
        /// Marker outputs get their own marker series at the front of Series; per-point colours and
        /// shapes arrive later in UpdateIndicatorLines.
        /// </summary>
        private void AddIndicatorMarkerSeries(AlgoIndicatorLine line)
        {
            var mSeries = new MarkerSeries(CalcSubs.ConvertToSystemDrawingColor(line.Color, 255), line.MarkerSize.ToChartMarkerSize())
            {
                Name = line.SeriesName
            };
            Series.Insert(0, mSeries);
        }

        public void UpdateIndicators(bool isForceRestart)
        {
            if (_dm == null)
                return;
            _dm.UpdateIndicators(isForceRestart);
        }

        public void OnBarsLoaded(bool isBarsInitialized)
        {
            if (_dm == null)
                return;
            _dm.OnBarsLoaded(isBarsInitialized);
        }

        /// <summary>
        /// Rebuilds every indicator series for this window under DataArrSync. It collects the
        /// matching lines, then reconciles IndicatorSeries (renaming entries whose indicator id was
        /// replaced, dropping stale ones, appending new ones), and then recreates the series in
        /// that order.
        /// </summary>
        internal void UpdateIndicatorstLineSeries(Dictionary<string, string> newToOldIndicatorIdMapping = null)
        {
            lock (_dm.DataArrSync)
            {
                RemoveAllIndicatorsLineSeries();
                var indLineDict = new Dictionary<string, (AlgoIndicator, AlgoIndicatorLine)>();
                var indSeriesMapping = new Dictionary<string, string>();

                for (var i = _dm.Indicators.Count - 1; i >= 0; i--)
                {
                    var ind = _dm.Indicators[i];
                    // newToOldIndicatorIdMapping maps current indicator ids to previous ones, so
                    // the old series names can be rebuilt and matched to the new names.
                    var isOldId = newToOldIndicatorIdMapping != null && newToOldIndicatorIdMapping.ContainsKey(ind.IndGuid);
                    using (ind.GetReadLock())
                    {
                        var hasNewOutputs = ind.HasNewOutputs;
                        for (var j = ind.OutputLines.Count - 1; j >= 0 ; j--)
                        {
                            var line = ind.OutputLines[j];

                            // Indicators with new outputs are matched line by line on WindowId;
                            // older ones are matched on the indicator's own WindowId.
                            if (hasNewOutputs ? line.WindowId == this.WindowId : ind.WindowId == this.WindowId)
                            {
                                // Indicators are scanned from last to first, so when two lines
                                // share a series name, the one from the lower-index indicator
                                // wins.
                                indLineDict[line.SeriesName] = (ind, line);
                                if (isOldId)
                                {
                                    var seriesName = IndicatorExtensions.GetIndicatorSeriesName(newToOldIndicatorIdMapping.GetOrDefault(ind.IndGuid), line.Id);
                                    indSeriesMapping[seriesName] = line.SeriesName;
                                }
                            }
                        }
                    }
                }

                // An entry whose series is gone is renamed when a renamed counterpart exists for
                // this window; otherwise it is removed, which keeps the position of indicators
                // whose id changed.
                for (var i = IndicatorSeries.Count - 1; i >= 0; i--)
                {
                    if (!indLineDict.ContainsKey(IndicatorSeries[i]))
                    {
                        if (indSeriesMapping.TryGetValue(IndicatorSeries[i], out var newSeries)
                            && indLineDict.ContainsKey(newSeries))
                        {
                            IndicatorSeries[i] = newSeries;
                        }
                        else
                        {
                            IndicatorSeries.RemoveAt(i);
                        }
                    }
                }

                foreach (var line in indLineDict.Keys)
                {
                    if (!IndicatorSeries.Contains(line))
                        IndicatorSeries.Add(line);
                }

                // Charts whose model is not a StockChartDataModel use BarPeriod.UNDEF. Indicators
                // hidden for the periodicity keep their place in IndicatorSeries but get no
                // series.
                var periodicity = (DataMdl as StockChartDataModel)?.Periodicity ?? BarPeriod.UNDEF;
                // Walking backwards and inserting at index 0 reproduces the list order. For
                // example, [A, B] inserts B and then A, leaving A, B ahead of all other series.
                for (var i = IndicatorSeries.Count - 1; i >= 0; i--)
                {
                    if (indLineDict.TryGetValue(IndicatorSeries[i], out var tuple))
                    {
                        var ind = tuple.Item1;
                        var line = tuple.Item2;
                        using (ind.GetReadLock())
                        {
                            if (ind.IsVisibleByPeriodicity(periodicity))
                            {
                                if (line.DataType == IndicatorOutputDataType.Marker)
                                {
                                    // A marker line with type None gets no series, and the
                                    // continue moves on to the next entry.
                                    if (line.Type == IndicatorLineTypes.None)
                                        continue;
                                    AddIndicatorMarkerSeries(line);
                                }
                                else
                                {
                                    switch (line.Type)
                                    {
                                        case IndicatorLineTypes.None:
                                            continue;
                                        case IndicatorLineTypes.Line:
                                        case IndicatorLineTypes.Symbols:
                                        case IndicatorLineTypes.DiscontinuousLine:
                                            AddIndicatorLineSeries(line);
                                            break;
                                        case IndicatorLineTypes.Histogram:
                                            AddIndicatorBarSeries(line);
                                            break;
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Removes every main series whose name carries the indicator prefix. IndicatorSeries is
        /// kept unless resetSeriesOrder is true, so a later rebuild can restore the order.
        /// </summary>
        internal void RemoveAllIndicatorsLineSeries(bool resetSeriesOrder = false)
        {
            for (var i = Series.Count - 1; i >= 0; i--)
            {
                if (!(Series[i] is IMainSeries s)) continue;
                if (s.Name.StartsWith(AlgoIndicator.IndicatorNamePrefix))
                    Series.Remove(s);
            }

            if (resetSeriesOrder)
                IndicatorSeries.Clear();
        }

        /// <summary>
        /// Pushes the current indicator data into the existing series and widens beginValue and
        /// endValue over all drawn values. If nothing is drawn, they stay at double.MaxValue and
        /// double.MinValue.
        /// </summary>
        protected void UpdateIndicatorLines(out double beginValue, out double endValue, out bool isFixedMinimumEnabled)
        {
            beginValue = double.MaxValue;
            endValue = double.MinValue;
            isFixedMinimumEnabled = false;
            var isOneOfLinesHist = false;
            foreach (var ind in _dm.Indicators)
            {
                try
                {
                    using (ind.GetReadLock())
                    {
                        if (ind.OutputLines == null)
                            continue;
                        var hasNewOutputs = ind.HasNewOutputs;
                        foreach (var indLine in ind.OutputLines)
                        {
                            // Any histogram line with a WindowId above 0 sets this flag, whichever
                            // window that line belongs to.
                            if (indLine.WindowId > 0 && indLine.Type == IndicatorLineTypes.Histogram)
                                isOneOfLinesHist = true;

                            if (hasNewOutputs ? indLine.WindowId == this.WindowId : ind.WindowId == this.WindowId)
                            {
                                var iSeries = GetIndicatorLineSeries(indLine.SeriesName);
                                // Lines that have no series yet are skipped; series are created
                                // only by UpdateIndicatorstLineSeries.
                                if (iSeries == null)
                                    continue;
                                if (indLine.DataType == IndicatorOutputDataType.Double)
                                {
                                    _dm.GetIndicatorLineDataArrayToDraw(
                                        indLine.Points,
                                        ref beginValue,
                                        ref endValue,
                                        indLine.Type,
                                        out var dates,
                                        out var values);
                                    iSeries.Update(dates, values);
                                }
                                else if (indLine.DataType == IndicatorOutputDataType.Marker)
                                {
                                    // Marker data needs a marker series for colours and shapes, so
                                    // a series of any other kind is skipped.
                                    if (!(iSeries is IMarkerSeries lineSeries))
                                        continue;
                                    _dm.GetIndicatorMarkerLineDataArrayToDraw(
                                        indLine.Points,
                                        ref beginValue,
                                        ref endValue,
                                        out var dates,
                                        out var values,
                                        out var colors,
                                        out var pointShapes);
                                    lineSeries.Update(dates, values, colors, pointShapes);
                                }
                            }
                        }
                    }

                    // Histogram bars start from a zero baseline. For example, a positive minimum
                    // of 12.5 becomes 0 and the fixed minimum is enabled, while a negative minimum
                    // is left alone.
                    if (isOneOfLinesHist)
                    {
                        if (beginValue > 0 && beginValue != double.MaxValue)
                        {
                            beginValue = 0;
                            isFixedMinimumEnabled = true;

                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.Debug(LogSource.UI, $"Exception occurred in UpdateIndicatorLines(): {ex}");
                }
            }
        }

        /// <summary>
        /// Linear search over Series by name that returns the first main series matching the name,
        /// or null when there is none.
        /// </summary>
        protected IMainSeries GetIndicatorLineSeries(string lineSeriesName)
        {
            for (var i = 0; i < Series.Count; i++)
            {
                if (!(Series[i] is IMainSeries lSeries))
                    continue;
                if (lSeries.Name == lineSeriesName)
                    return lSeries;
            }
            return null;
        }

        /// <summary>
        /// Removes this window's series for the given indicator and their names in IndicatorSeries,
        /// under DataArrSync; a null indicator is ignored.
        /// </summary>
        public void RemoveIndicatorLineSeries(AlgoIndicator indicator)
        {
            lock (_dm.DataArrSync)
            {
                if (indicator != null)
                {
                    using (indicator.GetReadLock())
                    {
                        var hasNewOutputs = indicator.HasNewOutputs;
                        foreach (var indLine in indicator.OutputLines)
                        {
                            if (hasNewOutputs ? indLine.WindowId == this.WindowId : indicator.WindowId == this.WindowId)
                            {
                                var drawLine = GetIndicatorLineSeries(indLine.SeriesName);
                                if (drawLine != null)
                                {
                                    Series.Remove(drawLine);
                                    if (IndicatorSeries.Contains(drawLine.Name))
                                        IndicatorSeries.Remove(drawLine.Name);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Trade History Markers work
        /// <summary>
        /// Adding twice has no effect. The series uses black size-8 markers, gets a unique
        /// GUID-based name, and is placed at the front of Series at the time of the call.
        /// </summary>
        internal void AddTradeHistoryMarkerSeries()
        {
            lock (_dm.DataArrSync)
            {
                if (_tradeHistoryMarkerSeries == null)
                {
                    _tradeHistoryMarkerSeries = new MarkerSeries(CalcSubs.ConvertToSystemDrawingColor(System.Windows.Media.Colors.Black, 255), 8)
                    {
                        Name = $"TradeHistory_{Guid.NewGuid()}"
                    };
                    Series.Insert(0, _tradeHistoryMarkerSeries);
                }
            }
        }

        /// <summary>
        /// Removes the trade marker series and clears the field, so later updates are skipped until
        /// it is added again.
        /// </summary>
        internal void RemoveTradeHistoryMarkerSeries()
        {
            lock (_dm.DataArrSync)
            {
                if (_tradeHistoryMarkerSeries != null)
                {
                    Series.Remove(_tradeHistoryMarkerSeries);
                    _tradeHistoryMarkerSeries = null;
                }
            }
        }

        protected void UpdateTradeHistoryMarkerSeries()
        {
            try
            {
                lock (_dm.DataArrSync)
                {
                    if (_tradeHistoryMarkerSeries == null)
                        return;

                    var points = _dm.GetTradeHistoryPoints();
                    if (points == null)
                        _tradeHistoryMarkerSeries.Clear();

                    // These range values are local and discarded, so trade markers never widen the
                    // axis range computed from indicator lines.
                    double beginValue = 0, endValue = 0;
                    _dm.GetIndicatorMarkerLineDataArrayToDraw(points, ref beginValue, ref endValue, out var dates, out var values, out var colors, out var pointShapes);

                    _tradeHistoryMarkerSeries.Update(dates, values, colors, pointShapes);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged at debug level and do not stop the chart update.
                LoggerClass.Instance.Debug(LogSource.UI, $"Exception occurred in UpdateIndicatorLines(): {ex}");
            }
        }
        #endregion
    }
}
