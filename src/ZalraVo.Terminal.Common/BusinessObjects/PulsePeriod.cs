/*
 * Periods for pulse changes. _1Min is declared last, so it is value 3 even though it is the
 * shortest period.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum PulsePeriod
    {
        [Description("PercentChange_Hour")]
        H1,
        [Description("PercentChange_Daily")]
        D1,
        [Description("PercentChange_Week")]
        W1,
        [Description("PulsePeriod__1Min")]
        _1Min,
    }
}
