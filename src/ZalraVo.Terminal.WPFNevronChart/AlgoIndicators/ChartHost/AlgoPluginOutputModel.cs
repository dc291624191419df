/*
 * Holds per-plugin output state for the chart. AlgoPluginOutputModel keeps the latest
 * PluginModelInfo, one AlgoOutputSeriesProxy per output in the descriptor, and a drawable proxy.
 * Series updates are appended under a lock to the matching proxy. A reader collects them in bulk
 * with TakePendingUpdates, which swaps in a fresh list so that writer and reader never share one.
 * When the descriptor changes, Update rebuilds the proxies and carries pending updates over for
 * outputs whose id is kept.
 */
using System;
using System.Collections.Generic;
using ZalraVo.Algo.Domain;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.ChartHost
{
    public class AlgoOutputSeriesProxy
    {
        private const int DefaultUpdateCount = 16;

        private readonly object _syncObj = new();
        private List<OutputSeriesUpdate> _pendingUpdates = new List<OutputSeriesUpdate>(DefaultUpdateCount);

        public string PluginId { get; }

        public OutputDescriptor Descriptor { get; }

        public string SeriesId { get; }

        public AlgoOutputSeriesProxy(string pluginId, OutputDescriptor descriptor)
        {
            PluginId = pluginId;
            Descriptor = descriptor;
            SeriesId = IndicatorExtensions.GetIndicatorSeriesName(pluginId, descriptor.Id);
        }

        public IReadOnlyCollection<OutputSeriesUpdate> TakePendingUpdates()
        {
            lock (_syncObj)
            {
                // An empty queue returns a shared empty array instead of handing over and
                // replacing the list.
                if (_pendingUpdates.Count == 0)
                    return Array.Empty<OutputSeriesUpdate>();

                // The caller now owns the returned list. Swapping instead of copying means later
                // AddUpdate calls write only to the new list.
                var resultList = _pendingUpdates;
                _pendingUpdates = new List<OutputSeriesUpdate>(DefaultUpdateCount);

                return resultList;
            }
        }

        internal void CopyPendingUpdates(AlgoOutputSeriesProxy other)
        {
            if (other == null)
                return;

            // This moves updates, it does not copy them: taking from other empties its queue.
            // Items already pending here are replaced, and nothing changes when other has none.
            var updates = other.TakePendingUpdates();
            if (updates.Count > 0)
            {
                lock (_syncObj)
                {
                    _pendingUpdates.Clear();
                    _pendingUpdates.AddRange(updates);
                }
            }
        }

        internal void AddUpdate(OutputSeriesUpdate update)
        {
            lock (_syncObj)
            {
                _pendingUpdates.Add(update);
            }
        }
    }

    public class AlgoPluginOutputModel
    {
        private readonly Dictionary<string, AlgoOutputSeriesProxy> _outputsById = new Dictionary<string, AlgoOutputSeriesProxy>();

        private PluginModelInfo _info;

        public string Id { get; }

        public PluginModelInfo Info => _info;

        public IReadOnlyDictionary<string, AlgoOutputSeriesProxy> OutputsById => _outputsById;

        public AlgoDrawableCollectionProxy Drawables { get; }

        internal AlgoPluginOutputModel(string pluginId)
        {
            Id = pluginId;
            Drawables = new AlgoDrawableCollectionProxy(pluginId);
        }

        private AlgoPluginOutputModel(AlgoPluginOutputModel other)
        {
            Id = other.Id;
            _info = other.Info;
            // Drawables and the output proxies are shared by reference with the source; only the
            // dictionary and the info field are separate.
            Drawables = other.Drawables;

            foreach (var output in other.OutputsById)
                _outputsById.Add(output.Key, output.Value);
        }

        internal AlgoPluginOutputModel Copy()
        {
            return new AlgoPluginOutputModel(this);
        }

        internal bool Update(PluginModelInfo info)
        {
            // Update returns false and changes nothing when the info belongs to another plugin or
            // lacks a config or descriptor.
            if (Id != info.InstanceId)
                return false;

            if (info?.Config == null || info?.Descriptor_ == null)
                return false;

            var prevInfo = _info;

            _info = info;
            if (info?.Descriptor_ != null)
            {
                // For example, if a descriptor with outputs A and B becomes one with B and C, the
                // new B proxy inherits B's queued updates, C starts empty, and A's queue is
                // dropped.
                if (!info.Descriptor_.Equals(prevInfo?.Descriptor_))
                {
                    var prevOutputs = new Dictionary<string, AlgoOutputSeriesProxy>(_outputsById);
                    _outputsById.Clear();

                    foreach (var newOutput in info.Descriptor_.Outputs)
                    {
                        var proxy = new AlgoOutputSeriesProxy(Id, newOutput);
                        if (prevOutputs.TryGetValue(newOutput.Id, out var prevProxy))
                            proxy.CopyPendingUpdates(prevProxy);

                        _outputsById.Add(newOutput.Id, proxy);
                    }

                    return true;
                }
            }

            // With the descriptor unchanged, the result only reports whether the config changed;
            // _info has been replaced either way.
            return !info.Config.Equals(prevInfo?.Config);
        }

        internal void OnOutputUpdate(OutputSeriesUpdate update)
        {
            // Updates for a series that is not in the current descriptor are discarded.
            if (!_outputsById.TryGetValue(update.SeriesId, out var outputProxy))
                return;

            outputProxy.AddUpdate(update);
        }

        internal void OnDrawableUpdate(DrawableCollectionUpdate update)
        {
            Drawables.AddUpdate(update);
        }
    }
}
