/*
 * Records one fired alert: its name, description, notification text, push event details and firing
 * time, all fixed at construction. The push and Telegram description lists start null and are set
 * afterwards.
 */
using System;
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
  public class TriggeredAlertInfo
  {
    public string Name { get; }
    public string Description { get; }
    public string Notification { get; }
    public PushNotificationEventInfo EventInfo { get; }
    public DateTime TriggeredTime { get; }
    public IReadOnlyList<string> PushNotificationDescriptions { get; private set; }
    public IReadOnlyList<string> TelegramNotificationDescriptions { get; private set; }
    public TriggeredAlertInfo(string name, string description, string notification, PushNotificationEventInfo eventInfo, DateTime triggeredTime)
    {
      Name = name;
      Description = description;
      Notification = notification;
      EventInfo = eventInfo;
      TriggeredTime = triggeredTime;
    }

    /// <summary>
    /// Each update replaces the list reference outright, so passing null clears it.
    /// </summary>
    public void UpdatePushNotificationDescriptions(IReadOnlyList<string> descriptions) => PushNotificationDescriptions = descriptions;
    public void UpdateTelegramNotificationDescriptions(IReadOnlyList<string> descriptions) => TelegramNotificationDescriptions = descriptions;
    /// <summary>
    /// The text form is the description alone, so a null description gives null.
    /// </summary>
    public override string ToString() => Description;
  }
}
