/*
 * A plain data holder for one pause interval: its start, its end and the features disabled during
 * it.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class PausePeriod
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public OffTimeDisabledFeatures DisabledFeatures { get; set; }
    }
}
