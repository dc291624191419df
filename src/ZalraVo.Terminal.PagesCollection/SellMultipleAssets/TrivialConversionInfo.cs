/*
 * Stores one asset name and one precision, and returns each of them as both the source side and
 * the target side of the ConversionInfo.
 */
namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets
{
    /// <summary>
    /// A currency converted into itself; it needs no order.
    /// </summary>
    public class TrivialConversionInfo : ConversionInfo
    {
        private readonly string _assetName;
        private readonly int _assetPrecision;

        /// <summary>
        /// The precision is stored as given and not checked here; AssetVolumeWithCurrency clamps a
        /// negative one to zero when it formats.
        /// </summary>
        public TrivialConversionInfo(string assetName, int assetPrecision)
        {
            _assetName = assetName;
            _assetPrecision = assetPrecision;
        }

        public override string SourceAssetName => _assetName;

        public override string TargetAssetName => _assetName;

        public override int SourceAssetPrecision => _assetPrecision;

        public override int TargetAssetPrecision => _assetPrecision;
    }
}
