/*
 * Builds the display texts and push-notification payload for an alert that has fired, with one
 * static builder per kind of alert: quote, price change, time, economic calendar, margin state,
 * account state, execution report and net position. Each builder looks up format strings in the
 * "Strings" localization dictionary. It fills them with symbol names, prices, percentages or
 * account data, and formats numbers with the invariant culture so the decimal separator does not
 * follow the UI culture. It packs the texts, a PushNotificationEventInfo and the trigger time into
 * a TriggeredAlertInfo. Every builder is static and reads no AlertManager state. Several return
 * null when the input matches no handled case, so callers must be ready for a null result.
 */
using System;
using System.Globalization;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.DataModel;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.DataModel.Components
{
    public partial class AlertManager : IQuoteSubscriber
    {
        #region Quote alert

        /// <summary>
        /// Branches first on AlertType and then on Condition (for quotes) or PriceChangeType (for
        /// price change). A null symbol is allowed: every text then falls back to the alert's own
        /// DisplaySymbolName and PriceFormat. activatedValue and isValueUp are read only on the
        /// price change path; quote conditions ignore them and report the configured ConditionPrice
        /// instead.
        /// </summary>
        private static TriggeredAlertInfo GetQuoteAlertInfo(Alert alert, decimal activatedValue, bool isValueUp, Symbol symbol, DateTime triggeredTime)
        {
            // One payload keyed by the unique symbol name serves every quote and price change
            // alert built by this method.
            var alertEventInfo = new PushNotificationEventInfo(type: PushNotificationEventType.Quotes, data: alert.UniqueSymbolName);

            switch (alert.AlertType)
            {
                case AlertType.Quotes:
                    // The alert name is shared by every quote condition below, so only the
                    // description and notification vary by condition.
                    var alertName = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPriceMovement"), symbol?.DisplayName ?? alert.DisplaySymbolName);
                    switch (alert.Condition)
                    {
                        // The description reports the configured ConditionPrice, not the price
                        // that actually fired, formatted with the instrument's price format. For
                        // example, with a price format such as "0.00000", a condition price of
                        // 1.2345 prints as "1.23450".
                        case AlertConditions.AskHigherThan:
                            var askAboveDescription =
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAskWentAbove"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName,
                                    alert.ConditionPrice.ToString(symbol?.PriceFormat ?? alert.PriceFormat, CultureInfo.InvariantCulture));
                            // All ask conditions share one notification key, which takes only the
                            // symbol name, so the notification never states the price or the
                            // direction.
                            var askAboveNotification =
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAskAchievedValueNotification"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName);
                            return new TriggeredAlertInfo(alertName, askAboveDescription, askAboveNotification, alertEventInfo, triggeredTime);
                        // Same as the case above, with only the description key changed to the
                        // "went below" wording.
                        case AlertConditions.AskLowerThan:
                            var askBelowDescription =
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAskWentBelow"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName,
                                    alert.ConditionPrice.ToString(symbol?.PriceFormat ?? alert.PriceFormat, CultureInfo.InvariantCulture));
                            var askBelowNotification =
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAskAchievedValueNotification"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName);
                            return new TriggeredAlertInfo(alertName, askBelowDescription, askBelowNotification, alertEventInfo, triggeredTime);
                        // The two equality conditions build exactly the same texts.
                        case AlertConditions.AskEqualsOrHigherThan:
                        case AlertConditions.AskEqualsOrLowerThan:
                            // Both the equal-or-higher and the equal-or-lower conditions get the
                            // "became equal to" wording, so the description does not say which
                            // side the ask came from.
                            var askEqDescription =
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAskBecameEqualTo"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName,
                                    alert.ConditionPrice.ToString(symbol?.PriceFormat ?? alert.PriceFormat, CultureInfo.InvariantCulture));
                            var askEqNotification =
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAskAchievedValueNotification"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName);
                            return new TriggeredAlertInfo(alertName, askEqDescription, askEqNotification, alertEventInfo, triggeredTime);
                        // The bid cases repeat the ask pattern, with bid description keys and a
                        // bid notification key shared by all bid conditions.
                        case AlertConditions.BidHigherThan:
                            var bidAboveDescription =
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrBidWentAbove"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName,
                                    alert.ConditionPrice.ToString(symbol?.PriceFormat ?? alert.PriceFormat, CultureInfo.InvariantCulture));
                            var bidAboveNotification =
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrBidAchievedValueNotification"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName);
                            return new TriggeredAlertInfo(alertName, bidAboveDescription, bidAboveNotification, alertEventInfo, triggeredTime);

                        case AlertConditions.BidLowerThan:
                            var bidBelowDescription =
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrBidWentBelow"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName,
                                    alert.ConditionPrice.ToString(symbol?.PriceFormat ?? alert.PriceFormat, CultureInfo.InvariantCulture));
                            var bidBelowNotification =
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrBidAchievedValueNotification"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName);
                            return new TriggeredAlertInfo(alertName, bidBelowDescription, bidBelowNotification, alertEventInfo, triggeredTime);

                        case AlertConditions.BidEqualsOrHigherThan:
                        case AlertConditions.BidEqualsOrLowerThan:
                            var bidEqDescription =
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrBidBecameEqualTo"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName,
                                    alert.ConditionPrice.ToString(symbol?.PriceFormat ?? alert.PriceFormat, CultureInfo.InvariantCulture));
                            var bidEqNotification =
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrBidAchievedValueNotification"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName);
                            return new TriggeredAlertInfo(alertName, bidEqDescription, bidEqNotification, alertEventInfo, triggeredTime);

                        // Spread values are formatted with the fixed Alert.SpreadFormat rather
                        // than the symbol's price format, so the number of spread digits does not
                        // depend on the instrument.
                        case AlertConditions.SpreadHigherThan:
                            var spreadAboveDescription =
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSpreadWentAbove"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName,
                                    alert.ConditionPrice.ToString(Alert.SpreadFormat, CultureInfo.InvariantCulture));
                            var spreadAboveNotification =
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSpreadAchievedValueNotification"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName);
                            return new TriggeredAlertInfo(alertName, spreadAboveDescription, spreadAboveNotification, alertEventInfo, triggeredTime);

                        case AlertConditions.SpreadLowerThan:
                            var spreadBelowDescription =
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSpreadWentBelow"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName,
                                    alert.ConditionPrice.ToString(Alert.SpreadFormat, CultureInfo.InvariantCulture));
                            var spreadBelowNotification =
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSpreadAchievedValueNotification"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName);
                            return new TriggeredAlertInfo(alertName, spreadBelowDescription, spreadBelowNotification, alertEventInfo, triggeredTime);

                        // As with ask and bid, both equality directions of the spread give the
                        // same texts.
                        case AlertConditions.SpreadEqualsOrHigherThan:
                        case AlertConditions.SpreadEqualsOrLowerThan:
                            var spreadEqDescription =
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSpreadBecameEqualTo"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName,
                                    alert.ConditionPrice.ToString(Alert.SpreadFormat, CultureInfo.InvariantCulture));
                            var spreadEqNotification =
                                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSpreadAchievedValueNotification"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName);
                            return new TriggeredAlertInfo(alertName, spreadEqDescription, spreadEqNotification, alertEventInfo, triggeredTime);
                    }
                    // A quote condition not listed above falls through to the final null.
                    break;

                // For price change alerts, isValueUp picks the up or down variant of every key, so
                // the name, description and notification all carry the direction, and
                // activatedValue is the reported price.
                case AlertType.PriceChange:
                    
                    switch (alert.PriceChangeType)
                    {
                        case PriceChangeType.Ask:
                            // The name here depends on direction and price side, unlike the single
                            // shared name used for quote conditions.
                            var askChangeName = string.Format(LocalizeDictionary.GetLocalizedString("Strings", isValueUp ? "fmtStrAskUpToday" : "fmtStrAskDownToday"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName);
                            string askChangeDescription;

                            // The percentage wording is used only when the deviation is strictly
                            // positive. For example, a deviation of 2 inserts PercentToString(2)
                            // as the second argument and the price as the third. A deviation of 0
                            // or below falls to the plain wording, which has only the name and the
                            // price.
                            if (alert.PriceChangeDeviationInPercentage > 0)
                            {
                                askChangeDescription = string.Format(LocalizeDictionary.GetLocalizedString("Strings", isValueUp ? "fmtStrAskUpTodayPercentDescription" : "fmtStrAskDownTodayPercentDescription"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName,
                                    PercentToString(alert.PriceChangeDeviationInPercentage),
                                    activatedValue.ToString(symbol?.PriceFormat ?? alert.PriceFormat, CultureInfo.InvariantCulture));

                            }
                            else
                            {
                                // Plain wording: the price moves to the second placeholder because
                                // no percentage is inserted.
                                askChangeDescription = string.Format(LocalizeDictionary.GetLocalizedString("Strings", isValueUp ? "fmtStrAskUpTodayDescription" : "fmtStrAskDownTodayDescription"),
                                  symbol?.DisplayName ?? alert.DisplaySymbolName,
                                  activatedValue.ToString(symbol?.PriceFormat ?? alert.PriceFormat, CultureInfo.InvariantCulture));
                            }
                            
                            var askChangeNotification = string.Format(LocalizeDictionary.GetLocalizedString("Strings", isValueUp ? "fmtStrAskUpTodayNotification" : "fmtStrAskDownTodayNotification"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName);
                            
                            return new TriggeredAlertInfo(askChangeName, askChangeDescription, askChangeNotification, alertEventInfo, triggeredTime);


                        // Mirrors the ask branch, including the strictly positive deviation test
                        // that chooses the percentage wording.
                        case PriceChangeType.Bid:
                            var bidChangeName = string.Format(LocalizeDictionary.GetLocalizedString("Strings", isValueUp ? "fmtStrBidUpToday" : "fmtStrBidDownToday"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName);
                            
                            string bidChangeDescription;
                            if (alert.PriceChangeDeviationInPercentage > 0)
                            {
                                bidChangeDescription = string.Format(LocalizeDictionary.GetLocalizedString("Strings", isValueUp ? "fmtStrBidUpTodayPercentDescription" : "fmtStrBidDownTodayPercentDescription"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName,
                                    PercentToString(alert.PriceChangeDeviationInPercentage),
                                    activatedValue.ToString(symbol?.PriceFormat ?? alert.PriceFormat, CultureInfo.InvariantCulture));
                            }
                            else
                            {
                                bidChangeDescription = string.Format(LocalizeDictionary.GetLocalizedString("Strings", isValueUp ? "fmtStrBidUpTodayDescription" : "fmtStrBidDownTodayDescription"),
                                 symbol?.DisplayName ?? alert.DisplaySymbolName,
                                 activatedValue.ToString(symbol?.PriceFormat ?? alert.PriceFormat, CultureInfo.InvariantCulture));
                            }
                            
                            var bidChangeNotification = string.Format(LocalizeDictionary.GetLocalizedString("Strings", isValueUp ? "fmtStrBidUpTodayNotification" : "fmtStrBidDownTodayNotification"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName);
                            
                            return new TriggeredAlertInfo(bidChangeName, bidChangeDescription, bidChangeNotification, alertEventInfo, triggeredTime);


                        // The spread branch has no percentage wording:
                        // PriceChangeDeviationInPercentage is ignored here, and activatedValue is
                        // always formatted with Alert.SpreadFormat.
                        case PriceChangeType.Spread:
                            var spreadChangeName = string.Format(LocalizeDictionary.GetLocalizedString("Strings", isValueUp ? "fmtStrSpreadUpToday" : "fmtStrSpreadDownToday"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName);
                            var spreadChangeDescription = string.Format(LocalizeDictionary.GetLocalizedString("Strings", isValueUp ? "fmtStrSpreadUpTodayDescription" : "fmtStrSpreadDownTodayDescription"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName,
                                    activatedValue.ToString(Alert.SpreadFormat, CultureInfo.InvariantCulture));
                            var spreadChangeNotification = string.Format(LocalizeDictionary.GetLocalizedString("Strings", isValueUp ? "fmtStrSpreadUpTodayNotification" : "fmtStrSpreadDownTodayNotification"),
                                    symbol?.DisplayName ?? alert.DisplaySymbolName);
                            return new TriggeredAlertInfo(spreadChangeName, spreadChangeDescription, spreadChangeNotification, alertEventInfo, triggeredTime);
                    }                    
                    // A PriceChangeType other than Ask, Bid or Spread leaves the switch and
                    // reaches the null at the end.
                    break;
            }

            // Alert types other than quotes and price change, and unmatched conditions,
            // return null; callers must expect it.
            return null;
        }

        #endregion

        /// <summary>
        /// The description shows ConditionDateTime exactly as stored, in
        /// TimeCommon.TimeAlertFormat. The payload instead carries, as a string, the tick count of
        /// the time returned by TimeCommon.TimeKindToUtc for that value and timeKind. The shown
        /// text and the payload can therefore express different clocks for the same moment.
        /// </summary>
        private static TriggeredAlertInfo GetTimeAlertInfo(Alert alert, TradeTimeKind timeKind, DateTime triggeredTime)
        {
            var utcTime = TimeCommon.TimeKindToUtc(alert.ConditionDateTime, timeKind);
            return new TriggeredAlertInfo(
                LocalizeDictionary.GetLocalizedString("Strings", "timeAlertStr"),
                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrTimeAlertAchievedDescription"), alert.ConditionDateTime.ToString(TimeCommon.TimeAlertFormat, CultureInfo.InvariantCulture)),
                LocalizeDictionary.GetLocalizedString("Strings", "timeAlertAchievedNotification"),
                new PushNotificationEventInfo(type: PushNotificationEventType.TimeCondition, data: utcTime.Ticks.ToString()),
                triggeredTime);
        }

        /// <summary>
        /// The Volatility value is cast to EconomicCalendarVolatility so that GetImpactString can
        /// supply the impact wording. That wording appears in both the name and the description
        /// (second argument, after the event text). A null calendar event Id becomes an empty
        /// payload string.
        /// </summary>
        private static TriggeredAlertInfo GetEconomicCalendarEventAlertInfo(Alert alert, EconomicCalendarItem calendarEvent, DateTime triggeredTime)
        {

            return new TriggeredAlertInfo(
                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrEcomomicCalendarAlertName"), ((EconomicCalendarVolatility)calendarEvent.Volatility).GetImpactString()),
                string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrEcomomicCalendarAlertDescription"), calendarEvent.Event,
                    ((EconomicCalendarVolatility)calendarEvent.Volatility).GetImpactString(),
                    calendarEvent.CountryCurrency
                    ),
                LocalizeDictionary.GetLocalizedString("Strings", "ecomomicCalendarAlertNotification"),
                new PushNotificationEventInfo(type: PushNotificationEventType.EconomicCalendar, data: calendarEvent.Id ?? string.Empty),
                triggeredTime);
        }

        /// <summary>
        /// Public builder for margin call, margin call revocation and stop out. accountInfo may be
        /// null: the AccountId argument then becomes null, which string.Format renders as empty
        /// text. Notification types other than these three return null.
        /// </summary>
        public static TriggeredAlertInfo GetMarginLevelStateAlertInfo(NotificationType notificationType, AccountInfo accountInfo, DateTime triggeredTime)
        {
            switch (notificationType)
            {
                // Margin call and its revocation have no notification text (string.Empty) and an
                // empty payload, so only the event type tells them apart for push handling.
                case NotificationType.MarginCall:
                    return new TriggeredAlertInfo(string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrMarginCallAlertName"), accountInfo?.AccountId),
                        LocalizeDictionary.GetLocalizedString("Strings", "marginCallAlertDescription"),
                        string.Empty,
                        new PushNotificationEventInfo(type: PushNotificationEventType.MarginCall, data: string.Empty), triggeredTime);
                case NotificationType.MarginCallRevocation:
                    return new TriggeredAlertInfo(string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrMarginCallRevocationAlertName"), accountInfo?.AccountId),
                        LocalizeDictionary.GetLocalizedString("Strings", "marginCallRevocationAlertDescription"),
                        string.Empty,
                        new PushNotificationEventInfo(type: PushNotificationEventType.MarginCallRevoked, data: string.Empty), triggeredTime);
                // Stop out is the one margin state with notification text, and both the
                // description and the notification carry the stop-out percentage.
                case NotificationType.StopOut:
                    string percent;
                    // The stored level is converted to decimal and scaled by 100 before
                    // formatting, so a level of 0.3 is passed to PercentToString as 30. With no
                    // account or no level, an empty string is inserted and the message simply
                    // omits the number.
                    if (accountInfo == null || !(accountInfo.StopOutLevel.HasValue))
                        percent = string.Empty;
                    else
                        percent = PercentToString((decimal)(accountInfo.StopOutLevel.Value) * 100);
                    return new TriggeredAlertInfo(string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrStopOutAlertName"), accountInfo?.AccountId),
                        string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrStopOutAlertDescription"), percent),
                        string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrStopOutAlertNotification"), percent),
                        new PushNotificationEventInfo(type: PushNotificationEventType.StopOut, data: string.Empty), triggeredTime);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns null at once when the account is unknown, because every branch needs AccountId.
        /// This differs from the margin-state builder, which tolerates a null account. Conditions
        /// other than MarginLevel and Equity also end in null.
        /// </summary>
        private static TriggeredAlertInfo GetAccountStateAlertInfo(Alert alert, AccountInfo accountInfo, DateTime triggeredTime)
        {
            if (accountInfo == null)
            {
                return null;
            }
            switch (alert.AccountStateCondition)
            {
                case AccountStateCondition.MarginLevel:
                    // MarginLevel is scaled by 100 for display only, so 1.5 is shown through
                    // PercentToString(150). The payload below keeps the raw value, rendered with
                    // the invariant culture as "1.5".
                    var marginPercent = PercentToString(alert.MarginLevel * 100);
                    return new TriggeredAlertInfo(
                        string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrMarginLevelAlertName"), accountInfo.AccountId, marginPercent),
                        string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrMarginLevelAlertDescription"), marginPercent),
                        string.Empty,
                        new PushNotificationEventInfo(type: PushNotificationEventType.MarginLevel, data: alert.MarginLevel.ToString(CultureInfo.InvariantCulture)),
                        triggeredTime);
                case AccountStateCondition.Equity:
                    // The equity threshold is shown with as many decimals as the account's balance
                    // currency precision. The payload again carries the unformatted EquityLevel in
                    // the invariant culture.
                    var equityValue = alert.EquityLevel.ToString(Currency.GetFormatByPrecision(accountInfo.BalanceCurrencyPrecision), CultureInfo.InvariantCulture);
                    return new TriggeredAlertInfo(
                        string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrEquityAlertName"), accountInfo.AccountId, equityValue, accountInfo.BalanceCurrency),
                        string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrEquityAlertDescription"), equityValue, accountInfo.BalanceCurrency),
                        string.Empty,
                        new PushNotificationEventInfo(type: PushNotificationEventType.Equity, data: alert.EquityLevel.ToString(CultureInfo.InvariantCulture)),
                        triggeredTime);
            }
            return null;
        }

        /// <summary>
        /// A null report, or a report whose ToAlertName gives null or empty, yields null. The name
        /// therefore decides whether a report produces an alert at all, and the description,
        /// notification and payload are built only after that check passes.
        /// </summary>
        public static TriggeredAlertInfo GetExecutionReportAlertInfo(ExecutionReport report, bool isTest = false)
        {
            if (report == null)
            {
                return null;
            }

            var name = report.ToAlertName();
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            // Because ?? binds tighter than ?:, this reads as isTest ? now : (report time ?? now).
            // A test run always stamps the current time in the configured TradeTimeKind. Otherwise
            // the report's own triggered time is used, falling back to now only when it is null.
            var time = !isTest ? report.GetTriggeredTime() ?? TimeCommon.Now(Config.Instance.Trading.TradeTimeKind) : TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
            
            return new TriggeredAlertInfo(name, report.ToAlertDescription(), report.ToAlertNotification(), report.ToPushNotificationEventInfo(), time);
        }

        /// <summary>
        /// Same shape as the execution report builder: a null argument or an empty name gives null,
        /// and the other texts and the payload come from extension methods on the event args.
        /// </summary>
        public static TriggeredAlertInfo GetNetPositionAlertInfo(NetPositionsUpdatedEventArgs e, bool isTest = false)
        {
            if (e == null)
            {
                return null;
            }

            var name = e.ToAlertName();
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            // As above, test mode always uses the current time, and normal mode prefers the
            // event's triggered time, with the current time in the configured TradeTimeKind when
            // that time is null.
            var time = !isTest ? e.GetTriggeredTime() ?? TimeCommon.Now(Config.Instance.Trading.TradeTimeKind) : TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
            return new TriggeredAlertInfo(name, e.ToAlertDescription(), e.ToAlertNotification(), e.ToPushNotificationEventInfo(), time);
        }
    }
}
