using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.OctManager
{
    /// <summary>
    /// Sends the one-click trading requests of the charts, grids and panels and reports what
    /// happens to them through OctOrderMessage. Each order it touches is tracked as an OctOrder:
    /// its reports are shown while they follow each other within the trade pop-up timeout, counted
    /// from the request. Operations of two steps (a gross reverse, unlink and delete) wait for the
    /// last report of the first step; ClearPendingOperations drops those waiting second steps.
    /// </summary>
    public class OctManager
    {
        private readonly IController _controller;
        private readonly object _locker = new object();
        private readonly List<OctOrder> _octOrders = new List<OctOrder>();
        /// <summary>
        /// Second steps keyed by the order id whose last report they wait for.
        /// </summary>
        private readonly Dictionary<long, Action> _pendingOperations = new Dictionary<long, Action>();

        public event EventHandler<OctMessageEventArgs> OctOrderMessage;

        public OctManager(IController controller)
        {
            _controller = controller;
            _controller.SubscribeOnExecutionReport(OnExecutionReport);
        }

        /// <summary>
        /// A market order for the volume in lots at the current best price of the side, with the
        /// slippage of the symbol's slippage profile and the stop loss and take profit that the
        /// symbol's one-click settings turn on, in points from that price.
        /// </summary>
        public NewOrderRequest DefineNewOrderRequest(string uniqueSymbolName, OrderSide side, decimal volumeInLots)
        {
            var symbol = _controller.GetSymbolsDataStorage().Get(uniqueSymbolName);
            var tick = _controller.GetLastTick(uniqueSymbolName);
            var price = side == OrderSide.Buy ? tick?.BestAskPrice : tick?.BestBidPrice;

            var request = new NewOrderRequest
            {
                Type = OrderType.Market,
                InitialType = OrderType.Market,
                Symbol = symbol,
                Side = side,
                Volume = symbol.LotsToVolume(volumeInLots),
                Price = price,
                Comment = string.Empty,
                CliendOrderId = Guid.NewGuid().ToString(),
            };

            var profile = _controller.GetSymbolProfileBySymbolName(symbol);
            if (profile != null && price != null)
            {
                var sign = side == OrderSide.Buy ? 1 : -1;
                if (profile.IsStopLoss && profile.StopLossValue > 0)
                    request.StopLoss = price.Value - sign * profile.StopLossValue * symbol.PrecisionPoint;
                if (profile.IsTakeProfit && profile.TakeProfitValue > 0)
                    request.TakeProfit = price.Value + sign * profile.TakeProfitValue * symbol.PrecisionPoint;
            }

            var slippage = Config.GetSlippageControlProfile(symbol);
            SymbolVolumeExtension.DefineSlippageForMarket(ref request, slippage.IsDefaultSlippageForMarket, (decimal?)slippage.SlippageForMarket, slippage.SlippageType, tick, false);

            return request;
        }

        /// <summary>
        /// Returns the client order id of the sent order, or null when the request failed.
        /// </summary>
        public string NewOrderRequest(NewOrderRequest request, string comment, bool isUpdateDefaultVolumes)
        {
            if (comment != null)
                request.Comment = comment;

            var octOrder = Track(new OctOrder(request.CliendOrderId));
            if (!Send(() => _controller.RequestNewOrder(request, isUpdateDefaultVolumes), octOrder))
                return null;

            return request.CliendOrderId;
        }

        public void LadderOrdersRequest(List<NewOrderRequest> requests)
        {
            if (requests == null || requests.Count == 0)
                return;

            var octOrders = requests.Select(r => Track(new OctOrder(r.CliendOrderId))).ToList();
            var result = Request(() => _controller.RequestNewOrders(requests));
            if (result != RequestResult.Success)
            {
                Untrack(octOrders);
                RaiseRequestFailed(result);
            }
        }

        /// <summary>
        /// A pending order of the given type at the price, for a volume in lot-quantity units.
        /// </summary>
        public void PendingOrderRequest(string uniqueSymbolName, OrderSide side, OrderType type, decimal price, decimal volume)
        {
            var symbol = _controller.GetSymbolsDataStorage().Get(uniqueSymbolName);
            var request = new NewOrderRequest
            {
                Type = type,
                InitialType = type,
                Symbol = symbol,
                Side = side,
                Volume = symbol.LotQtyToVolume(volume),
                Price = type == OrderType.Stop ? (decimal?)null : price,
                StopPrice = type == OrderType.Stop || type == OrderType.StopLimit ? price : (decimal?)null,
                Comment = string.Empty,
                CliendOrderId = Guid.NewGuid().ToString(),
            };

            var slippage = Config.GetSlippageControlProfile(symbol);
            SymbolVolumeExtension.DefineSlippage(ref request, slippage.IsDefaultSlippageForMarket, slippage.IsDefaultSlippageForStop,
                (decimal?)slippage.SlippageForMarket, (decimal?)slippage.SlippageForStop, slippage.SlippageType, _controller.GetLastTick(uniqueSymbolName));

            var octOrder = Track(new OctOrder(request.CliendOrderId));
            Send(() => _controller.RequestNewOrder(request), octOrder);
        }

        /// <summary>
        /// Positions are closed whole, pending orders are cancelled.
        /// </summary>
        public void CloseOrders(List<Order> orders)
        {
            foreach (var order in orders)
                CloseOrder(order);
        }

        /// <summary>
        /// On a net account one market order of twice the volume turns the position over; on a
        /// gross account the position is closed and the opposite one is opened once the close is
        /// done. Cash accounts have no positions to reverse.
        /// </summary>
        public void ReverseOrder(AccountingType accountingType, Order order)
        {
            if (order == null || accountingType == AccountingType.Cash)
                return;

            var opposite = CreateOppositeMarketRequest(order, accountingType == AccountingType.Net ? order.Amount * 2 : order.Amount);
            if (accountingType == AccountingType.Net)
            {
                NewOrderRequest(opposite, null, false);
                return;
            }

            lock (_locker)
                _pendingOperations[order.OrderId] = () => NewOrderRequest(opposite, null, false);

            if (!CloseOrder(order))
                RemovePendingOperation(order.OrderId);
        }

        public void ReverseOrders(AccountingType accountingType, List<Order> orders)
        {
            foreach (var order in orders)
                ReverseOrder(accountingType, order);
        }

        /// <summary>
        /// A level of 0 removes the take profit.
        /// </summary>
        public void ResetTakeProfit(Order order)
        {
            ModifyOrder(order, new ModifyOrderRequest(order) { Symbol = order.Symbol, NewTP = 0 });
        }

        public void ResetStopLoss(Order order)
        {
            ModifyOrder(order, new ModifyOrderRequest(order) { Symbol = order.Symbol, NewSL = 0 });
        }

        /// <summary>
        /// Marks the first order as one-cancels-the-other with the second.
        /// </summary>
        public void LinkTwoOcoOrders(Order order1, Order order2)
        {
            ModifyOrder(order1, new ModifyOrderRequest(order1) { Symbol = order1.Symbol, NewOneCancelsTheOtherFlag = true, NewRelatedOrderId = order2.OrderId });
        }

        public void UnlinkOco(Order order)
        {
            ModifyOrder(order, new ModifyOrderRequest(order) { Symbol = order.Symbol, NewOneCancelsTheOtherFlag = false });
        }

        /// <summary>
        /// The order is cancelled after the unlink is done, so the cancel cannot reach the other
        /// order of the pair.
        /// </summary>
        public void UnlinkOcoAndDelete(Order order)
        {
            lock (_locker)
                _pendingOperations[order.OrderId] = () => CloseOrder(order);

            if (!ModifyOrder(order, new ModifyOrderRequest(order) { Symbol = order.Symbol, NewOneCancelsTheOtherFlag = false }))
                RemovePendingOperation(order.OrderId);
        }

        /// <summary>
        /// Drops the second steps still waiting and stops showing reports of earlier requests.
        /// </summary>
        public void ClearPendingOperations()
        {
            lock (_locker)
            {
                _pendingOperations.Clear();
                _octOrders.Clear();
            }
        }

        private bool CloseOrder(Order order)
        {
            // A net position has no id of its own: an opposite market order of its amount closes it.
            if (order.IsPosition && _controller.GetAccountInfo()?.AccountingType == AccountingType.Net)
                return NewOrderRequest(CreateOppositeMarketRequest(order, order.Amount), null, false) != null;

            var octOrder = Track(new OctOrder(order));
            if (order.IsPosition)
                return Send(() => _controller.RequestClosePosition(new ClosePositionRequest { Order = order }), octOrder);

            return Send(() => _controller.RequestCancelOrder(new CancelOrderRequest { Order = order }), octOrder);
        }

        private bool ModifyOrder(Order order, ModifyOrderRequest request)
        {
            var octOrder = Track(new OctOrder(order));
            return Send(() => _controller.RequestModifyOrder(request), octOrder);
        }

        private static NewOrderRequest CreateOppositeMarketRequest(Order order, decimal volume)
        {
            return new NewOrderRequest
            {
                Type = OrderType.Market,
                InitialType = OrderType.Market,
                Symbol = order.Symbol,
                Side = order.Side == OrderSide.Buy ? OrderSide.Sell : OrderSide.Buy,
                Volume = volume,
                Comment = string.Empty,
                CliendOrderId = Guid.NewGuid().ToString(),
            };
        }

        /// <summary>
        /// Starts the order's notification window at the request.
        /// </summary>
        private OctOrder Track(OctOrder octOrder)
        {
            octOrder.MarkReportTime();
            lock (_locker)
                _octOrders.Add(octOrder);
            return octOrder;
        }

        private void Untrack(IEnumerable<OctOrder> octOrders)
        {
            lock (_locker)
            {
                foreach (var octOrder in octOrders)
                    _octOrders.Remove(octOrder);
            }
        }

        private void RemovePendingOperation(long orderId)
        {
            lock (_locker)
                _pendingOperations.Remove(orderId);
        }

        private bool Send(Func<RequestResult> send, OctOrder octOrder)
        {
            var result = Request(send);
            if (result == RequestResult.Success)
                return true;

            Untrack(new[] { octOrder });
            RaiseRequestFailed(result);
            return false;
        }

        private static RequestResult Request(Func<RequestResult> send)
        {
            try
            {
                return send();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.Trading, "Error in one-click trading request: {0}", ex);
                return RequestResult.Failure;
            }
        }

        private void RaiseRequestFailed(RequestResult result)
        {
            var insufficientFunds = result == RequestResult.NoMoneyOrNoAsset;
            RaiseMessage(result.ToLocalizedString(), insufficientFunds);
        }

        private void RaiseMessage(string message, bool insufficientFunds)
        {
            if (!string.IsNullOrEmpty(message))
                OctOrderMessage?.Invoke(this, new OctMessageEventArgs(message, insufficientFunds));
        }

        /// <summary>
        /// Shows the report of a tracked order while its window is open and runs the second step
        /// waiting for the order once its first step has succeeded.
        /// </summary>
        private void OnExecutionReport(ExecutionReport er)
        {
            if (er?.Order == null)
                return;

            bool isShow = false;
            Action pendingOperation = null;
            lock (_locker)
            {
                var octOrder = _octOrders.FirstOrDefault(o => IsReportOf(o, er.Order));
                if (octOrder != null)
                {
                    if (octOrder.OrderId == 0)
                        octOrder.OrderId = er.Order.OrderId;

                    isShow = octOrder.IsShowNotificationAccordingTimeout();
                    // A window that ran out clears the order, which is then no longer tracked.
                    if (!isShow)
                        _octOrders.Remove(octOrder);
                }

                if (er.IsLastReportInRange() && _pendingOperations.TryGetValue(er.Order.OrderId, out pendingOperation))
                {
                    _pendingOperations.Remove(er.Order.OrderId);
                    if (IsFailed(er))
                        pendingOperation = null;
                }
            }

            if (isShow)
                RaiseMessage(er.ToLocalizedString(), er.IsInsufficientFundsError());

            pendingOperation?.Invoke();
        }

        private static bool IsReportOf(OctOrder octOrder, Order order)
        {
            return !string.IsNullOrEmpty(octOrder.ClientOrderId) && (octOrder.ClientOrderId == order.ClientOrderId || octOrder.ClientOrderId == order.OrigClientOrderId)
                || octOrder.OrderId != 0 && octOrder.OrderId == order.OrderId;
        }

        private static bool IsFailed(ExecutionReport er)
        {
            return er.ExecType == ExecutionType.Rejected
                || er.Order.Status == OrderStatus.Rejected;
        }
    }
}
