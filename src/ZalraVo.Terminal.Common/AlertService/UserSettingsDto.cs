/*
 * Maps each user notification condition to the channels enabled for it, reading one map entry as
 * push, email and Telegram flags and writing three flags back as an array of channels.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalraVo.Terminal.Common.AlertService
{
  public class UserSettingsDto
  {
    public Dictionary<UserNotificationConditions, AlertNotifications[]> Notifications { get; set; }

    public void GetNotificationsFlagByKey(UserNotificationConditions key, out bool isPush, out bool isEmail, out bool isTelegram)
    {
      // Notifications must be non-null; a key with no entry gives all three flags false.
      if (Notifications.ContainsKey(key))
      {
        isPush = Notifications[key].Contains(AlertNotifications.Push);
        isEmail = Notifications[key].Contains(AlertNotifications.Email);
        isTelegram = Notifications[key].Contains(AlertNotifications.Telegram);
        return;
      }

      isPush = isEmail = isTelegram = false;
    }

    public void SetItemByKey(UserNotificationConditions key, bool isPush, bool isEmail, bool isTelegram)
    {
      var conditions = new List<AlertNotifications>();

      if (isPush)
        conditions.Add(AlertNotifications.Push);

      if (isEmail)
        conditions.Add(AlertNotifications.Email);

      if (isTelegram)
        conditions.Add(AlertNotifications.Telegram);

      // Adding a null placeholder and then assigning turns this into insert-or-replace; all three
      // flags false still store an empty array and keep the key.
      if (!Notifications.ContainsKey(key))
        Notifications.Add(key, null);

      Notifications[key] = conditions.ToArray();
    }
  }
}
