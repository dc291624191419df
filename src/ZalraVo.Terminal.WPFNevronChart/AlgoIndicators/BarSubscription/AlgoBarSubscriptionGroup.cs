/*
 * Groups the bar subscriptions that share one BarSubscriptionEntry. It forwards each bar update to
 * every member and remembers the latest update. IsSubscribed starts false, and SetSubscribed is
 * the only way it changes, to true.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common;
using ZalraVo.Algo.Domain;
using BarUpdate = ZalraVo.Algo.Domain.BarUpdate;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.BarSubscription
{
    internal class AlgoBarSubscriptionGroup
    {
        /// <summary>
        /// Because this is a HashSet, adding the same subscription twice keeps one copy, and Add
        /// reports false for the duplicate.
        /// </summary>
        private readonly HashSet<AlgoBarSubscription> _subscriptions = new HashSet<AlgoBarSubscription>();

        public BarSubscriptionEntry Entry { get; }
        public int SubscriptionsCount
        {
            get
            {
                // Counts distinct subscriptions only, since duplicates never enter the set.
                return _subscriptions.Count;
            }
        }
        public BarUpdate LastUpdate { get; private set; }
        public bool IsSubscribed { get; private set; }

        public AlgoBarSubscriptionGroup(BarSubscriptionEntry entry)
        {
            Entry = entry;
            IsSubscribed = false;
        }

        public void OnBarUpdate(BarUpdate update)
        {
            // Stored before forwarding, so LastUpdate already holds this update while each
            // subscriber handles it.
            LastUpdate = update;

            foreach (var subscription in _subscriptions)
            {
                subscription.OnBarUpdate(update);
            }
        }

        public bool Add(AlgoBarSubscription subscription)
        {
            return _subscriptions.Add(subscription);
        }
        public void Remove(AlgoBarSubscription subscription)
        {
            _subscriptions.Remove(subscription);
        }
        public void SetSubscribed()
        {
            IsSubscribed = true;
        }
    }
}
