/*
 * Handles part of the main terminal window's behaviour. It confirms ladder closures and adds
 * sibling orders, and reverses selected positions after confirmation, trader-availability and
 * additional-session checks. It also saves, restores and deletes profile layouts, applies broker
 * default settings, and saves the config when the window closes. Controller events that touch the
 * UI are mostly posted to the window's dispatcher with BeginInvoke. Most handlers share
 * `_controller`, `_profileManager` and `Config.Instance`. Ladder expansion reads the controller's
 * order list only between `ReadLock` and `ReadUnlock` on its lock root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Diagnostics;
using ZalraVo.Terminal.ViewModels;
using ZalraVo.Terminal.Controller;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.SymbolsGrid;
using ZalraVo.Terminal.WindowsManager;
using ZalraVo.Terminal.Settings.Profiles;
using ZalraVo.Terminal.Settings.Configs;
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using ZalraVo.Terminal.Navigator;
using ZalraVo.Terminal.Logger;
using System.ComponentModel;
using ZalraVo.Terminal.PagesCollection;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.WPFNevronChart.API;
using System.Windows.Controls.Primitives;
using System.IO;
using ZalraVo.Terminal.DataModel;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.PagesCollection.OctManager;
using ZalraVo.Terminal.PagesCollection.SymbolsInfoDialog;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.SymbolProperties;
using ZalraVo.Terminal.Misc.Extensions;
using WPFLocalizeExtension.Engine;


namespace ZalraVo.Terminal
{
    public partial class ClientLite : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Raises PropertyChanged only when the value actually changes, so setting the same value
        /// twice sends no notification.
        /// </summary>
        public bool IsClosing
        {
            get => _isClosing;

            set
            {
                if (_isClosing == value)
                    return;

                _isClosing = value;

                RaisePropertyChanged(nameof(IsClosing));
            }
        }

        /// <summary>
        /// Check if any order is a ladder. Has functionality with closing ladder part of order in case only one order of ladder was selected to close.
        /// </summary>
        private bool IsContinueIfAnyOrderIsLadder(ref List<Order> orders)
        {
            // Collects the ids of ladders that have more than one order in the controller's
            // current list. A ladder with a single order needs no extra confirmation, so its id is
            // not added.
            var processedLadderIds = new HashSet<int>();

            _controller.GetLockRoot().ReadLock();
            foreach (var order in orders)
            {
                // Relies on every order with IsLadder also having a LadderId; the set stops each
                // ladder from being queried more than once.
                if (order.IsLadder && !processedLadderIds.Contains(order.LadderId.Value))
                {
                    var ladderOrders = _controller.GetOrders().Where(o => (o != null && o.IsLadder && order.LadderId.Value == o.LadderId)).ToList();
                    if (ladderOrders.Count > 1)
                        processedLadderIds.Add(order.LadderId.Value);
                }
            }
            _controller.GetLockRoot().ReadUnlock();

            // With no multi-order ladder in the selection, the caller goes on at once and the list
            // is left unchanged.
            if (processedLadderIds.Count == 0)
                return true;

            string msg;

            // A single selected order gets a message that names it. Otherwise the extension method
            // is called on a null Order to get the general message, which works because extension
            // methods accept a null receiver.
            if (orders.Count == 1)
                msg = orders[0].SureDeleteLadderByOrderMessage();
            else
                msg = ((Order)null).SureDeleteLadderByOrderMessage();

            var q = new YesNoDialog(msg, LocalizeDictionary.GetLocalizedString("Strings", "confirmTradeRequestTitle", null), System.Drawing.SystemIcons.Question)
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };

            // A dialog closed without an answer (null) counts the same as No, and the caller is
            // told to stop.
            bool? res = q.ShowDialog();
            if (!res.HasValue || !res.Value)
                return false;

            // Second pass under the read lock: every order of each confirmed ladder is appended if
            // not already present. Example: selecting order A of ladder 7, whose siblings are B
            // and C, turns the list into A, B, C.
            _controller.GetLockRoot().ReadLock();
            foreach (int ladderId in processedLadderIds)
            {
                var ladderOrders = _controller.GetOrders().Where(o => (o != null && o.IsLadder && ladderId == o.LadderId)).ToList();
                foreach (Order item in ladderOrders)
                    if (!orders.Contains(item))
                        orders.Add(item);
            }
            _controller.GetLockRoot().ReadUnlock();

            return true;
        }

        /// <summary>
        /// Reverses the selected positions in stages. Non-positions are filtered out, the user
        /// confirms, symbols the trader can't trade are dropped, and unconfirmed additional-session
        /// symbols are filtered. Whatever remains goes to the one-click trading manager.
        /// </summary>
        private void OnOrdersGrid_ReverseSelectedOrdersPressedEvent(List<Order> orders)
        {
            var accountInfo = _controller?.GetAccountInfo();

            // No account info, for example when no account is connected, or a null selection means
            // nothing is done.
            if (accountInfo == null || orders == null)
                return;

            var selectedPositions = orders.Where(ord => ord.IsPosition).ToList();

            // ToList never returns null, so in practice only an empty selection of positions ends
            // the method here.
            if (selectedPositions == null || selectedPositions.Count == 0)
                return;

            // Several positions are always confirmed through a list dialog, whatever the one-click
            // mode. A single position is confirmed only in confirm-trade-request mode.
            if (selectedPositions.Count > 1)
            {
                // Builds one localized line per position, each starting with a newline, to append
                // under the dialog's heading text.
                string str = string.Empty;
                foreach (Order order in selectedPositions)
                {
                    str += Environment.NewLine + string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrReversePosition", null), order.ToLocalizedStringLong(null, true, false, false));
                }

                var q = new YesNoDialog(LocalizeDictionary.GetLocalizedString("Strings", "closeReverseSelectedOrdersMessage", null) + Environment.NewLine + str, LocalizeDictionary.GetLocalizedString("Strings", "reverseSelectedItems", null), System.Drawing.SystemIcons.Question)
                {
                    Owner = this,
                    Width = 500,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                };
                bool? res = q.ShowDialog();
                if (!res.HasValue || !res.Value)
                    return;
            }
            else if (Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
            {
                // If the disclaimer still has to be shown, it is displayed and the reverse is
                // dropped; the user has to start it again.
                if (NeedShowDisclaimer())
                {
                    ShowDisclaimer();
                    return;
                }

                var order = selectedPositions.FirstOrDefault();
                string confirmMessage = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAreYouSureToReversePosition", null), order.ToLocalizedStringLong(null, true, false, false));

                if (!ConfirmTradeRequest(confirmMessage))
                    return;
            }

            var confirmedOrders = new List<Order>();

            // Positions whose symbol fails the trader availability check are dropped without any
            // message; a null symbol passes a null name to the check.
            foreach (var position in selectedPositions)
            {
                var traderAvailabilityStatus = CheckTraderAvailability(position.Symbol?.UniqueName);
                if (traderAvailabilityStatus)
                    confirmedOrders.Add(position);
            }

            var sessionInfo = _controller.GetTradeSessionInfo()?.LatestSessionInfo;

            // The result is keyed by symbol UniqueName, which is what the filter below matches
            // against.
            var notConfirmedAdditionalSessionSymbols = GetNotConfirmedAdditionalSessionSymbols(confirmedOrders, sessionInfo);
            if (notConfirmedAdditionalSessionSymbols.Count > 0)
            {
                string notification = GetAdditionalSessionNotification(notConfirmedAdditionalSessionSymbols.Values, sessionInfo);

                // Declining removes only the positions on those session symbols; the rest are
                // still reversed.
                if (!ConfirmAdditionalSessionTrading(notification, out bool rememberChoice))
                {
                    confirmedOrders = confirmedOrders.Where(order => order?.Symbol != null && !notConfirmedAdditionalSessionSymbols.ContainsKey(order.Symbol.UniqueName)).ToList();
                }

                // The remembered choice is stored whether the user accepted or declined. Each
                // symbol's StatusGroupId marks its session as confirmed.
                if (rememberChoice)
                {
                    var sessionIds = notConfirmedAdditionalSessionSymbols
                    .Values
                    .Select(symbol => symbol.StatusGroupId);

                    SetAdditionalSessionsConfirmed(sessionIds);
                }
            }

            // If every position was filtered out, no reverse request is sent.
            if (confirmedOrders.Count > 0)
                _octManager.ReverseOrders(accountInfo.AccountingType, confirmedOrders);
        }

        #region View Model Events

        /// <summary>
        /// The current charts are saved under the old profile name and the main layout is saved
        /// before anything changes. A new profile gets a copy of the current charts under its new
        /// name. Switching to an existing profile closes charts and depth-of-market windows and
        /// restores the target profile.
        /// </summary>
        private void OnViewModel_ProfileChanged(object sender, Misc.Events.ValueChangedEventArgs<string> e)
        {
            _profileManager.SaveProfile(CurrentChartsProfile, e.OldValue, false);
            _profileManager.SaveMainLayout();

            if (e.IsNew) // add new profile
            {
                _profileManager.SaveProfile(CurrentChartsProfile, e.NewValue, false);
            }
            else
            {
                // The flag is raised only while windows close; while it is set,
                // OnDefaultSettingsArrived skips saving the profile.
                _profileManager.IsProfileSwitching = true;

                CloseAllCharts();
                CloseAllDepthOfMarkets();

                _profileManager.IsProfileSwitching = false;
                // Restore runs after the flag is cleared, so the newly restored profile is treated
                // as the active one.
                _profileManager.RestoreProfile(e.NewValue);

                var charts = GetContentPaneChartList();

                // Restored chart panes get their floating parameters reapplied; null entries in
                // the list are skipped.
                foreach (var chart in charts)
                {
                    if (chart != null)
                        chart.SetFloatingParameters(true);
                }

                SetToolbarControl();
                SetFloatingFlagsToEachChart();
                ChangeChartsUpdateInterval();
            }

            // Both branches can change which profile is active, so the full-mode binding is
            // refreshed in either case.
            RaisePropertyChanged(nameof(IsFullModeEnabled));

            // Alerts are pruned against the charts that are open once the new profile is in place.
            RemoveObsoleteIndicatorAlertsByProfileName(e.NewValue);
        }

        /// <summary>
        /// Takes a snapshot of every open chart page with indicators: each indicator's name and
        /// guid, and each line's id, name and window id. The controller gets this snapshot with the
        /// profile name to remove alerts that no longer match. Pages without indicators are left
        /// out, and a null WindowId becomes 0.
        /// </summary>
        private void RemoveObsoleteIndicatorAlertsByProfileName(string profileName)
        {
            var stockPages = GetStockPageList();
            var indicatorChartList = new List<AlertIndicatorChartItem>();
            foreach (var stockPage in stockPages)
            {
                if (stockPage.ChartProps.Indicators.Count <= 0) continue;
                var stockPageIndicatorChart = new AlertIndicatorChartItem { Name = stockPage.Name };
                foreach (var indicator in stockPage.ChartProps.Indicators)
                {
                    var alertIndicatorItem = new AlertIndicatorItem { Name = indicator.Name, Guid = indicator.Guid };
                    foreach (var indicatorLine in indicator.Lines)
                        alertIndicatorItem.Lines.Add(new AlertIndicatorLineItem { Id = indicatorLine.Id, Name = indicatorLine.Name, WindowId = indicatorLine.WindowId ?? 0 });
                    stockPageIndicatorChart.Indicators.Add(alertIndicatorItem);
                }
                indicatorChartList.Add(stockPageIndicatorChart);
            }
            _controller.RemoveObsoleteIndicatorAlertsByProfileName(profileName, indicatorChartList);
        }

        /// <summary>
        /// After indicators restart, alerts are checked again against the currently active profile.
        /// </summary>
        private void StockChart_OnIndicatorsRestarted()
        {
            RemoveObsoleteIndicatorAlertsByProfileName(Config.Instance.Profile.CurrentProfileName);
        }

        /// <summary>
        /// Saves the current charts under the new name and the main layout. It then restores the
        /// chart layout stored under the old name and saves the charts layout. Chart panes then get
        /// their floating parameters again.
        /// </summary>
        private void OnViewModel_ProfileSaved(object sender, Misc.Events.ValueChangedEventArgs<string> e)
        {
            _profileManager.SaveProfile(CurrentChartsProfile, e.NewValue, false);
            _profileManager.SaveMainLayout();

            _profileManager.RestoreChartsLayout(e.OldValue);
            _profileManager.SaveChartsLayout();

            var charts = GetContentPaneChartList();

            foreach (var chart in charts)
            {
                if (chart != null)
                    chart.SetFloatingParameters(true);
            }
        }

        /// <summary>
        /// Removes the profile from the config and deletes its two layout files from the profile
        /// directory if they exist. For a profile "Day" these are "Day.layout" and
        /// "DayCharts.layout".
        /// </summary>
        private void OnViewModel_ProfileRemoved(object sender, Misc.Events.TypedEventArgs<string> e)
        {
            ZalraVo.Terminal.Settings.Configs.Config.Instance.Profile.RemoveProfile(e.Data);

            var profileFullName = e.Data + ".layout";
            profileFullName = System.IO.Path.Combine(ZalraVo.Terminal.Settings.Configs.Config.ProfileDirectory, profileFullName);

            if (File.Exists(profileFullName))
                File.Delete(profileFullName);

            profileFullName = e.Data + "Charts.layout";
            profileFullName = System.IO.Path.Combine(ZalraVo.Terminal.Settings.Configs.Config.ProfileDirectory, profileFullName);

            if (File.Exists(profileFullName))
                File.Delete(profileFullName);
        }

        /// <summary>
        /// Reopens a chart from its saved profile entry: same symbol, period and template. It is
        /// anchored at the current time in the configured trade time kind and uses NTFS history
        /// storage.
        /// </summary>
        private void OnViewModel_OpenDeletedChart(ChartProfile chartProfile)
        {
            var time = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
            OpenNewNumberedBarsChartPage(chartProfile.UniqueSymbolName, time, true, chartProfile.Period, false, "", HistoryStorageType.Ntfs, null, chartProfile.Template);
        }

        /// <summary>
        /// Applies to both symbol grids; either may not exist, hence the null-conditional calls.
        /// </summary>
        private void OnViewModel_ShowSearchBox(bool param)
        {
            symbolsGridControl?.ShowSearchBox(param);
            GroupSymbolsGridControl?.ShowSearchBox(param);
        }

        /// <summary>
        /// Clears the search box in both symbol grids, skipping any grid that does not exist.
        /// </summary>
        private void SymbolsGrid_ClearSearchBox()
        {
            symbolsGridControl?.ClearSearchBox(false);
            GroupSymbolsGridControl?.ClearSearchBox(false);
        }

        /// <summary>
        /// Subscribed handler that does nothing.
        /// </summary>
        private void SymbolsViewModel_ProfileSaved(object sender, Misc.Events.ValueChangedEventArgs<string> e)
        {
        }
        #endregion

        #region Controller Events
        /// <summary>
        /// Posted to the window's dispatcher so the symbols dialog is updated on the UI thread; it
        /// does nothing if the dialog is not open.
        /// </summary>
        private void OnController_AssetLogosChangedEvent(object sender, EventArgs eventArgs)
        {
            Dispatcher.BeginInvoke(
                 new Action(() =>
                 {
                     _symbolsDlg?.UpdateAssetLogos();
                 }),
                 System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// Null arguments are ignored. Otherwise the requested From/To range is passed to the view
        /// model as the loaded history range.
        /// </summary>
        private void OnController_TradeTransactionsRequest(TradeTransactionsRequestEventArgs e)
        {
            if (e == null)
                return;

            Dispatcher.BeginInvoke(
                   new Action(() =>
                   {
                       ViewModel.SetLoadedHistoryRange(new LoadedHistoryRange { From = e.From, To = e.To });
                   }),
                   System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// Updates the navigator's server name and the window's server properties on the UI thread;
        /// a missing server info passes a null name.
        /// </summary>
        private void OnController_TradeServerInfoUpdate(object sender, TradeServerInfoEventArgs e)
        {
            Dispatcher.BeginInvoke(
                 new Action(() =>
                 {
                     navigatorGrid.UpdateTradeServerName(e?.TradeServerInfo?.ServerName);
                     UpdateTradeServerInfoProperties();
                 }),
                 System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// Passes the used overdraft to the navigator, or null when the event or its account state
        /// is missing.
        /// </summary>
        private void OnAccountStateUpdate(AccountStateUpdatedEventArgs e)
        {
            navigatorGrid.UpdateUsedOverdraft(e?.AccountState?.UsedOverdraft);
        }

        /// <summary>
        /// Runs on the UI thread. Any exception inside the update is caught and discarded, so a
        /// failed session update leaves the UI unchanged and raises nothing.
        /// </summary>
        private void OnTradeSessionUpdate(object sender, SessionInfoEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    UpdateAdditionalSessionsConfirmed(e.Info);

                    if (_tickChart != null)
                    {
                        // Finds the tick chart's symbol, then the session status group with the
                        // same StatusGroupId. The chart is redrawn only when the annotations
                        // report that the session status changed.
                        var symbol = _controller.GetSymbolsDataStorage().Get(_tickChart.DataMdl?.UniqueSymbolName, false);
                        if (symbol != null)
                        {
                            var symbolSession = e.Info?.StatusGroups?.Find(g => g.StatusGroupId == symbol.StatusGroupId);
                            if (symbolSession != null)
                            {
                                if (_tickChart.Annotations.ChangeSymbolSessionStatus(symbolSession.DisabledFeatures.GetClientSymbolSessionStatus()))
                                    _tickChart.RefreshChartCtrl();
                            }
                        }
                    }
                    _symbolsDlg?.UpdateTradeSessionStatus(e.Info);
                }
                catch { }
            }));
        }

        /// <summary>
        /// Both the view model controls and the toolbar control show the one-click mode, so both
        /// are refreshed.
        /// </summary>
        private void OnOneClickTradingModeChanged(object sender, EventArgs e)
        {
            ViewModel.UpdateOneClickTradingModeControls();
            mainToolBar.UpdateOctModeControl();
        }

        private void OnVolumeInLotsChanged(object sender, EventArgs e)
        {
            ViewModel.UpdateVolumeUnitQtyLot();
        }

        /// <summary>
        /// Basic mode decides whether the asset and trigger-history tabs are visible, so both are
        /// reevaluated.
        /// </summary>
        private void OnBasicModeChanged(object sender, EventArgs e)
        {
            ChangeAssetTabVisibility();
            ChangeTriggerHistoryTabVisibility();
        }

        /// <summary>
        /// Applies broker default settings on the UI thread. Each setting is applied when it is
        /// forced, or when defaults have not been applied before. isChanged tracks whether the
        /// config must be saved at the end. The volume-in-lots setting falls back to the account
        /// type when no default covers it.
        /// </summary>
        private void OnDefaultSettingsArrived(object sender, DefaultSettingsEventArgs e)
        {
            Dispatcher?.BeginInvoke(new Action(() =>
            {
                var isCashAccount = _controller.IsCashAccountConnected();
                var isVolumeInLotsDefaultSettingApplied = false;

                try
                {
                    _symbolsDlg?.UpdateDefaultSettings();

                    var defaultSettings = e?.DefaultSettings;

                    if (defaultSettings != null)
                    {
                        var isDefaultSettingsApplied = Config.Instance.IsDefaultSettingsApplied;
                        var isChanged = false;

                        // apply default settings forced first

                        if (VerifyDefaultSetting(defaultSettings.IsHeatMapInCompactMode, isDefaultSettingsApplied)
                            && ViewModel.HeatMap.IsCompactMode != defaultSettings.IsHeatMapInCompactMode.Value)
                        {
                            ViewModel.HeatMap.IsCompactMode = defaultSettings.IsHeatMapInCompactMode.Value;
                            isChanged = true;
                        }

                        // The boolean default maps to Enabled or Disabled; the controller is
                        // called only when it differs from the current mode.
                        if (VerifyDefaultSetting(defaultSettings.ShowHeatMapInMarketWatch, isDefaultSettingsApplied))
                        {
                            var heatMapColoringMode = defaultSettings.ShowHeatMapInMarketWatch.Value ? HeatMapColoringMode.Enabled : HeatMapColoringMode.Disabled;
                            if (Config.Instance.Trading.HeatMapColoringMode != heatMapColoringMode)
                            {
                                _controller.ChangeHeatMapColoringMode(heatMapColoringMode);
                                isChanged = true;
                            }
                        }

                        // BasicModeUpdate reports whether the mode actually changed, which decides
                        // isChanged.
                        if (VerifyDefaultSetting(defaultSettings.IsBasicTradingMode, isDefaultSettingsApplied))
                        {
                            if (_controller.BasicModeUpdate(defaultSettings.IsBasicTradingMode.Value))
                                isChanged = true;
                        }

                        if (VerifyDefaultSetting(defaultSettings.IsVolumeInLots, isDefaultSettingsApplied))
                        {
                            if (Config.Instance.Trading.IsVolumeInLots != defaultSettings.IsVolumeInLots.Value)
                            {
                                Config.Instance.Trading.SetIsVolumeInLots(defaultSettings.IsVolumeInLots.Value, isCashAccount);
                                _controller.IsVolumeInLots = defaultSettings.IsVolumeInLots.Value;
                                isChanged = true;
                            }
                            // Marks that the lots setting came from the broker defaults, also when
                            // the config already held it, so the account-type fallback after the
                            // try block does not override it.
                            isVolumeInLotsDefaultSettingApplied = true;
                        }

                        if (VerifyDefaultSetting(defaultSettings.SlTpWarningDistance, isDefaultSettingsApplied))
                        {
                            if (Config.Instance.Trading.TpSlPips != defaultSettings.SlTpWarningDistance.Value)
                            {
                                Config.Instance.Trading.TpSlPips = defaultSettings.SlTpWarningDistance.Value;
                                ViewModel.Orders.UpdateSlTpWarnings();
                                isChanged = true;
                            }
                        }

                        if (VerifyDefaultSetting(defaultSettings.L2MaxDepth, isDefaultSettingsApplied))
                        {
                            if (Config.Instance.Trading.DepthOfBook != defaultSettings.L2MaxDepth.Value)
                            {
                                Config.Instance.Trading.DepthOfBook = defaultSettings.L2MaxDepth.Value;
                                _controller.Level2DepthUpdate(Config.Instance.Trading.DepthOfBook);
                                isChanged = true;
                            }
                        }

                        // Only a true value switches to confirm mode; false leaves the current
                        // mode as it is. The switch does not mark the config as changed.
                        if (VerifyDefaultSetting(defaultSettings.ConfirmTradeRequests, isDefaultSettingsApplied))
                        {
                            if (defaultSettings.ConfirmTradeRequests.Value)
                                ChangeTradingMode(OneClickTradingModes.confirmTradeRequest);
                        }

                        if (VerifyDefaultSetting(defaultSettings.ChartColorSchemeName, isDefaultSettingsApplied))
                        {
                            // The scheme is found by name among the known schemes, and an unknown
                            // name is ignored. The template stores a clone, so it never shares an
                            // instance with the scheme list.
                            var scheme = Settings.Templates.ChartColorScheme.ColorSchemes.FirstOrDefault(s => s.Name == defaultSettings.ChartColorSchemeName.Value);
                            if (scheme != null && !Config.Instance.Chart.DefaultTemplate.ColorScheme.Equals(scheme))
                            {
                                Config.Instance.Chart.DefaultTemplate.ColorScheme = (Settings.Templates.ChartColorScheme)scheme.Clone();
                                isChanged = true;
                            }
                        }

                        if (VerifyDefaultSetting(defaultSettings.ChartType, isDefaultSettingsApplied))
                        {
                            if (Config.Instance.Chart.DefaultTemplate.Type != defaultSettings.ChartType.Value)
                            {
                                Config.Instance.Chart.DefaultTemplate.Type = defaultSettings.ChartType.Value;
                                isChanged = true;
                            }
                        }

                        if (VerifyDefaultSetting(defaultSettings.ChartPeriod, isDefaultSettingsApplied))
                        {
                            if (Config.Instance.Chart.DefaultTemplate.Period != defaultSettings.ChartPeriod.Value)
                            {
                                Config.Instance.Chart.DefaultTemplate.Period = defaultSettings.ChartPeriod.Value;
                                isChanged = true;
                            }
                        }

                        if (VerifyDefaultSetting(defaultSettings.ChartShowVolumes, isDefaultSettingsApplied))
                        {
                            if (Config.Instance.Chart.DefaultTemplate.ShowVolumes != defaultSettings.ChartShowVolumes.Value)
                            {
                                Config.Instance.Chart.DefaultTemplate.ShowVolumes = defaultSettings.ChartShowVolumes.Value;
                                isChanged = true;
                            }
                        }

                        // SetNewTheme reports whether the theme changed, which decides isChanged.
                        if (VerifyDefaultSetting(defaultSettings.ThemeName, isDefaultSettingsApplied))
                        {
                            if (_controller.SetNewTheme(defaultSettings.ThemeName.Value))
                                isChanged = true;
                        }

                        if (!isDefaultSettingsApplied)
                        { // apply default symbol list only for the first time
                            if (defaultSettings.DefaultSymbolsList?.Value != null)
                            {
                                // Maps each default name to a trading symbol name, drops empty
                                // results and duplicates, then hands the list to time-and-sales
                                // panes and charts in order.
                                var tradingSymbolNames = defaultSettings.DefaultSymbolsList
                                    .Value
                                    .Select(s => _controller.GetTradingSymbolName(s))
                                    .Where(s => !String.IsNullOrEmpty(s))
                                    .Distinct()
                                    .ToList();

                                _tnsPanes.UpdatePanesWithSymbolsList(tradingSymbolNames);
                                UpdateChartsWithSymbolsList(tradingSymbolNames);

                                // While a profile switch is in progress the profile and layout are
                                // not saved here.
                                if (!_profileManager.IsProfileSwitching)
                                {
                                    _profileManager.SaveProfile(CurrentChartsProfile);
                                    _profileManager.SaveMainLayout();
                                }
                            }
                        }

                        // Once set, later sessions apply only the forced defaults.
                        if (!isDefaultSettingsApplied)
                        {
                            Config.Instance.IsDefaultSettingsApplied = true;
                            isChanged = true;
                        }

                        // The config is written at most once per event, and only if some setting
                        // changed.
                        if (isChanged)
                            Config.Save();
                    }
                }
                catch (Exception exception)
                {
                    // Errors are only logged, so the volume-in-lots fallback below still runs.
                    LoggerClass.Instance.Debug(LogSource.UI, exception.ToString());
                }

                // passed isCashAccount variable can return different value -
                // null if snapshot hasn't been received at the moment and true or false if it has
                // so we double-check here whether value has been changed (initial wasn't null)
                // or default setting was applied (it doesn't matter which value isCashAccount has in this case)
                // so it can be null and IsVolumeInLots will be set to true or false

                if (!isVolumeInLotsDefaultSettingApplied)
                {
                    var initialValue = Config.Instance.Trading.IsVolumeInLots;
                    var newValue = Config.Instance.Trading.GetIsVolumeInLotsByAccountType(isCashAccount);

                    // The controller is updated only when the account-type value differs from the
                    // stored one.
                    if (initialValue != newValue)
                    {
                        _controller.IsVolumeInLots = newValue;
                    }
                }
            }));
        }

        /// <summary>
        /// Example: a setting with Forced false after defaults were already applied returns false.
        /// With Forced true, or on the first application, it returns true. A missing setting always
        /// returns false.
        /// </summary>
        private bool VerifyDefaultSetting<T>(DefaultSetting<T> setting, bool isDefaultSettingsApplied)
        {
            // apply setting if it's forced or if it has not been applied yet

            return setting != null && (setting.Forced || !isDefaultSettingsApplied);
        }

        /// <summary>
        /// Gives symbols to chart panes in dock-manager order. The index moves on only for panes
        /// whose content is an IToolBarControl, and assignment stops when the symbols run out.
        /// Example: panes [chart, other, chart] with symbols [A, B] give A to the first chart and B
        /// to the second.
        /// </summary>
        private void UpdateChartsWithSymbolsList(List<string> tradingSymbolNames)
        {
            if (tradingSymbolNames == null)
                return;

            var contentPanes = dockingManager.GetContentPanes();
            var i = 0;

            if (contentPanes != null)
            {
                foreach (var contentPane in contentPanes)
                {
                    if (i >= tradingSymbolNames.Count)
                        return;

                    if (contentPane?.Content is IToolBarControl chart)
                    {
                        chart.OnDropSymbol(tradingSymbolNames[i]);
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Posts the funding-status refresh to the UI thread; with no dispatcher nothing is queued.
        /// </summary>
        private void OnDemoServerFundingStatusUpdated(object sender, EventArgs e)
        {
            Dispatcher?.BeginInvoke(new Action(UpdateDemoAccountFundingStatus));
        }

        #endregion

        #region Window Events

        /// <summary>
        /// Initialization handler with no body.
        /// </summary>
        private void WindowTraderClientLiteInitialized(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Saves the config when the window has closed. A failed save is logged rather than thrown,
        /// so closing always completes.
        /// </summary>
        private void WindowTraderClientLiteClosed(object sender, EventArgs e)
        {
            try
            {
                Config.Save();
            }
            catch (Exception exception)
            {
                LoggerClass.Instance.Debug(LogSource.UI, exception.ToString());
            }
        }

        #endregion
    }
}
