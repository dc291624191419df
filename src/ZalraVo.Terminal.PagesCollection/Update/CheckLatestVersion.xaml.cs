/*
 * Lets the user check whether the update server has a newer build than the running one and ask for
 * it. The constructor appends the current version to the log and calls InitChecking, which sets up
 * the shared UpdatePluginCore with an address made from the last-used account's server. After the
 * window loads, Check queries the latest version and enables the update button only for a newer
 * version. Clicking that button raises NeedUpdateToVersion with the version Check found. Plugin
 * messages are added to the on-screen log on the window's dispatcher, and errors also go to the
 * updater log.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using ZalraVo.Terminal.Common.Update;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.PagesCollection.Update;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Update.UpdatePlugin;
using ZalraVo.Update.UpdatePlugin.EventArgs;


namespace ZalraVo.Terminal.PagesCollection.Update
{
    /// <summary>
    /// Interaction logic for CheckLatestVersion.xaml
    /// </summary>
    public partial class CheckLatestVersion
    {
        /// <summary>
        /// Raised only from the update button, with the version from the most recent Check. The
        /// handler, not this window, performs the update.
        /// </summary>
        public event Action<Version> NeedUpdateToVersion;

        private readonly UpdatePluginCore _updatePluginCore;
        /// <summary>
        /// Set by each Check call and left null when the server returned nothing. Until Check runs,
        /// the update button stays disabled.
        /// </summary>
        private Version _lastVersion;

        /// <summary>
        /// Set by the owner. While it is true, Check reports a newer version but does not enable
        /// the update button.
        /// </summary>
        public bool IsUpdateRunning { get; set; }

        public CheckLatestVersion()
        {
            InitializeComponent();
            Loaded += OnLoaded;

            // Disabled until Check finds a version greater than UpdateHelper.Version.
            buttonUpdate.IsEnabled = false;

            _updatePluginCore = new UpdatePluginCore();
            _updatePluginCore.NotificationEvent += UpdatePluginCore_NotificationEvent;
            _updatePluginCore.DebugNotification += UpdatePluginCore_DebugNotification;

            textBoxLog.Text += $"Current Version: {UpdateHelper.GetVersionString(UpdateHelper.Version)}";
            textBoxLog.ScrollToEnd();

            InitChecking();
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Queued on the dispatcher rather than called directly, so the window can be shown
            // first while the first check runs.
            Dispatcher.BeginInvoke((Action)Check);
        }



        /// <summary>
        /// Debug messages go only to the log file, with the exception appended when there is one.
        /// </summary>
        private void UpdatePluginCore_DebugNotification(object sender, NotificationEventArgs e)
        {
            if (e.ErrorException != null)
                LoggerClass.Instance.DebugFormat(LogSource.Updater, "{0}: {1}\n{2}", sender, e.Message, e.ErrorException);
            else
                LoggerClass.Instance.DebugFormat(LogSource.Updater, "{0}: {1}", sender, e.Message);
        }

        private void UpdatePluginCore_NotificationEvent(object sender, NotificationEventArgs e)
        {
            // The text box is changed through the window's dispatcher, whichever thread raises the
            // event.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                textBoxLog.Text += $"\r\n{e.Message} {e.ErrorException}";
                textBoxLog.ScrollToEnd();

                if (e.ErrorException != null)
                    LoggerClass.Instance.ErrorFormat(LogSource.Updater, "{0}\n{1}", e.Message, e.ErrorException);
            }));
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Detaching the handlers stops the plugin core from calling back into a closed window
            // and keeping it referenced.
            _updatePluginCore.NotificationEvent -= UpdatePluginCore_NotificationEvent;
            _updatePluginCore.DebugNotification -= UpdatePluginCore_DebugNotification;

            base.OnClosing(e);
        }

        private void buttonCheck_Click(object sender, RoutedEventArgs e)
        {
            Check();
        }

        private void InitChecking()
        {
            // With no last-used account nothing is written to the log, and Initialize is never
            // called.
            var lastAccount = Config.Instance.Connection.Accounts.LastUsedAccountId;

            if (lastAccount != null)
            {
                var info = Config.Instance.Connection.GetLoginInformation(lastAccount);

                if (info != null && info.Server != null)
                {
                    var address = UpdateHelper.MakeUpdateAddress(info.Server.Address, UpdatesConfig.AutoUpdatePortAndPath);

                    textBoxLog.Text += string.Format("\r\nChecking new version on server ({0})...", address);

                    // The agent connector is shared with the terminal's updater, which must keep
                    // its update folder.
                    _updatePluginCore.UpdateFolder = Config.Instance.Updates.UpdateFolder;
                    // 1e+6 milliseconds is 1000 seconds.
                    _updatePluginCore.Initialize(UpdatesConfig.ApplicationType, false, TimeSpan.FromMilliseconds(1e+6), address, UpdateHelper.Version);
                }
                else
                {
                    textBoxLog.Text += "\r\nCan't check new version. Please connect to server first";
                    textBoxLog.ScrollToEnd();
                }
            }
        }

        private void Check()
        {
            try
            {
                Cursor = Cursors.Wait;
                buttonCheck.IsEnabled = false;

                // An exception here or below is written only to the updater log, not the on-screen
                // text. The finally block still restores the button and cursor.
                _lastVersion = _updatePluginCore.GetLastVersion();

                if (_lastVersion != null)
                {
                    string msg;

                    // Example: with 1.2 running, 1.3 on the server reports a new version and can
                    // enable Update, while 1.2 on the server reports it plainly and disables
                    // Update.
                    if (_lastVersion > UpdateHelper.Version)
                    {
                        msg = $"\r\nNew version {UpdateHelper.GetVersionString(_lastVersion)} is available on server.";

                        if (!IsUpdateRunning)
                            buttonUpdate.IsEnabled = true;
                    }
                    else
                    {
                        msg = $"\r\nVersion {UpdateHelper.GetVersionString(_lastVersion)} is available on server.";

                        buttonUpdate.IsEnabled = false;
                    }

                    textBoxLog.Text += msg;
                }
                else
                {
                    textBoxLog.Text += "\r\nCan\'t get last version.";
                }

                textBoxLog.ScrollToEnd();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.Updater, "{0}\n{1}", ex.Message, ex);
            }
            finally
            {
                buttonCheck.IsEnabled = true;
                Cursor = Cursors.Arrow;
            }
        }

        private void buttonUpdate_Click(object sender, RoutedEventArgs e)
        {
            // Disabled before the event is raised, so one Check result leads to at most one update
            // request; the next Check can enable it again.
            buttonUpdate.IsEnabled = false;

            if (NeedUpdateToVersion != null)
                NeedUpdateToVersion(_lastVersion);
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
