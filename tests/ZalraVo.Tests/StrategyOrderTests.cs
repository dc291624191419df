using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using ZalraVo.FDK.Common;
using ZalraVo.FDK.Extended;
using ZalraVo.Terminal.BusinessAdapter;
using ZalraVo.Terminal.BusinessAdapter.Fdk2;

namespace ZalraVo.Tests
{
    /// <summary>
    /// Ladder and contingent orders sent by the trade session's client to the stand-in trading
    /// server, and what the business adapter's converter makes of the records, reports and
    /// triggers that come back.
    /// </summary>
    public class StrategyOrderTests : IDisposable
    {
        private readonly TradingServer.TradingServer _server = new TradingServer.TradingServer(Path.Combine(AppContext.BaseDirectory, "TradingServer.json"));
        private readonly DataTrade _trade = new DataTrade();
        private readonly TradingData _data = new TradingData();
        private readonly BlockingCollection<ExecutionReport> _reports = new BlockingCollection<ExecutionReport>();
        private readonly BlockingCollection<ContingentOrderTriggerReport> _triggers = new BlockingCollection<ContingentOrderTriggerReport>();

        public StrategyOrderTests()
        {
            _server.Start("127.0.0.1", 0);
            var logon = new ManualResetEventSlim();
            _trade.Logon += (s, e) => logon.Set();
            _trade.ExecutionReport += (s, e) => _reports.Add(e.Report);
            _trade.ContingentOrderTriggerReport += (s, e) => _triggers.Add(e.Report);
            var settings = new ConnectionStringBuilder
            {
                Address = "127.0.0.1",
                OrderEntryPort = _server.OrderEntryPort,
                TradeCapturePort = _server.TradeCapturePort,
                Username = "100002",
                Password = "demo"
            };
            _trade.Initialize(settings.ToString(), null);
            _trade.Start();
            Assert.True(logon.Wait(10000));
        }

        public void Dispose()
        {
            _trade.Dispose();
            _server.Dispose();
        }

        private TradeRecord Send(OrderType type, OrderSide side, double price, string tag = null, DateTime? triggerTime = null, long? triggeredBy = null)
        {
            return _trade.Server.SendOrderEx(Guid.NewGuid().ToString(), "EURUSD", type, side, 1000, null,
                type == OrderType.Limit ? price : (double?)null, null, null, null, null, null, string.Empty, tag, null, false, null, false, false, null,
                null, triggerTime, triggeredBy);
        }

        private ExecutionReport Report(string orderId, ExecutionType type)
        {
            while (_reports.TryTake(out var report, 5000))
            {
                if (report.OrderId == orderId && report.ExecutionType == type)
                    return report;
            }
            throw new TimeoutException($"No {type} report of #{orderId}");
        }

        [Fact]
        public void LadderTag_ComesBackAsTheLadderIdOfTheRecordAndOfTheReport()
        {
            var ladder = Send(OrderType.Limit, OrderSide.Buy, 0.5, "{\"lid\":7}");
            var plain = Send(OrderType.Limit, OrderSide.Buy, 0.5, "{\"magic\":7}");

            Assert.Equal(7, ladder.ToClientOrder(_data).LadderId);
            Assert.Equal(7, Report(ladder.OrderId, ExecutionType.New).ToClientOrder(_data).LadderId);
            Assert.Null(plain.ToClientOrder(_data).LadderId);
        }

        [Fact]
        public void OtaSecondOrder_WaitsForTheFirstOrdersFillThenIsPlacedAndItsTriggerRecorded()
        {
            var from = DateTime.UtcNow;
            using (var subscribed = _trade.Server.SubscribeContingentOrderTriggerReports(from, false))
                Assert.False(subscribed.MoveNext());
            var first = Send(OrderType.Limit, OrderSide.Buy, 0.5);
            // A sell limit at half a dollar would fill at once; held, it waits for the first order.
            var second = Send(OrderType.Limit, OrderSide.Sell, 0.5, triggeredBy: long.Parse(first.OrderId));

            var waiting = second.ToClientOrder(_data);
            Assert.True(waiting.IsSecondOrderInOta);
            Assert.Equal(long.Parse(first.OrderId), waiting.OrderIdTriggeredBy);
            Assert.False(_triggers.TryTake(out _, 1000));
            Assert.Contains(_trade.Cache.TradeRecords, r => r.OrderId == second.OrderId);

            _trade.Server.ModifyTradeRecord(first.OrderId, "EURUSD", OrderType.Limit, OrderSide.Buy, null, null, 5, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null, null);
            Report(first.OrderId, ExecutionType.Filled);
            Assert.True(_triggers.TryTake(out var trigger, 5000));
            Report(second.OrderId, ExecutionType.Filled);

            var report = trigger.ToClientContingentOrderTriggerReport(_data);
            Assert.Equal((long.Parse(second.OrderId), (long?)long.Parse(first.OrderId)), (report.ContingentOrderId, report.OrderIdTriggeredBy));
            Assert.Equal((Terminal.Common.BusinessObjects.OrderType.Limit, Terminal.Common.BusinessObjects.OrderSide.Sell, 1000m), (report.Type, report.Side, report.Amount));

            var history = _trade.Server.GetContingentOrderTriggerReportsHistory(TimeDirection.Forward, from, DateTime.UtcNow, false).ToList();
            Assert.Equal(second.OrderId, history.Single().ContingentOrderId.ToString());
            Assert.Empty(_trade.Server.GetContingentOrderTriggerReportsHistory(TimeDirection.Forward, from.AddHours(-1), from, false));
        }

        [Fact]
        public void ObdOrder_IsPlacedWhenItsTimeComes()
        {
            var at = DateTime.UtcNow.AddSeconds(1.5);
            using (var subscribed = _trade.Server.SubscribeContingentOrderTriggerReports(null, false))
                subscribed.MoveNext();
            var obd = Send(OrderType.Market, OrderSide.Buy, 0, triggerTime: at);

            var waiting = obd.ToClientOrder(_data);
            Assert.True(waiting.ContingentOrderFlag && waiting.OrderIdTriggeredBy == null);
            Assert.Equal(at, waiting.TriggerTime.Value, TimeSpan.FromMilliseconds(1));

            Assert.True(_triggers.TryTake(out var trigger, 5000));
            var report = trigger.ToClientContingentOrderTriggerReport(_data);
            Assert.Equal(long.Parse(obd.OrderId), report.ContingentOrderId);
            Assert.InRange(report.TransactionTime, at, at.AddSeconds(2));
            Report(obd.OrderId, ExecutionType.Filled);
        }
    }
}
