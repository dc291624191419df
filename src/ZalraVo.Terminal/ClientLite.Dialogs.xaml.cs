/*
 * Tears down chart and toolbar panes when they close, and shows the modal dialogs for application
 * options, per-symbol OCT and heat map settings, login, about and the algo tooling. A closing pane
 * has every handler this window attached removed, its chart profile dropped from the current
 * profile (stock charts can be kept for reopening), and the controller told when the user closed
 * it. The OCT and heat map dialogs share one path: resolve the current login, get that account's
 * symbol profiles, edit a clone in a modal dialog, and on OK write it back, save through
 * SymbolsViewModel and push it to the controller. After the window loads, startup either logs on
 * automatically or shows the login or welcome dialog.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows;
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.HeatMap.ViewModels;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.PagesCollection;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Profiles;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.PagesCollection.OctSettings;
using ZalraVo.Terminal.PagesCollection.HeatMapSettings;
using Config = ZalraVo.Terminal.Settings.Configs.Config;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Misc.Extensions;

namespace ZalraVo.Terminal
{
    public partial class ClientLite : INotifyPropertyChanged
    {
        #region Internal

        /// <summary>
        /// Runs when a dock pane is closing. It detaches every handler this window subscribed on
        /// the pane and its content so the closed control no longer calls back into the window,
        /// then clears pane.Content. Removing this handler from pane.Closing lets it run only once
        /// per pane.
        /// </summary>
        private void OnBarPageControlClosing(object sender, PaneClosingEventArgs e)
        {
            if (sender is ContentPane pane)
            {
                // Forgets the cached active pane when it is the one closing, so later code cannot
                // act on a closed pane.
                if (_lastActiveContentPane == pane)
                    _lastActiveContentPane = null;

                var symbolName = string.Empty;
                // Only an IToolBarControl can set this to true, so panes without one never reach
                // StockChartClosed below.
                var isClosedByUser = false;
                pane.ExecutedCommand -= ContentPaneOnExecutedCommand;
                pane.Closing -= OnBarPageControlClosing;
                // Stock and tick charts are handled separately because the tick chart exposes
                // fewer events: it has no drawing-object, arrows, message box, active pane, alert
                // or default-shape events. Each chart is Reset before its handlers are detached.
                if (pane.Content is NevronStockPageControl stockChart)
                {
                    symbolName = stockChart.UniqueSymbolName;
                    stockChart.Reset();
                    stockChart.ChartTemplateChanged -= OnChartPage_ChartTemplateChanged;
                    stockChart.Chart_KeyUpEvent -= ChartOnKeyUp;
                    stockChart.GetTradingParametersCallBack = null;
                    stockChart.IsOrderCanBeLinkedToOcoCallBack = null;
                    stockChart.AddObjectButtonClick -= DrawObjectModeSelected;
                    stockChart.RemoveAllArrowsButtonClick -= RemoveAllArrowsModeSelected;
                    stockChart.ShowMessageBox -= ChartOnShowMessageBox;
                    stockChart.ActivePaneChanged -= OnActivePaneChanged;
                    stockChart.CursorCandleChanged -= ChartOnCursorCandleChanged;
                    stockChart.ApplyTemplateToAllAction -= ApplyTemplateToAllCharts;
                    stockChart.ModifyAlertEvent -= OnAlertsGrid_ModifyAlert;
                    stockChart.SaveShapeDefaultSettings -= OnChart_SaveDefaultShape;
                    stockChart.SaveChartTemplateAction -= Menu_ChartSaveTemplateClick;
                    stockChart.LoadChartTemplateAction -= Menu_ChartLoadTemplateClick;
                    stockChart.RemoveChartTemplateAction -= ChartDeleteTemplateClick;
                    stockChart.GetLoadedChartTemplateFunc -= ChartOnGetLoadedChartTemplate;
                }
                else if (pane.Content is NevronTicksPageControl tickChart)
                {
                    tickChart.Reset();
                    tickChart.ChartTemplateChanged -= OnChartPage_ChartTemplateChanged;
                    tickChart.Chart_KeyUpEvent -= ChartOnKeyUp;
                    tickChart.GetTradingParametersCallBack = null;
                    tickChart.IsOrderCanBeLinkedToOcoCallBack = null;
                    tickChart.CursorCandleChanged -= ChartOnCursorCandleChanged;
                    tickChart.ApplyTemplateToAllAction -= ApplyTemplateToAllCharts;
                    tickChart.SaveChartTemplateAction -= Menu_ChartSaveTemplateClick;
                    tickChart.LoadChartTemplateAction -= Menu_ChartLoadTemplateClick;
                    tickChart.RemoveChartTemplateAction -= ChartDeleteTemplateClick;
                    tickChart.GetLoadedChartTemplateFunc -= ChartOnGetLoadedChartTemplate;
                }
                // This check is independent of the chart checks above, so a stock or tick chart
                // that also implements IToolBarControl goes through both blocks.
                if (pane.Content is IToolBarControl toolBarControl)
                {
                    DeleteLocalStorageController(toolBarControl);

                    // The periodicity controller may be null. The same handler is also detached
                    // from PeriodChanged further down.
                    if (toolBarControl.PeriodicityTBController != null)
                    {
                        toolBarControl.PeriodicityTBController.PeriodictySelectedEvent -= ToolBarPeriodicityController_PeriodictySelectedEvent;
                    }

                    UnsubscribeOfToolBarEvents(toolBarControl.LocalToolBar);

                    //Unsubscribe chart event
                    _delegateOnlineModeChanged = null;

                    //Unsubscribe controls event
                    toolBarControl.ZoomButtonsEnableChanged -= ActiveWindowWithToolBarcontrolOnZoomButtonsEnableChanged;
                    toolBarControl.IndicatorsRestarted -= StockChart_OnIndicatorsRestarted;
                    toolBarControl.OnlineModeChanged -= ActiveWindowWithToolBarcontrolOnOnlineModeChanged;
                    toolBarControl.CrossHairToolBarButtonCheckedChanged -= ActiveWindowWithToolBarcontrolOnCrossHairToolBarButtonCheckedChanged;
                    toolBarControl.AutoScrollChanged -= ActiveWindowWithToolBarControlOnAutoScrollChanged;
                    toolBarControl.RightShiftChanged -= ActiveWindowWithToolBarControlOnRightShiftChanged;
                    toolBarControl.ChartTypeChanged -= ActiveWindowWithToolBarControlOnChartTypeChanged;
                    toolBarControl.PeriodChanged -= ToolBarPeriodicityController_PeriodictySelectedEvent;
                    toolBarControl.CallOrderDialog -= ActiveWindowWithToolBarcontrolOnCallOrderDialog;
                    toolBarControl.MakeScreenShot -= ActiveWindowWithToolBarcontrolOnMakeScreenShot;
                    toolBarControl.OpenDepthOfMarketWnd -= ActiveChartOnShowDepthOfMarketWnd;
                    toolBarControl.OpenBarChart -= OpenStockChartBySymbol;
                    toolBarControl.OpenTickChart -= OpenTickChartBySymbol;
                    toolBarControl.OpenTNS -= OpenTNSBySymbol;

                    //Unsubscribe OCT viewmodels event
                    toolBarControl.ChangeToOctModeRequest -= ActiveChart_OnChangeToOctModeRequest;
                    toolBarControl.ShowOctSettingsForSymbolRequest -= ActiveChart_OnShowOctSettingsForSymbolRequest;
                    toolBarControl.NewOrderRequest -= OCT_NewOrderRequest;
                    toolBarControl.CloseOrderPressed -= OCT_CloseOrder;
                    toolBarControl.ResetStopLossPressed -= OCT_ResetStopLoss;
                    toolBarControl.ResetTakeProfitPressed -= OCT_ResetTakeProfit;
                    toolBarControl.ModifyOrderRequest -= OCT_ModifyOrderRequest;
                    toolBarControl.ShowModifyOrderDialogRequest -= OnOrdersGrid_ModifyOrderPressedEvent;
                    toolBarControl.LinkOcoOrderRequestEvent -= OnLinkOcoOrderRequest;
                    toolBarControl.UnlinkOcoOrderRequestEvent -= OnOrdersGrid_UnlinkOcoEvent;
                    toolBarControl.UnlinkOcoAndDeleteOrderRequestEvent -= OnOrdersGrid_UnlinkOcoAndDeleteEvent;

                    // Read here, while the content is still attached, because pane.Content is
                    // cleared at the end of the method.
                    isClosedByUser = toolBarControl.IsClosedByUser;
                }

                // The chart profile is keyed by the pane's Name. A null result means no profile
                // was stored for this pane and nothing is removed.
                var cp = Config.Instance.Profile.Current.ChartsProfile[pane.Name];

                if (cp != null)
                {
                    // Every matching profile is removed from the current profile, but only stock
                    // chart profiles go to the reopen list. A tick chart's profile is simply
                    // dropped.
                    Config.Instance.Profile.Current.ChartsProfile.Remove(cp);

                    if (pane.Content is PagesCollection.NevronStockPageControl)
                    {
                        SaveDeletedChart(cp);
                    }
                }

                // The controller is notified only when the toolbar control reports a user close
                // and the pane has a non-empty name, the same name used as the profile key.
                if (isClosedByUser && !string.IsNullOrEmpty(pane.Name))
                {
                    _controller.StockChartClosed(pane.Name);
                }
                // Clearing Content detaches the control from the pane after all its handlers are
                // gone.
                pane.Content = null;

                // Called with false after every close, as it is at the end of a successful
                // auto-logon.
                ChangeChartsUpdateInterval(false);
            }
        }

        /// <summary>
        /// Appends the closed chart's profile to DeletedChartsConfig only when
        /// SaveDeletedChartsToReopen is enabled, then refreshes the menu so the entry shows.
        /// Nothing here checks for duplicates, so closing the same chart twice adds it twice.
        /// </summary>
        private void SaveDeletedChart(ChartProfile cp)
        {
            if (!Config.Instance.Chart.SaveDeletedChartsToReopen)
                return;

            Config.Instance.DeletedChartsConfig.Add(cp);
            _viewModel.RefreshDeletedChartMenu();
        }

        private void _tickImportToolExternalForm_Closed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the settings dialog on the given tab and subtab, owned by owner or this window by
        /// default. A snapshot of the Level 2 settings is taken before the dialog opens and
        /// compared with a fresh one afterwards, so the Level 2 depth is sent to the controller
        /// only when those settings actually changed.
        /// </summary>
        private void DisplayOptionsDialog(SettingTabEnum selectTab = SettingTabEnum.Server, SettingSubtabEnum selectSubtab = SettingSubtabEnum.None, Window owner = null)
        {
            string currentServerName = GetCurrentServerName();
            var initialSettings = new L2Settings(Config.Instance);
            var settingsDialog = new SettingDialog(_controller) { Owner = owner ?? this };
            settingsDialog.HistoryDirectoryToDeleteChanged += OnHistoryDirectoryToDeleteWhileClosingChanged;
            settingsDialog.ApplyTemplateToAllAction += ApplyTemplateToAllCharts;
            // "Update" in the version check downloads that version from the current login's server.
            settingsDialog.NeedUpdateToVersion += version => _updater.ActivateAutoUpdate(_controller.GetCurrentLogin()?.Server?.Address, Config.Instance.Updates.UpdateFolder, version);
            settingsDialog.Initialize(Config.Instance, currentServerName, _updater.IsUpdateRunning, selectTab, selectSubtab);
            var dialogResult = settingsDialog.ShowDialog();
            // On OK the current login is reset if the password changed, and the config is saved. A
            // failure in either step is only logged at Debug level.
            if (dialogResult.HasValue && dialogResult.Value)
            {
                try
                {
                    if (settingsDialog.PasswordChanged)
                    {
                        _controller.ResetCurrentLogin();
                    }
                    Config.Save();
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.Debug(LogSource.WPF, ex.ToString());
                }

                // Reload runs after a successful or a failed save, so in-memory settings always
                // match what is on disk.
                Config.Reload();
            }
            // These two handlers are detached whatever the dialog returned.
            settingsDialog.HistoryDirectoryToDeleteChanged -= OnHistoryDirectoryToDeleteWhileClosingChanged;
            settingsDialog.ApplyTemplateToAllAction -= ApplyTemplateToAllCharts;

            if (dialogResult.HasValue && dialogResult.Value)
            {
                // Built after Reload so it reflects the saved config. For example, if the depth
                // went from 10 to 20 the snapshots differ and Level2DepthUpdate(20) is called. If
                // nothing in L2Settings changed, no call is made.
                var newSettings = new L2Settings(Config.Instance);
                OptionsChanged();
                if (!initialSettings.Equals(newSettings))
                {
                    _controller.Level2DepthUpdate(newSettings.Depth);
                }

                // News updates are driven by change flags reported by the dialog, so an unchanged
                // news section triggers no timer or feed refresh.
                ViewModel.Orders.UpdateSlTpWarnings();
                if (ViewModel?.News != null)
                {
                    if (settingsDialog.NewsUpdatePeriodChanged)
                        ViewModel.News.UpdateTimerPeriod();
                    if (settingsDialog.NewsAndAnalyticsSettingsChanged)
                        ViewModel.News.UpdateLiveNewsAndAnalytics();
                    if (settingsDialog.EconomicCalendarSettingsChanged)
                        ViewModel.News.OnEconomicCalendarSettingChanged();
                }
            }
        }

        /// <summary>
        /// Edits the OCT settings of one symbol. It returns silently if there is no login, no
        /// symbol profiles for the account and server, or no symbol with that unique name. The
        /// profile is looked up by UniqueName first and by DisplayName second. The dialog edits a
        /// clone, so Cancel leaves the stored profile untouched.
        /// </summary>
        private void DisplayOctSettingsDialogForSymbol(string uniqueSymbolName)
        {
            var login = _controller?.GetCurrentLogin();

            if (login == null)
                return;

            var symbolsProfiles = Config.Instance.SymbolsConfig.GetSymbolsByAccountInfo(login.Login, login.Server.Address);

            if (symbolsProfiles == null)
                return;

            var symbol = _controller.GetSymbolsDataStorage().Get(uniqueSymbolName);

            if (symbol == null)
                return;

            var symbolProfile = symbolsProfiles[symbol.UniqueName] ?? symbolsProfiles[symbol.DisplayName];

            if (symbolProfile != null)
            {
                var octDialog = new OctSettingsDialog((SymbolProfile) symbolProfile.Clone(), symbol.DisplayName)
                {
                    Owner = this
                };

                // Apply-to-all can fire while the dialog is open. It writes to all profiles
                // through OctSettingsOnApplyToAllClick whether or not the dialog later returns OK.
                octDialog.ApplyToAll_Click += OctSettingsOnApplyToAllClick;

                var res = octDialog.ShowDialog();

                if (res.HasValue && res.Value)
                {
                    // Stored under the found profile's UniqueSymbolName, which also covers a
                    // profile matched by DisplayName. The false flag tells the controller this is
                    // a single-symbol update.
                    symbolsProfiles.UpdateSymbolProfile(symbolProfile.UniqueSymbolName, octDialog.SymbolProfile);
                    SymbolsViewModel?.SaveProfile();
                    _controller.UpdateOctSettings(octDialog.SymbolProfile, false);
                }
                octDialog.ApplyToAll_Click -= OctSettingsOnApplyToAllClick;
            }
        }

        /// <summary>
        /// Copies one OCT profile onto every symbol profile of the current account, saves, and
        /// notifies the controller with true to mark an all-symbols update. Missing login or
        /// profiles make it a no-op.
        /// </summary>
        private void OctSettingsOnApplyToAllClick(SymbolProfile symbolProfile)
        {
            var login = _controller?.GetCurrentLogin();

            if (login == null)
                return;

            var symbolsProfiles = Config.Instance.SymbolsConfig.GetSymbolsByAccountInfo(login.Login, login.Server.Address);

            if (symbolsProfiles == null)
                return;

            symbolsProfiles.UpdateAllSymbolProfiles(symbolProfile);
            SymbolsViewModel?.SaveProfile();
            _controller.UpdateOctSettings(symbolProfile, true);
        }

        /// <summary>
        /// Follows the same lookup and clone pattern as the OCT dialog. It also passes the heat map
        /// view model's compact mode, compact price and coloring mode, which are held once in the
        /// view model rather than per symbol.
        /// </summary>
        private void DisplayHeatMapSettingsDialogForSymbol(string uniqueSymbolName)
        {
            var login = _controller?.GetCurrentLogin();

            if (login == null)
                return;

            var symbolsProfiles = Config.Instance.SymbolsConfig.GetSymbolsByAccountInfo(login.Login, login.Server.Address);

            if (symbolsProfiles == null)
                return;

            var symbol = _controller.GetSymbolsDataStorage().Get(uniqueSymbolName);

            if (symbol == null)
                return;

            var symbolProfile = symbolsProfiles[symbol.UniqueName] ?? symbolsProfiles[symbol.DisplayName];

            if (symbolProfile != null)
            {
                var heatMapVm = ViewModel.HeatMap;

                var heatMapDialog = new HeatMapSettingsDialog(
                    (SymbolProfile)symbolProfile.Clone(),
                    symbol.DisplayName,
                    heatMapVm.IsCompactMode,
                    heatMapVm.CompactModePrice,
                    heatMapVm.HeatMapColoringMode
                    )
                {
                    Owner = this,
                };

                heatMapDialog.HeatMapApplyToAll_Click += HeatMapSettingsOnApplyToAllClick;

                var res = heatMapDialog.ShowDialog();

                // On OK the edited profile is stored under the symbol's UniqueName, and the three
                // view-model-level heat map settings are copied back from the dialog before saving
                // and notifying the controller.
                if (res.HasValue && res.Value)
                {
                    symbolsProfiles.UpdateSymbolProfile(symbol.UniqueName, heatMapDialog.SymbolProfile);
                    heatMapVm.HeatMapColoringMode = heatMapDialog.HeatMapColoringMode;
                    heatMapVm.IsCompactMode = heatMapDialog.IsCompactMode;
                    heatMapVm.CompactModePrice = heatMapDialog.CompactModePrice;
                    SymbolsViewModel?.SaveProfile();
                    _controller.UpdateHeatMapSettings(heatMapDialog.SymbolProfile, false);
                }
                heatMapDialog.HeatMapApplyToAll_Click -= HeatMapSettingsOnApplyToAllClick;
            }
        }

        /// <summary>
        /// Applies one heat map profile to every symbol of the current account and sets the shared
        /// view-model heat map options, in the same order as the single-symbol path.
        /// </summary>
        private void HeatMapSettingsOnApplyToAllClick(SymbolProfile symbolProfile, bool isCompactMode, CompactModePrices compactModePrice, HeatMapColoringMode coloringMode)
        {
            var login = _controller?.GetCurrentLogin();

            if (login == null)
                return;

            var symbolsProfiles = Config.Instance.SymbolsConfig.GetSymbolsByAccountInfo(login.Login, login.Server.Address);

            if (symbolsProfiles == null)
                return;

            symbolsProfiles.UpdateAllSymbolProfiles(symbolProfile);
            ViewModel.HeatMap.HeatMapColoringMode = coloringMode;
            ViewModel.HeatMap.IsCompactMode = isCompactMode;
            ViewModel.HeatMap.CompactModePrice = compactModePrice;
            SymbolsViewModel?.SaveProfile();
            _controller.UpdateHeatMapSettings(symbolProfile, true);
        }

        /// <summary>
        /// Only records the path in a field. Nothing is deleted here.
        /// </summary>
        private void OnHistoryDirectoryToDeleteWhileClosingChanged(string s)
        {
            _historyDirectoryToDeleteWhileClosing = s;
        }

        /// <summary>
        /// Returns an empty string when no session is online or there is no current login.
        /// Otherwise it returns the login's ServerName.
        /// </summary>
        private string GetCurrentServerName()
        {
            var serverName = string.Empty;
            if (_controller.IsAtLeastOneSessionOnline)
            {
                var login = _controller.GetCurrentLogin();
                if (login != null)
                {
                    serverName = login.ServerName;
                }
            }
            return serverName;
        }

        /// <summary>
        /// Startup step after the main window loads; it does nothing if the window is not loaded
        /// yet. With auto-logon on, it needs a non-null, valid login and passing SSL certificate
        /// checks. Auto-update is activated before the login request, and the profile is restored
        /// only if LogInRequest returns true. With auto-logon off, it shows the login dialog when
        /// any servers are stored and the welcome screen when none are. Any exception is logged at
        /// Debug level and swallowed.
        /// </summary>
        public void OnAfterWindowTraderClientLiteLoaded()
        {
            try
            {
                if (!IsLoaded)
                    return;

                CloseAllDepthOfMarkets();
                ViewModel.AlgoAlerts.Initialize();

                SetSymbolsGridColumnWidths();
                CheckInstallationConfig();

                var login = _controller.GetCurrentLogin();

                // With auto-logon on and a missing or invalid login, or a failed certificate
                // check, no dialog is shown at all.
                if (Config.Instance.Connection.IsAutoLogOn)
                {
                    if (login != null)
                    {
                        if (login.IsValid)
                        {
                            var isCertOk = CheckSslCertificates(login);

                            if (isCertOk)
                            {
                                ActivateAutoUpdate(login);

                                var isInit = _controller.LogInRequest(login);

                                if (isInit)
                                {
                                    // Restores the profile, then marks every chart pane as
                                    // floating and sets isProfileLoad. The chart list is read
                                    // after the restore, so it includes the charts just recreated.
                                    _profileManager.RestoreProfile(null);
                                    foreach (var chart in GetContentPaneChartList(false))
                                    {
                                        chart.SetFloatingParameters(true);
                                    }
                                    isProfileLoad = true;

                                    ChangeChartsUpdateInterval(false);
                                }

                            }

                        }
                    }
                }
                else
                {
                    // Uses the first ServersDataStorage among the controller's storages. A missing
                    // storage is treated the same as an empty one.
                    var storage =
                        _controller.GetDataStorages().OfType<ServersDataStorage>().FirstOrDefault();

                    if (storage != null && storage.ItemsCount > 0)
                    {
                        DisplayLoginDialog(login, false);
                    }
                    else
                    {
                        OpenWelcomeScreenDialog();
                    }
                }
                // Raised on both branches so bindings re-read IsFullModeEnabled. If an exception
                // is thrown earlier, it is skipped.
                RaisePropertyChanged(nameof(IsFullModeEnabled));
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.WPF, ex.ToString());
            }
        }

        private void DepthOfMarketClick(object sender, RoutedEventArgs e)
        {
            OpenDepthOfMarketWindow();
        }

        private void MenuOrderNewOrder(object sender, RoutedEventArgs e)
        {
            CreateNewOrder(null);
        }

        /// <summary>
        /// The trade server info may be null when there is no controller. It is passed to the
        /// dialog as is.
        /// </summary>
        private void MenuAboutClick(object sender, RoutedEventArgs e)
        {
            var program = _controller?.GetTradeServerInfo();
            var aboutDialog = new AboutDialog(program) { Owner = this };
            aboutDialog.ShowDialog();
        }

        /// <summary>
        /// LogOutRequest returns false while an operation is pending. In that case the user sees a
        /// message box and stays connected.
        /// </summary>
        private void MenuDisconnectClick(object sender, RoutedEventArgs e)
        {
            if (!_controller.LogOutRequest(true))
            {
                System.Windows.MessageBox.Show(this, "Some operation is pending.\nTry again in a few moment", Title);
            }
        }

        private void MenuLoginClick(object sender, RoutedEventArgs e)
        {
            DisplayLoginDialog(_controller.GetCurrentLogin(), false);
        }

        /// <summary>
        /// Opens the algo packages directory through the shell. A missing directory does nothing,
        /// and any error from Process.Start is swallowed without logging.
        /// </summary>
        private void Menu_OpenAlgoPackagesFolderClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (System.IO.Directory.Exists(Config.AlgoPackagesDirectory))
                {
                    Process process = new Process();
                    process.StartInfo.Verb = "open";
                    process.StartInfo.FileName = Config.AlgoPackagesDirectory;
                    process.StartInfo.UseShellExecute = true;
                    process.Start();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the Visual Studio extension file through the shell, so the program registered for
        /// its type handles it. If the file is missing, a localized 400 by 200 error dialog is
        /// shown. Exceptions are swallowed without logging.
        /// </summary>
        private void Menu_InstallOrUpdateAlgoVsExtension(object sender, RoutedEventArgs e)
        {
            try
            {
                string extensionFile = Config.AlgoVisualStudioExteinsionFile;
                if (System.IO.File.Exists(extensionFile))
                {
                    var process = new Process();
                    process.StartInfo.Verb = "open";
                    process.StartInfo.FileName = extensionFile;
                    process.StartInfo.UseShellExecute = true;
                    process.Start();
                }
                else
                {

                    var dlg = new OkDialog(LocalizeDictionary.GetLocalizedString("Strings", "TTAlgoVsExtensionIsMissing"), LocalizeDictionary.GetLocalizedString("Strings", "appTitle"),
                        SystemIcons.Error, 400, 200) { Owner = this };
                    dlg.ShowDialog();
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
