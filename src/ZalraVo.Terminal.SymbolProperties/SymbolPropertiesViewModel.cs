/*
 * Backs a WPF symbol-properties window. Init takes a controller, symbol and account info,
 * subscribes this view model to the controller's data events and fills the main, session and
 * schedule panes. Stock and crypto tabs load lazily, the first time TabControlSelectedIndex points
 * at them. Requests go out through the controller, and the answers come back on controller
 * callbacks or awaited results; these copy the data and hop to the UI dispatcher before updating
 * the matching child view model and clearing its IsLoading flag. Per-tab Initialized flags, cached
 * lists and the schedule fields form the shared state, cleared when the symbol changes or the
 * schedule is rebuilt. A DispatcherTimer re-requests the schedule when the date rolls over, and
 * Reset removes the subscriptions and drops the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Misc.ViewModels;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.SymbolProperties;

public class SymbolPropertiesViewModel : ViewModelBase
{
    #region Initialization
    /// <summary>
    /// Set by Init and not cleared by Reset. The request methods and the dispatched re-Init paths
    /// skip their work while it is null, so nothing is requested before the first Init that gets
    /// both a controller and a symbol.
    /// </summary>
    private Common.Interfaces.IController? _controller;

    /// <summary>
    /// Does nothing unless both controller and symbol are non-null. UpdateLanguage and
    /// OnAccountInfo call it again with the same symbol; then PrevSymbol equals Symbol, so the
    /// cached stock tab data survives while the main properties are regenerated and the schedule is
    /// cleared whenever the controller reports session info.
    /// </summary>
    public void Init(Common.Interfaces.IController? controller, Symbol? symbol, AccountInfo? accountInfo)
    {
        if (controller == null || symbol == null)
            return;

        // An existing timer is kept as it is, running or stopped, so repeated Init calls leave
        // exactly one timer ticking into Timer_Tick.
        InitTimer();

        // PrevSymbol must be captured before Symbol is replaced, because InitStockProperties
        // compares the two to decide whether the cached stock tabs belong to another symbol.
        PrevSymbol = Symbol;
        Symbol = symbol;

        // The account info is stored through Clone() rather than the caller's reference; a later
        // change arrives through OnAccountInfo, which re-runs Init with the new instance.
        AccountInfo = accountInfo?.Clone();

        _controller = controller;

        // Each handler is removed before it is added so that the repeated Init calls made by
        // UpdateLanguage and OnAccountInfo keep one registration per controller event; the same
        // pairing is used for every event below.
        _controller.UnsubscribeOnAccountInfo(OnAccountInfo);
        _controller.SubscribeOnAccountInfo(OnAccountInfo);

        _controller.UnsubscribeOnTradeSessionUpdate(OnTradeSessionUpdate);
        _controller.SubscribeOnTradeSessionUpdate(OnTradeSessionUpdate);

        _controller.UnsubscribeOnAssetLogosChanged(OnAssetLogosChanged);
        _controller.SubscribeOnAssetLogosChanged(OnAssetLogosChanged);

        _controller.UnsubscribeOnSplitsEvent(OnSplitsEvent);
        _controller.SubscribeOnSplitsEvent(OnSplitsEvent);

        _controller.UnsubscribeOnDividendsEvent(OnDividendsEvent);
        _controller.SubscribeOnDividendsEvent(OnDividendsEvent);

        _controller.UnsubscribeOnMergerAndAcquisitionsEvent(OnMergerAndAcquisitionsEvent);
        _controller.SubscribeOnMergerAndAcquisitionsEvent(OnMergerAndAcquisitionsEvent);

        _controller.UnsubscribeOnUpcomingEarningsBySymbolEvent(OnUpcomingEarningsBySymbolEvent);
        _controller.SubscribeOnUpcomingEarningsBySymbolEvent(OnUpcomingEarningsBySymbolEvent);

        _controller.UnsubscribeOnEarningsBySymbolEvent(OnEarningsBySymbolEvent);
        _controller.SubscribeOnEarningsBySymbolEvent(OnEarningsBySymbolEvent);

        _controller.UnsubscribeOnBalanceSheetsBySymbolEvent(OnBalanceSheetsBySymbolEvent);
        _controller.SubscribeOnBalanceSheetsBySymbolEvent(OnBalanceSheetsBySymbolEvent);

        _controller.UnsubscribeOnCashFlowsBySymbolEvent(OnCashFlowsBySymbolEvent);
        _controller.SubscribeOnCashFlowsBySymbolEvent(OnCashFlowsBySymbolEvent);

        _controller.UnsubscribeOnFundOwnershipsBySymbolEvent(OnFundOwnershipsBySymbolEvent);
        _controller.SubscribeOnFundOwnershipsBySymbolEvent(OnFundOwnershipsBySymbolEvent);

        _controller.UnsubscribeOnInsiderRostersBySymbolEvent(OnInsiderRostersBySymbolEvent);
        _controller.SubscribeOnInsiderRostersBySymbolEvent(OnInsiderRostersBySymbolEvent);

        _controller.UnsubscribeOnInstitutionalOwnershipsBySymbolEvent(OnInstitutionalOwnershipsBySymbolEvent);
        _controller.SubscribeOnInstitutionalOwnershipsBySymbolEvent(OnInstitutionalOwnershipsBySymbolEvent);

        _controller.UnsubscribeOnInsiderTransactionsBySymbolEvent(OnInsiderTransactionsBySymbolEvent);
        _controller.SubscribeOnInsiderTransactionsBySymbolEvent(OnInsiderTransactionsBySymbolEvent);

        _controller.UnsubscribeOnInsiderSummariesBySymbolEvent(OnInsiderSummariesBySymbolEvent);
        _controller.SubscribeOnInsiderSummariesBySymbolEvent(OnInsiderSummariesBySymbolEvent);

        _controller.UnsubscribeOnCryptoAssetsEvent(OnCryptoAssetsEvent);
        _controller.SubscribeOnCryptoAssetsEvent(OnCryptoAssetsEvent);

        _controller.UnsubscribeOnStatusGroupsSchedule(OnStatusGroupsScheduleEvent);
        _controller.SubscribeOnStatusGroupsSchedule(OnStatusGroupsScheduleEvent);

        _controller.UnsubscribeOnStatusGroupsScheduleUpdateRequiredEvent(OnStatusGroupsScheduleUpdateRequiredEvent);
        _controller.SubscribeOnStatusGroupsScheduleUpdateRequiredEvent(OnStatusGroupsScheduleUpdateRequiredEvent);

        // Read before the tab index is reset; its LatestSessionInfo may be null, and then the
        // session and schedule panes keep their previous content.
        var tradeSessionInfo = _controller.GetTradeSessionInfo();

        Properties.GenerateProperties(Symbol, AccountInfo);

        // Init always lands on the main tab. The setter runs the lazy tab loaders only when the
        // index actually changes, and none of their tab cases matches MainProperties, so stock,
        // crypto and schedule data is fetched later when the user picks those tabs.
        TabControlSelectedIndex = (int)SymbolPropertyTabs.MainProperties;

        // Order matters: InitStockProperties reads the PrevSymbol captured above, and
        // InitCryptoProperties relies on _controller already being assigned.
        InitSessionInfoAndSchedule(tradeSessionInfo?.LatestSessionInfo);
        InitStockProperties(Symbol);
        InitCryptoProperties(Symbol);

        // Reset removes these handlers with matching -= calls.
        SessionProperties.CopyToClipboard += SessionSchedule_OnCopyToClipboard;
        ScheduleProperties.CopyToClipboard += SessionSchedule_OnCopyToClipboard;

        // The three financial-statement view models raise NeedToUpdateItems to have their last
        // received list pushed back through Update; the handlers are the *OnNeedToUpdateItems
        // methods further down.
        BalanceSheets.NeedToUpdateItems += BalanceSheetsOnNeedToUpdateItems;
        Earnings.NeedToUpdateItems += EarningsOnNeedToUpdateItems;
        CashFlows.NeedToUpdateItems += CashFlowsOnNeedToUpdateItems;
    }

    /// <summary>
    /// Controller subscriptions are removed only if Init ever stored a controller, while the child
    /// view model handlers and the timer are released in every case. Cached lists, flags and Symbol
    /// are left as they are, so a later Init with the same symbol still sees PrevSymbol equal to it
    /// and keeps the stock caches.
    /// </summary>
    public void Reset()
    {
        if (_controller != null)
        {
            _controller.UnsubscribeOnAccountInfo(OnAccountInfo);
            _controller.UnsubscribeOnTradeSessionUpdate(OnTradeSessionUpdate);
            _controller.UnsubscribeOnAssetLogosChanged(OnAssetLogosChanged);

            _controller.UnsubscribeOnSplitsEvent(OnSplitsEvent);
            _controller.UnsubscribeOnDividendsEvent(OnDividendsEvent);
            _controller.UnsubscribeOnMergerAndAcquisitionsEvent(OnMergerAndAcquisitionsEvent);
            _controller.UnsubscribeOnUpcomingEarningsBySymbolEvent(OnUpcomingEarningsBySymbolEvent);
            _controller.UnsubscribeOnEarningsBySymbolEvent(OnEarningsBySymbolEvent);
            _controller.UnsubscribeOnBalanceSheetsBySymbolEvent(OnBalanceSheetsBySymbolEvent);
            _controller.UnsubscribeOnCashFlowsBySymbolEvent(OnCashFlowsBySymbolEvent);
            _controller.UnsubscribeOnFundOwnershipsBySymbolEvent(OnFundOwnershipsBySymbolEvent);
            _controller.UnsubscribeOnInsiderRostersBySymbolEvent(OnInsiderRostersBySymbolEvent);
            _controller.UnsubscribeOnInstitutionalOwnershipsBySymbolEvent(OnInstitutionalOwnershipsBySymbolEvent);
            _controller.UnsubscribeOnInsiderTransactionsBySymbolEvent(OnInsiderTransactionsBySymbolEvent);
            _controller.UnsubscribeOnInsiderSummariesBySymbolEvent(OnInsiderSummariesBySymbolEvent);
            _controller.UnsubscribeOnCryptoAssetsEvent(OnCryptoAssetsEvent);
            _controller.UnsubscribeOnStatusGroupsSchedule(OnStatusGroupsScheduleEvent);
            _controller.UnsubscribeOnStatusGroupsScheduleUpdateRequiredEvent(OnStatusGroupsScheduleUpdateRequiredEvent);
        }

        SessionProperties.CopyToClipboard -= SessionSchedule_OnCopyToClipboard;
        ScheduleProperties.CopyToClipboard -= SessionSchedule_OnCopyToClipboard;

        BalanceSheets.NeedToUpdateItems -= BalanceSheetsOnNeedToUpdateItems;
        Earnings.NeedToUpdateItems -= EarningsOnNeedToUpdateItems;
        CashFlows.NeedToUpdateItems -= CashFlowsOnNeedToUpdateItems;

        // Stops and drops the timer, so the next Init builds a fresh one through InitTimer.
        ResetTimer();
    }

    /// <summary>
    /// Re-runs Init on the UI dispatcher with the current symbol and stored account info, which
    /// regenerates every localized text. It does nothing before the first Init that received a
    /// symbol.
    /// </summary>
    public void UpdateLanguage()
    {
        Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
        {
            if (Symbol != null && _controller != null)
                Init(_controller, Symbol, AccountInfo);
        }), DispatcherPriority.Normal);
    }
    #endregion

    #region Event Handlers
    /// <summary>
    /// prevAccountInfo is not used. The new account info is applied by re-running the whole Init on
    /// the dispatcher, which rebuilds the main properties and the session pane while keeping the
    /// per-symbol stock caches, since the symbol is unchanged.
    /// </summary>
    private void OnAccountInfo(AccountInfo? prevAccountInfo, AccountInfo? accountInfo)
    {
        Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
        {
            if (Symbol != null && _controller != null)
                Init(_controller, Symbol, accountInfo);
        }), DispatcherPriority.Normal);
    }

    /// <summary>
    /// Marshals the session update to the UI thread, where UpdateSessionInfo refreshes the session
    /// pane and rebuilds the schedule from the pause periods already held, without a new request.
    /// </summary>
    private void OnTradeSessionUpdate(object sender, SessionInfoEventArgs e)
    {
        Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
        {
            UpdateSessionInfo(e.Info);
        }), DispatcherPriority.Normal);
    }
    #endregion

    #region Tabs Resolving
    public TradeTimeKind TradeTimeKind => Settings.Configs.Config.Instance.Trading.TradeTimeKind;
    /// <summary>
    /// Maps the configured time kind to a resource key and localizes it with the current culture.
    /// Local, custom and UTC have their own keys; any other value falls through to ServerTime.
    /// </summary>
    public string TradeTimeKindStr
    {
        get
        {
            string text = Settings.Configs.Config.Instance.Trading.TradeTimeKind == TradeTimeKind.Local
                ? "LocalTime"
                : (Settings.Configs.Config.Instance.Trading.TradeTimeKind == TradeTimeKind.custom
                    ? "CustomTime"
                    : (Settings.Configs.Config.Instance.Trading.TradeTimeKind == TradeTimeKind.UTC
                        ? "UTCTime"
                        : "ServerTime"));

            return LocalizeDictionary.GetLocalizedString("Strings", text, LocalizeDictionary.Instance.Culture);
        }
    }

    #endregion

    #region Session And Schedule
    public SessionPropertiesViewModel SessionProperties { get; } = new();

    /// <summary>
    /// Called only from Init. A null session info leaves both panes untouched. Otherwise the
    /// schedule state is cleared, which drops the pause periods and requested date and stops the
    /// timer, and UpdateScheduleTab requests it again only if the schedule tab is the selected one.
    /// </summary>
    private void InitSessionInfoAndSchedule(SessionInfo? tradeSessionInfo)
    {
        if (tradeSessionInfo == null)
            return;

        _tradeSessionInfo = tradeSessionInfo;
        SessionProperties.Initialize(tradeSessionInfo, Symbol);

        ClearScheduleProperties();
        UpdateScheduleTab();
    }

    /// <summary>
    /// Unlike InitSessionInfoAndSchedule this keeps the received pause periods. GenerateSchedule
    /// combines them with the new status groups and does nothing if no schedule response has
    /// arrived yet.
    /// </summary>
    private void UpdateSessionInfo(SessionInfo? tradeSessionInfo)
    {
        if (tradeSessionInfo == null)
            return;

        _tradeSessionInfo = tradeSessionInfo;

        if (Symbol != null)
        {
            SessionProperties.Initialize(tradeSessionInfo, Symbol);
            GenerateSchedule();
        }
    }

    public Symbol? Symbol { get; private set; }
    public Symbol? PrevSymbol { get; private set; }

    /// <summary>
    /// Holds the clone made in Init, or null when Init received null; it is handed to
    /// GenerateProperties and reused by UpdateLanguage.
    /// </summary>
    private AccountInfo AccountInfo { get; set; }
    #endregion Session And Schedule

    #region Properties

    /// <summary>
    /// Picks the localized unit for a lot count: values below 1 and exactly 2, 3 or 4 get
    /// lotsFract, exactly 1 gets lot, and any other value above 1 gets lots. For example 0.5 and 3
    /// give lotsFract, 1 gives lot, and 2.5 and 5 give lots. NaN fails every comparison and returns
    /// null. The lookups pass a null culture.
    /// </summary>
    private static string ResolveLotsUnit(double amountInLots)
    {
        string unit = null;
        if (amountInLots < 1 || amountInLots == 2 || amountInLots == 3 || amountInLots == 4)
            unit = LocalizeDictionary.GetLocalizedString("Strings", "lotsFract", null);
        else if (amountInLots == 1)
            unit = LocalizeDictionary.GetLocalizedString("Strings", "lot", null);
        else if (amountInLots > 1)
            unit = LocalizeDictionary.GetLocalizedString("Strings", "lots", null);

        return unit;
    }

    public MainPropertiesViewModel Properties { get; } = new();

    /// <summary>
    /// Read from the configuration on each get; nothing in this class raises a change notification
    /// for it.
    /// </summary>
    public bool IsAssetLogosVisible => Settings.Configs.Config.Instance.MiscellaneousConfig.ShowAssetIcons;
    /// <summary>
    /// Forwarded to Properties on the thread that raised the event, without the dispatcher hop the
    /// other handlers use.
    /// </summary>
    public void OnAssetLogosChanged(object sender, EventArgs eventArgs)
    {
        Properties.AssetLogosChanged();
    }
    #endregion Properties

    #region Stock Properties

    private bool _isStock;
    /// <summary>
    /// Set from the symbol in InitStockProperties; UpdateStockPropertiesTabs does nothing while it
    /// is false.
    /// </summary>
    public bool IsStock
    {
        get => _isStock;
        private set
        {
            if (_isStock != value)
            {
                _isStock = value;
                RaisePropertyChanged(nameof(IsStock));
            }
        }
    }

    internal static string QuarterKey = "quarter";
    internal static string AnnualKey = "annual";

    private int _tabControlSelectedIndex;
    /// <summary>
    /// Bound to the tab control. Only a real change notifies and runs the schedule, stock and
    /// crypto loaders. Each loader checks SelectedTab and its own initialized flag, so selecting a
    /// tab fetches its data once per symbol, and reselecting it later does not fetch again.
    /// </summary>
    public int TabControlSelectedIndex
    {
        get => _tabControlSelectedIndex;
        set
        {
            if (_tabControlSelectedIndex != value)
            {
                _tabControlSelectedIndex = value;
                RaisePropertyChanged(nameof(TabControlSelectedIndex));

                UpdateScheduleTab();
                UpdateStockPropertiesTabs();
                UpdateCryptoTabs();
            }
        }
    }
    /// <summary>
    /// Casts the index straight to the enum, so the tab order in the view has to match the
    /// SymbolPropertyTabs values.
    /// </summary>
    private SymbolPropertyTabs SelectedTab => (SymbolPropertyTabs)TabControlSelectedIndex;

    #region General

    /// <summary>
    /// When the symbol differs from PrevSymbol, the cached stock tab state is dropped first.
    /// Otherwise earlier results stay, and only the currently selected tab is loaded, if it has not
    /// been loaded yet.
    /// </summary>
    private void InitStockProperties(Symbol? symbol)
    {
        IsStock = symbol.IsStock();

        if (PrevSymbol != symbol)
            ClearStockPropertiesTabs();

        UpdateStockPropertiesTabs();
    }

    /// <summary>
    /// Clears the per-symbol state. The splits, dividends and mergers lists are kept: they are
    /// fetched without a symbol argument and filtered by Update with the symbol's unique name, so
    /// the same lists serve the next symbol.
    /// </summary>
    private void ClearStockPropertiesTabs()
    {
        _splitsInitialized = false;
        _dividendsInitialized = false;
        _mergerAndAcquisitionsInitialized = false;
        _upcomingEarningsInitialized = false;
        _earningsInitialized = false;
        _earningList = null;
        _balanceSheetsInitialized = false;
        _balanceSheetList = null;
        _cashFlowInitialized = false;
        _cashFlowList = null;
        _fundOwnershipInitialized = false;
        _insiderRostersInitialized = false;
        _institutionalOwnershipInitialized = false;
        _insiderTransactionsInitialized = false;
        _insiderSummaryInitialized = false;

        // Resets all twelve stock child view models so that rows of the previous symbol are
        // removed before new data arrives.
        Splits.Clear();
        Dividends.Clear();
        MergerAndAcquisitions.Clear();
        UpcomingEarnings.Clear();
        Earnings.Clear();
        BalanceSheets.Clear();
        CashFlows.Clear();
        FundOwnerships.Clear();
        InsiderRosters.Clear();
        InstitutionalOwnerships.Clear();
        InsiderTransactions.Clear();
        InsiderSummaries.Clear();
    }

    /// <summary>
    /// Lazy loader for the stock tabs. Each flag is set before its request goes out, so switching
    /// away and back while a response is still pending does not send a second request. Splits,
    /// dividends and mergers reuse a list already received; the other tabs always request by the
    /// symbol's unique name.
    /// </summary>
    private void UpdateStockPropertiesTabs()
    {
        if (!IsStock)
            return;

        switch (SelectedTab)
        {
            case SymbolPropertyTabs.Splits:
                if (!_splitsInitialized)
                {
                    _splitsInitialized = true;
                    // A cached list, even an empty one stored after a null answer, is filtered for
                    // the current symbol instead of being fetched again.
                    if (_splitsList != null)
                    {
                        Splits.Update(_splitsList, Symbol?.UniqueName);
                    }
                    else
                    {
                        RequestAllSplits();
                    }
                }
                break;
            case SymbolPropertyTabs.Dividends:
                if (!_dividendsInitialized)
                {
                    _dividendsInitialized = true;
                    if (_dividendsList != null)
                    {
                        Dividends.Update(_dividendsList, Symbol?.UniqueName);
                    }
                    else
                    {
                        RequestAllDividends();
                    }
                }
                break;
            case SymbolPropertyTabs.MergersAndAcquisitions:
                if (!_mergerAndAcquisitionsInitialized)
                {
                    _mergerAndAcquisitionsInitialized = true;
                    if (_mergerAndAcquisitionsList != null)
                    {
                        MergerAndAcquisitions.Update(_mergerAndAcquisitionsList, Symbol?.UniqueName);
                    }
                    else
                    {
                        RequestAllMergerAndAcquisitions();
                    }
                }
                break;
            case SymbolPropertyTabs.UpcomingEarnings:
                if (!_upcomingEarningsInitialized)
                {
                    _upcomingEarningsInitialized = true;
                    UpcomingEarningsRequest();
                }
                break;
            case SymbolPropertyTabs.Earnings:
                if (!_earningsInitialized)
                {
                    _earningsInitialized = true;
                    EarningsRequest();
                }
                break;
            case SymbolPropertyTabs.BalanceSheets:
                if (!_balanceSheetsInitialized)
                {
                    _balanceSheetsInitialized = true;
                    BalanceSheetsRequest();
                }
                break;
            case SymbolPropertyTabs.CashFlows:
                if (!_cashFlowInitialized)
                {
                    _cashFlowInitialized = true;
                    CashFlowsRequest();
                }
                break;
            case SymbolPropertyTabs.FundOwnerships:
                if (!_fundOwnershipInitialized)
                {
                    _fundOwnershipInitialized = true;
                    FundOwnershipsRequest();
                }
                break;
            case SymbolPropertyTabs.InsiderRosters:
                if (!_insiderRostersInitialized)
                {
                    _insiderRostersInitialized = true;
                    InsiderRostersRequest();
                }
                break;
            case SymbolPropertyTabs.InstitutionalOwnerships:
                if (!_institutionalOwnershipInitialized)
                {
                    _institutionalOwnershipInitialized = true;
                    InstitutionalOwnershipsRequest();
                }
                break;
            case SymbolPropertyTabs.InsiderTransactions:
                if (!_insiderTransactionsInitialized)
                {
                    _insiderTransactionsInitialized = true;
                    InsiderTransactionsRequest();
                }
                break;
            case SymbolPropertyTabs.InsiderSummaries:
                if (!_insiderSummaryInitialized)
                {
                    _insiderSummaryInitialized = true;
                    InsiderSummariesRequest();
                }
                break;
        }
    }
    #endregion General

    #region Schedule

    private DispatcherTimer? _timer;
    /// <summary>
    /// Creates the five-second timer but does not start it; RequestSymbolSchedule starts it after
    /// each schedule request.
    /// </summary>
    private void InitTimer()
    {
        if (_timer != null)
            return;

        _timer = new DispatcherTimer();
        _timer.Tick += Timer_Tick;
        _timer.Interval = new TimeSpan(0, 0, 5);
    }

    /// <summary>
    /// Unhooks Timer_Tick before dropping the reference, and the next InitTimer builds a new
    /// instance.
    /// </summary>
    private void ResetTimer()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer.Tick -= Timer_Tick;
            _timer = null;
        }
    }

    /// <summary>
    /// Polls every five seconds for a change of the current date under the configured time kind.
    /// Before any schedule request the stored date is null and the tick does nothing. Example: a
    /// request made on day D stores D; the first tick after midnight computes D+1, stops the timer
    /// and requests again, and RequestSymbolSchedule then stores D+1 and restarts the timer.
    /// </summary>
    private void Timer_Tick(object? sender, EventArgs e)
    {
        var dateTimeNow = TimeCommon.TodayDateAccordingTimeKind(TradeTimeKind);
        if (_requestedScheduleDateToday.HasValue && _requestedScheduleDateToday != dateTimeNow)
        {
            _timer?.Stop();
            if (Symbol != null)
                RequestSymbolSchedule(Symbol);
        }
    }

    /// <summary>
    /// Latest session info seen by Init or UpdateSessionInfo; GenerateSchedule looks up the
    /// symbol's status group in it.
    /// </summary>
    private SessionInfo? _tradeSessionInfo;
    /// <summary>
    /// Pause periods for the symbol's status group from the last matching schedule response; null
    /// until one arrives or after ClearScheduleProperties.
    /// </summary>
    private List<PausePeriod>? _schedulePausePeriods;
    /// <summary>
    /// True once the schedule was requested or received, which keeps UpdateScheduleTab from asking
    /// again on each switch to the schedule tab.
    /// </summary>
    private bool _scheduleInitialized;

    /// <summary>
    /// The day the schedule was last requested for, in the configured time kind; Timer_Tick
    /// compares it with the current day.
    /// </summary>
    private DateTime? _requestedScheduleDateToday;

    public SchedulePropertiesViewModel ScheduleProperties { get; } = new();


    /// <summary>
    /// Number of days past the requested day that each schedule request covers.
    /// </summary>
    private static int ScheduleDayCount = 7;

    /// <summary>
    /// Returns the schedule to its unrequested state and stops the timer, so no day-change
    /// re-request happens until the schedule tab asks again.
    /// </summary>
    private void ClearScheduleProperties()
    {
        _scheduleInitialized = false;
        _schedulePausePeriods = null;
        _requestedScheduleDateToday = null;
        _timer?.Stop();
        ScheduleProperties.Clear();
    }

    /// <summary>
    /// Requests the schedule the first time the schedule tab is selected after a clear. The flag is
    /// set even when Symbol is null, and then nothing is requested until the next clear.
    /// </summary>
    private void UpdateScheduleTab()
    {
        if (SelectedTab == SymbolPropertyTabs.Schedule && !_scheduleInitialized)
        {
            _scheduleInitialized = true;
            if (Symbol != null)
                RequestSymbolSchedule(Symbol);
        }
    }

    /// <summary>
    /// Needs both session info and pause periods, so whichever of the two arrives last triggers the
    /// build. If no status group matches the symbol's id, null is passed to ScheduleProperties.Init
    /// together with the pause periods.
    /// </summary>
    private void GenerateSchedule()
    {
        if (_tradeSessionInfo != null && _schedulePausePeriods != null)
        {
            var group = _tradeSessionInfo?.StatusGroups?.Find(g => g.StatusGroupId == Symbol?.StatusGroupId);
            ScheduleProperties.Init(group, _schedulePausePeriods);
            ScheduleProperties.IsLoading = false;
        }
    }

    /// <summary>
    /// The requested date is stored, and the timer started, even when no controller is set.
    /// Example: with today D under the configured time kind, the request covers the symbol's single
    /// status group up to D plus 7 days.
    /// </summary>
    private void RequestSymbolSchedule(Symbol symbol)
    {
        _requestedScheduleDateToday = TimeCommon.TodayDateAccordingTimeKind(TradeTimeKind);

        if (_controller != null)
        {
            ScheduleProperties.IsLoading = true;
            var request = new StatusGroupsScheduleRequest
            {
                StatusGroupIds = new List<string>{ symbol.StatusGroupId },
                To = (DateTime)_requestedScheduleDateToday + TimeSpan.FromDays(ScheduleDayCount)
            };
            _controller.RequestStatusGroupsSchedule(request);
        }

        _timer?.Start();
    }

    /// <summary>
    /// Controller callback. A response may carry other status groups; only the periods for this
    /// symbol's group are taken, and a response without them leaves the pane in its loading state.
    /// Symbol is read with the null-forgiving operator, so this path expects Init to have set a
    /// symbol.
    /// </summary>
    private void OnStatusGroupsScheduleEvent(StatusGroupsScheduleEventArgs? e)
    {
        if (e == null)
            return;

        Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
        {
            var pausePeriods = e.StatusGroupsPeriods.GetById(Symbol!.StatusGroupId);
            if (pausePeriods != null)
            {
                _schedulePausePeriods = pausePeriods;
                // Marks the schedule as loaded even when it arrived without the tab being opened,
                // so opening the tab later does not request it again.
                _scheduleInitialized = true;
                GenerateSchedule();
            }
        }));
    }

    /// <summary>
    /// Re-requests the schedule for the current symbol whatever tab is selected and whether or not
    /// it was loaded before.
    /// </summary>
    private void OnStatusGroupsScheduleUpdateRequiredEvent()
    {
        Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
        {
            if (Symbol != null)
                RequestSymbolSchedule(Symbol);
        }));
    }
    #endregion Schedule

    #region Stock Schedule

    #region Splits

    public SplitsViewModel Splits { get; } = new();
    private bool _splitsInitialized;
    private List<Split>? _splitsList;

    /// <summary>
    /// Because of ConfigureAwait(false) the await may resume off the UI thread, so the result goes
    /// through OnSplitsEvent, which hops to the dispatcher. OnSplitsEvent also handles the
    /// controller's splits event, so any splits broadcast refreshes the cache as well.
    /// </summary>
    private async void RequestAllSplits()
    {
        if (_controller != null)
        {
            Splits.IsLoading = true;
            var splits = await _controller.GetSplitsAsync().ConfigureAwait(false);
            OnSplitsEvent(splits);
        }
    }

    private void OnSplitsEvent(List<Split>? splits)
    {
        // The copy is taken on the calling thread before dispatching, so later changes to the
        // caller's list do not reach the cache. A null answer becomes an empty list, which counts
        // as cached and is not fetched again.
        var splitsCopy = splits != null ? new List<Split>(splits) : new List<Split>();

        Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
        {
            _splitsList = splitsCopy;
            Splits.Update(_splitsList, Symbol?.UniqueName);
            Splits.IsLoading = false;
        }));
    }
    #endregion Splits

    #region Dividends

    public DividendsViewModel Dividends { get; } = new();
    private bool _dividendsInitialized;
    private List<Dividend>? _dividendsList;

    /// <summary>
    /// Same flow as the splits: loading flag, an awaited fetch without a symbol argument, then the
    /// shared event handler that caches and filters on the UI thread.
    /// </summary>
    private async void RequestAllDividends()
    {
        if (_controller != null)
        {
            Dividends.IsLoading = true;
            var dividends = await _controller.GetDividendsAsync().ConfigureAwait(false);
            OnDividendsEvent(dividends);
        }
    }

    private void OnDividendsEvent(List<Dividend>? dividends)
    {
        var dividendsCopy = dividends != null ? new List<Dividend>(dividends) : new List<Dividend>();

        Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
        {
            _dividendsList = dividendsCopy;
            Dividends.Update(_dividendsList, Symbol?.UniqueName);
            Dividends.IsLoading = false;
        }));
    }
    #endregion Dividends

    #region Merger And Acquisition

    public MergersAndAcquisitionsViewModel MergerAndAcquisitions { get; } = new();
    private bool _mergerAndAcquisitionsInitialized;
    private List<MergerAndAcquisition>? _mergerAndAcquisitionsList;

    /// <summary>
    /// Mirrors RequestAllSplits for mergers and acquisitions, with the same caching through
    /// OnMergerAndAcquisitionsEvent.
    /// </summary>
    private async void RequestAllMergerAndAcquisitions()
    {
        if (_controller != null)
        {
            MergerAndAcquisitions.IsLoading = true;
            var mergerAndAcquisitions = await _controller.GetMergerAndAcquisitionsAsync().ConfigureAwait(false);
            OnMergerAndAcquisitionsEvent(mergerAndAcquisitions);
        }
    }

    private void OnMergerAndAcquisitionsEvent(List<MergerAndAcquisition>? mergerAndAcquisitions)
    {
        var mergerAndAcquisitionsCopy = mergerAndAcquisitions != null ? new List<MergerAndAcquisition>(mergerAndAcquisitions) : new List<MergerAndAcquisition>();

        Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
        {
            _mergerAndAcquisitionsList = mergerAndAcquisitionsCopy;
            MergerAndAcquisitions.Update(_mergerAndAcquisitionsList, Symbol?.UniqueName);
            MergerAndAcquisitions.IsLoading = false;
        }));
    }
    #endregion Merger And Acquisition

    #region Upcoming Earnings

    public UpcomingEarningsViewModel UpcomingEarnings { get; } = new();
    private bool _upcomingEarningsInitialized;
    /// <summary>
    /// The request is keyed by the symbol's unique name, and the answer arrives through
    /// OnUpcomingEarningsBySymbolEvent. The result is not cached, so a symbol change always leads
    /// to a new request.
    /// </summary>
    private void UpcomingEarningsRequest()
    {
        if (_controller != null)
        {
            UpcomingEarnings.IsLoading = true;
            _controller.UpcomingEarningsBySymbolRequest(Symbol?.UniqueName);
        }
    }

    private void OnUpcomingEarningsBySymbolEvent(List<UpcomingEarning>? upcomingEarnings)
    {
        Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
        {
            // Here the copy is made on the UI thread inside the dispatched action, not before
            // dispatching as with splits and dividends. The filter uses whatever Symbol is current
            // when the action runs.
            var upcomingEarningsCopy = upcomingEarnings != null ? new List<UpcomingEarning>(upcomingEarnings) : new List<UpcomingEarning>();

            UpcomingEarnings.Update(upcomingEarningsCopy, Symbol?.UniqueName);
            UpcomingEarnings.IsLoading = false;
        }));
    }
    #endregion Upcoming Earnings

    #region Earnings

    public EarningsViewModel Earnings { get; } = new();
    private bool _earningsInitialized;
    /// <summary>
    /// Last received earnings list, kept so that EarningsOnNeedToUpdateItems can rebuild the view
    /// without a new request; cleared on a symbol change.
    /// </summary>
    private List<RecentEarning>? _earningList;
    private void EarningsRequest()
    {
        if (_controller != null)
        {
            Earnings.IsLoading = true;
            _controller.EarningsBySymbolRequest(Symbol?.UniqueName);
        }
    }

    private void OnEarningsBySymbolEvent(List<RecentEarning>? earnings)
    {
        Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
        {
            _earningList = earnings != null ? new List<RecentEarning>(earnings) : new List<RecentEarning>();

            Earnings.Update(_earningList, Symbol?.UniqueName);
            Earnings.IsLoading = false;
        }));
    }

    /// <summary>
    /// Re-runs Update over the cached list when the Earnings view model asks for it. Before the
    /// first response, or after a symbol change, it does nothing.
    /// </summary>
    private void EarningsOnNeedToUpdateItems()
    {
        if (_earningList != null)
            Earnings.Update(_earningList, Symbol?.UniqueName);
    }
    #endregion Earnings

    #region Balance Sheets

    public BalanceSheetsViewModel BalanceSheets { get; } = new();
    private bool _balanceSheetsInitialized;
    private List<BalanceSheet>? _balanceSheetList;
    private void BalanceSheetsRequest()
    {
        if (_controller != null)
        {
            BalanceSheets.IsLoading = true;
            _controller.BalanceSheetsBySymbolRequest(Symbol?.UniqueName);
        }
    }

    private void OnBalanceSheetsBySymbolEvent(List<BalanceSheet>? balanceSheets)
    {
        Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
        {
            _balanceSheetList = balanceSheets != null ? new List<BalanceSheet>(balanceSheets) : new List<BalanceSheet>();

            BalanceSheets.Update(_balanceSheetList, Symbol?.UniqueName);
            BalanceSheets.IsLoading = false;
        }));
    }

    /// <summary>
    /// Same as EarningsOnNeedToUpdateItems, for the cached balance sheets.
    /// </summary>
    private void BalanceSheetsOnNeedToUpdateItems()
    {
        if (_balanceSheetList != null)
            BalanceSheets.Update(_balanceSheetList, Symbol?.UniqueName);
    }
    #endregion Balance Sheets

    #region Cash Flows

    public CashFlowsViewModel CashFlows { get; } = new();
    private bool _cashFlowInitialized;
    private List<CashFlow>? _cashFlowList;
    private void CashFlowsRequest()
    {
        if (_controller != null)
        {
            CashFlows.IsLoading = true;
            _controller.CashFlowsBySymbolRequest(Symbol?.UniqueName);
        }
    }

    private void OnCashFlowsBySymbolEvent(List<CashFlow>? cashFlows)
    {
        Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
        {
            _cashFlowList = cashFlows != null ? new List<CashFlow>(cashFlows) : new List<CashFlow>();

            CashFlows.Update(_cashFlowList, Symbol?.UniqueName);
            CashFlows.IsLoading = false;
        }));
    }

    /// <summary>
    /// Same as EarningsOnNeedToUpdateItems, for the cached cash flows.
    /// </summary>
    private void CashFlowsOnNeedToUpdateItems()
    {
        if (_cashFlowList != null)
            CashFlows.Update(_cashFlowList, Symbol?.UniqueName);
    }
    #endregion Cash Flows

    #region Fund Ownerships

    public FundOwnershipsViewModel FundOwnerships { get; } = new();
    private bool _fundOwnershipInitialized;
    /// <summary>
    /// Fund ownerships, like the three sections after it, are requested per symbol and not cached;
    /// only the Initialized flag stops a repeat request.
    /// </summary>
    private void FundOwnershipsRequest()
    {
        if (_controller != null)
        {
            FundOwnerships.IsLoading = true;
            _controller.FundOwnershipsBySymbolRequest(Symbol?.UniqueName);
        }
    }

    private void OnFundOwnershipsBySymbolEvent(List<FundOwnership>? fundOwnerships)
    {
        Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
        {
            var fundOwnershipsCopy = fundOwnerships != null ? new List<FundOwnership>(fundOwnerships) : new List<FundOwnership>();

            FundOwnerships.Update(fundOwnershipsCopy, Symbol?.UniqueName);
            FundOwnerships.IsLoading = false;
        }));
    }
    #endregion Fund Ownerships

    #region Insider Rosters

    public InsiderRostersViewModel InsiderRosters { get; } = new();
    private bool _insiderRostersInitialized;
    private void InsiderRostersRequest()
    {
        if (_controller != null)
        {
            InsiderRosters.IsLoading = true;
            _controller.InsiderRostersBySymbolRequest(Symbol?.UniqueName);
        }
    }

    private void OnInsiderRostersBySymbolEvent(List<InsiderRoster>? insiderRosters)
    {
        Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
        {
            var insiderRostersCopy = insiderRosters != null ? new List<InsiderRoster>(insiderRosters) : new List<InsiderRoster>();

            InsiderRosters.Update(insiderRostersCopy, Symbol?.UniqueName);
            InsiderRosters.IsLoading = false;
        }));
    }
    #endregion Insider Rosters

    #region Institutional Ownerships

    public InstitutionalOwnershipsViewModel InstitutionalOwnerships { get; } = new();
    private bool _institutionalOwnershipInitialized;
    private void InstitutionalOwnershipsRequest()
    {
        if (_controller != null)
        {
            InstitutionalOwnerships.IsLoading = true;
            _controller.InstitutionalOwnershipsBySymbolRequest(Symbol?.UniqueName);
        }
    }

    private void OnInstitutionalOwnershipsBySymbolEvent(List<InstitutionalOwnership>? institutionalOwnerships)
    {
        Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
        {
            var institutionalOwnershipsCopy = institutionalOwnerships != null ? new List<InstitutionalOwnership>(institutionalOwnerships) : new List<InstitutionalOwnership>();

            InstitutionalOwnerships.Update(institutionalOwnershipsCopy, Symbol?.UniqueName);
            InstitutionalOwnerships.IsLoading = false;
        }));
    }
    #endregion Institutional Ownerships

    #region Insider Transactions

    public InsiderTransactionsViewModel InsiderTransactions { get; } = new();
    private bool _insiderTransactionsInitialized;
    private void InsiderTransactionsRequest()
    {
        if (_controller != null)
        {
            InsiderTransactions.IsLoading = true;
            _controller.InsiderTransactionsBySymbolRequest(Symbol?.UniqueName);
        }
    }

    private void OnInsiderTransactionsBySymbolEvent(List<InsiderTransaction>? insiderTransactions)
    {
        Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
        {
            var insiderTransactionsCopy = insiderTransactions != null ? new List<InsiderTransaction>(insiderTransactions) : new List<InsiderTransaction>();

            InsiderTransactions.Update(insiderTransactionsCopy, Symbol?.UniqueName);
            InsiderTransactions.IsLoading = false;
        }));
    }
    #endregion Insider Transactions

    #region Insider Summaries

    public InsiderSummariesViewModel InsiderSummaries { get; } = new();
    private bool _insiderSummaryInitialized;
    private void InsiderSummariesRequest()
    {
        if (_controller != null)
        {
            InsiderSummaries.IsLoading = true;
            _controller.InsiderSummariesBySymbolRequest(Symbol?.UniqueName);
        }
    }

    private void OnInsiderSummariesBySymbolEvent(List<InsiderSummary>? insiderSummaries)
    {
        Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
        {
            var insiderSummariesCopy = (insiderSummaries != null) ? new List<InsiderSummary>(insiderSummaries) : new List<InsiderSummary>();

            InsiderSummaries.Update(insiderSummariesCopy, Symbol?.UniqueName);
            InsiderSummaries.IsLoading = false;
        }));
    }
    #endregion Insider Summaries
    #endregion Stock Schedule
    #endregion Stock Properties

    #region Crypto Properties

    /// <summary>
    /// Read straight from Symbol. Symbol's setter raises no notification, so InitCryptoProperties
    /// raises these two itself.
    /// </summary>
    public string? SymbolMarginCurrency => Symbol?.MarginCurrency;
    public string? SymbolProfitCurrency => Symbol?.ProfitCurrency;

    private bool _isCryptoMarginCurrency;
    public bool IsCryptoMarginCurrency
    {
        get => _isCryptoMarginCurrency;
        private set
        {
            if (_isCryptoMarginCurrency != value)
            {
                _isCryptoMarginCurrency = value;
                RaisePropertyChanged(nameof(IsCryptoMarginCurrency));
            }
        }
    }

    private bool _isCryptoProfitCurrency;
    public bool IsCryptoProfitCurrency
    {
        get => _isCryptoProfitCurrency;
        private set
        {
            if (_isCryptoProfitCurrency != value)
            {
                _isCryptoProfitCurrency = value;
                RaisePropertyChanged(nameof(IsCryptoProfitCurrency));
            }
        }
    }

    /// <summary>
    /// Both start with empty assets. Each is reset to an empty asset before its request, so the
    /// data of an earlier currency is not shown while loading.
    /// </summary>
    public CryptoCurrencyViewModel CryptoMarginCurrencyProperties { get; } = new(new CryptoAsset());
    public CryptoCurrencyViewModel CryptoProfitCurrencyProperties { get; } = new(new CryptoAsset());
    private bool _cryptoMarginCurrencyInitialized;
    private bool _cryptoProfitCurrencyInitialized;

    /// <summary>
    /// Returns before touching the flags when there is no symbol or controller. For a pair with no
    /// crypto side the flags turn false and nothing else happens. For a crypto side, its
    /// initialized flag is cleared on every Init, so opening that tab after a re-Init requests the
    /// asset again.
    /// </summary>
    private void InitCryptoProperties(Symbol? symbol)
    {
        if (symbol == null || _controller == null)
            return;

        IsCryptoMarginCurrency = symbol.MarginCurrencyObj.IsCrypto();
        IsCryptoProfitCurrency = symbol.ProfitCurrencyObj.IsCrypto();

        RaisePropertyChanged(nameof(SymbolMarginCurrency));
        RaisePropertyChanged(nameof(SymbolProfitCurrency));

        if (!IsCryptoMarginCurrency && !IsCryptoProfitCurrency)
            return;

        if (IsCryptoMarginCurrency)
            _cryptoMarginCurrencyInitialized = false;
        if (IsCryptoProfitCurrency)
            _cryptoProfitCurrencyInitialized = false;

        UpdateCryptoTabs();
    }

    /// <summary>
    /// Sends at most one request per crypto side until InitCryptoProperties clears its flag. The
    /// flag is set before the request, so repeated tab switches while the answer is pending do not
    /// resend.
    /// </summary>
    private void UpdateCryptoTabs()
    {
        if (_controller == null || Symbol == null)
            return;

        if (!IsCryptoMarginCurrency && !IsCryptoProfitCurrency)
            return;

        switch (SelectedTab)
        {
            case SymbolPropertyTabs.CryptoMarginCurrency:
                if (IsCryptoMarginCurrency && !_cryptoMarginCurrencyInitialized)
                {
                    _cryptoMarginCurrencyInitialized = true;
                    CryptoMarginCurrencyProperties.IsLoading = true;
                    CryptoMarginCurrencyProperties.Init(new CryptoAsset());
                    _controller.CryptoAssetsRequest(new [] { Symbol.MarginCurrency });
                }

                break;
            case SymbolPropertyTabs.CryptoProfitCurrency:
                if (IsCryptoProfitCurrency && !_cryptoProfitCurrencyInitialized)
                {
                    _cryptoProfitCurrencyInitialized = true;
                    CryptoProfitCurrencyProperties.IsLoading = true;
                    CryptoProfitCurrencyProperties.Init(new CryptoAsset());
                    _controller.CryptoAssetsRequest(new[] { Symbol.ProfitCurrency });
                }

                break;
        }
    }

    /// <summary>
    /// A null list, or a null Symbol when the callback runs, drops the response before dispatching.
    /// </summary>
    private void OnCryptoAssetsEvent(List<CryptoAsset>? assets)
    {
        if (assets == null || Symbol == null)
            return;

        Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
        {
            // One response serves both panes: both loading flags are cleared, and each crypto side
            // looks up its own currency by exact name match. A side whose currency is missing from
            // the list keeps the empty asset set before the request.
            CryptoMarginCurrencyProperties.IsLoading = false;
            CryptoProfitCurrencyProperties.IsLoading = false;

            if (IsCryptoMarginCurrency)
            {
                var marginCurrencyAsset = assets.FirstOrDefault(a => a.Name == Symbol.MarginCurrency);
                if (marginCurrencyAsset != null)
                    CryptoMarginCurrencyProperties.Init(marginCurrencyAsset);
            }

            if (IsCryptoProfitCurrency)
            {
                var profitCurrencyAsset = assets.FirstOrDefault(a => a.Name == Symbol.ProfitCurrency);
                if (profitCurrencyAsset != null)
                    CryptoProfitCurrencyProperties.Init(profitCurrencyAsset);
            }
        }));
    }
    #endregion Crypto Properties

    #region Clipboard
    /// <summary>
    /// Raised by either the session pane or the schedule pane, and both produce the same combined
    /// text. The flag passed to ScheduleProperties tells it whether session text precedes its own.
    /// </summary>
    private void SessionSchedule_OnCopyToClipboard()
    {
        var sessionInfoStr = SessionProperties.ToClipboardString();
        sessionInfoStr += ScheduleProperties.ToClipboardString(sessionInfoStr.Length > 0);

        // WPF's Clipboard.SetText throws when the clipboard cannot be opened; the exception is
        // swallowed, so a failed copy shows nothing to the user.
        try
        {
            Clipboard.SetText(sessionInfoStr);
        }
        catch (Exception)
        {
        }
    }

    #endregion Clipboard
}
