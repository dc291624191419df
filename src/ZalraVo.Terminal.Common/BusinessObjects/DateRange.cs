/*
 * Holds an optional start and end time and compares two ranges by the values of both bounds.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class DateRange : IEquatable<DateRange>
    {
        public DateRange() { }

        public DateRange(DateTime start, DateTime end)
        {
            StartTime = start;
            EndTime = end;
        }

        public DateTime? StartTime { get; set; }
        public DateTime? EndTime { get; set; }

        public override string ToString() => $"{StartTime} - {EndTime}";

        public bool Equals(DateRange other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Nullable<DateTime>.Equals counts two unset bounds as equal and an unset bound
            // against a set one as different, so new DateRange() equals another new DateRange().
            if (!StartTime.Equals(other.StartTime))
                return false;

            return EndTime.Equals(other.EndTime);
        }
    }
}
