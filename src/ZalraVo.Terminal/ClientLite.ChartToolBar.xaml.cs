/*
 * Connects the main window's chart toolbar and chart context menus to whichever chart page is
 * active, and supports confirming trades during an additional trading session. Toolbar clicks
 * update the button state held by _toolBarManager and push the same setting into
 * _activeWindowWithToolBarcontrol. Events raised by the active chart flow the other way, updating
 * _toolBarManager and saving the chart template or period to the profile. Context-menu and symbol
 * actions all go through SymbolsGridMenuClicked with a command key such as "CHART", "TICKS", "TNS"
 * or "NEW_ORDER". Three helpers find the unconfirmed additional-session symbols, build a message
 * naming them, and ask the user to confirm in a dialog.
 */
using DevExpress.Mvvm.UI;
using Infragistics.Windows.DockManager;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using ZalraVo.Terminal.AdvancedBook;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Controller;
using ZalraVo.Terminal.Misc;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.Misc.ScreenShots;
using ZalraVo.Terminal.OctPanels;
using ZalraVo.Terminal.OrdersGrid;
using ZalraVo.Terminal.PagesCollection;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.SymbolsGrid;
using ZalraVo.Terminal.TradeHistory;
using ZalraVo.Terminal.WindowsManager;
using ZalraVo.Terminal.WPFNevronChart.API;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal
{
    public partial class ClientLite : System.Windows.Window, INotifyPropertyChanged, IQuoteSubscriber, IBarSubscriber
    {
        #region Methods

        /// <summary>
        /// Collects the symbols of the given orders whose status group is in the OpenAdditional
        /// session state and not yet confirmed by the trader. Results are keyed by UniqueName, so
        /// several orders on one symbol yield a single entry. Null orders, null symbols and symbols
        /// whose group is not in the session info are skipped. A null session info or a null
        /// StatusGroups list returns an empty dictionary, which means no confirmation is needed.
        /// </summary>
        private IDictionary<string, Symbol> GetNotConfirmedAdditionalSessionSymbols(List<Order> orders, SessionInfo sessionInfo)
        {
            var unconfirmedSymbols = new Dictionary<string, Symbol>();
            var statusGroups = sessionInfo?.StatusGroups;

            if (statusGroups is not null)
            {
                // The whole scan runs under the lock on the confirmed-sessions collection, so
                // confirmations cannot change halfway through the list. If
                // IsAdditionalSessionConfirmed takes the same lock, this causes no deadlock,
                // because a C# lock can be re-entered by the thread that already holds it.
                lock (_additionalSessionsConfirmed)
                {
                    foreach (var order in orders)
                    {
                        var symbol = order?.Symbol;

                        if (symbol is null)
                            continue;

                        // Find returns the first group whose id matches, or null when the session
                        // info has no entry for this symbol's group.
                        var groupInfo = statusGroups.Find(g => g.StatusGroupId == symbol.StatusGroupId);

                        if (groupInfo is null)
                            continue;

                        // The session state is worked out from the group's DisabledFeatures. Only
                        // OpenAdditional goes on to the confirmation check; other states, such as
                        // a regular open session, need no confirmation.
                        var status = groupInfo.DisabledFeatures.GetClientSymbolSessionStatus();

                        if (status != SymbolSessionStatus.OpenAdditional)
                            continue;

                        var statusGroupConfirmed = IsAdditionalSessionConfirmed(symbol.StatusGroupId);

                        if (statusGroupConfirmed)
                            continue;

                        // The first order seen for a symbol wins, and later orders on the same
                        // UniqueName are ignored.
                        if (!unconfirmedSymbols.ContainsKey(symbol.UniqueName))
                            unconfirmedSymbols.Add(symbol.UniqueName, symbol);
                    }
                }
            }

            return unconfirmedSymbols;
        }

        /// <summary>
        /// Builds the confirmation text in two parts: a comma-separated list of every symbol's
        /// display name, and a list of the distinct status groups, each with its current session
        /// time. The symbols sequence is enumerated twice, once to group it and once to list the
        /// names.
        /// </summary>
        private string GetAdditionalSessionNotification(IEnumerable<Symbol> symbols, SessionInfo sessionInfo)
        {
            // Groups the symbols by status group id. For example, A and B in group g1 and C in
            // group g2 give the two keys g1 and g2.
            var groups = symbols.GroupBy(s => s.StatusGroupId).ToDictionary(pair => pair.Key, pair => pair.AsEnumerable());

            // Names are listed in input order and are not deduplicated, so with the example above
            // this gives "A, B, C".
            var allSymbolNames = string.Join(", ", symbols.Select(s => s.DisplayName));

            var sb = new System.Text.StringBuilder();

            foreach (var statusGroupId in groups.Keys)
            {
                // A group that is missing from the session info, or a null session info, is shown
                // by its id alone, without a time.
                var groupInfo = sessionInfo?.StatusGroups?.FirstOrDefault(s => s.StatusGroupId == statusGroupId);
                // The session time is formatted in the trade time kind from the trading config.
                if (groupInfo is not null)
                    sb.AppendFormat(" {0} ({1})", statusGroupId, groupInfo.GetCurrentSessionTimeString(Config.Instance.Trading.TradeTimeKind));
                else
                    sb.AppendFormat(" {0}", statusGroupId);
            }

            // Each entry is written with a leading space. Trimming the start removes only the
            // first one, so the example gives "g1 (time) g2 (time)".
            var statusGroupIds = sb.ToString().TrimStart(' ');

            // The plural or singular wording depends on how many distinct status groups there are,
            // not on how many symbols there are. Two symbols in one group still use the singular
            // text. Argument {0} is the list of symbol names and {1} is the list of groups.
            var notification = string.Format(LocalizeDictionary.GetLocalizedString("Strings",
                    groups.Count > 1
                        ? "fmtStrConfirmAdditionalSessionTradingPlural"
                        : "fmtStrConfirmAdditionalSessionTradingSingle", null), allSymbolNames, statusGroupIds);

            return notification;
        }

        /// <summary>
        /// Shows a modal dialog with a "don't ask again" checkbox. dontAskAgain returns the
        /// checkbox state whatever the user answers, and the method returns true only when
        /// ShowDialog returns true; false or null count as declined.
        /// </summary>
        private bool ConfirmAdditionalSessionTrading(string message, out bool dontAskAgain)
        {
            var confirmAdditionalSessionDlg = new CheckboxDialog(message, LocalizeDictionary.GetLocalizedString("Strings", "confirmTradeRequestTitle", null),
                LocalizeDictionary.GetLocalizedString("Strings", "confirmClosingCheckboxText", null), false, System.Drawing.SystemIcons.Exclamation, 500, false)
            {
                Owner = this,
            };

            var dlgResult = confirmAdditionalSessionDlg.ShowDialog(out dontAskAgain);

            return dlgResult == true;
        }

        private void ActiveChartOnShowDepthOfMarketWnd(string forSymbol)
        {
            // Opens the depth-of-market window that the active chart asks for, for the symbol it
            // passes.
            OpenAdvancedBookWindow(forSymbol);
        }

        public void OpenStockChartBySymbol(string forSymbol)
        {
            // Each of these helpers opens a view through the same command dispatcher that the
            // symbols grid menu uses. Only the command key differs.
            SymbolsGridMenuClicked("CHART", forSymbol);
        }

        private void OpenTickChartBySymbol(string forSymbol)
        {
            SymbolsGridMenuClicked("TICKS", forSymbol);
        }

        public void OpenTNSBySymbol(string forSymbol)
        {
            SymbolsGridMenuClicked("TNS", forSymbol);
        }

        private void ActiveWindowWithToolBarcontrolOnMakeScreenShot(string fileName)
        {
            // The window handle and its maximized state go to the capture, which takes the image
            // before the file name is chosen, so the image shows the window as it was when the
            // request arrived.
            var windowHandle = new WindowInteropHelper(this).Handle;
            var ismaximized = WindowState == System.Windows.WindowState.Maximized;
            var bmpSrc = CaptureWindow.SaveToBitmapSource(windowHandle, ismaximized);
            fileName = CaptureWindow.SelectFileName(fileName);
            // An empty or null name from SelectFileName means no file was picked, so the captured
            // bitmap is thrown away.
            if (!string.IsNullOrEmpty(fileName))
            {
                CaptureWindow.SaveBmpSrcToFile(bmpSrc, fileName);
            }
        }

        private void ActiveWindowWithToolBarcontrolOnCallOrderDialog(string uniqueSymbolName, bool isPendingOrder, OrderSide orderSide, OrderType orderType, decimal price, decimal volume)
        {
            // A pending order is created directly from the side, type, price and volume supplied
            // by the chart. The market path ignores those values and opens the new-order flow with
            // only the symbol.
            if (isPendingOrder)
            {
                CreatePendingOrder(uniqueSymbolName, orderSide, orderType, price, volume);
                return;
            }

            CreateNewOrder(uniqueSymbolName, false, true);
        }

        /// <summary>
        /// Mirrors the chart type chosen on the chart onto the toolbar buttons, then saves the
        /// chart template. For a page that is not a NevronStockPageControl, the 'as' cast passes
        /// null.
        /// </summary>
        private void ActiveWindowWithToolBarControlOnChartTypeChanged(bool barIsChecked, bool stockIsChecked, bool lineIsChecked, bool areaIsChecked)
        {
            _toolBarManager.SetBarCandleLineChecked(barIsChecked, stockIsChecked, lineIsChecked, areaIsChecked);

            UpdateChartTemplateInProfile(_activeWindowWithToolBarcontrol as NevronStockPageControl);
        }

        #region Bar Chart

        private void ChartOnCursorCandleChanged(string[] strings)
        {
            // Shows the values of the candle under the cursor in the OHLC status bar.
            OhlcStatusBar.Update(strings);
        }

        /// <summary>
        /// Reacts to the chart changing a setting itself: the toolbar button is brought into line
        /// and the template is saved, just as for a chart-type change.
        /// </summary>
        private void ActiveWindowWithToolBarControlOnRightShiftChanged(bool isChecked)
        {
            _toolBarManager.ShiftChartFromRightButtonIsChecked = isChecked;

            UpdateChartTemplateInProfile(_activeWindowWithToolBarcontrol as NevronStockPageControl);
        }

        private void ActiveWindowWithToolBarControlOnAutoScrollChanged(bool isChecked)
        {
            _toolBarManager.AutoScrollButtonIsChecked = isChecked;

            UpdateChartTemplateInProfile(_activeWindowWithToolBarcontrol as NevronStockPageControl);
        }

        private void ActiveWindowWithToolBarcontrolOnOnlineModeChanged(bool isOnline)
        {
            // Toolbar state may only be touched on the UI thread. Calls from other threads are
            // sent to the dispatcher with Invoke at Send priority, which blocks the caller until
            // the handler has run again on the UI thread.
            if (Dispatcher.Thread == Thread.CurrentThread)
            {
                _toolBarManager.AutoScrollButtonIsEnabled = isOnline;
                if (_activeWindowWithToolBarcontrol is NevronStockPageControl)
                {
                    // The shift-from-right button is enabled only for stock pages, and it reads
                    // OnlineMode from the control rather than using the isOnline argument.
                    _toolBarManager.ShiftChartFromRightButtonIsEnabled = _activeWindowWithToolBarcontrol.OnlineMode;
                }
            }
            else
            {
                Dispatcher.Invoke(_delegateOnlineModeChanged, DispatcherPriority.Send, isOnline);
            }
        }

        private void ActiveWindowWithToolBarcontrolOnCrossHairToolBarButtonCheckedChanged(CursorModes cursorMode)
        {
            // The cursor and drawing buttons behave like a radio group: all are cleared first,
            // then the one matching the chart's mode is checked. A mode with no case below leaves
            // every button unchecked.
            UncheckAllToolBarCursorButtons();
            switch (cursorMode)
            {
                case CursorModes.Cursor:
                    _toolBarManager.CursorButtonIsChecked = true;
                    break;
                case CursorModes.CrossHair:
                    _toolBarManager.CrossHairButtonIsChecked = true;
                    break;
                case CursorModes.DrawVerticalLine:
                    _toolBarManager.DrawVerticalLineButtonIsChecked = true;
                    break;
                case CursorModes.DrawHorizontalLine:
                    _toolBarManager.DrawHorizontalLineButtonIsChecked = true;
                    break;
                case CursorModes.DrawTrendline:
                    _toolBarManager.DrawTrendlineButtonIsChecked = true;
                    break;
                case CursorModes.DrawTrendlineByAngle:
                    _toolBarManager.DrawTrendlineByAngleButtonIsChecked = true;
                    break;
                case CursorModes.DrawFibonacciChannel:
                    _toolBarManager.DrawFibonacciButtonIsChecked = true;
                    break;
                case CursorModes.DrawLinearRegressionChannel:
                    _toolBarManager.DrawLinearRegressionButtonIsChecked = true;
                    break;
                case CursorModes.DrawEquidistantChannel:
                    _toolBarManager.DrawEquidistantButtonIsChecked = true;
                    break;
                case CursorModes.DrawStandardDeviationChannel:
                    _toolBarManager.DrawStandardDeviationButtonIsChecked = true;
                    break;
                case CursorModes.DrawGannLine:
                    _toolBarManager.DrawGannLineButtonIsChecked = true;
                    break;
                case CursorModes.DrawGannFan:
                    _toolBarManager.DrawGannFanButtonIsChecked = true;
                    break;
                case CursorModes.DrawGannGrid:
                    _toolBarManager.DrawGannGridButtonIsChecked = true;
                    break;
                case CursorModes.DrawFibonacciRetracement:
                    _toolBarManager.DrawFibonacciRetracementButtonIsChecked = true;
                    break;
                case CursorModes.DrawFibonacciTimeZones:
                    _toolBarManager.DrawFibonacciTimeZonesButtonIsChecked = true;
                    break;
                case CursorModes.DrawFibonacciFan:
                    _toolBarManager.DrawFibonacciFanButtonIsChecked = true;
                    break;
                case CursorModes.DrawFibonacciArcs:
                    _toolBarManager.DrawFibonacciArcsButtonIsChecked = true;
                    break;
                case CursorModes.DrawFibonacciExpansion:
                    _toolBarManager.DrawFibonacciExpansionButtonIsChecked = true;
                    break;
                case CursorModes.DrawRectangle:
                    _toolBarManager.DrawRectangleButtonIsChecked = true;
                    break;
                case CursorModes.DrawTriangle:
                    _toolBarManager.DrawTriangleButtonIsChecked = true;
                    break;
                case CursorModes.DrawEllipse:
                    _toolBarManager.DrawEllipseButtonIsChecked = true;
                    break;
                case CursorModes.DrawThumbsUp:
                    _toolBarManager.DrawThumbsUpButtonIsChecked = true;
                    break;
                case CursorModes.DrawThumbsDown:
                    _toolBarManager.DrawThumbsDownButtonIsChecked = true;
                    break;
                case CursorModes.DrawArrowUp:
                    _toolBarManager.DrawArrowUpButtonIsChecked = true;
                    break;
                case CursorModes.DrawArrowDown:
                    _toolBarManager.DrawArrowDownButtonIsChecked = true;
                    break;
                case CursorModes.DrawStopSign:
                    _toolBarManager.DrawStopSignButtonIsChecked = true;
                    break;
                case CursorModes.DrawCheckSign:
                    _toolBarManager.DrawCheckSignButtonIsChecked = true;
                    break;
                case CursorModes.DrawLeftPriceLabel:
                    _toolBarManager.DrawLeftPriceLabelButtonIsChecked = true;
                    break;
                case CursorModes.DrawRightPriceLabel:
                    _toolBarManager.DrawRightPriceLabelButtonIsChecked = true;
                    break;
                case CursorModes.DrawText:
                    _toolBarManager.DrawTextButtonIsChecked = true;
                    break;
                case CursorModes.DrawTextLabel:
                    _toolBarManager.DrawTextLabelButtonIsChecked = true;
                    break;
                case CursorModes.DrawCycleLines:
                    _toolBarManager.DrawCycleLinesButtonIsChecked = true;
                    break;
                case CursorModes.DrawAndrewsPitchfork:
                    _toolBarManager.DrawAndrewsPitchforkButtonIsChecked = true;
                    break;
            }
        }

        private void ActiveWindowWithToolBarcontrolOnZoomButtonsEnableChanged(bool isZoomMinusEnabled, bool isZoomPlusEnabled)
        {
            // Zoom buttons are enabled or disabled as the chart reports whether it can zoom
            // further out or in.
            _toolBarManager.MinusButtonIsEnabled = isZoomMinusEnabled;
            _toolBarManager.PlusButtonIsEnabled = isZoomPlusEnabled;
        }

        private void toolBarBarChartButton_Click(object sender, RoutedEventArgs e)
        {
            // The four chart-type buttons are exclusive, and the toolbar state is updated even
            // when no chart is active. The chart itself changes only when one exists.
            _toolBarManager.SetBarCandleLineChecked(true, false, false, false);

            if (_activeWindowWithToolBarcontrol != null)
            {
                _activeWindowWithToolBarcontrol.ToolBarBarChart = true;
            }
        }

        private void toolBarCandleChartButton_Click(object sender, RoutedEventArgs e)
        {
            _toolBarManager.SetBarCandleLineChecked(false, true, false, false);

            if (_activeWindowWithToolBarcontrol != null)
            {
                _activeWindowWithToolBarcontrol.ToolBarStockChart = true;
            }
        }

        private void toolBarLineChartButton_Click(object sender, RoutedEventArgs e)
        {
            _toolBarManager.SetBarCandleLineChecked(false, false, true, false);

            if (_activeWindowWithToolBarcontrol != null)
            {
                _activeWindowWithToolBarcontrol.ToolBarLineChart = true;
            }
        }

        private void toolBarAreaChartButton_Click(object sender, RoutedEventArgs e)
        {
            _toolBarManager.SetBarCandleLineChecked(false, false, false, true);

            if (_activeWindowWithToolBarcontrol != null)
            {
                _activeWindowWithToolBarcontrol.ToolBarAreaChart = true;
            }
        }

        private void toolBarPlusButton_Click(object sender, RoutedEventArgs e)
        {
            if (_activeWindowWithToolBarcontrol != null)
            {
                _activeWindowWithToolBarcontrol.ToolBarPlusPressed();
            }
        }

        private void toolBarMinusButton_Click(object sender, RoutedEventArgs e)
        {
            if (_activeWindowWithToolBarcontrol != null)
            {
                _activeWindowWithToolBarcontrol.ToolBarMinusPressed();
            }
        }

        private void toolBarAutoScrollButton_Checked(object sender, RoutedEventArgs e)
        {
            ToggleButton toolBarAutoScrollButton = (ToggleButton)sender;
            if (_activeWindowWithToolBarcontrol != null && toolBarAutoScrollButton != null)
            {
                // An indeterminate (null) IsChecked counts as false. The chained assignment gives
                // the chart and the toolbar manager the same value.
                var isChecked = toolBarAutoScrollButton.IsChecked.GetValueOrDefault();
                _activeWindowWithToolBarcontrol.ToolBarAutoScroll = _toolBarManager.AutoScrollButtonIsChecked = isChecked;
            }
        }

        private void toolBarShiftChartFromRightButton_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton toolBarShiftChartFromRightButton = (ToggleButton)sender;
            if (_activeWindowWithToolBarcontrol != null && toolBarShiftChartFromRightButton != null)
            {
                var isChecked = toolBarShiftChartFromRightButton.IsChecked.GetValueOrDefault();
                _activeWindowWithToolBarcontrol.ToolBarShiftChartFromRight = _toolBarManager.ShiftChartFromRightButtonIsChecked = isChecked;
            }
        }

        private void toolBarCursorButton_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the chart-type buttons, the cursor buttons change nothing when there is no
            // active chart, so the toolbar cannot show a mode that no chart uses.
            if (_activeWindowWithToolBarcontrol != null)
            {
                UncheckAllToolBarCursorButtons();
                _activeWindowWithToolBarcontrol.CursorMode = CursorModes.Cursor;
                _toolBarManager.CursorButtonIsChecked = true;
            }

        }

        private void toolBarCrossHairButton_Click(object sender, RoutedEventArgs e)
        {
            if (_activeWindowWithToolBarcontrol != null)
            {
                UncheckAllToolBarCursorButtons();
                _activeWindowWithToolBarcontrol.CursorMode = CursorModes.CrossHair;
                _toolBarManager.CrossHairButtonIsChecked = true;
            }
        }

        private void UncheckAllToolBarCursorButtons()
        {
            _toolBarManager.UncheckAllToolBarCursorButtons();
        }

        #endregion

        private void OptionsChanged()
        {
            // Options are pushed to every open pane that implements IToolBarControl, not just the
            // active one. This way tick and stock pages in background tabs pick up the change too.
            var docPanes = dockingManager.GetContentPanes();
            if (docPanes != null)
            {
                IToolBarControl toolControl;

                foreach (var item in docPanes)
                {
                    // Set options also for tick/stock page, if exist, since the properties of those objects are menaged the same
                    toolControl = item.Content as IToolBarControl;
                    if (toolControl != null)
                    {
                        toolControl.OptionsChanged();
                    }
                }
            }

            // Runs whether or not any panes exist, so the orders view always learns the current
            // one-click trading flag.
            ViewModel.Orders.OnOneClickTradingFlagChanged(Config.IsOctEnabled);
        }

        private void DockingManager_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void DockingManager_ActiveContentChanged(object sender, EventArgs e)
        {
        }

        private void ToolBarPeriodicityController_PeriodictySelectedEvent(string perSelected)
        {
            // Periodicity applies only when the active chart pane holds a stock chart. Tick pages
            // and empty selections fall through to the title update.
            ContentPane curPane = ActiveChartPane;

            if (curPane != null)
            {
                var nevronStockPageControl = curPane.Content as NevronStockPageControl;
                if (nevronStockPageControl != null && _guiPeriodicityToolBarController != null)
                {
                    // perSelected must be the exact name of a BarPeriod member, because Enum.Parse
                    // throws for any other text.
                    nevronStockPageControl.GraphPeriod = (BarPeriod)Enum.Parse(typeof(BarPeriod), perSelected);
                    // SetToolbarControl runs after the period change so the toolbar matches the
                    // chart's new period. Then the header is rebuilt as symbol name, comma, period
                    // name.
                    SetToolbarControl();
                    // Set the pane document header to the one of pane heade located in tab menu
                    curPane.SetHeaderWithUnderscope(nevronStockPageControl.DisplaySymbolName + ", " + nevronStockPageControl.GraphPeriod.ToString());

                    UpdateChartPeriodInProfile(nevronStockPageControl);
                }
            }

            // The window title is refreshed in every case, including when no chart pane is active.
            SetWindowTitle();
        }

        private void DockingManager_DocumentClosed(object sender, EventArgs e)
        {
            SetWindowTitle();
        }

        private void OnBarChartClickNewOrder(object sender, RoutedEventArgs e)
        {
            // The menu item's Tag carries the unique symbol name that is passed to the dispatcher.
            // Clicks from other senders, or with an empty tag, are ignored.
            if (sender is MenuItem menu && !String.IsNullOrEmpty(menu.Tag.ToString()))
            {
                SymbolsGridMenuClicked("NEW_ORDER", menu.Tag.ToString());
            }
        }

        private void OnBarChartClickShowBarChart(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menu && !String.IsNullOrEmpty(menu.Tag.ToString()))
            {
                SymbolsGridMenuClicked("CHART", menu.Tag.ToString());
            }
        }

        private void OnBarChartClickShowTickChart(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menu && !String.IsNullOrEmpty(menu.Tag.ToString()))
            {
                SymbolsGridMenuClicked("TICKS", menu.Tag.ToString());
            }
        }

        private void OnBarChartClickShowTNS(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menu && !String.IsNullOrEmpty(menu.Tag.ToString()))
            {
                SymbolsGridMenuClicked("TNS", menu.Tag.ToString());
            }
        }

        private void OnTickChartClickNewOrder(object sender, RoutedEventArgs e)
        {
            // Tick chart menu actions act on the symbol of the current tick chart. When there is
            // no tick chart or data model, null is passed as the symbol.
            SymbolsGridMenuClicked("NEW_ORDER", GetTickChartUniqueSymbolName());
        }

        private void OnTickChartClickShowBarChart(object sender, RoutedEventArgs e)
        {
            SymbolsGridMenuClicked("CHART", GetTickChartUniqueSymbolName());
        }

        private void OnTickChartClickShowTickChart(object sender, RoutedEventArgs e)
        {
            SymbolsGridMenuClicked("TICKS", GetTickChartUniqueSymbolName());
        }

        private void OnTickChartClickShowAdvancedBook(object sender, RoutedEventArgs e)
        {
            SymbolsGridMenuClicked("ADVANCED_BOOK", GetTickChartUniqueSymbolName());
        }

        private void OnTickChartClickShowTNS(object sender, RoutedEventArgs e)
        {
            SymbolsGridMenuClicked("TNS", GetTickChartUniqueSymbolName());
        }

        private void OnClickShowSymbolProperties(object sender, RoutedEventArgs e)
        {
            SymbolsGridMenuClicked("SYMBOL_PROPERTIES", GetTickChartUniqueSymbolName());
        }

        private string GetTickChartUniqueSymbolName()
        {
            // Returns null if either the tick chart or its data model is missing, so the callers
            // above need no null checks of their own.
            return _tickChart == null || _tickChart.DataMdl == null ? null : _tickChart.DataMdl.UniqueSymbolName;
        }

        private void OnTickChartShowCrosshair(object sender, RoutedEventArgs e)
        {
            if (_tickChart != null)
            {
                // Toggles between the plain cursor and crosshair. Any drawing mode counts as
                // "not Cursor" and goes back to the plain cursor.
                _tickChart.MenuItemCrossHair_Click(_tickChart.ChartSettings.CursorMode == CursorModes.Cursor ? CursorModes.CrossHair : CursorModes.Cursor);
            }
        }

        private void OnTickChartShowBidLine(object sender, RoutedEventArgs e)
        {
            if (_tickChart != null)
            {
                // These menu items toggle: each sends the opposite of the chart's current setting.
                _tickChart.MenuItemBidLine_Click(!_tickChart.ChartSettings.BidLineVisible);
            }
        }

        private void OnTickChartShowAskLine(object sender, RoutedEventArgs e)
        {
            if (_tickChart != null)
            {
                _tickChart.MenuItemAskLine_Click(!_tickChart.ChartSettings.AskLineVisible);
            }
        }

        private void OnTickChartShowStepLines(object sender, RoutedEventArgs e)
        {
            if (_tickChart != null)
            {
                _tickChart.MenuItemStepLines_Click(!_tickChart.ChartSettings.IsStepLines);
            }
        }

        private void OnTickChartShowGrid(object sender, RoutedEventArgs e)
        {
            if (_tickChart != null)
            {
                _tickChart.MenuItemGrid_Click(!_tickChart.ChartSettings.GridVisible);
            }
        }

        #region Localization Section

        /// <summary>
        /// A stock page header becomes "symbol, period" and a tick page header becomes "symbol, "
        /// followed by the localized ticks label. When isUpdateLanguage is false, the stock branch
        /// falls through to the tick check, which matches only if the content is also a tick page.
        /// </summary>
        private void UpdateDocumentTitleAndLanguage(ContentPane aDoc, bool isUpdateLanguage = true)
        {
            if (aDoc == null) return;

            var stockPageControl = aDoc.Content as NevronStockPageControl;
            if (stockPageControl != null)
            {
                aDoc.SetHeaderWithUnderscope(string.Format("{0}, {1}", stockPageControl.DisplaySymbolName, stockPageControl.GraphPeriod));
                if (isUpdateLanguage)
                {
                    stockPageControl.UpdateLanguage();
                    // Returning here stops the stock page from also going through the tick page
                    // branch.
                    return;
                }
            }

            var tickPageControl = aDoc.Content as NevronTicksPageControl;
            if (tickPageControl != null)
            {
                aDoc.SetHeaderWithUnderscope(string.Format("{0}, {1}", tickPageControl.DisplaySymbolName, _ticksLoc));
                if (isUpdateLanguage)
                {
                    tickPageControl.UpdateLanguage();
                }
            }
        }

        private string CurrentDocumentTitle
        {
            get
            {
                // Returns an empty string when no chart pane is active or the pane has no header.
                var activePane = ActiveChartPane;

                ContentPane pane = activePane;
                if (pane == null || pane.Header == null)
                {
                    return string.Empty;
                }

                // Quote-style panes (symbols, heat map, OCT panels, pulse tree map and market
                // watch ticks) all share one localized "quotes" title instead of their own
                // headers.
                if ((pane == ContentPaneSymbols) || (pane == ContentPaneHeatMap) || (pane == ContentPaneOctPanels) || (pane == ContentPanePulseTreeMap) || (pane == ContentPaneMarketWatchTicks))
                    return LocalizeDictionary.GetLocalizedString("Strings", "quotes", null);
                else
                {
                    return pane.GetHeaderWithUnderscope();
                }
            }
        }
        #endregion

        #endregion
    }
}
