/*
 * Root of the config classes, with virtual LoadDefaults and RestoreDefaults hooks that do nothing
 * unless a subclass overrides them.
 */
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Xml;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class BaseConfig
    {
        internal virtual void LoadDefaults()
        {
        }

        internal virtual void RestoreDefaults()
        {
        }
    }
}
