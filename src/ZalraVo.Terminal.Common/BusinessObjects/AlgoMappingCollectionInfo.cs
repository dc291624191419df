using System.Collections.Generic;
using System.Linq;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoMappingCollectionInfo
    {
        public List<AlgoMappingInfo> BarToBarMappings { get; set; }

        public List<AlgoMappingInfo> BarToDoubleMappings { get; set; }

        public AlgoMappingInfo DefaultBarToBarMapping { get; set; }

        public AlgoMappingInfo DefaultBarToDoubleMapping { get; set; }


        /// <summary>
        /// The key of the bar mapping shown under this name, else that of the default one.
        /// </summary>
        public AlgoMappingKey GetBarToBarMappingKeyByNameOrDefault(string displayName)
        {
            return (BarToBarMappings?.FirstOrDefault(m => m.DisplayName == displayName) ?? DefaultBarToBarMapping)?.Key;
        }

        /// <summary>
        /// The key of the value mapping shown under this name (as "Bid.Close"), else that of the
        /// default one.
        /// </summary>
        public AlgoMappingKey GetBarToDoubleMappingKeyByNameOrDefault(string displayName)
        {
            return (BarToDoubleMappings?.FirstOrDefault(m => m.DisplayName == displayName) ?? DefaultBarToDoubleMapping)?.Key;
        }

        /// <summary>
        /// The value mapping with this key, else the default one.
        /// </summary>
        public AlgoMappingInfo GetBarToDoubleMappingInfo(AlgoMappingKey key)
        {
            return BarToDoubleMappings?.FirstOrDefault(m => Equals(m.Key, key)) ?? DefaultBarToDoubleMapping;
        }
    }
}
