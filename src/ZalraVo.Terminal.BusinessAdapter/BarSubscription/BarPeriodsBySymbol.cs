/*
 * Tracks, for one symbol, which bar periods have subscribers and folds the per-period modes into
 * one ResultingMode for the symbol. Add and the two Remove methods edit the period dictionary and
 * then call UpdateResultingMode, and their bool result reports whether periods or the combined
 * mode changed. Update pushes every incoming bar to each period object, and GetLastPairBarByPeriod
 * reads back the stored pair bar for one period. GetBarParametersList turns the current periods
 * into Ask and Bid bar parameter pairs, and Reset clears everything.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.BusinessAdapter.BarSubscription
{
    /// <summary>
    /// /// Contains lists of subscribers by every bar period for the symbol.
    /// Also has the resulting subscription mode for the symbol.
    /// </summary>
    internal class BarPeriodsBySymbol
    {
        internal string Symbol { get; }
        internal BarSubscriptionMode ResultingMode { get; private set; }

        /// <summary>
        /// One entry per period; Add creates an entry together with its first request, and the
        /// Remove methods drop an entry as soon as IsPeriodEmpty reports it empty, so they leave no
        /// empty entry behind.
        /// </summary>
        protected readonly Dictionary<BarPeriod, BarSubscribersByPeriod> _subscribersByPeriod = new Dictionary<BarPeriod, BarSubscribersByPeriod>();

        internal BarPeriodsBySymbol(string symbol)
        {
            Symbol = symbol;
            // Starts as Pending before any period exists; it changes only through
            // UpdateResultingMode.
            ResultingMode = BarSubscriptionMode.Pending;
        }

        internal bool Add(ModuleBarSubscribeRequest request)
        {
            if (_subscribersByPeriod.TryGetValue(request.Period, out var subscribers))
                return subscribers.Add(request) && UpdateResultingMode();

            subscribers = new BarSubscribersByPeriod(request.Period);
            subscribers.Add(request);
            _subscribersByPeriod.Add(request.Period, subscribers);
            UpdateResultingMode();
            // A new period always returns true, even when the combined mode stayed the same, since
            // a period was added.
            return true;
        }

        internal EasyPairBar GetLastPairBarByPeriod(BarPeriod barPeriod, out bool isClosedBarUpdate)
        {
            isClosedBarUpdate = false;
            if (_subscribersByPeriod.TryGetValue(barPeriod, out var barSubscribersManager))
            {
                isClosedBarUpdate = barSubscribersManager.IsClosedBarUpdate;
                // Returns a clone of the stored bar, not the stored reference; an unknown period
                // gives null with isClosedBarUpdate left false.
                return (EasyPairBar) barSubscribersManager.LastPairBar.Clone();
            }
            return null;
        }

        internal bool Remove(IBarSubscriber barSubscriber)
        {
            // first gather all periods where there are no subscribers left
            var removablePeriodList = new List<BarPeriod>();
            foreach (var subscribersByPeriod in _subscribersByPeriod)
            {
                var barSubscribersManager = subscribersByPeriod.Value;
                if (barSubscribersManager.Remove(barSubscriber) && barSubscribersManager.IsPeriodEmpty)
                    removablePeriodList.Add(subscribersByPeriod.Key);
            }

            // remove all empty periods if any found
            if (removablePeriodList.Count > 0)
            {
                // Removal happens after the loop because changing a Dictionary while enumerating
                // it throws InvalidOperationException.
                foreach (var removablePeriod in removablePeriodList)
                    _subscribersByPeriod.Remove(removablePeriod);

                UpdateResultingMode();
                return true;
            }

            // Just in case Update
            return UpdateResultingMode();
        }

        internal bool RemoveByPeriod(BarPeriod period, IBarSubscriber barSubscriber)
        {
            if (_subscribersByPeriod.TryGetValue(period, out var barSubscribersManager) && barSubscribersManager.Remove(barSubscriber))
            {
                if (barSubscribersManager.IsPeriodEmpty)
                {
                    _subscribersByPeriod.Remove(period);
                    UpdateResultingMode();
                    return true;
                }

                // Just in case Update
                return UpdateResultingMode();
            }
            // False when the period is unknown or the subscriber was not in it; the mode is then
            // left as is.
            return false;
        }

        internal void Update(CommonBarUpdate commonBarUpdate)
        {
            foreach (var subscribersByPeriod in _subscribersByPeriod)
            {
                // Every period receives every update; each period object decides what to do with
                // it.
                subscribersByPeriod.Value.UpdateLastPairBar(commonBarUpdate);
            }
        }

        internal List<BarParameters> GetBarParametersList()
        {
            var barParametersList = new List<BarParameters>();
            foreach (var subscribersByPeriod in _subscribersByPeriod)
            {
                // Each period yields two entries, Ask then Bid, so two periods give four
                // BarParameters.
                barParametersList.Add(new BarParameters(subscribersByPeriod.Key, Common.BusinessObjects.PriceType.Ask));
                barParametersList.Add(new BarParameters(subscribersByPeriod.Key, Common.BusinessObjects.PriceType.Bid));
            }

            return barParametersList;
        }

        /// <summary>
        /// When FDK subscription will be changed we have to update each bar subscriber to let him know about a new bar,
        /// because FDK will not send the bar for this symbol within this period for some time.
        /// </summary>
        internal void SendCallBackToAllSubscribers()
        {
            foreach (var subscribersByPeriod in _subscribersByPeriod.Values)
            {
                subscribersByPeriod.SendCallBackToAllSubscribers(Symbol);
            }
        }

        private bool UpdateResultingMode()
        {
            var resultingMode =
                _subscribersByPeriod.Values
                    .Select(s => s.ResultingMode)
                    .GetResultingMode();

            if (ResultingMode != resultingMode)
            {
                ResultingMode = resultingMode;
                return true;
            }

            return false;
        }

        internal bool IsPeriodListEmpty => _subscribersByPeriod.Count == 0;

        internal void Reset()
        {
            // ResultingMode is not recomputed here and keeps its last value.
            foreach (var subscribersByPeriod in _subscribersByPeriod.Values)
                subscribersByPeriod.Reset();

            _subscribersByPeriod.Clear();
        }

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            foreach (var subscribersByPeriod in _subscribersByPeriod)
                stringBuilder.Append($"Period {subscribersByPeriod.Key}, Subscribers {subscribersByPeriod.Value.ToString()} ");

            return stringBuilder.ToString();
        }
    }
}
