/*
 * Holds one bar's open, high, low, start time and volume, each nullable so it may be absent.
 */
using System;

namespace ZalraVo.Terminal.Common
{
    public class BarUpdate
    {
        public double? Open { get; set; }
        public double? High { get; set; }
        public double? Low { get; set; }
        public DateTime? From { get; set; }
        public double? Volume { get; set; }

    }
}
