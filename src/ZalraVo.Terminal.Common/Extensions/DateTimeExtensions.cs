using System;

namespace ZalraVo.Terminal.Common.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Hours and minutes as "hh:mm"; a whole day shows as "24:00".
        /// </summary>
        public static string ToString_hh_mm(this TimeSpan time)
        {
            return $"{(int)time.TotalHours:00}:{time.Minutes:00}";
        }
    }
}
