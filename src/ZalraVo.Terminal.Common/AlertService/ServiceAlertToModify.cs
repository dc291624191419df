/*
 * An add-alert copy plus the Id of the alert to change.
 */
namespace ZalraVo.Terminal.Common.AlertService
{
  public class ServiceAlertToModify : ServiceAlertToAdd
  {
    public ServiceAlertToModify(ServiceAlertToAdd alert) : base(alert) { }

    public long Id { get; set; }
  }
}
