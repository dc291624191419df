/*
 * Defines plain data shapes for the alert service: notification and message pairs held as strings,
 * an economic calendar condition that compares by value, SMTP and Telegram delivery settings, and
 * a specification that lists the version and the supported condition and notification names.
 */
using System;

namespace ZalraVo.Terminal.Common.AlertService
{
  /// <summary>
  /// Unlike AlertNotificationDto, the notification here is plain text, not the enum.
  /// </summary>
  public class Notifications
  {
    public string Notification { get; set; }
    public string Message { get; set; }
  }

  public class EconomicCalendarConditionDto : IEquatable<EconomicCalendarConditionDto>
  {
    public string Currency { get; set; }
    public EconomicCalendarVolatilities Volatility { get; set; }

    public bool Equals(EconomicCalendarConditionDto other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // Two conditions match only when both the currency text and the volatility level are equal;
      // a null currency on both sides counts as equal.
      return Currency == other.Currency && Volatility == other.Volatility;
    }
  }

  public class EmailSettingsDto
  {
    public string SmtpHost { get; set; }
    public int SmtpPort { get; set; }
    public string SmtpLogin { get; set; }
    public string SmtpPassword { get; set; }
    public bool IsSslEnabled { get; set; }
    public string FromAddress { get; set; }
    public string FromName { get; set; }
    public string ToAddress { get; set; }
    public string ToName { get; set; }
  }

  public class TelegramSettingsDto
  {
    public string BotToken { get; set; }
    public string ChatId { get; set; }
  }

  public class SpecificationInfoDto
  {
    public string Version { get; set; }
    public string[] AlertConditionsSupported { get; set; }
    public string[] NotificationsSupported { get; set; }
    public string[] TtsUserNotificationConditionsSupported { get; set; }
    public string[] CabinetUserNotificationConditionsSupported { get; set; }
  }
}
