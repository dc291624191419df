/*
 * Runs the sample moving-average indicator through the chart host on bars held in memory and
 * checks its output series, then checks which chart windows output targets map to. BarsFeed
 * answers history queries from its Bid and Ask lists, records bar subscription changes, and hands
 * pushed bar updates to the handler the host registered. The first test builds the proxy, sets its
 * timeframe and bar count, wraps it in the adapter and adds the indicator. It then expects a reset
 * holding the history's values, followed by one update for a pushed bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Google.Protobuf.WellKnownTypes;
using Xunit;
using ZalraVo.Algo.Core;
using ZalraVo.Algo.Core.Subscriptions;
using ZalraVo.Algo.Domain;
using ZalraVo.Algo.IndicatorHost;
using ZalraVo.Algo.Package;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using BarPeriod = ZalraVo.Terminal.Common.BarPeriod;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.WPFNevronChart;
using ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.ChartHost;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Tests
{
    /// <summary>
    /// The chart's bars, bid and ask, as a feed gives them to the host, and its bar subscription.
    /// </summary>
    internal sealed class BarsFeed : IFeedHistoryProvider, IFeedProvider, IBarSub
    {
        /// <summary>
        /// Bars for each market side, oldest first. QueryBarsAsync uses Ask for the ask side and
        /// Bid for any other side.
        /// </summary>
        public readonly List<BarData> Bid = new List<BarData>();
        public readonly List<BarData> Ask = new List<BarData>();
        /// <summary>
        /// Every subscription change the host makes is recorded in order, so the test can assert
        /// what was asked for.
        /// </summary>
        public readonly List<BarSubUpdate> Subscriptions = new List<BarSubUpdate>();
        private Action<BarUpdate> _handler;

        public Task<List<BarData>> QueryBarsAsync(string symbol, Feed.Types.MarketSide marketSide, Feed.Types.Timeframe timeframe, UtcTicks from, int count)
        {
            var bars = marketSide == Feed.Types.MarketSide.Ask ? Ask : Bid;
            // Keeps the bars that open strictly before from and returns the last -count of them,
            // so a count of -6 gives the six latest. A count of zero or more gives an empty list,
            // because TakeLast yields nothing for a length that is not positive.
            return Task.FromResult(bars.Where(b => b.OpenTimeRaw < from.Value).TakeLast(-count).ToList());
        }

        /// <summary>
        /// Delivers the update synchronously, on the caller's thread, to the handler set by
        /// AddHandler.
        /// </summary>
        public void Push(BarUpdate update) => _handler(update);

        public IBarSub GetBarSub() => this;
        /// <summary>
        /// The feed itself is the subscription handle, so disposing the handle clears the handler.
        /// </summary>
        public IDisposable AddHandler(Action<BarUpdate> handler) { _handler = handler; return this; }
        public void Modify(BarSubUpdate update) => Subscriptions.Add(update);
        public void Modify(List<BarSubUpdate> updates) => Subscriptions.AddRange(updates);
        public void Dispose() => _handler = null;

        /// <summary>
        /// These event accessors accept and drop subscribers, so no quote or bar ever arrives
        /// through events.
        /// </summary>
        public event Action<QuoteInfo> QuoteUpdated { add { } remove { } }
        public event Action<BarUpdate> BarUpdated { add { } remove { } }
        public List<QuoteInfo> GetQuoteSnapshot() => throw new NotSupportedException();
        public Task<List<QuoteInfo>> GetQuoteSnapshotAsync() => throw new NotSupportedException();
        public IQuoteSub GetQuoteSub() => throw new NotSupportedException();
        public List<BarData> QueryBars(string symbol, Feed.Types.MarketSide marketSide, Feed.Types.Timeframe timeframe, UtcTicks from, UtcTicks to) => throw new NotSupportedException();
        public List<BarData> QueryBars(string symbol, Feed.Types.MarketSide marketSide, Feed.Types.Timeframe timeframe, UtcTicks from, int count) => throw new NotSupportedException();
        public List<QuoteInfo> QueryQuotes(string symbol, UtcTicks from, UtcTicks to, bool level2) => throw new NotSupportedException();
        public List<QuoteInfo> QueryQuotes(string symbol, UtcTicks from, int count, bool level2) => throw new NotSupportedException();
        public Task<List<BarData>> QueryBarsAsync(string symbol, Feed.Types.MarketSide marketSide, Feed.Types.Timeframe timeframe, UtcTicks from, UtcTicks to) => throw new NotSupportedException();
        public Task<List<QuoteInfo>> QueryQuotesAsync(string symbol, UtcTicks from, UtcTicks to, bool level2) => throw new NotSupportedException();
        public Task<List<QuoteInfo>> QueryQuotesAsync(string symbol, UtcTicks from, int count, bool level2) => throw new NotSupportedException();
    }

    /// <summary>
    /// A chart's indicator gets its values from the chart host, over the chart's own bars, and the
    /// chart reads the engine's output targets as its own windows.
    /// </summary>
    public class ChartHostIndicatorTests
    {
        private const string Symbol = "EURUSD";

        private static BarData Bar(DateTime time, double close) => new BarData { OpenTimeRaw = time.Ticks, Open = close, High = close, Low = close, Close = close };

        [Fact]
        public async Task MovingAverageOfTheChartsAverageBarsFillsTheOutputModelThenFollowsANewBar()
        {
            // Six minute bars up to now: bid closes 1..6, ask 3..8.
            var start = DateTime.UtcNow.AddMinutes(-6);
            var feed = new BarsFeed();
            for (var i = 0; i < 6; i++)
            {
                feed.Bid.Add(Bar(start.AddMinutes(i), 1 + i));
                feed.Ask.Add(Bar(start.AddMinutes(i), 3 + i));
            }
            // The last argument is the chart's bar count, which is passed to ChangeBoundaries
            // below.
            var chartParams = new AlgoChartParams(Symbol, BarPeriod.M1, ChartPriceType.Average, 6);

            // The host as AlgoAgent makes it, on the chart's params.
            var storage = new PackageStorage();
            var proxy = new ChartHostProxy(storage, feed, feed);
            await proxy.ChangeTimeframe(chartParams.Period.ToAlgo());
            await proxy.ChangeBoundaries(chartParams.BarsCount);
            var host = new AlgoChartHostAdapter(proxy, chartParams, new ImmediateSyncContext());
            var added = new TaskCompletionSource<AlgoPluginOutputModel>();
            // Only the first output model the adapter raises is kept.
            host.AlgoPluginOutputModelUpdated += e => added.TrySetResult(e.Value);

            // The moving average over 3 bars of the close, on the mapping the chart's Average names
            // (the config as the adapter sends it: the converter's property part loads WPF colours).
            PluginKey key = null;
            // The key comes from the first package update that lists the sample moving average;
            // ??= stops later updates from replacing it.
            storage.OnPkgUpdated.Subscribe(u => key ??= u.Package.Plugins.First(p => p.Descriptor_.Id == "SamplePackage.MovingAverage").Key);
            var mapping = storage.Mappings.ToTerminal().GetBarToDoubleMappingKeyByNameOrDefault(ChartPriceType.Average.GetBarToDoubleMappingName("Close"));
            var symbol = new SymbolConfig { Name = Symbol };
            await proxy.AddIndicator(new PluginConfig
            {
                Key = key,
                InstanceId = "MA 1",
                MainSymbol = symbol,
                Properties =
                {
                    Any.Pack(new Int32ParameterConfig { PropertyId = "Period", Value = 3 }),
                    Any.Pack(new BarToDoubleInputConfig { PropertyId = "Price", SelectedSymbol = symbol, SelectedMapping = mapping.ToAlgo() }),
                },
            });

            var model = await added.Task.WaitAsync(TimeSpan.FromSeconds(10));
            var output = model.OutputsById["MA"];
            // Once the model arrives, the MA output holds exactly one pending update, a reset
            // covering the whole history.
            var reset = Assert.Single(output.TakePendingUpdates());
            Assert.Equal(DataSeriesUpdate.Types.Action.Reset, reset.UpdateAction);
            // Average closes 2..7: the first mean is (2 + 3 + 4) / 3 at the third bar.
            Assert.Equal(new[] { 3.0, 4, 5, 6 }, reset.Points.Select(p => p.Unpack().Value));
            // With a period of 3 the first mean needs three bars, so the first point falls at the
            // third bar's open time, start plus two minutes. Six bars therefore give four points.
            Assert.Equal(start.AddMinutes(2).Ticks, reset.Points[0].Time);
            var subscription = Assert.Single(feed.Subscriptions);
            Assert.Equal((Symbol, Feed.Types.Timeframe.M1, true), (subscription.Entry.Symbol, subscription.Entry.Timeframe, subscription.IsUpsertAction));

            // The next minute's bar comes: bid 7, ask 9, so the mean of 6, 7 and 8.
            feed.Push(new BarUpdate { Symbol = Symbol, Timeframe = Feed.Types.Timeframe.M1, BidData = Bar(start.AddMinutes(6), 7), AskData = Bar(start.AddMinutes(6), 9) });
            var update = await WaitForUpdate(output);
            Assert.Equal(DataSeriesUpdate.Types.Action.Update, update.UpdateAction);
            var point = Assert.Single(update.Points);
            // The new point carries the new bar's open time, start plus six minutes, and the value
            // (6 + 7 + 8) / 3 = 7.
            Assert.Equal((start.AddMinutes(6).Ticks, 7.0), (point.Time, point.Value));

            await host.DisposeAsync();
        }

        /// <summary>
        /// Polls up to 100 times at 50 ms intervals, about five seconds in all. The first poll that
        /// returns any updates must return exactly one, which is then returned; if no update ever
        /// comes, it throws TimeoutException.
        /// </summary>
        private static async Task<OutputSeriesUpdate> WaitForUpdate(AlgoOutputSeriesProxy output)
        {
            for (var i = 0; i < 100; i++)
            {
                var updates = output.TakePendingUpdates();
                if (updates.Count > 0)
                    return Assert.Single(updates);
                await Task.Delay(50);
            }
            throw new TimeoutException("No output update came for the new bar.");
        }

        /// <summary>
        /// Overlay maps to window 0 and WindowN maps to window N, checked here for 1 and 4, after
        /// the same descriptor conversion the chart's indicators go through.
        /// </summary>
        [Fact]
        public void EngineOutputTargetsLandInTheirOwnChartWindows()
        {
            // The target an output is declared with, converted as the chart's descriptor is.
            int WindowOf(Metadata.Types.OutputTarget target) =>
                LineExtensions.ToOutputWindowId(new OutputDescriptor { Id = "MA", Target = target }.ToTerminal().Target);

            Assert.Equal(0, WindowOf(Metadata.Types.OutputTarget.Overlay));
            Assert.Equal(1, WindowOf(Metadata.Types.OutputTarget.Window1));
            Assert.Equal(4, WindowOf(Metadata.Types.OutputTarget.Window4));
        }
    }
}
