/*
 * TimeCommon holds the process-wide date and time format strings used for display, logging and
 * charts. It also converts between UTC and the TradeTimeKind variants: Local, Server, UTC and
 * custom. Server time is UTC shifted by ServerTimeZone whole hours. Custom time uses
 * CustomTimeZoneInfo, which must be set before any custom-kind call. Every member is static and
 * settable, so a change is seen by every caller.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common
{
    public static class TimeCommon
    {
        public static string DateTimeOutputFormat { get; set; }
        public static string DateTimeOutputFormat2 { get; set; }
        public static string DateTimeOutputFormat3 { get; set; }
        public static string DateTimeWithMs2OutputFormat { get; set; }
        
        public static string DateOutputFormat { get; set; }
        public static string HourMinuteFormat { get; set; }
        public static string TimeOutputFormat { get; set; }

        public static string TimeOutputFormatWithMs { get; set; }
        public static string TimeOutputFormatWithMs2 { get; set; }
        public static string DateTimeOutputFormatWithMs2 { get; set; }

        public static string GraphTimeOutputFormat { get; set; }
        public static string GraphTimeWithSecondsOutputFormat { get; set; }
        public static string TickGraphTimeOutputFormat { get; set; }
        public static string GraphFirstTimeOutputFormat { get; set; }
        public static string GraphTimeCursorOutputFormat { get; set; }

        public static string LoggingFormat { get; set; }
        
        public static string AlertDateTimeFormatWithMs { get; set; }

        public static string TimeAlertFormat { get; set; }

        public static string XamDateTimeEditorDateMask { get; set; }

        /// <summary>
        /// The composite formats are built once here from the current parts. Assigning
        /// DateOutputFormat later does not change DateTimeOutputFormat, which stays "dd.MM.yyyy
        /// HH:mm:ss" until it is assigned itself.
        /// </summary>
        static TimeCommon()
        {
            HourMinuteFormat = "HH:mm";
            TimeOutputFormat = "HH:mm:ss";
            TimeOutputFormatWithMs = "HH:mm:ss.fff";
            TimeOutputFormatWithMs2 = "HH:mm:ss.fff";
            DateTimeOutputFormatWithMs2 = "dd.MM.yyyy HH:mm:ss.fff";
            DateOutputFormat = "dd.MM.yyyy";
            DateTimeOutputFormat = DateOutputFormat + " " + TimeOutputFormat;
            DateTimeOutputFormat2 = DateOutputFormat + " HH:mm";
            DateTimeOutputFormat3 = DateOutputFormat + " HH.mm";
            // The FFFF specifier drops trailing zeros of the fraction, so 12.5 seconds shows as
            // "12.5" rather than "12.5000".
            GraphTimeCursorOutputFormat = "dd.MM HH:mm:ss.FFFF";
            GraphFirstTimeOutputFormat = "dd.MM.yyyy";
            GraphTimeOutputFormat = "dd.MM HH:mm";
            TickGraphTimeOutputFormat = "dd.MM HH:mm:ss";
            GraphTimeWithSecondsOutputFormat = "HH:mm:ss";
            LoggingFormat = "yyyy/MM/dd HH:mm:ss.fff";

            AlertDateTimeFormatWithMs = "yyyy/MM/dd HH:mm:ss.fff";

            TimeAlertFormat = "yyyy/MM/dd HH:mm";

            XamDateTimeEditorDateMask = "dd.mm.yyyy";

            DateTimeWithMs2OutputFormat = DateOutputFormat + " " + TimeOutputFormatWithMs2;
        }

        public static DateTime UtcNow
        {
            get
            {
                return DateTime.UtcNow;
            }
        }

        /// <summary>
        /// For Server, the result adds ServerTimeZone hours to UTC but keeps DateTimeKind.Utc. For
        /// example, with ServerTimeZone 3, 10:00 UTC gives 13:00 marked Utc. The UTC kind and any
        /// kind not tested here return UtcNow. The custom kind needs CustomTimeZoneInfo to be
        /// non-null.
        /// </summary>
        public static DateTime Now(TradeTimeKind kind)
        {
            if (kind == TradeTimeKind.Local)
                return DateTime.Now;

            if (kind == TradeTimeKind.Server)
                return DateTime.UtcNow.Add(new TimeSpan(ServerTimeZone, 0, 0));

            if (kind == TradeTimeKind.custom)
                return TimeZoneInfo.ConvertTime(DateTime.Now, TimeZoneInfo.Local, CustomTimeZoneInfo);

            return DateTime.UtcNow;
        }

        /// <summary>
        /// SpecifyKind relabels the value as UTC without shifting it, so a Local-kind input is read
        /// as if its clock time were UTC. The Server result keeps the Utc kind after the hour
        /// shift.
        /// </summary>
        public static DateTime UtcToTimeKind(this DateTime dateTime, TradeTimeKind kind)
        {
            dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
            if (kind == TradeTimeKind.Local)
                return dateTime.ToLocalTime();

            if (kind == TradeTimeKind.Server)
                return dateTime.Add(new TimeSpan(ServerTimeZone, 0, 0));

            if (kind == TradeTimeKind.custom)
                return TimeZoneInfo.ConvertTimeFromUtc(dateTime, CustomTimeZoneInfo);

            return dateTime;
        }

        /// <summary>
        /// Server subtracts the offset: 13:00 with ServerTimeZone 3 gives 10:00. For the custom
        /// kind, only Unspecified values are converted; Utc or Local values pass through unshifted.
        /// Whatever the kind, the result is relabeled Utc at the end.
        /// </summary>
        public static DateTime TimeKindToUtc(this DateTime dateTime, TradeTimeKind kind)
        {
            if (kind == TradeTimeKind.Local)
            {
                dateTime = DateTime.SpecifyKind(dateTime,DateTimeKind.Local).ToUniversalTime();
            }
            else if (kind == TradeTimeKind.Server)
            {
                dateTime = dateTime.Subtract(new TimeSpan(ServerTimeZone, 0, 0));
            }
            else if (kind == TradeTimeKind.custom && dateTime.Kind != DateTimeKind.Utc && dateTime.Kind != DateTimeKind.Local)
            {
                dateTime = TimeZoneInfo.ConvertTimeToUtc(dateTime, CustomTimeZoneInfo);
            }

            dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);

            return dateTime;
        }

        /// <summary>
        /// Server takes the date after the shift. For example, 22:30 UTC with ServerTimeZone 3 is
        /// 01:30, so the result is the next day.
        /// </summary>
        public static DateTime TodayDateAccordingTimeKind(TradeTimeKind kind)
        {
            if (kind == TradeTimeKind.Local)
                return DateTime.Today;

            if (kind == TradeTimeKind.UTC)
                return DateTime.UtcNow.Date;

            if (kind == TradeTimeKind.Server)
                return DateTime.UtcNow.Add(new TimeSpan(ServerTimeZone, 0, 0)).Date;
            if (kind == TradeTimeKind.custom)
                return TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, CustomTimeZoneInfo).Date;
            return DateTime.UtcNow.Date;
        }

        /// <summary>
        /// This is integer ceiling division on ticks, and the Kind is kept. One tick past 10:00:00
        /// becomes 10:01:00, while an exact minute is unchanged. A value in the last minute before
        /// DateTime.MaxValue rounds past it, and the constructor throws.
        /// </summary>
        public static DateTime RoundUpToMinute(this DateTime dt)
        {
            TimeSpan d = TimeSpan.FromMinutes(1);
            return new DateTime((dt.Ticks + d.Ticks - 1) / d.Ticks * d.Ticks, dt.Kind);
        }

        /// <summary>
        /// Whole hours only, so half-hour offsets cannot be expressed. With the default 0, Server
        /// time equals UTC.
        /// </summary>
        public static int ServerTimeZone { get; set; }

        /// <summary>
        /// Null until assigned. The custom branches pass it straight to TimeZoneInfo, which throws
        /// on null.
        /// </summary>
        public static TimeZoneInfo CustomTimeZoneInfo { get; set; }

        /// <summary>
        /// Reads the format property at call time and formats with the current culture.
        /// </summary>
        public static string ProperTimeFormating(DateTime dateTime)
        {
            return dateTime.ToString(TimeOutputFormat);
        }

        public static string ProperDateFormating(DateTime dateTime)
        {
            return dateTime.ToString(DateOutputFormat);
        }

        public static string ProperDateTimeFormating(DateTime dateTime)
        {
            return dateTime.ToString(DateTimeOutputFormat);
        }

        public static string ProperGraphDateTimeFormating(DateTime dateTime)
        {
            return dateTime.ToString(GraphTimeOutputFormat);
        }

        /// <summary>
        /// The sign comes from Ticks, and "hh\:mm" prints the absolute hours and minutes of the
        /// span without days. For example, -3:30 gives "-03:30", zero gives "+00:00", and 25 hours
        /// gives "+01:00".
        /// </summary>
        public static string OffsetToHhMmString(this TimeSpan timespan)
        {
            return (timespan.Ticks >= 0 ? "+" : "-") + timespan.ToString("hh\\:mm");
        }
        
        /// <summary>
        /// This is a Windows API call, so it works only where Kernel32.dll is present.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern uint GetUserDefaultLCID();

        /// <summary>
        /// Uses the user's default locale ID from Windows, not the current thread culture.
        /// </summary>
        public static CultureInfo GetSystemRegionCulture()
        {
            return new CultureInfo((int)GetUserDefaultLCID());
        }
    }
}
