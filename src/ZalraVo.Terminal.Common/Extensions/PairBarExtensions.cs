/*
 * Builds and maintains EasyPairBar bid and ask bars, either from feed ticks or from other pair
 * bars, and reads results from them. UpdatePairdBar creates each side lazily from the tick, or
 * folds the price into it through the single-bar UpdatedBar. The merge and trade-volume methods
 * copy from a newer or companion pair bar side by side. TradeVolume uses NaN as the cleared
 * marker: CleareTradeVolume sets it, and GetSumTradeVolume skips it. The average bar is derived on
 * demand and not stored.
 */
using System;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Extensions
{
    public static class PairBarExtensions
    {
        public static EasyPairBar UpdatePairdBar(this EasyPairBar pairBar, BarPeriod period, FeedTick feedTick)
        {
            if (feedTick.BestBid != null)
            {
                // Each side counts the quoted volume for symbols Symbol.IsLast accepts, with a
                // missing volume as 0. Other symbols count 1 per tick. A 0 then adds nothing,
                // because UpdatedBar only adds positive volume.
                double vol = Symbol.IsLast(feedTick.Symbol) ? feedTick.BestBidVolume ?? 0 : 1;

                if (pairBar._bidBar == null)
                {
                    // A new side bar is opened at the start of the period containing the tick,
                    // stored as ticks, with the tick price.
                    pairBar._bidBar = new EasyBar(BarPerodOperations.GetPeriodStartTime(period, feedTick.Time).Ticks,
                        (double)feedTick.BestBidPrice.Value) { Volume = vol };
                }
                else
                {
                    pairBar._bidBar.UpdatedBar((double)feedTick.BestBidPrice.Value, vol);
                }
            }

            if (feedTick.BestAsk != null)
            {
                double vol = Symbol.IsLast(feedTick.Symbol) ? feedTick.BestAskVolume ?? 0 : 1;

                if (pairBar._askBar == null)
                {
                    pairBar._askBar = new EasyBar(BarPerodOperations.GetPeriodStartTime(period, feedTick.Time).Ticks,
                        (double)feedTick.BestAskPrice.Value)
                    { Volume = vol };
                }
                else
                {
                    pairBar._askBar.UpdatedBar((double)feedTick.BestAskPrice.Value, vol);
                }
            }

            return pairBar;
        }

        public static EasyPairBar UpdatePairdBarWithPairBar(this EasyPairBar pairBar, EasyPairBar newBar)
        {
            // An empty side takes the other bar's side as it is, which may itself be null.
            // Otherwise prices and Volume are overwritten, and Time and TradeVolume stay.
            if (pairBar._bidBar == null)
            {
                pairBar._bidBar = newBar.BidBar;
            }
            else
            {
                pairBar._bidBar.UpdatedBarWithBar(newBar.BidBar);
            }

            if (pairBar._askBar == null)
            {
                pairBar._askBar = newBar.AskBar;
            }
            else
            {
                pairBar._askBar.UpdatedBarWithBar(newBar.AskBar);
            }

            return pairBar;
        }

        public static EasyPairBar UpdatePairdBarTradeVolume(this EasyPairBar pairBar, EasyPairBar newBar)
        {
            if (pairBar._bidBar != null && newBar.BidBar != null)
            {
                // Each side's TradeVolume becomes the newer bar's Volume, and only where both bars
                // have that side.
                pairBar._bidBar.TradeVolume = newBar.BidBar.Volume;
            }

            if (pairBar._askBar != null && newBar.AskBar != null)
            {
                pairBar._askBar.TradeVolume = newBar.AskBar.Volume;
            }

            return pairBar;
        }

        /// <summary>
        /// Same effect as UpdatePairdBarTradeVolume, but routed through the single-bar
        /// UpdateTradeVolume.
        /// </summary>
        public static EasyPairBar UpdateTradeVolumes(this EasyPairBar pairBar, EasyPairBar bar_L)
        {
            if (pairBar._bidBar != null && bar_L.BidBar != null)
            {
                pairBar._bidBar.UpdateTradeVolume(bar_L.BidBar);
            }

            if (pairBar._askBar != null && bar_L.AskBar != null)
            {
                pairBar._askBar.UpdateTradeVolume(bar_L.AskBar);
            }

            return pairBar;
        }

        public static EasyBar GetBarByChartPriceType(this EasyPairBar pairBar, ChartPriceType t)
        {
            switch (t)
            {
                case ChartPriceType.Bid:
                // BidAsk charts are read from the bid side.
                case ChartPriceType.BidAsk: return pairBar.BidBar;
                case ChartPriceType.Ask: return pairBar.AskBar;
                case ChartPriceType.Average:
                    // The average needs both sides, otherwise it is null. Each field is the
                    // midpoint: bid close 1.1000 and ask close 1.1002 give 1.1001. Time comes from
                    // the bid bar. Unlisted price types return null.
                    if (pairBar.BidBar == null || pairBar.AskBar == null)
                    {
                        return null;
                    }

                    return new EasyBar
                    {
                        Time = pairBar.BidBar.Time,
                        Close = (pairBar.BidBar.Close + pairBar.AskBar.Close) / 2,
                        High = (pairBar.BidBar.High + pairBar.AskBar.High) / 2,
                        Low = (pairBar.BidBar.Low + pairBar.AskBar.Low) / 2,
                        Open = (pairBar.BidBar.Open + pairBar.AskBar.Open) / 2,
                        Volume = (pairBar.BidBar.Volume + pairBar.AskBar.Volume) / 2,
                        TradeVolume = (pairBar.BidBar.TradeVolume + pairBar.AskBar.TradeVolume) / 2,
                    };
            }

            return null;
        }

        public static bool IsTodayBar(this EasyPairBar pairBar, DateTime utcNow)
        {
            // An empty pair bar never counts as today. Time holds ticks, and only its date is
            // compared with utcNow.
            if (pairBar == null || pairBar.IsEmpty)
                return false;

            DateTime barDateTime = new(pairBar.Time);

            return utcNow.Date == barDateTime.Date;
        }

        public static double GetSumTradeVolume(this EasyPairBar pairBar)
        {
            double sumVolume = 0;

            if (pairBar.BidBar != null)
            {
                // NaN marks a cleared TradeVolume and is skipped, so a fully cleared pair sums to
                // 0.
                if (!double.IsNaN(pairBar.BidBar.TradeVolume))
                {
                    sumVolume += pairBar.BidBar.TradeVolume;
                }
            }

            if (pairBar.AskBar != null)
            {
                if (!double.IsNaN(pairBar.AskBar.TradeVolume))
                {
                    sumVolume += pairBar.AskBar.TradeVolume;
                }
            }

            return sumVolume;
        }

        public static void CleareTradeVolume(this EasyPairBar pairBar)
        {
            if (pairBar == null)
                return;

            if (pairBar.BidBar != null)
            {
                pairBar.BidBar.TradeVolume = double.NaN;
            }

            if (pairBar.AskBar != null)
            {
                pairBar.AskBar.TradeVolume = double.NaN;
            }
        }
    }
}
