namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets.ViewModels
{
    /// <summary>
    /// Header of the assets of one currency type.
    /// </summary>
    public class AssetTypeViewModel : AssetsCollectionItemViewModel
    {
        public AssetTypeViewModel(string assetType)
        {
            AssetType = assetType;
        }

        public string AssetType { get; }

        public override AssetItemType ItemType => AssetItemType.AssetType;

        public override string DisplayText => AssetType;
    }
}
