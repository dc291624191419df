using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets.ViewModels
{
    /// <summary>
    /// One row of the source asset picker: the "all assets" item, an asset type header or an
    /// asset.
    /// </summary>
    public abstract class SourceAssetItemViewModel : ViewModelBase
    {
        public abstract AssetItemType ItemType { get; }

        public abstract string DisplayText { get; }

        /// <summary>
        /// Raises DisplayText again, so rows with localized text follow a language change.
        /// </summary>
        public virtual void UpdateLanguage()
        {
            RaisePropertyChanged(nameof(DisplayText));
        }
    }
}
