/*
 * Handler taking AlertSettingsEventArgs for alert settings events.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlertSettingsEventHandler(AlertSettingsEventArgs e);
}
