/*
 * Handler taking AlertServiceUserSettingsModifiedEventArgs for modified user settings.
 */
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlertServiceUserSettingsModifiedHandler(AlertServiceUserSettingsModifiedEventArgs e);
}
