// Stand-in for the ZalraVo feed storage (ZalraVo.FeedStorage), which is not part of this commit: the catalog of stored symbols, online (the client's symbols) and custom (the user's own), each with the series stored for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Google.Protobuf;
using ZalraVo.Algo.Domain;
using ZalraVo.SeriesStorage;
using SymbolOrigin = ZalraVo.Algo.Domain.SymbolConfig.Types.SymbolOrigin;

namespace ZalraVo.FeedStorage.Api
{
    internal sealed class SymbolCatalog : ISymbolCatalog
    {
        private readonly IClientFeedProvider _feedProvider;
        private readonly Func<string, bool, IBinaryStorageManager> _storageFactory;
        private readonly SymbolCollection _onlineCollection;
        private readonly SymbolCollection _customCollection;

        public SymbolCatalog(IClientFeedProvider feedProvider, Func<string, bool, IBinaryStorageManager> storageFactory)
        {
            _feedProvider = feedProvider;
            _storageFactory = storageFactory;
            _onlineCollection = new SymbolCollection(SymbolOrigin.Online, feedProvider);
            _customCollection = new SymbolCollection(SymbolOrigin.Custom, feedProvider);
        }

        public ISymbolCollection OnlineCollection => _onlineCollection;
        public ISymbolCollection CustomCollection => _customCollection;

        /// <summary>
        /// The online storage of a trade server is the folder named after the server; its symbols
        /// are the client's.
        /// </summary>
        public Task ConnectClient(IOnlineStorageSettings settings)
        {
            var server = string.Concat((settings.Server ?? string.Empty).Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
            _onlineCollection.Open(_storageFactory(Path.Combine(settings.FolderPath, server), false), _feedProvider.Symbols);
            return Task.CompletedTask;
        }

        public Task DisconnectClient()
        {
            _onlineCollection.Close();
            return Task.CompletedTask;
        }

        public Task OpenCustomStorage(ICustomStorageSettings settings)
        {
            _customCollection.Open(_storageFactory(settings.FolderPath, false), null);
            return Task.CompletedTask;
        }

        public Task CloseCatalog()
        {
            _onlineCollection.Close();
            _customCollection.Close();
            return Task.CompletedTask;
        }
    }

    internal sealed class SymbolCollection : ISymbolCollection
    {
        /// <summary>
        /// The custom symbols are kept in the storage beside their series; no series key parses
        /// from this name.
        /// </summary>
        private const string SymbolsCollectionName = "#symbols";

        private readonly object _sync = new object();
        private readonly Dictionary<string, SymbolData> _symbols = new Dictionary<string, SymbolData>(StringComparer.OrdinalIgnoreCase);
        private IBinaryStorageManager _storage;

        public SymbolCollection(SymbolOrigin origin, IClientFeedProvider feedProvider)
        {
            Origin = origin;
            FeedProvider = feedProvider;
        }

        public SymbolOrigin Origin { get; }
        public IClientFeedProvider FeedProvider { get; }
        public IBinaryStorageManager Storage => _storage;
        public string StorageFolder => _storage?.Folder;

        public IEnumerable<ISymbolData> Symbols
        {
            get
            {
                lock (_sync)
                    return _symbols.Values.ToArray();
            }
        }

        public event Action<ISymbolData> SymbolAdded;
        public event Action<ISymbolData> SymbolRemoved;
        public event Action<ISymbolData, ISymbolData> SymbolUpdated;

        /// <summary>
        /// Lists the symbols (the given ones, else those kept in the storage) with the series
        /// stored for each.
        /// </summary>
        public void Open(IBinaryStorageManager storage, IEnumerable<SymbolInfo> symbols)
        {
            Close();
            SymbolData[] added;
            lock (_sync)
            {
                _storage = storage;
                symbols = symbols ?? storage.Read(SymbolsCollectionName).Select(r => SymbolInfo.Parser.ParseFrom(r.Value));
                foreach (var symbol in symbols.Where(s => !string.IsNullOrEmpty(s?.Name)))
                    _symbols[symbol.Name] = new SymbolData(this, symbol);

                foreach (var name in storage.GetCollections())
                {
                    if (FeedCacheKey.TryParse(name, out var key) && key.Origin == Origin && _symbols.TryGetValue(key.Symbol, out var symbol))
                        symbol.AttachSeries(key);
                }
                added = _symbols.Values.ToArray();
            }
            foreach (var symbol in added)
                SymbolAdded?.Invoke(symbol);
        }

        public void Close()
        {
            SymbolData[] removed;
            lock (_sync)
            {
                removed = _symbols.Values.ToArray();
                _symbols.Clear();
                _storage?.Dispose();
                _storage = null;
            }
            foreach (var symbol in removed)
                SymbolRemoved?.Invoke(symbol);
        }

        /// <summary>
        /// Only custom symbols are added, changed and removed here; the online ones are the
        /// client's.
        /// </summary>
        public Task<bool> TryAddSymbol(SymbolInfo symbol)
        {
            SymbolData added;
            lock (_sync)
            {
                if (!CanEdit(symbol?.Name) || _symbols.ContainsKey(symbol.Name))
                    return Task.FromResult(false);
                added = _symbols[symbol.Name] = new SymbolData(this, symbol);
                SaveSymbols();
            }
            SymbolAdded?.Invoke(added);
            return Task.FromResult(true);
        }

        public Task<bool> TryUpdateSymbol(SymbolInfo symbol)
        {
            SymbolData oldSymbol, newSymbol;
            lock (_sync)
            {
                if (!CanEdit(symbol?.Name) || !_symbols.TryGetValue(symbol.Name, out oldSymbol))
                    return Task.FromResult(false);
                newSymbol = _symbols[symbol.Name] = new SymbolData(this, symbol);
                foreach (var series in oldSymbol.Series.Keys)
                    newSymbol.AttachSeries((FeedCacheKey)series);
                SaveSymbols();
            }
            SymbolUpdated?.Invoke(oldSymbol, newSymbol);
            return Task.FromResult(true);
        }

        public Task<bool> TryRemoveSymbol(string symbolName)
        {
            SymbolData removed;
            lock (_sync)
            {
                if (!CanEdit(symbolName) || !_symbols.Remove(symbolName, out removed))
                    return Task.FromResult(false);
                foreach (var series in removed.Series.Keys)
                    _storage.Drop(((FeedCacheKey)series).FullInfo);
                SaveSymbols();
            }
            SymbolRemoved?.Invoke(removed);
            return Task.FromResult(true);
        }

        private bool CanEdit(string symbolName)
        {
            return Origin == SymbolOrigin.Custom && _storage != null && !string.IsNullOrEmpty(symbolName);
        }

        private void SaveSymbols()
        {
            _storage.Drop(SymbolsCollectionName);
            _storage.Write(SymbolsCollectionName, _symbols.Values.Select((s, i) => new KeyValuePair<long, byte[]>(i, s.SymbolInfo.ToByteArray())).ToList());
        }
    }
}
