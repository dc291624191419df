using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;
using ZalraVo.FDK.Extended;
using ZalraVo.Terminal.BusinessAdapter;
using ZalraVo.Terminal.BusinessAdapter.Fdk2;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using Fdk = ZalraVo.FDK.Common;

namespace ZalraVo.Tests
{
    /// <summary>
    /// Cancelled orders against the stand-in trading server as the terminal meets them: the
    /// one-click manager's cancel of one order of an OCO pair (the orders grid's "Delete OCO
    /// pair"), and the live trade history of a subscription that skips cancelled orders, read
    /// through the business adapter's converter as the trade session reads it.
    /// </summary>
    public class CancelledOrdersTests : IDisposable
    {
        private readonly TradingServer.TradingServer _server = new TradingServer.TradingServer(Path.Combine(AppContext.BaseDirectory, "TradingServer.json"));
        private readonly DataTrade _trade = new DataTrade();
        private readonly TradingData _data = new TradingData();

        public CancelledOrdersTests()
        {
            _server.Start("127.0.0.1", 0);
            var logon = new ManualResetEventSlim();
            _trade.CacheInitialized += (s, e) => logon.Set();
            TradeLoginTests.Initialize(_trade, _server, "100001");
            _trade.Start();
            Assert.True(logon.Wait(10000));
        }

        public void Dispose()
        {
            _trade.Dispose();
            _server.Dispose();
        }

        [Fact]
        public void DeleteOcoPair_CancelsTheOtherOrderOfThePairToo()
        {
            var pair = _trade.Server.SendOcoOrders("EURUSD",
                null, Fdk.OrderType.Limit, Fdk.OrderSide.Buy, 1000, null, 0.5, null, null, null, null, null, string.Empty, null, null, null,
                null, Fdk.OrderType.Stop, Fdk.OrderSide.Buy, 1000, null, null, 5, null, null, null, null, string.Empty, null, null, null, null, null, null);
            var cancelled = new BlockingCollection<long>();
            _trade.ExecutionReport += (s, e) =>
            {
                var report = e.Report.ToClientExecutionReport(_data);
                if (report.Status == ExecutionReportStatus.PendingOrderCanceled)
                    cancelled.Add(report.Order.OrderId);
            };
            var controller = DispatchProxy.Create<IController, ServerControllerProxy>();
            ((ServerControllerProxy)(object)controller).Trade = _trade;

            new Terminal.PagesCollection.OctManager.OctManager(controller).CloseOrders(new List<Order> { pair.Item1.ToClientOrder(_data) });

            Assert.True(cancelled.TryTake(out var first, 5000));
            Assert.True(cancelled.TryTake(out var second, 5000));
            Assert.Equal((long.Parse(pair.Item1.OrderId), long.Parse(pair.Item2.OrderId)), (first, second));
            Assert.Empty(_trade.Cache.TradeRecords);
        }

        [Fact]
        public void LiveTradeHistory_SkippingCancelledOrders_GetsNoCancel()
        {
            var trades = new BlockingCollection<TradeTransaction>();
            _trade.TradeTransactionReport += (s, e) => trades.Add(e.Report.ToClientTradeTransaction(_data));
            _trade.Server.SubscribeTradeTransactionReports(DateTime.UtcNow, true);

            var order = _trade.Server.SendOrderEx(Guid.NewGuid().ToString(), "EURUSD", Fdk.OrderType.Limit, Fdk.OrderSide.Buy, 1000, null, 0.5,
                null, null, null, null, null, string.Empty, null, null, false, null, false, false, null, null, null, null);
            _trade.Server.DeletePendingOrder(order.OrderId);
            _trade.Server.SendOrderEx(Guid.NewGuid().ToString(), "EURUSD", Fdk.OrderType.Market, Fdk.OrderSide.Buy, 1000, null, null,
                null, null, null, null, null, string.Empty, null, null, false, null, false, false, null, null, null, null);

            Assert.True(trades.TryTake(out var first, 5000));
            Assert.Equal(TradeTransactionType.PositionOpened, first.Type);
        }
    }
}
