using System.Windows.Media;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common.BusinessObjects;
using System;

namespace ZalraVo.Terminal.Common.Extensions
{
    /// <summary>
    /// Helper class for manipulating and transforming business objects
    /// </summary>
    public static class AlgoExtensions
    {
        /// <summary>
        /// Extract signs that bot is running or is in a transition state to a start from a plugin/bot state
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public static bool IsBotRunning(this AlgoPluginState state)
        {
            return state == AlgoPluginState.Starting || state == AlgoPluginState.Running || state == AlgoPluginState.Reconnecting;
        }

        /// <summary>
        /// Extract signs that bot is stopped from a plugin/bot state
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public static bool IsBotStopped(this AlgoPluginState state)
        {
            return state == AlgoPluginState.Stopped || state == AlgoPluginState.Broken || state == AlgoPluginState.Faulted;
        }

        /// <summary>
        /// Convert to WPF color
        /// </summary>
        /// <param name="colorArgb"></param>
        /// <returns></returns>
        public static Color ToWindowsColor(this uint colorArgb)
        {
            // Reinterprets the uint as raw bytes in machine byte order. On a little-endian system,
            // byte 3 is the top byte, so 0x80FF0000 gives A=0x80, R=0xFF, G=0, B=0.
            var byteSpan = System.Runtime.InteropServices.MemoryMarshal.Cast<uint, byte>(new[] { colorArgb });
            return System.Windows.Media.Color.FromArgb(byteSpan[3], byteSpan[2], byteSpan[1], byteSpan[0]);
        }

        /// <summary>
        /// Convert to ARGB
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static uint ToArgb(this Color color)
        {
            // Writes the channels through a byte view of a one-element array. This is the exact
            // inverse of ToWindowsColor on the same byte order, so the round trip keeps the value
            // unchanged.
            var input = new uint[1] { 0 };
            var byteSpan = System.Runtime.InteropServices.MemoryMarshal.Cast<uint, byte>(input);
            byteSpan[3] = color.A;
            byteSpan[2] = color.R;
            byteSpan[1] = color.G;
            byteSpan[0] = color.B;
            return input[0];
        }

        /// <summary>
        /// Extract string description of alert's source object
        /// </summary>
        /// <param name="alert"></param>
        /// <returns></returns>
        public static string GetSourceString(this AlgoAlertUpdate alert)
        {
            if (alert == null)
                return string.Empty;

            // Server and chart-plugin sources wrap SourceName in a localized format. The indicator
            // host uses fixed text and ignores SourceName. Any other source returns the raw name.
            if (alert.Source == AlgoAlertSource.AlgoServer)
            {
                return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAlgoServer"), alert.SourceName);
            }
            else if (alert.Source == AlgoAlertSource.AlgoIndicatorPlugin)
            {
                return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrChart"), alert.SourceName);
            }
            else if (alert.Source == AlgoAlertSource.AlgoIndicatorHost)
            {
                return LocalizeDictionary.GetLocalizedString("Strings", "indicatorHost");
            }

            return alert.SourceName;
        }

        /// <summary>
        /// Extract string description of algo alert title
        /// </summary>
        /// <param name="source">Source of the alert</param>
        /// <param name="sourceName"></param>
        /// <returns></returns>
        public static string GetAlgoAlertTitle(this AlgoAlertSource source, string sourceName)
        {
            if (source == AlgoAlertSource.AlgoServer)
            {
                return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAlgoServerAlertTitle"), sourceName);
            }
            else if (source == AlgoAlertSource.AlgoIndicatorPlugin)
            {
                return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAlgoChartIndicatorAlertTitle"), sourceName);
            }
            else if (source == AlgoAlertSource.AlgoIndicatorHost)
            {
                return LocalizeDictionary.GetLocalizedString("Strings", "algoIndicatorHostAlert");
            }

            // Sources with no specific title fall back to the generic alert title; sourceName is
            // unused there.
            return LocalizeDictionary.GetLocalizedString("Strings", "algoAlert");
        }

        /// <summary>
        /// Extract string description of alert
        /// </summary>
        /// <param name="alert"></param>
        /// <param name="kind">Time zone of displayed time</param>
        /// <returns></returns>
        public static string GetDesctiptionString(this AlgoAlertUpdate alert, TradeTimeKind kind)
        {
            // A null TimeUtc formats as an empty time, not an exception, because of the
            // null-conditional chain.
            if (alert == null)
                return string.Empty;

            // A blank message selects the format that has no message slot, so the two resource
            // strings must keep their placeholder counts in step with the arguments passed.
            if (string.IsNullOrWhiteSpace(alert.Message))
            {
                return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAlgoAlertDescriptionWithoutMessage"),
                    alert.TimeUtc?.UtcToTimeKind(kind).ToString(TimeCommon.TimeOutputFormat), alert.InstanceId);
            }
            else
            {
                return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAlgoAlertDescription"),
                    alert.TimeUtc?.UtcToTimeKind(kind).ToString(TimeCommon.TimeOutputFormat), alert.InstanceId, alert.Message);
            }
        }

        /// <summary>
        /// Get localized server login error description
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public static string GetLocalizedAlgoServerLoginError(this string error)
        {
            if (string.IsNullOrEmpty(error))
                return string.Empty;
            // None means no error, so it maps to an empty string before the enum loop could
            // localize it.
            if (error == AlgoServerLoginError.None.ToString())
                return string.Empty;

            foreach (AlgoServerLoginError item in System.Enum.GetValues(typeof(AlgoServerLoginError)))
                if (error == item.ToString())
                    return LocalizeDictionary.GetLocalizedString("Strings", item.GetAttributeOfType<System.ComponentModel.DescriptionAttribute>().Description);

            // These literal texts are matched exactly, case included. Any unrecognised text is
            // returned as is.
            if (error == "Connection timeout")
                return LocalizeDictionary.GetLocalizedString("Strings", "ConnectionStateReason_Timeout");
            if (error == "Login request time out")
                return LocalizeDictionary.GetLocalizedString("Strings", "ConnectionStateReason_LoginTimeout");

            return error;
        }

        /// <summary>
        /// Check is time frame is TICKS, TICKSVWAP or TICKS_LEVEL2
        /// </summary>
        /// <param name="timeFrame"></param>
        /// <returns></returns>
        public static bool IsTicks(this AlgoTimeframe timeFrame)
        {
            return timeFrame == AlgoTimeframe.Ticks || timeFrame == AlgoTimeframe.TicksLevel2 || timeFrame == AlgoTimeframe.TicksVwap;
        }

        /// <summary>
        /// Convert to BarPeriod
        /// </summary>
        /// <param name="timeFrames"></param>
        /// <returns></returns>
        public static BarPeriod ToChartBarPeriod(this AlgoTimeframe timeFrames)
        {
            // Any timeframe without a bar equivalent, such as the tick timeframes, maps to UNDEF.
            switch (timeFrames)
            {
                case AlgoTimeframe.S1: return BarPeriod.S1;
                case AlgoTimeframe.S10: return BarPeriod.S10;
                case AlgoTimeframe.M1: return BarPeriod.M1;
                case AlgoTimeframe.M5: return BarPeriod.M5;
                case AlgoTimeframe.M15: return BarPeriod.M15;
                case AlgoTimeframe.M30: return BarPeriod.M30;
                case AlgoTimeframe.H1: return BarPeriod.H1;
                case AlgoTimeframe.H4: return BarPeriod.H4;
                case AlgoTimeframe.D1: return BarPeriod.D1;
                case AlgoTimeframe.W1: return BarPeriod.W1;
                case AlgoTimeframe.MN1: return BarPeriod.MN1;
                default: return BarPeriod.UNDEF;
            }
        }
    }
}
