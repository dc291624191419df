using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// The choices an algo server offers for plugin settings.
    /// </summary>
    public class AlgoApiMetadataInfo
    {
        public List<AlgoTimeframe> TimeFrames { get; set; }

        public List<AlgoLineStyle> LineStyles { get; set; }

        public List<int> Thicknesses { get; set; }

        public List<AlgoMarkerSize> MarkerSizes { get; set; }
    }
}
