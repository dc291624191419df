/*
 * Holds a target asset's name, precision and conversions as values fixed at construction; the only
 * change it can announce is a repeated AssetName notification, so anything bound to the name reads
 * it again.
 */
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets.ViewModels
{
    /// <summary>
    /// An asset the selected sources can be converted into, with one conversion per source.
    /// </summary>
    public class TargetAssetViewModel : ViewModelBase
    {
        public TargetAssetViewModel(string assetName, int assetPrecision, IEnumerable<SymbolConversionInfo> conversions)
        {
            AssetName = assetName;
            AssetPrecision = assetPrecision;
            // ToList takes a copy, so later changes to the passed sequence don't show here; a null
            // sequence leaves Conversions null.
            Conversions = conversions?.ToList();
        }

        public string AssetName { get; }

        public int AssetPrecision { get; }

        public IReadOnlyList<SymbolConversionInfo> Conversions { get; }

        public void UpdateAssetLogos()
        {
            RaisePropertyChanged(nameof(AssetName));
        }
    }
}
