// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: bars, bar updates and the parameters that name a bar series.
using System;
using System.Collections.Generic;
using ZalraVo.FDK.Common.Time;

namespace ZalraVo.FDK.Common
{
    public class Bar
    {
        public string Symbol { get; set; }

        public DateTime From { get; set; }

        public double Open { get; set; }

        public double High { get; set; }

        public double Low { get; set; }

        public double Close { get; set; }

        public double Volume { get; set; }

        public override string ToString()
        {
            return $"{From:yyyy-MM-dd HH:mm:ss} O={Open} H={High} L={Low} C={Close} V={Volume}";
        }
    }

    /// <summary>The bid and the ask bar of one period; a side without quotes is null.</summary>
    public class PairBar
    {
        public Bar Bid { get; set; }

        public Bar Ask { get; set; }
    }

    public class Periodicity : IEquatable<Periodicity>
    {
        public Periodicity(TimeInterval interval, int intervalsCount)
        {
            Interval = interval;
            IntervalsCount = intervalsCount;
        }

        public TimeInterval Interval { get; }

        public int IntervalsCount { get; }

        public bool Equals(Periodicity other) => other != null && other.Interval == Interval && other.IntervalsCount == IntervalsCount;

        public override bool Equals(object obj) => Equals(obj as Periodicity);

        public override int GetHashCode() => ((int)Interval * 397) ^ IntervalsCount;
    }

    /// <summary>Names one bar series of a symbol; equal parameters are one dictionary key.</summary>
    public class BarParameters : IEquatable<BarParameters>
    {
        public BarParameters(Periodicity periodicity, PriceType priceType)
        {
            Periodicity = periodicity;
            PriceType = priceType;
        }

        public Periodicity Periodicity { get; }

        public PriceType PriceType { get; }

        public bool Equals(BarParameters other) => other != null && Equals(other.Periodicity, Periodicity) && other.PriceType == PriceType;

        public override bool Equals(object obj) => Equals(obj as BarParameters);

        public override int GetHashCode() => ((Periodicity?.GetHashCode() ?? 0) * 397) ^ (int)PriceType;
    }

    /// <summary>The open, high, low and volume of the current bar of one series.</summary>
    public class BarUpdate
    {
        public DateTime? From { get; set; }

        public double? Open { get; set; }

        public double? High { get; set; }

        public double? Low { get; set; }

        public double? Volume { get; set; }
    }

    /// <summary>One tick's effect on all the subscribed bar series of a symbol.</summary>
    public class AggregatedBarUpdate
    {
        public string Symbol { get; set; }

        public double? AskClose { get; set; }

        public double? BidClose { get; set; }

        public double? AskVolumeDelta { get; set; }

        public double? BidVolumeDelta { get; set; }

        public bool IsClosedBarUpdate { get; set; }

        public Dictionary<BarParameters, BarUpdate> Updates { get; set; }
    }

    public class BarSubscriptionSymbolEntry
    {
        public string Symbol { get; set; }

        public BarParameters[] Params { get; set; }

        public BarSubscriptionMode Mode { get; set; }
    }

    /// <summary>The time range the server keeps history for.</summary>
    public class HistoryInfo
    {
        public DateTime? AvailFrom { get; set; }

        public DateTime? AvailTo { get; set; }
    }
}
