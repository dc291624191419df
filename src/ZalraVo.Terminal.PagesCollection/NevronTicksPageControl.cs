/*
 * Shows a live and historical tick chart for one symbol inside a page, with its own chart context
 * menu and toolbar hooks. The constructor calls SetParameters, which clears the page, creates a
 * new tick cache, builds the chart through InitNevronGraph and then creates a
 * NevronHistoryTickController that fills that cache and chart. Online mode is kept in step three
 * ways: the page property pushes it to the controller and the chart data model, and the
 * controller's OnlineModeChanged event feeds back into the property. Dropping a different symbol
 * or clearing the source runs SetParameters again with reloading, and Reset tears down the
 * controller, the view-time line and the chart control.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Misc.Helpers;
using ZalraVo.Terminal.PagesCollection.CacheControllers;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;
using ZalraVo.Terminal.WPFNevronChart.Shapes;

namespace ZalraVo.Terminal.PagesCollection
{
    public class NevronTicksPageControl : GraphPageControl<EasyTick, ITickChart>
    {
        /// <summary>
        /// Replaced on every SetParameters call and set to null by Reset; ViewTime and the
        /// constructor dereference it without a check, so they rely on SetParameters having run.
        /// </summary>
        NevronHistoryTickController _htCtl;
        /// <summary>
        /// Red vertical marker for the view time, created lazily by the ViewTime setter and
        /// disposed by Clear and Reset.
        /// </summary>
        private IDynamicLabeledLine _nevronViewtimeLine;
        private IController _controller;
        /// <summary>
        /// Decides whether the ViewTime setter draws the marker; ClearSource turns it off so a
        /// reload draws no marker.
        /// </summary>
        private bool _isAddViewLine;

        private Separator _miShowToolBarSeparator;
        private MenuItem _miShowToolBar;
        private MenuItem _miCrossHair;
        private MenuItem _miBidLine;
        private MenuItem _miAskLine;
        private MenuItem _miStepLines;
        private MenuItem _miGrid;
        private MenuItem _miNormalizedByTime;
        private ContextMenu _chartContextMenu;

        public override string Title
        {
            get
            {
                // Falls back to the unique name when the display name is null or empty.
                var displayName = string.IsNullOrEmpty(DisplaySymbolName) ? UniqueSymbolName : DisplaySymbolName;
                // The localized "ticks" text follows the name after a comma, and LocalHistoryTitle
                // is appended directly with no separator.
                return string.Format("{0}, {1}{2}", displayName, LocalizeDictionary.GetLocalizedString("Strings", "ticks", LocalizeDictionary.Instance.Culture), LocalHistoryTitle);
            }
        }

        public override bool OnlineMode
        {
            get => base.OnlineMode;
            // The null checks let the setter run before SetParameters has created the controller
            // or chart, and after Reset has set the controller to null.
            set
            {
                base.OnlineMode = value;
                if (_htCtl != null)
                    _htCtl.IsOnline = value;
                if (_chart != null)
                    _chart.DataMdl.IsOnline = value;
            }
        }

        public bool IsAutoScroll
        {
            // Reads as false while there is no chart or data model, and the setter then does
            // nothing.
            get => _chart != null && _chart.DataMdl != null && _chart.DataMdl.AutoScrollToLastPos;
            set
            {
                if (_chart != null && _chart.DataMdl != null)
                    _chart.DataMdl.AutoScrollToLastPos = value;
            }
        }

        protected DateTime ViewTime
        {
            // The cast expects ScrollToOnReady to hold a DateTime, which the setter below stores.
            get { return (DateTime)_htCtl.ScrollToOnReady; }
            set
            {
                // The scroll target is stored even when no marker is drawn, so the controller can
                // scroll there once data is ready.
                _htCtl.ScrollToOnReady = value;
                if (_chart != null && _isAddViewLine)
                {
                    if (_nevronViewtimeLine == null)
                    {
                        // Created once and then reused; it starts at position 0 with an empty
                        // label until its Value is set below.
                        _nevronViewtimeLine = new DynamicLabeledLine(PositionLineType.Vertical, 0, string.Empty, 0, false)
                        {
                            LineColor = Color.Red,
                            TextFormat = TimeCommon.TickGraphTimeOutputFormat
                        };
                        _chart.Annotations.AddDynamicLine(_nevronViewtimeLine);
                    }
                    // The marker is placed at the view time's DateTime.Ticks count.
                    _nevronViewtimeLine.Value = value.Ticks;
                    // Auto-scroll is switched off so the chart stays at the marked time instead of
                    // following new ticks.
                    _chart.DataMdl.AutoScrollToLastPos = false;
                }
            }
        }

        protected override void CreateContextMenu()
        {
            // The base menu supplies _miOpen, added below, and the new-order and depth-of-market
            // items enabled on right click.
            base.CreateContextMenu();

            _chartContextMenu = new ContextMenu();

            _miShowToolBarSeparator = new Separator();

            // Each item is also recorded in _lstMiH with its resource key, which UpdateLanguage
            // uses to re-localize the headers.
            _miShowToolBar = CreateMenuItem("showToolbar", null, MiShowToolbarClick, true, null, true);
            _lstMiH.Add(new MenuItemAndHeader() { Mi = _miShowToolBar, Header = "showToolbar" });

            _miCrossHair = CreateMenuItem("crosshair",
                                          StringsResources.Icons.cursor_crosshair.ToBitmapSource(),
                                          MiCrossHairOnClick, true, "Ctrl+F");
            _lstMiH.Add(new MenuItemAndHeader() { Mi = _miCrossHair, Header = "crosshair" });

            _miBidLine = CreateMenuItem("bidline", null, MiBidLineOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader() { Mi = _miBidLine, Header = "bidline" });

            _miAskLine = CreateMenuItem("askline", null, MiAskLineOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader() { Mi = _miAskLine, Header = "askline" });

            _miStepLines = CreateMenuItem("stepLines", null, MiStepLinesOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader() { Mi = _miStepLines, Header = "stepLines" });

            _miGrid = CreateMenuItem("grid", null, MiGridOnClick, true, "Ctrl+G");
            _lstMiH.Add(new MenuItemAndHeader() { Mi = _miGrid, Header = "grid" });

            _miNormalizedByTime = CreateMenuItem("normalizedByTime", null, MiNormalizedByTimeOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader() { Mi = _miNormalizedByTime, Header = "normalizedByTime" });

            _chartContextMenu.Items.Add(_miOpen);
            _chartContextMenu.Items.Add(_miShowToolBarSeparator);
            _chartContextMenu.Items.Add(_miShowToolBar);
            _chartContextMenu.Items.Add(new Separator());
            _chartContextMenu.Items.Add(_miCrossHair);
            _chartContextMenu.Items.Add(_miBidLine);
            _chartContextMenu.Items.Add(_miAskLine);
            _chartContextMenu.Items.Add(_miStepLines);
            _chartContextMenu.Items.Add(_miGrid);
            _chartContextMenu.Items.Add(new Separator());
            _chartContextMenu.Items.Add(_miNormalizedByTime);

            _nevronChartControl.ContextMenu = _chartContextMenu;
            Help.SetKeyword(_nevronChartControl.ContextMenu, "chartWindow");

            // Removing before adding keeps the handler subscribed only once if the menu is built
            // again.
            _nevronChartControl.MouseRightButtonClick -= NevronChartControlOnMouseRightButtonClick;
            _nevronChartControl.MouseRightButtonClick += NevronChartControlOnMouseRightButtonClick;
        }

        /// <summary>
        /// Syncs every check mark from the chart's current settings and then opens the menu itself;
        /// if there is no chart or no settings, the menu does not open. The click arguments are not
        /// used.
        /// </summary>
        private void NevronChartControlOnMouseRightButtonClick(IDynamicLabeledLine line, ShapeBase shape, ChartAlert alert, AlgoIndicator indicator, AlgoIndicatorLine indicatorLine, double mouseYVal)
        {
            // Order and depth-of-market actions are disabled while the symbol is not available.
            _miNewOrder.IsEnabled = _miDepthOfMarket.IsEnabled = SymbolIsAvailable;

            if (_chart != null && _chart.ChartSettings != null)
            {
                _miCrossHair.IsChecked = _chart.ChartSettings.CursorMode == CursorModes.CrossHair;
                _miBidLine.IsChecked = _chart.ChartSettings.BidLineVisible;
                _miAskLine.IsChecked = _chart.ChartSettings.AskLineVisible;
                _miStepLines.IsChecked = _chart.ChartSettings.IsStepLines;
                _miGrid.IsChecked = _chart.ChartSettings.GridVisible;
                _miNormalizedByTime.IsChecked = _chart.ChartSettings.IsNormalizedByTime;

                // The toolbar toggle and its separator appear only when the page is floating.
                if (IsFloating)
                    _miShowToolBarSeparator.Visibility = _miShowToolBar.Visibility = Visibility.Visible;
                else
                    _miShowToolBarSeparator.Visibility = _miShowToolBar.Visibility = Visibility.Collapsed;
                _miShowToolBar.IsChecked = ToolBarVisible;

                _nevronChartControl.ContextMenu.IsOpen = true;
            }
        }

        private void MiShowToolbarClick(object sender, RoutedEventArgs routedEventArgs)
        {
            ToolBarVisible = _miShowToolBar.IsChecked;
        }

        private void MiCrossHairOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            // The checkable item has already toggled: checked turns the crosshair on, unchecked
            // goes back to the plain cursor.
            _chart?.MenuItemCrossHair_Click(_miCrossHair.IsChecked ? CursorModes.CrossHair : CursorModes.Cursor);
        }

        /// <summary>
        /// Passes the inverse of the chart setting rather than the item's check state; the two
        /// agree because the right-click handler reloads the check states from the settings each
        /// time.
        /// </summary>
        private void MiBidLineOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            _chart?.MenuItemBidLine_Click(!_chart.ChartSettings.BidLineVisible);
        }

        private void MiAskLineOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            _chart?.MenuItemAskLine_Click(!_chart.ChartSettings.AskLineVisible);
        }

        private void MiStepLinesOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            _chart?.MenuItemStepLines_Click(!_chart.ChartSettings.IsStepLines);
        }

        private void MiGridOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            _chart?.MenuItemGrid_Click(!_chart.ChartSettings.GridVisible);
        }

        private void MiNormalizedByTimeOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            _chart?.MenuItemNormalizedByTime_Click(!_chart.ChartSettings.IsNormalizedByTime);
        }

        /// <summary>
        /// SetParameters must run before ViewTime is assigned, because the ViewTime setter uses the
        /// controller and chart that it creates.
        /// </summary>
        public NevronTicksPageControl(IController controller, string uniqueSymbolName, string displaySymbolName, bool isDisplayNameEmpty,
            string symbolFormat, int precision, DateTime viewTime, bool isAddViewLine, IList<EasyTick> lastValueSource, string localStoragePath) : base(controller, uniqueSymbolName, displaySymbolName,
            isDisplayNameEmpty, symbolFormat, precision, localStoragePath)
        {
            _controller = controller;
            _isAddViewLine = isAddViewLine;
            SetParameters(uniqueSymbolName);
            CreateContextMenu();

            ViewTime = viewTime;
            // The controller scrolls to the view time on ready only when a marker was requested.
            _htCtl.ScrollOnReadyFlag = isAddViewLine;
            _htCtl.LastValueSource = lastValueSource;
            // The history tick controller reports online-mode changes through this handler, which
            // writes them back into OnlineMode.
            _htCtl.OnlineModeChanged += HtCtl_OnlineModeChanged;

            // Initial loading starts at the requested view time only for an available symbol.
            if (SymbolIsAvailable)
                _htCtl.InitialDataStartReceive(viewTime);

            // Ticks have no bar period, so the periodicity toolbar is hidden.
            LocalToolBar.periodicityToolBar.Visibility = Visibility.Collapsed;
            LocalToolBar.CloseButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Rebuilds the chart and the controller for a symbol. With reloadData it also restarts
        /// data loading; online pages move to the current trading time.
        /// </summary>
        private void SetParameters(string uniqueSymbolName, bool reloadData = false)
        {
            // Captured before Clear and reapplied at the end, so the new controller and chart
            // inherit the page's mode.
            var isOnlineMode = OnlineMode;

            Clear();
            // A new cache created with 100000 replaces the old one on every rebuild, so ticks from
            // a previous symbol do not carry over.
            _source = new CacheItemsArray<EasyTick>(100000);
            RefreshSymbolProperties(uniqueSymbolName);
            InitNevronGraph();
            _nevronOrderLines = new NevronOrdersGraphParameterLines(_chart);

            // The old controller is reset, and its LastValueSource and the online-mode handler are
            // moved to the new controller, so the handler is never attached to both.
            var oldHtCtl = _htCtl;
            _htCtl?.Reset();
            _htCtl = new NevronHistoryTickController(UniqueSymbolName, _feedDataCtl, _feedCtl, _chart, _source);
            if (oldHtCtl != null)
            {
                oldHtCtl.OnlineModeChanged -= HtCtl_OnlineModeChanged;
                _htCtl.LastValueSource = oldHtCtl.LastValueSource;
                _htCtl.OnlineModeChanged += HtCtl_OnlineModeChanged;
            }

            // Runs after the order lines object and the new controller exist.
            UpdateOrders();

            OnlineMode = isOnlineMode;

            if (reloadData)
            {
                // Online reload jumps to the current trading time and turns off scroll-on-ready;
                // an offline reload keeps whatever ViewTime reads from the new controller.
                if (isOnlineMode)
                {
                    ViewTime = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
                    _htCtl.ScrollOnReadyFlag = false;
                }

                if (SymbolIsAvailable)
                {
                    var viewTime = ViewTime;
                    _htCtl.InitialDataStartReceive(viewTime);
                }
            }
        }

        /// <summary>
        /// Passes the feed's last tick for this symbol to the controller, but only when the feed
        /// controller implements IController and returns a tick.
        /// </summary>
        private void GetLastTick()
        {
            if (_feedCtl is IController controller)
            {
                var tick = controller.GetLastTick(UniqueSymbolName);
                if (tick != null)
                    _htCtl.OnTick(tick);
            }
        }

        /// <summary>
        /// Builds a new tick chart for the current symbol and cache. The period argument is not
        /// used, and chartProps replaces the default template, which shows ask and bid lines.
        /// Handlers are removed from the old chart first, and _chart is assigned last, so
        /// UnsubscribeFormChartEvents still sees the old chart.
        /// </summary>
        protected override void InitNevronGraph(BarPeriod period = BarPeriod.MN1, ChartTemplate chartProps = null)
        {
            UnsubscribeFormChartEvents();
            var chart = _nevronChartControl.AddTickChart(UniqueSymbolName, DisplaySymbolName, _source, _symbolFormat, _precision, true, false);
            chart.ZoomButtonsEnableChanged += NevronChartOnZoomButtonsEnableChanged;
            chart.EnableCrossHair += NevronChartOnCrossHairToolBarButtonCheckedChanged;
            chart.DataMdl.GetSymbolStatusToolTipRows = () => SymbolToolTipRows;
            // Remove-then-add keeps one subscription, because this method runs on every rebuild.
            _nevronChartControl.MouseLeftButtonClick -= NevronChartControlOnMouseLeftButtonClick;
            _nevronChartControl.MouseLeftButtonClick += NevronChartControlOnMouseLeftButtonClick;
            _nevronChartControl.DropAction -= OnDropSymbol;
            _nevronChartControl.DropAction += OnDropSymbol;

            var chartSettingsProp = new ChartTemplate(true) { ShowAskLine = true, ShowBidLine = true };
            _nevronChartControl.Charts.ChartProps = chartProps ?? chartSettingsProp;
            // Uses a sensitivity of 1 when the config value is null.
            chart.DataMdl.ScrollSensitivity = Config.Instance.Chart.ScrollSensitivity ?? 1;

            chart.Annotations.SetMainWaitImage(StringsResources.Icons.progress_bar);
            chart.Annotations.SetSmallWaitImage(StringsResources.Icons.wait_animation);

            chart.Annotations.ChangeSymbolTradingMode(SymbolTradingMode);
            // The session status is set only when group info is available.
            var graphSymbolStatusGroupInfo = GetGraphSymbolStatusGroupInfo();
            if (graphSymbolStatusGroupInfo != null)
            {
                chart.Annotations.ChangeSymbolSessionStatus(graphSymbolStatusGroupInfo.DisabledFeatures.GetClientSymbolSessionStatus());
            }

            _chart = chart;
        }

        /// <summary>
        /// Routes the controller's change through the property, so the chart data model is updated
        /// too.
        /// </summary>
        private void HtCtl_OnlineModeChanged(bool onlineMode)
        {
            OnlineMode = onlineMode;
        }

        public override void UpdateLanguage()
        {
            // Each header is re-localized on its own, and a failure on one item is swallowed so
            // the others still update.
            if (_lstMiH != null)
            {
                foreach (var item in _lstMiH)
                {
                    try
                    {
                        if (item.Mi != null)
                            item.Mi.Header = LocalizeDictionary.GetLocalizedString("Strings", item.Header, null);
                    }
                    catch
                    {
                        //ignore
                    }
                }
            }

            // Dereferences _chart without a check, so this needs a built chart.
            _chart.UpdateDataModel((NotifyCollectionChangedEventArgs)null, false, true);
        }

        public override void Reset()
        {
            // The controller is reset and detached before the chart control is disposed.
            base.Reset();

            if (_htCtl != null)
            {
                _htCtl.Reset();
                _htCtl.OnlineModeChanged -= HtCtl_OnlineModeChanged;
                _htCtl = null;
            }

            UnsubscribeFormChartEvents();

            // The marker was already removed from the chart by UnsubscribeFormChartEvents, so here
            // it is only disposed.
            if (_nevronViewtimeLine != null)
            {
                _nevronViewtimeLine.Dispose();
                _nevronViewtimeLine = null;
            }
            if (_nevronChartControl != null)
            {
                _nevronChartControl.DropAction -= OnDropSymbol;
                _nevronChartControl.MouseLeftButtonClick -= NevronChartControlOnMouseLeftButtonClick;
                _nevronChartControl.MouseRightButtonClick -= NevronChartControlOnMouseRightButtonClick;

                _nevronChartControl.Clear();
                _nevronChartControl.Dispose();
            }
        }

        private void UnsubscribeFormChartEvents()
        {
            if (_chart != null)
            {
                // Also detaches the view-time marker; this runs even when the marker is null.
                _chart.Annotations.RemoveDynamicLine(_nevronViewtimeLine);
                _chart.ZoomButtonsEnableChanged -= NevronChartOnZoomButtonsEnableChanged;
                _chart.EnableCrossHair -= NevronChartOnCrossHairToolBarButtonCheckedChanged;
                if (_chart.DataMdl != null)
                    _chart.DataMdl.GetSymbolStatusToolTipRows = null;
            }
        }

        public override void Clear()
        {
            // The marker is removed from the chart before it is disposed, and only while a chart
            // exists.
            if (_chart != null)
            {
                _chart.Annotations.RemoveDynamicLine(_nevronViewtimeLine);
                if (_nevronViewtimeLine != null)
                {
                    _nevronViewtimeLine.Dispose();
                    _nevronViewtimeLine = null;
                }
            }
            base.Clear();
        }

        /// <summary>
        /// Drops the wait images, turns off the marker and forces online mode, then rebuilds with
        /// reloading so data loads again from the current time.
        /// </summary>
        public override void ClearSource()
        {
            base.ClearSource();
            if (_chart != null && _chart.Annotations != null)
            {
                _chart.Annotations.RemoveMainWaitImage();
                _chart.Annotations.RemoveSmallWaitImage();
            }
            _isAddViewLine = false;
            OnlineMode = true;
            SetParameters(UniqueSymbolName, true);
        }

        public override void OnDropSymbol(string uniqueSymbolName)
        {
            // Symbols not found in the symbol storage are ignored.
            if (_controller.GetSymbolsDataStorage().Get(uniqueSymbolName, false) == null)
                return;

            // Dropping the symbol already shown does nothing, which avoids a needless rebuild.
            if (uniqueSymbolName == UniqueSymbolName)
                return;

            // Switching symbols always reloads in online mode, then updates the pane header to
            // show the new name.
            OnlineMode = true;
            SetParameters(uniqueSymbolName, true);
            SetContentPaneHeader();
        }

        public override void ToolBarPlusPressed()
        {
            if (_chart != null)
                _chart.Zoom(true);
        }

        public override void ToolBarMinusPressed()
        {
            if (_chart != null)
                _chart.Zoom(false);
        }

        public override bool ToolBarAutoScroll
        {
            get => IsAutoScroll;
            set => IsAutoScroll = value;
        }

        /// <summary>
        /// Both zoom buttons are disabled while there is no chart or tick data model; otherwise
        /// they follow the model's zoom info.
        /// </summary>
        public override bool ToolBarPlusEnabled => _chart != null && _chart.TickckDataMdl != null && _chart.TickckDataMdl.ZoomInfo.ZoomInEnabled;

        public override bool ToolBarMinusEnabled => _chart != null && _chart.TickckDataMdl != null && _chart.TickckDataMdl.ZoomInfo.ZoomOutEnabled;

        public override void UpdateTheme()
        {
            // Both the context menu and the chart must already exist here, because neither is
            // null-checked.
            _chartContextMenu.UpdateDefaultStyle();
            _chart.UpdateColors(Config.Instance.ThemeConfig.CurrentTickChartTheme);
        }
    }
}
