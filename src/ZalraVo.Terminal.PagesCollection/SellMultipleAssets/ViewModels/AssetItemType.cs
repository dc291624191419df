/*
 * Four asset list item kinds; AllAssets is declared first, so it is the default value.
 */
namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets.ViewModels
{
    public enum AssetItemType
    {
        AllAssets,
        AssetType,
        AssetName,
        Separator
    }
}
