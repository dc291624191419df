/*
 * Handler taking AlertServiceUserSettingsEventArgs for updated user settings.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlertServiceUserSettingsUpdatedHandler(AlertServiceUserSettingsEventArgs e);
}
