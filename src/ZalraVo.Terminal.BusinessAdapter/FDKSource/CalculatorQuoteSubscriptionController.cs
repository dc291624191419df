/*
 * Lets the calculator subscribe to quotes by registering symbols with the shared
 * SubscriptionManager and then answering at once from the feed's quote cache, mapping each cached
 * FeedTick into the calculator's Quote shape. Every Subscribe call reuses one
 * ModuleQuoteSubscribeRequest that the constructor builds with this instance as subscriber.
 * Unsubscribe identifies the subscription by this instance. The Quote values returned come only
 * from what the cache holds at subscribe time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.FDK.Common;
using ZalraVo.Terminal.BusinessAdapter.QuoteSubscriptionManager;

namespace ZalraVo.Terminal.BusinessAdapter.FDKSource
{
    internal class CalculatorQuoteSubscriptionController : ZalraVo.FDK.Calculator.QuoteSubscription.IQuoteSubscriptionController, Common.Interfaces.IQuoteSubscriber
    {
        private readonly SubscriptionManager _subscriptionManager;
        private readonly IFeed _feed;
        private readonly Common.Requests.ModuleQuoteSubscribeRequest _moduleSubscribeRequest;

        public CalculatorQuoteSubscriptionController(SubscriptionManager subscriptionManager, IFeed feed)
        {
            _subscriptionManager = subscriptionManager;
            _feed = feed;
            // Built once and shared by every Subscribe call, so all subscriptions from this
            // controller carry the same request settings and the FdkCalculator module tag.
            _moduleSubscribeRequest = new Common.Requests.ModuleQuoteSubscribeRequest(this, 1, true, 0);
            _moduleSubscribeRequest.ModuleName = Common.Requests.ModuleNameEnum.FdkCalculator;
        }

        public Quote Subscribe(string symbol)
        {
            // Registration happens before the cache read. A null cache result becomes a null Quote
            // through Convert.
            _subscriptionManager.Subscribe(symbol, _moduleSubscribeRequest);
            var cachedQuote = _feed.GetCacheQuote(symbol, false);
            return Convert(cachedQuote);
        }

        public IReadOnlyCollection<Quote> Subscribe(IReadOnlyCollection<string> symbols)
        {
            _subscriptionManager.Subscribe(symbols, _moduleSubscribeRequest);
            var cachedQuotes = _feed.EnumerateCacheQuotes(symbols, false);
            // Each cached tick is converted on its own, so a null tick becomes a null entry in the
            // returned array.
            return cachedQuotes.Select(tick => Convert(tick)).ToArray();
        }

        public void Unsubscribe(string symbol)
        {
            // The subscriber key is this instance, the same object the shared request was built
            // with.
            _subscriptionManager.Unsubscribe(symbol, this);
        }

        public void Unsubscribe(IReadOnlyCollection<string> symbols)
        {
            _subscriptionManager.Unsubscribe(symbols, this);
        }

        void Common.Interfaces.IQuoteSubscriber.OnTick(Common.BusinessObjects.FeedTick tick)
        {
        }

        /// <summary>
        /// Returns null for a null tick. Only the best bid and the best ask are copied, each as a
        /// single entry with its price converted to double. A missing side adds no entry to that
        /// list.
        /// </summary>
        private static Quote Convert(Common.BusinessObjects.FeedTick tick)
        {
            if (tick == null)
                return null;

            var res = new Quote();

            res.Symbol = tick.Symbol;
            res.CreatingTime = tick.Time;
            // Only an Unknown tick type marks the quote as indicative; any known type leaves the
            // flag false.
            res.IndicativeTick = tick.TickType == Common.BusinessObjects.TickType.Unknown;
            res.TickType = GetTickType(tick.TickType);

            if (tick.BestBid != null)
                res.Bids.Add(new QuoteEntry { Price = (double)tick.BestBid.Value.Price, Volume = tick.BestBid.Value.Volume });

            if (tick.BestAsk != null)
                res.Asks.Add(new QuoteEntry { Price = (double)tick.BestAsk.Value.Price, Volume = tick.BestAsk.Value.Volume });

            return res;
        }

        private static TickTypes GetTickType(Common.BusinessObjects.TickType type)
        {
            // Normal ticks map to Quote. Unknown and any value not listed fall through to Unknown.
            switch (type)
            {
                case Common.BusinessObjects.TickType.Trade: return TickTypes.Trade;
                case Common.BusinessObjects.TickType.Normal: return TickTypes.Quote;
                case Common.BusinessObjects.TickType.Mixed: return TickTypes.Mixed;
                case Common.BusinessObjects.TickType.Unknown:
                default: return TickTypes.Unknown;
            }
        }
    }
}
