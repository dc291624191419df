/*
 * Links a plugin key to its package name and to its declared descriptor.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoPluginInfo
    {
        public AlgoPluginKey Key { get; set; }

        public string PackageName { get; set; }

        public AlgoPluginDescriptor Descriptor { get; set; }
    }
}
