// Stand-in for the ZalraVo algo engine (ZalraVo.Algo.Core), which is not part of this commit: what the engine asks of its host for a plugin (feed, history, metadata, account, trade history and trading).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalraVo.Algo.Core.Subscriptions;
using ZalraVo.Algo.Domain;

namespace ZalraVo.Algo.Core
{
    public interface IFeedProvider
    {
        event Action<QuoteInfo> QuoteUpdated;
        event Action<BarUpdate> BarUpdated;
        List<QuoteInfo> GetQuoteSnapshot();
        Task<List<QuoteInfo>> GetQuoteSnapshotAsync();
        IQuoteSub GetQuoteSub();
        IBarSub GetBarSub();
    }

    public interface IFeedHistoryProvider
    {
        List<BarData> QueryBars(string symbol, Feed.Types.MarketSide marketSide, Feed.Types.Timeframe timeframe, UtcTicks from, UtcTicks to);
        List<BarData> QueryBars(string symbol, Feed.Types.MarketSide marketSide, Feed.Types.Timeframe timeframe, UtcTicks from, int count);
        List<QuoteInfo> QueryQuotes(string symbol, UtcTicks from, UtcTicks to, bool level2);
        List<QuoteInfo> QueryQuotes(string symbol, UtcTicks from, int count, bool level2);
        Task<List<BarData>> QueryBarsAsync(string symbol, Feed.Types.MarketSide marketSide, Feed.Types.Timeframe timeframe, UtcTicks from, UtcTicks to);
        Task<List<BarData>> QueryBarsAsync(string symbol, Feed.Types.MarketSide marketSide, Feed.Types.Timeframe timeframe, UtcTicks from, int count);
        Task<List<QuoteInfo>> QueryQuotesAsync(string symbol, UtcTicks from, UtcTicks to, bool level2);
        Task<List<QuoteInfo>> QueryQuotesAsync(string symbol, UtcTicks from, int count, bool level2);
    }

    public interface IPluginMetadata
    {
        IEnumerable<SymbolInfo> GetSymbolMetadata();
        IEnumerable<CurrencyInfo> GetCurrencyMetadata();
        IEnumerable<FullQuoteInfo> GetLastQuoteMetadata();
    }

    public interface IAccountInfoProvider
    {
        event Action<BalanceOperation> BalanceUpdated;
        event Action<OrderExecReport> OrderUpdated;
        event Action<PositionExecReport> PositionUpdated;
        AccountInfo GetAccountInfo();
        List<OrderInfo> GetOrders();
        List<PositionInfo> GetPositions();
    }

    /// <summary>
    /// History read a page at a time; an empty page ends it.
    /// </summary>
    public interface IAsyncPagedEnumerator<T> : IDisposable
    {
        Task<List<T>> GetNextPage();
    }

    public interface ITradeHistoryProvider
    {
        IAsyncPagedEnumerator<TradeReportInfo> GetTradeHistory(UtcTicks? from, UtcTicks? to, HistoryRequestOptions options);
        IAsyncPagedEnumerator<TriggerReportInfo> GetTriggerHistory(UtcTicks? from, UtcTicks? to, HistoryRequestOptions options);
    }

    public interface ITradeExecutor
    {
        void SendOpenOrder(OpenOrderRequest request);
        void SendModifyOrder(ModifyOrderRequest request);
        void SendCloseOrder(CloseOrderRequest request);
        void SendCancelOrder(CancelOrderRequest request);
    }
}
