/*
 * Picker row of kind AllAssets; its label is looked up on every read, so UpdateLanguage shows the
 * new language.
 */
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets.ViewModels
{
    public class AllAssetsViewModel : AssetsCollectionItemViewModel
    {
        public override AssetItemType ItemType => AssetItemType.AllAssets;

        public override string DisplayText => LocalizeDictionary.GetLocalizedString("Strings", "allAssets", null);
    }
}
