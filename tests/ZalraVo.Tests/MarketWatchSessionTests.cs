/*
 * Runs a TradingServer in-process on a copy of TradingServer.json whose Default session hours each
 * test may rewrite, logs a DataFeed on to it, and checks the session and symbol data the feed
 * reports once the business adapter's converters turn it into client objects. Start must run
 * before NextStatus or any read of the feed's caches, because it attaches the handlers that fill
 * the session queue. Each NextStatus call takes the next pushed session in arrival order. The
 * row-visibility test uses none of this and never calls Start.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalraVo.FDK.Extended;
using ZalraVo.Terminal.BusinessAdapter.Fdk2;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.SymbolsGrid.ViewModels;

namespace ZalraVo.Tests
{
    /// <summary>
    /// The market watch's sessions and last-price symbols as the feed session's client gets them
    /// from the stand-in trading server and the business adapter's converter gives them to the
    /// symbol properties and the market watch; and a row's visibility as the saved profile reads
    /// it.
    /// </summary>
    public class MarketWatchSessionTests : IDisposable
    {
        /// <summary>
        /// Upper bound for each wait on the logon and on a pushed session; a wait that runs out
        /// fails its assertion instead of hanging the test.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        /// <summary>
        /// GetTempFileName creates an empty file; Start overwrites it with the edited server data,
        /// and Dispose deletes it.
        /// </summary>
        private readonly string _dataFile = Path.GetTempFileName();
        private readonly DataFeed _feed = new DataFeed();
        /// <summary>
        /// Filled by the feed's SessionInfo handler and drained by the test, so TryTake with a
        /// timeout blocks until the server pushes the next session.
        /// </summary>
        private readonly BlockingCollection<SessionInfo> _sessions = new BlockingCollection<SessionInfo>();
        private TradingServer.TradingServer _server;

        public void Dispose()
        {
            _feed.Dispose();
            // Null when the test never called Start.
            _server?.Dispose();
            File.Delete(_dataFile);
        }

        /// <summary>Starts the server on the data file, its Default group's hours changed by the edit, and logs the feed on.</summary>
        private void Start(Action<JObject> editDefaultSession = null)
        {
            var data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "TradingServer.json")));
            // The edit receives the Default entry itself rather than a copy, so its changes end up
            // in the text written below.
            editDefaultSession?.Invoke((JObject)data["Sessions"]["Default"]);
            File.WriteAllText(_dataFile, data.ToString());
            _server = new TradingServer.TradingServer(_dataFile);
            // Port 0 leaves the choice of ports to the server; the feed then connects to the ports
            // the server reports through QuoteFeedPort and QuoteStorePort.
            _server.Start("127.0.0.1", 0);

            var logon = new ManualResetEventSlim();
            // Both handlers are attached before Initialize and Start, so neither the logon nor the
            // first session report can arrive unobserved.
            _feed.Logon += (s, e) => logon.Set();
            _feed.SessionInfo += (s, e) => _sessions.Add(e.Information.ToClientSessionInfo());
            var settings = new ConnectionStringBuilder
            {
                Address = "127.0.0.1",
                QuoteFeedPort = _server.QuoteFeedPort,
                QuoteStorePort = _server.QuoteStorePort,
                Username = "100001",
                Password = "demo"
            };
            _feed.Initialize(settings.ToString(), null);
            _feed.Start();
            Assert.True(logon.Wait(Wait));
        }

        private SymbolSessionStatus NextStatus(string group)
        {
            Assert.True(_sessions.TryTake(out var session, Wait));
            // Each call consumes one pushed session, so consecutive calls see the status changes
            // in the order the server sent them.
            return session.StatusGroups.Find(g => g.StatusGroupId == group).DisabledFeatures.GetClientSymbolSessionStatus();
        }

        [Fact]
        public void AGroupClosesAtItsCloseTime_TheClosedSessionIsPushedAndTheScheduleHasTheDailyClose()
        {
            // Default trades from midnight to a few seconds from now, with no holidays.
            var close = DateTime.UtcNow.AddSeconds(3);
            Start(session =>
            {
                session["Open"] = "00:00:00";
                session["Close"] = close.TimeOfDay.ToString(@"hh\:mm\:ss");
                session["OffTimePeriods"] = new JArray();
            });

            Assert.Equal(SymbolSessionStatus.OpenMain, NextStatus("Default"));
            // The first push is the open state; the second comes once the clock passes the close
            // about three seconds later, well inside the ten-second wait.
            Assert.Equal(SymbolSessionStatus.Closed, NextStatus("Default"));

            // The schedule's periods: today's close until tomorrow's open among the daily ones.
            var periods = Fdk2Converter.ToClientPausePeriods(_feed.Server.GetOffTimePeriods(new[] { "Default" }, DateTime.UtcNow.AddDays(2)), TradeTimeKind.UTC, 0).GetById("Default");
            // The start is compared at whole seconds because the close was written as hh:mm:ss;
            // for a close at 14:05:07.834 the expected start is today at 14:05:07.
            var tonight = periods.Single(p => p.StartTime == close.Date + TimeSpan.Parse(close.TimeOfDay.ToString(@"hh\:mm\:ss")));
            // With Open set to 00:00:00, the off period runs until the next midnight in UTC.
            Assert.Equal((close.Date.AddDays(1), SymbolSessionStatus.Closed), (tonight.EndTime, tonight.DisabledFeatures.GetClientSymbolSessionStatus()));
        }

        [Fact]
        public void OutsideItsHoursAGroupIsClosedAsTheSymbolPropertiesReadIt()
        {
            var now = DateTime.UtcNow;
            Start(session =>
            {
                // Both bounds lie ahead of now, so the current time falls outside the trading
                // hours; the data's existing off periods are left in place.
                session["Open"] = now.AddHours(1).TimeOfDay.ToString(@"hh\:mm\:ss");
                session["Close"] = now.AddHours(2).TimeOfDay.ToString(@"hh\:mm\:ss");
            });

            Assert.True(_sessions.TryTake(out var session, Wait));
            var group = session.StatusGroups.Find(g => g.StatusGroupId == "Default");
            Assert.Equal(SymbolSessionStatus.Closed, group.DisabledFeatures.GetClientSymbolSessionStatus());
            // The open range reported for the closed group starts after the current time.
            Assert.True(group.OpenDateRange.StartTime > now);
        }

        [Fact]
        public void EveryTradingSymbolHasItsLastPriceSymbol_WhoseQuoteGivesTheLastTrade()
        {
            Start();
            var storage = new SymbolsDataStorage();
            // Each symbol is stored under its feed name, with a display name built in the
            // ExtendedName mode.
            foreach (var info in _feed.Cache.Symbols)
                storage.Put(info.Name, info.ToClientSymbol(SymbolDisplayNameMode.ExtendedName));

            var trading = storage.Items.Where(s => !Symbol.IsLast(s)).ToList();
            Assert.NotEmpty(trading);
            // A last-price symbol's name is its trading symbol's name with _L appended.
            Assert.All(trading, s => Assert.True(storage.IsItemExist(s + "_L")));
            Assert.Equal("EUR/USD_L", storage.Get("EURUSD_L").DisplayName);

            _feed.Server.SubscribeToFreqQuotes(new[] { "EURUSD_L" }, 1, 0);
            // One trade a tick: a Buy at the ask or a Sell at the bid, as the market watch reads it.
            var tick = _feed.Cache.EnumerateQuotes(new[] { "EURUSD_L" }).Single().ToClientFeedTick();
            // Whichever single side is present is read as the last trade's price and volume.
            var last = (tick.BestAsk ?? tick.BestBid).Value;
            Assert.True(tick.BestAsk == null || tick.BestBid == null);
            Assert.True(last.IsValuePresent && last.Price > 0 && last.Volume > 0);
        }

        [Fact]
        public void AHiddenRowHidesItsSymbol_AlsoAfterTheSymbolIsUpdated()
        {
            var row = new SymbolsItemViewModel(new Symbol { UniqueName = "EURUSD" });

            row.IsVisible = false;
            Assert.False(row.Symbol.IsVisible);

            // UpdateSymbol swaps in a new Symbol; the row's hidden state carries over to it.
            row.UpdateSymbol(new Symbol { UniqueName = "EURUSD" });
            Assert.False(row.Symbol.IsVisible);

            row.IsVisible = true;
            Assert.True(row.Symbol.IsVisible);
        }
    }
}
