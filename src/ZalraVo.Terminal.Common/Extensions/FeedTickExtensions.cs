/*
 * Reads order-book data out of a FeedTick and turns it into values for a symbols grid. GetAsks and
 * GetBids split the tick's Level2 entries by side and sort each best-first. The aggregated
 * variants then merge those sorted lists into coarser price buckets through AggregateL2 and
 * CreateAggLevel. The spread methods scale a price difference into points by 10 to the symbol's
 * Precision, and SpreadToString prints the double, with NaN (no spread) becoming an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Extensions
{
    public static class FeedTickExtensions
    {
        public static List<FeedLevel2> GetAsks(this FeedTick feedTick)
        {
            if (feedTick == null) return null;
            // Ascending price puts the lowest, best ask first; AggregateL2 relies on this order
            // because it only merges neighbouring entries.
            return feedTick.Level2.Where(t => t.Type == PriceType.Ask).OrderBy(tl2 => tl2.Price).ToList();
        }

        public static List<FeedLevel2> GetBids(this FeedTick feedTick)
        {
            if (feedTick == null) return null;
            return feedTick.Level2.Where(t => t.Type == PriceType.Bid).OrderByDescending(tl2 => tl2.Price).ToList();
        }

        public static List<FeedLevel2> GetAggregatedAsks(this List<FeedLevel2> asks, int aggLevel, int digits)
        {
            // A non-positive aggLevel, a null list or an empty list is returned as is, the same
            // instance the caller passed.
            if (aggLevel <= 0 || asks == null || asks.Count < 1) 
                return asks;

            return AggregateL2(aggLevel, digits, asks, true);
        }

        public static List<FeedLevel2> GetAggregatedBids(this List<FeedLevel2> bids, int aggLevel, int digits)
        {
            if (aggLevel <= 0 || bids == null || bids.Count < 1) 
                return bids;

            return AggregateL2(aggLevel, digits, bids, false);
        }

        /// <summary>
        /// Needs at least one entry, which both callers check. Each price is rounded to digits -
        /// aggLevel decimals with RoundWithNegativeDigits, with isAsk passed along, and volumes are
        /// summed while consecutive prices share a cut price. Example: digits 5 and aggLevel 2
        /// round to 3 decimals; if levels of volume 1, 2 and 4 give cut prices A, A and B, the
        /// result is A with 3 and B with 4.
        /// </summary>
        private static List<FeedLevel2> AggregateL2(int aggLevel, int digits, List<FeedLevel2> origL2, bool isAsk)
        {
            var agregatedL2Levels = new List<FeedLevel2>();

            int priceLevel = digits - aggLevel;
            var sumVolume = origL2[0].Volume;
            var currentCutPrice = origL2[0].Price.RoundWithNegativeDigits(priceLevel, isAsk);

            for (var i = 1; i < origL2.Count; i++)
            {
                var l2 = origL2[i];

                if (currentCutPrice == l2.Price.RoundWithNegativeDigits(priceLevel, isAsk))
                {
                    sumVolume += l2.Volume;
                    continue;
                }

                agregatedL2Levels.Add(CreateAggLevel(currentCutPrice, sumVolume, digits, isAsk));
                sumVolume = l2.Volume;
                currentCutPrice = origL2[i].Price.RoundWithNegativeDigits(priceLevel, isAsk);
            }
            // Emits the last open bucket, which the loop never adds itself.
            agregatedL2Levels.Add(CreateAggLevel(currentCutPrice, sumVolume, digits, isAsk));

            return agregatedL2Levels;
        }

        private static FeedLevel2 CreateAggLevel(decimal price, double volumeSum, int digits, bool isAsk)
        {
            return new FeedLevel2 { Price = price, Volume = volumeSum, Type = isAsk ? PriceType.Ask : PriceType.Bid, IsValuePresent = true };
        }

        public static double GetSpreadForSymbolsGrid(this FeedTick tick, bool isLastSymbol, Symbol symbol)
        {
            // Both best sides must exist, and for a last symbol each must also be present with a
            // non-zero price and positive volume. Example: spread 0.00012 with Precision 5 gives
            // 12; otherwise NaN marks no spread.
            if (tick.BestBid != null && tick.BestAsk != null &&
                (!isLastSymbol || (tick.BestBid is { IsValuePresent: true } && tick.BestBid.Value.Price != decimal.Zero
                    && tick.BestBid.Value.Volume > 0 &&
                    tick.BestAsk is { IsValuePresent: true } &&
                    tick.BestAsk.Value.Price != decimal.Zero && tick.BestAsk.Value.Volume > 0)))
                return (double)tick.Spread * Math.Pow(10, symbol.Precision);
            return double.NaN;
        }

        public static decimal? GetSpread(this FeedTick tick, Symbol symbol)
        {
            // Unlike the grid variant this always demands valid best bid and ask, and rounds the
            // point value to a whole number.
            if (tick.BestBid != null && tick.BestAsk != null &&
                tick.BestBid is { IsValuePresent: true } &&
                tick.BestBid.Value.Price != decimal.Zero && tick.BestBid.Value.Volume > 0 &&
                tick.BestAsk is { IsValuePresent: true } &&
                tick.BestAsk.Value.Price != decimal.Zero && tick.BestAsk.Value.Volume > 0)
                return Math.Round(tick.Spread * (decimal)Math.Pow(10, symbol.Precision));
            return null;
        }

        public static decimal? GetSpread(this EasyTick tick, Symbol symbol)
        {
            if (symbol == null)
                return null;
            if (!tick.Ask.HasValue || !tick.Bid.HasValue)
                return null;
            // Example: ask 1.10012 and bid 1.10000 with Precision 5 give 0.00012 × 100000 = 12.
            return Math.Round(((decimal)tick.Ask.Value - (decimal)tick.Bid.Value) * (decimal)Math.Pow(10, symbol.Precision));
        }

        public static string GetTimeStringForSymbolsGrid(this FeedTick tick, bool isLastSymbol, string timeFormat)
        {
            // The time shows if either side qualifies, or if Time is later than
            // DateTimeRangeToNow.MinDateTime.
            if ((tick.BestBid != null &&
                 (!isLastSymbol || tick.BestBid != null
                   && (tick.BestBid.Value.IsValuePresent
                       && tick.BestBid.Value.Price != decimal.Zero
                       && tick.BestBid.Value.Volume > 0)))
                || ((tick.BestAsk != null &&
                    (!isLastSymbol || tick.BestAsk != null &&
                      (tick.BestAsk.Value.IsValuePresent &&
                       tick.BestAsk.Value.Price != decimal.Zero &&
                       tick.BestAsk.Value.Volume > 0))))
                || tick.Time > DateTimeRangeToNow.MinDateTime)
            {
                return tick.Time.ToString(timeFormat);
            }

            return String.Empty;
        }

        public static string SpreadToString(double value, string format)
        {
            if (double.IsNaN(value))
                return "";

            // Values within double.Epsilon of zero print as a plain 0 without the format.
            if (Math.Abs(value) <= double.Epsilon)
                return 0.ToString();

            if (string.IsNullOrEmpty(format))
                return value.ToString(System.Globalization.CultureInfo.InvariantCulture);

            return value.ToString(format, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
