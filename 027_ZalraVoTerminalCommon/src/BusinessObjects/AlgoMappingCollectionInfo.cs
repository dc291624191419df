using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoMappingCollectionInfo
    {
        public List<AlgoMappingInfo> BarToBarMappings { get; set; }

        public List<AlgoMappingInfo> BarToDoubleMappings { get; set; }

        public AlgoMappingInfo DefaultBarToBarMapping { get; set; }

        public AlgoMappingInfo DefaultBarToDoubleMapping { get; set; }
    }
}
