/*
 * Calendar arithmetic for bar periods: finding the start and end of the bar that holds a time,
 * stepping a time by whole bars, counting bars between two times, and converting periods to
 * seconds or from pulse periods. GetPeriodEndTime combines GetPeriodStartTime with DateAdd, so the
 * two must agree on each period's length. Sub-daily starts come from rounding tick counts down,
 * while day, week and month starts come from calendar fields.
 */
using System;

namespace ZalraVo.Terminal.Common
{
    public static class BarPerodOperations
    {
        /// <summary>
        /// Floor for GetPeriodStartTime: earlier inputs, DateTime.MinValue included, are raised to
        /// this value before rounding.
        /// </summary>
        private static DateTime _smallDateTimeMin = new DateTime(1900, 1, 1);

        /// <summary>
        /// Rounds down to the start of the containing bar and throws for an unlisted period; the
        /// MN1 branch builds a new DateTime, so its Kind is Unspecified, while the other branches
        /// keep the input's Kind.
        /// </summary>
        public static DateTime GetPeriodStartTime(BarPeriod period, DateTime anyTimeFromPeriod)
        {
            if (anyTimeFromPeriod < _smallDateTimeMin)
                anyTimeFromPeriod = _smallDateTimeMin;

            switch (period)
            {
                case BarPeriod.S1:
                    // A tick is 100 ns, so 10,000,000 ticks is one second; each later modulus is
                    // that second times the period length. Tick zero is a midnight and every
                    // length here divides a day, so buckets align to midnight: M5 uses 300 s, and
                    // 10:07:42.5 loses 2:42.5 to give 10:05:00.
                    return anyTimeFromPeriod.AddTicks(-(anyTimeFromPeriod.Ticks % 10000000L));
                case BarPeriod.S10:
                    return anyTimeFromPeriod.AddTicks(-(anyTimeFromPeriod.Ticks % 100000000L));
                case BarPeriod.M1:
                    return anyTimeFromPeriod.AddTicks(-(anyTimeFromPeriod.Ticks % 600000000L));
                case BarPeriod.M5:
                    return anyTimeFromPeriod.AddTicks(-(anyTimeFromPeriod.Ticks % 3000000000L));
                case BarPeriod.M15:
                    return anyTimeFromPeriod.AddTicks(-(anyTimeFromPeriod.Ticks % 9000000000L));
                case BarPeriod.M30:
                    return anyTimeFromPeriod.AddTicks(-(anyTimeFromPeriod.Ticks % 18000000000L));
                case BarPeriod.H1:
                    return anyTimeFromPeriod.AddTicks(-(anyTimeFromPeriod.Ticks % 36000000000L));
                case BarPeriod.H4:
                    return anyTimeFromPeriod.AddTicks(-(anyTimeFromPeriod.Ticks % 144000000000L));
                case BarPeriod.D1:
                    return anyTimeFromPeriod.Date;
                case BarPeriod.W1:
                    // DayOfWeek counts Sunday as 0, so weeks start on Sunday: a Wednesday steps
                    // back 3 days and a Sunday stays put.
                    return anyTimeFromPeriod.Date.AddDays(-(int)anyTimeFromPeriod.DayOfWeek);
                case BarPeriod.MN1:
                    var month = anyTimeFromPeriod.Month;
                    // Any day of a month maps to day 1 of that month at midnight.
                    return new DateTime(anyTimeFromPeriod.Year, month - (month - 1) % 1, 1);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static DateTime GetPeriodEndTime(BarPeriod period, DateTime anyTimeFromPeriod)
        {
            var periodStart = GetPeriodStartTime(period, anyTimeFromPeriod);
            // The end is the next bar's start: M15 at 10:20 starts at 10:15 and ends at 10:30.
            return DateAdd(period, periodStart, 1);
        }

        /// <summary>
        /// Only MN1 goes through DateAdd, since months vary in length; other periods add the enum's
        /// numeric value times one second of ticks, treating that value as the period length in
        /// seconds. The input is used as given, not rounded to a bar start.
        /// </summary>
        public static long GetPeriodEndTimeInTicks(this BarPeriod period, long periodStartTimeInTicks)
        {
            if (period == BarPeriod.MN1)
            {
                var periodStartTime = new DateTime(periodStartTimeInTicks);
                var endPeriodTime = DateAdd(period, periodStartTime, 1);
                return endPeriodTime.Ticks;
            }
            else
                return periodStartTimeInTicks + (int)period * 10000000L;
        }

        /// <summary>
        /// Moves a time by addVal bars, backward when negative. An unlisted period returns dt
        /// unchanged instead of throwing; AddMonths clamps the day, so day 31 moved into a 30-day
        /// month becomes day 30.
        /// </summary>
        public static DateTime DateAdd(BarPeriod period, DateTime dt, int addVal)
        {
            switch (period)
            {
                case BarPeriod.S1:
                    return dt.AddSeconds(addVal);
                case BarPeriod.S10:
                    return dt.AddSeconds(addVal * 10);
                case BarPeriod.M1:
                    return dt.AddMinutes(addVal);
                case BarPeriod.M5:
                    return dt.AddMinutes(addVal * 5);
                case BarPeriod.M15:
                    return dt.AddMinutes(addVal * 15);
                case BarPeriod.M30:
                    return dt.AddMinutes(addVal * 30);
                case BarPeriod.H1:
                    return dt.AddHours(addVal);
                case BarPeriod.H4:
                    return dt.AddHours(addVal * 4);
                case BarPeriod.D1:
                    return dt.AddDays(addVal);
                case BarPeriod.W1:
                    return dt.AddDays(addVal * 7);
                case BarPeriod.MN1:
                    return dt.AddMonths(addVal);
                default:
                    return dt;
            }

        }

        /// <summary>
        /// Counts whole bars from date1 to date2, negative when date2 is earlier. Totals are
        /// truncated toward zero and then integer-divided: S10 over 25.9 s gives 25, then 2.
        /// </summary>
        public static long DateDiff(BarPeriod period, DateTime date1, DateTime date2)
        {
            var ts = date2 - date1;
            switch (period)
            {
                case BarPeriod.S1:
                    return (long)ts.TotalSeconds;
                case BarPeriod.S10:
                    return (long)ts.TotalSeconds / 10;
                case BarPeriod.M1:
                    return (long)ts.TotalMinutes;
                case BarPeriod.M5:
                    return (long)ts.TotalMinutes / 5;
                case BarPeriod.M15:
                    return (long)ts.TotalMinutes / 15;
                case BarPeriod.M30:
                    return (long)ts.TotalMinutes / 30;
                case BarPeriod.H1:
                    return (long)ts.TotalHours;
                case BarPeriod.H4:
                    return (long)ts.TotalHours / 4;
                case BarPeriod.D1:
                    return (long)ts.TotalDays;
                case BarPeriod.W1:
                    return (long)ts.TotalDays / 7;
                case BarPeriod.MN1:
                    // Uses only year and month, so the last day of one month to the first of the
                    // next counts 1, and two days in the same month count 0.
                    return ((date2.Year - date1.Year) * 12) + date2.Month - date1.Month;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Same rounding as GetPeriodStartTime, but done by rebuilding from calendar fields:
        /// results have Unspecified kind, there is no 1900 floor, and H1 and unlisted periods fall
        /// back to the hour.
        /// </summary>
        public static DateTime AdjustTimeByPeriod(BarPeriod period, DateTime time)
        {
            switch (period)
            {
                case BarPeriod.S1:
                    return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second);
                case BarPeriod.S10:
                    // Integer division rounds down to the multiple, so second 47 becomes 40; the
                    // minute and hour cases use the same pattern.
                    return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second / 10 * 10);
                case BarPeriod.M1:
                    return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0);
                case BarPeriod.M5:
                    return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute / 5 * 5, 0);
                case BarPeriod.M15:
                    return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute / 15 * 15, 0);
                case BarPeriod.M30:
                    return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute / 30 * 30, 0);
                case BarPeriod.H4:
                    return new DateTime(time.Year, time.Month, time.Day, time.Hour / 4 * 4, 0, 0);
                case BarPeriod.D1:
                    return new DateTime(time.Year, time.Month, time.Day);
                case BarPeriod.W1:
                    DateTime targetDate = new DateTime(time.Year, time.Month, time.Day);
                    int diff = (int)targetDate.DayOfWeek - 0;
                    if (diff < 0)
                    {
                        diff += 7;
                    }
                    return targetDate.AddDays(-1 * diff).Date;
                case BarPeriod.MN1:
                    return new DateTime(time.Year, time.Month, 1);
                case BarPeriod.H1:
                default:
                    return new DateTime(time.Year, time.Month, time.Day, time.Hour, 0, 0);
            }
        }

        /// <summary>
        /// Nominal lengths only: MN1 is fixed at 30 days whatever the month, and unlisted periods
        /// give 1.
        /// </summary>
        public static int GetSecondsInPeriod(BarPeriod period)
        {
            switch (period)
            {
                case BarPeriod.S1:
                    return 1;
            
                case BarPeriod.S10:
                    return 10;
              
                case BarPeriod.M1:
                    return 60;
            
                case BarPeriod.M5:
               
                    return 300;
              
                case BarPeriod.M15:
                
                    return 900;
               
                case BarPeriod.M30:
                
                    return 1800;
               
                case BarPeriod.H1:
                
                    return 3600;
              
                case BarPeriod.H4:
                
                    return 14400;
               
                case BarPeriod.D1:
                
                    return 86400;
              
                case BarPeriod.W1:
               
                    return 604800;
               
                case BarPeriod.MN1:
                
                    return 2592000;
              
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Any pulse period other than D1, W1 and one minute maps to H1.
        /// </summary>
        public static BarPeriod ToBarPeriod(this BusinessObjects.PulsePeriod source)
        {
            switch (source)
            {
                case BusinessObjects.PulsePeriod.D1:
                    return BarPeriod.D1;
                case BusinessObjects.PulsePeriod.W1:
                    return BarPeriod.W1;
                case BusinessObjects.PulsePeriod._1Min:
                    return BarPeriod.M1;
                case BusinessObjects.PulsePeriod.H1:
                default:
                    return BarPeriod.H1;
            }
        }

        /// <summary>
        /// Compares numeric enum values, so this is true for any period whose value is below D1's.
        /// </summary>
        public static bool IsTimezoneAdjustmentRequired(this BarPeriod barPeriod)
        {
            return barPeriod < BarPeriod.D1;
        }
    }
}
