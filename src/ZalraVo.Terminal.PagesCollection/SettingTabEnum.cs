/*
 * Settings tab and subtab identifiers. Both enums start with None, so the default of either type
 * is None.
 */
namespace ZalraVo.Terminal.PagesCollection
{
    public enum SettingTabEnum
    {
        None,
        Server,
        Trade,
        Alerts,
        Miscellaneous,
        Plugins
    }

    public enum SettingSubtabEnum
    {
        None,
        LocalAlerts,
        ServerAlerts,
        ConnectionTabs,
        PluginFDS_Settings
    }
}
