/*
 * Holds one alert's settings as a data transfer object and compares two alerts field by field.
 * Equals checks scalar and nullable fields directly and hands the condition object to its own
 * Equals. It passes both arrays to ArrayEquals for an ordered, element-by-element comparison.
 */
using System;
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.AlertService
{
  public class AlertDto : IEquatable<AlertDto>
  {
    public long Id { get; set; }
    public bool IsEnabled { get; set; }
    public AlertConditions Condition { get; set; }
    public string Symbol { get; set; }
    public double? Value { get; set; }
    public double? MinValue { get; set; }
    public double? MaxValue { get; set; }
    public DateTime? TimeValue { get; set; }
    public long? OrderId { get; set; }
    public string[] CalendarEvents { get; set; }
    public EconomicCalendarConditionDto CalendarCondition { get; set; }
    public AlertNotificationDto[] Notifications { get; set; }
    public DateTime? Expiration { get; set; }
    public DateTime? Created { get; set; }
    public DateTime? Modified { get; set; }

    /// <summary>
    /// Nullable fields are compared with Nullable Equals, where two nulls match and a null never
    /// matches a value. CalendarCondition likewise matches null only to null before it calls its
    /// own Equals.
    /// </summary>
    public bool Equals(AlertDto other)
    {
      if (other == null)
        return false;

      // The same instance returns true before the field-by-field comparison runs.
      if (ReferenceEquals(this, other))
        return true;

      // Every field takes part, including Created and Modified, so the same alert with a newer
      // Modified time compares unequal.
      return Id == other.Id && 
        IsEnabled == other.IsEnabled &&
        Condition == other.Condition &&
        string.Equals(Symbol, other.Symbol) &&
        Value.Equals(other.Value) &&
        MinValue.Equals(other.MinValue) &&
        MaxValue.Equals(other.MaxValue) &&
        TimeValue.Equals(other.TimeValue) &&
        OrderId == other.OrderId &&
        ArrayEquals(CalendarEvents, other.CalendarEvents) &&
        ((CalendarCondition == null && other.CalendarCondition == null) || (CalendarCondition != null && CalendarCondition.Equals(other.CalendarCondition))) &&
        ArrayEquals(Notifications, other.Notifications) &&
        Expiration.Equals(other.Expiration) &&
        Created.Equals(other.Created) &&
        Modified.Equals(other.Modified);
    }

    /// <summary>
    /// Null matches only null. Otherwise equal length and pairwise Equals in order, so reordered
    /// elements differ.
    /// </summary>
    private bool ArrayEquals<T>(T[] local, T[] other)
    {
      if (local == null && other == null)
        return true;
      else if (local == null && other != null || local != null && other == null)
        return false;

      // Length is checked first so the loop below can index other at every position of local.
      if (local.Length != other.Length)
        return false;

      for(int i = 0; i < local.Length; ++i)
      {
        // EqualityComparer Default handles null elements and uses the element type's own equality,
        // such as IEquatable when the type implements it.
        if (!EqualityComparer<T>.Default.Equals(local[i], other[i]))
          return false;
      }

      return true;
    }
  }
}
