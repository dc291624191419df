/*
 * Keeps one asset-type group for the symbol manager tree, tracking the distinct symbol names in it
 * so that its count and empty state can be bound. Every add or remove raises change notifications
 * for both values. UpdateLanguage re-raises the localized description after a language switch.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.FeedStorage.SymbolManager
{
    public class AssetTypeGroupViewModel : ViewModelBase
    {
        /// <summary>
        /// A set, so adding the same name twice counts once.
        /// </summary>
        private readonly HashSet<string> _symbolNames = new HashSet<string>();

        public AssetTypeGroupViewModel(string assetType, bool isCustom)
        {
            AssetType = assetType;
            IsCustom = isCustom;
        }

        public string AssetType { get; }
        public bool IsCustom { get; }
        public string AssetTypeDescription => AssetType.GetSymbolGroupTypeLocalizedString();
        public int SymbolsCount => _symbolNames.Count;
        public bool IsEmpty => _symbolNames.Count == 0;

        protected override void OnDispose()
        {
            base.OnDispose();

            _symbolNames.Clear();
        }

        public void AddSymbol(string symbolName)
        {
            // Both notifications are raised even when the name was already present and the count
            // did not change.
            _symbolNames.Add(symbolName);
            RaisePropertyChanged(nameof(SymbolsCount));
            RaisePropertyChanged(nameof(IsEmpty));
        }

        public bool RemoveSymbol(string symbolName)
        {
            // Returns false when the name was not in the group. Notifications are still raised in
            // that case.
            var removeResult = _symbolNames.Remove(symbolName);
            RaisePropertyChanged(nameof(SymbolsCount));
            RaisePropertyChanged(nameof(IsEmpty));

            return removeResult;
        }

        /// <summary>
        /// Only the description depends on the language, so it is the only property re-announced.
        /// </summary>
        public void UpdateLanguage()
        {
            RaisePropertyChanged(nameof(AssetTypeDescription));
        }
    }
}
