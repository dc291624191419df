/*
 * Keeps, for one symbol, its quote subscribers and folds their requests into two totals: the
 * largest depth and the smallest priority value. Add and Remove change the subscriber map and then
 * recompute both totals. They return a flag that tells the caller whether the combined feed
 * subscription must be sent again, and Remove also reports when the set has become empty.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.BusinessAdapter.QuoteSubscriptionManager
{
    internal class QuoteSubscribersBySymbol
    {
        private readonly Dictionary<IQuoteSubscriber, QuoteSubscriberModel> _subscribers = new Dictionary<IQuoteSubscriber, QuoteSubscriberModel>();

        public QuoteSubscribersBySymbol(string symbol)
        {
            Symbol = symbol;
            MaxDepth = 0;
            // The starting totals are depth 0 and priority 10. A first Add asking for depth 0 and
            // priority 10 therefore changes neither total and returns false.
            HighestFrequencyPriority = 10;
        }

        public string Symbol { get; }
        public int MaxDepth { get; private set; }
        public int HighestFrequencyPriority { get; private set; }
        internal IEnumerable<QuoteSubscriberModel> Subscribers => _subscribers.Values;

        internal bool IsSubscribed(IQuoteSubscriber subscriber)
        {
            if (subscriber == null)
                return false;

            return _subscribers.ContainsKey(subscriber);
        }

        public bool Add(ModuleQuoteSubscribeRequest request)
        {
            // The subscriber is the key, so a second request from the same subscriber overwrites
            // its depth and priority instead of adding an entry.
            if (_subscribers.ContainsKey(request.QuoteSubscriber))
            {
                _subscribers[request.QuoteSubscriber].Depth = request.Depth;
                _subscribers[request.QuoteSubscriber].FrequencyPriority = request.FrequencyPriority;
            }
            else
            {
                _subscribers.Add(request.QuoteSubscriber, new QuoteSubscriberModel(request));
            }

            return UpdateTotals();
        }

        public bool Remove(IQuoteSubscriber quoteSubscriber, out bool isResubscribe)
        {
            isResubscribe = false;
            if (_subscribers.ContainsKey(quoteSubscriber))
            {
                _subscribers[quoteSubscriber].Reset();
                _subscribers.Remove(quoteSubscriber);
            }
            // Returns true whenever the set is empty afterwards, even if the subscriber was never
            // present; in that case the totals are left as they were.
            if (_subscribers.Count == 0)
                return true;
            
            isResubscribe = UpdateTotals();
            return false;
        }

        private bool UpdateTotals()
        {
            var isResubscribe = false;

            var depth = 0;
            // The loop starts from int.MaxValue, keeps the smallest priority value and keeps the
            // largest depth. With depths 5 and 10 and priorities 3 and 7, the totals become 10 and
            // 3, and true is returned if either total differs from before.
            var frequencyPriority = int.MaxValue;

            foreach (var subscriber in _subscribers.Values)
            {
                if (depth < subscriber.Depth)
                    depth = subscriber.Depth;
                if (subscriber.FrequencyPriority < frequencyPriority)
                    frequencyPriority = subscriber.FrequencyPriority;
            }

            if (MaxDepth != depth)
            {
                MaxDepth = depth;
                isResubscribe = true;
            }

            if (HighestFrequencyPriority != frequencyPriority)
            {
                HighestFrequencyPriority = frequencyPriority;
                isResubscribe = true;
            }

            return isResubscribe;
        }

        internal List<IQuoteSubscriber> NotRealTimeSubscribers()
        {
            var res = new List<IQuoteSubscriber>();
            foreach (var item in _subscribers)
            {
                if (!item.Value.IsRealTime)
                    res.Add(item.Key);
            }

            return res;
        }

        /// <summary>
        /// Resets each subscriber model and then empties the map; MaxDepth and
        /// HighestFrequencyPriority keep their last values.
        /// </summary>
        internal void Reset()
        {
            foreach (var item in _subscribers)
            {
                item.Value.Reset();
            }
            _subscribers.Clear();
        }
    }
}
