using System;

namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets.ViewModels
{
    /// <summary>
    /// A held asset with a positive available balance, which the user can tick as a source.
    /// </summary>
    public class AssetNameViewModel : SourceAssetItemViewModel
    {
        private bool _isSelected;

        public AssetNameViewModel(string assetName, string assetType, double availableVolume)
        {
            AssetName = assetName;
            AssetType = assetType ?? string.Empty;
            AvailableVolume = availableVolume;
        }

        /// <summary>
        /// The flag tells whether the change is part of a collection-wide update.
        /// </summary>
        public event Action<bool> SelectionChanged;

        public override AssetItemType ItemType => AssetItemType.AssetName;

        public override string DisplayText => AssetName;

        public string AssetName { get; }

        public string AssetType { get; private set; }

        public double AvailableVolume { get; private set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { UpdateSelectionInternal(value, false); }
        }

        /// <summary>
        /// Returns true when the type or the balance changed.
        /// </summary>
        public bool Update(string assetType, double availableVolume)
        {
            assetType = assetType ?? string.Empty;
            if (AssetType == assetType && AvailableVolume == availableVolume)
                return false;

            AssetType = assetType;
            AvailableVolume = availableVolume;
            RaisePropertyChanged(nameof(AssetType));
            RaisePropertyChanged(nameof(AvailableVolume));
            return true;
        }

        public void UpdateSelectionInternal(bool isSelected, bool isCollectionUpdate)
        {
            if (_isSelected == isSelected)
                return;

            _isSelected = isSelected;
            RaisePropertyChanged(nameof(IsSelected));
            SelectionChanged?.Invoke(isCollectionUpdate);
        }

        public void UpdateAssetLogos()
        {
            RaisePropertyChanged(nameof(AssetName));
        }
    }
}
