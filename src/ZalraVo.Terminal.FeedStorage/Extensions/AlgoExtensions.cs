/*
 * Treats the three tick timeframes (plain, level 2 and VWAP) as ticks; every other timeframe
 * counts as bars.
 */
using static ZalraVo.Algo.Domain.Feed.Types;

namespace ZalraVo.Terminal.FeedStorage.Extensions
{
    internal static class AlgoExtensions
    {
        public static bool IsTicks(this Timeframe timeFrame)
            => timeFrame == Timeframe.Ticks || timeFrame == Timeframe.TicksLevel2 || timeFrame == Timeframe.TicksVwap;
    }
}
