/*
 * Data contract for status bar settings, adding nothing to UIControlConfig.
 */
using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class StatusBarConfig : UIControlConfig
    {
    }
}
