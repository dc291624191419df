/*
 * Runs the terminal's auto-update cycle around an UpdatePluginCore. ActivateAutoUpdate replaces
 * any earlier plugin with a new one wired to this class's handlers, then either starts periodic
 * detection or downloads a requested version. The plugin's discovery, download and failure events
 * are turned into dialogs on the main window's dispatcher, and a one-slot semaphore keeps dialogs,
 * activation and UpdateAfterCloseAsync from overlapping. Boolean fields carry the state from
 * discovery through download to restart and decide whether deactivation may shut the plugin down.
 * After a download the user restarts now, defers to UpdateAfterCloseAsync, or dismisses.
 */
using System;
using System.Globalization;
using System.ServiceModel.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Update;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.PagesCollection.Update;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Update.UpdatePlugin;
using ZalraVo.Update.UpdatePlugin.EventArgs;
using WPFLocalizeExtension.Engine;
using Config = ZalraVo.Terminal.Settings.Configs.Config;

namespace ZalraVo.Terminal.Update
{
    internal class Updater
    {
        /// <summary>
        /// Awaited with a timeout in milliseconds (5000 here) just before
        /// Application.Current.Shutdown when the user picks Restart; the field may be left null.
        /// </summary>
        public delegate Task OnRestartAsyncCallBackHandler(int timeout);
        public OnRestartAsyncCallBackHandler OnRestartAsyncCallBack;

        /// <summary>
        /// Raised when a forced version is discovered and also when the plugin reports a
        /// MessageSecurityException.
        /// </summary>
        public event Action ForcedVersionDiscovered;
        public event Action HideTerminal;
        public event Action ShowTerminal;

        /// <summary>
        /// One-slot async lock; DeactivateAutoUpdateAsync does not take it, so code already holding
        /// it can call it.
        /// </summary>
        private readonly SemaphoreSlim _updatePluginLocker = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Under auto-update only the first discovery after each activation prompts; cleared at the
        /// end of a processed non-forced discovery and set again by ActivateAutoUpdate.
        /// </summary>
        private bool _checkedAtStartup = true;
        private readonly Window _mainWindow;
        private readonly Dispatcher _dispatcher;
        private UpdatePluginCore _updatePlugin;
        /// <summary>
        /// Set by the Later choice; UpdateAfterCloseAsync applies the update only when this is
        /// true.
        /// </summary>
        private bool _updateAfterClose;
        /// <summary>
        /// Once true, DeactivateAutoUpdateAsync keeps the current plugin; nothing in this class
        /// clears it.
        /// </summary>
        private bool _doNotKillUpdatePlugin;
        private string _updateServiceAddress;
        private bool _newUpdatesDialogShown;
        private bool _waitingForDownload;
        /// <summary>
        /// Version asked for download; used to ignore a repeated discovery of it and to name it in
        /// the failure message.
        /// </summary>
        private Version _downloadingVersion;
        private bool _waitingForRestart;
        /// <summary>
        /// Set when a download fails so the next activation initializes the plugin with
        /// checkAtStartup true.
        /// </summary>
        private bool _downloadFailed;
        /// <summary>
        /// Makes the restart dialog hide its restart button; cleared at the end of every
        /// DeactivateAutoUpdateAsync call.
        /// </summary>
        private bool _isForcedDiscovered;
        private string _messageForDialog;
        /// <summary>
        /// Taken from the new-version dialog; only the constructor resets it, so it silences the
        /// manual-update dialog for the rest of this instance's life.
        /// </summary>
        private bool _doNotCheckUpdatesUntilNextStart;

        /// <summary>
        /// True from UpdatePluginInitialize until DeactivateAutoUpdateAsync nulls the plugin; a
        /// dismissed restart dialog shuts the agent down but leaves this true.
        /// </summary>
        public bool IsUpdateRunning => _updatePlugin != null;

        public Updater(Window mainWindow)
        {
            if (mainWindow == null)
            {
                throw new ArgumentNullException();
            }

            _mainWindow = mainWindow;
            _dispatcher = _mainWindow.Dispatcher;
            _doNotCheckUpdatesUntilNextStart = false;
            // Sets up plugin logging at debug level into the configured log directory with files
            // prefixed "Updater-".
            UpdatePluginCore.SetupLogging(Config.LogDirectory, "Updater-", ZalraVo.Update.UpdatePlugin.LogLevel.Debug);
        }

        /// <summary>
        /// BeginInvoke lets this handler return at once; the restart dialog runs later on the
        /// dispatcher, after the state has moved from waiting-for-download to waiting-for-restart.
        /// </summary>
        private void UpdatePlugin_VersionDownloaded(object sender, UpdateVersionEventArgs e)
        {
            _waitingForDownload = false;
            _waitingForRestart = true;
            _downloadingVersion = null;
            _downloadFailed = false;
            _dispatcher.BeginInvoke(
                new Action(
                    async () =>
                    {
                        ShowTerminal?.Invoke();
                        var isRestart = false;
                        // Held while the dialog is open so no discovery dialog or activation runs
                        // alongside it.
                        using (await _updatePluginLocker.LockAsync())
                        {
                            var restartDialog = new NewUpdateRestartDialog
                            {
                                Owner = _mainWindow,
                                HideRestartBtn = _isForcedDiscovered
                            };
                            restartDialog.ShowDialog();

                            switch (restartDialog.DialogResult)
                            {
                                case NewUpdateRestartDialog.RestartDialogResult.Restart:
                                    // The plugin may have been deactivated while the dialog was
                                    // open; then the restart is dropped.
                                    if (_updatePlugin == null)
                                    {
                                        _waitingForRestart = false;
                                        break;
                                    }

                                    await _updatePlugin.StartUpdateAsync(10000, true, true);
                                    // Keeps the plugin alive through later deactivation calls,
                                    // since it now carries the update.
                                    _doNotKillUpdatePlugin = true;
                                    _updateAfterClose = false;
                                    _waitingForRestart = false;
                                    isRestart = true;
                                    break;
                                // _waitingForRestart stays true, so later discoveries are ignored
                                // until the update runs on close.
                                case NewUpdateRestartDialog.RestartDialogResult.Later:
                                    _doNotKillUpdatePlugin = true;
                                    _updateAfterClose = true;
                                    break;
                                // Any other result, such as closing the dialog, shuts the agent
                                // down but leaves _updatePlugin and its handlers in place.
                                default:
                                    _waitingForRestart = false;
                                    if (_updatePlugin != null)
                                        await _updatePlugin.ShutdownAgentAsync();
                                    break;
                            }
                        }

                        // Shutdown happens after the lock is released, once the callback has had
                        // its 5000 ms.
                        if (isRestart)
                        {
                            var callback = OnRestartAsyncCallBack;
                            if (callback != null)
                                await callback(5000);
                            Application.Current.Shutdown();
                        }
                    }));
        }

        /// <summary>
        /// Runs on the plugin's thread and blocks it until the user decides, because the plugin
        /// reads e.Download after this returns.
        /// </summary>
        private void UpdatePlugin_VersionDiscovered(object sender, DiscoveredVersionEventArgs e)
        {
            // While a downloaded version waits for restart, further discoveries are ignored.
            if (_waitingForRestart)
                return;

            if (_waitingForDownload && _downloadingVersion != null && _downloadingVersion == e.LastVersion.Version)
                return;

            if (e?.LastVersion?.Version == null)
                return;

            // The empty catch swallows any failure in the dialogs, leaving e.Download as last set.
            try
            {
                if (e.LastVersion.IsForced)
                {
                    // The plugin reads e.Download as soon as this handler returns, so both
                    // branches wait for the lambda's task. The event comes on the checker's
                    // thread, never the dispatcher's, so the lambda's continuations still run.
                    _dispatcher.Invoke(
                        new Func<Task>(
                            async () =>
                            {
                                _isForcedDiscovered = true;
                                ForcedVersionDiscovered?.Invoke();
                                using (await _updatePluginLocker.LockAsync())
                                {
                                    var message = string.Format(
                                        LocalizeDictionary.GetLocalizedString("Strings", "forcedUpdateMessage", (CultureInfo)null),
                                        UpdateHelper.Version.ToString(3),
                                        UpdateHelper.BuildDate.ToString("dd.MM.yyyy"),
                                        e.LastVersion.Version.ToString(3),
                                        e.LastVersion.Date.ToString("dd.MM.yyyy"));

                                    var result = MessageBox.Show(
                                        _mainWindow,
                                        message,
                                        LocalizeDictionary.GetLocalizedString("Strings", "appTitle", (CultureInfo)null),
                                        MessageBoxButton.OKCancel,
                                        MessageBoxImage.Warning);

                                    // Cancel passes true as forced, so the plugin is torn down
                                    // even mid-download unless _doNotKillUpdatePlugin is set; the
                                    // forced path sleeps 7 s on the dispatcher thread while the
                                    // lock is held.
                                    if (result == MessageBoxResult.Cancel)
                                    {
                                        await DeactivateAutoUpdateAsync(_isForcedDiscovered)
                                            .ConfigureAwait(false);
                                        return;
                                    }

                                    // Accepting hides the terminal and records the version so a
                                    // repeated discovery of it is skipped.
                                    HideTerminal?.Invoke();
                                    e.Download = true;
                                    _waitingForDownload = true;
                                    _downloadingVersion = e.LastVersion.Version;
                                }
                            })).WaitAndUnwrapException();
                    return;
                }

                _dispatcher.Invoke(
                    new Func<Task>(
                        async () =>
                        {
                            using (await _updatePluginLocker.LockAsync())
                            {
                                // With auto-update on, only the first discovery after activation
                                // shows a prompt; later ones leave e.Download unchanged.
                                if (Config.Instance.Updates.IsAutoUpdate)
                                {
                                    if (_checkedAtStartup)
                                    {
                                        var message = string.Format(
                                            LocalizeDictionary.GetLocalizedString("Strings", "newVersionDownloadInstall", (CultureInfo)null),
                                            e.LastVersion.Version.ToString(3));
                                        message += string.Format("\n\n{0}",
                                            LocalizeDictionary.GetLocalizedString("Strings", "optionAutoUpdateSelected", (CultureInfo)null));
                                        var result = MessageBox.Show(_mainWindow, message,
                                            LocalizeDictionary.GetLocalizedString("Strings", "appTitle", (CultureInfo)null),
                                            MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                                        if (result == MessageBoxResult.OK)
                                        {
                                            HideTerminal?.Invoke();
                                            e.Download = true;
                                            _waitingForDownload = true;
                                            _downloadingVersion = e.LastVersion.Version;
                                        }
                                    }
                                }
                                else
                                {
                                    if (_doNotCheckUpdatesUntilNextStart)
                                        return;

                                    if (_newUpdatesDialogShown)
                                    {
                                        e.Download = false;
                                        return;
                                    }

                                    _newUpdatesDialogShown = true;
                                    var dialog = CreateNewVersionDialog(e.LastVersion);
                                    var res = dialog.ShowDialog();
                                    // A null result leaves all flags as they were; true or false
                                    // both store the dialog's checkbox, and only true starts the
                                    // download.
                                    if (res != null)
                                    {
                                        _doNotCheckUpdatesUntilNextStart = dialog.DoNotCheckUpdatesUntilNextStart;
                                        if ((bool)res)
                                        {
                                            e.Download = true;
                                            _waitingForDownload = true;
                                            _downloadingVersion = e.LastVersion.Version;
                                        }
                                    }

                                    _newUpdatesDialogShown = false;
                                }

                                _checkedAtStartup = false;
                            }
                        })).WaitAndUnwrapException();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears the download wait and records the failure; _downloadingVersion is kept so the
        /// message can name it, and an empty string is used when it is null.
        /// </summary>
        private void UpdatePlugin_DownloadingFailed(object sender, UpdateVersionEventArgs updateVersionEventArgs)
        {
            _waitingForDownload = false;
            _downloadFailed = true;
            _dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        try
                        {
                            var version = _downloadingVersion == null
                                ? string.Empty
                                : _downloadingVersion.ToString(3);

                            var message = $"Could not download version {version}. Server does not respond or the connection was lost.";

                            // The error box needs a main window as owner, but ShowTerminal is
                            // raised either way.
                            if (Application.Current.MainWindow != null)
                            {
                                MessageBox.Show(Application.Current.MainWindow, message, "Autoupdate", MessageBoxButton.OK,
                                                MessageBoxImage.Error);
                            }

                            ShowTerminal?.Invoke();
                        }
                        catch
                        {
                        }
                    }));
        }

        /// <summary>
        /// Logs plugin notifications: error level with the exception message when one is attached,
        /// otherwise info.
        /// </summary>
        private void UpdatePlugin_NotificationEvent(object sender, NotificationEventArgs e)
        {
            if (e.ErrorException != null)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.Terminal, "UpdatePlugin: {0}\n{1}", e.Message,
                                                 e.ErrorException.Message);
                return;
            }

            LoggerClass.Instance.InfoFormat(LogSource.Terminal, "UpdatePlugin: {0}", e.Message);
        }

        /// <summary>
        /// Applies a deferred update only when the user chose Later and a plugin still exists; the
        /// lock keeps it from running during a dialog or an activation.
        /// </summary>
        public async Task UpdateAfterCloseAsync()
        {
            using (await _updatePluginLocker.LockAsync())
            {
                if (_updateAfterClose && _updatePlugin != null)
                    await _updatePlugin.StartUpdateAsync(5000, false, true);
            }
        }

        /// <summary>
        /// The async lambda runs through Task.Factory.StartNew and its task is not returned, so the
        /// caller cannot await activation or see its exceptions.
        /// </summary>
        public void ActivateAutoUpdate(string updateServer = null, string updateFolder = null,
                                       Version versionToDownload = null)
        {
            Task.Factory.StartNew(
                async () =>
                {
                    using (await _updatePluginLocker.LockAsync())
                    {
                        var checkAtStartup = false;
                        // Forced deactivation sleeps 7 s and then drops the old plugin, unless
                        // _doNotKillUpdatePlugin keeps it; a kept plugin makes the check below
                        // skip creating a new one.
                        await DeactivateAutoUpdateAsync(true);
                        _checkedAtStartup = true;
                        if (_downloadFailed)
                        {
                            checkAtStartup = true;
                        }

                        if (_updatePlugin == null)
                        {
                            // A null address means no plugin is created and IsUpdateRunning stays
                            // false.
                            var updateAddress = UpdateHelper.MakeUpdateAddress(updateServer,
                                                                               UpdatesConfig.AutoUpdatePortAndPath);

                            if (updateAddress != null)
                            {
                                var period =
                                    TimeSpan.FromMilliseconds(
                                        Config.Instance.Updates.CheckingPeriodTime.TotalMilliseconds);

                                _updateServiceAddress = updateAddress;
                                UpdatePluginInitialize(updateFolder, checkAtStartup, period);
                                if (versionToDownload == null)
                                {
                                    _updatePlugin.StartDetecting();
                                }
                                else
                                {
                                    _waitingForDownload = true;
                                    _downloadingVersion = versionToDownload;
                                    await _updatePlugin.StartDownloadingAsync(versionToDownload.ToString(3));
                                }
                            }
                        }
                    }
                });
        }

        /// <summary>
        /// Attaches the same five handlers that DeactivateAutoUpdateAsync detaches, before
        /// Initialize is given the application type, check-at-startup flag, period, address and
        /// current version.
        /// </summary>
        private void UpdatePluginInitialize(string updateFolder, bool checkAtStartup, TimeSpan checkingPeriod)
        {
            _updatePlugin = new UpdatePluginCore();
            _updatePlugin.VersionDiscovered += UpdatePlugin_VersionDiscovered;
            _updatePlugin.VersionDownloaded += UpdatePlugin_VersionDownloaded;
            _updatePlugin.DownloadingFailed += UpdatePlugin_DownloadingFailed;
            _updatePlugin.NotificationEvent += UpdatePlugin_NotificationEvent;
            _updatePlugin.DebugNotification += UpdatePluginCoreDebugNotification;
            _updatePlugin.UpdateFolder = updateFolder;
            _updatePlugin.Initialize(AppInfoLoader.Instance.ApplicationType, checkAtStartup, checkingPeriod,
                                     _updateServiceAddress, UpdateHelper.Version);
        }

        /// <summary>
        /// Leaves the plugin alone when _doNotKillUpdatePlugin is set, and an unforced call also
        /// leaves it while a download or restart is pending; a forced call blocks the calling
        /// thread 7 s before tearing down.
        /// </summary>
        private async Task DeactivateAutoUpdateAsync(bool forced = false)
        {
            if (_updatePlugin != null)
            {
                if (!_doNotKillUpdatePlugin)
                {
                    if (forced || !(_waitingForDownload || _waitingForRestart))
                    {
                        if (forced)
                        {
                            Thread.Sleep(7000);
                        }

                        _updatePlugin.VersionDiscovered -= UpdatePlugin_VersionDiscovered;
                        _updatePlugin.VersionDownloaded -= UpdatePlugin_VersionDownloaded;
                        _updatePlugin.DownloadingFailed -= UpdatePlugin_DownloadingFailed;
                        _updatePlugin.NotificationEvent -= UpdatePlugin_NotificationEvent;
                        _updatePlugin.DebugNotification -= UpdatePluginCoreDebugNotification;
                        // Detection stops before the agent shuts down, and the field is nulled
                        // last so IsUpdateRunning turns false only after shutdown.
                        _updatePlugin.StopDetecting();
                        await _updatePlugin.ShutdownAgentAsync();
                        _updatePlugin = null;
                    }
                }
            }

            _isForcedDiscovered = false;
        }

        /// <summary>
        /// Every debug notification is logged; an exact MessageSecurityException also raises
        /// ForcedVersionDiscovered on the dispatcher and shows a blocking, ownerless warning from
        /// the plugin's thread.
        /// </summary>
        private void UpdatePluginCoreDebugNotification(object sender, NotificationEventArgs e)
        {
            if (e.ErrorException != null)
            {
                if (e.ErrorException.GetType() == typeof(MessageSecurityException))
                {
                    _dispatcher.Invoke(
                        new Action(
                            () => { ForcedVersionDiscovered?.Invoke(); }));

                    var message = e.Message + " " + Environment.NewLine + "Terminal was disconnected. Try to set correct time."; 
                    
                    MessageBox.Show(message,
                                    "Update Checker",
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Warning,
                                    MessageBoxResult.None,
                                    MessageBoxOptions.ServiceNotification);
                }
                
                LoggerClass.Instance.DebugFormat(LogSource.Terminal, "{0}\n{1}", e.Message, e.ErrorException);
                return;
            }

            LoggerClass.Instance.Debug(LogSource.Terminal, e.Message);
        }

        /// <summary>
        /// Builds the manual-update dialog with both versions as "version (dd.MM.yyyy)", the new
        /// one dated by its release and the current one by its build date.
        /// </summary>
        private NewVersionDialog CreateNewVersionDialog(LastVersionInfo lastVersion)
        {
            return new NewVersionDialog
            {
                NewVersion =
                            $"{UpdateHelper.GetVersionString(lastVersion.Version)} ({lastVersion.Date.ToString("dd.MM.yyyy")})",
                CurrentVersion =
                            $"{UpdateHelper.GetVersionString(UpdateHelper.Version)} ({UpdateHelper.BuildDate.ToString("dd.MM.yyyy")})",
                Owner = _mainWindow
            };
        }
    }
}
