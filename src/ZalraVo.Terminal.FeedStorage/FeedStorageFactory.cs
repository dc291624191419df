/*
 * Creates the feed storage catalog for the terminal, registering LMDB as the binary storage
 * backend first.
 */
using ZalraVo.FeedStorage.Api;
using ZalraVo.SeriesStorage.Lmdb;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.FeedStorage.Adapters;

namespace ZalraVo.Terminal.FeedStorage
{
    public static class FeedStorageFactory
    {
        /// <summary>
        /// This runs before the first CreateCatalog call, so the storage factory has its LMDB
        /// binary storage set up before any catalog is built. Each factory call receives a folder
        /// and a read-only flag.
        /// </summary>
        static FeedStorageFactory()
        {
            StorageFactory.InitBinaryStorage((folder, readOnly) => new LmdbManager(folder, readOnly));
        }

        public static IFeedStorageCatalog CreateCatalog(
            ZalraVo.Terminal.Common.Interfaces.FeedStorage.IClientFeedProvider feedProvider,
            ISyncContext syncContext,
            ISymbolProvider symbolProvider,
            ICurrencyProvider currencyProvider)
        {
            // Wraps the terminal feed provider in ClientFeedProviderAdapter, builds the API
            // catalog from it and hands it to FeedStorageCatalog. That constructor throws on a
            // null sync context, symbol provider or currency provider.
            return new FeedStorageCatalog(
                StorageFactory.BuildCatalog(new ClientFeedProviderAdapter(feedProvider)),
                syncContext,
                symbolProvider,
                currencyProvider);
        }
    }
}
