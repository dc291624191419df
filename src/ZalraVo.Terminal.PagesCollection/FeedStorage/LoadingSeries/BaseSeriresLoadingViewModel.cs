/*
 * Keeps a list of symbols from the feed storage catalog, plus the timeframe and price type the
 * user picks, as a base for series loading dialogs. The constructor fills the list from the online
 * collection, and also from the custom collection unless showOnlineSymbolsOnly is set. It then
 * subscribes to the same collections so add, remove and update events keep the list current, and
 * OnDispose unsubscribes from them. A change of symbol, timeframe or price type calls the
 * UpdateSeriesMetadata hook. Subclasses report back through LoadingStr, NotificationEvent and
 * CloseEvent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Data;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.Core;
using ZalraVo.Terminal.PagesCollection.Algo.Common;
using ZalraVo.Terminal.PagesCollection.FeedStorage.Common;

namespace ZalraVo.Terminal.PagesCollection.FeedStorage.LoadingSeries
{
    public abstract class BaseSeriresLoadingViewModel : Misc.ViewModels.ViewModelBase
    {
        /// <summary>
        /// Owns its SymbolDataViewModel items: each is disposed when removed or when this view
        /// model is disposed. While an application dispatcher exists, it is changed only on that
        /// dispatcher's thread.
        /// </summary>
        protected readonly ObservableCollection<SymbolDataViewModel> _allSymbols = new ObservableCollection<SymbolDataViewModel>();
        private string _loadingStr = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "pleaseWait");

        protected readonly IController _controller;
        protected readonly IFeedStorageCatalog _feedStorageCatalog;
        /// <summary>
        /// Fixed at construction and read again in OnDispose, so unsubscribing touches exactly the
        /// collections that were subscribed to.
        /// </summary>
        protected readonly bool _showOnlineSymbolsOnly;
        private SymbolDataViewModel _selectedSymbol;
        private AlgoTimeframe _selectedTimeframe = AlgoTimeframe.M1;
        private PriceType _selectedPriceType;
        private bool _isLoading;

        public event NotificationEventHandler NotificationEvent;
        public event Action CloseEvent;


        public ICollectionView AllSymbolsView { get; }

        public SymbolDataViewModel SelectedSymbol
        {
            get => _selectedSymbol;
            set
            {
                if (_selectedSymbol == value)
                    return;

                _selectedSymbol = value;
                RaisePropertyChanged(nameof(SelectedSymbol));
                RaisePropertyChanged(nameof(CanLoad));
                // Runs after the change notifications so overrides see the new symbol, and it also
                // runs when the selection becomes null.
                UpdateSeriesMetadata();
            }
        }

        public IReadOnlyList<AlgoTimeframe> AvailableTimeframes { get; }

        public AlgoTimeframe SelectedTimeframe
        {
            get => _selectedTimeframe;
            set
            {
                if (_selectedTimeframe == value)
                    return;

                _selectedTimeframe = value;
                RaisePropertyChanged(nameof(SelectedTimeframe));
                // IsTicksSelected is derived from the timeframe, so bindings to it must be
                // refreshed here too.
                RaisePropertyChanged(nameof(IsTicksSelected));
                UpdateSeriesMetadata();
            }
        }

        public bool IsTicksSelected => SelectedTimeframe.IsTicks();

        public IReadOnlyList<PriceType> AvailablePriceTypes { get; }

        public PriceType SelectedPriceType
        {
            get => _selectedPriceType;
            set
            {
                if (_selectedPriceType == value)
                    return;

                _selectedPriceType = value;
                RaisePropertyChanged(nameof(SelectedPriceType));
                UpdateSeriesMetadata();
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                if (_isLoading == value)
                    return;

                _isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
                // CanLoad depends on IsLoading, so it is re-announced with it.
                RaisePropertyChanged(nameof(CanLoad));
            }
        }

        /// <summary>
        /// Virtual so subclasses can add conditions, while still keeping this base check through
        /// base.CanLoad.
        /// </summary>
        public virtual bool CanLoad => SelectedSymbol != null && !IsLoading;

        public string LoadingStr
        {
            get => _loadingStr;
            set
            {
                if (_loadingStr == value)
                    return;

                _loadingStr = value;
                RaisePropertyChanged(nameof(LoadingStr));
            }
        }

        public BaseSeriresLoadingViewModel(IController controller, ISymbolKey symbolKey, bool showOnlineSymbolsOnly)
        {
            _controller = controller;
            _feedStorageCatalog = controller.GetFeedStorageCatalog();
            _showOnlineSymbolsOnly = showOnlineSymbolsOnly;

            // SymbolAdded skips entries without Info or Key, so the list can be shorter than the
            // source collections.
            _feedStorageCatalog.OnlineCollection.Symbols.ForEach(s => SymbolAdded(s));
            SubscribeHandlersToCollection(_feedStorageCatalog.OnlineCollection);

            if (!showOnlineSymbolsOnly)
            {
                _feedStorageCatalog.CustomCollection.Symbols.ForEach(s => SymbolAdded(s));
                SubscribeHandlersToCollection(_feedStorageCatalog.CustomCollection);
            }

            // The sort applies to the default view that bindings use, not to _allSymbols, which
            // keeps insertion order.
            AllSymbolsView = CollectionViewSource.GetDefaultView(_allSymbols);
            AllSymbolsView.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));

            // Every enum value except S10, ordered by numeric value from highest to lowest.
            AvailableTimeframes = Enum.GetValues(typeof(AlgoTimeframe)).Cast<AlgoTimeframe>()
                .Where(t => t != AlgoTimeframe.S10)
                .OrderByDescending(t => (int) t)
                .ToList();

            AvailablePriceTypes = new List<PriceType>
            {
                PriceType.Ask,
                PriceType.Bid
            };

            // Runs last, after the symbol list and option lists exist. Its setter calls the
            // virtual UpdateSeriesMetadata from this base constructor: derived field initializers
            // have already run by then, but derived constructor bodies have not.
            InitSelectedSymbol(symbolKey);
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            UnsubscribeHandlersToCollection(_feedStorageCatalog.OnlineCollection);
            
            if (!_showOnlineSymbolsOnly)
                UnsubscribeHandlersToCollection(_feedStorageCatalog.CustomCollection);

            // Each item is disposed before the list is cleared, matching the ownership rule of
            // SymbolRemoved.
            _allSymbols.ForEach(vm => vm.Dispose());
            _allSymbols.Clear();
        }


        private void SubscribeHandlersToCollection(ISymbolCollection collection)
        {
            collection.SymbolAdded += SymbolAdded;
            collection.SymbolRemoved += SymbolRemoved;
            collection.SymbolUpdated += SymbolUpdated;
        }

        private void UnsubscribeHandlersToCollection(ISymbolCollection collection)
        {
            collection.SymbolAdded -= SymbolAdded;
            collection.SymbolRemoved -= SymbolRemoved;
            collection.SymbolUpdated -= SymbolUpdated;
        }


        /// <summary>
        /// When called off the UI thread, it re-queues itself on the dispatcher and returns, so
        /// only that thread changes the list. With no current Application, the dispatcher is null
        /// and the add runs inline.
        /// </summary>
        private void SymbolAdded(ISymbolData smb)
        {
            if (smb?.Info == null || smb.Key == null)
                return;

            var dispatcher = System.Windows.Application.Current?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(new Action(() => SymbolAdded(smb)));
                return;
            }

            var vm = new SymbolDataViewModel(smb);
            _allSymbols.Add(vm);
        }

        /// <summary>
        /// Matches by Key equality and removes and disposes the first match; an unknown key does
        /// nothing.
        /// </summary>
        private void SymbolRemoved(ISymbolData smb)
        {
            if (smb?.Key == null)
                return;

            var dispatcher = System.Windows.Application.Current?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(new Action(() => SymbolRemoved(smb)));
                return;
            }

            var vm = _allSymbols.FirstOrDefault(s => smb.Key.Equals(s.Key));

            if (vm != null)
            {
                _allSymbols.Remove(vm);
                vm.Dispose();
            }
        }

        /// <summary>
        /// An update is treated as removing the old key and adding the new data, so a fresh item
        /// view model is built. Off the UI thread, both calls are queued in this order.
        /// </summary>
        private void SymbolUpdated(ISymbolData oldSymbol, ISymbolData newSymbol)
        {
            SymbolRemoved(oldSymbol);
            SymbolAdded(newSymbol);
        }

        /// <summary>
        /// Uses the item whose Key equals symbolKey. If symbolKey is null or not found, it falls
        /// back to the first item in insertion order (not the sorted view). With an empty list the
        /// result is null; the setter then sees no change and skips UpdateSeriesMetadata, and
        /// CanLoad stays false.
        /// </summary>
        private void InitSelectedSymbol(ISymbolKey symbolKey)
        {
            SymbolDataViewModel selectedSymbol = null;

            if (symbolKey != null)
            {
                selectedSymbol = _allSymbols.FirstOrDefault(s => symbolKey.Equals(s.Key));
            }

            SelectedSymbol = selectedSymbol ?? _allSymbols.FirstOrDefault();
        }


        /// <summary>
        /// Empty hook that subclasses override to react to selection changes.
        /// </summary>
        protected virtual void UpdateSeriesMetadata()
        {
        }

        protected void InitLoadingMessage()
        {
            // Restores the same "pleaseWait" text the field starts with, replacing any progress
            // text left from an earlier run.
            LoadingStr = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "pleaseWait");
        }

        protected void UpdateLoadingMessage(string message)
        {
            LoadingStr = message;
        }

        protected void ShowNotification(string message)
        {
            NotificationEvent?.Invoke(message);
        }

        protected void CloseDialog()
        {
            CloseEvent?.Invoke();
        }
    }
}
