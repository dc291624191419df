/*
 * Names the alert to remove by its numeric id.
 */
namespace ZalraVo.Terminal.Common.AlertService
{
  public class ServiceAlertToDelete
  {
    public long Id { get; set; }
  }
}
