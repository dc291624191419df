/*
 * Runs the one-click manager's order jobs against a TradingServer started in-process. A DataTrade
 * client logs on and its execution and position reports are queued, while a ServerControllerProxy
 * behind the manager's IController turns the manager's new, modify and cancel requests into server
 * calls. The tests place orders directly on the server and hand each queued report to the manager
 * through Report. They then call a manager job and wait for the reports the server answers with.
 * Logon must come before Pending, OcoPair or any manager call, since it builds the proxy and the
 * manager.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;
using ZalraVo.FDK.Extended;
using ZalraVo.Terminal.BusinessAdapter;
using ZalraVo.Terminal.BusinessAdapter.Fdk2;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using Fdk = ZalraVo.FDK.Common;

namespace ZalraVo.Tests
{
    /// <summary>
    /// A controller that sends the one-click manager's requests to the stand-in trading server
    /// with the arguments the trade session's Fdk2Trading gives them, and answers with the
    /// account the server reported. (Fdk2Trading itself can't run here: its Initialize reads
    /// Config.Instance, whose sections hold WPF types.)
    /// </summary>
    public class ServerControllerProxy : TradingControllerProxy
    {
        /// <summary>
        /// Set after creation, because DispatchProxy.Create builds the proxy itself and passes it
        /// no constructor arguments.
        /// </summary>
        public DataTrade Trade;
        public AccountInfo Account;

        /// <summary>
        /// Every IController call arrives here; a request in the first argument is forwarded to the
        /// server, then the call goes on to the base proxy, except GetAccountInfo, which is
        /// answered with Account.
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args)
        {
            var server = Trade.Server;
            switch (args?.FirstOrDefault())
            {
                case NewOrderRequest r:
                    // Only the symbol, type, side, volume, price, comment and IOC flag are passed;
                    // every other order field is sent as null or false.
                    server.SendOrderEx(r.CliendOrderId, r.Symbol.UniqueName, r.Type.ToFdkOrderType(), r.Side.ToFdkOrderSide(), (double)r.Volume, null, (double?)r.Price,
                        null, null, null, null, null, r.Comment, null, null, r.ImmediateOrCancel, null, false, false, null, null, null, null);
                    break;
                case ModifyOrderRequest r:
                    // The modification passes the new price, comment, IOC override, OCO flag and
                    // related order id; the remaining fields stay null.
                    server.ModifyTradeRecord(r.OrderId.ToString(), r.Symbol.UniqueName, r.Type.ToFdkOrderType(), r.Side.ToFdkOrderSide(), null, null, (double?)r.NewPrice,
                        null, null, null, null, null, r.NewComment, null, null, r.IOCOverride, null, r.NewOneCancelsTheOtherFlag, null, r.NewRelatedOrderId, null, null, null);
                    break;
                case CancelOrderRequest r:
                    // A cancel request must carry an order id, since Value throws when it is null.
                    server.DeletePendingOrder(r.OrderId.Value.ToString());
                    break;
            }
            return method.Name == nameof(ITradingData.GetAccountInfo) ? Account : base.Invoke(method, args);
        }
    }

    /// <summary>
    /// The one-click manager's order jobs against the stand-in trading server, with the server's
    /// reports read through the business adapter's FDK converter and handed back to the manager.
    /// </summary>
    public class OrderJobsTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test starts its own server on the
        /// unedited data file.
        /// </summary>
        private readonly TradingServer.TradingServer _server = new TradingServer.TradingServer(Path.Combine(AppContext.BaseDirectory, "TradingServer.json"));
        private readonly DataTrade _trade = new DataTrade();
        private readonly TradingData _data = new TradingData();
        /// <summary>
        /// Execution reports, converted to client reports as they arrive and consumed in order by
        /// Report.
        /// </summary>
        private readonly BlockingCollection<ExecutionReport> _reports = new BlockingCollection<ExecutionReport>();
        /// <summary>
        /// Position reports, kept in FDK form and converted by each test.
        /// </summary>
        private readonly BlockingCollection<Fdk.Position> _positions = new BlockingCollection<Fdk.Position>();
        private ServerControllerProxy _controller;
        private Terminal.PagesCollection.OctManager.OctManager _octManager;

        public OrderJobsTests()
        {
            _server.Start("127.0.0.1", 0);
        }

        public void Dispose()
        {
            _trade.Dispose();
            _server.Dispose();
        }

        private void Logon(string login)
        {
            var logon = new ManualResetEventSlim();
            // All handlers are attached before Start so that no report from the logon or the cache
            // load is lost.
            _trade.CacheInitialized += (s, e) => logon.Set();
            _trade.ExecutionReport += (s, e) => _reports.Add(e.Report.ToClientExecutionReport(_data));
            _trade.PositionReport += (s, e) => _positions.Add(e.Report);
            TradeLoginTests.Initialize(_trade, _server, login);
            _trade.Start();
            // Waiting for CacheInitialized makes the account available in the cache for the
            // conversion below.
            Assert.True(logon.Wait(10000));

            var controller = DispatchProxy.Create<IController, ServerControllerProxy>();
            // Create returns the interface type; the cast through object reaches the proxy's own
            // fields.
            _controller = (ServerControllerProxy)(object)controller;
            _controller.Trade = _trade;
            _controller.Account = _trade.Cache.AccountInfo.ToClientAccountInfo(_data);
            // The manager holds only the interface, so each of its calls passes through Invoke.
            _octManager = new Terminal.PagesCollection.OctManager.OctManager(controller);
        }

        private Order Pending(Fdk.OrderType type, double price)
        {
            // The price goes into the limit price slot for a limit and into the stop price slot
            // for a stop, with the other slot left null.
            var record = _trade.Server.SendOrderEx(Guid.NewGuid().ToString(), "EURUSD", type, Fdk.OrderSide.Buy, 1000, null, type == Fdk.OrderType.Limit ? price : null,
                type == Fdk.OrderType.Stop ? price : null, null, null, null, null, string.Empty, null, null, false, null, false, false, null, null, null, null);
            // Waits for the server's verification so that the returned order is one the manager
            // has also been handed.
            return Report(long.Parse(record.OrderId), ExecutionReportStatus.NewOrderVerified).Order;
        }

        /// <summary>
        /// A buy limit and a buy stop of EURUSD placed as an OCO pair: the first, as reported
        /// placed, and the other's id.
        /// </summary>
        private (Order, long) OcoPair()
        {
            var pair = _trade.Server.SendOcoOrders("EURUSD",
                null, Fdk.OrderType.Limit, Fdk.OrderSide.Buy, 1000, null, 0.5, null, null, null, null, null, string.Empty, null, null, null,
                null, Fdk.OrderType.Stop, Fdk.OrderSide.Buy, 1000, null, null, 5, null, null, null, null, string.Empty, null, null, null, null, null, null);
            var order = Report(long.Parse(pair.Item1.OrderId), ExecutionReportStatus.NewOrderVerified).Order;
            return (order, long.Parse(pair.Item2.OrderId));
        }

        /// <summary>
        /// Hands the reports to the one-click manager, as the controller does, up to the order's
        /// report of the status.
        /// </summary>
        private ExecutionReport Report(long orderId, ExecutionReportStatus status)
        {
            // Every report taken, matching or not, is handed to the manager and removed from the
            // queue, so a report that came before the awaited one cannot be waited for later;
            // tests must ask for reports in the order the server sends them.
            while (_reports.TryTake(out var report, 5000))
            {
                _controller?.Reports?.Invoke(report);
                if (report.Order.OrderId == orderId && report.Status == status)
                    return report;
            }
            // Five seconds with no new report ends the wait with a TimeoutException, failing the
            // test.
            throw new TimeoutException($"No {status} report of #{orderId}");
        }

        [Fact]
        public void NetPosition_IsClosedByAnOppositeMarketOrderOfItsAmount()
        {
            Logon("100002");
            _trade.Server.SendOrderEx(Guid.NewGuid().ToString(), "EURUSD", Fdk.OrderType.Market, Fdk.OrderSide.Buy, 3000, null, null, null, null, null, null, null,
                string.Empty, null, null, false, null, false, false, null, null, null, null);
            // The market buy of 3000 opens a net position, and its report becomes an order through
            // ToOrder.
            Assert.True(_positions.TryTake(out var opened, 5000));
            var position = opened.ToClientNetPosition(_data, TradeTimeKind.UTC, 0).ToOrder();

            _octManager.CloseOrders(new List<Order> { position });

            // Closing produces exactly one request: a market sell of the full 3000.
            var close = Assert.IsType<NewOrderRequest>(Assert.Single(_controller.Requests));
            Assert.Equal((OrderType.Market, OrderSide.Sell, 3000m), (close.Type, close.Side, close.Volume));
            Assert.True(_positions.TryTake(out var closed, 5000));
            // The next position report is the flat one, and the cache keeps no position.
            Assert.True(closed.ToClientNetPosition(_data, TradeTimeKind.UTC, 0).IsEmpty);
            Assert.Empty(_trade.Cache.Positions);
        }

        [Fact]
        public void LinkTwoOcoOrders_PairsBothOrdersAndReportsThemModified()
        {
            Logon("100002");
            var limit = Pending(Fdk.OrderType.Limit, 0.5);
            var stop = Pending(Fdk.OrderType.Stop, 5);

            // Linking sends a modification for each order that names the other as related.
            _octManager.LinkTwoOcoOrders(limit, stop);

            // The limit's report is awaited before the stop's, matching the order in which the
            // server sends them.
            var first = Report(limit.OrderId, ExecutionReportStatus.PendingOrderModified).Order;
            var second = Report(stop.OrderId, ExecutionReportStatus.PendingOrderModified).Order;
            Assert.Equal((true, (long?)stop.OrderId), (first.OneCancelsTheOtherFlag, first.RelatedOrderId));
            Assert.Equal((true, (long?)limit.OrderId), (second.OneCancelsTheOtherFlag, second.RelatedOrderId));
        }

        [Fact]
        public void DeleteOcoPair_CancelsTheOtherOrderOfThePairToo()
        {
            Logon("100001");
            var (order, otherId) = OcoPair();

            // Closing one order of the pair is enough; the server cancels its partner as well.
            _octManager.CloseOrders(new List<Order> { order });

            // Both cancellations arrive, the chosen order's first.
            Report(order.OrderId, ExecutionReportStatus.PendingOrderCanceled);
            Report(otherId, ExecutionReportStatus.PendingOrderCanceled);
            Assert.Empty(_trade.Cache.TradeRecords);
        }

        [Fact]
        public void UnlinkOcoAndDelete_CancelsTheOrderOnceItsUnlinkIsReportedAndLeavesTheOtherUnpaired()
        {
            Logon("100002");
            var (order, otherId) = OcoPair();

            // The cancel is sent only after the manager is handed the unlink's report, which
            // Report does while waiting below.
            _octManager.UnlinkOcoAndDelete(order);

            var other = Report(otherId, ExecutionReportStatus.PendingOrderModified).Order;
            Assert.Equal((false, (long?)null), (other.OneCancelsTheOtherFlag, other.RelatedOrderId));
            Report(order.OrderId, ExecutionReportStatus.PendingOrderCanceled);
            // The cancel is the last request the manager made, and it names the order.
            Assert.Equal(order.OrderId, Assert.IsType<CancelOrderRequest>(_controller.Requests.Last()).OrderId);
            Assert.Equal(new[] { otherId.ToString() }, _trade.Cache.TradeRecords.Select(r => r.OrderId));
        }
    }
}
