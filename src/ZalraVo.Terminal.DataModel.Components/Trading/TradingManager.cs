/*
 * Sits between the data model and a business adapter's trading service. It forwards trade,
 * account, history and snapshot events from the adapter to its own subscribers. It also turns
 * order, cancel, modify and close calls into adapter requests after checking the trading switch,
 * the last quote and, for new and modified orders, margin. Init must run with an adapter before
 * any request method that reads it without a null check, and Reset unhooks that adapter and
 * empties the stored follow-up orders. The position of a three-order group and the first order of
 * an OTA pair are sent at once, while their follow-up orders wait in a list and a dictionary under
 * one lock; each execution report from the adapter is republished first and then matched against
 * that state to send or drop them.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.BusinessAdapter;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Logger;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.DataModel.Extensions;

namespace ZalraVo.Terminal.DataModel.Components.Trading
{
    public class TradingManager
    {
        /// <summary>
        /// Set by Init and cleared by Reset; the order, cancel, modify, close and account-info
        /// methods dereference it directly, so they need Init to have run first.
        /// </summary>
        private IBusinessAdapter _businessAdapter;

        /// <summary>
        /// Every event starts with an empty handler, so the field is not null and events such as
        /// TradeNotificationEvent and BalanceNotificationEvent are raised without a null check;
        /// subscribers add to that handler rather than replace it.
        /// </summary>
        internal event AccountInfoUpdatedHandler AccountInfoEvent = (a, b) => { };
        public event ExecutionReportEventHandler ExecutionReportEvent = a => { };
        public event OrderCancelRejectHandler OrderCancelEvent = a => { };
        public event TradeHistoryReportHandler TradeHistoryReportEvent = a => { };
        public event TradeNotificationHandler TradeNotificationEvent = a => { };
        public event BalanceNotificationHandler BalanceNotificationEvent = a => { };
        public event TradeTransactionsRequestEventHandler TradeTransactionsRequestEvent = a => { };
        public event EventHandler TradeTransactionsRequestCancelledEvent = (a, b) => { };
        public event EventHandler SkipCanceledOrdersChangedEvent = (a, b) => { };
        public event DailyAccountSnapshotHanbler DailyAccountSnapshotsEvent = a => { };
        public event ProgressLoadingDataHandler DailyAccountSnapshotsProgressEvent = a => { };
        public event PortfolioSymbolsEventHandler PortfolioSymbolsEvent = a => { };

        /// <summary>
        /// Holds the last trade notification, compared with the next one so only a change of type
        /// or severity is logged. It starts as a fresh object, so a first notification whose type
        /// and severity equal that object's own is not logged.
        /// </summary>
        private TradeNotification _tradeNotification = new TradeNotification();
        private LoadedHistoryRange _loadedHistoryRange;

        /// <summary>
        /// One lock guards both the three-order list and the OTA dictionary; each helper below
        /// takes it separately for its own lookup, removal or clear.
        /// </summary>
        private object _locker = new object();
        /// <summary>
        /// Each entry holds a position order that was already sent plus up to two pending orders to
        /// send once that position's market order is accepted.
        /// </summary>
        private List<ThreeOcoNewOrderRequest> _threeOcoNewOrderList = new List<ThreeOcoNewOrderRequest>();
        /// <summary>
        /// Keyed by the client order id of the first OTA order; the value is the second order, sent
        /// when the first is verified or placed.
        /// </summary>
        private Dictionary<string, NewOrderRequest> _otaDict = new Dictionary<string, NewOrderRequest>();

        /// <summary>
        /// Read from configuration in the constructor and again in Init, and the public setter can
        /// override it until the next Init. When false, the new-order, cancel, close and modify
        /// methods return Disabled without contacting the adapter, except a modify of a contingent
        /// OCO second leg.
        /// </summary>
        private bool _isTradingEnable;

        public TradingManager()
        {
            _isTradingEnable = Config.Instance.Trading.IsTradingEnable;
        }

        internal void Init(IBusinessAdapter businessAdapter)
        {
            // Reset runs first so handlers on any previous adapter are removed and orders stored
            // for the old session are dropped; calling Init twice, even with the same adapter,
            // does not subscribe the handlers twice.
            Reset();

            _businessAdapter = businessAdapter;
            // Read again here so a configuration change made after construction takes effect, and
            // any value set through IsTradingEnable is replaced.
            _isTradingEnable = Config.Instance.Trading.IsTradingEnable;

            _businessAdapter.Trade.ExecutionReportEvent += OnTrading_ExecutionReportEvent;
            _businessAdapter.Trade.OrderCancelRejectEvent += OnTrading_OrderCancelRejectEvent;
            _businessAdapter.Trade.AccountInfoEvent += OnTrading_AccountInfoEvent;
            _businessAdapter.Trade.TradeHistoryReportEvent += OnTrading_TradeHistoryReportEvent;
            _businessAdapter.Trade.NetPositionReportEvent += OnTrading_NetPositionReportEvent;
            _businessAdapter.Trade.TradeNotificationEvent += OnTrading_TradeNotificationEvent;
            _businessAdapter.Trade.BalanceNotificationEvent += OnTrading_BalanceNotificationEvent;
            _businessAdapter.Trade.DailyAccountSnapshotsEvent += OnTrading_DailyAccountSnapshotsEvent;
            _businessAdapter.Trade.ProgressGettingDailySnapshotsEvent += OnTrading_ProgressGettingDailySnapshotsEvent;
            _businessAdapter.Trade.PortfolioSymbolsReportEvent += OnTrading_PortfolioSymbolsEvent;
        }

        internal void Reset()
        {
            // With no adapter, as before the first Init, only the stored state below is cleared.
            if (_businessAdapter != null)
            {
                _businessAdapter.Trade.ExecutionReportEvent -= OnTrading_ExecutionReportEvent;
                _businessAdapter.Trade.OrderCancelRejectEvent -= OnTrading_OrderCancelRejectEvent;
                _businessAdapter.Trade.AccountInfoEvent -= OnTrading_AccountInfoEvent;
                _businessAdapter.Trade.TradeHistoryReportEvent -= OnTrading_TradeHistoryReportEvent;
                _businessAdapter.Trade.NetPositionReportEvent -= OnTrading_NetPositionReportEvent;
                _businessAdapter.Trade.TradeNotificationEvent -= OnTrading_TradeNotificationEvent;
                _businessAdapter.Trade.BalanceNotificationEvent -= OnTrading_BalanceNotificationEvent;
                _businessAdapter.Trade.DailyAccountSnapshotsEvent -= OnTrading_DailyAccountSnapshotsEvent;
                _businessAdapter.Trade.ProgressGettingDailySnapshotsEvent -= OnTrading_ProgressGettingDailySnapshotsEvent;
                _businessAdapter.Trade.PortfolioSymbolsReportEvent -= OnTrading_PortfolioSymbolsEvent;

                _businessAdapter = null;
            }

            // Clearing the stored OCO groups and OTA pairs here means a later adapter's reports
            // cannot release follow-up orders that were queued before the Reset.
            ResetLoadedHistoryRange();
            ClearOcoOrders();
            ClearOtaOrders();
        }

        internal void ResetLoadedHistoryRange()
        {
            _loadedHistoryRange = null;
        }

        /// <summary>
        /// Changes only the in-memory switch; configuration is not written, and the next Init
        /// reloads the value from configuration.
        /// </summary>
        public bool IsTradingEnable { get { return _isTradingEnable; } set { _isTradingEnable = value; } }

        private void OnTrading_ExecutionReportEvent(object sender, ExecutionReportEventArgs args)
        {
            if (args == null)
                return;
            LoggerClass.Instance.DebugFormat(LogSource.TradeBusinessProxy, "{0}: Event:{1} OrderID:{2} Type:{3} Side:{4}, Symbol: {5}, Status {6}", Config.Instance.Connection.LastUsedLogin, args.ExecReport.ExecType, args.ExecReport.Order.OrderId, args.ExecReport.Order.Type, args.ExecReport.Order.Side, args.ExecReport.Order.Symbol?.UniqueName, args.ExecReport.Order.Status);


            // The log text starts from the report's localized form. For a rejection with server
            // text, that text is appended in brackets unless it is already contained, so "Order
            // rejected" with text "Off quotes" becomes "Order rejected [Off quotes]". If nothing
            // was built, the raw text is used.
            string alert = args.ExecReport.ToLocalizedString();

            if (args.ExecReport.ExecType == ExecutionType.Rejected && !string.IsNullOrEmpty(args.ExecReport.Text))
            {
                if (string.IsNullOrEmpty(alert) || !alert.Contains(args.ExecReport.Text))
                    alert += string.Format(" [{0}]", args.ExecReport.Text);
            }

            if (string.IsNullOrEmpty(alert))
            {
                alert = args.ExecReport.Text;
            }

            if (!string.IsNullOrEmpty(alert))
            {
                // Verification reports go to the debug log, and every other status that has text
                // goes to the info log.
                if (args.ExecReport.Status != ExecutionReportStatus.NewOrderVerified)
                    LoggerClass.Instance.InfoFormat(LogSource.TradeBusinessProxy, "{0}: {1}", Config.Instance.Connection.LastUsedLogin, alert);
                else
                    LoggerClass.Instance.DebugFormat(LogSource.TradeBusinessProxy, "{0}: {1}", Config.Instance.Connection.LastUsedLogin, alert);
            }

            // Subscribers see the report before ProcessStrategyOrders sends any follow-up order
            // that it releases.
            ExecutionReportEvent?.Invoke(args.ExecReport);

            ProcessStrategyOrders(args);
        }

        private void OnTrading_AccountInfoEvent(object sender, AccountInfoEventArgs e)
        {
            AccountInfoEvent?.Invoke(e.PrevAccountInfo, e.AccountInfo);
        }

        private void OnTrading_OrderCancelRejectEvent(object sender, ExecutionReportEventArgs args)
        {
            if (OrderCancelEvent != null)
            {
                OrderCancelEvent.Invoke(args.ExecReport);
            }
        }

        private void OnTrading_TradeHistoryReportEvent(object sender, TradeHistoryReportEventArgs e)
        {
            if (TradeHistoryReportEvent != null)
            {
                TradeHistoryReportEvent.Invoke(e.Report.TradeHistory);
            }
        }

        /// <summary>
        /// Net position reports are only logged; no event of this class forwards them.
        /// </summary>
        private void OnTrading_NetPositionReportEvent(object sender, NetPositionReportEventArgs e)
        {
            LoggerClass.Instance.DebugFormat(LogSource.TradeBusinessProxy, "NetPosition: {0}", e.Report);
        }

        private void OnTrading_TradeNotificationEvent(object sender, TradeNotificationEventArgs e)
        {
            // Logging happens only when type or severity differs from the previous notification,
            // and never for user messages. The notification is stored and forwarded on every call,
            // whether it was logged or not.
            if (_tradeNotification == null || _tradeNotification.Type != e.Info.Type || _tradeNotification.Severity != e.Info.Severity)
            {
                if (e.Info.Type != NotificationType.UserMessage)
                {
                    string str = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrTradeNotification"), Config.Instance.Connection.LastUsedLogin, e.Info.Severity.GetLocalizedString(), e.Info.Type.GetLocalizedString());
                    LoggerClass.Instance.Info(LogSource.TradeBusinessProxy, str);
                }
            }
            _tradeNotification = e.Info;

            TradeNotificationEvent.Invoke(_tradeNotification);
        }

        private void OnTrading_BalanceNotificationEvent(object sender, BalanceNotificationEventArgs e)
        {
            BalanceNotification info = e.Info;

            string type = string.Empty;
            switch (info.TransactionType)
            {
                case BalanceTransactionType.DepositWithdrawal:
                    // A balance change with a zero or positive amount is labelled a deposit, and a
                    // negative one a withdrawal. The amount is then shown as an absolute value.
                    // Any other transaction type leaves the label empty.
                    type = info.TransactionAmount >= 0 ? "Deposit" : "Withdrawal";
                    break;
                case BalanceTransactionType.Dividend:
                    type = "Dividend";
                    break;
            }

            // The balance is also formatted with the transaction currency's precision, and both
            // numbers use invariant culture so the log line does not depend on the user's locale.
            string str = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "balanceNotificationFormat"),
                type, string.Format("{0} {1}", Math.Abs(info.TransactionAmount).ToDecimalDigitsMoreOrEqualDefined(info.TransactionCurrencyPrecision).ToString(CultureInfo.InvariantCulture), info.TransactionCurrency),
                info.Balance.ToDecimalDigitsMoreOrEqualDefined(info.TransactionCurrencyPrecision).ToString(CultureInfo.InvariantCulture), info.TransactionCurrency);

            LoggerClass.Instance.InfoFormat(LogSource.TradeBusinessProxy, "{0}: {1}", Config.Instance.Connection.LastUsedLogin, str);

            BalanceNotificationEvent.Invoke(info);
        }

        private void OnTrading_PortfolioSymbolsEvent(object sender, SymbolNamesSetEventArgs e)
        {
            PortfolioSymbolsEvent?.Invoke(e.SymbolNames);
        }

        public void DailyAccountSnapshotsRequest(DateTime? from, DateTime? to)
        {
            // Only the date range is set. With no adapter or trade service the request is skipped,
            // and the results arrive through the snapshot and progress handlers wired in Init.
            TradeTransactionRequest request = new TradeTransactionRequest
            {
                From = from,
                To = to
            };
            _businessAdapter?.Trade?.GetDailyAccountSnapshots(request);
        }

        private void OnTrading_DailyAccountSnapshotsEvent(object sender, DailyAccountSnapshotsEventArgs e)
        {
            DailyAccountSnapshotsEvent?.Invoke(e.Snapshots);
        }

        private void OnTrading_ProgressGettingDailySnapshotsEvent(object sender, ProgressLoadingDataEventArgs e)
        {
            DailyAccountSnapshotsProgressEvent?.Invoke(e);
        }

        /// <summary>
        /// Returns Disabled if trading is off. If trading is on but the adapter is inactive,
        /// it returns the initial NoMoneyOrNoAsset. Otherwise it returns the validation result or
        /// Success.
        /// </summary>
        public RequestResult NewOrderRequest(NewOrderRequest request, FeedTick lastTick)
        {
            RequestResult res = _isTradingEnable ? RequestResult.NoMoneyOrNoAsset : RequestResult.Disabled;

            // The adapter's IsActive is read before the trading switch, so the adapter must be set
            // even when trading is off; an inactive adapter leaves res at its starting value.
            if (_businessAdapter.Trade.IsActive && _isTradingEnable)
            {
                // A contingent OCO second leg skips the quote and margin checks and is sent
                // directly. Any other request must pass ValidateLastTickAndNewOrderMargin, which
                // on failure has already set res and the request's Result and Message, and raised
                // a rejected report.
                if (request.TriggerType == ContingentOrderTriggerType.ContingentOcoLeg2
                    || (ValidateLastTickAndNewOrderMargin(request, lastTick, ref res)))
                {
                    LogNewOrderRequest(request);

                    _businessAdapter.Trade.NewOrder(request);
                    res = RequestResult.Success;
                }
            }

            return res;
        }

        /// <summary>
        /// Each request is validated and sent on its own, so some may be sent while others are
        /// rejected. The result is Success if the last request sent, and otherwise the last failure,
        /// even when earlier requests were sent.
        /// </summary>
        public RequestResult NewOrdersRequest(List<NewOrderRequest> requests, FeedTick lastTick)
        {
            RequestResult res = _isTradingEnable ? RequestResult.NoMoneyOrNoAsset : RequestResult.Disabled;

            if (_businessAdapter.Trade.IsActive && _isTradingEnable)
            {
                foreach (var request in requests)
                {
                    // Unlike NewOrderRequest, this path gives a contingent OCO second leg no
                    // bypass, so every request gets its own quote and margin check. An empty list
                    // sends nothing and returns the starting value.
                    if (ValidateLastTickAndNewOrderMargin(request, lastTick, ref res))
                    {
                        LogNewOrderRequest(request);

                        _businessAdapter.Trade.NewOrder(request);
                        res = RequestResult.Success;
                    }
                }
            }

            return res;
        }

        private bool ValidateLastTickAndNewOrderMargin(NewOrderRequest request, FeedTick lastTick, ref RequestResult res)
        {
            var symbol = request.Symbol;
            
            // Indicative quotes are checked only for orders that execute at once: market orders
            // (with or without slippage) and immediate-or-cancel limit orders. Resting orders may be placed
            // against an indicative quote.
            bool isCheckIndicativeQuote = request.Type == OrderType.Market ||
                                          request.Type == OrderType.Limit && request.ImmediateOrCancel;
            // Example: a buy limit order with ImmediateOrCancel against a tick of type
            // IndicativeAsk fails here with IndicativeAsk. The same order without
            // ImmediateOrCancel passes, since with the indicative check off only a null tick
            // fails.
            if (!ValidateLastTick(lastTick, request.Side, ref res, isCheckIndicativeQuote))
            {
                // On failure the request carries the result and message, a warning is logged, and
                // a synthetic rejected report with a bare Order is raised through
                // ExecutionReportEvent. That report does not pass through ProcessStrategyOrders,
                // so stored follow-up orders are not touched.
                var invalidTickMsg = GetMessageByInvalidTick(res, symbol);
                request.Result = res;
                request.Message = invalidTickMsg;

                LoggerClass.Instance.WarnFormat(LogSource.TradeBusinessProxy, "{0}: {1}", Config.Instance.Connection.LastUsedLogin, request.ToLocalizedString(true));
                ExecutionReportEvent?.Invoke(new ExecutionReport
                {
                    ExecType = ExecutionType.Rejected,
                    RejectReason = OrderRejectReason.None,
                    Order = new Order { Status = OrderStatus.Rejected },
                    Text = invalidTickMsg
                });

                return false;
            }

            // Margin is checked only after the quote passes, against the adapter's account state.
            // On failure res takes the converted code, while the raised report's text is the
            // no-money string whatever that code is.
            if (!ValidateNewOrderMargin(request, out var validationRes))
            {
                res = validationRes;
                request.Result = validationRes;
                request.Message = validationRes.ToLocalizedString();

                LoggerClass.Instance.WarnFormat(LogSource.TradeBusinessProxy, "{0}: {1}", Config.Instance.Connection.LastUsedLogin, request.ToLocalizedString(true));
                ExecutionReportEvent?.Invoke(new ExecutionReport
                {
                    ExecType = ExecutionType.Rejected,
                    RejectReason = OrderRejectReason.None,
                    Order = new Order { Status = OrderStatus.Rejected },
                    Text = LocalizeDictionary.GetLocalizedString("Strings", "noMoneyOrNoAsset")
                });

                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates a batch of requests together. errMsg is always set, including when the result
        /// is Success.
        /// </summary>
        public bool ValidateNewOrdersMargin(List<NewOrderRequest> requests, out string errMsg)
        {
            // Validates the whole list in one account-state call, unlike NewOrdersRequest, which
            // checks each order on its own; nothing is sent here.
            var trMtResult = _businessAdapter.AccountState.ValidateNewOrdersMargin(requests);
            LoggerClass.Instance.DebugFormat(LogSource.TradeBusinessProxy, "New order margin validation result: {0}", trMtResult);
            var rresult = Convert(trMtResult.Result);
            errMsg = rresult.ToLocalizedString();

            if (rresult != RequestResult.Success)
                return false;
            return true;
        }

        private static string GetMessageByInvalidTick(RequestResult res, Symbol symbol)
        {
            // Only the two indicative results get a message naming the symbol. Any other code,
            // such as Failure from a null tick, gets the generic off-quotes text, and a null
            // symbol leaves the name empty in the formatted string.
            switch (res)
            {
                case RequestResult.IndicativeBid:
                    return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrBidIsIndicative"), symbol?.DisplayName);
                case RequestResult.IndicativeAsk:
                    return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAskIsIndicative"), symbol?.DisplayName);
            }

            return LocalizeDictionary.GetLocalizedString("Strings", "OrderRejectReason_OffQuotes");
        }

        private static void LogNewOrderRequest(NewOrderRequest request)
        {
            LoggerClass.Instance.InfoFormat(LogSource.TradeBusinessProxy, "{0}: {1}", Config.Instance.Connection.LastUsedLogin, request.ToLocalizedString());
            // The account id field is written as a literal dash. Volume and symbol name are read
            // through request.Symbol, so the request must carry a symbol here.
            LoggerClass.Instance.Debug(LogSource.TradeBusinessProxy, $"New order request: Acc ID:{'-'}, Order ID:{request.CliendOrderId}, {request.Side}, Type:{request.Type}, Volume:{request.Symbol.VolumeToLotQtyFormatString(request.Volume)}, maxVisibleVolume:{request.MaxVisibleVolume} "
                    + $"Symbol:{request.Symbol.UniqueName} Price:{request.Price}, TP:{request.TakeProfit}, SL:{request.StopLoss}, Stop price:{request.StopPrice}, Comments: '{request.Comment}'");
        }

        public RequestResult NewOco2OrderRequest(NewOrderRequest request1, NewOrderRequest request2, FeedTick lastTick)
        {
            RequestResult res = _isTradingEnable ? RequestResult.NoMoneyOrNoAsset : RequestResult.Disabled;

            if (_businessAdapter.Trade.IsActive && _isTradingEnable)
            {
                // The first request is checked before the second; if it fails, the second is not
                // checked at all and res holds the first failure. Only when both pass are both
                // logged and sent as one OCO pair.
                if (ValidateLastTickAndNewOrderMargin(request1, lastTick, ref res)
                    && ValidateLastTickAndNewOrderMargin(request2, lastTick, ref res))
                {
                    LogNewOrderRequest(request1);
                    LogNewOrderRequest(request2);

                    _businessAdapter.Trade.NewOcoOrders(request1, request2);
                    res = RequestResult.Success;
                }
            }

            return res;
        }

        public RequestResult NewNetPositionAnd2OcoOrdersRequest(NewOrderRequest position, 
            NewOrderRequest limitOrder, NewOrderRequest stopOrder, FeedTick lastTick)
        {
            // The position goes through the full single-order path. The pending pair is stored
            // only if the position was sent, and it waits for the position's MarketOrderAccepted
            // report in ProcessStrategyOrders; either pending order may be null, which that method
            // handles.
            var res = NewOrderRequest(position, lastTick);
            if (res == RequestResult.Success)
            {
                lock (_locker)
                {
                    _threeOcoNewOrderList.Add(new ThreeOcoNewOrderRequest()
                    {
                        Position = position,
                        Pending1 = limitOrder,
                        Pending2 = stopOrder
                    });
                }
            }

            return res;
        }

        private void ProcessStrategyOrders(ExecutionReportEventArgs args)
        {
            // Reports without an order are ignored; all matching below uses the order's client
            // order id.
            if (args?.ExecReport?.Order == null)
                return;

            switch (args.ExecReport.Status)
            {
                // Once the position of a three-order group, or the first order of an OTA, is
                // rejected or expires, its stored follow-up orders are dropped without being sent.
                case ExecutionReportStatus.NewOrderRejected:
                case ExecutionReportStatus.PendingOrderExpired:
                    {
                        // Matching by any id means a rejection or expiry of the position or of
                        // either pending order removes the whole group. For an OTA pair only the
                        // first order's id is a key, so a rejected second order changes nothing
                        // here.
                        var oco3Item = GetOco3ItemByAnyId(args.ExecReport.Order.ClientOrderId);
                        if (oco3Item != null)
                        {
                            RemoveItemFromThreeOcoNewOrderList(oco3Item);
                        }

                        var otaItem = GetSecondOtaOrderRequestByFirstClientOrderId(args.ExecReport.Order.ClientOrderId);
                        if (otaItem != null)
                        {
                            RemoveSecondOtaOrderRequestByFirstClientOrderId(args.ExecReport.Order.ClientOrderId);
                        }
                    }
                    break;
                // The stored pending orders are sent once the position's market order is filled.
                // The entry is removed before anything is sent, so a repeated report cannot send
                // the orders twice.
                case ExecutionReportStatus.MarketOrderAccepted:
                    {
                        // Only the position's id matches here, so an accepted report for one of
                        // the pending orders releases nothing.
                        var oco3Item = GetOco3ItemByPositionId(args.ExecReport.Order.ClientOrderId);
                        if (oco3Item != null)
                        {
                            // With one pending order missing, the other is sent alone as an
                            // ordinary order. With both missing, the entry is removed and nothing
                            // is sent.
                            if (oco3Item.Pending1 == null || oco3Item.Pending2 == null)
                            {
                                // The OCO order is not complete
                                RemoveItemFromThreeOcoNewOrderList(oco3Item);

                                var workingOrder = oco3Item.Pending1 ?? oco3Item.Pending2;
                                if (workingOrder != null)
                                {
                                    LogNewOrderRequest(workingOrder);
                                    _businessAdapter.Trade.NewOrder(workingOrder);
                                }
                            }
                            else
                            {
                                RemoveItemFromThreeOcoNewOrderList(oco3Item);
                                LogNewOrderRequest(oco3Item.Pending1);
                                LogNewOrderRequest(oco3Item.Pending2);
                                // Both pending orders go out together through NewOcoOrders,
                                // without the quote and margin checks that the position passed.
                                _businessAdapter.Trade.NewOcoOrders(oco3Item.Pending1, oco3Item.Pending2);
                            }
                        }
                    }
                    break;
                // Placement of the first order releases the second one. The entry is removed
                // before sending, so a repeated placement report cannot send the second order
                // again.
                case ExecutionReportStatus.NewOrderVerified:
                case ExecutionReportStatus.PendingOrderPlaced:
                    {
                        var otaItem = GetSecondOtaOrderRequestByFirstClientOrderId(args.ExecReport.Order.ClientOrderId);
                        if (otaItem != null)
                        {
                            RemoveSecondOtaOrderRequestByFirstClientOrderId(args.ExecReport.Order.ClientOrderId);

                            // The second order is bound to the first by its server order id and
                            // given the OnPendingOrderPartiallyFilled trigger. It is sent without
                            // quote or margin checks.
                            otaItem.TriggerType = ContingentOrderTriggerType.OnPendingOrderPartiallyFilled;
                            otaItem.OrderIdTriggeredBy = args.ExecReport.Order.OrderId;

                            LogNewOrderRequest(otaItem);
                            _businessAdapter.Trade.NewOrder(otaItem);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Linear search under the lock that returns the first group whose position has this client
        /// order id, or null.
        /// </summary>
        private ThreeOcoNewOrderRequest GetOco3ItemByPositionId(string clientOrderId)
        {
            lock (_locker)
            {
                foreach (var item in _threeOcoNewOrderList)
                {
                    if (item.Position.CliendOrderId == clientOrderId)
                        return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Either pending order may be null when the position was sent with only S/L or only T/P.
        /// </summary>
        private ThreeOcoNewOrderRequest GetOco3ItemByAnyId(string clientOrderId)
        {
            lock (_locker)
            {
                foreach (var item in _threeOcoNewOrderList)
                {
                    if (item.Position.CliendOrderId == clientOrderId ||
                        item.Pending1?.CliendOrderId == clientOrderId ||
                        item.Pending2?.CliendOrderId == clientOrderId)
                        return item;
                }
            }

            return null;
        }

        /// <summary>
        /// A null item is ignored, and removing an item that is already gone leaves the list
        /// unchanged.
        /// </summary>
        private void RemoveItemFromThreeOcoNewOrderList(ThreeOcoNewOrderRequest item)
        {
            lock (_locker)
            {
                if (item != null)
                    _threeOcoNewOrderList.Remove(item);
            }
        }

        private void ClearOcoOrders()
        {
            lock (_locker)
            {
                _threeOcoNewOrderList.Clear();
            }
        }

        public RequestResult NewOta2OrderRequest(NewOrderRequest request1, NewOrderRequest request2, FeedTick lastTick)
        {
            // The second order is stored only after the first was sent. If a pair with the same
            // first client order id is already waiting, the stored second order is kept and
            // request2 is not stored, although the first order was still sent.
            var res = NewOrderRequest(request1, lastTick);
            if (res == RequestResult.Success)
            {
                lock (_locker)
                {
                    if (!_otaDict.ContainsKey(request1.CliendOrderId))
                    {
                        _otaDict.Add(request1.CliendOrderId, request2);
                    }
                }
            }

            return res;
        }

        private NewOrderRequest GetSecondOtaOrderRequestByFirstClientOrderId(string clientOrderId)
        {
            // Null or empty ids never match, so reports without a client order id leave the
            // dictionary untouched.
            if (!string.IsNullOrEmpty(clientOrderId))
            {
                lock (_locker)
                {
                    if (_otaDict.ContainsKey(clientOrderId))
                        return _otaDict[clientOrderId];
                }
            }

            return null;
        }

        private void RemoveSecondOtaOrderRequestByFirstClientOrderId(string clientOrderId)
        {
            if (!string.IsNullOrEmpty(clientOrderId))
            {
                lock (_locker)
                {
                    if (_otaDict.ContainsKey(clientOrderId))
                        _otaDict.Remove(clientOrderId);
                }
            }
        }

        private void ClearOtaOrders()
        {
            lock (_locker)
            {
                _otaDict.Clear();
            }
        }

        private bool ValidateNewOrderMargin(NewOrderRequest request, out RequestResult result)
        {
            // Delegates to the adapter's account state and logs the raw validation result before
            // converting it.
            var trMtResult = _businessAdapter.AccountState.ValidateNewOrderMargin(request);
            LoggerClass.Instance.DebugFormat(LogSource.TradeBusinessProxy, "New order margin validation result: {0}", trMtResult);
            result = Convert(trMtResult.Result);

            if (result != RequestResult.Success)
                return false;
            return true;
        }

        /// <summary>
        /// Mirrors ValidateNewOrderMargin for modifications; a ModifyingNotAllowed code becomes
        /// Rejected through Convert.
        /// </summary>
        private bool ValidateModifyOrderMargin(ModifyOrderRequest request, out RequestResult result)
        {
            var trMtResult = _businessAdapter.AccountState.ValidateModifyOrderMargin(request);
            LoggerClass.Instance.DebugFormat(LogSource.TradeBusinessProxy, "Modify order margin validation result: {0}", trMtResult);
            result = Convert(trMtResult.Result);

            if (result != RequestResult.Success)
                return false;
            return true;
        }

        /// <summary>
        /// Maps account-state validation codes to request results. Misconfiguration is reported
        /// as Failure, and any unlisted code counts as Success.
        /// </summary>
        private RequestResult Convert(ValidationResults results)
        {
            switch (results)
            {
                case ValidationResults.Ok:
                    return RequestResult.Success;
                case ValidationResults.NotEnoughMoney:
                    return RequestResult.NoMoneyOrNoAsset;
                case ValidationResults.InvalidSide:
                    return RequestResult.Rejected;
                case ValidationResults.Misconfiguration:
                    return RequestResult.Failure;
                case ValidationResults.SendingError:
                    return RequestResult.Failure;
                case ValidationResults.ModifyingNotAllowed:
                    return RequestResult.Rejected;
                default:
                    return RequestResult.Success;
            }
        }

        [Obsolete]
        private bool IsEnoughMoneyInCashAcc(ref NewOrderRequest request, AccountInfo accountInfo, FeedTick lastTick)
        {
            // Only a cash account with an order type other than limit, stop or stop-limit is
            // checked. A missing account info, any other accounting type, or one of those three
            // types returns true unchanged. The checked path reads request.Price.Value, so the
            // price must be set.
            if (accountInfo == null || accountInfo.AccountingType != AccountingType.Cash || (request.Type == OrderType.Limit || request.Type == OrderType.Stop || request.Type == OrderType.StopLimit))
                return true;

            bool res = true;

            var accState = _businessAdapter.AccountState.GetAccountState();

            if (!accState.IsAssetExistOrEnoughMoney(request.Symbol, request.Side, request.Price.Value, request.Volume))
            {
                res = false;
                if (request.Side == OrderSide.Buy)
                {
                    var curr = request.Symbol.ProfitCurrency;
                    var balance = accState.GetAsset(curr)?.AvailableVolume;
                    if (balance != null && lastTick != null)
                    {
                        if (lastTick.BestAsk.HasValue)
                        {
                            // For a buy, the available profit-currency balance divided by the
                            // volume gives the highest affordable price, truncated to symbol
                            // precision. Example: balance 1000 and volume 10 give 100, which is at
                            // least an ask of 95. A configured coefficient of 0.99 then gives 99,
                            // so a requested 105 drops to 99, while a coefficient giving 94 sets
                            // the price to the ask. Sells are never adjusted.
                            var calcVolume = ((decimal)balance.Value / request.Volume).TruncateDecimal(request.Symbol.Precision);
                            var lastTickAsk = lastTick.BestAsk.Value.Price;
                            if (calcVolume >= lastTickAsk)
                            {
                                var orderPrice = (Config.Instance.Trading.DecreasePriceCoefficientIfNotEnoughMoney * calcVolume).TruncateDecimal(request.Symbol.Precision);
                                
                                if (orderPrice <= lastTickAsk)
                                {
                                    request.Price = lastTickAsk;
                                }
                                else if (orderPrice < request.Price)
                                {
                                    request.Price = orderPrice;
                                }
                                res = true;
                            }
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// A null tick always fails with Failure. A sell is blocked when the bid is
        /// indicative, and a buy when the ask is indicative; IndicativeBidAsk blocks both
        /// sides. The indicative checks apply only when isCheckIndicativeQuote is true.
        /// </summary>
        private bool ValidateLastTick(FeedTick lastTick, OrderSide orderSide, ref RequestResult result, bool isCheckIndicativeQuote = true)
        {
            if (lastTick == null)
            {
                result = RequestResult.Failure;
                return false;
            }

            if (orderSide == OrderSide.Sell && isCheckIndicativeQuote)
            {
                if (lastTick.TickType == TickType.IndicativeBid || lastTick.TickType == TickType.IndicativeBidAsk)
                {
                    result = RequestResult.IndicativeBid;
                    return false;
                }
            }
            if (orderSide == OrderSide.Buy && isCheckIndicativeQuote)
            {
                if (lastTick.TickType == TickType.IndicativeAsk || lastTick.TickType == TickType.IndicativeBidAsk)
                {
                    result = RequestResult.IndicativeAsk;
                    return false;
                }
            }

            return true;

        }

        public RequestResult CancelOrderRequest(CancelOrderRequest request, FeedTick lastTick)
        {
            var res = _isTradingEnable ? RequestResult.NoMoneyOrNoAsset : RequestResult.Disabled;

            if (_businessAdapter.Trade.IsActive && _isTradingEnable)
            {
                // With the indicative check off, ValidateLastTick fails only on a null tick, so a
                // cancel is blocked only when it names an order and no tick is given, and it
                // returns Failure. A request without Order skips the tick check. Unlike new
                // orders, no rejected report is raised.
                if (request.Order != null && !ValidateLastTick(lastTick, request.Order.Side, ref res, false))
                {
                    var invalidTickMsg = LocalizeDictionary.GetLocalizedString("Strings", "OrderRejectReason_OffQuotes");
                    request.Result = res;
                    request.Message = invalidTickMsg;

                    LoggerClass.Instance.WarnFormat(LogSource.TradeBusinessProxy, "{0}: {1}", Config.Instance.Connection.LastUsedLogin, request.ToLocalizedString(true));
                }
                else
                {
                    LoggerClass.Instance.InfoFormat(LogSource.TradeBusinessProxy, "{0}: {1}", Config.Instance.Connection.LastUsedLogin, request.ToLocalizedString());
                    LoggerClass.Instance.DebugFormat(LogSource.TradeBusinessProxy, "Cancel order request: Order ID:{0}", request.OrderId);

                    _businessAdapter.Trade.CancelOrder(request);
                    res = RequestResult.Success;
                }
            }

            return res;
        }

        public RequestResult ModifyOrderRequest(ModifyOrderRequest request, FeedTick lastTick)
        {
            var res = _isTradingEnable ? RequestResult.NoMoneyOrNoAsset : RequestResult.Disabled;

            var symbol = request.Symbol;

            // A contingent OCO second leg bypasses the adapter-active and trading-enabled test and
            // both checks, so it is sent even with trading off or the adapter inactive. Other
            // modifications must pass the tick check, which fails only on a null tick, and then
            // the margin check.
            var isContingentLeg = request.TriggerType.HasValue && request.TriggerType == ContingentOrderTriggerType.ContingentOcoLeg2;

            if (isContingentLeg || (_businessAdapter.Trade.IsActive && _isTradingEnable))
            {
                if (!isContingentLeg && !ValidateLastTick(lastTick, request.Side, ref res, false))
                {
                    var invalidTickMsg = LocalizeDictionary.GetLocalizedString("Strings", "OrderRejectReason_OffQuotes");
                    request.Result = res;
                    request.Message = invalidTickMsg;

                    LoggerClass.Instance.WarnFormat(LogSource.TradeBusinessProxy, "{0}: {1}", Config.Instance.Connection.LastUsedLogin, request.ToLocalizedString(true));
                }
                else if (!isContingentLeg && !ValidateModifyOrderMargin(request, out var validationRes))
                {
                    res = validationRes;
                    request.Result = validationRes;
                    request.Message = validationRes.ToLocalizedString();
                    LoggerClass.Instance.WarnFormat(LogSource.TradeBusinessProxy, "{0}: {1}", Config.Instance.Connection.LastUsedLogin, request.ToLocalizedString(true));
                }
                else
                {
                    LoggerClass.Instance.InfoFormat(LogSource.TradeBusinessProxy, "{0}: {1}", Config.Instance.Connection.LastUsedLogin, request.ToLocalizedString());
                    LoggerClass.Instance.DebugFormat(LogSource.TradeBusinessProxy, "Modify order request: Order ID:{0}, {1}, Type:{2}, Initial Volume:{3}, NewMaxVisibleVolume:{4} Symbol:{5} NewPrice:{6}, NewTP:{7}, NewSL:{8}, NewStopPrice:{9}, NewSlippage:{10}, NewComment: '{11}'",
                        request.OrderId, request.Side, request.Type, symbol.VolumeToLotQtyFormatString(request.InitialVolume), request.NewMaxVisibleVolume,
                        request.Symbol.DisplayName, request.NewPrice, request.NewTP, request.NewSL, request.NewStopPrice, request.NewSlippage, request.NewComment);

                    _businessAdapter.Trade.ModifyOrder(request);
                    res = RequestResult.Success;
                }
            }

            return res;
        }

        public RequestResult CloseOrderRequest(ClosePositionRequest request, FeedTick lastTick)
        {
            var res = _isTradingEnable ? RequestResult.NoMoneyOrNoAsset : RequestResult.Disabled;

            if (_businessAdapter.Trade.IsActive && _isTradingEnable)
            {
                // The reversed side is passed to the tick check, but with indicative checks off
                // the side has no effect and only a null tick fails.
                var side = request.Order.Side.ReverseSide();
                if (!ValidateLastTick(lastTick, side, ref res, false))
                {
                    var invalidTickMsg = LocalizeDictionary.GetLocalizedString("Strings", "OrderRejectReason_OffQuotes");
                    request.Result = res;
                    request.Message = invalidTickMsg;

                    LoggerClass.Instance.WarnFormat(LogSource.TradeBusinessProxy, "{0}: {1}", Config.Instance.Connection.LastUsedLogin, request.ToLocalizedString(true));
                }
                else
                {
                    LoggerClass.Instance.InfoFormat(LogSource.TradeBusinessProxy, "{0}: {1}", Config.Instance.Connection.LastUsedLogin, request.ToLocalizedString());
                    LoggerClass.Instance.DebugFormat(LogSource.TradeBusinessProxy, "Close order request: Order ID:{0}, Client order ID:{1}, {2}, Type:{3}, Volume:{4}, Symbol:{5} Price:{6}, TP:{7}, SL:{8}, Comments: '{9}'",
                        request.Order.OrderId, request.Order.ClientOrderId, request.Order.Side, request.Order.Type, request.Order.Amount,
                        request.Order.Symbol?.DisplayName, request.Order.Price, request.Order.TakeProfit, request.Order.StopLoss, request.Order.Comment);

                    _businessAdapter.Trade.ClosePosition(request);
                    res = RequestResult.Success;
                }
            }

            return res;
        }

        public RequestResult CloseByOrderRequest(CloseByPositionRequest request, FeedTick lastTick)
        {
            var res = _isTradingEnable ? RequestResult.NoMoneyOrNoAsset : RequestResult.Disabled;

            if (_businessAdapter.Trade.IsActive && _isTradingEnable)
            {
                // Same gate as CloseOrderRequest; after the tick check, only the localized summary
                // is logged before CloseByPosition.
                var side = request.Order.Side.ReverseSide();
                if (!ValidateLastTick(lastTick, side, ref res, false))
                {
                    var invalidTickMsg = LocalizeDictionary.GetLocalizedString("Strings", "OrderRejectReason_OffQuotes");
                    request.Result = res;
                    request.Message = invalidTickMsg;

                    LoggerClass.Instance.WarnFormat(LogSource.TradeBusinessProxy, "{0}: {1}", Config.Instance.Connection.LastUsedLogin, request.ToLocalizedString(true));
                }
                else
                {
                    LoggerClass.Instance.InfoFormat(LogSource.TradeBusinessProxy, "{0}: {1}", Config.Instance.Connection.LastUsedLogin, request.ToLocalizedString());

                    _businessAdapter.Trade.CloseByPosition(request);
                    res = RequestResult.Success;
                }
            }

            return res;
        }

        public void OrderMassStatusRequest()
        {
            // Unlike the order methods, this does nothing when the adapter or trade service is
            // missing. The instance is logged as "TradingManager" through ToString.
            if (_businessAdapter?.Trade != null && _businessAdapter.Trade.IsActive && _isTradingEnable)
            {
                LoggerClass.Instance.DebugFormat(LogSource.TradeBusinessProxy, "{0}: Request Orders mass statuses.", this);
                _businessAdapter.Trade.GetMassOrdersStatus();
            }
        }

        public void AccountInfoRequest()
        {
            // Has no null check and no trading-switch test, so it needs Init to have run.
            _businessAdapter.Trade.GetAccountInfo();
        }

        public void TradeTransactionsRequest(DateTime? from, DateTime? to, bool isSubscribeToNotifications, bool isSkipCancel)
        {
            TradeTransactionRequest request = new TradeTransactionRequest()
            {
                From = from,
                To = to,
                SubscribeToNotifications = isSubscribeToNotifications,
                IsSkipCancel = isSkipCancel
            };

            // Listeners get the range and skip flag before the adapter is asked. When no trade
            // service exists, the cancelled event fires instead, so every started event is
            // followed either by requests or by that cancellation.
            TradeTransactionsRequestEvent(new TradeTransactionsRequestEventArgs() {  From = from, To = to, IsSkipCancel = isSkipCancel });
            
            if (_businessAdapter?.Trade != null)
            {
                _businessAdapter.Trade.GetTradeTransactions(request);
                // Trade transactions and contingent trigger reports are requested with the same
                // range and flags.
                _businessAdapter.Trade.GetContingentOrderTriggerReports(request);
            }
            else
            {
                TradeTransactionsRequestCancelledEvent(null, new EventArgs());
            }
        }

        public IEnumerator<TradeTransaction> GetTradeTransactionsEnumerator(TimeDirection direction, DateTime? from, DateTime? to, bool skipCanceled, bool adjustTime)
        {
            // Returns null, not an empty enumerator, when no adapter or trade service exists;
            // GetTradeTransactions below returns an empty list instead.
            return _businessAdapter?.Trade?.GetTradeTransactionsEnumerator(direction, from, to, skipCanceled, adjustTime);
        }

        public void AddTnsSymbolToHaveTradeTransactionsUpdate(string uniqueSymbolName)
        {
            _businessAdapter?.Trade?.AddTnsSymbolToHaveTradeTransactionsUpdate(uniqueSymbolName);
        }

        public void RemoveTnsSymbolToHaveTradeTransactionsUpdate(string uniqueSymbolName, bool isStillNeedToHaveTradeTransactionUpdates)
        {
            _businessAdapter?.Trade?.RemoveTnsSymbolToHaveTradeTransactionsUpdate(uniqueSymbolName, isStillNeedToHaveTradeTransactionUpdates);
        }

        public List<TradeTransaction> GetTradeTransactions(DateTime from, bool skipCanceled)
        {
            return _businessAdapter?.Trade != null ? _businessAdapter.Trade.GetTradeTransactions(from, skipCanceled) : new List<TradeTransaction>();
        }

        public void ChangeSkipCanceledOrdersRequest(bool isSkipCancel)
        {
            // Runs only when the flag actually changes. It stores the new value in configuration,
            // notifies listeners, forgets the loaded range, and requests history again over the
            // range that the filter computes.
            if (Config.Instance.ToolBox.History.Filter.SkipCanceledOrders != isSkipCancel)
            {
                Config.Instance.ToolBox.History.Filter.SkipCanceledOrders = isSkipCancel;
                SkipCanceledOrdersChangedEvent(null, new EventArgs());

                DateTime? from;
                DateTime? to;
                bool adjustTimeTo;

                ResetLoadedHistoryRange();

                Config.Instance.ToolBox.History.Filter.GetRangeForRequest(out from, out to, out adjustTimeTo);
                TradeTransactionsRequest(from, to, adjustTimeTo, Config.Instance.ToolBox.History.Filter.SkipCanceledOrders);
            }
        }

        public IEnumerator<ContingentOrderTriggerReport> GetContingentOrderTriggerReportsEnumerator(TimeDirection direction, DateTime? from, DateTime? to, bool skipFailed, bool adjustTime)
        {
            return _businessAdapter?.Trade?.GetContingentOrderTriggerReportsEnumerator(direction, from, to, skipFailed, adjustTime);
        }

        public void PositionsRequest()
        {
            if (_businessAdapter?.Trade != null && _businessAdapter.Trade.IsActive && _isTradingEnable)
            {
                LoggerClass.Instance.DebugFormat(LogSource.TradeBusinessProxy, "{0}: Request positions.", this);
                _businessAdapter.Trade.GetPositions();
            }
        }

        public void PortfolioSymbolsRequest()
        {
            // Unlike positions and mass status, this request does not depend on the trading
            // switch, only on an active trade service.
            if (_businessAdapter?.Trade != null && _businessAdapter.Trade.IsActive)
            {
                _businessAdapter.Trade.GetPortfolioSymbols();
            }
        }

        /// <summary>
        /// Gives the fixed name that the request log lines print when they format this instance.
        /// </summary>
        public override string ToString()
        {
            return "TradingManager";
        }
    }
}
