// Stand-in for the ZalraVo algo engine (ZalraVo.Algo.Core), which is not part of this commit: the host of a chart's indicators and what it reports to the chart. No indicator runs here: the host keeps the configs it is given.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalraVo.Algo.Domain;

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
        private readonly List<IChartHostObserver> _observers = new List<IChartHostObserver>();
        private readonly Dictionary<string, PluginConfig> _indicators = new Dictionary<string, PluginConfig>();

        public int BarsCount { get; private set; }
        public Feed.Types.Timeframe Timeframe { get; private set; }

        public void AddObserver(IChartHostObserver observer)
        {
            _observers.Add(observer);
        }

        public Task ChangeBoundaries(int barsCount)
        {
            BarsCount = barsCount;
            return Task.CompletedTask;
        }

        public Task ChangeTimeframe(Feed.Types.Timeframe timeframe)
        {
            Timeframe = timeframe;
            return Task.CompletedTask;
        }

        public Task AddIndicator(PluginConfig config) => SetIndicator(config, Update.Types.Action.StateSetted);

        public Task UpdateIndicator(PluginConfig config) => SetIndicator(config, Update.Types.Action.StateUpdated);

        public Task RemoveIndicator(string pluginId)
        {
            if (_indicators.Remove(pluginId, out var config))
                Notify(new PluginModelUpdate { Id = pluginId, Action = Update.Types.Action.StateCleared, Plugin = new PluginModelInfo { InstanceId = pluginId, Config = config } });
            return Task.CompletedTask;
        }

        public ValueTask DisposeAsync()
        {
            _observers.Clear();
            _indicators.Clear();
            return ValueTask.CompletedTask;
        }

        private Task SetIndicator(PluginConfig config, Update.Types.Action action)
        {
            _indicators[config.InstanceId] = config;
            Notify(new PluginModelUpdate { Id = config.InstanceId, Action = action, Plugin = new PluginModelInfo { InstanceId = config.InstanceId, Config = config } });
            return Task.CompletedTask;
        }

        private void Notify(PluginModelUpdate update)
        {
            foreach (var observer in _observers.ToArray())
                observer.OnUpdate(update);
        }
    }
}
