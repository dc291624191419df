/*
 * Models one weekday row of a weekly schedule: a weekday plus an ordered list of time ranges, each
 * carrying a session status. The day name is looked up in the "Strings" resources for the current
 * localization culture. The range texts and the status texts are joined into two separate
 * newline-separated strings, so that line n of each belongs to the same range.
 * AppendToClipboardString writes one tab-separated line per range into a StringBuilder that the
 * caller shares across rows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.SymbolProperties
{
    [DebuggerDisplay("DateRange={DateRange} DayOfWeek={DayOfWeek} Status={Status}")]
    public class ScheduleItemViewModel
    {
        /// <summary>
        /// The schedule builder appends and merges ranges by reading the last entry, so the list is
        /// kept in time order. The property is settable, which is why the string members also check
        /// for null.
        /// </summary>
        public List<TimeRangeExt> TimeRanges { get; set; } = new List<TimeRangeExt>();

        public DayOfWeek DayOfWeek { get; set; }

        public string DayOfWeekStr
        {
            get
            {
                // Only the seven defined weekdays have names. A value cast from any other number
                // falls to the default and yields an empty string.
                switch (DayOfWeek)
                {
                    case DayOfWeek.Monday:
                        return LocalizeDictionary.GetLocalizedString("Strings", "monday", LocalizeDictionary.Instance.Culture);
                    case DayOfWeek.Tuesday:
                        return LocalizeDictionary.GetLocalizedString("Strings", "tuesday", LocalizeDictionary.Instance.Culture);
                    case DayOfWeek.Wednesday:
                        return LocalizeDictionary.GetLocalizedString("Strings", "wednesday", LocalizeDictionary.Instance.Culture);
                    case DayOfWeek.Thursday:
                        return LocalizeDictionary.GetLocalizedString("Strings", "thursday", LocalizeDictionary.Instance.Culture);
                    case DayOfWeek.Friday:
                        return LocalizeDictionary.GetLocalizedString("Strings", "friday", LocalizeDictionary.Instance.Culture);
                    case DayOfWeek.Saturday:
                        return LocalizeDictionary.GetLocalizedString("Strings", "saturday", LocalizeDictionary.Instance.Culture);
                    case DayOfWeek.Sunday:
                        return LocalizeDictionary.GetLocalizedString("Strings", "sunday", LocalizeDictionary.Instance.Culture);
                    default:
                        return "";
                }
            }
        }

        public string TimeRangesStr
        {
            get
            {
                // With no ranges the result is null rather than an empty string. Two ranges give
                // their two texts joined by Environment.NewLine.
                if (TimeRanges == null || TimeRanges.Count == 0)
                    return null;
                return string.Join(Environment.NewLine, TimeRanges.Select(s =>
                {
                    return s.ToString();
                }));
            }
        }

        public string StatusesStr
        {
            get
            {
                if (TimeRanges == null || TimeRanges.Count == 0)
                    return null;
                return string.Join(Environment.NewLine, TimeRanges.Select(s =>
                {
                    return s.StatusStr;
                }));
            }
        }

        public void AppendToClipboardString(System.Text.StringBuilder sb)
        {
            if (TimeRanges == null || TimeRanges.Count == 0)
                return;

            // Every range gets its own line, and each line repeats the day name. For example, a
            // Monday with two ranges adds two lines, each of the form day, tab, range text, tab,
            // status.
            for (int i = 0; i < TimeRanges.Count; i++)
            {
                // The break is decided by the builder's total length, not by the loop index. The
                // very first line of the whole output therefore has no leading break, while any
                // text already in the builder, such as a header or an earlier day, puts this line
                // on a new line.
                if (sb.Length > 0)
                    sb.AppendLine();

                sb.Append(DayOfWeekStr);
                sb.Append('\t');
                sb.Append(TimeRanges[i].ToString());
                sb.Append('\t');
                sb.Append(TimeRanges[i].StatusStr);
            }
        }
    }
}
