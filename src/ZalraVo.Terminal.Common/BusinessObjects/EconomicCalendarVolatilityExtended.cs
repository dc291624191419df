/*
 * Uses the same graded levels and numbers 0 to 3 as EconomicCalendarVolatility. Value 4 is Any
 * rather than All, with its own Description string.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum EconomicCalendarVolatilityExtended
    {
        [Description("noVolatility")]
        None = 0,
        [Description("lowVolatility")]
        Low = 1,
        [Description("moderateVolatility")]
        Moderate = 2,
        [Description("highVolatility")]
        High = 3,
        [Description("anyVolatility")]
        Any = 4
    }
}
