/*
 * Checks history period bounds, time-zone conversion of request bounds, and account and trade
 * history fetched through a DataTrade connection and the business adapter's converters. Tests that
 * need the server call LogOn. It starts the server, waits up to ten seconds for the Logon event
 * and fails if none comes. Dispose closes the trade connection before the server, and every
 * converted report gets a fresh TradingData.
 */
using System;
using System.Linq;
using System.Threading;
using Xunit;
using ZalraVo.FDK.Common;
using ZalraVo.FDK.Extended;
using ZalraVo.Terminal.BusinessAdapter;
using ZalraVo.Terminal.BusinessAdapter.Fdk2;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Settings.Configs;
using ClientTradeTransactionType = ZalraVo.Terminal.Common.Reports.TradeTransactionType;

namespace ZalraVo.Tests
{
    /// <summary>
    /// The history periods the custom period dialog offers, the daily snapshots of all sessions and
    /// the cancelled orders of the history and of its live subscription, asked of the stand-in
    /// trading server through the business adapter's converters as the trade session asks (the
    /// session itself reads Config.Instance and can't run here).
    /// </summary>
    public class HistoryPeriodsAndSnapshotsTests : IDisposable
    {
        private readonly TradingServer.TradingServer _server = new TradingServer.TradingServer(System.IO.Path.Combine(AppContext.BaseDirectory, "TradingServer.json"));
        private readonly DataTrade _trade = new DataTrade();

        public void Dispose()
        {
            // The connection is disposed first, so it closes while the server it talks to is still
            // running.
            _trade.Dispose();
            _server.Dispose();
        }

        private void LogOn(string login)
        {
            _server.Start("127.0.0.1", 0);
            var logon = new ManualResetEventSlim();
            // The handler is attached before Start so that a logon raised during startup is not
            // missed.
            _trade.Logon += (s, e) => logon.Set();
            TradeLoginTests.Initialize(_trade, _server, login);
            _trade.Start();
            Assert.True(logon.Wait(10000));
        }

        [Fact]
        public void DialogPeriods_CoverTheirDaysUpToTheEndOfToday_OrTheirMinutesUpToNow()
        {
            // A fixed mid-morning time with seconds, so day periods and minute periods round in
            // visibly different ways.
            var now = new DateTime(2026, 12, 14, 10, 37, 41);

            // Days7 begins at midnight six days before now, seven calendar days counting today. It
            // ends at the last millisecond of today.
            Assert.Equal((new DateTime(2026, 12, 8), new DateTime(2026, 12, 14, 23, 59, 59, 999)), (HistoryPeriod.Days7.GetBeginning(now), HistoryPeriod.Days7.GetEnding(now)));
            Assert.Equal(new DateTime(2024, 12, 25), HistoryPeriod.Days720.GetBeginning(now));
            // Min15 begins 15 minutes before now with the seconds dropped (10:37:41 gives
            // 10:22:00) and ends exactly at now.
            Assert.Equal((new DateTime(2026, 12, 14, 10, 22, 0), now), (HistoryPeriod.Min15.GetBeginning(now), HistoryPeriod.Min15.GetEnding(now)));
            Assert.Equal(new DateTime(2026, 12, 14, 10, 32, 0), HistoryPeriod.Min5.GetBeginning(now));
        }

        [Fact]
        public void AllSessionsSnapshots_AreAskedFrom1970AndComeBack()
        {
            LogOn("100001");
            // Choosing AllSessions makes the filter's From the start of 1970, as asserted below.
            var filter = new ToolboxDailyAccountSnapshotFilter { Period = DailyAccountSnapshotPeriod.AllSessions };

            // The range Fdk2Trading.GetDailyAccountSnapshots asks for, a day and two days on.
            var from = Fdk2Converter.AdjustTimeFromFileTimeUtc(filter.From.AddDays(1));
            var to = Fdk2Converter.AdjustTimeFromFileTimeUtc(filter.To.AddDays(2));
            var snapshots = _trade.Server.GetAccountHistory(TimeDirection.Forward, from, to)
                .Select(r => r.ToClientDailySnapshot(new TradingData(), TradeTimeKind.UTC, 0)).ToList();

            Assert.Equal(new DateTime(1970, 1, 1), filter.From);
            Assert.NotEmpty(snapshots);
            Assert.Equal(100000, snapshots[0].Balance);
        }

        [Fact]
        public void RequestBounds_InACustomZone_AreReadAsThatZonesTime_AlsoALocalTime()
        {
            var trading = new TradingConfig { TimeZoneDisplayName = TimeZoneInfo.FindSystemTimeZoneById("Asia/Tokyo").DisplayName };

            // The bound Fdk2Converter.AdjustTimeToUTC hands over for the custom time kind.
            var utc = trading.ConvertCustomTimeZoneDateToUtc(new DateTime(2026, 12, 14, 12, 0, 0, DateTimeKind.Local));

            // Tokyo is nine hours ahead of UTC with no daylight saving, so noon there is 03:00 UTC
            // even though the input carries the Local kind.
            Assert.Equal(new DateTime(2026, 12, 14, 3, 0, 0), utc);
        }

        [Fact]
        public void CancelledOrder_IsInTheHistoryUnlessCancelledOrdersAreSkipped()
        {
            LogOn("100001");
            // One second of slack before now, so the transactions of the orders below fall inside
            // the history range.
            var from = DateTime.UtcNow.AddSeconds(-1);
            // A buy limit at 0.5 rests as a pending order, so it can be deleted next and produce a
            // cancellation.
            var order = _trade.Server.SendOrderEx(Guid.NewGuid().ToString(), "EURUSD", FDK.Common.OrderType.Limit, FDK.Common.OrderSide.Buy, 1000, null, 0.5,
                null, null, null, null, null, string.Empty, null, null, false, null, false, false, null, null, null, null);
            _trade.Server.DeletePendingOrder(order.OrderId);
            // A market order follows, so the history holds a transaction other than the
            // cancellation.
            _trade.Server.SendOrderEx(Guid.NewGuid().ToString(), "EURUSD", FDK.Common.OrderType.Market, FDK.Common.OrderSide.Buy, 1000, null, null,
                null, null, null, null, null, string.Empty, null, null, false, null, false, false, null, null, null, null);

            // The last argument chooses whether cancelled orders are skipped. In the full forward
            // history the cancellation comes first.
            var all = _trade.Server.GetTradeTransactionReportsHistory(TimeDirection.Forward, from, null, false).Select(r => r.ToClientTradeTransaction(new TradingData())).ToList();
            var skipped = _trade.Server.GetTradeTransactionReportsHistory(TimeDirection.Forward, from, null, true).Select(r => r.ToClientTradeTransaction(new TradingData())).ToList();

            Assert.Equal(ClientTradeTransactionType.OrderCanceled, all.First().Type);
            Assert.DoesNotContain(skipped, t => t.Type == ClientTradeTransactionType.OrderCanceled);
        }
    }
}
