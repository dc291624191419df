/*
 * Defines the market-data side of a terminal connection. A feed combines the session,
 * request-status, connection, two-factor and disposal contracts, and adds symbol loading, quote
 * and bar subscriptions, cached quotes and history queries. Most requests return void, and the
 * interface declares events whose argument types match them, such as GetBarsHistory and
 * BarsHistoryEvent. A few queries return Tasks instead. Initialize takes the login details, and
 * InitCdnBarDownloader takes a CDN address and a server name.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.BusinessAdapter
{
    public interface IFeed : ITradeSession, INotifyRequestStatus, IConnectable, ITwoFactorAuth, IDisposable
    {
        void ClearSymbols();
        void GetSymbols();
        /// <summary>
        /// Takes a callback together with the untyped object to hand to it, for the quote
        /// subscription queue.
        /// </summary>
        void PostToQuoteSubscriptionQueue(Action<object> callback, object arg);
        void SubscribeToQuotes(SubscribeQuotesRequest request);
        void UnsubscribeFromQuotes(UnsubscribeQuotesRequest request);
        void SubscribeToBars(SubscribeBarsRequest request);
        void UnsubscribeFromBars(UnsubscribeBarsRequest request);
        /// <summary>
        /// All three cache readers default adjustTime to true. EnumerateCacheQuotes narrows the
        /// result to the given symbols, GetCacheQuotes takes no filter, and GetCacheQuote returns a
        /// single tick.
        /// </summary>
        IEnumerable<FeedTick> GetCacheQuotes(bool adjustTime = true);
        IEnumerable<FeedTick> EnumerateCacheQuotes(IEnumerable<string> symbols, bool adjustTime = true);
        FeedTick GetCacheQuote(string symbol, bool adjustTime = true);
        Task<SubscriptionInfo> GetSubscriptionInfoAsync();
        Task<HistoryInfo> GetQuotesHistoryInfoAsync(QuotesHistoryInfoRequest request);
        Task<HistoryInfo> GetBarsHistoryInfoAsync(BarsHistoryInfoRequest request);
        /// <summary>
        /// Only the by-time quotes query has an enumerator form, and it is returned through a Task
        /// rather than through an event.
        /// </summary>
        Task<IEnumerator<FeedTick>> GetQuotesHistoryEnumeratorAsync(QuotesHistoryRequest<QueryByTime> request);
        /// <summary>
        /// The generic query type, QueryByTime or QueryByNumber, selects the overload. The
        /// by-symbols bar queries exist only with QueryByNumber.
        /// </summary>
        void GetQuotesHistory(QuotesHistoryRequest<QueryByTime> request);
        void GetQuotesHistory(QuotesHistoryRequest<QueryByNumber> request);
        void GetBarsHistory(BarsHistoryRequest<QueryByTime> request);
        void GetBarsHistory(BarsHistoryRequest<QueryByNumber> request);
        void GetBarsHistoryBySymbols(BarsHistoryRequestBySymbols<QueryByNumber> request);
        /// <summary>
        /// Pair bar history repeats the plain bar shapes, with its own request types and events.
        /// </summary>
        void GetBarsHistory(PairBarsHistoryRequest<QueryByTime> request);
        void GetBarsHistory(PairBarsHistoryRequest<QueryByNumber> request);
        void GetBarsHistoryBySymbols(PairBarsHistoryRequestBySymbols<QueryByNumber> request);
        void GetStatusGroupsSchedule(StatusGroupsScheduleRequest request);

        void UpdateSplits(IEnumerable<Split> splits);
        void HandleSplitEvent(Split split);

        void Initialize(LoginInfo login);
        void InitCdnBarDownloader(string cdnAddress, string serverName);

        /// <summary>
        /// FdkFeed is typed as object, so callers must cast it to use it.
        /// </summary>
        object FdkFeed { get; }
        bool IsProxyEnabled { get; }

        SessionInfo SessionInfo { get; }

        event EventHandler<SymbolsEventArgs> SymbolsEvent;
        event EventHandler<QuotesEventArgs> QuotesEvent;
        event EventHandler<BarsEventArgs> BarsEvent;
        event EventHandler<QuotesHistoryEventArgs> QuotesHistoryEvent;
        event EventHandler<BarsHistoryEventArgs> BarsHistoryEvent;
        event EventHandler<BarsHistoryBySymbolsEventArgs> BarsHistoryBySymbolsEvent;
        event EventHandler<PairBarsHistoryEventArgs> PairBarsHistoryEvent;
        event EventHandler<PairBarsHistoryBySymbolsEventArgs> PairBarsHistoryBySymbolsEvent;
        event EventHandler<TradeNotificationEventArgs> TradeNotificationEvent;
        event EventHandler<DateEventArgs> NewDayEvent;
        event EventHandler<QuoteDelayEventArgs> QuoteDelayEvent;
        event EventHandler<StatusGroupsScheduleEventArgs> StatusGroupsScheduleEvent;
    }
}
