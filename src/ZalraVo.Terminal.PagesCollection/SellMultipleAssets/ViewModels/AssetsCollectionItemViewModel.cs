using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets.ViewModels
{
    /// <summary>
    /// A row that stands for several assets. Its check state is true when all of them are
    /// selected, false when none is, and null in between; setting it selects or clears them all
    /// and then raises CollectionSelectionChanged once.
    /// </summary>
    public abstract class AssetsCollectionItemViewModel : SourceAssetItemViewModel
    {
        private readonly Dictionary<string, AssetNameViewModel> _assets = new Dictionary<string, AssetNameViewModel>();
        private bool? _isSelected = false;

        public event Action CollectionSelectionChanged;

        /// <summary>
        /// Keyed by asset name, in the order given to UpdateAssets.
        /// </summary>
        public IReadOnlyDictionary<string, AssetNameViewModel> Assets => _assets;

        public bool? IsSelected
        {
            get { return _isSelected; }
            set
            {
                // A click on an undetermined box selects everything.
                var isSelected = value ?? true;
                foreach (var asset in _assets.Values)
                    asset.UpdateSelectionInternal(isSelected, true);

                RefreshSelection();
                CollectionSelectionChanged?.Invoke();
            }
        }

        public void UpdateAssets(IEnumerable<AssetNameViewModel> assets)
        {
            Clear();
            foreach (var asset in assets)
            {
                _assets[asset.AssetName] = asset;
                asset.SelectionChanged += Asset_SelectionChanged;
            }
            RefreshSelection();
        }

        public void Clear()
        {
            foreach (var asset in _assets.Values)
                asset.SelectionChanged -= Asset_SelectionChanged;
            _assets.Clear();
        }

        private void Asset_SelectionChanged(bool isCollectionUpdate)
        {
            RefreshSelection();
        }

        private void RefreshSelection()
        {
            bool? isSelected;
            if (_assets.Count > 0 && _assets.Values.All(a => a.IsSelected))
                isSelected = true;
            else if (_assets.Values.Any(a => a.IsSelected))
                isSelected = null;
            else
                isSelected = false;

            if (_isSelected == isSelected)
                return;

            _isSelected = isSelected;
            RaisePropertyChanged(nameof(IsSelected));
        }
    }
}
