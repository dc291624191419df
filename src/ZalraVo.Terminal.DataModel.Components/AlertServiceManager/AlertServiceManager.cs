/*
 * Keeps a local, Id-keyed copy of the alerts held by a remote alert service and republishes its
 * changes to the client as collection-change events. Client commands for alerts and for e-mail,
 * Telegram and user settings are converted where needed and passed straight to an
 * AlertServiceClient, whose events come back through the handlers here. Snapshot events are
 * compared with the local copy, and any mismatch triggers a full alert request. A full list is
 * diffed into separate Add, Replace and Remove notifications. Every access to the alert dictionary
 * goes through one lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using ZalraVo.Terminal.AlertService;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.AlertService;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.Settings.Configs;
using AlertConditions = ZalraVo.Terminal.Common.AlertService.AlertConditions;

namespace ZalraVo.Terminal.DataModel.Components.AlertServiceManager
{
    public class AlertServiceManager
    {
        #region Private Fields

        /// <summary>
        /// The single client created in the constructor. Every outgoing request and every incoming
        /// event in this class goes through it.
        /// </summary>
        private AlertServiceClient _alertService;
        private readonly SymbolsDataStorage _symbolsDs;
        /// <summary>
        /// Alert DTOs last received from the service, keyed by Id and guarded by _locker. Reset
        /// swaps in a new empty dictionary instead of clearing this one. Entries with unsupported
        /// conditions are kept here too and are filtered out only when alerts are converted for the
        /// client.
        /// </summary>
        private Dictionary<long, AlertDto> _serviceAlerts = new Dictionary<long, AlertDto>();

        /// <summary>
        /// Handed unchanged, together with _symbolsDs, to every ToClientAlert call in this class.
        /// </summary>
        private GetOrderByIdCallBackDelegate GetOrderByIdCallBack;
        private GetNetPositionByIdCallBackDelegate GetNetPositionByIdCallBack;

        /// <summary>
        /// Guards _serviceAlerts. Conversions in the handlers and event raising happen outside it,
        /// except in the Alerts getter.
        /// </summary>
        private object _locker = new object();

        #endregion

        /// <summary>
        /// Each event starts with an empty handler, which lets the handlers below call Invoke
        /// directly without a null check.
        /// </summary>
        public event AlertsUpdatedHandler AlertsUpdatedEvent = (a) => { };
        public event OperationResultHandler AlertTestedEvent = (a) => { };
        public event AlertServiceEmailSettingsUpdatedHandler EmailSettingsUpdatedEvent = (a) => { };
        public event OperationResultHandler EmailSettingsModifiedEvent = (a) => { };
        public event OperationResultHandler EmailSettingsDeletedEvent = (a) => { };
        public event OperationResultHandler EmailSettingsTestedEvent = (a) => { };
        public event AlertServiceTelegramSettingsUpdatedHandler TelegramSettingsUpdatedEvent = (a) => { };
        public event OperationResultHandler TelegramSettingsModifiedEvent = (a) => { };
        public event OperationResultHandler TelegramSettingsDeletedEvent = (a) => { };
        public event ServiceAvailabilityChangedEventHandler ServiceStateChangedEvent = (a) => { };
        public event OperationResultHandler TelegramSettingsTestedEvent = (a) => { };
        public event AlertServiceUserSettingsUpdatedHandler UserSettingsUpdatedEvent = (a) => { };
        public event AlertServiceUserSettingsModifiedHandler UserSettingsModifiedEvent = (a) => { };

        #region ctor

        /// <summary>
        /// The service address comes from AppInfoLoader, and the update check interval, in seconds,
        /// comes from the alerts config. All client events, including the state change event, are
        /// subscribed here once per manager.
        /// </summary>
        public AlertServiceManager(SymbolsDataStorage symbolsDs, GetOrderByIdCallBackDelegate getOrderByIdCallBack, GetNetPositionByIdCallBackDelegate getNetPositionByIdCallBack)
        {
            // The client is created before the handlers are attached, so the event wiring below
            // has an object to subscribe to.
            _alertService = new AlertServiceClient(AppInfoLoader.Instance.AlertServiceAddress, Config.Instance.AlertsConfig.AlertServiceCheckUpdateIntervalInSeconds);
            _symbolsDs = symbolsDs;

            GetOrderByIdCallBack = getOrderByIdCallBack;
            GetNetPositionByIdCallBack = getNetPositionByIdCallBack;

            _alertService.AllAlertsEvent += AlertServiceOnAllAlertsEvent;
            _alertService.AlertAddedEvent += AlertServiceOnAlertAddedEvent;
            _alertService.AlertModifiedEvent += AlertServiceOnAlertModifiedEvent;
            _alertService.AlertRemovedEvent += AlertServiceOnAlertRemovedEvent;
            _alertService.AlertSnapshotsEvent += AlertServiceOnAlertSnapshotsEvent;
            _alertService.AlertTestedEvent += AlertServiceOnAlertTestedEvent;
            _alertService.EmailSettingsEvent += AlertServiceOnEmailSettingsEvent;
            _alertService.EmailModifiedEvent += AlertServiceOnEmailModifiedEvent;
            _alertService.EmailDeletedEvent += AlertServiceOnEmailDeletedEvent;
            _alertService.EmailTestedEvent += AlertServiceOnEmailTestedEvent;
            _alertService.TelegramSettingsEvent += AlertServiceOnTelegramSettingsEvent;
            _alertService.TelegramModifiedEvent += AlertServiceOnTelegramModifiedEvent;
            _alertService.TelegramDeletedEvent += AlertServiceOnTelegramDeletedEvent;
            _alertService.TelegramTestedEvent += AlertServiceOnTelegramTestedEvent;
            _alertService.UserSettingsEvent += AlertServiceOnUserSettingsEvent;
            _alertService.UserSettingsModifiedEvent += AlertServiceOnUserSettingsModifiedEvent;

            _alertService.State.ServiceStateChangedEvent += OnServiceStateChanged;
        }

        public void StoreLogin(LoginInfo login)
        {
            _alertService.StoreLogin(login);
        }

        public void Start()
        {
            _alertService.Start();
        }

        /// <summary>
        /// The dictionary is replaced under the lock before the client itself is reset, and a Reset
        /// notification tells listeners to drop their alert list. Any full alert list received
        /// afterwards is diffed against an empty dictionary, so every alert in it is reported as
        /// added.
        /// </summary>
        public void Reset()
        { 
            lock (_locker)
            {
                _serviceAlerts = new Dictionary<long, AlertDto>();
            }
            _alertService.Reset();
            AlertsUpdatedEvent?.Invoke(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        #endregion

        #region IAlertServiceManager

        /// <summary>
        /// Builds a fresh list on each call. It copies the stored values, drops null entries and
        /// unsupported conditions, and converts each one to a client Alert. OfType&lt;Alert&gt;
        /// then discards any conversion that returns null. Conversion runs inside the lock, so a
        /// slow converter makes incoming service events wait.
        /// </summary>
        public List<Alert> Alerts
        {
            get
            {
                lock (_locker)
                {
                    return _serviceAlerts.Values.ToList().Where(i => i != null)
                                        .Where(IsAlertSupportable())
                                        .Select(i => AlertServiceConverter.ToClientAlert(i, _symbolsDs, GetOrderByIdCallBack, GetNetPositionByIdCallBack))
                                        .OfType<Alert>().ToList();
                }
            }
        }

        /// <summary>
        /// Each alert command sends the converted alert together with its long text, built from the
        /// trading time kind and the lot setting. None of these methods touches _serviceAlerts; the
        /// local copy changes only when the service reports the alert in an event.
        /// </summary>
        public void AddAlert(Alert alert)
        {
            _alertService.AddAlert(AlertServiceConverter.ToAddServiceAlert(alert), alert.ToLongString(Config.Instance.Trading.TradeTimeKind, Config.Instance.Trading.IsVolumeInLots));
        }
        public void ModifyAlert(Alert alert)
        {
            _alertService.ModifyAlert(AlertServiceConverter.ToModifyServiceAlert(alert), alert.ToLongString(Config.Instance.Trading.TradeTimeKind, Config.Instance.Trading.IsVolumeInLots));
        }
        /// <summary>
        /// Flips Enable on the caller's Alert object before sending, so that object shows the new
        /// value even before the service answers. Calling this twice sends two opposite
        /// modifications.
        /// </summary>
        public void EnableOnOffAlert(Alert alert)
        {
            alert.Enable = !alert.Enable;
            _alertService.ModifyAlert(AlertServiceConverter.ToModifyServiceAlert(alert), alert.ToLongString(Config.Instance.Trading.TradeTimeKind, Config.Instance.Trading.IsVolumeInLots));
        }
        public void RemoveAlert(Alert alert)
        {
            _alertService.RemoveAlert(AlertServiceConverter.ToDeleteServiceAlert(alert), alert.ToLongString(Config.Instance.Trading.TradeTimeKind, Config.Instance.Trading.IsVolumeInLots));
        }
        /// <summary>
        /// Testing reuses the add conversion, so the alert is sent in the same shape as a new one.
        /// </summary>
        public void TestAlert(Alert alert)
        {
            _alertService.TestAlert(AlertServiceConverter.ToAddServiceAlert(alert), alert.ToLongString(Config.Instance.Trading.TradeTimeKind, Config.Instance.Trading.IsVolumeInLots));
        }

        /// <summary>
        /// Settings calls are passed through unchanged. Their results arrive through the e-mail,
        /// Telegram and user settings handlers below.
        /// </summary>
        public void RequestEmailSettings()
        {
            _alertService.RequestEmailSettings();
        }
        public void ModifyServiceAlertsEmailSettings(EmailSettingsDto settings)
        {
            _alertService.ModifyServiceAlertsEmailSettings(settings);
        }
        public void DeleteServiceAlertsEmailSettings()
        {
            _alertService.DeleteServiceAlertsEmailSettings();
        }
        public void TestEmailSettings(EmailSettingsDto settings)
        {
            _alertService.TestEmailSettings(settings);
        }

        public void RequestTelegramSettings()
        {
            _alertService.RequestTelegramSettings();
        }
        public void ModifyServiceAlertsTelegramSettings(TelegramSettingsDto settings)
        {
            _alertService.ModifyServiceAlertsTelegramSettings(settings);
        }
        public void DeleteServiceAlertsTelegramSettings()
        {
            _alertService.DeleteServiceAlertsTelegramSettings();
        }
        public void TestTelegramSettings(TelegramSettingsDto settings)
        {
            _alertService.TestTelegramSettings(settings);
        }

        public void RequestUserSettings()
        {
            _alertService.RequestUserSettings();
        }
        public void ModifyServiceAlertsUserSettings(UserSettingsDto settings)
        {
            _alertService.ModifyServiceAlertsUserSettings(settings);
        }

        #endregion IAlertServiceManager

        #region Alert Service Handlers

        /// <summary>
        /// Applies a full alert list from the service. StoreAlertsInLocalStorage updates the
        /// dictionary and splits the list into added, changed and missing alerts. Each group is
        /// then filtered and converted outside the lock and raised as one Add, Replace or Remove
        /// notification, which is skipped when the group is empty. A null list is ignored and
        /// leaves the local copy untouched.
        /// </summary>
        private void AlertServiceOnAllAlertsEvent(object sender, AlertServiceAlertsEventArgs e)
        {
            if (e.Alerts != null)
            {
                // The three lists are produced under the lock, and the notifications are built
                // from them afterwards. A listener that reads Alerts already sees the updated
                // dictionary.
                StoreAlertsInLocalStorage(e.Alerts, out List<AlertDto> alertsToAdd, out List<AlertDto> alertsToReplace, out List<AlertDto> alertsToRemove);

                var clientAlertsToAdd = alertsToAdd.Where(i => i != null)
                                                   .Where(IsAlertSupportable())
                                                   .Select(i => AlertServiceConverter.ToClientAlert(i, _symbolsDs, GetOrderByIdCallBack, GetNetPositionByIdCallBack))
                                                   .OfType<Alert>().ToList();
                if (clientAlertsToAdd.Count > 0)
                {
                    AlertsUpdatedEvent.Invoke(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, clientAlertsToAdd));
                }

                var clientAlertsToReplace = alertsToReplace.Where(i => i != null)
                                                           .Where(IsAlertSupportable())
                                                           .Select(i => AlertServiceConverter.ToClientAlert(i, _symbolsDs, GetOrderByIdCallBack, GetNetPositionByIdCallBack))
                                                           .OfType<Alert>().ToList();
                if (clientAlertsToReplace.Count > 0)
                {
                    // The same converted list is given as both the new items and the old items, so
                    // the old items carry the new values rather than the previous ones.
                    AlertsUpdatedEvent.Invoke(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, clientAlertsToReplace, clientAlertsToReplace));
                }

                // Removed alerts are converted from the DTOs that were last stored, since the
                // service list no longer contains them.
                var clientAlertsToRemove = alertsToRemove.Where(i => i != null)
                                                         .Where(IsAlertSupportable())
                                                         .Select(i => AlertServiceConverter.ToClientAlert(i, _symbolsDs, GetOrderByIdCallBack, GetNetPositionByIdCallBack))
                                                         .OfType<Alert>().ToList();
                if (clientAlertsToRemove.Count > 0)
                {
                    AlertsUpdatedEvent.Invoke(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, clientAlertsToRemove));
                }
            }
        }
        /// <summary>
        /// Raises Add only when the Id was not stored yet, so a repeated add event for the same Id
        /// produces no second notification.
        /// </summary>
        private void AlertServiceOnAlertAddedEvent(object sender, AlertServiceAlertEventArgs e)
        {
            if (e.Alert != null && AddAlertToLocalStorage(e.Alert))
            {
                var alert = AlertServiceConverter.ToClientAlert(e.Alert, _symbolsDs, GetOrderByIdCallBack, GetNetPositionByIdCallBack);
                AlertsUpdatedEvent.Invoke(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, alert));
            }
        }
        /// <summary>
        /// ModifyAlertInLocalStorage also returns true for an Id that is not yet stored, so a
        /// modification of an unknown alert is still announced, as a Replace.
        /// </summary>
        private void AlertServiceOnAlertModifiedEvent(object sender, AlertServiceAlertEventArgs e)
        {
            if (e.Alert != null && ModifyAlertInLocalStorage(e.Alert))
            {
                var alert = AlertServiceConverter.ToClientAlert(e.Alert, _symbolsDs, GetOrderByIdCallBack, GetNetPositionByIdCallBack);
                AlertsUpdatedEvent.Invoke(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, alert, alert));
            }
        }
        /// <summary>
        /// The client alert is converted from the DTO carried by the event, not from the stored one
        /// that was just removed.
        /// </summary>
        private void AlertServiceOnAlertRemovedEvent(object sender, AlertServiceAlertEventArgs e)
        {
            if (e.Alert != null && RemoveAlertInLocalStorage(e.Alert))
            {
                var alert = AlertServiceConverter.ToClientAlert(e.Alert, _symbolsDs, GetOrderByIdCallBack, GetNetPositionByIdCallBack);
                AlertsUpdatedEvent.Invoke(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, alert));
            }
        }
        /// <summary>
        /// Checks whether the local copy still matches the service by comparing the counts and, for
        /// each snapshot Id, the Modified value. Example: with stored Ids 1, 2 and 3 and snapshots
        /// for 1, 2 and 4, the counts match but Id 4 is unknown, so the check fails. When
        /// everything matches, nothing is requested.
        /// </summary>
        private void AlertServiceOnAlertSnapshotsEvent(object sender, AlertServiceAlertSnapshotsEventArgs e)
        {
            bool isAlertsActual = true;

            lock (_locker)
            {
                // Because the counts must be equal, one extra or one missing local alert is caught
                // here without running the loop.
                if (e.Snapshots.Count != _serviceAlerts.Count)
                {
                    isAlertsActual = false;
                }
                else
                {
                    foreach (var snapshot in e.Snapshots)
                    {
                        if (_serviceAlerts.ContainsKey(snapshot.Id))
                        {
                            if (_serviceAlerts[snapshot.Id].Modified != snapshot.Modified)
                            {
                                isAlertsActual = false;
                                break;
                            }
                        }
                        else 
                        {
                            isAlertsActual = false;
                            break;
                        }
                    }
                }
            }

            if (!isAlertsActual)
            {
                // The full request is made after the lock is released, so the lock is not held
                // during the call.
                _alertService.RequestAllAlerts();
            }
        }
        /// <summary>
        /// The handlers from here on re-raise the service results on this manager's own events
        /// without changing them. Only the e-mail settings handler copies Settings into a new args
        /// object.
        /// </summary>
        private void AlertServiceOnAlertTestedEvent(object sender, OperationResultEventArgs e)
        {
            AlertTestedEvent.Invoke(e);
        }

        private void AlertServiceOnEmailSettingsEvent(object sender, AlertServiceEmailSettingsEventArgs e)
        {
            EmailSettingsUpdatedEvent.Invoke(new AlertServiceEmailSettingsEventArgs() { Settings = e.Settings});
        }
        private void AlertServiceOnEmailModifiedEvent(object sender, OperationResultEventArgs e)
        {
            EmailSettingsModifiedEvent.Invoke(e);
        }
        private void AlertServiceOnEmailDeletedEvent(object sender, OperationResultEventArgs e)
        {
            EmailSettingsDeletedEvent.Invoke(e);
        }
        private void AlertServiceOnEmailTestedEvent(object sender, OperationResultEventArgs e)
        {
            EmailSettingsTestedEvent.Invoke(e);
        }
        private void AlertServiceOnTelegramSettingsEvent(object sender, AlertServiceTelegramSettingsEventArgs e)
        {
            TelegramSettingsUpdatedEvent.Invoke(e);
        }
        private void AlertServiceOnTelegramModifiedEvent(object sender, OperationResultEventArgs e)
        {
            TelegramSettingsModifiedEvent.Invoke(e);
        }
        private void AlertServiceOnTelegramDeletedEvent(object sender, OperationResultEventArgs e)
        {
            TelegramSettingsDeletedEvent.Invoke(e);
        }
        private void AlertServiceOnTelegramTestedEvent(object sender, OperationResultEventArgs e)
        {
            TelegramSettingsTestedEvent.Invoke(e);
        }

        private void AlertServiceOnUserSettingsEvent(object sender, AlertServiceUserSettingsEventArgs e)
        {
            UserSettingsUpdatedEvent.Invoke(e);
        }
        private void AlertServiceOnUserSettingsModifiedEvent(object sender, AlertServiceUserSettingsModifiedEventArgs e)
        {
            UserSettingsModifiedEvent.Invoke(e);
        }

        #endregion

        #region Account State

        /// <summary>
        /// Reads IsActive before any forced login, so the returned value is the state prior to
        /// Login, and a forced connect never changes this call's result.
        /// </summary>
        public bool GetServiceState(bool isForceConnect)
        {
            bool isActive = _alertService.State.IsActive;

            if (isForceConnect)
            {
                _alertService.Login();
            }

            return isActive;
        }

        /// <summary>
        /// Wraps the client's flag into ServiceAvailabilityEventArgs for subscribers of
        /// ServiceStateChangedEvent.
        /// </summary>
        private void OnServiceStateChanged(bool isActive)
        {
            ServiceStateChangedEvent.Invoke(new ServiceAvailabilityEventArgs(isActive));
        }

        #endregion Account State

        #region Functionality Availability

        /// <summary>
        /// Feature checks compare against the version the service reported. The test buttons need
        /// at least 1.2 and economic calendar conditions need at least 1.1.97. Any other
        /// functionality value is reported as unavailable.
        /// </summary>
        public bool IsFunctionalityAvailable(AlertServiceFunctionality functionality)
        {
            switch(functionality)
            {
                case AlertServiceFunctionality.TestButton:
                    // Version comparison goes component by component, and an unset build counts as
                    // lower than zero. Example: 1.2.0 passes, while 1.1.99 fails because its minor
                    // part, 1, is below 2.
                    return _alertService.State.ServiceVersion >= new Version(1, 2);
                case AlertServiceFunctionality.EconomicCalendarCondition:
                    // Example: 1.1.97 and 1.1.120 pass, and 1.1.96 fails.
                    return _alertService.State.ServiceVersion >= new Version(1, 1, 97);
                default:
                    return false;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns a new predicate on each call, which is used by the Alerts getter and by the bulk
        /// update handler. DTOs whose condition is not listed stay in _serviceAlerts and count in
        /// the snapshot comparison, but they are not turned into client alerts on those two paths.
        /// </summary>
        private static Func<AlertDto, bool> IsAlertSupportable()
        {
            return (i) => (i.Condition == AlertConditions.BidGreaterThan
                        || i.Condition == AlertConditions.BidLessThan
                        || i.Condition == AlertConditions.AskGreaterThan
                        || i.Condition == AlertConditions.AskLessThan
                        || i.Condition == AlertConditions.AboveLast
                        || i.Condition == AlertConditions.BelowLast
                        || i.Condition == AlertConditions.AboveVolBid
                        || i.Condition == AlertConditions.BelowVolBid
                        || i.Condition == AlertConditions.BelowVolAsk
                        || i.Condition == AlertConditions.AboveTimeNoTick
                        || i.Condition == AlertConditions.Time
                        || i.Condition == AlertConditions.OnMM
                        || i.Condition == AlertConditions.All
                        || i.Condition == AlertConditions.Daily
                        || i.Condition == AlertConditions.EachTick
                        || i.Condition == AlertConditions.MarketClosed
                        || i.Condition == AlertConditions.BalanceChanged
                        || i.Condition == AlertConditions.DayWeekMonthUpgrade
                        || i.Condition == AlertConditions.BalanceLevel
                        || i.Condition == AlertConditions.MarginLevelLessThan
                        || i.Condition == AlertConditions.EquityLessThan
                        || i.Condition == AlertConditions.StopOut
                        || i.Condition == AlertConditions.MarginCall
                        || i.Condition == AlertConditions.BidEquals
                        || i.Condition == AlertConditions.AskEquals
                        || i.Condition == AlertConditions.SpreadLessThan
                        || i.Condition == AlertConditions.SpreadGreaterThan
                        || i.Condition == AlertConditions.SpreadEquals
                        || i.Condition == AlertConditions.BidChange
                        || i.Condition == AlertConditions.AskChange
                        || i.Condition == AlertConditions.SpreadChange
                        || i.Condition == AlertConditions.OrderActivated
                        || i.Condition == AlertConditions.OrderModified
                        || i.Condition == AlertConditions.OrderClosed
                        || i.Condition == AlertConditions.AnyOrderModification
                        || i.Condition == AlertConditions.MarginCallRevocation
                        || i.Condition == AlertConditions.EconomicCalendarCondition
                        );
        }

        /// <summary>
        /// Merges a full service list into the dictionary in three passes. New Ids are added, and
        /// existing Ids are replaced when Equals reports a difference. Stored Ids that are absent
        /// from the incoming list are then collected and removed in a separate loop, because the
        /// dictionary cannot be changed while it is being enumerated. Example: stored 1 and 2 with
        /// incoming 2' (changed) and 3 gives add [3], replace [2'] and remove [1], leaving 2' and 3
        /// stored. An empty incoming list removes every stored alert.
        /// </summary>
        private void StoreAlertsInLocalStorage(List<AlertDto> incomeAlerts, out List<AlertDto> alertsToAdd, out List<AlertDto> alertsToReplace, out List<AlertDto> alertsToRemove)
        {
            lock (_locker)
            {
                alertsToAdd = new List<AlertDto>();
                alertsToReplace = new List<AlertDto>();
                alertsToRemove = new List<AlertDto>();

                foreach (var alert in incomeAlerts)
                {
                    if (_serviceAlerts.ContainsKey(alert.Id))
                    {
                        // Equal DTOs fall into none of the three lists, so an unchanged alert
                        // raises no notification.
                        if (!_serviceAlerts[alert.Id].Equals(alert))
                        {
                            _serviceAlerts[alert.Id] = alert;
                            alertsToReplace.Add(alert);
                        }
                    }
                    else
                    {
                        _serviceAlerts.Add(alert.Id, alert);
                        alertsToAdd.Add(alert);
                    }
                }
                foreach (var alert in _serviceAlerts)
                {
                    // FindIndex scans the incoming list once for each stored entry, so the cost
                    // grows with the product of both sizes.
                    if (incomeAlerts.FindIndex(i => i.Id == alert.Value.Id) < 0)
                    {
                        alertsToRemove.Add(alert.Value);
                    }
                }
                foreach (var alert in alertsToRemove)
                {
                    if (_serviceAlerts.ContainsKey(alert.Id))
                    {
                        _serviceAlerts.Remove(alert.Id);
                    }
                }
            }
        }
        /// <summary>
        /// Returns true only when the Id was new. An existing entry is left as it is, even if the
        /// incoming DTO differs.
        /// </summary>
        private bool AddAlertToLocalStorage(AlertDto addedAlert)
        {
            lock (_locker)
            {
                if (!_serviceAlerts.ContainsKey(addedAlert.Id))
                {
                    _serviceAlerts.Add(addedAlert.Id, addedAlert);

                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Returns true when the stored DTO was replaced with a different one, or when the Id was
        /// unknown and has now been added. An equal DTO returns false, so nothing is raised.
        /// </summary>
        private bool ModifyAlertInLocalStorage(AlertDto modifiedAlert)
        {
            lock (_locker)
            {
                if (_serviceAlerts.ContainsKey(modifiedAlert.Id))
                {
                    if (!_serviceAlerts[modifiedAlert.Id].Equals(modifiedAlert))
                    {
                        _serviceAlerts[modifiedAlert.Id] = modifiedAlert;
                        return true;
                    }
                }
                else
                {
                    _serviceAlerts.Add(modifiedAlert.Id, modifiedAlert);
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Returns false when the Id is not stored, so a repeated remove event is ignored without a
        /// notification.
        /// </summary>
        private bool RemoveAlertInLocalStorage(AlertDto removedAlert)
        {
            lock (_locker)
            {
                if (_serviceAlerts.ContainsKey(removedAlert.Id))
                {
                    _serviceAlerts.Remove(removedAlert.Id);

                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
