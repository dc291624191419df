/*
 * Raises symbol-change alerts when symbol definitions or trading sessions are refreshed.
 * OnSymbolsUpdated compares each previous symbol snapshot with the current symbol in
 * _symbolsDataStorage and collects the changes by category: trading mode, trading schedule, swap,
 * trading limits and commission. It then passes each collection to RunAlertsByPredicate, together
 * with a filter for the matching enabled alerts and a function that builds a TriggeredAlertInfo
 * for each of them. OnSessionUpdated finds status groups whose open date range changed and reports
 * every symbol in those groups as a trading schedule change. Both methods do their alert work
 * while holding AlertLocker, and each takes one timestamp that all alerts raised by that call
 * share.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Exceptions;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.DataModel.Components
{
    public partial class AlertManager : IQuoteSubscriber
    {
        /// <summary>
        /// Called with the symbols as they were before a refresh; the current values are read from
        /// _symbolsDataStorage. accInfo may be null, since it is only read through
        /// accInfo?.BalanceCurrency, and then no balance currency is passed to the commission
        /// formatting.
        /// </summary>
        public void OnSymbolsUpdated(IEnumerable<Symbol> prevSymbols, AccountInfo accInfo)
        {
            // Runs before the lock and before the early return below, so display properties are
            // refreshed even when no symbol-change alert is enabled.
            UpdateDisplaySymbolProperties();

            // Everything from the alert checks to RunAlertsByPredicate runs inside this lock, so
            // the detection and the alert runs see one consistent Alerts collection for this call.
            lock (AlertLocker)
            {
                // exit if there is no essential alerts
                if (!Alerts.Any(a => a.Enable && a.AlertType == AlertType.SymbolsChange &&
                    a.AlertSymbolsChange == AlertSymbolsChange.TradingMode) &&
                    !Alerts.Any(a => a.Enable && a.AlertType == AlertType.SymbolsChange &&
                    a.AlertSymbolsChange == AlertSymbolsChange.TradingSchedule) &&
                    !Alerts.Any(a => a.Enable && a.AlertType == AlertType.SymbolsChange &&
                    a.AlertSymbolsChange == AlertSymbolsChange.Swap)            &&
                    !Alerts.Any(a => a.Enable && a.AlertType == AlertType.SymbolsChange &&
                    a.AlertSymbolsChange == AlertSymbolsChange.TradingLimit)   &&
                    !Alerts.Any(a => a.Enable && a.AlertType == AlertType.SymbolsChange &&
                    a.AlertSymbolsChange == AlertSymbolsChange.TradingCommission)
                    )
                    return;

                // Taken once and captured by every builder below, so all alerts raised by this
                // update carry the same time, in the time kind set in the trading config.
                DateTime now = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);

                // These two lists stay null until a symbol actually changes, so a null list later
                // means there is nothing to report in that category.
                List<Symbol> tradingModeSymbols = null;
                List<Symbol> tradinScheduleSymbols = null;
                // Each dictionary maps one changed property and its new value to the symbols that
                // changed to it. Symbols whose changes build equal keys share one list, and one
                // alert run then names all of them.
                var swapChanges = new Dictionary<ChangedProperty, List<Symbol>>();
                var tradingLimitsChanges = new Dictionary<ChangedProperty, List<Symbol>>();
                var tradingComissionChanges = new Dictionary<ChangedProperty, List<Symbol>>();
                // Only symbols present in prevSymbols are compared. A symbol added by the refresh
                // has no previous state and is skipped, and one removed from storage is dropped by
                // the null check below.
                foreach (var prevSymbol in prevSymbols)
                {
                    // Names for which Symbol.IsLast returns true are skipped before the storage
                    // lookup and never produce alerts.
                    if (Symbol.IsLast(prevSymbol.UniqueName))
                        continue;
                    var symbol = _symbolsDataStorage.Get(prevSymbol.UniqueName);
                    if (symbol == null)
                        continue;

                    // The enabled-alert check comes first, so properties are only compared for
                    // categories some alert listens to. It is repeated for every symbol, so the
                    // cost grows with the number of symbols times the number of alerts.
                    if (Alerts.Any(a => a.Enable && a.AlertType == AlertType.SymbolsChange &&
                        a.AlertSymbolsChange == AlertSymbolsChange.TradingMode) && prevSymbol.TradingMode != symbol.TradingMode)
                    {
                        if (tradingModeSymbols == null)
                            tradingModeSymbols = new List<Symbol>();
                        tradingModeSymbols.Add(symbol);
                    }

                    // A schedule change here means the symbol moved to another status group. A
                    // change in the hours of the same group is caught by OnSessionUpdated instead.
                    if (Alerts.Any(a => a.Enable && a.AlertType == AlertType.SymbolsChange &&
                        a.AlertSymbolsChange == AlertSymbolsChange.TradingSchedule) && prevSymbol.StatusGroupId != symbol.StatusGroupId)
                    {
                        if (tradinScheduleSymbols == null)
                            tradinScheduleSymbols = new List<Symbol>();
                        tradinScheduleSymbols.Add(symbol);
                    }

                    if (Alerts.Any(a => a.Enable && a.AlertType == AlertType.SymbolsChange &&
                        a.AlertSymbolsChange == AlertSymbolsChange.Swap))
                    {
                        // Example: if symbols A and B both switch IsSwapEnabled to true, each
                        // builds a key from the localized "swapEnabled" label and the localized
                        // "yes". When the two keys compare equal, both symbols land in one list
                        // and a single alert run names them together.
                        if (prevSymbol.IsSwapEnabled != symbol.IsSwapEnabled)
                        {
                            // The new value is shown as the localized "yes" or "no" text rather
                            // than the raw boolean.
                            var changedProperty = new ChangedProperty(LocalizeDictionary.GetLocalizedString("Strings", "swapEnabled"), symbol.IsSwapEnabled ?  LocalizeDictionary.GetLocalizedString("Strings", "yes") : LocalizeDictionary.GetLocalizedString("Strings", "no"));
                            List<Symbol> symbols;
                            if (!swapChanges.TryGetValue(changedProperty, out symbols))
                            {
                                symbols = new List<Symbol>();
                                swapChanges[changedProperty] = symbols;
                            }
                            symbols.Add(symbol);
                        }

                        if (prevSymbol.SwapType != symbol.SwapType)
                        {
                            // The displayed value is the localized text whose resource key is the
                            // Description attribute of the symbol's new SwapType member.
                            var changedProperty = new ChangedProperty(LocalizeDictionary.GetLocalizedString("Strings", "swapType"),
                                                                      LocalizeDictionary.GetLocalizedString("Strings", symbol.SwapType.GetAttributeOfType<DescriptionAttribute>().Description));
                            List<Symbol> symbols;
                            if (!swapChanges.TryGetValue(changedProperty, out symbols))
                            {
                                symbols = new List<Symbol>();
                                swapChanges[changedProperty] = symbols;
                            }
                            symbols.Add(symbol);
                        }

                        if (prevSymbol.SwapSizeShort != symbol.SwapSizeShort)
                        {
                            // The new short swap is shown through the symbol's own rounded string,
                            // so the alert shows the same rounding as elsewhere. The long swap
                            // below is handled the same way.
                            var changedProperty = new ChangedProperty(LocalizeDictionary.GetLocalizedString("Strings", "swapSizeShort"),
                                                                      symbol.SwapSizeShortRoundedStr());
                            List<Symbol> symbols;
                            if (!swapChanges.TryGetValue(changedProperty, out symbols))
                            {
                                symbols = new List<Symbol>();
                                swapChanges[changedProperty] = symbols;
                            }
                            symbols.Add(symbol);
                        }

                        if (prevSymbol.SwapSizeLong != symbol.SwapSizeLong)
                        {
                            var changedProperty = new ChangedProperty(LocalizeDictionary.GetLocalizedString("Strings", "swapSizeLong"),
                                                                      symbol.SwapSizeLongRoundedStr());
                            List<Symbol> symbols;
                            if (!swapChanges.TryGetValue(changedProperty, out symbols))
                            {
                                symbols = new List<Symbol>();
                                swapChanges[changedProperty] = symbols;
                            }
                            symbols.Add(symbol);
                        }

                        if (prevSymbol.TripleSwapDay != symbol.TripleSwapDay)
                        {
                            // The new value comes from TripleSwapString rather than from
                            // TripleSwapDay itself.
                            var changedProperty = new ChangedProperty(LocalizeDictionary.GetLocalizedString("Strings", "tripleSwapDay"),
                                                                      symbol.TripleSwapString);
                            List<Symbol> symbols;
                            if (!swapChanges.TryGetValue(changedProperty, out symbols))
                            {
                                symbols = new List<Symbol>();
                                swapChanges[changedProperty] = symbols;
                            }
                            symbols.Add(symbol);
                        }
                    }

                    // Each trading-limit property that changed gets its own key, so one symbol
                    // whose minimum and maximum volume both changed appears in two lists and is
                    // reported twice.
                    if (Alerts.Any(a => a.Enable && a.AlertType == AlertType.SymbolsChange &&
                        a.AlertSymbolsChange == AlertSymbolsChange.TradingLimit))
                    {
                        if (prevSymbol.MinTradeVolume != symbol.MinTradeVolume)
                        {
                            // InvariantCulture keeps the number independent of the UI culture. A
                            // value of 0.5 is written as "0.5" even where the current culture uses
                            // a comma as the decimal separator.
                            var changedProperty = new ChangedProperty(LocalizeDictionary.GetLocalizedString("Strings", "minTradeAmount"),
                                                                      symbol.MinTradeVolume.ToString(CultureInfo.InvariantCulture));
                            List<Symbol> symbols;
                            if (!tradingLimitsChanges.TryGetValue(changedProperty, out symbols))
                            {
                                symbols = new List<Symbol>();
                                tradingLimitsChanges[changedProperty] = symbols;
                            }
                            symbols.Add(symbol);
                        }

                        if (prevSymbol.MaxTradeVolume != symbol.MaxTradeVolume)
                        {
                            var changedProperty = new ChangedProperty(LocalizeDictionary.GetLocalizedString("Strings", "maxTradeAmount"),
                                                                      symbol.MaxTradeVolume.ToString(CultureInfo.InvariantCulture));
                            List<Symbol> symbols;
                            if (!tradingLimitsChanges.TryGetValue(changedProperty, out symbols))
                            {
                                symbols = new List<Symbol>();
                                tradingLimitsChanges[changedProperty] = symbols;
                            }
                            symbols.Add(symbol);
                        }

                        if (prevSymbol.TradeAmountStep != symbol.TradeAmountStep)
                        {
                            var changedProperty = new ChangedProperty(LocalizeDictionary.GetLocalizedString("Strings", "tradeAmountStep"),
                                                                      symbol.TradeAmountStep.ToString(CultureInfo.InvariantCulture));
                            List<Symbol> symbols;
                            if (!tradingLimitsChanges.TryGetValue(changedProperty, out symbols))
                            {
                                symbols = new List<Symbol>();
                                tradingLimitsChanges[changedProperty] = symbols;
                            }
                            symbols.Add(symbol);
                        }
                    }

                    if (Alerts.Any(a => a.Enable && a.AlertType == AlertType.SymbolsChange &&
                        a.AlertSymbolsChange == AlertSymbolsChange.TradingCommission))
                    {
                        // The commission type and charge method are shown as localized text looked
                        // up by the Description attribute of the new enum value, the same way as
                        // the swap type.
                        if (prevSymbol.CommissionType != symbol.CommissionType)
                        {
                            ChangedProperty changedProperty = new ChangedProperty(LocalizeDictionary.GetLocalizedString("Strings", "commissionType"),
                                                                                  LocalizeDictionary.GetLocalizedString("Strings", symbol.CommissionType.GetAttributeOfType<DescriptionAttribute>().Description));
                            List<Symbol> symbols;
                            if (!tradingComissionChanges.TryGetValue(changedProperty, out symbols))
                            {
                                symbols = new List<Symbol>();
                                tradingComissionChanges[changedProperty] = symbols;
                            }
                            symbols.Add(symbol);
                        }
                        if (prevSymbol.CommissionChargeMethod != symbol.CommissionChargeMethod)
                        {
                            ChangedProperty changedProperty = new ChangedProperty(LocalizeDictionary.GetLocalizedString("Strings", "commissionChargeMethod"),
                                                                                  LocalizeDictionary.GetLocalizedString("Strings", symbol.CommissionChargeMethod.GetAttributeOfType<DescriptionAttribute>().Description));                                                                                                                                                                                           
                            List<Symbol> symbols;
                            if (!tradingComissionChanges.TryGetValue(changedProperty, out symbols))
                            {
                                symbols = new List<Symbol>();
                                tradingComissionChanges[changedProperty] = symbols;
                            }
                            symbols.Add(symbol);
                        }
                        if (prevSymbol.CommissionValue != symbol.CommissionValue)
                        {
                            // CommissionToString returns the formatted amount and reports a
                            // currency through its out parameter, which is appended after a space
                            // only when it is non-empty. For example, "0.1" with currency "USD"
                            // becomes "0.1 USD", while "0.1" with no currency stays as "0.1".
                            var commissionStr = SymbolExtension.CommissionToString(symbol, symbol.CommissionValue, accInfo?.BalanceCurrency, out var commissionCurrency);
                            if (!string.IsNullOrEmpty(commissionCurrency))
                                 commissionStr = $"{commissionStr} {commissionCurrency}";
                            // CommissionValue is reported under the taker fee label, and
                            // CommissionValueForLimits below under the maker fee label.
                            ChangedProperty changedProperty = new ChangedProperty(LocalizeDictionary.GetLocalizedString("Strings", "takerFee"),
                                                                                  commissionStr);
                            List<Symbol> symbols;
                            if (!tradingComissionChanges.TryGetValue(changedProperty, out symbols))
                            {
                                symbols = new List<Symbol>();
                                tradingComissionChanges[changedProperty] = symbols;
                            }
                            symbols.Add(symbol);
                        }
                        if (prevSymbol.CommissionValueForLimits != symbol.CommissionValueForLimits)
                        {
                            var commissionStr = SymbolExtension.CommissionToString(symbol, symbol.CommissionValueForLimits, accInfo?.BalanceCurrency, out var commissionCurrency);
                            if (!string.IsNullOrEmpty(commissionCurrency))
                                commissionStr = $"{commissionStr} {commissionCurrency}";
                            ChangedProperty changedProperty = new ChangedProperty(LocalizeDictionary.GetLocalizedString("Strings", "makerFee"),
                                                                                  commissionStr);
                            List<Symbol> symbols;
                            if (!tradingComissionChanges.TryGetValue(changedProperty, out symbols))
                            {
                                symbols = new List<Symbol>();
                                tradingComissionChanges[changedProperty] = symbols;
                            }
                            symbols.Add(symbol);
                        }
                        // A change in either the minimal commission amount or its currency
                        // triggers this entry. The shown value always combines the current amount,
                        // formatted with InvariantCulture, with the currency when it is set.
                        if (prevSymbol.MinCommission != symbol.MinCommission || prevSymbol.MinCommissionCurrency != symbol.MinCommissionCurrency)
                        {
                            var commissionStr = symbol.MinCommission.ToString(CultureInfo.InvariantCulture);
                            var commissionCurrency = symbol.MinCommissionCurrency;
                            if (!string.IsNullOrEmpty(commissionCurrency))
                                commissionStr = $"{commissionStr} {commissionCurrency}";
                            ChangedProperty changedProperty = new ChangedProperty(LocalizeDictionary.GetLocalizedString("Strings", "minimalFee"),
                                                                                  commissionStr);
                            List<Symbol> symbols;
                            if (!tradingComissionChanges.TryGetValue(changedProperty, out symbols))
                            {
                                symbols = new List<Symbol>();
                                tradingComissionChanges[changedProperty] = symbols;
                            }
                            symbols.Add(symbol);
                        }
                        if (prevSymbol.Rebate != symbol.Rebate)
                        {
                            // The "p" format multiplies by 100 and uses the current culture, so a
                            // rebate of 0.25 is shown as "25.00%" under en-US.
                            var changedProperty = new ChangedProperty(LocalizeDictionary.GetLocalizedString("Strings", "rebate"),
                                symbol.Rebate.ToString("p"));
                            List<Symbol> symbols;
                            if (!tradingComissionChanges.TryGetValue(changedProperty, out symbols))
                            {
                                symbols = new List<Symbol>();
                                tradingComissionChanges[changedProperty] = symbols;
                            }
                            symbols.Add(symbol);
                        }
                    }
                }
                // Alerts fire only after every symbol has been compared. One run per category
                // covers all changed symbols at once instead of raising one alert per symbol.
                if (tradingModeSymbols != null)
                {
                    // The builder captures the whole list, _loginInfo and the shared timestamp.
                    // RunAlertsByPredicate is given the same filter that was used to detect the
                    // change.
                    Func<Alert, TriggeredAlertInfo> actionMethod = (a) => GetSymbolTradingModeChangeAlertInfo(tradingModeSymbols, a, _loginInfo, now);
                    RunAlertsByPredicate((a) => a.Enable && a.AlertType == AlertType.SymbolsChange && a.AlertSymbolsChange == AlertSymbolsChange.TradingMode,
                                         actionMethod);
                }
                if (tradinScheduleSymbols != null)
                {
                    Func<Alert, TriggeredAlertInfo> actionMethod = (a) => GetSymbolTradingScheduleChangeAlertInfo(tradinScheduleSymbols, a, _loginInfo, now);
                    RunAlertsByPredicate((a) => a.Enable && a.AlertType == AlertType.SymbolsChange && a.AlertSymbolsChange == AlertSymbolsChange.TradingSchedule,
                                         actionMethod);
                }
                // The dictionary categories run matching alerts once per entry. Example: if one
                // symbol's swap type and long swap both changed, the swap alerts run twice, once
                // with each property name and new value.
                if (swapChanges.Count > 0)
                    foreach (var pair in swapChanges)
                    {
                        // In C# a foreach variable is new on each iteration, so each builder keeps
                        // its own pair and key even if it is called after the loop moves on.
                        var changedProperty = pair.Key;
                        Func<Alert, TriggeredAlertInfo> actionMethod = (a) => GetSymbolSwapChangeAlertInfo(changedProperty.Name, changedProperty.NewValue, pair.Value, a, _loginInfo, now);
                        RunAlertsByPredicate((a) => a.Enable && a.AlertType == AlertType.SymbolsChange &&
                                                        a.AlertSymbolsChange == AlertSymbolsChange.Swap, actionMethod);
                    }
                if (tradingLimitsChanges.Count > 0)
                    foreach (var pair in tradingLimitsChanges)
                    {
                        var changedProperty = pair.Key;
                        Func<Alert, TriggeredAlertInfo> actionMethod = (a) => GetSymbolTradingLimitsChangeAlertInfo(changedProperty.Name, changedProperty.NewValue, pair.Value, a, _loginInfo, now);
                        RunAlertsByPredicate((a) => a.Enable && a.AlertType == AlertType.SymbolsChange &&
                                                        a.AlertSymbolsChange == AlertSymbolsChange.TradingLimit, actionMethod);
                    }
                if (tradingComissionChanges.Count > 0)
                    foreach (var pair in tradingComissionChanges)
                    {
                        var changedProperty = pair.Key;
                        Func<Alert, TriggeredAlertInfo> actionMethod = (a) => GetSymbolTradingComissionChangeAlertInfo(changedProperty.Name, changedProperty.NewValue, pair.Value, a, _loginInfo, now);
                        RunAlertsByPredicate((a) => a.Enable && a.AlertType == AlertType.SymbolsChange &&
                                                        a.AlertSymbolsChange == AlertSymbolsChange.TradingCommission, actionMethod);
                    }


            }
        }

        /// <summary>
        /// Reacts to a new session schedule. Its trading schedule alerts cover symbols whose status
        /// group itself changed its open hours, which OnSymbolsUpdated cannot see because their
        /// StatusGroupId stays the same.
        /// </summary>
        public void OnSessionUpdated(SessionInfo prevSessionInfo, SessionInfo sessionInfo)
        {
            lock (AlertLocker)
            {
                // If either session has no status groups, the two cannot be compared, so no alert
                // is raised. This also covers the first session, when prevSessionInfo is null.
                if (prevSessionInfo?.StatusGroups == null || prevSessionInfo?.StatusGroups?.Count == 0 ||
                    sessionInfo?.StatusGroups == null || sessionInfo?.StatusGroups?.Count == 0)
                    return;

                // This runs after the status group check, so the more costly group comparison
                // below only happens when a schedule alert is enabled.
                if (!Alerts.Any(a => a.Enable && a.AlertType == AlertType.SymbolsChange &&
                    a.AlertSymbolsChange == AlertSymbolsChange.TradingSchedule))
                    return;

                // The set holds the ids of groups whose open range changed, with each id held
                // once.
                var statusGroupIdList = new HashSet<string>();
                foreach (var newGroup in sessionInfo.StatusGroups)
                {
                    // Groups are matched by id. A group that is new in this session, or that lacks
                    // an open range on either side, is treated as unchanged. What counts as a
                    // change depends on how OpenDateRange implements Equals.
                    var prevGroup = prevSessionInfo.StatusGroups.FirstOrDefault(g => g.StatusGroupId == newGroup.StatusGroupId);
                    if (prevGroup != null && prevGroup.OpenDateRange != null && newGroup.OpenDateRange != null)
                    {
                        if (!newGroup.OpenDateRange.Equals(prevGroup.OpenDateRange) && !statusGroupIdList.Contains(newGroup.StatusGroupId))
                            statusGroupIdList.Add(newGroup.StatusGroupId);
                    }
                }
                        
                // Symbols are read from the current storage contents, not from the session, so
                // only symbols now loaded can be reported.
                var symbols = _symbolsDataStorage.Values.Select(s => s as Symbol);
                List<Symbol> tradinScheduleSymbols = null;
                // Every symbol is scanned once per changed group id. A symbol has one
                // StatusGroupId and the ids are distinct, so each symbol is added at most once.
                // For example, if groups G1 and G2 both changed, symbols in G1 and G2 go into one
                // list and one alert run reports all of them.
                foreach (var id in statusGroupIdList)
                {
                    foreach (var symbol in symbols)
                    {
                        if (Symbol.IsLast(symbol.UniqueName))
                            continue;
                        if (symbol.StatusGroupId == id)
                        {
                            if (tradinScheduleSymbols == null)
                                tradinScheduleSymbols = new List<Symbol>();
                            tradinScheduleSymbols.Add(symbol);
                        }
                    }
                }
                if (tradinScheduleSymbols != null)
                {
                    // The timestamp is taken only when there is something to report, and it is
                    // shared by every alert in this run.
                    DateTime now = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
                    Func<Alert, TriggeredAlertInfo> actionMethod = (a) => GetSymbolTradingScheduleChangeAlertInfo(tradinScheduleSymbols, a, _loginInfo, now);
                    RunAlertsByPredicate((a) => a.Enable && a.AlertType == AlertType.SymbolsChange &&
                                                    a.AlertSymbolsChange == AlertSymbolsChange.TradingSchedule, actionMethod);
                }
            }

        }
        
    }
}
