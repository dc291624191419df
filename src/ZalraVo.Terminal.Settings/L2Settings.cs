/*
 * Captures the order book depth from the trading config once, at construction; two instances are
 * equal when their depths match.
 */
using System;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Settings
{
    public class L2Settings : IEquatable<L2Settings>
    {
        public int Depth { get; set; }

        public L2Settings(Config config)
        {
            Depth = config.Trading.DepthOfBook;
        }

        public bool Equals(L2Settings other)
        {
            if (other == null || Depth != other.Depth)
                return false;

            return true;
        }
    }
}
