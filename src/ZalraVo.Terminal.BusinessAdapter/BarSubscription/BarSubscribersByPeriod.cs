/*
 * Tracks the subscribers of one bar period and the latest bid/ask bar pair sent to them. Add and
 * Remove keep one model per subscriber and recompute ResultingMode, the lowest mode among them,
 * and report whether it changed. UpdateLastPairBar merges each CommonBarUpdate into LastPairBar
 * and restarts the pair when an update's bar begins later. SendCallBackToAllSubscribers then
 * passes each subscriber a Clone() of that pair. IsClosedBarUpdate is set while merging, and both
 * the next merge and the callbacks read it.
 */
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.BusinessAdapter.BarSubscription
{
    internal class BarSubscribersByPeriod
    {
        /// <summary>
        /// Keyed by subscriber, so a repeated Add changes that subscriber's mode rather than adding
        /// a second entry.
        /// </summary>
        protected readonly Dictionary<IBarSubscriber, BarSubscriberModel> _subscribers = new Dictionary<IBarSubscriber, BarSubscriberModel>();

        internal BarPeriod Period { get; }
        internal EasyPairBar LastPairBar { get; set; }
        internal bool IsClosedBarUpdate { get; set; }
        internal BarSubscriptionMode ResultingMode { get; private set; }
        internal bool IsPeriodEmpty => _subscribers.Count == 0;

        internal BarSubscribersByPeriod(BarPeriod period)
        {
            Period = period;
            ResultingMode = BarSubscriptionMode.ClosedBar;
            LastPairBar = new EasyPairBar(null, null);
        }

        /// <summary>
        /// Returns true only when ResultingMode changes. For a known subscriber, &amp;&amp;
        /// short-circuits, so if the model reports no change the mode is not recomputed.
        /// </summary>
        internal bool Add(ModuleBarSubscribeRequest request)
        {
            if (_subscribers.TryGetValue(request.BarSubscriber, out var model))
                return model.Update(request.Mode) && UpdateResultingMode();

            _subscribers.Add(request.BarSubscriber, new BarSubscriberModel(request));
            return UpdateResultingMode();
        }

        /// <summary>
        /// Returns true whenever the subscriber was present, even if ResultingMode stayed the same.
        /// </summary>
        internal bool Remove(IBarSubscriber barSubscriber)
        {
            if (_subscribers.ContainsKey(barSubscriber))
            {
                _subscribers[barSubscriber].Reset();
                _subscribers.Remove(barSubscriber);
                UpdateResultingMode();
                return true;
            }
            return false;
        }

        private bool UpdateResultingMode()
        {
            var newResultingMode = _subscribers.Values.Select(s => s.Mode).GetResultingMode();
            if (ResultingMode != newResultingMode)
            {
                ResultingMode = newResultingMode;
                return true;
            }
            return false;
        }

        internal void UpdateLastPairBar(CommonBarUpdate commonBarUpdate)
        {
            // Captured first because the bid pass can overwrite IsClosedBarUpdate, while the ask
            // pass must still see the flag left by the previous update.
            var wasClosed = IsClosedBarUpdate;

            var bid = LastPairBar.BidBar;
            var bidWasUpdated = UpdateBar(ref bid, commonBarUpdate.BidClose, commonBarUpdate.BidVolumeDelta, commonBarUpdate.IsClosedBarUpdate, commonBarUpdate.Updates, PriceType.Bid, wasClosed);
            LastPairBar.BidBar = bid;

            var ask = LastPairBar.AskBar;
            var askWasUpdated = UpdateBar(ref ask, commonBarUpdate.AskClose, commonBarUpdate.AskVolumeDelta, commonBarUpdate.IsClosedBarUpdate, commonBarUpdate.Updates, PriceType.Ask, wasClosed);
            LastPairBar.AskBar = ask;

            // True means an update's bar starts after the held one, so both bars are rebuilt from
            // this update with wasClosed cleared. For example, a held Time T1 and an update From
            // T2 > T1 give new bars at T2 that start from the update's close.
            if (bidWasUpdated || askWasUpdated)
            {
                LastPairBar.BidBar = null;
                LastPairBar.AskBar = null;
                IsClosedBarUpdate = false;
                wasClosed = false;
                bid = LastPairBar.BidBar;
                UpdateBar(ref bid, commonBarUpdate.BidClose, commonBarUpdate.BidVolumeDelta, commonBarUpdate.IsClosedBarUpdate, commonBarUpdate.Updates, PriceType.Bid, wasClosed);
                LastPairBar.BidBar = bid;

                ask = LastPairBar.AskBar;
                UpdateBar(ref ask, commonBarUpdate.AskClose, commonBarUpdate.AskVolumeDelta, commonBarUpdate.IsClosedBarUpdate, commonBarUpdate.Updates, PriceType.Ask, wasClosed);
                LastPairBar.AskBar = ask;
            }
            
            // A side missing from the update keeps its older bar, and only bars with equal start
            // times stay paired, so the older one is dropped.
            if (LastPairBar.BidBar != null && LastPairBar.AskBar != null)
            {
                if (LastPairBar.BidBar.Time > LastPairBar.AskBar.Time)
                    LastPairBar.AskBar = null;
                else if (LastPairBar.AskBar.Time > LastPairBar.BidBar.Time)
                    LastPairBar.BidBar = null;
            }
        }

        /// <summary>
        /// Returns true only when the matching update's From is after the held bar's Time, and then
        /// the bar gets no OHLC from it. Otherwise, if no bar is held, it creates one from From and
        /// close. It adds the live close and volume delta unless the previous update closed the
        /// bar, then overlays the update's non-null fields.
        /// </summary>
        private bool UpdateBar(ref EasyBar bar, double? close, double? volumeDelta, bool isClosedBarUpdate, Dictionary<BarParameters, BarUpdate> updates, PriceType priceType, bool wasClosed)
        {
            BarUpdate update = null;

            if (updates != null)
            {
                foreach (var kvPair in updates)
                {
                    if (kvPair.Key.BarPeriod == this.Period && kvPair.Key.PriceType == priceType)
                    {
                        update = kvPair.Value;
                        break;
                    }
                }
            }

            if (update != null)
                IsClosedBarUpdate = isClosedBarUpdate;

            if (bar == null)
            {
                if(close != null && update != null && update.From.HasValue)
                    bar = new EasyBar(update.From.Value.Ticks, close.Value);
                else
                    return false;
            }

            if (bar != null && close != null && !wasClosed)
                bar.Close = close.Value;
            
            if (bar != null && volumeDelta != null && !wasClosed)
                bar.Volume = bar.Volume + volumeDelta.Value;

            if (bar != null && update != null)
            {
                if (update.From != null && bar.Time < update.From.Value.Ticks)
                    return true;

                if (update.Open != null)
                    bar.Open = update.Open.Value;
                if (update.High != null)
                    bar.High = update.High.Value;
                if (update.Low != null)
                    bar.Low = update.Low.Value;
                // A full volume from the update replaces the volume accumulated from deltas above.
                if (update.Volume != null)
                    bar.Volume = update.Volume.Value;

                if (close != null)
                    bar.Close = close.Value;
            }

            return false;
        }

        internal void SendCallBackToAllSubscribers(string symbol)
        {
            if (LastPairBar.IsEmpty)
                return;

            foreach (var sub in _subscribers.Values)
            {
                // Each subscriber gets its own update object and its own Clone() of the pair.
                var barUpdate = new PairBarUpdate
                {
                    Symbol = symbol,
                    Period = Period,
                    IsClosedBarUpdate = IsClosedBarUpdate,
                    PairBar = (EasyPairBar)LastPairBar.Clone()
                };

                sub.BarSubscriber.OnBar(barUpdate);
            }
        }

        /// <summary>
        /// Each model is reset before the dictionary is cleared, matching what Remove does for one
        /// subscriber.
        /// </summary>
        internal void Reset()
        {
            LastPairBar = null;
            foreach (var subModel in _subscribers.Values)
            {
                subModel.Reset();
            }
            _subscribers.Clear();
        }

        /// <summary>
        /// Module names, each followed by two spaces, including after the last one.
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();

            foreach (var sub in _subscribers)
            {
                sb.Append($"{sub.Value.ModuleName}  ");
            }

            return sb.ToString();
        }
    }
}
