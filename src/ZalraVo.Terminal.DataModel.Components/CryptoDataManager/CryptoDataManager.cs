using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.FinancialDataService;
using ZalraVo.Terminal.FinancialDataService.BusinessObjects.CryptoData;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.DataModel.Components.CryptoDataManager
{
    /// <summary>
    /// Asks the crypto data service for asset descriptions and republishes them as client objects.
    /// </summary>
    public class CryptoDataManager
    {
        public event CryptoAssetsEventHandler CryptoAssetsEvent = a => { };

        private readonly CryptoDataServiceClient _cryptoDataService;

        /// <summary>
        /// Raised on every Reset; a reply to a request sent before it is dropped.
        /// </summary>
        private int _generation;

        public CryptoDataManager()
        {
            // As with the financial data manager, the address is read once, when the manager is built.
            _cryptoDataService = new CryptoDataServiceClient(AppInfoLoader.Instance.CryptoDataServiceAddress);
        }

        /// <summary>
        /// The answer comes through CryptoAssetsEvent, always as a list; a failed request gives an
        /// empty one.
        /// </summary>
        public void GetCryptoAssets(IEnumerable<string> assetNames)
        {
            var generation = Volatile.Read(ref _generation);
            var search = new CdsMultiAssetSearch { AssetNames = assetNames?.ToList() ?? new List<string>() };

            Task.Run(async () =>
            {
                var assets = await _cryptoDataService.GetAssetsAsync(search);
                if (generation != Volatile.Read(ref _generation))
                    return;

                CryptoAssetsEvent?.Invoke(assets.Select(a => a.ToCryptoAsset()).Where(a => a != null).ToList());
            });
        }

        internal void Reset()
        {
            Interlocked.Increment(ref _generation);
        }
    }
}
