/*
 * Wraps one TelegramSettingsDto in an outer object under Settings.
 */
namespace ZalraVo.Terminal.Common.AlertService
{
  public class TelegramSettingsDtoWrapper
  {
    public TelegramSettingsDto Settings { get; set; }
  }
}
