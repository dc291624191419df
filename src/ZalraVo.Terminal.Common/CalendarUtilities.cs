using System;
using System.Globalization;

namespace ZalraVo.Terminal.Common
{
    public static class CalendarUtilities
    {
        /// <summary>
        /// Sets the calendar the culture formats dates with; a culture that does not offer this
        /// calendar among its optional ones keeps its own.
        /// </summary>
        public static void ChangeCalendar(CultureInfo culture, Calendar calendar)
        {
            try
            {
                culture.DateTimeFormat.Calendar = calendar;
            }
            catch (ArgumentOutOfRangeException)
            {
            }
        }
    }
}
