/*
 * Models a daily window as Start and End offsets from midnight, where End at or before Start means
 * the window crosses midnight. It checks the current UTC time against the window, measures its
 * length, and shifts it by an offset into one or two pieces that each stay within one day.
 */
using System;
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
  public class TimeRange
  {
    //MinutesInDay - amount of miutes in a day
    public static int MinutesInDay = 1440;
    private static string HourMinFormat = "HH:mm";

    public TimeSpan Start { get; set; }
    public TimeSpan End { get; set; }

    public TimeRange(TimeSpan start, TimeSpan end)
    {
      Start = start;
      End = end;
    }

    /// <summary>
    /// Determine if current moment falls withing given range
    /// </summary>
    public bool IsTimeInRange
    {
      get
      {
        var currentTime = DateTime.UtcNow;
        // Crossing windows accept either side, so 22:00-02:00 holds both 23:00 and 01:00; both
        // bounds are inclusive.
        if (Start < End)
          return TimeSpan.Compare(currentTime.TimeOfDay, Start) >= 0 && TimeSpan.Compare(currentTime.TimeOfDay, End) <= 0;

        return TimeSpan.Compare(currentTime.TimeOfDay, Start) >= 0 || TimeSpan.Compare(currentTime.TimeOfDay, End) <= 0;
      }
    }

    /// <summary>
    /// Gets amount of minutes before session beginning
    /// </summary>
    public double MinutesBeforeStart
    {
      get { return Start.TotalMinutes; }
    }

    /// <summary>
    /// Gets amount of minutes in session
    /// </summary>
    public double MinutesInRange
    {
      // A crossing window adds a day, so 22:00-02:00 gives -1200 + 1440 = 240; equal bounds give
      // 1440.
      get { return Start < End ? (End - Start).TotalMinutes : (End - Start).TotalMinutes + MinutesInDay; }
    }

    public override string ToString()
    {
      // Turning ticks into a DateTime prints only the time of day, so an End of exactly 1440
      // minutes prints 00:00.
      return $"{new DateTime(Start.Ticks).ToString(HourMinFormat)} - {new DateTime(End.Ticks).ToString(HourMinFormat)}";
    }

    private bool IsTimeRangeCorrect()
    {
      var startMin = Start.TotalMinutes;
      var endMin = End.TotalMinutes;

      // Start may run from 0 to 1440 minutes, and End from above 0 up to 1440.
      if (startMin < 0 || startMin > MinutesInDay)
        return false;

      if (endMin <= 0 || endMin > MinutesInDay)
        return false;

      return true;
    }

    public static List<TimeRange> GetTimeRangesByOffset(TimeRange baseTimeRange, TimeSpan offset)
    {
      var timeRanges = new List<TimeRange>(2);

      // A null or out-of-range base, or an offset beyond one day either way, gives an empty list.
      if (baseTimeRange == null || !baseTimeRange.IsTimeRangeCorrect() || offset.TotalMinutes < -MinutesInDay || offset.TotalMinutes > MinutesInDay)
        return timeRanges;

      var correctedStart = baseTimeRange.Start + offset;
      var correctedEnd = baseTimeRange.End + offset;

      if (correctedStart >= correctedEnd)
        correctedEnd = correctedEnd + TimeSpan.FromMinutes(MinutesInDay);

      // Brings Start into the 0 to 1440 minute span and moves End by the same day.
      if (correctedStart.TotalMinutes < 0)
      {
        correctedStart = correctedStart + TimeSpan.FromMinutes(MinutesInDay);
        correctedEnd = correctedEnd + TimeSpan.FromMinutes(MinutesInDay);
      }
      else if (correctedStart.TotalMinutes >= MinutesInDay)
      {
        correctedStart = correctedStart - TimeSpan.FromMinutes(MinutesInDay);
        correctedEnd = correctedEnd - TimeSpan.FromMinutes(MinutesInDay);
      }

      // For example, 20:00-23:00 shifted by +3h becomes 23:00-26:00, which is split into
      // 23:00-24:00 and 00:00-02:00.
      if (correctedEnd.TotalMinutes <= MinutesInDay)
      {
        timeRanges.Add(new TimeRange(correctedStart, correctedEnd));
      }
      else
      {
        timeRanges.Add(new TimeRange(correctedStart, TimeSpan.FromMinutes(MinutesInDay)));
        timeRanges.Add(new TimeRange(TimeSpan.Zero, correctedEnd - TimeSpan.FromMinutes(MinutesInDay)));
      }

      return timeRanges;
    }
  }
}
