/*
 * Connects a stock chart page to its one-click trading (Oct) panel and to the trades drawn on the
 * chart. InitNevronGraph builds a new chart through _nevronChartControl and subscribes to its
 * events. It also gives the panel model its callbacks, and only then does the new chart become
 * _chart. Chart line requests (close, move, modify, OCO) look up the order by OrderId while
 * holding the main controller's read lock, release the lock, then hand off to the matching OCT_
 * method. When no order matches a market-level line, the net position of UniqueSymbolName is used
 * instead. Reset reverses these subscriptions and disposes the chart control.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.ControlsLibrary.OctPanel.Models;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.PagesCollection.CacheControllers;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.PagesCollection.SelectItemDialog;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Model;
using ZalraVo.Terminal.WPFNevronChart.Shapes;

namespace ZalraVo.Terminal.PagesCollection
{
    public sealed partial class NevronStockPageControl : GraphPageControl<EasyPairBar, IStockChart>
    {
        /// <summary>
        /// Applies per-symbol trading parameters to the Oct panel model; it needs both a panel
        /// model and the callback, and leaves the model unchanged when the callback returns null.
        /// The volume rounding digits come from TradeAmountStep, so order volumes follow the
        /// symbol's step.
        /// </summary>
        public override void SetTradingParameters()
        {
            if (_chart?.StockDataMdl?.OctMdl != null && GetTradingParametersCallBack != null)
            {
                var tradingParameters = GetTradingParametersCallBack?.Invoke(UniqueSymbolName);

                if (tradingParameters != null)
                {
                    _chart.StockDataMdl.OctMdl.TradingParameters = tradingParameters;
                    _chart.StockDataMdl.OctMdl.IsCashAccount = IsCashAccount;
                    _chart.StockDataMdl.SetTradeVolumeRoundDigits(tradingParameters.TradeAmountStep);
                }
            }
        }

        /// <summary>
        /// Pushes the feed controller's last known tick for UniqueSymbolName into _hcCtl as if it
        /// had just arrived; nothing happens when the feed controller is not an IController or has
        /// no tick yet.
        /// </summary>
        private void GetLastTick()
        {
            if (_feedCtl is IController ctl)
            {
                var tick = ctl.GetLastTick(UniqueSymbolName);
                if (tick != null)
                    _hcCtl.OnTick(tick);
            }
        }

        #region Nevron

        /// <summary>
        /// Replaces the current chart with one for the given period, keeping the previous chart's
        /// update interval when it was positive. chartProps falls back to the configured default
        /// template when null.
        /// </summary>
        protected override void InitNevronGraph(BarPeriod period, ChartTemplate chartProps = null)
        {
            if (_chart != null && _chart.StockDataMdl != null && _chart.StockDataMdl.OctMdl != null)
            {
                var parameter = _chart.StockDataMdl.OctMdl.TradingParameters;
            }

            var updateInterval = _chart?.UpdateInterval ?? 0;

            // Runs while _chart still refers to the previous chart, before the new one is created
            // and assigned further down.
            UnsubscribeFormChartEvents();
            var symbolObj = _mainController.GetSymbolsDataStorage().Get(UniqueSymbolName, true);
            var symbolProfile = _mainController.GetSymbolProfileBySymbolName(symbolObj);
            var chart = _nevronChartControl.AddStockChart(UniqueSymbolName, DisplaySymbolName, _source, _symbolFormat, _precision, period, symbolProfile);

            if (updateInterval > 0)
            {
                chart.UpdateInterval = updateInterval;
            }

            if (chart?.StockDataMdl?.OctMdl != null)
            {
                chart.StockDataMdl.OctMdl.PanelVisibilityChanged += OnOctPanelVisibilityChanged;
            }

            chart.IndicatorGuidsChangedEvent += OnIndicatorGuidsChanged;
            _nevronChartControl.Charts.ChartProps = chartProps ?? Config.Instance.Chart.DefaultTemplate;

            chart.DataMdl.Histogram.Props.HistogramVisibilityChanged += OnHistogramVisibilityChanged;
            chart.ZoomButtonsEnableChanged += NevronChartOnZoomButtonsEnableChanged;
            chart.EnableCrossHair += NevronChartOnCrossHairToolBarButtonCheckedChanged;
            chart.ChartTypeChanged += NevronChartOnChartTypeChanged;
            chart.AutoScrollChanged += NevronChartOnAutoScrollChanged;
            chart.RightShiftChanged += NevronChartOnRightShiftChanged;
            chart.CursorCandleChanged += NevronChartOnCursorCandleChanged;
            chart.IndicatorAlertActivatedEvent += OnIndicatorAlertActivated;
            chart.IndicatorLineWindowIdChangedEvent += OnIndicatorLineWindowIdChanged;
            chart.IndicatorsRestarted += OnIndicatorsRestarted;
            // A missing ScrollSensitivity setting means a sensitivity of 1.
            chart.DataMdl.ScrollSensitivity = (float)(Config.Instance.Chart.ScrollSensitivity ?? 1);

            chart.Annotations.SetMainWaitImage(StringsResources.Icons.progress_bar);
            chart.Annotations.SetSmallWaitImage(StringsResources.Icons.wait_animation);
            chart.Annotations.SetToolImage(StringsResources.Icons.gear_12x12);
            chart.Annotations.ChangeSymbolTradingMode(SymbolTradingMode);

            // When symbol status info is available, the session status shown in the annotations
            // and whether bars may be generated both come from the symbol's disabled features.
            // Without it, both keep the chart's own defaults.
            var statGroup = GetGraphSymbolStatusGroupInfo();
            if (statGroup != null)
            {
                chart.Annotations.ChangeSymbolSessionStatus(statGroup.DisabledFeatures.GetClientSymbolSessionStatus());
                if (chart.StockDataMdl != null)
                    chart.StockDataMdl.IsEnableBarGeneration = statGroup.DisabledFeatures.IsBarGenerationEnabled(IsLastSymbol);
            }

            // Each control event is removed before it is added, so calling InitNevronGraph again,
            // for example on a period change, keeps exactly one subscription per handler.
            _nevronChartControl.MouseLeftButtonClick -= NevronChartControlOnMouseLeftButtonClick;
            _nevronChartControl.MouseLeftButtonClick += NevronChartControlOnMouseLeftButtonClick;
            _nevronChartControl.DropAction -= OnDropSymbol;
            _nevronChartControl.DropAction += OnDropSymbol;

            _nevronChartControl.ChartPropertiesChanged -= NevronChartControlOnChartPropertiesChanged;
            _nevronChartControl.ChartPropertiesChanged += NevronChartControlOnChartPropertiesChanged;

            _nevronChartControl.ClosePositionRequest -= OnClosePositionRequest;
            _nevronChartControl.ClosePositionRequest += OnClosePositionRequest;
            _nevronChartControl.ChangePositionRequest -= OnChangePositionRequest;
            _nevronChartControl.ChangePositionRequest += OnChangePositionRequest;
            _nevronChartControl.ShowModifyOrderDialogRequest -= OnShowModifyOrderDialogRequest;
            _nevronChartControl.ShowModifyOrderDialogRequest += OnShowModifyOrderDialogRequest;
            // These are single delegate slots rather than events, so each call simply overwrites
            // them.
            _nevronChartControl.ShowEditShapeDialogCallback = ShowEditShapeDialog;
            _nevronChartControl.GetSlTpProfitCallBack = GetSlTpProfit;

            if (_nevronChartControl.Charts?.MainChart != null)
            {
                _nevronChartControl.Charts.MainChart.VolumeToString = VolumeToString;
                _nevronChartControl.Charts.MainChart.LotsToVolume = LotsToVolume;
            }

            // From here on, the page's other handlers see the new chart through _chart.
            _chart = chart;

            if (_chart != null && _chart.StockDataMdl != null && _chart.StockDataMdl.OctMdl != null)
            {
                _chart.StockDataMdl.OctMdl.NewOrderRequest += OnNewOrderRequest;
                _chart.StockDataMdl.OctMdl.SymbolLotsToVolumeCallBack = SymbolLotsToVolume;
                _chart.StockDataMdl.OctMdl.GetAccountInfoCallBack = GetAccountInfo;
                _chart.StockDataMdl.OctMdl.GetTradeSessionInfoCallBack = GetTradeSessionInfo;
                _chart.StockDataMdl.OctMdl.ScaleChanged += OnOctScaleChanged;
                _chart.StockDataMdl.OctMdl.IsCashAccountUpdated += OnOctIsCashAccountUpdated;
                _chart.StockDataMdl.OctMdl.VwapUpdated += OnOctVwapUpdated;

                // Same parameter setup as SetTradingParameters, repeated here because the new
                // chart's panel model starts without parameters.
                if (GetTradingParametersCallBack != null)
                {
                    var tradingParameters = GetTradingParametersCallBack?.Invoke(UniqueSymbolName);

                    if (tradingParameters != null)
                    {
                        _chart.StockDataMdl.OctMdl.TradingParameters = tradingParameters;
                        _chart.StockDataMdl.OctMdl.IsCashAccount = IsCashAccount;
                        _chart.StockDataMdl.SetTradeVolumeRoundDigits(tradingParameters.TradeAmountStep);
                    }
                }
            }
        }

        /// <summary>
        /// Showing or hiding the histogram can change what quote data the page needs, so the
        /// subscription depth is recalculated.
        /// </summary>
        private void OnHistogramVisibilityChanged(bool isVisible)
        {
            ChangeSubscriptionDepth();
        }

        /// <summary>
        /// Forwards the panel model's new size to the chart control so the drawn panel matches it.
        /// </summary>
        private void OnOctScaleChanged(double width, double height)
        {
            _nevronChartControl?.ChangeOctPanelSize(width, height);
        }

        /// <summary>
        /// Re-applies visibility only while the panel is visible, so the control redraws it after
        /// the cash-account flag changes. A hidden panel stays hidden.
        /// </summary>
        private void OnOctIsCashAccountUpdated()
        {
            if (_chart.StockDataMdl.OctMdl.IsVisible)
            {
                _nevronChartControl.ChangeOctPanelVisibility(true);
            }
        }

        /// <summary>
        /// Besides the control's panel visibility, the market-data subscription is updated, since
        /// the panel being open affects IsL2Require and IsQuoteSubscriptionRequire.
        /// </summary>
        private void OnOctPanelVisibilityChanged(bool isVisible)
        {
            _nevronChartControl?.ChangeOctPanelVisibility(isVisible);

            ChangeSubscriptionDepth();
        }

        private void OnOctVwapUpdated()
        {
            ChangeSubscriptionDepth();
        }

        /// <summary>
        /// Requests the configured order book depth when level 2 data is required and depth 1
        /// otherwise. For example, with DepthOfBook set to 10, a page with IsL2Require true
        /// subscribes to 10 levels, and one without it subscribes to 1.
        /// </summary>
        public override void ChangeSubscriptionDepth()
        {
            var depth = IsL2Require ? Config.Instance.Trading.DepthOfBook : 1;
            _hcCtl?.ChangeSubscriptionDepth(UniqueSymbolName, depth, IsQuoteSubscriptionRequire);
        }

        /// <summary>
        /// Converts a lot quantity to volume using the page's own symbol from GetSymbolObj, not
        /// symbolName. The result is 0 when that symbol cannot be found.
        /// </summary>
        public decimal SymbolLotsToVolume(string symbolName, decimal volume)
        {
            var symbol = GetSymbolObj();
            if (symbol != null)
                return symbol.LotQtyToVolume(volume);
            return 0;
        }

        /// <summary>
        /// Null when the feed controller is not an IController.
        /// </summary>
        public AccountInfo GetAccountInfo()
        {
            return (_feedCtl as IController)?.GetAccountInfo();
        }

        /// <summary>
        /// Only the latest session of the controller's trade session info is passed on; the result
        /// is null if any step is missing.
        /// </summary>
        private SessionInfo GetTradeSessionInfo()
        {
            return (_feedCtl as IController)?.GetTradeSessionInfo()?.LatestSessionInfo;
        }

        /// <summary>
        /// Called by the Oct panel model when the user places an order from the panel; the returned
        /// string is whatever OCT_NewOrderRequest produces.
        /// </summary>
        private string OnNewOrderRequest(string symbolName, bool isBuy, bool isDoubleClick, decimal volume, decimal price)
        {
            return OCT_NewOrderRequest(symbolName, isBuy, isDoubleClick, volume, price);
        }

        /// <summary>
        /// Handles a dragged SL, TP or order level. The read lock covers only the order lookup, so
        /// OCT_ModifyOrderRequest runs without the lock held. Lines whose OrderId matches no order
        /// are ignored.
        /// </summary>
        public void OnChangePositionRequest(ISelectedMarketLine line)
        {
            if (!(_feedCtl is IController ctl)) return;
            _mainController.GetLockRoot().ReadLock();
            Order order = ctl.GetOrderData(line.OrderId);
            _mainController.GetLockRoot().ReadUnlock();
            if (order != null)
                OCT_ModifyOrderRequest(order, line.Value, line.IsMarketLevel, line.IsSl, line.IsTp, line.IsMoveSlTpAtOnce);
        }

        /// <summary>
        /// Opens the modify dialog for the line's order. If no order matches but the line is a
        /// market level, the dialog opens for the symbol's net position converted to an order.
        /// Without a net position, nothing opens.
        /// </summary>
        public void OnShowModifyOrderDialogRequest(IDynamicLabeledLine line)
        {
            if (!(_feedCtl is IController ctl)) return;
            _mainController.GetLockRoot().ReadLock();
            var order = ctl.GetOrderData(line.OrderId);
            _mainController.GetLockRoot().ReadUnlock();

            if (order != null)
                OCT_ShowModifyOrderDialogRequest(order);
            else if (line.IsMarketLevel)
            {
                _mainController.GetLockRoot().ReadLock();
                // A null UniqueSymbolName skips the dictionary lookup and counts as no net
                // position.
                var netPos = UniqueSymbolName != null ? ctl.GetNetPositions().GetOrDefault(UniqueSymbolName) : null;
                _mainController.GetLockRoot().ReadUnlock();
                if (netPos != null)
                    OCT_ShowModifyOrderDialogRequest(netPos.ToOrder(true));
            }
        }

        /// <summary>
        /// Unlinks the order from its OCO group; it follows the same lookup-under-lock pattern as
        /// the other line handlers.
        /// </summary>
        private void OnUnlinkOcoOrderRequest(IDynamicLabeledLine line)
        {
            if (!(_feedCtl is IController ctl)) return;
            _mainController.GetLockRoot().ReadLock();
            var order = ctl.GetOrderData(line.OrderId);
            _mainController.GetLockRoot().ReadUnlock();
            if (order != null)
                OCT_UnlinkOcoOrderRequest(order);
        }

        /// <summary>
        /// Links the line's order into an OCO group once it is found.
        /// </summary>
        private void OnLinkOcoOrderRequest(IDynamicLabeledLine line)
        {
            if (!(_feedCtl is IController ctl)) return;
            _mainController.GetLockRoot().ReadLock();
            var order = ctl.GetOrderData(line.OrderId);
            _mainController.GetLockRoot().ReadUnlock();
            if (order != null)
                OCT_LinkOcoOrderRequest(order);
        }

        /// <summary>
        /// Unlinks the order from OCO and deletes it through a single OCT_ call.
        /// </summary>
        private void OnUnlinkOcoAndDeleteOrderRequest(IDynamicLabeledLine line)
        {
            if (!(_feedCtl is IController ctl)) return;
            _mainController.GetLockRoot().ReadLock();
            var order = ctl.GetOrderData(line.OrderId);
            _mainController.GetLockRoot().ReadUnlock();
            if (order != null)
                OCT_UnlinkOcoAndDeleteOrderRequest(order);
        }

        /// <summary>
        /// Handles a close click on one or more overlapping lines. Two or more lines open a
        /// selection window at the click point, with one button per closable line, and the chosen
        /// line goes to ClosePositionOrResetLimit. A single line goes there directly, and an empty
        /// list does nothing.
        /// </summary>
        public void OnClosePositionRequest(List<IDynamicLabeledLine> lstLines, bool isDoubleClick, Point pt)
        {
            if (!(_feedCtl is IController ctl)) return;
            if (lstLines.Count > 1)
            {
                // Runs before a new window is assigned to _selectLineToCloseWnd. The same reset
                // runs when that window closes and on Reset.
                ResetLineToCloseWnd();
                _selectLineToCloseWnd = new SelectItemWnd
                {
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.Manual,
                    Left = pt.X,
                    Top = pt.Y,
                    IsDoubleClick = isDoubleClick
                };
                _selectLineToCloseWnd.Closing += SelectLineToCloseWndOnClosing;
                _selectLineToCloseWnd.LineSelected += ClosePositionOrResetLimit;
                Order order;
                string btnTitle;
                foreach (IDynamicLabeledLine nevronLine in lstLines)
                {
                    // Lines that do not draw a close button get no entry in the window.
                    if (nevronLine.IsDrawCloseButton)
                    {
                        // The title is cleared for each line, so a line whose order can no longer
                        // be found still gets a button, with an empty title.
                        btnTitle = string.Empty;
                        if (nevronLine.IsLimitOrStop)
                        {
                            _mainController.GetLockRoot().ReadLock();
                            order = ctl.GetOrderData(nevronLine.OrderId);
                            _mainController.GetLockRoot().ReadUnlock();
                            if (order != null)
                            {
                                // The localized format gets the order id, type and side, amount as
                                // a lot quantity, and symbol display name.
                                btnTitle = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrCancelPendingButton", (CultureInfo)null),
                                                         order.OrderId, order.TypeSideToString(), order.Symbol.VolumeToLotQtyFormatString(order.Amount), order.Symbol?.DisplayName);
                            }
                        }
                        else if (nevronLine.IsMarketLevel)
                        {
                            _mainController.GetLockRoot().ReadLock();
                            order = ctl.GetOrderData(nevronLine.OrderId);
                            _mainController.GetLockRoot().ReadUnlock();
                            if (order != null)
                            {
                                btnTitle = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrClosePositionButton", (CultureInfo)null), order.OrderId, order.Side, order.Symbol.VolumeToLotQtyFormatString(order.Amount), order.Symbol?.DisplayName);
                            }
                            else
                            {
                                // Net position fallback for a market level without a matching
                                // order. The lock is held across both the ContainsKey check and
                                // the indexer so the dictionary read is consistent.
                                _mainController.GetLockRoot().ReadLock();
                                var netPositions = ctl.GetNetPositions();
                                if (netPositions != null && netPositions.ContainsKey(UniqueSymbolName))
                                {
                                    order = netPositions[UniqueSymbolName].ToOrder(false);
                                    btnTitle = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrCloseNetPositionButton", (CultureInfo)null), order.Side, order.Symbol.VolumeToLotQtyFormatString(order.Amount), order.Symbol?.DisplayName);
                                }
                                _mainController.GetLockRoot().ReadUnlock();
                            }
                        }
                        else if (nevronLine.IsSlOrTp)
                        {
                            // SL and TP lines get a "reset" label followed by the line's own text
                            // rather than order details.
                            btnTitle = string.Format("{0} {1}", LocalizeDictionary.GetLocalizedString("Strings", "reset", (CultureInfo)null), nevronLine.Text);
                        }
                        _selectLineToCloseWnd.AddButton(nevronLine, btnTitle);
                    }
                }

                _selectLineToCloseWnd.Show();
            }
            else if (lstLines.Count == 1)
                ClosePositionOrResetLimit(lstLines[0], isDoubleClick);
        }

        /// <summary>
        /// Closing the selection window clears the page's reference to it.
        /// </summary>
        private void SelectLineToCloseWndOnClosing(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
        {
            ResetLineToCloseWnd();
        }

        /// <summary>
        /// Decides the action for one line. A found order on a market level closes the position,
        /// while SL or TP lines reset the stop loss or take profit. A found order on a limit or
        /// stop line triggers nothing here. With no order, a market level falls back to closing the
        /// net position.
        /// </summary>
        private void ClosePositionOrResetLimit(IDynamicLabeledLine lineToClose, bool isDoubleClick)
        {
            if (!(_feedCtl is IController ctl)) return;
            _mainController.GetLockRoot().ReadLock();
            Order order = ctl.GetOrderData(lineToClose.OrderId);
            _mainController.GetLockRoot().ReadUnlock();
            if (order != null)
            {
                if (lineToClose.IsMarketLevel)
                    OCT_CloseOrderPressed(order, isDoubleClick);
                else if (lineToClose.IsSlOrTp)
                {
                    if (lineToClose.IsSl)
                        OCT_ResetStopLossPressed(order, isDoubleClick);
                    else if (lineToClose.IsTp)
                        OCT_ResetTakeProfitPressed(order, isDoubleClick);
                }
            }
            else if (lineToClose.IsMarketLevel)
            {
                _mainController.GetLockRoot().ReadLock();
                var netPos = UniqueSymbolName != null ? ctl.GetNetPositions().GetOrDefault(UniqueSymbolName) : null;
                _mainController.GetLockRoot().ReadUnlock();
                if (netPos != null)
                    OCT_CloseOrderPressed(netPos.ToOrder(true), isDoubleClick);
            }

        }
        #endregion
        #region CallBacks
        /// <summary>
        /// After the base options update, the panel model's enabled state is refreshed from
        /// Config.IsOctEnabled.
        /// </summary>
        public override void OptionsChanged()
        {
            base.OptionsChanged();

            if (_chart.StockDataMdl != null && _chart.StockDataMdl.OctMdl != null)
            {
                _chart.StockDataMdl.OctMdl.IsEnabled = Config.IsOctEnabled;
            }
        }

        /// <summary>
        /// Saves the control's current chart properties, passing the same template as both
        /// arguments.
        /// </summary>
        private void NevronChartControlOnChartPropertiesChanged()
        {
            var template = ChartProps;
            SaveChartTemplateToSettings(template, template);
        }

        /// <summary>
        /// Switches the page to a dropped symbol, but only when the symbols storage knows it and it
        /// differs from the current one. SetParameters rebuilds the chart with the same period,
        /// name and chart properties. The subscription depth, pane header and active-pane listeners
        /// are then updated, and the main controller is notified through StockChartClosed with this
        /// page's Name.
        /// </summary>
        public override void OnDropSymbol(string uniqueSymbolName)
        {
            if (_mainController.GetSymbolsDataStorage().Get(uniqueSymbolName, false) != null)
                if (uniqueSymbolName != UniqueSymbolName)
                {
                    SetParameters(uniqueSymbolName, GraphPeriod, Name, true, ChartProps);
                    ChangeSubscriptionDepth();
                    SetContentPaneHeader();
                    ActivePaneChanged?.Invoke();
                    _mainController.StockChartClosed(Name);
                }
        }
        #endregion

        /// <summary>
        /// Mirrors the history controller's online mode into the page's OnlineMode property.
        /// </summary>
        private void HcCtl_OnlineModeChanged(bool onlineMode)
        {
            OnlineMode = onlineMode;
        }

        /// <summary>
        /// Relocalizes each stored menu item header from its resource key; an exception on one item
        /// is swallowed so the rest are still updated. The chart data model is then refreshed with
        /// the third argument set to true.
        /// </summary>
        public override void UpdateLanguage()
        {
            if (_lstMiH != null)
            {
                foreach (var data in _lstMiH)
                {
                    try
                    {
                        if (data.Mi != null)
                            data.Mi.Header = LocalizeDictionary.GetLocalizedString("Strings", data.Header, (CultureInfo)null);
                    }
                    catch { }
                }
            }
            // Redraws chart text in the new language after the menus are done.
            _chart.UpdateDataModel(null, false, true);
        }

        /// <summary>
        /// Tears the page down in order: the base reset, the close-selection window, the history
        /// controller, the chart's own events, the timeline view, then the chart control's events,
        /// callbacks and context menus before clearing and disposing it.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            ResetLineToCloseWnd();
            if (_hcCtl != null)
            {
                _hcCtl.Reset();
                // The handler is detached before _hcCtl is dropped so the old controller no longer
                // calls back into this page.
                _hcCtl.OnlineModeChanged -= HcCtl_OnlineModeChanged;
                _hcCtl = null;
            }

            UnsubscribeFormChartEvents();
            if (_nevronViewtimeLine != null)
            {
                _nevronViewtimeLine.Dispose();
                _nevronViewtimeLine = null;
            }

            if (_nevronChartControl != null)
            {
                _nevronChartControl.DropAction -= OnDropSymbol;
                _nevronChartControl.ChartPropertiesChanged -= NevronChartControlOnChartPropertiesChanged;
                _nevronChartControl.MouseLeftButtonClick -= NevronChartControlOnMouseLeftButtonClick;
                _nevronChartControl.MouseRightButtonClick -= NevronChartControlOnMouseRightButtonClick;
                _nevronChartControl.ClosePositionRequest -= OnClosePositionRequest;
                _nevronChartControl.ChangePositionRequest -= OnChangePositionRequest;
                _nevronChartControl.ShowModifyOrderDialogRequest -= OnShowModifyOrderDialogRequest;
                // Delegate slots are nulled so the control keeps no references to this page's
                // methods.
                _nevronChartControl.ShowEditShapeDialogCallback = null;
                _nevronChartControl.GetSlTpProfitCallBack = null;
                if (_nevronChartControl.Charts?.MainChart != null)
                {
                    _nevronChartControl.Charts.MainChart.VolumeToString = null;
                    _nevronChartControl.Charts.MainChart.LotsToVolume = null;
                }

                // Closed handlers are removed before the menu fields are cleared, since afterwards
                // nothing here refers to those menus.
                if (_shapeContextMenu != null)
                    _shapeContextMenu.Closed -= ShapeContextMenuOnClosed;
                if (_alertContextMenu != null)
                    _alertContextMenu.Closed -= AlertContextMenuOnClosed;
                if (_tradeLineContextMenu != null)
                    _tradeLineContextMenu.Closed -= TradeLineContextMenuOnClosed;
                if (_indicatorContextMenu != null)
                    _indicatorContextMenu.Closed -= IndicatorContextMenuOnClosed;

                _nevronChartControl.ContextMenu = null;
                _mainContextMenu = null;
                _shapeContextMenu = null;
                _alertContextMenu = null;
                _tradeLineContextMenu = null;
                _indicatorContextMenu = null;

                // Clear runs before Dispose, so the charts are emptied while the control is still
                // usable.
                _nevronChartControl.Clear();
                _nevronChartControl.Dispose();
            }
        }
    }
}
