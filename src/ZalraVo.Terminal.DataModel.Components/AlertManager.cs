/*
 * Keeps the alerts of the logged-in account, loads them from the config profile for that login and
 * server, and saves them back after every change. Init must run after login: it clears the list
 * and reloads it, matches order alerts to live orders, repairs quote-alert symbol names, drops
 * finished economic calendar alerts, announces the list and starts a 500 ms timer. Each timer tick
 * walks the alerts under AlertLocker, applies time conditions, expirations, activation timeouts
 * and calendar events, then runs actions and raises events on a separate task. Listeners receive
 * changes through AlertsUpdatedEvent as collection-change notifications, mostly carrying clones.
 * The helpers ending in Unsafe are called here only while AlertLocker is held.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Profiles;

namespace ZalraVo.Terminal.DataModel.Components
{
    public partial class AlertManager : IQuoteSubscriber
    {
        private readonly TaskSequencer _subscriptionTaskSequencer = new TaskSequencer();
        /// <summary>
        /// Guards Alerts and the quote-alert helpers. Every read or write of Alerts in this class
        /// happens inside this lock, including SaveProfile, which relies on its callers holding it.
        /// </summary>
        private readonly object AlertLocker = new object();
        private readonly SymbolsDataStorage _symbolsDataStorage;

        private readonly Dictionary<string, List<Alert>> _quoteAlertsBySymbol = new Dictionary<string, List<Alert>>();
        private readonly ModuleQuoteSubscribeRequest _moduleQuoteSubscribeRequest;
        /// <summary>
        /// Created by InitTimer and set back to null by ResetTimer, so it is null between Reset and
        /// the next Init.
        /// </summary>
        private System.Timers.Timer _timer;

        /// <summary>
        /// Working copy of the alerts with times in the trading time kind; the profile stores them
        /// in UTC, and the conversion happens in GetAlertsFromProfile and SaveProfile.
        /// </summary>
        private List<Alert> Alerts { get; set; } = new List<Alert>();
        private LoginInfo _loginInfo;
        private bool _symbolsArrived;
        private bool _ordersArrived;
        /// <summary>
        /// Cached result of asking whether any alert needs account state info. Add only turns it
        /// on, while Modify and Remove recompute it over the whole list so it never stays true
        /// after the last such alert goes.
        /// </summary>
        private bool _isAccountStateInfoRequired;

        public event AlertsUpdatedHandler AlertsUpdatedEvent;
        public event AlertModifyHandler AlertNotificationEvent;
        public event AlertModifyHandler AlertGetLastQuoteRequestEvent;

        public event Action<string, ModuleQuoteSubscribeRequest> SubscribeToSymbolQuotesRequestEvent;
        public event Action<IEnumerable<string>, ModuleQuoteSubscribeRequest> SubscribeToSymbolsQuotesRequestEvent;
        public event Action<string, IQuoteSubscriber> UnsubscribeOfSymbolQuotesRequestEvent;
        public event Action<IEnumerable<string>, IQuoteSubscriber> UnsubscribeOfSymbolsQuotesRequestEvent;

        public Func<string, EasyTick> GetTickBySymbolCallBack;
        public Func<AccountInfo> GetAccountInfoCallBack;
        public Func<AccountState> GetAccountStateCallBack;
        public Func<long, Order> GetOrderByIdCallBack;
        public Func<string, NetPosition> GetNetPositionBySymbolCallBack;

        /// <summary>
        /// The arrival flags share their own lock, separate from AlertLocker, so reading them never
        /// waits on alert processing.
        /// </summary>
        public bool SymbolsArrived { get { lock (_syncLocker) return _symbolsArrived; } }
        public bool OrdersArrived { get { lock (_syncLocker) return _ordersArrived; } }

        private object _syncLocker = new object();
        /// <summary>
        /// Manual-reset signal: Reset clears it first and Init sets it last, so anyone waiting on
        /// it blocks until a full reload has finished.
        /// </summary>
        private ManualResetEvent _alertsInitialized = new ManualResetEvent(false);


        public AlertManager(SymbolsDataStorage symbolsDataStorage)
        {
            _symbolsDataStorage = symbolsDataStorage;
            // Built once with this instance as the subscriber and tagged with the AlertManager
            // module name.
            _moduleQuoteSubscribeRequest = new ModuleQuoteSubscribeRequest(this, 1, true) { ModuleName = ModuleNameEnum.AlertManager };
        }

        /// <summary>
        /// Returns clones, so callers can edit the result without touching the stored alerts.
        /// Returns an empty list when Alerts is null.
        /// </summary>
        public List<Alert> GetAlerts()
        {
            lock (AlertLocker)
            {
                if (Alerts == null)
                    return new List<Alert>();
                return Alerts.Select(a => (Alert)a.Clone()).ToList();
            }
        }

        public void Init(LoginInfo loginInfo, IEnumerable<Order> accountOrders)
        {
            // Passing false keeps the existing quote-alert state, which InitQuoteAlertsUnsafe
            // rebuilds from the reloaded list below. Reset also stops the timer, so InitTimer at
            // the end creates a new one.
            Reset(false);
            _loginInfo = loginInfo;

            lock (AlertLocker)
            {
                // Loaded alerts are clones of the profile entries, already converted from UTC.
                Alerts = GetAlertsFromProfile();

                InitQuoteAlertsUnsafe(Alerts);

                List<Alert> alertsToRemove = null;
                List<Alert> alertsEcoCalendarToRemove = null;
                var isAlertsConfigChanged = false;
                IEnumerable<Symbol> symbols = null;

                foreach (var alert in Alerts)
                {
                    // Order alerts are matched to live orders by OrderId. The order must still be
                    // of the same kind, pending for PendingOrder alerts and an open position for
                    // Position alerts; otherwise the alert is treated as stale.
                    if (accountOrders != null && alert.AlertType == AlertType.OrderStatus && (alert.OrderType == AlertOrderType.PendingOrder || alert.OrderType == AlertOrderType.Position))
                    {
                        var isOrderUpdated = false;
                        // The null-conditional lets null entries in accountOrders be skipped
                        // instead of throwing.
                        var currentOrder = accountOrders.FirstOrDefault(ord => ord?.OrderId == alert.OrderId);
                        if (currentOrder != null)
                        {
                            if ((currentOrder.IsPending && alert.OrderType == AlertOrderType.PendingOrder) || (currentOrder.IsPosition && alert.OrderType == AlertOrderType.Position))
                            {
                                var symbol = _symbolsDataStorage.Get(currentOrder.Symbol?.UniqueName) ?? currentOrder.Symbol;
                                // Stop-limit orders are tracked by their stop price; every other
                                // order type uses Price.
                                alert.UpdateAlertOrder(symbol, currentOrder.Amount, currentOrder.Type == OrderType.StopLimit ? currentOrder.StopPrice : currentOrder.Price);
                                isOrderUpdated = true;
                            }
                        }

                        // A missing order, or one that changed kind (for example a pending order
                        // that became a position), marks the alert as stale.
                        if (!isOrderUpdated)
                        {
                            alertsToRemove ??= new List<Alert>();
                            alertsToRemove.Add(alert);
                        }
                        // Set for every order alert, matched or not, so an account with any order
                        // alert always saves the profile during Init.
                        isAlertsConfigChanged = true;
                    }

                    if (alert.IsQuoteAlert())
                    {
                        var symbol = _symbolsDataStorage.Get(alert.UniqueSymbolName);
                        if (symbol != null) // if Symbol.UniqueName is equals alert.UniqueSymbolName
                        {
                            alert.DisplaySymbolName = symbol.DisplayName;
                            isAlertsConfigChanged = true;
                        }
                        // if Symbol.UniqueName has changed, then try to find Symbol.UniqueName by Symbol.DisplayName
                        else
                        {
                            // The symbol sequence is built lazily, only on the first miss, and
                            // reused for later alerts in the same pass.
                            symbols ??= _symbolsDataStorage.Values.OfType<Symbol>();
                            symbol = symbols.FirstOrDefault(s => s.DisplayName == alert.UniqueSymbolName);
                            if (symbol != null)
                            {
                                alert.UniqueSymbolName = symbol.UniqueName;
                                alert.DisplaySymbolName = symbol.DisplayName;
                                isAlertsConfigChanged = true;
                            }
                        }
                    }

                    if (alert.AlertType == AlertType.EconomicCalendarEvent)
                    {
                        // All returns true on an empty sequence, so a calendar alert with no
                        // events counts as fully triggered and is marked here.
                        if (alert.EconomicCalendarEvents.All(a => a.IsAlertTriggered))
                        {
                            alertsEcoCalendarToRemove ??= new List<Alert>();
                            alertsEcoCalendarToRemove.Add(alert);
                            isAlertsConfigChanged = true;
                        }
                    }
                }

                // Removal is deferred until after the foreach because removing from a List while
                // enumerating it throws InvalidOperationException.
                if (alertsToRemove != null)
                {
                    // Depending on the setting, stale order alerts are either deleted or kept but
                    // switched off with their counter reset.
                    if (Config.Instance.AlertsConfig.RemoveOldOrderAlerts)
                        alertsToRemove.ForEach(alert => Alerts.Remove(alert));
                    else
                        alertsToRemove.ForEach(DisableAlert);
                }

                if (alertsEcoCalendarToRemove != null)
                {
                    // With the setting off, finished calendar alerts stay in the list unchanged.
                    if (Config.Instance.AlertsConfig.RemoveOldEconomicCalendarAlerts)
                        alertsEcoCalendarToRemove.ForEach(alert => Alerts.Remove(alert));
                }

                if (isAlertsConfigChanged)
                {
                    SaveProfile();
                }

                _isAccountStateInfoRequired = Alerts.Any(a => a.IsAccountStateInfoAlert());

                var alertsToAdd = new List<Alert>(Alerts.Count);
                Alerts.ForEach(item => alertsToAdd.Add((Alert)item.Clone()));

                // Clones are sent, and this event is raised while AlertLocker is still held, so
                // its handlers run inside the lock.
                AlertsUpdatedEvent?.Invoke(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, alertsToAdd));
            }

            // No-op if a timer exists; the Reset call at the start set it to null, so a fresh 500
            // ms timer starts here.
            InitTimer();
            _alertsInitialized.Set();
        }

        /// <summary>
        /// Order matters: the initialized signal is cleared before the list is emptied, so waiters
        /// cannot see a half-cleared state as ready.
        /// </summary>
        public void Reset(bool isClearQuoteAlerts = true)
        {
            _alertsInitialized.Reset();

            lock (_syncLocker)
            {
                _symbolsArrived = false;
                _ordersArrived = false;
            }

            lock (AlertLocker)
            {
                // Clears in place; clones previously handed out by GetAlerts are unaffected.
                Alerts?.Clear();

                if (isClearQuoteAlerts)
                    ClearQuoteAlertsUnsafe();

                _isAccountStateInfoRequired = false;
            }

            // A Reset notification must carry no items, hence the null list.
            AlertsUpdatedEvent?.Invoke(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset, (IList)null));
            ResetTimer();
        }

        /// <summary>
        /// Stores the caller's instance itself, not a clone, and sends that same instance in the
        /// Add notification.
        /// </summary>
        public void AddAlert(Alert alert)
        {
            lock (AlertLocker)
            {
                // An alert that is already expired is disabled and logged, but it is still added
                // and saved.
                if (alert.IsExpirationAchieved(TimeCommon.Now(Config.Instance.Trading.TradeTimeKind)))
                {
                    AlertExpired(alert);
                }
                Alerts.Add(alert);

                AddQuoteAlertUnsafe(alert);

                if (!_isAccountStateInfoRequired)
                    _isAccountStateInfoRequired = alert.IsAccountStateInfoAlert();
                SaveProfile();
            }
            AlertsUpdatedEvent?.Invoke(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new List<Alert> { alert }));
        }

        /// <summary>
        /// Clearing the counter makes an edited alert start its iteration count again before the
        /// stored copy is updated.
        /// </summary>
        public void ModifyAlertExternal(Alert inputAlert)
        {
            inputAlert.Counter = 0;
            ModifyAlert(inputAlert);
        }

        /// <summary>
        /// Finds the stored alert by AlertGuid and copies the input into it with InitFrom. The
        /// pre-change clone lets the quote-alert bookkeeping compare old and new symbol or
        /// condition. If no GUID matches, nothing is saved and no event is raised, because
        /// DispatchAlertModified ignores null.
        /// </summary>
        private void ModifyAlert(Alert inputAlert)
        {
            Alert modifiedAlert = null;

            lock (AlertLocker)
            {
                var oldIsAcctStateFirst = false;
                foreach (Alert alert in Alerts)
                {
                    if (alert.AlertGuid == inputAlert.AlertGuid)
                    {
                        oldIsAcctStateFirst = alert.IsAccountStateInfoAlert();
                        var oldAlert = (Alert)alert.Clone();
                        alert.InitFrom(inputAlert);

                        ModifyQuoteAlertUnsafe(oldAlert, alert);

                        if (alert.IsExpirationAchieved(TimeCommon.Now(Config.Instance.Trading.TradeTimeKind)))
                        {
                            AlertExpired(alert);
                        }

                        modifiedAlert = (Alert)alert.Clone();
                        break;
                    }
                }

                if (modifiedAlert != null)
                {
                    SaveProfile();

                    // The full scan only runs when this alert's own account-state requirement
                    // flipped.
                    if (oldIsAcctStateFirst != modifiedAlert.IsAccountStateInfoAlert())
                        _isAccountStateInfoRequired = Alerts.Any(a => a.IsAccountStateInfoAlert());
                }
            }

            DispatchAlertModified(modifiedAlert);
        }

        private void DispatchAlertModified(Alert alert)
        {
            if (alert != null)
            {
                // The same clone is passed as both new and old item of the Replace notification.
                AlertsUpdatedEvent?.Invoke(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, alert, alert));
            }
        }

        private void DispatchAlertRemoved(Alert alert)
        {
            if (alert != null)
            {
                AlertsUpdatedEvent?.Invoke(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new List<Alert> { alert }));
            }
        }

        /// <summary>
        /// Matches by AlertGuid, so the argument may be a clone. The profile is saved even when no
        /// alert matched, but the Remove event is raised only for a real removal.
        /// </summary>
        public void RemoveAlert(Alert alert)
        {
            Alert removedAlert = null;
            lock (AlertLocker)
            {
                removedAlert = Alerts.FirstOrDefault(a => a.AlertGuid == alert.AlertGuid);
                if (removedAlert != null)
                {
                    Alerts.Remove(removedAlert);
                    RemoveQuoteAlertUnsafe(removedAlert);
                    if (_isAccountStateInfoRequired)
                        _isAccountStateInfoRequired = Alerts.Any(a => a.IsAccountStateInfoAlert());
                }
                SaveProfile();
            }
            if (removedAlert != null)
            {
                AlertsUpdatedEvent?.Invoke(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove,
                        new List<Alert> { removedAlert }));
            }
        }

        /// <summary>
        /// Re-enabling an alert that already used up its iterations resets its counter first. For
        /// example, with MaximumIteration 3 and Counter 3, Counter becomes 0 and Enable becomes
        /// true. The argument is mutated before ModifyAlert copies it into the stored alert.
        /// </summary>
        public void EnableOnOffAlert(Alert alert)
        {
            if (!alert.Enable)
            {
                if ((alert.Counter >= alert.MaximumIteration))
                {
                    alert.Counter = 0;
                }
            }
            alert.Enable = !alert.Enable;
            ModifyAlert(alert);
        }

        /// <summary>
        /// Mutates the given instance directly; in Init it is called on stored alerts inside the
        /// lock, followed by SaveProfile.
        /// </summary>
        private void DisableAlert(Alert alert)
        {
            alert.Enable = false;
            alert.Counter = 0;
        }

        /// <summary>
        /// Returns an empty list when there is no login info or no profile for this login and
        /// server. Profile entries are cloned so the UTC-to-trading-time conversion never alters
        /// the config's own objects.
        /// </summary>
        private List<Alert> GetAlertsFromProfile()
        {
            List<Alert> alertsList = new List<Alert>();
            if (_loginInfo != null)
            {
                AlertsProfile alertsProfile = Config.Instance.AlertsConfig.GetAlertsByAccountInfo(_loginInfo.Login, _loginInfo.Server.Address);
                if (alertsProfile?.AlertsList != null)
                {
                    alertsList.AddRange(alertsProfile.AlertsList.Select(a =>
                    {
                        var alertLocal = (Alert)a.Clone();
                        alertLocal.ConditionDateTime = TimeCommon.UtcToTimeKind(alertLocal.ConditionDateTime, Config.Instance.Trading.TradeTimeKind);
                        if (alertLocal.Expiration != null)
                        {
                            alertLocal.Expiration = TimeCommon.UtcToTimeKind((DateTime)alertLocal.Expiration, Config.Instance.Trading.TradeTimeKind);
                        }
                        return alertLocal;
                    }));
                }
            }
            return alertsList;
        }

        /// <summary>
        /// Inverse of GetAlertsFromProfile: clones every alert, converts its times back to UTC and
        /// replaces the whole profile for this login and server. It dereferences _loginInfo, so it
        /// requires Init to have set it.
        /// </summary>
        private void SaveProfile()
        {
            List<Alert> alertsList = new List<Alert>();
            alertsList.AddRange(Alerts.Select(a =>
            {
                var alertLocal = (Alert)a.Clone();
                alertLocal.ConditionDateTime = TimeCommon.TimeKindToUtc(alertLocal.ConditionDateTime, Config.Instance.Trading.TradeTimeKind);
                if (alertLocal.Expiration != null)
                {
                    alertLocal.Expiration = TimeCommon.TimeKindToUtc((DateTime)alertLocal.Expiration, Config.Instance.Trading.TradeTimeKind);
                }
                return alertLocal;
            }));

            AlertsProfile alertsProfile = new AlertsProfile
            {
                LoginName = _loginInfo.Login,
                ServerName = _loginInfo.Server.Address,
                AlertsList = alertsList,
            };

            Config.Instance.SaveAlertsProfile(alertsProfile);
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread and repeats by default, so
        /// ticks can overlap. AlertLocker serializes their work on the list.
        /// </summary>
        private void InitTimer()
        {
            if (_timer == null)
            {
                _timer = new System.Timers.Timer();
                _timer.Elapsed += TimerOnTick;
                _timer.Interval = 500;

                _timer.Start();
            }
        }

        private bool GetTimerInterval(out TimeSpan ts)
        {
            ts = new TimeSpan(0, 0, 1);

            DateTime nearestAlert;
            var minNearestAlert = DateTime.MaxValue;
            bool isAnyAlertTime = false;

            lock (AlertLocker)
            {
                foreach (var alert in Alerts)
                {
                    if (alert.GetNearestTime(out nearestAlert))
                    {
                        if (isAnyAlertTime)
                        {
                            if (minNearestAlert > nearestAlert)
                            {
                                minNearestAlert = nearestAlert;
                            }
                        }
                        else
                        {
                            minNearestAlert = nearestAlert;
                            isAnyAlertTime = true;
                        }
                    }
                }
            }

            var now = DateTime.Now;
            if (isAnyAlertTime && minNearestAlert > now)
            {
                ts = minNearestAlert - now + new TimeSpan(1);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Stops the timer and detaches the handler; a tick that is already running still
        /// completes.
        /// </summary>
        private void ResetTimer()
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Elapsed -= TimerOnTick;
            }

            _timer = null;
        }

        /// <summary>
        /// Runs in two phases. First, under the lock, it updates the stored alerts and collects
        /// clones of their new state into separate lists, then saves once if anything changed.
        /// Second, on a background task outside the lock, it runs actions and raises events from
        /// those clones.
        /// </summary>
        private void TimerOnTick(object sender, EventArgs eventArgs)
        {
            var isAnyAlertFired = false;

            List<Alert> alertsToFire = null;
            List<Alert> alertsToModify = null;
            List<Alert> alertsActiveEnds = null;
            List<Alert> alertsToRemove = null;

            lock (AlertLocker)
            {
                var now = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
                foreach (var alert in Alerts)
                {
                    // One clone, taken after AlertConditionIsDone has updated the alert, goes into
                    // both the fire list and the modify list.
                    if (alert.IsConditionTimeAchieved(now))
                    {
                        alertsToFire ??= new List<Alert>();
                        alertsToModify ??= new List<Alert>();

                        var alertInfo = GetTimeAlertInfo(alert, Config.Instance.Trading.TradeTimeKind, now);
                        AlertConditionIsDone(alert, alertInfo);

                        var alertClone = (Alert)alert.Clone();
                        alertsToFire.Add(alertClone);
                        alertsToModify.Add(alertClone);

                        isAnyAlertFired = true;
                    }
                    
                    // An alert can both fire and expire in the same tick; in that case it appears
                    // twice in alertsToModify.
                    if (alert.IsExpirationAchieved(now))
                    {
                        alertsToModify ??= new List<Alert>();

                        Alert alertBeforeExpiration = null;
                        // For quote alerts, the state before expiration is cloned so
                        // ModifyQuoteAlertUnsafe can compare it with the disabled alert.
                        if (alert.IsQuoteAlert())
                        {
                            alertBeforeExpiration = (Alert)alert.Clone();
                        }
                        AlertExpired(alert);
                        alertsToModify.Add((Alert)alert.Clone());

                        isAnyAlertFired = true;

                        if (alertBeforeExpiration != null)
                        {
                            ModifyQuoteAlertUnsafe(alertBeforeExpiration, alert);
                        }
                    }

                    // When an activation timeout ends, ActivationFinishTime is cleared. The alert
                    // is later reported as modified, and a last-quote request is raised for it.
                    if (alert.IsActivatedTimeoutFinished())
                    {
                        alertsActiveEnds ??= new List<Alert>();

                        AlertActivatedTimeoutFinished(alert);
                        alertsActiveEnds.Add((Alert)alert.Clone());

                        isAnyAlertFired = true;
                    }

                    if (alert.IsEconomicCalendarEventsAchieved())
                    {
                        alertsToFire ??= new List<Alert>();
                        
                        // add events to fire
                        var ecoCalendarEventsAchieved = alert.GetEconomicCalendarEventsAchieved();
                        // Each reached event adds its own clone after being marked done. For
                        // example, two events reached in one tick make the alert appear twice in
                        // alertsToFire, each clone reflecting the events marked so far.
                        foreach (var eventItem in ecoCalendarEventsAchieved)
                        {
                            AlertEconomicCalendarEventIsDone(alert, eventItem);
                            alertsToFire.Add((Alert)alert.Clone());
                        }

                        // After the last event triggers, the alert is disabled and then either
                        // queued for removal or reported as modified, depending on
                        // RemoveOldEconomicCalendarAlerts.
                        if (alert.EconomicCalendarEvents.All(item => item.IsAlertTriggered))
                        {
                            alert.Enable = false;
                            if (Config.Instance.AlertsConfig.RemoveOldEconomicCalendarAlerts)
                            {
                                alertsToRemove ??= new List<Alert>();
                                alertsToRemove.Add(alert);
                            }
                            else
                            {
                                alertsToModify ??= new List<Alert>();
                                alertsToModify.Add((Alert)alert.Clone());
                            }
                        }
                        else
                        {
                            alertsToModify ??= new List<Alert>();
                            alertsToModify.Add((Alert)alert.Clone());
                        }

                        isAnyAlertFired = true;
                    }
                }

                if (alertsToRemove != null)
                {
                    // Deferred until after the loop because removing inside foreach would break
                    // the enumeration.
                    alertsToRemove.ForEach(alert => Alerts.Remove(alert));
                }

                if (isAnyAlertFired)
                {
                    SaveProfile();
                }
            }

            if (isAnyAlertFired)
            {
                // Dispatch order is actions, then modifications, then activation ends, then
                // removals. Removed alerts are live instances no longer in Alerts, and they are
                // cloned just before dispatch.
                Task.Factory.StartNew(() =>
                {
                    if (alertsToFire != null)
                    {
                        foreach (var alert in alertsToFire)
                        {
                            RunAlertAction(alert);
                        }
                    }

                    if (alertsToModify != null)
                    {
                        foreach (var alert in alertsToModify)
                        {
                            DispatchAlertModified(alert);
                        }
                    }

                    if (alertsActiveEnds != null)
                    {
                        foreach (var alert in alertsActiveEnds)
                        {
                            DispatchAlertModified(alert);
                            AlertGetLastQuoteRequestEvent?.Invoke(new AlertEventArgs { Alert = alert });
                        }
                    }

                    if (alertsToRemove != null)
                    {
                        foreach (var alert in alertsToRemove)
                        {
                            DispatchAlertRemoved((Alert)alert.Clone());
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Only disables the alert and writes a log line; callers decide whether to save and
        /// notify.
        /// </summary>
        private void AlertExpired(Alert alert)
        {
            alert.Enable = false;
            LoggerClass.Instance.Info(LogSource.Alert, alert.ToExpiredString(Config.Instance.Trading.TradeTimeKind, Config.Instance.Trading.IsVolumeInLots));
        }

        /// <summary>
        /// Clearing ActivationFinishTime is what ends the activation window for this alert.
        /// </summary>
        private void AlertActivatedTimeoutFinished(Alert alert)
        {
            alert.ActivationFinishTime = null;
        }
    }
}
