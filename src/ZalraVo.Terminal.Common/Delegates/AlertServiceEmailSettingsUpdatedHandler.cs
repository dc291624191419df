/*
 * Handler taking AlertServiceEmailSettingsEventArgs for updated email settings.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlertServiceEmailSettingsUpdatedHandler(AlertServiceEmailSettingsEventArgs e);
}
