/*
 * Collects drawable collection updates from one plugin and hands them to the chart reader in
 * batches. AddUpdate appends under the lock. TakePendingUpdates swaps the whole list for a fresh
 * one, so the caller owns the returned list and later updates go to the new list.
 */
using System;
using System.Collections.Generic;
using ZalraVo.Algo.Domain;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.ChartHost
{
    /// <summary>
    /// Buffers drawable updates of one plugin between chart reads. All buffer access is under
    /// _syncObj.
    /// </summary>
    public class AlgoDrawableCollectionProxy
    {
        /// <summary>
        /// Initial capacity of each fresh buffer.
        /// </summary>
        private const int DefaultUpdateCount = 16;

        private readonly object _syncObj = new();
        private List<DrawableCollectionUpdate> _pendingUpdates = new List<DrawableCollectionUpdate>(DefaultUpdateCount);

        public string PluginId { get; }

        public AlgoDrawableCollectionProxy(string pluginId)
        {
            PluginId = pluginId;
        }

        public IReadOnlyCollection<DrawableCollectionUpdate> TakePendingUpdates()
        {
            lock (_syncObj)
            {
                // When nothing is pending, the shared empty array is returned and no new list is
                // allocated.
                if (_pendingUpdates.Count == 0)
                    return Array.Empty<DrawableCollectionUpdate>();

                var resultList = _pendingUpdates;
                _pendingUpdates = new List<DrawableCollectionUpdate>(DefaultUpdateCount);

                return resultList;
            }
        }

        internal void AddUpdate(DrawableCollectionUpdate update)
        {
            lock (_syncObj)
            {
                _pendingUpdates.Add(update);
            }
        }
    }
}
