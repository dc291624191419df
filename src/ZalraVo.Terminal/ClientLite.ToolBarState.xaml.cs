/*
 * Keeps the window's toolbar and menus in step with the active pane, and handles one-click trading
 * mode changes and additional-session confirmations. SetToolbarControl turns the active pane's
 * content into an IToolBarControl and hands it to the toolbar manager. It then copies that
 * control's state onto the buttons, subscribes the window's handlers to its events, and chooses
 * which Charts menu items show: one set for a stock chart page, another for a tick page, none
 * otherwise. A trading mode change goes through ChangeTradingMode, which may show the disclaimer
 * dialog before it saves the config. A map of status group ids, guarded by a lock, records which
 * additional sessions the user has confirmed; entries are added by SetAdditionalSessionsConfirmed,
 * pruned by UpdateAdditionalSessionsConfirmed and read by IsAdditionalSessionConfirmed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.PagesCollection;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.BusinessObjects;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal
{
    public partial class ClientLite : Window
    {
        /// <summary>
        /// Rebuilds the toolbar and menu state from the active pane. It can be called again and
        /// again for the same pane, because every event subscription below is first removed and
        /// then added. The order is: resolve the control, set button states, wire events, then set
        /// periodicity and Charts menu visibility from the concrete page type.
        /// </summary>
        private void SetToolbarControl()
        {
            // Read the property once, so the null check and the cast below work on the same pane.
            var activeChartPane = ActiveChartPane;

            // The field ends up null both when there is no active pane and when the pane's content
            // does not implement IToolBarControl; the two cases are handled the same way below.
            if (activeChartPane == null)
                _activeWindowWithToolBarcontrol = null;
            else
                _activeWindowWithToolBarcontrol = activeChartPane.Content as IToolBarControl;
            // Assigned even when null, so the manager stops pointing at a control that is no
            // longer active.
            _toolBarManager.ChartControl = _activeWindowWithToolBarcontrol;

            if (_activeWindowWithToolBarcontrol != null)
            {
                menuPrintPreview.IsEnabled = menuPrint.IsEnabled = menuPrintSetup.IsEnabled =
                    true;
                // Zoom button states come from the control here; later changes arrive through the
                // ZoomButtonsEnableChanged handler subscribed below.
                _toolBarManager.PlusButtonIsEnabled = _activeWindowWithToolBarcontrol.ToolBarPlusEnabled;
                _toolBarManager.MinusButtonIsEnabled = _activeWindowWithToolBarcontrol.ToolBarMinusEnabled;

                _toolBarManager.CursorButtonsIsEnabled = true;
                // Keeps a reference to the online-mode handler in a field shared with the rest of
                // the class.
                _delegateOnlineModeChanged = ActiveWindowWithToolBarcontrolOnOnlineModeChanged;
                // Auto-scroll and shift-from-right can be pressed only while the control is in
                // online mode. Their checked state is copied regardless of that mode.
                _toolBarManager.AutoScrollButtonIsEnabled = _activeWindowWithToolBarcontrol.OnlineMode;
                _toolBarManager.AutoScrollButtonIsChecked = _activeWindowWithToolBarcontrol.ToolBarAutoScroll;
                _toolBarManager.ShiftChartFromRightButtonIsEnabled = _activeWindowWithToolBarcontrol.OnlineMode;
                _toolBarManager.ShiftChartFromRightButtonIsChecked =
                    _activeWindowWithToolBarcontrol.ToolBarShiftChartFromRight;
                // Each drawing-tool button is checked only when CursorMode equals its own mode.
                // CursorMode holds a single value, so at most one of these buttons ends up
                // checked; a mode without a button here leaves them all unchecked.
                _toolBarManager.CrossHairButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                           WPFNevronChart.API.CursorModes.CrossHair;
                _toolBarManager.CursorButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                        WPFNevronChart.API.CursorModes.Cursor;
                _toolBarManager.DrawVerticalLineButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                                  WPFNevronChart.API.CursorModes.DrawVerticalLine;
                _toolBarManager.DrawHorizontalLineButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                                    WPFNevronChart.API.CursorModes.DrawHorizontalLine;
                _toolBarManager.DrawTrendlineButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                               WPFNevronChart.API.CursorModes.DrawTrendline;
                _toolBarManager.DrawTrendlineByAngleButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                                      WPFNevronChart.API.CursorModes.DrawTrendlineByAngle;
                _toolBarManager.DrawFibonacciButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                               WPFNevronChart.API.CursorModes.DrawFibonacciChannel;
                _toolBarManager.DrawLinearRegressionButtonIsChecked =
                    _activeWindowWithToolBarcontrol.CursorMode == WPFNevronChart.API.CursorModes
                        .DrawLinearRegressionChannel;
                _toolBarManager.DrawEquidistantButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                                 WPFNevronChart.API.CursorModes.DrawEquidistantChannel;
                _toolBarManager.DrawStandardDeviationButtonIsChecked =
                    _activeWindowWithToolBarcontrol.CursorMode ==
                    WPFNevronChart.API.CursorModes.DrawStandardDeviationChannel;
                _toolBarManager.DrawGannLineButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                              WPFNevronChart.API.CursorModes.DrawGannLine;
                _toolBarManager.DrawGannFanButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                             WPFNevronChart.API.CursorModes.DrawGannFan;
                _toolBarManager.DrawGannGridButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                              WPFNevronChart.API.CursorModes.DrawGannGrid;
                _toolBarManager.DrawFibonacciRetracementButtonIsChecked =
                    _activeWindowWithToolBarcontrol.CursorMode == WPFNevronChart.API.CursorModes.DrawFibonacciRetracement;
                _toolBarManager.DrawFibonacciTimeZonesButtonIsChecked =
                    _activeWindowWithToolBarcontrol.CursorMode == WPFNevronChart.API.CursorModes.DrawFibonacciTimeZones;
                _toolBarManager.DrawFibonacciFanButtonIsChecked =
                    _activeWindowWithToolBarcontrol.CursorMode == WPFNevronChart.API.CursorModes.DrawFibonacciFan;
                _toolBarManager.DrawFibonacciArcsButtonIsChecked =
                    _activeWindowWithToolBarcontrol.CursorMode == WPFNevronChart.API.CursorModes.DrawFibonacciArcs;
                _toolBarManager.DrawFibonacciExpansionButtonIsChecked =
                    _activeWindowWithToolBarcontrol.CursorMode == WPFNevronChart.API.CursorModes.DrawFibonacciExpansion;
                _toolBarManager.DrawRectangleButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                               WPFNevronChart.API.CursorModes.DrawRectangle;
                _toolBarManager.DrawTriangleButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                              WPFNevronChart.API.CursorModes.DrawTriangle;
                _toolBarManager.DrawEllipseButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                             WPFNevronChart.API.CursorModes.DrawEllipse;
                _toolBarManager.DrawThumbsUpButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                              WPFNevronChart.API.CursorModes.DrawThumbsUp;
                _toolBarManager.DrawThumbsDownButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                                WPFNevronChart.API.CursorModes.DrawThumbsDown;
                _toolBarManager.DrawArrowUpButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                             WPFNevronChart.API.CursorModes.DrawArrowUp;
                _toolBarManager.DrawArrowDownButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                               WPFNevronChart.API.CursorModes.DrawArrowDown;
                _toolBarManager.DrawStopSignButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                              WPFNevronChart.API.CursorModes.DrawStopSign;
                _toolBarManager.DrawCheckSignButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                               WPFNevronChart.API.CursorModes.DrawCheckSign;
                _toolBarManager.DrawLeftPriceLabelButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                                    WPFNevronChart.API.CursorModes.DrawLeftPriceLabel;
                _toolBarManager.DrawRightPriceLabelButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                                     WPFNevronChart.API.CursorModes
                                                                         .DrawRightPriceLabel;
                _toolBarManager.DrawTextButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                          WPFNevronChart.API.CursorModes.DrawText;
                _toolBarManager.DrawTextLabelButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                               WPFNevronChart.API.CursorModes.DrawTextLabel;
                _toolBarManager.DrawCycleLinesButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                                WPFNevronChart.API.CursorModes.DrawCycleLines;
                _toolBarManager.DrawAndrewsPitchforkButtonIsChecked = _activeWindowWithToolBarcontrol.CursorMode ==
                                                                      WPFNevronChart.API.CursorModes
                                                                          .DrawAndrewsPitchfork;

                // Removing before adding keeps exactly one subscription per handler on this
                // control, even when SetToolbarControl runs several times for the same pane.
                // Removing a handler that was never added does nothing.
                _activeWindowWithToolBarcontrol.ZoomButtonsEnableChanged -= ActiveWindowWithToolBarcontrolOnZoomButtonsEnableChanged;
                _activeWindowWithToolBarcontrol.ZoomButtonsEnableChanged += ActiveWindowWithToolBarcontrolOnZoomButtonsEnableChanged;
                _activeWindowWithToolBarcontrol.IndicatorsRestarted -= StockChart_OnIndicatorsRestarted;
                _activeWindowWithToolBarcontrol.IndicatorsRestarted += StockChart_OnIndicatorsRestarted;
                _activeWindowWithToolBarcontrol.OnlineModeChanged -= ActiveWindowWithToolBarcontrolOnOnlineModeChanged;
                _activeWindowWithToolBarcontrol.OnlineModeChanged += ActiveWindowWithToolBarcontrolOnOnlineModeChanged;

                _activeWindowWithToolBarcontrol.CrossHairToolBarButtonCheckedChanged -= ActiveWindowWithToolBarcontrolOnCrossHairToolBarButtonCheckedChanged;
                _activeWindowWithToolBarcontrol.CrossHairToolBarButtonCheckedChanged += ActiveWindowWithToolBarcontrolOnCrossHairToolBarButtonCheckedChanged;
                _activeWindowWithToolBarcontrol.AutoScrollChanged -= ActiveWindowWithToolBarControlOnAutoScrollChanged;
                _activeWindowWithToolBarcontrol.AutoScrollChanged += ActiveWindowWithToolBarControlOnAutoScrollChanged;

                _activeWindowWithToolBarcontrol.RightShiftChanged -= ActiveWindowWithToolBarControlOnRightShiftChanged;
                _activeWindowWithToolBarcontrol.RightShiftChanged += ActiveWindowWithToolBarControlOnRightShiftChanged;

                _activeWindowWithToolBarcontrol.ChartTypeChanged -= ActiveWindowWithToolBarControlOnChartTypeChanged;
                _activeWindowWithToolBarcontrol.ChartTypeChanged += ActiveWindowWithToolBarControlOnChartTypeChanged;

                // A period change raised by the chart goes to the same handler the toolbar's
                // periodicity selector uses, so both paths share one update route.
                _activeWindowWithToolBarcontrol.PeriodChanged -= ToolBarPeriodicityController_PeriodictySelectedEvent;
                _activeWindowWithToolBarcontrol.PeriodChanged += ToolBarPeriodicityController_PeriodictySelectedEvent;

                _activeWindowWithToolBarcontrol.CallOrderDialog -= ActiveWindowWithToolBarcontrolOnCallOrderDialog;
                _activeWindowWithToolBarcontrol.CallOrderDialog += ActiveWindowWithToolBarcontrolOnCallOrderDialog;

                _activeWindowWithToolBarcontrol.MakeScreenShot -= ActiveWindowWithToolBarcontrolOnMakeScreenShot;
                _activeWindowWithToolBarcontrol.MakeScreenShot += ActiveWindowWithToolBarcontrolOnMakeScreenShot;

                _activeWindowWithToolBarcontrol.OpenDepthOfMarketWnd -= ActiveChartOnShowDepthOfMarketWnd;
                _activeWindowWithToolBarcontrol.OpenDepthOfMarketWnd += ActiveChartOnShowDepthOfMarketWnd;

                _activeWindowWithToolBarcontrol.OpenBarChart -= OpenStockChartBySymbol;
                _activeWindowWithToolBarcontrol.OpenBarChart += OpenStockChartBySymbol;
                _activeWindowWithToolBarcontrol.OpenTickChart -= OpenTickChartBySymbol;
                _activeWindowWithToolBarcontrol.OpenTickChart += OpenTickChartBySymbol;
                _activeWindowWithToolBarcontrol.OpenTNS -= OpenTNSBySymbol;
                _activeWindowWithToolBarcontrol.OpenTNS += OpenTNSBySymbol;

                // One-click trading requests from the chart, including new, modify, close,
                // stop-loss or take-profit reset and OCO link/unlink, go to the same window
                // handlers the orders grid uses.
                _activeWindowWithToolBarcontrol.ChangeToOctModeRequest -= ActiveChart_OnChangeToOctModeRequest;
                _activeWindowWithToolBarcontrol.ChangeToOctModeRequest += ActiveChart_OnChangeToOctModeRequest;
                _activeWindowWithToolBarcontrol.ShowOctSettingsForSymbolRequest -= ActiveChart_OnShowOctSettingsForSymbolRequest;
                _activeWindowWithToolBarcontrol.ShowOctSettingsForSymbolRequest += ActiveChart_OnShowOctSettingsForSymbolRequest;
                _activeWindowWithToolBarcontrol.NewOrderRequest -= OCT_NewOrderRequest;
                _activeWindowWithToolBarcontrol.NewOrderRequest += OCT_NewOrderRequest;
                _activeWindowWithToolBarcontrol.CloseOrderPressed -= OCT_CloseOrder;
                _activeWindowWithToolBarcontrol.CloseOrderPressed += OCT_CloseOrder;
                _activeWindowWithToolBarcontrol.ResetStopLossPressed -= OCT_ResetStopLoss;
                _activeWindowWithToolBarcontrol.ResetStopLossPressed += OCT_ResetStopLoss;
                _activeWindowWithToolBarcontrol.ResetTakeProfitPressed -= OCT_ResetTakeProfit;
                _activeWindowWithToolBarcontrol.ResetTakeProfitPressed += OCT_ResetTakeProfit;
                _activeWindowWithToolBarcontrol.ModifyOrderRequest -= OCT_ModifyOrderRequest;
                _activeWindowWithToolBarcontrol.ModifyOrderRequest += OCT_ModifyOrderRequest;
                _activeWindowWithToolBarcontrol.ShowModifyOrderDialogRequest -= OnOrdersGrid_ModifyOrderPressedEvent;
                _activeWindowWithToolBarcontrol.ShowModifyOrderDialogRequest += OnOrdersGrid_ModifyOrderPressedEvent;
                _activeWindowWithToolBarcontrol.LinkOcoOrderRequestEvent -= OnLinkOcoOrderRequest;
                _activeWindowWithToolBarcontrol.LinkOcoOrderRequestEvent += OnLinkOcoOrderRequest;
                _activeWindowWithToolBarcontrol.UnlinkOcoOrderRequestEvent -= OnOrdersGrid_UnlinkOcoEvent;
                _activeWindowWithToolBarcontrol.UnlinkOcoOrderRequestEvent += OnOrdersGrid_UnlinkOcoEvent;
                _activeWindowWithToolBarcontrol.UnlinkOcoAndDeleteOrderRequestEvent -= OnOrdersGrid_UnlinkOcoAndDeleteEvent;
                _activeWindowWithToolBarcontrol.UnlinkOcoAndDeleteOrderRequestEvent += OnOrdersGrid_UnlinkOcoAndDeleteEvent;
                

                // The chart-type buttons mirror the control's flags as they are now; later changes
                // come through ChartTypeChanged.
                _toolBarManager.BarChartButtonIsChecked = _activeWindowWithToolBarcontrol.ToolBarBarChart;
                _toolBarManager.CandleChartButtonIsChecked = _activeWindowWithToolBarcontrol.ToolBarStockChart;
                _toolBarManager.LineChartButtonIsChecked = _activeWindowWithToolBarcontrol.ToolBarLineChart;
                _toolBarManager.AreaChartButtonIsChecked = _activeWindowWithToolBarcontrol.ToolBarAreaChart;
            }
            else
            {
                // With no toolbar-capable pane, printing and the zoom, auto-scroll and cursor
                // buttons are disabled. Checked states are left as they were.
                menuPrintPreview.IsEnabled = menuPrint.IsEnabled = menuPrintSetup.IsEnabled =
                    false;
                _toolBarManager.MinusButtonIsEnabled = _toolBarManager.AutoScrollButtonIsEnabled =
                        _toolBarManager.PlusButtonIsEnabled = _toolBarManager.CursorButtonsIsEnabled = false;
            }
            // set mode for toobarbuttons
            var activeChart = _activeWindowWithToolBarcontrol as NevronStockPageControl;
            // Only a NevronStockPageControl has a periodicity. For example, a tick page still gets
            // its toolbar state set above, but here the periodicity is null and the bar buttons
            // are off.
            if (activeChart != null)
            {
                _toolBarManager.CurrentPeriodicity = activeChart.GraphPeriod.ToString();
                _toolBarManager.BarButtonsIsEnabled = true;
            }
            else
            {
                _toolBarManager.CurrentPeriodicity = null;
                _toolBarManager.BarButtonsIsEnabled = false;
            }
            // set MenuItem Charts
            if (activeChart != null)
            {
                // Stock chart page: the Charts menu shows together with its indicator, object and
                // template items and their separators.
                menuCharts.Visibility = Visibility.Visible;
                menuLoadIndicator.Visibility = Visibility.Visible;
                menuIndicatorsList.Visibility = Visibility.Visible;
                separatorChartIndicators.Visibility = Visibility.Visible;
                menuObjectAdd.Visibility = Visibility.Visible;
                menuShapeObjectsList.Visibility = Visibility.Visible;
                separatorChartObjects.Visibility = Visibility.Visible;
                menuChartTemplates.Visibility = Visibility.Visible;
                separatorChartTemplates.Visibility = Visibility.Visible;
            }
            else
            {
                // Tick page: the Charts menu stays visible, but the indicator, object and template
                // items and their separators are hidden.
                var nevronTicksPageControl = _activeWindowWithToolBarcontrol as NevronTicksPageControl;
                if (nevronTicksPageControl != null)
                {
                    menuCharts.Visibility = Visibility.Visible;
                    menuLoadIndicator.Visibility = Visibility.Collapsed;
                    menuIndicatorsList.Visibility = Visibility.Collapsed;
                    separatorChartIndicators.Visibility = Visibility.Collapsed;
                    menuObjectAdd.Visibility = Visibility.Collapsed;
                    menuShapeObjectsList.Visibility = Visibility.Collapsed;
                    separatorChartObjects.Visibility = Visibility.Collapsed;
                    menuChartTemplates.Visibility = Visibility.Collapsed;
                    separatorChartTemplates.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // Any other content hides the whole Charts menu. Its child items keep whatever
                    // visibility they had before, and they are out of sight because their parent
                    // is collapsed.
                    menuCharts.Visibility = Visibility.Collapsed;
                }
            }
        }

        // ========================================  OCT ===================================================

        private void ActiveChart_OnShowOctSettingsForSymbolRequest(string symbolName)
        {
            // Passes the symbol on unchanged to the shared OCT settings dialog routine.
            DisplayOctSettingsDialogForSymbol(symbolName);
        }

        private void ActiveChart_OnChangeToOctModeRequest(string symbolName, bool isOctVisible, OneClickTradingModes newOctMode)
        {
            // Only the requested mode is used. The symbol and visibility arguments do not affect
            // the change.
            ChangeTradingMode(newOctMode);
        }

        private void ChangeTradingMode(OneClickTradingModes newOctMode)
        {
            // Requesting the current mode returns at once, so nothing is saved and OptionsChanged
            // is not raised.
            if (Config.OneClickTrading == newOctMode)
                return;

            // The disclaimer check applies only when leaving confirmTradeRequest. Switching between two
            // enabled modes, or back to disabled, goes straight to the controller.
            if (Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest && NeedShowDisclaimer(newOctMode))
                ShowDisclaimer(newOctMode);
            else
                _controller.UpdateOneClickTradingMode(newOctMode);

            // Save and notify run on every path past the early return, even when the disclaimer
            // dialog was cancelled and the mode did not change. If Save throws, OptionsChanged is
            // skipped. Both failures are logged at debug level and swallowed, so the caller never
            // sees them.
            try
            {
                Config.Save();
                OptionsChanged();
            }
            catch (Exception exception)
            {
                LoggerClass.Instance.Debug(LogSource.Common, exception.ToString());
            }
        }

        /// <summary>
        /// True when the current login has not accepted the agreement and, in addition, either a
        /// mode is passed or the disclaimer has never been shown. ChangeTradingMode always passes a
        /// mode, so for that caller the result depends only on the acceptance check.
        /// </summary>
        private bool NeedShowDisclaimer(OneClickTradingModes? tradingMode = null)
        {
            return !Config.Instance.TradingState.IsUserAcceptedAgreement(_controller.GetCurrentLogin())
                   && (tradingMode != null || !Config.IsOctDisclaimerShownOnce);
        }

        /// <summary>
        /// Shows the disclaimer modally and applies whatever the user picks in it, not the
        /// tradingMode argument; that argument only goes to the dialog. Picking OCT sets
        /// oneClickTrading, picking DCT sets doubleClickTrading, and closing without either leaves
        /// the mode as it was. The return value tells whether a mode was applied.
        /// </summary>
        private bool ShowDisclaimer(OneClickTradingModes? tradingMode = null)
        {
            bool octButtonHandled = false;

            OctDisclaimerDialog dialog = new OctDisclaimerDialog(tradingMode) { Owner = this };
            dialog.ShowDialog();

            if (dialog.IsOctSelected)
            {
                _controller.UpdateOneClickTradingMode(OneClickTradingModes.oneClickTrading);
                octButtonHandled = true;
            }
            else if (dialog.IsDctSelected)
            {
                _controller.UpdateOneClickTradingMode(OneClickTradingModes.doubleClickTrading);
                octButtonHandled = true;
            }

            // "Don't ask again" is recorded for the current login only when a mode was picked, so
            // a cancelled dialog never records acceptance.
            if (dialog.IsOctSelected || dialog.IsDctSelected)
            {
                if (dialog.IsDontAskAgain)
                    Config.Instance.TradingState.AddAcceptedAgreementUser(_controller.GetCurrentLogin());
            }

            // The profile is saved on every exit path, whether or not a mode was picked.
            _profileManager.SaveProfile();

            return octButtonHandled;
        }
        // ========================================  end of OCT ===================================================


        private bool ConfirmTradeRequest(string message = null)
        {
            // Null or empty text falls back to the localized default confirmation message.
            if (string.IsNullOrEmpty(message))
                message = LocalizeDictionary.GetLocalizedString("Strings", "confirmTradeRequestMessage", null);

            YesNoDialog orderDlg = new YesNoDialog(message, LocalizeDictionary.GetLocalizedString("Strings", "confirmTradeRequestTitle", null), System.Drawing.SystemIcons.Question)
            {
                Owner = this
            };

            // ShowDialog returns a nullable bool. Only an explicit true counts as confirmed; false
            // or null (dialog closed without an answer) gives false.
            var orderDlgResult = orderDlg.ShowDialog();
            if (orderDlgResult != true || !orderDlgResult.Value)
                return false;

            return true;
        }

        /// <summary>
        /// Marks status groups as confirmed for their additional session. If the controller has no
        /// session info, or that info has no status groups, the call does nothing, even for valid
        /// ids.
        /// </summary>
        private void SetAdditionalSessionsConfirmed(IEnumerable<string> statusGroupIds)
        {
            var sessionStatusGroups = _controller.GetTradeSessionInfo()?.LatestSessionInfo?.StatusGroups;
            if (sessionStatusGroups != null)
            {
                // Every method that touches the confirmation map locks on the map itself, so adds,
                // reads, pruning and clearing never overlap.
                lock (_additionalSessionsConfirmed)
                {
                    foreach (var statusGroupId in statusGroupIds)
                    {
                        // Null or empty ids are skipped, as are ids with no matching status group.
                        // Only groups whose current status is OpenAdditional are marked
                        // confirmed. Marking the same id twice leaves one entry.
                        if (!string.IsNullOrEmpty(statusGroupId))
                        {
                            // Example: ids {"A", "", "B"}, where group A is in OpenAdditional and
                            // B has any other status. The empty id is skipped, B is not stored,
                            // and only A is stored as true.
                            var statusGroup =
                                sessionStatusGroups.FirstOrDefault(g => g.StatusGroupId == statusGroupId);
                            if (statusGroup != null)
                            {
                                var sessionStatus =
                                    statusGroup.DisabledFeatures.GetClientSymbolSessionStatus();
                                if (sessionStatus == SymbolSessionStatus.OpenAdditional)
                                    _additionalSessionsConfirmed[statusGroupId] = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for an id that was never stored. Only true is ever written to the map in
        /// this code, so in practice a stored key means confirmed.
        /// </summary>
        private bool IsAdditionalSessionConfirmed(string statusGroupId)
        {
            lock (_additionalSessionsConfirmed)
            {
                return _additionalSessionsConfirmed.TryGetValue(statusGroupId, out var confirmed) && confirmed;
            }
        }

        /// <summary>
        /// Prunes confirmations against freshly arrived session info. When newSessionInfo or its
        /// StatusGroups is null, every lookup yields null and nothing is removed.
        /// </summary>
        private void UpdateAdditionalSessionsConfirmed(SessionInfo newSessionInfo)
        {
            lock (_additionalSessionsConfirmed)
            {
                // The keys are copied into a list first, because removing entries while looping
                // over the live Keys collection would invalidate the enumeration.
                var sessionIds = _additionalSessionsConfirmed.Keys.ToList();
                foreach (var sessionId in sessionIds)
                {
                    var statusGroup = newSessionInfo?.StatusGroups?.FirstOrDefault(g => g.StatusGroupId == sessionId);
                    // A group missing from the new session info keeps its confirmation. Only a
                    // group that is still present and has left OpenAdditional loses it, so the
                    // user must confirm again the next time it enters the additional session.
                    if (statusGroup != null)
                    {
                        var sessionStatus =
                            statusGroup.DisabledFeatures.GetClientSymbolSessionStatus();
                        if (sessionStatus != SymbolSessionStatus.OpenAdditional)
                            _additionalSessionsConfirmed.Remove(sessionId);
                    }
                }
            }
        }

        /// <summary>
        /// Drops every confirmation at once, so each additional session must be confirmed again
        /// before it counts as confirmed.
        /// </summary>
        private void ClearAdditionalSessionsConfirmed()
        {
            lock (_additionalSessionsConfirmed)
            {
                _additionalSessionsConfirmed.Clear();
            }
        }
    }
}
