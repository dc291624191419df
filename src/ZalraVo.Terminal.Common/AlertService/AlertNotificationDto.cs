/*
 * Pairs a notification channel with its message text, and compares two pairs by value, field by
 * field, instead of by reference.
 */
using System;

namespace ZalraVo.Terminal.Common.AlertService
{
  public class AlertNotificationDto : IEquatable<AlertNotificationDto>
  {
    public AlertNotifications Notification { get; set; }
    public string Message { get; set; }

    public bool Equals(AlertNotificationDto other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      return Notification == other.Notification && Message == other.Message;
    }
  }
}
