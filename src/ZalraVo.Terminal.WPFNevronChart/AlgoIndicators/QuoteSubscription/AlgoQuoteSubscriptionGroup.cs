/*
 * Tracks, for one symbol, the subscriptions that want its quotes and the depth each one asked for,
 * and fans every tick out to all of them through OnQuote.
 */
using System.Collections.Generic;
using ZalraVo.Algo.Domain;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.QuoteSubscription
{
    internal class AlgoQuoteSubscriptionGroup
    {
        public int Depth { get; internal set; } = -1;
        public string Symbol { get; private set; }
        public int SubscriptionsCount => Subscriptions.Count;
        private Dictionary<AlgoQuoteSubscription, int> Subscriptions { get; } = new Dictionary<AlgoQuoteSubscription, int>();

        public AlgoQuoteSubscriptionGroup(string symbol)
        {
            Symbol = symbol;
        }

        public void UpdateRate(QuoteInfo tick)
        {
            foreach (var subscription in Subscriptions)
            {
                subscription.Key.OnQuote(tick);
            }
        }

        /// <summary>
        /// Starts at 1, so the result is never below 1: depths {0, 0} or an empty group give 1, and
        /// {3, 5} gives 5.
        /// </summary>
        public int GetMaxDepth()
        {
            int max = 1;
            foreach (var depth in Subscriptions.Values)
            {
                if (depth > max)
                    max = depth;
            }
            return max;
        }

        /// <summary>
        /// Returns true only when the subscription is new to the group; overwriting the depth of an
        /// existing one returns false, whatever the old value was.
        /// </summary>
        public bool Upsert(AlgoQuoteSubscription subscription, int depth)
        {
            bool isDepthChanged = !Subscriptions.ContainsKey(subscription);
            Subscriptions[subscription] = depth;
            return isDepthChanged;
        }

        public void Remove(AlgoQuoteSubscription subscription)
        {
            Subscriptions.Remove(subscription);
        }
    }
}
