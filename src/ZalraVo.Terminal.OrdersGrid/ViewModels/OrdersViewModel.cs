/*
 * View model for the orders grid, shared across partial files, that holds the grid's rows,
 * selection-driven commands, account summary and trailing-stop menu state. The constructor builds
 * every command with its enable predicate. It hooks selection changes so commands and the
 * trailing-stop menu are re-evaluated, and it fills the trailing-stop context menu from localized
 * strings. Assigning Controller is the entry point for data: any previous controller is reset,
 * then Init stores the same object under its feeding, trading, data and session interfaces and
 * subscribes to their notifications. It then loads orders or net positions under the trading data
 * read lock, according to the account's accounting type.
 */
using DevExpress.Mvvm;
using Infragistics.Collections;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.OrdersGrid.ViewModels
{
    public partial class OrdersViewModel : CollectionViewModelBase<OrderViewModel>, IClipboardSupportable, ISupportServices, IQuoteSubscriber
    {
        private const string StringResources = "StringsResources";

        IFeeding _feeding;
        IController _trading;
        ITradingData _tradingData;
        ISession _session;
        
        /// <summary>
        /// Null means the account kind is not yet known; UseGrossLogic and UseNetLogic both read
        /// false in that state, and commands that test HasValue stay disabled.
        /// </summary>
        private bool? _isGrossLogic = null;
        public bool? IsGrossLogic
        {
            get { return _isGrossLogic; }

            private set
            {
                // Returning early on an equal value keeps the current selection when the same mode
                // is set again; only a real switch clears SelectedItem, since rows from the other
                // mode no longer apply.
                if (_isGrossLogic == value)
                    return;

                _isGrossLogic = value;
                SelectedItem = null;
                RaisePropertyChanged(nameof(IsGrossLogic));
            }
        }

        private bool _isCashLogic;
        public bool IsCashLogic { get => _isCashLogic; set => _isCashLogic = value; }

        public bool IsSymbolExistInMarketWatch
        {
            get
            {
                // Copying SelectedItem to a local makes the null check and the symbol lookup use
                // the same object even if the selection changes in between.
                var selectedOrder = SelectedItem; // for protecting from changing by run time
                if (selectedOrder != null && Controller.GetSymbolsDataStorage().Get(selectedOrder.Symbol?.UniqueName, false) != null)
                    return true;

                return false;
            }
        }

        public const string UseGrossLogicPropertyName = "UseGrossLogic";
        /// <summary>
        /// Unknown mode (null) reads as false, so neither gross nor net behaviour applies until the
        /// accounting type is set.
        /// </summary>
        public bool UseGrossLogic => IsGrossLogic.HasValue ? IsGrossLogic.Value : false;

        public const string UseNetLogicPropertyName = "UseNetLogic";
        /// <summary>
        /// Net needs a known, non-gross mode that is not cash: IsGrossLogic false with IsCashLogic
        /// false gives true, with IsCashLogic true gives false, and null gives false.
        /// </summary>
        public bool UseNetLogic => IsGrossLogic.HasValue ? !IsGrossLogic.Value && !IsCashLogic : false;

        public const string UseCashLogicPropertyName = "UseCashLogic";
        public bool UseCashLogic => IsCashLogic;

        private readonly object _ordersItemsLockObj = new object();
        private readonly ObservableCollectionExtended<OrderViewModel> _ordersItems = new ObservableCollectionExtended<OrderViewModel>();
        public ObservableCollectionExtended<OrderViewModel> OrdersItems => _ordersItems;

        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Reset action (for example clearing the whole selection) also republishes
            // SelectedItems and re-evaluates commands, while every other action only refreshes the
            // context menu.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                RaisePropertyChanged(nameof(SelectedItems));
                UpdateCommands();
            }

            RefreshItemsInContextMenu();
        }

        /// <summary>
        /// Summary row for the account; it receives the controller in the Controller setter so it
        /// follows the same data source as the grid.
        /// </summary>
        private readonly SummaryOrderViewModel _accountState = new SummaryOrderViewModel(new AccountState());
        private AccountState _currAccountState = new AccountState();
        
        private readonly Dictionary<string, HashSet<OrderViewModel>> _trailingStopOrdersBySymbol = new Dictionary<string, HashSet<OrderViewModel>>();

        private readonly Dictionary<OrderViewModel, List<FeedTick>> _trailingStopStoredTicks = new Dictionary<OrderViewModel, List<FeedTick>>();

        private readonly Dictionary<long, int> _trailingStopPendingItems = new Dictionary<long, int>();

        private DispatcherTimer _trailingStopTimer = new DispatcherTimer();

        private bool _isFinancialInfoOk = true;

        private TokenCommissionInfo _tokenCommissionInfo = new TokenCommissionInfo();

        #region Events

        /// <summary>
        /// Events are initialized with empty delegates so they can be raised without a null check.
        /// </summary>
        public event MouseDoubleClickHandler MouseDoubleClickEvent = delegate { };

        public event OrderHandler ModifyCloseOrderPressedEvent = delegate { };

        public event OrderHandler OrderStatusAlertEvent = delegate { };

        public event NewOrderPressedHandler NewOrderPressedEvent = delegate { };

        public event CloseSelectedOrdersPressedHandler CloseSeveralOrdersEvent = delegate { };

        public event ReverseSelectedOrdersPressedHandler ReverseSeveralOrdersEvent = delegate { };

        public event OrderViewModel.CloseModifyOrderHandler CloseOrderPressed = delegate { };

        public event OrderViewModel.CloseModifyOrderHandler ResetTakeProfitPressed = delegate { };

        public event OrderViewModel.CloseModifyOrderHandler ResetStopLossPressed = delegate { };

        public event OrderViewModel.CloseModifyOrderHandler ReverseOrderPressed = delegate { };

        public event OpenModifyOrderDialogRequestHandler OpenModifyOrderDialogRequest = delegate { };

        /// <summary>
        /// Unlike the other events this one has no empty default handler, so it is null until
        /// something subscribes.
        /// </summary>
        public event Action<LoginInfo> AddFundsRequested;

        public event TwoOrdersRequestHandler LinkTwoOcoOrdersEvent = delegate { };

        public event OrderHandler UnlinkOcoEvent = delegate { };

        public event OrderHandler UnlinkOcoAndDeleteEvent = delegate { };

        public event OrderViewModel.CloseModifyOrderHandler CloseOcoOrderPressed = delegate { };

        #endregion Events

        #region Constructor

        public OrdersViewModel()
        {
            _updateContextMenuCommand = new DelegateCommand(OnUpdateContextMenuCommand);

            // The string parameter is ignored; a new order needs a known gross/net mode, an online
            // session and a selected row.
            _newOrderCommand = new DelegateCommand<string>(OnNewOrderCommand, s => IsGrossLogic.HasValue && IsOnline && SelectedItem != null);

            _groupByCommand = new DelegateCommand<string>(OnGroupByCommand);

            _changeAutoArrangeGridCommand = new DelegateCommand(OnChangeAutoArrangeGridCommand);

            _changeGridLinesVisibilityCommand = new DelegateCommand(OnChangeGridLinesVisibilityCommand);

            // Gross allows modifying any selected row, net allows both orders and positions, and
            // cash allows only non-position rows. For example, with IsCashLogic true and a
            // selected position, all three terms are false, so the command is disabled.
            _modifyOrderCommand = new DelegateCommand(OnModifyOrderCommand,
                () => IsOnline && SelectedItem != null && (UseGrossLogic || ((UseNetLogic || UseCashLogic) && !SelectedItem.IsPosition) || (UseNetLogic && SelectedItem.IsPosition)));

            _linkToOcoPairCommand = new DelegateCommand(OnLinkToOcoPair);
            _unlinkOcoCommand = new DelegateCommand(OnUnlinkOco);
            _unlinkOcoAndDeleteCommand = new DelegateCommand(OnUnlinkOcoAndDelete);

            RowDoubleClickCommand = new DelegateCommand(ExecuteRowDoubleClickCommand);

            AddFundsCommand = new DelegateCommand(OnAddFundsCommand);

            // The enter key is active only online and once the accounting mode is known; it does
            // not require a selection.
            _enterKeyCommand = new DelegateCommand(OnEnterKeyCommand, () => IsOnline && IsGrossLogic.HasValue);

            // Copying and status alerts need a non-empty selection but no online session, so they
            // work while disconnected.
            _copySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboardCommand, () => SelectedItems != null && SelectedItems.Count > 0);

            _exportCommand = new DelegateCommand<string>(RaiseReportToDevexpress);

            _orderStatusAlertCommand = new DelegateCommand(OnOrderStatusAlertCommand, () => SelectedItems != null && SelectedItems.Count > 0);

            _closeSelectedOrdersCommand = new DelegateCommand(OnCloseSelectedOrdersCommand, () => IsOnline && SelectedItems != null && SelectedItems.Count > 0);

            // Reversing needs at least one position among the selected rows; a selection holding
            // only pending orders leaves it disabled.
            _reverseSelectedOrdersCommand = new DelegateCommand(OnReverseSelectedOrdersCommand, () => IsOnline && SelectedItems != null && SelectedItems.Any(s => s.IsPosition));

            _collapseAllCommand = new DelegateCommand(CollapseAllGroups);

            _expandAllCommand = new DelegateCommand(ExpandAllGroups);

            SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;
            // A new single selection changes whether the symbol lookup succeeds, so that property
            // is republished before the commands are re-evaluated.
            SelectedItemChanged += (s, e) =>
            {
                RaisePropertyChanged(nameof(IsSymbolExistInMarketWatch));
                UpdateCommands();
            };

            _grossToolboxConfigInfo = new ToolboxGrossTradeConfigViewModel(Config.Instance.ToolBox.GrossTrade);
            _netToolboxConfigInfo = new ToolboxNetTradeConfigViewModel(Config.Instance.ToolBox.NetTrade);
            _cashToolboxConfigInfo = new ToolboxCashTradeConfigViewModel(Config.Instance.ToolBox.CashTrade);

            // The two quote requests for trailing stops are identical except for the extra
            // trailing argument passed to the delayed one.
            _trailingStopRealtimeQuotesSubscribeRequest = new ModuleQuoteSubscribeRequest(this, 1, true) { ModuleName = ModuleNameEnum.Orders };
            _trailingStopDelayedQuotesSubscribeRequest = new ModuleQuoteSubscribeRequest(this, 1, true, 0) { ModuleName = ModuleNameEnum.Orders };

            _isTrailingStopEnabled = false;

            _deleteAllTrailingStopLevelsCommand = new DelegateCommand(OnDeleteAllTrailingStopLevelsCommand);
            _deleteTrailingStopLevelCommand = new DelegateCommand(OnDeleteTrailingStopLevelCommand, () => SelectedItem != null);
            _setPredefinedTrailindgStopLevelCommand = new DelegateCommand<int>(OnSetPredefinedTrailingStopLevelCommand, level => SelectedItem != null);
            _setCustomTrailindgStopLevelCommand = new DelegateCommand(OnSetCustomTrailindgStopLevelCommand, () => SelectedItem != null);

            // The menu is built in this order: delete-all, none, a null entry, one checkable item
            // per predefined level, another null entry, then the custom-level item.
            _trailingStopContextMenu = new ObservableCollection<MenuItemViewModel>()
            {
                new MenuItemViewModel()
                {
                    Title = LocalizeDictionary.Instance.GetLocalizedObject<string>(StringResources, "Strings", "trailingStop_DeleteAll", Config.Instance.CurrentCulture),
                    Command = DeleteAllTrailingStopLevelsCommand,
                },
                new MenuItemViewModel()
                {
                    Title = LocalizeDictionary.Instance.GetLocalizedObject<string>(StringResources, "Strings", "trailingStop_None", Config.Instance.CurrentCulture),
                    Command = DeleteTrailingStopLevelCommand,
                },
                null
            };
            _predefinedTrailindgStopLevels = new ObservableCollection<MenuItemViewModel>();
            foreach (var level in PredefinedTrailingStops)
            {
                // Each predefined item passes its level as CommandParameter, so one shared command
                // handles every level; the title is the level followed by the localized points
                // word.
                _predefinedTrailindgStopLevels.Add(new MenuItemViewModel()
                {
                    Title = $"{level} {LocalizeDictionary.Instance.GetLocalizedObject<string>(StringResources, "Strings", "trailingStop_Points", Config.Instance.CurrentCulture)}",
                    Command = SetPredefinedTrailindgStopLevelCommand,
                    CommandParameter = level,
                    IsCheckable = true,
                });
            }
            foreach(var item in _predefinedTrailindgStopLevels)
            {
                _trailingStopContextMenu.Add(item);
            }
            _trailingStopContextMenu.Add(null);
            // The custom item is kept in a field as well as added to the menu, so its checked
            // state can be changed separately from the predefined items.
            _customTrailingStopLevelMenuItem = new MenuItemViewModel()
            {
                Title = $"{LocalizeDictionary.Instance.GetLocalizedObject<string>(StringResources, "Strings", "trailingStop_Custom", Config.Instance.CurrentCulture)}...",
                Command = SetCustomTrailindgStopLevelCommand,
                IsCheckable = true
            };
            _trailingStopContextMenu.Add(_customTrailingStopLevelMenuItem);

            InitializeTrailingStopTimer();
        }

        private void InitializeTrailingStopTimer()
        {
            // Ticks every second; this only configures the timer and attaches the handler, it does
            // not start it.
            _trailingStopTimer.Interval = new TimeSpan(0,0,1);
            _trailingStopTimer.Tick += TrailingStopTimerOnTick;
        }

        #endregion

        #region Base override
        
        public bool IsOnline
        {
            // Without an assigned session the view model counts as offline, which disables every
            // command whose predicate checks IsOnline.
            get { return _session != null && _session.IsOnline; }
        }

        /// <summary>
        /// Calls each command's CanExecute in turn, then updates the trailing-stop menu; it runs on
        /// selection changes and on a reset of the selected items.
        /// </summary>
        private void UpdateCommands()
        {
            NewOrderCommand.CanExecute(null);
            ModifyOrderCommand.CanExecute(null);
            EnterKeyCommand.CanExecute(null);
            CopySelectionToClipboardCommand.CanExecute(null);
            CloseSelectedOrdersCommand.CanExecute(null);
            ReverseSelectedOrdersCommand.CanExecute(null);
            OrderStatusAlertCommand.CanExecute(null);
            UpdateTrailingStopContextMenu();
        }

        public const string ControllerPropertyName = "Controller";
        private IController _controller;
        public IController Controller
        {
            get { return _controller; }
            set
            {
                // Assigning the same controller again is a no-op, so subscriptions are not
                // doubled.
                if (_controller == value)
                    return;

                // Reset runs while _controller still holds the previous controller, before the new
                // one replaces it.
                if (Controller != null)
                    Reset();

                _controller = value;
                _accountState.Controller = value;
                // Init reads the Controller property, so the field must be assigned first.
                Init();
                RaisePropertyChanged(ControllerPropertyName);
            }
        }

        /// <summary>
        /// The same controller object is handed to each setter and stored under a different
        /// interface; the order matters because SetTradingData loads rows, which later
        /// notifications update.
        /// </summary>
        private void Init()
        {
            SetFeeding(Controller);
            SetTrading(Controller);
            SetTradingData(Controller);
            SetSession(Controller);
            Controller.LanguageChanged += OnControllerLanguageChanged;
        }

        private void SetFeeding(IController ctrl)
        {
            _feeding = ctrl;
            _feeding.SubscribeOnSymbolsUpdate(OnSymbolsUpdate);
        }

        private void SetTrading(IController ctrl)
        {
            _trading = ctrl;
            _trading.SubscribeOnTradeNotification(OnTradeNotification);
            _trading.SubscribeOnBalanceNotification(OnBalanceNotification);
            _trading.SubscribeOnVolumeInLotsChanged(OnVolumeInLotsChanged);
            _trading.SubscribeOnAssetLogosChanged(OnAssetLogosChanged);
            _trading.SubscribeOnAssetLogosVisibilityChanged(OnAssetLogosVisibilityChanged);
            _trading.SubscribeOnStocksAsset2LogosVisibilityChanged(OnStocksAsset2LogosVisibilityChanged);
            _trading.SubscribeOnProfitLossDisplayModeChanged(OnProfitLossDisplayModeChanged);
            _trading.SubscribeOnBasicModeChanged(OnBasicModeChanged);
            // This subscription goes through _controller rather than _trading, which works because
            // the Controller setter assigns the field before Init runs.
            _controller.SubscribeOnDemoServerFundingStatusUpdated(OnDemoServerFundingStatusUpdated);
        }

        private void SetTradingData(IController ctrl)
        {
            _tradingData = ctrl;
            // Account info is read once here; the accounting type and the valid and read-only
            // flags below come from this snapshot.
            _accountInfo = _tradingData.GetAccountInfo();
            _tradingData.SubscribeOnMarginCall(OnTradingMarginCall);
            _tradingData.SubscribeOnAccountInfo(OnTradingAccountInfo);
            _tradingData.SubscribeOnOrdersUpdate(OnTradingOrdersUpdate);
            _tradingData.SubscribeOnNetPositionsUpdate(OnTradingNetPositionsUpdate);
            _tradingData.SubscribeOnAccountStateUpdate(OnAccountStateUpdate);

            // Rows from a previous controller are cleared even when nothing is loaded afterwards,
            // for example for an invalid or read-only account.
            ClearOrders();
            if (_accountInfo.IsValid && !_accountInfo.IsReadOnly)
            {
                // The read lock is held across the whole enumeration so orders or positions are
                // read as one consistent set.
                _tradingData.GetLockRoot().ReadLock();
                // Gross accounts list individual orders, while net and cash accounts both list net
                // positions taken from the dictionary values.
                if (_accountInfo.AccountingType == AccountingType.Gross)
                {
                    foreach (var o in _tradingData.GetOrders())
                        AddOrder(o);
                }
                else if (_accountInfo.AccountingType == AccountingType.Net)
                {
                    foreach (var p in _tradingData.GetNetPositions().Values)
                        AddNetPosition(p);
                }
                else if (_accountInfo.AccountingType == AccountingType.Cash)
                {
                    foreach (var p in _tradingData.GetNetPositions().Values)
                        AddNetPosition(p);
                }
                _tradingData.GetLockRoot().ReadUnlock();
            }
        }

        #endregion

        public SummaryOrderViewModel AccountState => _accountState;

        /// <summary>
        /// Keyed by commission currency with an int per key, alongside the per-currency conversion
        /// subscriptions in the next field.
        /// </summary>
        private readonly Dictionary<string, int> _ordersCountByCommissionCurrency = new Dictionary<string, int>();
        private readonly Dictionary<string, IAssetConversionRateSubscription> _currencyToTokenCurrencySubscriptions =
            new Dictionary<string, IAssetConversionRateSubscription>();

        private bool _needToUpdateTokenCommissionCurrencyConversion;
        private string _subcriptionTokenCommissionCurrency;

        #region Account info

        private AccountInfo _accountInfo;

        private Tuple<string, string> _lastLogin;

        #endregion // Account info

        #region ISupportServices

        DevExpress.Mvvm.IServiceContainer serviceContainer;

        #endregion

        #region Quote Subscription

        private string _selectedRowUniqueSymbolName;

        #endregion

        #region Trailing Stops

        /// <summary>
        /// A fixed limit of 10 symbols for the real-time quotes limit.
        /// </summary>
        private const int RealtimeQuotesSymbolLimit = 10;

        private readonly MenuItemViewModel _customTrailingStopLevelMenuItem;

        private readonly ObservableCollection<MenuItemViewModel> _trailingStopContextMenu;

        private readonly DelegateCommand _deleteAllTrailingStopLevelsCommand;
        private readonly DelegateCommand _deleteTrailingStopLevelCommand;
        private readonly DelegateCommand<int> _setPredefinedTrailindgStopLevelCommand;
        private readonly DelegateCommand _setCustomTrailindgStopLevelCommand;

        private readonly ObservableCollection<MenuItemViewModel> _predefinedTrailindgStopLevels;

        public const string UseTrailingStopPropertyName = "UseTrailingStop";
        private bool _isTrailingStopEnabled;

        private readonly ModuleQuoteSubscribeRequest _trailingStopRealtimeQuotesSubscribeRequest;
        private readonly ModuleQuoteSubscribeRequest _trailingStopDelayedQuotesSubscribeRequest;

        #endregion

        #region Loading Orders

        /// <summary>
        /// Nullable, so a total that has not been received yet can be told apart from a total of
        /// zero.
        /// </summary>
        private int? _totalItemsCount;

        /// <summary>
        /// Visible row counts are kept separately for cash, gross and net accounts and for strategy
        /// rows, since each mode shows a different set of rows.
        /// </summary>
        private int _visibleItemsCount;
        private int _visibleItemsCountForCash;
        private int _visibleItemsCountForGross;
        private int _visibleItemsCountForNet;
        private int _visibleStrategyItemsCount;
        private int _visibleStrategyItemsCountForCash;
        private int _visibleStrategyItemsCountForNet;
        private int _visibleStrategyItemsCountForGross;
        private bool _showUpperStr = true;
        /// <summary>
        /// Summary info per symbol is kept apart for positions and pending orders, each keyed by
        /// symbol string.
        /// </summary>
        private Dictionary<string, GroupingBySymbolSummaryInfo> _groupingPositionsBySymbolSummaryInfo = new Dictionary<string, GroupingBySymbolSummaryInfo>();
        private Dictionary<string, GroupingBySymbolSummaryInfo> _groupingPendingsBySymbolSummaryInfo = new Dictionary<string, GroupingBySymbolSummaryInfo>();

        #endregion

        #region Collapse and Expand All / Expand Selected Groups

        private readonly DelegateCommand _collapseAllCommand;
        private readonly DelegateCommand _expandAllCommand;

        private readonly DelegateCommand<string> _newOrderCommand;
        private DelegateCommand<string> _groupByCommand;
        private readonly DelegateCommand _changeAutoArrangeGridCommand;
        private readonly DelegateCommand _changeGridLinesVisibilityCommand;
        private readonly DelegateCommand _modifyOrderCommand;
        private readonly DelegateCommand _linkToOcoPairCommand;
        private readonly DelegateCommand _unlinkOcoCommand;
        private readonly DelegateCommand _unlinkOcoAndDeleteCommand;
        private readonly DelegateCommand _orderStatusAlertCommand;
        private readonly DelegateCommand _closeSelectedOrdersCommand;
        private readonly DelegateCommand _reverseSelectedOrdersCommand;
        private readonly DelegateCommand _updateContextMenuCommand;
        private readonly DelegateCommand _copySelectionToClipboardCommand;
        private readonly DelegateCommand _enterKeyCommand;
        private bool _isMouseOnButton;
        private bool _canAddFunds;
        private readonly ToolboxGrossTradeConfigViewModel _grossToolboxConfigInfo;
        private readonly ToolboxNetTradeConfigViewModel _netToolboxConfigInfo;
        private readonly ToolboxCashTradeConfigViewModel _cashToolboxConfigInfo;
        private readonly ICommand _exportCommand;

        #endregion
    }
}
