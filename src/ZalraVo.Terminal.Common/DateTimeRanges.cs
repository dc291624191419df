/*
 * Computes a boundary time relative to a given moment for preset ranges such as N minutes, N weeks
 * or all time, and carries the label shown for the preset. GetTimeDiffFrom truncates the moment to
 * the start of the period's unit, then steps PeriodLength units forward, or back when it is
 * negative. The subclass reuses the same calculation for an ending date.
 */
using System;

namespace ZalraVo.Terminal.Common
{
    public class DateTimeRangeToNow
    {
        public string Description { get; set; }
        public DateTimePeriod Period { get; set; }
        public int PeriodLength { get; set; }

        public static DateTime MinDateTime = new DateTime(1970, 1, 1);

        public DateTime GetTimeDiffFrom(DateTime fromDate)
        {
            // Seconds and milliseconds are always dropped; each larger field is reset when the
            // period ranks above that unit in DateTimePeriod's numeric order, and Week keeps the
            // day so that it can be moved back to Sunday below.
            var date = new DateTime(
                fromDate.Year,
                (int)Period > (int)DateTimePeriod.Month ? 1 : fromDate.Month,
                (int)Period > (int)DateTimePeriod.Day && Period != DateTimePeriod.Week ? 1 : fromDate.Day,
                (int)Period > (int)DateTimePeriod.Hour ? 0 : fromDate.Hour,
                (int)Period > (int)DateTimePeriod.Min ? 0 : fromDate.Minute,
                0, 0);
            switch (Period)
            {
                case DateTimePeriod.Min:
                    date += TimeSpan.FromMinutes(PeriodLength);
                    break;
                case DateTimePeriod.Hour:
                    date += TimeSpan.FromHours(PeriodLength);
                    break;
                case DateTimePeriod.Day:
                    date += TimeSpan.FromDays(PeriodLength);
                    break;
                case DateTimePeriod.Week:
                    // Sunday is DayOfWeek 0: from a Wednesday with PeriodLength 1, this steps back
                    // three days to Sunday, then forward seven to the following Sunday.
                    date -= TimeSpan.FromDays((int)(date.DayOfWeek));
                    date += TimeSpan.FromDays(7 * PeriodLength);
                    break;
                case DateTimePeriod.Month:
                    date = date.AddMonths(PeriodLength);
                    break;
                case DateTimePeriod.Year:
                    date = date.AddYears(PeriodLength);
                    break;
                case DateTimePeriod.All:
                    // Any positive length means no upper limit, while zero or a negative length
                    // returns the fixed MinDateTime floor.
                    date = PeriodLength > 0
                        ? DateTime.MaxValue
                        : MinDateTime;
                    break;
            }
            return date;
        }

        public override string ToString()
        {
            return Description;
        }
    }


    public class DateTimeRangeFromBeggining : DateTimeRangeToNow
    {
        public string historyPeriod { get; set; }
        public DateTime GetTimeDiffFromEnding(DateTime endingDate)
        {
            return GetTimeDiffFrom(endingDate);
        }
    }
}
