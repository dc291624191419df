// Stand-in for the ZalraVo feed storage (ZalraVo.FeedStorage), which is not part of this commit: one stored symbol and its series, filled by downloads from the client's feed or by imports from files.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ActorSharp;
using Google.Protobuf;
using ZalraVo.Algo.Domain;
using MarketSide = ZalraVo.Algo.Domain.Feed.Types.MarketSide;
using SymbolOrigin = ZalraVo.Algo.Domain.SymbolConfig.Types.SymbolOrigin;
using Timeframe = ZalraVo.Algo.Domain.Feed.Types.Timeframe;

namespace ZalraVo.FeedStorage.Api
{
    internal sealed class SymbolData : ISymbolData
    {
        /// <summary>
        /// Records are stored, and reported as one slice, this many at a time.
        /// </summary>
        private const int SliceSize = 4096;

        private readonly SymbolCollection _collection;
        private readonly ConcurrentDictionary<ISeriesKey, StorageSeries> _series = new ConcurrentDictionary<ISeriesKey, StorageSeries>();

        public SymbolData(SymbolCollection collection, SymbolInfo symbolInfo)
        {
            _collection = collection;
            SymbolInfo = symbolInfo;
        }

        public SymbolInfo SymbolInfo { get; }
        public string Name => SymbolInfo.Name;
        public SymbolOrigin Origin => _collection.Origin;
        public ISymbolInfo Info => SymbolInfo;
        public bool IsCustom => Origin == SymbolOrigin.Custom;
        public bool IsDownloadAvailable => Origin == SymbolOrigin.Online && _collection.FeedProvider?.IsAvailable == true;
        public IReadOnlyDictionary<ISeriesKey, IStorageSeries> Series => _series.ToDictionary(p => p.Key, p => (IStorageSeries)p.Value);
        internal SymbolCollection Collection => _collection;

        public event Action<IStorageSeries> SeriesAdded;
        public event Action<IStorageSeries> SeriesRemoved;
        public event Action<IStorageSeries> SeriesUpdated;

        internal void AttachSeries(FeedCacheKey key)
        {
            _series.GetOrAdd(key, k => new StorageSeries(this, (FeedCacheKey)k));
        }

        internal void OnSeriesRemoved(StorageSeries series)
        {
            if (_series.TryRemove(series.Key, out _))
                SeriesRemoved?.Invoke(series);
        }

        /// <summary>
        /// Online symbols ask the client's feed; custom ones have what was stored.
        /// </summary>
        public Task<(DateTime?, DateTime?)> GetAvailableRange(Timeframe timeFrame, MarketSide? priceType = null)
        {
            if (Origin == SymbolOrigin.Online && _collection.FeedProvider != null)
                return _collection.FeedProvider.GetAvailableSymbolRange(Name, timeFrame, priceType);

            var series = _series.Values.FirstOrDefault(s => s.Key.TimeFrame == timeFrame && (priceType == null || s.Key.MarketSide == priceType));
            return Task.FromResult((series?.From, series?.To));
        }

        public Task<ActorChannel<ISliceInfo>> DownloadBarSeriesToStorage(Timeframe timeframe, MarketSide marketSide, DateTime from, DateTime to)
        {
            CheckDownloadAvailable();
            var stream = new BlockingChannel<BarData>();
            _collection.FeedProvider.DownloadBars(stream, Name, from, to, marketSide, timeframe);
            return Store(new FeedCacheKey(Name, timeframe, Origin, marketSide), stream.ReadAll().Select(SeriesFile.ToRecord), stream.CloseReader);
        }

        public Task<ActorChannel<ISliceInfo>> DownloadTickSeriesToStorage(Timeframe timeframe, DateTime from, DateTime to)
        {
            CheckDownloadAvailable();
            var stream = new BlockingChannel<QuoteInfo>();
            _collection.FeedProvider.DownloadQuotes(stream, Name, from, to, timeframe == Timeframe.TicksLevel2);
            return Store(new FeedCacheKey(Name, timeframe, Origin), stream.ReadAll().Select(q => SeriesFile.ToRecord(q.GetFullQuote().Data)), stream.CloseReader);
        }

        public Task<ActorChannel<ISliceInfo>> ImportBarSeriesToStorage(IImportSeriesSettings settings, Timeframe timeframe, MarketSide marketSide)
        {
            return Store(new FeedCacheKey(Name, timeframe, Origin, marketSide), SeriesFile.ReadBars(settings, timeframe).Select(SeriesFile.ToRecord), null);
        }

        public Task<ActorChannel<ISliceInfo>> ImportTickSeriesToStorage(IImportSeriesSettings settings, Timeframe timeframe)
        {
            return Store(new FeedCacheKey(Name, timeframe, Origin), SeriesFile.ReadTicks(settings).Select(SeriesFile.ToRecord), null);
        }

        private void CheckDownloadAvailable()
        {
            if (!IsDownloadAvailable)
                throw new InvalidOperationException($"Symbol '{Name}' can't be downloaded now");
        }

        /// <summary>
        /// Writes the records into the series slice by slice on a pool thread; the channel reports
        /// each slice and ends with the error, if any. A reader that closes the channel stops the
        /// source.
        /// </summary>
        private Task<ActorChannel<ISliceInfo>> Store(FeedCacheKey key, IEnumerable<KeyValuePair<long, byte[]>> records, Action stopSource)
        {
            var storage = _collection.Storage ?? throw new InvalidOperationException("The storage is closed");
            var channel = new ActorChannel<ISliceInfo>();
            Task.Run(async () =>
            {
                Exception error = null;
                var any = false;
                try
                {
                    foreach (var slice in records.Chunk(SliceSize))
                    {
                        storage.Write(key.FullInfo, slice);
                        any = true;
                        if (!await channel.Write(new SliceInfo(slice[0].Key, slice[slice.Length - 1].Key, slice.Length)))
                        {
                            stopSource?.Invoke();
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                if (any)
                    OnSeriesStored(key);
                await channel.Close(error);
            });
            return Task.FromResult(channel);
        }

        private void OnSeriesStored(FeedCacheKey key)
        {
            var added = false;
            var series = _series.GetOrAdd(key, k =>
            {
                added = true;
                return new StorageSeries(this, (FeedCacheKey)k);
            });
            if (added)
            {
                SeriesAdded?.Invoke(series);
                return;
            }
            series.Refresh();
            SeriesUpdated?.Invoke(series);
        }
    }

    internal sealed class StorageSeries : IStorageSeries
    {
        private readonly SymbolData _symbol;
        private readonly FeedCacheKey _key;

        public StorageSeries(SymbolData symbol, FeedCacheKey key)
        {
            _symbol = symbol;
            _key = key;
            Refresh();
        }

        public ISeriesKey Key => _key;
        public DateTime? From { get; private set; }
        public DateTime? To { get; private set; }
        public double Size { get; private set; }

        public event Action<IStorageSeries> SeriesUpdated;

        internal void Refresh()
        {
            var storage = _symbol.Collection.Storage;
            if (storage == null)
                return;
            var records = storage.Read(_key.FullInfo);
            From = records.Count > 0 ? new DateTime(records[0].Key, DateTimeKind.Utc) : null;
            To = records.Count > 0 ? new DateTime(records[records.Count - 1].Key, DateTimeKind.Utc) : null;
            Size = storage.GetSize(_key.FullInfo);
            SeriesUpdated?.Invoke(this);
        }

        public Task<bool> TryRemove()
        {
            var removed = _symbol.Collection.Storage?.Drop(_key.FullInfo) == true;
            if (removed)
                _symbol.OnSeriesRemoved(this);
            return Task.FromResult(removed);
        }

        /// <summary>
        /// Writes the records between the settings' From and To (UTC) to the file, reporting each
        /// slice written.
        /// </summary>
        public Task<ActorChannel<ISliceInfo>> ExportSeriesToFile(IExportSeriesSettings settings)
        {
            var records = (_symbol.Collection.Storage?.Read(_key.FullInfo) ?? Array.Empty<KeyValuePair<long, byte[]>>())
                .Where(r => r.Key >= settings.From.Ticks && r.Key <= settings.To.Ticks).ToList();
            var channel = new ActorChannel<ISliceInfo>();
            Task.Run(async () =>
            {
                Exception error = null;
                try
                {
                    var isTicks = _key.TimeFrame == Timeframe.Ticks || _key.TimeFrame == Timeframe.TicksLevel2 || _key.TimeFrame == Timeframe.TicksVwap;
                    foreach (var slice in SeriesFile.Write(settings, records, isTicks))
                    {
                        if (!await channel.Write(slice))
                            break;
                    }
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                await channel.Close(error);
            });
            return Task.FromResult(channel);
        }
    }

    internal sealed class SliceInfo : ISliceInfo
    {
        public SliceInfo(long fromTicks, long toTicks, int count)
        {
            From = new DateTime(fromTicks, DateTimeKind.Utc);
            To = new DateTime(toTicks, DateTimeKind.Utc);
            Count = count;
        }

        public DateTime From { get; }
        public DateTime To { get; }
        public int Count { get; }
    }
}
