/*
 * Tests the bar download client against a TradingServer loaded from TradingServer.json, with the
 * client initialized on that server's bar CDN address. xUnit builds a new instance for each test,
 * so every test gets a freshly started server, which Dispose stops afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZalraVo.Terminal.BarHistory;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Tests
{
    /// <summary>
    /// The feed's bar downloader against the stand-in trading server's bar CDN, which keeps the
    /// finished days. (The feed and trade sessions themselves can't run here: every path of
    /// theirs reads Config.Instance, whose sections hold WPF types.)
    /// </summary>
    public class DownloadBarsClientTests : IDisposable
    {
        private readonly TradingServer.TradingServer _server = new TradingServer.TradingServer(Path.Combine(AppContext.BaseDirectory, "TradingServer.json"));
        private readonly DownloadBarsClient _client = new DownloadBarsClient();

        public DownloadBarsClientTests()
        {
            _server.Start("127.0.0.1", 0);
            _client.Initialize(_server.CdnAddress, "127.0.0.1");
        }

        public void Dispose() => _server.Dispose();

        [Fact]
        public async Task CountedBarsBackFromNowEndWithTheLastFinishedDay()
        {
            // A count of -30 asks for 30 bars counted back from now. The last one begins an hour
            // before today's midnight, so no hour of the current day is returned, and each bar is
            // one hour after the previous.
            var bars = await _client.GetBarsAsync("EURUSD", PriceType.Bid, BarPeriod.H1, DateTime.UtcNow, -30, CancellationToken.None);

            var times = bars.Select(b => new DateTime(b.Time)).ToList();
            Assert.Equal(30, times.Count);
            Assert.All(times.Zip(times.Skip(1)), pair => Assert.Equal(TimeSpan.FromHours(1), pair.Second - pair.First));
            Assert.Equal(DateTime.UtcNow.Date.AddHours(-1), times.Last());
            Assert.All(bars, b => Assert.InRange(b.Close, b.Low, b.High));
        }

        [Fact]
        public async Task PairBarsOfARangeHaveBothSides()
        {
            var day = DateTime.UtcNow.Date.AddDays(-2);

            // The end is one tick before the sixth hour, so six hours of half-hour bars give 12
            // pairs. Each pair must share a time, with the ask open above the bid open.
            var pairs = await _client.GetBarsAsync("USDJPY", BarPeriod.M30, day, day.AddHours(6).AddTicks(-1), CancellationToken.None);

            Assert.Equal(12, pairs.Count);
            Assert.All(pairs, p => Assert.True(p.AskBar.Time == p.BidBar.Time && p.AskBar.Open > p.BidBar.Open));
        }

        [Fact]
        public async Task WithoutCdnAddressNothingIsAsked()
        {
            // Re-initializing with a null CDN address makes the request return an empty list
            // rather than throw.
            _client.Initialize(null, "127.0.0.1");

            var bars = await _client.GetBarsAsync("EURUSD", PriceType.Ask, BarPeriod.M1, DateTime.UtcNow, -10, CancellationToken.None);

            Assert.Empty(bars);
        }
    }
}
