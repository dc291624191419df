using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using Xunit;
using ZalraVo.FDK.Common;
using ZalraVo.FDK.Extended;
using ZalraVo.Terminal.BusinessAdapter;
using ZalraVo.Terminal.BusinessAdapter.Fdk2;

namespace ZalraVo.Tests
{
    /// <summary>
    /// Ladder orders sent by the trade session's client to the stand-in trading server, and what
    /// the business adapter's converter makes of the records and reports that come back.
    /// </summary>
    public class StrategyOrderTests : IDisposable
    {
        private readonly TradingServer.TradingServer _server = new TradingServer.TradingServer(Path.Combine(AppContext.BaseDirectory, "TradingServer.json"));
        private readonly DataTrade _trade = new DataTrade();
        private readonly TradingData _data = new TradingData();
        private readonly BlockingCollection<ExecutionReport> _reports = new BlockingCollection<ExecutionReport>();

        public StrategyOrderTests()
        {
            _server.Start("127.0.0.1", 0);
            var logon = new ManualResetEventSlim();
            _trade.Logon += (s, e) => logon.Set();
            _trade.ExecutionReport += (s, e) => _reports.Add(e.Report);
            TradeLoginTests.Initialize(_trade, _server, "100002");
            _trade.Start();
            Assert.True(logon.Wait(10000));
        }

        public void Dispose()
        {
            _trade.Dispose();
            _server.Dispose();
        }

        private TradeRecord Send(OrderType type, OrderSide side, double price, string tag)
        {
            return _trade.Server.SendOrderEx(Guid.NewGuid().ToString(), "EURUSD", type, side, 1000, null,
                type == OrderType.Limit ? price : (double?)null, null, null, null, null, null, string.Empty, tag, null, false, null, false, false, null,
                null, null, null);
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
    }
}
