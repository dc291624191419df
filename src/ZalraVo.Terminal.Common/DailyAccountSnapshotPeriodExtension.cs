/*
 * Maps a DailyAccountSnapshotPeriod preset to the start and end dates of a report range.
 * GetBeginning and GetEnding work as a pair: for SelectedPeriod both pass the caller's from and to
 * straight through, and for every other preset the range ends yesterday.
 */
using ZalraVo.Terminal.Common.Reports;
using System;


namespace ZalraVo.Terminal.Common
{
    public static class DailyAccountSnapshotPeriodExtension
    {
        /// <summary>
        /// Every preset is counted back from the local DateTime.Today, not from the argument, and
        /// AllSessions starts at 1970-01-01; from is returned only for SelectedPeriod and for
        /// unknown values.
        /// </summary>
        public static DateTime GetBeginning(this DailyAccountSnapshotPeriod period, DateTime from)
        {
            switch (period)
            {
                case DailyAccountSnapshotPeriod.Yesterday:
                    return DateTime.Today.AddDays(-1);
                case DailyAccountSnapshotPeriod.Last3Days:
                    return DateTime.Today.AddDays(-3);
                case DailyAccountSnapshotPeriod.ThisWeek:
                    // DayOfWeek counts Sunday as 0, so weeks start on Sunday: on a Wednesday (3)
                    // this goes back three days, and on a Sunday it returns today.
                    return DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek);
                case DailyAccountSnapshotPeriod.LastWeek:
                    return DateTime.Today.AddDays(-7);
                case DailyAccountSnapshotPeriod.ThisMonth:
                    return new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                case DailyAccountSnapshotPeriod.LastMonth:
                    // Same day one month earlier; AddMonths clamps to the last day of a shorter
                    // month, so the 31st maps to the last day of a previous month that has fewer
                    // days.
                    return DateTime.Today.AddMonths(-1);
                case DailyAccountSnapshotPeriod.Last3Months:
                    return DateTime.Today.AddMonths(-3);
                case DailyAccountSnapshotPeriod.Last6Months:
                    return DateTime.Today.AddMonths(-6);
                case DailyAccountSnapshotPeriod.ThisYear:
                    return new DateTime(DateTime.Today.Year, 1, 1);
                case DailyAccountSnapshotPeriod.LastYear:
                    return DateTime.Today.AddYears(-1);
                case DailyAccountSnapshotPeriod.AllSessions:
                    return DateTimeRangeToNow.MinDateTime;
                case DailyAccountSnapshotPeriod.SelectedPeriod:
                default:
                    return from;
            }
        }

        public static DateTime GetEnding(this DailyAccountSnapshotPeriod period, DateTime to)
        {
            // Only SelectedPeriod honours the caller's end date; every preset, including
            // AllSessions, returns midnight at the start of yesterday, so today's date is never
            // the end.
            if (period == DailyAccountSnapshotPeriod.SelectedPeriod)
                return to;
            return DateTime.Today.AddDays(-1);
        }
    }
}
