/*
 * Day-based date helpers: converting a date to a day count from DateTime.MinValue and back, and
 * rounding a time up to the next midnight.
 */
using System;

namespace ZalraVo.Terminal.PagesCollection.FeedStorage.Common
{
    internal static class DateTimeExtensions
    {
        public static double GetAbsoluteDay(this DateTime val)
        {
            return (val - DateTime.MinValue).TotalDays;
        }

        public static DateTime FromTotalDays(double day)
        {
            return DateTime.MinValue + TimeSpan.FromDays(day);
        }

        /// <summary>
        /// A midnight is returned unchanged; any other time goes to the next midnight, for example
        /// 10:15 becomes 00:00 of the following day. On the last representable day, adding a day
        /// would overflow, so that day's midnight is returned instead.
        /// </summary>
        public static DateTime DayCeiling(this DateTime val)
        {
            if (val.Date.Ticks == val.Ticks)
                return val;

            if (val.Date < DateTime.MaxValue.Date)
                return val.Date.AddDays(1);

            return DateTime.MaxValue.Date;
        }
    }
}
