/*
 * Draws live ask and bid prices as two line series, each with a labeled last-value line, over a
 * tick data model that is either normalized by time or plain. The constructor picks the model type
 * and then builds the series. UpdateChart pushes the model's axis ranges, custom X ticks and price
 * arrays into either the plain pair or the step-line pair, depending on settings. Scroll, home,
 * end and zoom go through the model, under the source write lock where one is set, and when the
 * model reports that data is needed the chart raises NeedToReceiveData with a time range. Menu
 * handlers and hotkeys change settings, swap series or replace the model, then refresh the
 * control.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media;
using Nevron.Chart;
using Nevron.Chart.WinForm;

using ZalraVo.Terminal.WPFNevronChart.Model;

using DrawColor = System.Drawing.Color;
using ThemeColors = ZalraVo.Terminal.Settings.Configs.Config;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    public class TickChart : BaseChart, ITickChart
    {
        /// <summary>
        /// Default line colors, used until a setter or UpdateColors replaces them. They are stored
        /// as drawing colors because the series take drawing colors, while the public properties
        /// expose media colors.
        /// </summary>
        private DrawColor _askColor = DrawColor.FromArgb(0, 96, 255);
        private DrawColor _bidColor = DrawColor.FromArgb(255, 96, 96);
        /// <summary>
        /// Above this many X values, a scroll skips the immediate NeedToUpdateChart call.
        /// </summary>
        private const int _maxTickCountToUpdateAtOnce = 2000;

        public TickChart(NChartControl chartControl, string yLabelFormat, int precision, bool isNormalizedXAxis, double screenEnlargeKoef, bool isShowLastTickTime = false)
            : base(chartControl, screenEnlargeKoef, true)
        {
            // This must be set before InitModel, which picks the normalized or plain model from
            // it. InitChartItems runs last because it reads the model's label format.
            _isNormalizedXAxis = isNormalizedXAxis;

            InitModel(yLabelFormat, precision, isShowLastTickTime);
            InitChartItems();
        }


        /// <summary>
        /// Raised with a from and to time when scrolling or zooming leaves the model flagging that
        /// more data is needed.
        /// </summary>
        public event Action<DateTime, DateTime> NeedToReceiveData;

        public override ChartTemplate ChartPropps
        {
            get
            {
                // Adds the ask and bid line visibility, the period-separator flag and the ask and
                // bid line colors to the base settings snapshot.
                var settings = base.ChartPropps;
                settings.ShowBidLine = ChartSettings.BidLineVisible;
                settings.ShowAskLine = ChartSettings.AskLineVisible;
                settings.ShowPeriodSeparators = _dm.PeriodSeparators.IsShowPeriodSeparators;
                settings.ColorScheme.AskLineColor = AskColor;
                settings.ColorScheme.BidLineColor = BidColor;
                return settings;
            }
            set
            {
                if (value == null)
                    return;

                base.ChartPropps = value;

                // The click handlers run only when visibility actually changes, because each one
                // writes the setting, updates three related items and refreshes the control.
                if (ChartSettings.BidLineVisible != value.ShowBidLine)
                {
                    MenuItemBidLine_Click(value.ShowBidLine);
                }

                if (ChartSettings.AskLineVisible != value.ShowAskLine)
                {
                    MenuItemAskLine_Click(value.ShowAskLine);
                }

                _dm.PeriodSeparators.IsShowPeriodSeparators = value.ShowPeriodSeparators;
            }
        }

        public virtual Color AskColor
        {
            get { return CalcSubs.ConvertToSystemWindowsMediaColor(_askColor); }
            set
            {
                _askColor = CalcSubs.ConvertToSystemDrawingColor(value);
                // Each item is null-checked because the color can be set before InitChartItems
                // creates them; InitChartItems then uses the stored color.
                if(LineAsk != null)LineAsk.LineColor = _askColor;
                if(LastValLineAsk != null) LastValLineAsk.LineColor = _askColor;
                if (LineStepAsk != null) LineStepAsk.LineColor = _askColor;
            }
        }

        public virtual Color BidColor
        {
            get { return CalcSubs.ConvertToSystemWindowsMediaColor(_bidColor); }
            set
            {
                _bidColor = CalcSubs.ConvertToSystemDrawingColor(value);
                if (LineBid != null) LineBid.LineColor = _bidColor;
                if (LastValLineBid != null) LastValLineBid.LineColor = _bidColor;
                if (LineStepBid != null) LineStepBid.LineColor = _bidColor;
            }
        }

        public override Color BackChartColor
        {
            set
            {
                DrawColor dcolor = CalcSubs.ConvertToSystemDrawingColor(value);
                // The last-value labels draw their text in the background color, so that text
                // color changes together with the chart background.
                base.BackChartColor = value;
                if (LastValLineAsk != null)
                    LastValLineAsk.TextColor = dcolor;
                if (LastValLineBid != null)
                    LastValLineBid.TextColor = dcolor;
            }
        }

        public ITickChartDataModel TickckDataMdl { get { return _dm as ITickChartDataModel; } }

        public ILineSeries LineAsk { get; private set; }
        public ILineSeries LineBid { get; private set; }
        public ILineSeries LineStepAsk { get; private set; }
        public ILineSeries LineStepBid { get; private set; }

        public ILastValueLabeledLine LastValLineAsk { get; private set; }
        public ILastValueLabeledLine LastValLineBid { get; private set; }

        public TickChartDataModel TickDataMdl { get { return (TickChartDataModel)_dm; } }

        public override void UpdateColors(ChartColorScheme colorScheme)
        {
            // The argument is replaced by the current tick-chart theme from configuration, so the
            // colors always follow that theme. Ask and bid colors are reassigned only when they
            // differ.
            colorScheme = ThemeColors.Instance.ThemeConfig.CurrentTickChartTheme;
            base.UpdateColors(colorScheme);
            if (AskColor != colorScheme.AskLineColor)
                AskColor = colorScheme.AskLineColor;
            if (BidColor != colorScheme.BidLineColor)
                BidColor = colorScheme.BidLineColor;


            RefreshChartCtrl();
        }

        private void InitModel(string yLabelFormat, int precision, bool isShowLastTickTime = false)
        {
            // The X-axis mode decides the model class; MenuItemNormalizedByTime later copies the
            // data into a model of the other class.
            _dm = _isNormalizedXAxis ? new NormalizedTickChartDataModel() : new TickChartDataModel();
            _dm.YLabelFormat = yLabelFormat;
            _dm.Precision = precision;
            _dm.AutoScrollToLastPos = true;

            TickDataMdl.IsExtendedTickChart = _isNormalizedXAxis;
            TickDataMdl.IsShowLastTickTime = isShowLastTickTime;

            // A normalized model can scroll and zoom; the plain model can do neither.
            _dm.CanScroll = _isNormalizedXAxis;
            _dm.CanZoom = _isNormalizedXAxis;

            _dm.ToolTipEnabled = true;
        }

        private void InitChartItems()
        {
            InitXAxisLabelStyle();
            CreateXScaleConfigurator();
            CreateYScaleConfigurator("");


            // Both the plain and the step pairs are created, but only the plain pair is added to
            // Series here. ApplyChartView swaps the pairs when the step-line setting changes.
            LineAsk = new LineSeries(_askColor, 1f);
            LineBid = new LineSeries(_bidColor, 1f);

            LineStepAsk = new StepLineSeries(_askColor, 1f);
            LineStepBid = new StepLineSeries(_bidColor, 1f);

            Series.Add(LineAsk);
            Series.Add(LineBid);

            // The last-value lines start at 0 with empty text; UpdateLastValueLines later sets
            // their position and value.
            LastValLineAsk = new LastValueLabeledLine(0.0, string.Empty) { LineColor = _askColor, TextFormat = _dm.YLabelFormat, TextFont = AxisLabelFont, TextColor = _backColor };
            LastValLineBid = new LastValueLabeledLine(0.0, string.Empty) { LineColor = _bidColor, TextFormat = _dm.YLabelFormat, TextFont = AxisLabelFont, TextColor = _backColor };
            Annotations.AddLastValueLine(LastValLineAsk);
            Annotations.AddLastValueLine(LastValLineBid);
        }

        public override void Clear()
        {
            base.Clear();
            Source = null;
        }

        public void UpdateLastValue(EasyTick tick)
        {
            // Only a normalized model updates its last value from the client width; for the plain
            // model this call does nothing.
            var dm = _dm as NormalizedTickChartDataModel;
            if (dm != null)
            {
                int clientWidth = ChartClientWidth();
                dm.UpdateLastValue(clientWidth, tick);
            }
        }


        public override void UpdateChart()
        {
            UpdateAxisMinMax(StandardAxis.PrimaryY, _dm.AxisRangeY);
            UpdateAxisMinMax(StandardAxis.PrimaryX, _dm.AxisRangeX);

            _dm.CalculateXAxisCustomTicks(_xAxisLabelStyle);
            UpdateXAxisCustomTicks();

            // With no X values the series are not updated, but the last-value lines are still
            // refreshed.
            if (_dm.ArXval.Length > 0)
            {
                ILineSeries askLs = LineAsk;
                ILineSeries bidLs = LineBid;

                // Only the pair chosen by the step-line setting is filled. The other pair is left
                // as is.
                if (ChartSettings.IsStepLines)
                {
                    askLs = LineStepAsk;
                    bidLs = LineStepBid;
                }

                askLs.MarkerSize = TickDataMdl._zoomInfo.MarkerSize;
                askLs.Update(_dm.ArXval, TickDataMdl.ArAsk);

                bidLs.MarkerSize = TickDataMdl._zoomInfo.MarkerSize;
                bidLs.Update(_dm.ArXval, TickDataMdl.ArBid);
            }

            UpdateLastValueLines();
        }

        internal override void UpdateChartSize(int chartCtrlWidth, int chartCtrlHeight, int Y = 0)
        {
            base.UpdateChartSize(chartCtrlWidth, chartCtrlHeight, Y);
            UpdateLastValueLines();
        }

        private void UpdateLastValueLines()
        {
            LastValLineAsk.From = TickDataMdl.LastX;
            LastValLineAsk.Value = TickDataMdl.LastAsk;
            LastValLineAsk.IsOnline = _dm.IsOnline;

            LastValLineBid.From = TickDataMdl.LastX;
            LastValLineBid.Value = TickDataMdl.LastBid;
            LastValLineBid.IsOnline = _dm.IsOnline;
        }

        public override bool KeyPress(string strKey, KeyEventArgs e, bool isCtrlPressed, bool isAltPressed, bool isShiftPressed)
        {
            // Returns false and handles nothing when the chart is not interactive or hotkeys are
            // off.
            if (!Restrictions.IsInteractive || !HotKeyEnabled) return false;

            // The result is false for the arrow and page keys, which request data themselves
            // inside Scroll, and true for every other key, handled or not.
            bool isAllowRequestData = true;

            switch (strKey)
            {
                case "LEFT":
                case "UP":
                    // A held key (IsRepeat) scrolls without requesting data, so only the first
                    // press can raise NeedToReceiveData.
                    Scroll(-64, !e.IsRepeat, false);
                    isAllowRequestData = false;
                    e.Handled = true;
                    break;
                case "RIGHT":
                case "DOWN":
                    Scroll(64, !e.IsRepeat, false);
                    isAllowRequestData = false;
                    e.Handled = true;
                    break;

                case "NEXT":
                    // NEXT (Page Down) and PAGEUP pass isScrollPage true with a step of 1 or -1,
                    // while the arrow keys pass 64 with isScrollPage false.
                    Scroll(1, !e.IsRepeat, true);
                    isAllowRequestData = false;
                    e.Handled = true;
                    break;

                case "PAGEUP":
                    Scroll(-1, !e.IsRepeat, true);
                    isAllowRequestData = false;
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

                case "ADD":
                    Zoom(true);
                    e.Handled = true;
                    break;

                case "NUMPAD5":
                    SetVerticalShiftToDefault();
                    e.Handled = true;
                    break;

                case "SUBTRACT":
                    Zoom(false);
                    e.Handled = true;
                    break;

                case "F":
                    // Ctrl+F switches between crosshair and plain cursor; without Ctrl the key is
                    // ignored.
                    if (!isCtrlPressed) break;
                    CursorToolBarButtonCheckChange(
                        ChartSettings.CursorMode == CursorModes.CrossHair
                            ? CursorModes.Cursor
                            : CursorModes.CrossHair);
                    break;

                case "G":
                    if (!isCtrlPressed) break;
                    NeedToUpdateGridVisibility(!ChartSettings.GridVisible);
                    UpdateDataModel();
                    break;

                case "H":
                    if (isCtrlPressed)
                    {
                        TitleVisability = !TitleVisability;
                        RefreshChartCtrl();
                    }
                    break;
            }

            return isAllowRequestData;
        }

        public override bool Scroll(int diffX, bool isAllowRequestData, bool isScrollPage = false)
        {
            // This request object receives the model's from and to range; it is cast back to
            // ReceiveTickData to read the end time.
            ReceiveData needToReceiveData = new ReceiveTickData();
            int clientWidth = ChartClientWidth();
            // When a source lock exists, the model scroll runs under its write lock, so other
            // holders of that lock cannot use the source while the view moves.
            if (_lockSourceObject != null)
                _lockSourceObject.WriteLock();
            bool isScrolled = _dm.Scroll(clientWidth, diffX, ref needToReceiveData, isScrollPage);
            if (_lockSourceObject != null)
                _lockSourceObject.WriteUnlock();

            // The chart redraws at once only if the view moved and the model holds fewer than 2000
            // X values. For example, 1500 points redraw now and 2500 do not.
            if (isScrolled && _dm.ArXval.Length < _maxTickCountToUpdateAtOnce)
                NeedToUpdateChart();

            // Data is requested only when the model asks for it, the event has a subscriber and
            // the caller allowed it; the caller passes false for key repeats.
            if (needToReceiveData._needToReceiveData && NeedToReceiveData != null && isAllowRequestData)
                NeedToReceiveData(needToReceiveData._from, ((ReceiveTickData)needToReceiveData)._to);

            return isScrolled;
        }

        public override void GoToHome()
        {
            int clientWidth = ChartClientWidth();
            if (_lockSourceObject != null)
                _lockSourceObject.WriteLock();
            _dm.GoToHome(clientWidth);
            if (_lockSourceObject != null)
                _lockSourceObject.WriteUnlock();
        }

        public override void GoToEnd()
        {
            int clientWidth = ChartClientWidth();
            if (_lockSourceObject != null)
                _lockSourceObject.WriteLock();
            _dm.GoToEnd(clientWidth);
            if (_lockSourceObject != null)
                _lockSourceObject.WriteUnlock();
        }

        public override ReceiveData Zoom(bool isZoomIn)
        {

            // The base zoom returns the range to load. The request is raised here, so callers
            // always get null.
            var tickData = (ReceiveTickData)base.Zoom(isZoomIn);

            if (tickData._needToReceiveData)
                NeedToReceiveData?.Invoke(tickData._from, tickData._to);

            return null;
        }


        public void MenuItemCrossHair_Click(CursorModes cursorMode)
        {
            CursorToolBarButtonCheckChange(cursorMode);
        }

        public void MenuItemBidLine_Click(bool isBidVisible)
        {
            ChartSettings.BidLineVisible = isBidVisible;
            // The plain line, the step line and the last-value line share one visibility flag, so
            // switching the line type keeps the choice.
            LineBid.Visible = LineStepBid.Visible = LastValLineBid.IsShow = isBidVisible;

            RefreshChartCtrl();
        }

        public void MenuItemAskLine_Click(bool isAskVisible)
        {
            ChartSettings.AskLineVisible = isAskVisible;
            LineAsk.Visible = LineStepAsk.Visible = LastValLineAsk.IsShow = isAskVisible;

            RefreshChartCtrl();
        }

        public void MenuItemStepLines_Click(bool isStepLines)
        {
            ChartSettings.IsStepLines = isStepLines;
            // The series are swapped first, and then a Reset notification updates the chart with
            // the new pair in place.
            ApplyChartView();
            UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void MenuItemGrid_Click(bool isGridVisible)
        {
            // The new state comes from the current setting, inverted, the same as with Ctrl+G.
            NeedToUpdateGridVisibility(!ChartSettings.GridVisible);
            UpdateDataModel();
        }

        public void MenuItemNormalizedByTime_Click(bool isNormalizedByTime)
        {
            ChartSettings.IsNormalizedByTime = isNormalizedByTime;
            _isNormalizedXAxis = isNormalizedByTime;
            // The data is copied into a model of the other X-axis kind, which replaces _dm. The
            // Reset update and ChartDataModelChanged then pass the new model on.
            BaseDataModel dm = TickDataMdl.Copy(isNormalizedByTime);
            _dm = dm;
            UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            ChartDataModelChanged();
        }

        private void ApplyChartView()
        {
            // All four series are removed first, so the chosen pair is never added twice and the
            // other pair stays out.
            RemoveMainLineSeries();

            if (ChartSettings.IsStepLines)
            {
                Series.Add(LineStepAsk);
                Series.Add(LineStepBid);
            }
            else
            {
                Series.Add(LineAsk);
                Series.Add(LineBid);
            }
        }

        private void RemoveMainLineSeries()
        {
            if (Series.Contains(LineAsk))
                Series.Remove(LineAsk);
            if (Series.Contains(LineBid))
                Series.Remove(LineBid);
            if (Series.Contains(LineStepAsk))
                Series.Remove(LineStepAsk);
            if (Series.Contains(LineStepBid))
                Series.Remove(LineStepBid);
        }

    }
}
