/*
 * Wraps a storage API series for the terminal. It converts the series key, reports the series
 * bounds in the configured trade time kind, forwards removal and export to the API, and relays
 * update notifications through the sync context. Dispose detaches it from the API series so it
 * stops raising SeriesUpdated.
 */
using System;
using System.Threading.Tasks;
using ActorSharp;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.FeedStorage.Adapters;
using ZalraVo.Terminal.FeedStorage.Extensions;
using ZalraVo.Terminal.FeedStorage.Models.Adapters;
using ZalraVo.Terminal.Settings.Configs;
using ApiStorageSeries = ZalraVo.FeedStorage.Api.IStorageSeries;
using ApiSliceInfo = ZalraVo.FeedStorage.Api.ISliceInfo;

namespace ZalraVo.Terminal.FeedStorage.Models
{
    internal class StorageSeries : IStorageSeries, IDisposable
    {
        private readonly ApiStorageSeries _apiStorageSeries;
        private readonly ISyncContext _syncContext;
        private bool _isDisposed;

        public StorageSeries(ApiStorageSeries storageSeries, ISyncContext syncContext)
        {
            _syncContext = syncContext;
            _apiStorageSeries = storageSeries;
            // This subscription keeps the API series holding a reference to this wrapper until
            // Dispose unsubscribes.
            _apiStorageSeries.SeriesUpdated += OnSeriesUpdated;
            Key = storageSeries.Key.ToTerminal();
        }

        public void Dispose()
        {
            // Calls to Dispose after the first do nothing.
            if(_isDisposed) return;
            _apiStorageSeries.SeriesUpdated -= OnSeriesUpdated;
            _isDisposed = true;
        }

        public event Action<IStorageSeries> SeriesUpdated;

        private void OnSeriesUpdated(ApiStorageSeries obj)
        {
            // The handler runs through the sync context, and the sender passed on is this wrapper,
            // not the API series.
            _syncContext.Invoke(() => SeriesUpdated?.Invoke(this));
        }

        public IFeedSeriesKey Key { get; }

        /// <summary>
        /// The trade time kind is read on every access, so a change to the setting shows up on the
        /// next read. A null bound stays null.
        /// </summary>
        public DateTime? From => _apiStorageSeries.From?.UtcToTimeKind(Config.Instance.Trading.TradeTimeKind);

        public DateTime? To => _apiStorageSeries.To?.UtcToTimeKind(Config.Instance.Trading.TradeTimeKind);

        public double Size => _apiStorageSeries.Size;

        public Task<bool> TryRemoveAsync()
        {
            return _apiStorageSeries.TryRemove();
        }

        public async Task<IAsyncReader<ISliceInfo>> ExportSeriesToFileAsync(ExportFeedStorageSeriesSettings settings)
        {
            var sliceChannel = await _apiStorageSeries.ExportSeriesToFile(new ExportSeriesSettingsAdapter(settings));
            // The time kind is read once here, so every slice from this export uses the same kind
            // even if the setting changes while the export runs.
            var tradeTimeKind = Config.Instance.Trading.TradeTimeKind;
            return new ActorChannelReader<ApiSliceInfo, ISliceInfo>(sliceChannel, slice => new SliceInfo(slice, tradeTimeKind));
        }
    }
}
