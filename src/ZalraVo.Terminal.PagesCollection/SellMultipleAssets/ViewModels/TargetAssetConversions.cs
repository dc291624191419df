/*
 * Holds one target asset's name and display precision together with its sequence of conversions.
 * Every value is fixed once in the constructor and is read-only after that.
 */
using System.Collections.Generic;

namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets.ViewModels
{
    internal class TargetAssetConversions
    {
        public string TargetAssetName { get; }
        public int TargetAssetPrecision { get; }
        public IEnumerable<ConversionInfo> Conversions { get; }

        public TargetAssetConversions(string targetAssetName, int targetAssetPrecision, IEnumerable<ConversionInfo> conversions)
        {
            TargetAssetName = targetAssetName;
            TargetAssetPrecision = targetAssetPrecision;
            // The sequence is stored as passed, not copied, so a lazy sequence runs again each
            // time it is enumerated.
            Conversions = conversions;
        }
    }
}
