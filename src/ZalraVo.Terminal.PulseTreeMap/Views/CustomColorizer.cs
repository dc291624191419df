/*
 * Colours each tree map tile from its pulse item's bid change, scaled by the view model's largest
 * absolute change, using the same converter that colours the gauge.
 */
using DevExpress.Xpf.TreeMap;
using ZalraVo.Terminal.PulseTreeMap.ViewModels;
using System.Windows.Media;
using ZalraVo.Terminal.Misc.Converters;

namespace ZalraVo.Terminal.PulseTreeMap.Views
{
    public class CustomColorizer : TreeMapPaletteColorizerBase
    {
        public override Color? GetItemColor(TreeMapItem item, TreeMapItemGroupInfo group)
        {            
            if (item.Tag is PulseItemViewModel currItem)
                return BidChangeToSolidColorBrushConverter.GetBidChangeColor(currItem.ChangeBid, currItem.ModelSource.AbsMaxChange);

            // Tiles whose tag is not a pulse item get no colour from this colorizer.
            return null;
        }

        protected override TreeMapDependencyObject CreateObject()
        {
            // Gives the framework a new instance of this colorizer when it needs one.
            return new CustomColorizer();
        }
    }
}
