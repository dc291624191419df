/*
 * Serializable explorer settings section with no members of its own; BaseConfig supplies its
 * defaults.
 */
using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ExplorerCommonConfig : BaseConfig
    {
        public ExplorerCommonConfig()
        {
        }
    }
}
