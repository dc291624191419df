/*
 * Keeps a chart's list of algo indicators and mirrors it into an algo chart host that runs them.
 * Changes to the list and to `_currentParams` happen at once under `_inicatorsLocker`. Host work
 * goes to a task queue processor borrowed from `AlgoAgent`: adding, updating or removing
 * indicators, and rebuilding or disposing the host. `_algoChartHost` and `_runningIndicators` are
 * only read or written inside those queued tasks. Events from each indicator and output updates
 * from the host come back through private handlers, and a set of window-id methods renumbers,
 * swaps or drops the chart windows that indicators draw into.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.WPFNevronChart.AlgoIndicators;
using ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.ChartHost;
using ZalraVo.Terminal.WPFNevronChart.Extensions;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    /// <summary>
    /// Enumeration, `Count` and the indexer all take `_inicatorsLocker`, so callers see a
    /// consistent list even while indicators are added or removed on other threads.
    /// </summary>
    public class AlgoIndicatorsModel : IEnumerable<AlgoIndicator>
    {
        /// <summary>
        /// Borrowed from `AlgoAgent` in the constructor and handed back by `Clear(true)`. After
        /// that it is null, and every later enqueue is dropped.
        /// </summary>
        private TaskQueueProcessor _taskQueueProcessor;
        /// <summary>
        /// The indicators the chart knows about, including ones hidden for the current period. Only
        /// the visible ones are sent to the host.
        /// </summary>
        private List<AlgoIndicator> _indicators;
        private readonly object _inicatorsLocker = new object();
        /// <summary>
        /// Instance ids that the current host has accepted through `AddIndicatorAsync`. It is
        /// cleared whenever the host is disposed. It decides whether a later change becomes an
        /// update or an add, and whether a removal reaches the host at all.
        /// </summary>
        private readonly HashSet<string> _runningIndicators = new HashSet<string>();

        private IAlgoChartHost _algoChartHost;
        /// <summary>
        /// The params from the latest `UpdateIndicators` call. `Add`, `Update` and `UpdateOutputs`
        /// read it to build configs and pick the bar period.
        /// </summary>
        private AlgoChartParams _currentParams;

        /// <summary>
        /// The first five events re-raise the matching events of every subscribed indicator.
        /// `IndicatorsRestarted` is raised from the queued task of `UpdateIndicators`.
        /// </summary>
        public event SeriesDataUpdatedHandler SeriesDataUpdated;
        public event ObjectsUpdatedEventHandler DrawableObjectsUpdated;
        public event StringListHandler IndicatorAlertActivatedEvent;
        public event ChartIndicatorWindowIdEventHandler IndicatorLineWindowIdChangedEvent;
        public event AddIndicatorWindowEventHandler AddIndicatorWindowEvent;
        public event Action IndicatorsRestarted;

        public AlgoIndicatorsModel()
        {
            _indicators = new List<AlgoIndicator>();
            // The processor is shared through `AlgoAgent`, so it must be returned with
            // `Clear(true)` once this model is no longer used.
            _taskQueueProcessor = AlgoAgent.Instance.GetTaskQueueProcessor();
        }

        /// <summary>
        /// Stores the new params and queues a task that brings the host in line with them. When
        /// only the bar count or only the period changed, the host is adjusted in place. Otherwise,
        /// or when forced, the host is rebuilt.
        /// </summary>
        public void UpdateIndicators(AlgoChartParams chartParams, bool isForceRestart)
        {
            lock (_inicatorsLocker)
            {
                _currentParams = chartParams;

                // Configs are built now, under the lock, from the indicators visible for the new
                // period. The queued task therefore works on this snapshot, even if the list
                // changes before it runs.
                var indicatorConfigs = _indicators?
                .Where(ind => ind.IsVisibleByPeriodicity(chartParams.Period))
                .Select(ind => ind.CreateAlgoPluginConfig(chartParams.Symbol, chartParams.Period, chartParams.PriceType))
                .ToArray();

                EnqueueTaskSafe(async () =>
                {
                    try
                    {
                        // With equal params and no force, the task returns before
                        // `IndicatorsRestarted`, so listeners get no event when nothing changed.
                        if (!isForceRestart && _algoChartHost != null && _algoChartHost.ChartParams == chartParams)
                            return; // No changes detected

                        var restart = true;
                        if (!isForceRestart)
                        {
                            // A missing host can only be rebuilt. A host whose params differ in
                            // more than bar count alone or period alone falls through with restart
                            // still true, so it is also rebuilt.
                            if (_algoChartHost == null)
                            {
                                restart = true;
                            }
                            else if (_algoChartHost.ChartParams.IsOnlyBarsCountDiffers(chartParams))
                            {
                                // Keeps the running indicators and only moves the host's bar
                                // range, so `_runningIndicators` stays valid.
                                await _algoChartHost.ChangeBoundaries(chartParams.BarsCount);
                                restart = false;
                            }
                            else if (_algoChartHost.ChartParams.IsOnlyPeriodDiffers(chartParams))
                            {
                                await _algoChartHost.ChangePeriod(chartParams.Period);
                                restart = false;
                            }
                        }

                        if (restart)
                        {
                            if (_algoChartHost != null)
                            {
                                // The old host is disposed and unsubscribed before the new one is
                                // created, and the running set is cleared with it. Output events
                                // from the old host then stop reaching this model.
                                await _algoChartHost.DisposeAsync();
                                UnsubscribeChartHost(_algoChartHost);
                                _algoChartHost = null;
                                _runningIndicators.Clear();
                            }

                            _algoChartHost = await AlgoAgent.Instance.CreateAlgoChartHostAsync(chartParams);
                            SubscribeChartHost(_algoChartHost);

                            // `indicatorConfigs` is null only if `_indicators` was null when the
                            // snapshot was taken.
                            if (indicatorConfigs != null)
                            {
                                foreach (var indicatorConfig in indicatorConfigs)
                                {
                                    // Each indicator is added on its own. One that fails is logged
                                    // and left out of `_runningIndicators`, so a later `Update`
                                    // for it will try `AddIndicatorAsync` again instead of
                                    // `UpdateIndicatorAsync`.
                                    try
                                    {
                                        await _algoChartHost.AddIndicatorAsync(indicatorConfig);
                                        _runningIndicators.Add(indicatorConfig.InstanceId);
                                    }
                                    catch (Exception ex)
                                    {
                                        LoggerClass.Instance.Error(LogSource.ChartWindow, $"Error adding indicator with Id = {indicatorConfig?.InstanceId} (while updating indicators): {ex}");
                                    }
                                }
                            }
                        }

                        // Raised after either a rebuild or an in-place bar count or period change.
                        IndicatorsRestarted?.Invoke();
                    }
                    catch (Exception ex)
                    {
                        LoggerClass.Instance.Error(LogSource.ChartWindow, $"Error updating indicators ({chartParams.ToString()}): {ex}");
                    }
                });
            }
        }

        /// <summary>
        /// Disposes the host but keeps the indicator list and subscriptions. Because
        /// `_algoChartHost` becomes null, the next `UpdateIndicators` builds a fresh host, even
        /// without a force.
        /// </summary>
        public void StopIndicators()
        {
            lock (_inicatorsLocker)
            {
                EnqueueTaskSafe(async () =>
                {
                    try
                    {
                        if (_algoChartHost != null)
                        {
                            await _algoChartHost.DisposeAsync();
                            UnsubscribeChartHost(_algoChartHost);
                            _algoChartHost = null;
                            _runningIndicators.Clear();
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerClass.Instance.Error(LogSource.ChartWindow, $"Error stopping indicators: {ex}");
                    }
                });
            }
        }

        /// <summary>
        /// Pushes new chart data to every indicator using the period of the latest params.
        /// </summary>
        public void UpdateOutputs(StockChartDataModel stockChartDataModel)
        {
            // An exception is logged, not thrown. It ends the loop, so the indicators after the
            // failing one get no update in that call.
            try
            {
                lock (_inicatorsLocker)
                {
                    var barPeriod = _currentParams.Period;
                    foreach (var indicator in _indicators)
                    {

                        indicator.UpdateOutputs(barPeriod, stockChartDataModel);
                    }

                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.ChartWindow, $"Failed to update indicator outputs: {ex}");
            }
        }

        /// <summary>
        /// Joins the titles of all indicators drawn in the given window, separated by "; ". It
        /// returns an empty string when none match.
        /// </summary>
        public string GetTiteleByWindowsId(int windowId)
        {
            lock (_inicatorsLocker)
            {
                var sb = new StringBuilder();

                foreach (var indicator in _indicators)
                {
                    using (indicator.GetReadLock())
                    {
                        // An indicator matches by its output lines when it has new outputs,
                        // otherwise by its own `WindowId`. A drawable object mapped to the window
                        // matches in either case. For example, two matching indicators give
                        // "first; second".
                        if ((indicator.HasNewOutputs ? indicator.OutputLines.Any(l => l.WindowId == windowId) : indicator.WindowId == windowId)
                            || indicator.DrawableObjects.HasMappingToWindowId(windowId))
                        {
                            if (sb.Length > 0)
                                sb.Append("; ");
                            indicator.AppendTitle(sb);
                        }
                    }
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// A null indicator is ignored. The indicator is always stored and subscribed, but it is
        /// queued to the host only if it is visible for the current period. A hidden one waits
        /// until a later `UpdateIndicators` or `Update` makes it visible.
        /// </summary>
        public void Add(AlgoIndicator indicator)
        {
            if (indicator == null)
                return;

            lock (_inicatorsLocker)
            {
                if (_indicators == null)
                    _indicators = new List<AlgoIndicator>();

                SubscribeIndicator(indicator);
                _indicators.Add(indicator);
                if (indicator.IsVisibleByPeriodicity(_currentParams.Period))
                {
                    var indicatorConfig = indicator.CreateAlgoPluginConfig(_currentParams.Symbol, _currentParams.Period, _currentParams.PriceType);
                    EnqueueAddIndicatorTask(indicatorConfig);
                }
            }
        }

        /// <summary>
        /// Only indicators already in the list are handled. A visible one is updated on the host,
        /// or added there if the host is not running it. A hidden one is removed from the host but
        /// stays in the list.
        /// </summary>
        public void Update(AlgoIndicator indicator)
        {
            if (indicator == null)
                return;

            lock (_inicatorsLocker)
            {
                if (_indicators == null)
                    _indicators = new List<AlgoIndicator>();

                if (_indicators.Contains(indicator))
                {
                    if (indicator.IsVisibleByPeriodicity(_currentParams.Period))
                    {
                        var indicatorConfig = indicator.CreateAlgoPluginConfig(_currentParams.Symbol, _currentParams.Period, _currentParams.PriceType);
                        EnqueueUpdateIndicatorTask(indicatorConfig);
                    }
                    else
                    {
                        EnqueueRemoveIndicatorTask(indicator.IndGuid);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the indicator was in the list, and only then queues its removal
        /// from the host. Unlike `Clear` and `RemoveAllByWindowId`, it does not queue disposal of
        /// the indicator.
        /// </summary>
        public bool Remove(AlgoIndicator indicator)
        {
            if (indicator == null) return false;

            lock (_inicatorsLocker)
            {
                bool res;
                if (_indicators == null)
                {
                    _indicators = new List<AlgoIndicator>();
                    res = false;
                }
                else
                {
                    // Handlers are detached before the membership check, so they are detached even
                    // when the indicator was not in the list.
                    UnsubscribeIndicator(indicator);
                    res = _indicators.Remove(indicator);
                }
                if (res)
                {
                    EnqueueRemoveIndicatorTask(indicator.IndGuid);
                }
                return res;
            }
        }

        /// <summary>
        /// Empties the list, disposes the host, then disposes each removed indicator, all through
        /// queued tasks in that order. With `disposing` set, it also returns the task queue
        /// processor.
        /// </summary>
        public void Clear(bool disposing = false)
        {
            lock (_inicatorsLocker)
            {
                if (_indicators == null)
                    _indicators = new List<AlgoIndicator>();

                // The copy keeps the removed indicators so their disposal can be queued after the
                // list is already empty.
                var tmpIndicators = new List<AlgoIndicator>(_indicators);

                // Removing from the end keeps the remaining indices valid while items are taken
                // out.
                for (int i = _indicators.Count - 1; i >= 0; i--)
                {
                    var indicator = _indicators[i];
                    _indicators.RemoveAt(i);
                    UnsubscribeIndicator(indicator);
                }

                EnqueueTaskSafe(async () =>
                {
                    try
                    {
                        if (_algoChartHost != null)
                        {
                            await _algoChartHost.DisposeAsync();
                            UnsubscribeChartHost(_algoChartHost);
                            _algoChartHost = null;
                            _runningIndicators.Clear();
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerClass.Instance.Error(LogSource.ChartWindow, $"Error disposing chart host: {ex}");
                    }
                });

                foreach (var indicator in tmpIndicators)
                    EnqueueDisposeIndicatorTask(indicator);

                if (disposing)
                {
                    // Nulling the field makes `EnqueueTaskSafe` a no-op from here on, since it
                    // enqueues through `?.`.
                    AlgoAgent.Instance.ReturnTaskQueueProcessor(_taskQueueProcessor);
                    _taskQueueProcessor = null;
                }
            }
        }

        public int Count
        {
            get
            {
                lock (_inicatorsLocker)
                {
                    return _indicators.Count;
                }
            }
        }

        /// <summary>
        /// An index out of range returns null instead of throwing.
        /// </summary>
        public AlgoIndicator this[int index]
        {
            get
            {
                lock (_inicatorsLocker)
                {
                    if (index >= 0 && index < _indicators.Count)
                    {
                        return _indicators[index];
                    }
                }
                return null;
            }
        }

        public IEnumerator<AlgoIndicator> GetEnumerator()
        {
            lock (_inicatorsLocker)
            {
                // The enumerator walks a copy taken under the lock, so iterating the list while
                // another thread changes it does not throw.
                return _indicators.ToList().GetEnumerator();
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void SubscribeIndicator(AlgoIndicator indicator)
        {
            indicator.SeriesDataUpdated += IndicatorOnSeriesDataUpdated;
            indicator.DrawableObjectsUpdated += IndicatorOnDrawableObjectsUpdated;
            indicator.IndicatorAlertActivatedEvent += OnIndicatorAlertActivated;
            indicator.IndicatorLineWindowIdChangedEvent += OnIndicatorLineWindowIdChanged;
            indicator.AddIndicatorWindowEvent += OnAddIndicatorWindowEvent;
        }

        private void UnsubscribeIndicator(AlgoIndicator indicator)
        {
            indicator.SeriesDataUpdated -= IndicatorOnSeriesDataUpdated;
            indicator.DrawableObjectsUpdated -= IndicatorOnDrawableObjectsUpdated;
            indicator.IndicatorAlertActivatedEvent -= OnIndicatorAlertActivated;
            indicator.IndicatorLineWindowIdChangedEvent -= OnIndicatorLineWindowIdChanged;
            indicator.AddIndicatorWindowEvent -= OnAddIndicatorWindowEvent;
        }

        private void IndicatorOnSeriesDataUpdated(string seriesName)
        {
            SeriesDataUpdated?.Invoke(seriesName);
        }

        private void IndicatorOnDrawableObjectsUpdated()
        {
            DrawableObjectsUpdated?.Invoke();
        }

        private void OnIndicatorAlertActivated(string triggeredAlerts)
        {
            // `StringSplitOptions.None` keeps empty entries. For example, "a" + NewLine + "b" +
            // NewLine yields three items, the last one empty.
            var tokens = triggeredAlerts.Split(new[] { Environment.NewLine }, StringSplitOptions.None).ToList();
            IndicatorAlertActivatedEvent?.Invoke(tokens);
        }

        private void OnIndicatorLineWindowIdChanged(ChartIndicatorWindowIdEventArgs e)
        {
            IndicatorLineWindowIdChangedEvent?.Invoke(e);
        }

        private void OnAddIndicatorWindowEvent(AddIndicatorWindowEventArgs e)
        {
            AddIndicatorWindowEvent?.Invoke(e);
        }

        /// <summary>
        /// Subscribed when a host is created in `UpdateIndicators`, and unsubscribed wherever that
        /// host is disposed.
        /// </summary>
        private void SubscribeChartHost(IAlgoChartHost chartHost)
        {
            chartHost.AlgoPluginOutputModelUpdated += OnChartHostAlgoPluginOutputModelUpdated;
        }

        private void UnsubscribeChartHost(IAlgoChartHost chartHost)
        {
            chartHost.AlgoPluginOutputModelUpdated -= OnChartHostAlgoPluginOutputModelUpdated;
        }

        /// <summary>
        /// Host output changes are routed to the indicator whose IndGuid equals the output model
        /// Id. Models with no matching indicator are ignored. RemoveAll needs no Value.
        /// </summary>
        private void OnChartHostAlgoPluginOutputModelUpdated(ItemUpdatedEventArgs<AlgoPluginOutputModel> e)
        {
            switch (e.Action)
            {
                case UpdateAction.Add:
                case UpdateAction.Change:
                    if (e.Value == null)
                        return;

                    lock (_inicatorsLocker)
                    {
                        // The output model is matched by `IndGuid`. If several indicators share
                        // it, only the first gets the update.
                        var indicator = _indicators.FirstOrDefault(ind => ind.IndGuid == e.Value.Id);
                        indicator?.UpdateOutputModel(e.Value);
                    }
                    break;
                case UpdateAction.Remove:
                    if (e.Value == null)
                        return;

                    lock (_inicatorsLocker)
                    {
                        var indicator = _indicators.FirstOrDefault(ind => ind.IndGuid == e.Value.Id);
                        indicator?.ResetOutputModel();
                    }
                    break;
                // Resets the output model of every indicator in the list, whatever its id.
                case UpdateAction.RemoveAll:
                    lock (_inicatorsLocker)
                    {
                        foreach (var indicator in _indicators)
                            indicator.ResetOutputModel();
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns null when no indicator has the given guid.
        /// </summary>
        public AlgoIndicator GetByGuid(string indicatorGuid)
        {
            lock (_inicatorsLocker)
            {
                return _indicators.FirstOrDefault(ind => ind.IndGuid == indicatorGuid);
            }
        }

        /// <summary>
        /// Returns true as soon as one indicator uses the window. With new outputs, only lines of a
        /// type other than `None` count.
        /// </summary>
        public bool IfAnyIndicatorHasWindowId(int windowId)
        {
            lock (_inicatorsLocker)
            {
                foreach (var indicator in _indicators)
                {
                    using (indicator.GetReadLock())
                    {
                        // The ternary binds first, so the drawable-object check applies only to
                        // indicators without new outputs. An indicator with new outputs but no
                        // matching lines is not counted here, even if its drawable objects map to
                        // the window.
                        if (indicator.HasNewOutputs ?
                            indicator.OutputLines.Any(line => line.WindowId == windowId && line.Type != IndicatorLineTypes.None) :
                            indicator.WindowId == windowId || indicator.DrawableObjects.HasMappingToWindowId(windowId))
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Like `IfAnyIndicatorHasWindowId`, but indicators hidden for `barPeriod` are skipped, and
        /// output lines of any type count.
        /// </summary>
        public bool IfAnyVisibleIndicatorHasWindowId(int windowId, BarPeriod barPeriod)
        {
            lock (_inicatorsLocker)
            {
                foreach (var indicator in _indicators)
                {
                    using (indicator.GetReadLock())
                    {
                        if (!indicator.IsVisibleByPeriodicity(barPeriod))
                            continue;

                        if (indicator.HasNewOutputs ?
                            indicator.OutputLines.Any(line => line.WindowId == windowId) :
                            indicator.WindowId == windowId || indicator.DrawableObjects.HasMappingToWindowId(windowId))
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Detaches a closed window from every indicator and deletes the indicators left with
        /// nothing to show. The list is walked backwards so that removing item i does not skip the
        /// next one.
        /// </summary>
        public void RemoveAllByWindowId(int windowId)
        {
            lock (_inicatorsLocker)
            {
                for (var i = _indicators.Count - 1; i >= 0; i--)
                {
                    var indicator = _indicators[i];
                    using (indicator.GetWriteLock())
                    {
                        // Levels in the window are removed outright rather than relabeled, and
                        // only for indicators with new levels.
                        if (indicator.HasNewLevels)
                        {
                            for (var j = indicator.Levels.Count - 1; j >= 0; j--)
                            {
                                var level = indicator.Levels[j];
                                if (level.WindowId != null && level.WindowId == windowId)
                                {
                                    indicator.Levels.Remove(level);
                                }
                            }
                        }

                        var del = false;
                        // The first branch covers indicators whose output lines or drawable
                        // objects use the window. Their matching lines are relabeled to
                        // `RemovedWindowId` and their drawable mappings to -2.
                        if ((indicator.HasNewOutputs && indicator.OutputLines.Any(line => line.WindowId == windowId)) ||
                            indicator.DrawableObjects.HasMappingToWindowId(windowId))
                        {
                            if(indicator.OutputLines != null)
                            {
                                foreach(var line in indicator.OutputLines)
                                {
                                    if (line.WindowId != null && line.WindowId == windowId)
                                    {
                                        line.WindowId = WindowIdConstants.RemovedWindowId;
                                    }
                                }
                            }
                            indicator.DrawableObjects.ReplaceIndicatorWindowsId(windowId, -2);
                            // The indicator is deleted only if none of its output lines still
                            // reads a real window and its drawable objects have no mappings, or
                            // map only to -2. For example, an indicator with no new outputs whose
                            // drawable objects map only to this window is deleted once those
                            // mappings are moved to -2.
                            if ((!indicator.HasNewOutputs || indicator.OutputLines.All(line => line.WindowId.GetValueOrDefault() == -2)) &&
                                (indicator.DrawableObjects.GetMappingsCount() == 0 || indicator.DrawableObjects.HasMappingsToSingleWindowId(-2)))
                            {
                                del = true;
                            }
                        }
                        else if (indicator.WindowId == windowId)
                        {
                            del = true;
                        }
                        if (del)
                        {
                            // A deleted indicator is detached, removed from the host and then
                            // disposed. The last two steps are queued in that order.
                            if(_indicators.Remove(indicator))
                            {
                                UnsubscribeIndicator(indicator);
                                EnqueueRemoveIndicatorTask(indicator?.IndGuid);
                                EnqueueDisposeIndicatorTask(indicator);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Closes the gap left by a removed window. For windowId 2, ids 3 and 4 become 2 and 3, and
        /// ids 2 or lower stay as they are. The shift covers the indicator's `WindowId`, its output
        /// lines, its drawable objects and its levels.
        /// </summary>
        public void DecreaseWindowIdIfHigher(int windowId)
        {
            lock (_inicatorsLocker)
            {
                foreach (var indicator in _indicators)
                {
                    using (indicator.GetWriteLock())
                    {
                        if(indicator.WindowId > windowId)
                            indicator.WindowId--;
                        if (indicator.OutputLines != null)
                        {
                            foreach(var line in indicator.OutputLines)
                            {
                                if (line.WindowId != null && line.WindowId > windowId)
                                    line.WindowId--;
                            }
                        }
                        indicator.DrawableObjects.DecreaseWindowIdIfHigher(windowId);
                        if(indicator.Levels != null)
                        {
                            foreach (var level in indicator.Levels)
                            {
                                if (level.WindowId != null && level.WindowId > windowId)
                                    level.WindowId--;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Swaps two window ids in three full passes, using -1 as a temporary id. For windows 1 and
        /// 2: 1 becomes -1, then 2 becomes 1, then -1 becomes 2. Each pass runs over all indicators
        /// before the next starts, so no id is overwritten before it is moved.
        /// </summary>
        public void Switch2WindowsId(int wndId1, int wndId2)
        {
            lock (_inicatorsLocker)
            {
                foreach (var indicator in _indicators)
                {
                    ReplaceIndicatorWindowsId(indicator, wndId1, -1);
                }
                foreach (var indicator in _indicators)
                {
                    ReplaceIndicatorWindowsId(indicator, wndId2, wndId1);
                }
                foreach (var indicator in _indicators)
                {
                    ReplaceIndicatorWindowsId(indicator, -1, wndId2);
                }
            }
        }

        /// <summary>
        /// Replaces one window id with another on a single indicator under its write lock. It
        /// covers the `WindowId`, output lines with a set id, drawable objects and levels.
        /// </summary>
        private void ReplaceIndicatorWindowsId(AlgoIndicator indicator, int wndId1, int wndId2)
        {
            using (indicator.GetWriteLock())
            {
                if (indicator.WindowId == wndId1)
                    indicator.WindowId = wndId2;
                if (indicator.OutputLines != null)
                {
                    foreach (var line in indicator.OutputLines)
                    {
                        if (line.WindowId != null && line.WindowId == wndId1)
                            line.WindowId = wndId2;
                    }
                }
                indicator.DrawableObjects.ReplaceIndicatorWindowsId(wndId1, wndId2);
                if (indicator.Levels != null)
                {
                    foreach (var level in indicator.Levels)
                    {
                        if (level.WindowId != null && level.WindowId == wndId1)
                            level.WindowId = wndId2;
                    }
                }
            }
        }

        /// <summary>
        /// Disposal runs synchronously inside the queued task, which then returns a completed task.
        /// A failure is logged and does not stop the queue.
        /// </summary>
        public void EnqueueDisposeIndicatorTask(AlgoIndicator algoIndicator)
        {
            EnqueueTaskSafe(() =>
            {
                try
                {
                    algoIndicator?.Dispose();
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.Error(LogSource.ChartWindow, $"Error disposing indicator with Id = {algoIndicator?.IndGuid}: {ex}");
                }
                return Task.CompletedTask;
            });
        }

        /// <summary>
        /// With no host the config is dropped. The indicator is still in the list, so the next
        /// `UpdateIndicators` that builds a host includes it.
        /// </summary>
        private void EnqueueAddIndicatorTask(AlgoPluginConfig indicatorConfig)
        {
            EnqueueTaskSafe(async () =>
            {
                try
                {
                    if (indicatorConfig == null)
                        return;
                    if (_algoChartHost != null)
                    {
                        await _algoChartHost.AddIndicatorAsync(indicatorConfig);
                        _runningIndicators.Add(indicatorConfig.InstanceId);
                    }
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.Error(LogSource.ChartWindow, $"Error adding indicator with Id = {indicatorConfig?.InstanceId}: {ex}");
                }
            });
        }

        /// <summary>
        /// An indicator the host is not yet running, for example one whose earlier add failed, is
        /// added instead of updated and then recorded as running.
        /// </summary>
        private void EnqueueUpdateIndicatorTask(AlgoPluginConfig indicatorConfig)
        {
            EnqueueTaskSafe(async () =>
            {
                try
                {
                    if (indicatorConfig == null)
                        return;
                    if (_algoChartHost != null)
                    {
                        if (_runningIndicators.Contains(indicatorConfig.InstanceId))
                        {
                            await _algoChartHost.UpdateIndicatorAsync(indicatorConfig);
                        }
                        else
                        {
                            await _algoChartHost.AddIndicatorAsync(indicatorConfig);
                            _runningIndicators.Add(indicatorConfig.InstanceId);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.Error(LogSource.ChartWindow, $"Error updating indicator with Id = {indicatorConfig?.InstanceId}: {ex}");
                }
            });
        }

        /// <summary>
        /// A host call is made only for ids in `_runningIndicators`. Ids the current host never
        /// accepted are skipped, and so is everything when there is no host.
        /// </summary>
        private void EnqueueRemoveIndicatorTask(string indicatorId)
        {
            EnqueueTaskSafe(async () =>
            {
                try
                {
                    if (_algoChartHost != null && _runningIndicators.Contains(indicatorId))
                    {
                        await _algoChartHost.RemoveIndicatorAsync(indicatorId);
                        _runningIndicators.Remove(indicatorId);
                    }
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.Error(LogSource.ChartWindow, $"Error removing indicator with Id = {indicatorId}: {ex}");
                }
            });
        }

        /// <summary>
        /// Exceptions from `Enqueue` are swallowed, and a null processor drops the task. Either way
        /// the caller goes on as if the work were queued.
        /// </summary>
        private void EnqueueTaskSafe(TaskItemFactory task)
        {
            try
            {
                _taskQueueProcessor?.Enqueue(task);
            }
            catch { }
        }

        /// <summary>
        /// The target indicator is looked up by the guid in the alert. An alert without an
        /// indicator change, or for an unknown guid, is ignored.
        /// </summary>
        public void AddReplaceAlert(Alert alert)
        {
            if (alert?.AlertChartIndicatorChange == null)
                return;

            // `GetByGuid` releases the lock before returning, so the indicator's own alert method
            // runs outside `_inicatorsLocker`.
            var indicator = GetByGuid(alert.AlertChartIndicatorChange.IndicatorGuid);
            if (indicator != null)
            {
                indicator.AddReplaceAlert(alert);
            }
        }

        /// <summary>
        /// Alerts without an indicator guid, or for an indicator no longer in the list, are
        /// ignored.
        /// </summary>
        public void RemoveAlert(ChartAlert chartAlert)
        {
            if (chartAlert?.IndicatorGuid == null)
                return;

            var indicator = GetByGuid(chartAlert.IndicatorGuid);
            if (indicator != null)
            {
                indicator.RemoveAlert(chartAlert);
            }
        }

        /// <summary>
        /// Clears alerts on every indicator under the lock, skipping null entries.
        /// </summary>
        public void ClearAllAlerts()
        {
            lock (_inicatorsLocker)
            {
                foreach (var ind in _indicators)
                {
                    ind?.ClearAllAlerts();
                }
            }
        }
    }
}
