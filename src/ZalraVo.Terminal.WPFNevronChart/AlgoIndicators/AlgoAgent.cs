/*
 * A single process-wide agent connects the trading controller to the algo indicator engine. Init
 * builds the package storage, the feed provider and the account provider. It then subscribes them
 * and a state watcher to controller events. The watcher raises start and stop events as the feed
 * and trade state changes, and these reset, resubscribe or cancel the providers. Charts call the
 * agent for plugin lookups, unique indicator ids, pooled task queue processors and chart hosts,
 * all built over the shared storage and feed provider. DeinitAsync removes the same subscriptions
 * and disposes the providers, so it only has work after Init.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZalraVo.Algo.IndicatorHost;
using ZalraVo.Algo.Package;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.AlgoCommon.Infrastracture;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.ChartHost;
using ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.Providers;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators
{
    /// <summary>
    /// The terminal's indicator side of the algo engine: the local package storage, the feed and
    /// account providers the chart hosts read, and the ids of the indicators on the charts.
    /// Started once by the main window; the providers follow the trading connection.
    /// </summary>
    public class AlgoAgent
    {
        /// <summary>
        /// The private constructor makes this the only instance, so every chart shares one storage,
        /// one pair of providers and one id registry.
        /// </summary>
        public static AlgoAgent Instance { get; } = new AlgoAgent();

        private readonly IndicatorIdProvider _idProvider = new IndicatorIdProvider();
        /// <summary>
        /// Holds processors that closed charts handed back; as a stack, the most recently returned
        /// one is reused first. Access is guarded by locking on the stack itself.
        /// </summary>
        private readonly Stack<TaskQueueProcessor> _taskQueueProcessors = new Stack<TaskQueueProcessor>();
        private readonly FeedTradeStateWatcher _stateWatcher = new FeedTradeStateWatcher();
        /// <summary>
        /// Stays null until Init; CreateAlgoChartHostAsync then falls back to a new context.
        /// </summary>
        private DispatcherSyncContext _syncContext;
        private IController _controller;
        private AlgoFeedProvider _feedProvider;
        private AlgoAccountInfoProvider _accountInfoProvider;
        /// <summary>
        /// An adapter over _pkgStorage that uses the dispatcher context; chart host proxies get the
        /// raw _pkgStorage instead.
        /// </summary>
        private AlgoPackageStorageAdapter _packageStorage;
        private PackageStorage _pkgStorage;

        public event AlgoAlertsUpdateEventHandler AlgoAlertsUpdateEvent;

        public IAlgoPackageStorage PackageStorage => _packageStorage;

        public AlgoMappingCollectionInfo Mappings { get; private set; }

        /// <summary>
        /// Names of the secondary reductions a bar-to-double mapping offers, e.g. "Close".
        /// </summary>
        public IEnumerable<string> BarToDoubleReductions
            => Mappings?.BarToDoubleMappings?.Select(m => IndicatorExtensions.GetSecondaryReductionName(m.DisplayName)).Distinct() ?? Enumerable.Empty<string>();

        private AlgoAgent()
        {
        }

        /// <summary>
        /// Runs synchronously and logs exceptions instead of rethrowing them. A failure partway
        /// leaves the later fields null and the later subscriptions unmade, and the null-checking
        /// lookups then return empty results.
        /// </summary>
        public Task Init(IController controller)
        {
            try
            {
                _controller = controller;
                _syncContext = new DispatcherSyncContext();
                _pkgStorage = new PackageStorage();
                _packageStorage = new AlgoPackageStorageAdapter(_pkgStorage, _syncContext);
                // Converted once at Init; later changes to the storage's mappings are not re-read
                // here.
                Mappings = _pkgStorage.Mappings.ToTerminal();

                _feedProvider = new AlgoFeedProvider(controller);
                _accountInfoProvider = new AlgoAccountInfoProvider(controller);

                // The watcher's start and stop handlers are hooked before the controller feeds it,
                // so the first transition it detects already reaches the providers.
                _stateWatcher.StartEvent += OnFeedTradeStart;
                _stateWatcher.StopEvent += OnFeedTradeStop;

                controller.SubscribeOnConnectionStatusUpdate(OnConnectionStatusUpdate);
                controller.SubscribeOnSymbolsUpdate(OnSymbolsUpdate);
                controller.SubscribeOnQuoteSubscriptionRestoredEvent(_stateWatcher.OnQuoteSubscriptionRestored);
                controller.SubscribeOnAccountInfo(_stateWatcher.OnAccountInfoArrived);
                controller.SubscribeOnBalanceNotification(_accountInfoProvider.OnBalanceNotification);
                controller.SubscribeOnExecutionReport(_accountInfoProvider.OnExecutionReport);
                controller.SubscribeOnNetPositionsReport(_accountInfoProvider.OnNetPositionsReport);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoAdapter, "Failed to init {0}: {1}", nameof(AlgoAgent), ex);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Clearing _controller first makes a repeated call, or a call before Init, return at once.
        /// Exceptions are logged, not rethrown.
        /// </summary>
        public Task DeinitAsync()
        {
            var controller = _controller;
            if (controller == null)
                return Task.CompletedTask;
            _controller = null;

            try
            {
                controller.UnsubscribeOnConnectionStatusUpdate(OnConnectionStatusUpdate);
                controller.UnsubscribeOnSymbolsUpdate(OnSymbolsUpdate);
                controller.UnsubscribeOnQuoteSubscriptionRestoredEvent(_stateWatcher.OnQuoteSubscriptionRestored);
                controller.UnsubscribeOnAccountInfo(_stateWatcher.OnAccountInfoArrived);
                controller.UnsubscribeOnBalanceNotification(_accountInfoProvider.OnBalanceNotification);
                controller.UnsubscribeOnExecutionReport(_accountInfoProvider.OnExecutionReport);
                controller.UnsubscribeOnNetPositionsReport(_accountInfoProvider.OnNetPositionsReport);

                _stateWatcher.StartEvent -= OnFeedTradeStart;
                _stateWatcher.StopEvent -= OnFeedTradeStop;

                _feedProvider.Dispose();
                _accountInfoProvider.Dispose();
                _packageStorage.Dispose();
                _idProvider.Reset();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoAdapter, "Failed to deinit {0}: {1}", nameof(AlgoAgent), ex);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Before Init, the empty dictionary yields an empty category set instead of throwing.
        /// </summary>
        public IndicatorsByCategory GetIndicatorsByCategory()
            => new IndicatorsByCategory(_packageStorage?.Plugins ?? new Dictionary<AlgoPluginKey, AlgoPluginInfo>());

        public AlgoPluginInfo GetPluginInfo(AlgoPluginKey pluginKey)
        {
            if (pluginKey == null || _packageStorage == null)
                return null;
            return _packageStorage.Plugins.GetValueOrDefault(pluginKey);
        }

        /// <summary>
        /// Finds an indicator by the name charts saved it with ("Category/DisplayName").
        /// </summary>
        public AlgoPluginKey GetPluginKeyByName(string indicatorName)
        {
            if (string.IsNullOrEmpty(indicatorName) || _packageStorage == null)
                return null;
            // A linear scan that skips non-indicator plugins and compares the older
            // "Category/DisplayName" form. The first match wins, and null is returned when nothing
            // matches.
            return _packageStorage.Plugins.Values
                .FirstOrDefault(p => p.Descriptor?.Type == AlgoPluginType.Indicator && IndicatorExtensions.GetOldDisplayName(p.Descriptor) == indicatorName)?.Key;
        }

        public void RegisterUniquePluginId(string defaultId, string pluginName, out string uniqueId)
            => _idProvider.RegisterUniqueId(defaultId, pluginName, out uniqueId);

        public void UnregisterPluginId(string pluginId) => _idProvider.UnregisterId(pluginId);

        /// <summary>
        /// Processors are reused: a chart returns its processor when it closes.
        /// </summary>
        public TaskQueueProcessor GetTaskQueueProcessor()
        {
            // The lock lets charts take and return processors concurrently; an empty pool creates
            // a new processor instead.
            lock (_taskQueueProcessors)
                return _taskQueueProcessors.Count > 0 ? _taskQueueProcessors.Pop() : new TaskQueueProcessor();
        }

        public void ReturnTaskQueueProcessor(TaskQueueProcessor taskQueueProcessor)
        {
            if (taskQueueProcessor == null)
                return;
            lock (_taskQueueProcessors)
                _taskQueueProcessors.Push(taskQueueProcessor);
        }

        public async Task<IAlgoChartHost> CreateAlgoChartHostAsync(AlgoChartParams chartParams)
        {
            // The feed provider fills two constructor roles. Before Init, both it and _pkgStorage
            // are null.
            var proxy = new ChartHostProxy(_pkgStorage, _feedProvider, _feedProvider);
            await proxy.ChangeTimeframe(chartParams.Period.ToAlgo());
            await proxy.ChangeBoundaries(chartParams.BarsCount);
            return new AlgoChartHostAdapter(proxy, chartParams, _syncContext ?? new DispatcherSyncContext());
        }

        /// <summary>
        /// The null-conditional call makes this a no-op before Init.
        /// </summary>
        public void UpdateBarsCacheSource(CacheItemsArray<EasyPairBar> source, AlgoChartParams? prevChartParams, AlgoChartParams chartParams)
            => _feedProvider?.UpdateBarsCacheSource(source, prevChartParams, chartParams);

        public void RemoveBarsCacheSource(CacheItemsArray<EasyPairBar> source, AlgoChartParams chartParams)
            => _feedProvider?.RemoveBarsCacheSource(source, chartParams);

        private void OnConnectionStatusUpdate(object sender, ConnectionStatusEventArgs e)
            => _stateWatcher.OnConnectionStatusUpdated(e.EventSource, e.State);

        private void OnSymbolsUpdate(SymbolListReport symbolsListReport)
        {
            // The feed provider gets the symbols before the watcher hears about them, so a start
            // triggered by that notification finds the symbols already loaded.
            _feedProvider.OnSymbolsUpdate(symbolsListReport);
            _stateWatcher.OnSymbolsArrived();
        }

        private Task OnFeedTradeStart(object sender, CancellationToken cancelToken)
        {
            // Caches are cleared before the feed is marked up and subscriptions are restored, so
            // restored data fills empty caches rather than stale ones.
            _feedProvider.ResetCache();
            _accountInfoProvider.ResetCache();
            _feedProvider.SetStatus(true);
            _feedProvider.RestoreSubscription();
            return Task.CompletedTask;
        }

        private Task OnFeedTradeStop(object sender, CancellationToken cancelToken)
        {
            // A stop only marks the feed down and drops subscriptions; the caches remain until the
            // next start resets them.
            _feedProvider.SetStatus(false);
            _feedProvider.CancelSubscription();
            return Task.CompletedTask;
        }
    }
}
