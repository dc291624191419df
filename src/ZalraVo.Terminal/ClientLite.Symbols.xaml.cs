/*
 * Handles the symbol-related side of the main terminal window: the windows-manager and
 * chart-layout commands, the market-watch tick chart and its context menu, reactions to controller
 * events (new trading day, symbol list updates, splits), and rebuilding the per-symbol main menu
 * entries. Previous-day close prices follow a request/response path. SendSymbolsCloseBarRequest
 * records one request id per price type in _barHistoryRequests under _requestsSync.
 * Controller_OnBarsHistoryReceived matches the reply by that id, picks the last closed daily bar
 * per symbol and routes the result to the bid or ask updaters. Most UI work is posted to the
 * dispatcher, so handlers can be called from any thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Mvvm;
using Infragistics.Windows.DockManager;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Controller;
using ZalraVo.Terminal.DataModel;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Debug;
using ZalraVo.Terminal.Debug.ViewModels;
using ZalraVo.Terminal.Debug.Views;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.Misc.Helpers;
using ZalraVo.Terminal.OctPanels.ViewModels;
using ZalraVo.Terminal.PagesCollection;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder;
using ZalraVo.Terminal.PieChart.Views;
using ZalraVo.Terminal.PulseTreeMap.ViewModels;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Profiles;
using ZalraVo.Terminal.ViewModels;
using ZalraVo.Terminal.WindowsManager.Views;
using ZalraVo.Terminal.WPFNevronChart;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Model;
using ZalraVo.Terminal.WPFNevronChart.Shapes;
using ZalraVo.Update.Common;
using ZalraVo.Update.UpdatePlugin;

namespace ZalraVo.Terminal
{
    public partial class ClientLite : Window, INotifyPropertyChanged, IQuoteSubscriber, IBarSubscriber
    {
        #region Command Methods

        private void OnShowWindowsMangerCommand()
        {
            // The profile is saved and the chart layout restored before the dialog is built, so
            // the dialog starts from the current set of panes.
            _profileManager.SaveProfile(null);

            RestoreChartsLayout();

            // The three commands point back at this window's handlers, so save, restore and style
            // actions chosen inside the dialog run here against the real docking managers.
            var windowsManagerWindow = new WindowsManagerWindow(
                     chatDockingManager: dockingManager,
                     mainDockingManager: mainDockingManager,
                     newsWindows: ViewModel.NewsWindows)
            {
                Owner = this,
                SaveLayoutCommand = new DelegateCommand(OnSaveLayoutCommand),
                RestoreAttachedWindowsCommand = new DelegateCommand(OnRestoreAttachedWindowsCommand),
                ApplyCorrectToolWindowsStylesCommand = new DelegateCommand(ApplyMainDockingManagerToolWindowsStyles)
            };
            // The dialog's declared Width and Height are used because it has not been shown yet
            // and has no rendered size.
            var centerPosition = GetCenterPosition(new Size(windowsManagerWindow.Width, windowsManagerWindow.Height));
            windowsManagerWindow.Left = centerPosition.X;
            windowsManagerWindow.Top = centerPosition.Y;

            // ShowDialog blocks this handler until the dialog closes.
            windowsManagerWindow.ShowDialog();
        }

        private void OnRestoreAttachedWindowsCommand()
        {
            RestoreChartsLayout();

            // After the layout is restored, every chart pane is switched to floating.
            var chartPanes = GetContentPaneChartList(false);

            var activePane = dockingManager.ActivePane;
            // Remove returns false when the active pane is not in the chart list, and the order is
            // then left as collected.
            if (chartPanes.Remove(activePane))
            {
                chartPanes.Insert(0, activePane);
            }

            // Moving the active pane to the front and then reversing makes it the last one
            // floated. Example: panes [A, B, C] with B active become [B, A, C], then [C, A, B], so
            // B is handled last.
            chartPanes.Reverse();
            foreach (var pane in chartPanes)
            {
                pane.SetFloatingParameters(true);
            }

            // Bindings are told to re-read IsFullModeEnabled after the panes' floating state has
            // changed.
            RaisePropertyChanged("IsFullModeEnabled");
        }

        private void OnSaveLayoutCommand()
        {
            _profileManager.SaveChartsLayout();
        }

        #endregion

        #region Methods

        private void InitNevronTickGraph(NevronChartControl nevronChartControl, string uniqueSymbolName, IList sourceArray)
        {
            // Asking again for the symbol already on the tick chart is a no-op, so repeated
            // selection of the same symbol does not rebuild the chart.
            if (_tickChart?.DataMdl?.UniqueSymbolName == uniqueSymbolName)
            {
                return;
            }

            // Unlike the other lookups in this class, a missing symbol gives the default symbol
            // here, not null.
            var symbol = _controller.GetSymbolsDataStorage().Get(uniqueSymbolName, isReturnDefaultSymbolIfNotFound: true);
            var priceFormat = symbol.PriceFormat;
            var precision = symbol.Precision;
            var displayName = symbol.DisplayName;

            _tickChart = nevronChartControl.AddTickChart(uniqueSymbolName, displayName, sourceArray, priceFormat, precision, false, false);
            _tickChart.UpdateColors(Config.Instance.ThemeConfig.CurrentTickChartTheme);
            // The delegate reads the _tickChart field when the tooltip is requested, not the chart
            // created here. After a later rebuild, the tooltip therefore reflects the newer chart.
            _tickChart.DataMdl.GetSymbolStatusToolTipRows =
                delegate
                {
                    return GetSymbolSessionStatusToolTipRows(_tickChart);
                };
            _tickChart.Annotations.SetMainWaitImage(StringsResources.Icons.progress_bar);
            _tickChart.Annotations.SetSmallWaitImage(StringsResources.Icons.wait_animation);
            _tickChart.Annotations.ChangeSymbolTradingMode(symbol.TradingMode);
            // If session info, its status groups or a matching group is absent, the
            // null-conditional chain yields null and the session-status annotation is left
            // unchanged.
            var statusGroupInfo = _controller.GetTradeSessionInfo()?.LatestSessionInfo?.StatusGroups?.Find(g => g.StatusGroupId == symbol.StatusGroupId);
            if (statusGroupInfo != null)
            {
                _tickChart.Annotations.ChangeSymbolSessionStatus(statusGroupInfo.DisabledFeatures.GetClientSymbolSessionStatus());
            }

            _tickChart.RefreshChartCtrl();

            // Unsubscribing first keeps exactly one ShowContextMenu subscription however many
            // times the chart is re-initialised on the same control.
            nevronChartControl.MouseRightButtonClick -= ShowContextMenu;
            nevronChartControl.MouseRightButtonClick += ShowContextMenu;
        }

        private void UpdateSymbolPropertiesForTickChart()
        {
            if (_tickChart != null)
            {
                // Unlike InitNevronTickGraph, an unknown symbol here returns null and nothing is
                // updated.
                var symbol = _controller.GetSymbolsDataStorage().Get(_tickChart.DataMdl?.UniqueSymbolName, isReturnDefaultSymbolIfNotFound: false);
                if (symbol != null)
                {
                    try
                    {
                        var chartUpdateRequired = false;

                        if (_tickChart.Annotations != null)
                        {
                            // ChangeSymbolTradingMode reports whether anything changed. OR-ing its
                            // result means one true is enough to trigger a refresh.
                            chartUpdateRequired |= _tickChart.Annotations.ChangeSymbolTradingMode(symbol.TradingMode);
                        }

                        if (symbol != null && _tickChart.DataMdl != null && _tickChart.DataMdl.DisplaySymbolName != symbol.DisplayName)
                        {
                            _tickChart.DataMdl.DisplaySymbolName = symbol.DisplayName;
                            chartUpdateRequired = true;
                        }

                        // The chart is redrawn only when the trading mode or the display name
                        // actually changed, which avoids a refresh on every symbol list update.
                        if (chartUpdateRequired)
                        {
                            _tickChart.RefreshChartCtrl();
                        }
                    }
                    catch { }
                }
            }
        }

        private void ShowContextMenu(IDynamicLabeledLine line, ShapeBase shape, ChartAlert alert, AlgoIndicator indicator, AlgoIndicatorLine indicatorLine, double mouseYVal)
        {
            if (_tickChart != null && _tickChart.ChartSettings != null)
            {
                // Item 0 is used to detect whether the symbol-name header has already been
                // inserted on an earlier opening.
                var menuItem = (MenuItem)ticksHistoryNevronChartControl.ContextMenu.Items[0];
                if (menuItem.Name != "MarketWatchTickChartSymbolNameMenuItem")
                {
                    // The separator is inserted first and the header second, both at index 0. The
                    // header ends on top with the separator below it, shifting the original items
                    // down by two.
                    ticksHistoryNevronChartControl.ContextMenu.Items.Insert(0, new Separator());
                    ticksHistoryNevronChartControl.ContextMenu.Items.Insert(0, new MenuItem 
                    {
                        Name = "MarketWatchTickChartSymbolNameMenuItem",
                        IsEnabled = false,
                        Header = _tickChart.DataMdl?.DisplaySymbolName,
                        Style = TryFindResource("menuItemMarketWatchSymbolName") as Style
                    });
                }
                else
                {
                    menuItem.Header = _tickChart.DataMdl?.DisplaySymbolName;
                }

                // These fixed indexes assume the header and separator are in place. Items 4 to 8
                // are synced with cross-hair mode, bid line, ask line, step lines and grid, in
                // that order.
                menuItem = (MenuItem)ticksHistoryNevronChartControl.ContextMenu.Items[4];
                menuItem.IsChecked = _tickChart.ChartSettings.CursorMode == CursorModes.CrossHair;

                menuItem = (MenuItem)ticksHistoryNevronChartControl.ContextMenu.Items[5];
                menuItem.IsChecked = _tickChart.ChartSettings.BidLineVisible;

                menuItem = (MenuItem)ticksHistoryNevronChartControl.ContextMenu.Items[6];
                menuItem.IsChecked = _tickChart.ChartSettings.AskLineVisible;

                menuItem = (MenuItem)ticksHistoryNevronChartControl.ContextMenu.Items[7];
                menuItem.IsChecked = _tickChart.ChartSettings.IsStepLines;

                menuItem = (MenuItem)ticksHistoryNevronChartControl.ContextMenu.Items[8];
                menuItem.IsChecked = _tickChart.ChartSettings.GridVisible;
            }

            // When no tick chart exists, the menu still opens but without the header or synced
            // check marks.
            Help.SetKeyword(ticksHistoryNevronChartControl.ContextMenu, "tickChartTab");
            ticksHistoryNevronChartControl.ContextMenu.IsOpen = true;
        }

        private List<ToolTipRow> GetSymbolSessionStatusToolTipRows(IBaseChart chart)
        {
            try
            {
                // A null chart, missing data model, unknown symbol or any exception all fall
                // through to an empty list, so callers never receive null.
                if (chart?.DataMdl != null)
                {
                    var symbol = _controller.GetSymbolsDataStorage()?.Get(chart.DataMdl.UniqueSymbolName, isReturnDefaultSymbolIfNotFound: false);
                    if (symbol != null)
                    {
                        var latestSessionInfo = _controller.GetTradeSessionInfo()?.LatestSessionInfo;
                        return symbol.SymbolSessionStatusToolTipRows(latestSessionInfo, true, true);
                    }
                }
            }
            catch
            {
                // do nothing
            }

            return new List<ToolTipRow>();
        }

        #region _controller Event Handlers

        private void OnController_OnNewDayEvent(DateTime newDay)
        {
            Application.Current?.Dispatcher.BeginInvoke(() =>
            {
                // A missing snapshot becomes an empty dictionary, so the reset methods always
                // receive a non-null map.
                var eodBarsBySymbols = _controller.GetSubscribedBarsSnapshot(BarPeriod.D1) ?? new Dictionary<string, EasyPairBar>(0);

                SymbolsViewModel.ResetOHLC(eodBarsBySymbols);
                SymbolsViewModel.ResetLastBarData(eodBarsBySymbols);
                HeatmapViewModel.ClearCloseBid();
                OctPanelsViewModel.ClearCloseBid();
                PulseViewModel.HandleNewDayEvent();
                NewOrderContentPane?.ClearCloseBid();
                NewOrderContentPane?.ResetHighLow(eodBarsBySymbols);
            }, DispatcherPriority.Normal);

            // After the daily reset, fresh previous-day close bars are requested for all cached
            // symbols.
            MarketWatchPlusNewOrderDialogSymbolsCloseBarRequest();
        }

        private void OnController_SymbolsUpdatedEvent(SymbolListReport symbolsListReport)
        {
            Dispatcher.BeginInvoke(() =>
            {
                if (symbolsListReport == null || symbolsListReport.Symbols == null)
                    return;

                // Symbols are sorted by display name ignoring case via ToUpperInvariant, but
                // unique names are what is passed on. Example: display names "eurusd" and "AUDUSD"
                // sort as AUDUSD, then eurusd.
                var symbolsName = symbolsListReport.Symbols
                    .OrderBy(s => s.DisplayName.ToUpperInvariant())
                    .Select(s => s.UniqueName).ToList();
                FillSymbolsGrid(symbolsName);
                UpdateSymbolPropertiesInNewOrder();

                // This is a one-shot flag. The first symbol update after it is set also clears
                // close values for symbols not visible in market watch, then the flag is reset.
                if (_isReloadCloseBarsIfLogon)
                {
                    MarketWatchPlusNewOrderDialogSymbolsCloseBarRequest(true);
                    _isReloadCloseBarsIfLogon = false;
                }

                // The configured selection falls back to the first sorted symbol only when it is
                // no longer listed. An empty list leaves it unchanged.
                if (!symbolsName.Contains(Config.Instance.TradingState.SelectedSymbol) && symbolsName.Count > 0)
                {
                    Config.Instance.TradingState.SelectedSymbol = symbolsName[0];
                }
                // The graph follows the market-watch view model's selected item, not the
                // configured value set just above.
                var selectedSymbol = SymbolsViewModel.SelectedSymbolItem?.Symbol;

                SelectSymbolForGraph(selectedSymbol?.UniqueName);
                UpdateSymbolPropertiesForTickChart();
                ClearChartsSourceIfReconnect();
                UpdateDepthOfMarketSymbols();
                SetFloatingFlagsToEachChart();
                OnActivePaneChanged();
            }, DispatcherPriority.Normal);
        }

        private void OnController_SplitEvent(Split split)
        {
            if (split == null)
                return;

            // The affected symbols are put into a HashSet for the per-bar Contains checks. A split
            // that affects no symbols ends here without any UI work.
            var affectedQHSymbols = new HashSet<string>(split.GetAffectedQHSymbols());
            if (affectedQHSymbols.Count == 0)
                return;

            Dispatcher.BeginInvoke(() =>
            {
                var eodBarsBySymbols = _controller.GetSubscribedBarsSnapshot(BarPeriod.D1) ?? new Dictionary<string, EasyPairBar>(0);

                // The flag covers only the calls made synchronously inside this callback. Work
                // queued by MarketWatchPlusNewOrderDialogSymbolsCloseBarRequest runs after it has
                // been cleared.
                _isProcessingSplit = true;

                PulseViewModel.ReloadAllVisibleSymbolItems();

                if (eodBarsBySymbols.Count > 0)
                {
                    // Only the daily bars of symbols touched by the split are passed, so OHLC
                    // values of other symbols are kept.
                    SymbolsViewModel.ResetOHLC(eodBarsBySymbols.Where(t => affectedQHSymbols.Contains(t.Key)).ToDictionary(t => t.Key, t => t.Value));
                }

                MarketWatchPlusNewOrderDialogSymbolsCloseBarRequest();

                _isProcessingSplit = false;
            }, DispatcherPriority.Normal);
        }

        private void UpdateCloseBidValues(IReadOnlyDictionary<string, EasyBar> closeBarsBySymbol)
        {
            // The four view models are updated on the caller's thread. Only the new-order pane
            // update is posted to the application dispatcher.
            SymbolsViewModel.UpdateCloseBidValues(closeBarsBySymbol);
            HeatmapViewModel.UpdateCloseBidValues(closeBarsBySymbol);
            OctPanelsViewModel.UpdateCloseBidValues(closeBarsBySymbol);
            PulseViewModel.UpdateDailyCloseBidValues(closeBarsBySymbol);
            Application.Current?.Dispatcher.BeginInvoke(() => NewOrderContentPane?.UpdateCloseBidValues(closeBarsBySymbol), DispatcherPriority.Normal);
        }

        private void UpdateCloseAskValues(IReadOnlyDictionary<string, EasyBar> closeBarsBySymbol)
        {
            // Ask close values feed only the market-watch view model.
            SymbolsViewModel.UpdateCloseAskValues(closeBarsBySymbol);
        }

        private void MarketWatchPlusNewOrderDialogSymbolsCloseBarRequest(bool resetForHiddenSymbols = false)
        {
            Dispatcher.BeginInvoke(() =>
            {
                var symbols = _controller.GetCachedSymbols();
                if (resetForHiddenSymbols)
                {
                    // Visible items are taken from the full SymbolsSource, not a filtered view.
                    // Every cached symbol outside that set counts as hidden.
                    var marketWatchSymbols = new HashSet<string>(SymbolsViewModel.SymbolsSource.Where(t => t.Symbol != null && t.IsVisible).Select(t => t.Symbol.UniqueName)); // all symbols, not only filtered ones
                    var hiddenSymbols = new HashSet<string>(symbols.Select(s => s.UniqueName).Where(k => !marketWatchSymbols.Contains(k)));
                    // The market-watch view model receives the visible set, while the heatmap,
                    // panels and new-order pane receive the hidden set or its predicate.
                    SymbolsViewModel.ResetCloseValuesForHiddenSymbols(marketWatchSymbols);
                    HeatmapViewModel.ClearCloseBidForSymbols(hiddenSymbols);
                    OctPanelsViewModel.ClearCloseBidForSymbols(hiddenSymbols);
                    NewOrderContentPane?.ResetCloseBidValues(k => !marketWatchSymbols.Contains(k));
                }
                // With no cached symbols, no history request is sent and the pulse view model gets
                // its new-day handling instead.
                if (symbols.Count > 0)
                {
                    var symbolsNames = symbols.Select(s => s.UniqueName).ToList();
                    SendSymbolsCloseBarRequest(symbolsNames);
                }
                else
                {
                    PulseViewModel.HandleNewDayEvent();
                }
            }, DispatcherPriority.Normal);
        }

        private void SendSymbolsCloseBarRequest(List<string> uniqueSymbolNames)
        {
            if (uniqueSymbolNames.Count > 0)
            {
                var requestIdBid = Guid.NewGuid().ToString();
                var requestIdAsk = Guid.NewGuid().ToString();
                // Both ids are registered before either request is sent, so a fast reply always
                // finds its id. The lock is shared with Controller_OnBarsHistoryReceived.
                lock (_requestsSync)
                {
                    _barHistoryRequests[requestIdBid] = PriceType.Bid;
                    _barHistoryRequests[requestIdAsk] = PriceType.Ask;
                }

                // The end time is one millisecond before the start of the current day in the
                // configured trade time kind. Example: at 14:30 it becomes 23:59:59.999 of the
                // previous day, which excludes today's bar.
                DateTime tstampTo = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind).Date.AddMilliseconds(-1);
                _controller.RequestBarsHistoryBySymbols(uniqueSymbolNames, PriceType.Bid, BarPeriod.D1, tstampTo, -1, requestIdBid); // daily close BID values from history
                _controller.RequestBarsHistoryBySymbols(uniqueSymbolNames, PriceType.Ask, BarPeriod.D1, tstampTo, -1, requestIdAsk); // daily close ASK values from history
            }
        }

        private void Controller_OnBarsHistoryReceived(BarsHistoryBySymbolsEventArgs e)
        {
            var valid = false;
            var priceType = PriceType.Bid;
            lock (_requestsSync)
            {
                // Replies with ids not registered here are ignored. Removing the id means each
                // reply is processed at most once; priceType is overwritten by TryGetValue.
                if (_barHistoryRequests.TryGetValue(e.Report.Request.RequestId, out priceType))
                {
                    _barHistoryRequests.Remove(e.Report.Request.RequestId);
                    valid = true;
                }
            }
            if (valid)
            {
                // A reply without bars is dropped after its id has already been removed.
                if (e.Report.BarsBySymbols == null)
                    return;

                var closeBarsBySymbol = new Dictionary<string, EasyBar>();
                var utcNow = DateTime.UtcNow;
                foreach (var pair in e.Report.BarsBySymbols)
                {
                    var symbol = pair.Key;
                    var bars = pair.Value;
                    if (GetLastBar(bars, utcNow, out var lastBar, out var lastBarIsTodayBar))
                    {
                        // If the newest bar is today's, the one before it is the last closed day.
                        // Example: bars [Mon, Tue, Wed] with Wed today gives Tue. A symbol whose
                        // only bar is today's gets no entry.
                        if (lastBarIsTodayBar) // use previous closed bar
                        {
                            if (bars.Count > 1)
                            {
                                var prevClosedBar = bars[bars.Count - 2];
                                closeBarsBySymbol[symbol] = prevClosedBar;
                            }
                        }
                        else // use latest bar
                        {
                            closeBarsBySymbol[symbol] = lastBar;
                        }
                    }
                }
                // If no symbol produced a close bar, nothing is updated.
                if (closeBarsBySymbol.Count > 0)
                {
                    if (priceType == PriceType.Bid)
                    {
                        UpdateCloseBidValues(closeBarsBySymbol);
                    }
                    else if (priceType == PriceType.Ask)
                    {
                        UpdateCloseAskValues(closeBarsBySymbol);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for a null or empty list or a null last element, with lastBar null and
        /// lastBarIsTodayBar false. Otherwise it returns true with the last element and its today
        /// flag.
        /// </summary>
        public static bool GetLastBar(List<EasyBar> bars, DateTime utcNow, out EasyBar lastBar, out bool lastBarIsTodayBar)
        {
            lastBar = null;
            lastBarIsTodayBar = false;
            if (bars != null && bars.Count > 0)
            {
                lastBar = bars[bars.Count - 1];
                if (lastBar != null)
                {
                    lastBarIsTodayBar = lastBar.IsTodayBar(utcNow);
                    return true;
                }
            }

            return false;
        }

        #endregion
        #region Update Menu Symbols

        private void UpdateMenuDepthOfMarket(List<Symbol> symbols)
        {
            // Clear items before refreshing
            if (menuDepthOfMarket.Items.Count > 0)
            {
                // Click handlers are detached before the items are cleared, so the old items keep
                // no reference back to this window.
                foreach (MenuItem mi in menuDepthOfMarket.Items)
                {
                    mi.Click -= Symbols_OpenAdvancedBook;
                }
                menuDepthOfMarket.Items.Clear();
            }
            foreach (var smb in symbols)
            {
                // Tag holds the unique symbol name for the click handler, Header the display name.
                // Items follow the order of the given list.
                var mi = new MenuItem { Tag = smb.UniqueName, Header = smb.DisplayName };
                mi.Click += Symbols_OpenAdvancedBook;
                menuDepthOfMarket.Items.Add(mi);
            }
        }

        private void UpdateMenuChartWindow(List<Symbol> symbols)
        {
            // Clear items before refreshing
            if (newChartWindowMenuItem.Items.Count > 0)
            {
                // The same detach, clear and rebuild pattern is used for the chart-window menu.
                foreach (MenuItem mi in newChartWindowMenuItem.Items)
                {
                    mi.Click -= OnNewChartPageClick;
                }
                newChartWindowMenuItem.Items.Clear();
            }

            foreach (var smb in symbols)
            {
                var mi = new MenuItem { Tag = smb.UniqueName, Header = smb.DisplayName };
                mi.Click += OnNewChartPageClick;
                newChartWindowMenuItem.Items.Add(mi);
            }
        }

        private void UpdateMenuTickChart(List<Symbol> symbols)
        {
            // Clear items before refreshing
            if (newTickChartWindowMenuItem.Items.Count > 0)
            {
                // The same detach, clear and rebuild pattern is used for the tick-chart menu.
                foreach (MenuItem mi in newTickChartWindowMenuItem.Items)
                {
                    mi.Click -= OnNewTickChartPageClick;
                }
                newTickChartWindowMenuItem.Items.Clear();
            }

            foreach (var smb in symbols)
            {
                var mi = new MenuItem { Tag = smb.UniqueName, Header = smb.DisplayName };
                mi.Click += OnNewTickChartPageClick;
                newTickChartWindowMenuItem.Items.Add(mi);
            }
        }

        private void UpdateMenuTnS(List<Symbol> symbols)
        {
            // Clear items before refreshing
            if (menuTnS.Items.Count > 0)
            {
                // The same detach, clear and rebuild pattern is used for the time-and-sales menu.
                foreach (MenuItem mi in menuTnS.Items)
                {
                    mi.Click -= OnOpenTnSClick;
                }
                menuTnS.Items.Clear();
            }

            foreach (var smb in symbols)
            {
                var mi = new MenuItem { Tag = smb.UniqueName, Header = smb.DisplayName };
                mi.Click += OnOpenTnSClick;
                menuTnS.Items.Add(mi);
            }
        }

        #endregion

        private List<string> GetMarketWatchFavoriteSymbols()
        {
            // Only visible profile entries are returned, in profile order. A null profile gives an
            // empty list.
            return SymbolsViewModel.GetSymbolsProfile(true, false)?.Where(s => s.IsVisible).Select(s => s.UniqueSymbolName).ToList() ?? new List<string>();
        }

        private void UpdateSymbols(bool symbolsArrived = false)
        {
            // Before the market-watch view model exists, nothing is updated.
            if (SymbolsViewModel == null)
                return;

            // The same ordered name list drives the main menus, the new-order pane and the
            // controller's market-watch subscription.
            var names = GetMarketWatchFavoriteSymbols(); // favorites

            UpdateSymbolsInMainMenu(names);
            UpdateSymbolsInNewOrder(names);
            UpdateCurrenciesInAssets(symbolsArrived);
            _controller.MarketWatchUpdate(names);
        }

        private void UpdateSymbolsInMainMenu(List<string> orderedMarketWatchSymbolNames)
        {
            if (!Dispatcher.CheckAccess())
            {
                // Called off the UI thread, this posts itself asynchronously and returns, so the
                // menus may be rebuilt after the caller has moved on.
                Dispatcher.BeginInvoke(new Action<List<string>>(UpdateSymbolsInMainMenu), orderedMarketWatchSymbolNames);
                return;
            }
            var orderedMarketWatchSymbols = new List<Symbol>(orderedMarketWatchSymbolNames.Count);
            foreach (var d in orderedMarketWatchSymbolNames)
            {
                // Names that are no longer known to the symbol storage are skipped, not replaced
                // with a default symbol.
                var symbol = _controller.GetSymbolsDataStorage().Get(d, isReturnDefaultSymbolIfNotFound: false);
                if (symbol != null)
                    orderedMarketWatchSymbols.Add(symbol);
            }

            UpdateMenuDepthOfMarket(orderedMarketWatchSymbols);
            UpdateMenuChartWindow(orderedMarketWatchSymbols);
            UpdateMenuTickChart(orderedMarketWatchSymbols);
            UpdateMenuTnS(orderedMarketWatchSymbols);
        }

        private void UpdateSymbolsInNewOrder(List<string> orderedMarketWatchSymbolNames)
        {
            if (!Dispatcher.CheckAccess())
            {
                // Unlike the menu update, this uses Invoke, which blocks the calling thread until
                // the new-order pane has been updated.
                Dispatcher.Invoke(new Action<List<string>>(UpdateSymbolsInNewOrder), orderedMarketWatchSymbolNames);
                return;
            }

            NewOrderContentPane?.UpdateMarketWatchSymbols(orderedMarketWatchSymbolNames);
        }

        private void UpdateSymbolPropertiesInNewOrder()
        {
            if (!Dispatcher.CheckAccess())
            {
                // Off the UI thread, the update is posted asynchronously and this call returns
                // immediately.
                Dispatcher.BeginInvoke(new Action(UpdateSymbolPropertiesInNewOrder));
                return;
            }

            NewOrderContentPane?.UpdateSymbolProperties();
        }

        #endregion
    }
}
