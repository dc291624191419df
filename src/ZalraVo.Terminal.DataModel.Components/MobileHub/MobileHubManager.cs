/*
 * Keeps market-watch symbol groups, symbol sentiments and default settings in step with a mobile
 * hub service for the current trading server. The constructor wires four service callbacks, and
 * Init creates the timers and the sentiment throttle helper. No group or sentiment request is sent
 * until the server name is resolved, which needs symbols loaded, an account type set and the
 * server list received. Symbol groups are cached per group with a pending flag and a timestamp,
 * and a one-shot timer re-requests the visible group when its entry expires. Sentiments are polled
 * by a timer that is restarted after each response, and default settings come from a cancellable
 * request. The group and settings callbacks update state under _locker and raise the public events
 * after releasing it.
 */
using System;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.FinancialDataService;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.DataModel.Components.MobileHub
{
    public class MobileHubManager
    {
        #region Fields and Properties

        #region Service

        /// <summary>
        /// Created and subscribed to in the constructor, so responses reach the handlers below;
        /// Init later gives it the API address.
        /// </summary>
        public readonly MobileHubServiceClient _mobileHubService;

        #endregion

        #region Events

        /// <summary>
        /// Each event starts with an empty handler, so Invoke can be called without a null check
        /// even when nobody subscribes.
        /// </summary>
        public event SymbolGroupsEventHandler SymbolGroupsEvent = delegate { };
        public event EventHandler SymbolSentimentsEvent = delegate { };
        public event EventHandler<DefaultSettingsEventArgs> DefaultSettingsEvent = delegate { };

        #endregion

        #region Locker

        /// <summary>
        /// Guards the server name, caches, timers and settings. Monitor locks are reentrant, so
        /// methods that take it, such as GetServerName, can be entered from code that already holds
        /// it.
        /// </summary>
        private object _locker = new object();

        #endregion

        #region Parameters

        private string _mobileHubApiAddress;
        private string _serverAddress;
        /// <summary>
        /// Null or empty means the trading server is not resolved yet. Every request method returns
        /// early in that case, and GetServerName fills it only while it is empty, so it is resolved
        /// once per Reset.
        /// </summary>
        private string _serverName;

        #endregion

        #region Data

        private readonly SymbolsDataStorage _symbolsDs;

        #endregion

        #region Conditions

        private bool _isSymbolsCome = false;
        public bool IsSymbolsCome
        {
            get => _isSymbolsCome;
            // Setting true retries server resolution. If that did not already send the combined
            // request, a sentiments request is pushed through the throttle helper, and any
            // exception from it is swallowed. Setting false only clears the flag.
            set
            {
                _isSymbolsCome = value;
                if (value)
                {
                    GetServerName(out var symbolGroupsAndSentimentsRequested);
                    // If symbol groups and sentiments already requested by above call, we do not want to request them one more time
                    if (!symbolGroupsAndSentimentsRequested)
                    {
                        try
                        {
                            _sentimentsRequestHelper?.Invoke(DateTime.UtcNow, null);
                        }
                        catch
                        {

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Server list from the service: null until the first ServerInfosEvent and again after
        /// Reset, and while null it blocks name resolution.
        /// </summary>
        private List<MobileHubServer> _serverInfos;

        /// <summary>
        /// Reset does not clear this value, only _isAccountTypeInitialized, so the public setter
        /// must be called again before the server can be resolved.
        /// </summary>
        private AccountingType _accountType { get; set; }

        public AccountingType AccountType
        {
            get => _accountType;
            // Every assignment, even of the same value, marks the type as initialized and retries
            // server resolution. The out flag is ignored because no separate sentiments request is
            // made here.
            set
            {
                _accountType = value;
                _isAccountTypeInitialized = true;
                GetServerName(out var symbolGroupsAndSentimentsRequested);
            }
        }

        #endregion

        #region Symbol Sentiments

        /// <summary>
        /// Falls back to Constants.MaxSymbolsCountInMarketWatch whenever settings are reset or
        /// arrive without a value.
        /// </summary>
        private int _maxSymbolsCountInMarketWatch = Constants.MaxSymbolsCountInMarketWatch;

        /// <summary>
        /// Built in Init with a 10-second span around RequestSentiments, and disposed and nulled in
        /// Reset. Callers use ?., so calls made before Init or after Reset do nothing.
        /// </summary>
        private ThrottleActionHelper<object> _sentimentsRequestHelper;

        /// <summary>
        /// Polling timer for sentiments. Init does not start it. It is stopped while a request is
        /// outstanding and started again only in the sentiments response handler.
        /// </summary>
        private System.Timers.Timer _sentimentsTimer;

        #endregion

        #region Symbol Groups

        /// <summary>
        /// Age after which a cached group counts as stale and is requested again.
        /// </summary>
        private readonly TimeSpan SymbolGroupsExpirationTimeSpan = TimeSpan.FromSeconds(Constants.SymbolGroupsRequestIntervalInSeconds);

        /// <summary>
        /// One cache entry per ranked group. Each holds the converted symbol names, the time of the
        /// last response and a pending-request flag.
        /// </summary>
        private readonly CacheEntry<List<string>> _mostTradedSymbols = new CacheEntry<List<string>>();

        private readonly CacheEntry<List<string>> _topRisersSymbols = new CacheEntry<List<string>>();

        private readonly CacheEntry<List<string>> _topFallersSymbols = new CacheEntry<List<string>>();

        private readonly CacheEntry<List<string>> _mostVolatileSymbols = new CacheEntry<List<string>>();

        /// <summary>
        /// One-shot System.Threading.Timer. The callback-only constructor creates it disarmed, and
        /// Change(-1, -1) disarms it before requests. CheckAndUpdateCurrentSymbolGroup arms it for
        /// the time left until the visible group expires.
        /// </summary>
        private Timer _symbolGroupsTimer;

        #endregion

        #region Default Settings

        private DefaultSettings _defaultSettings;

        /// <summary>
        /// Token source of the outstanding default-settings request. It is replaced on each new
        /// request after the old one is cancelled, and the configuration callback drops answers
        /// that the service reports as cancelled.
        /// </summary>
        private CancellationTokenSource _defaultSettingsSrc;

        /// <summary>
        /// Becomes true whenever OnDefaultSettingsArrived runs, including with null settings. It
        /// means a result or a reset was delivered, not that settings exist.
        /// </summary>
        private bool _isDefaultSettingsArrived;

        /// <summary>
        /// Names of the default settings asked for. They are computed once per process and sent
        /// with each request.
        /// </summary>
        private static readonly List<string> _defaultSettingNames = MobileHubConverter.GetAllDefaultSettingNames();

        public DefaultSettings DefaultSettings
        {
            get
            {
                lock (_locker)
                {
                    return _defaultSettings;
                }
            }
        }

        public bool IsDefaultSettingsArrived
        {
            get
            {
                lock (_locker)
                {
                    return _isDefaultSettingsArrived;
                }
            }
        }

        public int MaxSymbolsCountInMarketWatch
        {
            get
            {
                lock (_locker)
                {
                    return _maxSymbolsCountInMarketWatch;
                }
            }
        }

        #endregion

        #region Current State

        /// <summary>
        /// Group shown in market watch. Reset does not clear it, so the last selection survives a
        /// reconnect.
        /// </summary>
        private MarketWatchSymbolGroups _currentMarketWatchSymbolGroup;

        private bool _isAccountTypeInitialized;

        #endregion

        #endregion

        #region Construct and Destruct

        /// <summary>
        /// Only wires the service callbacks. Timers, the throttle helper and the addresses are set
        /// up by Init.
        /// </summary>
        public MobileHubManager(SymbolsDataStorage symbolsDs)
        {
            _mobileHubService = new MobileHubServiceClient();
            _symbolsDs = symbolsDs;

            _mobileHubService.ServerInfosEvent += MobileHubServiceOnServerInfosEvent;
            _mobileHubService.SymbolGroupsEvent += MobileHubServiceOnSymbolGroupsEvent;
            _mobileHubService.SymbolSentimentsEvent += MobileHubServiceOnSymbolSentimentsEvent;
            _mobileHubService.DefaultConfigurationsEvent += MobileHubServiceOnDefaultConfigurationsEvent;
        }

        #endregion

        #region Init

        /// <summary>
        /// Must run before any request can be sent. It creates each timer only if it is missing,
        /// builds a new throttle helper, stores the addresses and initializes the service client.
        /// </summary>
        public void Init(string mobileHubApiAddress, string serverAddress)
        {
            lock (_locker)
            {
                InitSentimentsTimer();
                InitSymbolGroupsTimer();

                _sentimentsRequestHelper = new ThrottleActionHelper<object>(TimeSpan.FromSeconds(Math.Max(10, 10)), RequestSentiments);
                _mobileHubApiAddress = mobileHubApiAddress;
                _serverAddress = serverAddress;
                _mobileHubService.Init(_mobileHubApiAddress);
            }
        }

        #endregion

        #region Init Method

        /// <summary>
        /// Resolves the server name only when symbols have arrived, the account type was set, the
        /// server list exists and no name is known yet. On a match it sends the combined
        /// groups-and-sentiments request and reports this through the out flag, so callers skip a
        /// second sentiments request.
        /// </summary>
        private void GetServerName(out bool symbolGroupsAndSentimentsRequested)
        {
            symbolGroupsAndSentimentsRequested = false;

            lock (_locker)
            {
                bool symbolUpdateCondition = IsSymbolsCome;
                bool accountTypeUpdateCondition = _isAccountTypeInitialized;
                bool addressUpdateCondition = _serverInfos != null;
                bool nameUpdateCondition = string.IsNullOrEmpty(_serverName);

                if (symbolUpdateCondition && accountTypeUpdateCondition && addressUpdateCondition && nameUpdateCondition)
                {
                    // Picks the first server whose cash flag matches the account and whose address
                    // equals the configured one. For example, a Cash account on address A needs an
                    // entry with IsCashServer true and Address A; any other account type needs
                    // IsCashServer false.
                    var newServerInfo = _serverInfos.FirstOrDefault(s => s.IsCashServer == (AccountType == AccountingType.Cash) && s.Address == _serverAddress);

                    if (newServerInfo != null)
                    {
                        _serverName = newServerInfo.ServerName;

                        RequestAllSymbolGroupsAndSentiments();
                        symbolGroupsAndSentimentsRequested = true;
                    }
                }
            }
        }

        #endregion

        #region Symbol Groups Request Methods

        /// <summary>
        /// Called under _locker from GetServerName. Both timers are paused and every group is
        /// marked pending before the single combined request, so no timer tick or group switch
        /// sends an overlapping request. The response handlers restart the timers.
        /// </summary>
        private void RequestAllSymbolGroupsAndSentiments()
        {
            if (string.IsNullOrEmpty(_serverName))
            {
                return;
            }

            _symbolGroupsTimer.Change(-1, -1);
            _sentimentsTimer?.Stop();

            SetPendingUpdateFlagForAllSymbolGroups();

            _mobileHubService.RequestAllSymbolGroupsAndSentiments(requestType: MobileHubSymbolGroupsUpdates.All, _serverName, symbolCount: Constants.MaxSymbolsCountInGroup);
        }

        /// <summary>
        /// Requests only the group currently shown. It marks that entry pending and disarms the
        /// expiry timer, and the response handler re-checks and re-arms it. Unknown group values
        /// return without requesting.
        /// </summary>
        private void RequestCurrenctSymbolGroup()
        {
            if (string.IsNullOrEmpty(_serverName))
            {
                return;
            }

            MobileHubSymbolGroupsUpdates mobileHubGroupsUpdates;

            switch (_currentMarketWatchSymbolGroup)
            {
                case MarketWatchSymbolGroups.MostTraded:
                    mobileHubGroupsUpdates = MobileHubSymbolGroupsUpdates.MostTraded;
                    _mostTradedSymbols.UpdatePendingRequest(true);
                    break;
                case MarketWatchSymbolGroups.TopRisers:
                    mobileHubGroupsUpdates = MobileHubSymbolGroupsUpdates.TopRisers;
                    _topRisersSymbols.UpdatePendingRequest(true);
                    break;
                case MarketWatchSymbolGroups.TopFallers:
                    mobileHubGroupsUpdates = MobileHubSymbolGroupsUpdates.TopFallers;
                    _topFallersSymbols.UpdatePendingRequest(true);
                    break;
                case MarketWatchSymbolGroups.MostVolatile:
                    mobileHubGroupsUpdates = MobileHubSymbolGroupsUpdates.MostVolatile;
                    _mostVolatileSymbols.UpdatePendingRequest(true);
                    break;
                // Nothing is requested for Favorites, so the timer is left as it is.
                case MarketWatchSymbolGroups.Favorites:
                    return;
                default:
                    return;
            }

            _symbolGroupsTimer.Change(-1, -1);

            _mobileHubService.RequestSymbolGroups(requestType: mobileHubGroupsUpdates, _serverName, symbolCount: Constants.MaxSymbolsCountInGroup);
        }

        #endregion

        #region Symbol Sentiments Request methods

        /// <summary>
        /// Runs through the throttle helper, possibly on another thread, so it takes the lock
        /// itself. The polling timer stays stopped until the sentiments response is handled, so a
        /// slow reply does not pile up requests.
        /// </summary>
        private void RequestSentiments(object args)
        {
            lock (_locker)
            {
                if (string.IsNullOrEmpty(_serverName))
                {
                    return;
                }

                _sentimentsTimer?.Stop();

                _mobileHubService.RequestSymbolSentiments(_serverName);
            }
        }

        #endregion

        #region Reset

        /// <summary>
        /// Returns the manager to its state before Init. Timers and the throttle helper are
        /// disposed, the server name is cleared, the caches are emptied and any outstanding
        /// settings request is cancelled. Init, AccountType and IsSymbolsCome must all be set again
        /// before groups or sentiments can be requested.
        /// </summary>
        public void Reset()
        {
            lock (_locker)
            {
                ResetSentimentsTimer();
                ResetSymbolGroupsTimer();

                _sentimentsRequestHelper?.Dispose();
                _sentimentsRequestHelper = null;

                _mobileHubApiAddress = string.Empty;
                _serverInfos = null;
                _serverAddress = string.Empty;
                _serverName = string.Empty;

                // Goes through the setter, which with false only clears the flag, so no request is
                // triggered.
                IsSymbolsCome = false;
                _isAccountTypeInitialized = false;

                _mostTradedSymbols.Reset();
                _topRisersSymbols.Reset();
                _topFallersSymbols.Reset();
                _mostVolatileSymbols.Reset();

                CancelDefaultSettingsRequestUnsafe();
                ResetDefaultSettingsUnsafe();
            }
        }

        /// <summary>
        /// The Unsafe suffix marks helpers that expect the caller to hold _locker. This one
        /// restores the defaults without firing the event.
        /// </summary>
        private void ResetDefaultSettingsUnsafe()
        {
            _defaultSettings = null;
            _isDefaultSettingsArrived = false;
            _maxSymbolsCountInMarketWatch = Constants.MaxSymbolsCountInMarketWatch;
        }

        /// <summary>
        /// Cancels and disposes the outstanding token source, if there is one. Nulling it makes a
        /// second call a no-op.
        /// </summary>
        private void CancelDefaultSettingsRequestUnsafe()
        {
            _defaultSettingsSrc?.Cancel();
            _defaultSettingsSrc?.Dispose();
            _defaultSettingsSrc = null;
        }

        /// <summary>
        /// Stores the result and derives the symbol limit under the lock, then raises the event
        /// with the lock released. For example, settings with MaxSymbolsCountInMarketWatch 50 set
        /// the limit to 50, while null settings or a null value restore the constant.
        /// </summary>
        private void OnDefaultSettingsArrived(DefaultSettings defaultSettings)
        {
            lock (_locker)
            {
                _defaultSettings = defaultSettings;
                _isDefaultSettingsArrived = true;

                if (defaultSettings?.MaxSymbolsCountInMarketWatch != null)
                {
                    _maxSymbolsCountInMarketWatch = defaultSettings.MaxSymbolsCountInMarketWatch.Value;
                }
                else
                {
                    _maxSymbolsCountInMarketWatch = Constants.MaxSymbolsCountInMarketWatch;
                }
            }

            // Fire the event even if defaultSettings passed is null, because UI components depend on event firing
            DefaultSettingsEvent.Invoke(this, new DefaultSettingsEventArgs(defaultSettings));
        }

        #endregion

        #region Api methods

        /// <summary>
        /// A null account skips the service and publishes null settings. Otherwise the earlier
        /// request is cancelled and the settings are reset before a new token source is issued.
        /// IsDefaultSettingsArrived therefore stays false until an answer or a reset is delivered.
        /// </summary>
        public void RequestDefaultSettings(string serverAddress, AccountInfo accountInfo)
        {
            if (accountInfo == null)
            {
                ResetAndFireDefaultSettingsEvent();

                return;
            }

            lock (_locker)
            {
                CancelDefaultSettingsRequestUnsafe();
                ResetDefaultSettingsUnsafe();

                _defaultSettingsSrc = new CancellationTokenSource();

                _mobileHubService.RequestDefaultConfigurations(AppInfoLoader.Instance.DomainName, serverAddress, accountInfo.AccountId, accountInfo.AccountingType, _defaultSettingNames, _defaultSettingsSrc.Token);
            }
        }

        /// <summary>
        /// Clears state under the lock, then delivers null through OnDefaultSettingsArrived. This
        /// leaves IsDefaultSettingsArrived true and the limit at its default.
        /// </summary>
        public void ResetAndFireDefaultSettingsEvent()
        {
            lock (_locker)
            {
                CancelDefaultSettingsRequestUnsafe();
                ResetDefaultSettingsUnsafe();
            }

            OnDefaultSettingsArrived(null);
        }

        /// <summary>
        /// Switching to a specific group serves it from the cache when it is fresh and requests it
        /// when it is expired. Favorites uses no ranking and starts nothing.
        /// </summary>
        public void UpdateCurrentMarketWatchSymbolGroup(MarketWatchSymbolGroups currentGroup)
        {
            lock (_locker)
            {
                // The selection is stored even for Favorites, so later timer ticks see Favorites
                // and do nothing.
                _currentMarketWatchSymbolGroup = currentGroup;

                if (_currentMarketWatchSymbolGroup == MarketWatchSymbolGroups.Favorites)
                {
                    return;
                }

                CheckAndUpdateCurrentSymbolGroup();
            }
        }

        /// <summary>
        /// Caller must hold _locker. A pending entry is left alone because its response handler
        /// calls this method again. A stale entry is requested at once, and a fresh one arms the
        /// timer for the remaining time. For example, with a 60-second expiry and data 20 seconds
        /// old, the timer fires once after 40 seconds and this check runs again.
        /// </summary>
        private void CheckAndUpdateCurrentSymbolGroup()
        {
            if (TryGetCurrentSymbolGroupSymbols(out var currentSymbols))
            {
                if (currentSymbols == null)
                {
                    return;
                }

                if (currentSymbols.PendingRequest)
                {
                    return;
                }

                TimeSpan utcTimeSpan = DateTime.UtcNow - currentSymbols.TimeUtc;

                if (utcTimeSpan >= SymbolGroupsExpirationTimeSpan)
                {
                    RequestCurrenctSymbolGroup();

                    return;
                }

                if (_symbolGroupsTimer != null)
                {
                    _symbolGroupsTimer.Change(SymbolGroupsExpirationTimeSpan - utcTimeSpan, Timeout.InfiniteTimeSpan);
                }
            }
        }

        /// <summary>
        /// Maps the current selection to its cache entry. It returns false for Favorites and for
        /// any value that has no cache.
        /// </summary>
        private bool TryGetCurrentSymbolGroupSymbols(out CacheEntry<List<string>> currentSymbols)
        {
            switch (_currentMarketWatchSymbolGroup)
            {
                case MarketWatchSymbolGroups.Favorites:

                    currentSymbols = null;

                    return false;

                case MarketWatchSymbolGroups.MostTraded:

                    currentSymbols = _mostTradedSymbols;

                    return true;

                case MarketWatchSymbolGroups.TopRisers:

                    currentSymbols = _topRisersSymbols;

                    return true;

                case MarketWatchSymbolGroups.TopFallers:

                    currentSymbols = _topFallersSymbols;

                    return true;

                case MarketWatchSymbolGroups.MostVolatile:

                    currentSymbols = _mostVolatileSymbols;

                    return true;

                default:

                    currentSymbols = null;
                    return false;
            }
        }

        /// <summary>
        /// While every entry is pending, CheckAndUpdateCurrentSymbolGroup skips all groups until
        /// the combined response clears the flags.
        /// </summary>
        private void SetPendingUpdateFlagForAllSymbolGroups()
        {
            _mostTradedSymbols.UpdatePendingRequest(true);
            _topRisersSymbols.UpdatePendingRequest(true);
            _topFallersSymbols.UpdatePendingRequest(true);
            _mostVolatileSymbols.UpdatePendingRequest(true);
        }

        #endregion

        #region Api Callbacks

        /// <summary>
        /// Stores the list without taking the lock, then GetServerName retries resolution under it
        /// and may send the first combined request.
        /// </summary>
        private void MobileHubServiceOnServerInfosEvent(object sender, MobileHubServerInfosEventArgs e)
        {
            _serverInfos = e.ServerInfos;
            GetServerName(out _);
        }

        /// <summary>
        /// Only groups flagged in UpdateType are touched, so a single-group response leaves the
        /// other caches as they are. Changed groups share one args object, created on the first
        /// change, and the event fires only if at least one list differs. The finally block runs
        /// the expiry check for the visible group even after an error.
        /// </summary>
        private void MobileHubServiceOnSymbolGroupsEvent(object sender, MobileHubSymbolGroupsEventArgs e)
        {
            try
            {
                SymbolGroupsEventArgs symbolGroupsEventArgs = null;

                lock (_locker)
                {
                    // One timestamp is shared by every group updated from this response.
                    var timeUtc = DateTime.UtcNow;

                    if (e.UpdateType.IsSpecificSymbolGroupUpdateRequired(MobileHubSymbolGroupsUpdates.MostTraded))
                    {
                        if (UpdateSymbolsGroup(_mostTradedSymbols, e.MostTraded, timeUtc))
                        {
                            symbolGroupsEventArgs ??= new SymbolGroupsEventArgs();

                            symbolGroupsEventArgs.MostTraded = _mostTradedSymbols?.Data.Clone();
                        }
                    }

                    if (e.UpdateType.IsSpecificSymbolGroupUpdateRequired(MobileHubSymbolGroupsUpdates.TopRisers))
                    {
                        if (UpdateSymbolsGroup(_topRisersSymbols, e.TopRisers, timeUtc))
                        {
                            symbolGroupsEventArgs ??= new SymbolGroupsEventArgs();

                            symbolGroupsEventArgs.TopRisers = _topRisersSymbols?.Data.Clone();
                        }
                    }

                    if (e.UpdateType.IsSpecificSymbolGroupUpdateRequired(MobileHubSymbolGroupsUpdates.TopFallers))
                    {
                        if (UpdateSymbolsGroup(_topFallersSymbols, e.TopFallers, timeUtc))
                        {
                            symbolGroupsEventArgs ??= new SymbolGroupsEventArgs();

                            symbolGroupsEventArgs.TopFallers = _topFallersSymbols?.Data.Clone();
                        }
                    }

                    if (e.UpdateType.IsSpecificSymbolGroupUpdateRequired(MobileHubSymbolGroupsUpdates.MostVolatile))
                    {
                        if (UpdateSymbolsGroup(_mostVolatileSymbols, e.MostVolatile, timeUtc))
                        {
                            symbolGroupsEventArgs ??= new SymbolGroupsEventArgs();

                            symbolGroupsEventArgs.MostVolatile = _mostVolatileSymbols?.Data.Clone();
                        }
                    }
                }

                if (symbolGroupsEventArgs != null)
                {
                    SymbolGroupsEvent.Invoke(symbolGroupsEventArgs);
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.DataModel, "Error handling symbol groups update: {0}", ex);
            }
            finally
            {
                lock (_locker)
                {
                    CheckAndUpdateCurrentSymbolGroup();
                }
            }
        }

        /// <summary>
        /// Clears the pending flag first, so the entry can be requested again even if the
        /// conversion throws. Null input and a null conversion result both become an empty list. A
        /// different list replaces the data and time and returns true. An equal list only refreshes
        /// the time, which restarts the expiry clock without raising an event.
        /// </summary>
        private bool UpdateSymbolsGroup(CacheEntry<List<string>> symbolsGroup, List<MobileHubSymbol> mobileHubSymbolsList, DateTime utcNow)
        {
            symbolsGroup.UpdatePendingRequest(false);
            var newSymbolNames = mobileHubSymbolsList != null ? MobileHubConverter.ToClientSymbolNames(mobileHubSymbolsList, _symbolsDs) : null;

            if (newSymbolNames == null)
            {
                newSymbolNames = new List<string>();
            }

            if (!MobileHubConverter.Compare2Lists(symbolsGroup.Data, newSymbolNames))
            {
                symbolsGroup.UpdateData(newSymbolNames, utcNow);

                return true;
            }
            else
            {
                symbolsGroup.UpdateTime(utcNow);

                return false;
            }
        }


        /// <summary>
        /// Applies each sentiment to its symbol in storage. It skips entries with no symbol name,
        /// an unknown symbol, no value or NaN. The event fires once per response and only if some
        /// symbol reported a change.
        /// </summary>
        private void MobileHubServiceOnSymbolSentimentsEvent(object sender, MobileHubSentimentsEventArgs e)
        {
            try
            {
                bool wasUpdated = false;

                if (e?.Sentiments != null && _symbolsDs != null)
                {
                    foreach (var mobileHubSentiment in e.Sentiments)
                    {
                        if (string.IsNullOrEmpty(mobileHubSentiment.Symbol))
                            continue;

                        var symbol = _symbolsDs.Get(mobileHubSentiment.Symbol, false);

                        if (symbol == null)
                            continue;
                        if (!mobileHubSentiment.Value.HasValue)
                            continue;
                        if(double.IsNaN((double)mobileHubSentiment.Value.Value))
                            continue;

                        if (symbol.UpdateSentiment((double)mobileHubSentiment.Value.Value))
                        {
                            wasUpdated = true;
                        }
                    }
                }

                if (wasUpdated)
                {
                    SymbolSentimentsEvent?.Invoke(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.DataModel, "Error handling symbol sentiments: {0}", ex);
            }
            finally
            {
                // Stop followed by Start restarts the countdown after every response, even one
                // that failed, so the next poll comes one full interval later.
                lock (_locker)
                {
                    _sentimentsTimer?.Stop();
                    _sentimentsTimer?.Start();
                }
            }
        }


        /// <summary>
        /// Answers to cancelled requests are dropped, so an older request cannot overwrite settings
        /// from a newer one. A null configuration list becomes null settings and still raises the
        /// event.
        /// </summary>
        private void MobileHubServiceOnDefaultConfigurationsEvent(object sender, MobileHubConfigurationsEventArgs e)
        {
            if (e.IsRequestCancelled)
            {
                return;
            }

            var settings = e.Configurations?.ToDefaultSettings();

            OnDefaultSettingsArrived(settings);
        }

        #endregion

        #region Sentiments Timer and Symbol Groups Timer methods

        /// <summary>
        /// Created only once. The interval converts the seconds constant to milliseconds, so 30
        /// seconds becomes 30000. Elapsed is raised on a thread pool thread.
        /// </summary>
        private void InitSentimentsTimer()
        {
            if (_sentimentsTimer == null)
            {
                _sentimentsTimer = new System.Timers.Timer();

                _sentimentsTimer.Elapsed += SentimentsTimerOnTick;

                _sentimentsTimer.Interval = Constants.SymbolSentimentsRequestIntervalInSeconds * 1000;
            }
        }

        /// <summary>
        /// Sends the poll through the throttle helper rather than calling RequestSentiments
        /// directly. After Reset the helper is null and the tick does nothing.
        /// </summary>
        private void SentimentsTimerOnTick(object sender, EventArgs eventArgs)
        {
            try
            {
                _sentimentsRequestHelper?.Invoke(DateTime.UtcNow, null);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.DataModel, "Error in SentimentsTimerOnTick handler: {0}", ex);
            }
        }

        /// <summary>
        /// Stops, unsubscribes and disposes the timer. Nulling it lets InitSentimentsTimer create a
        /// new one on the next Init.
        /// </summary>
        private void ResetSentimentsTimer()
        {
            if (_sentimentsTimer != null)
            {
                _sentimentsTimer.Stop();

                _sentimentsTimer.Elapsed -= SentimentsTimerOnTick;

                _sentimentsTimer.Dispose();

                _sentimentsTimer = null;
            }
        }

        private void InitSymbolGroupsTimer()
        {
            if (_symbolGroupsTimer == null)
            {
                _symbolGroupsTimer = new Timer(SymbolGroupsTimerOnTick);
            }
        }

        /// <summary>
        /// Runs on a thread pool thread, so it takes the lock before checking the visible group.
        /// Favorites has no cache to refresh.
        /// </summary>
        private void SymbolGroupsTimerOnTick(object state)
        {
            lock (_locker)
            {
                if (_currentMarketWatchSymbolGroup == MarketWatchSymbolGroups.Favorites)
                {
                    return;
                }

                CheckAndUpdateCurrentSymbolGroup();
            }
        }

        /// <summary>
        /// Disarms the timer before disposing it, then nulls the field so the next Init creates a
        /// fresh one.
        /// </summary>
        private void ResetSymbolGroupsTimer()
        {
            if (_symbolGroupsTimer != null)
            {
                _symbolGroupsTimer.Change(-1, -1);
                _symbolGroupsTimer.Dispose();
                _symbolGroupsTimer = null;
            }
        }

        #endregion
    }
}
