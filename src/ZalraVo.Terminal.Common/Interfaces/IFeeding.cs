/*
 * Declares the live-feed contract: handlers for symbol updates, day changes, quote time, restored
 * quote subscriptions and bar-history results; quote and bar subscriptions per symbol; and reads
 * of cached quotes and bar snapshots. Every handler-based subscription has a matching unsubscribe
 * method that takes the same handler type, so a caller must keep its handler reference to remove
 * it later. Quote and bar subscriptions are made with a request object but removed by passing an
 * IQuoteSubscriber or IBarSubscriber.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface IFeeding
    {
        void SubscribeOnSymbolsUpdate(SymbolsUpdatedHandler handler);
        void SubscribeOnNewDayEvent(DateHandler handler);
        void SubscribeOnPairBarsHistoryBySymbolsEvent(EasyPairBarsHistoryBySymbolsHandler handler);
        void SubscribeOnBarsHistoryBySymbolsEvent(EasyBarsHistoryBySymbolsHandler handler);
        void UnsubscribeOnSymbolsUpdate(SymbolsUpdatedHandler handler);
        void UnsubscribeOnNewDayEvent(DateHandler handler);
        void UnsubscribeOnPairBarsHistoryBySymbolsEvent(EasyPairBarsHistoryBySymbolsHandler handler);
        void UnsubscribeOnBarsHistoryBySymbolsEvent(EasyBarsHistoryBySymbolsHandler handler);
        bool SymbolsRequest();
        /// <summary>
        /// Returns cached ticks for all symbols, while the next member limits the result to the
        /// given symbols.
        /// </summary>
        IEnumerable<FeedTick> GetCacheQuotes();
        IEnumerable<FeedTick> EnumerateCacheQuotes(IEnumerable<string> symbols);
        /// <summary>
        /// Asynchronous; await the task to get the SubscriptionInfo.
        /// </summary>
        Task<SubscriptionInfo> GetSubscriptionInfoAsync();
        /// <summary>
        /// Returns a read-only dictionary keyed by string for one BarPeriod, so callers cannot
        /// change it through this type.
        /// </summary>
        IReadOnlyDictionary<string, EasyPairBar> GetSubscribedBarsSnapshot(BarPeriod period);
        /// <summary>
        /// The single-symbol and multi-symbol overloads take the same request type, so one request
        /// can cover many symbols.
        /// </summary>
        void SubscribeToQuotes(string symbol, ModuleQuoteSubscribeRequest request);
        void SubscribeToQuotes(IEnumerable<string> symbols, ModuleQuoteSubscribeRequest request);
        void SubscribeToAllIncomingQuotes(IQuoteSubscriber quoteSubscriber);
        /// <summary>
        /// Removal is keyed by the subscriber rather than by the request used to subscribe.
        /// </summary>
        void UnsubscribeOfQuotes(string symbol, IQuoteSubscriber quoteSubscriber);
        void UnsubscribeOfQuotes(IEnumerable<string> symbols, IQuoteSubscriber quoteSubscriber);
        void UnsubscribeFromAllIncomingQuotes(IQuoteSubscriber quoteSubscriber);
        void SubscribeOnQuoteTimeEvent(DateHandler handler);
        void UnsubscribeOnQuoteTimeEvent(DateHandler handler);
        void SubscribeOnQuoteSubscriptionRestoredEvent(Action handler);
        void UnsubscribeOnQuoteSubscriptionRestoredEvent(Action handler);
        void SubscribeToBars(string symbol, ModuleBarSubscribeRequest request);
        void SubscribeToBars(IEnumerable<string> symbols, ModuleBarSubscribeRequest request);
        void UnsubscribeOfBars(string symbol, IBarSubscriber barSubscriber);
        void UnsubscribeOfBars(IEnumerable<string> symbols, IBarSubscriber barSubscriber);
        /// <summary>
        /// This overload names a period with each symbol, unlike the symbol-only overloads above.
        /// </summary>
        void UnsubscribeOfBars(IEnumerable<SymbolPeriodPair> items, IBarSubscriber barSubscriber);
    }
}
