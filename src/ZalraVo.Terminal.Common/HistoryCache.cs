/*
 * Keeps one CacheItemsArray per symbol in a dictionary sorted by symbol, creating each array the
 * first time that symbol is looked up. Each dictionary access is done under a lock on the
 * dictionary. GetSnapshot collects the latest value of each symbol, and Clear empties every array
 * before removing the entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalraVo.Terminal.Common
{
    public class HistoryCache<T>
    {
        /// <summary>
        /// Only arrays created after a change use the new length; existing arrays keep the capacity
        /// they were built with.
        /// </summary>
        int _maxArrayLength = 500;
        readonly SortedDictionary<string, CacheItemsArray<T>> _historyItemCache = new SortedDictionary<string, CacheItemsArray<T>>();

        public int MaxArrayLength
        {
            get { return _maxArrayLength; }
            set { _maxArrayLength = value; }
        }

        public CacheItemsArray<T> HistoryItem(string symbol, object metaInfo)
        {
            // A null metaInfo returns null without creating an entry, unlike the single-argument
            // overload.
            if (string.IsNullOrEmpty(symbol) || metaInfo == null)
                return null;
            var cachedValue = HistoryItem(symbol);
            if (cachedValue != null)
            {
                // Overwrites any earlier metadata on the shared array.
                cachedValue.MetaData = metaInfo;
            }
            return cachedValue;
        }

        public CacheItemsArray<T> HistoryItem(string symbol)
        {
            if (string.IsNullOrEmpty(symbol))
                return null;

            var key = symbol;
            lock (_historyItemCache)
            {
                if (!_historyItemCache.TryGetValue(key, out var result))
                {
                    result = new CacheItemsArray<T>(_maxArrayLength);
                    _historyItemCache[key] = result;
                }

                return result;
            }
        }

        public List<(string, T)> GetSnapshot()
        {
            lock (_historyItemCache)
            {
                List<(string, T)> snapshot = new List<(string, T)>(_historyItemCache.Count);
                foreach (var entry in _historyItemCache)
                {
                    // Symbols whose array holds no value are skipped, so the snapshot can be
                    // shorter than the cache; entries come out in sorted symbol order.
                    if (entry.Value.TryGetLastValue(out var value))
                        snapshot.Add((entry.Key, value));
                }
                return snapshot;
            }
        }

        public void Clear()
        {
            lock (_historyItemCache)
            {
                foreach (var key in _historyItemCache.Keys)
                {
                    // Each array is emptied before the dictionary is cleared, so code still
                    // holding an earlier array sees it empty.
                    _historyItemCache[key].Clear();
                }
                _historyItemCache.Clear();
            }
        }
    }
}
