/*
 * Plain data holder that pairs a name with a DevExpress tree map group definition collection.
 */
using DevExpress.Xpf.TreeMap;

namespace ZalraVo.Terminal.PulseTreeMap.ViewModels
{
    public class PulseGroup
    {
        public GroupDefinitionCollection CollectionGroupDefinition { get; set; }
        public string Name { get; set; }
    }
}
