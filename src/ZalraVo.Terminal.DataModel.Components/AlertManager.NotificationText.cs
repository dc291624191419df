/*
 * Builds the text of triggered-alert notifications and checks it against the size limits of push
 * and Telegram delivery. GetChartIndicatorChangeAlertInfo turns a chart-indicator alert into a
 * localized title, a description and a push event record. When a full body is too long, the two
 * Split methods pass a shrinking slice of the caller's argument array to a supplied delegate. They
 * repeat this until the rebuilt body passes the matching length check, and collect one description
 * per slice. The size checks keep no state, while the queue processors and limit fields are static
 * and shared by every AlertManager instance.
 */
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using System;
using System.Collections.Generic;
using System.Net;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.DataModel.Components
{
    public partial class AlertManager : IQuoteSubscriber
    {
        /// <summary>
        /// Both processors are static, so all AlertManager instances share one bounded queue per
        /// channel, sized by Constants.NotificationsMaxQueueSize.
        /// </summary>
        private static readonly LimitedSizeTaskQueueProcessor TelegramNotificationsProcessor = new LimitedSizeTaskQueueProcessor(Constants.NotificationsMaxQueueSize);
        private static readonly LimitedSizeTaskQueueProcessor MailNotificationsProcessor = new LimitedSizeTaskQueueProcessor(Constants.NotificationsMaxQueueSize);

        private static char SeparatorChar1 = '\n';
        private static char SeparatorChar2 = ' ';

        /// <summary>
        /// The limit is in UTF-8 bytes of the header plus the encoded body, and the check is
        /// inclusive, so a message of exactly 4000 bytes passes.
        /// </summary>
        private static int TelegramMsgMaxCount = 4000;

        /// <summary>
        /// Returns null when the alert carries no chart-indicator change data, so callers must
        /// handle a null result. Otherwise the push event record is keyed by the alert's unique
        /// symbol name.
        /// </summary>
        private static TriggeredAlertInfo GetChartIndicatorChangeAlertInfo(Alert alert, DateTime triggeredTime)
        {
            if (alert.AlertChartIndicatorChange == null)
            {
                return null;
            }

            var title = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrChartIndicatorChangeAlertName", null), alert.AlertChartIndicatorChange.IndicatorName, alert.AlertChartIndicatorChange.LineName);

            bool isTrendUp;
            // The higher conditions use the "went above" text, the lower ones the "went below"
            // text, and any other condition falls back to "went above".
            switch (alert.Condition)
            {
                case AlertConditions.BidHigherThan:
                case AlertConditions.BidEqualsOrHigherThan:
                    isTrendUp = true;
                    break;
                case AlertConditions.BidLowerThan:
                case AlertConditions.BidEqualsOrLowerThan:
                    isTrendUp = false;
                    break;
                default:
                    isTrendUp = true;
                    break;
            }

            // ConditionPrice is formatted with the alert's own PriceFormat and the invariant
            // culture, so the decimal separator is always a dot; with PriceFormat "F2", 1.5
            // becomes "1.50".
            string description = string.Format(LocalizeDictionary.GetLocalizedString("Strings", isTrendUp ? "fmtStrChartIndicatorWentAboveAlertDescription" : "fmtStrChartIndicatorWentBelowAlertDescription", null), alert.AlertChartIndicatorChange.IndicatorName, alert.AlertChartIndicatorChange.LineName, alert.ConditionPrice.ToString(alert.PriceFormat, System.Globalization.CultureInfo.InvariantCulture), alert.AlertChartIndicatorChange.ChartTitle);

            PushNotificationEventInfo notificationEventInfo = new PushNotificationEventInfo(PushNotificationEventType.ChartIndicatorChange, alert.UniqueSymbolName);

            TriggeredAlertInfo alertInfo = new TriggeredAlertInfo(title, description, string.Empty, notificationEventInfo, triggeredTime);

            return alertInfo;
        }

        /// <summary>
        /// Uses the fewest decimals (0, 1 or 2) that show the value exactly, and otherwise rounds
        /// away from zero to two places. For example 5 gives "5" and 5.50 gives "5.5", because
        /// decimal equality ignores scale; 5.125 gives "5.13".
        /// </summary>
        private static string PercentToString(decimal percent)
        {
            if (Math.Round(percent, 0, MidpointRounding.AwayFromZero) == percent)
                return percent.ToString("F0", System.Globalization.CultureInfo.InvariantCulture) ?? "";

            if (Math.Round(percent, 1, MidpointRounding.AwayFromZero) == percent)
                return percent.ToString("F1", System.Globalization.CultureInfo.InvariantCulture) ?? "";

            return Math.Round(percent, 2, MidpointRounding.AwayFromZero).ToString("F2", System.Globalization.CultureInfo.InvariantCulture) ?? "";
        }

        /// <summary>
        /// Returns null when the unsplit body already fits. Otherwise it returns descriptions that
        /// each cover a run of consecutive args in order, and each one fits the push limit when
        /// wrapped into a body.
        /// </summary>
        private static List<string> SplitPushNotificationDescription<TArg>(Alert alert, TriggeredAlertInfo alertInfo, LoginInfo loginInfo, bool isTest, Func<IEnumerable<TArg>, string> makeAlertDescription, TArg[] args)
        {
            var title = alertInfo.GetNotificationTitle(isTest);
            var body = alertInfo.GetNotificationBody(loginInfo, alert.PushNotificationSource, false);
            if (VerifyPushNotificationMessageLength(title, body, alertInfo.EventInfo.EventType.ToString(), alertInfo.EventInfo.EventData, loginInfo?.Server?.Address, loginInfo?.Login))
            {
                // don't need to split
                return null;
            }

            List<string> notificationBodies = new List<string>();

            var alertDescriptionSegmentBegin = 0;
            // This length is not reset between segments, so each new segment first tries the last
            // size that fitted.
            var alertDescriptionSegmentLength = args.Length;        // may vary to fit to max message size

            var alertDescriptionSegmentArg = ArraySegment<TArg>.Empty;
            while (alertDescriptionSegmentBegin < args.Length)
            {
                // On the first pass of a segment the current length is tried as is, and it shrinks
                // only after a failed check.
                var updateSegmentLength = true;
                var autosplittingAdviced = false;
                string alertDescriptionSegment = null;
                do
                {
                    if (!updateSegmentLength)
                    {
                        var prevLength = alertDescriptionSegmentLength;
                        // The length is scaled by 0.66 with default banker's rounding. For example
                        // 10 goes to 7, then 5, 3, 2 and 1.
                        alertDescriptionSegmentLength = (int)Math.Round(prevLength * 0.66);
                        // Forces progress when rounding stalls: at 1, 1 * 0.66 rounds back to 1,
                        // so the length drops to 0.
                        if (prevLength == alertDescriptionSegmentLength)
                            alertDescriptionSegmentLength--;

                        // Reaching zero means a single argument still overflows. The break leaves
                        // the do-while without another length check.
                        if (alertDescriptionSegmentLength < 1)
                        {
                            alertDescriptionSegmentLength = 1;
                            autosplittingAdviced = true;
                            break;
                        }
                    }

                    updateSegmentLength = false;

                    // Clamps the slice to the remaining args; with 10 args, begin 7 and length 5
                    // the count is 3.
                    var arrayComponentCount = Math.Min(alertDescriptionSegmentLength, args.Length - alertDescriptionSegmentBegin);
                    alertDescriptionSegmentArg = new ArraySegment<TArg>(args, alertDescriptionSegmentBegin, arrayComponentCount);

                    alertDescriptionSegment = makeAlertDescription(alertDescriptionSegmentArg);
                    // The full body is rebuilt around the segment text each time, so the check
                    // measures what would actually be sent.
                    body = BusinessObjectsExtensions.GetNotificationBody(alertDescriptionSegment, alertInfo.Notification, loginInfo, alert.PushNotificationSource);
                }
                while (!VerifyPushNotificationMessageLength(title, body, alertInfo.EventInfo.EventType.ToString(), alertInfo.EventInfo.EventData, loginInfo?.Server?.Address, loginInfo?.Login));

                // Moves past that one argument without adding an entry, so an argument that alone
                // exceeds the limit produces no description.
                if (autosplittingAdviced)
                {
                    alertDescriptionSegmentBegin += 1;
                    continue;
                }

                notificationBodies.Add(alertDescriptionSegment);
                // Advances by the slice's real Count, which Math.Min may have cut at the tail, so
                // no argument is covered twice.
                alertDescriptionSegmentBegin += alertDescriptionSegmentArg.Count;
            }

            return notificationBodies;
        }

        /// <summary>
        /// Same shrink-and-retry algorithm as the push variant, but it builds bodies with the
        /// Telegram source and measures them with the Telegram check. It returns null when the full
        /// body already fits.
        /// </summary>
        private static List<string> SplitTelegramNotificationDescription<TArg>(Alert alert, TriggeredAlertInfo alertInfo, LoginInfo loginInfo, bool isTest, Func<IEnumerable<TArg>, string> makeAlertDescription, TArg[] args)
        {
            var title = alertInfo.GetNotificationTitle(isTest);
            var body = alertInfo.GetNotificationBody(loginInfo, alert.TelegramNotificationSource, false);
            if (VerifyTelegramMessageLength(title, body))
            {
                return null;
            }

            List<string> notificationBodies = new List<string>();

            var alertDescriptionSegmentBegin = 0;
            // As in the push variant, the length carries over between segments, and an argument
            // too large on its own is skipped.
            var alertDescriptionSegmentLength = args.Length;        // may vary to fit to max message size

            var alertDescriptionSegmentArg = ArraySegment<TArg>.Empty;
            while (alertDescriptionSegmentBegin < args.Length)
            {
                var updateSegmentLength = true;
                var autosplittingAdviced = false;
                string alertDescriptionSegment = null;
                do
                {
                    if (!updateSegmentLength)
                    {
                        var prevLength = alertDescriptionSegmentLength;
                        alertDescriptionSegmentLength = (int)Math.Round(prevLength * 0.66);
                        if (prevLength == alertDescriptionSegmentLength)
                            alertDescriptionSegmentLength--;

                        if (alertDescriptionSegmentLength < 1)
                        {
                            alertDescriptionSegmentLength = 1;
                            autosplittingAdviced = true;
                            break;
                        }
                    }

                    updateSegmentLength = false;

                    var arrayComponentCount = Math.Min(alertDescriptionSegmentLength, args.Length - alertDescriptionSegmentBegin);
                    alertDescriptionSegmentArg = new ArraySegment<TArg>(args, alertDescriptionSegmentBegin, arrayComponentCount);

                    alertDescriptionSegment = makeAlertDescription(alertDescriptionSegmentArg);
                    // Each attempt wraps the segment in a full body so the HTML-encoded size is
                    // measured as sent.
                    body = BusinessObjectsExtensions.GetNotificationBody(alertDescriptionSegment, alertInfo.Notification, loginInfo, alert.TelegramNotificationSource);
                }
                while (!VerifyTelegramMessageLength(title, body));

                if (autosplittingAdviced)
                {
                    alertDescriptionSegmentBegin += 1;
                    continue;
                }

                notificationBodies.Add(alertDescriptionSegment);
                alertDescriptionSegmentBegin += alertDescriptionSegmentArg.Count;
            }

            return notificationBodies;
        }

        /// <summary>
        /// Title, body and event type count at twice their UTF-8 byte size, while event data,
        /// server and login count once, and null or empty values add nothing. For example, ASCII
        /// title 10, body 100 and event type 20 give 260, plus 30 bytes of data gives 290, which is
        /// within 3796.
        /// </summary>
        private static bool VerifyPushNotificationMessageLength(string title, string body, string eventType, string eventData, string server, string login)
        {
            var utf16ByteCount = 2 * ((string.IsNullOrEmpty(title) ? 0 : System.Text.Encoding.UTF8.GetByteCount(title))
                + (string.IsNullOrEmpty(body) ? 0 : System.Text.Encoding.UTF8.GetByteCount(body))
                + (string.IsNullOrEmpty(eventType) ? 0 : System.Text.Encoding.UTF8.GetByteCount(eventType)))
                + (string.IsNullOrEmpty(eventData) ? 0 : System.Text.Encoding.UTF8.GetByteCount(eventData))
                + (string.IsNullOrEmpty(server) ? 0 : System.Text.Encoding.UTF8.GetByteCount(server))
                + (string.IsNullOrEmpty(login) ? 0 : System.Text.Encoding.UTF8.GetByteCount(login));

            return utf16ByteCount <= 3796;
        }

        private static bool VerifyTelegramMessageLength(string title, string body)
        {
            // The size is measured on the text as sent: header, newline, then the HTML-encoded
            // body. Encoding expands characters such as '&' into '&amp;', so the raw body would
            // undercount.
            var message = $"{GetTelegramMessageHeader(title)}{Environment.NewLine}{WebUtility.HtmlEncode(body)}";
            return System.Text.Encoding.UTF8.GetByteCount(message) <= TelegramMsgMaxCount;
        }

        /// <summary>
        /// Immutable pair of a property name and its new value as text, both set only through the
        /// constructor.
        /// </summary>
        private struct ChangedProperty
        {
            public string Name { get; }
            public string NewValue { get; }

            public ChangedProperty(string name, string newValue)
            {
                Name = name;
                NewValue = newValue;
            }
        }
    }
}
