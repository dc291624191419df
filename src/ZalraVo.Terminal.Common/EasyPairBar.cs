/*
 * Pairs a bid-side and an ask-side EasyBar that share one bar period; the pair is either built
 * directly from two bars or started from a single feed tick. A tick with neither side yields null
 * rather than an empty pair; otherwise either bar may be null.
 */
using System;
using System.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common
{
    public class EasyPairBar : ICloneable
    {
        internal EasyBar _bidBar;
        internal EasyBar _askBar;

        public EasyBar BidBar
        {
            get { return _bidBar; }
            set { _bidBar = value; }
        }

        public EasyBar AskBar
        {
            get { return _askBar; }
            set { _askBar = value; }
        }

        /// <summary>
        /// Bid time wins, ask time is the fallback, and the result is 0 when both bars are null.
        /// </summary>
        public long Time => _bidBar == null ? _askBar?.Time ?? 0 : _bidBar.Time;

        public bool IsEmpty => _bidBar == null && _askBar == null;

        public EasyPairBar(EasyBar bidBar, EasyBar askBar)
        {
            _bidBar = bidBar;
            _askBar = askBar;
        }

        private EasyPairBar(BarPeriod period, FeedTick feedTick)
        {
            // Both bars take the start of the period that contains the tick, not the tick's own
            // time.
            long periodTime = BarPerodOperations.GetPeriodStartTime(period, feedTick.Time).Ticks;

            if (feedTick.BestBid.HasValue) // bid tick
                _bidBar = new EasyBar(periodTime, (double)feedTick.BestBidPrice.Value);
            if (feedTick.BestAsk.HasValue) // ask tick
                _askBar = new EasyBar(periodTime, (double)feedTick.BestAskPrice.Value);
        }

        public static EasyPairBar CreateEasyPairBar(BarPeriod period, FeedTick feedTick)
        {
            if (!feedTick.BestBid.HasValue && !feedTick.BestAsk.HasValue)
                return null;
            return new EasyPairBar(period, feedTick);
        }

        public static EasyPairBar GetPairBarFromArrayByDate(EasyPairBar[] bars, DateTime date)
        {
            // Compares only the calendar date of each bar's tick count against date, so date must
            // be at midnight to match; returns the first match or null, and expects no null
            // elements.
            return bars
                .Select(bar => new { bar, barDate = new DateTime(bar.Time).Date })
                .Where(a => a.barDate == date)
                .Select(a => a.bar)
                .FirstOrDefault();
        }

        public object Clone()
        {
            // Each non-null bar is copied through EasyBar.Clone rather than shared with the
            // original.
            var newBidBar = BidBar == null ? null : (EasyBar)BidBar.Clone();
            var newAskBar = AskBar == null ? null : (EasyBar)AskBar.Clone();
            return new EasyPairBar(newBidBar, newAskBar);
        }
    }
}
