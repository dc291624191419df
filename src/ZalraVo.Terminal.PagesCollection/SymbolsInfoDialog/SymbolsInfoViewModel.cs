using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using WPFLocalizeExtension.Engine;
using ViewModelBase = ZalraVo.Terminal.Misc.ViewModels.ViewModelBase;

namespace ZalraVo.Terminal.PagesCollection.SymbolsInfoDialog
{
    /// <summary>
    /// The instruments list: every symbol of the storage as a row, filtered by tab and search
    /// text. Shown and hidden rows change only the rows; OK hands the names whose visibility now
    /// differs from the storage to UpdateSymbolProperties, whose handler flips each of them.
    /// </summary>
    public class SymbolsInfoViewModel : ViewModelBase
    {
        private readonly IController _controller;
        private readonly List<SymbolItemViewModel> _allItems;
        private string _searchSymbolString;
        private FilterType _filter = FilterType.All;
        private SymbolItemViewModel _selectedSymbol;
        private Action<IController, string, AccountInfo> _initSymbolProperties;

        public event Action UnsubscribeEvents;
        public event Action CloseWindow;
        public event Action<SymbolItemViewModel> SelectedItemChanged;
        public event Action<string> SymbolsCountLimitMessageEvent;
        public event Action<IEnumerable<string>> UpdateSymbolProperties;

        /// <summary>
        /// A handler added while a row is selected loads that row's details at once, so the
        /// properties panel shows the selection the dialog opens with.
        /// </summary>
        public event Action<IController, string, AccountInfo> InitSymbolProperties
        {
            add
            {
                _initSymbolProperties += value;
                if (SelectedSymbol != null)
                    value?.Invoke(_controller, SelectedSymbol.UniqueSymbolName, _controller?.GetAccountInfo());
            }
            remove { _initSymbolProperties -= value; }
        }

        public SymbolsInfoViewModel(IController controller, string searchSymbolString, string selectedUniqueSymbolName)
        {
            _controller = controller;
            _searchSymbolString = searchSymbolString;

            var symbols = controller?.GetSymbolsDataStorage()?.Values.OfType<Symbol>() ?? Enumerable.Empty<Symbol>();
            _allItems = symbols.OrderBy(s => s.GroupSortOrder)
                .ThenBy(s => s.DisplayName)
                .Select(s => new SymbolItemViewModel(s))
                .ToList();
            UpdateTradeSessionStatus(controller?.GetTradeSessionInfo()?.LatestSessionInfo);

            Symbols = new ObservableCollection<SymbolItemViewModel>();

            HideCommand = new DelegateCommand(() => SetVisibility(new[] { SelectedSymbol }, false), () => SelectedSymbol != null);
            ShowCommand = new DelegateCommand(() => SetVisibility(new[] { SelectedSymbol }, true), () => SelectedSymbol != null);
            HideAllCommand = new DelegateCommand(() => SetVisibility(Symbols, false));
            ShowAllCommand = new DelegateCommand(() => SetVisibility(Symbols, true));
            ShowAllTradableCommand = new DelegateCommand(() => SetVisibility(Symbols.Where(i => i.IsTradeEnabled), true));
            HideAllNonTradableCommand = new DelegateCommand(() => SetVisibility(Symbols.Where(i => !i.IsTradeEnabled), false));
            ResetCommand = new DelegateCommand(OnReset);
            OkCommand = new DelegateCommand(OnOk);

            RefreshSymbols(selectedUniqueSymbolName);
        }

        /// <summary>
        /// The rows the current tab and search text let through, by symbol group, then by name.
        /// </summary>
        public ObservableCollection<SymbolItemViewModel> Symbols { get; }

        public string SearchSymbolString
        {
            get => _searchSymbolString;
            set
            {
                if (_searchSymbolString == value)
                    return;

                _searchSymbolString = value;
                RaisePropertyChanged(nameof(SearchSymbolString));
                RefreshSymbols(SelectedSymbol?.UniqueSymbolName);
            }
        }

        public FilterType Filter
        {
            get => _filter;
            set
            {
                if (_filter == value)
                    return;

                _filter = value;
                RaisePropertyChanged(nameof(Filter));
                RaisePropertyChanged(nameof(IsAllFilter));
                RaisePropertyChanged(nameof(IsVisibleFilter));
                RaisePropertyChanged(nameof(IsPortfolioFilter));
                RefreshSymbols(SelectedSymbol?.UniqueSymbolName);
            }
        }

        public bool IsAllFilter { get => Filter == FilterType.All; set { if (value) Filter = FilterType.All; } }
        public bool IsVisibleFilter { get => Filter == FilterType.Visible; set { if (value) Filter = FilterType.Visible; } }
        public bool IsPortfolioFilter { get => Filter == FilterType.Portfolio; set { if (value) Filter = FilterType.Portfolio; } }

        /// <summary>
        /// A new selection is scrolled into view and its details are loaded into the properties
        /// panel.
        /// </summary>
        public SymbolItemViewModel SelectedSymbol
        {
            get => _selectedSymbol;
            set
            {
                if (_selectedSymbol == value)
                    return;

                _selectedSymbol = value;
                RaisePropertyChanged(nameof(SelectedSymbol));
                SelectedItemChanged?.Invoke(value);

                if (value != null)
                    _initSymbolProperties?.Invoke(_controller, value.UniqueSymbolName, _controller?.GetAccountInfo());
            }
        }

        public DelegateCommand HideCommand { get; }
        public DelegateCommand ShowCommand { get; }
        public DelegateCommand HideAllCommand { get; }
        public DelegateCommand ShowAllCommand { get; }
        public DelegateCommand ShowAllTradableCommand { get; }
        public DelegateCommand HideAllNonTradableCommand { get; }
        public DelegateCommand ResetCommand { get; }
        public DelegateCommand OkCommand { get; }

        /// <summary>
        /// Unique names of the rows whose visibility differs from the storage's symbol.
        /// </summary>
        private List<string> GetChangedSymbols()
        {
            var storage = _controller?.GetSymbolsDataStorage();
            return _allItems.Where(i => storage?.Get(i.UniqueSymbolName, false) is Symbol s && s.IsVisible != i.IsVisible)
                .Select(i => i.UniqueSymbolName)
                .ToList();
        }

        /// <summary>
        /// Rows are shown one by one until the market watch holds as many symbols as the controller
        /// allows; the rest stay hidden and the limit message is raised once.
        /// </summary>
        private void SetVisibility(IEnumerable<SymbolItemViewModel> items, bool isVisible)
        {
            var maxCount = _controller?.MaxSymbolsCountInMarketWatch ?? int.MaxValue;
            var visibleCount = _allItems.Count(i => i.IsVisible);

            foreach (var item in items.Where(i => i != null && i.IsVisible != isVisible).ToList())
            {
                if (isVisible && visibleCount >= maxCount)
                {
                    SymbolsCountLimitMessageEvent?.Invoke(string.Format(
                        LocalizeDictionary.GetLocalizedString("Strings", "fmtStrMaxNumberOfSymbolsShown", null), maxCount));
                    break;
                }

                item.IsVisible = isVisible;
                visibleCount += isVisible ? 1 : -1;
            }

            if (Filter == FilterType.Visible)
                RefreshSymbols(SelectedSymbol?.UniqueSymbolName);
        }

        /// <summary>
        /// Drops the changes not yet confirmed: every row takes the storage's visibility again.
        /// </summary>
        private void OnReset()
        {
            var storage = _controller?.GetSymbolsDataStorage();
            foreach (var item in _allItems)
            {
                if (storage?.Get(item.UniqueSymbolName, false) is Symbol symbol)
                    item.IsVisible = symbol.IsVisible;
            }

            RefreshSymbols(SelectedSymbol?.UniqueSymbolName);
        }

        private void OnOk()
        {
            var changed = GetChangedSymbols();
            if (changed.Count > 0)
                UpdateSymbolProperties?.Invoke(changed);

            UnsubscribeEvents?.Invoke();
            CloseWindow?.Invoke();
        }

        private void RefreshSymbols(string selectedUniqueSymbolName)
        {
            var portfolio = Filter == FilterType.Portfolio ? _controller?.GetPortfolioSymbols() : null;
            var search = _searchSymbolString?.Trim();

            Symbols.Clear();
            foreach (var item in _allItems)
            {
                if (Filter == FilterType.Visible && !item.IsVisible)
                    continue;
                if (Filter == FilterType.Portfolio && (portfolio == null || !portfolio.Contains(item.UniqueSymbolName)))
                    continue;
                if (!string.IsNullOrEmpty(search) && !IsMatch(item, search))
                    continue;

                Symbols.Add(item);
            }

            SelectedSymbol = Symbols.FirstOrDefault(i => i.UniqueSymbolName == selectedUniqueSymbolName) ?? Symbols.FirstOrDefault();
        }

        private static bool IsMatch(SymbolItemViewModel item, string search)
        {
            return Contains(item.SymbolName, search) || Contains(item.UniqueSymbolName, search)
                || Contains(item.SymbolDescription, search) || Contains(item.SecurityName, search) || Contains(item.ISIN, search);
        }

        private static bool Contains(string text, string search) =>
            text != null && text.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0;

        public void UpdateAssetLogos()
        {
            foreach (var item in _allItems)
                item.UpdateAssetLogos();
        }

        /// <summary>
        /// Rows whose status group is absent from the new session info keep their status.
        /// </summary>
        public void UpdateTradeSessionStatus(SessionInfo info)
        {
            if (info?.StatusGroups == null)
                return;

            foreach (var item in _allItems)
            {
                var group = info.StatusGroups.Find(g => g.StatusGroupId == item.StatusGroupId);
                if (group != null)
                    item.SessionStatus = SessionInfoExtensions.GetClientSymbolSessionStatus(group.DisabledFeatures);
            }
        }

        /// <summary>
        /// New default settings may lower the number of symbols the market watch may show; rows
        /// shown in this dialog beyond it are hidden again from the bottom of the list.
        /// </summary>
        public void UpdateDefaultSettings()
        {
            var maxCount = _controller?.MaxSymbolsCountInMarketWatch ?? int.MaxValue;
            var visible = _allItems.Where(i => i.IsVisible).ToList();
            for (int i = visible.Count - 1; i >= maxCount; i--)
                visible[i].IsVisible = false;

            if (Filter == FilterType.Visible)
                RefreshSymbols(SelectedSymbol?.UniqueSymbolName);
        }
    }
}
