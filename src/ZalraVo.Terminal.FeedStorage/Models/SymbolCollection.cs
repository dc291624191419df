/*
 * Mirrors a storage API symbol collection as a name-keyed cache of SymbolData wrappers and raises
 * terminal events for it. The cache is filled from the API symbols at construction. After that it
 * changes only through the API's added, removed and updated events, each applied through the sync
 * context. Add, update and remove requests go straight to the API, so their effect reaches the
 * cache when the matching event comes back. Replaced or removed wrappers are disposed after their
 * event fires.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ApiSymbolCollection = ZalraVo.FeedStorage.Api.ISymbolCollection;
using ApiSymbolData = ZalraVo.FeedStorage.Api.ISymbolData;

namespace ZalraVo.Terminal.FeedStorage.Models
{
    internal class SymbolCollection : ISymbolCollection
    {
        private readonly ApiSymbolCollection _apiCollection;
        private readonly ISyncContext _syncContext;
        private readonly ISymbolProvider _symbolProvider;
        private readonly ICurrencyProvider _currencyProvider;
        /// <summary>
        /// Names match case-insensitively, so "EURUSD" and "eurusd" share one entry.
        /// </summary>
        private readonly Dictionary<string, SymbolData> _symbols = new Dictionary<string, SymbolData>(StringComparer.InvariantCultureIgnoreCase);

        public SymbolCollection(ApiSymbolCollection symbolCollection, ISyncContext syncContext, ISymbolProvider symbolProvider, ICurrencyProvider currencyProvider)
        {
            _syncContext = syncContext;
            _symbolProvider = symbolProvider;
            _currencyProvider = currencyProvider;

            _apiCollection = symbolCollection;

            // The existing symbols are loaded before subscribing to the API events. Symbols with a
            // null name are skipped.
            AddSymbolsCollection(_apiCollection.Symbols.ToArray());

            _apiCollection.SymbolAdded += OnSymbolAdded;
            _apiCollection.SymbolRemoved += OnSymbolRemoved;
            _apiCollection.SymbolUpdated += OnSymbolUpdated;
        }

        public string StorageFolder => _apiCollection.StorageFolder;
        /// <summary>
        /// A null name yields null instead of reaching the dictionary, which rejects null keys.
        /// </summary>
        public ISymbolData this[string name] => name == null ? null : _symbols.GetOrDefault(name);

        public bool ContainsSymbol(string name)
        {
            return name != null && _symbols.ContainsKey(name);
        }

        /// <summary>
        /// Returns a copy, so the list does not change when later events alter the cache.
        /// </summary>
        public IReadOnlyList<ISymbolData> Symbols => _symbols.Values.ToArray();

        public System.Threading.Tasks.Task<bool> TryAddSymbolAsync(Symbol symbol)
        {
            // The cache is not touched here; it changes when the API raises SymbolAdded.
            return _apiCollection.TryAddSymbol(symbol.ToAlgo());
        }

        public System.Threading.Tasks.Task<bool> TryUpdateSymbolAsync(Symbol symbol)
        {
            return _apiCollection.TryUpdateSymbol(symbol.ToAlgo());
        }

        public System.Threading.Tasks.Task<bool> TryRemoveSymbolAsync(string symbolName)
        {
            return _apiCollection.TryRemoveSymbol(symbolName);
        }

        public event Action<ISymbolData> SymbolAdded;

        public event Action<ISymbolData> SymbolRemoved;

        public event Action<ISymbolData, ISymbolData> SymbolUpdated;

        private void OnSymbolAdded(ApiSymbolData symbolData)
        {
            if (symbolData?.Name == null) return;

            _syncContext.Invoke(() =>
            {
                var symbol = CreateSymbolData(symbolData);
                // Assigning through the indexer overwrites an entry with the same name instead of
                // throwing.
                _symbols[symbol.Name] = symbol;
                SymbolAdded?.Invoke(symbol);
            });
        }

        private void OnSymbolRemoved(ApiSymbolData symbolData)
        {
            if (symbolData?.Name == null) return;

            _syncContext.Invoke(() =>
            {
                if (_symbols.TryGetValue(symbolData.Name, out var symbol))
                {
                    _symbols.Remove(symbolData.Name);
                    // The event fires before disposal, so handlers still get a usable old wrapper.
                    SymbolRemoved?.Invoke(symbol);
                    symbol.Dispose();
                }
            });
        }

        private void OnSymbolUpdated(ApiSymbolData oldSymbolData, ApiSymbolData newSymbolData)
        {
            if (oldSymbolData?.Name == null) return;
            if (newSymbolData?.Name == null) return;

            _syncContext.Invoke(() =>
            {
                SymbolData oldSymbol;
                // Removing the entry under the old name before inserting under the new one keeps a
                // renamed symbol from staying listed under both names.
                if (_symbols.ContainsKey(oldSymbolData.Name))
                {
                    oldSymbol = _symbols[oldSymbolData.Name];
                    _symbols.Remove(oldSymbolData.Name);
                }
                else
                {
                    // When the old symbol was not cached, a throwaway wrapper is built so
                    // SymbolUpdated still gets an old value. It is disposed below, like a cached
                    // one.
                    oldSymbol = CreateSymbolData(oldSymbolData);
                }

                var newSymbol = CreateSymbolData(newSymbolData);
                _symbols[newSymbol.Name] = newSymbol;
                SymbolUpdated?.Invoke(oldSymbol, newSymbol);
                oldSymbol.Dispose();
            });
        }

        private void AddSymbolsCollection(IEnumerable<ApiSymbolData> symbols)
        {
            if (symbols == null) return;
            _syncContext.Invoke(() =>
            {
                foreach (var symbol in symbols)
                {
                    if (symbol?.Name != null)
                    {
                        var storageSymbol = CreateSymbolData(symbol);
                        _symbols[storageSymbol.Name] = storageSymbol;
                    }
                }
            });
        }

        public void UpdateSymbolProperties()
        {
            _syncContext.Invoke(() =>
            {
                // Looping over a snapshot of the keys lets the loop replace entries without
                // changing the collection it is enumerating.
                foreach (var key in _symbols.Keys.ToArray())
                {
                    var oldSymbol = _symbols[key];
                    // Each entry is replaced by a fresh wrapper over the same API data. Handlers
                    // get the old and new wrappers, as they do for an API update.
                    var newSymbol = CreateSymbolData(oldSymbol.ApiSymbolData);
                    _symbols[newSymbol.Name] = newSymbol;
                    SymbolUpdated?.Invoke(oldSymbol, newSymbol);
                    oldSymbol.Dispose();
                }
            });
        }

        private SymbolData CreateSymbolData(ApiSymbolData apiSymbol)
        {
            return new SymbolData(apiSymbol, _syncContext, _symbolProvider, _currencyProvider);
        }
    }
}
