/*
 * Combines subscriber modes into one mode: the minimum by enum value, or ClosedBar for null or
 * empty input.
 */
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.BusinessAdapter.BarSubscription
{
    internal static class BarSubscriptionExtensions
    {
        public static BarSubscriptionMode GetResultingMode(this IEnumerable<BarSubscriptionMode> modes)
        {
            if (modes == null || !modes.Any())
                return BarSubscriptionMode.ClosedBar;

            return modes.Min();
        }
    }
}
