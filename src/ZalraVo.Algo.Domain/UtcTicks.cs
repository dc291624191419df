using System;

namespace ZalraVo.Algo.Domain
{
    /// <summary>
    /// A point in time as DateTime ticks in UTC. The wire carries the raw Int64; this type marks
    /// the value as UTC so it is not mixed up with trade-time ticks.
    /// </summary>
    public readonly struct UtcTicks : IEquatable<UtcTicks>, IComparable<UtcTicks>
    {
        /// <summary>
        /// The stand-in for "no time set": the Unix epoch, not 0, so it can travel on the wire.
        /// </summary>
        public static readonly UtcTicks Default = new UtcTicks(DateTime.UnixEpoch.Ticks);

        public UtcTicks(long value)
        {
            Value = value;
        }

        public long Value { get; }

        public DateTime ToUtcDateTime()
        {
            return new DateTime(Value, DateTimeKind.Utc);
        }

        public bool Equals(UtcTicks other) => Value == other.Value;

        public override bool Equals(object obj) => obj is UtcTicks other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode();

        public int CompareTo(UtcTicks other) => Value.CompareTo(other.Value);

        public override string ToString() => ToUtcDateTime().ToString("yyyy-MM-dd HH:mm:ss.fff");

        public static bool operator ==(UtcTicks left, UtcTicks right) => left.Value == right.Value;

        public static bool operator !=(UtcTicks left, UtcTicks right) => left.Value != right.Value;

        public static bool operator <(UtcTicks left, UtcTicks right) => left.Value < right.Value;

        public static bool operator >(UtcTicks left, UtcTicks right) => left.Value > right.Value;

        public static bool operator <=(UtcTicks left, UtcTicks right) => left.Value <= right.Value;

        public static bool operator >=(UtcTicks left, UtcTicks right) => left.Value >= right.Value;
    }

    public static class UtcTicksExtensions
    {
        /// <summary>
        /// Reads an optional wire field: a missing value stays null.
        /// </summary>
        public static UtcTicks? ToUtcTicks(this long? ticks)
        {
            return ticks.HasValue ? new UtcTicks(ticks.Value) : (UtcTicks?)null;
        }

        public static long? ToInt64(this UtcTicks? ticks)
        {
            return ticks?.Value;
        }

        /// <summary>
        /// A local time is moved to UTC first. Utc and Unspecified times are taken as they are,
        /// so an Unspecified time must already hold UTC.
        /// </summary>
        public static UtcTicks ToUtcTicks(this DateTime time)
        {
            return new UtcTicks(time.Kind == DateTimeKind.Local ? time.ToUniversalTime().Ticks : time.Ticks);
        }
    }
}
