/*
 * Gathers algo alerts from the indicator agent and from each algo server's alerts model into one
 * capped list, and drives the tab badge, blinking and outgoing notifications for them. Nothing is
 * subscribed until Initialize runs. After that, the alerts-enabled setting switches between
 * subscribing to every source and unsubscribing while clearing the list. Each incoming batch is
 * appended, counted into NewAlertsCount, trimmed to the cap, then sent as popup, email or Telegram
 * notifications according to config flags. Selecting the view zeroes the count, and a nonzero
 * count starts a timed blink only when no notification channel is on.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.DataModel.Components;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.Algo.Common;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.WPFNevronChart.AlgoIndicators;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.Algo.Alerts
{
    public class AlgoAlertsViewModel : CollectionViewModelBase<AlgoAlertViewModel>, IClipboardSupportable
    {
        private readonly IController _controller;
        /// <summary>
        /// Server alerts models keyed by server name. The key keeps the update handler from being
        /// attached twice to one server and lets removal find a model by name alone.
        /// </summary>
        private readonly Dictionary<string, IAlgoAlertsModel> _subscribedAlertsModels = new Dictionary<string, IAlgoAlertsModel>();
        private readonly int _maxAlertsCount;
        private readonly int _alertsCutSize;
        /// <summary>
        /// How long the tab blinks after the last accepted timer start before BlinkingTimer_Tick
        /// turns blinking off.
        /// </summary>
        private readonly TimeSpan _blinkingTimeSpan = TimeSpan.FromMilliseconds(4700);
        /// <summary>
        /// A restart within this interval of the previous start is ignored, so a burst of batches
        /// does not keep resetting the timer.
        /// </summary>
        private readonly TimeSpan _toleranceInterval = TimeSpan.FromMilliseconds(250);
        private bool _isInitialized;
        private bool _isAlertsEnabled;
        private bool _isNotificationsEnabled;
        private bool _isVisible;
        private int? _totalItemsCount;
        private int _visibleItemsCount;
        private DispatcherTimer _blinkingTimer;
        private DateTime _blinkingStartTime = DateTime.MinValue;
        private bool _isSelected;
        private long _newAlertsCount;
        private bool _isBlinking;

        public event NotificationEventHandler2 PopupNotificationEvent;

        public AlgoAlertsViewModel(IController controller, int maxAlertsCount = 500)
        {
            _controller = controller;

            _controller.SubscribeOnAlgoServerAdded(OnAlgoServerAdded);
            _controller.SubscribeOnAlgoServerRemoved(OnAlgoServerRemoved);

            _controller.SubscribeOnAlgoAlertsStateChanged(OnAlgoServerAlertsStateChanged);
            _controller.SubscribeOnAlgoAlertsNotificationsChanged(OnAlgoServerAlertsNotificationsChanged);
            _controller.LanguageChanged += OnLanguageChanged;

            ToolboxConfigInfo = new ToolboxDevExpressGridConfigViewModel(Config.Instance.ToolBox.AlgoServerAlerts);
            // The flags are read before any alert can arrive, because NewAlertsCount uses
            // _isNotificationsEnabled to decide whether to blink.
            UpdateAlertNotifications();

            _maxAlertsCount = maxAlertsCount;
            // The cut size is four fifths of the cap, rounded up using decimal arithmetic so
            // integer division cannot truncate first. A cap of 500 gives 400, and a cap of 7 gives
            // ceil(5.6) = 6. Trimming down below the cap means the list is not cut again on every
            // following batch.
            _alertsCutSize = (int)Math.Ceiling((decimal)_maxAlertsCount * 4 / 5);

            SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;

            // Clear is enabled only while the list has rows, and copy only while something is
            // selected.
            ClearCommand = new DelegateCommand(OnClearCommand, () => Items.Count > 0);
            CopySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboardCommand, () => SelectedItems?.Count > 0);
            ChangeGridLinesVisibilityCommand = new DelegateCommand(OnChangeGridLinesVisibilityCommand);

            InitBlinkingTimer();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _controller.UnsubscribeOnAlgoServerAdded(OnAlgoServerAdded);
            _controller.UnsubscribeOnAlgoServerRemoved(OnAlgoServerRemoved);

            _controller.UnsubscribeOnAlgoAlertsStateChanged(OnAlgoServerAlertsStateChanged);
            _controller.UnsubscribeOnAlgoAlertsNotificationsChanged(OnAlgoServerAlertsNotificationsChanged);
            _controller.LanguageChanged -= OnLanguageChanged;

            UnsubscribeFromAllAlertsModels();
            ResetBlinkingTimer();
        }

        /// <summary>
        /// Models with a null or empty ServerName are ignored. A model under a name already held is
        /// skipped, so its handler is not attached twice.
        /// </summary>
        private void SubscribeToAlertsModel(IAlgoAlertsModel alertsModel)
        {
            if (alertsModel == null)
                return;

            if (!string.IsNullOrEmpty(alertsModel.ServerName) && !_subscribedAlertsModels.ContainsKey(alertsModel.ServerName))
            {
                alertsModel.AlgoAlertsUpdateEvent += OnAlgoAlertsUpdateEvent;
                _subscribedAlertsModels[alertsModel.ServerName] = alertsModel;
            }
        }

        /// <summary>
        /// An empty or unknown name does nothing, so removal events for servers that were never
        /// subscribed are harmless.
        /// </summary>
        private void UnsubscribeFromAlertsModel(string serverName)
        {
            if (string.IsNullOrEmpty(serverName))
                return;

            if (!string.IsNullOrEmpty(serverName) && _subscribedAlertsModels.TryGetValue(serverName, out var alertsModel))
            {
                alertsModel.AlgoAlertsUpdateEvent -= OnAlgoAlertsUpdateEvent;
                _subscribedAlertsModels.Remove(serverName);
            }
        }

        /// <summary>
        /// The agent subscription is added even when GetAlgoServers returns null; in that case only
        /// the per-server models are skipped.
        /// </summary>
        private void SubscribeToAllAlertsModels()
        {
            // Add indicators alerts model
            AlgoAgent.Instance.AlgoAlertsUpdateEvent += OnAlgoAlertsUpdateEvent;

            // Add bots alerts model
            var servers = _controller.GetAlgoServers();
            if (servers == null)
                return;

            servers.Values.ForEach(server =>
            {
                SubscribeToAlertsModel(server.AlertsModel);
            });
        }

        private void UnsubscribeFromAllAlertsModels()
        {
            // Remove indicators alerts model
            AlgoAgent.Instance.AlgoAlertsUpdateEvent -= OnAlgoAlertsUpdateEvent;

            // Remove bots alerts model
            _subscribedAlertsModels.Keys.ToList().ForEach(name =>
            {
                UnsubscribeFromAlertsModel(name);
            });
        }

        /// <summary>
        /// A failure is logged and swallowed; the count refresh is then skipped, so TotalItemsCount
        /// keeps its old value.
        /// </summary>
        private void Clear()
        {
            try
            {
                Items?.Clear();
                UpdateTotalItemsCount();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.UserControl, "Failed to clear algo alerts: {0}", ex);
            }
        }

        /// <summary>
        /// Does nothing before Initialize or when the state is unchanged. Because _isAlertsEnabled
        /// starts false, a first call with false changes nothing. Enabling shows the view and
        /// subscribes to all sources; disabling hides it, unsubscribes and empties the list.
        /// </summary>
        private void ManageStateInternal(bool isAlertsEnabled)
        {
            if (!_isInitialized)
                return;

            if (_isAlertsEnabled == isAlertsEnabled)
                return;

            _isAlertsEnabled = isAlertsEnabled;

            if (isAlertsEnabled)
            {
                IsVisible = true;
                SubscribeToAllAlertsModels();
            }
            else
            {
                IsVisible = false;
                UnsubscribeFromAllAlertsModels();
                Clear();
            }
        }

        private void UpdateAlertNotifications()
        {
            // Notifications count as enabled when any one of the three channels is switched on.
            _isNotificationsEnabled = Config.Instance.AlgoConfig.ShowPopupsForAlgoAlerts ||
                Config.Instance.AlgoConfig.SendEmailNotificationsForAlgoAlerts ||
                Config.Instance.AlgoConfig.SendTelegramNotificationsForAlgoAlerts;
        }

        private void SendNotificationsIfEnabled(IReadOnlyList<AlgoAlertUpdate> updates)
        {
            if (_isNotificationsEnabled)
            {
                var tradeTimeKind = Config.Instance.Trading.TradeTimeKind;

                // A single update becomes one notification. A larger batch is grouped by source
                // kind and source name, giving one notification per group with each description on
                // its own line. For example, two alerts from one bot and one from an indicator
                // send two notifications, the first with two lines.
                if (updates.Count == 1)
                {
                    var u = updates[0];
                    var header = u.Source.GetAlgoAlertTitle(u.SourceName);
                    var text = u.GetDesctiptionString(tradeTimeKind);
                    SendNotifications(header, text);
                }
                else
                {
                    foreach (var src in updates.GroupBy(a => (a.Source, a.SourceName)))
                    {
                        var header = src.Key.Source.GetAlgoAlertTitle(src.Key.SourceName);
                        var text = string.Join("\n", src.Select(u => u.GetDesctiptionString(tradeTimeKind)));

                        SendNotifications(header, text);
                    }
                }
            }
        }

        /// <summary>
        /// Each channel rechecks its own config flag at send time. Email also needs a non-null,
        /// valid email config, and Telegram needs a valid Telegram config. Only a failure while
        /// raising the popup event is caught and logged.
        /// </summary>
        private void SendNotifications(string notificationTitle, string notification)
        {
            // Popup notifications
            if (Config.Instance.AlgoConfig.ShowPopupsForAlgoAlerts)
            {
                try
                {
                    PopupNotificationEvent?.Invoke(notification, notificationTitle);
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.UserControl, "Failed to open popup notification for Algo alerts: {0}", ex?.Message);
                }
            }

            // Email notifications
            if (Config.Instance.AlgoConfig.SendEmailNotificationsForAlgoAlerts)
            {
                var emailConfig = Config.Instance.EmailConfig;
                if (emailConfig != null && emailConfig.IsValid)
                {
                    AlertManager.SendEmail(emailConfig, notificationTitle, notification);
                }
            }

            // Telegram notifications
            if (Config.Instance.AlgoConfig.SendTelegramNotificationsForAlgoAlerts)
            {
                var telegramConfig = Config.Instance.TelegramConfig;
                if (telegramConfig.IsValid)
                {
                    AlertManager.SendTelegramMessage(telegramConfig, notificationTitle, notification);
                }
            }
        }

        #region UI Notifications

        /// <summary>
        /// Runs once; later calls return immediately. Until this runs, ManageStateInternal ignores
        /// every call, so no source is subscribed.
        /// </summary>
        public void Initialize()
        {
            if (_isInitialized)
                return;

            _isInitialized = true;

            ManageStateInternal(Config.Instance.AlgoConfig.IsAlgoAlertsEnabled);
        }

        public ToolboxDevExpressGridConfigViewModel ToolboxConfigInfo { get; }

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                if (_isVisible == value) return;
                _isVisible = value;
                RaisePropertyChanged(nameof(IsVisible));
            }
        }

        /// <summary>
        /// Only a Reset of the selection raises a change for SelectedItems; adds and removes raise
        /// nothing here.
        /// </summary>
        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                RaisePropertyChanged(nameof(SelectedItems));
            }
        }

        private void OnAlgoServerAdded(IAlgoServerModel model)
        {
            // New servers are subscribed only while alerts are enabled. Enabling later picks up
            // every known server through SubscribeToAllAlertsModels.
            if (!_isAlertsEnabled)
                return;

            SubscribeToAlertsModel(model?.AlertsModel);
        }

        private void OnAlgoServerRemoved(string serverName)
        {
            UnsubscribeFromAlertsModel(serverName);
        }

        private void OnAlgoAlertsUpdateEvent(IReadOnlyList<AlgoAlertUpdate> updates)
        {
            if (updates.Count == 0)
                return;

            // Rows are appended first, then the unseen count grows, then the oldest rows are
            // trimmed and the total is refreshed. Notifications go out last from the original
            // batch, so trimmed alerts are still notified.
            Items.AddRange(updates.Select(a => new AlgoAlertViewModel(a)));

            try
            {
                NewAlertsCount += updates.Count;
            }
            catch
            {
                NewAlertsCount = 0;
            }

            // A cap of zero or less turns trimming off. Past the cap, rows from index 0 are
            // removed down to the cut size: with the default cap, 503 rows lose 103 and 400
            // remain.
            if (_maxAlertsCount > 0 && Items.Count > _maxAlertsCount)
            {
                var size = Items.Count - _alertsCutSize;
                Items.RemoveRange(0, size);
            }

            UpdateTotalItemsCount();

            // Send notifications
            SendNotificationsIfEnabled(updates);
        }

        private void OnAlgoServerAlertsStateChanged(object sender, EnabledEventArgs e)
        {
            ManageStateInternal(Config.Instance.AlgoConfig.IsAlgoAlertsEnabled);
        }

        private void OnAlgoServerAlertsNotificationsChanged(object sender, EventArgs e)
        {
            UpdateAlertNotifications();
        }

        private void OnLanguageChanged(object sender, EventArgs e)
        {
            // Each row re-raises SourceName so the source column follows the new language.
            Items.ForEach(a => a.UpdateLanguage());
        }

        #endregion

        #region Commands

        public DelegateCommand ClearCommand { get; }

        private void OnClearCommand()
        {
            Clear();
        }

        public DelegateCommand CopySelectionToClipboardCommand { get; }

        private void OnCopySelectionToClipboardCommand()
        {
            try
            {
                // Any exception from the clipboard is discarded, so a failed copy shows no
                // message.
                Clipboard.SetText(ToClipboardString());
            }
            catch { }
        }

        public DelegateCommand ChangeGridLinesVisibilityCommand { get; }

        private void OnChangeGridLinesVisibilityCommand()
        {
            ToolboxConfigInfo.GridLines = !ToolboxConfigInfo.GridLines;
        }

        #endregion

        #region IClipboardSupportable

        public string ToClipboardString()
        {
            var sb = new StringBuilder();

            // With nothing selected the result is an empty string. Otherwise a tab-separated
            // header of localized column names comes first, followed by one line per selected row.
            // The line break is written before each row, so there is no trailing newline.
            if (SelectedItems.Count > 0)
            {
                sb.Append(LocalizeDictionary.GetLocalizedString("Strings", "time", (CultureInfo)null));
                sb.Append("\t");
                sb.Append(LocalizeDictionary.GetLocalizedString("Strings", "source", (CultureInfo)null));
                sb.Append("\t");
                sb.Append(LocalizeDictionary.GetLocalizedString("Strings", "instanceId", (CultureInfo)null));
                sb.Append("\t");
                sb.Append(LocalizeDictionary.GetLocalizedString("Strings", "message", (CultureInfo)null));

                foreach (var a in SelectedItems)
                {
                    sb.AppendLine();
                    sb.AppendFormat("{0}", a.TimeStr);
                    sb.AppendFormat("\t{0}", a.SourceName);
                    sb.AppendFormat("\t{0}", a.InstanceId);
                    sb.AppendFormat("\t{0}", a.Message);
                }
            }

            return sb.ToString();
        }

        #endregion

        #region View Bindings

        private void UpdateTotalItemsCount()
        {
            TotalItemsCount = Items?.Count;
        }

        public int? TotalItemsCount
        {
            get => _totalItemsCount;
            set
            {
                if (_totalItemsCount == value)
                    return;

                _totalItemsCount = value;
                RaisePropertyChanged(nameof(TotalItemsCount));
            }
        }

        public int VisibleItemsCount
        {
            get => _visibleItemsCount;
            set
            {
                if (_visibleItemsCount == value) return;
                _visibleItemsCount = value;
                RaisePropertyChanged(nameof(VisibleItemsCount));
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // Selecting the tab zeroes the unseen-alert count; deselecting leaves it at zero
                // until new alerts arrive.
                _isSelected = value;
                if (value) NewAlertsCount = 0;
            }
        }

        public long NewAlertsCount
        {
            get => _newAlertsCount;
            set
            {
                // While the view is selected, any assigned value is stored as zero, so alerts
                // arriving on screen are not counted.
                if (IsSelected)
                    _newAlertsCount = 0;
                else
                    _newAlertsCount = value;

                // Blinking is used only when no notification channel is on and unseen alerts
                // exist. Each batch assigns true again, which extends the blink.
                IsBlinking = !_isNotificationsEnabled && _newAlertsCount > 0;

                RaisePropertyChanged(nameof(HeaderUpperStr));
                RaisePropertyChanged(nameof(ShowUpperStr));
            }
        }

        public bool IsBlinking
        {
            get => _isBlinking;
            set
            {
                // StartBlinkingTimer runs on every true assignment, even while already blinking,
                // and restarts the blink period unless the last start falls within the tolerance.
                if (value)
                {
                    StartBlinkingTimer();
                }

                if (_isBlinking != value)
                {
                    _isBlinking = value;
                    RaisePropertyChanged(nameof(IsBlinking));
                }
            }
        }

        /// <summary>
        /// Empty when there are no unseen alerts, so the badge shows no zero.
        /// </summary>
        public string HeaderUpperStr => NewAlertsCount < 1 ? string.Empty : NewAlertsCount.ToString();

        public bool ShowUpperStr => NewAlertsCount > 0;

        #endregion

        #region Blinking Timer

        private void InitBlinkingTimer()
        {
            if (_blinkingTimer == null)
            {
                _blinkingTimer = new DispatcherTimer(DispatcherPriority.Normal);
                _blinkingTimer.Interval = _blinkingTimeSpan;
                _blinkingTimer.Tick += BlinkingTimer_Tick;
            }
        }

        /// <summary>
        /// The field becomes null, so StartBlinkingTimer returns early from then on and no further
        /// blink is timed.
        /// </summary>
        private void ResetBlinkingTimer()
        {
            if (_blinkingTimer != null)
            {
                _blinkingTimer.Stop();
                _blinkingTimer.Tick -= BlinkingTimer_Tick;
                _blinkingTimer = null;
            }
        }

        private void StartBlinkingTimer()
        {
            if (_blinkingTimer == null)
                return;

            var tempTime = DateTime.UtcNow;

            // For example, a start 100 ms after the previous one is ignored, while one 300 ms
            // later restarts the full 4700 ms period.
            if (tempTime - _blinkingStartTime <= _toleranceInterval)
                return;

            _blinkingStartTime = tempTime;
            _blinkingTimer.Stop();
            _blinkingTimer.Start();
        }

        /// <summary>
        /// The timer fires once per start: it is stopped here and blinking is turned off.
        /// </summary>
        private void BlinkingTimer_Tick(object sender, EventArgs e)
        {
            _blinkingTimer?.Stop();
            IsBlinking = false;
        }

        #endregion
    }
}
