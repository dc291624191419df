/*
 * Matches trading events against the shared Alerts collection and updates, fires, disables or
 * removes alerts in response. The events are bulk and single net position reports, execution
 * reports, order list changes, account state, trade notifications and economic calendar items.
 * Each handler matches and changes alerts while holding AlertLocker, calls SaveProfile there when
 * something changed, and collects clones of the affected alerts. DispatchAlertModified,
 * DispatchAlertRemoved and RunAlertAction are called only after the lock is released, on a task
 * from Task.Factory.StartNew, so listeners and alert actions never run under AlertLocker.
 * Config.Instance.AlertsConfig.RemoveOldOrderAlerts decides whether a retired order alert is
 * deleted from the list or only disabled.
 */
using Stateless;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.DataModel.Components
{
    public partial class AlertManager : IQuoteSubscriber
    {
        /// <summary>
        /// Reconciles every net-position order-status alert against a full set of position reports.
        /// A matched alert is refreshed with the report's symbol, volume, settlement price and
        /// side. An unmatched alert is removed or disabled, depending on RemoveOldOrderAlerts. The
        /// caller does not wait, because all the work runs on a background task.
        /// </summary>
        public void OnMassNetPositionReportEvent(MassNetPositionReportEventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                // Blocks the background task until _alertsInitialized is signalled, so the reports
                // are matched against a loaded alert list rather than an empty or partly built
                // one.
                _alertsInitialized.WaitOne();

                // The removal list holds live entries, so they can be taken out of Alerts after
                // the loop. The two cloned lists hold what is dispatched once the lock is
                // released.
                List<Alert> alertsToRemove = null;
                List<Alert> alertsToRemoveCloned = null;
                List<Alert> alertsToUpdateCloned = null;

                lock (AlertLocker)
                {
                    // A null or empty report set changes nothing. No alert is disabled or removed
                    // just because the event carried no positions.
                    if (e != null && e.Positions != null && e.Positions.Any())
                    {
                        foreach (var alert in Alerts)
                        {
                            if (alert.AlertType == AlertType.OrderStatus && alert.OrderType == AlertOrderType.NetPosition)
                            {
                                // The first match compares the report's own symbol UniqueName with
                                // the UniqueName stored on the alert.
                                var position = e.Positions.FirstOrDefault(report => report?.Position != null && report.Position.Symbol?.UniqueName == alert.OrderSymbol?.UniqueName);
                                if (position == null)
                                {
                                    // The fallback resolves the report symbol through
                                    // _symbolsDataStorage, or uses the report's own symbol if the
                                    // storage has none. It then compares that symbol's DisplayName
                                    // against the alert's UniqueName. For example, an alert saved
                                    // with "EURUSD" still matches a report whose stored symbol has
                                    // UniqueName "EURUSD.x" and DisplayName "EURUSD".
                                    position = e.Positions.FirstOrDefault(report => {
                                        var currSymbol = _symbolsDataStorage.Get(report?.Position?.Symbol?.UniqueName) ?? report?.Position?.Symbol;
                                        return currSymbol?.DisplayName == alert.OrderSymbol?.UniqueName;
                                    });
                                }

                                if (position != null)
                                {
                                    //position exists. send update of alert
                                    if (alertsToUpdateCloned == null)
                                    {
                                        alertsToUpdateCloned = new List<Alert>();
                                    }

                                    // The alert prefers the stored symbol instance from
                                    // _symbolsDataStorage over the one carried in the report, the
                                    // same order used in the fallback match.
                                    var symbol = _symbolsDataStorage.Get(position.Position.Symbol?.UniqueName) ?? position.Position.Symbol;

                                    // A zero volume clears the side to an empty string, so a flat
                                    // position shows no Buy or Sell label. A volume of 3 passes
                                    // the side's ToString() instead.
                                    alert.UpdateAlertOrder(symbol, (decimal)position.Position.Volume, (decimal?)position.Position.SettlementPrice, position.Position.Volume == 0 ? string.Empty : position.Position.Side.ToString());
                                    alertsToUpdateCloned.Add((Alert)alert.Clone());
                                }
                                else
                                {
                                    //position not exists
                                    if (Config.Instance.AlertsConfig.RemoveOldOrderAlerts)
                                    {
                                        // The alert cannot be removed here because the foreach is
                                        // still enumerating Alerts. It is queued and removed after
                                        // the loop.
                                        if (alertsToRemove == null)
                                        {
                                            alertsToRemove = new List<Alert>();
                                        }
                                        alertsToRemove.Add(alert);
                                    }
                                    else
                                    {
                                        if (alertsToUpdateCloned == null)
                                        {
                                            alertsToUpdateCloned = new List<Alert>();
                                        }
                                        // With RemoveOldOrderAlerts off, the alert stays in the
                                        // list in a disabled state and is announced as modified
                                        // rather than removed.
                                        DisableAlert(alert);
                                        alertsToUpdateCloned.Add((Alert)alert.Clone());
                                    }
                                }
                            }
                        }

                        // When anything is removed, SaveProfile is called in this branch. That
                        // also persists any updates made in the same pass, which is why the update
                        // branch is an else.
                        if (alertsToRemove != null)
                        {
                            alertsToRemoveCloned = new List<Alert>();
                            alertsToRemove.ForEach(a =>
                            {
                                Alerts.Remove(a);
                                alertsToRemoveCloned.Add((Alert)a.Clone());
                            });
                            SaveProfile();
                        }
                        else if (alertsToUpdateCloned != null)
                        {
                            SaveProfile();
                        }
                    }
                }

                // Listeners are notified only after AlertLocker is released, and they receive the
                // clones taken under the lock rather than the live entries. Removals are
                // dispatched before modifications.
                if (alertsToRemoveCloned != null)
                {
                    alertsToRemoveCloned.ForEach(a => DispatchAlertRemoved(a));
                }
                if (alertsToUpdateCloned != null)
                {
                    alertsToUpdateCloned.ForEach(a => DispatchAlertModified(a));
                }
            });
        }

        /// <summary>
        /// Handles one execution report on the caller's thread. Every alert whose order condition
        /// the report meets is refreshed from the order, marked done with the report details, and
        /// then announced and run on a background task.
        /// </summary>
        public void OnExecutionReportEvent(ExecutionReport executionReport)
        {
            if(executionReport == null) return;
            Order order = executionReport.Order;
            // An order id of 0 is treated as no order, so such a report never reaches the alert
            // loop.
            if (order == null || order.OrderId == 0)
                return;

            // Report statuses that Alert.IsAlertReportStatus rejects are dropped before the lock
            // is taken, so irrelevant reports never contend for AlertLocker.
            if (!Alert.IsAlertReportStatus(executionReport))
                return;
            
            List<Alert> alertsToFire = null;
            lock (AlertLocker)
            {
                foreach (Alert alert in Alerts)
                {
                    if (alert.IsOrderConditionAchieved(executionReport))
                    {
                        if (alertsToFire == null)
                            alertsToFire = new List<Alert>();

                        // For a StopLimit order the alert records the stop price as its price.
                        // Every other order type records the order's Price. For example, a
                        // StopLimit with stop 1.1050 and limit 1.1060 is stored as 1.1050.
                        alert.UpdateAlertOrder(order.Symbol, order.Amount,
                            order.Type == OrderType.StopLimit ? order.StopPrice : order.Price, null);

                        var info = GetExecutionReportAlertInfo(executionReport);
                        // AlertConditionIsDone runs under the lock before cloning, so each clone
                        // already carries the fired state and the execution details.
                        AlertConditionIsDone(alert, info);
                        alertsToFire.Add((Alert) alert.Clone());
                    }
                }

                if (alertsToFire != null)
                {
                    SaveProfile();
                }
            }

            if (alertsToFire != null)
            {
                // For each fired alert, listeners see the modified state before its action runs.
                Task.Factory.StartNew(() =>
                {
                    foreach (Alert alert in alertsToFire)
                    {
                        DispatchAlertModified(alert);
                        RunAlertAction(alert);
                    }
                });
            }
        }

        /// <summary>
        /// Applies batches of account order changes to order-status alerts, matching them by
        /// OrderId. Null entries in the batch are skipped. Each batch entry takes its own lock and
        /// starts its own dispatch task, so alerts changed by an earlier entry are saved and
        /// announced before a later entry is examined.
        /// </summary>
        public void OnAccountOrdersUpdatedEvent(List<ItemsUpdatedEventArgs<Order>> lstArgs)
        {
            foreach (var args in lstArgs)
            {
                if (args == null) continue;

                switch (args.Action)
                {
                    case UpdateAction.Add:
                        {
                            // The "cloned" lists reach the background tasks. alertsToRemove holds
                            // live entries for the deferred removal or disabling.
                            List<Alert> alertsToRemoveOrDisableCloned = null;
                            List<Alert> alertsToUpdateCloned = null;
                            lock (AlertLocker)
                            {
                                List<Alert> alertsToRemove = null;


                                foreach (var order in args.NewItems)
                                {
                                    foreach (var alert in Alerts)
                                    {
                                        if (alert.AlertType == AlertType.OrderStatus)
                                        {

                                            if (alert.OrderId == order.OrderId)
                                            {
                                                // An order that is no longer pending while its alert
                                                // still tracks a pending order means the pending
                                                // order has turned into a position. The pending
                                                // alert is retired, not updated.
                                                if (!order.IsPending && alert.OrderType == AlertOrderType.PendingOrder)
                                                {
                                                    //pending alert is converted into position alert by server. dispatch - remove pending alert when convert. add it to updated list
                                                    if (alertsToRemove == null)
                                                    {
                                                        alertsToRemove = new List<Alert>();
                                                    }
                                                    alertsToRemove.Add(alert);
                                                }

                                                // This update test and the retirement test above
                                                // cannot both hold for one alert. The retirement
                                                // test needs a PendingOrder alert with a non-pending
                                                // order, while this one needs either a pending order
                                                // or a Position alert. So a retired alert never also
                                                // appears in the update list.
                                                if ((order.IsPending && alert.OrderType == AlertOrderType.PendingOrder)
                                                    || (order.IsPosition && alert.OrderType == AlertOrderType.Position))
                                                {
                                                    if (alertsToUpdateCloned == null)
                                                    {
                                                        alertsToUpdateCloned = new List<Alert>();
                                                    }

                                                    // The price follows the same rule as for execution
                                                    // reports: StopPrice for StopLimit orders, otherwise
                                                    // Price.
                                                    alert.UpdateAlertOrder(order.Symbol, order.Amount,
                                                        order.Type == OrderType.StopLimit
                                                            ? order.StopPrice
                                                            : order.Price, null);
                                                    alertsToUpdateCloned.Add((Alert) alert.Clone());
                                                }
                                            }
                                        }
                                    }
                                }

                                // The profile is saved once per batch entry, and only when some
                                // alert was updated, removed or disabled.
                                if (alertsToUpdateCloned != null || alertsToRemove != null)
                                {
                                    if (alertsToRemove != null)
                                    {
                                        alertsToRemoveOrDisableCloned = new List<Alert>();
                                        // The setting decides between deleting the retired alerts
                                        // from Alerts and keeping them disabled. Either way a
                                        // clone is kept for notification.
                                        if (Config.Instance.AlertsConfig.RemoveOldOrderAlerts)
                                        {
                                            alertsToRemove.ForEach(a =>
                                            {
                                                Alerts.Remove(a);
                                                alertsToRemoveOrDisableCloned.Add((Alert)a.Clone());
                                            });
                                        }
                                        else
                                        {
                                            alertsToRemove.ForEach(a =>
                                            {
                                                DisableAlert(a);
                                                alertsToRemoveOrDisableCloned.Add((Alert)a.Clone());
                                            });
                                        }
                                    }
                                    SaveProfile();
                                }

                            }

                            // Updates and retirements are dispatched on separate tasks, so the
                            // code imposes no order between the two kinds of notification.
                            if (alertsToUpdateCloned != null)
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    alertsToUpdateCloned.ForEach((e) => DispatchAlertModified(e));
                                });
                            }

                            if (alertsToRemoveOrDisableCloned != null)
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    // The setting is read again here to choose the notification.
                                    // Deleted alerts are announced as removed, and disabled ones
                                    // as modified.
                                    if (Config.Instance.AlertsConfig.RemoveOldOrderAlerts)
                                    {
                                        alertsToRemoveOrDisableCloned.ForEach((e) => DispatchAlertRemoved(e));
                                    }
                                    else
                                    {
                                        alertsToRemoveOrDisableCloned.ForEach((e) => DispatchAlertModified(e));
                                    }
                                });
                            }


                        }
                        break;

                    // A removed order retires every order-status alert with the same OrderId whose
                    // kind matches the order: a pending order for a PendingOrder alert, or a
                    // position for a Position alert.
                    case UpdateAction.Remove:
                        {
                            List<Alert> alertsToRemoveOrDisable = null;
                            List<Alert> alertsToRemoveOrDisableCloned = null;

                            lock (AlertLocker)
                            {
                                foreach (var order in args.OldItems)
                                {
                                    foreach (var alert in Alerts)
                                    {
                                        if (alert.AlertType == AlertType.OrderStatus)
                                        {
                                            if (alert.OrderId == order.OrderId)
                                            {
                                                if ((order.IsPending && alert.OrderType == AlertOrderType.PendingOrder) ||
                                                    (order.IsPosition && alert.OrderType == AlertOrderType.Position))
                                                {
                                                    if (alertsToRemoveOrDisable == null)
                                                    {
                                                        alertsToRemoveOrDisable = new List<Alert>();
                                                    }
                                                    alertsToRemoveOrDisable.Add(alert);
                                                }
                                            }
                                        }
                                    }
                                }

                                // Retirement is deferred until after both loops, because removing
                                // from Alerts inside the foreach would change the collection being
                                // enumerated.
                                if (alertsToRemoveOrDisable != null)
                                {
                                    alertsToRemoveOrDisableCloned = new List<Alert>();
                                    if (Config.Instance.AlertsConfig.RemoveOldOrderAlerts)
                                    {
                                        alertsToRemoveOrDisable.ForEach(a =>
                                        {
                                            Alerts.Remove(a);
                                            alertsToRemoveOrDisableCloned.Add((Alert)a.Clone());
                                        });
                                    }
                                    else
                                    {
                                        alertsToRemoveOrDisable.ForEach(a =>
                                        {
                                            DisableAlert(a);
                                            alertsToRemoveOrDisableCloned.Add((Alert)a.Clone());
                                        });
                                    }
                                    SaveProfile();
                                }
                            }
                            if (alertsToRemoveOrDisableCloned != null)
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    if (Config.Instance.AlertsConfig.RemoveOldOrderAlerts)
                                    {
                                        alertsToRemoveOrDisableCloned.ForEach((e) => DispatchAlertRemoved(e));
                                    }
                                    else
                                    {
                                        alertsToRemoveOrDisableCloned.ForEach((e) => DispatchAlertModified(e));
                                    }
                                });
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Handles a single net position change. An add refreshes every alert that IsOrderEqual
        /// matches and may fire some of them. A remove may fire some matching alerts and then
        /// retires all of them. A missing report, position or symbol ends the call before the lock
        /// is taken.
        /// </summary>
        public void OnNetPositionsUpdatedEvent(NetPositionsUpdatedEventArgs e)
        {
            if(e == null || e.Report == null)
                return;

            var netPosition = e.Report.Position;
            if (netPosition?.Symbol == null)
                return;

            List<Alert> alertsToFireCloned = null;
            List<Alert> alertsToUpdateCloned = null;
            List<Alert> alertsToRemoveOrDisable = null;
            List<Alert> alertsToRemoveOrDisableCloned = null;

            switch (e.Action)
            {
                case UpdateAction.Add:
                    lock (AlertLocker)
                    {
                        foreach (var alert in Alerts)
                        {
                            if (alert.IsOrderEqual(netPosition))
                            {
                                if (alertsToUpdateCloned == null)
                                {
                                    alertsToUpdateCloned = new List<Alert>();
                                }

                                // Every matching alert is refreshed, whether or not it fires. A
                                // zero volume clears the side, as in the mass report handler.
                                alert.UpdateAlertOrder(netPosition.Symbol, (decimal) netPosition.Volume,
                                    (decimal?) netPosition.SettlementPrice,
                                    netPosition.Volume == 0 ? string.Empty : netPosition.Side.ToString());

                                //fire only already exists position
                                if (e.Report.PosReportType == PosReportType.ModifyPosition ||
                                    e.Report.PosReportType == PosReportType.Login ||
                                    e.Report.PosReportType == PosReportType.Response)
                                {
                                    // On an add, only the AnyModification and OrderPositionModified
                                    // conditions can fire, and only for report types that describe a position
                                    // that already existed.
                                    if (alert.OrderCondition ==
                                        AlertOrderCondition.AnyModification ||
                                        alert.OrderCondition ==
                                        AlertOrderCondition.OrderPositionModified)
                                    {
                                        if (alertsToFireCloned == null)
                                        {
                                            alertsToFireCloned = new List<Alert>();
                                        }

                                        // GetNetPositionAlertInfo builds the fired details from
                                        // the whole event, so every alert fired by this event gets
                                        // information from the same report.
                                        var info = GetNetPositionAlertInfo(e);
                                        AlertConditionIsDone(alert, info);
                                        alertsToFireCloned.Add((Alert) alert.Clone());
                                    }
                                }

                                // A fired alert is cloned a second time here, after it was marked
                                // done. So it appears in both lists and is both run and announced
                                // as modified.
                                alertsToUpdateCloned.Add((Alert) alert.Clone());
                            }
                        }

                        if (alertsToUpdateCloned != null)
                        {
                            SaveProfile();
                        }
                    }

                    // Unlike the execution and account handlers, actions for fired alerts run
                    // before any modification is dispatched.
                    if (alertsToFireCloned != null || alertsToUpdateCloned != null)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            if (alertsToFireCloned != null)
                                alertsToFireCloned.ForEach(a => RunAlertAction(a));
                            if (alertsToUpdateCloned != null)
                                alertsToUpdateCloned.ForEach(a => DispatchAlertModified(a));
                        });
                    }

                    break;
                // A removed position fires AnyModification and OrderPositionClosed alerts on
                // Replace, Status, Close or NewTrade reports. Every matching alert is then retired, whether or not it fired.
                case UpdateAction.Remove:

                    // Retirement follows RemoveOldOrderAlerts, in the same pattern as the order
                    // removal case.
                    lock (AlertLocker)
                    {
                        foreach (var alert in Alerts)
                        {
                            if (alert.IsOrderEqual(netPosition))
                            {
                                if (alertsToRemoveOrDisable == null)
                                {
                                    alertsToRemoveOrDisable = new List<Alert>();
                                }

                                // The set of report types here differs from the add case. Close
                                // and create count as firing events only when a position is
                                // removed.
                                if (e.Report.PosReportType == PosReportType.ModifyPosition ||
                                    e.Report.PosReportType == PosReportType.Login ||
                                    e.Report.PosReportType == PosReportType.ClosePosition ||
                                    e.Report.PosReportType == PosReportType.CreatePosition)
                                {
                                    if (alert.OrderCondition ==
                                        AlertOrderCondition.AnyModification ||
                                        alert.OrderCondition == AlertOrderCondition.OrderPositionClosed)
                                    {
                                        if (alertsToFireCloned == null)
                                        {
                                            alertsToFireCloned = new List<Alert>();
                                        }

                                        var info = GetNetPositionAlertInfo(e);
                                        AlertConditionIsDone(alert, info);
                                        alertsToFireCloned.Add((Alert) alert.Clone());
                                    }
                                }

                                // The alert is queued for retirement after the firing check, so a
                                // fired alert is marked done first and then deleted or disabled.
                                alertsToRemoveOrDisable.Add(alert);
                            }
                        }

                        if (alertsToRemoveOrDisable != null)
                        {
                            alertsToRemoveOrDisableCloned = new List<Alert>();
                            if (Config.Instance.AlertsConfig.RemoveOldOrderAlerts)
                            {
                                alertsToRemoveOrDisable.ForEach(a =>
                                {
                                    Alerts.Remove(a);
                                    alertsToRemoveOrDisableCloned.Add((Alert) a.Clone());
                                });
                            }
                            else
                            {
                                alertsToRemoveOrDisable.ForEach(a =>
                                {
                                    DisableAlert(a);
                                    alertsToRemoveOrDisableCloned.Add((Alert) a.Clone());
                                });
                            }

                            SaveProfile();
                        }
                    }

                    // Fired actions run first, then the retirement notifications. The kind of
                    // notification is chosen by reading RemoveOldOrderAlerts again.
                    if (alertsToFireCloned != null || alertsToRemoveOrDisableCloned != null)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            if (alertsToFireCloned != null)
                                alertsToFireCloned.ForEach(a => RunAlertAction(a));

                            if (alertsToRemoveOrDisableCloned != null)
                            {
                                if (Config.Instance.AlertsConfig.RemoveOldOrderAlerts)
                                    alertsToRemoveOrDisableCloned.ForEach(a => DispatchAlertRemoved(a));
                                else                                
                                    alertsToRemoveOrDisableCloned.ForEach(a => DispatchAlertModified(a));
                            }
                        });
                    }

                    break;
            }
        }

        /// <summary>
        /// Evaluates margin level and equity alerts against a new account state. It also keeps the
        /// currency precision stored on equity alerts in step with the account's deposit currency
        /// precision, so they are saved and redisplayed when it changes.
        /// </summary>
        public void OnAccountStateInfoEvent(AccountStateInfoEventArgs e)
        {
            if (e == null || e.AccountState == null)
                return;

            List<Alert> alertsToFire = null;
            List<Alert> alertsToModify = null;

            lock (AlertLocker)
            {
                // While _isAccountStateInfoRequired is false, account state events are ignored.
                // The flag is read under AlertLocker.
                if (!_isAccountStateInfoRequired)
                    return;

                double marginLevel;
                double equity;
                int curPrecission;
                bool isFullCalculation;

                // Any exception thrown while reading the account state values ends the call
                // silently, with no alert changed.
                try
                {
                    marginLevel = e.AccountState.MarginLevel;
                    equity = e.AccountState.Equity;
                    curPrecission = e.AccountState.DepoCurrencyPrecision;
                    isFullCalculation = e.AccountState.IsCalculatedSuccessfully;
                }
                catch
                {
                    return;
                }

                // The timestamp is taken lazily on the first fired alert and then reused, so all
                // alerts fired by one event share the same time. No clock read happens when
                // nothing fires.
                DateTime? now = null;

                foreach (var alert in Alerts)
                {
                    // Alerts fire only when the account calculation succeeded. If it did not, the
                    // short-circuit skips both condition checks and only the precision sync below
                    // can apply.
                    if (isFullCalculation && (alert.IsMarginLevelConditionAchieved(marginLevel) || alert.IsEquityConditionAchieved(equity)))
                    {
                        if (alertsToFire == null)
                            alertsToFire = new List<Alert>();

                        if (now == null)
                            now = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);

                        // The precision is set before the info is built and the alert is cloned,
                        // so the fired clone carries the current precision.
                        alert.DepoCurrencyPrecision = curPrecission;
                        var info = GetAccountStateAlertInfo(alert, GetAccountInfoCallBack?.Invoke(), now.Value);
                        AlertConditionIsDone(alert, info);
                        alertsToFire.Add((Alert)alert.Clone());
                    }
                    else if (alert.IsEquityAlert() && alert.DepoCurrencyPrecision != curPrecission)
                    {
                        if (alertsToModify == null)
                            alertsToModify = new List<Alert>();

                        alert.DepoCurrencyPrecision = curPrecission;
                        alertsToModify.Add((Alert)alert.Clone());
                    }
                }

                // A precision change alone is enough to save the profile and announce the alert.
                if (alertsToFire != null || alertsToModify != null)
                {
                    SaveProfile();
                }
            }

            if (alertsToFire != null || alertsToModify != null)
            {
                Task.Factory.StartNew(() =>
                {
                    if (alertsToFire != null)
                    {
                        foreach (Alert alert in alertsToFire)
                        {
                            DispatchAlertModified(alert); 
                            
                            RunAlertAction(alert);
                        }
                    }
                    if (alertsToModify != null)
                    {
                        foreach (Alert alert in alertsToModify)
                        {
                            DispatchAlertModified(alert);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Fires account-state notification alerts for a trade notification type. Types that
        /// Alert.IsAlertNotificationType rejects return before the lock is taken.
        /// </summary>
        public void OnTradeNotificationEvent(NotificationType notificationType)
        {
            if(!Alert.IsAlertNotificationType(notificationType))
                return;

            List<Alert> alertsToFire = null;

            lock (AlertLocker)
            {
                // One timestamp is taken per event under the lock and used for every alert fired
                // by it. It is read even when no alert ends up firing.
                var now = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);

                foreach (Alert alert in Alerts)
                {
                    if (alert.IsAccountStateNotificationAchieved(notificationType))
                    {
                        if (alertsToFire == null)
                            alertsToFire = new List<Alert>();

                        // The details come from the notification type, the result of
                        // GetAccountInfoCallBack (null when no callback is set), and the shared
                        // timestamp. So alerts fired together get equivalent information.
                        var info = GetMarginLevelStateAlertInfo(notificationType, GetAccountInfoCallBack?.Invoke(), now);
                        AlertConditionIsDone(alert, info);
                        alertsToFire.Add((Alert)alert.Clone());
                    }
                }

                if (alertsToFire != null)
                {
                    SaveProfile();
                }
            }

            if (alertsToFire != null)
            {
                Task.Factory.StartNew(() =>
                {
                    foreach (Alert alert in alertsToFire)
                    {
                        DispatchAlertModified(alert);
                        RunAlertAction(alert);
                    }
                });
            }
        }

        /// <summary>
        /// Fires every alert whose economic calendar condition matches the given event item. A null
        /// item is ignored.
        /// </summary>
        public void OnEconomicCalendarEvent(EconomicCalendarItem eventItem)
        {
            if (eventItem == null)
                return;

            List<Alert> alertsToFire = null;

            lock (AlertLocker)
            {
                foreach (Alert alert in Alerts)
                {
                    if (alert.IsEconomicCalendarConditionAchieved(eventItem))
                    {
                        if(alertsToFire == null)
                            alertsToFire = new List<Alert>();

                        // The event's own UTC time is converted to the configured trade time kind.
                        // The current trade time is used only when the item has no UTC time. For
                        // example, an item at 12:30 UTC is reported at 12:30 expressed in
                        // TradeTimeKind, not at the moment it was received.
                        var dt = eventItem.DateTimeInUtc?.UtcToTimeKind(Config.Instance.Trading.TradeTimeKind) ?? TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
                        var info = GetEconomicCalendarEventAlertInfo(alert, eventItem, dt);
                        AlertConditionIsDone(alert, info);
                        alertsToFire.Add((Alert) alert.Clone());
                    }
                }

                if (alertsToFire != null)
                {
                    SaveProfile();
                }
            }

            if (alertsToFire != null)
            {
                // For each fired alert, the modification is dispatched before its action runs, as
                // in the other firing handlers.
                Task.Factory.StartNew(() =>
                {
                    foreach (Alert alert in alertsToFire)
                    {
                        DispatchAlertModified(alert);
                        RunAlertAction(alert);
                    }
                });
            }
        }
    }
}
