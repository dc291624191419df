/*
 * Wraps one EmailSettingsDto in an outer object under Settings.
 */
namespace ZalraVo.Terminal.Common.AlertService
{
  public class EmailSettingsDtoWrapper
  {
    public EmailSettingsDto Settings { get; set; }
  }
}
