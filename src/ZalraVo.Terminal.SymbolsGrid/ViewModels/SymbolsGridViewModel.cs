/*
 * Keeps a quotes grid in step with live market data: one SymbolsItemViewModel row per symbol lives
 * both in SymbolsSource, in display order, and in _symbolsDictionary, keyed by unique name, and
 * ticks, daily bars and close values from the controller are routed to rows through that
 * dictionary. The visible set is built once per login, after both the symbol list (UpdateValues)
 * and the account info (OnAccountInfoUpdate) have arrived, and every later visibility, order or
 * filter change is written back as a per-login profile. Visibility changes, filter clicks and
 * group switches end by queueing a throttled rescan of the heat-map maximum, and most of them also
 * rebuild the asset-type filter menu. Code reached from feed, timer or controller threads takes
 * _symbolsSourceLocker, and the methods that clear and refill the bound collection first marshal
 * to the UI dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Timers;
using ZalraVo.Terminal.Settings.Profiles;
using System.Windows;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.SymbolsGrid.ViewModels
{
    /// <summary>
    /// View model for the quotes grid. It holds one row per symbol, the visible subset and its
    /// order, column layout, the asset-type filter, ranked groups and the heat-map maximum.
    /// SymbolsSource and _symbolsDictionary must always hold the same rows and are changed only
    /// under _symbolsSourceLocker.
    /// </summary>
    public class SymbolsGridViewModel : Misc.ViewModels.ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Supplies symbols, ticks, login and account data, default settings and the visible-symbol
        /// cap, and receives the portfolio, group and heat-map requests; it is assigned once in the
        /// constructor, where every controller event handler in this class is registered on it.
        /// </summary>
        private Common.Interfaces.IController _controller;
        /// <summary>
        /// Set when UpdateValues receives a symbol list; cleared by a new login, by the feed side
        /// going offline and by a completed configuration pass. Together with _accountInfoArrived
        /// it decides whether ConfigureSymbolVisibilityIfPossible runs.
        /// </summary>
        private bool _symbolsArrived = false;
        /// <summary>
        /// Set by OnAccountInfoUpdate; cleared by a new login, by the trading side going offline
        /// and by a completed configuration pass.
        /// </summary>
        private bool _accountInfoArrived = false;
        /// <summary>
        /// Set when configuration found no saved profile and server default settings had not
        /// arrived yet. OnDefaultSettingsArrived reads it under _objectLock to choose between
        /// retrying the whole configuration and only trimming the visible rows to the cap.
        /// </summary>
        private bool _needToConfigureSymbolsByDefaultSettings = false;
        /// <summary>
        /// Whether the open context menu targets a symbol row; three derived properties combine it
        /// with the Favorites group check for the menu bindings.
        /// </summary>
        private bool _isContextMenuForSymbol;
        /// <summary>
        /// Wraps DoMaxChangeBidUpdate; every rescan request goes through UpdateMaxChangeBid into
        /// this helper, always with a null argument that the worker ignores.
        /// </summary>
        private readonly Common.ThrottleActionHelper<object> _maxChangeBidUpdateHelper;

        /// <summary>
        /// Row list bound to the grid. Its order is the custom symbol order that GetSymbolsProfile
        /// writes to the profile and that MoveSymbolToIndex changes.
        /// </summary>
        private ObservableCollection<SymbolsItemViewModel> _symbolsSource;
        /// <summary>
        /// Current selection. Setting a new non-null row raises SelectedItemChanged before the
        /// property notifications.
        /// </summary>
        private SymbolsItemViewModel _selectedSymbolItem;
        /// <summary>
        /// Cached answers kept by UpdateIsAnySymbolVisibleHidden, which recomputes both from every
        /// row's IsVisible after each visibility change.
        /// </summary>
        private bool _isAnySymbolVisible;
        private bool _isAnySymbolHidden;
        /// <summary>
        /// Bound search box visibility; its setter notifies on every assignment, equal or not.
        /// </summary>
        private bool _searchBoxVisible;
        private bool _searchBoxAutoShow;

        //column visible
        private bool _timeColumnVisible;
        /// <summary>
        /// Each column visibility flag below backs a property whose setter notifies on every
        /// assignment and saves nothing by itself.
        /// </summary>
        private bool _spreadColumnVisible;
        private bool _highBidColumnVisible;
        private bool _lowBidColumnVisible;
        private bool _openBidColumnVisible;
        private bool _closeBidColumnVisible;
        private bool _highAskColumnVisible;
        private bool _lowAskColumnVisible;
        private bool _openAskColumnVisible;
        private bool _closeAskColumnVisible;
        private bool _changeBidColumnVisible;
        private bool _totalBidVolumeColumnVisible;
        private bool _totalAskVolumeColumnVisible;
        private bool _lastTimeColumnVisible;
        private bool _lastPriceColumnVisible;
        private bool _lastVolumeColumnVisible;
        private bool _highLastPriceColumnVisible;
        private bool _lowLastPriceColumnVisible;
        private bool _dailyVolumeColumnVisible;
        private bool _marginCurrencyColumnVisible;
        private bool _profitCurrencyColumnVisible;
        private bool _sentimentIndicatorColumnVisible;

        /// <summary>
        /// When true, CanResizeColumns turns false, so the view cannot resize columns by hand.
        /// </summary>
        private bool _autoArrangeColumns;
        private bool _gridLinesVisible;

        //columns width
        DataGridLength _symbolColumnWidth;
        /// <summary>
        /// Widths are written by the view through the width properties below; before the first
        /// SetColumnWidths, and during each one, these fields change silently.
        /// </summary>
        DataGridLength _bidColumnWidth;
        DataGridLength _askColumnWidth;
        DataGridLength _spreadColumnWidth;
        DataGridLength _timeColumnWidth;
        DataGridLength _highBidColumnWidth;
        DataGridLength _lowBidColumnWidth;
        DataGridLength _openBidColumnWidth;
        DataGridLength _closeBidColumnWidth;
        DataGridLength _highAskColumnWidth;
        DataGridLength _lowAskColumnWidth;
        DataGridLength _openAskColumnWidth;
        DataGridLength _closeAskColumnWidth;
        DataGridLength _changeBidColumnWidth;
        DataGridLength _bidVolumeColumnWidth;
        DataGridLength _askVolumeColumnWidth;
        DataGridLength _lastTimeColumnWidth;
        DataGridLength _lastPriceColumnWidth;
        DataGridLength _lastVolumeColumnWidth;
        DataGridLength _highLastPriceColumnWidth;
        DataGridLength _lowLastPriceColumnWidth;
        DataGridLength _dailyVolumeColumnWidth;
        DataGridLength _marginCurrencyColumnWidth;
        DataGridLength _profitCurrencyColumnWidth;
        DataGridLength _sentimentIndicatorColumnWidth;

        /// <summary>
        /// Header text is looked up in the localization dictionary when the object is built;
        /// RefreshColumnHeadersForAccount later switches it to asset-currency wording for cash
        /// accounts.
        /// </summary>
        private string _marginCurrencyColumnHeader = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "marginCurrency");
        private string _profitCurrencyColumnHeader = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "profitCurrency");

        /// <summary>
        /// Tooltip texts stay null until RefreshColumnHeadersForAccount fills every one of them
        /// from the localization dictionary.
        /// </summary>
        private string _bidTooltip;
        private string _askTooltip;
        private string _spreadTooltip;
        private string _timeTooltip;
        private string _highTooltip;
        private string _lowTooltip;
        private string _openTooltip;
        private string _closeTooltip;
        private string _highAskTooltip;
        private string _lowAskTooltip;
        private string _openAskTooltip;
        private string _closeAskTooltip;
        private string _changeTooltip;
        private string _bidVolumeTooltip;
        private string _askVolumeTooltip;
        private string _lastTimeTooltip;
        private string _lastPriceTooltip;
        private string _lastVolumeTooltip;
        private string _highLastPriceTooltip;
        /// <summary>
        /// Backs LowLastPriceTooltip.
        /// </summary>
        private string _lowhLastPriceTooltip;
        private string _dailyVolumeTooltip;
        private string _marginCurrencyTooltip;
        private string _profitCurrencyTooltip;
        private string _sentimentIndicatorTooltip;

        /// <summary>
        /// Set by ResetToDefault so that the next portfolio reply merges portfolio symbols even
        /// when the login is not a first login; cleared by that reply and by a new login.
        /// </summary>
        private bool _isResetToDefault;

        /// <summary>
        /// Stale-tick timer built by InitVerifyTickTimer; its Elapsed handler runs on a thread-pool
        /// thread and walks the rows under the symbols lock.
        /// </summary>
        private System.Timers.Timer _verifyTickTimer;

        /// <summary>
        /// Largest absolute ChangeBid among visible rows, read and written under
        /// _symbolsSourceLocker through AbsMaxChange. CheckNeedToUpdateChangeBidUnsafe reads the
        /// field directly because its callers already hold that lock.
        /// </summary>
        private double _absMaxChange;
        /// <summary>
        /// Current heat-map mode. While it is Disabled, UpdateMaxChangeBid queues nothing and a
        /// queued DoMaxChangeBidUpdate returns without scanning.
        /// </summary>
        private HeatMapColoringMode _heatMapColoringMode;

        /// <summary>
        /// Guards the configuration cycle and the postponed-defaults flag, so a configuration pass
        /// and a reset cannot interleave.
        /// </summary>
        private object _objectLock = new object();
        /// <summary>
        /// Shared lock for SymbolsSource, _symbolsDictionary, _absMaxChange and GroupSymbolSource.
        /// The same object is registered with the binding system and returned by
        /// GetSymbolsSourceLocker, so outside code can lock on it too.
        /// </summary>
        public object _symbolsSourceLocker = new object();

        /// <summary>
        /// Copies of the filter items shown in the popup; rebuilt on every open and emptied when
        /// the popup closes.
        /// </summary>
        private ObservableCollection<FrameworkElement> _filterSymbolsContextMenuItems;
        /// <summary>
        /// Tracks whether the popup is open, so a second call to ShowFilterSymbolsContextMenu
        /// closes it instead of rebuilding it.
        /// </summary>
        private bool _isFilterSymbolsContextMenuVisible;

        /// <summary>
        /// Turned on by the first ranked-group event and off again by Clear.
        /// </summary>
        private bool _isSymbolGroupsVisible;
        /// <summary>
        /// Selected group; changed only in UpdateSymbolGroups. It decides whether the heat-map
        /// rescan scans SymbolsSource or GroupSymbolSource, and which rows supply the filter menu's
        /// asset types.
        /// </summary>
        private MarketWatchSymbolGroups _selectedSymbolGroup;

        /// <summary>
        /// Raised by SaveColumnsWidths outside loading, which means after each real width change
        /// and once at the end of SetColumnWidths.
        /// </summary>
        public event Action OnSaveColumnWidths;
        /// <summary>
        /// Raised by SetColumnWidths with the stored columns and the auto-arrange flag while
        /// _isLoading is true.
        /// </summary>
        public event Action<QuotesSymbolsColumns, bool> OnSetColumnWidths;
        /// <summary>
        /// Raised by SetFilterForEachSymbol only when at least one row's IsFiltered value actually
        /// changed.
        /// </summary>
        public event Action OnSymbolsFilterUpdated;
        /// <summary>
        /// Starts with an empty handler, so it is never null unless a caller assigns null.
        /// </summary>
        public event SymbolSelectedEventHandler SelectedItemChanged = (d, e) => { };
        /// <summary>
        /// The empty initial handler lets the many callers below invoke it directly without a null
        /// check.
        /// </summary>
        public event Action OnSymbolsUpdated = () => { };
        /// <summary>
        /// Raised at the very end of UpdateSymbolGroups, after the group rows, filter menu and
        /// rescan request are in place.
        /// </summary>
        public event Action OnSymbolsGroupChanged;
        /// <summary>
        /// Raised with the cap when ShowHideAllSymbols stops because the visible count reached
        /// MaxSymbolsCountInMarketWatch.
        /// </summary>
        public event Action<int> SymbolsCountLimitMessageEvent;
        #endregion

        public SymbolsGridViewModel(Common.Interfaces.IController controller)
        {
            // These patterns are passed to each row's UpdateTick; UpdateTnSWithFeedTick also
            // formats trade times with TimeFormat.
            TimeFormat = Common.TimeCommon.TimeOutputFormatWithMs2;
            DateTimeFormat = Common.TimeCommon.DateTimeOutputFormatWithMs2;

            // Heat-map maximum rescans are throttled to one per second.
            _maxChangeBidUpdateHelper = new(TimeSpan.FromSeconds(1), DoMaxChangeBidUpdate);

            // Assigned through the property, which raises change notification and can queue a
            // heat-map rescan through the helper created just above.
            SymbolsSource = new ObservableCollection<SymbolsItemViewModel>();
            // Lets the grid's binding read SymbolsSource under _symbolsSourceLocker. Every change
            // to the collection from any thread must take this same lock.
            BindingOperations.EnableCollectionSynchronization(SymbolsSource, _symbolsSourceLocker);

            _controller = controller;
            // Handlers may be raised on non-UI threads; the ones that touch rows either take
            // _symbolsSourceLocker or marshal to the dispatcher first.
            _controller.SubscribeOnAccountInfo(OnAccountInfoUpdate);
            _controller.SubscribeOnConnectionStatusUpdate(OnConnectionStatusEvent);
            _controller.SubscribeOnVolumeInLotsChanged(OnVolumeInLotsChanged);
            _controller.SubscribeOnLogInNotification(OnController_LogInNotification);
            // Feed and trade session updates share one handler that refreshes every row's session
            // status and tooltip.
            _controller.SubscribeOnFeedSessionUpdate(OnFeedTradeSessionUpdate);
            _controller.SubscribeOnTradeSessionUpdate(OnFeedTradeSessionUpdate);
            _controller.SubscribeOnAssetLogosChanged(OnAssetLogosChanged);
            _controller.SubscribeOnAssetLogosVisibilityChanged(OnAssetLogosVisibilityChanged);
            _controller.SubscribeOnStocksAsset2LogosVisibilityChanged(OnStocksAsset2LogosVisibilityChanged);
            _controller.SubscribeOnThemeChanging(OnThemeChanging);
            _controller.SubscribeOnPortfolioSymbolsEvent(OnController_PortfolioSymbolsEvent);
            _controller.SubscribeOnSymbolGroupsEvent(OnSymbolGroupsEvent);
            _controller.SubscribeOnDefaultSettingsArrived(OnDefaultSettingsArrived);
            _controller.SubscribeOnSymbolSentimentsEvent(OnSymbolSentiments);
            _controller.SubscribeOnHeatMapColoringModeChanged(OnHeatMapColoringModeChanged);

            // Assigning the configured mode goes through the setter, which forwards it to the
            // controller when it differs from the field's starting value.
            HeatMapColoringMode = Config.Instance.Trading.HeatMapColoringMode;
            // The command flips between Enabled and Disabled through
            // OnChangeHeatMapColoringCommand.
            ChangeHeatMapColoringCommand = new DevExpress.Mvvm.DelegateCommand(OnChangeHeatMapColoringCommand);

            // Replaces the instance made by the field initializer; only this new instance gets the
            // Closed handler that cleans up the popup items.
            _filterSymbolsContextMenu = new ContextMenu();
            _filterSymbolsContextMenu.Closed += FilterSymbolsContextMenuOnClosed;

            // Starts the stale-tick check; see VerifyTickTimerOnElapsed.
            InitVerifyTickTimer();
        }

        #region Visibility

        public bool IsContextMenuForSymbol
        {
            get { return _isContextMenuForSymbol; }
            set
            {
                // The flag is stored and notified unconditionally, then the three properties
                // derived from it are raised so the menu bindings re-read them.
                _isContextMenuForSymbol = value;
                RaisePropertyChanged(nameof(IsContextMenuForSymbol));
                RaisePropertyChanged(nameof(IsContextMenuForSymbolAndFavoritesGroup));
                RaisePropertyChanged(nameof(IsContextMenuForSymbolOrFavoritesGroup));
                RaisePropertyChanged(nameof(IsContextMenuForSymbolAndNotFavoritesSymbolGroup));
            }
        }

        /// <summary>
        /// True only when the menu targets a symbol row while the Favorites group is selected.
        /// </summary>
        public bool IsContextMenuForSymbolAndFavoritesGroup => IsContextMenuForSymbol && IsFavoritesSymbolGroup;

        public bool IsContextMenuForSymbolOrFavoritesGroup => IsContextMenuForSymbol || IsFavoritesSymbolGroup;

        public bool IsContextMenuForSymbolAndNotFavoritesSymbolGroup => IsContextMenuForSymbol && !IsFavoritesSymbolGroup;

        public bool IsCashAccount
        {
            get
            {
                // Queried fresh on every read; a missing controller or missing account info counts
                // as a non-cash account.
                var ai = _controller?.GetAccountInfo();

                return ai != null && ai.AccountingType == Common.BusinessObjects.AccountingType.Cash;
            }
        }

        internal Common.BusinessObjects.AccountInfo GetAccountInfo()
        {
            // Returns null when there is no controller or the controller has no account info.
            return _controller?.GetAccountInfo();
        }

        public string TimeFormat { get; set; }

        public string DateTimeFormat { get; set; }

        /// <summary>
        /// Fetched from the controller on every access, so callers null-check it; it is null when
        /// there is no controller.
        /// </summary>
        public Common.Storages.SymbolsDataStorage SymbolStorage => _controller?.GetSymbolsDataStorage();

        #endregion

        #region Symbol collections

        public ObservableCollection<SymbolsItemViewModel> SymbolsSource
        {
            get { return _symbolsSource; }
            set
            {
                _symbolsSource = value;
                RaisePropertyChanged(nameof(SymbolsSource));

                // A different collection can change the largest visible ChangeBid, so a rescan is
                // queued.
                UpdateMaxChangeBid();
            }
        }

        /// <summary>
        /// Rows of the selected ranked group in server order. They are the same row objects that
        /// SymbolsSource holds, added by FillGroupItemSource.
        /// </summary>
        public ObservableCollection<SymbolsItemViewModel> GroupSymbolSource
        {
            get { return _groupSymbolSource; }
            set
            {
                _groupSymbolSource = value;
                RaisePropertyChanged(nameof(GroupSymbolSource));
            }
        }

        public SymbolsItemViewModel SelectedSymbolItem
        {
            get { return _selectedSymbolItem; }
            set
            {
                // Reference equality: reselecting the same row raises neither SelectedItemChanged
                // nor any property notification.
                if (_selectedSymbolItem == value)
                    return;

                _selectedSymbolItem = value;
                // Outside listeners hear of the change before the bindings do; a null selection
                // raises no SelectedItemChanged at all.
                OnSelectedItemChanged(_selectedSymbolItem);

                RaisePropertyChanged(nameof(SelectedSymbolItem));
                RaisePropertyChanged(nameof(IsSymbolSelected));
            }
        }

        public bool IsSymbolSelected
        {
            get { return SelectedSymbolItem != null; }
        }

        public bool IsAnySymbolVisible
        {
            get { return _isAnySymbolVisible; }
            set
            {
                // Notifies only on a real change, which matters because
                // UpdateIsAnySymbolVisibleHidden runs after every single visibility change.
                if (_isAnySymbolVisible == value)
                    return;

                _isAnySymbolVisible = value;
                RaisePropertyChanged(nameof(IsAnySymbolVisible));
            }
        }

        public bool IsAnySymbolHidden
        {
            get { return _isAnySymbolHidden; }
            set
            {
                if (_isAnySymbolHidden == value)
                    return;

                _isAnySymbolHidden = value;
                RaisePropertyChanged(nameof(IsAnySymbolHidden));
            }
        }

        private void UpdateIsAnySymbolVisibleHidden()
        {
            // Takes the symbols lock itself; callers such as ChangeItemVisibility already hold it,
            // which works because Monitor locks are reentrant on the same thread.
            lock (_symbolsSourceLocker)
            {
                if (SymbolsSource != null)
                {
                    // Example: rows A visible and B hidden make both flags true; an empty list
                    // makes both false, since Any finds nothing.
                    IsAnySymbolVisible = SymbolsSource.Any(symbolsItem => symbolsItem.IsVisible);
                    IsAnySymbolHidden = SymbolsSource.Any(symbolsItem => !symbolsItem.IsVisible);
                }
            }
        }

        public bool SearchBoxVisible
        {
            get { return _searchBoxVisible; }
            set
            {
                _searchBoxVisible = value;
                RaisePropertyChanged(nameof(SearchBoxVisible));
            }
        }

        public bool SearchBoxAutoShow
        {
            get { return _searchBoxAutoShow; }
            private set { _searchBoxAutoShow = value; }
        }

        #endregion

        #region Columns Visibility Properties

        public bool TimeColumnVisible
        {
            get { return _timeColumnVisible; }
            set
            {
                // Like every column flag setter here, it raises notification even when the value
                // did not change.
                _timeColumnVisible = value;
                RaisePropertyChanged(nameof(TimeColumnVisible));
            }
        }

        public bool SpreadColumnVisible
        {
            get { return _spreadColumnVisible; }
            set
            {
                _spreadColumnVisible = value;
                RaisePropertyChanged(nameof(SpreadColumnVisible));
            }
        }

        public bool HighBidColumnVisible
        {
            get { return _highBidColumnVisible; }
            set
            {
                _highBidColumnVisible = value;
                RaisePropertyChanged(nameof(HighBidColumnVisible));
            }
        }

        public bool LowBidColumnVisible
        {
            get { return _lowBidColumnVisible; }
            set
            {
                _lowBidColumnVisible = value;
                RaisePropertyChanged(nameof(LowBidColumnVisible));
            }
        }

        public bool OpenBidColumnVisible
        {
            get { return _openBidColumnVisible; }
            set
            {
                _openBidColumnVisible = value;
                RaisePropertyChanged(nameof(OpenBidColumnVisible));
            }
        }

        public bool CloseBidColumnVisible
        {
            get { return _closeBidColumnVisible; }
            set
            {
                _closeBidColumnVisible = value;
                RaisePropertyChanged(nameof(CloseBidColumnVisible));
            }
        }

        public bool HighAskColumnVisible
        {
            get { return _highAskColumnVisible; }
            set
            {
                _highAskColumnVisible = value;
                RaisePropertyChanged(nameof(HighAskColumnVisible));
            }
        }

        public bool LowAskColumnVisible
        {
            get { return _lowAskColumnVisible; }
            set
            {
                _lowAskColumnVisible = value;
                RaisePropertyChanged(nameof(LowAskColumnVisible));
            }
        }

        public bool OpenAskColumnVisible
        {
            get { return _openAskColumnVisible; }
            set
            {
                _openAskColumnVisible = value;
                RaisePropertyChanged(nameof(OpenAskColumnVisible));
            }
        }

        public bool CloseAskColumnVisible
        {
            get { return _closeAskColumnVisible; }
            set
            {
                _closeAskColumnVisible = value;
                RaisePropertyChanged(nameof(CloseAskColumnVisible));
            }
        }

        public bool ChangeBidColumnVisible
        {
            get { return _changeBidColumnVisible; }
            set
            {
                _changeBidColumnVisible = value;
                RaisePropertyChanged(nameof(ChangeBidColumnVisible));
            }
        }

        public bool TotalBidVolumeColumnVisible
        {
            get { return _totalBidVolumeColumnVisible; }
            set
            {
                _totalBidVolumeColumnVisible = value;
                RaisePropertyChanged(nameof(TotalBidVolumeColumnVisible));
            }
        }

        public bool TotalAskVolumeColumnVisible
        {
            get { return _totalAskVolumeColumnVisible; }
            set
            {
                _totalAskVolumeColumnVisible = value;
                RaisePropertyChanged(nameof(TotalAskVolumeColumnVisible));
            }
        }

        public bool LastTimeColumnVisible
        {
            get { return _lastTimeColumnVisible; }
            set
            {
                _lastTimeColumnVisible = value;
                RaisePropertyChanged(nameof(LastTimeColumnVisible));
            }
        }

        public bool LastPriceColumnVisible
        {
            get { return _lastPriceColumnVisible; }
            set
            {
                _lastPriceColumnVisible = value;
                RaisePropertyChanged(nameof(LastPriceColumnVisible));
            }
        }

        public bool LastVolumeColumnVisible
        {
            get { return _lastVolumeColumnVisible; }
            set
            {
                _lastVolumeColumnVisible = value;
                RaisePropertyChanged(nameof(LastVolumeColumnVisible));
            }
        }

        public bool HighLastPriceColumnVisible
        {
            get { return _highLastPriceColumnVisible; }
            set
            {
                _highLastPriceColumnVisible = value;
                RaisePropertyChanged(nameof(HighLastPriceColumnVisible));
            }
        }

        public bool LowLastPriceColumnVisible
        {
            get { return _lowLastPriceColumnVisible; }
            set
            {
                _lowLastPriceColumnVisible = value;
                RaisePropertyChanged(nameof(LowLastPriceColumnVisible));
            }
        }

        public bool DailyVolumeColumnVisible
        {
            get { return _dailyVolumeColumnVisible; }
            set
            {
                _dailyVolumeColumnVisible = value;
                RaisePropertyChanged(nameof(DailyVolumeColumnVisible));
            }
        }

        public bool MarginCurrencyColumnVisible
        {
            get { return _marginCurrencyColumnVisible; }
            set
            {
                _marginCurrencyColumnVisible = value;
                RaisePropertyChanged(nameof(MarginCurrencyColumnVisible));
            }
        }

        public bool ProfitCurrencyColumnVisible
        {
            get { return _profitCurrencyColumnVisible; }
            set
            {
                _profitCurrencyColumnVisible = value;
                RaisePropertyChanged(nameof(ProfitCurrencyColumnVisible));
            }
        }

        public bool SentimentIndicatorColumnVisible
        {
            // The sentiment column is always hidden for cash accounts, whatever the stored flag
            // says. OnAccountInfoUpdate raises this property again when the account changes.
            get { return _sentimentIndicatorColumnVisible && !IsCashAccount; }
            set
            {
                // The raw flag is stored as given, so after a switch from a cash to a non-cash
                // account the column shows again without the user setting it.
                _sentimentIndicatorColumnVisible = value;
                RaisePropertyChanged(nameof(SentimentIndicatorColumnVisible));
            }
        }

        public bool AutoArrangeColumns
        {
            get
            {
                return _autoArrangeColumns;
            }
            set
            {
                // CanResizeColumns reads the same field, so both properties are raised together.
                _autoArrangeColumns = value;
                RaisePropertyChanged(nameof(AutoArrangeColumns));
                RaisePropertyChanged(nameof(CanResizeColumns));
            }
        }

        public bool CanResizeColumns => !_autoArrangeColumns;

        public bool GridLinesVisible
        {
            get { return _gridLinesVisible; }
            set
            {
                _gridLinesVisible = value;
                RaisePropertyChanged(nameof(GridLinesVisible));
            }
        }

        #endregion

        #region ColumnWidth

        /// <summary>
        /// While loading, the value is stored but neither raised nor saved. SetColumnWidths ends
        /// with a single save.
        /// </summary>
        public DataGridLength SymbolColumnWidth
        {
            get => _symbolColumnWidth;
            set
            {
                // DataGridLength compares by value and unit type, so a width equal to the stored
                // one, for example one the view writes back, causes neither notification nor save.
                if (_symbolColumnWidth == value) return;
                _symbolColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(SymbolColumnWidth));
                SaveColumnsWidths();
            }
        }

        /// <summary>
        /// Same pattern as SymbolColumnWidth: compare, store, stop while loading, otherwise notify
        /// and save.
        /// </summary>
        public DataGridLength BidColumnWidth
        {
            get => _bidColumnWidth;
            set
            {
                if (_bidColumnWidth == value) return;
                _bidColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(BidColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength AskColumnWidth
        {
            get => _askColumnWidth;
            set
            {
                if (_askColumnWidth == value) return;
                _askColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(AskColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength SpreadColumnWidth
        {
            get => _spreadColumnWidth;
            set
            {
                if (_spreadColumnWidth == value) return;
                _spreadColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(SpreadColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength TimeColumnWidth
        {
            get => _timeColumnWidth;
            set
            {
                if (_timeColumnWidth == value) return;
                _timeColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(TimeColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength HighBidColumnWidth
        {
            get => _highBidColumnWidth;
            set
            {
                if (_highBidColumnWidth == value) return;
                _highBidColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(HighBidColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength LowBidColumnWidth
        {
            get => _lowBidColumnWidth;
            set
            {
                if (_lowBidColumnWidth == value) return;
                _lowBidColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(LowBidColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength OpenBidColumnWidth
        {
            get => _openBidColumnWidth;
            set
            {
                if (_openBidColumnWidth == value) return;
                _openBidColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(OpenBidColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength CloseBidColumnWidth
        {
            get => _closeBidColumnWidth;
            set
            {
                if (_closeBidColumnWidth == value) return;
                _closeBidColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(CloseBidColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength HighAskColumnWidth
        {
            get => _highAskColumnWidth;
            set
            {
                if (_highAskColumnWidth == value) return;
                _highAskColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(HighAskColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength LowAskColumnWidth
        {
            get => _lowAskColumnWidth;
            set
            {
                if (_lowAskColumnWidth == value) return;
                _lowAskColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(LowAskColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength OpenAskColumnWidth
        {
            get => _openAskColumnWidth;
            set
            {
                if (_openAskColumnWidth == value) return;
                _openAskColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(OpenAskColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength CloseAskColumnWidth
        {
            get => _closeAskColumnWidth;
            set
            {
                if (_closeAskColumnWidth == value) return;
                _closeAskColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(CloseAskColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength ChangeBidColumnWidth
        {
            get => _changeBidColumnWidth;
            set
            {
                if (_changeBidColumnWidth == value) return;
                _changeBidColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(ChangeBidColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength BidVolumeColumnWidth
        {
            get => _bidVolumeColumnWidth;
            set
            {
                if (_bidVolumeColumnWidth == value) return;
                _bidVolumeColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(BidVolumeColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength AskVolumeColumnWidth
        {
            get => _askVolumeColumnWidth;
            set
            {
                if (_askVolumeColumnWidth == value) return;
                _askVolumeColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(AskVolumeColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength LastTimeColumnWidth
        {
            get => _lastTimeColumnWidth;
            set
            {
                if (_lastTimeColumnWidth == value) return;
                _lastTimeColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(LastTimeColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength LastPriceColumnWidth
        {
            get => _lastPriceColumnWidth;
            set
            {
                if (_lastPriceColumnWidth == value) return;
                _lastPriceColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(LastPriceColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength LastVolumeColumnWidth
        {
            get => _lastVolumeColumnWidth;
            set
            {
                if (_lastVolumeColumnWidth == value) return;
                _lastVolumeColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(LastVolumeColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength HighLastPriceColumnWidth
        {
            get => _highLastPriceColumnWidth;
            set
            {
                if (_highLastPriceColumnWidth == value) return;
                _highLastPriceColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(HighLastPriceColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength LowLastPriceColumnWidth
        {
            get => _lowLastPriceColumnWidth;
            set
            {
                if (_lowLastPriceColumnWidth == value) return;
                _lowLastPriceColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(LowLastPriceColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength DailyVolumeColumnWidth
        {
            get => _dailyVolumeColumnWidth;
            set
            {
                if (_dailyVolumeColumnWidth == value) return;
                _dailyVolumeColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(DailyVolumeColumnWidth));
                SaveColumnsWidths();
            }
        }

        /// <summary>
        /// Bindings must use this exact property spelling; nameof keeps the notification name
        /// matched to it.
        /// </summary>
        public DataGridLength MarginCurrencColumnWidth
        {
            get => _marginCurrencyColumnWidth;
            set
            {
                if (_marginCurrencyColumnWidth == value) return;
                _marginCurrencyColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(MarginCurrencColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength ProfitCurrencColumnWidth
        {
            get => _profitCurrencyColumnWidth;
            set
            {
                if (_profitCurrencyColumnWidth == value) return;
                _profitCurrencyColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(ProfitCurrencColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength SentimentIndicatorColumnWidth
        {
            get => _sentimentIndicatorColumnWidth;
            set
            {
                if (_sentimentIndicatorColumnWidth == value) return;
                _sentimentIndicatorColumnWidth = value;
                if (_isLoading) return;

                RaisePropertyChanged(nameof(SentimentIndicatorColumnWidth));
                SaveColumnsWidths();
            }
        }

        /// <summary>
        /// Starts as true, so widths set before the first SetColumnWidths update only the fields,
        /// with no notification and no save.
        /// </summary>
        private bool _isLoading = true;
        /// <summary>
        /// Applies stored widths through the view. _isLoading suppresses the width setters'
        /// notifications and saves while the view writes the values back, and widths are then saved
        /// once at the end. Null columns do nothing.
        /// </summary>
        public void SetColumnWidths(QuotesSymbolsColumns clmns, bool autoArr)
        {
            // Null columns return before _isLoading is touched, so neither the view callback nor
            // the save happens.
            if (clmns == null) return;
            // The flag is cleared in finally, so a handler that throws cannot leave every later
            // width change silenced.
            try
            {
                _isLoading = true;
                OnSetColumnWidths?.Invoke(clmns, autoArr);
            }
            finally
            {
                _isLoading = false;
            }

            // Runs after _isLoading is cleared, so it passes the guard in SaveColumnsWidths and
            // raises OnSaveColumnWidths even if no handler changed a width.
            SaveColumnsWidths();
        }

        private void SaveColumnsWidths()
        {
            // The single guard shared by every width setter and by SetColumnWidths.
            if (_isLoading)
                return;

            OnSaveColumnWidths?.Invoke();
        }

        #endregion

        #region Column names

        public string MarginCurrencyColumnHeader
        {
            get { return _marginCurrencyColumnHeader; }
            set
            {
                // Set by RefreshColumnHeadersForAccount; notifies on every assignment.
                _marginCurrencyColumnHeader = value;
                RaisePropertyChanged(nameof(MarginCurrencyColumnHeader));
            }
        }

        public string ProfitCurrencyColumnHeader
        {
            get { return _profitCurrencyColumnHeader; }
            set
            {
                _profitCurrencyColumnHeader = value;
                RaisePropertyChanged(nameof(ProfitCurrencyColumnHeader));
            }
        }

        #endregion

        #region Tooltip Properties

        /// <summary>
        /// Each tooltip setter notifies on every assignment; RefreshColumnHeadersForAccount assigns
        /// all of them in one pass.
        /// </summary>
        public string BidTooltip
        {
            get { return _bidTooltip; }
            set
            {
                _bidTooltip = value;
                RaisePropertyChanged(nameof(BidTooltip));
            }
        }

        public string AskTooltip
        {
            get { return _askTooltip; }
            set
            {
                _askTooltip = value;
                RaisePropertyChanged(nameof(AskTooltip));
            }
        }

        public string SpreadTooltip
        {
            get { return _spreadTooltip; }
            set
            {
                _spreadTooltip = value;
                RaisePropertyChanged(nameof(SpreadTooltip));
            }
        }

        public string TimeTooltip
        {
            get { return _timeTooltip; }
            set
            {
                _timeTooltip = value;
                RaisePropertyChanged(nameof(TimeTooltip));
            }
        }

        public string HighTooltip
        {
            get { return _highTooltip; }
            set
            {
                _highTooltip = value;
                RaisePropertyChanged(nameof(HighTooltip));
            }
        }

        public string LowTooltip
        {
            get { return _lowTooltip; }
            set
            {
                _lowTooltip = value;
                RaisePropertyChanged(nameof(LowTooltip));
            }
        }

        public string OpenTooltip
        {
            get { return _openTooltip; }
            set
            {
                _openTooltip = value;
                RaisePropertyChanged(nameof(OpenTooltip));
            }
        }

        public string CloseTooltip
        {
            get { return _closeTooltip; }
            set
            {
                _closeTooltip = value;
                RaisePropertyChanged(nameof(CloseTooltip));
            }
        }

        public string HighAskTooltip
        {
            get { return _highAskTooltip; }
            set
            {
                _highAskTooltip = value;
                RaisePropertyChanged(nameof(HighAskTooltip));
            }
        }

        public string LowAskTooltip
        {
            get { return _lowAskTooltip; }
            set
            {
                _lowAskTooltip = value;
                RaisePropertyChanged(nameof(LowAskTooltip));
            }
        }

        public string OpenAskTooltip
        {
            get { return _openAskTooltip; }
            set
            {
                _openAskTooltip = value;
                RaisePropertyChanged(nameof(OpenAskTooltip));
            }
        }

        public string CloseAskTooltip
        {
            get { return _closeAskTooltip; }
            set
            {
                _closeAskTooltip = value;
                RaisePropertyChanged(nameof(CloseAskTooltip));
            }
        }

        public string ChangeTooltip
        {
            get { return _changeTooltip; }
            set
            {
                _changeTooltip = value;
                RaisePropertyChanged(nameof(ChangeTooltip));
            }
        }

        public string BidVolumeTooltip
        {
            get { return _bidVolumeTooltip; }
            set
            {
                _bidVolumeTooltip = value;
                RaisePropertyChanged(nameof(BidVolumeTooltip));
            }
        }

        public string AskVolumeTooltip
        {
            get { return _askVolumeTooltip; }
            set
            {
                _askVolumeTooltip = value;
                RaisePropertyChanged(nameof(AskVolumeTooltip));
            }
        }

        public string LastTimeTooltip
        {
            get { return _lastTimeTooltip; }
            set
            {
                _lastTimeTooltip = value;
                RaisePropertyChanged(nameof(LastTimeTooltip));
            }
        }

        public string LastPriceTooltip
        {
            get { return _lastPriceTooltip; }
            set
            {
                _lastPriceTooltip = value;
                RaisePropertyChanged(nameof(LastPriceTooltip));
            }
        }

        public string LastVolumeTooltip
        {
            get { return _lastVolumeTooltip; }
            set
            {
                _lastVolumeTooltip = value;
                RaisePropertyChanged(nameof(LastVolumeTooltip));
            }
        }

        public string HighLastPriceTooltip
        {
            get { return _highLastPriceTooltip; }
            set
            {
                _highLastPriceTooltip = value;
                RaisePropertyChanged(nameof(HighLastPriceTooltip));
            }
        }

        public string LowLastPriceTooltip
        {
            // Backed by _lowhLastPriceTooltip.
            get { return _lowhLastPriceTooltip; }
            set
            {
                _lowhLastPriceTooltip = value;
                RaisePropertyChanged(nameof(LowLastPriceTooltip));
            }
        }

        public string DailyVolumeTooltip
        {
            get { return _dailyVolumeTooltip; }
            set
            {
                _dailyVolumeTooltip = value;
                RaisePropertyChanged(nameof(DailyVolumeTooltip));
            }
        }

        public string MarginCurrencyTooltip
        {
            get { return _marginCurrencyTooltip; }
            set
            {
                _marginCurrencyTooltip = value;
                RaisePropertyChanged(nameof(MarginCurrencyTooltip));
            }
        }

        public string ProfitCurrencyTooltip
        {
            get { return _profitCurrencyTooltip; }
            set
            {
                _profitCurrencyTooltip = value;
                RaisePropertyChanged(nameof(ProfitCurrencyTooltip));
            }
        }

        public string SentimentIndicatorTooltip
        {
            get { return _sentimentIndicatorTooltip; }
            set
            {
                _sentimentIndicatorTooltip = value;
                RaisePropertyChanged(nameof(SentimentIndicatorTooltip));
            }
        }

        #endregion

        #region Visibility Commands

        /// <summary>
        /// None of these command properties is assigned in this class, so each stays null until
        /// something outside sets it; only ChangeHeatMapColoringCommand is built here.
        /// </summary>
        public ICommand SymbolsMenuClickedCommand { get; set; }

        public ICommand SymbolsAutoArrangeCommand { get; set; }

        public ICommand SymbolsGridLinesCommand { get; set; }

        public ICommand SymbolsTimeColumnVisibleCommand { get; set; }

        public ICommand SymbolsSpreadColumnVisibleCommand { get; set; }

        public ICommand SymbolsHighBidColumnVisibleCommand { get; set; }

        public ICommand SymbolsLowBidColumnVisibleCommand { get; set; }

        public ICommand SymbolsOpenBidColumnVisibleCommand { get; set; }

        public ICommand SymbolsCloseBidColumnVisibleCommand { get; set; }

        public ICommand SymbolsHighAskColumnVisibleCommand { get; set; }

        public ICommand SymbolsLowAskColumnVisibleCommand { get; set; }

        public ICommand SymbolsOpenAskColumnVisibleCommand { get; set; }

        public ICommand SymbolsCloseAskColumnVisibleCommand { get; set; }

        public ICommand SymbolsChangeBidColumnVisibleCommand { get; set; }

        public ICommand SymbolsTotalBidVolumeColumnVisibleCommand { get; set; }

        public ICommand SymbolsTotalAskVolumeColumnVisibleCommand { get; set; }

        public ICommand SymbolsLastTimeColumnVisibleCommand { get; set; }

        public ICommand SymbolsLastPriceColumnVisibleCommand { get; set; }

        public ICommand SymbolsLastVolumeColumnVisibleCommand { get; set; }

        public ICommand SymbolsHighLastPriceColumnVisibleCommand { get; set; }

        public ICommand SymbolsLowLastPriceColumnVisibleCommand { get; set; }

        public ICommand SymbolsDailyVolumeColumnVisibleCommand { get; set; }

        public ICommand SymbolsMarginCurrencyColumnVisibleCommand { get; set; }

        public ICommand SymbolsProfitCurrencyColumnVisibleCommand { get; set; }

        public ICommand SymbolsSentimentIndicatorColumnVisibleCommand { get; set; }

        #endregion

        #region Symbol data

        public void UpdateValues(Common.BusinessObjects.FeedTick tick)
        {
            // Filled inside the lock and acted on after it, so the throttled rescan is queued
            // without holding the symbols lock.
            bool canUpdateMaxChange = false;
            lock (_symbolsSourceLocker)
            {
                // Example: a visible row whose ChangeBid moves from 0.2 to 0.9 while the maximum
                // is 0.6 sets the flag and a rescan is queued.
                UpdateTickUnsafe(tick, out canUpdateMaxChange);
            }

            if (canUpdateMaxChange)
                UpdateMaxChangeBid();
        }

        public void UpdateLastTicksForSymbols(IEnumerable<string> symbols)
        {
            // Marshals to the UI thread. With no application or dispatcher the condition is true
            // and the BeginInvoke on null does nothing, so the call is dropped.
            if (!Application.Current?.Dispatcher?.CheckAccess() ?? true)
            {
                // The method group is dispatched with symbols as its argument, so this same method
                // runs again on the UI thread and the current call returns.
                Application.Current?.Dispatcher?.BeginInvoke(UpdateLastTicksForSymbols, symbols);
                return;
            }

            bool anyNeedToUpdateMaxChange = false;

            lock (_symbolsSourceLocker)
            {
                foreach (var symbol in symbols)
                {
                    // Either tick may be null; UpdateTickUnsafe treats a null tick like one
                    // without a symbol and returns early.
                    _controller.Get2LastTicks(symbol, out Common.BusinessObjects.FeedTick bidTick, out Common.BusinessObjects.FeedTick askTick);
                    bool needToUpdateMaxChange;
                    UpdateTickUnsafe(bidTick, out needToUpdateMaxChange);
                    // The two sides are OR-ed across the whole batch, so one rescan covers every
                    // symbol in the call.
                    anyNeedToUpdateMaxChange |= needToUpdateMaxChange;
                    UpdateTickUnsafe(askTick, out needToUpdateMaxChange);
                    anyNeedToUpdateMaxChange |= needToUpdateMaxChange;
                }
            }

            if (anyNeedToUpdateMaxChange)
                UpdateMaxChangeBid();
        }

        /// <summary>
        /// Applies one tick under the caller's lock, and reports whether the heat-map maximum may
        /// need a rescan. Only visible rows can affect it. Any exception is swallowed so one bad
        /// tick cannot stop a batch.
        /// </summary>
        private void UpdateTickUnsafe(Common.BusinessObjects.FeedTick tick, out bool updateMaxChangeBid)
        {
            // Set first so the out value is false on every early return and when an exception is
            // swallowed.
            updateMaxChangeBid = false;

            try
            {
                // tick?.Symbol sends a null tick into the same early return as an empty symbol
                // name.
                if (string.IsNullOrEmpty(tick?.Symbol))
                    return;

                SymbolsItemViewModel symbolsItemViewModel;
                if (_symbolsDictionary.TryGetValue(tick.Symbol, out symbolsItemViewModel) && symbolsItemViewModel != null)
                {
                    // ChangeBid is read before and after UpdateTick so the check below can compare
                    // the two values.
                    var prevSymbolChangeBid = symbolsItemViewModel.ChangeBid;
                    symbolsItemViewModel.UpdateTick(tick, TimeFormat, DateTimeFormat);

                    // Hidden rows cannot affect the maximum because DoMaxChangeBidUpdate skips
                    // them, so they never ask for a rescan.
                    if (symbolsItemViewModel.IsVisible)
                        updateMaxChangeBid = CheckNeedToUpdateChangeBidUnsafe(prevSymbolChangeBid, symbolsItemViewModel.ChangeBid);
                }

                // For a last-price symbol the trade tick also feeds the Time and Sales columns of
                // its trading symbol row and of its own row, when present.
                if (_controller.GetIsLastSymbol(tick.Symbol))
                {
                    // Maps the last-price symbol to its trading symbol; an empty result skips that
                    // row and only the symbol's own row is updated.
                    var lastSymbolName = _controller.GetTradingSymbolName(tick.Symbol, false);
                    if (!string.IsNullOrEmpty(lastSymbolName) && _symbolsDictionary.TryGetValue(lastSymbolName, out symbolsItemViewModel) && symbolsItemViewModel != null)
                        UpdateTnSWithFeedTick(symbolsItemViewModel, tick);

                    if (_symbolsDictionary.TryGetValue(tick.Symbol, out symbolsItemViewModel) && symbolsItemViewModel != null)
                        UpdateTnSWithFeedTick(symbolsItemViewModel, tick);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Going offline clears only the arrival flag of the side that dropped. This makes the next
        /// arrival from that side, together with the other side's data, configure the visible list
        /// again.
        /// </summary>
        private void OnConnectionStatusEvent(object sender, Common.ConnectionStatusEventArgs e)
        {
            // Other states change nothing, so a reconnect on its own does not reconfigure; the
            // next symbol list or account info arrival on the cleared side does.
            if (e.State == Common.ConnectionState.Offline)
            {
                if (e.EventSource == Common.ClientSide.Feeding)
                    _symbolsArrived = false;
                if (e.EventSource == Common.ClientSide.Trading)
                    _accountInfoArrived = false;
            }
        }

        /// <summary>
        /// A new login starts the configuration cycle from scratch, including any postponed
        /// default-settings retry and any pending reset.
        /// </summary>
        private void OnController_LogInNotification(object sender, Common.LogInNotificationEventArgs logInNotificationEventArgs)
        {
            // Both arrival flags are cleared, so data that arrived for the previous login cannot
            // satisfy the check for this one.
            _symbolsArrived = false;
            _accountInfoArrived = false;
            _needToConfigureSymbolsByDefaultSettings = false;
            _isResetToDefault = false;
        }

        /// <summary>
        /// Runs synchronously on the UI thread. It may complete the configuration, then refreshes
        /// per-row tooltips and sentiments, and the cash-account dependent columns.
        /// </summary>
        private void OnAccountInfoUpdate(Common.BusinessObjects.AccountInfo prevAccountInfo, Common.BusinessObjects.AccountInfo accinfo)
        {
            // Invoke blocks the calling thread until the UI thread has run the whole action.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Set inside the dispatched action, so ConfigureSymbolVisibilityIfPossible sees it
                // in the same pass.
                _accountInfoArrived = true;

                // The follow-up refresh and menu rebuild run only when a configuration was
                // actually applied in this pass.
                if (ConfigureSymbolVisibilityIfPossible())
                {
                    UpdateIsAnySymbolVisibleHidden();
                    OnSymbolsUpdated.Invoke();
                    CreateFilterSymbolMenu();
                }

                lock (_symbolsSourceLocker)
                {
                    // Every row refreshes its tooltip and sentiments here, visible or not.
                    foreach (SymbolsItemViewModel item in SymbolsSource)
                    {
                        item.UpdateSymbolToolTip();
                        item.UpdateSentiments();
                    }
                }

                // IsCashAccount has no backing field, so raising it here is how bindings learn
                // about the new account type.
                RaisePropertyChanged(nameof(IsCashAccount));
                RaisePropertyChanged(nameof(SentimentIndicatorColumnVisible));
            });
        }

        /// <summary>
        /// If configuration was postponed for default settings, it is retried now. Otherwise only
        /// the cap is enforced, because the new settings may lower MaxSymbolsCountInMarketWatch.
        /// </summary>
        private void OnDefaultSettingsArrived(object sender, Common.DefaultSettingsEventArgs e)
        {
            // Null-conditional access means the event is ignored when there is no application or
            // dispatcher.
            Application.Current?.Dispatcher?.Invoke(() =>
            {
                var needToConfigureSymbolsByDefaultSettings = false;
                // The flag is read under _objectLock because ConfigureSymbolVisibilityIfPossible
                // sets it under the same lock.
                lock (_objectLock)
                    needToConfigureSymbolsByDefaultSettings = _needToConfigureSymbolsByDefaultSettings;

                // ConfigureSymbolVisibilityIfPossible clears this flag itself once it succeeds; on
                // another postponement it stays set.
                if (needToConfigureSymbolsByDefaultSettings)
                {
                    if (ConfigureSymbolVisibilityIfPossible())
                    {
                        UpdateIsAnySymbolVisibleHidden();
                        OnSymbolsUpdated.Invoke();
                        CreateFilterSymbolMenu();
                    }
                }
                else
                {
                    // Example: with the cap lowered from 50 to 30 and 40 visible rows, the last 10
                    // visible rows are hidden and the profile is saved.
                    EnsureVisibleSymbolsCount();
                }
            });
        }

        private void OnSymbolSentiments(object sender, EventArgs e) => UpdateSentiments();

        private void UpdateSentiments()
        {
            // May run on the thread that raised the sentiment event, so the walk holds the same
            // lock as collection changes.
            lock (_symbolsSourceLocker)
            {
                foreach (SymbolsItemViewModel item in SymbolsSource)
                    item.UpdateSentiments();
            }
        }

        public bool GetIsSymbolSourceEmpty()
        {
            bool isSymbolSourceEmpty = false;

            lock (_symbolsSourceLocker)
            {
                // A null collection counts as empty, which sends UpdateValues down the first-fill
                // path.
                isSymbolSourceEmpty = SymbolsSource == null || SymbolsSource.Count == 0;
            }

            return isSymbolSourceEmpty;
        }

        /// <summary>
        /// Returns the same object the grid binding synchronizes on; a caller that holds it blocks
        /// every row update and tick here.
        /// </summary>
        public object GetSymbolsSourceLocker() => _symbolsSourceLocker;

        public List<string> GetSymbolsList()
        {
            // The initial empty list is replaced inside the lock; the copy made by ToList lets
            // callers iterate after the lock is released.
            List<string> symbolsList = new List<string>();
            lock (_symbolsSourceLocker)
            {
                // Keys come from the dictionary, so their order need not match the display order.
                symbolsList = _symbolsDictionary.Keys.ToList();
            }
            return symbolsList;
        }

        /// <summary>
        /// Entry point when a symbol list arrives. The first arrival fills an empty grid with
        /// hidden rows. Later arrivals are merged and saved to the profile. The visible set is
        /// configured only once the account info is also present.
        /// </summary>
        public void UpdateValues(IEnumerable<string> source = null)
        {
            // Set before any work so the configuration check at the end can see this arrival.
            _symbolsArrived = true;

            // A null source becomes an empty list: on an empty grid that adds nothing, and on a
            // filled grid UpdateSymbolsCollection then drops every row.
            var symbolsList = source != null ? source.ToList() : new List<string>();

            // The first fill adds rows hidden; the configuration step below decides which become
            // visible.
            if (GetIsSymbolSourceEmpty())
                AddSymbolsCollection(symbolsList, false);
            else
            {
                UpdateSymbolsCollection(symbolsList);
                // Rows may have been added or dropped, which changes the stored order, so the
                // profile is written again.
                SaveProfile();
            }

            UpdateSentiments();

            // When configuration does not run, because one side is still missing or defaults are
            // pending, the visibility flags are not recomputed here.
            if (ConfigureSymbolVisibilityIfPossible())
            {
                UpdateIsAnySymbolVisibleHidden();
            }

            // Raised, and the filter menu rebuilt, on every arrival whether or not a configuration
            // ran.
            OnSymbolsUpdated.Invoke();
            CreateFilterSymbolMenu();
        }

        /// <summary>
        /// Builds the visible list and its order once both the symbol list and the account info
        /// have arrived for the current login. The order of fallbacks is: the saved per-account
        /// profile, then server default settings, then the local default config for the account
        /// type, then all symbols. Returns true only when a configuration was applied.
        /// </summary>
        private bool ConfigureSymbolVisibilityIfPossible()
        {
            // Lock order is _objectLock first, then _symbolsSourceLocker, taken inside the Try*
            // helpers. ResetToDefault nests them the same way, and any new code that needs both
            // locks must keep this order.
            lock (_objectLock)
            {
                // Both flags must be set; whichever of UpdateValues and OnAccountInfoUpdate sets
                // the second one triggers the configuration.
                if (_symbolsArrived && _accountInfoArrived)
                {
                    // A current login is required here; its login name and server address select
                    // the saved profile.
                    var loginInfo = _controller.GetCurrentLogin();

                    if (!TryConfigureSymbolsByProfile(loginInfo.Login, loginInfo.Server.Address))
                    {
                        // If default settings have not arrived yet, this step is postponed: the
                        // flag makes OnDefaultSettingsArrived run it again later. Both arrival
                        // flags stay set for that retry.
                        if (!_controller.IsDefaultSettingsArrived)
                        {
                            _needToConfigureSymbolsByDefaultSettings = true;
                            return false;
                        }

                        // Reached only when no saved profile exists for this login and server and
                        // default settings have arrived.
                        if (!TryConfigureSymbolsByDefaultSettings())
                        {
                            // The login's account type string is preferred; the account info's
                            // type converted to a string is the fallback when it is null.
                            string accountType = loginInfo.Account.AccountingType ?? _controller.GetAccountInfo().AccountingType.ToString();

                            // Example: an account type with no entry in the local config falls
                            // through to ShowAllSymbols, which still stops at
                            // MaxSymbolsCountInMarketWatch.
                            if (!TryConfigureSymbolsByDefaultConfig(accountType))
                                ShowAllSymbols();
                        }
                    }

                    // Runs whichever source was applied, so even a profile that was just loaded is
                    // saved back for this login.
                    UpdateMaxChangeBid();
                    SaveProfile();

                    // Clearing the flags makes later symbol or account updates skip this step
                    // until the next login or offline event sets them again. Without it, every
                    // account update would overwrite the user's current selection.
                    _symbolsArrived = false;
                    _accountInfoArrived = false;
                    _needToConfigureSymbolsByDefaultSettings = false;

                    // Portfolio symbols are only requested on a first login; the reply is merged
                    // in by OnController_PortfolioSymbolsEvent.
                    if (loginInfo != null && loginInfo.IsLoginFirstTime)
                        _controller.PortfolioSymbolsRequest();

                    // Only this path returns true; both early exits and the missing-arrival case
                    // return false.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Hides every row, then applies server defaults or local config. _isResetToDefault makes
        /// the next portfolio reply add portfolio symbols even when this is not a first login.
        /// </summary>
        public void ResetToDefault()
        {
            lock (_objectLock)
            {
                // Held inside _objectLock only long enough to hide the rows; the default-settings
                // steps below take it again as needed.
                lock (_symbolsSourceLocker)
                {
                    SymbolsSource?.ForEach(vm =>
                    {
                        // Only rows whose symbol model reports visible are touched; rows without a
                        // symbol stay as they are.
                        if (vm.Symbol != null && vm.Symbol.IsVisible)
                        {
                            vm.IsVisible = false;
                        }
                    });
                }

                // Unlike the login path, the saved profile is not consulted: server default
                // settings come first, then the local config, then all symbols.
                var loginInfo = _controller.GetCurrentLogin();

                if (!TryConfigureSymbolsByDefaultSettings())
                {
                    string accountType = loginInfo.Account.AccountingType ?? _controller.GetAccountInfo().AccountingType.ToString();

                    if (!TryConfigureSymbolsByDefaultConfig(accountType))
                        ShowAllSymbols();
                }

                UpdateMaxChangeBid();
                SaveProfile();

                // Set before the request so the reply handler, which runs later through the
                // dispatcher, sees it.
                _isResetToDefault = true;
                _controller.PortfolioSymbolsRequest();
            }

            // Raised after both locks are released.
            OnSymbolsUpdated.Invoke();
        }

        /// <summary>
        /// Shows the server's default symbols in list order, each one moved to its list index. It
        /// stops once the visible count reaches MaxSymbolsCountInMarketWatch. Returns true whenever
        /// the settings hold a list, even an empty one, so an empty list stops the fallback chain.
        /// </summary>
        private bool TryConfigureSymbolsByDefaultSettings()
        {
            if (_controller.IsDefaultSettingsArrived)
            {
                // A null DefaultSettings and a missing list both give null, which returns false
                // and lets the caller try the local config.
                List<string> defaultSymbolsList = _controller.DefaultSettings?.DefaultSymbolsList?.Value;
                if (defaultSymbolsList != null)
                {
                    lock (_symbolsSourceLocker)
                    {
                        // Counts rows by their symbol model's visibility flag, not the row's own
                        // IsVisible.
                        int visibleSymbolCount = SymbolsSource?.Count(s => s.Symbol != null && s.Symbol.IsVisible) ?? 0;
                        int maxSymbolCount = _controller.MaxSymbolsCountInMarketWatch;

                        // visibleSymbolCount starts from rows that are already visible and grows
                        // by one for each entry handled, so entries with no matching row still use
                        // up the cap.
                        for (int i = 0; i < defaultSymbolsList.Count; i++)
                        {
                            // Example: a cap of 20 with 18 rows already visible lets only the
                            // first two list entries through before the loop breaks.
                            if (visibleSymbolCount >= maxSymbolCount)
                                break;

                            var uniqueSymbolName = defaultSymbolsList[i];
                            ChangeItemVisibility(uniqueSymbolName, true);
                            // Entry i goes to position i; an entry with no matching row moves
                            // nothing, leaving whatever row is at that position in place.
                            MoveSymbolToIndex(uniqueSymbolName, i);

                            visibleSymbolCount++;
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same steps as the server defaults, but the list comes from the local config for the
        /// account type. Returns false only when that config has no entry for the type, and then
        /// all symbols are shown.
        /// </summary>
        private bool TryConfigureSymbolsByDefaultConfig(string accountType)
        {
            // Looked up by the account type string from the login, or from the account info when
            // the login has none.
            DefaultSymbols config = Config.Instance.DefaultSymbolsConfig.GetDefaultSymbolsByAccountType(accountType);
            if (config == null)
                return false;

            lock (_symbolsSourceLocker)
            {
                // Starts from rows already visible, as with the server list, so the cap accounts
                // for them.
                int visibleSymbolCount = SymbolsSource?.Count(s => s.Symbol != null && s.Symbol.IsVisible) ?? 0;
                int maxSymbolCount = _controller.MaxSymbolsCountInMarketWatch;

                // Entry i is moved to position i, the same placement rule as
                // TryConfigureSymbolsByDefaultSettings.
                for (int i = 0; i < config.Symbols.Count; i++)
                {
                    if (visibleSymbolCount >= maxSymbolCount)
                        break;

                    var uniqueSymbolName = config.Symbols[i];
                    ChangeItemVisibility(uniqueSymbolName, true);
                    MoveSymbolToIndex(uniqueSymbolName, i);

                    visibleSymbolCount++;
                }
            }

            return true;
        }

        /// <summary>
        /// Applies a saved profile. Every visible row is hidden first, then profile entries are
        /// shown up to MaxSymbolsCountInMarketWatch. Entries that match a row are moved to
        /// consecutive positions in profile order. Entries with no matching row do not use up a
        /// position, so a profile of A, X, B where X is unknown puts A at 0 and B at 1.
        /// </summary>
        private bool TryConfigureSymbolsByProfile(string loginName, string serverAddress)
        {
            // A null result means nothing was saved for this login and server pair, and the caller
            // moves on to the defaults.
            SymbolsProfile profile = Config.Instance.SymbolsConfig.GetSymbolsByAccountInfo(loginName, serverAddress);
            if (profile == null)
                return false;

            List<string> hiddenCurrencies;

            lock (_symbolsSourceLocker)
            {
                // Captured before hiding so the selection can be dropped if the profile leaves
                // that row hidden.
                var prevSelectedItem = SelectedSymbolItem;

                // Clears the row's IsVisible for every row whose symbol model reports visible, so
                // only profile entries end up shown.
                SymbolsSource?.ForEach((vm =>
                {
                    if (vm.Symbol != null && vm.Symbol.IsVisible)
                    {
                        vm.IsVisible = false;
                    }
                }));

                // symbolIndex advances for every matched entry, visible or not, so hidden rows
                // keep their saved place in the order too.
                int symbolIndex = 0; // custom symbol order
                int symbolCount = 0;
                int maxSymbolCount = _controller.MaxSymbolsCountInMarketWatch;

                for (int i = 0; i < profile.SymbolsList.Count; i++)
                {
                    SymbolProfile symbolProfile = profile.SymbolsList[i];

                    SymbolsItemViewModel symbolsItemViewModel =
                        _symbolsDictionary.GetOrDefault(symbolProfile.UniqueSymbolName ?? string.Empty);

                    // A miss by unique name falls back to a linear scan matching each row's
                    // DisplayName against the stored name.
                    if (symbolsItemViewModel == null)
                        // backward compatibility
                        symbolsItemViewModel = SymbolsSource?.FirstOrDefault(s => s.Symbol?.DisplayName ==
                                                                                  symbolProfile.UniqueSymbolName);

                    // Entries with no matching row are skipped without advancing symbolIndex.
                    if (symbolsItemViewModel != null)
                    {
                        // Profile entries past the cap stay hidden but are still reordered.
                        if (symbolProfile.IsVisible && symbolCount < maxSymbolCount)
                        {
                            // Example: with a cap of 2 and visible entries A, B and C, rows A and
                            // B are shown, while C stays hidden but still moves to index 2.
                            symbolsItemViewModel.IsVisible = true;
                            symbolCount++;
                        }

                        // The move uses the row's own unique name, so an entry matched by display
                        // name is still moved correctly.
                        MoveSymbolToIndex(symbolsItemViewModel.Symbol?.UniqueName, symbolIndex);
                        symbolIndex++;
                    }
                }

                // The selection is dropped when the profile hid it, so the grid never keeps a
                // hidden row selected.
                if (prevSelectedItem != null && !prevSelectedItem.IsVisible)
                {
                    // Assigning null raises only the property notifications, not
                    // SelectedItemChanged.
                    SelectedSymbolItem = null;
                }

                UpdateIsAnySymbolVisibleHidden();
            }

            // The hidden asset types saved in the profile rebuild the filter menu, which then
            // applies the filter to every row.
            hiddenCurrencies = GetUncheckedCurrenciesByListStr(profile.HiddenCurrencyList);
            // Runs after the symbols lock is released; the rebuild takes that lock again through
            // GetVisibleCurrencyTypes and SetFilterForEachSymbol.
            CreateFilterSymbolMenu(hiddenCurrencies);

            return true;
        }

        /// <summary>
        /// Trims the visible rows to MaxSymbolsCountInMarketWatch, hiding from the bottom of the
        /// list upward. For example, 12 visible rows with a cap of 10 hide the last two visible
        /// rows. Does nothing when the count is already within the cap.
        /// </summary>
        private void EnsureVisibleSymbolsCount()
        {
            bool needUpdate = false;
            lock (_symbolsSourceLocker)
            {
                // Returning inside the lock releases it; needUpdate stays false, so nothing is
                // rescanned or saved.
                if (SymbolsSource == null)
                    return;

                int visibleSymbolCount = SymbolsSource.Count(s => s.Symbol != null && s.Symbol.IsVisible);
                int maxCount = _controller.MaxSymbolsCountInMarketWatch;

                if (visibleSymbolCount <= maxCount)
                    return;

                // Walks from the bottom, so the rows nearest the top of the user's order stay
                // visible.
                for (int i = SymbolsSource.Count - 1; i >= 0; --i)
                {
                    var symbolsItemViewModel = SymbolsSource[i];
                    if (symbolsItemViewModel.IsVisible)
                    {
                        // Counts down only when the symbol model's flag really changed, so a row
                        // already hidden at the model level does not use up the trim.
                        if (ChangeItemVisibility(symbolsItemViewModel.Symbol?.UniqueName, false))
                            visibleSymbolCount--;
                    }

                    if (visibleSymbolCount <= maxCount)
                        break;
                }

                // Set whenever trimming ran, which covers every case where the visible count was
                // over the cap.
                needUpdate = true;
            }

            // Rescan, menu rebuild and save run after the lock is released.
            if (needUpdate)
            {
                UpdateMaxChangeBid();
                CreateFilterSymbolMenu();
                SaveProfile();
            }
        }

        /// <summary>
        /// Adds portfolio symbols to the visible list after a first login, or after ResetToDefault,
        /// until the cap is reached. Symbols that are already visible or unknown are skipped and do
        /// not use up the cap. Runs on the UI dispatcher.
        /// </summary>
        private void OnController_PortfolioSymbolsEvent(HashSet<string> portfolioSymbols)
        {
            // The null-conditional short-circuits the whole chain, so without an application the
            // reply is dropped; otherwise it is queued to the UI thread.
            Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
            {
                var loginInfo = _controller?.GetCurrentLogin();

                // _isResetToDefault alone is enough to enter, so a reset merges portfolio symbols
                // even when the reply is empty or null.
                if ((loginInfo != null && loginInfo.IsLoginFirstTime && portfolioSymbols?.Count > 0) || _isResetToDefault)
                {
                    // Cleared before merging, so at most one reply is merged per reset.
                    _isResetToDefault = false;

                    lock (_symbolsSourceLocker)
                    {
                        int visibleSymbolCount = SymbolsSource?.Count(s => s.Symbol != null && s.Symbol.IsVisible) ?? 0;
                        int maxSymbolCount = _controller.MaxSymbolsCountInMarketWatch;

                        // Iteration follows the HashSet's order, so which symbols fit under the
                        // cap does not follow any ranking.
                        foreach (var portfolioSymbol in portfolioSymbols ?? Enumerable.Empty<string>())
                        {
                            if (visibleSymbolCount >= maxSymbolCount)
                                break;

                            // Example: cap 10 with 9 visible and a portfolio of hidden A, unknown
                            // B and hidden C: B is skipped, the first of A and C reached is shown,
                            // and the loop then stops.
                            if (portfolioSymbol != null && _symbolsDictionary.TryGetValue(portfolioSymbol, out SymbolsItemViewModel item) && !item.IsVisible)
                            {
                                ChangeItemVisibility(portfolioSymbol, true);
                                visibleSymbolCount++;
                            }
                        }
                    }

                    // Runs whenever the branch was entered, even if no symbol was added.
                    UpdateMaxChangeBid();
                    SaveProfile();
                    OnSymbolsUpdated.Invoke();
                }
            }));
        }

        /// <summary>
        /// Backing field of GroupSymbolSource, created empty with the object so the group code
        /// never starts from null.
        /// </summary>
        public ObservableCollection<SymbolsItemViewModel> _groupSymbolSource = new();

        #endregion

        #region Update MarketWatch symbols list

        /// <summary>
        /// Unique symbol name to row, kept in step with SymbolsSource for constant-time tick
        /// routing.
        /// </summary>
        private Dictionary<string, SymbolsItemViewModel> _symbolsDictionary = new Dictionary<string, SymbolsItemViewModel>();

        /// <summary>
        /// Replaces the row set with the symbols in symbolsList. Existing rows keep their relative
        /// order and their view-model instances, so their live values survive. New symbols are
        /// appended at the end. Symbols that are no longer listed, or that the storage cannot
        /// resolve, are dropped. Duplicate names in the input collapse through the HashSet.
        /// </summary>
        private void UpdateSymbolsCollection(List<string> symbolsList)
        {
            // Always runs on the UI thread, because SymbolsSource is bound to the grid and is
            // cleared and refilled here.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                // Invoke blocks the calling thread until the UI thread has finished the whole
                // rebuild.
                Application.Current.Dispatcher.Invoke(UpdateSymbolsCollection, symbolsList);
                return;
            }

            lock (_symbolsSourceLocker)
            {
                // Example: rows [A, B, C] and a new list {C, D, A} give [A, C, D]: A and C keep
                // their relative order, B is dropped and D is appended.
                HashSet<string> symbolsSet = new HashSet<string>(symbolsList);
                var newSymbolsSource = new List<SymbolsItemViewModel>();
                Dictionary<string, SymbolsItemViewModel> newSymbolsDictionary = new Dictionary<string, SymbolsItemViewModel>();
                // The selected name is captured before the collection is cleared and refilled.
                var selectedItemName = SelectedSymbolItem?.Symbol?.UniqueName;
                SymbolsItemViewModel selectedItem;

                foreach (var symbolsItemViewModel in SymbolsSource)
                {
                    var symbolUniqueName = symbolsItemViewModel.Symbol?.UniqueName;

                    if (symbolUniqueName != null && symbolsSet.Contains(symbolUniqueName))
                    {
                        // Removing a matched name leaves only truly new symbols in symbolsSet for
                        // the second loop.
                        symbolsSet.Remove(symbolUniqueName);
                        // A listed name that storage no longer resolves is dropped rather than
                        // kept with stale symbol data.
                        var symbol = SymbolStorage?.Get(symbolUniqueName, false);
                        if (symbol != null && !string.IsNullOrEmpty(symbol.UniqueName))
                        {
                            // The existing row object is updated in place, so its live tick values
                            // carry over.
                            symbolsItemViewModel.UpdateSymbol(symbol);
                            newSymbolsSource.Add(symbolsItemViewModel);
                            newSymbolsDictionary[symbol.UniqueName] = symbolsItemViewModel;
                        }
                    }
                }

                // Only truly new names remain; their order of appending follows the HashSet's
                // iteration order.
                foreach (var symbolName in symbolsSet)
                {
                    var symbol = SymbolStorage?.Get(symbolName, false);
                    if (symbol != null && !string.IsNullOrEmpty(symbol.UniqueName))
                    {
                        // New rows start hidden; later configuration or user actions decide
                        // whether they show.
                        var symbolsItemViewModel = CreateNewSymbolItem(symbol, false);
                        newSymbolsSource.Add(symbolsItemViewModel);
                        newSymbolsDictionary[symbol.UniqueName] = symbolsItemViewModel;
                    }
                }

                // Clear then re-add is done under the same lock the grid binding synchronizes on,
                // so the grid never reads a half-built list.
                SymbolsSource.Clear();
                foreach (SymbolsItemViewModel symbolsItem in newSymbolsSource)
                {
                    SymbolsSource.Add(symbolsItem);
                }

                // The dictionary is swapped, not merged, so lookups never return a row that left
                // the list.
                _symbolsDictionary.Clear();
                _symbolsDictionary = newSymbolsDictionary;

                // The selection is restored by unique name because the collection was cleared. If
                // that name is gone, the old object stays in SelectedSymbolItem.
                if (selectedItemName != null && newSymbolsDictionary.TryGetValue(selectedItemName, out selectedItem))
                    SelectedSymbolItem = selectedItem;
            }

            UpdateMaxChangeBid();
        }

        private void AddSymbolsCollection(List<string> symbolsList, bool isVisible)
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                // Both arguments are forwarded to the same method on the UI thread, and this call
                // returns afterwards.
                Application.Current.Dispatcher.Invoke(AddSymbolsCollection, symbolsList, isVisible);
                return;
            }

            lock (_symbolsSourceLocker)
            {
                // Rows are appended in list order, each one only if storage resolves it to a
                // unique name.
                foreach (var symbol in symbolsList)
                    AddSymbolItem(symbol, isVisible);
            }

            UpdateMaxChangeBid();
        }

        /// <summary>
        /// Rows whose symbol the storage cannot resolve to a unique name are not added.
        /// </summary>
        private bool AddSymbolItem(string symbol, bool isVisible)
        {
            // Storage lookup passes true here, while the rebuild path in UpdateSymbolsCollection
            // passes false.
            var newSymbol = SymbolStorage != null ? SymbolStorage.Get(symbol, true) : new Common.BusinessObjects.Symbol();

            if (string.IsNullOrEmpty(newSymbol.UniqueName))
                return false;

            SymbolsItemViewModel newItem = CreateNewSymbolItem(newSymbol, isVisible);

            SymbolsSource.Add(newItem);
            // Indexer assignment, so the dictionary holds the latest row for a name.
            _symbolsDictionary[newSymbol.UniqueName] = newItem;

            return true;
        }

        /// <summary>
        /// Seeds a new row with the latest bid and ask ticks, the session status of its status
        /// group, and the last trade of its last-price symbol, so it shows data before the next
        /// tick arrives.
        /// </summary>
        private SymbolsItemViewModel CreateNewSymbolItem(Common.BusinessObjects.Symbol symbol, bool isVisible)
        {
            // ModelSource points the row back at this view model.
            SymbolsItemViewModel newItem = new SymbolsItemViewModel(symbol) { ModelSource = this };
            newItem.IsVisible = isVisible;

            newItem.UpdateTitlesFromResources();

            // Stored on the row because ResetLastBarData looks up the daily snapshot by
            // LastSymbolName.
            string lastSymbolName = _controller.GetLastSymbolName(symbol?.UniqueName, true);
            newItem.LastSymbolName = lastSymbolName;

            if (!string.IsNullOrEmpty(symbol?.UniqueName))
            {
                _controller.Get2LastTicks(symbol.UniqueName, out var bidTick, out var askTick);
                // Each side is applied only when present, so a symbol with no quotes yet keeps the
                // row's initial values.
                if (bidTick != null)
                    newItem.UpdateTick(bidTick, TimeFormat, DateTimeFormat);
                if (askTick != null)
                    newItem.UpdateTick(askTick, TimeFormat, DateTimeFormat);

                // Session info comes from the controller's latest trade session info, matched by
                // the symbol's StatusGroupId; with no match the row keeps its default status.
                var statusGroupInfo = GetFeedSessionInfo()?.StatusGroups?.Find(g => g.StatusGroupId == symbol.StatusGroupId);
                if (statusGroupInfo != null)
                {
                    newItem.SessionStatus = statusGroupInfo.DisabledFeatures.GetClientSymbolSessionStatus();
                    newItem.IsEnableBarGeneration = statusGroupInfo.DisabledFeatures.IsBarGenerationEnabled(_controller.GetIsLastSymbol(symbol.UniqueName));
                }
            }

            if (!string.IsNullOrEmpty(lastSymbolName))
            {
                // A null last tick is ignored by UpdateTnSWithFeedTick, leaving the last-trade
                // fields untouched.
                Common.BusinessObjects.FeedTick lastTick = _controller.GetLastTick(lastSymbolName);
                UpdateTnSWithFeedTick(newItem, lastTick);
            }

            return newItem;
        }

        /// <summary>
        /// Copies the best side of a tick into the last-trade fields. Ask is checked first and is
        /// reported as a Buy; bid is reported as a Sell. A side counts only when it is present with
        /// a non-zero price and a positive volume. When neither side qualifies, the fields are
        /// reset to null, 0 and an empty string.
        /// </summary>
        private void UpdateTnSWithFeedTick(SymbolsItemViewModel item, Common.BusinessObjects.FeedTick tick)
        {
            if (tick == null || item == null)
                return;

            Common.BusinessObjects.OrderSide? tSSide = null;
            double tSpx = 0;
            double tSQty = 0;
            DateTime? tSTime = null;
            string tSTimeFormatted = string.Empty;

            // Example: ask 101.5 with volume 3 and bid 101.4 with volume 5 give Buy at 101.5 for
            // 3, because the ask side is checked first.
            if (tick.BestAsk.HasValue && tick.BestAsk.Value.IsValuePresent && tick.BestAsk.Value.Price != decimal.Zero && tick.BestAsk.Value.Volume > 0)
            {
                tSSide = Common.BusinessObjects.OrderSide.Buy;
                // Tick prices are decimal and are converted to double for the row.
                tSpx = (double)tick.BestAsk.Value.Price;
                tSQty = tick.BestAsk.Value.Volume;
                tSTime = tick.Time;
                // Only TimeFormat is used here; DateTimeFormat is passed to UpdateTick but not to
                // this path.
                tSTimeFormatted = tick.Time.ToString(TimeFormat);
            }
            else if (tick.BestBid.HasValue && tick.BestBid.Value.IsValuePresent && tick.BestBid.Value.Price != decimal.Zero && tick.BestBid.Value.Volume > 0)
            {
                tSSide = Common.BusinessObjects.OrderSide.Sell;
                tSpx = (double)tick.BestBid.Value.Price;
                tSQty = tick.BestBid.Value.Volume;
                tSTime = tick.Time;
                tSTimeFormatted = tick.Time.ToString(TimeFormat);
            }

            item.UpdateLastSymbolInfo(tSSide, tSpx, tSQty, tSTime, tSTimeFormatted);
        }

        private void ResetVerifyTickTimer()
        {
            if (_verifyTickTimer != null)
            {
                // Stopped and unhooked before disposal, and the field set to null, so
                // InitVerifyTickTimer can start a fresh timer.
                _verifyTickTimer.Stop();
                _verifyTickTimer.Elapsed -= VerifyTickTimerOnElapsed;
                _verifyTickTimer.Close();
                _verifyTickTimer.Dispose();
                _verifyTickTimer = null;
            }
        }

        private void InitVerifyTickTimer()
        {
            // Tears down any earlier timer first, so calling this again does not leave two timers
            // running.
            ResetVerifyTickTimer();

            // The interval config is in seconds; for example 5 gives 5000 ms. Elapsed runs on a
            // thread-pool thread, not the UI thread.
            _verifyTickTimer = new System.Timers.Timer(Config.Instance.History.UpdateLastBarIntervalInSec * 1000);
            _verifyTickTimer.Elapsed += VerifyTickTimerOnElapsed;
            // AutoReset keeps its default of true, so the check repeats at this interval until the
            // timer is reset.
            _verifyTickTimer.Start();
        }

        /// <summary>
        /// Runs on a timer thread, so it takes the symbols lock before walking the collection.
        /// </summary>
        private void VerifyTickTimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            lock (_symbolsSourceLocker)
            {
                foreach (var item in SymbolsSource)
                {
                    // Every row checks itself, visible or not.
                    item.CheckIsTickOutdated();
                }
            }
        }

        /// <summary>
        /// Routes one daily bar update. Bid and ask OHL go to the row of the bar's own symbol. For
        /// last-price symbols, trade volume and last high/low go to its own row and to the trading
        /// symbol's row. A closed bar or a bar from an earlier day clears those values instead.
        /// </summary>
        public void HandleDailyBarUpdate(Common.PairBarUpdate pairBarUpdate)
        {
            // A null update, a null bar or an empty symbol name is ignored.
            if (pairBarUpdate?.PairBar == null || string.IsNullOrEmpty(pairBarUpdate.Symbol))
                return;

            lock (_symbolsSourceLocker)
            {
                // Example: an open bar dated today gives true; the same bar sent as a closed-bar
                // update, or a bar from yesterday, gives false and clears the values.
                var isCurrentBar = !pairBarUpdate.IsClosedBarUpdate && pairBarUpdate.PairBar.IsTodayBar(DateTime.UtcNow);

                SymbolsItemViewModel itemViewModel;
                if (_symbolsDictionary.TryGetValue(pairBarUpdate.Symbol, out itemViewModel) && itemViewModel != null)
                {
                    UpdateOHL(itemViewModel, pairBarUpdate.PairBar, isCurrentBar);
                }

                // Checked statically from the name, whereas UpdateTickUnsafe asks the controller
                // whether a symbol is a last-price symbol.
                if (Common.BusinessObjects.Symbol.IsLast(pairBarUpdate.Symbol))
                {
                    if (_symbolsDictionary.TryGetValue(pairBarUpdate.Symbol, out itemViewModel) && itemViewModel != null)
                    {
                        UpdateLastSymbolDailyBar(itemViewModel, pairBarUpdate.PairBar, isCurrentBar);
                    }

                    // A trading symbol with no row, or an empty name, skips the second update.
                    var tradingSymbolName = _controller.GetTradingSymbolName(pairBarUpdate.Symbol, false);
                    if (!string.IsNullOrEmpty(tradingSymbolName) && _symbolsDictionary.TryGetValue(tradingSymbolName, out itemViewModel) && itemViewModel != null)
                    {
                        UpdateLastSymbolDailyBar(itemViewModel, pairBarUpdate.PairBar, isCurrentBar);
                    }
                }
            }
        }

        /// <summary>
        /// Only a bar that is still open today updates OHL; anything else clears it, so yesterday's
        /// range is never shown as today's.
        /// </summary>
        private void UpdateOHL(SymbolsItemViewModel itemViewModel, Common.EasyPairBar pairBar, bool isCurrentBar)
        {
            if (isCurrentBar && pairBar != null)
            {
                // Bid and ask sides are applied separately; a missing side leaves that side's
                // values as they were.
                if (pairBar.BidBar != null)
                    itemViewModel.UpdateBidBarOHL(pairBar.BidBar);

                if (pairBar.AskBar != null)
                    itemViewModel.UpdateAskBarOHL(pairBar.AskBar);
            }
            else
            {
                // snapshot is zero bars on reconnect or empty bar or previous day bar
                itemViewModel.ClearBarOHL();
            }
        }

        private void UpdateLastSymbolDailyBar(SymbolsItemViewModel itemViewModel, Common.EasyPairBar pairBar, bool isCurrentBar)
        {
            // A null bar with isCurrentBar true also takes the clearing branch.
            if (isCurrentBar && pairBar != null)
            {
                itemViewModel.UpdateDailyTradesVolume(pairBar);

                itemViewModel.UpdateLastPriceHighLow(pairBar);
            }
            else
            {
                // snapshot is zero bars on reconnect or empty bar or previous day bar
                itemViewModel.ResetDailyTradesVolume();
                itemViewModel.ClearLastPriceHighLow();
            }
        }

        /// <summary>
        /// Rebuilds last-price daily data from a snapshot keyed by LastSymbolName. Rows missing
        /// from the snapshot are cleared. A null snapshot clears every row.
        /// </summary>
        public void ResetLastBarData(IReadOnlyDictionary<string, Common.EasyPairBar> dailyBarsSnapshot)
        {
            if (dailyBarsSnapshot == null)
                dailyBarsSnapshot = new Dictionary<string, Common.EasyPairBar>();

            lock (_symbolsSourceLocker)
            {
                // One timestamp is taken for the whole pass, so every row is judged against the
                // same day.
                var currentDateTime = DateTime.UtcNow;

                foreach (SymbolsItemViewModel itemViewModel in SymbolsSource)
                {
                    // A row without a LastSymbolName is always cleared.
                    if (itemViewModel.LastSymbolName != null && dailyBarsSnapshot.TryGetValue(itemViewModel.LastSymbolName, out Common.EasyPairBar pairBar))
                    {
                        // A bar from an earlier day passes false and clears the row's daily trade
                        // values.
                        UpdateLastSymbolDailyBar(itemViewModel, pairBar, pairBar.IsTodayBar(currentDateTime));
                    }
                    else
                    {
                        itemViewModel.ResetDailyTradesVolume();
                        itemViewModel.ClearLastPriceHighLow();
                    }
                }
            }
        }

        /// <summary>
        /// Clears OHL and close values for every row, then refills OHL from the snapshot keyed by
        /// unique name. Close values are only cleared here and are set again by
        /// UpdateCloseBidValues and UpdateCloseAskValues.
        /// </summary>
        public void ResetOHLC(IReadOnlyDictionary<string, Common.EasyPairBar> dailyBarsSnapshot)
        {
            if (dailyBarsSnapshot == null)
                dailyBarsSnapshot = new Dictionary<string, Common.EasyPairBar>();

            lock (_symbolsSourceLocker)
            {
                var currentDateTime = DateTime.UtcNow;

                foreach (SymbolsItemViewModel itemViewModel in SymbolsSource)
                {
                    // Cleared first, so rows missing from the snapshot end with no stale values.
                    itemViewModel.ClearBarOHL();
                    itemViewModel.ClearBarCloseValues();

                    if (itemViewModel.Symbol?.UniqueName != null && dailyBarsSnapshot.TryGetValue(itemViewModel.Symbol.UniqueName, out Common.EasyPairBar pairBar))
                    {
                        UpdateOHL(itemViewModel, pairBar, pairBar.IsTodayBar(currentDateTime));
                    }
                }
            }

            // Queued unconditionally because every row's close values were just cleared.
            UpdateMaxChangeBid();
        }

        /// <summary>
        /// Clears close values for every row not in excludeSymbols. A null set clears all rows. A
        /// rescan is queued if any row is visible.
        /// </summary>
        public void ResetCloseValuesForHiddenSymbols(HashSet<string> excludeSymbols)
        {
            if (excludeSymbols == null)
                excludeSymbols = new HashSet<string>();

            bool needToUpdateMaxChange = false;

            lock (_symbolsSourceLocker)
            {
                foreach (SymbolsItemViewModel itemViewModel in SymbolsSource)
                {
                    // A row with no symbol passes a null name; HashSet.Contains returns false for
                    // it here, so that row is cleared.
                    if (!excludeSymbols.Contains(itemViewModel.Symbol?.UniqueName))
                    {
                        itemViewModel.ClearBarCloseValues();
                    }

                    // Any visible row queues a rescan, whether or not its values were cleared.
                    if (itemViewModel.IsVisible)
                        needToUpdateMaxChange = true;
                }
            }

            if (needToUpdateMaxChange)
                UpdateMaxChangeBid();
        }

        public void ResetCloseValuesForSymbols(HashSet<string> symbols)
        {
            // Unlike ResetCloseValuesForHiddenSymbols, a null set is not replaced, so callers must
            // pass a set.
            bool needToUpdateMaxChange = false;

            lock (_symbolsSourceLocker)
            {
                foreach (SymbolsItemViewModel itemViewModel in SymbolsSource)
                {
                    if (symbols.Contains(itemViewModel.Symbol?.UniqueName))
                    {
                        itemViewModel.ClearBarCloseValues();
                    }

                    if (itemViewModel.IsVisible)
                        needToUpdateMaxChange = true;
                }
            }

            if (needToUpdateMaxChange)
                UpdateMaxChangeBid();
        }

        public void UpdateCloseBidValues(IReadOnlyDictionary<string, Common.EasyBar> closeBarsBySymbol)
        {
            bool needToUpdateMaxChange = false;

            lock (_symbolsSourceLocker)
            {
                // The dictionary must not be null; entries with an empty name or a null bar are
                // skipped.
                foreach (KeyValuePair<string, Common.EasyBar> kvp in closeBarsBySymbol)
                {
                    var symbolName = kvp.Key;
                    var closeBar = kvp.Value;

                    if (closeBar != null && !string.IsNullOrEmpty(symbolName))
                    {
                        SymbolsItemViewModel symbolsItemViewModel;
                        if (_symbolsDictionary.TryGetValue(symbolName, out symbolsItemViewModel) && symbolsItemViewModel != null)
                        {
                            var prevChangeBid = symbolsItemViewModel.ChangeBid;

                            symbolsItemViewModel.UpdateCloseBidValue(closeBar);

                            // Hidden rows are left out of the check, as in UpdateTickUnsafe.
                            if (symbolsItemViewModel.IsVisible)
                                needToUpdateMaxChange |= CheckNeedToUpdateChangeBidUnsafe(prevChangeBid, symbolsItemViewModel.ChangeBid);
                        }
                    }
                }
            }

            if (needToUpdateMaxChange)
                UpdateMaxChangeBid();
        }

        public void UpdateCloseAskValues(IReadOnlyDictionary<string, Common.EasyBar> closeBarsBySymbol)
        {
            // No rescan check is made for ask closes, unlike UpdateCloseBidValues.
            lock (_symbolsSourceLocker)
            {
                foreach (KeyValuePair<string, Common.EasyBar> kvp in closeBarsBySymbol)
                {
                    var symbolName = kvp.Key;
                    var closeBar = kvp.Value;

                    SymbolsItemViewModel symbolsItemViewModel;
                    if (!string.IsNullOrEmpty(symbolName) && _symbolsDictionary.TryGetValue(symbolName, out symbolsItemViewModel) && closeBar != null)
                        symbolsItemViewModel?.UpdateCloseAskValue(closeBar);
                }
            }
        }

        /// <summary>
        /// Returns NaN for both values when the symbol is empty or unknown, but 0 when the row
        /// exists and has no value yet. This lets callers tell the two cases apart.
        /// </summary>
        public void GetHighLow(string symbol, out double high, out double low)
        {
            lock (_symbolsSourceLocker)
            {
                // Both values are set inside the lock before any return, so the out parameters are
                // always assigned.
                high = double.NaN;
                low = double.NaN;

                if (string.IsNullOrEmpty(symbol))
                    return;

                var itemViewModel = _symbolsDictionary.GetOrDefault(symbol);
                if (itemViewModel != null)
                {
#pragma warning disable RCS1003
                    // Example: a known row with HighBid NaN and LowBid 1.2 returns high 0 and low
                    // 1.2.
                    high = double.IsNaN(itemViewModel.HighBid) ? 0 : itemViewModel.HighBid;
                    low = double.IsNaN(itemViewModel.LowBid) ? 0 : itemViewModel.LowBid;
#pragma warning restore RCS1003
                }
            }
        }

        public double AbsMaxChange
        {
            get
            {
                lock (_symbolsSourceLocker)
                {
                    return _absMaxChange;
                }
            }
            set
            {
                lock (_symbolsSourceLocker)
                {
                    // An unchanged maximum raises nothing; a rescan that finds the same value is
                    // silent.
                    if (_absMaxChange == value)
                        return;

                    _absMaxChange = value;
                }

                // Raised after the lock is released, so bound handlers do not run while holding
                // the symbols lock.
                RaisePropertyChanged(nameof(AbsMaxChange));
            }
        }

        /// <summary>
        /// Every caller goes through the one-second throttle set up in the constructor, so bursts
        /// of ticks lead to at most one rescan per second. When heat-mapping is Off nothing is
        /// queued at all.
        /// </summary>
        private void UpdateMaxChangeBid()
        {
            if (HeatMapColoringMode == HeatMapColoringMode.Disabled)
                return;

            // Passes the current time and a null argument to the throttle helper.
            _maxChangeBidUpdateHelper?.Invoke(DateTime.UtcNow, null);
        }

        /// <summary>
        /// Recomputes the largest absolute ChangeBid among visible rows and publishes it as
        /// AbsMaxChange. With Favorites it scans SymbolsSource, otherwise GroupSymbolSource. Rows
        /// -0.3, 0.2 and NaN give 0.3; no visible rows give 0. Errors are logged and the previous
        /// maximum is kept.
        /// </summary>
        private void DoMaxChangeBidUpdate(object args)
        {
            try
            {
                // Starts at 0, which is what AbsMaxChange becomes when no visible row has a value.
                double maxChangeBid = 0;
                lock (_symbolsSourceLocker)
                {
                    // The mode is checked again inside the worker because heat-mapping may be
                    // switched off between the throttled request and this run.
                    if (HeatMapColoringMode == HeatMapColoringMode.Disabled)
                        return;

                    // In Favorites the full row list is scanned and hidden rows are skipped by
                    // IsVisible; in a ranked group only that group's rows are scanned.
                    ObservableCollection<SymbolsItemViewModel> source = IsFavoritesSymbolGroup ? SymbolsSource : GroupSymbolSource;
                    if (source != null)
                    {
                        foreach (SymbolsItemViewModel item in source)
                        {
                            // NaN is skipped because Math.Abs(NaN) is NaN and never compares
                            // greater, so it would only add noise.
                            if (item.IsVisible && !double.IsNaN(item.ChangeBid))
                            {
                                var absChangeBid = Math.Abs(item.ChangeBid);
                                if (absChangeBid > maxChangeBid)
                                    maxChangeBid = absChangeBid;
                            }
                        }
                    }
                }

                // Assigned outside the lock so the PropertyChanged handlers run without holding
                // the symbols lock.
                AbsMaxChange = maxChangeBid;
            }
            catch (Exception ex)
            {
                Logger.LoggerClass.Instance.DebugFormat(Logger.LogSource.Misc, "Error updating max change bid for symbols table: {0}", ex);
            }
        }

        /// <summary>
        /// Decides whether one row's change can move the heat-map maximum, so a full rescan is only
        /// queued when needed. It runs under the symbols lock and reads _absMaxChange without
        /// locking again. Going from NaN to a number, or back, always counts. Otherwise absolute
        /// values are compared: with a maximum of 0.6, a move from 0.5 to 0.8 returns true because
        /// it passes the maximum. A move from 0.6 to 0.4 also returns true because the row that
        /// held the maximum shrank. A move from 0.2 to 0.3 returns false.
        /// </summary>
        private bool CheckNeedToUpdateChangeBidUnsafe(double prevSymbolChangeBid, double symbolChangeBid)
        {
            // Example: a move from NaN to 0.1 returns true at once, since a row gaining or losing
            // a value can move the maximum either way.
            if (double.IsNaN(prevSymbolChangeBid) != double.IsNaN(symbolChangeBid))
                return true;

            prevSymbolChangeBid = Math.Abs(prevSymbolChangeBid);
            symbolChangeBid = Math.Abs(symbolChangeBid);

            if (prevSymbolChangeBid < symbolChangeBid && symbolChangeBid > _absMaxChange)
                return true;

            // ">=" rather than ">" matters here: the row that set the maximum equals it exactly,
            // so a strict compare would leave a stale maximum after that row falls.
            if (prevSymbolChangeBid > symbolChangeBid && prevSymbolChangeBid >= _absMaxChange)
                return true;

            return false;
        }

        #endregion

        #region HeatMap

        /// <summary>
        /// True only for the Enabled mode.
        /// </summary>
        public bool IsHeatMapColoringEnabled => HeatMapColoringMode == HeatMapColoringMode.Enabled;

        /// <summary>
        /// Setting the mode passes it on to the controller, and switching away from Disabled queues a
        /// rescan.
        /// </summary>
        public HeatMapColoringMode HeatMapColoringMode
        {
            get => _heatMapColoringMode;
            set
            {
                // Equal values do nothing, so OnHeatMapColoringModeChanged reapplying the mode
                // already set neither notifies nor calls the controller again.
                if (_heatMapColoringMode != value)
                {
                    _heatMapColoringMode = value;
                    RaisePropertyChanged(nameof(HeatMapColoringMode));
                    RaisePropertyChanged(nameof(IsHeatMapColoringEnabled));
                    UpdateMaxChangeBid();

                    // The controller is told after the rescan request, and only on a real change.
                    _controller.ChangeHeatMapColoringMode(value);
                }
            }
        }

        private void OnHeatMapColoringModeChanged(object sender, EventArgs e)
        {
            // Reads the mode from config, not from the event arguments.
            HeatMapColoringMode = Config.Instance.Trading.HeatMapColoringMode;
        }

        public ICommand ChangeHeatMapColoringCommand { get; }

        /// <summary>
        /// Toggles only between Bar and Off.
        /// </summary>
        private void OnChangeHeatMapColoringCommand()
        {
            var currentMode = HeatMapColoringMode;
            // Any mode other than Enabled switches to Enabled.
            HeatMapColoringMode = currentMode == HeatMapColoringMode.Enabled ? HeatMapColoringMode.Disabled : HeatMapColoringMode.Enabled;
        }

        #endregion

        #region Symbol visibility

        public void HideAllSymbols()
        {
            ShowHideAllSymbols(false);
            // Cleared after hiding because every row is now hidden.
            SelectedSymbolItem = null;
        }

        public void ShowAllSymbols()
        {
            ShowHideAllSymbols(true);
        }

        /// <summary>
        /// The cap applies only when showing; hiding walks every symbol. When the cap is reached
        /// the limit message is raised once and the loop stops. Only rows whose visibility really
        /// changed add to the count.
        /// </summary>
        private void ShowHideAllSymbols(bool isVisible)
        {
            if (SymbolStorage != null)
            {
                // Stays null when hiding, which turns off both the cap check and the counting
                // below.
                int? visibleSymbolCount = null;
                if (isVisible)
                {
                    lock (_symbolsSourceLocker)
                    {
                        visibleSymbolCount = SymbolsSource?.Count(s => s.Symbol != null && s.Symbol.IsVisible);
                    }
                }

                int maxCount = _controller.MaxSymbolsCountInMarketWatch;

                // Walks storage, not the grid rows; a storage symbol with no row makes
                // ChangeItemVisibility return false and is not counted.
                foreach (Common.BusinessObjects.Symbol symbol in SymbolStorage.Values)
                {
                    // Example: cap 50 with 48 visible shows hidden symbols until two have changed;
                    // the next iteration raises the limit message and stops.
                    if (visibleSymbolCount.HasValue && visibleSymbolCount.Value >= maxCount)
                    {
                        SymbolsCountLimitMessageEvent?.Invoke(maxCount);
                        break;
                    }

                    // Passing false skips the per-row selection move; HideAllSymbols clears the
                    // selection once afterwards.
                    var hasVisibilityChanged = ChangeItemVisibility(symbol.UniqueName, isVisible, false);
                    if (visibleSymbolCount.HasValue && hasVisibilityChanged)
                        visibleSymbolCount += 1;
                }
            }

            // Runs even when there is no storage.
            UpdateMaxChangeBid();
            CreateFilterSymbolMenu();
            SaveProfile();
        }

        public void HideSymbol(string symbolName = null, bool saveProfile = true)
        {
            // A null or empty name acts on the selected row.
            ChangeSymbolVisibility(symbolName, false, saveProfile);
        }

        public void ShowSymbol(string symbolName = null, bool saveProfile = true)
        {
            ChangeSymbolVisibility(symbolName, true, saveProfile);
        }

        private void ChangeSymbolVisibility(string symbolName, bool isVisible, bool saveProfile)
        {
            if (string.IsNullOrEmpty(symbolName))
                TryChangeSymbolVisibilityBySelectedItem(isVisible, saveProfile);
            else
                ChangeSymbolVisibilityBySymbolName(symbolName, isVisible, saveProfile);

            // Rescan and OnSymbolsUpdated follow every call; only the profile save depends on
            // saveProfile, and the filter menu is not rebuilt here.
            UpdateMaxChangeBid();
            OnSymbolsUpdated.Invoke();
        }

        private bool TryChangeSymbolVisibilityBySelectedItem(bool isVisible, bool saveProfile)
        {
            // Works from the selected row's unique name; with no selection nothing changes.
            var symbolName = SelectedSymbolItem?.Symbol?.UniqueName;
            if (string.IsNullOrEmpty(symbolName))
                return false;

            ChangeSymbolVisibilityBySymbolName(symbolName, isVisible, saveProfile);
            return false;
        }

        private void ChangeSymbolVisibilityBySymbolName(string symbolName, bool isVisible, bool saveProfile)
        {
            if (SymbolStorage != null)
            {
                // Resolves the name through storage, then changes visibility by the resolved
                // unique name.
                var symbol = SymbolStorage.Get(symbolName, true);
                ChangeItemVisibility(symbol.UniqueName, isVisible);

                if (saveProfile)
                    SaveProfile();
            }
        }

        /// <summary>
        /// Change symbol visibility
        /// </summary>
        /// <param name="symbolUniqueName">unique name of the symbol; if empty, nothing is changed</param>
        /// <returns>flag that symbol visibility actually changed</returns>
        private bool ChangeItemVisibility(string symbolUniqueName, bool isVisible, bool isUpdateSelection = true)
        {
            bool hasChanged = false;

            lock (_symbolsSourceLocker)
            {
                // Checked inside the lock; the return releases it.
                if (string.IsNullOrEmpty(symbolUniqueName))
                    return false;

                SymbolsItemViewModel item = _symbolsDictionary.GetOrDefault(symbolUniqueName);
                if (item != null)
                {
                    // Compared against the symbol model's flag before the row is updated, so
                    // assigning the current value reports no change.
                    hasChanged = !(item.Symbol.IsVisible == isVisible);
                    item.IsVisible = isVisible;
                    // Recomputed on every call, so a batch of changes walks the whole list once
                    // per change.
                    UpdateIsAnySymbolVisibleHidden();

                    if (!isVisible)
                    {
                        // if hiding item, then need to set the following symbol as the selected
                        if (isUpdateSelection && item == SelectedSymbolItem)
                            SelectedSymbolItem = GetFollowingSelectedItem(item);
                    }
                }
            }

            return hasChanged;
        }

        /// <summary>
        /// Moves a row to an absolute position. Unknown names are ignored. Exceptions, such as an
        /// index past the end, are swallowed, so callers must not rely on the move having happened.
        /// </summary>
        public void MoveSymbolToIndex(string symbolUniqueName, int index)
        {
            try
            {
                lock (_symbolsSourceLocker)
                {
                    if (string.IsNullOrEmpty(symbolUniqueName))
                        return;

                    SymbolsItemViewModel item = _symbolsDictionary.GetOrDefault(symbolUniqueName);

                    if (item == null)
                        return;

                    // Finds the row by reference in the bound list.
                    int currentIndex = SymbolsSource.IndexOf(item);

                    // Example: rows [A, B, C] with C moved to 0 give [C, A, B]; Move raises a
                    // single move notification.
                    if (currentIndex != index)
                        SymbolsSource.Move(currentIndex, index);
                }
            }
            catch { }
        }

        /// <summary>
        /// Picks the next visible row after the given one. If there is none, it picks the last
        /// visible row in the list. Returns null when no row is visible or the item is not in the
        /// list.
        /// </summary>
        private SymbolsItemViewModel GetFollowingSelectedItem(SymbolsItemViewModel item)
        {
            SymbolsItemViewModel followingSelectedItem = null;

            // Called from ChangeItemVisibility under the symbols lock, after the row has already
            // been hidden.
            int currentIndex = SymbolsSource.IndexOf(item);

            if (currentIndex >= 0)
            {
                // Example: rows A, hidden B, C and D with A being hidden pick C; hiding D instead,
                // the last visible row, picks the last visible row above it.
                List<SymbolsItemViewModel> visibleItems = SymbolsSource.Where((s, index) => s.IsVisible && index > currentIndex).ToList();

                if (visibleItems.Count > 0)
                    followingSelectedItem = visibleItems.FirstOrDefault();
                else // in the end of the list item not found, try to find previous visible item
                    followingSelectedItem = SymbolsSource.Where((s, index) => s.IsVisible).LastOrDefault();
            }

            return followingSelectedItem;
        }

        public void SetNextSelectedItem()
        {
            // With no selection there is nothing to move from.
            if (SelectedSymbolItem == null)
                return;

            lock (_symbolsSourceLocker)
            {
                int currentIndex = SymbolsSource.IndexOf(SelectedSymbolItem);
                if (currentIndex >= 0)
                {
                    // With no later visible row the selection stays where it is.
                    var visibleSymbols = SymbolsSource.Where((s, index) => s.IsVisible && index > currentIndex).ToList();
                    if (visibleSymbols.Count > 0)
                        SelectedSymbolItem = visibleSymbols.FirstOrDefault();
                }
            }
        }

        public void SetPreviousSelectedItem()
        {
            if (SelectedSymbolItem == null)
                return;

            lock (_symbolsSourceLocker)
            {
                int currentIndex = SymbolsSource.IndexOf(SelectedSymbolItem);
                if (currentIndex >= 0)
                {
                    var visibleSymbols = SymbolsSource.Where((s, index) => s.IsVisible && index < currentIndex).ToList();
                    // LastOrDefault picks the nearest visible row above; with none, the selection
                    // stays.
                    if (visibleSymbols.Count > 0)
                        SelectedSymbolItem = visibleSymbols.LastOrDefault();
                }
            }
        }

        #endregion

        #region Symbol Properties

        /// <summary>
        /// Flips visibility for each named symbol, using the symbol model's current state. Names
        /// the storage cannot resolve are skipped.
        /// </summary>
        public void ChangeSymbolsVisibility(IEnumerable<string> uniqueSymbolNames)
        {
            if (SymbolStorage != null)
            {
                foreach (var symbolUniqueName in uniqueSymbolNames)
                {
                    // Looked up without the true flag; a null result skips that name.
                    var symbol = SymbolStorage.Get(symbolUniqueName, false);
                    if (symbol != null)
                    {
                        // Example: names A, visible, and B, hidden, end with A hidden and B shown.
                        ChangeItemVisibility(symbol.UniqueName, !symbol.IsVisible);
                    }
                }
            }

            UpdateMaxChangeBid();
            OnSymbolsUpdated.Invoke();

            CreateFilterSymbolMenu();
            SaveProfile();
        }

        public void UpdateSymbolsProperties()
        {
            lock (_symbolsSourceLocker)
            {
                if (SymbolStorage != null && SymbolsSource != null && SymbolsSource.Count > 0)
                {
                    for (int i = 0; i < SymbolsSource.Count; i++)
                    {
                        var symbolModel = SymbolsSource[i];
                        // Each row gets the current symbol from storage; a row storage no longer
                        // resolves keeps its old symbol.
                        var updatedSymbol = SymbolStorage.Get(symbolModel.Symbol?.UniqueName, false);
                        if (updatedSymbol != null)
                        {
                            symbolModel.UpdateSymbol(updatedSymbol);
                        }
                    }
                }
            }
        }

        #endregion

        #region Clear data

        /// <summary>
        /// Always runs on the UI thread. Resets and removes every row and the group lists, and
        /// returns to the Favorites group with the group selector hidden.
        /// </summary>
        public void Clear()
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(Clear);
                return;
            }

            lock (_symbolsSourceLocker)
            {
                // Each row is reset before it is removed.
                foreach (SymbolsItemViewModel symbolsItem in SymbolsSource)
                {
                    symbolsItem?.Reset();
                }

                // Setting true switches to Favorites through UpdateSymbolGroups, which also
                // empties GroupSymbolSource and rebuilds the filter menu.
                IsFavoritesSymbolGroup = true;
                IsSymbolGroupsVisible = false;
                GroupSymbolSource.Clear();

                // The stored ranked lists are emptied, so switching to a group before the next
                // group event shows it empty.
                _mostTradedSymbols.Clear();
                _topRisersSymbols.Clear();
                _topFallersSymbols.Clear();
                _mostVolatileSymbols.Clear();

                SymbolsSource.Clear();
                _symbolsDictionary.Clear();
            }

            // With the lists empty, a queued rescan finds no rows and sets the maximum to 0.
            UpdateMaxChangeBid();
        }

        #endregion

        public void OnSelectedItemChanged(SymbolsItemViewModel item)
        {
            if (item != null)
            {
                // The row's Symbol is read directly, so a selected row must carry a symbol.
                SelectedItemChanged?.Invoke(this, new SymbolNameEventArgs() { SymbolName = item.Symbol.UniqueName });
            }
        }

        #region Titles

        public void UpdateTooltips()
        {
            lock (_symbolsSourceLocker)
            {
                foreach (SymbolsItemViewModel item in SymbolsSource)
                {
                    item.UpdateTitlesFromResources();
                }
            }
        }

        public void UpdateLanguage()
        {
            UpdateTooltips();
            // The menu is rebuilt so the all item's header and the asset type names are fetched
            // again in the current language.
            CreateFilterSymbolMenu();
        }

        public List<Common.BusinessObjects.ToolTipRow> GetSymbolDataToolTipRowsBySymbolName(string uniqueSymbolName)
        {
            lock (_symbolsSourceLocker)
            {
                if (!string.IsNullOrEmpty(uniqueSymbolName) && _symbolsDictionary.TryGetValue(uniqueSymbolName, out var symbolViewModel))
                {
                    // Returns the row's own list, not a copy, after the lock is released.
                    return symbolViewModel?.SymbolDataToolTipRows;
                }
            }

            return null;
        }

        public void RefreshColumnHeadersForAccount(string accountingType)
        {
            // Cash is recognized by comparing with the enum member's name; any other value, null
            // included, gets the margin and profit wording.
            MarginCurrencyColumnHeader = accountingType == nameof(Common.BusinessObjects.AccountingType.Cash) ? WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "assetCurrency1") : WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "marginCurrency");
            ProfitCurrencyColumnHeader = accountingType == nameof(Common.BusinessObjects.AccountingType.Cash) ? WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "assetCurrency2") : WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "profitCurrency");
            BidTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "currentBid");
            AskTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "currentAsk");
            TimeTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "lastTickTime");
            SpreadTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "spreadExpression");
            HighTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "todayHighBid");
            LowTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "todayLowBid");
            OpenTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "todayOpenBid");
            CloseTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "yesterdayCloseBid");
            HighAskTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "todayHighAsk");
            LowAskTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "todayLowAsk");
            OpenAskTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "todayOpenAsk");
            CloseAskTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "yesterdayCloseAsk");
            ChangeTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "changeBidExpression");
            BidVolumeTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "bestBidVolume");
            AskVolumeTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "bestAskVolume");
            LastTimeTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "lastTradeTime");
            LastPriceTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "lastPrice");
            LastVolumeTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "lastVolume");
            HighLastPriceTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "highLastPrice");
            LowLastPriceTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "lowLastPrice");
            DailyVolumeTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "dailyTradesVolume");
            SentimentIndicatorTooltip = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "sentimentIndicator");
            MarginCurrencyTooltip = accountingType == nameof(Common.BusinessObjects.AccountingType.Cash) ? WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "assetCurrency1") : WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "marginCurrency");
            ProfitCurrencyTooltip = accountingType == nameof(Common.BusinessObjects.AccountingType.Cash) ? WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "assetCurrency2") : WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "profitCurrency");

            // Per-row titles are refreshed too, so row and column texts match.
            UpdateTooltips();
        }
        #endregion

        public void SelectSymbolItemBySymbolName(string symbolName)
        {
            lock (_symbolsSourceLocker)
            {
                if (!string.IsNullOrEmpty(symbolName) && _symbolsDictionary.TryGetValue(symbolName, out SymbolsItemViewModel symbolViewModel) && symbolViewModel != null)
                {
                    // A hidden row leaves the selection unchanged.
                    if (symbolViewModel.IsVisible)
                        SelectedSymbolItem = symbolViewModel;
                }
            }
        }

        /// <summary>
        /// isMissing is true both for an unknown symbol and for a row with no close bid yet.
        /// </summary>
        public double GetCloseBid(string symbolUniqueName, out bool isMissing)
        {
            double value = double.NaN;

            lock (_symbolsSourceLocker)
            {
                if (!string.IsNullOrEmpty(symbolUniqueName) && _symbolsDictionary.TryGetValue(symbolUniqueName, out SymbolsItemViewModel symbolViewModel) && symbolViewModel != null)
                {
                    value = symbolViewModel.CloseBid;
                }
            }

            // A missing row leaves the value NaN, so it reports missing the same way as a row
            // without a close bid.
            isMissing = double.IsNaN(value);

            return value;
        }

        /// <summary>
        /// Saves the order and visibility of every row for the current login, including hidden
        /// asset types. Visibility is read from the symbol model (isGetRealSymbolVisibility).
        /// Nothing is saved when building the list failed.
        /// </summary>
        public void SaveProfile()
        {
            // false keeps the grid order; true reads visibility from the symbol model rather than
            // the row.
            List<SymbolProfile> symbols = GetSymbolsProfile(false, true);

            if (symbols == null)
                return;

            // A current login is required; its login name and server address key the saved
            // profile.
            LoginInfo loginInfo = _controller.GetCurrentLogin();

            var profile = new SymbolsProfile()
            {
                LoginName = loginInfo.Login,
                ServerName = loginInfo.Server.Address,
                SymbolsList = symbols,
                HiddenCurrencyList = GetUncheckedCurrencies()
            };

            Config.Instance.SaveSymbolsProfile(profile);
        }

        /// <summary>
        /// Builds profile entries from the current rows, copying the per-symbol settings from the
        /// stored profile when one exists. A row found by neither unique name nor display name gets
        /// only its name and visibility. Returns null on error.
        /// </summary>
        public List<SymbolProfile> GetSymbolsProfile(bool isOrderByDisplayName = true, bool isGetRealSymbolVisibility = false)
        {
            try
            {
                // Monitor.Enter sits inside try, so an exception before the lock is acquired would
                // reach Exit while the lock is not held.
                Monitor.Enter(_symbolsSourceLocker);

                // The stored profile is read so per-symbol settings such as stop loss, take profit
                // and scale carry over into the new list.
                var loginInfo = _controller.GetCurrentLogin();

                SymbolsProfile profile = Config.Instance.SymbolsConfig.GetSymbolsByAccountInfo(
                    loginInfo?.Login, loginInfo?.Server?.Address
                    );

                IEnumerable<SymbolsItemViewModel> sourcesSymbols;

                // Display-name order is the default; SaveProfile passes false to keep the grid
                // order.
                if (!isOrderByDisplayName)
                    sourcesSymbols = SymbolsSource.Where(s => s.Symbol != null);
                else
                    sourcesSymbols = SymbolsSource.Where(s => s.Symbol != null)
                       .OrderBy(s => s.Symbol.DisplayName.ToUpperInvariant());

                if (profile == null)
                {
                    // The deferred query is run by ToList while the lock is still held.
                    return sourcesSymbols
                        .Select(symbolsItem => new SymbolProfile()
                        {
                            UniqueSymbolName = symbolsItem.Symbol.UniqueName,
                            IsVisible = isGetRealSymbolVisibility ? symbolsItem.Symbol.IsVisible : symbolsItem.IsVisible,
                        })
                        .ToList();
                }
                else
                {
                    List<SymbolProfile> symbolsProfileRez = new List<SymbolProfile>();

                    foreach (SymbolsItemViewModel symbolsItem in sourcesSymbols)
                    {
                        // The profile is searched by unique name first, then by display name on a
                        // miss.
                        SymbolProfile symbolProfile = profile[symbolsItem.Symbol.UniqueName];

                        if (symbolProfile == null)
                        {
                            // backward compatibility
                            symbolProfile = profile[symbolsItem.Symbol.DisplayName];
                        }

                        if (symbolProfile != null)
                        {
                            symbolsProfileRez.Add(new SymbolProfile()
                            {
                                UniqueSymbolName = symbolsItem.Symbol.UniqueName,
                                IsVisible = isGetRealSymbolVisibility ? symbolsItem.Symbol.IsVisible : symbolsItem.IsVisible,
                                IsVwapOn = symbolProfile.IsVwapOn,
                                IsStopLoss = symbolProfile.IsStopLoss,
                                StopLossValue = symbolProfile.StopLossValue,
                                IsTakeProfit = symbolProfile.IsTakeProfit,
                                TakeProfitValue = symbolProfile.TakeProfitValue,
                                Scale = symbolProfile.Scale,
                                HeatmapPanelScale = symbolProfile.HeatmapPanelScale
                            });
                        }
                        else
                        {
                            symbolsProfileRez.Add(new SymbolProfile()
                            {
                                UniqueSymbolName = symbolsItem.Symbol.UniqueName,
                                IsVisible = symbolsItem.IsVisible
                            });
                        }
                    }

                    return symbolsProfileRez;
                }
            }
            catch(Exception ex)
            {
                Logger.LoggerClass.Instance.Debug(Logger.LogSource.Misc, ex.ToString());
            }
            finally
            {
                Monitor.Exit(_symbolsSourceLocker);
            }

            return null;
        }

        /// <summary>
        /// Outside Favorites, a group row counts as visible only when it is in the group and passes
        /// the asset filter.
        /// </summary>
        public List<SymbolProfile> GetCurrentSymbolsIncludeGroups()
        {
            // In Favorites this is the profile list in grid order with row visibility and any
            // stored settings.
            if (IsFavoritesSymbolGroup)
                return GetSymbolsProfile(false);

            try
            {
                Monitor.Enter(_symbolsSourceLocker);

                // Built inside the lock; group entries carry only a name and a visibility flag.
                return GroupSymbolSource
                        .Select(symbolsItem => new SymbolProfile()
                        {
                            UniqueSymbolName = symbolsItem.Symbol.UniqueName,
                            IsVisible = symbolsItem.IsSymbolInSelectedGroup && symbolsItem.IsFiltered,
                        })
                        .ToList();
            }
            catch (Exception ex)
            {
                Logger.LoggerClass.Instance.Debug(Logger.LogSource.Misc, ex.ToString());
            }
            finally
            {
                Monitor.Exit(_symbolsSourceLocker);
            }

            return null;
        }

        #region Event handlers
        private void OnVolumeInLotsChanged(object sender, EventArgs eventArgs)
        {
            lock (_symbolsSourceLocker)
            {
                foreach (SymbolsItemViewModel item in SymbolsSource)
                {
                    item.UpdateVolumeFields();
                }
            }
        }

        internal Common.BusinessObjects.SessionInfo GetFeedSessionInfo()
        {
            // Returns the latest session info held by the controller's trade session info.
            return _controller?.GetTradeSessionInfo().LatestSessionInfo;
        }

        private void OnFeedTradeSessionUpdate(object sender, Common.SessionInfoEventArgs e)
        {
            lock (_symbolsSourceLocker)
            {
                foreach (var symbolsItemViewModel in SymbolsSource)
                {
                    // Rows whose status group is missing from the update keep their status but
                    // still refresh their tooltip.
                    var statusGroupInfo = e.Info?.StatusGroups?.Find(g => g.StatusGroupId == symbolsItemViewModel.Symbol.StatusGroupId);
                    if (statusGroupInfo != null)
                    {
                        symbolsItemViewModel.SessionStatus = statusGroupInfo.DisabledFeatures.GetClientSymbolSessionStatus();
                        symbolsItemViewModel.IsEnableBarGeneration = statusGroupInfo.DisabledFeatures.IsBarGenerationEnabled(_controller.GetIsLastSymbol(symbolsItemViewModel.Symbol.UniqueName));
                    }

                    symbolsItemViewModel.UpdateSymbolToolTip();
                }
            }
        }

        public void OnAssetLogosChanged(object sender, EventArgs eventArgs)
        {
            // Queued to the UI thread; dropped when there is no application.
            Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
               {
                   lock (_symbolsSourceLocker)
                   {
                       foreach (SymbolsItemViewModel item in SymbolsSource)
                       {
                           item.UpdateAssetLogos();
                       }
                   }
               }));
        }

        public void OnAssetLogosVisibilityChanged(object sender, EventArgs eventArgs)
        {
            Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
                {
                    lock (_symbolsSourceLocker)
                    {
                        foreach (SymbolsItemViewModel item in SymbolsSource)
                        {
                            item.UpdateAssetLogosVisibility();
                        }
                    }
                }));
        }

        public void OnStocksAsset2LogosVisibilityChanged(object sender, EventArgs eventArgs)
        {
            Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
            {
                lock (_symbolsSourceLocker)
                {
                    foreach (SymbolsItemViewModel item in SymbolsSource)
                    {
                        item.UpdateAsset2LogoVisibility();
                    }
                }
            }));
        }

        /// <summary>
        /// Re-applies the default style to the filter popup, which is built in code rather than in
        /// the view.
        /// </summary>
        private void OnThemeChanging(object sender, EventArgs e) => _filterSymbolsContextMenu?.UpdateDefaultStyle();
        #endregion

        #region FilterMenu

        /// <summary>
        /// Localization key for the header of the all-types item.
        /// </summary>
        protected static string FilterAllName = "all";
        /// <summary>
        /// Tag of the all-types item; every menu routine tells it apart from asset-type items by
        /// this value.
        /// </summary>
        protected static string FilterAllTag = "!all";

        private ObservableCollection<FrameworkElement> _filterSymbolMenuItems = new ObservableCollection<FrameworkElement>();

        public ObservableCollection<FrameworkElement> FilterSymbolMenuItems
        {
            get { return _filterSymbolMenuItems; }
            set
            {
                if (_filterSymbolMenuItems != value)
                {
                    _filterSymbolMenuItems = value;
                    RaisePropertyChanged(nameof(FilterSymbolMenuItems));
                }
            }
        }

        /// <summary>
        /// Starts at 1 until CorrectCheckBoxAll first runs.
        /// </summary>
        private int _filterIconId = 1;

        public int FilterIconId
        {
            get { return _filterIconId; }
            set
            {
                if (_filterIconId != value)
                {
                    _filterIconId = value;
                    RaisePropertyChanged(nameof(FilterIconId));
                }
            }
        }

        /// <summary>
        /// Replaced in the constructor by a new instance that carries the Closed handler.
        /// </summary>
        private ContextMenu _filterSymbolsContextMenu = new ContextMenu();

        /// <summary>
        /// Rebuilds the asset-type filter from the types of the rows in view. A type is checked
        /// unless it is in uncheckedCurrencies. With no argument, the current unchecked types are
        /// kept across the rebuild. The filter is then applied to the rows.
        /// </summary>
        public void CreateFilterSymbolMenu(List<string> uncheckedCurrencies = null)
        {
            // Read before ClearFilterSymbolMenu empties the items, since the unchecked state lives
            // only in the menu items.
            if (uncheckedCurrencies == null)
                uncheckedCurrencies = GetUncheckedCurrencies();

            ClearFilterSymbolMenu();

            // The all item starts checked; CorrectCheckBoxAll then sets it from the type items.
            MenuItem menuItemAll = new()
            {
                Header = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", FilterAllName, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture),
                IsChecked = true,
                StaysOpenOnClick = true,
                Tag = FilterAllTag
            };
            menuItemAll.Click += FilterSymbolMenuClick;

            FilterSymbolMenuItems.Add(menuItemAll);

            HashSet<string> visibleCurrencyTypes = GetVisibleCurrencyTypes();

            // With no types only the all item is added, without a separator.
            if (visibleCurrencyTypes.Count > 0)
            {
                FilterSymbolMenuItems.Add(new Separator());

                foreach (var curType in visibleCurrencyTypes)
                {
                    // Example: an unchecked list holding type X leaves X unchecked and checks
                    // every other type.
                    bool isSelected = !uncheckedCurrencies.Contains(curType);

                    MenuItem menuItemAssetType = new MenuItem()
                    {
                        Header = curType.GetSymbolGroupTypeLocalizedString(),
                        IsChecked = isSelected,
                        StaysOpenOnClick = true,
                        Tag = curType
                    };
                    menuItemAssetType.Click += FilterSymbolMenuClick;

                    FilterSymbolMenuItems.Add(menuItemAssetType);
                }
            }

            CorrectCheckBoxAll();

            SetFilterForEachSymbol();
        }

        /// <summary>
        /// Syncs the "all" item and the filter icon with the asset-type items. The icon is 0 when
        /// all types are checked, which includes the case with no types. It is 1 when some types
        /// are checked and some are not, and 2 when none are checked.
        /// </summary>
        private void CorrectCheckBoxAll()
        {
            // canValue ends true only if every type item is checked; with no type items it stays
            // true.
            bool canValue = true;
            bool hasChecked = false;
            bool hasNotChecked = false;

            foreach (var item in FilterSymbolMenuItems)
            {
                var currItem = item as MenuItem;
                var canTag = currItem?.Tag as string;
                if (canTag != null && canTag != FilterAllTag)
                {
                    if (canValue && !currItem.IsChecked)
                        canValue = false;

                    if (currItem.IsChecked)
                        hasChecked = true;

                    if (!currItem.IsChecked)
                        hasNotChecked = true;
                }
            }

            // The "all" item is only updated when it is the first entry, where
            // CreateFilterSymbolMenu puts it.
            if (FilterSymbolMenuItems.Count > 0 && FilterSymbolMenuItems[0].Tag.ToString() == FilterAllTag)
            {
                // The cast is repeated because the list holds FrameworkElement values.
                var currItem = FilterSymbolMenuItems[0] as MenuItem;
                if (currItem?.Tag.ToString() == FilterAllTag)
                    currItem.IsChecked = canValue;
            }

            if (canValue)
                FilterIconId = 0;
            else
            {
                // The non-short-circuit & on two bools gives the same result as &&.
                if (hasChecked & hasNotChecked)
                    FilterIconId = 1;
                else
                    FilterIconId = 2;
            }
        }

        private List<string> GetUncheckedCurrencies()
        {
            List<string> rez = new List<string>();

            foreach (var item in FilterSymbolMenuItems)
            {
                var currItem = item as MenuItem;
                var canTag = currItem?.Tag as string;
                // Items are picked by string Tag, which skips separators and the all item.
                if (canTag != null && canTag != FilterAllTag)
                {
                    if (!currItem.IsChecked)
                        rez.Add(canTag);
                }
            }

            return rez;
        }

        private List<string> GetUncheckedCurrenciesByListStr(List<string> lstStr)
        {
            // Returns a copy, so menu changes do not alter the profile's list; the List
            // constructor throws on a null list.
            return new List<string>(lstStr);
        }

        private void ClearFilterSymbolMenu()
        {
            foreach (var item in FilterSymbolMenuItems)
            {
                var currItem = item as MenuItem;
                if (currItem != null)
                {
                    // Handlers are detached before clearing, so the discarded items no longer call
                    // back into this view model.
                    currItem.Click -= FilterSymbolMenuClick;
                }
            }
            FilterSymbolMenuItems.Clear();
        }

        private void FilterSymbolMenuClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var currItem = sender as MenuItem;
            if (currItem?.Tag == null)
                return;

            bool isNeedToFilterSymbols = false;

            // The "all" item toggles itself and then sets every type to match it.
            if (currItem.Tag.ToString() == FilterAllTag)
            {
                // IsCheckable is not set on these items, so a click does not toggle IsChecked by
                // itself; it is flipped here.
                currItem.IsChecked = !currItem.IsChecked;
                CheckAllCurrencies(currItem.IsChecked);
                isNeedToFilterSymbols = true;
            }
            else if (currItem.Tag is string)
            {
                currItem.IsChecked = !currItem.IsChecked;
                isNeedToFilterSymbols = true;
            }

            if (isNeedToFilterSymbols)
            {
                // Runs after either kind of click, so the all item, the icon and the row filter
                // all follow the new state.
                CorrectCheckBoxAll();
                SetFilterForEachSymbol();
            }
        }

        /// <summary>
        /// A row is filtered in when at least one of its asset types is still checked; a row whose
        /// types are all unchecked is filtered out. Only rows that are visible or in the selected
        /// group are touched. Profile save and the rescan run only when some row changed.
        /// </summary>
        private void SetFilterForEachSymbol()
        {
            bool anyIsFiltered = false;

            lock (_symbolsSourceLocker)
            {
                // Collected once per pass from the menu's current state.
                HashSet<string> uncheckedCurrencies = new(GetUncheckedCurrencies());

                foreach (var symbolViewModel in SymbolsSource)
                {
                    // Rows that are neither visible nor in the selected group keep their
                    // IsFiltered value.
                    if (symbolViewModel.Symbol.IsVisible || symbolViewModel.IsSymbolInSelectedGroup)
                    {
                        bool isSymbolFiltered = !symbolViewModel.Symbol.AssetTypeGroups.ContainsOnly(uncheckedCurrencies);

                        if (symbolViewModel.IsFiltered != isSymbolFiltered)
                        {
                            symbolViewModel.IsFiltered = isSymbolFiltered;
                            anyIsFiltered = true;
                        }
                    }
                }
            }

            // Rescan, notification and save happen only when some row's filter state changed.
            if (anyIsFiltered)
            {
                UpdateMaxChangeBid();
                OnSymbolsFilterUpdated?.Invoke();
                SaveProfile();
            }
        }

        private void CheckAllCurrencies(bool isCheck)
        {
            foreach (var item in FilterSymbolMenuItems)
            {
                var currItem = item as MenuItem;
                var canTag = currItem?.Tag as string;
                if (canTag != null && canTag != FilterAllTag)
                {
                    currItem.IsChecked = isCheck;
                }
            }
        }

        private HashSet<string> GetVisibleCurrencyTypes()
        {
            HashSet<string> rez = new HashSet<string>();

            lock (_symbolsSourceLocker)
            {
                foreach (var symbolsViewModel in SymbolsSource)
                {
                    // In Favorites the types come from visible rows; in a ranked group from the
                    // group's rows, visible or not.
                    if ((IsFavoritesSymbolGroup && symbolsViewModel.Symbol.IsVisible) ||
                        (!IsFavoritesSymbolGroup && symbolsViewModel.IsSymbolInSelectedGroup))
                    {
                        // The set keeps one entry per type, and its iteration order becomes the
                        // menu order.
                        symbolsViewModel.Symbol.AssetTypeGroups.ForEach(cType =>
                        {
                            if (!rez.Contains(cType))
                                rez.Add(cType);
                        });
                    }
                }
            }

            return rez;
        }

        /// <summary>
        /// A second press closes the open menu. The popup shows copies of the filter items that
        /// point back to the originals through Tag.
        /// </summary>
        public void ShowFilterSymbolsContextMenu()
        {
            if (IsFilterSymbolsContextMenuVisible)
            {
                _filterSymbolsContextMenu.IsOpen = false;
                return;
            }

            _filterSymbolsContextMenuItems = Create2ndFilterSymbolsMenu();

            // An empty filter menu opens nothing and leaves the visible flag false.
            if (_filterSymbolsContextMenuItems.Count > 0)
            {
                _filterSymbolsContextMenu.ItemsSource = _filterSymbolsContextMenuItems;
                // The popup opens at the mouse pointer.
                _filterSymbolsContextMenu.Placement = PlacementMode.Mouse;

                _filterSymbolsContextMenu.IsOpen = true;
                IsFilterSymbolsContextMenuVisible = true;
            }
        }

        /// <summary>
        /// Each copy keeps its original in Tag, so clicks act on the main filter menu and the
        /// copies are re-synced from it afterward.
        /// </summary>
        private ObservableCollection<FrameworkElement> Create2ndFilterSymbolsMenu()
        {
            ObservableCollection<FrameworkElement> items = new ObservableCollection<FrameworkElement>();

            foreach (FrameworkElement item in _filterSymbolMenuItems)
            {
                if (item is MenuItem menuItem)
                {
                    // Each copy takes its header and check state at the moment the popup is built.
                    MenuItem menuItemAll = new()
                    {
                        Header = menuItem.Header,
                        IsChecked = menuItem.IsChecked,
                        StaysOpenOnClick = menuItem.StaysOpenOnClick,
                        Tag = menuItem
                    };
                    menuItemAll.Click += FilterSymbol2ndMenuClick;

                    items.Add(menuItemAll);
                }
                else if (item is Separator)
                {
                    // A new separator is made because a WPF element can have only one parent.
                    items.Add(new Separator());
                }
            }

            return items;
        }

        private void FilterSymbol2ndMenuClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var item2 = sender as MenuItem;
            if (item2 != null)
            {
                var menuItem = item2.Tag as MenuItem;
                if (menuItem != null)
                {
                    // The original item is passed as sender, so FilterSymbolMenuClick changes the
                    // main menu's item.
                    FilterSymbolMenuClick(menuItem, new RoutedEventArgs());
                    UpdateCheckboxesIn2ndMenu();
                }
            }
        }

        private void UpdateCheckboxesIn2ndMenu()
        {
            foreach (FrameworkElement item in _filterSymbolsContextMenuItems)
            {
                var item2 = item as MenuItem;
                if (item2 != null)
                {
                    var menuItem = item2.Tag as MenuItem;
                    if (menuItem != null)
                    {
                        // Every copy is re-synced, so an all click updates all copies, not only
                        // the one clicked.
                        item2.IsChecked = menuItem.IsChecked;
                    }
                }
            }
        }

        public bool IsFilterSymbolsContextMenuVisible
        {
            get { return _isFilterSymbolsContextMenuVisible; }
            set
            {
                if (_isFilterSymbolsContextMenuVisible != value)
                {
                    _isFilterSymbolsContextMenuVisible = value;
                    RaisePropertyChanged(nameof(IsFilterSymbolsContextMenuVisible));
                }
            }
        }

        /// <summary>
        /// Clears and detaches the popup items when it closes, so the next open builds them again
        /// from the current filter state.
        /// </summary>
        private void FilterSymbolsContextMenuOnClosed(object sender, RoutedEventArgs e)
        {
            ClearFilterSymbolContextMenu();
            _filterSymbolsContextMenu.ItemsSource = null;

            // Cleared last, so the next ShowFilterSymbolsContextMenu builds and opens a new popup.
            IsFilterSymbolsContextMenuVisible = false;
        }

        private void ClearFilterSymbolContextMenu()
        {
            foreach (var item in _filterSymbolsContextMenuItems)
            {
                if (item is MenuItem menuItem)
                {
                    menuItem.Click -= FilterSymbolMenuClick;
                }
            }

            _filterSymbolsContextMenuItems.Clear();
        }
        #endregion

        /// <summary>
        /// Stores the ranked group lists that the server sent. Groups missing from the event keep
        /// their previous lists. The selected group is refreshed only if its own list came in this
        /// event.
        /// </summary>
        private void OnSymbolGroupsEvent(SymbolGroupsEventArgs e)
        {
            // The whole update is queued to the UI thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Any group event shows the group selector, even one with no lists.
                IsSymbolGroupsVisible = true;
                MarketWatchSymbolGroups? updateSymbolGroupType = null;
                lock (_symbolsSourceLocker)
                {
                    if (e.MostTraded != null)
                        _mostTradedSymbols = e.MostTraded.Clone();
                    if (e.TopRisers != null)
                        _topRisersSymbols = e.TopRisers.Clone();
                    if (e.TopFallers != null)
                        _topFallersSymbols = e.TopFallers.Clone();
                    if (e.MostVolatile != null)
                        _mostVolatileSymbols = e.MostVolatile.Clone();

                    // Decided under the lock; the refresh itself runs after the lock is released.
                    if (IsSelectedSymbolGroupUpdated(e))
                        updateSymbolGroupType = _selectedSymbolGroup;
                }
                if (updateSymbolGroupType != null)
                    UpdateSymbolGroups((MarketWatchSymbolGroups)updateSymbolGroupType);
            }));
        }

        /// <summary>
        /// Favorites and unknown groups are never refreshed from this event.
        /// </summary>
        private bool IsSelectedSymbolGroupUpdated(SymbolGroupsEventArgs e)
        {
            switch (_selectedSymbolGroup)
            {
                case MarketWatchSymbolGroups.MostTraded:
                    return e.MostTraded != null;
                case MarketWatchSymbolGroups.TopRisers:
                    return e.TopRisers != null;
                case MarketWatchSymbolGroups.TopFallers:
                    return e.TopFallers != null;
                case MarketWatchSymbolGroups.MostVolatile:
                    return e.MostVolatile != null;
                default:
                    return false;
            }
        }

        public bool IsSymbolGroupsVisible
        {
            get { return _isSymbolGroupsVisible; }
            set
            {
                if (_isSymbolGroupsVisible != value)
                {
                    _isSymbolGroupsVisible = value;
                    RaisePropertyChanged(nameof(IsSymbolGroupsVisible));
                }
            }
        }

        /// <summary>
        /// Assigning false does nothing; a group is left only by selecting another one.
        /// </summary>
        public bool IsFavoritesSymbolGroup
        {
            get { return _selectedSymbolGroup == MarketWatchSymbolGroups.Favorites; }
            set
            {
                // Assigning true while already in Favorites still runs the full switch and
                // rebuilds the filter menu with every type checked.
                if (value)
                    UpdateSymbolGroups(MarketWatchSymbolGroups.Favorites);
            }
        }

        public bool IsMostTradedSymbolGroup
        {
            get { return _selectedSymbolGroup == MarketWatchSymbolGroups.MostTraded; }
            set
            {
                if (value)
                    UpdateSymbolGroups(MarketWatchSymbolGroups.MostTraded);
            }
        }

        public bool IsTopRisersSymbolGroup
        {
            get { return _selectedSymbolGroup == MarketWatchSymbolGroups.TopRisers; }
            set
            {
                if (value)
                    UpdateSymbolGroups(MarketWatchSymbolGroups.TopRisers);
            }
        }

        public bool IsTopFallersSymbolGroup
        {
            get { return _selectedSymbolGroup == MarketWatchSymbolGroups.TopFallers; }
            set
            {
                if (value)
                    UpdateSymbolGroups(MarketWatchSymbolGroups.TopFallers);
            }
        }

        public bool IsMostVolatileSymbolGroup
        {
            get { return _selectedSymbolGroup == MarketWatchSymbolGroups.MostVolatile; }
            set
            {
                if (value)
                    UpdateSymbolGroups(MarketWatchSymbolGroups.MostVolatile);
            }
        }

        /// <summary>
        /// Latest ranked lists per group, replaced by group events and emptied by Clear.
        /// </summary>
        private List<string> _mostTradedSymbols = new List<string>();
        private List<string> _topRisersSymbols = new List<string>();
        private List<string> _topFallersSymbols = new List<string>();
        private List<string> _mostVolatileSymbols = new List<string>();

        private void DisableAllSymbolsInSelectedGroup()
        {
            lock (_symbolsSourceLocker)
            {
                foreach (var symbol in _symbolsDictionary)
                {
                    symbol.Value.IsSymbolInSelectedGroup = false;
                }
            }
        }

        /// <summary>
        /// Switches the displayed group. Group flags on all rows are cleared first, so only the new
        /// group's rows are flagged. The controller is told only when the group really changes. The
        /// filter menu is rebuilt with every type checked.
        /// </summary>
        private void UpdateSymbolGroups(MarketWatchSymbolGroups symbolGroup)
        {
            // Clearing first keeps rows of the previous group from counting for the filter and the
            // group profile.
            DisableAllSymbolsInSelectedGroup();

            // Compared before _selectedSymbolGroup is reassigned below.
            if (_selectedSymbolGroup != symbolGroup)
                _controller.UpdateCurrentMarketWatchSymbolGroup(symbolGroup);

            switch (symbolGroup)
            {
                case MarketWatchSymbolGroups.Favorites:
                    ClearGroupItemSource();
                    _selectedSymbolGroup = MarketWatchSymbolGroups.Favorites;
                    break;
                case MarketWatchSymbolGroups.MostTraded:
                    FillGroupItemSource(_mostTradedSymbols);
                    _selectedSymbolGroup = MarketWatchSymbolGroups.MostTraded;
                    break;
                case MarketWatchSymbolGroups.TopRisers:
                    FillGroupItemSource(_topRisersSymbols);
                    _selectedSymbolGroup = MarketWatchSymbolGroups.TopRisers;
                    break;
                case MarketWatchSymbolGroups.TopFallers:
                    FillGroupItemSource(_topFallersSymbols);
                    _selectedSymbolGroup = MarketWatchSymbolGroups.TopFallers;
                    break;
                case MarketWatchSymbolGroups.MostVolatile:
                    FillGroupItemSource(_mostVolatileSymbols);
                    _selectedSymbolGroup = MarketWatchSymbolGroups.MostVolatile;
                    break;
            }

            // An empty unchecked list checks every type, so switching groups resets the filter.
            CreateFilterSymbolMenu(new List<string>());

            RaisePropertyChanged(nameof(IsFavoritesSymbolGroup));
            RaisePropertyChanged(nameof(IsMostTradedSymbolGroup));
            RaisePropertyChanged(nameof(IsTopRisersSymbolGroup));
            RaisePropertyChanged(nameof(IsTopFallersSymbolGroup));
            RaisePropertyChanged(nameof(IsMostVolatileSymbolGroup));

            RaisePropertyChanged(nameof(IsContextMenuForSymbolAndFavoritesGroup));
            RaisePropertyChanged(nameof(IsContextMenuForSymbolOrFavoritesGroup));
            RaisePropertyChanged(nameof(IsContextMenuForSymbolAndNotFavoritesSymbolGroup));

            // The rescan now reads the new group's rows.
            UpdateMaxChangeBid();
            OnSymbolsGroupChanged?.Invoke();
        }

        /// <summary>
        /// Names with no matching row are skipped, so a group may show fewer rows than the server
        /// ranked. Rows are added in server order.
        /// </summary>
        private void FillGroupItemSource(List<string> names)
        {
            lock (_symbolsSourceLocker)
            {
                // Cleared first so rows of the previous group do not remain.
                GroupSymbolSource.Clear();

                foreach (var name in names)
                {
                    if (_symbolsDictionary.TryGetValue(name, out SymbolsItemViewModel item))
                    {
                        if (item != null)
                        {
                            GroupSymbolSource.Add(item);
                            // Flagged so the filter and GetVisibleCurrencyTypes treat the row as
                            // part of the selected group.
                            item.IsSymbolInSelectedGroup = true;
                        }
                    }
                }
            }
        }

        private void ClearGroupItemSource()
        {
            lock (_symbolsSourceLocker)
            {
                // Row flags are not touched here; UpdateSymbolGroups has already cleared them
                // through DisableAllSymbolsInSelectedGroup.
                GroupSymbolSource.Clear();
            }
        }
    }
}
