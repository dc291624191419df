/*
 * Handler taking AlertServiceTelegramSettingsEventArgs for updated Telegram settings.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlertServiceTelegramSettingsUpdatedHandler(AlertServiceTelegramSettingsEventArgs e);
}
