using System.Collections.Generic;
using ZalraVo.Terminal.Common.AlertService;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;

namespace ZalraVo.Terminal.Common.Interfaces
{
    /// <summary>
    /// Provides support for the manipulation of an alert list and alert service
    /// </summary>
    public interface IAlert
    {
        /// <summary>
        /// Adds a new alert
        /// </summary>
        /// <param name="alert">Alert to add</param>
        void AddAlert(Alert alert);

        /// <summary>
        /// Modifies an alert
        /// </summary>
        /// <param name="alert">Alert to modify</param>
        void ModifyAlert(Alert alert);

        /// <summary>
        /// Removes an alert
        /// </summary>
        /// <param name="alert">Alert to remove</param>
        void RemoveAlert(Alert alert);

        /// <summary>
        /// Gets all alerts
        /// </summary>
        /// <returns>All alerts</returns>
        List<Alert> GetAlerts();

        /// <summary>
        /// Enables or disables an alert
        /// </summary>
        /// <param name="alert">Alert to enable or disable</param>
        void EnableOnOffAlert(Alert alert);

        /// <summary>
        /// Tests an alert
        /// </summary>
        /// <param name="alert">Alert to test</param>
        void TestAlertAction(Alert alert);

        /// <summary>
        /// Alert send a quotes update request
        /// </summary>
        /// <param name="alert">Alert to send a request</param>
        void AlertSendQuotesUpdate(Alert alert);

        /// <summary>
        /// Sends a notification to a mobile device
        /// </summary>
        /// <param name="topic">Notification topic</param>
        /// <param name="body">Notification body</param>
        void SendPushNotification(string topic, string body, PushNotificationEventInfo? notificationEventInfo = null);

        /// <summary>
        /// Sends a notification to a mobile or a desktop device
        /// </summary>
        /// <param name="triggeredAlertInfo">Triggered alert info</param>
        /// <param name="userNotification">User notification</param>
        void SendPushNotification(TriggeredAlertInfo triggeredAlertInfo, string userNotification = null, bool isTestAlert = false);

        /// <summary>
        /// Subscribes to an alert update
        /// </summary>
        /// <param name="handler">Alerts updated handler</param>
        void SubscribeOnAlertsUpdate(AlertsUpdatedHandler handler);

        /// <summary>
        /// Unsubscribes from an alert update
        /// </summary>
        /// <param name="handler">Alerts updated handler</param>
        void UnsubscribeOnAlertsUpdate(AlertsUpdatedHandler handler);

        /// <summary>
        /// Subscribes to an alert notification
        /// </summary>
        /// <param name="handler">Alert modify handler</param>
        void SubscribeOnAlertNotification(AlertModifyHandler handler);

        /// <summary>
        /// Unsubscribes from an alert notification
        /// </summary>
        /// <param name="handler">Alert modify handler</param>
        void UnsubscribeOnAlertNotification(AlertModifyHandler handler);

        /// <summary>
        /// Subscribes on get last quote update
        /// </summary>
        /// <param name="handler">Alert modify handler</param>
        void SubscribeOnAlertGetLastQuoteRequest(AlertModifyHandler handler);

        /// <summary>
        /// Unsubscribes on get last quote update
        /// </summary>
        /// <param name="handler">Alert modify handler</param>
        void UnsubscribeOnAlertGetLastQuoteRequest(AlertModifyHandler handler);

        /// <summary>
        /// Alert for chart indicator activated
        /// </summary>
        /// <param name="alertGuids">List of chart indicator guid</param>
        void ChartIndicatorAlertActivated(List<string> alertGuids);

        #region Alert Service

        /// <summary>
        /// Subscribes to an alert service update
        /// </summary>
        /// <param name="handler">Alerts updated handler</param>
        void SubscribeOnServiceAlertsUpdate(AlertsUpdatedHandler handler);

        /// <summary>
        /// Unsubscribes from an alert service update
        /// </summary>
        /// <param name="handler">Alerts updated handler</param>
        void UnsubscribeOnServiceAlertsUpdate(AlertsUpdatedHandler handler);

        /// <summary>
        /// Subscribes on service alert tested handler
        /// </summary>
        /// <param name="handler">Operation result handler</param>
        void SubscribeOnServiceAlertsAlertTestedUpdate(OperationResultHandler handler);

        /// <summary>
        /// Unsubscribes on service alert tested handler
        /// </summary>
        /// <param name="handler">Operation result handler</param>
        void UnsubscribeOnServiceAlertsAlertTestedUpdate(OperationResultHandler handler);

        /// <summary>
        /// Request service alerts email settings
        /// </summary>
        void RequestServiceAlertsEmailSettings();

        /// <summary>
        /// Subscribe on service alert email settings update
        /// </summary>
        /// <param name="handler">Alert service email settings updated</param>
        void SubscribeOnServiceAlertsEmailSettingsUpdate(AlertServiceEmailSettingsUpdatedHandler handler);

        /// <summary>
        /// Unsubscribe on service alert email settings update
        /// </summary>
        /// <param name="handler">Alert service email settings updated</param>
        void UnsubscribeOnServiceAlertsEmailSettingsUpdate(AlertServiceEmailSettingsUpdatedHandler handler);

        /// <summary>
        /// Modify service alert email settings
        /// </summary>
        /// <param name="settings">Email settings</param>
        void ModifyServiceAlertsEmailSettings(EmailSettingsDto settings);

        /// <summary>
        /// Subscribe on operation result handler
        /// </summary>
        /// <param name="handler">Operation result handler</param>
        void SubscribeOnServiceAlertsEmailModifiedUpdate(OperationResultHandler handler);

        /// <summary>
        /// Unsubscribe on operation result handler
        /// </summary>
        /// <param name="handler">Operation result handler</param>
        void UnsubscribeOnServiceAlertsEmailModifiedUpdate(OperationResultHandler handler);

        /// <summary>
        /// Delete service alert email settings
        /// </summary>
        void DeleteServiceAlertsEmailSettings();

        /// <summary>
        /// Subscribe on service alert email deleted handler
        /// </summary>
        /// <param name="handler">Operation result event</param>
        void SubscribeOnServiceAlertsEmailDeletedUpdate(OperationResultHandler handler);

        /// <summary>
        /// Unsubscribe on service alert email deleted handler
        /// </summary>
        /// <param name="handler">Operation result event</param>
        void UnsubscribeOnServiceAlertsEmailDeletedUpdate(OperationResultHandler handler);

        /// <summary>
        /// Test service alert email settings
        /// </summary>
        /// <param name="settings">Email settings</param>
        void TestServiceAlertsEmailSettings(EmailSettingsDto settings);

        /// <summary>
        /// Subscribe on service alert email tested handler
        /// </summary>
        /// <param name="handler">Operation result event</param>
        void SubscribeOnServiceAlertsEmailTestedUpdate(OperationResultHandler handler);

        /// <summary>
        /// Unsubscribe on service alert email tested handler
        /// </summary>
        /// <param name="handler">Operation result event</param>
        void UnsubscribeOnServiceAlertsEmailTestedUpdate(OperationResultHandler handler);

        /// <summary>
        /// Request service alerts telegram settings
        /// </summary>
        void RequestServiceAlertsTelegramSettings();

        /// <summary>
        /// Subscribe on service alert telegram settings update
        /// </summary>
        /// <param name="handler">Alert service telegram settings updated</param>
        void SubscribeOnServiceAlertsTelegramSettingsUpdate(AlertServiceTelegramSettingsUpdatedHandler handler);

        /// <summary>
        /// Unsubscribe on service alert telegram settings update
        /// </summary>
        /// <param name="handler">Alert service telegram settings updated</param>
        void UnsubscribeOnServiceAlertsTelegramSettingsUpdate(AlertServiceTelegramSettingsUpdatedHandler handler);

        /// <summary>
        /// Modify service alert telegram settings
        /// </summary>
        /// <param name="settings">Telegram settings</param>
        void ModifyServiceAlertsTelegramSettings(TelegramSettingsDto settings);

        /// <summary>
        /// Subscribe on operation result handler
        /// </summary>
        /// <param name="handler">Operation result handler</param>
        void SubscribeOnServiceAlertsTelegramModifiedUpdate(OperationResultHandler handler);

        /// <summary>
        /// Unsubscribe on operation result handler
        /// </summary>
        /// <param name="handler">Operation result handler</param>
        void UnsubscribeOnServiceAlertsTelegramModifiedUpdate(OperationResultHandler handler);

        /// <summary>
        /// Delete service alert telegram settings
        /// </summary>
        void DeleteServiceAlertsTelegramSettings();

        /// <summary>
        /// Subscribe on service alert telegram deleted handler
        /// </summary>
        /// <param name="handler">Operation result event</param>
        void SubscribeOnServiceAlertsTelegramDeletedUpdate(OperationResultHandler handler);

        /// <summary>
        /// Unsubscribe on service alert telegram deleted handler
        /// </summary>
        /// <param name="handler">Operation result event</param>
        void UnsubscribeOnServiceAlertsTelegramDeletedUpdate(OperationResultHandler handler);

        /// <summary>
        /// Test service alert telegram settings
        /// </summary>
        /// <param name="settings">Telegram settings</param>
        void TestServiceAlertsTelegramSettings(TelegramSettingsDto settings);

        /// <summary>
        /// Subscribe on service telegram tested handler
        /// </summary>
        /// <param name="handler">Operation result event</param>
        void SubscribeOnServiceAlertsTelegramTestedUpdate(OperationResultHandler handler);

        /// <summary>
        /// Unsubscribe on service telegram tested handler
        /// </summary>
        /// <param name="handler">Operation result event</param>
        void UnsubscribeOnServiceAlertsTelegramTestedUpdate(OperationResultHandler handler);

        /// <summary>
        /// Request service alerts user settings
        /// </summary>
        void RequestServiceAlertsUserSettings();

        /// <summary>
        /// Subscribe on service alert user settings update
        /// </summary>
        /// <param name="handler">Alert service user settings updated</param>
        void SubscribeOnServiceAlertsUserSettingsUpdate(AlertServiceUserSettingsUpdatedHandler handler);

        /// <summary>
        /// Unsubscribe on service alert user settings update
        /// </summary>
        /// <param name="handler">Alert service user settings updated</param>
        void UnsubscribeOnServiceAlertsUserSettingsUpdate(AlertServiceUserSettingsUpdatedHandler handler);

        /// <summary>
        /// Modify service alert user settings
        /// </summary>
        /// <param name="settings">User settings</param>
        void ModifyServiceAlertsUserSettings(UserSettingsDto settings);

        /// <summary>
        /// Subscribe on service alert user modify settings
        /// </summary>
        /// <param name="handler">Alert service user settings modified</param>
        void SubscribeOnServiceAlertsUserModifiedUpdate(AlertServiceUserSettingsModifiedHandler handler);

        /// <summary>
        /// Unsubscribe on service alert user modify settings
        /// </summary>
        /// <param name="handler">Alert service user settings modified</param>
        void UnsubscribeOnServiceAlertsUserModifiedUpdate(AlertServiceUserSettingsModifiedHandler handler);

        /// <summary>
        /// Gets the alert service state
        /// </summary>
        /// <param name="isForceConnect">Force call connect alert serice after disconnect</param>
        /// <returns>Alert Service state</returns>
        bool GetAlertServiceState(bool isForceConnect);

        /// <summary>
        /// Subscribes to an Alert service availability changed
        /// </summary>
        /// <param name="handler">Services availability event handler</param>
        void SubscribeOnAlertServiceAvailabilityChanged(ServiceAvailabilityChangedEventHandler handler);

        /// <summary>
        /// Unsubscribes from an Alert service availability changed
        /// </summary>
        /// <param name="handler">Services availability event handler</param>
        void UnsubscribeOnAlertServiceAvailabilityChanged(ServiceAvailabilityChangedEventHandler handler);

        /// <summary>
        /// Checks if an alert service functionality is available or not
        /// </summary>
        /// <param name="functionality">Functionality to check</param>
        /// <returns>Returns true if an alert service functionality is available otherwise false</returns>
        bool IsAlertServiceFunctionalityAvailable(AlertServiceFunctionality functionality);

        #endregion Alert Service
    }
}
