/*
 * Builds the TriggeredAlertInfo records that AlertManager raises when symbol trading conditions or
 * account data change, with all text taken from the "Strings" localization dictionary. Each symbol
 * builder takes a list of symbols: a single symbol gets its own description and notification, and
 * push info that carries its unique name. Any other count, including zero, takes a grouped path,
 * where display names are joined into one description, the push info has an empty identifier, and
 * the results of the push and Telegram split helpers replace the alert's push and Telegram
 * descriptions. Symbol builders catch every exception, log it at Debug level and return null, so
 * callers must handle a null result. The account and balance builders have no such guard and use
 * null-conditional access, so a missing account or login only blanks those values in the text.
 */
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Logger;
using WPFLocalizeExtension.Engine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ZalraVo.Terminal.DataModel.Components
{
    public partial class AlertManager : IQuoteSubscriber
    {
        #region Symbol-change-related Alert messages...

        /// <summary>
        /// Produces the trading-mode alert; the single-symbol and grouped branches share the alert
        /// name and differ in description, notification and push target.
        /// </summary>
        private static TriggeredAlertInfo GetSymbolTradingModeChangeAlertInfo(IReadOnlyList<Symbol> symbols, Alert alert, LoginInfo loginInfo, DateTime triggeredTime, bool isTest = false)
        {
            // Formats the trading-mode template with the names joined by ", ", so ["EURUSD",
            // "GBPUSD"] fills the placeholder with "EURUSD, GBPUSD"; the same delegate is handed
            // to both split helpers along with the name array.
            string makeAlertDescription(IEnumerable<string> list) => string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSymbolTradingModeChangedGroupedAlertDescription"), string.Join(", ", list));

            try
            {
                var name = LocalizeDictionary.GetLocalizedString("Strings", "symbolTradingModeChangedAlertName");

                // Exactly one symbol takes the per-symbol branch; an empty list falls through to
                // the grouped path, where joining no names leaves that part of the description
                // empty.
                if (symbols.Count == 1)
                {
                    var symbol = symbols[0];
                    // The single-symbol case uses the same grouped description template, filled
                    // with one display name, so its wording matches the grouped case.
                    var description = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSymbolTradingModeChangedGroupedAlertDescription"), symbol.DisplayName);
                    var notificationMessage = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSymbolChangedReviewTradingConditions"), symbol.DisplayName);
                    // Push info carries the symbol's unique name so the push identifies one
                    // symbol; the grouped branch below passes an empty string because no single
                    // symbol applies.
                    var pushInfo = new PushNotificationEventInfo(PushNotificationEventType.SymbolChanged, symbol?.UniqueName);
                    var alertInfo = new TriggeredAlertInfo(name, description, notificationMessage, pushInfo, triggeredTime);

                    return alertInfo;
                }

                // Materialized once so the main description and both split helpers receive the
                // same names in the same order as the input list.
                var symbolDisplayNames = symbols.Select(s => s.DisplayName).ToArray();
                var alertGroupedDescription = makeAlertDescription(symbolDisplayNames);
                // The grouped notification is a fixed localized string with no symbol names,
                // unlike the single-symbol notification, which formats in the display name.
                var notification = LocalizeDictionary.GetLocalizedString("Strings", "symbolChangedReviewTradingConditions");
                var pushGroupedInfo = new PushNotificationEventInfo(PushNotificationEventType.SymbolChanged, string.Empty);

                var groupedAlertInfo = new TriggeredAlertInfo(name, alertGroupedDescription, notification, pushGroupedInfo, triggeredTime);
                // The grouped info must exist before these calls because both split helpers
                // receive it as an argument; their results then overwrite the push and Telegram
                // descriptions in place.
                groupedAlertInfo.UpdatePushNotificationDescriptions(SplitPushNotificationDescription(alert, groupedAlertInfo, loginInfo, isTest, makeAlertDescription, symbolDisplayNames));
                groupedAlertInfo.UpdateTelegramNotificationDescriptions(SplitTelegramNotificationDescription(alert, groupedAlertInfo, loginInfo, isTest, makeAlertDescription, symbolDisplayNames));

                return groupedAlertInfo;
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.AlertManager, $"Error in GetSymbolTradingModeChangeAlertInfo() method: {ex}");
                return null;
            }
        }

        /// <summary>
        /// Same flow as the trading-mode builder, with schedule-specific name and description keys;
        /// the notification keys are the shared symbol-changed ones.
        /// </summary>
        private static TriggeredAlertInfo GetSymbolTradingScheduleChangeAlertInfo(IReadOnlyList<Symbol> symbols, Alert alert, LoginInfo loginInfo, DateTime triggeredTime, bool isTest = false)
        {
            // The schedule description template is used both for a single symbol and for the
            // joined name list, so it must work with either one name or many.
            string makeAlertDescription(IEnumerable<string> list) => string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSymbolTradingScheduleChangedAlertDescription"), string.Join(", ", list));

            try
            {
                var name = LocalizeDictionary.GetLocalizedString("Strings", "symbolTradingScheduleChangedAlertName");

                // One symbol yields a per-symbol alert; every other count, including zero, is
                // grouped.
                if (symbols.Count == 1)
                {
                    var symbol = symbols[0];
                    var description = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSymbolTradingScheduleChangedAlertDescription"), symbol.DisplayName);
                    var notificationMessage = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSymbolChangedReviewTradingConditions"), symbol.DisplayName);
                    // Push target is the symbol's unique name, not its display name.
                    var pushInfo = new PushNotificationEventInfo(PushNotificationEventType.SymbolChanged, symbol?.UniqueName);

                    var alertInfo = new TriggeredAlertInfo(name, description, notificationMessage, pushInfo, triggeredTime);

                    return alertInfo;
                }

                // The array is reused for the grouped description and both split calls, so all
                // three see identical names.
                var symbolDisplayNames = symbols.Select(s => s.DisplayName).ToArray();
                var alertGroupedDescription = makeAlertDescription(symbolDisplayNames);
                var notification = LocalizeDictionary.GetLocalizedString("Strings", "symbolChangedReviewTradingConditions");
                var pushGroupedInfo = new PushNotificationEventInfo(PushNotificationEventType.SymbolChanged, string.Empty);

                var groupedAlertInfo = new TriggeredAlertInfo(name, alertGroupedDescription, notification, pushGroupedInfo, triggeredTime);
                // Push descriptions are replaced first and Telegram descriptions second, each from
                // its own split helper given the same delegate and names.
                groupedAlertInfo.UpdatePushNotificationDescriptions(SplitPushNotificationDescription(alert, groupedAlertInfo, loginInfo, isTest, makeAlertDescription, symbolDisplayNames));
                groupedAlertInfo.UpdateTelegramNotificationDescriptions(SplitTelegramNotificationDescription(alert, groupedAlertInfo, loginInfo, isTest, makeAlertDescription, symbolDisplayNames));

                return groupedAlertInfo;
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.AlertManager, $"Error in GetSymbolTradingScheduleChangeAlertInfo() method: {ex}");
                return null;
            }
        }

        /// <summary>
        /// Limits change alert: the caller supplies the changed property's label and its new value
        /// as ready-made strings, which are inserted verbatim into the text.
        /// </summary>
        private static TriggeredAlertInfo GetSymbolTradingLimitsChangeAlertInfo(string propertyName, string newValue, IReadOnlyList<Symbol> symbols, Alert alert, LoginInfo loginInfo, DateTime triggeredTime, bool isTest = false)
        {
            try
            {
                var name = LocalizeDictionary.GetLocalizedString("Strings", "symbolTradingLimitsChangedAlertName");

                if (symbols.Count == 1)
                {
                    var symbol = symbols[0];
                    // Single template placeholders are {0} property, {1} new value, {2} symbol;
                    // for example "Max volume", "100" and "EURUSD" fill them in that order.
                    var description = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "symbolPropertyChangedAlertDescriptionSingle"), propertyName, newValue, symbol.DisplayName);
                    var notification = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSymbolChangedReviewTradingConditions"), symbol.DisplayName);
                    var pushInfo = new PushNotificationEventInfo(PushNotificationEventType.SymbolChanged, symbol?.UniqueName);
                    var alertInfo = new TriggeredAlertInfo(name, description, notification, pushInfo, triggeredTime);

                    return alertInfo;
                }
                else
                {
                    // Defined only in the grouped branch; it captures propertyName and newValue,
                    // so callers of the delegate supply just the name list, which fills {2} of the
                    // plural template.
                    string makeAlertDescription(IEnumerable<string> list) => string.Format(LocalizeDictionary.GetLocalizedString("Strings", "symbolPropertyChangedAlertDescriptionPlural"), propertyName, newValue, string.Join(", ", list));

                    var symbolDisplayNames = symbols.Select(s => s.DisplayName).ToArray();
                    var alertGroupedDescription = makeAlertDescription(symbolDisplayNames);
                    var notification = LocalizeDictionary.GetLocalizedString("Strings", "symbolChangedReviewTradingConditions");
                    // Empty push identifier because the alert covers several symbols.
                    var pushGroupedInfo = new PushNotificationEventInfo(PushNotificationEventType.SymbolChanged, string.Empty);

                    var groupedAlertInfo = new TriggeredAlertInfo(name, alertGroupedDescription, notification, pushGroupedInfo, triggeredTime);
                    // The split helpers receive the delegate that already embeds the property and
                    // value, so any text they build with it repeats the same change.
                    groupedAlertInfo.UpdatePushNotificationDescriptions(SplitPushNotificationDescription(alert, groupedAlertInfo, loginInfo, isTest, makeAlertDescription, symbolDisplayNames));
                    groupedAlertInfo.UpdateTelegramNotificationDescriptions(SplitTelegramNotificationDescription(alert, groupedAlertInfo, loginInfo, isTest, makeAlertDescription, symbolDisplayNames));

                    return groupedAlertInfo;
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.AlertManager, $"Error in GetSymbolTradingComissionChangeAlertInfo() method: {ex}");
                return null;
            }
        }

        /// <summary>
        /// Commission change alert: commissionName takes the property slot of the shared
        /// symbol-property templates, so only the alert name key differs from the limits and swap
        /// builders.
        /// </summary>
        private static TriggeredAlertInfo GetSymbolTradingComissionChangeAlertInfo(string commissionName, string newValue, IReadOnlyList<Symbol> symbols, Alert alert, LoginInfo loginInfo, DateTime triggeredTime, bool isTest = false)
        {
            try
            {
                var name = LocalizeDictionary.GetLocalizedString("Strings", "symbolTradingComissionChangedAlertName");

                if (symbols.Count == 1)
                {
                    var symbol = symbols[0];
                    // Placeholders: {0} commission name, {1} new value, {2} symbol display name.
                    var description = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "symbolPropertyChangedAlertDescriptionSingle"), commissionName, newValue, symbol.DisplayName);
                    var notification = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSymbolChangedReviewTradingConditions"), symbol.DisplayName);
                    var pushInfo = new PushNotificationEventInfo(PushNotificationEventType.SymbolChanged, symbol?.UniqueName);
                    var alertInfo = new TriggeredAlertInfo(name, description, notification, pushInfo, triggeredTime);

                    return alertInfo;
                }
                else
                {
                    // Captures commissionName and newValue; callers pass only the list of display
                    // names.
                    string makeAlertDescription(IEnumerable<string> list) => string.Format(LocalizeDictionary.GetLocalizedString("Strings", "symbolPropertyChangedAlertDescriptionPlural"), commissionName, newValue, string.Join(", ", list));

                    var symbolDisplayNames = symbols.Select(s => s.DisplayName).ToArray();
                    var alertGroupedDescription = makeAlertDescription(symbolDisplayNames);
                    var notification = LocalizeDictionary.GetLocalizedString("Strings", "symbolChangedReviewTradingConditions");
                    var pushGroupedInfo = new PushNotificationEventInfo(PushNotificationEventType.SymbolChanged, string.Empty);

                    // Built before the split calls because each helper takes this instance as
                    // input.
                    var groupedAlertInfo = new TriggeredAlertInfo(
                        name, alertGroupedDescription, notification, pushGroupedInfo, triggeredTime);
                    groupedAlertInfo.UpdatePushNotificationDescriptions(SplitPushNotificationDescription(alert, groupedAlertInfo, loginInfo, isTest, makeAlertDescription, symbolDisplayNames));
                    groupedAlertInfo.UpdateTelegramNotificationDescriptions(SplitTelegramNotificationDescription(alert, groupedAlertInfo, loginInfo, isTest, makeAlertDescription, symbolDisplayNames));

                    return groupedAlertInfo;
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.AlertManager, $"Error in GetSymbolTradingComissionChangeAlertInfo() method: {ex}");
                return null;
            }
        }

        /// <summary>
        /// Swap change alert, structurally the same as the limits builder with a swap-specific
        /// alert name key.
        /// </summary>
        private static TriggeredAlertInfo GetSymbolSwapChangeAlertInfo(string propertyName, string newValue, IReadOnlyList<Symbol> symbols, Alert alert, LoginInfo loginInfo, DateTime triggeredTime, bool isTest = false)
        {
            try
            {
                var name = LocalizeDictionary.GetLocalizedString("Strings", "symbolSwapChangedAlertName");

                if (symbols.Count == 1)
                {
                    var symbol = symbols[0];
                    // Same single-symbol property template as limits and commission: property, new
                    // value, symbol.
                    var description = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "symbolPropertyChangedAlertDescriptionSingle"), propertyName, newValue, symbol.DisplayName);
                    var notification = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSymbolChangedReviewTradingConditions"), symbol.DisplayName);
                    var pushInfo = new PushNotificationEventInfo(PushNotificationEventType.SymbolChanged, symbol?.UniqueName);
                    var alertInfo = new TriggeredAlertInfo(name, description, notification, pushInfo, triggeredTime);

                    return alertInfo;
                }
                else
                {
                    // The plural template receives property, value and the comma-joined names in
                    // positions 0, 1 and 2.
                    string makeAlertDescription(IEnumerable<string> list) => string.Format(LocalizeDictionary.GetLocalizedString("Strings", "symbolPropertyChangedAlertDescriptionPlural"), propertyName, newValue, string.Join(", ", list));

                    var symbolDisplayNames = symbols.Select(s => s.DisplayName).ToArray();
                    var alertGroupedDescription = makeAlertDescription(symbolDisplayNames);
                    var notification = LocalizeDictionary.GetLocalizedString("Strings", "symbolChangedReviewTradingConditions");
                    var pushGroupedInfo = new PushNotificationEventInfo(PushNotificationEventType.SymbolChanged, string.Empty);

                    var groupedAlertInfo = new TriggeredAlertInfo(name, alertGroupedDescription, notification, pushGroupedInfo, triggeredTime);
                    // Push then Telegram descriptions are replaced from the split helpers'
                    // results.
                    groupedAlertInfo.UpdatePushNotificationDescriptions(SplitPushNotificationDescription(alert, groupedAlertInfo, loginInfo, isTest, makeAlertDescription, symbolDisplayNames));
                    groupedAlertInfo.UpdateTelegramNotificationDescriptions(SplitTelegramNotificationDescription(alert, groupedAlertInfo, loginInfo, isTest, makeAlertDescription, symbolDisplayNames));

                    return groupedAlertInfo;
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.AlertManager, $"Error in GetSymbolTradingComissionChangeAlertInfo() method: {ex}");
                return null;
            }
        }
        #endregion

        #region Account-reg-data-change-related Alert messages...

        /// <summary>
        /// Registration data change alert; there is no try/catch here, so a missing localized key
        /// or bad template propagates to the caller.
        /// </summary>
        private static TriggeredAlertInfo GetAccountRegistrationDataChangeAlertInfo(AccountInfo accountInfo, LoginInfo loginInfo, DateTime triggeredTime)
        {
            // A null accountInfo gives a null argument, which string.Format renders as empty text
            // rather than failing.
            var name = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAccountPersonalInfoChangeAlertName"), accountInfo?.AccountId);
            // Description carries the account id and the login's server address; either being null
            // only leaves that placeholder blank.
            var description = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAccountPersonalInfoChangeAlertDescription"), accountInfo?.AccountId, loginInfo?.Server?.Address);
            var notification = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAccountPersonalInfoChangeAlertNotification"), accountInfo?.AccountId);
            // Account alerts use the AccountChanged push type with an empty identifier, so the
            // push names no specific item.
            var pushInfo = new PushNotificationEventInfo(PushNotificationEventType.AccountChanged, string.Empty);
            var alertInfo = new TriggeredAlertInfo(name, description, notification, pushInfo, triggeredTime);

            return alertInfo;
        }

        /// <summary>
        /// Status change alert; its description has four placeholders: account id, server address,
        /// previous status, new status.
        /// </summary>
        private static TriggeredAlertInfo GetAccountStatusCahngeAlertInfo(AccountInfo accountInfo, LoginInfo loginInfo,
            string prevStatus, string newStatus, DateTime triggeredTime)
        {
            var name = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAccountStatusChangeAlertName"), accountInfo?.AccountId);
            var description = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAccountStatusChangeAlertDescription"), accountInfo?.AccountId, loginInfo?.Server?.Address, prevStatus, newStatus);
            var pushInfo = new PushNotificationEventInfo(PushNotificationEventType.AccountChanged, string.Empty);
            // No notification text is built for status changes; an empty string is passed in its
            // place.
            var alertInfo = new TriggeredAlertInfo(name, description, string.Empty, pushInfo, triggeredTime);

            return alertInfo;
        }

        /// <summary>
        /// Leverage change alert; like the status alert it reports old and new values, but it also
        /// supplies a notification.
        /// </summary>
        private static TriggeredAlertInfo GetAccountLeverageChangeAlertInfo(AccountInfo accountInfo, LoginInfo loginInfo,
            string prevLeverage, string newLeverage, DateTime triggeredTime)
        {
            var name = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAccountLeverageChangeAlertName"), accountInfo?.AccountId);
            // Leverage values arrive as strings and are inserted as given, previous then new.
            var description = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAccountLeverageChangeAlertDescription"), accountInfo?.AccountId, loginInfo?.Server?.Address, prevLeverage, newLeverage);
            var notification = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAccountLeverageChangeAlertNotification"), accountInfo?.AccountId);
            var pushInfo = new PushNotificationEventInfo(PushNotificationEventType.AccountChanged, string.Empty);
            var alertInfo = new TriggeredAlertInfo(name, description, notification, pushInfo, triggeredTime);

            return alertInfo;
        }

        /// <summary>
        /// Balance alert; the sign of TransactionAmount drives both the operation label and the
        /// description template.
        /// </summary>
        private static TriggeredAlertInfo GetBalanceNotificationAlertInfo(BalanceNotification bn,
            AccountInfo accountInfo, LoginInfo loginInfo, DateTime triggeredTime)
        {
            string localizedOperationType;

            // Dividend uses dividend-specific labels; DepositWithdrawal and any other type share
            // the plain deposit and withdrawal labels.
            switch (bn.TransactionType)
            {
                case BalanceTransactionType.DepositWithdrawal:
                    // Zero counts as a deposit because the test is >= 0.0; for example, -250
                    // selects "withdrawal".
                    localizedOperationType = bn.TransactionAmount >= 0.0 ? LocalizeDictionary.GetLocalizedString("Strings", "deposit") : LocalizeDictionary.GetLocalizedString("Strings", "withdrawal");
                    break;

                case BalanceTransactionType.Dividend:
                    localizedOperationType = bn.TransactionAmount >= 0.0 ? LocalizeDictionary.GetLocalizedString("Strings", "dividendsDeposit") : LocalizeDictionary.GetLocalizedString("Strings", "dividendsWithdrawal");
                    break;

                default:
                    localizedOperationType = bn.TransactionAmount >= 0.0 ? LocalizeDictionary.GetLocalizedString("Strings", "deposit") : LocalizeDictionary.GetLocalizedString("Strings", "withdrawal");
                    break;
            }

            var name = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAccountNonTradingOperationAlertName"), accountInfo?.AccountId);
            // The template is chosen by the same sign test, so label and template always agree on
            // direction.
            var descriptionValueId = bn.TransactionAmount >= 0.0 ? "fmtStrAccountNonTradingOperationAlertDescriptionDeposit" : "fmtStrAccountNonTradingOperationAlertDescriptionWithdrawal";
            // The amount is taken as absolute (-250 becomes 250) because direction is already in
            // the template; the balance keeps its sign. Both are rounded via
            // ToDecimalDigitsMoreOrEqualDefined with the currency precision, printed in invariant
            // culture so "." is the decimal separator whatever the UI culture, and followed by a
            // space and the currency code.
            var description = string.Format(LocalizeDictionary.GetLocalizedString("Strings", descriptionValueId), accountInfo?.AccountId, loginInfo?.Server?.Address, localizedOperationType, $"{Math.Abs(bn.TransactionAmount).ToDecimalDigitsMoreOrEqualDefined(bn.TransactionCurrencyPrecision).ToString(CultureInfo.InvariantCulture)} {bn.TransactionCurrency}", $"{bn.Balance.ToDecimalDigitsMoreOrEqualDefined(bn.TransactionCurrencyPrecision).ToString(CultureInfo.InvariantCulture)} {bn.TransactionCurrency}");
            var notification = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAccountNonTradingOperationAlertNotification"), accountInfo?.AccountId);
            // Balance events use their own push type with an empty identifier.
            var pushInfo = new PushNotificationEventInfo(PushNotificationEventType.Balance, string.Empty);
            var alertInfo = new TriggeredAlertInfo(name, description, notification, pushInfo, triggeredTime);

            return alertInfo;
        }

        #endregion
    }
}
