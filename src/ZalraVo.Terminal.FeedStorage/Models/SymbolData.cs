/*
 * Wraps a feed-storage API symbol in the terminal's symbol model and mirrors the API's series into
 * a local dictionary of StorageSeries wrappers keyed by terminal series keys. The constructor
 * fills that dictionary and then subscribes to the API's added, removed and updated events. Each
 * handler does its dictionary work and raises the matching terminal event inside the sync context.
 * Range, download and import calls convert times between UTC and the configured trade time kind.
 * Download and import return their API channels wrapped in ActorChannelReader, which turns each
 * slice into a SliceInfo. Dispose unsubscribes and disposes every wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Api = ZalraVo.FeedStorage.Api;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Comparers;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.FeedStorage.Adapters;
using ZalraVo.Terminal.FeedStorage.Extensions;
using ZalraVo.Terminal.FeedStorage.Models.Adapters;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.FeedStorage.Models
{
    internal class SymbolData : ISymbolData
    {
        private readonly Api.ISymbolData _apiSymbolData;
        private readonly ISyncContext _syncContext;
        /// <summary>
        /// The comparer makes two distinct key objects that describe the same series hit one entry.
        /// All writes use the indexer, so a repeated key replaces the stored wrapper instead of
        /// throwing.
        /// </summary>
        private readonly Dictionary<IFeedSeriesKey, StorageSeries> _series = new Dictionary<IFeedSeriesKey, StorageSeries>(FeedSeriesKeyEqualityComparer.Instance);
        private bool _isDisposed;

        public event Action<IStorageSeries> SeriesAdded;
        public event Action<IFeedSeriesKey> SeriesRemoved;
        public event Action<IStorageSeries> SeriesUpdated;

        public SymbolData(Api.ISymbolData symbolData, ISyncContext syncContext, ISymbolProvider symbolProvider, ICurrencyProvider currencyProvider)
        {
            _syncContext = syncContext;
            _apiSymbolData = symbolData;

            // The initial fill runs inside _syncContext.Invoke like the event handlers, so every
            // write to the dictionary goes through the sync context.
            AddSeriesCollection(_apiSymbolData.Series);

            _apiSymbolData.SeriesAdded += OnSeriesAdded;
            _apiSymbolData.SeriesRemoved += OnSeriesRemoved;
            _apiSymbolData.SeriesUpdated += OnSeriesUpdated;

            Origin = symbolData.Origin.ToTerminal();
            Info = symbolData.Info.GetOnlineSymbolOrConvert(symbolData.Origin, symbolProvider, currencyProvider);
        }

        public void Dispose()
        {
            // Repeated calls return early, so handlers are not removed twice and wrappers are not
            // disposed twice.
            if (_isDisposed)
                return;

            _apiSymbolData.SeriesAdded -= OnSeriesAdded;
            _apiSymbolData.SeriesRemoved -= OnSeriesRemoved;
            _apiSymbolData.SeriesUpdated -= OnSeriesUpdated;

            // Each wrapper is disposed, but the dictionary itself is left populated.
            _series.Values.ForEach(s => s.Dispose());

            _isDisposed = true;
        }

        public Api.ISymbolData ApiSymbolData => _apiSymbolData;
        public string Name => _apiSymbolData.Name;
        public AlgoSymbolOrigin Origin { get; }
        public ISymbolKey Key => this;

        /// <summary>
        /// Returns a new array on each read, so callers can enumerate it while handlers change the
        /// dictionary.
        /// </summary>
        public IReadOnlyList<IStorageSeries> Series => _series.Values.ToArray();

        public Symbol Info { get; }
        public bool IsCustom => _apiSymbolData.IsCustom;
        public bool IsDownloadAvailable => _apiSymbolData.IsDownloadAvailable;

        public bool ContainsSeriesKey(IFeedSeriesKey seriesKey)
        {
            if (seriesKey == null)
                return false;

            return _series.ContainsKey(seriesKey);
        }

        public bool TryGetSeries(IFeedSeriesKey seriesKey, out IStorageSeries series)
        {
            if (seriesKey != null && _series.TryGetValue(seriesKey, out var s))
            {
                series = s;
                return true;
            }
            else
            {
                series = null;
                return false;
            }
        }

        /// <summary>
        /// The API reports the range in UTC. Each non-null bound is converted to the trade time
        /// kind, and a null bound is returned as null.
        /// </summary>
        public async Task<(DateTime? From, DateTime? To)> GetAvailableRangeAsync(AlgoTimeframe timeFrame, PriceType? priceType = null)
        {
            var (from, to) = await _apiSymbolData.GetAvailableRange(timeFrame.ToAlgo(), priceType?.ToAlgo());
            var timeKind = Config.Instance.Trading.TradeTimeKind;

            if (from != null)
                from = TimeCommon.UtcToTimeKind(from.Value, timeKind);

            if (to != null)
                to = TimeCommon.UtcToTimeKind(to.Value, Config.Instance.Trading.TradeTimeKind);

            return (from, to);
        }

        /// <summary>
        /// The bounds are converted from the trade time kind to UTC before the API call. The reader
        /// converts each slice back using the timeKind captured here, so one reader never mixes
        /// time kinds even if the config changes mid-download.
        /// </summary>
        public async Task<IAsyncReader<ISliceInfo>> DownloadBarSeriesToStorageAsync(AlgoTimeframe timeframe, PriceType priceType, DateTime from, DateTime to)
        {
            var timeKind = Config.Instance.Trading.TradeTimeKind;

            from = TimeCommon.TimeKindToUtc(from, timeKind);
            to = TimeCommon.TimeKindToUtc(to, timeKind);

            var channel = await _apiSymbolData.DownloadBarSeriesToStorage(timeframe.ToAlgo(), priceType.ToAlgo(), from, to);

            return new ActorChannelReader<Api.ISliceInfo, ZalraVo.Terminal.Common.Interfaces.FeedStorage.ISliceInfo>(channel, (slice) => new SliceInfo(slice, timeKind));
        }

        /// <summary>
        /// Follows the same time-kind round trip as the bar download, but takes no price type.
        /// </summary>
        public async Task<IAsyncReader<ISliceInfo>> DownloadTickSeriesToStorageAsync(AlgoTimeframe timeframe, DateTime from, DateTime to)
        {
            var timeKind = Config.Instance.Trading.TradeTimeKind;

            from = TimeCommon.TimeKindToUtc(from, timeKind);
            to = TimeCommon.TimeKindToUtc(to, timeKind);

            var channel = await _apiSymbolData.DownloadTickSeriesToStorage(timeframe.ToAlgo(), from, to);

            return new ActorChannelReader<Api.ISliceInfo, ZalraVo.Terminal.Common.Interfaces.FeedStorage.ISliceInfo>(channel, (slice) => new SliceInfo(slice, timeKind));
        }

        /// <summary>
        /// Import takes no time bounds, so only the returned slices need the time kind. The
        /// settings reach the API through ImportSeriesSettingsAdapter.
        /// </summary>
        public async Task<IAsyncReader<ISliceInfo>> ImportBarSeriesToStorageAsync(ImportFeedStorageSeriesSettings settings, AlgoTimeframe timeframe, PriceType priceType)
        {
            var channel = await _apiSymbolData.ImportBarSeriesToStorage(new ImportSeriesSettingsAdapter(settings), timeframe.ToAlgo(), priceType.ToAlgo());

            var timeKind = Config.Instance.Trading.TradeTimeKind;
            return new ActorChannelReader<Api.ISliceInfo, ZalraVo.Terminal.Common.Interfaces.FeedStorage.ISliceInfo>(channel, (slice) => new SliceInfo(slice, timeKind));
        }

        public async Task<IAsyncReader<ISliceInfo>> ImportTickSeriesToStorageAsync(ImportFeedStorageSeriesSettings settings, AlgoTimeframe timeframe)
        {
            var channel = await _apiSymbolData.ImportTickSeriesToStorage(new ImportSeriesSettingsAdapter(settings), timeframe.ToAlgo());

            var timeKind = Config.Instance.Trading.TradeTimeKind;
            return new ActorChannelReader<Api.ISliceInfo, ZalraVo.Terminal.Common.Interfaces.FeedStorage.ISliceInfo>(channel, (slice) => new SliceInfo(slice, timeKind));
        }

        /// <summary>
        /// Orders by origin first and then by name using culture-sensitive string comparison, and a
        /// null other sorts before this. Example: with equal origins, names "A" and "B" give a
        /// negative result.
        /// </summary>
        public int CompareTo(ISymbolKey other)
        {
            if (other == null)
                return 1;

            if (Origin != other.Origin)
                return Origin.CompareTo(other.Origin);

            return Name.CompareTo(other.Name);
        }

        /// <summary>
        /// Compares the same two fields as CompareTo, but tests the name with ordinal string
        /// equality.
        /// </summary>
        public bool Equals(ISymbolKey other)
        {
            return other != null && Origin == other.Origin && Name == other.Name;
        }

        /// <summary>
        /// Series without a key are ignored because Dictionary cannot hold a null key.
        /// </summary>
        private void OnSeriesAdded(Api.IStorageSeries series)
        {
            if (series?.Key == null)
                return;

            _syncContext.Invoke(() =>
            {
                var terminalSeries = CreateStorageSeries(series);
                // The indexer is used here, so an add for an existing key replaces that entry.
                _series[terminalSeries.Key] = terminalSeries;

                SeriesAdded?.Invoke(terminalSeries);
            });
        }

        private void OnSeriesRemoved(Api.IStorageSeries series)
        {
            if (series?.Key == null)
                return;

            _syncContext.Invoke(() =>
            {
                // The API key is converted to the terminal key type so the comparer can match it
                // against the stored keys.
                var key = series.Key.ToTerminal();
                if (_series.TryGetValue(key, out var removedSeries))
                {
                    _series.Remove(key);
                    removedSeries.Dispose();
                }

                // This event is raised even when the key was not stored, so listeners can receive
                // removals for series they never saw added.
                SeriesRemoved?.Invoke(key);
            });
        }

        private void OnSeriesUpdated(Api.IStorageSeries series)
        {
            if (series?.Key == null)
                return;

            _syncContext.Invoke(() =>
            {
                // Updates for unknown keys are dropped. Subscribers receive the existing wrapper,
                // not a new one built from the API series.
                if (_series.TryGetValue(series.Key.ToTerminal(), out var updatedSeries))
                    SeriesUpdated?.Invoke(updatedSeries);
            });
        }

        /// <summary>
        /// A null dictionary leaves the symbol with no series, though the event subscriptions still
        /// follow.
        /// </summary>
        private void AddSeriesCollection(IReadOnlyDictionary<Api.ISeriesKey, Api.IStorageSeries> seriesDict)
        {
            if (seriesDict == null)
                return;

            _syncContext.Invoke(() =>
            {
                foreach (var series in seriesDict)
                    _series[series.Key.ToTerminal()] = CreateStorageSeries(series.Value);
            });
        }

        /// <summary>
        /// Each wrapper shares this symbol's sync context.
        /// </summary>
        private StorageSeries CreateStorageSeries(Api.IStorageSeries apiSeries)
        {
            return new StorageSeries(apiSeries, _syncContext);
        }
    }
}
