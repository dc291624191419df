/*
 * Trading contract that puts order placement together with paired subscribe and unsubscribe
 * methods for many kinds of reports and notifications. Order requests return a RequestResult
 * synchronously, and the combined forms take two or three NewOrderRequest objects in one call. The
 * reference-data requests (splits, dividends, mergers, IPOs, earnings, per-symbol fundamentals,
 * crypto assets) return void, so nothing comes back from the call itself. Those areas have handler
 * subscriptions here, and splits, dividends and mergers also have Get...Async methods. Each
 * Subscribe method has an Unsubscribe counterpart that takes the same handler type.
 */
using System.Threading.Tasks;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.Common.Interfaces
{
	public interface ITrading
	{
		void SubscribeOnExecutionReport(ExecutionReportEventHandler handler);

		void SubscribeOnCancelRejectReport(OrderCancelRejectHandler handler);

		void SubscribeOnTradeHistoryReport(TradeHistoryReportHandler handler);

		void SubscribeOnTradeNotification(TradeNotificationHandler handler);

		void SubscribeOnBalanceNotification(BalanceNotificationHandler handler);

		void SubscribeOnTradeTransactionsRequest(TradeTransactionsRequestEventHandler handler);

		/// <summary>
		/// This subscription and the skip-canceled one after it use the plain System.EventHandler
		/// rather than a dedicated delegate type.
		/// </summary>
		void SubscribeOnTradeTransactionsRequestCancelled(System.EventHandler handler);

		void SubscribeOnSkipCanceledOrdersChanged(System.EventHandler handler);

		void UnsubscribeOnExecutionReport(ExecutionReportEventHandler handler);

		void UnsubscribeOnCancelRejectReport(OrderCancelRejectHandler handler);

		void UnsubscribeOnTradeHistoryReport(TradeHistoryReportHandler handler);

		void UnsubscribeOnTradeNotification(TradeNotificationHandler handler);

		void UnsubscribeOnBalanceNotification(BalanceNotificationHandler handler);

		void UnsubscribeOnTradeTransactionsRequest(TradeTransactionsRequestEventHandler handler);

		void UnsubscribeOnTradeTransactionsRequestCancelled(System.EventHandler handler);

		void UnsubscribeOnSkipCanceledOrdersChanged(System.EventHandler handler);

		/// <summary>
		/// Checks a whole batch at once and returns a bool, with a message string through the out
		/// parameter, unlike the RequestResult returned by the order methods below.
		/// </summary>
		bool ValidateNewOrdersMargin(System.Collections.Generic.List<NewOrderRequest> requests, out string errMsg);

		/// <summary>
		/// isUpdateDefaultVolumes defaults to true, so a caller must pass false explicitly to opt
		/// out; the paired and three-order forms carry the same default.
		/// </summary>
		RequestResult RequestNewOrder(NewOrderRequest order, bool isUpdateDefaultVolumes = true);

		/// <summary>
		/// Two requests go in one call and get back a single RequestResult for both.
		/// </summary>
		RequestResult RequestNew2OcoOrders(NewOrderRequest order1, NewOrderRequest order2, bool isUpdateDefaultVolumes = true);

		RequestResult RequestNew2OtaOrders(NewOrderRequest order1, NewOrderRequest order2, bool isUpdateDefaultVolumes = true);

		/// <summary>
		/// Takes a position request plus a limit and a stop request, three in all, and yields one
		/// RequestResult.
		/// </summary>
		RequestResult RequestNewNetPositionAnd2OcoOrders(NewOrderRequest position, NewOrderRequest limitOrder, NewOrderRequest stopOrder, bool isUpdateDefaultVolumes = true);

		/// <summary>
		/// Unlike the single and paired forms, this list form has no isUpdateDefaultVolumes
		/// parameter.
		/// </summary>
		RequestResult RequestNewOrders(System.Collections.Generic.List<NewOrderRequest> orders);

		RequestResult RequestCancelOrder(CancelOrderRequest cancelOrderParams);

		RequestResult RequestClosePosition(ClosePositionRequest request);

		RequestResult RequestCloseByPosition(CloseByPositionRequest request);

		RequestResult RequestModifyOrder(ModifyOrderRequest order);

		/// <summary>
		/// Either bound may be passed as null, and the call returns void.
		/// </summary>
		void DailyAccountSnapshotsRequest(System.DateTime? from, System.DateTime? to);

		void SubscribeOnDailyAccountSnapshots(DailyAccountSnapshotHanbler handler);

		void UnsubscribeOnDailyAccountSnapshots(DailyAccountSnapshotHanbler handler);

		void SubscribeOnProgressGettingDailyAccountSnapshots(ProgressLoadingDataHandler handler);

		void UnsubscribeOnProgressGettingDailyAccountSnapshots(ProgressLoadingDataHandler handler);

		/// <summary>
		/// forceRefresh defaults to false; DividendsRequest and MergerAndAcquisitionsRequest have
		/// the same optional flag, but the IPO and earnings requests do not.
		/// </summary>
		void SplitsRequest(bool forceRefresh = false);

		/// <summary>
		/// In this interface only splits, dividends and mergers have async getters; the other
		/// reference areas are reached only through their event subscriptions.
		/// </summary>
		Task<System.Collections.Generic.List<Split>> GetSplitsAsync();

		void DividendsRequest(bool forceRefresh = false);

		Task<System.Collections.Generic.List<Dividend>> GetDividendsAsync();

		/// <summary>
		/// Single-split and multi-split notifications are separate subscriptions with distinct
		/// delegate types, SplitEventHandler and SplitsEventHandler.
		/// </summary>
		void SubscribeOnSplitEvent(SplitEventHandler handler);

		void UnsubscribeOnSplitEvent(SplitEventHandler handler);

		void SubscribeOnSplitsEvent(SplitsEventHandler handler);

		void UnsubscribeOnSplitsEvent(SplitsEventHandler handler);

		void SubscribeOnDividendsEvent(DividendsEventHandler handler);

		void UnsubscribeOnDividendsEvent(DividendsEventHandler handler);

		/// <summary>
		/// Takes no arguments; ITradingData also has a portfolio-symbols subscription with the same
		/// PortfolioSymbolsEventHandler type.
		/// </summary>
		void PortfolioSymbolsRequest();

		void SubscribeOnPortfolioSymbolsEvent(PortfolioSymbolsEventHandler handler);

		void UnsubscribeOnPortfolioSymbolsEvent(PortfolioSymbolsEventHandler handler);

		void MergerAndAcquisitionsRequest(bool forceRefresh = false);

		Task<System.Collections.Generic.List<MergerAndAcquisition>> GetMergerAndAcquisitionsAsync();

		void SubscribeOnMergerAndAcquisitionsEvent(MergerAndAcquisitionsEventHandler handler);

		void UnsubscribeOnMergerAndAcquisitionsEvent(MergerAndAcquisitionsEventHandler handler);

		void UpcomingIposRequest();

		/// <summary>
		/// Upcoming and recent IPO events share IpoEventHandler, so one method can be attached to
		/// both.
		/// </summary>
		void SubscribeOnUpcomingIposEvent(IpoEventHandler handler);

		void UnsubscribeOnUpcomingIposEvent(IpoEventHandler handler);

		void RecentIposRequest();

		void SubscribeOnRecentIposEvent(IpoEventHandler handler);

		void UnsubscribeOnRecentIposEvent(IpoEventHandler handler);

		void UpcomingEarningsRequest();

		/// <summary>
		/// Upcoming and recent earnings use different handler types, unlike the IPO pair.
		/// </summary>
		void SubscribeOnUpcomingEarningsEvent(UpcomingEarningEventHandler handler);

		void UnsubscribeOnUpcomingEarningsEvent(UpcomingEarningEventHandler handler);

		void RecentEarningsRequest();

		void SubscribeOnRecentEarningsEvent(RecentEarningEventHandler handler);

		void UnsubscribeOnRecentEarningsEvent(RecentEarningEventHandler handler);

		/// <summary>
		/// This per-symbol request and the fundamentals requests after it take a unique symbol name
		/// string.
		/// </summary>
		void UpcomingEarningsBySymbolRequest(string uniqueSymbolName);

		/// <summary>
		/// Reuses UpcomingEarningEventHandler from the general upcoming-earnings event, so one
		/// handler fits either subscription.
		/// </summary>
		void SubscribeOnUpcomingEarningsBySymbolEvent(UpcomingEarningEventHandler handler);

		void UnsubscribeOnUpcomingEarningsBySymbolEvent(UpcomingEarningEventHandler handler);

		void EarningsBySymbolRequest(string uniqueSymbolName);

		/// <summary>
		/// Reuses RecentEarningEventHandler from the recent-earnings event, so one handler fits
		/// either subscription.
		/// </summary>
		void SubscribeOnEarningsBySymbolEvent(RecentEarningEventHandler handler);

		void UnsubscribeOnEarningsBySymbolEvent(RecentEarningEventHandler handler);

		void BalanceSheetsBySymbolRequest(string uniqueSymbolName);

		void SubscribeOnBalanceSheetsBySymbolEvent(BalanceSheetEventHandler handler);

		void UnsubscribeOnBalanceSheetsBySymbolEvent(BalanceSheetEventHandler handler);

		void CashFlowsBySymbolRequest(string uniqueSymbolName);

		void SubscribeOnCashFlowsBySymbolEvent(CashFlowEventHandler handler);

		void UnsubscribeOnCashFlowsBySymbolEvent(CashFlowEventHandler handler);

		void FundOwnershipsBySymbolRequest(string uniqueSymbolName);

		void SubscribeOnFundOwnershipsBySymbolEvent(FundOwnershipEventHandler handler);

		void UnsubscribeOnFundOwnershipsBySymbolEvent(FundOwnershipEventHandler handler);

		void InsiderRostersBySymbolRequest(string uniqueSymbolName);

		void SubscribeOnInsiderRostersBySymbolEvent(InsiderRosterEventHandler handler);

		void UnsubscribeOnInsiderRostersBySymbolEvent(InsiderRosterEventHandler handler);

		void InstitutionalOwnershipsBySymbolRequest(string uniqueSymbolName);

		void SubscribeOnInstitutionalOwnershipsBySymbolEvent(InstitutionalOwnershipEventHandler handler);

		void UnsubscribeOnInstitutionalOwnershipsBySymbolEvent(InstitutionalOwnershipEventHandler handler);

		void InsiderTransactionsBySymbolRequest(string uniqueSymbolName);

		void SubscribeOnInsiderTransactionsBySymbolEvent(InsiderTransactionEventHandler handler);

		void UnsubscribeOnInsiderTransactionsBySymbolEvent(InsiderTransactionEventHandler handler);

		void InsiderSummariesBySymbolRequest(string uniqueSymbolName);

		void SubscribeOnInsiderSummariesBySymbolEvent(InsiderSummaryEventHandler handler);

		void UnsubscribeOnInsiderSummariesBySymbolEvent(InsiderSummaryEventHandler handler);

		/// <summary>
		/// Takes a MarketWatchSymbolGroups value; symbol groups also have their own
		/// SymbolGroupsEventHandler subscription below.
		/// </summary>
		void UpdateCurrentMarketWatchSymbolGroup(MarketWatchSymbolGroups currentGroup);

		void SubscribeOnSymbolGroupsEvent(SymbolGroupsEventHandler handler);

		void UnsubscribeOnSymbolGroupsEvent(SymbolGroupsEventHandler handler);

		/// <summary>
		/// Sentiments use plain System.EventHandler, so no sentiment payload type is fixed by the
		/// delegate.
		/// </summary>
		void SubscribeOnSymbolSentimentsEvent(System.EventHandler handler);

		void UnsubscribeOnSymbolSentimentsEvent(System.EventHandler handler);

		/// <summary>
		/// Accepts any sequence of asset names and returns nothing; a crypto-assets handler
		/// subscription follows.
		/// </summary>
		void CryptoAssetsRequest(System.Collections.Generic.IEnumerable<string> assetNames);

		void SubscribeOnCryptoAssetsEvent(CryptoAssetsEventHandler handler);

		void UnsubscribeOnCryptoAssetsEvent(CryptoAssetsEventHandler handler);

		/// <summary>
		/// Industries, like sentiments, have subscribe and unsubscribe methods but no request
		/// method in this interface.
		/// </summary>
		void SubscribeOnSymbolIndustriesEvent(SymbolIndustriesEventHandler handler);

		void UnsubscribeOnSymbolIndustriesEvent(SymbolIndustriesEventHandler handler);
	}
}
