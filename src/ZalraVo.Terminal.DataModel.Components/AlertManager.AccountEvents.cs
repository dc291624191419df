/*
 * Turns account events into firings of matching enabled account-change alerts, and keeps quote
 * alerts' display symbol names in step with the symbol storage. OnAccountInfoEvent,
 * OnAccountBlocked and OnBalanceNotification each build a predicate and an info factory and pass
 * them to RunAlertsByPredicate. That method marks matches done and clones them under AlertLocker,
 * then dispatches and runs their actions on a background task. UpdateDisplaySymbolProperties
 * follows the same lock-then-dispatch pattern over the shared Alerts list.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Web;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.DataModel.Components
{
    public partial class AlertManager : IQuoteSubscriber
    {
        /// <summary>
        /// Acts only when a previous snapshot exists for the same account id. Status, leverage and
        /// registration data are checked independently, so one call can fire up to three alert
        /// groups.
        /// </summary>
        public void OnAccountInfoEvent(AccountInfo prevAccInfo, AccountInfo accInfo)
        {
            if (prevAccInfo != null && prevAccInfo.AccountId == accInfo.AccountId)
            {
                // Taken once so every alert fired by this event carries the same timestamp.
                var now = Common.TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);

                if (prevAccInfo.IsReadOnly != accInfo.IsReadOnly)
                {
                    // Both sides are mapped to localized text so the alert shows readable old and
                    // new states rather than booleans.
                    string prevStatus = prevAccInfo.IsReadOnly ? LocalizeDictionary.GetLocalizedString("Strings", "readOnlyAccountStatus") : LocalizeDictionary.GetLocalizedString("Strings", "notReadOnlyAccountStatus");
                    string newStatus = accInfo.IsReadOnly ? LocalizeDictionary.GetLocalizedString("Strings", "readOnlyAccountStatus") : LocalizeDictionary.GetLocalizedString("Strings", "notReadOnlyAccountStatus");

                    RunAlertsByPredicate(a => a.Enable && a.AlertType == AlertType.AccountChange && a.AlertAccountChange == AlertAccountChange.Status,
                                         a => GetAccountStatusCahngeAlertInfo(accInfo, _loginInfo, prevStatus, newStatus, now));
                }

                if (prevAccInfo.Leverage != accInfo.Leverage)
                {
                    // A leverage of 100 becomes "1:100".
                    string prevLeverage = $"1:{prevAccInfo.Leverage}";
                    string newLeverage = $"1:{accInfo.Leverage}";

                    RunAlertsByPredicate(a => a.Enable && a.AlertType == AlertType.AccountChange && a.AlertAccountChange == AlertAccountChange.Leverage,
                                         a => GetAccountLeverageChangeAlertInfo(accInfo, _loginInfo, prevLeverage, newLeverage, now));
                }
                // A difference in any of these ten fields fires one registration-data alert group;
                // which field changed is not passed on.
                if (prevAccInfo.Name != accInfo.Name || prevAccInfo.Comment != accInfo.Comment || prevAccInfo.Email != accInfo.Email || prevAccInfo.FirstName != accInfo.FirstName ||
                    prevAccInfo.LastName != accInfo.LastName || prevAccInfo.Phone != accInfo.Phone || prevAccInfo.Country != accInfo.Country || prevAccInfo.City != accInfo.City ||
                    prevAccInfo.Address != accInfo.Address || prevAccInfo.ZipCode != accInfo.ZipCode)
                {
                    RunAlertsByPredicate(a => a.Enable && a.AlertType == AlertType.AccountChange && a.AlertAccountChange == AlertAccountChange.RegistrationData,
                                         a => GetAccountRegistrationDataChangeAlertInfo(accInfo, _loginInfo, now));
                }
            }
        }

        /// <summary>
        /// The previous status is read-only text when the current account info says so, otherwise
        /// not-blocked text. The new status is always blocked text.
        /// </summary>
        public void OnAccountBlocked()
        {
            var accInfo = GetAccountInfoCallBack?.Invoke();
            string prevStatus = accInfo != null && accInfo.IsReadOnly ? LocalizeDictionary.GetLocalizedString("Strings", "readOnlyAccountStatus") : LocalizeDictionary.GetLocalizedString("Strings", "notBlockedAccountStatus");
            string newStatus = LocalizeDictionary.GetLocalizedString("Strings", "blockedAccountStatus");

            RunAlertsByPredicate(a => a.Enable && a.AlertType == AlertType.AccountChange && a.AlertAccountChange == AlertAccountChange.Status,
                                 a => GetAccountStatusCahngeAlertInfo(GetAccountInfoCallBack?.Invoke(), _loginInfo, prevStatus, newStatus, Common.TimeCommon.Now(Config.Instance.Trading.TradeTimeKind)));
        }
        /// <summary>
        /// Every balance notification fires the enabled no-trading-operation alerts; the
        /// notification content is not filtered here.
        /// </summary>
        public void OnBalanceNotification(BalanceNotification bn)
        {
            var now = Common.TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);

            RunAlertsByPredicate(a => a.Enable && a.AlertType == AlertType.AccountChange && a.AlertAccountChange == AlertAccountChange.NoTradingOperation,
                                 a => GetBalanceNotificationAlertInfo(bn, GetAccountInfoCallBack?.Invoke(), _loginInfo, now));
        }

        /// <summary>
        /// Under AlertLocker, each match is marked done with its factory info, or null when no
        /// factory is given, and then cloned. The list is created only on the first match, so no
        /// task starts when nothing matched.
        /// </summary>
        private void RunAlertsByPredicate(Func<Alert, bool> predicate, Func<Alert, TriggeredAlertInfo> alertInfoFactory)
        {
            lock (AlertLocker)
            {
                List<Alert> alertsToFire = null;

                foreach (var alert in Alerts.Where(predicate))
                {
                    if (alertsToFire == null)
                    {
                        alertsToFire = new List<Alert>();
                    }

                    AlertConditionIsDone(alert, alertInfoFactory?.Invoke(alert));
                    // Cloning after marking captures the fired state, so the background work does
                    // not read the shared alert while other threads change it.
                    var alertToFire = (Alert)alert.Clone();
                    alertsToFire.Add(alertToFire);
                }

                if (alertsToFire != null)
                {
                    // Dispatch and action run outside the lock, one alert after another, so slow
                    // actions do not block callers holding AlertLocker.
                    Task.Factory.StartNew(() =>
                    {
                        foreach (var alert in alertsToFire)
                        {
                            DispatchAlertModified(alert);
                            RunAlertAction(alert);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Only quote alerts whose symbol is found and whose display name differs are updated in
        /// place. An unknown symbol leaves the alert unchanged.
        /// </summary>
        private void UpdateDisplaySymbolProperties()
        {
            List<Alert> alertsToUpdateCloned = null;

            lock (AlertLocker)
            {
                foreach (var alert in Alerts)
                {
                    if (alert.IsQuoteAlert())
                    {
                        var symbol = _symbolsDataStorage.Get(alert.UniqueSymbolName, false);
                        if (symbol != null && alert.DisplaySymbolName != symbol.DisplayName)
                        {
                            if (alertsToUpdateCloned == null)
                            {
                                alertsToUpdateCloned = new List<Alert>();
                            }

                            alert.DisplaySymbolName = symbol.DisplayName;

                            var alertCloned = (Alert)alert.Clone();
                            alertsToUpdateCloned.Add(alertCloned);
                        }
                    }
                }

                if (alertsToUpdateCloned != null)
                {
                    // The profile is saved once per pass, and only if at least one alert changed.
                    SaveProfile();
                }
            }

            if (alertsToUpdateCloned != null)
            {
                // Change notifications are sent from clones after the lock is released.
                Task.Factory.StartNew(() =>
                {
                    alertsToUpdateCloned.ForEach(a => DispatchAlertModified(a));
                });
            }
        }
    }
}
