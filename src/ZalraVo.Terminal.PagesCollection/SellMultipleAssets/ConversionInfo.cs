/*
 * An abstract pair of source and target assets for a conversion, with each asset's name and
 * integer precision supplied by subclasses.
 */
namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets
{
    public abstract class ConversionInfo
    {
        public abstract string SourceAssetName { get; }
        public abstract string TargetAssetName { get; }
        public abstract int SourceAssetPrecision { get; }
        public abstract int TargetAssetPrecision { get; }
    }
}
