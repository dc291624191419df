/*
 * Shuts down the main window, runs chart menu commands, fills in default trade parameters, and
 * drives the login flow with its certificate checks. Closing takes two passes. The first Closing
 * event is cancelled while the shutdown work runs asynchronously, and CloseWindowForcibly then
 * sets _isForceClose so the second Closing goes through. Login loops over LoginDialog until it
 * gets complete credentials or is cancelled. CheckSslCertificates then validates the update, push
 * and alert service addresses through ValidateSslCertificate, whose handlers leave a message in
 * _messageForDialog. GetSolutionOnInvalidCertificate shows that message and asks the user whether
 * to proceed, remembering "proceed for all" in Config.Instance.IsProceedAfterSslValidationFailed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Printing;
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.Common.Update;
using ZalraVo.Terminal.Common.Validators;
using ZalraVo.Terminal.HeatMap.ViewModels;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.OctPanels.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Profiles;
using ZalraVo.Terminal.PagesCollection;
using ZalraVo.Terminal.PagesCollection.Algo.Alerts;
using ZalraVo.Terminal.PagesCollection.OctManager;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.WPFNevronChart.AlgoIndicators;
using System.Threading.Tasks;
using ZalraVo.Terminal.AlertsGrid.Views;
using ZalraVo.Terminal.Assets.Views;
using ZalraVo.Terminal.AssetHistory.Views;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.PagesCollection.ServiceWizardDialogs;
using ZalraVo.Terminal.PulseTreeMap.ViewModels;
using ZalraVo.Terminal.OrdersGrid.Views;
using ZalraVo.Terminal.TriggerHistory.Views;
using ZalraVo.Terminal.TradeHistory.Views;
using ZalraVo.Terminal.SymbolsGrid.ViewModels;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.Journal.Views;
using ZalraVo.Terminal.ViewModels;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal
{
    public partial class ClientLite : Window
    {
        #region Window events

        /// <summary>
        /// The first pass cancels the close and starts the shutdown work. The second pass is queued
        /// by CloseWindowForcibly and lets the window close. IsClosing and _isForceClose are the
        /// only state carried between the passes.
        /// </summary>
        private async void WindowTraderClientLiteClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Second pass: the shutdown work is already done, so the close is allowed without
            // confirmation.
            if (_isForceClose) // window is closed forcibly
            {
                e.Cancel = false;
                return;
            }

            // IsClosing is set before the first await, so any close request that arrives while
            // shutdown is still running is cancelled instead of starting shutdown twice.
            if (IsClosing) // async operations at close were already initiated: disable close command
            {
                e.Cancel = true;
                return;
            }

            // Check confirmation
            if (Config.Instance.Connection.IsConfirmClosing)
            {
                // The checkbox starts as the inverse of IsConfirmClosing, so it is unchecked here.
                // Its returned state is stored back inverted, so checking it turns off future
                // confirmations. That setting is saved even when the user then cancels the close.
                var dlg = new CheckboxDialog(LocalizeDictionary.GetLocalizedString("Strings", "confirmClosingText"),
                    LocalizeDictionary.GetLocalizedString("Strings", "confirmClosingTitle"),
                    LocalizeDictionary.GetLocalizedString("Strings", "confirmClosingCheckboxText"),
                    !Config.Instance.Connection.IsConfirmClosing, SystemIcons.Exclamation)
                { Owner = this };

                bool unCheckboxState;
                var dlgResult = dlg.ShowDialog(out unCheckboxState);
                Config.Instance.Connection.IsConfirmClosing = !unCheckboxState;
                // A null or false dialog result keeps the window open.
                if (!dlgResult.HasValue || !dlgResult.Value)
                {
                    e.Cancel = true;
                    return;
                }
            }

            IsClosing = true;
            // Cancel must be set before the first await. The event reads its arguments when the
            // handler returns at that await, so setting Cancel later would have no effect and the
            // window would close mid-shutdown.
            e.Cancel = true; // cancel closing until async operations are completed
            // Yielding returns control so the Closing event finishes as cancelled before the
            // shutdown work begins.
            await Task.Yield();
            // Exceptions from the shutdown or the post-close update are only logged, so the window
            // still closes when either of them fails.
            try
            {
                await OnAppClosingAsync();
                await _updater.UpdateAfterCloseAsync();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Warn(LogSource.Common, $"Error in Main Window async closing handler: {ex}");
            }
            // Queues the second, forced close on the UI dispatcher once the shutdown has finished
            // or failed.
            Dispatcher?.InvokeAsync(CloseWindowForcibly);
        }

        /// <summary>
        /// Marks the close as forced so the Closing handler skips confirmation and async shutdown,
        /// then closes the window.
        /// </summary>
        public void CloseWindowForcibly()
        {
            _isForceClose = true;
            Close();
        }

        /// <summary>
        /// The timeout is in milliseconds. The steps before the task array run synchronously in
        /// order. The four background tasks then run together, and the method waits for all of them
        /// or for the timeout, whichever comes first. Task.WhenAny neither throws for faulted tasks
        /// nor cancels tasks still running. For example, if the algo server shutdown takes 20 s,
        /// this method moves on after 8 s.
        /// </summary>
        private async Task OnAppClosingAsync(int timeout = 8000)
        {
            CloseAllCharts(true, false);

            _profileManager.SaveProfile(CurrentChartsProfile);
            _profileManager.SaveMainLayout();

            GridControlsOnAppClosing();

            AccountManagementWizardDialog.OnAppClosing();
            AccountFundingWizardDialog.OnAppClosing();

            _controller.LogOutRequest(true); // close server connections asyncronously

            var tasks = new Task[]
            {
                _viewModel.StopBacktesterAsync(),
                _controller.GetFeedStorageCatalog()?.CloseAsync() ?? Task.CompletedTask,
                AlgoAgent.Instance.DeinitAsync(),
                _controller.ShutdownAlgoServerConnectionsAsync(),
            };
            await Task.WhenAny(Task.WhenAll(tasks), Task.Delay(timeout));

            // Runs only after the wait, so deletion comes after the feed storage close has
            // finished or timed out.
            DeleteServerHistoryFolder();
        }

        private void GridControlsOnAppClosing()
        {
            alertsGrid.OnAppClosing();
            ordersGrid.OnAppClosing();
            news.OnAppClosing();
            assets.OnAppClosing();
            assetsHistory.OnAppClosing();
            tradeHistory.OnAppClosing();
            triggerHistory.OnAppClosing();
            JournalGrid.OnAppClosing();
            algoAlertsGrid.OnAppClosing();
            IndicatorsGrid.OnAppClosing();
        }

        /// <summary>
        /// Only acts when a folder name was recorded. The folder is deleted recursively under
        /// Config.HistoryDirectory. Any exception from Directory.Delete, such as a missing folder
        /// or a file in use, is ignored so that closing continues.
        /// </summary>
        private void DeleteServerHistoryFolder()
        {
            if (!string.IsNullOrEmpty(_historyDirectoryToDeleteWhileClosing))
            {
                var path = Path.Combine(Config.HistoryDirectory, _historyDirectoryToDeleteWhileClosing);
                try
                {
                    Directory.Delete(path, true);
                }
                catch { }
            }
        }
        #endregion

        #region Menu

        #region Charts
        /// <summary>
        /// Menu click on the Print to
        /// </summary>
        private void MenuPrintClick(object sender, RoutedEventArgs e)
        {
            // Printing only happens when the active chart pane hosts an IToolBarControl; otherwise
            // the click does nothing.
            var curChart = ActiveChartPane;
            if (curChart != null && curChart.Content is IToolBarControl)
            {
                var chart = ((IToolBarControl)curChart.Content);
                chart.PrintChart();
            }
        }

        /// <summary>
        /// Menu click on the Print preview
        /// </summary>
        private void MenuPrintPreviewClick(object sender, RoutedEventArgs e)
        {
            // Same guard as printing: no active pane, or content that is not an IToolBarControl,
            // means no preview.
            var curChart = ActiveChartPane;
            if (curChart != null && curChart.Content is IToolBarControl)
            {
                var chart = (((IToolBarControl)curChart.Content));
                chart.PrintPreviewChart();
            }
        }

        /// <summary>
        /// Menu click on the Print setup
        /// </summary>
        private void MenuPrintSetupClick(object sender, RoutedEventArgs e)
        {
            // Same guard again; the setup dialog belongs to the chart in the active pane.
            var curChart = ActiveChartPane;
            if (curChart != null && curChart.Content is IToolBarControl)
            {
                var chart = ((IToolBarControl)curChart.Content);
                chart.PrintSetupChart();
            }
        }

        private void ShowChartProperties()
        {
            // Does nothing when there is no active bar chart; the same holds for the two methods
            // below.
            ActiveBarChart?.ShowChartProperties();
        }

        private void ShowIndicatorsList()
        {
            ActiveBarChart?.ShowIndicatorsList();
        }

        private void ShowObjectsList()
        {
            ActiveBarChart?.ShowObjectsList();
        }
        #endregion        
        

        #region Quit
        private void MenuCloseClick(object sender, RoutedEventArgs e)
        {
            // Goes through the Closing handler, so confirmation and the async shutdown both apply.
            Close();
        }
        #endregion

        #endregion

        /// <summary>
        /// Resolves the symbol in this order: the configured symbol when the name is empty, then
        /// the first stored symbol if the name is not found, then Symbol.Default if storage is
        /// empty. It then fills both default volume arrays, replaces a zero volume with the
        /// symbol's default, and raises the volume to the minimum lot quantity. For example, with a
        /// default of 0.05 and a minimum of 0.1, an input of 0 becomes 0.05 and then 0.1.
        /// </summary>
        private void GetDefaultTradeParameters(ref string symbolName, ref decimal volume, out decimal[] arrVolume, out decimal[] arrIcebergVolume)
        {
            if (string.IsNullOrEmpty(symbolName))
                symbolName = Config.GetSymbolNameByConfiguration();

            var symbol = _controller.GetSymbolsDataStorage().Get(symbolName, false);
            if (symbol == null)
                symbol = _controller.GetSymbolsDataStorage().ItemsCount > 0 ? _controller.GetSymbolsDataStorage().Get(_controller.GetSymbolsDataStorage().Items.FirstOrDefault(), true) : Symbol.Default;

            var defVolumeComm = symbol.GetDefaultVolumes(out arrVolume);

            symbol.GetDefaultIcebergVolumes(out arrIcebergVolume);

            if (volume == 0)
                volume = defVolumeComm;

            // The minimum check runs after the zero default, so a default that is below the
            // minimum is raised too.
            if (volume < Convert.ToDecimal(symbol.VolumeToLotQty(symbol.MinTradeVolume))) 
                volume = Convert.ToDecimal(symbol.VolumeToLotQty(symbol.MinTradeVolume));
        }
        #region Administrative menu

        private void OnNewChartPageClick(object sender, RoutedEventArgs e)
        {
            var mi = sender as MenuItem;
            if (mi == null) return;

            // The new chart's start time is the current time in the configured trade time kind.
            DateTime now = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
            // The menu item's Tag carries the symbol name; a missing Tag passes an empty string.
            var symbol = mi.Tag != null ? mi.Tag.ToString() : String.Empty;
            OpenNewNumberedBarsChartPage(symbol, now, true, BarPeriod.MN1);
        }

        private void OnNewTickChartPageClick(object sender, RoutedEventArgs e)
        {
            var mi = sender as MenuItem;
            if (mi == null) return;

            DateTime now = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
            var symbol = mi.Tag != null ? mi.Tag.ToString() : String.Empty;
            OpenNewTickChartPage(symbol, now, true);
        }
        #endregion

        /// <summary>
        /// Same Tag convention as the chart menu items: the Tag gives the symbol for the time and
        /// sales dialog, or an empty string.
        /// </summary>
        private void OnOpenTnSClick(object sender, RoutedEventArgs e)
        {
            var mi = sender as MenuItem;
            if (mi == null) return;

            var symbol = mi.Tag != null ? mi.Tag.ToString() : String.Empty;
            OpenTnSDialog(symbol);
        }
 
        /// <summary>
        /// The field is non-null only while the modal dialog is open, which stops a second 2FA
        /// dialog from appearing during that time. Accepting sends the entered code; any other
        /// result logs out.
        /// </summary>
        private void DisplayTwoFactorAuthDialog()
        {
            var login = _controller.GetCurrentLogin().Login;
            if (_twoFactorAuthDialog == null)
            {
                _twoFactorAuthDialog = new TwoFactorAuthDialog() { Owner = this, Login = login};
                var dlgResult = _twoFactorAuthDialog.ShowDialog();

                if (dlgResult.HasValue && dlgResult.Value)
                    _controller.TwoFactorAuthClientResponse(_twoFactorAuthDialog.Code);
                else
                    _controller.LogOutRequest(true);
                _twoFactorAuthDialog = null;
            }
        }

        /// <summary>
        /// Shows a new LoginDialog on each pass until the user cancels, or until complete
        /// credentials are entered and checked. isInvalidCredentials only affects the first dialog
        /// shown.
        /// </summary>
        public async void DisplayLoginDialog(LoginInfo loginfo, bool isInvalidCredentials = false)
        {
            bool loginOver = true;
            while (loginOver)
            {
                var ld = new LoginDialog(_controller, loginfo, isInvalidCredentials) { Owner = this };
                SubscribeLoginDialog(ld);

                isInvalidCredentials = false;

                bool? dlgResult = null;
                // If ShowDialog throws, the dialog is closed and the loop shows a new one. If
                // Close also throws, the loop ends with no login attempt.
                try
                {
                    dlgResult = ld.ShowDialog();
                }
                catch (Exception)
                {
                    try
                    {
                        ld.Close();
                        continue; // Close can fire an error, if this is the first dialog on start without connection 
                    }
                    catch (Exception)
                    {
                        break;
                    }      
                }

                if (dlgResult.HasValue && dlgResult.Value)
                {
                    loginfo = ld.LoginInfo;
                    // Login, server name and password are all required; if any is missing an error
                    // is shown and the dialog appears again.
                    if (string.IsNullOrEmpty(loginfo.Login) || string.IsNullOrEmpty(loginfo.ServerName)
                        || string.IsNullOrEmpty(loginfo.Account.Password))
                    {
                        MessageBox.Show(this, LocalizeDictionary.GetLocalizedString("Strings", "requestLogin"), LocalizeDictionary.GetLocalizedString("Strings", "error"));
                        continue;
                    }
                    // Closes any certificate dialogs left open by an earlier attempt before the
                    // new check starts.
                    CloseAllSslProblemDialogs();

                    var certificatesAreOk = CheckSslCertificates(loginfo);

                    // The loop ends after this attempt even when the certificates are rejected; in
                    // that case no login request is sent.
                    loginOver = false;

                    if (certificatesAreOk)
                    {
                        Cursor = Cursors.AppStarting;
                        SetWindowTitle();
                        tabItemTerminalTrade?.Focus();
                        ResetAfterLogin(loginfo);

                        // The profile is restored and charts are set floating only on the first
                        // successful login; isProfileLoad then skips this on later logins.
                        if (!isProfileLoad)
                        {
                            _profileManager.RestoreProfile();
                            foreach (var panes in GetContentPaneChartList())
                            {
                                panes.SetFloatingParameters(true);
                            }
                            isProfileLoad = true;

                            ChangeChartsUpdateInterval();
                        }

                        // Awaiting a yield on the UI thread lets pending UI work, such as the
                        // cursor and title changes, run before auto-update starts and the login
                        // request is sent.
                        await Task.Yield();
                        ActivateAutoUpdate(loginfo);
                        _controller.LogInRequest(ld.LoginInfo);
                    }
                }
                else
                    loginOver = false;
            }
        }

        /// <summary>
        /// Each new dialog is subscribed here and unsubscribes itself in LoginDialogOnClosed, so
        /// every dialog's handlers are removed when it closes.
        /// </summary>
        private void SubscribeLoginDialog(LoginDialog dialog)
        {
            dialog.OpenServerSettingsEvent += LoginDialogOnOpenServerSettingsEvent;
            dialog.Closed += LoginDialogOnClosed;
        }

        private void UnsubscribeLoginDialog(LoginDialog dialog)
        {
            dialog.OpenServerSettingsEvent -= LoginDialogOnOpenServerSettingsEvent;
            dialog.Closed -= LoginDialogOnClosed;
        }

        private void LoginDialogOnOpenServerSettingsEvent(Window owner)
        {
            // Opens the settings on the server connection tabs, owned by the login dialog that
            // raised the event.
            DisplayOptionsDialog(SettingTabEnum.Server, SettingSubtabEnum.ConnectionTabs, owner);
        }

        private void LoginDialogOnClosed(object sender, EventArgs e)
        {
            var loginDialog = sender as LoginDialog;
            if (loginDialog != null)
                UnsubscribeLoginDialog(loginDialog);
        }

        /// <summary>
        /// Clears state from the previous session before logging in. _barHistoryRequests is cleared
        /// under _requestsSync, the same lock that guards it elsewhere.
        /// </summary>
        private void ResetAfterLogin(LoginInfo loginfo)
        {
            _octManager.ClearPendingOperations();
            ViewModel.SellMultipleAssetsManager.ClearPendingOperations();
            SymbolsViewModel.Clear();
            SymbolsViewModel.RefreshColumnHeadersForAccount(loginfo?.Account?.AccountingType);
            HeatmapViewModel.ClearItems();
            OctPanelsViewModel.ClearItems();
            PulseViewModel.Reset();
            lock (_requestsSync)
            {
                _barHistoryRequests.Clear();
            }
            ClearAdditionalSessionsConfirmed();
        }

        /// <summary>
        /// Returns true to proceed despite a certificate problem. Dispatcher.Invoke runs the dialog
        /// synchronously on the UI thread, so callers on any thread get the answer. Proceed allows
        /// this failure only; ProceedForAllAlerts also sets the flag; any other choice returns
        /// false. A null message falls back to a generic localized text.
        /// </summary>
        private bool GetSolutionOnInvalidCertificate(string errorMessage)
        {
            if (Common.Validators.Constants.SupressSslCertificateWarnings)
            {
                return true;
            }

            var result = false;
            Dispatcher.Invoke(() =>
            {
                // Once the user has chosen to proceed for all in this check, later failures pass
                // without a dialog; CheckSslCertificates resets this flag at each login.
                if (!Config.Instance.IsProceedAfterSslValidationFailed)
                {
                    var dlg = new SSlProblemDialog(errorMessage ?? LocalizeDictionary.GetLocalizedString("Strings", "sslCertificateProblem"),
                        LocalizeDictionary.GetLocalizedString("Strings", "sslProblemTitle"),
                        SystemIcons.Exclamation) { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner  };

                    dlg.Closed += SSlProblemDialog_Closed;
                    // Tracked so CloseAllSslProblemDialogs can close it; it is removed again in
                    // SSlProblemDialog_Closed.
                    _sslProblemDialogs.Add(dlg);

                    var dlgResult = dlg.ShowDialog();
                    var dlgAction = dlg.SelectedAction;

                    if (dlgAction == SslProblemActions.ProceedForAllAlerts || dlgAction == SslProblemActions.Proceed)
                    {
                        result = true;

                        Config.Instance.IsProceedAfterSslValidationFailed = dlgAction == SslProblemActions.ProceedForAllAlerts;
                        return;
                    }

                    result = false;
                    return;
                }

                result = true;
            });

            return result;
        }

        private void SSlProblemDialog_Closed(object sender, EventArgs e)
        {
            var dlg = sender as SSlProblemDialog;
            if (dlg != null)
            {
                dlg.Closed -= SSlProblemDialog_Closed;
                _sslProblemDialogs.Remove(dlg);
            }
        }

        /// <summary>
        /// Closing a dialog raises Closed, which removes it from _sslProblemDialogs. The loop
        /// therefore iterates a copy, not the live list. Any exception during closing is ignored.
        /// </summary>
        private void CloseAllSslProblemDialogs()
        {
            if (_sslProblemDialogs.Count == 0)
                return;

            try
            {
                var dlgs = new List<SSlProblemDialog>(_sslProblemDialogs);
                dlgs.ForEach(d =>
                {
                    d.Close();
                });
            }
            catch{}
        }

        /// <summary>
        /// Resets "proceed for all" so each login asks again. Returns true when checking is
        /// disabled or there is no server address. Otherwise it checks the update server, then the
        /// push service and the alert service if their addresses are set. The first failure the
        /// user refuses returns false.
        /// </summary>
        private bool CheckSslCertificates(LoginInfo li)
        {
            Config.Instance.IsProceedAfterSslValidationFailed = false;

            if (Config.Instance.IsCheckCertificates)
            {
                var checkAddress = li?.Server?.Address;

                if (checkAddress == null)
                {
                    return true;
                }

                // _messageForDialog holds the text set by the validator handlers during this
                // validation, and is null if none was set.
                var certificateUpdateServerOk = ValidateSslCertificate(UpdateHelper.MakeUpdateAddress(checkAddress, UpdatesConfig.AutoUpdatePortAndPath), true);
                if (!certificateUpdateServerOk && !GetSolutionOnInvalidCertificate(_messageForDialog))
                    return false;

                // check push service cert
                if (!string.IsNullOrEmpty(AppInfoLoader.Instance.PushNotificationsServiceAddress))
                {
                   var sertificatePushSeriverOk = ValidateSslCertificate(AppInfoLoader.Instance.PushNotificationsServiceAddress, false, true);
                    if (!sertificatePushSeriverOk && !GetSolutionOnInvalidCertificate(_messageForDialog))
                        return false;
                }

                //check Alert service cert
                if (!string.IsNullOrEmpty(AppInfoLoader.Instance.AlertServiceAddress))
                {
                    var sertificateAlertSeriverOk = ValidateSslCertificate(AppInfoLoader.Instance.AlertServiceAddress, false, false, true);
                    if (!sertificateAlertSeriverOk && !GetSolutionOnInvalidCertificate(_messageForDialog))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Creates a new validator per call and attaches the handlers chosen by the flags only
        /// around the Validate call. _messageForDialog is cleared first, so it only describes this
        /// address. With all flags false, the result is returned without any logging.
        /// </summary>
        private bool ValidateSslCertificate(string address, bool isForAutoUpdate = false, bool isForPushService=false, bool isForAlertService=false)
        {
            var sslSertificateValidator = new SslSertificateValidator();
            _messageForDialog = null;
            if(isForAutoUpdate)
            {
                sslSertificateValidator.OnException += ValidatorOnAutoUpdateException;
                sslSertificateValidator.OnSslException += ValidatorOnAutoUpdateSslException;
                sslSertificateValidator.OnSuccessValidation += ValidatorOnSuccessAutoUpdateValidation;
            }
            if(isForPushService)
            {
                sslSertificateValidator.OnException += ValidatorOnPushServiceException;
                sslSertificateValidator.OnSslException += ValidatorOnPushServiceSslException;
                sslSertificateValidator.OnSuccessValidation += ValidatorOnSuccessPushServiceValidation;
            }
            if (isForAlertService)
            {
                sslSertificateValidator.OnException += ValidatorOnAlertServiceException;
                sslSertificateValidator.OnSslException += ValidatorOnAlertServiceSslException;
                sslSertificateValidator.OnSuccessValidation += ValidatorOnSuccessAlertServiceValidation;
            }
            var isValid =  sslSertificateValidator.Validate(address);

            if(isForAutoUpdate)
            {
                sslSertificateValidator.OnSuccessValidation -= ValidatorOnSuccessAutoUpdateValidation;
                sslSertificateValidator.OnSslException -= ValidatorOnAutoUpdateSslException;
                sslSertificateValidator.OnException -= ValidatorOnAutoUpdateException;
            }
            if(isForPushService)
            {
                sslSertificateValidator.OnException -= ValidatorOnPushServiceException;
                sslSertificateValidator.OnSslException -= ValidatorOnPushServiceSslException;
                sslSertificateValidator.OnSuccessValidation -= ValidatorOnSuccessPushServiceValidation;
            }
            if (isForAlertService)
            {
                sslSertificateValidator.OnException -= ValidatorOnAlertServiceException;
                sslSertificateValidator.OnSslException -= ValidatorOnAlertServiceSslException;
                sslSertificateValidator.OnSuccessValidation -= ValidatorOnSuccessAlertServiceValidation;
            }
            return isValid;
        }

        private void ValidatorOnSuccessAutoUpdateValidation(string address)
        {
            LoggerClass.Instance.Info(LogSource.TraderClient,
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSuccessfulSslValidationForUpdateService"), address));
        }

        /// <summary>
        /// An SSL-specific problem always overwrites the dialog message.
        /// </summary>
        private void ValidatorOnAutoUpdateSslException(string message, string address)
        {
            var res = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrProblemsWithSslForUpdateService"), address, message);
            LoggerClass.Instance.Warn(LogSource.TraderClient, res);
            _messageForDialog = res;
        }

        /// <summary>
        /// A general failure logs both an error and a warning. It sets the dialog message only if
        /// none is set, so an earlier SSL-specific message from the same validation is kept.
        /// </summary>
        private void ValidatorOnAutoUpdateException(string message, string address)
        {
            LoggerClass.Instance.Error(LogSource.TraderClient,
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrProblemsWithUpdateService"), address, message));
            var res = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrProblemsWithSslForUpdateService"), address, message);
            LoggerClass.Instance.Warn(LogSource.TraderClient, res);
            if (string.IsNullOrEmpty(_messageForDialog))
                _messageForDialog = res;
        }

        private void ValidatorOnSuccessPushServiceValidation(string address)
        {
            LoggerClass.Instance.Info(LogSource.TraderClientServices,
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSuccessfulSslValidationForPushService"), address));
        }

        /// <summary>
        /// Same rule as the update service: an SSL problem always replaces the dialog message.
        /// </summary>
        private void ValidatorOnPushServiceSslException(string message, string address)
        {
            var res = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrProblemsWithSslForPushService"), address, message);
            _messageForDialog = res;
            LoggerClass.Instance.Warn(LogSource.TraderClientServices, res);
        }

        /// <summary>
        /// Same rule as the update service: only fills the dialog message when it is still empty.
        /// </summary>
        private void ValidatorOnPushServiceException(string message, string address)
        {
            LoggerClass.Instance.Error(LogSource.TraderClientServices,
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrProblemsWithPushServiceConnection"), address, message));
            var res = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrProblemsWithSslForPushService"), address, message);
            LoggerClass.Instance.Warn(LogSource.TraderClientServices, res);
            if (string.IsNullOrEmpty(_messageForDialog))
                _messageForDialog = res;
        }

        private void ValidatorOnSuccessAlertServiceValidation(string address)
        {
            LoggerClass.Instance.Info(LogSource.TraderClientServices,
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSuccessfulSslValidationForAlertService"), address));
        }

        /// <summary>
        /// An SSL problem on the alert service always replaces the dialog message.
        /// </summary>
        private void ValidatorOnAlertServiceSslException(string message, string address)
        {
            var res = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrProblemsWithSslForAlertService"), address, message);
            _messageForDialog = res;
            LoggerClass.Instance.Warn(LogSource.TraderClientServices, res);
        }

        /// <summary>
        /// Only fills the dialog message if the SSL handler has not already set one.
        /// </summary>
        private void ValidatorOnAlertServiceException(string message, string address)
        {
            LoggerClass.Instance.Error(LogSource.TraderClientServices,
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrProblemsWithAlertServiceConnection"), address, message));
            var res = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrProblemsWithSslForAlertService"), address, message);
            LoggerClass.Instance.Warn(LogSource.TraderClientServices, res);
            if (string.IsNullOrEmpty(_messageForDialog))
                _messageForDialog = res;
        }

        /// <summary>
        /// Needs li.Server to be non-null; starts auto-update against that server address using the
        /// configured update folder.
        /// </summary>
        private void ActivateAutoUpdate(LoginInfo li)
        {
            _updater.ActivateAutoUpdate(li.Server.Address, Config.Instance.Updates.UpdateFolder);
        }

        /// <summary>
        /// Uses the configured symbol. If the trader is not available for it, a message is shown
        /// and no window opens.
        /// </summary>
        private void OpenDepthOfMarketWindow()
        {
            var symbol = Config.GetSymbolNameByConfiguration();
            if (!CheckTraderAvailability(symbol, showMessageIfError: true))
                return;

            ActiveChartOnShowDepthOfMarketWnd(symbol);
        }
    }
}
