/*
 * Per-currency account asset with two derived values; Clone copies only the stored properties,
 * since the derived ones are recomputed.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class Asset
    {
        public string Currency { get; set; }

        public string CurrencyDescription { get; set; }

        public int CurrencyPrecision { get; set; }

        public int CurrencySortOrder { get; set; }

        public string CurrencyType { get; set; }

        public string MappedCurrencyType { get; set; }

        public double DepositCurrency { get; set; }

        public int DepoCurrencyPrecision { get; set; }

        public double Rate { get; set; }

        public double Volume { get; set; }

        public double LockedVolume { get; set; }

        /// <summary>
        /// Computed on each read: Volume 10 with LockedVolume 4 gives 6.
        /// </summary>
        public double AvailableVolume => Volume - LockedVolume;

        /// <summary>
        /// Volume times Rate, e.g. Volume 2 at Rate 1.5 gives 3.
        /// </summary>
        public double AssetInCurrency => Volume * Rate;

        public string RateToAsset { get; set; }

        public int RateToAssetPrecision { get; set; }


        /// <summary>
        /// Member-wise copy; every member is a string or value type, so the copy shares nothing
        /// mutable with the original.
        /// </summary>
        public Asset Clone()
        {
            return new Asset
            {
                Currency = Currency,
                CurrencyDescription = CurrencyDescription,
                CurrencyPrecision = CurrencyPrecision,
                CurrencySortOrder = CurrencySortOrder,
                CurrencyType = CurrencyType,
                MappedCurrencyType = MappedCurrencyType,
                DepositCurrency = DepositCurrency,
                DepoCurrencyPrecision = DepoCurrencyPrecision,
                Rate = Rate,
                Volume = Volume,
                LockedVolume = LockedVolume,
                RateToAsset = RateToAsset,
                RateToAssetPrecision = RateToAssetPrecision
            };
        }

        public override string ToString()
        {
            // Shows the free volume alongside its inputs; precision and description fields are
            // left out.
            return $"Currency={Currency}, DepositCurrency={DepositCurrency}, Rate={Rate}, Volume={Volume}, LockedVolume={LockedVolume}, AvailableVolume={AvailableVolume}";
        }
    }
}
