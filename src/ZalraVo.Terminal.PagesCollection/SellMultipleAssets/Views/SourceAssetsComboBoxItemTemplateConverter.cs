/*
 * Chooses a combo box item template by the runtime type of the item. Asset-name items get
 * AssetTemplate, collection items get CollectionTemplate, and anything else gets DefaultTemplate.
 */
using System.Windows.Controls;
using ZalraVo.Terminal.PagesCollection.SellMultipleAssets.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets.Views
{
    public class SourceAssetsComboBoxItemTemplateConverter : DataTemplateSelector
    {
        public System.Windows.DataTemplate CollectionTemplate { get; set; }
        public System.Windows.DataTemplate AssetTemplate { get; set; }
        public System.Windows.DataTemplate DefaultTemplate { get; set; }

        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            // The `as` cast gives null for a null item or any other type, and null matches neither
            // check below.
            var sourceAssetViewModel = item as SourceAssetItemViewModel;
            if (sourceAssetViewModel is AssetNameViewModel)
            {
                return AssetTemplate;
            }
            else if (sourceAssetViewModel is AssetsCollectionItemViewModel)
            {
                return CollectionTemplate;
            }
            // Also reached by other SourceAssetItemViewModel subtypes. The result is null if
            // DefaultTemplate was never assigned.
            return DefaultTemplate;
        }
    }
}
