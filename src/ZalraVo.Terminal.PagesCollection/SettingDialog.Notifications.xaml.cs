/*
 * Backs the Notifications tab of the settings dialog, which has two independent halves. The local
 * half copies e-mail, Telegram and per-event switches from the profile Config into the controls in
 * InitializeNotificationsTab, and SaveNotificationsTab writes them back; its test buttons send at
 * once through AlertManager. The alert-service half works through _controller:
 * RequestServiceAlertSettings and the panel buttons show a waiting label and send a request, and
 * the matching OnServiceAlerts... handler later hides that label and either fills the panel or
 * shows a result box. Both halves build and read their notification rows by position over
 * NotificationNameKeys.Keys, so rows and keys must stay in the same order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.AlertService;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.DataModel.Components;
using ZalraVo.Terminal.Misc.Helpers;
using ZalraVo.Terminal.PagesCollection.SettingsDialog;
using ZalraVo.Terminal.Settings.Configs;
using MessageBox = System.Windows.MessageBox;

namespace ZalraVo.Terminal.PagesCollection
{
    /// <summary>
    /// Notifications tab: local e-mail and Telegram delivery and which events notify, and the same
    /// settings kept by the alert service.
    /// </summary>
    public partial class SettingDialog : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Resource keys of the notification rows, in the order of the rows.
        /// </summary>
        private static readonly Dictionary<UserNotificationConditions, string> NotificationNameKeys = new Dictionary<UserNotificationConditions, string>
        {
            { UserNotificationConditions.CustomAlert, "notification_alert" },
            { UserNotificationConditions.SuccessfulOrderExecution, "notifyOfOrderExecution" },
            { UserNotificationConditions.SuccessfulOrderModification, "notifyOfOrderModifications" },
            { UserNotificationConditions.MarginCall, "notifyOfMarginCallLevel" },
            { UserNotificationConditions.MarginCallRevocation, "notifyOfMarginCallRevocation" },
            { UserNotificationConditions.StopOut, "notifyOfStopOutLevel" },
        };

        #region Local notifications
        private void InitializeNotificationsTab(Config profile)
        {
            // Every e-mail field is copied into its own text box as stored; the single SMTP server
            // box holds the server text unsplit here, unlike the service panel.
            var email = profile.EmailConfig;
            LocalEmailSettings.textBoxEmailSmtpServer.Text = email.EmailSmtpServer;
            LocalEmailSettings.textBoxEmailSmtpLogin.Text = email.EmailSmtpLogin;
            LocalEmailSettings.emailPassword.PasswordStr = email.EmailPassword;
            LocalEmailSettings.checkBoxEmailEnableSsl.IsChecked = email.IsEnableSsl;
            LocalEmailSettings.textBoxEmailFrom.Text = email.EmailFrom;
            LocalEmailSettings.textBoxEmailTo.Text = email.EmailTo;
            // Local settings are saved with the dialog; only the alert service has these buttons.
            LocalEmailSettings.btnModifyEmail.Visibility = Visibility.Collapsed;
            LocalEmailSettings.btnDeleteEmail.Visibility = Visibility.Collapsed;

            // The local Telegram panel takes the saved token and chat id; its Get Chat ID button
            // is handled by BtnGetTelegramChatId_OnClick.
            LocalTelegramSettings.BotToken = profile.TelegramConfig.BotToken;
            LocalTelegramSettings.ChatId = profile.TelegramConfig.ChatId;

            // Items is cleared first so that running this again rebuilds the list instead of
            // appending a second set of rows.
            LocalEnableNotificationSettings.IsModifyVisible = false;
            LocalEnableNotificationSettings.Items.Clear();
            // One row per key, in the order the keys enumerate; SaveNotificationsTab reads the
            // rows back by the same index, so adding a row elsewhere or reordering would store one
            // event's switches under another.
            foreach (var condition in NotificationNameKeys.Keys)
            {
                // For example, MarginCall yields AlertsConfig.NotifyOfMarginCall,
                // EmailConfig.NotifyOfMarginCall and TelegramConfig.NotifyOfMarginCall as the
                // row's push, e-mail and Telegram ticks.
                GetLocalNotificationFlags(profile, condition, out var isPush, out var isEmail, out var isTelegram);
                LocalEnableNotificationSettings.Items.Add(CreateNotificationRow(condition, isPush, isEmail, isTelegram));
            }

            // The service list gets its Modify button here, but its rows only appear when
            // OnServiceAlertsUserSettingsUpdated handles the service's reply.
            ServiceEnableNotificationSettings.IsModifyVisible = true;
        }

        /// <summary>
        /// Expects the local list to still hold one row per key, as InitializeNotificationsTab
        /// built it; fewer rows would make the Items indexer throw partway through, after the
        /// e-mail and Telegram values are already written.
        /// </summary>
        private void SaveNotificationsTab(Config profile)
        {
            var email = profile.EmailConfig;
            email.EmailSmtpServer = LocalEmailSettings.textBoxEmailSmtpServer.Text;
            email.EmailSmtpLogin = LocalEmailSettings.textBoxEmailSmtpLogin.Text;
            // An empty password control is stored as an empty string rather than null, and an
            // unchecked or indeterminate SSL box is stored as false.
            email.EmailPassword = LocalEmailSettings.emailPassword.PasswordStr ?? string.Empty;
            email.IsEnableSsl = LocalEmailSettings.checkBoxEmailEnableSsl.IsChecked ?? false;
            email.EmailFrom = LocalEmailSettings.textBoxEmailFrom.Text;
            email.EmailTo = LocalEmailSettings.textBoxEmailTo.Text;

            // A null token is stored as an empty string; the chat id is copied as it stands.
            profile.TelegramConfig.BotToken = LocalTelegramSettings.BotToken ?? string.Empty;
            profile.TelegramConfig.ChatId = LocalTelegramSettings.ChatId;

            // index pairs the n-th key with the n-th row, e.g. the third key,
            // SuccessfulOrderModification, with Items[2].
            int index = 0;
            foreach (var condition in NotificationNameKeys.Keys)
            {
                var row = LocalEnableNotificationSettings.Items[index++];
                SetLocalNotificationFlags(profile, condition, row.IsPushEnable, row.IsEmailEnable, row.IsTelegramEnable);
            }
        }

        /// <summary>
        /// Custom alerts follow the channels' "regular alerts" switches; every other event has its
        /// own switch in the alerts (push), e-mail and Telegram settings.
        /// </summary>
        private static void GetLocalNotificationFlags(Config profile, UserNotificationConditions condition, out bool isPush, out bool isEmail, out bool isTelegram)
        {
            // The three configs are read together so that each row's push, e-mail and Telegram
            // ticks come from the same profile.
            var alerts = profile.AlertsConfig;
            var email = profile.EmailConfig;
            var telegram = profile.TelegramConfig;
            switch (condition)
            {
                case UserNotificationConditions.SuccessfulOrderExecution:
                    isPush = alerts.NotifyOfOrderExecution; isEmail = email.NotifyOfOrderExecution; isTelegram = telegram.NotifyOfOrderExecution;
                    break;
                case UserNotificationConditions.SuccessfulOrderModification:
                    isPush = alerts.NotifyOfOrderModifications; isEmail = email.NotifyOfOrderModifications; isTelegram = telegram.NotifyOfOrderModifications;
                    break;
                case UserNotificationConditions.MarginCall:
                    isPush = alerts.NotifyOfMarginCall; isEmail = email.NotifyOfMarginCall; isTelegram = telegram.NotifyOfMarginCall;
                    break;
                case UserNotificationConditions.MarginCallRevocation:
                    isPush = alerts.NotifyOfMarginCallRevocation; isEmail = email.NotifyOfMarginCallRevocation; isTelegram = telegram.NotifyOfMarginCallRevocation;
                    break;
                case UserNotificationConditions.StopOut:
                    isPush = alerts.NotifyOfStopOut; isEmail = email.NotifyOfStopOut; isTelegram = telegram.NotifyOfStopOut;
                    break;
                default:
                    // CustomAlert and any condition not listed above fall here, so they share the
                    // channels' regular-alert switches.
                    isPush = alerts.EnablePushNotificationsForRegularAlerts; isEmail = email.IsEnabledForRegularAlerts; isTelegram = telegram.IsEnabledForRegularAlerts;
                    break;
            }
        }

        /// <summary>
        /// Mirrors GetLocalNotificationFlags case for case, so a row that is loaded and saved
        /// without edits writes back the same values.
        /// </summary>
        private static void SetLocalNotificationFlags(Config profile, UserNotificationConditions condition, bool isPush, bool isEmail, bool isTelegram)
        {
            var alerts = profile.AlertsConfig;
            var email = profile.EmailConfig;
            var telegram = profile.TelegramConfig;
            switch (condition)
            {
                case UserNotificationConditions.SuccessfulOrderExecution:
                    alerts.NotifyOfOrderExecution = isPush; email.NotifyOfOrderExecution = isEmail; telegram.NotifyOfOrderExecution = isTelegram;
                    break;
                case UserNotificationConditions.SuccessfulOrderModification:
                    alerts.NotifyOfOrderModifications = isPush; email.NotifyOfOrderModifications = isEmail; telegram.NotifyOfOrderModifications = isTelegram;
                    break;
                case UserNotificationConditions.MarginCall:
                    alerts.NotifyOfMarginCall = isPush; email.NotifyOfMarginCall = isEmail; telegram.NotifyOfMarginCall = isTelegram;
                    break;
                case UserNotificationConditions.MarginCallRevocation:
                    alerts.NotifyOfMarginCallRevocation = isPush; email.NotifyOfMarginCallRevocation = isEmail; telegram.NotifyOfMarginCallRevocation = isTelegram;
                    break;
                case UserNotificationConditions.StopOut:
                    alerts.NotifyOfStopOut = isPush; email.NotifyOfStopOut = isEmail; telegram.NotifyOfStopOut = isTelegram;
                    break;
                default:
                    alerts.EnablePushNotificationsForRegularAlerts = isPush; email.IsEnabledForRegularAlerts = isEmail; telegram.IsEnabledForRegularAlerts = isTelegram;
                    break;
            }
        }

        /// <summary>
        /// condition must be a key of NotificationNameKeys, or the dictionary indexer throws; every
        /// caller passes keys taken from that dictionary.
        /// </summary>
        private static NotificationEnableViewModel CreateNotificationRow(UserNotificationConditions condition, bool isPush, bool isEmail, bool isTelegram)
        {
            return new NotificationEnableViewModel
            {
                Name = LocalizationHelper.Localize(NotificationNameKeys[condition]),
                IsPushEnable = isPush,
                IsEmailEnable = isEmail,
                IsTelegramEnable = isTelegram
            };
        }

        /// <summary>
        /// The local test sends through the same queue as real alerts, with the settings as they
        /// stand in the controls, before they are saved.
        /// </summary>
        private void BtnTestLocalEmail_OnClick(object sender, RoutedEventArgs e)
        {
            // A new EmailConfig is built from the controls, so the test leaves the profile
            // untouched and nothing is saved by testing.
            var email = new EmailConfig
            {
                EmailSmtpServer = LocalEmailSettings.textBoxEmailSmtpServer.Text,
                EmailSmtpLogin = LocalEmailSettings.textBoxEmailSmtpLogin.Text,
                EmailPassword = LocalEmailSettings.emailPassword.PasswordStr ?? string.Empty,
                IsEnableSsl = LocalEmailSettings.checkBoxEmailEnableSsl.IsChecked ?? false,
                EmailFrom = LocalEmailSettings.textBoxEmailFrom.Text,
                EmailTo = LocalEmailSettings.textBoxEmailTo.Text
            };
            // The same notification title is used as both subject and body of the test message.
            var title = Config.ApplicationTitle.GetNotificationTitle(true);
            AlertManager.SendEmail(email, title, title);
        }

        private void BtnTestTelegram_OnClick(object sender, RoutedEventArgs e)
        {
            // As with the e-mail test, a separate TelegramConfig carries the unsaved token and
            // chat id, and a null token becomes an empty string.
            var telegram = new TelegramConfig
            {
                BotToken = LocalTelegramSettings.BotToken ?? string.Empty,
                ChatId = LocalTelegramSettings.ChatId
            };
            var title = Config.ApplicationTitle.GetNotificationTitle(true);
            AlertManager.SendTelegramMessage(telegram, title, title);
        }

        /// <summary>
        /// Shared by both Telegram panels: asks the bot for its latest chat and fills the chat id
        /// of the panel whose button was pressed.
        /// </summary>
        private void BtnGetTelegramChatId_OnClick(object sender, RoutedEventArgs e)
        {
            // The sender decides which panel is filled; a sender that is not a
            // TelegramSettingControl is ignored.
            var control = sender as TelegramSettingControl;
            if (control == null)
                return;

            // The token is read on the UI thread before the task starts, so the background work
            // never touches the control.
            var token = control.BotToken;
            Task.Run(() =>
            {
                // The lookup runs on a thread-pool thread, which keeps the dialog responsive while
                // the bot is asked.
                var isFound = AlertManager.GetChatIdByTelegramBotToken(token, out var chatId, out var err);
                // WPF controls and MessageBox belong to the dialog's thread, so the outcome is
                // handed back to the Dispatcher before anything is shown.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // On success only the chat id of the pressed panel changes; on failure the
                    // panel is left as it was and a warning shows err under the localized text.
                    if (isFound)
                        control.ChatId = chatId;
                    else
                        MessageBox.Show(this, LocalizationHelper.Localize("cantGetChatId") + Environment.NewLine + err, LocalizationHelper.Localize("chatId"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }));
            });
        }

        private void TelegramHelpLink_OnClick(object sender, RoutedEventArgs e)
        {
            // Any exception from opening help is swallowed, so a help failure leaves the dialog
            // open.
            try { Help.OpenHelpForKeyword("settingsNotifications"); }
            catch { }
        }
        #endregion

        #region Alert service
        /// <summary>
        /// Asks the alert service for its settings; the replies come to the OnServiceAlerts...
        /// handlers. While the service is unavailable its panels stay covered.
        /// </summary>
        private void RequestServiceAlertSettings()
        {
            // When the service is not available the panels are covered and no request is sent, so
            // no waiting label is left showing.
            var isAvailable = _controller.GetAlertServiceState(false);
            SetServiceControlsDisabled(!isAvailable);
            if (!isAvailable)
                return;

            // Labels go up before the requests, so a quick reply that hides one cannot be
            // overtaken by it.
            ServiceEmailSettings.ShowWaitingLabel(LocalizationHelper.Localize("alertServiceRequestEmailSettings"));
            ServiceTelegramSettings.ShowWaitingLabel(LocalizationHelper.Localize("alertServiceRequestTelegramSettings"));
            ServiceEnableNotificationSettings.ShowWaitingLabel(LocalizationHelper.Localize("alertServiceRequestUserSettings"));
            // The three requests are independent; each reply handler hides only its own panel's
            // label, so replies may arrive in any order.
            _controller.RequestServiceAlertsEmailSettings();
            _controller.RequestServiceAlertsTelegramSettings();
            _controller.RequestServiceAlertsUserSettings();
        }

        private void SetServiceControlsDisabled(bool isDisabled)
        {
            ServiceEmailSettings.IsServiceDisabled = isDisabled;
            ServiceTelegramSettings.IsServiceDisabled = isDisabled;
            ServiceEnableNotificationSettings.IsServiceDisabled = isDisabled;
        }

        /// <summary>
        /// The service's test buttons show only where the service offers testing.
        /// </summary>
        private void DefineAlertServiceTestButtonsVisibility()
        {
            // Both service test buttons share one visibility, decided by whether the service
            // offers the TestButton functionality.
            var visibility = _controller.IsAlertServiceFunctionalityAvailable(AlertServiceFunctionality.TestButton)
                ? Visibility.Visible : Visibility.Collapsed;
            ServiceEmailSettings.btnTestEmail.Visibility = visibility;
            ServiceTelegramSettings.btnTestTelegram.Visibility = visibility;
        }

        /// <summary>
        /// When the service returns, every panel is requested again; when it is lost the panels are
        /// only covered, and their last values stay underneath.
        /// </summary>
        private void OnAlertServiceAvailabilityChanged(ServiceAvailabilityEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                DefineAlertServiceTestButtonsVisibility();
                if (e.IsAvailable)
                    RequestServiceAlertSettings();
                else
                    SetServiceControlsDisabled(true);
            }));
        }

        /// <summary>
        /// The single server text is split into host and port, and each From and To text into an
        /// address and a display name, using EmailConfig's helpers.
        /// </summary>
        private static EmailSettingsDto GetEmailSettings(EmailSettingControl control)
        {
            var server = control.textBoxEmailSmtpServer.Text;
            var from = control.textBoxEmailFrom.Text;
            var to = control.textBoxEmailTo.Text;
            return new EmailSettingsDto
            {
                SmtpHost = EmailConfig.GetSmtpHostByAddress(server),
                SmtpPort = EmailConfig.GetSmtpPortByAddress(server),
                SmtpLogin = control.textBoxEmailSmtpLogin.Text,
                SmtpPassword = control.emailPassword.PasswordStr,
                IsSslEnabled = control.checkBoxEmailEnableSsl.IsChecked ?? false,
                FromAddress = EmailConfig.GetEmailAddress(from),
                FromName = EmailConfig.GetEmailDisplayName(from),
                ToAddress = EmailConfig.GetEmailAddress(to),
                ToName = EmailConfig.GetEmailDisplayName(to)
            };
        }

        /// <summary>
        /// The reverse of GetEmailSettings: host and port are joined back into one server text, and
        /// each name and address into one From or To text.
        /// </summary>
        private static void SetEmailSettings(EmailSettingControl control, EmailSettingsDto settings)
        {
            control.textBoxEmailSmtpServer.Text = EmailConfig.GetSmtpAddressByHostPort(settings.SmtpHost, settings.SmtpPort);
            control.textBoxEmailSmtpLogin.Text = settings.SmtpLogin;
            control.emailPassword.PasswordStr = settings.SmtpPassword;
            control.checkBoxEmailEnableSsl.IsChecked = settings.IsSslEnabled;
            control.textBoxEmailFrom.Text = EmailConfig.GetNamePlusAddressByNameAddress(settings.FromName, settings.FromAddress);
            control.textBoxEmailTo.Text = EmailConfig.GetNamePlusAddressByNameAddress(settings.ToName, settings.ToAddress);
        }

        private static TelegramSettingsDto GetTelegramSettings(TelegramSettingControl control)
        {
            return new TelegramSettingsDto { BotToken = control.BotToken, ChatId = control.ChatId };
        }

        /// <summary>
        /// Reports the outcome of a request to the alert service; a failure shows the service's
        /// message under the given heading.
        /// </summary>
        private void ShowServiceResult(bool isSuccess, string errorMessage, string successKey, string errorKey)
        {
            // Every box is titled with the "notifications" resource; a failure puts the service's
            // message on a new line under the localized heading.
            if (isSuccess)
                MessageBox.Show(this, LocalizationHelper.Localize(successKey), LocalizationHelper.Localize("notifications"), MessageBoxButton.OK, MessageBoxImage.Information);
            else
                MessageBox.Show(this, LocalizationHelper.Localize(errorKey) + Environment.NewLine + errorMessage, LocalizationHelper.Localize("notifications"), MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// The label stays up until OnServiceAlertsEmailSettingsTested hides it.
        /// </summary>
        private void BtnTestServiceEmail_OnClick(object sender, RoutedEventArgs e)
        {
            ServiceEmailSettings.ShowWaitingLabel(LocalizationHelper.Localize("alertServiceTestEmailSettings"));
            // The panel's current, unsent values are tested, not those the service holds.
            _controller.TestServiceAlertsEmailSettings(GetEmailSettings(ServiceEmailSettings));
        }

        private void BtnModifyServiceEmail_OnClick(object sender, RoutedEventArgs e)
        {
            ServiceEmailSettings.ShowWaitingLabel(LocalizationHelper.Localize("alertServiceModifyEmailSettings"));
            // OnServiceAlertsEmailSettingsModified hides the label and reports the outcome.
            _controller.ModifyServiceAlertsEmailSettings(GetEmailSettings(ServiceEmailSettings));
        }

        private void BtnDeleteServiceEmail_OnClick(object sender, RoutedEventArgs e)
        {
            ServiceEmailSettings.ShowWaitingLabel(LocalizationHelper.Localize("alertServiceDeleteEmailSettings"));
            // Nothing is sent but the request; the panel is cleared only if the reply reports
            // success.
            _controller.DeleteServiceAlertsEmailSettings();
        }

        private void BtnTestServiceTelegram_OnClick(object sender, RoutedEventArgs e)
        {
            ServiceTelegramSettings.ShowWaitingLabel(LocalizationHelper.Localize("alertServiceTestTelegramSettings"));
            // Tests the token and chat id as they stand in the service panel.
            _controller.TestServiceAlertsTelegramSettings(GetTelegramSettings(ServiceTelegramSettings));
        }

        private void BtnModifyServiceTelegram_OnClick(object sender, RoutedEventArgs e)
        {
            ServiceTelegramSettings.ShowWaitingLabel(LocalizationHelper.Localize("alertServiceModifyTelegramSettings"));
            // OnServiceAlertsTelegramSettingsModified hides the label and reports the outcome.
            _controller.ModifyServiceAlertsTelegramSettings(GetTelegramSettings(ServiceTelegramSettings));
        }

        private void BtnDeleteServiceTelegram_OnClick(object sender, RoutedEventArgs e)
        {
            ServiceTelegramSettings.ShowWaitingLabel(LocalizationHelper.Localize("alertServiceDeleteTelegramSettings"));
            // The panel keeps its values until a successful reply clears it.
            _controller.DeleteServiceAlertsTelegramSettings();
        }

        private void ServiceEnableNotificationSettings_OnModifyClick(object sender, EventArgs e)
        {
            // A fresh dictionary is filled from the rows, so the request carries the whole set of
            // switches, not only those the user changed.
            var settings = new UserSettingsDto { Notifications = new Dictionary<UserNotificationConditions, AlertNotifications[]>() };
            int index = 0;
            foreach (var condition in NotificationNameKeys.Keys)
            {
                // If the service rows have not arrived yet the loop stops early; with no rows at
                // all, an empty Notifications dictionary is sent.
                if (index >= ServiceEnableNotificationSettings.Items.Count)
                    break;
                var row = ServiceEnableNotificationSettings.Items[index++];
                // The n-th row's three ticks are stored under the n-th key, the same pairing
                // OnServiceAlertsUserSettingsUpdated used to build the rows.
                settings.SetItemByKey(condition, row.IsPushEnable, row.IsEmailEnable, row.IsTelegramEnable);
            }

            // The label stays up until OnServiceAlertsUserSettingsModified hides it.
            ServiceEnableNotificationSettings.ShowWaitingLabel(LocalizationHelper.Localize("alertServiceModifyUserSettings"));
            _controller.ModifyServiceAlertsUserSettings(settings);
        }

        // The service answers on its own thread, so every reply is handed to the dispatcher.

        private void OnServiceAlertsEmailSettingsUpdated(AlertServiceEmailSettingsEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // A reply with null Settings clears the panel's fields; otherwise they are filled
                // from the service's values.
                ServiceEmailSettings.HideWaitingLabel();
                if (e.Settings == null)
                    ServiceEmailSettings.ResetControls();
                else
                    SetEmailSettings(ServiceEmailSettings, e.Settings);
            }));
        }

        private void OnServiceAlertsEmailSettingsModified(OperationResultEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ServiceEmailSettings.HideWaitingLabel();
                // Modifying leaves the panel's values in place whether or not the service accepted
                // them.
                ShowServiceResult(e.IsSuccess, e.ErrorMessage, "alertServiceEmailModifiedSuccessfully", "modifyAlertServiceEmailError");
            }));
        }

        private void OnServiceAlertsEmailSettingsDeleted(OperationResultEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ServiceEmailSettings.HideWaitingLabel();
                // Fields are cleared only on success, so after a failed delete the values entered
                // are still there.
                if (e.IsSuccess)
                    ServiceEmailSettings.ResetControls();
                ShowServiceResult(e.IsSuccess, e.ErrorMessage, "alertServiceEmailDeletedSuccessfully", "alertServiceDeleteEmailSettings");
            }));
        }

        private void OnServiceAlertsEmailSettingsTested(OperationResultEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ServiceEmailSettings.HideWaitingLabel();
                // The test outcome is shown the same way as the other results, and the fields are
                // not changed.
                ShowServiceResult(e.IsSuccess, e.ErrorMessage, "alertServiceEmailTestedSuccessfully", "alertServiceTestEmailSettings");
            }));
        }

        private void OnServiceAlertsTelegramSettingsUpdated(AlertServiceTelegramSettingsEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ServiceTelegramSettings.HideWaitingLabel();
                // A reply with null Settings clears the token and chat id; otherwise both are
                // taken from the reply.
                if (e.Settings == null)
                {
                    ServiceTelegramSettings.ResetControls();
                }
                else
                {
                    ServiceTelegramSettings.BotToken = e.Settings.BotToken;
                    ServiceTelegramSettings.ChatId = e.Settings.ChatId;
                }
            }));
        }

        private void OnServiceAlertsTelegramSettingsModified(OperationResultEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ServiceTelegramSettings.HideWaitingLabel();
                ShowServiceResult(e.IsSuccess, e.ErrorMessage, "alertServiceTelegramModifiedSuccessfully", "modifyAlertServiceTelegramError");
            }));
        }

        private void OnServiceAlertsTelegramSettingsDeleted(OperationResultEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ServiceTelegramSettings.HideWaitingLabel();
                // As with e-mail, the Telegram panel is cleared only after a successful delete.
                if (e.IsSuccess)
                    ServiceTelegramSettings.ResetControls();
                ShowServiceResult(e.IsSuccess, e.ErrorMessage, "alertServiceTelegramDeletedSuccessfully", "alertServiceDeleteTelegramSettings");
            }));
        }

        private void OnServiceAlertsTelegramSettingsTested(OperationResultEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ServiceTelegramSettings.HideWaitingLabel();
                ShowServiceResult(e.IsSuccess, e.ErrorMessage, "alertServiceTelegramTestedSuccessfully", "alertServiceTestTelegramSettings");
            }));
        }

        private void OnServiceAlertsUserSettingsUpdated(AlertServiceUserSettingsEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ServiceEnableNotificationSettings.HideWaitingLabel();
                // The rows are rebuilt from scratch on each reply, so repeated requests never
                // stack duplicate rows.
                ServiceEnableNotificationSettings.Items.Clear();
                foreach (var condition in NotificationNameKeys.Keys)
                {
                    // Flags start false, so a reply with null Settings or null Notifications shows
                    // every channel switched off.
                    bool isPush = false, isEmail = false, isTelegram = false;
                    if (e.Settings?.Notifications != null)
                        e.Settings.GetNotificationsFlagByKey(condition, out isPush, out isEmail, out isTelegram);
                    // Rows are added in key order, which
                    // ServiceEnableNotificationSettings_OnModifyClick depends on when it reads
                    // them back by index.
                    ServiceEnableNotificationSettings.Items.Add(CreateNotificationRow(condition, isPush, isEmail, isTelegram));
                }
            }));
        }

        private void OnServiceAlertsUserSettingsModified(AlertServiceUserSettingsModifiedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // The rows are not reloaded after the change; they keep what the user ticked
                // whatever the outcome.
                ServiceEnableNotificationSettings.HideWaitingLabel();
                ShowServiceResult(e.IsSuccess, e.ErrorMessage, "alertServiceUserSettingsModifiedSuccessfully", "modifyAlertServiceUserSettingsError");
            }));
        }
        #endregion
    }
}
