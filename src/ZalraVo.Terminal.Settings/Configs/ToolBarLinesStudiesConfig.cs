/*
 * Data contract for the lines-studies toolbar, adding nothing to UIControlConfig.
 */
using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolBarLinesStudiesConfig : UIControlConfig
    {
    }
}
