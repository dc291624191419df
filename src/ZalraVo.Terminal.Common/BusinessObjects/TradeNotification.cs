/*
 * Carries a trade notification's id, severity, type and text, starting at informational severity
 * with type None, and prints all four on one line.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
  public class TradeNotification
  {
    public string Id { get; set; }
    public NotificationSeverity Severity { get; set; }
    public string Text { get; set; }
    public NotificationType Type { get; set; }

    public TradeNotification()
    {
      Severity = NotificationSeverity.Information;
      Type = NotificationType.None;
    }

    public override string ToString()
    {
      return $"Severity={Severity}, Type={Type}, Text={Text}; Id={Id}";
    }
  }
}
