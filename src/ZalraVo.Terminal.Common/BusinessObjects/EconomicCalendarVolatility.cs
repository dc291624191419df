/*
 * Ranks economic calendar volatility from None (0) to High (3). All (4) is an extra member placed
 * above the graded levels, and each member is tagged with a Description string.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum EconomicCalendarVolatility
    {
        [Description("noVolatility")]
        None = 0,
        [Description("lowVolatility")]
        Low = 1,
        [Description("moderateVolatility")]
        Moderate = 2,
        [Description("highVolatility")]
        High = 3,
        [Description("EconomicCalendarVolatility_All")]
        All = 4,
    }
}
