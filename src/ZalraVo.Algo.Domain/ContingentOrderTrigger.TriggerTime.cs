/*
 * Presents the nullable TriggerTimeTicks field as a UtcTicks? through conversion helpers in both
 * directions.
 */
using ZalraVo.Algo.Domain;

namespace ZalraVo.Algo.Domain
{
    partial class ContingentOrderTrigger
    {
        public UtcTicks? TriggerTime { get => TriggerTimeTicks.ToUtcTicks(); set => TriggerTimeTicks = value.ToInt64(); }
    }
}
