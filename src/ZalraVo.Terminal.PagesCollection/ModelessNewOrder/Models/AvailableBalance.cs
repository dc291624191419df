using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Models
{
    /// <summary>
    /// Free volume of one asset of a cash account, with the precision it is shown in.
    /// </summary>
    public class AvailableAsset
    {
        public decimal AvailableVolume { get; set; }
        public int VolumePrecision { get; set; }
    }

    /// <summary>
    /// The free balances behind a cash-account order: AssetX is the symbol's margin (base)
    /// currency, which a sell locks, and AssetY its profit (quote) currency, which a buy locks.
    /// Every update returns whether anything changed, so the panel recalculates only then.
    /// </summary>
    public class AvailableBalance
    {
        public AvailableAsset AssetX { get; } = new AvailableAsset();
        public AvailableAsset AssetY { get; } = new AvailableAsset();

        public bool UpdateVolumePrecision(int precisionX, int precisionY)
        {
            var changed = AssetX.VolumePrecision != precisionX || AssetY.VolumePrecision != precisionY;
            AssetX.VolumePrecision = precisionX;
            AssetY.VolumePrecision = precisionY;
            return changed;
        }

        public bool ResetVolumePrecision()
        {
            return UpdateVolumePrecision(0, 0);
        }

        /// <summary>
        /// An asset the account does not hold counts as zero available.
        /// </summary>
        public bool UpdateAvailableVolume(AccountState accountState, string currencyX, string currencyY)
        {
            var volumeX = GetAvailableVolume(accountState, currencyX);
            var volumeY = GetAvailableVolume(accountState, currencyY);
            var changed = AssetX.AvailableVolume != volumeX || AssetY.AvailableVolume != volumeY;
            AssetX.AvailableVolume = volumeX;
            AssetY.AvailableVolume = volumeY;
            return changed;
        }

        public bool ResetAvailableVolume()
        {
            var changed = AssetX.AvailableVolume != 0 || AssetY.AvailableVolume != 0;
            AssetX.AvailableVolume = 0;
            AssetY.AvailableVolume = 0;
            return changed;
        }

        private static decimal GetAvailableVolume(AccountState accountState, string currency)
        {
            var asset = string.IsNullOrEmpty(currency) ? null : accountState.GetAsset(currency);
            return asset == null ? 0 : (decimal)asset.AvailableVolume;
        }
    }
}
