/*
 * Mirrors a feed storage catalog's online and custom symbol collections into two per-origin
 * collections and one flat, sorted, filterable list, and turns user commands into events for the
 * hosting code. Symbols are loaded and catalog handlers attached only when the window-loaded
 * command runs. Add, remove and update notifications are moved onto the UI dispatcher before any
 * collection is touched. The flat view's filter combines the selected category (origin and asset
 * type) with a text search, and drops the text part when a search matches nothing. After every
 * refilter the selection is restored from the last remembered key, and OnDispose detaches every
 * subscription and disposes the symbol view models.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using Delegates = ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.Algo.Common;
using ZalraVo.Terminal.PagesCollection.FeedStorage.Common;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.FeedStorage.SymbolManager
{
    public class SymbolManagerViewModel : ZalraVo.Terminal.Misc.ViewModels.ViewModelBase
    {
        private readonly IController _controller;
        private readonly IFeedStorageCatalog _feedStorageCatalog;
        /// <summary>
        /// Backing list for AllSymbolsView. Each item is also held by OnlineSymbols or
        /// CustomSymbols; AddSymbol and RemoveSymbol update both places together.
        /// </summary>
        private readonly ObservableCollection<SymbolDataViewModel> _allSymbols = new ObservableCollection<SymbolDataViewModel>();

        /// <summary>
        /// Text that FilterByTextSearch actually applies. Normally a copy of _searchSymbolString,
        /// but FilterCollection blanks it when the search matches nothing, so the search box keeps
        /// its text while the list ignores it.
        /// </summary>
        private string _filterString;
        /// <summary>
        /// Key to reselect after loading or refiltering. It is seeded from the constructor and
        /// overwritten by every non-null SelectedSymbol assignment, so clearing the selection does
        /// not forget it.
        /// </summary>
        private ISymbolKey _initSelectedSymbol;
        /// <summary>
        /// Holds a SymbolsCollectionViewModel, an AssetTypeGroupViewModel, or anything else, which
        /// clears the category filter; see SetFilter.
        /// </summary>
        private object _selectedCategory;
        private SymbolDataViewModel _selectedSymbol;
        private SeriesViewModel _selectedSeries;
        private string _searchSymbolString;
        private bool _isInvertSearch;
        private bool _isNotFoundedBySearch;
        private DelegateCommand _windowLoadedCommand;
        private DelegateCommand _downloadSeriesCommand;
        private DelegateCommand _importSeriesCommand;
        private DelegateCommand _exportSeriesCommand;
        private DelegateCommand _removeSeriesCommand;
        private DelegateCommand _addSymbolCommand;
        private DelegateCommand _copySymbolCommand;
        private DelegateCommand _editSymbolCommand;
        private DelegateCommand _removeSymbolCommand;

        public event Action CloseWindow;
        public event NotificationEventHandler2 NotificationEvent;
        public event Action<SymbolDataViewModel> SelectedSymbolChanged;
        public event Delegates.FeedStorageSymbolEventHandler DownloadSeriesEvent;
        public event Delegates.FeedStorageSymbolEventHandler ImportSeriesEvent;
        public event Delegates.FeedStorageSymbolSeriesEventHandler ExportSeriesEvent;
        public event Delegates.FeedStorageSymbolConfigEventHandler SymbolConfigEvent;

        public IReadOnlyList<SymbolsCollectionViewModel> RootCollection { get; }
        public ListCollectionView AllSymbolsView { get; }
        /// <summary>
        /// Builds a new list on each call, holding the items that currently pass Filter, in
        /// DisplayName order.
        /// </summary>
        private List<SymbolDataViewModel> FoundedSymbols => AllSymbolsView?.OfType<SymbolDataViewModel>().ToList();
        public SymbolsCollectionViewModel OnlineSymbols { get; }
        public SymbolsCollectionViewModel CustomSymbols { get; }

        public object SelectedCategory
        {
            get => _selectedCategory;
            set
            {
                // This is a reference comparison, so assigning the same category instance again
                // skips the refilter.
                if (_selectedCategory == value)
                    return;
                _selectedCategory = value;
                SetFilter(value);
                RaisePropertyChanged(nameof(SelectedCategory));
            }
        }

        public SymbolDataViewModel SelectedSymbol
        {
            get => _selectedSymbol;
            set
            {
                if (_selectedSymbol == value)
                    return;
                _selectedSymbol = value;
                // Only non-null selections are remembered, so a refilter that empties the
                // selection can still restore the earlier symbol later.
                if (_selectedSymbol != null)
                    _initSelectedSymbol = _selectedSymbol.Key;
                RaisePropertyChanged(nameof(SelectedSymbol));
                RaisePropertyChanged(nameof(CanDownload));
                RaisePropertyChanged(nameof(CanCopySymbol));
                RaisePropertyChanged(nameof(CanEditSymbol));
                RaisePropertyChanged(nameof(CanRemoveSymbol));
                // Resetting the series also raises CanExportSeries and CanRemoveSeries, which
                // keeps the series commands disabled until a series is chosen after the symbol
                // change.
                SelectedSeries = null;
                SelectedSymbolChanged?.Invoke(_selectedSymbol);
            }
        }

        public SeriesViewModel SelectedSeries
        {
            get => _selectedSeries;
            set
            {
                if (_selectedSeries == value)
                    return;
                _selectedSeries = value;
                RaisePropertyChanged(nameof(SelectedSeries));
                RaisePropertyChanged(nameof(CanExportSeries));
                RaisePropertyChanged(nameof(CanRemoveSeries));
            }
        }

        /// <summary>
        /// A null value shows both origins; true or false limits the list to custom or online
        /// symbols. A null or empty AssetTypeFilter accepts any asset type.
        /// </summary>
        public bool? IsCustomFilter { get; private set; }
        public string AssetTypeFilter { get; private set; }

        public string SearchSymbolString
        {
            get { return _searchSymbolString; }
            // Raises no PropertyChanged itself; every distinct value refilters the list at once.
            set
            {
                if (_searchSymbolString == value)
                    return;
                _searchSymbolString = value;
                FilterCollection();
            }
        }

        public bool IsInvertSearch
        {
            get { return _isInvertSearch; }
            set
            {
                if (_isInvertSearch == value)
                    return;
                _isInvertSearch = value;
                RaisePropertyChanged(nameof(IsInvertSearch));
                FilterCollection();
            }
        }

        public bool IsNotFoundedBySearch
        {
            get { return _isNotFoundedBySearch; }
            // Has no equality guard, and NotFoundedString is refreshed only when the flag becomes
            // true.
            set
            {
                _isNotFoundedBySearch = value;
                if (_isNotFoundedBySearch)
                    RaisePropertyChanged(nameof(NotFoundedString));
                RaisePropertyChanged(nameof(IsNotFoundedBySearch));
            }
        }

        /// <summary>
        /// Empty when there is no search text; otherwise SearchSymbolString is formatted into the
        /// localized not-found message.
        /// </summary>
        public string NotFoundedString => string.IsNullOrEmpty(SearchSymbolString) 
            ? string.Empty 
            : string.Format(LocalizeDictionary.GetLocalizedString("Strings", "symbolsNotFoundedBySearch7", null), SearchSymbolString);

        /// <summary>
        /// Download is allowed with no symbol selected, in which case the event carries a null key.
        /// With a symbol selected, it is allowed only for the Online origin.
        /// </summary>
        public bool CanDownload => SelectedSymbol?.Key == null || SelectedSymbol.Key.Origin == AlgoSymbolOrigin.Online;
        public bool CanImport => true;
        public bool CanExportSeries => SelectedSeries != null;
        public bool CanRemoveSeries => SelectedSeries != null;
        public bool CanAddSymbol => true;
        public bool CanCopySymbol => SelectedSymbol != null;
        /// <summary>
        /// Copying works for any selected symbol, but editing and removing are limited to custom
        /// symbols.
        /// </summary>
        public bool CanEditSymbol => SelectedSymbol != null && SelectedSymbol.IsCustom;
        public bool CanRemoveSymbol => SelectedSymbol != null && SelectedSymbol.IsCustom;

        /// <summary>
        /// Reads the config on every get; OnAssetLogosVisibilityChanged raises the change so
        /// bindings re-read it.
        /// </summary>
        public bool IsAssetLogosVisible => Config.Instance.MiscellaneousConfig.ShowAssetIcons;

        /// <summary>
        /// Controller events are subscribed here, but no symbols are loaded until
        /// WindowLoadedCommand runs InitSymbolsCollection. The flat view sorts by DisplayName and
        /// applies Filter to every item.
        /// </summary>
        public SymbolManagerViewModel(IController controller, ISymbolKey symbolKey = null)
        {
            _controller = controller;
            controller.LanguageChanged += OnLanguageChanged;
            controller.SubscribeOnStocksAsset2LogosVisibilityChanged(OnStocksAsset2LogosVisibilityChanged);
            controller.SubscribeOnAssetLogosVisibilityChanged(OnAssetLogosVisibilityChanged);
            controller.SubscribeOnAssetLogosChanged(OnAssetLogosChangedEvent);

            _feedStorageCatalog = controller.GetFeedStorageCatalog();
            _initSelectedSymbol = symbolKey;

            OnlineSymbols = new SymbolsCollectionViewModel(false);
            CustomSymbols = new SymbolsCollectionViewModel(true);

            RootCollection = new List<SymbolsCollectionViewModel>
            {
                OnlineSymbols,
                CustomSymbols,
            };

            AllSymbolsView = new ListCollectionView(_allSymbols);
            AllSymbolsView.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
            AllSymbolsView.Filter = Filter;
        }

        private void InitSymbolsCollection()
        {
            var symbolKey = _initSelectedSymbol;

            // The current symbols are loaded first, and then handlers are attached for later
            // changes. Selection is chosen only after both collections are filled.
            _feedStorageCatalog.OnlineCollection.Symbols.ForEach(symbol => { OnlineSymbolAdded(symbol); });

            _feedStorageCatalog.OnlineCollection.SymbolAdded += OnlineSymbolAdded;
            _feedStorageCatalog.OnlineCollection.SymbolRemoved += OnlineSymbolRemoved;
            _feedStorageCatalog.OnlineCollection.SymbolUpdated += OnlineSymbolUpdated;

            _feedStorageCatalog.CustomCollection.Symbols.ForEach(symbol =>  { CustomSymbolAdded(symbol); });

            _feedStorageCatalog.CustomCollection.SymbolAdded += CustomSymbolAdded;
            _feedStorageCatalog.CustomCollection.SymbolRemoved += CustomSymbolRemoved;
            _feedStorageCatalog.CustomCollection.SymbolUpdated += CustomSymbolUpdated;

            InitSelectedItem(symbolKey);
        }

        /// <summary>
        /// Undoes every subscription made in the constructor and InitSymbolsCollection, then
        /// disposes both origin collections and each symbol view model before clearing the flat
        /// list.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

            _controller.LanguageChanged -= OnLanguageChanged;
            _controller.UnsubscribeOnStocksAsset2LogosVisibilityChanged(OnStocksAsset2LogosVisibilityChanged);
            _controller.UnsubscribeOnAssetLogosVisibilityChanged(OnAssetLogosVisibilityChanged);
            _controller.UnsubscribeOnAssetLogosChanged(OnAssetLogosChangedEvent);

            _feedStorageCatalog.OnlineCollection.SymbolAdded -= OnlineSymbolAdded;
            _feedStorageCatalog.OnlineCollection.SymbolRemoved -= OnlineSymbolRemoved;
            _feedStorageCatalog.OnlineCollection.SymbolUpdated -= OnlineSymbolUpdated;

            _feedStorageCatalog.CustomCollection.SymbolAdded -= CustomSymbolAdded;
            _feedStorageCatalog.CustomCollection.SymbolRemoved -= CustomSymbolRemoved;
            _feedStorageCatalog.CustomCollection.SymbolUpdated -= CustomSymbolUpdated;

            OnlineSymbols.Dispose();
            CustomSymbols.Dispose();
            _allSymbols.ForEach(vm => vm.Dispose());
            _allSymbols.Clear();
        }

        private void OnLanguageChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(nameof(NotFoundedString));
            OnlineSymbols.UpdateLanguage();
            CustomSymbols.UpdateLanguage();
        }

        public void OnStocksAsset2LogosVisibilityChanged(object sender, EventArgs eventArgs)
        {
            // Work is queued through BeginInvoke and runs later on the UI thread. Nothing happens
            // when there is no current Application.
            Application.Current?.Dispatcher?.BeginInvoke(() =>
            {
                _allSymbols.ForEach(s => s.UpdateAsset2LogoVisibility());
            });
        }

        public void OnAssetLogosVisibilityChanged(object sender, EventArgs eventArgs)
        {
            Application.Current?.Dispatcher.BeginInvoke(() =>
            {
                RaisePropertyChanged(nameof(IsAssetLogosVisible));
            });
        }

        private void OnAssetLogosChangedEvent(object sender, EventArgs e)
        {
            Application.Current?.Dispatcher.BeginInvoke(() =>
            {
                _allSymbols.ForEach(s => s.UpdateAssetLogos());
            });
        }

        /// <summary>
        /// Skips a null symbol or one without Info. A call from a thread other than the
        /// dispatcher's re-posts itself there and returns. With no dispatcher it runs on the
        /// calling thread. The new view model goes into the origin collection and the flat list.
        /// </summary>
        private void AddSymbol(ISymbolData smb, SymbolsCollectionViewModel collectionViewModel)
        {
            if (smb?.Info == null)
                return;

            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(() => AddSymbol(smb, collectionViewModel));
                return;
            }

            var smbVm = new SymbolDataViewModel(smb);
            collectionViewModel.AddSymbol(smbVm);
            _allSymbols.Add(smbVm);
        }

        private void RemoveSymbol(ISymbolData smb, SymbolsCollectionViewModel collectionViewModel)
        {
            if (smb?.Info == null)
                return;

            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(() => RemoveSymbol(smb, collectionViewModel));
                return;
            }

            // The origin collection returns the view model it held, or null if it had none. Only a
            // found item is removed from the flat list and disposed.
            var smbVm = collectionViewModel.RemoveSymbol(smb);
            if (smbVm != null)
            {
                _allSymbols.Remove(smbVm);
                smbVm.Dispose();
            }
        }

        private void OnlineSymbolAdded(ISymbolData smb) => AddSymbol(smb, OnlineSymbols);
        private void OnlineSymbolRemoved(ISymbolData smb) => RemoveSymbol(smb, OnlineSymbols);

        /// <summary>
        /// An update is a remove followed by an add, so a new view model replaces the old one. When
        /// both are posted from another thread, BeginInvoke at the same priority keeps the remove
        /// ahead of the add.
        /// </summary>
        private void OnlineSymbolUpdated(ISymbolData oldSymbol, ISymbolData newSymbol)
        {
            OnlineSymbolRemoved(oldSymbol);
            OnlineSymbolAdded(newSymbol);
        }

        private void CustomSymbolAdded(ISymbolData smb) => AddSymbol(smb, CustomSymbols);
        private void CustomSymbolRemoved(ISymbolData smb) => RemoveSymbol(smb, CustomSymbols);

        private void CustomSymbolUpdated(ISymbolData oldSymbol, ISymbolData newSymbol)
        {
            CustomSymbolRemoved(oldSymbol);
            CustomSymbolAdded(newSymbol);
        }

        /// <summary>
        /// For example, selecting the custom root sets IsCustomFilter to true and AssetTypeFilter
        /// to null. Selecting an asset-type group sets both from that group. Any other value clears
        /// both.
        /// </summary>
        private void SetFilter(object selectedCategory)
        {
            if (selectedCategory is SymbolsCollectionViewModel selectedRoot)
            {
                IsCustomFilter = selectedRoot.IsCustom;
                AssetTypeFilter = null;
            }
            else if (selectedCategory is AssetTypeGroupViewModel selectedAssetTypeGroup)
            {
                IsCustomFilter = selectedAssetTypeGroup.IsCustom;
                AssetTypeFilter = selectedAssetTypeGroup.AssetType;
            }
            else
            {
                IsCustomFilter = null;
                AssetTypeFilter = null;
            }

            FilterCollection();
        }

        /// <summary>
        /// Example: searching "xyz" with no match gives Count 0 after the first Refresh.
        /// _filterString is then blanked, IsNotFoundedBySearch becomes true, and the second Refresh
        /// shows every item that passes the category filters. Either way the selection is restored
        /// afterwards.
        /// </summary>
        private void FilterCollection()
        {
            _filterString = _searchSymbolString;
            AllSymbolsView?.Refresh();

            if (!string.IsNullOrEmpty(_filterString) && AllSymbolsView.Count == 0)
            {
                _filterString = string.Empty;
                IsNotFoundedBySearch = true;

                AllSymbolsView?.Refresh();
            }
            else
            {
                IsNotFoundedBySearch = false;
            }

            InitSelectedItem(_initSelectedSymbol);
        }

        /// <summary>
        /// An item is shown only if it is a SymbolDataViewModel and passes the origin, asset-type
        /// and text checks.
        /// </summary>
        private bool Filter(object obj)
        {
            var item = obj as SymbolDataViewModel;
            return !(item is null) && 
                FilterByCustomType(item) &&
                FilterByAssetType(item) &&
                FilterByTextSearch(item);
        }

        private bool FilterByCustomType(SymbolDataViewModel item) => 
            !IsCustomFilter.HasValue || item.IsCustom == IsCustomFilter;

        /// <summary>
        /// Matches if any of the item's asset types equals the filter, ignoring case under the
        /// invariant culture.
        /// </summary>
        private bool FilterByAssetType(SymbolDataViewModel item) => 
            string.IsNullOrEmpty(AssetTypeFilter) || item.AssetTypes.Contains(AssetTypeFilter, StringComparer.InvariantCultureIgnoreCase);

        private bool FilterByTextSearch(SymbolDataViewModel item)
        {
            // A substring match in any of the four fields, ignoring case under the current
            // culture.
            var isFound = string.IsNullOrEmpty(_filterString) ||
                item.Name.IndexOf(_filterString, StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                item.MarginCurrency.IndexOf(_filterString, StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                item.ProfitCurrency.IndexOf(_filterString, StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                item.Description.IndexOf(_filterString, StringComparison.CurrentCultureIgnoreCase) >= 0;

            // Inversion applies only while there is filter text. For example, an inverted "usd"
            // keeps items where none of the four fields contains it. After the not-found fallback
            // blanks _filterString, inversion is off as well.
            if (IsInvertSearch && !string.IsNullOrEmpty(_filterString))
                isFound = !isFound;

            return isFound;
        }

        #region Commands

        /// <summary>
        /// Each command is created on first access and cached in its field.
        /// </summary>
        public DelegateCommand WindowLoadedCommand => _windowLoadedCommand ?? (_windowLoadedCommand = new DelegateCommand(OnWindowLoadedCommand));
        public DelegateCommand DownloadSeriesCommand => _downloadSeriesCommand ?? (_downloadSeriesCommand = new DelegateCommand(OnDownloadSeriesCommand));
        public DelegateCommand ImportSeriesCommand => _importSeriesCommand ?? (_importSeriesCommand = new DelegateCommand(OnImportSeriesCommand));
        public DelegateCommand ExportSeriesCommand => _exportSeriesCommand ?? (_exportSeriesCommand = new DelegateCommand(OnExportSeriesCommand));
        public DelegateCommand RemoveSeriesCommand => _removeSeriesCommand ?? (_removeSeriesCommand = new DelegateCommand(OnRemoveSeriesCommand));
        public DelegateCommand AddSymbolCommand => _addSymbolCommand ?? (_addSymbolCommand = new DelegateCommand(OnAddSymbolCommand));
        public DelegateCommand CopySymbolCommand => _copySymbolCommand ?? (_copySymbolCommand = new DelegateCommand(OnCopySymbolCommand));
        public DelegateCommand EditSymbolCommand => _editSymbolCommand ?? (_editSymbolCommand = new DelegateCommand(OnEditSymbolCommand));
        public DelegateCommand RemoveSymbolCommand => _removeSymbolCommand ?? (_removeSymbolCommand = new DelegateCommand(OnRemoveSymbolCommand));


        private void OnWindowLoadedCommand() => InitSymbolsCollection();

        private void OnDownloadSeriesCommand()
        {
            // Each handler checks its own Can property before acting, because the commands are
            // built without a can-execute delegate.
            if (!CanDownload)
                return;
            
            // With no symbol selected the event receives a null key.
            DownloadSeriesEvent?.Invoke(SelectedSymbol?.Key);
        }

        private void OnImportSeriesCommand()
        {
            if (!CanImport)
                return;

            // Import is always allowed and passes the selected key, or null.
            ImportSeriesEvent?.Invoke(SelectedSymbol?.Key);
        }

        private void OnExportSeriesCommand()
        {
            if (!CanExportSeries)
                return;

            // The event is raised only when the selected series has a Model.
            var series = SelectedSeries?.Model;
            if (series != null)
                ExportSeriesEvent?.Invoke(series);
        }

        /// <summary>
        /// This is an async void handler, so every failure is caught here. It is logged and
        /// reported through NotificationEvent with a localized message and caption.
        /// </summary>
        private async void OnRemoveSeriesCommand()
        {
            if (!CanRemoveSeries)
                return;

            var selectedSeries = SelectedSeries?.Model;

            try
            {
                if (selectedSeries != null)
                    await selectedSeries.TryRemoveAsync();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.SymbolManager, "Failed to remove series '{0}': {1}", selectedSeries?.Key?.FullInfo, ex);
                NotificationEvent?.Invoke(string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrErrorRemovingSeries", null), ex.Message),
                    LocalizeDictionary.GetLocalizedString("Strings", "removeSeries", null));
            }
        }

        private void OnAddSymbolCommand()
        {
            if (!CanAddSymbol)
                return;

            // A null Info means a new symbol. The second argument is true for add and copy and
            // false for edit.
            SymbolConfigEvent?.Invoke(null, true);
        }

        private void OnCopySymbolCommand()
        {
            if (!CanCopySymbol)
                return;

            SymbolConfigEvent?.Invoke(SelectedSymbol?.Info, true);
        }

        private void OnEditSymbolCommand()
        {
            if (!CanEditSymbol)
                return;

            SymbolConfigEvent?.Invoke(SelectedSymbol?.Info, false);
        }

        private async void OnRemoveSymbolCommand()
        {
            if (!CanRemoveSymbol)
                return;

            // The lists are not changed here; they change only if the catalog raises
            // SymbolRemoved, which runs CustomSymbolRemoved.
            var symbol = SelectedSymbol?.Model;
            if (symbol != null)
            {
                try
                {
                    // Removal goes by the symbol's Name in the catalog's custom collection.
                    await _feedStorageCatalog.CustomCollection.TryRemoveSymbolAsync(symbol.Name);
                }
                catch (Exception ex)
                {
                    // Failures are logged and reported through NotificationEvent in the same way
                    // as series removal.
                    LoggerClass.Instance.ErrorFormat(LogSource.SymbolManager, "Failed to remove custom symbol '{0}': {1}", symbol?.Name, ex);
                    NotificationEvent?.Invoke(string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrErrorRemovingSymbol", null), ex.Message),
                        LocalizeDictionary.GetLocalizedString("Strings", "removeSymbol", null));
                }
            }
        }

        /// <summary>
        /// Prefers the visible symbol whose Key equals symbolKey. Otherwise it selects the first
        /// visible symbol in sort order, or null if none is visible. The fallback assigns through
        /// SelectedSymbol, which overwrites _initSelectedSymbol, so a key hidden by the filter is
        /// not restored when the filter is widened again.
        /// </summary>
        private void InitSelectedItem(ISymbolKey symbolKey)
        {
            if (symbolKey != null)
            {
                var selectedSymbol = FoundedSymbols?.FirstOrDefault(s => symbolKey.Equals(s.Key));
                if (selectedSymbol != null)
                {
                    SelectedSymbol = selectedSymbol;
                    return;
                }
            }

            SelectedSymbol = FoundedSymbols?.FirstOrDefault();
        }

        #endregion Commands
    }
}
