using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Settings.Configs
{
    /// <summary>
    /// Holds nothing yet; Config keeps it out of Settings.xml.
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class DebugConfig : BaseConfig
    {
    }
}
