/*
 * Formats trading-session ranges for display and maps disabled off-time features to a session
 * status. The session-string methods read the current or next open range of a StatusGroupInfo.
 * When both ends are set, they pass them to GetTimeString, which converts the UTC times with
 * TimeCommon.UtcToTimeKind; a missing end gives an empty string.
 */
using System;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Extensions
{
    public static class SessionInfoExtensions
    {
        public static string GetCurrentSessionTimeString(this StatusGroupInfo statusGroupInfo, TradeTimeKind tradeTimeKind)
        {
            if (statusGroupInfo.CurrDateRange.StartTime.HasValue && statusGroupInfo.CurrDateRange.EndTime.HasValue)
            {
                return GetTimeString(statusGroupInfo.CurrDateRange.StartTime.Value, statusGroupInfo.CurrDateRange.EndTime.Value, tradeTimeKind);
            }

            return String.Empty;
        }

        public static string GetNextOpenSessionTimeString(this StatusGroupInfo statusGroupInfo, TradeTimeKind tradeTimeKind)
        {
            if (statusGroupInfo.OpenDateRange.StartTime.HasValue && statusGroupInfo.OpenDateRange.EndTime.HasValue)
            {
                return GetTimeString(statusGroupInfo.OpenDateRange.StartTime.Value, statusGroupInfo.OpenDateRange.EndTime.Value, tradeTimeKind);
            }

            return String.Empty;
        }

        public static string GetTimeString(DateTime startTime, DateTime endTime, TradeTimeKind tradeTimeKind)
        {
            // Years before 2000 and after 9000 act as open bounds: both open gives the localized
            // "daily" text, an open end alone gives "since" plus the start.
            if (startTime.Year < 2000 && endTime.Year > 9000)
            {
                return LocalizeDictionary.GetLocalizedString("Strings", "daily", LocalizeDictionary.Instance.Culture);
            }

            if (endTime.Year > 9000)
            {
                return LocalizeDictionary.GetLocalizedString("Strings", "since", LocalizeDictionary.Instance.Culture) + " " + TimeCommon.UtcToTimeKind(startTime, tradeTimeKind).ToString("dd.MM.yyyy HH:mm");
            }
            
            var endTimeInTimeKind = TimeCommon.UtcToTimeKind(endTime, tradeTimeKind);

            string endTimeString;
            // An end at hh:59:59.999 is rounded up: 13:59:59.999 shows 14:00, and 23:59:59.999
            // stays on its own date as 24:00 instead of 00:00 of the next day.
            if (endTimeInTimeKind.Minute == 59 && endTimeInTimeKind.Second == 59 && endTimeInTimeKind.Millisecond == 999)
                endTimeString = endTimeInTimeKind.Hour == 23 ? endTimeInTimeKind.ToString("dd.MM.yyyy 24:00") : endTimeInTimeKind.AddMilliseconds(1).ToString("dd.MM.yyyy HH:mm");
            else 
                endTimeString = endTimeInTimeKind.ToString("dd.MM.yyyy HH:mm");

            return TimeCommon.UtcToTimeKind(startTime, tradeTimeKind).ToString("dd.MM.yyyy HH:mm") + " - " + endTimeString;
        }
        
        public static SymbolSessionStatus GetClientSymbolSessionStatus(this OffTimeDisabledFeatures disabledFeatures)
        {
            // Trade and quote history both allowed means the main session; trade without quote
            // history means the additional session; disabled trade is always Closed.
            if (!disabledFeatures.HasFlagSet(OffTimeDisabledFeatures.Trade) && !disabledFeatures.HasFlagSet(OffTimeDisabledFeatures.QuoteHistory))
            {
                return SymbolSessionStatus.OpenMain;
            }

            if (!disabledFeatures.HasFlagSet(OffTimeDisabledFeatures.Trade) && disabledFeatures.HasFlagSet(OffTimeDisabledFeatures.QuoteHistory))
            {
                return SymbolSessionStatus.OpenAdditional;
            }

            return SymbolSessionStatus.Closed;
        }
        
        public static bool IsBarGenerationEnabled(this OffTimeDisabledFeatures disabledFeatures, bool isLastSymbol)
        {
            // Last symbols always generate bars; others only while quote history is not disabled.
            return isLastSymbol || !disabledFeatures.HasFlagSet(OffTimeDisabledFeatures.QuoteHistory);
        }
    }
}
