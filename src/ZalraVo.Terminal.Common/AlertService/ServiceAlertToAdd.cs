/*
 * Describes one alert to create: its enabled flag, condition text, symbol, numeric or time
 * thresholds, order, calendar filters, delivery channels and expiry. The value fields are nullable
 * so each can be left unset.
 */
using System;
using Newtonsoft.Json;

namespace ZalraVo.Terminal.Common.AlertService
{
  public class ServiceAlertToAdd
  {
    public bool IsEnabled { get; set; }
    public string Condition { get; set; }
    public string Symbol { get; set; }
    public double? Value { get; set; }
    public double? MinValue { get; set; }
    public double? MaxValue { get; set; }
    public DateTime? TimeValue { get; set; }
    public long? OrderId { get; set; }
    public string[] CalendarEvents { get; set; }
    public EconomicCalendarConditionDto CalendarCondition { get; set; }
    public Notifications[] Notifications { get; set; }
    public DateTime? Expiration { get; set; }

    public ServiceAlertToAdd() { }
    /// <summary>
    /// Copies every property from another alert; the arrays and the CalendarCondition object are
    /// shared rather than cloned, so changing an element through one alert also shows in the copy.
    /// </summary>
    public ServiceAlertToAdd(ServiceAlertToAdd alert)
    {
      IsEnabled = alert.IsEnabled;
      Condition = alert.Condition;
      Symbol = alert.Symbol;
      Value = alert.Value;
      MinValue = alert.MinValue;
      MaxValue = alert.MaxValue;
      TimeValue = alert.TimeValue;
      OrderId = alert.OrderId;
      CalendarEvents = alert.CalendarEvents;
      CalendarCondition = alert.CalendarCondition;
      Notifications = alert.Notifications;
      Expiration = alert.Expiration;
    }
  }
}
