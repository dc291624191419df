/*
 * Handles alerts tied to chart indicators: it fires them when a chart reports their condition met,
 * removes them when their indicator or chart goes away, remaps indicator guids, updates chart
 * titles and window ids, and prunes alerts whose indicator no longer exists in a profile. It also
 * builds sample trigger info for every alert type from current market and account data. Most
 * methods follow one pattern: they read or change Alerts while holding AlertLocker, collect the
 * affected alerts, and then dispatch notifications or run actions on a pool task after the lock is
 * released.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Profiles;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.DataModel.Components
{
    public partial class AlertManager : IQuoteSubscriber
    {
        /// <summary>
        /// Guids that match no alert, and alerts that are disabled or already activated, are
        /// skipped. If any alert fired, the profile is saved once while the lock is still held.
        /// Change notifications and alert actions run later on a pool task.
        /// </summary>
        public void ChartIndicatorAlertAchieved(List<string> alertGuids)
        {
            List<Alert> alertsToFire = new List<Alert>();
            lock (AlertLocker)
            {
                // One timestamp, in the configured trade time kind, is shared by every alert in
                // the batch.
                var now = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
                foreach (var guid in alertGuids)
                {
                    // The first alert with this guid wins; the lookup is a linear scan for each
                    // guid.
                    var alert = Alerts.FirstOrDefault(a => a.AlertGuid == guid);
                    if (alert is not null && alert.IsEnableAndNotActivated)
                    {
                        var info = GetChartIndicatorChangeAlertInfo(alert, now);
                        // The condition is marked done before cloning, so the clone passed to the
                        // task carries the post-trigger state.
                        AlertConditionIsDone(alert, info);
                        alertsToFire.Add(alert.Clone() as Alert);
                    }
                }
                if (alertsToFire.Count > 0)
                    SaveProfile();
            }

            // This runs outside the lock so that modified handlers and alert actions do not run
            // while AlertLocker is held, and the caller does not wait for them.
            if (alertsToFire.Count > 0)
                Task.Factory.StartNew(() =>
                {
                    foreach (var alert in alertsToFire)
                    {
                        DispatchAlertModified(alert);
                        RunAlertAction(alert);
                    }
                });
        }

        /// <summary>
        /// Only clones are collected under the lock. The removal itself happens later through
        /// RemoveAlert on a pool task, so matching alerts stay in Alerts until that task runs.
        /// </summary>
        public void RemoveChartIndicatorAlertsByIndicatorGuid(string indicatorGuid)
        {
            List<Alert> alertsToRemove = new List<Alert>();
            lock (AlertLocker)
            {
                foreach (var alert in Alerts)
                {
                    if (alert.AlertChartIndicatorChange is not null && alert.AlertChartIndicatorChange.IndicatorGuid == indicatorGuid)
                        alertsToRemove.Add(alert.Clone() as Alert);
                }
            }
            if (alertsToRemove.Count > 0)
                Task.Factory.StartNew(() =>
                {
                    foreach (var alert in alertsToRemove)
                    {
                        RemoveAlert(alert);
                    }
                });
        }

        /// <summary>
        /// Matching is by chart name alone, so alerts for every indicator on that chart are
        /// removed. As above, removal is deferred to RemoveAlert on a pool task.
        /// </summary>
        public void RemoveChartIndicatorAlertsByChartName(string chartName)
        {
            List<Alert> alertsToRemove = new List<Alert>();
            lock (AlertLocker)
            {
                foreach (var alert in Alerts)
                {
                    if (alert.AlertChartIndicatorChange is not null && alert.AlertChartIndicatorChange.ChartName == chartName)
                        alertsToRemove.Add(alert.Clone() as Alert);
                }
            }
            if (alertsToRemove.Count > 0)
                Task.Factory.StartNew(() =>
                {
                    foreach (var alert in alertsToRemove)
                    {
                        RemoveAlert(alert);
                    }
                });
        }

        /// <summary>
        /// Remaps both the live Alerts and the stored alert profiles. For example, with mapping
        /// {"a" to "b"}, an alert on this chart with IndicatorGuid "a" becomes "b". A guid missing
        /// from the mapping is left unchanged. Null guids are skipped before the lookup.
        /// </summary>
        public void UpdateChartIndicatorGuids(string chartName, IReadOnlyDictionary<string, string> oldToNewGuidMapping)
        {
            List<Alert> alertsToModify = new List<Alert>();
            lock (AlertLocker)
            {
                foreach (var alert in Alerts)
                {
                    if (alert.AlertChartIndicatorChange is not null && alert.AlertChartIndicatorChange.ChartName == chartName && alert.AlertChartIndicatorChange.IndicatorGuid is not null && oldToNewGuidMapping.TryGetValue(alert.AlertChartIndicatorChange.IndicatorGuid, out string newGuid))
                    {
                        alert.AlertChartIndicatorChange.IndicatorGuid = newGuid;
                        alertsToModify.Add(alert);
                    }
                }

                // Applies the same filter to a profile's stored alert list and reports whether it
                // changed anything.
                bool propsUpdated(AlertsProfile profile)
                {
                    bool updated = false;
                    foreach (var alert in profile.AlertsList)
                    {
                        if (alert.AlertChartIndicatorChange is not null && alert.AlertChartIndicatorChange.ChartName == chartName && alert.AlertChartIndicatorChange.IndicatorGuid is not null && oldToNewGuidMapping.TryGetValue(alert.AlertChartIndicatorChange.IndicatorGuid, out string newGuid))
                        {
                            alert.AlertChartIndicatorChange.IndicatorGuid = newGuid;
                            updated = true;
                        }
                    }
                    return updated;
                }

                // This runs even when no live alert matched, so stored profiles are remapped
                // regardless of what is in memory.
                Config.Instance.UpdateAlertsProfiles(propsUpdated);
            }
            // The live alert instances are dispatched here, not clones.
            if (alertsToModify.Count > 0)
                Task.Factory.StartNew(() =>
                {
                    foreach (var alert in alertsToModify)
                    {
                        DispatchAlertModified(alert);
                    }
                });
        }

        /// <summary>
        /// Only the in-memory alerts change here; nothing is saved and no modified notification is
        /// sent.
        /// </summary>
        public void UpdateChartIndicatorAlertsTitle(string chartName, string chartTitle)
        {
            lock (AlertLocker)
            {
                foreach (var alert in Alerts)
                {
                    if (alert.AlertChartIndicatorChange is not null && alert.AlertChartIndicatorChange.ChartName == chartName)
                        alert.AlertChartIndicatorChange.ChartTitle = chartTitle;
                }
            }
        }

        /// <summary>
        /// An alert matches on chart name, indicator guid and line id. Alerts already on the new
        /// window id are skipped, so only real changes are dispatched.
        /// </summary>
        public void IndicatorLineWindowIdChanged(ChartIndicatorWindowIdEventArgs e)
        {
            List<Alert> alertsToModify = new List<Alert>();
            lock (AlertLocker)
            {
                foreach (var alert in Alerts)
                {
                    if (alert.AlertType == AlertType.ChartIndicatorChange && alert.AlertChartIndicatorChange is not null && alert.AlertChartIndicatorChange.ChartName == e.ChartName && alert.AlertChartIndicatorChange.IndicatorGuid == e.IndicatorGuid && alert.AlertChartIndicatorChange.LineId == e.LineId && alert.AlertChartIndicatorChange.WindowId != e.WindowId)
                    {
                        alert.AlertChartIndicatorChange.WindowId = e.WindowId;
                        alertsToModify.Add(alert);
                    }
                }
            }
            if (alertsToModify.Count > 0)
                Task.Factory.StartNew(() =>
                {
                    foreach (var alert in alertsToModify)
                    {
                        DispatchAlertModified(alert);
                    }
                });
        }

        /// <summary>
        /// An alert of this profile is kept only if some chart item has its chart name and lists an
        /// indicator with its guid. For example, with charts [{Name "C1", Indicators [g1]}], C1/g1
        /// is kept while C1/g2 and C2/g1 are removed. An empty list removes every indicator alert
        /// of the profile. Alerts of other profiles are untouched.
        /// </summary>
        public void RemoveObsoleteIndicatorAlertsByProfileName(string profileName, List<AlertIndicatorChartItem> indicatorCharts)
        {
            List<Alert> alertsToRemove = new List<Alert>();
            lock (AlertLocker)
            {
                foreach (var alert in Alerts)
                {
                    if (alert.AlertType == AlertType.ChartIndicatorChange && alert.AlertChartIndicatorChange is not null && alert.ProfileName == profileName)
                    {
                        bool foundIndicator = false;
                        foreach (var indicatorChart in indicatorCharts)
                        {
                            if (alert.AlertChartIndicatorChange.ChartName == indicatorChart.Name)
                            {
                                foreach (var indicator in indicatorChart.Indicators)
                                {
                                    if (alert.AlertChartIndicatorChange.IndicatorGuid == indicator.Guid)
                                    {
                                        foundIndicator = true;
                                        break;
                                    }
                                }
                            }
                            // Once a match is found, the scan of further chart items stops. Until
                            // then, later items with the same name are also checked.
                            if (foundIndicator)
                                break;
                        }
                        if (!foundIndicator)
                            alertsToRemove.Add(alert);
                    }
                }
            }
            // The lock is taken again on the pool task, and the collected live references are
            // removed and saved once. Clones are dispatched only after the lock is released.
            if (alertsToRemove.Count > 0)
                Task.Factory.StartNew(() =>
                {
                    lock (AlertLocker)
                    {
                        alertsToRemove.ForEach(alert =>
                        {
                            Alerts.Remove(alert);
                        });
                        SaveProfile();
                    }
                    foreach (var alert in alertsToRemove)
                    {
                        DispatchAlertRemoved(alert.Clone() as Alert);
                    }
                });
        }

        /// <summary>
        /// Builds the info an alert of each type would produce when triggered, for a test. It uses
        /// current data where the type needs it and made-up values where none exists. It returns
        /// null when the needed data is missing or the type or subcondition is not handled.
        /// </summary>
        private TriggeredAlertInfo GetTestTriggeredInfo(Alert alert)
        {
            switch(alert.AlertType)
            {
                case AlertType.Quotes:
                case AlertType.PriceChange:
                    // A missing callback or a null result leaves the tick at its default value.
                    var tick = GetTickBySymbolCallBack?.Invoke(alert.UniqueSymbolName) ?? default;
                    var symbol = _symbolsDataStorage.GetSymbolOrNull(alert.UniqueSymbolName);
                    var currentValueByCondition = alert.GetCurrentValueByCondition(tick, symbol);
                    // When no current value can be taken from the tick, the alert's own
                    // ConditionPrice is shown instead.
                    return GetQuoteAlertInfo(alert, currentValueByCondition ?? alert.ConditionPrice, true, symbol, TimeCommon.Now(Config.Instance.Trading.TradeTimeKind));

                case AlertType.TimeCondition:
                    return GetTimeAlertInfo(alert, Config.Instance.Trading.TradeTimeKind, TimeCommon.Now(Config.Instance.Trading.TradeTimeKind));

                case AlertType.AccountState:
                    switch(alert.AccountStateCondition)
                    {
                        case AccountStateCondition.MarginCallRevocation:
                            // The account info may be null here if no callback is set; it is
                            // passed on as it is.
                            return GetMarginLevelStateAlertInfo(NotificationType.MarginCallRevocation, GetAccountInfoCallBack?.Invoke(), TimeCommon.Now(Config.Instance.Trading.TradeTimeKind));
                        case AccountStateCondition.StopOut:
                            return GetMarginLevelStateAlertInfo(NotificationType.StopOut, GetAccountInfoCallBack?.Invoke(), TimeCommon.Now(Config.Instance.Trading.TradeTimeKind));
                        case AccountStateCondition.MarginCall:
                            return GetMarginLevelStateAlertInfo(NotificationType.MarginCall, GetAccountInfoCallBack?.Invoke(), TimeCommon.Now(Config.Instance.Trading.TradeTimeKind));
                        case AccountStateCondition.Equity:
                        case AccountStateCondition.MarginLevel:
                            return GetAccountStateAlertInfo(alert, GetAccountInfoCallBack?.Invoke(), TimeCommon.Now(Config.Instance.Trading.TradeTimeKind));
                        default:
                            return null;
                    }

                case AlertType.EconomicCalendarEvent:
                    // Only the first linked event is used; an alert with no events gives null.
                    var calendarItem = alert.EconomicCalendarEvents.FirstOrDefault();
                    return calendarItem is not null ? GetEconomicCalendarEventAlertInfo(alert, calendarItem, TimeCommon.Now(Config.Instance.Trading.TradeTimeKind)) : null;

                case AlertType.EconomicCalendarCondition:
                    // A made-up event is used. Its currency is the alert's currency when that is
                    // set and IsEconomicCalendarEventByCurrency is false, and "EUR" otherwise. Its
                    // volatility is the alert's when filtering by volatility, and Moderate
                    // otherwise.
                    var calendarItemTest = new EconomicCalendarItem()
                    {
                        Id = string.Empty,
                        Event = LocalizeDictionary.GetLocalizedString("Strings", "testEconomicCalendarEvent"),
                        CountryCurrency = !string.IsNullOrEmpty(alert.EconomicCalendarCurrency) && !alert.IsEconomicCalendarEventByCurrency ? alert.EconomicCalendarCurrency : "EUR",
                        Volatility = alert.IsEconomicCalendarEventByVolatility ? (int)alert.EconomicCalendarVolatility : (int)EconomicCalendarVolatility.Moderate
                    };
                    return GetEconomicCalendarEventAlertInfo(alert, calendarItemTest, TimeCommon.Now(Config.Instance.Trading.TradeTimeKind));


                case AlertType.OrderStatus:
                    // An alert with an order id on a pending order or a position is shown as an
                    // execution report built from the current order, shaped to match the alert's
                    // condition.
                    if (alert.OrderId is not null && (alert.OrderType == AlertOrderType.PendingOrder || alert.OrderType == AlertOrderType.Position))
                    {
                        // Status and trade fields below are written on the object returned by
                        // Clone. A missing callback or an unknown id gives null.
                        var order = GetOrderByIdCallBack?.Invoke(alert.OrderId.Value)?.Clone();
                        if (order is null)
                            return null;
                        var exReport = new ExecutionReport();
                        exReport.Order = order;
                        // Conditions not listed here leave ExecType and Status as the clone
                        // returned them.
                        switch(alert.OrderCondition)
                        {
                            case AlertOrderCondition.OrderPositionModified:
                                exReport.ExecType = ExecutionType.Replace;
                                exReport.Order.Status = OrderStatus.Calculated;
                                break;
                            case AlertOrderCondition.OrderPositionClosed:
                                exReport.ExecType = ExecutionType.Trade;
                                // A close is shown as a fill: limit and stop-limit orders as fully
                                // filled and every other type as partially filled. The trade
                                // amount is the whole order amount.
                                exReport.Order.Status = order.Type == OrderType.StopLimit || order.Type == OrderType.Limit ? OrderStatus.Filled : OrderStatus.PartiallyFilled;
                                exReport.Order.TradeAmount = order.Amount;
                                // The trade price is Price, or StopPrice when Price is null.
                                exReport.Order.TradePrice = order.Price ?? order.StopPrice;
                                break;
                            // A pending order is reported as Activated. Anything else is reported
                            // as a partial fill of the whole amount at the order price.
                            case AlertOrderCondition.OrderActivated:
                                if(order.IsPending)
                                {
                                    exReport.ExecType = ExecutionType.Trade;
                                    exReport.Order.Status = OrderStatus.Activated;
                                }
                                else
                                {
                                    exReport.ExecType = ExecutionType.Trade;
                                    exReport.Order.Status = OrderStatus.PartiallyFilled;
                                    exReport.Order.TradeAmount = order.Amount;
                                    exReport.Order.TradePrice = order.Price;
                                }
                                break;
                        }
                        return GetExecutionReportAlertInfo(exReport, true);

                    }
                    else
                    {
                        // Both branches of the switch below build the same args, with the current
                        // position given as both the old and the new state.
                        if (alert.OrderType == AlertOrderType.NetPosition)
                        {
                            var netPosition = GetNetPositionBySymbolCallBack?.Invoke(alert.OrderSymbol?.UniqueName);
                            if (netPosition is null)
                                return null;
                            NetPositionsUpdatedEventArgs posArgs;
                            switch(alert.OrderCondition)
                            {
                                case AlertOrderCondition.OrderPositionModified:
                                    posArgs = new NetPositionsUpdatedEventArgs(netPosition, netPosition, PosReportType.ModifyPosition, UpdateAction.Change);
                                    break;
                                default:
                                    posArgs = new NetPositionsUpdatedEventArgs(netPosition, netPosition, PosReportType.ModifyPosition, UpdateAction.Change);
                                    break;
                            }
                            return GetNetPositionAlertInfo(posArgs, true);
                        }
                    }
                    // This is also reached for order alerts that match neither the order-id branch
                    // nor the net-position branch.
                    return null;


                case AlertType.SymbolsChange:
                    switch(alert.AlertSymbolsChange)
                    {
                        case AlertSymbolsChange.TradingMode:
                            // Each symbol-change test uses the first symbol in storage. It returns
                            // null when storage is empty or that value is not a Symbol.
                            var symbol1 = _symbolsDataStorage.Values.FirstOrDefault() as Symbol;
                            if (symbol1 is null) return null;
                            return GetSymbolTradingModeChangeAlertInfo(new[] { symbol1 } , alert, _loginInfo, TimeCommon.Now(Config.Instance.Trading.TradeTimeKind), true);
                        case AlertSymbolsChange.TradingSchedule:
                            var symbol2 = _symbolsDataStorage.Values.FirstOrDefault() as Symbol;
                            if (symbol2 is null) return null;
                            return GetSymbolTradingScheduleChangeAlertInfo(new[] { symbol2 }, alert, _loginInfo, TimeCommon.Now(Config.Instance.Trading.TradeTimeKind), true);
                        case AlertSymbolsChange.TradingCommission:
                            var symbol3 = _symbolsDataStorage.Values.FirstOrDefault() as Symbol;
                            if (symbol3 is null) return null;
                            // The commission is formatted against the account's balance currency,
                            // and non-empty units are appended after a space.
                            var commissionStr = symbol3.CommissionToString(symbol3.CommissionValue, GetAccountInfoCallBack?.Invoke()?.BalanceCurrency, out var units);
                            if (!string.IsNullOrEmpty(units))
                                commissionStr = $"{commissionStr} {units}";
                            return GetSymbolTradingComissionChangeAlertInfo(LocalizeDictionary.GetLocalizedString("Strings", "takerFee"), commissionStr, new[] { symbol3 }, alert, _loginInfo, TimeCommon.Now(Config.Instance.Trading.TradeTimeKind), true);
                        case AlertSymbolsChange.TradingLimit:
                            var symbol4 = _symbolsDataStorage.Values.FirstOrDefault() as Symbol;
                            if (symbol4 is null) return null;
                            // Invariant culture keeps the minimum volume text independent of the
                            // user's locale.
                            return GetSymbolTradingLimitsChangeAlertInfo(LocalizeDictionary.GetLocalizedString("Strings", "minTradeAmount"), symbol4.MinTradeVolume.ToString(System.Globalization.CultureInfo.InvariantCulture), new[] { symbol4 }, alert, _loginInfo, TimeCommon.Now(Config.Instance.Trading.TradeTimeKind), true);
                        case AlertSymbolsChange.Swap:
                            var symbol5 = _symbolsDataStorage.Values.FirstOrDefault() as Symbol;
                            if (symbol5 is null) return null;
                            return GetSymbolSwapChangeAlertInfo(LocalizeDictionary.GetLocalizedString("Strings", "swapSizeShort"), symbol5.SwapSizeShortRoundedStr(), new[] { symbol5 }, alert, _loginInfo, TimeCommon.Now(Config.Instance.Trading.TradeTimeKind), true);
                        default:
                            return null;
                    }

                case AlertType.AccountChange:
                    switch(alert.AlertAccountChange)
                    {
                        case AlertAccountChange.RegistrationData:
                            var acInfo1 = GetAccountInfoCallBack?.Invoke();
                            if (acInfo1 is null) return null;
                            return GetAccountRegistrationDataChangeAlertInfo(acInfo1, _loginInfo, TimeCommon.Now(Config.Instance.Trading.TradeTimeKind));
                        case AlertAccountChange.Status:
                            var acInfo2 = GetAccountInfoCallBack?.Invoke();
                            if (acInfo2 is null) return null;
                            // The same localized status is passed as both the old and the new
                            // value.
                            var statusKey = acInfo2.IsReadOnly ? "readOnlyAccountStatus" : "notReadOnlyAccountStatus";
                            var status = LocalizeDictionary.GetLocalizedString("Strings", statusKey);
                            return GetAccountStatusCahngeAlertInfo(acInfo2, _loginInfo, status, status, TimeCommon.Now(Config.Instance.Trading.TradeTimeKind));
                        case AlertAccountChange.Leverage:
                            var acInfo3 = GetAccountInfoCallBack?.Invoke();
                            if (acInfo3 is null) return null;
                            // A leverage of 100 gives "1:100", passed as both the old and the new
                            // value.
                            var leverage = $"1:{acInfo3.Leverage}";
                            return GetAccountLeverageChangeAlertInfo(acInfo3, _loginInfo, leverage, leverage, TimeCommon.Now(Config.Instance.Trading.TradeTimeKind));
                        case AlertAccountChange.NoTradingOperation:
                            var acInfo4 = GetAccountInfoCallBack?.Invoke();
                            if (acInfo4 is null) return null;
                            var acState = GetAccountStateCallBack?.Invoke();
                            if (acState is null) return null;
                            // A cash account reports a deposit of 100 on an asset. USD is
                            // preferred, then the first asset. With no asset at all, volume 0,
                            // currency "USD" and precision 2 are used. For example, a USD volume
                            // of 250 gives Balance 350.
                            if (acInfo4.AccountingType == AccountingType.Cash)
                            {
                                var asset = acState.Assets.GetOrDefault("USD");
                                if (asset is null)
                                    asset = acState.Assets.Values.FirstOrDefault();
                                var bnl = new BalanceNotification()
                                {
                                    Severity = NotificationSeverity.Information,
                                    Type = NotificationType.Balance,
                                    Balance = (double)((decimal)(asset?.Volume ?? 0d) + 100m),
                                    TransactionAmount = 100,
                                    TransactionCurrency = asset?.Currency ?? "USD",
                                    TransactionCurrencyPrecision = asset?.CurrencyPrecision ?? 2,
                                    TransactionType = BalanceTransactionType.DepositWithdrawal
                                };
                                return GetBalanceNotificationAlertInfo(bnl, acInfo4, _loginInfo, TimeCommon.Now(Config.Instance.Trading.TradeTimeKind));
                            }

                            // Other accounting types add 100 to the account balance in the balance
                            // currency, so a balance of 1000 is shown as 1100.
                            var bn = new BalanceNotification()
                            {
                                Severity = NotificationSeverity.Information,
                                Type = NotificationType.Balance,
                                Balance = (double)((decimal)acState.Balance + 100m),
                                TransactionAmount = 100,
                                TransactionCurrency = acInfo4.BalanceCurrency,
                                TransactionCurrencyPrecision = acInfo4.BalanceCurrencyPrecision,
                                TransactionType = BalanceTransactionType.DepositWithdrawal
                            };
                            return GetBalanceNotificationAlertInfo(bn, acInfo4, _loginInfo, TimeCommon.Now(Config.Instance.Trading.TradeTimeKind));
                        default:
                            return null;
                    }

                case AlertType.ChartIndicatorChange:
                    return GetChartIndicatorChangeAlertInfo(alert, TimeCommon.Now(Config.Instance.Trading.TradeTimeKind));
            }
            // Alert types without a case here give null.
            return null;
        }
    }
}
