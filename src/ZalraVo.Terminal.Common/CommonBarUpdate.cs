/*
 * Carry bar changes for a symbol: CommonBarUpdate has ask and bid closes, volume deltas and a
 * per-BarParameters map of partial bar values, while PairBarUpdate carries one EasyPairBar for one
 * period.
 */
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common
{
    public class CommonBarUpdate
    {
        public string Symbol { get; set; }
        public double? AskClose { get; set; }
        public double? BidClose { get; set; }

        public Dictionary<BarParameters, BarUpdate> Updates { get; set; }
        public double? AskVolumeDelta { get; set; }
        public double? BidVolumeDelta { get; set; }
        public bool IsClosedBarUpdate { get; set; }
    }


    public class PairBarUpdate
    {
        public string Symbol { get; set; }
        public BarPeriod Period { get; set; }
        public bool IsClosedBarUpdate { get; set; }
        public EasyPairBar PairBar { get; set; }
    }
}
