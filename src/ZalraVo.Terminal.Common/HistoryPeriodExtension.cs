/*
 * Maps a HistoryPeriod value to a concrete date range around a reference date, and answers two
 * yes/no questions about a period. GetEnding works out the end point first. It starts from
 * 23:59:59.999 of the reference day and, for the named week, month and year periods, moves it to
 * the end of that period. GetBeginning calls GetEnding with the same reference date, picks a
 * period unit and an offset, and passes both with that end to
 * DateTimeRangeFromBeggining.GetTimeDiffFromEnding to get the start. Weeks in GetEnding run Sunday
 * to Saturday, following DayOfWeek numbering.
 */
#region

using System;

#endregion

namespace ZalraVo.Terminal.Common
{
    public static class HistoryPeriodExtension
    {
        /// <summary>
        /// Each case sets a period unit and a non-positive offset in that unit, and the start comes
        /// from this pair together with the end GetEnding returns for the same reference date.
        /// Values the switch does not list leave the range object as its constructor made it.
        /// </summary>
        public static DateTime GetBeginning(this HistoryPeriod histPeriod, DateTime from)
        {
            var _ = DateTime.Now;
            var rangeFromBeggining = new DateTimeRangeFromBeggining();
                
            switch (histPeriod)
            {
                case HistoryPeriod.AllHistory:
                    rangeFromBeggining.Period = DateTimePeriod.All;
                    rangeFromBeggining.PeriodLength = 0;
                    break;
                case HistoryPeriod.Today:
                    rangeFromBeggining.Period = DateTimePeriod.Day;
                    rangeFromBeggining.PeriodLength = 0;
                    break;
                case HistoryPeriod.Yesterday:
                    rangeFromBeggining.Period = DateTimePeriod.Day;
                    rangeFromBeggining.PeriodLength = 0;
                    break;
                case HistoryPeriod.ThisWeek:
                    rangeFromBeggining.Period = DateTimePeriod.Week;
                    rangeFromBeggining.PeriodLength = 0;
                    break;
                case HistoryPeriod.LastWeek:
                    rangeFromBeggining.Period = DateTimePeriod.Week;
                    rangeFromBeggining.PeriodLength = 0;
                    break;
                case HistoryPeriod.ThisMonth:
                    rangeFromBeggining.Period = DateTimePeriod.Month;
                    rangeFromBeggining.PeriodLength = 0;
                    break;
                case HistoryPeriod.LastMonth:
                    rangeFromBeggining.Period = DateTimePeriod.Month;
                    rangeFromBeggining.PeriodLength = 0;
                    break;
                // Multi-month periods pass one less than their month count (Last3Months uses -2),
                // and GetEnding ends them on the last day of the previous month.
                case HistoryPeriod.Last3Months:
                    rangeFromBeggining.Period = DateTimePeriod.Month;
                    rangeFromBeggining.PeriodLength = -2;
                    break;
                case HistoryPeriod.Last6Months:
                    rangeFromBeggining.Period = DateTimePeriod.Month;
                    rangeFromBeggining.PeriodLength = -5;
                    break;
                case HistoryPeriod.Last12Months:
                    rangeFromBeggining.Period = DateTimePeriod.Month;
                    rangeFromBeggining.PeriodLength = -11;
                    break;
                case HistoryPeriod.ThisYear:
                    rangeFromBeggining.Period = DateTimePeriod.Year;
                    rangeFromBeggining.PeriodLength = 0;
                    break;
                case HistoryPeriod.LastYear:
                    rangeFromBeggining.Period = DateTimePeriod.Year;
                    rangeFromBeggining.PeriodLength = 0;
                    break;
                case HistoryPeriod.SelectedPeriod:
                    rangeFromBeggining.Period = DateTimePeriod.None;
                    rangeFromBeggining.PeriodLength = 0;
                    break;
                case HistoryPeriod.Last3Days:
                    rangeFromBeggining.Period = DateTimePeriod.Day;
                    rangeFromBeggining.PeriodLength = -3;
                    break;
                // Day counts are passed as count minus one here: Days7 gives -6 and Days30 gives
                // -29.
                case HistoryPeriod.Days7:
                    rangeFromBeggining.Period = DateTimePeriod.Day;
                    rangeFromBeggining.PeriodLength = -6;
                    break;
                case HistoryPeriod.Days30:
                    rangeFromBeggining.Period = DateTimePeriod.Day;
                    rangeFromBeggining.PeriodLength = -29;
                    break;
                case HistoryPeriod.Days90:
                    rangeFromBeggining.Period = DateTimePeriod.Day;
                    rangeFromBeggining.PeriodLength = -89;
                    break;
                case HistoryPeriod.Days180:
                    rangeFromBeggining.Period = DateTimePeriod.Day;
                    rangeFromBeggining.PeriodLength = -179;
                    break;
                case HistoryPeriod.Days360:
                    rangeFromBeggining.Period = DateTimePeriod.Day;
                    rangeFromBeggining.PeriodLength = -359;
                    break;
                case HistoryPeriod.Days720:
                    rangeFromBeggining.Period = DateTimePeriod.Day;
                    rangeFromBeggining.PeriodLength = -719;
                    break;
                // Minute periods pass the full minute count, -5 and -15, and GetEnding ends them
                // at the reference time rather than the end of its day.
                case HistoryPeriod.Min5:
                    rangeFromBeggining.Period = DateTimePeriod.Min;
                    rangeFromBeggining.PeriodLength = -5;
                    break;
                case HistoryPeriod.Min15:
                    rangeFromBeggining.Period = DateTimePeriod.Min;
                    rangeFromBeggining.PeriodLength = -15;
                    break;
            }
            return rangeFromBeggining.GetTimeDiffFromEnding(histPeriod.GetEnding(from));
        }

        /// <summary>
        /// The end is the last tick of a day, 23:59:59.999, so a range covers its final day in
        /// full. AllHistory returns DateTime.MaxValue instead, and the minute periods end at the
        /// given time.
        /// </summary>
        public static DateTime GetEnding(this HistoryPeriod histPeriod, DateTime from)
        {
            // Rebuilding from Year, Month and Day drops the time of day of from and yields a
            // DateTime whose Kind is Unspecified, whatever Kind from had. Cases not listed below,
            // such as Days7 and the other day counts, keep this value.
            var _to = new DateTime(from.Year, from.Month, from.Day, 23, 59, 59, 999);
            var to = _to;
            
            switch (histPeriod)
            {
                case HistoryPeriod.AllHistory:
                    to = DateTime.MaxValue;
                    break;
                case HistoryPeriod.Today:
                    to = _to;
                    break;
                case HistoryPeriod.Yesterday:
                    to = _to.AddDays(-1);
                    break;
                case HistoryPeriod.ThisWeek:
                    // DayOfWeek counts from Sunday = 0, so adding 6 minus it lands on Saturday:
                    // for a Wednesday (3) the shift is +3 days.
                    to = _to.AddDays(-(int)from.DayOfWeek + 6);
                    break;
                case HistoryPeriod.LastWeek:
                    // Goes back one day more than the weekday number, reaching the previous
                    // Saturday: a Wednesday (3) moves back 4 days.
                    to = _to.AddDays(-((int)from.DayOfWeek + 1));
                    break;
                case HistoryPeriod.ThisMonth:
                    // Moves to the last day of the month: on day 10 of a 30-day month the shift is
                    // -10 + 30 = +20, landing on day 30.
                    to = _to.AddDays(-from.Day + DateTime.DaysInMonth(from.Year, from.Month));
                    break;
                case HistoryPeriod.LastMonth:
                    // Subtracting the day number reaches the last day of the previous month: day
                    // 10 minus 10 days is the previous month's final day.
                    to = _to.AddDays(-from.Day);
                    break;
                case HistoryPeriod.Last3Months:
                    to = _to.AddDays(-from.Day);
                    break;
                case HistoryPeriod.Last6Months:
                    to = _to.AddDays(-from.Day);
                    break;
                case HistoryPeriod.Last12Months:
                    to = _to.AddDays(-from.Day);
                    break;
                case HistoryPeriod.ThisYear:
                    // Moves to 31 December of the reference year. Taking DayOfYear of that date
                    // covers both 365- and 366-day years.
                    to = _to.AddDays(-from.DayOfYear + new DateTime(from.Year, 12, 31).DayOfYear);
                    break;
                case HistoryPeriod.LastYear:
                    // Going back DayOfYear days lands on 31 December of the previous year.
                    to = _to.AddDays(-from.DayOfYear);
                    break;
                case HistoryPeriod.Last3Days:
                    to = _to;
                    break;
                case HistoryPeriod.SelectedPeriod:
                    to = _to;
                    break;
                case HistoryPeriod.Min5:
                case HistoryPeriod.Min15:
                    to = from;
                    break;
            }
            return to;
        }

        /// <summary>
        /// Returns true only for Today, ThisWeek, ThisMonth, ThisYear, AllHistory, Last3Days and
        /// SelectedPeriod. Every other value returns false, including Yesterday, LastWeek, the
        /// DaysN periods and the minute periods.
        /// </summary>
        public static bool GetIsSubscribeToNotifications(this HistoryPeriod histPeriod)
        {
            var isSubscribe = false;
            switch (histPeriod)
            {
                case HistoryPeriod.Today:
                case HistoryPeriod.ThisWeek:
                case HistoryPeriod.ThisMonth:
                case HistoryPeriod.ThisYear:
                case HistoryPeriod.AllHistory:
                case HistoryPeriod.Last3Days:
                case HistoryPeriod.SelectedPeriod:
                    isSubscribe = true;
                    break;
            }
            return isSubscribe;
        }

        /// <summary>
        /// True only for AllHistory.
        /// </summary>
        public static bool GetIsSatisfyTnsNeeds(this HistoryPeriod histPeriod)
        {
            return histPeriod == HistoryPeriod.AllHistory;
        }
    }
}
