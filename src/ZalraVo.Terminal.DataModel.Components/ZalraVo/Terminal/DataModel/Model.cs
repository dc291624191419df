/*
 * Builds the terminal's data model: shared storages for servers, symbols, currencies and
 * favorites, plus the managers for trading, feed, sessions, alerts, news, mobile hub and related
 * services, all wired together by event subscriptions made in the constructor. A login goes
 * through SessionLogIn, which logs out any existing session and then calls Initialize, which
 * creates an online or offline business adapter and hands it to the managers before
 * SessionManager.LogIn runs. After that, session and connection events drive the work. They
 * request symbols, save the login to history, and wait in the background for a feed or trade
 * session. When symbols arrive, subscriptions are updated and orders, positions and account data
 * are requested. Trading events are turned into push, Telegram and email notifications through
 * AlertManager, and logging out resets every manager and disposes the adapter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.DataModel.Components;
using ZalraVo.Terminal.DataModel.Components.CryptoDataManager;
using ZalraVo.Terminal.DataModel.Components.FeedingData;
using ZalraVo.Terminal.DataModel.Components.Feeding;
using ZalraVo.Terminal.DataModel.Components.NewsHandlers;
using ZalraVo.Terminal.DataModel.Components.TraidingData;
using ZalraVo.Terminal.DataModel.Components.Trading;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.BusinessAdapter;
using ZalraVo.Terminal.Common.Extensions;
using System.Threading;
using ZalraVo.Terminal.DataModel.Components.AlertServiceManager;
using ZalraVo.Terminal.Common.Storages;
using System.Linq;
using ZalraVo.Terminal.DataModel.Components.FinancialDataManager;
using ZalraVo.Terminal.DataModel.Components.MobileHub;
using ZalraVo.Terminal.DataModel.Components.AlgoServer;
using ZalraVo.Terminal.Common.Interfaces.AlgoBacktester;
using ZalraVo.Terminal.Backtester;
using ZalraVo.Terminal.FeedStorage;
using ZalraVo.Terminal.DataModel.Components.StockEventsManager;
using ZalraVo.Terminal.AlgoCommon.Infrastracture;
using ZalraVo.Terminal.DataModel.Components.FeedStorage;
using ZalraVo.Terminal.DataModel.Components.DemoAccountFunding;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.DataModel
{
    /// <summary>
    /// Owns the current business adapter and each manager and storage. It routes events between
    /// them, so components get their data from this class instead of subscribing to each other
    /// directly.
    /// </summary>
    public class Model
    {
        #region Private fields

        /// <summary>
        /// Replaced by UseFdkAdapter or UseFdkOfflineAdapter, which dispose the previous instance.
        /// It is set to null again after a successful SessionLogOut. Every manager Init call
        /// receives this instance.
        /// </summary>
        private IBusinessAdapter _businessAdapter;
        /// <summary>
        /// Passed to the feed storage catalog when it is created in the constructor.
        /// </summary>
        private readonly ISyncContext _dispatcherSyncContext = new DispatcherSyncContext();

        public readonly FeedingManager FeedingManager;
        /// <summary>
        /// Filled through the adapter's quote subscription manager (see UseFdkAdapter) and read by
        /// GetTickBySymbol for the alert manager's last-tick lookups.
        /// </summary>
        public readonly HistoryCache<EasyTick> HistoryTickItemsCache;
        public readonly IFeedStorageCatalog FeedStorageCatalog;
        public readonly TradingManager DealingManager;
        public readonly AccountTradingData TradingData;
        public readonly HistoryFeedingData FeedingData;
        public readonly StockEventsManager StockEventsManager;
        public readonly ServersDataStorage ServersDS;
        public readonly SymbolsDataStorage SymbolsDS;
        public readonly CurrenciesDataStorage CurrenciesDS;
        public readonly FavoritesDataStorage FavoritesDS;
        public readonly SessionManager SessionManager;
        public readonly AlertManager AlertManager;
        public readonly PushNotificationsManager PushNotificationsManager;
        public readonly NewsFeedLoader NewsFeedLoader;
        public readonly FinancialDataManager FinancialDataManager;
        public readonly CryptoDataManager CryptoDataManager;
        public readonly AlertServiceManager AlertServiceManager;
        public readonly MobileHubManager MobileHubManager;
        public readonly AlgoServerManager AlgoServerManager;
        public readonly DemoAccountFundingManager DemoAccountFundingManager;
        /// <summary>
        /// Set to false by both adapter setups.
        /// </summary>
        private bool _isUsedSimulator;
        /// <summary>
        /// Manual-reset handles: once a session-open handler sets one, it stays signaled until
        /// InitializeWaitingForAnyOpenedSession replaces it after a feed disconnect.
        /// </summary>
        private EventWaitHandle _feedSessionIsOpened;
        private EventWaitHandle _tradeSessionIsOpened;
        /// <summary>
        /// Created unstarted and started on the first feed Connected status;
        /// WaitingForAnyOpenedSession clears this field when it ends, so the null-conditional Start
        /// is skipped until a new task is created.
        /// </summary>
        private System.Threading.Tasks.Task _waitForAnySessionIsOpened;
        /// <summary>
        /// Handed to the online adapter factory so certificate problems can be resolved by the
        /// caller; the offline adapter gets null instead.
        /// </summary>
        public ZalraVo.Terminal.Common.Delegates.GetSolutionOnInvalidCertificateCallBackHandler GetSolutionOnInvalidCertificateCallBack;
        #endregion

        /// <summary>
        /// Initialized with an empty delegate so RaiseTradingEvent can invoke it without a null
        /// check when nobody has subscribed.
        /// </summary>
        public event EventHandler<TradingEventArgs> TradingEvent = delegate { };

        /// <summary>
        /// The order matters here: storages are created and filled from config first, because
        /// AlertManager, FinancialDataManager, MobileHubManager, AlertServiceManager,
        /// StockEventsManager and the feed storage catalog take them as constructor arguments.
        /// Event wiring runs last, once every subscribed member exists.
        /// </summary>
        public Model()
        {
            // Chooses which crash dump the library writes on error: full when
            // History.CreateFullDump is set, otherwise normal. Any failure here is swallowed so
            // the model is still built.
            try
            {
                var fileName = Config.MakeNormalDumpFileName();
                var fullFileName = Config.MakeFullDumpFileName();
                if (Config.Instance.History.CreateFullDump)
                    FdkLibraryAdapter.FullDumpFileOnError = fullFileName;
                else
                    FdkLibraryAdapter.NormalDumpFileOnError = fileName;
            }
            catch { }

            SymbolsDS = new SymbolsDataStorage();
            CurrenciesDS = new CurrenciesDataStorage();
            FavoritesDS = new FavoritesDataStorage();
            ServersDS = new ServersDataStorage(new ServiceInfoProvider());

            // Restores the saved account logins and favorites. The DataStorageUpdatedEvent
            // handlers that write back to config are attached only later in
            // LocalInterSubscription.
            ServersDS.Import(Config.Instance.Connection.AccountLogins);
            FavoritesDS.Import(Config.Instance.Explorer.Favorites.Items);

            DealingManager = new TradingManager();
            FeedingManager = new FeedingManager();
            SessionManager = new SessionManager();
            AlertManager = new AlertManager(SymbolsDS);
            PushNotificationsManager = new PushNotificationsManager();
            NewsFeedLoader = new NewsFeedLoader();
            FinancialDataManager = new FinancialDataManager(SymbolsDS, CurrenciesDS);
            MobileHubManager = new MobileHubManager(SymbolsDS);
            CryptoDataManager = new CryptoDataManager();
            // AlertServiceManager receives the private lookups as delegates, so it reads orders
            // and positions through TradingData's read lock.
            AlertServiceManager = new AlertServiceManager(SymbolsDS, GetOrderById, GetNetPositionById);
            AlgoServerManager = new AlgoServerManager();
            DemoAccountFundingManager = new DemoAccountFundingManager();
            StockEventsManager = new StockEventsManager(SymbolsDS, CurrenciesDS);

            HistoryTickItemsCache = new HistoryCache<EasyTick>();
            FeedingData = new HistoryFeedingData();
            TradingData = new AccountTradingData();
            FeedStorageCatalog = FeedStorageFactory.CreateCatalog(new ClientFeedProvider(FeedingData, SymbolsDS), _dispatcherSyncContext, SymbolsDS, CurrenciesDS);

            // Attaches every cross-component handler; nothing reacts to session, feed or trading
            // events before this call.
            LocalInterSubscription();
        }

        #region CallBacks 

        /// <summary>
        /// Copies nothing: returns whatever TradingData holds for the id, read under its read lock;
        /// null when TradingData is absent.
        /// </summary>
        private Order GetOrderById(long id) 
        {
            if (TradingData == null)
                return null;
            TradingData.ReadLock();
            var result = TradingData.GetOrderData(id);
            TradingData.ReadUnlock();
            return result;
        }

        /// <summary>
        /// Looks the position up by symbol key in NetPositions; a null or empty symbol returns null
        /// before any lock is taken.
        /// </summary>
        private NetPosition GetNetPositionBySymbol(string symbol)
        {
            if (TradingData == null || string.IsNullOrEmpty(symbol))
                return null;

            TradingData.ReadLock();
            var result = TradingData.NetPositions.GetOrDefault(symbol);
            TradingData.ReadUnlock();
            return result;
        }

        /// <summary>
        /// Scans all positions for one whose PosID string equals the id's text, e.g. id 42 matches
        /// PosID "42". When nothing matches, FirstOrDefault yields a default pair whose Value is
        /// null.
        /// </summary>
        private NetPosition GetNetPositionById(long id)
        {
            if (TradingData == null)
                return null;
            TradingData.ReadLock();
            var result = TradingData.NetPositions.FirstOrDefault(o => o.Value.PosID == id.ToString()).Value;
            TradingData.ReadUnlock();
            return result;
        }

        /// <summary>
        /// Returns an empty EasyTick, never null, when the symbol is null, has no cache entry or
        /// the entry holds no last value, so alert callers always get an object.
        /// </summary>
        private EasyTick GetTickBySymbol(string uniqueSymbolName)
        {
            if (uniqueSymbolName == null)
                return new EasyTick();

            var cacheItm = HistoryTickItemsCache.HistoryItem(uniqueSymbolName);

            EasyTick tick;

            if (cacheItm == null || !cacheItm.TryGetLastValue(out tick))
                return new EasyTick();

            return tick;
        }

        /// <summary>
        /// Feed cache settings for the logged-in server and login, stored under
        /// Config.FeedCacheDirectory with one folder per server.
        /// </summary>
        private OnlineFeedStorageSettings GetOnlineFeedStorageSettings(string server, string login)
        {
            FeedStorageFolderOptions options = FeedStorageFolderOptions.ServerHierarchy;
            return new OnlineFeedStorageSettings { Server = server, Login = login, FolderPath = Config.FeedCacheDirectory, Options = options };
        }


        #endregion

        #region FDK methods

        /// <summary>
        /// An empty localStoragePath selects online mode: the trade time kind is resolved, the
        /// session wait is armed, an online adapter is created and passed to every trading, feed
        /// and session manager, and login details are stored for push, alert service and feed
        /// storage. Any other path selects offline mode, where only FeedingData is bound to an
        /// adapter reading that local storage.
        /// </summary>
        public void Initialize(LoginInfo login, string localStoragePath = "", HistoryStorageType localStorageType = HistoryStorageType.Ntfs)
        {
            if (string.IsNullOrEmpty(localStoragePath))
            {
                Config.Instance.Trading.ResolveTradeTimeKind(null, false);

                // Armed before the adapter exists so the session-open handlers find their wait
                // handles when the first sessions open.
                InitializeWaitingForAnyOpenedSession();
                UseFdkAdapter(login);

                DealingManager.Init(_businessAdapter);
                FeedingManager.Init(_businessAdapter);
                SessionManager.Init(_businessAdapter);
                FeedingData.Init(_businessAdapter);
                TradingData.Init(_businessAdapter);
                StockEventsManager.Init(_businessAdapter);
                PushNotificationsManager.InitSession(login);
                AlertServiceManager.StoreLogin(login);
                // Only the server is null-conditional here; login itself is dereferenced directly.
                FeedStorageCatalog.InitSession(GetOnlineFeedStorageSettings(login?.Server?.Address, login.Login));
            }
            else
            {
                UseFdkOfflineAdapter(localStoragePath, localStorageType);
                FeedingData.Init(_businessAdapter);
            }
        }

        /// <summary>
        /// Creates fresh unsignaled handles and an unstarted task; the task is started from the
        /// feed Connected branch of OnSessionManager_ConnectionStatusEvent.
        /// </summary>
        private void InitializeWaitingForAnyOpenedSession()
        {
            _feedSessionIsOpened = new EventWaitHandle(false, EventResetMode.ManualReset);
            _tradeSessionIsOpened = new EventWaitHandle(false, EventResetMode.ManualReset);
            _waitForAnySessionIsOpened = new System.Threading.Tasks.Task(WaitingForAnyOpenedSession);
        }

        /// <summary>
        /// Runs on a task thread. It waits up to 20000 ms for either session to open, then up to
        /// another 20000 ms for the feed session. Either timeout still issues a symbols request.
        /// When the feed opens in time, nothing further happens here.
        /// </summary>
        private void WaitingForAnyOpenedSession()
        {
            try
            {
                // The handle order matters only for WaitAny's returned index, which is compared
                // just against WaitTimeout.
                var waitHandles = new WaitHandle[2] { _feedSessionIsOpened, _tradeSessionIsOpened };
                int result = WaitHandle.WaitAny(waitHandles, 20000);

                // If neither session opened, server time cannot be learned from a session, so
                // Server time falls back to UTC until the next reconnect. Symbols are still
                // requested so the symbol list does not stay empty.
                if (result == WaitHandle.WaitTimeout)
                {
                    LoggerClass.Instance.Debug(LogSource.DataModel, "There was no open a single session, neither Feed nor Trade");
                    if (Config.Instance.Trading.TradeTimeKind == TradeTimeKind.Server)
                    {
                        Config.Instance.Trading.ResolveTradeTimeKind(TradeTimeKind.UTC, true);
                        LoggerClass.Instance.Warn(LogSource.DataModel, "Warning!!! Due to session problems the value of TradeTimeKind is changed from Server to UTC until the next reconnection");
                    }
                    FeedingManager.SymbolsRequest(false);
                    return;
                }
                // Reached when at least one session opened; if only trade opened, this second wait
                // gives the feed another 20 seconds before requesting symbols anyway.
                if (!_feedSessionIsOpened.WaitOne(20000))
                {
                    LoggerClass.Instance.Debug(LogSource.FeedAdapter, "Feed session was not opened");
                    FeedingManager.SymbolsRequest(false);
                    return;
                }
            }
            finally
            {
                // Clearing the field lets a later feed Connected skip Start through the
                // null-conditional call until a disconnect creates a new task.
                _waitForAnySessionIsOpened = null;
            }
        }

        /// <summary>
        /// Detaches and disposes any previous adapter first so its status events stop reaching this
        /// model. It then builds FDK properties from config: log folder, storage type, secure
        /// connection, log filtering, trade time kind and whether level 2 is saved. The new adapter
        /// is subscribed to and its trade timeout set.
        /// </summary>
        private void UseFdkAdapter(LoginInfo login)
        {
            if (_businessAdapter != null)
            {
                _businessAdapter.RequestStatusEvent -= OnBusinessAdapter_RequestStatusEvent;
                _businessAdapter.Dispose();
            }

            IProperties<BusinesAdapterProperty> fdkProperties = BusinessAdapterFactory.CreateDefaultProperties(BusinessAdapterType.Fdk);

            // The FDK log goes to an "FDK" subfolder only when a log directory is configured;
            // otherwise the factory default is kept.
            if (!string.IsNullOrEmpty(Config.LogDirectory))
                fdkProperties[BusinesAdapterProperty.LogPath] = System.IO.Path.Combine(Config.LogDirectory, "FDK");

            fdkProperties[BusinesAdapterProperty.StorageType] = Config.Instance.History.StorageType;
            fdkProperties[BusinesAdapterProperty.IsSecureConnection] = Config.Instance.Connection.SecureConnect;
            fdkProperties[BusinesAdapterProperty.ExcludeMessagesFromLogs] = Config.Instance.Connection.ExcludeMessagesFromLogs;
            fdkProperties[BusinesAdapterProperty.TradeTimeKind] = Config.Instance.Trading.TradeTimeKind;
            fdkProperties[BusinesAdapterProperty.IsSaveLevel2] = Config.Instance.History.IsLevel2Save;
            _businessAdapter = BusinessAdapterFactory.CreateAdapter(BusinessAdapterType.Fdk, fdkProperties, GetSolutionOnInvalidCertificateCallBack);
            _businessAdapter.RequestStatusEvent += OnBusinessAdapter_RequestStatusEvent;

            _businessAdapter.Trade.OperationTimeout = Config.Instance.Trading.TradingTimeOut;

            // Links the adapter's quote cache to HistoryTickItemsCache when the adapter has a
            // quote subscription manager, so ticks it receives become visible to GetTickBySymbol.
            if (_businessAdapter.QuoteSubscriptionManager != null)
                _businessAdapter.QuoteSubscriptionManager.InitTickCache(HistoryTickItemsCache);

            _isUsedSimulator = false;
        }

        /// <summary>
        /// Same setup as UseFdkAdapter, except that storage path and type come from the arguments
        /// and no certificate callback is passed. Trade timeout and tick cache are not set.
        /// </summary>
        private void UseFdkOfflineAdapter(string localStoragePath, HistoryStorageType localStorageType)
        {
            if (_businessAdapter != null)
            {
                _businessAdapter.RequestStatusEvent -= OnBusinessAdapter_RequestStatusEvent;
                _businessAdapter.Dispose();
            }

            IProperties<BusinesAdapterProperty> fdkProperties = BusinessAdapterFactory.CreateDefaultProperties(BusinessAdapterType.FdkOffline);

            if (!string.IsNullOrEmpty(Config.LogDirectory))
                fdkProperties[BusinesAdapterProperty.LogPath] = System.IO.Path.Combine(Config.LogDirectory, "FDK");

            fdkProperties[BusinesAdapterProperty.StoragePath] = localStoragePath;
            fdkProperties[BusinesAdapterProperty.StorageType] = localStorageType;

            fdkProperties[BusinesAdapterProperty.IsSecureConnection] = Config.Instance.Connection.SecureConnect;
            fdkProperties[BusinesAdapterProperty.ExcludeMessagesFromLogs] = Config.Instance.Connection.ExcludeMessagesFromLogs;
            fdkProperties[BusinesAdapterProperty.TradeTimeKind] = Config.Instance.Trading.TradeTimeKind;
            fdkProperties[BusinesAdapterProperty.IsSaveLevel2] = Config.Instance.History.IsLevel2Save;
            _businessAdapter = BusinessAdapterFactory.CreateAdapter(BusinessAdapterType.FdkOffline, fdkProperties, null);
            _businessAdapter.RequestStatusEvent += OnBusinessAdapter_RequestStatusEvent;

            _isUsedSimulator = false;
        }

        /// <summary>
        /// Does nothing when no adapter exists. Otherwise it clears every manager, the account, the
        /// symbol and currency storages and the tick cache. The saved symbol lists in config are
        /// also cleared when isClearSymbols is true.
        /// </summary>
        private void Reset(bool isClearSymbols = true)
        {
            if (_businessAdapter != null)
            {
                DealingManager.Reset();
                FeedingManager.Reset();
                SessionManager.Reset();
                FeedingData.Reset();
                TradingData.Reset();
                StockEventsManager.Reset();
                AlertManager.Reset(true);
                AlertServiceManager.Reset();
                PushNotificationsManager.Reset();
                MobileHubManager.Reset();
                CryptoDataManager.Reset();

                // The account object is reset in place and set back into TradingData.
                var account = TradingData.Account;
                account.Reset();
                TradingData.SetAccount(null, account, false);

                SymbolsDS.Clear();
                CurrenciesDS.Clear();
                HistoryTickItemsCache.Clear();
                if (isClearSymbols)
                {
                    Config.Instance.TradingState.ClearLastGotSymbols();
                    Config.Instance.Trading.ClearSymbols();
                }
            }
        }
        #endregion

        #region Local interactions
        /// <summary>
        /// Attaches all handlers. Changes to servers and favorites are written back into config and
        /// saved. Session, feed, dealing and trading events go to the handlers below. AlertManager
        /// gets quote subscription routing plus callbacks for ticks, account, account state, orders
        /// and positions.
        /// </summary>
        private void LocalInterSubscription()
        {
            // Any change to the servers storage rewrites the saved account logins; a failing
            // Config.Save is logged at debug level and not rethrown.
            ServersDS.DataStorageUpdatedEvent += (a, b) =>
            {
                Config.Instance.Connection.UpdateAccountLogins(ServersDS.ExportAll().ToList());

                try
                {
                    Config.Save();
                }
                catch (Exception e)
                {
                    LoggerClass.Instance.Debug(LogSource.DataModel, e.ToString());
                }
            };

            FavoritesDS.DataStorageUpdatedEvent += (a, b) =>
            {
                Config.Instance.Explorer.Favorites.Items = FavoritesDS.ExportAll();

                try
                {
                    Config.Save();
                }
                catch (Exception e)
                {
                    LoggerClass.Instance.Debug(LogSource.DataModel, e.ToString());
                }
            };

            SessionManager.ConnectionStatusEvent += OnSessionManager_ConnectionStatusEvent;
            SessionManager.FeedSessionEvent += OnSessionManager_FeedSessionEvent;
            SessionManager.TradeSessionEvent += OnSessionManager_TradeSessionEvent;
            SessionManager.SessionInfoUpdatedEvent += OnSessionManager_SessionInfoUpdatedEvent;
            SessionManager.LogInNotificationEvent += OnSessionManager_LogInNotificationEvent;
            SessionManager.TradeServerInfoEvent += OnSessionManager_TradeServerInfoEvent;
            SessionManager.FeedAndTradeConnectedEvent += SessionManager_FeedAndTradeConnectedEvent;
            SessionManager.FeedAndTradeDisconnectedEvent += SessionManager_FeedAndTradeDisconnectedEvent;

            FeedingManager.SymbolsUpdatedEvent += OnFeedingManager_SymbolsUpdatedEvent;

            DealingManager.AccountInfoEvent += OnDealingManager_AccountInfoEvent;
            DealingManager.TradeNotificationEvent += OnDealingManager_TradeNotificationEvent;
            DealingManager.ExecutionReportEvent += OnDealingManager_ExecutionReportEvent;
            DealingManager.BalanceNotificationEvent += OnDealingManager_BalanceNotificationEvent;

            TradingData.MassOrdersStatusReportEvent += OnTradingData_MassOrdersStatusReportEvent;
            TradingData.AccountOrdersUpdatedEvent += OnTradingData_AccountOrdersUpdatedEvent;
            TradingData.NetPositionsUpdatedEvent += OnTradingData_NetPositionsUpdatedEvent;
            TradingData.MassNetPositionReportEvent += OnTradingData_MassNetPositionReportEvent;
            TradingData.AccountStateInfoEvent += OnTradingData_AccountStateInfoEvent;
            NewsFeedLoader.EconomicCalendarEvent += OnNewsFeedLoader_EconomicCalendarEvent;

            AlertManager.SubscribeToSymbolQuotesRequestEvent += OnAlertManager_SubscribeToSymbolQuotesRequestEvent;
            AlertManager.SubscribeToSymbolsQuotesRequestEvent += OnAlertManager_SubscribeToSymbolsQuotesRequestEvent;
            AlertManager.UnsubscribeOfSymbolQuotesRequestEvent += OnAlertManager_UnsubscribeOfSymbolQuotesRequestEvent;
            AlertManager.UnsubscribeOfSymbolsQuotesRequestEvent += OnAlertManager_UnsubscribeOfSymbolsQuotesRequestEvent;
            // AlertManager reads data only through these callbacks, so what it sees always
            // reflects TradingData and the tick cache at call time.
            AlertManager.GetTickBySymbolCallBack = GetTickBySymbol;
            AlertManager.GetAccountInfoCallBack = () => TradingData.Account;
            AlertManager.GetAccountStateCallBack = () => TradingData.GetAccountState();
            AlertManager.GetOrderByIdCallBack = GetOrderById;
            AlertManager.GetNetPositionBySymbolCallBack = GetNetPositionBySymbol;
        }

        /// <summary>
        /// Maps each execution report status to a TradingEvent and sorts the report as an order
        /// modification (isEditOrder) or an order completion (isOrderDone). Those two flags then
        /// decide which notification channels fire, each gated by its own config switches.
        /// </summary>
        private void OnDealingManager_ExecutionReportEvent(ExecutionReport executionReport)
        {
            bool isEditOrder = false;
            bool isOrderDone = false;

            switch (executionReport.Status)
            {
                case ExecutionReportStatus.NewOrderVerified:
                    RaiseTradingEvent(TradingEventType.AccountUpdated);
                    break;
                case ExecutionReportStatus.MarketOrderFilledPartially:
                case ExecutionReportStatus.PendingOrderTriggeredPartialy:
                case ExecutionReportStatus.PositionClosedPartialy:
                    RaiseTradingEvent(TradingEventType.TradingSuccess);
                    isOrderDone = true;
                    break;
                case ExecutionReportStatus.MarketOrderAccepted:
                case ExecutionReportStatus.PendingOrderTriggered:
                case ExecutionReportStatus.PositionClosed:
                    RaiseTradingEvent(TradingEventType.TradingSuccess);
                    isOrderDone = true;
                    break;
                case ExecutionReportStatus.ExecutionReportStatus_PendingNew:
                    RaiseTradingEvent(TradingEventType.TradingSuccess);
                    isOrderDone = true;
                    break;
                case ExecutionReportStatus.ExecutionReportStatus_CancelRejected:
                    RaiseTradingEvent(TradingEventType.TradingSuccess);
                    isEditOrder = true;
                    break;
                case ExecutionReportStatus.PendingOrderCanceling:
                case ExecutionReportStatus.PositionCanceling:
                    RaiseTradingEvent(TradingEventType.AccountUpdated);
                    break;
                case ExecutionReportStatus.PendingOrderModifying:
                case ExecutionReportStatus.PositionModifying:
                    RaiseTradingEvent(TradingEventType.TradingSuccess);
                    isOrderDone = true;
                    break;
                case ExecutionReportStatus.PendingOrderModifyingRejected:
                case ExecutionReportStatus.PositionModifyingRejected:
                    RaiseTradingEvent(TradingEventType.TradingSuccess);
                    isOrderDone = true;
                    break;
                case ExecutionReportStatus.PendingOrderModified:
                case ExecutionReportStatus.PositionModified:
                    RaiseTradingEvent(TradingEventType.AccountUpdated);
                    break;
                case ExecutionReportStatus.PendingOrderCanceled:
                case ExecutionReportStatus.PositionCanceled:
                    RaiseTradingEvent(TradingEventType.TradingSuccess);
                    isOrderDone = true;
                    break;
                case ExecutionReportStatus.ExecutionReportStatus_Untriggered:
                    RaiseTradingEvent(TradingEventType.AccountUpdated);
                    break;
                case ExecutionReportStatus.PendingOrderExpired:
                    RaiseTradingEvent(TradingEventType.TradingSuccess);
                    isOrderDone = true;
                    break;
                case ExecutionReportStatus.PendingOrderPlaced:
                case ExecutionReportStatus.PositionDone:
                    // For a placed order, only orders that are not immediate-or-cancel count as an
                    // edit. An IOC order placed here is reported later when it fills or stops.
                    if (executionReport.Order != null && executionReport.Order.ImmediateOrCancel == false)
                    {
                        RaiseTradingEvent(TradingEventType.TradingSuccess);
                        isEditOrder = true;
                    }
                    break;
                case ExecutionReportStatus.ExecutionReportStatus_DoneForDay:
                    if (executionReport.Order != null && executionReport.Order.ImmediateOrCancel == true)
                        RaiseTradingEvent(TradingEventType.TradingSuccess);
                    isOrderDone = true;
                    break;
                case ExecutionReportStatus.ExecutionReportStatus_Stopped:
                    if (executionReport.Order != null && executionReport.Order.ImmediateOrCancel == true)
                        RaiseTradingEvent(TradingEventType.TradingSuccess);
                    isOrderDone = true;
                    break;
                case ExecutionReportStatus.PendingOrderExecuting:
                case ExecutionReportStatus.PositionExecuting:
                    RaiseTradingEvent(TradingEventType.TradingSuccess);
                    isEditOrder = true;
                    break;
                case ExecutionReportStatus.ExecutionReportStatus_Suspended:
                    RaiseTradingEvent(TradingEventType.AccountUpdated);
                    break;
                case ExecutionReportStatus.ExecutionReportStatus_Pending:
                    RaiseTradingEvent(TradingEventType.TradingSuccess);
                    isEditOrder = true;
                    break;
                case ExecutionReportStatus.ExecutionReportStatus_Restated:
                    RaiseTradingEvent(TradingEventType.OrderUpdate);
                    isEditOrder = true;
                    break;
                // A rejected Stop order counts as a modification and raises no trading event; any
                // other rejection, including one without an order, counts as a completion.
                case ExecutionReportStatus.NewOrderRejected:
                case ExecutionReportStatus.PositionRejected:
                    if (executionReport.Order == null || executionReport.Order.GetOrderType() != OrderType.Stop)
                    {
                        RaiseTradingEvent(TradingEventType.TradingSuccess);
                        isOrderDone = true;
                    }
                    else
                    {
                        isEditOrder = true;
                    }
                    break;
                // These statuses count as modifications but raise no trading event.
                case ExecutionReportStatus.ExecutionReportStatus_Post:
                case ExecutionReportStatus.ExecutionReportStatus_Cancel:
                case ExecutionReportStatus.ExecutionReportStatus_Zero:
                    isEditOrder = true;
                        break;
                default:
                    break;
            }

            // AlertManager sees every report, whatever its status and whether or not a
            // notification follows.
            AlertManager.OnExecutionReportEvent(executionReport);

            TriggeredAlertInfo alert = null;

            // The alert info is built at most once and shared: whichever channel qualifies first
            // creates it and the later channels reuse it. Push is gated only by its flags, while
            // Telegram and email also need a valid config.
            if ((isEditOrder && Config.Instance.AlertsConfig.NotifyOfOrderModifications) ||
                (isOrderDone && Config.Instance.AlertsConfig.NotifyOfOrderExecution))
            {
                alert = alert == null ? AlertManager.GetExecutionReportAlertInfo(executionReport) : alert;
                if (alert != null)
                    SendPushNotification(alert);
            }
            if (Config.Instance.TelegramConfig.IsValid)
            {
                if ((isEditOrder && Config.Instance.TelegramConfig.NotifyOfOrderModifications) ||
                    (isOrderDone && Config.Instance.TelegramConfig.NotifyOfOrderExecution))
                {
                    alert = alert == null ? AlertManager.GetExecutionReportAlertInfo(executionReport) : alert;
                    if (alert != null)
                        AlertManager.SendTelegramMessageWithLoginInfo(Config.Instance.TelegramConfig, alert);
                }
            }
            if (Config.Instance.EmailConfig.IsValid)
            {
                if ((isEditOrder && Config.Instance.EmailConfig.NotifyOfOrderModifications) ||
                    (isOrderDone && Config.Instance.EmailConfig.NotifyOfOrderExecution))
                {
                    alert = alert == null ? AlertManager.GetExecutionReportAlertInfo(executionReport) : alert;
                    if (alert != null)
                        AlertManager.SendEmailWithLoginInfo(Config.Instance.EmailConfig, alert);
                }
            }
        }

        private void OnDealingManager_BalanceNotificationEvent(BalanceNotification e)
        {
            AlertManager.OnBalanceNotification(e);
        }

        /// <summary>
        /// Stores the current login in the servers storage and marks it as last used in config. Its
        /// server name is added to the server list, then config is saved with failures only logged.
        /// </summary>
        private void SaveCurrentLoginInHistory()
        {
            var currLogin = SessionManager.GetCurrentLogin();
            ServersDS.Put(new LoginInfo(currLogin), true);

            // update login information
            Config.Instance.Connection.SetLastUsedAccountIdByServerName(currLogin.ServerName, currLogin.Id);
            Config.Instance.Connection.UpdateLoginInformation(new LoginInfo(currLogin), true);
            Config.Instance.Connection.UpdateServersList(new string[] { currLogin.ServerName });

            try
            {
                Config.Save();
            }
            catch (Exception e)
            {
                LoggerClass.Instance.Debug(LogSource.DataModel, e.ToString());
            };
        }

        private void RaiseTradingEvent(TradingEventType eventType)
        {
            TradingEvent(this, new TradingEventArgs { Event = eventType });
        }

        /// <summary>
        /// Sends one push per description when the alert has push descriptions, each with a body
        /// built from that description. Without descriptions it sends a single push with the
        /// alert's own body. A null alert sends nothing.
        /// </summary>
        public void SendPushNotification(TriggeredAlertInfo triggeredAlertInfo, string userNotification = null, bool isTestAlert = false)
        {
            if (triggeredAlertInfo == null)
                return;

            if (triggeredAlertInfo.PushNotificationDescriptions != null && triggeredAlertInfo.PushNotificationDescriptions.Count > 0)
            {
                foreach (var pushNotificationDescription in triggeredAlertInfo.PushNotificationDescriptions)
                    PushNotificationsManager.SendNotification(triggeredAlertInfo.GetNotificationTitle(isTestAlert),
                        BusinessObjectsExtensions.GetNotificationBody(pushNotificationDescription, triggeredAlertInfo.Notification, null, userNotification),
                        triggeredAlertInfo.EventInfo);
            }
            else
            {
                PushNotificationsManager.SendNotification(triggeredAlertInfo.GetNotificationTitle(isTestAlert),
                    triggeredAlertInfo.GetNotificationBody(null, userNotification, false),
                    triggeredAlertInfo.EventInfo);
            }        
        }

        private void OnBusinessAdapter_RequestStatusEvent(object sender, RequestStatusEventArgs e)
        {
        }

        /// <summary>
        /// When the feed session opens, the server time zone is taken from it and the feed handle
        /// is signaled, releasing WaitingForAnyOpenedSession.
        /// </summary>
        private void OnSessionManager_FeedSessionEvent(object sender, SessionInfoEventArgs e)
        {
            LoggerClass.Instance.DebugFormat(LogSource.FeedAdapter, "Feed Session: {0}", e);
            if (e.Info.Status == SessionStatus.Open)
            {
                TimeCommon.ServerTimeZone = e.Info.ServerTimeZoneOffset;
                _feedSessionIsOpened.Set();
            }
        }

        /// <summary>
        /// Same as the feed handler but signals the trade handle; whichever session opens last sets
        /// TimeCommon.ServerTimeZone last.
        /// </summary>
        private void OnSessionManager_TradeSessionEvent(object sender, SessionInfoEventArgs e)
        {
            LoggerClass.Instance.DebugFormat(LogSource.TradeAdapter, "Trade Session: {0}", e);
            if (e.Info.Status == SessionStatus.Open)
            {
                TimeCommon.ServerTimeZone = e.Info.ServerTimeZoneOffset;
                _tradeSessionIsOpened.Set();
            }
        }

        private void OnSessionManager_SessionInfoUpdatedEvent(object sender, SessionInfoEventArgs e)
        {
            AlertManager.OnSessionUpdated(e.PrevInfo, e.Info);
        }

        private void OnSessionManager_LogInNotificationEvent(object sender, LogInNotificationEventArgs e)
        {
            LoggerClass.Instance.DebugFormat(LogSource.DataModel, "Log in notification: {0}", e);
        }

        /// <summary>
        /// Messages are format strings filled in later by CreateJournalMessage. Only Connected adds
        /// the protocol version, and Disconnected and ConnectionFailed add the reason as a suffix.
        /// </summary>
        private void OnSessionManager_ConnectionStatusEvent(object sender, ConnectionStatusEventArgs e)
        {
            // currLogin is not used below; the journal text is built from the event's own login
            // and server fields.
            var currLogin = SessionManager.GetCurrentLogin();

            string message = string.Empty;
            bool isConnected = false;

            switch (e.State)
            {
                case ConnectionState.Connecting:
                    message = LocalizeDictionary.GetLocalizedString("Strings", "userIsConnecting", null);
                    break;
                case ConnectionState.LoggedOn:
                    message = LocalizeDictionary.GetLocalizedString("Strings", "userLoggedOn", null);
                    break;
                case ConnectionState.Connected:
                    message = LocalizeDictionary.GetLocalizedString("Strings", "userConnected", null);
                    isConnected = true;
                    break;
                case ConnectionState.Disconnecting:
                    message = LocalizeDictionary.GetLocalizedString("Strings", "userIsDisconnecting", null);
                    break;
                case ConnectionState.Disconnected:
                    message = LocalizeDictionary.GetLocalizedString("Strings", "userDisconnected", null) + AddLogoutDescription(e);
                    break;
                case ConnectionState.ConnectionFailed:
                    message = LocalizeDictionary.GetLocalizedString("Strings", "userConnectionFailed", null) + AddLogoutDescription(e);
                    break;
                // Unlike the localized texts, this literal format uses only {0} and {1}: for login
                // 100 on the feed side it reads "100: Feeding is in Offline mode".
                case ConnectionState.Offline:
                    message = "{0}: {1} is in Offline mode";
                    break;
                default:
                    break;
            }

            // Each side logs two lines, one per connection it holds: order entry and trade capture
            // for trading, quote feed and quote store for feeding. Only Connected adds the version
            // text.
            if (e.EventSource == ClientSide.Trading)
            {
                LoggerClass.Instance.Info(LogSource.FixAdapter,
                    CreateJournalMessage(message, e.EventSource, e.Login, e.ServerName, e.ServerAddress, e.OrderEntryPort, e.OrderEntryVersion,
                    LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderEntryVersion", null), isConnected));

                LoggerClass.Instance.Info(LogSource.FixAdapter,
                    CreateJournalMessage(message, e.EventSource, e.Login, e.ServerName, e.ServerAddress, e.TradeCapturePort, e.TradeCaptureVersion,
                    LocalizeDictionary.GetLocalizedString("Strings", "fmtStrTradeCaptureVersion", null), isConnected));
            }
            else if (e.EventSource == ClientSide.Feeding)
            {
                LoggerClass.Instance.Info(LogSource.FixAdapter,
                    CreateJournalMessage(message, e.EventSource, e.Login, e.ServerName, e.ServerAddress, e.QuoteFeedPort, e.QuoteFeedVersion,
                    LocalizeDictionary.GetLocalizedString("Strings", "fmtStrQuoteFeedVersion", null), isConnected));

                LoggerClass.Instance.Info(LogSource.FixAdapter,
                    CreateJournalMessage(message, e.EventSource, e.Login, e.ServerName, e.ServerAddress, e.QuoteStorePort, e.QuoteStoreVersion,
                    LocalizeDictionary.GetLocalizedString("Strings", "fmtStrQuoteStoreVersion", null), isConnected));
            }

            // On feed Connected, symbols are requested at once and the session wait task is
            // started. On feed Disconnected, a fresh wait is armed for the next connection. The
            // feed storage catalog is told of every feed state.
            if (e.EventSource == ClientSide.Feeding)
            {
                if (e.State == ConnectionState.Connected)
                {
                    FeedingManager.SymbolsRequest(false);
                    // Null after the task has run or before it is created, in which case nothing
                    // is started.
                    _waitForAnySessionIsOpened?.Start();

                    // If trading is disabled this is the right place to save current login into history
                    if (!Config.Instance.Trading.IsTradingEnable)
                        SaveCurrentLoginInHistory();
                }
                else if (e.State == ConnectionState.Disconnected)
                {
                    InitializeWaitingForAnyOpenedSession();

                    // Account is blocked on the server
                    if (e.StateReason == ConnectionStateReason.BlockedAccount)
                        AlertManager.OnAccountBlocked();
                }

                FeedStorageCatalog.OnFeedConnectionStatusUpdated(e.State);
            }

            if (e.EventSource == ClientSide.Trading)
            {
                // If trading is enabled this is the right place to save current login into history
                if (e.State == ConnectionState.Connected && Config.Instance.Trading.IsTradingEnable)
                    SaveCurrentLoginInHistory();
            }
        }

        /// <summary>
        /// Fills messageFormat with {0} login, {1} event source, {2} server name, {3} server
        /// address, {4} port. When includeVersion is true and a version is present, the version
        /// text is formatted and joined to the message through the fmtStrTwoMessages format.
        /// </summary>
        private string CreateJournalMessage(string messageFormat, ClientSide eventSource, string login,
            string serverName, string serverAddress, int? port, string version, string versionFormatStr, bool includeVersion)
        {
            var message = string.Format(messageFormat, login, eventSource, serverName, serverAddress, port);

            if (includeVersion && !string.IsNullOrEmpty(version))
            {
                string versionMessage = string.Format(versionFormatStr, version);
                message = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrTwoMessages", null), message, versionMessage);
            }

            return message;
        }

        private void SessionManager_FeedAndTradeConnectedEvent(object sender, EventArgs e)
        {
            FeedAndTradeConnected();
        }

        private void SessionManager_FeedAndTradeDisconnectedEvent(object sender, EventArgs e)
        {
            FeedAndTradeDisconnected();
        }

        /// <summary>
        /// Raises the Connect trading event, then issues the requests that need both sessions.
        /// </summary>
        private void FeedAndTradeConnected()
        {
            RaiseTradingEvent(TradingEventType.Connect);
            OnFeedAndTradeConnected();
        }

        private void FeedAndTradeDisconnected()
        {
            RaiseTradingEvent(TradingEventType.Disconnect);
        }

        /// <summary>
        /// Builds the suffix for disconnect and failure messages. An Unknown reason gives ". " plus
        /// the event message. Any other reason looks up the Description attribute of the enum value
        /// and localizes both the word "reason" and that description, giving ". &lt;reason&gt;:
        /// &lt;translated&gt;". Any exception falls back to the message form.
        /// </summary>
        private string AddLogoutDescription(ConnectionStatusEventArgs e)
        {
            if (e.StateReason == ConnectionStateReason.Unknown)
                return string.Format(". {0}", e.Message);

            try
            {
                var reason = e.StateReason.GetAttributeOfType<DescriptionAttribute>().Description;
                var message = LocalizeDictionary.GetLocalizedString("Strings", "reason", null);
                var translatedReason = LocalizeDictionary.GetLocalizedString("Strings", reason, null);
                return string.Format(". {0}: {1}", message, translatedReason);
            }
            catch
            {
                return string.Format(". {0}", e.Message);
            }
        }

        /// <summary>
        /// Ignored unless some session is online and a current login exists. Server info that is
        /// present is stored in config, in the login and in the servers storage, and the connection
        /// config is saved. The mobile hub is initialized even when the info is null.
        /// </summary>
        private void OnSessionManager_TradeServerInfoEvent(object sender, TradeServerInfoEventArgs e)
        {
            var currLogin = SessionManager.GetCurrentLogin();

            if (!SessionManager.IsAtLeastOneSessionOnline || currLogin == null)
                return;

            var tradeServerInfo = e?.TradeServerInfo;

            if (tradeServerInfo is not null)
            {
                Config.Instance.Connection.UpdateTradeServerInfo(currLogin.ServerName, tradeServerInfo);
                currLogin.Server.UpdateTradeServerInfo(tradeServerInfo);
                ServersDS.UpdateAccountsDataStorage(currLogin.ServerName, currLogin.Server);
                Config.Instance.SaveConnection();
            }

            var accountInfo = e?.AccountInfo;

            InitMobileHub(tradeServerInfo, accountInfo);
        }
        /// <summary>
        /// Currencies are updated whenever the report has them, even if it carries no symbols.
        /// Symbol names are then diffed: old {A, B} and new {B, C} give excludeNames [A] and
        /// addedNames [C]. The storage is replaced by the new symbols sorted by upper-cased display
        /// name, trade-enabled ids are saved to config, and quote and bar subscriptions are
        /// adjusted with the diff. Order, position, account and industry requests follow.
        /// </summary>
        private void OnFeedingManager_SymbolsUpdatedEvent(SymbolListReport symbolsListReport)
        {
            if (symbolsListReport?.Currencies != null)
            {
                CurrenciesDS.UpdateAll(symbolsListReport.Currencies.Select(c => Tuple.Create(c.Name, c)).ToList());
            }

            if (symbolsListReport is null || symbolsListReport.Symbols is null)
                return;

            // Symbols without a unique name are left out of the diff but still reach the storage
            // update below.
            var newSymbolNames = new HashSet<string>(symbolsListReport.Symbols.Where(s => s.UniqueName != null).Select(s => s.UniqueName));
            var oldSymbolNames = new HashSet<string>(SymbolsDS.Items.Where(s => s != null).ToList());

            var excludeNames = oldSymbolNames.Where(item => !newSymbolNames.Contains(item)).ToList();
            var addedNames = newSymbolNames.Where(item => !oldSymbolNames.Contains(item)).ToList();

            // Taken before UpdateAll so AlertManager.OnSymbolsUpdated can compare against the
            // previous symbol objects.
            var oldSymbols = SymbolsDS.Values.Select(s => s as Symbol).ToList();
            var symbols = symbolsListReport.Symbols.Where(s => s != null).OrderBy(s => s.DisplayName.ToUpperInvariant()).Select(s => Tuple.Create(s.UniqueName, s)).ToList();
            SymbolsDS.UpdateAll(symbols);

            var allowedSymbolIds = new List<string>(symbols.Count);
            var symbolSettings = new List<Symbol>(symbols.Count);
            foreach (var symbol in symbols)
            {
                if (symbol.Item2.IsTradeEnabled)
                    allowedSymbolIds.Add(symbol.Item2.UniqueName);
                symbolSettings.Add(symbol.Item2);
            }
            Config.Instance.Trading.UpdateSymbols(symbolSettings);
            Config.Instance.TradingState.UpdateLastGotSymbols(allowedSymbolIds);

            try
            {
                Config.Save();
            }
            catch (Exception e)
            {
                LoggerClass.Instance.Debug(LogSource.DataModel, e.ToString());
            }

            AlertManager.OnSymbolsArrived();
            // AlertManager.Init needs both symbols and orders. This branch and
            // OnTradingData_MassOrdersStatusReportEvent each check for the other, so whichever
            // arrives second runs Init with copies of the orders made under the read lock.
            if (AlertManager.OrdersArrived)
            {
                TradingData.ReadLock();
                var nOrders = TradingData.AccountOrders?.Select(order => new Order(order)).ToList();
                TradingData.ReadUnlock();
                AlertManager.Init(SessionManager.GetCurrentLogin(), nOrders);
            }
            AlertManager.OnSymbolsUpdated(oldSymbols, TradingData.Account);
            _businessAdapter.QuoteSubscriptionManager.UpdateSymbolSubscription(newSymbolNames, excludeNames, addedNames);
            _businessAdapter.BarSubscriptionManager.UpdateSymbolSubscription(newSymbolNames, excludeNames, addedNames);
            TradingData.RaiseAccountStateUpdate();

            DealingManager.OrderMassStatusRequest();
            DealingManager.PositionsRequest();
            DealingManager.AccountInfoRequest();
            FinancialDataManager.GetSymbolIndustries();
            MobileHubManager.IsSymbolsCome = true;
            FeedStorageCatalog.OnSymbolsArrived();
            StockEventsManager.UpdateSymbols();
        }

        /// <summary>
        /// Without a mobile hub API address in the server info, a warning is logged and the hub
        /// falls back to default settings. Otherwise the hub is pointed at that address plus a feed
        /// address, which is the server info's own address or, when that is empty, the login's
        /// server address.
        /// </summary>
        public void InitMobileHub(TradeServerInfo tradeServerInfo, AccountInfo accountInfo)
        {
            var currLogin = SessionManager.GetCurrentLogin();
            if (tradeServerInfo == null || string.IsNullOrEmpty(tradeServerInfo.MobileHubApiAddress))
            {
                LoggerClass.Instance.WarnFormat(LogSource.FixAdapter, 
                    LocalizeDictionary.GetLocalizedString("Strings", "formatApiHubAddressIsEmptyInServer", null), currLogin?.ServerName);
                MobileHubManager.ResetAndFireDefaultSettingsEvent();
                return;
            }

            string feedAdress = string.IsNullOrEmpty(tradeServerInfo?.ServerAddress) ? currLogin?.Server.Address : tradeServerInfo.ServerAddress;

            MobileHubManager.Init(tradeServerInfo.MobileHubApiAddress, feedAdress);
            MobileHubManager.RequestDefaultSettings(currLogin?.Server.Address, accountInfo);
        }

        /// <summary>
        /// Every account info update refreshes the current login and saves it to history. The
        /// mobile hub account type and the alert manager are updated only for a non-null account.
        /// </summary>
        private void OnDealingManager_AccountInfoEvent(AccountInfo prevAccInfo, AccountInfo account)
        {
            SessionManager.UpdateCurrentLogin(account);

            SaveCurrentLoginInHistory();

            if (account != null)
            {
                MobileHubManager.AccountType = account.AccountingType;
                AlertManager.OnAccountInfoEvent(prevAccInfo, account);
            }
        }

        /// <summary>
        /// Transactions are cleared and the loaded range reset before the history request, so the
        /// history view is rebuilt for the range and server-time choice taken from the toolbox
        /// filter. Server info, positions, the economic calendar, splits, dividends and merger data
        /// are then requested and the alert service is started.
        /// </summary>
        private void OnFeedAndTradeConnected()
        {
            DealingManager.OrderMassStatusRequest();
            TradingData.ClearTradeTransactions();
            DealingManager.ResetLoadedHistoryRange();
            DateTime? historyFrom, historyTo;
            bool isServerTime;
            Config.Instance.ToolBox.History.Filter.GetRangeForRequest(out historyFrom, out historyTo, out isServerTime);
            DealingManager.TradeTransactionsRequest(historyFrom, historyTo, isServerTime, Config.Instance.ToolBox.History.Filter.SkipCanceledOrders);
            SessionManager.GetTradeServerInfoRequest();
            DealingManager.PositionsRequest();
            NewsFeedLoader.InitEconomicCalendar();
            StockEventsManager.SplitsRequest(true);
            StockEventsManager.DividendsRequest(true);
            StockEventsManager.MergerAndAcquisitionsRequest(true);
            AlertServiceManager.Start();
        }

        /// <summary>
        /// Margin call, margin call revocation and stop out each build an alert from the account
        /// and the current time in the configured time kind. They notify push, Telegram and email,
        /// each under its own flag, with Telegram and email also needing a valid config.
        /// AlertManager is told of every non-null notification type, including ones not listed
        /// here.
        /// </summary>
        private void OnDealingManager_TradeNotificationEvent(TradeNotification info)
        {
            LoggerClass.Instance.DebugFormat(LogSource.DataModel, "Notification: {0}", info);

            if (info != null)
            {
                var config = Config.Instance;

                switch (info.Type)
                {
                    case NotificationType.MarginCall:
                        var marginCallAlert = AlertManager.GetMarginLevelStateAlertInfo(info.Type, TradingData.Account, TimeCommon.Now(Config.Instance.Trading.TradeTimeKind));
                        if (marginCallAlert != null)
                        {
                            if (config.AlertsConfig.NotifyOfMarginCall)
                                SendPushNotification(marginCallAlert);

                            if (config.TelegramConfig.IsValid && config.TelegramConfig.NotifyOfMarginCall)
                                AlertManager.SendTelegramMessageWithLoginInfo(config.TelegramConfig, marginCallAlert);

                            if (config.EmailConfig.IsValid && config.EmailConfig.NotifyOfMarginCall)
                                AlertManager.SendEmailWithLoginInfo(config.EmailConfig, marginCallAlert);
                        }
                        break;
                    case NotificationType.MarginCallRevocation:
                        var marginCallRevocationAlert = AlertManager.GetMarginLevelStateAlertInfo(info.Type, TradingData.Account, TimeCommon.Now(Config.Instance.Trading.TradeTimeKind));
                        if (marginCallRevocationAlert != null)
                        {
                            if (config.AlertsConfig.NotifyOfMarginCallRevocation)
                                SendPushNotification(marginCallRevocationAlert);

                            if (config.TelegramConfig.IsValid && config.TelegramConfig.NotifyOfMarginCallRevocation)
                                AlertManager.SendTelegramMessageWithLoginInfo(config.TelegramConfig, marginCallRevocationAlert);

                            if (config.EmailConfig.IsValid && config.EmailConfig.NotifyOfMarginCallRevocation)
                                AlertManager.SendEmailWithLoginInfo(config.EmailConfig, marginCallRevocationAlert);
                        }
                        break;
                    case NotificationType.StopOut:
                        var stopOutAlert = AlertManager.GetMarginLevelStateAlertInfo(info.Type, TradingData.Account, TimeCommon.Now(Config.Instance.Trading.TradeTimeKind));
                        if (stopOutAlert != null)
                        {
                            if (config.AlertsConfig.NotifyOfStopOut)
                                SendPushNotification(stopOutAlert);

                            if (config.TelegramConfig.IsValid && config.TelegramConfig.NotifyOfStopOut)
                                AlertManager.SendTelegramMessageWithLoginInfo(config.TelegramConfig, stopOutAlert);

                            if (config.EmailConfig.IsValid && config.EmailConfig.NotifyOfStopOut)
                                AlertManager.SendEmailWithLoginInfo(config.EmailConfig, stopOutAlert);
                        }
                        break;
                }

                AlertManager.OnTradeNotificationEvent(info.Type);
            }
        }

        /// <summary>
        /// Marks orders as arrived and runs AlertManager.Init only when symbols have already
        /// arrived; the symbols handler covers the opposite order.
        /// </summary>
        private void OnTradingData_MassOrdersStatusReportEvent(OrdersStatusReport report)
        {
            AlertManager.OnOrdersArrived();

            if (AlertManager.SymbolsArrived)
            {
                TradingData.ReadLock();
                var nOrders = TradingData.AccountOrders?.Select(order => new Order(order)).ToList();
                TradingData.ReadUnlock();
                AlertManager.Init(SessionManager.GetCurrentLogin(), nOrders);
            }
        }

        private void OnTradingData_AccountOrdersUpdatedEvent(List<ItemsUpdatedEventArgs<Order>> lstArgs)
        {
            AlertManager.OnAccountOrdersUpdatedEvent(lstArgs);
        }

        /// <summary>
        /// Notifications are considered only when the update has a non-empty localized message. For
        /// each channel, the modifications flag alone is enough, while the execution flag counts
        /// only for updates that are executions. As with execution reports, the alert is built once
        /// and shared across channels. AlertManager always receives the update.
        /// </summary>
        private void OnTradingData_NetPositionsUpdatedEvent(NetPositionsUpdatedEventArgs e)
        {
            var localizedMessage = e.ToLocalizedString();
            if (!string.IsNullOrEmpty(localizedMessage))
            {
                LoggerClass.Instance.InfoFormat(LogSource.TradeAdapter, "{0}: {1}",
                        Config.Instance.Connection.LastUsedLogin, localizedMessage);
                TriggeredAlertInfo alert = null;

                if (Config.Instance.AlertsConfig.NotifyOfOrderModifications ||
                    (Config.Instance.AlertsConfig.NotifyOfOrderExecution && e.IsOrderExecution()))
                {
                    alert = alert == null ? AlertManager.GetNetPositionAlertInfo(e) : alert;
                    if (alert != null)
                        SendPushNotification(alert);
                }
                if (Config.Instance.TelegramConfig.IsValid)
                {
                    if (Config.Instance.TelegramConfig.NotifyOfOrderModifications ||
                        (Config.Instance.TelegramConfig.NotifyOfOrderExecution && e.IsOrderExecution()))
                    {
                        alert = alert == null ? AlertManager.GetNetPositionAlertInfo(e) : alert;
                        if (alert != null)
                            AlertManager.SendTelegramMessageWithLoginInfo(Config.Instance.TelegramConfig, alert);
                    }
                }
                if (Config.Instance.EmailConfig.IsValid)
                {
                    if (Config.Instance.EmailConfig.NotifyOfOrderModifications ||
                        (Config.Instance.EmailConfig.NotifyOfOrderExecution && e.IsOrderExecution()))
                    {
                        alert = alert == null ? AlertManager.GetNetPositionAlertInfo(e) : alert;
                        if (alert != null)
                            AlertManager.SendEmailWithLoginInfo(Config.Instance.EmailConfig, alert);
                    }
                }
            }
            AlertManager.OnNetPositionsUpdatedEvent(e);
        }

        private void OnTradingData_MassNetPositionReportEvent(MassNetPositionReportEventArgs e)
        {
            AlertManager.OnMassNetPositionReportEvent(e);
        }

        private void OnTradingData_AccountStateInfoEvent(AccountStateInfoEventArgs e)
        {
            AlertManager.OnAccountStateInfoEvent(e);
        }

        /// <summary>
        /// Each calendar item raises an EconomicCalendar trading event before the alert manager
        /// handles it.
        /// </summary>
        private void OnNewsFeedLoader_EconomicCalendarEvent(EconomicCalendarItem eventItem)
        {
            RaiseTradingEvent(TradingEventType.EconomicCalendar);

            AlertManager.OnEconomicCalendarEvent(eventItem);
        }

        /// <summary>
        /// Quote subscribe and unsubscribe requests from AlertManager are passed to FeedingManager
        /// as they are.
        /// </summary>
        private void OnAlertManager_SubscribeToSymbolQuotesRequestEvent(string symbol, ModuleQuoteSubscribeRequest request)
        {
            FeedingManager.SubscribeToQuotes(symbol, request);
        }

        private void OnAlertManager_SubscribeToSymbolsQuotesRequestEvent(IEnumerable<string> symbols, ModuleQuoteSubscribeRequest request)
        {
            FeedingManager.SubscribeToQuotes(symbols, request);
        }

        private void OnAlertManager_UnsubscribeOfSymbolQuotesRequestEvent(string symbol, IQuoteSubscriber subscriber)
        {
            FeedingManager.UnsubscribeOfQuotes(symbol, subscriber);
        }

        private void OnAlertManager_UnsubscribeOfSymbolsQuotesRequestEvent(IEnumerable<string> symbols, IQuoteSubscriber subscriber)
        {
            FeedingManager.UnsubscribeOfQuotes(symbols, subscriber);
        }

        #endregion

        /// <summary>
        /// Records the account as last used, tears down any existing session with symbol clearing,
        /// builds a new adapter through Initialize and returns the result of SessionManager.LogIn.
        /// </summary>
        public bool SessionLogIn(LoginInfo login)
        {
            Config.Instance.Connection.LastUsedAccountId = login.Account.Id;

            Config.Instance.Connection.SetLastUsedAccountIdByServerName(login.ServerName, login.Account.Id);

            if (_businessAdapter != null) SessionLogOut(true);

            Initialize(login);

            return SessionManager.LogIn(login);
        }

        /// <summary>
        /// Reset and disposal happen only when LogOut returns true and an adapter exists; on a
        /// false result the adapter and all data stay in place.
        /// </summary>
        public bool SessionLogOut(bool isClearSymbols = true)
        {
            bool result = SessionManager.LogOut();

            if (result && (_businessAdapter != null))
            {
                Reset(isClearSymbols);
                _businessAdapter.Dispose();
                _businessAdapter = null;
            }

            return result;
        }

        /// <summary>
        /// Only forwards to SessionManager; the adapter and data are kept.
        /// </summary>
        public void SessionOffline()
        {
            SessionManager.Offline();
        }

        public void SessionTwoFactorAuthClientResponse(string code)
        {
            SessionManager.TwoFactorAuthClientResponse(TwoFactorClientReason.ClientResponse, code);
        }

        public void WriteNormalDump(string path)
        {
            FdkLibraryAdapter.WriteNormalDump(path);
        }

        public void WriteFullDump(string path)
        {
            FdkLibraryAdapter.WriteFullDump(path);
        }

        #region Backward Tester

        /// <summary>
        /// Returns the backtester's shared runner instance on every call.
        /// </summary>
        public IBacktesterRunner BacktesterRunner { get { return BacktesterApi.BacktesterRunnerInstance; } }

        public void SaveBacktesterConfig(AlgoBacktesterConfig config, string filePath, bool validate)
        {
            BacktesterApi.SaveBacktesterConfig(config, filePath, validate);
        }

        /// <summary>
        /// Loading needs the current symbol and currency storages, so the symbols a loaded config
        /// or result set can use depend on what is stored there at call time.
        /// </summary>
        public AlgoBacktesterConfig LoadBacktesterConfig(string filePath)
        {
            return BacktesterApi.LoadConfig(filePath, SymbolsDS, CurrenciesDS);
        }

        public AlgoBacktesterResults LoadBacktesterResults(string path)
        {
            return BacktesterApi.LoadBacktesterResults(path, SymbolsDS, CurrenciesDS);
        }

        #endregion
    }
}
