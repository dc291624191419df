// Stand-in for the ZalraVo feed storage (ZalraVo.FeedStorage), which is not part of this commit: the contracts of the symbol catalog, its collections, series and settings, and the factory that builds a catalog.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ActorSharp;
using ZalraVo.Algo.Domain;
using ZalraVo.SeriesStorage;
using MarketSide = ZalraVo.Algo.Domain.Feed.Types.MarketSide;
using SymbolOrigin = ZalraVo.Algo.Domain.SymbolConfig.Types.SymbolOrigin;
using Timeframe = ZalraVo.Algo.Domain.Feed.Types.Timeframe;

namespace ZalraVo.FeedStorage.Api
{
    public enum StorageFolderOptions
    {
        SingleFolder,
        Year,
        YearMonth,
    }

    public enum SeriesFileExtensionsOptions
    {
        Csv,
        Txt,
    }

    public interface IOnlineStorageSettings
    {
        string Login { get; }
        string Server { get; }
        string FolderPath { get; }
        StorageFolderOptions Options { get; }
    }

    public interface ICustomStorageSettings
    {
        string FolderPath { get; }
    }

    public interface IBaseFileSeriesSettings
    {
        SeriesFileExtensionsOptions FileType { get; }
        string FilePath { get; }
        char Separator { get; }
        string TimeFormat { get; }
    }

    public interface IImportSeriesSettings : IBaseFileSeriesSettings
    {
        bool SkipHeaderLine { get; }
    }

    public interface IExportSeriesSettings : IBaseFileSeriesSettings
    {
        DateTime From { get; }
        DateTime To { get; }
    }

    /// <summary>
    /// The client's feed the online storage downloads from; times are UTC.
    /// </summary>
    public interface IClientFeedProvider
    {
        bool IsAvailable { get; }
        List<SymbolInfo> Symbols { get; }
        void DownloadBars(BlockingChannel<BarData> stream, string symbol, DateTime from, DateTime to, MarketSide marketSide, Timeframe timeframe);
        void DownloadQuotes(BlockingChannel<QuoteInfo> stream, string symbol, DateTime from, DateTime to, bool includeLevel2);
        Task<(DateTime?, DateTime?)> GetAvailableSymbolRange(string symbol, Timeframe timeFrame, MarketSide? priceType);
    }

    public interface ISymbolKey
    {
        string Name { get; }
        SymbolOrigin Origin { get; }
    }

    public interface ISeriesKey
    {
        string Symbol { get; }
        SymbolOrigin Origin { get; }
        Timeframe TimeFrame { get; }
        MarketSide? MarketSide { get; }
    }

    /// <summary>
    /// A piece of a series that was stored, imported or exported: its first and last times (UTC)
    /// and how many records it held.
    /// </summary>
    public interface ISliceInfo
    {
        DateTime From { get; }
        DateTime To { get; }
        int Count { get; }
    }

    public interface IStorageSeries
    {
        ISeriesKey Key { get; }
        DateTime? From { get; }
        DateTime? To { get; }
        /// <summary>
        /// Bytes on disk.
        /// </summary>
        double Size { get; }
        event Action<IStorageSeries> SeriesUpdated;
        Task<bool> TryRemove();
        Task<ActorChannel<ISliceInfo>> ExportSeriesToFile(IExportSeriesSettings settings);
    }

    public interface ISymbolData
    {
        string Name { get; }
        SymbolOrigin Origin { get; }
        ISymbolInfo Info { get; }
        bool IsCustom { get; }
        bool IsDownloadAvailable { get; }
        IReadOnlyDictionary<ISeriesKey, IStorageSeries> Series { get; }
        event Action<IStorageSeries> SeriesAdded;
        event Action<IStorageSeries> SeriesRemoved;
        event Action<IStorageSeries> SeriesUpdated;
        Task<(DateTime?, DateTime?)> GetAvailableRange(Timeframe timeFrame, MarketSide? priceType = null);
        Task<ActorChannel<ISliceInfo>> DownloadBarSeriesToStorage(Timeframe timeframe, MarketSide marketSide, DateTime from, DateTime to);
        Task<ActorChannel<ISliceInfo>> DownloadTickSeriesToStorage(Timeframe timeframe, DateTime from, DateTime to);
        Task<ActorChannel<ISliceInfo>> ImportBarSeriesToStorage(IImportSeriesSettings settings, Timeframe timeframe, MarketSide marketSide);
        Task<ActorChannel<ISliceInfo>> ImportTickSeriesToStorage(IImportSeriesSettings settings, Timeframe timeframe);
    }

    public interface ISymbolCollection
    {
        string StorageFolder { get; }
        IEnumerable<ISymbolData> Symbols { get; }
        Task<bool> TryAddSymbol(SymbolInfo symbol);
        Task<bool> TryUpdateSymbol(SymbolInfo symbol);
        Task<bool> TryRemoveSymbol(string symbolName);
        event Action<ISymbolData> SymbolAdded;
        event Action<ISymbolData> SymbolRemoved;
        event Action<ISymbolData, ISymbolData> SymbolUpdated;
    }

    public interface ISymbolCatalog
    {
        ISymbolCollection OnlineCollection { get; }
        ISymbolCollection CustomCollection { get; }
        Task ConnectClient(IOnlineStorageSettings settings);
        Task DisconnectClient();
        Task OpenCustomStorage(ICustomStorageSettings settings);
        Task CloseCatalog();
    }

    public static class StorageFactory
    {
        private static Func<string, bool, IBinaryStorageManager> _binaryStorageFactory;

        /// <summary>
        /// How the catalogs open the storage of a folder (path, read-only).
        /// </summary>
        public static void InitBinaryStorage(Func<string, bool, IBinaryStorageManager> binaryStorageFactory)
        {
            _binaryStorageFactory = binaryStorageFactory;
        }

        public static ISymbolCatalog BuildCatalog(IClientFeedProvider feedProvider)
        {
            if (_binaryStorageFactory == null)
                throw new InvalidOperationException("Binary storage is not initialized");
            return new SymbolCatalog(feedProvider, _binaryStorageFactory);
        }
    }
}
