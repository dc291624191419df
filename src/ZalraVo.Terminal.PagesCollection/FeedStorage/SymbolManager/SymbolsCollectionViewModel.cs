/*
 * Keeps symbol view models keyed by name and groups them by asset type for display. AddSymbol
 * replaces any entry with the same name, first taking the old entry out of its groups. It then
 * adds the name to one group per non-null asset type, creating groups on demand. RemoveSymbol
 * undoes this and drops groups left empty. The group dictionary and the observable list behind
 * AssetTypesView are kept in step, and the view is sorted by asset type description.
 * UpdateLanguage refreshes localized text on this object and on each group.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.FeedStorage.Common;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.FeedStorage.SymbolManager
{
    public class SymbolsCollectionViewModel : ViewModelBase
    {
        /// <summary>
        /// Names compare case-insensitively, so adding "ABC" after "abc" replaces the earlier entry
        /// instead of adding a second one.
        /// </summary>
        private readonly Dictionary<string, SymbolDataViewModel> _symbolsByName = new(StringComparer.InvariantCultureIgnoreCase);
        private readonly Dictionary<string, AssetTypeGroupViewModel> _assetTypeGroupsByNames = new(StringComparer.InvariantCultureIgnoreCase);
        private readonly ObservableCollection<AssetTypeGroupViewModel> _assetTypeGroups = new();

        public SymbolsCollectionViewModel(bool isCustom)
        {
            IsCustom = isCustom;
            // This is the collection's default view, so its ascending sort applies wherever that
            // default view is bound.
            AssetTypesView = CollectionViewSource.GetDefaultView(_assetTypeGroups);
            AssetTypesView.SortDescriptions.Add(new SortDescription(nameof(AssetTypeGroupViewModel.AssetTypeDescription), ListSortDirection.Ascending));
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _assetTypeGroups.Clear();
            // The list is already cleared, so groups are reached through the dictionary to dispose
            // them.
            _assetTypeGroupsByNames.Values.ForEach(g => g.Dispose());
            _assetTypeGroupsByNames.Clear();
            _symbolsByName.Clear();
        }

        public ICollectionView AssetTypesView { get; }
        public bool IsCustom { get; }

        public void AddSymbol(SymbolDataViewModel vm)
        {
            if (vm == null)
                return;

            // With an old entry in Stock and Bond and a new one in Stock only, the old entry
            // leaves both groups and any group left empty is dropped. The Stock group is then
            // recreated below if needed.
            if (_symbolsByName.TryGetValue(vm.Name, out var previous))
                RemoveFromAssetTypeGroups(previous, previous.Name);
            _symbolsByName[vm.Name] = vm;

            foreach (var assetType in vm.AssetTypes)
            {
                if (assetType == null)
                    continue;
                if (!_assetTypeGroupsByNames.TryGetValue(assetType, out var assetTypeGroup))
                {
                    assetTypeGroup = new AssetTypeGroupViewModel(assetType, IsCustom);
                    _assetTypeGroupsByNames[assetType] = assetTypeGroup;
                    _assetTypeGroups.Add(assetTypeGroup);
                }
                // Groups hold only names, so the name links a group entry back to its view model.
                assetTypeGroup.AddSymbol(vm.Name);
            }

            RaisePropertyChanged(nameof(SymbolsCount));
        }

        public SymbolDataViewModel RemoveSymbol(ISymbolData symbol)
        {
            // A symbol with null Info is ignored even when its name is stored.
            if (symbol?.Info == null)
                return null;

            if (symbol.Name != null && _symbolsByName.TryGetValue(symbol.Name, out var vm))
            {
                _symbolsByName.Remove(symbol.Name);

                // Uses the stored view model's asset types, so the groups cleaned are the ones it
                // was added to.
                RemoveFromAssetTypeGroups(vm, symbol.Name);

                RaisePropertyChanged(nameof(SymbolsCount));
                return vm;
            }

            return null;
        }

        private void RemoveFromAssetTypeGroups(SymbolDataViewModel vm, string name)
        {
            foreach (var assetType in vm.AssetTypes)
            {
                if (assetType == null)
                    continue;
                if (_assetTypeGroupsByNames.TryGetValue(assetType, out var assetTypeGroup))
                {
                    assetTypeGroup.RemoveSymbol(name);
                    // An emptied group leaves both the list and the dictionary, keeping them in
                    // step.
                    if (assetTypeGroup.IsEmpty)
                    {
                        _assetTypeGroups.Remove(assetTypeGroup);
                        _assetTypeGroupsByNames.Remove(assetType);
                    }
                }
            }
        }

        public int SymbolsCount => _symbolsByName.Count;
        /// <summary>
        /// Read on each access, so the PropertyChanged raised in UpdateLanguage makes bindings pick
        /// up the new text.
        /// </summary>
        public string Description => IsCustom ? LocalizeDictionary.GetLocalizedString("Strings", "customSymbols", (CultureInfo)null) : LocalizeDictionary.GetLocalizedString("Strings", "onlineSymbols", (CultureInfo)null);

        public void UpdateLanguage()
        {
            RaisePropertyChanged(nameof(Description));
            _assetTypeGroups.ForEach(g => g.UpdateLanguage());
        }
    }
}
