/*
 * Hosts a chart control inside a WPF user control and routes its mouse, keyboard, drag-drop,
 * paint, screenshot and print activity to the ChartCollection held in _charts. AddTickChart or
 * AddStockChart must run first: each calls Clear, builds a main chart, wraps it in a new
 * ChartCollection and wires callbacks through InitChart, and most of the mouse handlers return
 * early without it. A press picks a ControlMouseDownMode, mouse moves act on that mode, and the
 * release commits or drops the work, usually ending in ResetCursor. Results leave through events
 * such as ClosePositionRequest, ChangePositionRequest, AlertChanged and MouseRightButtonClick.
 * Printing renders the charts into a second, non-interactive instance of this control and caches
 * that bitmap in _printBmp until the print dialog closes.
 */
namespace ZalraVo.Terminal.WPFNevronChart
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interop;
    using Nevron.Chart;
    using Nevron.Chart.WinForm;
    using ZalraVo.Terminal.WPFNevronChart.Chart;
    using ZalraVo.Terminal.WPFNevronChart.Model;
    using ZalraVo.Terminal.ControlsLibrary.OctPanel.Views;
    using ZalraVo.Terminal.WPFNevronChart.API;
    using ZalraVo.Terminal.WPFNevronChart.Shapes;
    using ZalraVo.Terminal.Settings.Configs;
    using ZalraVo.Terminal.WPFNevronChart.Extensions;
    using System.Drawing;
    using System.Linq;
    using ZalraVo.Terminal.Common.BusinessObjects;
    using Nevron.GraphicsCore;
    using ZalraVo.Terminal.Common.Extensions;
    using System.Windows.Forms;
    using ZalraVo.Terminal.Common;
    using System.Collections.Specialized;
    using Cursor = System.Windows.Forms.Cursor;
    using Cursors = System.Windows.Forms.Cursors;
    using MouseButtons = System.Windows.Forms.MouseButtons;
    using Point = System.Windows.Point;
    using Size = System.Drawing.Size;
    using KeyEventArgs = System.Windows.Input.KeyEventArgs;
    using DragEventArgs = System.Windows.Forms.DragEventArgs;
    using DragDropEffects = System.Windows.Forms.DragDropEffects;
    using DataFormats = System.Windows.Forms.DataFormats;
    using IWin32Window = System.Windows.Forms.IWin32Window;
    using Drawing2D = System.Drawing.Drawing2D;
    using Drawing = System.Drawing;
    using Printing = System.Drawing.Printing;
    using ZalraVo.Terminal.ControlsLibrary.OctPanel.ViewModels;

    public partial class NevronChartControl : INPaintCallback, IDisposable
    {
        /// <summary>
        /// Null until AddTickChart or AddStockChart runs, and set back to null by Clear. Index 0 is
        /// the main chart; later entries are IndicatorChart windows appended by AddIndicator and
        /// OnAddIndicatorWindowEvent, so a window id is an index into this collection.
        /// </summary>
        private ChartCollection _charts;
        /// <summary>
        /// Non-null only while cross-hair mode is on: EnableCrossHair creates it for CrossHair and
        /// nulls it for every other mode, so many branches below use its presence as the mode test.
        /// </summary>
        private CrossHair _crossHair;
        /// <summary>
        /// Current drag gesture, chosen on mouse down. MouseMove dispatches on it and MouseUp
        /// completes it; ResetCursor returns it to Default only when there is no cross hair.
        /// </summary>
        private ControlMouseDownMode _controlMouseDownMode;
        /// <summary>
        /// Anchor point of the running drag in chart-control client pixels. Scrolling, zooming and
        /// vertical shifting measure their deltas from it and move it forward after each applied
        /// step.
        /// </summary>
        private Drawing.Point _mousePt;
        private ChartToolTip _tt;
        /// <summary>
        /// Set by MouseEnter and cleared by MouseLeave. While false, MouseMove ignores events and
        /// OnAfterPaint draws neither the cross hair nor a dragged market line.
        /// </summary>
        private bool _isMouseEnter = false;
        /// <summary>
        /// Passed to Scroll as its request flag. MouseDown and MouseUp set it to true and the first
        /// scroll step clears it, so each scroll drag makes exactly one Scroll call with true.
        /// </summary>
        private bool _isAllowRequestData = true;

        private OctViewModel _octViewModel;
        /// <summary>
        /// Cursor built from a resource for the current drawing mode. CustomCursorName creates it
        /// and disposes it when the name is set to None.
        /// </summary>
        private Cursor _customCursor;
        private CustomCursorNames _customCursorName;
        private ShapeBase _shapeToAdd;
        /// <summary>
        /// Draggable copy of an order or position line, created on mouse down for ChangeMarketLevel
        /// mode. It follows the mouse, and on release, if it changed, it is sent through
        /// ChangePositionRequest. Each new mouse down clears it.
        /// </summary>
        private API.ISelectedMarketLine _selectedMarketLine = null;
        /// <summary>
        /// Static, so one value is shared by every instance, including the temporary controls built
        /// for printing. It is filled on the first read of ScreenEnlargeKoef and never recomputed.
        /// </summary>
        private static double? _screenEnlargeKoef = null;
        /// <summary>
        /// Only AddStockChart sets this. Until then ControlCursor reads null and drops every write,
        /// so cursor changes have no visible effect for a tick chart that was added first.
        /// </summary>
        private INMouseService _mouseService;
        /// <summary>
        /// Print image, built on the first PrintPage call of a dialog session and reused by later
        /// calls in it, so a preview followed by printing renders only once. Each print method
        /// disposes it when its dialog closes.
        /// </summary>
        private Drawing.Bitmap _printBmp;
        /// <summary>
        /// Header text produced together with _printBmp by GetPrintBitmap and drawn above the image
        /// on every page.
        /// </summary>
        private string _sHeader = string.Empty;

        #region Constructor

        /// <summary>
        /// Builds the XAML, applies the rendering defaults and subscribes the handlers to the
        /// hosted chart control. No chart exists until AddTickChart or AddStockChart is called.
        /// </summary>
        public NevronChartControl()
        {
            InitializeComponent();

            _charts = null;

            // SetupProperties writes to _wfChartHostCtrl._nChartCtrl, which InitializeComponent
            // creates, so this order is required.
            SetupProperties();

            RegisterChartControlEvents();
        }

        /// <summary>
        /// Returns the control to its empty state so a new chart can be added. It resets and drops
        /// the Oct view model, empties the chart control's own collections, disposes _tt, and on
        /// the main chart undoes every delegate and event subscription that InitChartDelegates made
        /// before discarding _charts.
        /// </summary>
        public void Clear()
        {
            if (_octViewModel != null)
            {
                _octViewModel.Reset();
                _octViewModel = null;
            }
            // These clear the chart control's own collections, so every panel, chart, label and
            // legend goes away whatever _charts currently holds.
            _wfChartHostCtrl._nChartCtrl.Charts.Clear();
            _wfChartHostCtrl._nChartCtrl.Panels.Clear();
            _wfChartHostCtrl._nChartCtrl.Labels.Clear();
            _wfChartHostCtrl._nChartCtrl.Legends.Clear();
            ClearToolTip();
            if (_charts != null && _charts.Count > 0)
            {
                // Switching to plain Cursor mode nulls the cross hair, drops any pending
                // ShapeToAdd and restores the default cursor. The ShapeToAdd setter reads _charts,
                // so this call must come before _charts is set to null below.
                EnableCrossHair(API.CursorModes.Cursor);
                // Each assignment here undoes one made in InitChartDelegates; a delegate left in
                // place would keep this control reachable from the old chart object and let it
                // call back into this control.
                _charts[0].RefreshParent = null;
                _charts[0].LockParent = null;
                _charts[0].UnlockParent = null;
                _charts[0].EnableCrossHair -= EnableCrossHair;
                _charts[0].ChartDataModelChangedEvent -= OnChartDataModelChanged;
                _charts[0].SetCrossHairLineColor = null;
                _charts[0].SetCrossHairLabelColor = null;

                _charts[0].VolumeToString = null;
                _charts[0].LotsToVolume = null;

                if (_charts[0] is StockChart stockChart)
                {
                    stockChart.AddIndicatorWindowEvent -= OnAddIndicatorWindowEvent;
                }

                _charts.Cleare();
                _charts = null;
            }

            // The cross hair is nulled even when no chart existed, so a later EnableCrossHair
            // starts from a clean state.
            _crossHair = null;
        }

        /// <summary>
        /// Disposes _tt but leaves the reference in place; InitToolTip assigns a fresh instance
        /// right after calling this.
        /// </summary>
        private void ClearToolTip()
        {
            _tt?.Dispose();
        }

        /// <summary>
        /// Resets the per-chart flags and applies the render defaults: high-speed shape rendering,
        /// anti-aliased text, Default mouse mode, no custom cursor and no inner border. Setting
        /// CustomCursorName to None also clears the chart control's Cursor property.
        /// </summary>
        private void SetupProperties()
        {
            _isAllowRequestData = true;
            _isMouseEnter = false;
            IsHighSpeedRenderingMode = true;
            ChartTextRenderingHint = Drawing.Text.TextRenderingHint.AntiAlias;
            _controlMouseDownMode = ControlMouseDownMode.Default;
            CustomCursorName = CustomCursorNames.None;
            HideBorderInChartControl(_wfChartHostCtrl._nChartCtrl);

        }

        /// <summary>
        /// Sets the inner border width to zero when the background frame is an NStandardFrameStyle;
        /// any other frame style is left alone. It is static so GetPrintBitmap can apply it to its
        /// temporary control as well.
        /// </summary>
        private static void HideBorderInChartControl(NChartControl chartControl)
        {
            var standartFrameStyle = chartControl.BackgroundStyle.FrameStyle as NStandardFrameStyle;
            if(standartFrameStyle != null)
            {
                standartFrameStyle.InnerBorderWidth = new NLength(0);
            }
            

        }

        /// <summary>
        /// InitChart calls this after every chart is built, so the WindowsFormsHost shows once a
        /// chart exists.
        /// </summary>
        public void SetVisible()
        {
            _formHost.Visibility = Visibility.Visible;
        }

        #endregion


        #region Properties

        public ChartCollection Charts
        {
            get { return _charts; }
        }

        /// <summary>
        /// Shape currently being drawn or edited. The setter mirrors each value into the data
        /// model's TempShape, including null, so _charts must be non-null whenever this is
        /// assigned.
        /// </summary>
        private ShapeBase ShapeToAdd
        {
            get { return _shapeToAdd; }
            
            set
            {
                _shapeToAdd = value;
                _charts.DataMdl.Shapes.TempShape = value;
            }
        }

        /// <summary>
        /// Device scale of the main window: the larger of the X and Y factors from
        /// TransformToDevice, e.g. 1.25 at 120 DPI. The cache is set to 1 before the attempt, so
        /// any exception, such as having no main window or presentation source yet, leaves 1 cached
        /// for the rest of the process.
        /// </summary>
        internal static double ScreenEnlargeKoef
        {
            get
            {
                if (_screenEnlargeKoef == null)
                {
                    _screenEnlargeKoef = 1;
                    try
                    {
                        var transform = PresentationSource.FromVisual(System.Windows.Application.Current.MainWindow).CompositionTarget.TransformToDevice;
                        var dx = transform.M11;
                        var dy = transform.M22;

                        _screenEnlargeKoef = Math.Max(dx, dy);
                    }
                    catch { }
                }
                return (double)_screenEnlargeKoef;
            }
        }

        #endregion

        /// <summary>
        /// Central cursor-mode switch, also reached from the chart through its EnableCrossHair
        /// event and from MouseUp between triangle and pitchfork clicks. It resets the cursor,
        /// drops the cross hair unless the new mode is CrossHair, discards an unfinished ShapeToAdd
        /// for every mode except triangle and pitchfork, and then picks the custom cursor for the
        /// mode.
        /// </summary>
        public void EnableCrossHair(API.CursorModes cursorMode)
        {
            // This runs while _crossHair still holds its old value, so when leaving cross-hair
            // mode only the cross cursor is adjusted and _controlMouseDownMode is not reset at
            // this step.
            ResetCursor();
            if (cursorMode != API.CursorModes.CrossHair)
                _crossHair = null;
            switch (cursorMode)
            {
                // Triangle and pitchfork shapes are placed over several clicks, and MouseUp calls
                // back here with the same mode between clicks, so their partial ShapeToAdd must
                // survive this call.
                case API.CursorModes.DrawTriangle:
                case API.CursorModes.DrawAndrewsPitchfork:
                    break;
                default:
                    if (ShapeToAdd != null)
                    {
                        ShapeToAdd = null;
                    }
                    break;
            }
            switch (cursorMode)
            {
                // The new cross hair starts at the current mouse position in chart client
                // coordinates and takes its line and label colors from the main chart. With no
                // charts the mode is entered without an object, and later code then treats the
                // cross hair as absent.
                case API.CursorModes.CrossHair:
                    if (_charts != null)
                    {
                        _crossHair = new CrossHair
                        {
                            CursorPt = _wfChartHostCtrl._nChartCtrl.PointToClient(System.Windows.Forms.Cursor.Position),
                            LineColor = _charts[0].ForeColor.ConvertToSystemDrawingColor(),
                            LabelFont = _charts[0].AxisLabelFont,
                        };
                        _crossHair.LineLabelForeColor = _charts[0].BackChartColor.ConvertToSystemDrawingColor();
                        _wfChartHostCtrl._nChartCtrl.Refresh();
                    }
                    break;
                case API.CursorModes.DrawVerticalLine:
                    CustomCursorName = CustomCursorNames.DrawVerticalLine;
                    break;
                case API.CursorModes.DrawHorizontalLine:
                    CustomCursorName = CustomCursorNames.DrawHorizontalLine;
                    break;
                case API.CursorModes.DrawTrendline:
                case API.CursorModes.DrawTrendlineByAngle:
                    CustomCursorName = CustomCursorNames.DrawTrendline;
                    break;

                case API.CursorModes.DrawFibonacciChannel:
                case API.CursorModes.DrawLinearRegressionChannel:
                case API.CursorModes.DrawEquidistantChannel:
                case API.CursorModes.DrawStandardDeviationChannel:
                case API.CursorModes.DrawFibonacciRetracement:
                case API.CursorModes.DrawFibonacciFan:
                case API.CursorModes.DrawFibonacciArcs:
                case API.CursorModes.DrawFibonacciExpansion:
                case API.CursorModes.DrawGannLine:
                case API.CursorModes.DrawGannFan:
                case API.CursorModes.DrawGannGrid:
                    CustomCursorName = CustomCursorNames.DrawChannel;
                    break;

                case API.CursorModes.DrawRectangle:
                    CustomCursorName = CustomCursorNames.DrawRectangle;
                    break;
                case API.CursorModes.DrawEllipse:
                    CustomCursorName = CustomCursorNames.DrawEllipse;
                    break;

                // The cursor image tracks progress: no shape yet gives DrawTriangle1, a shape
                // without its second point gives DrawTriangle2, a shape with its second point
                // gives DrawTriangle3. If ShapeToAdd is some other kind of shape, the cursor is
                // left as it is.
                case API.CursorModes.DrawTriangle:
                    CustomCursorNames newCustomCursorName = CustomCursorNames.None;
                    if (ShapeToAdd == null)
                    {
                        newCustomCursorName = CustomCursorNames.DrawTriangle1;
                    }
                    else
                    {
                        var shapeTriangle = ShapeToAdd as ShapeTriangle;
                        if (shapeTriangle == null)
                            break;
                        if (shapeTriangle.IsSecondPointInitialized)
                        {
                            newCustomCursorName = CustomCursorNames.DrawTriangle3;
                        }
                        else
                        {
                            newCustomCursorName = CustomCursorNames.DrawTriangle2;
                        }
                    }
                    if (newCustomCursorName != CustomCursorNames.None)
                    {
                        CustomCursorName = newCustomCursorName;
                    }
                    break;
                case API.CursorModes.DrawAndrewsPitchfork:
                    // Same three-stage cursor choice as for the triangle; newCustomCursorName is
                    // the variable declared in the previous case, since all cases of a switch
                    // share one scope.
                    newCustomCursorName = CustomCursorNames.None;
                    if (ShapeToAdd == null)
                    {
                        newCustomCursorName = CustomCursorNames.DrawFork1;
                    }
                    else
                    {
                        var shapeFork = ShapeToAdd as ShapeAndrewsPitchfork;
                        if (shapeFork == null)
                            break;
                        if (shapeFork.IsSecondPointInitialized)
                        {
                            newCustomCursorName = CustomCursorNames.DrawFork3;
                        }
                        else
                        {
                            newCustomCursorName = CustomCursorNames.DrawFork2;
                        }
                    }
                    if (newCustomCursorName != CustomCursorNames.None)
                    {
                        CustomCursorName = newCustomCursorName;
                    }
                    break;

                case API.CursorModes.DrawThumbsUp:
                case API.CursorModes.DrawThumbsDown:
                case API.CursorModes.DrawArrowUp:
                case API.CursorModes.DrawArrowDown:
                case API.CursorModes.DrawStopSign:
                case API.CursorModes.DrawCheckSign:
                case API.CursorModes.DrawLeftPriceLabel:
                case API.CursorModes.DrawRightPriceLabel:
                    CustomCursorName = CustomCursorNames.DrawArrow;
                    break;

                case API.CursorModes.DrawText:
                case API.CursorModes.DrawTextLabel:
                    CustomCursorName = CustomCursorNames.DrawText;
                    break;
                case API.CursorModes.DrawCycleLines:
                case API.CursorModes.DrawFibonacciTimeZones:
                    CustomCursorName = CustomCursorNames.DrawVerticalLines;
                    break;

                // Plain Cursor mode and any mode not listed above restore the default cursor and
                // repaint, which removes overlays such as the cross hair.
                default:
                    ControlCursor = Cursors.Default;
                    _wfChartHostCtrl._nChartCtrl.Refresh();
                    break;
            }
        }

        /// <summary>
        /// Given to the chart as a delegate in InitChartDelegates, so color changes on the chart
        /// reach the live cross hair; nothing happens while cross-hair mode is off.
        /// </summary>
        private void SetCrossHairLineColor(Drawing.Color color)
        {
            if (_crossHair != null)
            {
                _crossHair.LineColor = color;
            }
        }

        private void SetCrossHairLabelColor(Drawing.Color color)
        {
            if (_crossHair != null)
            {
                _crossHair.LineLabelForeColor = color;
            }
        }

        /// <summary>
        /// Maps the flag onto the control's ShapeRenderingMode: true is HighSpeed and false is
        /// HighQuality; reading back is true only for HighSpeed.
        /// </summary>
        public bool IsHighSpeedRenderingMode
        {
            get { return _wfChartHostCtrl._nChartCtrl.Settings.ShapeRenderingMode == ShapeRenderingMode.HighSpeed; }
            set { _wfChartHostCtrl._nChartCtrl.Settings.ShapeRenderingMode = value ? ShapeRenderingMode.HighSpeed : ShapeRenderingMode.HighQuality; }
        }

        public Drawing.Text.TextRenderingHint ChartTextRenderingHint
        {
            get { return _wfChartHostCtrl._nChartCtrl.Settings.TextRenderingHint; }
            set { _wfChartHostCtrl._nChartCtrl.Settings.TextRenderingHint = value; }
        }

        public event Action<ControlMouseDownMode> ControlModeChanged;

        /// <summary>
        /// Raised on right-button release with what lies under the cursor: the labeled line, a
        /// selected shape, the alert, the indicator and the indicator line, each possibly null,
        /// plus the Y scale value at the click.
        /// </summary>
        public event Action<IDynamicLabeledLine, ShapeBase, ChartAlert, AlgoIndicator, AlgoIndicatorLine, double> MouseRightButtonClick;
        public event Action MouseLeftButtonClick;
        public event Action<string> DropAction;
        public event Action<string, bool> PrinterSettingsChanged;
        public event Action ChartPropertiesChanged;
        public event Action<Key> Chart_KeyUpEvent;
        public event Action<string> ShowOctSettingsForSymbolRequest;
        /// <summary>
        /// The flag is false for a single-click close and true for a double click. A single click
        /// sends the cursor's screen position scaled to 96-DPI units; a double click sends
        /// PointToScreen of the click point.
        /// </summary>
        public event Action<List<API.IDynamicLabeledLine>, bool, Point> ClosePositionRequest;
        public event Action<API.ISelectedMarketLine> ChangePositionRequest;
        public event Action<API.IDynamicLabeledLine> ShowModifyOrderDialogRequest;
        public event Action<Model.ChartAlert> AlertChanged;
        /// <summary>
        /// Called after a text or text-label shape is added; a false result removes that shape
        /// again.
        /// </summary>
        public Func<ShapeBase, bool> ShowEditShapeDialogCallback { get; set; }
        /// <summary>
        /// Asked while dragging a stop-loss, take-profit or market line, with the order id and
        /// candidate price, for a profit value to show in the line's label.
        /// </summary>
        public Func<long, decimal, ZalraVo.Terminal.Common.BusinessObjects.SlTpProfit> GetSlTpProfitCallBack { get; set; }

        #region Charts

        /// <summary>
        /// Removes each handler currently in MouseRightButtonClick's invocation list one by one,
        /// leaving it null; the other events keep their subscribers.
        /// </summary>
        public void UnsubscribeEvents()
        {
            if (MouseRightButtonClick != null)
            {
                foreach (var handler in MouseRightButtonClick.GetInvocationList())
                {
                    MouseRightButtonClick -= handler as Action<API.IDynamicLabeledLine, Shapes.ShapeBase, Model.ChartAlert, Model.AlgoIndicator, Model.AlgoIndicatorLine, double> ;
                }
            }
        }

        /// <summary>
        /// Returns the first entry of the chart control's own Charts collection when it is a
        /// BaseChart, otherwise null. It reads the control's collection rather than _charts.
        /// </summary>
        public Chart.BaseChart GetChart()
        {
            Chart.BaseChart baseChart = null;
            if ((_wfChartHostCtrl._nChartCtrl.Charts != null) && (_wfChartHostCtrl._nChartCtrl.Charts.Count > 0))
            {
                baseChart = _wfChartHostCtrl._nChartCtrl.Charts[0] as Chart.BaseChart;
            }
            return baseChart;
        }

        /// <summary>
        /// Replaces any current chart with a TickChart over sourceArray and returns it as
        /// ITickChart. With isNormalizedXAxis false, dropping onto the control is switched off
        /// before the chart is built; true leaves AllowDrop as it was.
        /// </summary>
        public API.ITickChart AddTickChart(string uniqueSymbolName, string displaySymbolName, System.Collections.IList sourceArray, string yLabelFormat, int precision, bool isNormalizedXAxis, bool isShowLastTickTime = false)
        {
            if (!isNormalizedXAxis)
                _wfChartHostCtrl._nChartCtrl.AllowDrop = false;
            // Clear nulls _charts, so it must run before the new ChartCollection is assigned.
            Clear();
            var chart = new TickChart(_wfChartHostCtrl._nChartCtrl, yLabelFormat, precision, isNormalizedXAxis, ScreenEnlargeKoef, isShowLastTickTime);
            _charts = new ChartCollection(_wfChartHostCtrl._nChartCtrl, chart);
            InitChart(_wfChartHostCtrl._nChartCtrl, chart, uniqueSymbolName, displaySymbolName, sourceArray, Chart.TitlePosition.LeftTop);
            return chart as API.ITickChart;
        }

        /// <summary>
        /// Replaces any current chart with a StockChart, fetches the mouse service that
        /// ControlCursor needs, and binds the trade panel to a new OctViewModel built from the
        /// chart's Oct model after applying symbolProfile to it. A null profile is passed through
        /// unchanged.
        /// </summary>
        public API.IStockChart AddStockChart(string uniqueSymbolName, string displaySymbolName, System.Collections.IList sourceArray, string yLabelFormat, int precision, ZalraVo.Terminal.Common.BarPeriod periodicity, ZalraVo.Terminal.Common.Interfaces.ISymbolProfile symbolProfile = null)
        {
            Clear();
            var chart = new StockChart(_wfChartHostCtrl._nChartCtrl, yLabelFormat, precision, periodicity, ScreenEnlargeKoef);
            _charts = new ChartCollection(_wfChartHostCtrl._nChartCtrl, chart);
            InitChart(_wfChartHostCtrl._nChartCtrl, chart, uniqueSymbolName, displaySymbolName, sourceArray, Chart.TitlePosition.ShiftLeftTop);
            
            // Only this method sets _mouseService; without it the custom drawing cursors and the
            // split, hand and resize cursors never appear.
            _mouseService = _wfChartHostCtrl._nChartCtrl.View.GetServiceOfType(typeof(INMouseService)) as INMouseService;

            var iStockChart = chart as API.IStockChart;
            iStockChart.StockDataMdl.OctMdl.UpdateOctSettings(symbolProfile);
            _octViewModel = new OctViewModel(iStockChart.StockDataMdl.OctMdl);
            // Clear has already reset the previous view model, so the panel switches straight to
            // the new one.
            _wfChartHostCtrl._TradePanel.DataContext = _octViewModel;
            return iStockChart;
        }

        /// <summary>
        /// Setup shared by both chart kinds. The chart joins the panels, gets its callbacks, symbol
        /// names and title, makes this control its overlay paint callback, is sized to the control,
        /// gets its source with a Reset update, and recomputes its indicators. Finally the host is
        /// shown, _tt is rebuilt and the grid rectangles are recalculated.
        /// </summary>
        private void InitChart(NChartControl chartControl, Chart.BaseChart chart, string uniqueSymbolName, string displaySymbolName, System.Collections.IList sourceArray, Chart.TitlePosition titlePos)
        {
            chartControl.Panels.Add(chart);
            InitChartDelegates(chart);
            chart.DataMdl.UniqueSymbolName = uniqueSymbolName;
            chart.DataMdl.DisplaySymbolName = displaySymbolName;
            chart._title = new Chart.ChartTitle { Position = titlePos };
            // Routes the chart's paint callbacks into OnAfterPaint, where the cross hair, pending
            // shapes, dragged market lines, the moving splitter and the selected alert are drawn
            // over the chart.
            chart.OverlayPaintCallback = this;
            chart.UpdateChartSize(chartControl.Width, chartControl.Height, 0);
            chart.Source = sourceArray;
            // A Reset notification tells the chart that its whole source changed, rather than
            // describing a single added or removed item.
            chart.UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), false, false);
            chart.UpdateIndicators(false);

            SetVisible();

            // The new _tt is built from _charts and its data model, so it is created only after
            // both are set up.
            InitToolTip();

            _charts.UpdateAndRecalculateGrids();
        }

        /// <summary>
        /// Disposes the previous _tt, creates one for the current charts and data model, and hands
        /// its Reset to the main chart. OnChartDataModelChanged calls it again when the model
        /// changes, and it requires _charts to be non-null.
        /// </summary>
        public void InitToolTip()
        {
            ClearToolTip();
            _tt = new ChartToolTip(_wfChartHostCtrl._nChartCtrl, _charts, _charts.DataMdl);
            _charts[0].ResetToolTip = _tt.Reset;
        }

        /// <summary>
        /// Every assignment and subscription here has a matching removal in Clear; keep both sides
        /// in step when adding a callback.
        /// </summary>
        private void InitChartDelegates(Chart.BaseChart chart)
        {
            chart.RefreshParent = RefreshParrent;
            chart.LockParent = LockParrent;
            chart.UnlockParent = UnlockParrent;
            chart.EnableCrossHair += EnableCrossHair;
            chart.ChartDataModelChangedEvent += OnChartDataModelChanged;
            chart.SetCrossHairLineColor = SetCrossHairLineColor;
            chart.SetCrossHairLabelColor = SetCrossHairLabelColor;

            if (chart is StockChart stockChart)
            {
                stockChart.AddIndicatorWindowEvent += OnAddIndicatorWindowEvent;
            }
        }

        /// <summary>
        /// Both Lock and Unlock skip when the chart control or its Document is null, as after
        /// Dispose has nulled the control.
        /// </summary>
        private void UnlockParrent()
        {
            if (_wfChartHostCtrl._nChartCtrl != null && _wfChartHostCtrl._nChartCtrl.Document != null)
                _wfChartHostCtrl._nChartCtrl.Document.Unlock();

        }

        private void LockParrent()
        {
            if (_wfChartHostCtrl._nChartCtrl != null && _wfChartHostCtrl._nChartCtrl.Document != null)
                _wfChartHostCtrl._nChartCtrl.Document.Lock();
        }

        /// <summary>
        /// Repaints the chart control unless it is being disposed, then updates _tt; exceptions
        /// from either step are ignored.
        /// </summary>
        private void RefreshParrent()
        {
            try
            {
                if (_wfChartHostCtrl._nChartCtrl != null && !_wfChartHostCtrl._nChartCtrl.Disposing)
                    _wfChartHostCtrl._nChartCtrl.Refresh();
                _tt.Update();
            }
            catch { }
        }

        /// <summary>
        /// Подписываемся на все возможные события в WfChartHost
        /// </summary>
        private void RegisterChartControlEvents()
        {
            // The mouse wheel is taken from the host control, not the chart control; every other
            // event comes from the chart control.
            _wfChartHostCtrl._nChartCtrl.Layout += NChartCtrl_Layout;
            _wfChartHostCtrl._nChartCtrl.Resize += nChartCtrl_Resize;
            _wfChartHostCtrl._nChartCtrl.MouseMove += nChartCtrl_MouseMove;
            _wfChartHostCtrl._nChartCtrl.MouseDown += nChartCtrl_MouseDown;
            _wfChartHostCtrl._nChartCtrl.MouseUp += nChartCtrl_MouseUp;
            _wfChartHostCtrl._nChartCtrl.MouseDoubleClick += nChartCtrl_MouseDoubleClick;
            _wfChartHostCtrl._nChartCtrl.MouseLeave += nChartCtrl_MouseLeave;
            _wfChartHostCtrl._nChartCtrl.MouseEnter += nChartCtrl_MouseEnter;
            _wfChartHostCtrl.MouseWheel += ChartHost_MouseWheel;
            _wfChartHostCtrl._nChartCtrl.DragDrop += NChartCtrlOnDragDrop;
            _wfChartHostCtrl._nChartCtrl.DragEnter += NChartCtrlOnDragEnter;

            // The trade panel is subscribed only when the element host's child is a TradePanel at
            // construction time.
            if (_wfChartHostCtrl.elementHost1.Child is TradePanel _tradePanel)
            {
                _tradePanel.MouseEnter += TradePanel_MouseEnter;
            }
        }

        /// <summary>
        /// Any drag is accepted with the Move effect without checking its data format; the drop
        /// handler reads the data as a string.
        /// </summary>
        private void NChartCtrlOnDragEnter(object sender, DragEventArgs dragEventArgs)
        {
            dragEventArgs.Effect = DragDropEffects.Move;
        }

        private void NChartCtrlOnDragDrop(object sender, DragEventArgs dragEventArgs)
        {
            // GetData returns null when the dropped data has no string format, and that null is
            // passed on to DropAction.
            var displayName = (string)dragEventArgs.Data.GetData(DataFormats.StringFormat);
            DropAction?.Invoke(displayName);
        }

        private void NChartCtrl_Layout(object sender, LayoutEventArgs layoutEventArgs)
        {
            // Grid rectangles are recomputed on every layout pass once a chart exists; before that
            // the call is skipped.
            _charts?.RecalcGridRects();
        }


        private void ChartHost_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (_wfChartHostCtrl._nChartCtrl.Charts != null)
            {
                var chart = GetChart();
                if (chart != null)
                {
                    // Each wheel event scrolls a fixed 128 units in its direction, whatever its
                    // size: Delta 120 gives 128, Delta -240 gives -128, and Delta 0 gives 0. The
                    // request flag is always true.
                    chart.Scroll(Math.Sign(e.Delta) * 32 * 4, true, false);
                }
            }
        }

        /// <summary>
        /// Mirror of RegisterChartControlEvents, called from Dispose so the host controls stop
        /// referencing this instance.
        /// </summary>
        private void UnregisterChartControlEvents()
        {
            _wfChartHostCtrl._nChartCtrl.Layout -= NChartCtrl_Layout;
            _wfChartHostCtrl._nChartCtrl.Resize -= nChartCtrl_Resize;
            _wfChartHostCtrl._nChartCtrl.MouseMove -= nChartCtrl_MouseMove;
            _wfChartHostCtrl._nChartCtrl.MouseDown -= nChartCtrl_MouseDown;
            _wfChartHostCtrl._nChartCtrl.MouseUp -= nChartCtrl_MouseUp;
            _wfChartHostCtrl._nChartCtrl.MouseDoubleClick -= nChartCtrl_MouseDoubleClick;
            _wfChartHostCtrl._nChartCtrl.MouseLeave -= nChartCtrl_MouseLeave;
            _wfChartHostCtrl._nChartCtrl.MouseEnter -= nChartCtrl_MouseEnter;
            _wfChartHostCtrl.MouseWheel -= ChartHost_MouseWheel;
            _wfChartHostCtrl._nChartCtrl.DragDrop -= NChartCtrlOnDragDrop;
            _wfChartHostCtrl._nChartCtrl.DragEnter -= NChartCtrlOnDragEnter;
            if (_wfChartHostCtrl.elementHost1.Child is TradePanel _tradePanel)
            {
                _tradePanel.MouseEnter -= TradePanel_MouseEnter;
            }
        }

        private void nChartCtrl_Resize(object sender, EventArgs e)
        {
            UpdateChartSize();
        }

        private void UpdateChartSize()
        {
            _charts?.UpdateChartSizes(_wfChartHostCtrl._nChartCtrl, 0);
        }

        /// <summary>
        /// Handles a replaced data model on the main chart: resizes the charts, re-enables both
        /// zoom toolbar buttons and rebuilds _tt, which is built from the data model.
        /// </summary>
        private void OnChartDataModelChanged()
        {
            UpdateChartSize();
            GetChart()?.EnableZoomToolBarBtns(true, true);
            InitToolTip();
        }

        #endregion

        #region Paint

        /// <summary>
        /// Draws at most one overlay per paint, picked in order: in a drawing mode, the pending
        /// ShapeToAdd; otherwise, with the mouse over the control, the cross hair, then a dragged
        /// market line, then the moving splitter, then the selected alert. Any exception is
        /// swallowed so the rest of the paint continues.
        /// </summary>
        public void OnAfterPaint(NPanel panel, NPanelPaintEventArgs eventArgs)
        {
            try
            {
                // The range test needs ControlMouseDownMode to declare every drawing mode
                // contiguously from DrawVerticalLine to DrawTextLabel; a drawing mode declared
                // outside that span would get no overlay here and no commit in MouseUp.
                if ((int)_controlMouseDownMode >= (int)ControlMouseDownMode.DrawVerticalLine && (int)_controlMouseDownMode <= (int)ControlMouseDownMode.DrawTextLabel)
                {
                    // Editing an existing shape sets ShapeToAdd to a shape already in the
                    // collection, so only newly drawn shapes are painted as an overlay.
                    if (ShapeToAdd != null && !_charts.DataMdl.Shapes.Contains(ShapeToAdd))
                    {
                        ShapeToAdd.DrawOverlay(_wfChartHostCtrl._nChartCtrl, _charts, eventArgs.Graphics.DeviceGraphics, _charts[0].DataMdl);
                    }
                }
                else if (IsMouseOverControl())
                {
                    var selectedAlert = _charts.DataMdl.Alerts.SelectedAlert;
                    if (_isMouseEnter && _crossHair != null)
                    {
                        _crossHair.Draw(_wfChartHostCtrl._nChartCtrl, _charts, eventArgs.Graphics.DeviceGraphics, _charts.DataMdl);
                    }
                    else if (_isMouseEnter && _selectedMarketLine != null)
                    {
                        _selectedMarketLine.Draw(_wfChartHostCtrl._nChartCtrl, _charts.MainChart, eventArgs.Graphics.DeviceGraphics, _charts.DataMdl);
                    }
                    else if (_controlMouseDownMode == ControlMouseDownMode.MoveChartSplitter)
                    {
                        _charts.DrawMovingSplitter(_wfChartHostCtrl._nChartCtrl, eventArgs.Graphics.DeviceGraphics);
                    }
                    else if (selectedAlert != null && selectedAlert.WindowId >= 0 && selectedAlert.WindowId < _charts.Count)
                    {
                        _charts.DataMdl.Alerts.DrawSelectedAlert(_charts[selectedAlert.WindowId], selectedAlert, eventArgs.Graphics.DeviceGraphics);
                    }
                }
            }
            catch { }
        }

        public void OnBeforePaint(NPanel panel, NPanelPaintEventArgs eventArgs)
        {
        }

        /// <summary>
        /// Paint callbacks carry no mouse position, so the global cursor is converted to chart
        /// client coordinates and tested against the client rectangle.
        /// </summary>
        private bool IsMouseOverControl()
        {
            var clientPt = _wfChartHostCtrl._nChartCtrl.PointToClient(Control.MousePosition);
            return _wfChartHostCtrl._nChartCtrl.ClientRectangle.Contains(clientPt);
        }

        #endregion

        #region Events

        private void nChartCtrl_MouseEnter(object sender, EventArgs e)
        {
            _isMouseEnter = true;
            // Passing through None and back rebuilds the custom cursor and reapplies it, in case
            // another cursor replaced it while the pointer was outside.
            RegenerateCustomCursor();
        }

        /// <summary>
        /// Clears the hover state when the pointer leaves: the nearest-point tracking, _tt and, for
        /// a stock chart, the active candle, then invalidates so the candle highlight is redrawn
        /// without it.
        /// </summary>
        private void nChartCtrl_MouseLeave(object sender, EventArgs e)
        {
            _isMouseEnter = false;
            _charts.DataMdl.CursorNearesPt.Reset();

            _tt?.Reset();

            var stockChart = _charts[0] as StockChart;
            if (stockChart != null && stockChart.StockDataMdl != null)
            {
                stockChart.StockDataMdl.ClearActiveCandle();
                if (_wfChartHostCtrl._nChartCtrl != null)
                    _wfChartHostCtrl._nChartCtrl.View.Invalidate(false);
            }
        }

        private void TradePanel_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            _tt?.Reset();
        }

        /// <summary>
        /// Starts a gesture. The left button picks one action in order: drag a draggable order
        /// line, start or continue drawing in a drawing cursor mode, fix the cross hair, edit a
        /// selected shape (Ctrl copies it), move a splitter, drag an alert, or else let
        /// ChartCollection choose a scroll, zoom or shift mode. Right requests Cursor mode; middle
        /// requests CrossHair and returns.
        /// </summary>
        private void nChartCtrl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            _tt?.Reset();
            // Each new press allows one data request on the first step of a scroll drag.
            _isAllowRequestData = true;
            if (_charts == null)
                return;
            if (_charts[0].Restrictions.IsInteractive == false)
                return;
            _selectedMarketLine = null;
            switch (e.Button)
            {
                case MouseButtons.Left:
                    var pt = new Drawing.Point(e.X, e.Y);
                    var stockChart = _charts[0] as StockChart;
                    if (stockChart != null && stockChart.StockDataMdl != null)
                    {
                        // Clicks on the Oct shift triangle or tools area are acted on in MouseUp;
                        // these targets and the annotation close button end the press here, before
                        // MouseLeftButtonClick is raised.
                        if (stockChart.StockDataMdl.OctMdl.IsMouseOnShiftTriangle(pt, stockChart.Restrictions.IsShowOctTools) ||
                            stockChart.StockDataMdl.OctMdl.IsMouseOnToolsRect(pt, stockChart.Restrictions.IsShowOctTools) ||
                            stockChart.Annotations.IsCursorOnCloseButton(_wfChartHostCtrl._nChartCtrl, stockChart, stockChart.StockDataMdl, pt))
                            return;
                    }
                        
                    int chartId = Charts.GetChartIdByCursorPos(_wfChartHostCtrl._nChartCtrl, pt);
                    // Shapes are looked up only for stock charts; for a tick chart
                    // shapeUnderCursor stays null and the shape-editing branch never runs.
                    var shapeUnderCursor = stockChart?.DataMdl.GetShapeUnderCursor(pt, _wfChartHostCtrl._nChartCtrl, _charts);
                    var dynamicLabeledLine = _charts[0]?.Annotations.GetLineUnderCursor(Model.BaseDataModel.CreateRectAroundPt(pt), _charts.DataMdl);
                    Model.ChartAlert alertUnderCursor = null;
                    // A negative chart id is treated as a point outside every chart window, so no
                    // alert is looked up.
                    if (chartId >= 0)
                    {
                        alertUnderCursor = _charts[chartId].DataMdl.Alerts.GetAlertUnderCursor(pt, _wfChartHostCtrl._nChartCtrl, _charts);
                    }

                    // Dragging an order line takes priority even over an active drawing mode, but
                    // not over cross-hair mode.
                    if (_crossHair == null && dynamicLabeledLine != null && dynamicLabeledLine.CanDrag && stockChart != null)
                    {
                        //Поиск линий изменения стопа
                        _selectedMarketLine = _charts[0].Annotations.CreateSelectedMarketLine(dynamicLabeledLine, _charts.DataMdl, _charts[0].StopLevelsColor);
                        _controlMouseDownMode = ControlMouseDownMode.ChangeMarketLevel;
                    }
                    else if ((int)_charts[0].ChartSettings.CursorMode >= (int)API.CursorModes.DrawVerticalLine && (int)_charts[0].ChartSettings.CursorMode <= (int)API.CursorModes.DrawText)
                    {
                        // Triangle and pitchfork keep one ShapeToAdd across several clicks and add
                        // their points in MouseUp through InitNext, so the press only creates the
                        // shape on the first click. The break still reaches MouseLeftButtonClick
                        // below.
                        if (_charts[0].ChartSettings.CursorMode == API.CursorModes.DrawTriangle
                            || _charts[0].ChartSettings.CursorMode == API.CursorModes.DrawAndrewsPitchfork)
                        {
                            if (ShapeToAdd == null)
                            {
                                ShapeToAdd = _charts[0].ChartSettings.CursorMode.CreateShapeByCursorMode();
                            }
                            _controlMouseDownMode = _charts[0].ChartSettings.CursorMode.ToControlMouseDownMode();
                            
                            break;
                        }
                        
                        // Every other shape takes its first point here; if Init rejects the point,
                        // the shape is dropped and the mouse mode is left unchanged.
                        ShapeToAdd = _charts[0].ChartSettings.CursorMode.CreateShapeByCursorMode();
                        if (ShapeToAdd.Init(_wfChartHostCtrl._nChartCtrl, _charts, pt))
                        {
                            _controlMouseDownMode = _charts[0].ChartSettings.CursorMode.ToControlMouseDownMode();
                            _wfChartHostCtrl._nChartCtrl.View.Invalidate(false);
                        }
                        else
                        {
                            ShapeToAdd = null;
                        }
                    }
                    else if (_crossHair != null)
                    {
                        // A left press in cross-hair mode fixes the cross hair at the click; the
                        // release then requests Cursor mode.
                        _crossHair.FixCursor(_wfChartHostCtrl._nChartCtrl, _charts[0], _charts, _charts[0].DataMdl, true);
                    }
                    else if (shapeUnderCursor != null && shapeUnderCursor.IsSelected)
                    {
                        // The copy path needs Control alone; Ctrl with another modifier edits the
                        // original instead. The copy joins the collection at once and is marked as
                        // editing, and only vertical, horizontal and trend lines get a drawing
                        // mode, so other shape types keep the current mouse mode.
                        if (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control)
                        {
                            ShapeToAdd = shapeUnderCursor.CreateCopyByShape();
                            _charts.DataMdl.Shapes.Add(ShapeToAdd, true);
                            ShapeToAdd.IsEditing = true;
                            if (ShapeToAdd is ShapeVerticalLine)
                            {
                                _controlMouseDownMode = ControlMouseDownMode.DrawVerticalLine;
                            }
                            else if (ShapeToAdd is ShapeHorizontalLine)
                            {
                                _controlMouseDownMode = ControlMouseDownMode.DrawHorizontalLine;
                            }
                            else if (ShapeToAdd is ShapeTrendline)
                            {
                                _controlMouseDownMode = ControlMouseDownMode.DrawTrendline;
                                (ShapeToAdd as ShapeTrendline).PrepareToMove();
                            }
                        }
                        else
                        {
                            // Without Ctrl the selected shape itself becomes ShapeToAdd, so the
                            // release snaps it with MagnetPoint rather than adding it again.
                            ShapeToAdd = shapeUnderCursor;
                            ShapeToAdd.IsEditing = true;
                            if (shapeUnderCursor is ShapeVerticalLine)
                            {
                                _controlMouseDownMode = ControlMouseDownMode.DrawVerticalLine;
                            }
                            else if (shapeUnderCursor is ShapeHorizontalLine)
                            {
                                _controlMouseDownMode = ControlMouseDownMode.DrawHorizontalLine;
                            }
                            else if (shapeUnderCursor is ShapeTrendline)
                            {
                                _controlMouseDownMode = ControlMouseDownMode.DrawTrendline;
                                (shapeUnderCursor as ShapeTrendline).SetActivePt(pt);
                            }
                        }
                    }
                    else if (_charts.IsMouseOnResizeSplitter(_wfChartHostCtrl._nChartCtrl, pt))
                    {
                        // The splitter drag only records its start point: MouseMove just repaints,
                        // OnAfterPaint draws the moving splitter and MouseUp resizes the windows.
                        _mousePt = pt;
                        ControlCursor = Cursors.HSplit;
                        _controlMouseDownMode = ControlMouseDownMode.MoveChartSplitter;
                    }
                    // если попали на алерт - начинаем его двигать
                    else if (alertUnderCursor != null)
                    {
                        _controlMouseDownMode = ControlMouseDownMode.ChangeAlert;
                        // The active alert keeps the grab point; MouseMove updates its value and
                        // MouseUp stores it back as a price.
                        stockChart.DataMdl.Alerts.SelectedAlert = new Model.ActiveChartAlert(alertUnderCursor, pt);
                    }
                    else
                    {
                        _mousePt = pt;
                        //3 Смотрим и задаем режим движения мышки в окне
                        _controlMouseDownMode = _charts.GetChartModeOnMouseDown(_wfChartHostCtrl._nChartCtrl, _charts[0], _mousePt);
                        if (_controlMouseDownMode == ControlMouseDownMode.VerticalShifting)
                        {
                            ControlCursor = Cursors.SizeNS;
                        }
                    }
                    break;
                case MouseButtons.Right:
                    _charts[0].CursorToolBarButtonCheckChange(API.CursorModes.Cursor);
                    break;
                case MouseButtons.Middle:
                    _charts[0].CursorToolBarButtonCheckChange(API.CursorModes.CrossHair);
                    return;
            }
            // Raised for left and right presses alike, unless one of the early returns above ended
            // the handler.
            if (MouseLeftButtonClick != null)
                MouseLeftButtonClick.Invoke();
        }

        /// <summary>
        /// Continues the gesture started by MouseDown. It first feeds the cursor's chart-scale
        /// position to the data model's nearest-point tracking, then dispatches on
        /// _controlMouseDownMode: each drag mode updates and returns, while Default handles hover,
        /// which covers cross-hair tracking, cursor shape by what lies under the pointer, active
        /// candle selection and _tt.
        /// </summary>
        private void nChartCtrl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (_charts == null)
                return;
            if (_charts[0].Restrictions.IsInteractive == false)
                return;
            if (_isMouseEnter == false)
            {
                return;
            }

            var stockChart = _charts[0] as StockChart;

            var pt = new Drawing.Point(e.X, e.Y);
            // Converts the pixel point into the main chart's 2D scale values before the mode
            // switch, so the nearest point is tracked in every mode.
            var point = CalcSubs.ConvertPtToScale2D(_wfChartHostCtrl._nChartCtrl, Charts.MainChart, pt);
            _charts.DataMdl.SetNearestPtByCursor(point);
            
            int chartId = Charts.GetChartIdByCursorPos(_wfChartHostCtrl._nChartCtrl, pt);
            
            switch (_controlMouseDownMode)
            {
                case ControlMouseDownMode.Scrolling:
                    if (ControlCursor != Cursors.SizeWE)
                    {
                        ControlCursor = Cursors.SizeWE;
                    }                    
                    // Scroll receives the pixels moved since the anchor, positive when dragging
                    // left. The anchor advances only when Scroll returns true, so a refused step
                    // adds into the next one: anchor X 300 and a move to 280 give 20; if that is
                    // refused, a move to 270 gives 30.
                    if (_charts[0].Scroll(_mousePt.X - pt.X, _isAllowRequestData, false))
                        _mousePt = pt;
                    _isAllowRequestData = false;
                    return;
                case ControlMouseDownMode.Zooming:
                    // One zoom step per more than 32 pixels of horizontal travel: dx 40 zooms in
                    // the direction isRight selects and moves the anchor, dx 30 does nothing yet.
                    int dx = pt.X - _mousePt.X;
                    if (Math.Abs(dx) > 32)
                    {
                        var isRight = (dx > 0);
                        _charts[0].Zoom(isRight);
                        _mousePt = pt;
                    }
                    return;
                case ControlMouseDownMode.VerticalShifting:
                    // Any vertical change, even one pixel, is one shift step in the direction
                    // moved; the distance does not set the step size.
                    if (pt.Y != _mousePt.Y)
                    {
                        _charts[0].ChangeVerticalShift((pt.Y > _mousePt.Y));
                        _mousePt = pt;
                    }
                    return;
                case ControlMouseDownMode.ResizeRightShift:
                    if (stockChart != null)
                    {
                        stockChart.StockDataMdl.RightSideShift.Resizing(_wfChartHostCtrl._nChartCtrl, stockChart, pt);
                        _wfChartHostCtrl._nChartCtrl.Refresh();
                    }
                    return;
                case ControlMouseDownMode.MoveChartSplitter:
                    // Only repaints; OnAfterPaint draws the splitter at the live position and
                    // MouseUp applies the resize.
                    _wfChartHostCtrl._nChartCtrl.Invalidate(false);
                    return;
                case ControlMouseDownMode.ChangeMarketLevel:
                    //Прорисовывои линию для выбора цены стоп-лосса при Чарт-трейдинге
                    if (_charts[0] != null && _selectedMarketLine != null && stockChart != null)
                    {
                        _selectedMarketLine.ChangeValue(_wfChartHostCtrl._nChartCtrl, _charts[0], pt);
                        ZalraVo.Terminal.Common.BusinessObjects.SlTpProfit profit = null;
                        // Profit is asked for stop-loss or take-profit lines and for lines that
                        // are not pending limit or stop orders; otherwise null is passed to
                        // ChangeLineLabel.
                        if ((_selectedMarketLine.IsSlOrTp || !_selectedMarketLine.IsLimitOrStop) && GetSlTpProfitCallBack != null)
                        {
                            profit = GetSlTpProfitCallBack(_selectedMarketLine.OrderId, (decimal)_selectedMarketLine.Value);
                        }
                        _selectedMarketLine.ChangeLineLabel(_charts.MainChart.StopLevelsColor, _charts.MainChart.LimitLevelsColor, profit);
                        _wfChartHostCtrl._nChartCtrl.Invalidate(false);
                    }

                    return;
                case ControlMouseDownMode.DrawVerticalLine:
                case ControlMouseDownMode.DrawHorizontalLine:
                case ControlMouseDownMode.DrawTrendline:
                case ControlMouseDownMode.DrawTrendlineByAngle:
                case ControlMouseDownMode.DrawFibonacciChannel:
                case ControlMouseDownMode.DrawLinearRegressionChannel:
                case ControlMouseDownMode.DrawEquidistantChannel:
                case ControlMouseDownMode.DrawStandardDeviationChannel:
                case ControlMouseDownMode.DrawRectangle:
                case ControlMouseDownMode.DrawEllipse:
                case ControlMouseDownMode.DrawArrow:
                case ControlMouseDownMode.DrawFibonacciRetracement:
                case ControlMouseDownMode.DrawFibonacciTimeZones:
                case ControlMouseDownMode.DrawFibonacciFan:
                case ControlMouseDownMode.DrawFibonacciArcs:
                case ControlMouseDownMode.DrawFibonacciExpansion:
                case ControlMouseDownMode.DrawGannLine:
                case ControlMouseDownMode.DrawGannFan:
                case ControlMouseDownMode.DrawGannGrid:
                case ControlMouseDownMode.DrawCycleLines:
                case ControlMouseDownMode.DrawText:
                case ControlMouseDownMode.DrawTextLabel:
                    // Drawing is a drag: the press placed the shape, each move passes the current
                    // point to Init again and repaints, and the release commits the shape to the
                    // collection.
                    if (ShapeToAdd != null)
                    {
                        ShapeToAdd.Init(_wfChartHostCtrl._nChartCtrl, _charts, pt);
                        _wfChartHostCtrl._nChartCtrl.View.Invalidate(false);
                    }
                    return;

                case ControlMouseDownMode.ChangeAlert:
                    // While the pointer is outside every chart window, an alert drag is held until
                    // it returns.
                    if(chartId >= 0)
                    {
                        _charts.DataMdl.Alerts.ChangeActiveAlertValue(pt);
                        _wfChartHostCtrl._nChartCtrl.Invalidate(false);
                    }
                    return;

                default:
                    {
                        // isUpdateCrossHair collects whether a repaint is needed: the cross hair
                        // moved, or the active candle changed.
                        bool isUpdateCrossHair = false;
                        if (_crossHair != null)
                        {
                            _crossHair.CursorPt = pt;
                            isUpdateCrossHair = true;
                        }
                        // A fixed cross hair skips all hover feedback; ResetCursor only toggles
                        // between the cross and default cursors by grid position.
                        if (_crossHair != null && _crossHair.IsFixed)
                        {
                            ResetCursor();
                        }
                        else if (chartId >= 0 && _charts[chartId].DataMdl.Alerts.GetAlertUnderCursor(pt, _wfChartHostCtrl._nChartCtrl, _charts) != null)
                        {
                            if (_crossHair == null)
                            {
                                ControlCursor = Cursors.Hand;
                            }
                        }
                        else if (stockChart != null)
                        {
                            if (_charts.IsMouseOnResizeSplitter(_wfChartHostCtrl._nChartCtrl, pt))
                            {
                                ControlCursor = Cursors.HSplit;
                            }
                            else if (stockChart.StockDataMdl.RightSideShift.IsMouseOnShiftTriangle(_wfChartHostCtrl._nChartCtrl, stockChart, pt))
                            {
                                ControlCursor = Cursors.SizeWE;
                            }
                            else if (stockChart.StockDataMdl.OctMdl.IsMouseOnShiftTriangle(pt, stockChart.Restrictions.IsShowOctTools) ||
                                stockChart.StockDataMdl.OctMdl.IsMouseOnToolsRect(pt, stockChart.Restrictions.IsShowOctTools))
                            {
                                if (_crossHair == null)
                                {
                                    ControlCursor = Cursors.Hand;
                                }
                            }
                            else if (_charts[0].Annotations.IsCursorOnCloseButton(_wfChartHostCtrl._nChartCtrl, stockChart, stockChart.StockDataMdl, pt))
                            {
                                if (_crossHair == null)
                                {
                                    ControlCursor = Cursors.Hand;
                                }
                            }
                            else if ((int)_charts[0].ChartSettings.CursorMode >= (int)API.CursorModes.DrawVerticalLine && (int)_charts[0].ChartSettings.CursorMode <= (int)API.CursorModes.DrawText)
                            {
                                if (_customCursorName != CustomCursorNames.None && (ControlCursor == Cursors.HSplit || ControlCursor == Cursors.SizeNS || ControlCursor == Cursors.SizeWE || ControlCursor == Cursors.Hand))
                                {
                                    RegenerateCustomCursor();
                                }
                            }
                            else if (_charts[0].Annotations.GetLineUnderCursor(Model.BaseDataModel.CreateRectAroundPt(pt), stockChart.DataMdl) != null)
                            {
                                // The line is looked up a second time; only lines that can be
                                // dragged show the hand cursor, and only outside cross-hair mode.
                                if (_crossHair == null && _charts[0].Annotations.GetLineUnderCursor(Model.BaseDataModel.CreateRectAroundPt(pt), stockChart.DataMdl).CanDrag)
                                {
                                    ControlCursor = Cursors.Hand;
                                }
                            }
                            else
                            {
                                ResetCursor();
                            }
                            bool isStockChartChanged;
                            bool hasActiveCandle;
                            // The active candle is updated on every stock-chart hover, whichever
                            // cursor branch ran above.
                            stockChart.StockDataMdl.SelectActiveCandle(_wfChartHostCtrl._nChartCtrl, stockChart, pt, out isStockChartChanged, out hasActiveCandle);
                            isUpdateCrossHair |= isStockChartChanged;
                        }
                        else
                        {
                            ResetCursor();
                        }

                        // _tt gets the pixel point on every Default-mode move, for tick and stock
                        // charts alike.
                        _tt.Init(pt);


                        if (isUpdateCrossHair)
                            _wfChartHostCtrl._nChartCtrl.View.Invalidate(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Without a cross hair, resets the cursor, the mouse mode and the custom cursor; this is
        /// how most gestures end. With a cross hair only the cursor changes, cross inside the grid
        /// and default outside, and _controlMouseDownMode is left as it is. Both writes skip when
        /// the cursor already matches.
        /// </summary>
        private void ResetCursor()
        {
            if (_crossHair == null)
            {
                ControlCursor = Cursors.Default;
                _controlMouseDownMode = ControlMouseDownMode.Default;
                CustomCursorName = CustomCursorNames.None;
            }
            else
            {
                if (_crossHair.MouseInGridRect)
                {
                    if (ControlCursor != Cursors.Cross) ControlCursor = Cursors.Cross;
                }
                else
                {
                    if (ControlCursor == Cursors.Cross) ControlCursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Rebuilds the current custom cursor by passing through None, which disposes the old
        /// Cursor and clears the chart control's Cursor, then creates a fresh one from its
        /// resource.
        /// </summary>
        private void RegenerateCustomCursor()
        {
            if (_customCursorName != CustomCursorNames.None)
            {
                var savedName = _customCursorName;
                CustomCursorName = CustomCursorNames.None;
                CustomCursorName = savedName;
            }
        }

        /// <summary>
        /// Setting a name builds a new Cursor from the matching resource and makes it the mouse
        /// service's default cursor through ControlCursor. A name without a case here reapplies
        /// whatever _customCursor already holds.
        /// </summary>
        private CustomCursorNames CustomCursorName
        {
            get { return _customCursorName; }
            set
            {
                _customCursorName = value;
                switch (_customCursorName)
                {
                    case CustomCursorNames.None:
                        // None also clears the chart control's own Cursor property, which the
                        // other names leave alone; they work only through ControlCursor.
                        _wfChartHostCtrl._nChartCtrl.Cursor = null;
                        if (_customCursor != null)
                            _customCursor.Dispose();
                        _customCursor = null;
                        return;
                    case CustomCursorNames.DrawArrow:
                        _customCursor = new Cursor(Properties.Resources.DrawArrow.Handle);
                        break;
                    case CustomCursorNames.DrawChannel:
                        _customCursor = new Cursor(Properties.Resources.DrawChannel.Handle);
                        break;
                    case CustomCursorNames.DrawEllipse:
                        _customCursor = new Cursor(Properties.Resources.DrawEllipse.Handle);
                        break;
                    case CustomCursorNames.DrawHorizontalLine:
                        _customCursor = new Cursor(Properties.Resources.DrawHorizontalLine.Handle);
                        break;
                    case CustomCursorNames.DrawRectangle:
                        _customCursor = new Cursor(Properties.Resources.DrawRectangle.Handle);
                        break;
                    case CustomCursorNames.DrawText:
                        _customCursor = new Cursor(Properties.Resources.DrawText.Handle);
                        break;
                    case CustomCursorNames.DrawTrendline:
                        _customCursor = new Cursor(Properties.Resources.DrawTrendline.Handle);
                        break;
                    case CustomCursorNames.DrawTriangle1:
                        _customCursor = new Cursor(Properties.Resources.DrawTriangle1.Handle);
                        break;
                    case CustomCursorNames.DrawTriangle2:
                        _customCursor = new Cursor(Properties.Resources.DrawTriangle2.Handle);
                        break;
                    case CustomCursorNames.DrawTriangle3:
                        _customCursor = new Cursor(Properties.Resources.DrawTriangle3.Handle);
                        break;
                    case CustomCursorNames.DrawFork1:
                        _customCursor = new Cursor(Properties.Resources.DrawFork1.Handle);
                        break;
                    case CustomCursorNames.DrawFork2:
                        _customCursor = new Cursor(Properties.Resources.DrawFork2.Handle);
                        break;
                    case CustomCursorNames.DrawFork3:
                        _customCursor = new Cursor(Properties.Resources.DrawFork3.Handle);
                        break;
                    case CustomCursorNames.DrawVerticalLine:
                        _customCursor = new Cursor(Properties.Resources.DrawVerticalLine.Handle);
                        break;
                    case CustomCursorNames.DrawVerticalLines:
                        _customCursor = new Cursor(Properties.Resources.DrawVerticalLines.Handle);
                        break;
                }
                ControlCursor = _customCursor;
            }
        }

        /// <summary>
        /// The cursor lives on the chart's mouse service, not on the control's Cursor property.
        /// Before AddStockChart fetched the service, reads return null and writes are dropped; a
        /// write of the current value is skipped.
        /// </summary>
        private Cursor ControlCursor
        {
            get
            {
                return _mouseService?.DefaultCursor;
            }
            set
            {
                if (_mouseService != null && _mouseService.DefaultCursor != value)
                {
                    _mouseService.DefaultCursor = value;
                }
            }
        }

        /// <summary>
        /// Completes the gesture. For the left button, in order: the Oct triangle toggles the Oct
        /// panel, the Oct tools area raises ShowOctSettingsForSymbolRequest, closable lines go to
        /// ClosePositionRequest, cross-hair mode requests Cursor mode, drag modes are finalised, a
        /// dragged market line goes to ChangePositionRequest, a drawn shape is committed, a dragged
        /// alert is stored, and otherwise a shape may be selected. The right button reports what is
        /// under the cursor.
        /// </summary>
        private void nChartCtrl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            _tt?.Reset();
            _isAllowRequestData = true;
            if (_charts == null)
                return;
            if (_charts[0].Restrictions.IsInteractive == false)
                return;

            var pt = new Drawing.Point(e.X, e.Y);
            var stockChart = _charts[0] as StockChart;
            int chartId = Charts.GetChartIdByCursorPos(_wfChartHostCtrl._nChartCtrl, pt);
            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (stockChart != null && stockChart.StockDataMdl != null)
                    {
                        if (stockChart.StockDataMdl.OctMdl.IsMouseOnShiftTriangle(pt, stockChart.Restrictions.IsShowOctTools))
                        {
                            stockChart.StockDataMdl.OctMdl.IsVisible = !stockChart.StockDataMdl.OctMdl.IsVisible;
                            // The data model is updated after the toggle so the chart redraws with
                            // the Oct panel shown or hidden.
                            stockChart.UpdateDataModel(null, true, false);
                            return;
                        }
                        if (stockChart.StockDataMdl.OctMdl.IsMouseOnToolsRect(pt, stockChart.Restrictions.IsShowOctTools))
                        {
                            if (ShowOctSettingsForSymbolRequest != null)
                                ShowOctSettingsForSymbolRequest.Invoke(stockChart.DataMdl?.UniqueSymbolName);
                            return;
                        }
                        var lines = _charts[0].Annotations.GetAllLinesToClose(_wfChartHostCtrl._nChartCtrl, stockChart, stockChart.StockDataMdl, pt);
                        // A single click closes positions only when one-click trading is not in
                        // double-click mode; otherwise the double-click handler does it.
                        if (lines.Count > 0 && ClosePositionRequest != null && ZalraVo.Terminal.Settings.Configs.Config.OneClickTrading != ZalraVo.Terminal.Common.BusinessObjects.OneClickTradingModes.doubleClickTrading)
                        {
                            // Single-click closes send the cursor position in 96-DPI screen units
                            // from GetMouseCoordinates.
                            var pos = GetMouseCoordinates();
                            ClosePositionRequest(lines, false, pos);
                            return;
                        }
                    }

                        
                    // In cross-hair mode a release only requests Cursor mode and returns, skipping
                    // every later step including shape selection.
                    if (_crossHair != null)
                    {
                        _charts[0].CursorToolBarButtonCheckChange(API.CursorModes.Cursor);
                        return;
                    }
                    else if (_controlMouseDownMode == ControlMouseDownMode.Scrolling
                        || _controlMouseDownMode == ControlMouseDownMode.Zooming
                        || _controlMouseDownMode == ControlMouseDownMode.VerticalShifting
                        || _controlMouseDownMode == ControlMouseDownMode.ResizeRightShift
                        || _controlMouseDownMode == ControlMouseDownMode.MoveChartSplitter)
                    {

                        // Right-shift resizing is committed and the model refreshed, and splitter
                        // moves resize the windows now; scrolling, zooming and shifting need
                        // nothing more because MouseMove already applied each step.
                        if (_controlMouseDownMode == ControlMouseDownMode.ResizeRightShift && stockChart != null)
                        {
                            stockChart.StockDataMdl.RightSideShift.EndResizing(_wfChartHostCtrl._nChartCtrl, stockChart, pt);
                            stockChart.UpdateDataModel(null, true, false);
                        }
                        else if (_controlMouseDownMode == ControlMouseDownMode.MoveChartSplitter)
                        {
                            _charts.ResizeChartsBySplitter(_wfChartHostCtrl._nChartCtrl);
                        }

                        //for any cases
                        ResetCursor();
                    }
                    else if (_controlMouseDownMode == ControlMouseDownMode.ChangeMarketLevel)
                    {
                        // An unchanged line raises nothing; it stays in _selectedMarketLine until
                        // the next press clears it.
                        if (ChangePositionRequest != null && _selectedMarketLine != null && _selectedMarketLine.IsChanged)
                        {
                            _selectedMarketLine.FixModification();
                            ChangePositionRequest(_selectedMarketLine);
                            _selectedMarketLine = null;
                            _wfChartHostCtrl._nChartCtrl.Invalidate(false);
                        }
                        ResetCursor();
                        return;
                    }
                    else if ((int)_controlMouseDownMode >= (int)ControlMouseDownMode.DrawVerticalLine && (int)_controlMouseDownMode <= (int)ControlMouseDownMode.DrawTextLabel)
                    {
                        // Set from ShapeToAdd.IsChanged; when true the handler returns before
                        // single-click selection, so finishing a changed shape does not also
                        // select a shape under the pointer.
                        bool isMouseDownModeChanged = false;

                        if (ShapeToAdd != null)
                        {
                            // The type checks are exact, so a subclass of ShapeTriangle or
                            // ShapeAndrewsPitchfork would not take the multi-click path.
                            var isTriangle = ShapeToAdd.GetType() == typeof(ShapeTriangle);
                            var shapeTriangle = ShapeToAdd as ShapeTriangle;
                            // Each release adds the next point. While the third point is missing,
                            // the shape stays pending and EnableCrossHair re-enters the same mode
                            // so the cursor shows the next stage.
                            if (isTriangle && !shapeTriangle.IsThirdPointInitialized)
                            {
                                shapeTriangle.InitNext(_wfChartHostCtrl._nChartCtrl, _charts, pt);
                                if (!shapeTriangle.IsThirdPointInitialized)
                                {
                                    _wfChartHostCtrl._nChartCtrl.View.Invalidate(false);
                                    EnableCrossHair(API.CursorModes.DrawTriangle);
                                    return;
                                }
                            }
                            var isFork = ShapeToAdd.GetType() == typeof(ShapeAndrewsPitchfork);
                            var shapeFork = ShapeToAdd as ShapeAndrewsPitchfork;
                            if (isFork && !shapeFork.IsThirdPointInitialized)
                            {
                                shapeFork.InitNext(_wfChartHostCtrl._nChartCtrl, _charts, pt);
                                if (!shapeFork.IsThirdPointInitialized)
                                {
                                    _wfChartHostCtrl._nChartCtrl.View.Invalidate(false);
                                    EnableCrossHair(API.CursorModes.DrawAndrewsPitchfork);
                                    return;
                                }
                            }

                            // A new shape is added and snapped with MagnetLine; a text or
                            // text-label shape also opens the edit dialog, and a false result
                            // removes it again. A shape already in the collection, being edited,
                            // snaps with MagnetPoint instead.
                            if (!_charts.DataMdl.Shapes.Contains(ShapeToAdd))
                            {
                                if (_charts.DataMdl.Shapes.Add(ShapeToAdd, true))
                                {
                                    var shapeType = ShapeToAdd.GetType();
                                    if (shapeType == typeof(ShapeText) || shapeType == typeof(ShapeTextLabel))
                                    {
                                        if (ShowEditShapeDialogCallback != null)
                                        {
                                            var result = ShowEditShapeDialogCallback(ShapeToAdd);
                                            if (!result)
                                            {
                                                _charts.DataMdl.Shapes.Remove(ShapeToAdd, false);
                                            }
                                        }
                                    }
                                }
                                ShapeToAdd.MagnetLine(Terminal.Settings.Configs.Config.Instance.Objects.MagnetSensitivity, _wfChartHostCtrl._nChartCtrl, _charts[0], _charts.DataMdl);
                            }
                            else
                            {
                                ShapeToAdd.MagnetPoint(Terminal.Settings.Configs.Config.Instance.Objects.MagnetSensitivity, _wfChartHostCtrl._nChartCtrl, _charts[0], _charts.DataMdl);
                            }

                            // IsChanged is read before the shape is released; setting ShapeToAdd
                            // to null also clears the data model's TempShape.
                            isMouseDownModeChanged = ShapeToAdd.IsChanged;
                            ShapeToAdd.IsEditing = false;
                            ShapeToAdd = null;
                            if (ChartPropertiesChanged != null)
                            {
                                ChartPropertiesChanged();
                            }
                        }
                        // Every drawing-mode release, with or without a shape, ends by requesting
                        // Cursor mode on the toolbar.
                        _charts[0].CursorToolBarButtonCheckChange(API.CursorModes.Cursor);
                        if (isMouseDownModeChanged)
                        {
                            return;
                        }
                        
                    }
                    else if (stockChart?.DataMdl?.Alerts?.SelectedAlert != null)
                    {
                        // The alert is stored only when released inside the grid of a chart
                        // window; otherwise the drag is dropped. Either way the selection is
                        // cleared and the cursor reset.
                        if (chartId >= 0 && stockChart.DataMdl.Alerts.SelectedAlert.IsPtInGridRect(_charts[chartId].GridRect))
                        {
                            // Храним только цену
                            stockChart.DataMdl.Alerts.SelectedAlert.ConvertPtToPrice(_wfChartHostCtrl._nChartCtrl, _charts[chartId]);
                            if (AlertChanged != null)
                            {
                                AlertChanged((Model.ChartAlert)stockChart.DataMdl.Alerts.SelectedAlert);
                            }
                        }                        
                        stockChart.DataMdl.Alerts.SelectedAlert = null;
                        ResetCursor();
                        return;
                    }
                    
                    

                    // Single-click selection applies only when SelectObjectBySingleClick is on;
                    // the double-click handler covers the opposite setting.
                    if (stockChart != null 
                        && Terminal.Settings.Configs.Config.Instance.Objects.SelectObjectBySingleClick 
                        && stockChart.DataMdl.SelectShape(pt, _wfChartHostCtrl._nChartCtrl, _charts))
                    {
                        _wfChartHostCtrl._nChartCtrl.View.Invalidate(false);
                    }
                    break;
                case MouseButtons.Right:
                    // Right click gathers context: the Y scale value at the cursor, the labeled
                    // line, a shape only if already selected, and the indicator and alert in the
                    // window under the pointer. For a tick chart every item stays null and
                    // resVector keeps its constructed value.
                    NVector2DD resVector = new NVector2DD();
                    ShapeBase activeShape = null;
                    Model.ChartAlert alert = null;
                    IDynamicLabeledLine line = null;
                    AlgoIndicator indicator = null;
                    AlgoIndicatorLine indLine = null;
                    if (stockChart != null && stockChart.StockDataMdl != null)
                    {
                        resVector = CalcSubs.ConvertPtToScale2D(_wfChartHostCtrl._nChartCtrl, stockChart, pt);
                        line = stockChart.Annotations.GetLineUnderCursor(Model.BaseDataModel.CreateRectAroundPt(pt), stockChart.DataMdl);
                        activeShape = stockChart.DataMdl.GetShapeUnderCursor(pt, _wfChartHostCtrl._nChartCtrl, _charts);
                        if (activeShape != null && !activeShape.IsSelected)
                            activeShape = null;
                        if (chartId >= 0)
                        {
                            DateTime? timeStamp;
                            double value;
                            string label;
                            // Only the indicator and its line are used; timeStamp, value and label
                            // are discarded.
                            stockChart.DataMdl.GetIndicatorUnderCursor(pt, _wfChartHostCtrl._nChartCtrl, _charts[chartId], out timeStamp, out indicator, out indLine, out value, out label);

                            alert = _charts[chartId].DataMdl.Alerts.GetAlertUnderCursor(pt, _wfChartHostCtrl._nChartCtrl, _charts);
                        }
                    }
                    if (MouseRightButtonClick != null)
                        MouseRightButtonClick(line, activeShape, alert, indicator, indLine, resVector.Y);
                    break;
            }
        }

        /// <summary>
        /// Converts the screen cursor position from device pixels to 96-DPI units with the host's
        /// DPI.
        /// </summary>
        private Point GetMouseCoordinates()
        {
            var pos = System.Windows.Forms.Cursor.Position;

            float dpiX;
            float dpiY;
            using (var graphics = _wfChartHostCtrl.CreateGraphics())
            {
                dpiX = graphics.DpiX;
                dpiY = graphics.DpiY;
            }
            // The multiplication is in integers and the division in float, then truncated: at 144
            // DPI, X 1500 becomes 144000 / 144 = 1000.
            pos.X = (int)(pos.X * 96 / dpiX);
            pos.Y = (int)(pos.Y * 96 / dpiY);

            return new System.Windows.Point(pos.X, pos.Y);
        }

        /// <summary>
        /// Обработка события, когда дважды щелкают мышью на окне
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nChartCtrl_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Left double-click on a stock chart: closable lines go to ClosePositionRequest with
            // true; otherwise a line under the pointer opens the modify dialog; otherwise, when
            // single-click selection is off, a shape is selected. Closing here does not depend on
            // the one-click trading mode.
            var pt = new Drawing.Point(e.X, e.Y);
            var stockChart = _charts[0] as StockChart;
            if (e.Button == MouseButtons.Left 
                && stockChart != null
                && stockChart.StockDataMdl != null)
            {
                var lines = _charts[0].Annotations.GetAllLinesToClose(_wfChartHostCtrl._nChartCtrl, stockChart, stockChart.StockDataMdl, pt);
                if (lines.Count > 0 && ClosePositionRequest != null)
                {
                    // PointToScreen is the WPF user control's method, applied to the chart
                    // control's client point.
                    var pos = PointToScreen(new Point(pt.X, pt.Y));
                    ClosePositionRequest(lines, true, pos);
                    return;
                }

                var line = _charts[0].Annotations.GetLineUnderCursor(Model.BaseDataModel.CreateRectAroundPt(pt), _charts.DataMdl);
                if (line != null && ShowModifyOrderDialogRequest != null)
                {
                    _selectedMarketLine = null;
                    ResetCursor();
                    ShowModifyOrderDialogRequest(line);
                    return;
                }

                if (Terminal.Settings.Configs.Config.Instance.Objects.SelectObjectBySingleClick == false
                    && stockChart.DataMdl.SelectShape(pt, _wfChartHostCtrl._nChartCtrl, _charts))
                {
                    _wfChartHostCtrl._nChartCtrl.View.Invalidate(false);
                }
            }
        }

        #endregion

        #region UserControl
        /// <summary>
        /// Forwards a key to the main chart as an upper-case name. With Alt alone the name comes
        /// from SystemKey, because WPF reports Key.System while Alt is held. Each modifier flag is
        /// true only when that modifier is the only one pressed. ChartPropertiesChanged is raised
        /// when KeyPress reports settings to apply and save.
        /// </summary>
        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (_wfChartHostCtrl._nChartCtrl.Charts != null)
            {
                _tt?.Reset();
                var mainChart = GetChart();
                if (mainChart != null)
                {
                    var isControlPressed = (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control);
                    var isAltPressed = (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Alt);
                    var isShiftPressed = (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Shift);

                    string keyName = isAltPressed ? e.SystemKey.ToString().ToUpper() : e.Key.ToString().ToUpper();

                    var applyAndSaveSettings = mainChart.KeyPress(keyName, e, isControlPressed, isAltPressed, isShiftPressed);
                    if (ChartPropertiesChanged != null && applyAndSaveSettings)
                    {
                        ChartPropertiesChanged();
                    }
                }
            }
        }
        #endregion

        #region Menu functions

        /// <summary>
        /// Sets the mouse mode directly, without touching the cursor or the cross hair.
        /// </summary>
        public void ChangeControlMode(ControlMouseDownMode ctrlMouseDownMode)
        {
            _controlMouseDownMode = ctrlMouseDownMode;
        }

        public void RefreshChartControl()
        {
            _wfChartHostCtrl._nChartCtrl.Refresh();
        }

        public void ChangeOctPanelSize(double width, double height)
        {
            _wfChartHostCtrl.ChangeTradePanelSize(width, height);
        }

        public void ChangeOctPanelVisibility(bool isVisible)
        {
            _wfChartHostCtrl.ChangeTradePanelVisibility(isVisible);
        }

        /// <summary>
        /// Assigns window ids to an indicator's output lines and levels, creating IndicatorChart
        /// windows as needed under the indicator's write lock, then hands it to _charts and resets
        /// the main chart's data model. Indicators with new outputs map each line separately;
        /// others get one window chosen by ShowInSeparateWindow.
        /// </summary>
        public void AddIndicator(Model.AlgoIndicator indicator)
        {
            // Окно добавлять нужно до того как добавляет в модель.
            // так как отрисовывать будем только для окна в котором модель создана.
            using (indicator.GetWriteLock())
            {
                if (indicator.HasNewOutputs)
                {
                    var curWindowsCount = _charts.Count;
                    foreach (Model.AlgoIndicatorLine ol in indicator.OutputLines)
                    {
                        // Unset ids default to the indicator's WindowId when it shows in a
                        // separate window, else to 0, the main chart.
                        if (!ol.WindowId.HasValue)
                            ol.WindowId = indicator.ShowInSeparateWindow ? indicator.WindowId : 0;
                    }
                    foreach (Model.AlgoIndicatorLevel lines in indicator.Levels)
                    {
                        if (!lines.WindowId.HasValue)
                            lines.WindowId = indicator.ShowInSeparateWindow ? indicator.WindowId : 0;
                    }
                    var testCount = curWindowsCount;
                    // For each requested id from the current window count up to 5, if any output
                    // line asks for it, a window is appended and the lines and levels with that id
                    // move to the new window's index. With one window and lines asking for 3, one
                    // chart is added and those lines become 1. Levels never create windows, and
                    // ids above 5 are left unchanged.
                    for (var i = curWindowsCount; i <= 5; i++)
                    {
                        if (indicator.OutputLines.Any(line => line.WindowId == i))
                        {
                            var chart = new IndicatorChart(_wfChartHostCtrl._nChartCtrl, _charts[0].DataMdl, ScreenEnlargeKoef, _charts.ChartProps);
                            _charts.Add(chart, _wfChartHostCtrl._nChartCtrl);
                            testCount++;
                            foreach (Model.AlgoIndicatorLine ol in indicator.OutputLines)
                            {
                                if (ol.WindowId == i)
                                {
                                    ol.WindowId = testCount - 1;
                                }
                            }
                            foreach (Model.AlgoIndicatorLevel lines in indicator.Levels)
                            {
                                if (lines.WindowId == i)
                                {
                                    lines.WindowId = testCount - 1;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (indicator.ShowInSeparateWindow)
                    {
                        // An id of 0 or below, or one not matching an existing window, gets a new
                        // window. With six windows already present the method returns before the
                        // indicator is added to _charts at all.
                        if (indicator.WindowId <= 0 || indicator.WindowId >= _charts.Count)
                        {
                            if (_charts.Count > 5)
                                return;
                            var chart = new IndicatorChart(_wfChartHostCtrl._nChartCtrl, _charts[0].DataMdl, ScreenEnlargeKoef, _charts.ChartProps);
                            _charts.Add(chart, _wfChartHostCtrl._nChartCtrl);
                            indicator.WindowId = _charts.Count - 1;
                        }
                    }
                    else
                    {
                        indicator.WindowId = 0;
                    }
                }
            }
            _charts.AddIndicator(indicator);

            _charts.MainChart.UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), false, false);
        }

        /// <summary>
        /// ChartCollection decides which windows become empty; this only removes their panels from
        /// the chart control.
        /// </summary>
        public void DeleteIndicator(string indicatorGuid)
        {
            var removableCharts = _charts.DeleteIndicator(_wfChartHostCtrl._nChartCtrl, indicatorGuid);
            foreach(var chart in removableCharts)
            {
                RemoveChart(chart);
            }
        }
        public void DeleteIndicatorWindow(string chartGuid)
        {
            var chart = _charts.DeleteIndicatorWindow(_wfChartHostCtrl._nChartCtrl, chartGuid);
            RemoveChart(chart);
        }

        /// <summary>
        /// Switch2Charts returns the panel index that moved, and that panel moves up one slot, e.g.
        /// 3 to 2, before the sizes are recomputed. Indices 1 and below are left alone, so nothing
        /// is moved into slot 0.
        /// </summary>
        public void UpdateChartPosition(IEnumerable<Settings.Templates.IndicatorWindow> inputIndWindows)
        {
            var newPos = _charts.Switch2Charts(inputIndWindows);
            if (newPos > 1 && newPos < _wfChartHostCtrl._nChartCtrl.Panels.Count)
            {
                var chart = _wfChartHostCtrl._nChartCtrl.Panels[newPos] as Chart.BaseChart;
                if (chart != null)
                {
                    _wfChartHostCtrl._nChartCtrl.Panels.Remove(chart);
                    _wfChartHostCtrl._nChartCtrl.Panels.Insert(newPos - 1, chart);
                    Charts.UpdateChartSizes(_wfChartHostCtrl._nChartCtrl, 0);
                }
            }
        }
        /// <summary>
        /// A null chart, as when no window was found, is ignored.
        /// </summary>
        private void RemoveChart(Chart.BaseChart iChart)
        {
            if (iChart != null)
            {
                _wfChartHostCtrl._nChartCtrl.Panels.Remove(iChart);
            }
        }

        /// <summary>
        /// Turns an indicator's DefaultWindowId into a real window index in e.WindowId, given
        /// e.IndicatorWindowIdMapping from default ids to real ids already used. It reuses an
        /// existing mapping, keeps 0 on the main chart, creates windows for an id above every
        /// mapped one, and otherwise derives an index by offset, falling back to a free default id
        /// or RemovedWindowId.
        /// </summary>
        private void OnAddIndicatorWindowEvent(AddIndicatorWindowEventArgs e)
        {
            int mappedIndex;
            //try find mapping by using default item id
            if (e.IndicatorWindowIdMapping.TryGetValue(e.DefaultWindowId, out mappedIndex))
            {
                e.WindowId = mappedIndex;
                _charts.EnsureChartVisible(mappedIndex);
            }
            else if (e.DefaultWindowId == 0)
            {
                e.WindowId = 0;
            }
            else
            {
                // Count of indicator windows, excluding the main chart at index 0.
                var currentWindowCount = _charts.Count - 1;

                if (e.IndicatorWindowIdMapping.Count == 0 || e.DefaultWindowId > e.IndicatorWindowIdMapping.Keys.Max())
                {
                    // Windows are appended one by one until index DefaultWindowId exists: with one
                    // indicator window and default id 3, windows 2 and 3 are created. An id above
                    // 5 creates nothing but is still assigned.
                    if (currentWindowCount < e.DefaultWindowId && e.DefaultWindowId <= 5)
                    {
                        for (var windowId = currentWindowCount + 1; windowId <= e.DefaultWindowId; windowId++)
                        {
                            var chart = new IndicatorChart(_wfChartHostCtrl._nChartCtrl, _charts[0].DataMdl, ScreenEnlargeKoef, _charts.ChartProps);

                            _charts.Add(chart, _wfChartHostCtrl._nChartCtrl);

                            chart.WindowId = _charts.Count - 1;
                        }
                    }
                    e.WindowId = e.DefaultWindowId;
                    _charts.EnsureChartVisible(e.DefaultWindowId);
                }
                else
                {
                    // indOffset drops by one for each default id up to DefaultWindowId whose
                    // window is at or beyond DefaultWindowId, and rises by one for each mapping
                    // whose window is at or below it but whose default id is higher.
                    // freeWindowIndex ends as the highest unmapped default id from 1 to
                    // DefaultWindowId.
                    var indOffset = 0;

                    int? freeWindowIndex = null;
                    //try find free index before item id
                    for (int windowId = 1; windowId <= e.DefaultWindowId; windowId++)
                    {
                        if (e.IndicatorWindowIdMapping.TryGetValue(windowId, out mappedIndex) == false)
                        {
                            freeWindowIndex = windowId;
                        }
                        else if (mappedIndex >= e.DefaultWindowId)
                        {
                            indOffset--;
                        }
                    }

                    var sortedMapping = e.IndicatorWindowIdMapping.OrderBy(p => p.Value).ToList();

                    foreach (var mapping in sortedMapping)
                    {
                        if (mapping.Value > e.DefaultWindowId)
                        {
                            break;
                        }
                        else if (mapping.Key > e.DefaultWindowId)
                        {
                            indOffset++;
                        }
                    }

                    // With DefaultWindowId 3, mappings 1 to 1 and 4 to 2, and two indicator
                    // windows, indOffset is +1, so 4 is chosen and clamped to 2; window 2 is
                    // taken, so free id 3 is used.
                    var selectedWindowId = e.DefaultWindowId + indOffset;

                    if (selectedWindowId > currentWindowCount)
                    {
                        selectedWindowId = currentWindowCount;
                    }

                    // When another mapping already uses the chosen window, the free default id is
                    // used, or RemovedWindowId when there is none.
                    if (sortedMapping.IndexOf(p => p.Value == selectedWindowId) >= 0)
                    {
                        if (freeWindowIndex.HasValue)
                        {
                            e.WindowId = freeWindowIndex.Value;
                            _charts.EnsureChartVisible(freeWindowIndex.Value);
                        }
                        else
                        {
                            e.WindowId = Model.WindowIdConstants.RemovedWindowId;
                        }
                    }
                    else
                    {
                        e.WindowId = selectedWindowId;
                        _charts.EnsureChartVisible(selectedWindowId);
                    }
                }
            }
        }

        /// <summary>
        /// Both annotation methods do nothing before a chart exists.
        /// </summary>
        public void UpdateTradeHistoryAnnotation(List<AlgoOutputPoint> seriesPoints)
        {
            _charts?.UpdateTradeHistoryAnnotation(seriesPoints);
        }

        public void RemoveTradeHistoryAnnotation()
        {
            _charts?.RemoveTradeHistoryAnnotation();
        }

        #endregion

        #region Screen Shot

        /// <summary>
        /// Asks for a file name and saves the chart image in the format matching the extension.
        /// When isNeedToResize is set and both sizes are positive, it renders at the exporter's
        /// default size and rescales with ResizeBitmap; otherwise the exporter writes the file
        /// directly at its default size.
        /// </summary>
        public void MakeScreenShot(bool isNeedToResize, System.Windows.Size ScreenShotSize)
        {
            if (_wfChartHostCtrl._nChartCtrl == null)
                return;
            var fileName = SelectFileName();
            // A cancelled dialog yields an empty name, and nothing is saved.
            if (string.IsNullOrEmpty(fileName))
                return;
            INImageFormat imgFormat;
            Drawing.Imaging.ImageFormat currentImageFormat;
            switch (Path.GetExtension(fileName).ToLower())
            {
                case ".bmp":
                    imgFormat = new NBitmapImageFormat();
                    currentImageFormat = Drawing.Imaging.ImageFormat.Bmp;
                    break;
                case ".gif":
                    imgFormat = new NGifImageFormat();
                    currentImageFormat = Drawing.Imaging.ImageFormat.Gif;
                    break;
                // Any extension other than .bmp or .gif, including none, is written as PNG data
                // under the chosen name.
                default: //.png
                    imgFormat = new NPngImageFormat();
                    currentImageFormat = Drawing.Imaging.ImageFormat.Png;
                    break;
            }

            if (isNeedToResize && ScreenShotSize.Width > 0 && ScreenShotSize.Height > 0)
            {
                var imgDeflSize = _wfChartHostCtrl._nChartCtrl.ImageExporter.DefaultImageSize;
                using (var originalBmp = new Drawing.Bitmap(imgDeflSize.Width, imgDeflSize.Height))
                {
                    _wfChartHostCtrl._nChartCtrl.ImageExporter.RenderToBitmap(originalBmp);
                    using (var resizedBmp = ResizeBitmap(originalBmp, ScreenShotSize))
                        resizedBmp.Save(fileName, currentImageFormat);
                }
            }
            else
            {
                _wfChartHostCtrl._nChartCtrl.ImageExporter.SaveToFile(fileName, imgFormat);
            }
        }

        /// <summary>
        /// Stretches the whole source to the new size without keeping its aspect ratio; fractional
        /// sizes are truncated, so 800.7 becomes 800. The caller owns and disposes the returned
        /// bitmap.
        /// </summary>
        private Drawing.Bitmap ResizeBitmap(Drawing.Bitmap originalBmp, System.Windows.Size newSize)
        {
            var resizedBmp = new Drawing.Bitmap((int)newSize.Width, (int)newSize.Height);

            using (var gr = Drawing.Graphics.FromImage(resizedBmp))
            {
                gr.SmoothingMode = Drawing2D.SmoothingMode.AntiAlias;
                gr.InterpolationMode = Drawing2D.InterpolationMode.HighQualityBicubic;
                gr.PixelOffsetMode = Drawing2D.PixelOffsetMode.HighQuality;
                gr.DrawImage(originalBmp, new Rectangle(0, 0, (int)newSize.Width, (int)newSize.Height));
            }
            return resizedBmp;
        }

        /// <summary>
        /// FilterIndex is 1-based, so 3 preselects PNG. On OK the chosen folder is written back to
        /// Config.ScreenshotDirectory so the next dialog opens there; on cancel an empty string is
        /// returned.
        /// </summary>
        private string SelectFileName()
        {
            var fileName = string.Empty;
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "Bitmap Image (*.bmp)|*.bmp|Gif Image (*.gif)|*.gif|PNG Image (*.png)| *.png|All Images (*.*)|*.*";
            saveFileDialog.FilterIndex = 3;
            saveFileDialog.FileName = _charts[0].DataMdl.GetSaveAsBitmapTitle();
            saveFileDialog.DefaultExt = "png";
            saveFileDialog.InitialDirectory = Config.ScreenshotDirectory;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                fileName = saveFileDialog.FileName;
                Config.ScreenshotDirectory = Path.GetDirectoryName(saveFileDialog.FileName);
            }
            return fileName;
        }

        /// <summary>
        /// Renders at the exporter's default size into a new bitmap that the caller must dispose.
        /// </summary>
        public Drawing.Bitmap ToBitmap()
        {
            var imgDeflSize = _wfChartHostCtrl._nChartCtrl.ImageExporter.DefaultImageSize;
            var originalBmp = new Drawing.Bitmap(imgDeflSize.Width, imgDeflSize.Height);
            _wfChartHostCtrl._nChartCtrl.ImageExporter.RenderToBitmap(originalBmp);
            return originalBmp;
        }

        #endregion

        #region Print chart

        /// <summary>
        /// Shows the print dialog owned by the given WPF window, prints on OK and reports the
        /// printer name and orientation through PrinterSettingsChanged. PrintPage is attached only
        /// while the dialog is up, and the cached print image is dropped afterwards so the next job
        /// renders afresh.
        /// </summary>
        public void PrintChart(System.Windows.Window wpfWindow, Printing.PrinterSettings printerSett)
        {
            if (_wfChartHostCtrl._nChartCtrl == null)
                return;
            using (var printDialog = new PrintDialog())
            {
                printDialog.ShowHelp = true;
                printDialog.HelpRequest += PrintShowHelp;
                using (var printDoc = new Printing.PrintDocument())
                {
                    try
                    {
                        printDoc.PrintPage += Document_PrintPage;
                        printDoc.PrinterSettings = printerSett;
                        printDialog.Document = printDoc;
                        // Wpf32Window supplies the WPF window's handle so the WinForms dialog is
                        // owned by that window.
                        var parent = new Wpf32Window(wpfWindow);
                        if (printDialog.ShowDialog(parent) == DialogResult.OK)
                        {
                            printDoc.Print();
                            if (PrinterSettingsChanged != null)
                            {
                                PrinterSettingsChanged(printDoc.PrinterSettings.PrinterName, printDoc.PrinterSettings.DefaultPageSettings.Landscape);
                            }
                        }
                    }
                    finally
                    {
                        printDoc.PrintPage -= Document_PrintPage;
                    }
                }
            }

            if (_printBmp != null)
            {
                _printBmp.Dispose();
                _printBmp = null;
                _sHeader = string.Empty;
            }
        }

        /// <summary>
        /// Like PrintChart but through a maximized preview; settings that are not valid are ignored
        /// and the document keeps its defaults. The image built for the preview is reused if the
        /// user then prints, and no settings are reported back.
        /// </summary>
        public void PrintPreviewChart(System.Windows.Window wpfWindow, Printing.PrinterSettings printerSett)
        {
            if (_wfChartHostCtrl._nChartCtrl == null)
                return;
            using (var preview = new CustomPrintPreviewDialog())
            {
                preview.ShowIcon = false;
                preview.StartPosition = FormStartPosition.CenterParent;
                preview.WindowState = FormWindowState.Maximized;
                using (var printDoc = new Printing.PrintDocument())
                {
                    try
                    {
                        printDoc.PrintPage += Document_PrintPage;
                        if (printerSett.IsValid)
                            printDoc.PrinterSettings = printerSett;
                        preview.Document = printDoc;

                        var parent = new Wpf32Window(wpfWindow);
                        if (preview.ShowDialog(parent) == DialogResult.OK)
                        {
                            printDoc.Print();
                        }
                    }
                    finally
                    {
                        printDoc.PrintPage -= Document_PrintPage;
                    }
                }
            }
            if (_printBmp != null)
            {
                _printBmp.Dispose();
                _printBmp = null;
                _sHeader = string.Empty;
            }
        }

        /// <summary>
        /// Page setup only, with margins disabled; nothing is printed. On OK the chosen printer
        /// name and orientation are reported through PrinterSettingsChanged.
        /// </summary>
        public void PrintSetupChart(System.Windows.Window wpfWindow, Printing.PrinterSettings printerSett)
        {
            if (_wfChartHostCtrl._nChartCtrl == null)
                return;
            using (var psd = new PageSetupDialog())
            {
                psd.AllowMargins = false;
                psd.ShowHelp = true;
                psd.HelpRequest += PrintShowHelp;
                using (var printDoc = new Printing.PrintDocument())
                {
                    try
                    {
                        printDoc.PrintPage += Document_PrintPage;
                        printDoc.PrinterSettings = printerSett;
                        psd.Document = printDoc;

                        var parent = new Wpf32Window(wpfWindow);
                        if (psd.ShowDialog(parent) == DialogResult.OK)
                        {
                            if (PrinterSettingsChanged != null)
                            {
                                PrinterSettingsChanged(printDoc.PrinterSettings.PrinterName, printDoc.PrinterSettings.DefaultPageSettings.Landscape);
                            }
                        }
                    }
                    finally
                    {
                        printDoc.PrintPage -= Document_PrintPage;
                    }
                }
            }
            if (_printBmp != null)
            {
                _printBmp.Dispose();
                _printBmp = null;
                _sHeader = string.Empty;
            }
        }

        /// <summary>
        /// Adapts a WPF Window to IWin32Window by taking its handle through WindowInteropHelper;
        /// the handle is zero when the window has no handle yet.
        /// </summary>
        public class Wpf32Window : IWin32Window
        {
            public Wpf32Window(Window wpfWindow)
            {
                Handle = new WindowInteropHelper(wpfWindow).Handle;
            }

            public IntPtr Handle { get; private set; }
        }

        /// <summary>
        /// Lays out one page: a header band 23 units high at the top of the printable area, a
        /// 2-unit rule 3 units below it, and the chart image from 30 units down to the bottom. Any
        /// exception is swallowed, leaving the page as drawn so far.
        /// </summary>
        private void Document_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            try
            {
                // With a printable area of 800 by 1100, pageRect is 786 by 1086 at 7,7; the header
                // is 786 by 23 at 7,7, and the image is 786 by 1056 at 7,37.
                var pageRect = GetPrintAreaRect(e);
                var headerRect = pageRect;
                headerRect.Height = 23;
                var bmpRect = pageRect;
                bmpRect.Y += 30;
                bmpRect.Height -= 30;
                // Only the first page of a dialog session builds the image and header; later calls
                // reuse them until the print method disposes the image.
                if (_printBmp == null)
                {
                    _printBmp = GetPrintBitmap(bmpRect, _charts, out _sHeader);
                }
                using (var fontTah10 = new System.Drawing.Font("Tahoma", 10, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))
                {
                    var strf = new System.Drawing.StringFormat();
                    strf.Alignment = System.Drawing.StringAlignment.Near;
                    strf.LineAlignment = System.Drawing.StringAlignment.Far;

                    // Header text sits at the left, aligned to the bottom of the band; a fixed
                    // label is drawn right-aligned in the same band next.
                    e.Graphics.DrawString(_sHeader, fontTah10, System.Drawing.Brushes.Black, headerRect, strf);
                }
                using (var fontTah14 = new System.Drawing.Font("Tahoma", 14, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))
                {
                    var strf = new System.Drawing.StringFormat();
                    strf.Alignment = System.Drawing.StringAlignment.Far;
                    strf.LineAlignment = System.Drawing.StringAlignment.Far;

                    e.Graphics.DrawString("SelveRel", fontTah14, System.Drawing.Brushes.Black, headerRect, strf);
                }
                using (var pen = new System.Drawing.Pen(Color.Black, 2))
                {
                    var startPt = new System.Drawing.Point(headerRect.X, headerRect.Bottom + 3);
                    var endPt = new System.Drawing.Point(headerRect.Right, headerRect.Bottom + 3);
                    e.Graphics.DrawLine(pen, startPt, endPt);
                }
                e.Graphics.DrawImage(_printBmp, bmpRect);
            }
            catch { }
        }

        /// <summary>
        /// Builds an off-screen copy of the chart for printing: a new NevronChartControl gets a
        /// stock or tick chart over the same source, copies settings, colors and annotations, is
        /// made non-interactive, sized to bmpRect and rendered into a 32-bit image. The header is
        /// the copy's print title. If the main chart is neither kind, a blank image and empty
        /// header are returned.
        /// </summary>
        private static Drawing.Bitmap GetPrintBitmap(Drawing.Rectangle bmpRect, ChartCollection originalCharts, out string sHeader)
        {
            sHeader = string.Empty;
            var printPageBmp = new Drawing.Bitmap(bmpRect.Width, bmpRect.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (var chartControl = new NevronChartControl())
            {
                var chartCtrl = chartControl._wfChartHostCtrl._nChartCtrl;
                // Single-bit-per-pixel text rendering turns off anti-aliasing in the printed
                // image.
                chartCtrl.Settings.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;
                HideBorderInChartControl(chartCtrl);
                BaseChart mainChart = null;

                if (originalCharts.MainChart is API.IStockChart)
                {
                    mainChart = chartControl.AddStockChart(originalCharts.MainChart.DataMdl.UniqueSymbolName, originalCharts.MainChart.DataMdl.DisplaySymbolName, originalCharts.MainChart.Source,
                        originalCharts.MainChart.DataMdl.YLabelFormat, originalCharts.MainChart.DataMdl.Precision, (originalCharts.MainChart as StockChart).StockDataMdl.Periodicity) as BaseChart;
                }
                else if (originalCharts.MainChart is API.ITickChart)
                {
                    var isNormalizedXAxis = originalCharts.MainChart.DataMdl is NormalizedTickChartDataModel;
                    mainChart = chartControl.AddTickChart(originalCharts.MainChart.DataMdl.UniqueSymbolName, originalCharts.MainChart.DataMdl.DisplaySymbolName, originalCharts.MainChart.Source,
                        originalCharts.MainChart.DataMdl.YLabelFormat, originalCharts.MainChart.DataMdl.Precision, isNormalizedXAxis) as BaseChart;
                }
                if (mainChart != null)
                {
                    originalCharts.MainChart.DataMdl.CopySettingsTo(mainChart.DataMdl);
                    mainChart.Restrictions.IsInteractive = false;

                    var printableChartProps = originalCharts.ChartProps;
                    // Unless color printing is on, a clone of the black-on-white scheme replaces
                    // the color scheme used for the copy.
                    if (originalCharts.MainChart.DataMdl.IsColorPrint == false)
                    {
                        printableChartProps.ColorScheme = Settings.Templates.ChartColorScheme.BlackOnWhite.Clone() as Settings.Templates.ChartColorScheme;
                    }
                    chartControl.Charts.ChartProps = printableChartProps;

                    originalCharts.MainChart.Annotations.CopyAnnotationsTo(mainChart.Annotations);
                    mainChart.OnBarsLoaded(true);
                    // Blocks the calling thread for one second here and half a second before
                    // rendering, so every first PrintPage call waits at least that long.
                    System.Threading.Thread.Sleep(1000);

                    // Sizing the host to the image makes the rendered charts fill bmpRect.
                    chartControl._wfChartHostCtrl.Size = new Size(bmpRect.Width, bmpRect.Height);
                    
                    chartControl.Charts.UpdateChartSizes(chartCtrl);
                    mainChart.UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), false, false);
                    chartControl.Charts.UpdateCharts();

                    sHeader = mainChart.DataMdl.GetPrintTitle();

                    chartCtrl.Invalidate();
                    System.Threading.Thread.Sleep(500);
                    chartCtrl.ImageExporter.RenderToBitmap(printPageBmp);
                }
                chartControl.Clear();
            }

            return printPageBmp;
        }

        /// <summary>
        /// PrintableArea does not account for landscape, so width and height are swapped for it.
        /// The result is inset by 7 units on every side: 800 by 1100 becomes 786 by 1086 at 7,7.
        /// </summary>
        private System.Drawing.Rectangle GetPrintAreaRect(System.Drawing.Printing.PrintPageEventArgs e)
        {
            int width;
            int height;
            if (e.PageSettings.Landscape)
            {
                width = (int)e.PageSettings.PrintableArea.Height;
                height = (int)e.PageSettings.PrintableArea.Width;
            }
            else
            {
                width = (int)e.PageSettings.PrintableArea.Width;
                height = (int)e.PageSettings.PrintableArea.Height;
            }
            var pageRect = new System.Drawing.Rectangle(0, 0, width, height);
            pageRect.Inflate(-7, -7);
            return pageRect;
        }

        private void PrintShowHelp(object sender, EventArgs e)
        {
            Terminal.Misc.Helpers.Help.OpenHelpForKeyword("saveAndPrintCharts");
        }

        #endregion

        #region IDispose

        /// <summary>
        /// Tears down in order: the custom cursor, the mouse service, chart contents and events,
        /// the chart control and its host, the XAML name, and last the WindowsFormsHost after
        /// detaching its keyboard site.
        /// </summary>
        public void Dispose()
        {
            if (_customCursor != null)
                _customCursor.Dispose();
            _mouseService = null;
            // Everything under this guard nulls the controls it disposes, so a second Dispose
            // skips this part.
            if (_wfChartHostCtrl._nChartCtrl != null)
            {
                Clear();
                UnregisterChartControlEvents();
                _wfChartHostCtrl._nChartCtrl.Parent = null;

                _wfChartHostCtrl._nChartCtrl.Dispose();
                _wfChartHostCtrl._nChartCtrl = null;

                _wfChartHostCtrl.Dispose();
                _wfChartHostCtrl = null;
            }
            // Removes the XAML name so it no longer resolves to the disposed host.
            UnregisterName("_wfChartHostCtrl");

            if (_formHost != null)
            {
                try
                {
                    // Unregistering the keyboard site and nulling its _sinkElement through
                    // reflection cut the link from the site back to the host; any failure in these
                    // steps is ignored and disposal continues.
                    var keyboardSite = ((IKeyboardInputSink)_formHost).KeyboardInputSite;
                    if (keyboardSite != null)
                    {
                        keyboardSite.Unregister();
                        // get private _sinkElement field                  
                        var field = keyboardSite.GetType().GetField("_sinkElement", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                        if (field != null)
                        {
                            // remove link between wf sinck in site obj and current element
                            field.SetValue(keyboardSite, null);
                        }
                    }
                }
                catch { }

                // The hosted child is disposed and detached before the host itself is disposed.
                _formHost.Child.Dispose();
                _formHost.Child = null;

                _formHost.Dispose();
                _formHost = null;
            }
        }

        #endregion
    
    }

}
