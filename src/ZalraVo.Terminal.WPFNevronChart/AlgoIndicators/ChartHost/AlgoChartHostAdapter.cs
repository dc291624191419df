/*
 * Adapts a chart host proxy to the terminal chart. Chart parameter and indicator commands are
 * forwarded to the proxy. As the proxy's observer, the adapter keeps one AlgoPluginOutputModel per
 * plugin id. Lifecycle updates (set, updated, cleared) edit that dictionary and raise
 * AlgoPluginOutputModelUpdated with a copy of the model, run through the dispatcher sync context.
 * Output series and drawable updates go to the matching model without raising an event. Unknown
 * ids are ignored, and each observer callback logs exceptions instead of passing them back to the
 * proxy. Disposal stops the proxy first and then raises one RemoveAll event.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalraVo.Algo.Domain;
using ZalraVo.Algo.IndicatorHost;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Logger;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.ChartHost
{
    internal class AlgoChartHostAdapter : IAlgoChartHost, IChartHostObserver
    {
        private readonly ChartHostProxy _chartHostProxy;
        private readonly ISyncContext _dispatcherSyncContext;
        private readonly Dictionary<string, AlgoPluginOutputModel> _indicators = new();

        public event AlgoPluginOutputModelUpdatedHandler AlgoPluginOutputModelUpdated;

        public AlgoChartParams ChartParams { get; }

        internal AlgoChartHostAdapter(ChartHostProxy chartHostProxy, AlgoChartParams chartParams, ISyncContext dispatcherSyncContext)
        {
            _chartHostProxy = chartHostProxy;
            ChartParams = chartParams;
            _dispatcherSyncContext = dispatcherSyncContext;

            _chartHostProxy.AddObserver(this);
        }

        public async ValueTask DisposeAsync()
        {
            // If disposing the proxy throws, the exception is logged and the RemoveAll event is
            // not raised.
            try
            {
                // The host is stopped first, so no model update can arrive after the RemoveAll below.
                await _chartHostProxy.DisposeAsync();

                // notify the state is disposed
                var args = new ItemUpdatedEventArgs<AlgoPluginOutputModel>(UpdateAction.RemoveAll, default);
                EnqueueEvent(() => AlgoPluginOutputModelUpdated?.Invoke(args), nameof(AlgoPluginOutputModelUpdated));
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.ChartUI, $"Error disposing {nameof(AlgoChartHostAdapter)}: {ex}");
            }
        }

        public Task ChangeBoundaries(int barsCount)
        {
            // The local parameters are updated before the proxy call, so they hold the new count
            // even if the returned task later fails.
            ChartParams.UpdateBarsCount(barsCount);
            return _chartHostProxy.ChangeBoundaries(barsCount);
        }

        public Task ChangePeriod(BarPeriod period)
        {
            ChartParams.UpdatePeriod(period);
            return _chartHostProxy.ChangeTimeframe(period.ToAlgo());
        }

        public Task AddIndicatorAsync(AlgoPluginConfig config)
        {
            return _chartHostProxy.AddIndicator(config.ToAlgo());
        }

        public Task UpdateIndicatorAsync(AlgoPluginConfig config)
        {
            return _chartHostProxy.UpdateIndicator(config.ToAlgo());
        }

        public Task RemoveIndicatorAsync(string indicatorId)
        {
            return _chartHostProxy.RemoveIndicator(indicatorId);
        }

        void IChartHostObserver.OnUpdate(PluginModelUpdate update)
        {
            try
            {
                switch (update.Action)
                {
                    // Add throws on a duplicate id. The catch below logs it and no Add event is
                    // raised.
                    case Update.Types.Action.StateSetted:
                        // The model is filled before it is stored. If Update rejects the info
                        // (wrong id, or missing config or descriptor), the empty model is still
                        // added and announced.
                        var info = new AlgoPluginOutputModel(update.Id);
                        info.Update(update.Plugin);
                        _indicators.Add(update.Id, info);

                        // Subscribers get a copy with its own dictionary. It still shares the
                        // output proxies and drawables, so a later descriptor change does not
                        // rewrite the outputs a subscriber already holds.
                        var createArgs = new ItemUpdatedEventArgs<AlgoPluginOutputModel>(UpdateAction.Add, info.Copy());
                        EnqueueEvent(() => AlgoPluginOutputModelUpdated?.Invoke(createArgs), nameof(AlgoPluginOutputModelUpdated));
                        break;

                    case Update.Types.Action.StateUpdated:
                        // Updates for an id that was never set, or that was already cleared, are
                        // ignored.
                        if (!_indicators.TryGetValue(update.Id, out var existingInfo))
                            break;

                        // Change is raised only when Update reports that the descriptor or the
                        // config differs from the stored info.
                        if (existingInfo.Update(update.Plugin))
                        {
                        	var updateArgs = new ItemUpdatedEventArgs<AlgoPluginOutputModel>(UpdateAction.Change, existingInfo.Copy());
                            EnqueueEvent(() => AlgoPluginOutputModelUpdated?.Invoke(updateArgs), nameof(AlgoPluginOutputModelUpdated));
                        }
                        break;

                    case Update.Types.Action.StateCleared:
                        if (!_indicators.TryGetValue(update.Id, out var existingInfoToRemove))
                            break;

                        _indicators.Remove(update.Id);

                        // The removed model is copied before it is announced, so subscribers can
                        // still match it by Id.
                        var removeArgs = new ItemUpdatedEventArgs<AlgoPluginOutputModel>(UpdateAction.Remove, existingInfoToRemove.Copy());
                        EnqueueEvent(() => AlgoPluginOutputModelUpdated?.Invoke(removeArgs), nameof(AlgoPluginOutputModelUpdated));
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.ChartUI, $"Error updating plugin model: {ex}");
            }
        }

        /// <summary>
        /// Plugin state updates are accepted and discarded.
        /// </summary>
        void IChartHostObserver.OnStateUpdate(PluginStateUpdate update)
        {
        }

        void IChartHostObserver.OnOutputUpdate(string pluginId, OutputSeriesUpdate update)
        {
            try
            {
                if (!_indicators.TryGetValue(pluginId, out var info))
                    return;

                // Output data is queued on the model's series proxies and no event is raised;
                // readers pull it with TakePendingUpdates.
                info.OnOutputUpdate(update);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.ChartUI, $"Error updating plugin output: {ex}");
            }
        }

        void IChartHostObserver.OnDrawableUpdate(string pluginId, DrawableCollectionUpdate update)
        {
            try
            {
                if (!_indicators.TryGetValue(pluginId, out var info))
                    return;

                info.OnDrawableUpdate(update);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.ChartUI, $"Error updating plugin drawable objects: {ex}");
            }
        }

        /// <summary>
        /// Runs the action through the dispatcher context. Exceptions thrown by event handlers are
        /// logged as errors inside the callback. A failure of Send itself is logged only at debug
        /// level, and that event is lost.
        /// </summary>
        private void EnqueueEvent(Action action, string eventName)
        {
            try
            {
                _dispatcherSyncContext.Send(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        LoggerClass.Instance.Error(LogSource.ChartUI, $"Error processing event '{eventName}': {ex}");
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.ChartUI, $"Failed to enqueue event '{eventName}' to processor: " + ex.Message);
            }
        }
    }
}
