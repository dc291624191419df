/*
 * Order types are stored as a short. Position, IoC, MarketIfTouched and Unknown have no
 * Description attribute, and Unknown sits at 10 after a gap.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum OrderType : short
    {
        [Description("Market")]
        Market = 0,
        [Description("Limit")]
        Limit = 1,
        [Description("Stop")]
        Stop = 2,
        Position = 3,
        IoC = 4,
        [Description("Stop Limit")]
        StopLimit = 5,
        MarketIfTouched = 6,
        Unknown = 10,
    }
}
