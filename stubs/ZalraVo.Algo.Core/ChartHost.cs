// Stand-in for the ZalraVo algo engine (ZalraVo.Algo.Core), which is not part of this commit: the host of a chart's indicators and what it reports to the chart. It runs the sample package's moving average: the descriptor from the package storage, the chart's bars from the feed it is given, the values sent to the chart, again as bars come.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZalraVo.Algo.Core;
using ZalraVo.Algo.Core.Subscriptions;
using ZalraVo.Algo.Domain;
using ZalraVo.Algo.Package;

namespace ZalraVo.Algo.IndicatorHost
{
    public interface IChartHostObserver
    {
        void OnUpdate(PluginModelUpdate update);
        void OnStateUpdate(PluginStateUpdate update);
        void OnOutputUpdate(string pluginId, OutputSeriesUpdate update);
        void OnDrawableUpdate(string pluginId, DrawableCollectionUpdate update);
    }

    public class ChartHostProxy : IAsyncDisposable
    {
        private readonly object _sync = new object();
        private readonly List<IChartHostObserver> _observers = new List<IChartHostObserver>();
        private readonly Dictionary<string, IndicatorRun> _indicators = new Dictionary<string, IndicatorRun>();
        private readonly Dictionary<PluginKey, PluginDescriptor> _descriptors = new Dictionary<PluginKey, PluginDescriptor>();
        private readonly IFeedHistoryProvider _history;
        private readonly IBarSub _barSub;
        private readonly IDisposable _pkgSubscription;

        public int BarsCount { get; private set; }
        public Feed.Types.Timeframe Timeframe { get; private set; }

        public ChartHostProxy(IPkgStorage pkgStorage, IFeedHistoryProvider history, IFeedProvider feed)
        {
            _history = history;
            _barSub = feed?.GetBarSub();
            _barSub?.AddHandler(OnBarUpdated);
            _pkgSubscription = pkgStorage?.OnPkgUpdated.Subscribe(OnPkgUpdated);
        }

        public void AddObserver(IChartHostObserver observer)
        {
            _observers.Add(observer);
        }

        public Task ChangeBoundaries(int barsCount)
        {
            BarsCount = barsCount;
            return RunAll();
        }

        public Task ChangeTimeframe(Feed.Types.Timeframe timeframe)
        {
            lock (_sync)
            {
                foreach (var symbol in _indicators.Values.Select(r => r.Symbol).Distinct())
                    Subscribe(symbol, false);
            }
            Timeframe = timeframe;
            return RunAll();
        }

        public Task AddIndicator(PluginConfig config) => SetIndicator(config, Update.Types.Action.StateSetted);

        public Task UpdateIndicator(PluginConfig config) => SetIndicator(config, Update.Types.Action.StateUpdated);

        public Task RemoveIndicator(string pluginId)
        {
            IndicatorRun run;
            lock (_sync)
            {
                if (_indicators.Remove(pluginId, out run))
                {
                    run.IsRemoved = true;
                    Unsubscribe(run);
                }
            }
            if (run != null)
                Notify(o => o.OnUpdate(new PluginModelUpdate { Id = pluginId, Action = Update.Types.Action.StateCleared, Plugin = run.Info }));
            return Task.CompletedTask;
        }

        public ValueTask DisposeAsync()
        {
            _barSub?.Dispose();
            _pkgSubscription?.Dispose();
            _observers.Clear();
            lock (_sync)
                _indicators.Clear();
            return ValueTask.CompletedTask;
        }

        private Task SetIndicator(PluginConfig config, Update.Types.Action action)
        {
            PluginDescriptor descriptor = null;
            lock (_sync)
            {
                if (config.Key != null)
                    _descriptors.TryGetValue(config.Key, out descriptor);
            }
            var run = new IndicatorRun(config, descriptor);
            lock (_sync)
            {
                if (_indicators.Remove(config.InstanceId, out var prev))
                    Unsubscribe(prev);
                _indicators[config.InstanceId] = run;
            }
            Notify(o => o.OnUpdate(new PluginModelUpdate { Id = config.InstanceId, Action = action, Plugin = run.Info }));
            return Run(run);
        }

        private void OnPkgUpdated(PackageUpdate update)
        {
            lock (_sync)
            {
                foreach (var plugin in update.Package?.Plugins ?? Enumerable.Empty<PluginInfo>())
                    _descriptors[plugin.Key] = plugin.Descriptor_;
            }
        }

        private Task RunAll()
        {
            List<IndicatorRun> runs;
            lock (_sync)
                runs = _indicators.Values.ToList();
            return Task.WhenAll(runs.Select(Run));
        }

        /// <summary>
        /// The chart's last BarsCount bars of the input's symbol, on the side its mapping names,
        /// and the values over all of them.
        /// </summary>
        private async Task Run(IndicatorRun run)
        {
            if (run.Descriptor == null || _history == null || BarsCount <= 0)
                return;

            var timeframe = Timeframe;
            // Backwards from a day ahead, so the bars up to now come, the chart's own first.
            var from = new UtcTicks(DateTime.UtcNow.AddDays(1).Ticks);
            var bid = run.Side != "Ask" ? await _history.QueryBarsAsync(run.Symbol, Feed.Types.MarketSide.Bid, timeframe, from, -BarsCount) : null;
            var ask = run.Side != "Bid" ? await _history.QueryBarsAsync(run.Symbol, Feed.Types.MarketSide.Ask, timeframe, from, -BarsCount) : null;
            var bars = bid == null ? ask : ask == null ? bid : Average(bid, ask);

            double[] values;
            lock (_sync)
            {
                if (run.IsRemoved || timeframe != Timeframe)
                    return;
                run.Bars = bars ?? new List<BarData>();
                values = run.Calculate();
                Subscribe(run.Symbol, true);
            }
            SendPoints(run, DataSeriesUpdate.Types.Action.Reset, values, 0);
        }

        private void OnBarUpdated(BarUpdate update)
        {
            List<IndicatorRun> runs;
            lock (_sync)
                runs = _indicators.Values.Where(r => r.Descriptor != null && r.Symbol == update.Symbol && update.Timeframe == Timeframe).ToList();

            foreach (var run in runs)
            {
                var bar = run.Side == "Ask" ? update.AskData : run.Side == "Bid" ? update.BidData : Average(update.BidData, update.AskData);
                if (bar == null)
                    continue;

                double[] values;
                int from;
                lock (_sync)
                {
                    if (run.IsRemoved)
                        continue;
                    var last = run.Bars.Count - 1;
                    if (last >= 0 && run.Bars[last].OpenTimeRaw == bar.OpenTimeRaw)
                        run.Bars[last] = bar;
                    else if (last < 0 || run.Bars[last].OpenTimeRaw < bar.OpenTimeRaw)
                        run.Bars.Add(bar);
                    else
                        continue;
                    values = run.Calculate();
                    // The changed bar moves the values from its own place, or from its shifted place.
                    from = Math.Max(0, run.Bars.Count - 1 + Math.Min(0, run.Shift));
                }
                SendPoints(run, DataSeriesUpdate.Types.Action.Update, values, from);
            }
        }

        /// <summary>
        /// The bars of the symbol on the chart's timeframe come to OnBarUpdated while
        /// subscribed. Called under _sync.
        /// </summary>
        private void Subscribe(string symbol, bool subscribe)
        {
            if (symbol != null)
                _barSub?.Modify(new BarSubUpdate { Entry = new BarSubEntry { Symbol = symbol, Timeframe = Timeframe }, ChangeFlag = subscribe });
        }

        /// <summary>
        /// Another indicator on the same symbol keeps the bars coming. Called under _sync.
        /// </summary>
        private void Unsubscribe(IndicatorRun run)
        {
            if (!_indicators.Values.Any(r => r.Symbol == run.Symbol))
                Subscribe(run.Symbol, false);
        }

        private void SendPoints(IndicatorRun run, DataSeriesUpdate.Types.Action action, double[] values, int from)
        {
            var update = new OutputSeriesUpdate { SeriesId = run.OutputId, UpdateAction = action };
            for (var i = from; i < values.Length; i++)
            {
                if (action != DataSeriesUpdate.Types.Action.Reset || !double.IsNaN(values[i]))
                    update.Points.Add(new OutputPointWire { Time = run.Bars[i].OpenTimeRaw, Value = values[i] });
            }
            Notify(o => o.OnOutputUpdate(run.Info.InstanceId, update));
        }

        private static List<BarData> Average(List<BarData> bid, List<BarData> ask)
        {
            var asks = ask.GroupBy(b => b.OpenTimeRaw).ToDictionary(g => g.Key, g => g.First());
            return bid.Where(b => asks.ContainsKey(b.OpenTimeRaw)).Select(b => Average(b, asks[b.OpenTimeRaw])).ToList();
        }

        private static BarData Average(BarData bid, BarData ask)
        {
            if (bid == null || ask == null)
                return null;
            return new BarData
            {
                OpenTimeRaw = bid.OpenTimeRaw,
                CloseTimeRaw = bid.CloseTimeRaw,
                Open = (bid.Open + ask.Open) / 2,
                High = (bid.High + ask.High) / 2,
                Low = (bid.Low + ask.Low) / 2,
                Close = (bid.Close + ask.Close) / 2,
                RealVolume = (bid.RealVolume + ask.RealVolume) / 2,
                TickVolume = (bid.TickVolume + ask.TickVolume) / 2,
            };
        }

        private void Notify(Action<IChartHostObserver> action)
        {
            foreach (var observer in _observers.ToArray())
                action(observer);
        }

        /// <summary>
        /// One indicator on the chart: its config read as the sample moving average takes it (the
        /// first input's symbol and mapping, Period and Shift, the first output) and its bars.
        /// </summary>
        private class IndicatorRun
        {
            public PluginModelInfo Info { get; }
            public PluginDescriptor Descriptor { get; }
            public string Symbol { get; }
            public string Side { get; }
            public string Reduction { get; }
            public int Period { get; }
            public int Shift { get; }
            public string OutputId { get; }
            public List<BarData> Bars { get; set; } = new List<BarData>();
            public bool IsRemoved { get; set; }

            public IndicatorRun(PluginConfig config, PluginDescriptor descriptor)
            {
                Info = new PluginModelInfo { InstanceId = config.InstanceId, Config = config, Descriptor_ = descriptor };
                Descriptor = descriptor;
                var symbol = config.MainSymbol;
                var mapping = config.SelectedMapping;
                foreach (var property in config.Properties)
                {
                    if (InputConfig.TryUnpack(property, out var input) && input is BarToDoubleInputConfig value && value.PropertyId == descriptor?.Inputs.FirstOrDefault()?.Id)
                    {
                        symbol = value.SelectedSymbol ?? symbol;
                        mapping = value.SelectedMapping ?? mapping;
                    }
                }
                Symbol = symbol?.Name;
                Side = mapping?.PrimaryReduction?.DescriptorId ?? "Bid";
                Reduction = mapping?.SecondaryReduction?.DescriptorId;
                Period = SampleIndicator.GetInt(config, descriptor, "Period");
                Shift = SampleIndicator.GetInt(config, descriptor, "Shift");
                OutputId = descriptor?.Outputs.FirstOrDefault()?.Id;
            }

            public double[] Calculate() => SampleIndicator.MovingAverage(Bars, Reduction, Math.Max(1, Period), Shift);
        }
    }
}
