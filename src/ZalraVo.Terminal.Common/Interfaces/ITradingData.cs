/*
 * Account-data contract with subscribe and unsubscribe pairs for account info, orders, positions,
 * margin calls, trade transactions and trigger reports. It also has synchronous getters for
 * account info, account state, orders and positions, and enumerators over transactions and trigger
 * reports in a chosen TimeDirection. The file also declares the LogUpdateAction enum and the
 * ProfitConversionRateUpdateHandler delegate.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.Common.Interfaces
{
	public enum LogUpdateAction
	{
		Add,
		Remove,
		RemoveAll

	}

	public interface ITradingData
	{
		void SubscribeOnAccountInfo(AccountInfoUpdatedHandler handler);

		void UnsubscribeOnAccountInfo(AccountInfoUpdatedHandler handler);

		void SubscribeOnOrdersUpdate(AccountOrdersUpdatedHandler handler);

		void UnsubscribeOnOrdersUpdate(AccountOrdersUpdatedHandler handler);

		void SubscribeOnNetPositionsUpdate(AccountPositionsUpdatedHandler handler);

		void UnsubscribeOnNetPositionsUpdate(AccountPositionsUpdatedHandler handler);

		void SubscribeOnNetPositionsReport(NetPositionsUpdatedHandler handler);

		void UnsubscribeOnNetPositionsReport(NetPositionsUpdatedHandler handler);

		void SubscribeOnOrdersPropertiesChange(AccountOrderPropertiesChangedEventHandler handler);

		void UnsubscribeOnOrdersPropertiesChange(AccountOrderPropertiesChangedEventHandler handler);

		void SubscribeOnMarginCall(MarginCallHandler handler);

		void UnsubscribeOnMarginCall(MarginCallHandler handler);

		void SubscribeOnTradeTransactions(TradeTransactionsUpdatedHandler handler);

		void UnsubscribeOnTradeTransactions(TradeTransactionsUpdatedHandler handler);

		void SubscribeOnMassAddTradeTransactions(MassAddTradeTransactionsUpdatedHandler handler);

		void UnsubscribeOnMassAddTradeTransactions(MassAddTradeTransactionsUpdatedHandler handler);

		void SubscribeOnStopHistoryUpdating(System.EventHandler handler);

		void UnsubscribeOnStopHistoryUpdating(System.EventHandler handler);

		void SubscribeOnProgressGettingTradeTransactions(ProgressLoadingDataHandler handler);

		void UnsubscribeOnProgressGettingTradeTransactions(ProgressLoadingDataHandler handler);

		void SubscribeOnContingentOrderTriggerReports(ContingentOrderTriggerReportUpdatedHandler handler);

		void UnsubscribeOnContingentOrderTriggerReports(ContingentOrderTriggerReportUpdatedHandler handler);

		void SubscribeOnMassContingentOrderTriggerReport(MassContingentOrderTriggerReportsHandler handler);

		void UnsubscribeOnMassContingentOrderTriggerReport(MassContingentOrderTriggerReportsHandler handler);

		void SubscribeOnStopTriggerHistoryUpdatingEvent(System.EventHandler handler);

		void UnsubscribeOnStopTriggerHistoryUpdatingEvent(System.EventHandler handler);

		void SubscribeOnAccountStateUpdate(AccountStateUpdatedHandler handler);

		void UnsubscribeOnAccountStateUpdate(AccountStateUpdatedHandler handler);

		AccountInfo GetAccountInfo();

		void UpdateCashBalanceCurrency(string currency);

		AccountState GetAccountState();

		void GetAssetRates(IEnumerable<AssetRate> assets);

		/// <summary>
		/// Returns subscription objects; the unsubscribe method takes IEnumerable&lt;object&gt;, so
		/// asset and profit subscriptions can be released together in one call.
		/// </summary>
		IEnumerable<IAssetConversionRateSubscription> SubscribeOnAssetConversionRateUpdates(IEnumerable<AssetConversionRateSubscriptionRequest> requests);

		IEnumerable<IProfitConversionRateSubscription> SubscribeOnProfitConversionRateUpdates(IEnumerable<ProfitConversionRateSubscriptionRequest> requests);

		void UnsubscribeOnConversionRateUpdates(IEnumerable<object> subscriptionTokens);

		IEnumerable<Order> GetOrders();

		/// <summary>
		/// Returns a dictionary keyed by string, whereas GetCacheNetPositions returns a plain
		/// sequence.
		/// </summary>
		IDictionary<string, Common.BusinessObjects.NetPosition> GetNetPositions();

		/// <summary>
		/// Looks up a single order by its long id.
		/// </summary>
		Order GetOrderData(long orderId);

		/// <summary>
		/// There are two overloads: one takes a whole NewOrderRequest, the other takes the separate
		/// fields, including isIoc and amount.
		/// </summary>
		bool CheckIsSymbolCloseOnlyModeForNewOrder(NewOrderRequest newOrderRequest);

		bool CheckIsSymbolCloseOnlyModeForNewOrder(string symbolName, OrderType type, bool isIoc, OrderSide side, decimal amount);

		IEnumerable<Order> GetCacheOrders();

		IEnumerable<Common.BusinessObjects.NetPosition> GetCacheNetPositions();

		ILockableObject GetLockRoot();

		/// <summary>
		/// from and to are nullable, skipCanceled must be given, and adjustTime defaults to true;
		/// the enumerator is iterated synchronously.
		/// </summary>
		IEnumerator<TradeTransaction> GetTradeTransactionsEnumerator(TimeDirection direction, System.DateTime? from, System.DateTime? to, bool skipCanceled, bool adjustTime = true);

		/// <summary>
		/// Has the same shape as the transaction enumerator, with skipFailed in place of
		/// skipCanceled.
		/// </summary>
		IEnumerator<ContingentOrderTriggerReport> GetContingentOrderTriggerReportsEnumerator(TimeDirection direction, System.DateTime? from, System.DateTime? to, bool skipFailed, bool adjustTime = true);

		void AddTnsSymbolToHaveTradeTransactionsUpdate(string uniqueSymbolName);

		/// <summary>
		/// Unlike the add method, removal also takes a flag stating whether transaction updates are
		/// still needed.
		/// </summary>
		void RemoveTnsSymbolToHaveTradeTransactionsUpdate(string uniqueSymbolName, bool isStillNeedToHaveTradeTransactionUpdates);

		/// <summary>
		/// Unlike the enumerator, from here is required and non-null, and there is no upper bound
		/// or direction.
		/// </summary>
		List<TradeTransaction> GetTradeTransactions(System.DateTime from, bool skipCanceled);

		/// <summary>
		/// Both bounds are nullable; two flags control subscribing to notifications and skipping
		/// canceled entries.
		/// </summary>
		void TradeTransactionsRequest(System.DateTime? from, System.DateTime? to, bool isSubscribeToNotifications, bool isSkipCancel);

		void ChangeSkipCanceledOrdersRequest(bool isSkipCancel);

		void SubscribeOnPortfolioSymbolsUpdate(PortfolioSymbolsEventHandler handler);

		void UnsubscribeOnPortfolioSymbolsUpdate(PortfolioSymbolsEventHandler handler);

		HashSet<string> GetPortfolioSymbols();
	}

	/// <summary>
	/// Carries two nullable rates, one for positive and one for negative amounts, so either may be
	/// null.
	/// </summary>
	public delegate void ProfitConversionRateUpdateHandler(double? positiveAmountRate, double? negativeAmountRate);
}
