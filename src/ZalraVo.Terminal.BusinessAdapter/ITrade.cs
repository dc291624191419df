/*
 * Defines the trading side of a terminal connection, built on the same session, request-status,
 * connection, two-factor and disposal contracts as the feed. It covers order entry, modification
 * and cancellation, closing positions, cached orders and positions, account and server info, trade
 * history, transactions, contingent trigger reports, daily snapshots and corporate-action lists.
 * Most requests return void and have a matching event, such as GetAccountInfo and
 * AccountInfoEvent. A few return enumerators or a list directly.
 */
using System;
using System.Collections.Generic;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Common.Reports;

namespace ZalraVo.Terminal.BusinessAdapter
{
    public interface ITrade : ITradeSession, INotifyRequestStatus, IConnectable, ITwoFactorAuth, IDisposable
    {
        void NewOrder(NewOrderRequest request);
        /// <summary>
        /// Takes two separate NewOrderRequest values for the OCO pair instead of one combined
        /// request.
        /// </summary>
        void NewOcoOrders(NewOrderRequest request1, NewOrderRequest request2);
        void CancelOrder(CancelOrderRequest request);
        void ModifyOrder(ModifyOrderRequest request);
        void ClosePosition(ClosePositionRequest request);
        void CloseByPosition(CloseByPositionRequest request);
        void GetMassOrdersStatus();
        /// <summary>
        /// Both UI-update notices take no arguments and return nothing.
        /// </summary>
        void MassOrdersIsUpdatedInUI();
        void MassNetPositionsIsUpdatedInUI();
        IEnumerable<Order> GetCacheOrders();
        IEnumerable<NetPosition> GetCachePositions();
        void GetPositions();
        void GetAccountInfo();
        void GetTradeHistory(TradeHistoryRequest request);
        void GetTradeTransactions(TradeTransactionRequest request);
        /// <summary>
        /// from and to are nullable here. The enumerator is returned directly rather than through
        /// an event.
        /// </summary>
        IEnumerator<TradeTransaction> GetTradeTransactionsEnumerator(Common.Requests.TimeDirection direction, DateTime? from, DateTime? to, bool skipCanceled, bool adjustTime);
        void AddTnsSymbolToHaveTradeTransactionsUpdate(string uniqueSymbolName);
        /// <summary>
        /// Pairs with the Add call above; the extra flag states whether transaction updates are
        /// still needed after the symbol is removed.
        /// </summary>
        void RemoveTnsSymbolToHaveTradeTransactionsUpdate(string uniqueSymbolName, bool isStillNeedToHaveTradeTransactionsUpdates);
        /// <summary>
        /// Unlike the request overload, this overload returns a List directly, starting from a
        /// given time.
        /// </summary>
        List<TradeTransaction> GetTradeTransactions(DateTime from, bool skipCanceled);
        void GetContingentOrderTriggerReports(TradeTransactionRequest request);
        /// <summary>
        /// Mirrors the transactions enumerator, but it filters failed reports instead of canceled
        /// ones.
        /// </summary>
        IEnumerator<ContingentOrderTriggerReport> GetContingentOrderTriggerReportsEnumerator(Common.Requests.TimeDirection direction, DateTime? from, DateTime? to, bool skipFailed, bool adjustTime);
        void GetDailyAccountSnapshots(TradeTransactionRequest request);
        void GetTradeServerInfo();
        void GetSplitList();
        void GetDividendList();
        void GetMergerAndAcquisitionList();
        void GetPortfolioSymbols();

        void Initialize(LoginInfo login);
        
        /// <summary>
        /// FdkTrade is typed as object, so callers must cast it to use it.
        /// </summary>
        object FdkTrade { get; }
        bool IsProxyEnabled { get; }

        event EventHandler<ExecutionReportEventArgs> ExecutionReportEvent;
        event EventHandler<OrdersStatusReportEventArgs> OrdersStatusReportEvent;
        event EventHandler<ExecutionReportEventArgs> OrderCancelRejectEvent;
        event EventHandler<AccountInfoEventArgs> AccountInfoEvent;
        event EventHandler<TradeServerInfoEventArgs> TradeServerInfoEvent;
        event EventHandler<TradeHistoryReportEventArgs> TradeHistoryReportEvent;
        event EventHandler<TradeTransactionEventArgs> TradeTransactionEvent;
        event EventHandler<MassTradeTransactionEventArgs> MassTradeTransactionEvent;
        /// <summary>
        /// Transaction loading and snapshot loading report progress through the same
        /// ProgressLoadingDataEventArgs type.
        /// </summary>
        event EventHandler<ProgressLoadingDataEventArgs> ProgressGettingTradeTransactionsEvent;

        event EventHandler<ContingentOrderTriggerReportEventArgs> ContingentOrderTriggerReportEvent;
        event EventHandler<MassContingentOrderTriggerReportEventArgs> MassContingentOrderTriggerReportEvent;

        event EventHandler<DailyAccountSnapshotsEventArgs> DailyAccountSnapshotsEvent;
        event EventHandler<ProgressLoadingDataEventArgs> ProgressGettingDailySnapshotsEvent;

        event EventHandler<NetPositionReportEventArgs> NetPositionReportEvent;
        event EventHandler<MassNetPositionReportEventArgs> MassNetPositionReportEvent;
        /// <summary>
        /// The feed interface declares the same TradeNotificationEvent.
        /// </summary>
        event EventHandler<TradeNotificationEventArgs> TradeNotificationEvent;
        event EventHandler<BalanceNotificationEventArgs> BalanceNotificationEvent;
        event EventHandler<SplitsEventArgs> SplitsEvent;
        event EventHandler<DividendsEventArgs> DividendsEvent;

        event EventHandler<SymbolNamesSetEventArgs> PortfolioSymbolsReportEvent;
        event EventHandler<MergerAndAcquisitionsEventArgs> MergerAndAcquisitionsEvent;
    }
}
