/*
 * Routes the user interface's requests to an injected Model and wires up the application's
 * logging. Nearly every member forwards to one of the model's managers, or adds or removes a
 * handler on one of their events. The constructor stores the model and runs Init at once, which
 * sets the application title and subscribes a log file writer at the configured severity. A few
 * members add logic of their own: order requests record the last used symbol and default volumes
 * before handing off; tick lookups turn cached EasyTick values into FeedTick objects; name helpers
 * add or strip the last-price suffix; settings changes write to the Config singleton and raise
 * controller-owned events. Config.Instance is shared state that many members read and write, so
 * changes made through one member are seen by all the others.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Globalization;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.AlertService;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.AlgoBacktester;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Logger.LogWriters;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Profiles;
using ZalraVo.Terminal.DataModel;
using ZalraVo.Terminal.DataModel.Extensions;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Storages;

namespace ZalraVo.Terminal.Controller
{
    /// <summary>
    /// Implements many narrow interfaces, so each consumer can depend only on the part it needs
    /// while one instance serves them all. Its own state is small: the model, the log writer, and
    /// the events and backing fields of the GUI section.
    /// </summary>
    public class MainController : IController, IFeeding, ITrading, ISession, ISettings, IStorages, ITradingData, IFeedingData, IGuiControl, INotification, IDebug, IAlert, INewsFeed, IAlgo
    {
        #region Constructor

        /// <summary>
        /// Model whose managers receive every forwarded call. It is assigned once in the
        /// constructor, and members use it without null checks. Init does not touch it, so a null
        /// model fails on first use rather than at construction.
        /// </summary>
        private Model _model;

        public MainController(Model model)
        {
            // The model is stored before Init runs, although Init only uses Config and the logger.
            _model = model;
            // Init is also public. Each call builds a new LogFileWriter, replaces the field and
            // subscribes the new writer to the logger.
            Init();
        }
        #endregion

        #region Field
        /// <summary>
        /// Kept so ChangeLogSeverityLevelByUser can unsubscribe and resubscribe this same writer at
        /// a new level. It stays null until Init has run.
        /// </summary>
        private LogFileWriter _logFileWriter;
        /// <summary>
        /// Marks the last-price variant of a symbol name, e.g. "EURUSD" versus "EURUSD_L".
        /// GetIsLastSymbol tests it, GetLastSymbolName appends it and GetTradingSymbolName strips
        /// it.
        /// </summary>
        private const string LastPriceSymbolSuffix = "_L";
        #endregion

        #region Common

        /// <summary>
        /// Init controller
        /// </summary>
        public bool Init()
        {
            // The title is looked up in the "Strings" resource dictionary through
            // WPFLocalizeExtension, so it follows whatever culture the localizer holds when Init
            // runs.
            Config.ApplicationTitle = LocalizeDictionary.GetLocalizedString("Strings", "appTitle");

            // The writer must exist before the subscription below, which routes log events to this
            // instance. Its target is Config.LogFile.
            _logFileWriter = new LogFileWriter(true, Config.LogFile);
            // Subscribes at the severity stored in the history config, so logging uses the saved
            // level from the first message onward.
            LoggerClass.Instance.SubscribeLogEvent(Config.Instance.History.LogSeverityLevel, _logFileWriter);
            LoggerClass.Instance.Debug(LogSource.Common, "Controller initialized.");

            return true;
        }

        public void ChangeLogSeverityLevelByUser(LoggingLevel loggingLevel)
        {
            // An unchanged level returns at once, so an identical choice causes no resubscription.
            if (Config.Instance.History.LogSeverityLevel != loggingLevel)
            {
                Config.Instance.History.LogSeverityLevel = loggingLevel;
                // Before Init there is no writer. Only the config value changes then, and Init
                // later subscribes at that stored level.
                if (_logFileWriter != null)
                {
                    // All of this writer's subscriptions are removed before the new one is added,
                    // so afterwards it is registered only at the newly chosen level.
                    LoggerClass.Instance.UnSubscribeAllLogEvents(_logFileWriter);
                    LoggerClass.Instance.SubscribeLogEvent(Config.Instance.History.LogSeverityLevel, _logFileWriter);
                }
            }
        }
        #endregion

        #region IFeeding implimentation

        /// <summary>
        /// The event pass-throughs add or remove the caller's delegate directly on a manager's
        /// event. The controller keeps no list of its own, so a handler detaches only when removed
        /// with an equal delegate, meaning the same target and method.
        /// </summary>
        public void SubscribeOnSymbolsUpdate(SymbolsUpdatedHandler handler)
        {
            _model.FeedingManager.SymbolsUpdatedEvent += handler;
        }

        public void UnsubscribeOnSymbolsUpdate(SymbolsUpdatedHandler handler)
        {
            _model.FeedingManager.SymbolsUpdatedEvent -= handler;
        }

        public bool SymbolsRequest()
        {
            // Passes false as the request flag; UpdateSymbolDisplayNameMode makes the same call
            // when the display mode changes. The method returns true whatever the manager does,
            // because no result comes back from the request.
            _model.FeedingManager.SymbolsRequest(false);
            return true;
        }

        public IEnumerable<FeedTick> GetCacheQuotes()
        {
            return _model.FeedingManager.GetCacheQuotes();
        }

        public IEnumerable<FeedTick> EnumerateCacheQuotes(IEnumerable<string> symbols)
        {
            return _model.FeedingManager.EnumerateCacheQuotes(symbols);
        }

        public async Task<SubscriptionInfo> GetSubscriptionInfoAsync()
        {
            // The manager's task is awaited and its result returned, so an exception thrown by the
            // manager reaches the caller through the returned task.
            return await _model.FeedingManager.GetSubscriptionInfoAsync();
        }

        public IReadOnlyDictionary<string, EasyPairBar> GetSubscribedBarsSnapshot(BarPeriod period)
        {
            return _model.FeedingManager.GetSubscribedBarsSnapshot(period);
        }

        public void SubscribeOnNewDayEvent(DateHandler handler)
        {
            _model.FeedingManager.NewDayEvent += handler;
        }

        public void UnsubscribeOnNewDayEvent(DateHandler handler)
        {
            _model.FeedingManager.NewDayEvent -= handler;
        }

        public void SubscribeOnPairBarsHistoryBySymbolsEvent(EasyPairBarsHistoryBySymbolsHandler handler)
        {
            _model.FeedingManager.PairBarsHistoryBySymbolsEvent += handler;
        }

        public void UnsubscribeOnPairBarsHistoryBySymbolsEvent(EasyPairBarsHistoryBySymbolsHandler handler)
        {
            _model.FeedingManager.PairBarsHistoryBySymbolsEvent -= handler;
        }

        public void SubscribeOnBarsHistoryBySymbolsEvent(EasyBarsHistoryBySymbolsHandler handler)
        {
            _model.FeedingManager.BarsHistoryBySymbolsEvent += handler;
        }

        public void UnsubscribeOnBarsHistoryBySymbolsEvent(EasyBarsHistoryBySymbolsHandler handler)
        {
            _model.FeedingManager.BarsHistoryBySymbolsEvent -= handler;
        }

        //quote
        public void SubscribeToQuotes(string symbol, ModuleQuoteSubscribeRequest request)
        {
            // A null or empty symbol is dropped here and never reaches the feeding manager.
            if (string.IsNullOrEmpty(symbol))
                return;
            _model.FeedingManager.SubscribeToQuotes(symbol, request);
        }

        public void SubscribeToQuotes(IEnumerable<string> symbols, ModuleQuoteSubscribeRequest request)
        {
            // Only an empty collection stops here; a null collection is passed on to the manager,
            // which decides what to do with it. Count() enumerates the sequence, so a lazily built
            // query is executed once here before it is handed on.
            if (symbols != null && symbols.Count() == 0)
                return;
            _model.FeedingManager.SubscribeToQuotes(symbols, request);
        }

        public void SubscribeToAllIncomingQuotes(IQuoteSubscriber quoteSubscriber)
        {
            // A null subscriber is dropped, so the manager never registers one.
            if (quoteSubscriber == null)
                return;
            _model.FeedingManager.SubscribeToAllIncomingQuotes(quoteSubscriber);
        }

        public void UnsubscribeOfQuotes(string symbol, IQuoteSubscriber quoteSubscriber)
        {
            // Same null-or-empty guard as the single-symbol subscribe, applied before removal.
            if (string.IsNullOrEmpty(symbol))
                return;
            _model.FeedingManager.UnsubscribeOfQuotes(symbol, quoteSubscriber);
        }

        public void UnsubscribeOfQuotes(IEnumerable<string> symbols, IQuoteSubscriber quoteSubscriber)
        {
            // As with subscribing, only an empty sequence returns early; null is passed through
            // unchanged.
            if (symbols != null && symbols.Count() == 0)
                return;
            _model.FeedingManager.UnsubscribeOfQuotes(symbols, quoteSubscriber);
        }

        public void UnsubscribeFromAllIncomingQuotes(IQuoteSubscriber quoteSubscriber)
        {
            // A null subscriber returns at once, matching SubscribeToAllIncomingQuotes.
            if (quoteSubscriber == null)
                return;
            _model.FeedingManager.UnsubscribeFromAllIncomingQuotes(quoteSubscriber);
        }

        public void SubscribeOnQuoteTimeEvent(DateHandler handler)
        {
            // Quote-time and subscription-restored events belong to the feeding manager; handlers
            // are attached and detached there directly.
            _model.FeedingManager.QuoteTimeEvent += handler;
        }

        public void UnsubscribeOnQuoteTimeEvent(DateHandler handler)
        {
            _model.FeedingManager.QuoteTimeEvent -= handler;
        }

        public void SubscribeOnQuoteSubscriptionRestoredEvent(Action handler)
        {
            _model.FeedingManager.QuoteSubscriptionRestoredEvent += handler;
        }

        public void UnsubscribeOnQuoteSubscriptionRestoredEvent(Action handler)
        {
            _model.FeedingManager.QuoteSubscriptionRestoredEvent -= handler;
        }

        //bar

        public void SubscribeToBars(string symbol, ModuleBarSubscribeRequest request)
        {
            // Bar subscriptions use the same guard as quotes: a null or empty symbol is ignored.
            if (string.IsNullOrEmpty(symbol))
            {
                return;
            }
            _model.FeedingManager.SubscribeToBars(symbol, request);
        }

        public void SubscribeToBars(IEnumerable<string> symbols, ModuleBarSubscribeRequest request)
        {
            // An empty collection returns early; a null collection reaches the manager.
            if (symbols != null && symbols.Count() == 0) return;
            _model.FeedingManager.SubscribeToBars(symbols, request);
        }

        public void UnsubscribeOfBars(string symbol, IBarSubscriber barSubscriber)
        {
            if (string.IsNullOrEmpty(symbol))
            {
                return;
            }
            _model.FeedingManager.UnsubscribeOfBars(symbol, barSubscriber);
        }

        public void UnsubscribeOfBars(IEnumerable<string> symbols, IBarSubscriber barSubscriber)
        {
            if (symbols != null && symbols.Count() == 0)
                return;
            _model.FeedingManager.UnsubscribeOfBars(symbols, barSubscriber);
        }

        public void UnsubscribeOfBars(IEnumerable<SymbolPeriodPair> items, IBarSubscriber barSubscriber)
        {
            // Symbol and period pairs follow the same rule: only an empty sequence is stopped
            // here.
            if (items != null && items.Count() == 0)
                return;
            _model.FeedingManager.UnsubscribeOfBars(items, barSubscriber);
        }
        #endregion

        #region IDealing implementation

        public void SubscribeOnExecutionReport(ExecutionReportEventHandler handler)
        {
            // Dealing-side events live on the dealing manager. The cancel-reject subscription
            // below attaches to its OrderCancelEvent.
            _model.DealingManager.ExecutionReportEvent += handler;
        }

        public void SubscribeOnCancelRejectReport(OrderCancelRejectHandler handler)
        {
            _model.DealingManager.OrderCancelEvent += handler;
        }

        public void SubscribeOnTradeHistoryReport(TradeHistoryReportHandler handler)
        {
            _model.DealingManager.TradeHistoryReportEvent += handler;
        }

        public void SubscribeOnTradeNotification(TradeNotificationHandler handler)
        {
            _model.DealingManager.TradeNotificationEvent += handler;
        }

        public void SubscribeOnBalanceNotification(BalanceNotificationHandler handler)
        {
            _model.DealingManager.BalanceNotificationEvent += handler;
        }

        public void UnsubscribeOnExecutionReport(ExecutionReportEventHandler handler)
        {
            _model.DealingManager.ExecutionReportEvent -= handler;
        }

        public void UnsubscribeOnCancelRejectReport(OrderCancelRejectHandler handler)
        {
            _model.DealingManager.OrderCancelEvent -= handler;
        }

        public void UnsubscribeOnTradeHistoryReport(TradeHistoryReportHandler handler)
        {
            _model.DealingManager.TradeHistoryReportEvent -= handler;
        }

        public void UnsubscribeOnTradeNotification(TradeNotificationHandler handler)
        {
            _model.DealingManager.TradeNotificationEvent -= handler;
        }

        public void UnsubscribeOnBalanceNotification(BalanceNotificationHandler handler)
        {
            _model.DealingManager.BalanceNotificationEvent -= handler;
        }

        public RequestResult RequestNewOrder(NewOrderRequest order, bool isUpdateDefaultVolumes = true)
        {
            // The symbol is stored as last used before the request is sent, so the stored value
            // does not depend on whether the request succeeds.
            Config.Instance.TradingState.LastUsedSymbol = order.Symbol.UniqueName;
            // The latest cached tick goes along with the order. GetLastTick yields null when no
            // tick is cached or the lookup throws, so the dealing manager can receive a null tick.
            var lasttick = GetLastTick(order.Symbol.UniqueName);
            // UpdateDefaultVolumes converts the volume to lots, stores it in config and raises
            // DefaultVolumesChanged. Pass false to leave the remembered default untouched.
            if (isUpdateDefaultVolumes)
                UpdateDefaultVolumes(order.Symbol, order.Volume);

            // The dealing manager's RequestResult is returned unchanged; nothing here inspects it.
            return _model.DealingManager.NewOrderRequest(order, lasttick);
        }

        public RequestResult RequestNew2OcoOrders(NewOrderRequest order1, NewOrderRequest order2, bool isUpdateDefaultVolumes = true)
        {
            // Both orders go out in one request, but only the first order's symbol is recorded as
            // last used and supplies the tick.
            Config.Instance.TradingState.LastUsedSymbol = order1.Symbol.UniqueName;
            var lasttick = GetLastTick(order1.Symbol.UniqueName);
            // Each leg's volume is stored under its own symbol, first leg then second, and each
            // store raises its own DefaultVolumesChanged.
            if (isUpdateDefaultVolumes)
            {
                UpdateDefaultVolumes(order1.Symbol, order1.Volume);
                UpdateDefaultVolumes(order2.Symbol, order2.Volume);
            }
            return _model.DealingManager.NewOco2OrderRequest(order1, order2, lasttick);
        }

        public RequestResult RequestNew2OtaOrders(NewOrderRequest order1, NewOrderRequest order2, bool isUpdateDefaultVolumes = true)
        {
            // Same steps as the OCO pair: the first order's symbol sets the last used symbol and
            // the tick.
            Config.Instance.TradingState.LastUsedSymbol = order1.Symbol.UniqueName;
            var lasttick = GetLastTick(order1.Symbol.UniqueName);
            if (isUpdateDefaultVolumes)
            {
                UpdateDefaultVolumes(order1.Symbol, order1.Volume);
                UpdateDefaultVolumes(order2.Symbol, order2.Volume);
            }
            return _model.DealingManager.NewOta2OrderRequest(order1, order2, lasttick);
        }

        public RequestResult RequestNewNetPositionAnd2OcoOrders(NewOrderRequest position, NewOrderRequest limitOrder, NewOrderRequest stopOrder, bool isUpdateDefaultVolumes = true)
        {
            // Only the position's volume becomes the new default; the limit and stop legs leave
            // the stored volumes as they are.
            Config.Instance.TradingState.LastUsedSymbol = position.Symbol.UniqueName;
            var lasttick = GetLastTick(position.Symbol.UniqueName);
            if (isUpdateDefaultVolumes)
                UpdateDefaultVolumes(position.Symbol, position.Volume);
            // The position and both protective orders go to the dealing manager in one call,
            // priced with the position symbol's tick.
            return _model.DealingManager.NewNetPositionAnd2OcoOrdersRequest(position, limitOrder, stopOrder, lasttick);
        }

        public bool ValidateNewOrdersMargin(List<NewOrderRequest> requests, out string errMsg)
        {
            // The verdict and the error text both come from the dealing manager; nothing is
            // recorded here.
            return _model.DealingManager.ValidateNewOrdersMargin(requests, out errMsg);
        }

        public RequestResult RequestNewOrders(List<NewOrderRequest> orders)
        {
            // The first order is indexed directly, so an empty list throws
            // ArgumentOutOfRangeException before the manager is reached. That order's symbol
            // supplies the last used symbol and the tick for the whole batch, and default volumes
            // are not updated on this path.
            Config.Instance.TradingState.LastUsedSymbol = orders[0].Symbol.UniqueName;
            var lasttick = GetLastTick(orders[0].Symbol.UniqueName);
            return _model.DealingManager.NewOrdersRequest(orders, lasttick);
        }

        public RequestResult RequestCancelOrder(CancelOrderRequest cancelOrderParams)
        {
            // The null-conditional chain turns a missing order or symbol into a null name, which
            // is passed as is. GetLastTick returns null whenever no history is found or the lookup
            // throws, so the cancel request still goes out.
            return _model.DealingManager.CancelOrderRequest(cancelOrderParams, GetLastTick(cancelOrderParams.Order?.Symbol?.UniqueName));
        }

        public RequestResult RequestClosePosition(ClosePositionRequest request)
        {
            // Closing follows the cancel pattern: the tick comes from the order's symbol if there
            // is one.
            return _model.DealingManager.CloseOrderRequest(request, GetLastTick(request.Order?.Symbol?.UniqueName));
        }

        public RequestResult RequestCloseByPosition(CloseByPositionRequest request)
        {
            // Close-by takes its tick from the primary order's symbol in the same null-tolerant
            // way.
            return _model.DealingManager.CloseByOrderRequest(request, GetLastTick(request.Order?.Symbol?.UniqueName));
        }

        public RequestResult RequestModifyOrder(ModifyOrderRequest orderReq)
        {
            // Modify requests carry the symbol directly, so the tick is looked up from the request
            // itself.
            return _model.DealingManager.ModifyOrderRequest(orderReq, GetLastTick(orderReq.Symbol?.UniqueName));
        }
        #endregion

        #region ISession implementation

        public bool IsOnline
        {
            // Session state is read live from the session manager on every access; nothing is
            // cached here.
            get { return _model.SessionManager.IsOnline; }

        }

        public bool IsOffline
        {
            get { return _model.SessionManager.IsOffline; }
        }

        public bool IsNotReady
        {
            get { return _model.SessionManager.IsNotReady; }
        }

        public bool IsAtLeastOneSessionOnline
        {
            get { return _model.SessionManager.IsAtLeastOneSessionOnline; }
        }

        /// <summary>
        /// Reports whether the session manager currently routes through a proxy; the user's setting
        /// is changed through UpdateProxyEnabled.
        /// </summary>
        public bool IsProxyInUse => _model.SessionManager.IsProxyInUse;

        /// <summary>
        /// Three-valued result: null while no session is online; otherwise true only when account
        /// info exists and uses cash accounting. ChangeLotQtyModeByUser passes this result into the
        /// trading config.
        /// </summary>
        public bool? IsCashAccountConnected()
        {
            // Account info is read before the online check but used only when at least one session
            // is online.
            var account = GetAccountInfo();
            bool? isCashAccount = null;
            if (IsAtLeastOneSessionOnline)
                isCashAccount = account != null && account.AccountingType == AccountingType.Cash;

            return isCashAccount;
        }

        public TradingState State
        {
            get { return _model.SessionManager.State; }
        }

        public void SubscribeOnConnectionStatusUpdate(EventHandler<ConnectionStatusEventArgs> handler)
        {
            // The connection, authentication, traffic, request and session event pairs below all
            // attach to the session manager's own events.
            _model.SessionManager.ConnectionStatusEvent += handler;
        }

        public void UnsubscribeOnConnectionStatusUpdate(EventHandler<ConnectionStatusEventArgs> handler)
        {
            _model.SessionManager.ConnectionStatusEvent -= handler;
        }

        public void SubscribeOnTwoFactorAuthUpdate(EventHandler<TwoFactorAuthStateEventArgs> handler)
        {
            _model.SessionManager.TwoFactorAuthEvent += handler;
        }

        public void UnsubscribeOnTwoFactorAuthUpdate(EventHandler<TwoFactorAuthStateEventArgs> handler)
        {
            _model.SessionManager.TwoFactorAuthEvent -= handler;
        }

        public void SubscribeOnTrafficUpdate(EventHandler<TrafficUpdatedEventArgs> handler)
        {
            _model.SessionManager.TrafficUpdatedEvent += handler;
        }

        public void UnsubscribeOnTrafficUpdate(EventHandler<TrafficUpdatedEventArgs> handler)
        {
            _model.SessionManager.TrafficUpdatedEvent -= handler;
        }

        public void SubscribeOnRequestStatusUpdate(EventHandler<RequestStatusEventArgs> handler)
        {
            _model.SessionManager.RequestStatusEvent += handler;
        }

        public void UnsubscribeOnRequestStatusUpdate(EventHandler<RequestStatusEventArgs> handler)
        {
            _model.SessionManager.RequestStatusEvent -= handler;
        }

        public void SubscribeOnTradeSessionUpdate(EventHandler<SessionInfoEventArgs> handler)
        {
            _model.SessionManager.SessionInfoUpdatedEvent += handler;
        }

        public void UnsubscribeOnTradeSessionUpdate(EventHandler<SessionInfoEventArgs> handler)
        {
            _model.SessionManager.SessionInfoUpdatedEvent -= handler;
        }

        public void SubscribeOnFeedSessionUpdate(EventHandler<SessionInfoEventArgs> handler)
        {
            _model.SessionManager.FeedSessionEvent += handler;
        }

        public void UnsubscribeOnFeedSessionUpdate(EventHandler<SessionInfoEventArgs> handler)
        {
            _model.SessionManager.FeedSessionEvent -= handler;
        }

        public void SubscribeOnLogInNotification(EventHandler<LogInNotificationEventArgs> handler)
        {
            _model.SessionManager.LogInNotificationEvent += handler;
        }

        public void UnsubscribeOnLogInNotification(EventHandler<LogInNotificationEventArgs> handler)
        {
            _model.SessionManager.LogInNotificationEvent -= handler;
        }

        public void SubscribeOnLoginChanged(EventHandler<LoginChangedEventArgs> handler)
        {
            _model.SessionManager.LoginChangedEvent += handler;
        }

        public void UnsubscribeOnLoginChanged(EventHandler<LoginChangedEventArgs> handler)
        {
            _model.SessionManager.LoginChangedEvent -= handler;
        }

        public void SubscribeOnTradeServerInfoUpdate(EventHandler<TradeServerInfoEventArgs> handler)
        {
            _model.SessionManager.TradeServerInfoEvent += handler;
        }

        public void UnsubscribeOnTradeServerInfoUpdate(EventHandler<TradeServerInfoEventArgs> handler)
        {
            _model.SessionManager.TradeServerInfoEvent -= handler;
        }

        /// <summary>
        /// The first-login flag must be set before the model logs in, because the model receives
        /// this same LoginInfo object.
        /// </summary>
        public bool LogInRequest(LoginInfo login)
        {
            DefineIfLoginFirsTime(login);
            return _model.SessionLogIn(login);
        }

        /// <summary>
        /// Marks a login as first-time when the symbols config has no entry for that login and
        /// server name. A null login is left unchanged and passed on to the model.
        /// </summary>
        private void DefineIfLoginFirsTime(LoginInfo login)
        {
            if (login != null)
            {
                // The lookup is keyed by the login name and the login's ServerName.
                var symbols = Config.Instance.SymbolsConfig.GetSymbolsByAccountInfo(login.Login, login.ServerName);
                // Any non-null result, even an empty profile, counts as a previous login.
                login.IsLoginFirstTime = symbols == null;
            }
        }

        public bool LogOutRequest(bool isClearSymbols = true)
        {
            // isClearSymbols defaults to true and is passed unchanged to the model's logout.
            return _model.SessionLogOut(isClearSymbols);
        }

        public void GoOffline()
        {
            // Offline and two-factor responses go to the model itself rather than to the session
            // manager.
            _model.SessionOffline();
        }

        public void TwoFactorAuthClientResponse(string code)
        {
            _model.SessionTwoFactorAuthClientResponse(code);
        }

        public LoginInfo GetCurrentLogin()
        {
            return _model.SessionManager.GetCurrentLogin();
        }

        public void ResetCurrentLogin()
        {
            _model.SessionManager.ResetCurrentLoginParameters();
        }

        public TradeSessionInfo GetTradeSessionInfo()
        {
            return _model.SessionManager.TradeSession;
        }

        public TradeServerInfo GetTradeServerInfo()
        {
            return _model.SessionManager.TradeServerInfo;
        }

        /// <summary>
        /// The callback is held by the model, not here, so setting it through any interface view of
        /// the controller changes it for the whole model.
        /// </summary>
        public GetSolutionOnInvalidCertificateCallBackHandler GetSolutionOnInvalidCertificateCallBack { get { return _model.GetSolutionOnInvalidCertificateCallBack; } set { _model.GetSolutionOnInvalidCertificateCallBack = value; } }
        #endregion

        #region ISettings implementation

        public IEnumerable<string> GetPeriodicities()
        {
            // Enum.GetNames returns names ordered by underlying value, with the UNDEF placeholder
            // filtered out. For example, if BarPeriod held UNDEF, M1 and H1, the result would be
            // M1, H1. The comparison is by exact name.
            return Enum.GetNames(typeof(BarPeriod)).Where(p => p != "UNDEF");
        }

        public void ReloadSettings()
        {
            // Members here read Config.Instance on each call, so after a reload they reflect
            // whatever the reload put there.
            Config.Reload();
        }

        public void SaveConfig()
        {
            // Save failures are logged at debug level and swallowed, so callers such as the
            // Language setter carry on even when the file could not be written.
            try
            {
                Config.Save();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.Common, ex.ToString());
            }
        }

        public DefaultSettings DefaultSettings
        {
            // These values come from the mobile hub manager on each read;
            // SubscribeOnDefaultSettingsArrived attaches to its DefaultSettingsEvent.
            get { return _model.MobileHubManager.DefaultSettings; }
        }

        public bool IsDefaultSettingsArrived
        {
            get { return _model.MobileHubManager.IsDefaultSettingsArrived; }
        }

        public int MaxSymbolsCountInMarketWatch
        {
            get { return _model.MobileHubManager.MaxSymbolsCountInMarketWatch; }
        }

        public void SubscribeOnDefaultSettingsArrived(EventHandler<DefaultSettingsEventArgs> handler)
        {
            _model.MobileHubManager.DefaultSettingsEvent += handler;
        }

        public void UnsubscribeOnDefaultSettingsArrived(EventHandler<DefaultSettingsEventArgs> handler)
        {
            _model.MobileHubManager.DefaultSettingsEvent -= handler;
        }
        #endregion

        #region IStorages implementation

        public List<string> GetSymbolsList()
        {
            // ToList builds a new list of the stored names, so callers may add to or remove from
            // the result without changing the storage's item set.
            return _model.SymbolsDS.Items.ToList();
        }

        public List<Symbol> GetCachedSymbols()
        {
            // OfType keeps only values that are Symbol instances and skips nulls.
            return _model.SymbolsDS.Values.OfType<Symbol>().ToList();
        }

        public List<string> GetLastSymbolsList()
        {
            // Keeps names ending in the last-price suffix. GetTradingSymbolsList keeps the rest,
            // so every name falls into exactly one of the two lists.
            return _model.SymbolsDS.Items.Where(symbol => GetIsLastSymbol(symbol)).ToList();
        }

        public List<string> GetTradingSymbolsList()
        {
            return _model.SymbolsDS.Items.Where(symbol => !GetIsLastSymbol(symbol)).ToList();
        }

        public bool GetIsLastSymbol(string uniqueSymbolName)
        {
            // EndsWith(string) without a comparison argument uses the current culture, and a null
            // name throws. For example, "XAUUSD_L" gives true and "XAUUSD" gives false.
            return uniqueSymbolName.EndsWith(LastPriceSymbolSuffix);
        }
        #endregion

        #region ITradingData implementation

        public IEnumerable<FeedTick> GetTickHistory(string symbol, DateTime startPeriod, DateTime endPeriod)
        {
            return new FeedTick[] { GetLastTick(symbol) };
        }

        public IEnumerable<EasyBar> GetBarHistory(string symbol, DateTime startPeriod, int maxBars, string periodicity)
        {
            return new EasyBar[] { new EasyBar(DateTime.Now.Ticks, 0) };
        }

        /// <summary>
        /// Finds the symbol's history in the model's tick cache and converts its newest entry. It
        /// returns null for an unknown symbol, an empty history or any exception, and callers
        /// throughout the controller treat null as "no price yet".
        /// </summary>
        public FeedTick GetLastTick(string symbol)
        {
            try
            {
                var tickHistory = _model.HistoryTickItemsCache.HistoryItem(symbol);
                // A false TryGetLastValue means a history exists but holds no tick yet.
                if (tickHistory == null || !tickHistory.TryGetLastValue(out var easyTick))
                    return null;

                return GetFeedTickByEasyTick(symbol, easyTick);
            }
            catch { return null; }
        }

        /// <summary>
        /// Both outputs stay null unless TryGet2LastValues succeeds; an exception also leaves them
        /// null when it occurs before either is set.
        /// </summary>
        public void Get2LastTicks(string symbol, out FeedTick prevTick, out FeedTick lastTick)
        {
            // Out parameters must be assigned before any return; null is the answer on every early
            // exit.
            prevTick = null;
            lastTick = null;

            try
            {
                var tickHistory = _model.HistoryTickItemsCache.HistoryItem(symbol);
                if (tickHistory == null || !tickHistory.TryGet2LastValues(out var easyPrevTick, out var easyTick))
                    return;

                prevTick = GetFeedTickByEasyTick(symbol, easyPrevTick);
                lastTick = GetFeedTickByEasyTick(symbol, easyTick);
            }
            catch { }
        }

        public List<FeedTick> GetLastTicksSnapshot()
        {
            try
            {
                // Each snapshot pair is a symbol name and its tick, converted to a FeedTick. Any
                // failure during conversion replaces the whole result with an empty list, never a
                // partial one, because ToList runs inside the try.
                return _model.HistoryTickItemsCache.GetSnapshot().Select(pair => GetFeedTickByEasyTick(pair.Item1, pair.Item2)).ToList();
            }
            catch { return new List<FeedTick>(); }
        }

        /// <summary>
        /// Builds a two-level book, ask first then bid. A missing side keeps price 0 with
        /// IsValuePresent false, so consumers can tell "no quote" from a zero price; a missing
        /// volume defaults to 1. Example: Ask 1.1012 with no volume and Bid null give an ask level
        /// at 1.1012, present, volume 1, and a bid level at 0, absent, volume 1.
        /// </summary>
        private FeedTick GetFeedTickByEasyTick(string symbol, EasyTick let)
        {
            var feedLevel2 = new[] {
                new FeedLevel2() { Price = (decimal)(let.Ask ?? 0d), IsValuePresent = let.Ask != null, Type = PriceType.Ask, Volume = let.AskVolume ?? 1 },
                new FeedLevel2() { Price = (decimal)(let.Bid ?? 0d), IsValuePresent = let.Bid != null, Type = PriceType.Bid, Volume = let.BidVolume ?? 1 }
            };

            // The tick's time is a tick count, and new DateTime(long) rebuilds it with
            // DateTimeKind.Unspecified.
            return new FeedTick(symbol, new DateTime(let.Time), feedLevel2, let.TickType);
        }

        /// <summary>
        /// Returns the cached EasyTick as is, without conversion. An empty history, an unknown
        /// symbol or any exception all yield default.
        /// </summary>
        public EasyTick GetSnapshot(string symbol)
        {
            try
            {
                _model.HistoryTickItemsCache.HistoryItem(symbol).TryGetLastValue(out EasyTick et);
                return et;
            }
            catch { return default; }
        }

        /// <summary>
        /// Turns either form of a name into the last-price form: "ABC" becomes "ABC_L", and "ABC_L"
        /// stays as it is. With the check on, a result missing from the symbol storage becomes an
        /// empty string.
        /// </summary>
        public string GetLastSymbolName(string symbol, bool isCheckSymbolsList = true)
        {
            string convertedSymbol;
            if (GetIsLastSymbol(symbol))
                convertedSymbol = symbol;
            else
                convertedSymbol = symbol + LastPriceSymbolSuffix;

            if (isCheckSymbolsList && !_model.SymbolsDS.IsItemExist(convertedSymbol))
                return string.Empty;

            return convertedSymbol;
        }

        public string GetTradingSymbolName(string symbol, bool isCheckSymbolsList = true)
        {
            string convertedSymbol;
            // Cuts at the last occurrence of the suffix, so "ABC_L" becomes "ABC". A name without
            // the suffix is kept whole.
            if (GetIsLastSymbol(symbol))
                convertedSymbol = symbol.Substring(0, symbol.LastIndexOf(LastPriceSymbolSuffix, StringComparison.InvariantCulture));
            else
                convertedSymbol = symbol;

            // Same existence check as GetLastSymbolName; pass false to convert without consulting
            // the storage.
            if (isCheckSymbolsList && !_model.SymbolsDS.IsItemExist(convertedSymbol))
                return string.Empty;

            return convertedSymbol;
        }

        public IEnumerable<ITypeDataStorage> GetDataStorages()
        {
            // The storages come in a fixed order: symbols, currencies, servers, favourites. A new
            // array is built on every call.
            return new ITypeDataStorage[]
            {
                _model.SymbolsDS,
                _model.CurrenciesDS,
                _model.ServersDS,
                _model.FavoritesDS,
            };
        }

        public ServersDataStorage GetServersDataStorage()
        {
            return _model.ServersDS;
        }

        public FavoritesDataStorage GetFavoritesDataStorage()
        {
            return _model.FavoritesDS;
        }

        public SymbolsDataStorage GetSymbolsDataStorage()
        {
            return _model.SymbolsDS;
        }

        public CurrenciesDataStorage GetCurrenciesDataStorage()
        {
            return _model.CurrenciesDS;
        }

        public bool IsSymbolsDataStorageEmpty()
        {
            // A missing storage is treated the same as an empty one.
            return _model.SymbolsDS == null || _model.SymbolsDS.ItemsCount == 0;
        }

        /// <summary>
        /// Builds the symbol list for pickers. All symbols are taken, or only trade-enabled ones
        /// when checking, sorted by display name ignoring case. When the account has a symbol
        /// profile, visible symbols come first and hidden ones after, with one null entry between
        /// the two groups when both are non-empty, so callers must allow for a single null element.
        /// </summary>
        public IEnumerable<Symbol> GetTradedSymbolsCollection(bool isCheckTradeEnabled = true)
        {
            List<Symbol> visibleTradedSymbols = new List<Symbol>();
            List<Symbol> invisibleSymbols = new List<Symbol>();
            List<Symbol> tradedSymbols = new List<Symbol>();

            foreach (var symbolName in GetSymbolsList())
            {
                var resSymbol = GetSymbolsDataStorage().Get(symbolName, true);
                // When isCheckTradeEnabled is false, every resolved symbol is kept, whether or not
                // trading is enabled for it.
                if (resSymbol.IsTradeEnabled || !isCheckTradeEnabled)
                    tradedSymbols.Add(resSymbol);
            }
            // The sort key is the upper-invariant display name, so "eurusd" and "EURUSD" compare
            // equal. OrderBy is stable, so such ties keep their order from the storage.
            if (tradedSymbols.Count > 0)
                tradedSymbols = tradedSymbols.OrderBy(s => s.DisplayName.ToUpperInvariant()).ToList();

            try
            {
                // The profile is looked up by the current login and server address. With no login
                // both keys are null, and the symbols config decides what that returns.
                var currentLogin = GetCurrentLogin();
                var smbProfile = Config.Instance.SymbolsConfig.GetSymbolsByAccountInfo(
                    currentLogin?.Login, currentLogin?.Server?.Address);

                // Without a profile the sorted list is returned as is, with no separator.
                if (smbProfile != null)
                {
                    foreach (var smb in tradedSymbols)
                    {
                        // Profile entries may be keyed by unique name or by display name; the
                        // unique name is tried first.
                        var smbProf = smbProfile[smb.UniqueName] ?? smbProfile[smb.DisplayName];
                        // A symbol with no profile entry counts as invisible.
                        if (smbProf != null && smbProf.IsVisible)
                            visibleTradedSymbols.Add(smb);
                        else
                            invisibleSymbols.Add(smb);
                    }
                    // The separator is added only when both groups have members. Example: sorted
                    // A, B, C with only B visible gives B, null, A, C. If every symbol is visible,
                    // or none is, the plain sorted list is returned.
                    if (visibleTradedSymbols.Count > 0 && invisibleSymbols.Count > 0)
                    {
                        List<Symbol> list = new List<Symbol>();
                        list.AddRange(visibleTradedSymbols);
                        list.Add(null);
                        list.AddRange(invisibleSymbols);
                        tradedSymbols = list;
                    }
                }
            }
            catch (Exception exp)
            {
                // A failure in the profile step is logged, and the sorted list built so far is
                // returned, so callers still get symbols.
                LoggerClass.Instance.Debug(LogSource.SmbProfile, exp.ToString());
            }

            return tradedSymbols;
        }

        /// <summary>
        /// Collects the margin and profit currencies of trade-enabled symbols that the account's
        /// profile marks visible, keyed by currency name. Without a profile the result is empty;
        /// after an exception it holds whatever was added before the failure.
        /// </summary>
        public IDictionary<string, Currency> GetMarketWatchCurrenciesCollection()
        {
            Dictionary<string, Currency> currencies = new Dictionary<string, Currency>();
            List<Symbol> tradedSymbols = new List<Symbol>();
            try
            {
                foreach (var symbolName in GetSymbolsList())
                {
                    // Null results are skipped, and only trade-enabled symbols count toward the
                    // currency set.
                    var resSymbol = GetSymbolsDataStorage().Get(symbolName, false);
                    if (resSymbol != null && resSymbol.IsTradeEnabled)
                        tradedSymbols.Add(resSymbol);
                }

                var currentLogin = GetCurrentLogin();
                var smbProfile = Config.Instance.SymbolsConfig.GetSymbolsByAccountInfo(
                    currentLogin?.Login, currentLogin?.Server?.Address);

                if (smbProfile != null)
                {
                    foreach (var smb in tradedSymbols)
                    {
                        var smbProf = smbProfile[smb.UniqueName] ?? smbProfile[smb.DisplayName];
                        if (smbProf != null && smbProf.IsVisible)
                        {
                            // The key checks keep the first Currency object seen for each name.
                            // For example, EURUSD and EURGBP together add EUR only once.
                            if (!currencies.ContainsKey(smb.MarginCurrency))
                                currencies.Add(smb.MarginCurrency, smb.MarginCurrencyObj);
                            if (!currencies.ContainsKey(smb.ProfitCurrency))
                                currencies.Add(smb.ProfitCurrency, smb.ProfitCurrencyObj);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                LoggerClass.Instance.Debug(LogSource.SmbProfile, exp.ToString());
            }

            return currencies;
        }

        public HistoryCache<EasyTick> GetTickHistoryItemsCache()
        {
            // Returns the cache object that GetLastTick, Get2LastTicks and GetSnapshot read from.
            return _model.HistoryTickItemsCache;
        }
        #endregion

        #region ITrading implementation

        public void SubscribeOnAccountInfo(AccountInfoUpdatedHandler handler)
        {
            // Account, order, position and transaction events below attach to the model's trading
            // data object.
            _model.TradingData.AccountInfoUpdatedEvent += handler;
        }

        public void UnsubscribeOnAccountInfo(AccountInfoUpdatedHandler handler)
        {
            _model.TradingData.AccountInfoUpdatedEvent -= handler;
        }

        public void SubscribeOnOrdersUpdate(AccountOrdersUpdatedHandler handler)
        {
            _model.TradingData.AccountOrdersUpdatedEvent += handler;
        }

        public void UnsubscribeOnOrdersUpdate(AccountOrdersUpdatedHandler handler)
        {
            _model.TradingData.AccountOrdersUpdatedEvent -= handler;
        }

        public void SubscribeOnNetPositionsUpdate(AccountPositionsUpdatedHandler handler)
        {
            _model.TradingData.AccountPositionsUpdatedEvent += handler;
        }

        public void UnsubscribeOnNetPositionsUpdate(AccountPositionsUpdatedHandler handler)
        {
            _model.TradingData.AccountPositionsUpdatedEvent -= handler;
        }

        public void SubscribeOnNetPositionsReport(NetPositionsUpdatedHandler handler)
        {
            _model.TradingData.NetPositionsUpdatedEvent += handler;
        }

        public void UnsubscribeOnNetPositionsReport(NetPositionsUpdatedHandler handler)
        {
            _model.TradingData.NetPositionsUpdatedEvent -= handler;
        }

        public void SubscribeOnOrdersPropertiesChange(AccountOrderPropertiesChangedEventHandler handler)
        {
            _model.TradingData.AccountOrderPropertyChanged += handler;
        }

        public void UnsubscribeOnOrdersPropertiesChange(AccountOrderPropertiesChangedEventHandler handler)
        {
            _model.TradingData.AccountOrderPropertyChanged -= handler;
        }

        public void SubscribeOnMarginCall(MarginCallHandler handler)
        {
            _model.TradingData.MarginCallEvent += handler;
        }

        public void UnsubscribeOnMarginCall(MarginCallHandler handler)
        {
            _model.TradingData.MarginCallEvent -= handler;
        }

        public void SubscribeOnTradeTransactions(TradeTransactionsUpdatedHandler handler)
        {
            _model.TradingData.TradeTransactionsUpdatedEvent += handler;
        }

        public void SubscribeOnMassAddTradeTransactions(MassAddTradeTransactionsUpdatedHandler handler)
        {
            _model.TradingData.MassAddTradeTransactionsUpdatedEvent += handler;
        }

        public void SubscribeOnProgressGettingTradeTransactions(ProgressLoadingDataHandler handler)
        {
            _model.TradingData.ProgressGettingTradeTransactionsUpdatedEvent += handler;
        }

        public void UnsubscribeOnTradeTransactions(TradeTransactionsUpdatedHandler handler)
        {
            _model.TradingData.TradeTransactionsUpdatedEvent -= handler;
        }

        public void UnsubscribeOnMassAddTradeTransactions(MassAddTradeTransactionsUpdatedHandler handler)
        {
            _model.TradingData.MassAddTradeTransactionsUpdatedEvent -= handler;
        }

        public void UnsubscribeOnProgressGettingTradeTransactions(ProgressLoadingDataHandler handler)
        {
            _model.TradingData.ProgressGettingTradeTransactionsUpdatedEvent -= handler;
        }

        public void SubscribeOnStopHistoryUpdating(EventHandler handler)
        {
            _model.TradingData.StopHistoryUpdatingEvent += handler;
        }

        public void UnsubscribeOnStopHistoryUpdating(EventHandler handler)
        {
            _model.TradingData.StopHistoryUpdatingEvent -= handler;
        }

        public void SubscribeOnContingentOrderTriggerReports(ContingentOrderTriggerReportUpdatedHandler handler)
        {
            _model.TradingData.ContingentOrderTriggerReportUpdatedEvent += handler;
        }

        public void UnsubscribeOnContingentOrderTriggerReports(ContingentOrderTriggerReportUpdatedHandler handler)
        {
            _model.TradingData.ContingentOrderTriggerReportUpdatedEvent -= handler;
        }

        public void SubscribeOnMassContingentOrderTriggerReport(MassContingentOrderTriggerReportsHandler handler)
        {
            _model.TradingData.MassContingentOrderTriggerReportEvent += handler;
        }

        public void UnsubscribeOnMassContingentOrderTriggerReport(MassContingentOrderTriggerReportsHandler handler)
        {
            _model.TradingData.MassContingentOrderTriggerReportEvent -= handler;
        }

        public void SubscribeOnStopTriggerHistoryUpdatingEvent(EventHandler handler)
        {
            _model.TradingData.StopTriggerHistoryUpdatingEvent += handler;
        }

        public void UnsubscribeOnStopTriggerHistoryUpdatingEvent(EventHandler handler)
        {
            _model.TradingData.StopTriggerHistoryUpdatingEvent -= handler;
        }

        public void SubscribeOnAccountStateUpdate(AccountStateUpdatedHandler handler)
        {
            _model.TradingData.AccountStateUpdatedEvent += handler;
        }

        public void UnsubscribeOnAccountStateUpdate(AccountStateUpdatedHandler handler)
        {
            _model.TradingData.AccountStateUpdatedEvent -= handler;
        }

        public AccountInfo GetAccountInfo()
        {
            // Returns the trading data's current account object; IsCashAccountConnected relies on
            // this to tell cash accounts apart.
            return _model.TradingData.Account;
        }

        public IEnumerable<Order> GetOrders()
        {
            return _model.TradingData.AccountOrders;
        }

        public Order GetOrderData(long orderId)
        {
            return _model.TradingData.GetOrderData(orderId);
        }

        public bool HasOpositeNetPositionOfGreaterVolume(string symbolName, OrderSide side, decimal volume)
        {
            return _model.TradingData.HasOpositeNetPositionOfGreaterVolume(symbolName, side, volume);
        }

        public bool CheckIsSymbolCloseOnlyModeForNewOrder(NewOrderRequest newOrderRequest)
        {
            // Unpacks the request's fields into the overload below; a missing symbol becomes a
            // null name in the position check.
            return CheckIsSymbolCloseOnlyModeForNewOrder(newOrderRequest.Symbol?.UniqueName, newOrderRequest.Type, newOrderRequest.ImmediateOrCancel, newOrderRequest.Side, newOrderRequest.Volume);
        }

        /// <summary>
        /// Only Market, StopLimit and immediate-or-cancel Limit orders are checked against
        /// positions. For these, the result is the negation of HasOpositeNetPositionOfGreaterVolume
        /// for the symbol, side and amount. Every other type, including a Limit without IOC,
        /// returns true without looking at positions.
        /// </summary>
        public bool CheckIsSymbolCloseOnlyModeForNewOrder(string symbolName, OrderType type, bool isIoc, OrderSide side, decimal amount)
        {
            switch (type)
            {
                case OrderType.Market:
                case OrderType.StopLimit:
                    break;
                // The when guard sends a Limit without immediate-or-cancel to the default branch.
                case OrderType.Limit when isIoc:
                    break;
                default:
                    return true;
            }
            return !_model.TradingData.HasOpositeNetPositionOfGreaterVolume(symbolName, side, amount);
        }

        public IEnumerable<Order> GetCacheOrders()
        {
            return _model.TradingData.GetCacheOrders();
        }

        public IEnumerable<NetPosition> GetCacheNetPositions()
        {
            return _model.TradingData.GetCachePositions();
        }

        public ILockableObject GetLockRoot()
        {
            // The trading data object is itself returned as the lockable root handed to callers.
            return _model.TradingData;
        }

        public IDictionary<string, NetPosition> GetNetPositions()
        {
            return _model.TradingData.NetPositions;
        }

        public void UpdateCashBalanceCurrency(string currency)
        {
            _model.TradingData.UpdateCashBalanceCurrency(currency);
        }

        public AccountState GetAccountState()
        {
            return _model.TradingData.GetAccountState();
        }

        /// <summary>
        /// The attribute only makes callers get a compiler warning; the call still goes to trading
        /// data.
        /// </summary>
        [Obsolete("Use subscriptions on conversion rate updates instead")]
        public void GetAssetRates(IEnumerable<AssetRate> assets)
        {
            _model.TradingData.GetAssetRates(assets);
        }

        public IEnumerable<IAssetConversionRateSubscription> SubscribeOnAssetConversionRateUpdates(IEnumerable<AssetConversionRateSubscriptionRequest> requests)
        {
            // Conversion-rate subscriptions are created by trading data, and their objects are
            // returned to the caller. UnsubscribeOnConversionRateUpdates takes its tokens as plain
            // objects.
            return _model.TradingData.SubscribeOnAssetConversionRateUpdates(requests);
        }

        public IEnumerable<IProfitConversionRateSubscription> SubscribeOnProfitConversionRateUpdates(IEnumerable<ProfitConversionRateSubscriptionRequest> requests)
        {
            return _model.TradingData.SubscribeOnProfitConversionRateUpdates(requests);
        }

        public void UnsubscribeOnConversionRateUpdates(IEnumerable<object> subscriptionTokens)
        {
            _model.TradingData.UnsubscribeOnConversionRateUpdates(subscriptionTokens);
        }

        public void SubscribeOnPortfolioSymbolsUpdate(PortfolioSymbolsEventHandler handler)
        {
            _model.TradingData.PortfolioSymbolsUpdatedEvent += handler;
        }

        public void UnsubscribeOnPortfolioSymbolsUpdate(PortfolioSymbolsEventHandler handler)
        {
            _model.TradingData.PortfolioSymbolsUpdatedEvent -= handler;
        }

        public HashSet<string> GetPortfolioSymbols()
        {
            return _model.TradingData.GetPortfolioSymbols();
        }

        public IEnumerator<TradeTransaction> GetTradeTransactionsEnumerator(TimeDirection direction, DateTime? from, DateTime? to, bool skipCanceled, bool adjustTime = true)
        {
            // Transaction and trigger-report enumerators come from the dealing manager, and both
            // default adjustTime to true.
            return _model.DealingManager.GetTradeTransactionsEnumerator(direction, from, to, skipCanceled, adjustTime);
        }

        public IEnumerator<ContingentOrderTriggerReport> GetContingentOrderTriggerReportsEnumerator(TimeDirection direction, DateTime? from, DateTime? to, bool skipFailed, bool adjustTime = true)
        {
            return _model.DealingManager.GetContingentOrderTriggerReportsEnumerator(direction, from, to, skipFailed, adjustTime);
        }

        public void AddTnsSymbolToHaveTradeTransactionsUpdate(string uniqueSymbolName)
        {
            // The add and remove calls for trade-transaction updates are keyed by the symbol's
            // unique name. Removal also passes a flag telling whether updates are still wanted.
            _model.DealingManager.AddTnsSymbolToHaveTradeTransactionsUpdate(uniqueSymbolName);
        }

        public void RemoveTnsSymbolToHaveTradeTransactionsUpdate(string uniqueSymbolName, bool isStillNeedToHaveTradeTransactionUpdates)
        {
            _model.DealingManager.RemoveTnsSymbolToHaveTradeTransactionsUpdate(uniqueSymbolName, isStillNeedToHaveTradeTransactionUpdates);
        }

        public List<TradeTransaction> GetTradeTransactions(DateTime from, bool skipCanceled)
        {
            return _model.DealingManager.GetTradeTransactions(from, skipCanceled);
        }

        public void TradeTransactionsRequest(DateTime? from, DateTime? to, bool isSubscribeToNotifications, bool isSkipCancel)
        {
            // A new range replaces the rows of the old one.
            _model.TradingData.ClearTradeTransactions();
            _model.DealingManager.TradeTransactionsRequest(from, to, isSubscribeToNotifications, isSkipCancel);
        }

        public void SubscribeOnTradeTransactionsRequest(TradeTransactionsRequestEventHandler handler)
        {
            _model.DealingManager.TradeTransactionsRequestEvent += handler;
        }

        public void UnsubscribeOnTradeTransactionsRequest(TradeTransactionsRequestEventHandler handler)
        {
            _model.DealingManager.TradeTransactionsRequestEvent -= handler;
        }

        public void SubscribeOnTradeTransactionsRequestCancelled(EventHandler handler)
        {
            _model.DealingManager.TradeTransactionsRequestCancelledEvent += handler;
        }

        public void UnsubscribeOnTradeTransactionsRequestCancelled(EventHandler handler)
        {
            _model.DealingManager.TradeTransactionsRequestCancelledEvent -= handler;
        }

        public void ChangeSkipCanceledOrdersRequest(bool isSkipCancel)
        {
            // The range is loaded again only when the setting changes; its old rows go first.
            if (Config.Instance.ToolBox.History.Filter.SkipCanceledOrders != isSkipCancel)
                _model.TradingData.ClearTradeTransactions();
            // The dealing manager is told even when the setting is unchanged; only the clearing
            // depends on a change.
            _model.DealingManager.ChangeSkipCanceledOrdersRequest(isSkipCancel);
        }

        public void SubscribeOnSkipCanceledOrdersChanged(EventHandler handler)
        {
            _model.DealingManager.SkipCanceledOrdersChangedEvent += handler;
        }

        public void UnsubscribeOnSkipCanceledOrdersChanged(EventHandler handler)
        {
            _model.DealingManager.SkipCanceledOrdersChangedEvent -= handler;
        }

        public void DailyAccountSnapshotsRequest(DateTime? from, DateTime? to)
        {
            // Daily snapshots are requested from the dealing manager; progress and data events are
            // subscribed separately below.
            _model.DealingManager.DailyAccountSnapshotsRequest(from, to);
        }

        public void SubscribeOnDailyAccountSnapshots(DailyAccountSnapshotHanbler handler)
        {
            _model.DealingManager.DailyAccountSnapshotsEvent += handler;
        }

        public void UnsubscribeOnDailyAccountSnapshots(DailyAccountSnapshotHanbler handler)
        {
            _model.DealingManager.DailyAccountSnapshotsEvent -= handler;
        }

        public void SubscribeOnProgressGettingDailyAccountSnapshots(ProgressLoadingDataHandler handler)
        {
            _model.DealingManager.DailyAccountSnapshotsProgressEvent += handler;
        }

        public void UnsubscribeOnProgressGettingDailyAccountSnapshots(ProgressLoadingDataHandler handler)
        {
            _model.DealingManager.DailyAccountSnapshotsProgressEvent -= handler;
        }
        #endregion

        #region ITnsData implementation

        public void SplitsRequest(bool forceRefresh = false)
        {
            // forceRefresh is passed straight through; the controller adds no caching of splits,
            // dividends or merger data.
            _model.StockEventsManager.SplitsRequest(forceRefresh);
        }

        public Task<List<Split>> GetSplitsAsync()
        {
            return _model.StockEventsManager.GetSplitsAsync();
        }

        public void DividendsRequest(bool forceRefresh = false)
        {
            _model.StockEventsManager.DividendsRequest(forceRefresh);
        }

        public Task<List<Dividend>> GetDividendsAsync()
        {
            return _model.StockEventsManager.GetDividendsAsync();
        }

        public void SubscribeOnSplitEvent(SplitEventHandler handler)
        {
            _model.StockEventsManager.SplitEvent += handler;
        }

        public void UnsubscribeOnSplitEvent(SplitEventHandler handler)
        {
            _model.StockEventsManager.SplitEvent -= handler;
        }

        public void SubscribeOnSplitsEvent(SplitsEventHandler handler)
        {
            _model.StockEventsManager.SplitsEvent += handler;
        }

        public void UnsubscribeOnSplitsEvent(SplitsEventHandler handler)
        {
            _model.StockEventsManager.SplitsEvent -= handler;
        }

        public void SubscribeOnDividendsEvent(DividendsEventHandler handler)
        {
            _model.StockEventsManager.DividendsEvent += handler;
        }

        public void UnsubscribeOnDividendsEvent(DividendsEventHandler handler)
        {
            _model.StockEventsManager.DividendsEvent -= handler;
        }

        public void PortfolioSymbolsRequest()
        {
            // Portfolio symbols are requested from the dealing manager, whose
            // PortfolioSymbolsEvent is separate from the trading data's
            // PortfolioSymbolsUpdatedEvent used by GetPortfolioSymbols.
            _model.DealingManager.PortfolioSymbolsRequest();
        }

        public void SubscribeOnPortfolioSymbolsEvent(PortfolioSymbolsEventHandler handler)
        {
            _model.DealingManager.PortfolioSymbolsEvent += handler;
        }

        public void UnsubscribeOnPortfolioSymbolsEvent(PortfolioSymbolsEventHandler handler)
        {
            _model.DealingManager.PortfolioSymbolsEvent -= handler;
        }

        public void MergerAndAcquisitionsRequest(bool forceRefresh = false)
        {
            _model.StockEventsManager.MergerAndAcquisitionsRequest(forceRefresh);
        }

        public Task<List<MergerAndAcquisition>> GetMergerAndAcquisitionsAsync()
        {
            return _model.StockEventsManager.GetMergerAndAcquisitionsAsync();
        }

        public void SubscribeOnMergerAndAcquisitionsEvent(MergerAndAcquisitionsEventHandler handler)
        {
            _model.StockEventsManager.MergerAndAcquisitionsEvent += handler;
        }

        public void UnsubscribeOnMergerAndAcquisitionsEvent(MergerAndAcquisitionsEventHandler handler)
        {
            _model.StockEventsManager.MergerAndAcquisitionsEvent -= handler;
        }
        #endregion

        #region IFinancialData implementation

        public void UpcomingIposRequest()
        {
            // Each financial-data request returns nothing to the caller. The section pairs every
            // request with an event on the same financial data manager.
            _model.FinancialDataManager.GetUpcomingIpos();
        }

        public void SubscribeOnUpcomingIposEvent(IpoEventHandler handler)
        {
            _model.FinancialDataManager.UpcomingIpoEvent += handler;
        }

        public void UnsubscribeOnUpcomingIposEvent(IpoEventHandler handler)
        {
            _model.FinancialDataManager.UpcomingIpoEvent -= handler;
        }

        public void RecentIposRequest()
        {
            _model.FinancialDataManager.GetRecentIpos();
        }

        public void SubscribeOnRecentIposEvent(IpoEventHandler handler)
        {
            _model.FinancialDataManager.RecentIpoEvent += handler;
        }

        public void UnsubscribeOnRecentIposEvent(IpoEventHandler handler)
        {
            _model.FinancialDataManager.RecentIpoEvent -= handler;
        }

        public void UpcomingEarningsRequest()
        {
            _model.FinancialDataManager.GetUpcomingEarnings();
        }

        public void SubscribeOnUpcomingEarningsEvent(UpcomingEarningEventHandler handler)
        {
            _model.FinancialDataManager.UpcomingEarningEvent += handler;
        }

        public void UnsubscribeOnUpcomingEarningsEvent(UpcomingEarningEventHandler handler)
        {
            _model.FinancialDataManager.UpcomingEarningEvent -= handler;
        }

        public void RecentEarningsRequest()
        {
            _model.FinancialDataManager.GetRecentEarnings();
        }

        public void SubscribeOnRecentEarningsEvent(RecentEarningEventHandler handler)
        {
            _model.FinancialDataManager.RecentEarningEvent += handler;
        }

        public void UnsubscribeOnRecentEarningsEvent(RecentEarningEventHandler handler)
        {
            _model.FinancialDataManager.RecentEarningEvent -= handler;
        }

        public void UpcomingEarningsBySymbolRequest(string uniqueSymbolName)
        {
            // The by-symbol requests take the symbol's unique name and pass it unchanged to the
            // manager.
            _model.FinancialDataManager.GetUpcomingEarningsBySymbol(uniqueSymbolName);
        }

        public void SubscribeOnUpcomingEarningsBySymbolEvent(UpcomingEarningEventHandler handler)
        {
            _model.FinancialDataManager.UpcomingEarningBySymbolEvent += handler;
        }

        public void UnsubscribeOnUpcomingEarningsBySymbolEvent(UpcomingEarningEventHandler handler)
        {
            _model.FinancialDataManager.UpcomingEarningBySymbolEvent -= handler;
        }

        public void EarningsBySymbolRequest(string uniqueSymbolName)
        {
            _model.FinancialDataManager.GetEarningsBySymbol(uniqueSymbolName);
        }

        public void SubscribeOnEarningsBySymbolEvent(RecentEarningEventHandler handler)
        {
            _model.FinancialDataManager.EarningBySymbolEvent += handler;
        }

        public void UnsubscribeOnEarningsBySymbolEvent(RecentEarningEventHandler handler)
        {
            _model.FinancialDataManager.EarningBySymbolEvent -= handler;
        }

        public void BalanceSheetsBySymbolRequest(string uniqueSymbolName)
        {
            _model.FinancialDataManager.GetBalanceSheetsBySymbol(uniqueSymbolName);
        }

        public void SubscribeOnBalanceSheetsBySymbolEvent(BalanceSheetEventHandler handler)
        {
            _model.FinancialDataManager.BalanceSheetBySymbolEvent += handler;
        }

        public void UnsubscribeOnBalanceSheetsBySymbolEvent(BalanceSheetEventHandler handler)
        {
            _model.FinancialDataManager.BalanceSheetBySymbolEvent -= handler;
        }

        public void CashFlowsBySymbolRequest(string uniqueSymbolName)
        {
            _model.FinancialDataManager.GetCashFlowsBySymbol(uniqueSymbolName);
        }

        public void SubscribeOnCashFlowsBySymbolEvent(CashFlowEventHandler handler)
        {
            _model.FinancialDataManager.CashFlowBySymbolEvent += handler;
        }

        public void UnsubscribeOnCashFlowsBySymbolEvent(CashFlowEventHandler handler)
        {
            _model.FinancialDataManager.CashFlowBySymbolEvent -= handler;
        }

        public void FundOwnershipsBySymbolRequest(string uniqueSymbolName)
        {
            _model.FinancialDataManager.GetFundOwnershipsBySymbol(uniqueSymbolName);
        }

        public void SubscribeOnFundOwnershipsBySymbolEvent(FundOwnershipEventHandler handler)
        {
            _model.FinancialDataManager.FundOwnershipBySymbolEvent += handler;
        }

        public void UnsubscribeOnFundOwnershipsBySymbolEvent(FundOwnershipEventHandler handler)
        {
            _model.FinancialDataManager.FundOwnershipBySymbolEvent -= handler;
        }

        public void InsiderRostersBySymbolRequest(string uniqueSymbolName)
        {
            _model.FinancialDataManager.GetInsiderRostersBySymbol(uniqueSymbolName);
        }

        public void SubscribeOnInsiderRostersBySymbolEvent(InsiderRosterEventHandler handler)
        {
            _model.FinancialDataManager.InsiderRosterBySymbolEvent += handler;
        }

        public void UnsubscribeOnInsiderRostersBySymbolEvent(InsiderRosterEventHandler handler)
        {
            _model.FinancialDataManager.InsiderRosterBySymbolEvent -= handler;
        }

        public void InstitutionalOwnershipsBySymbolRequest(string uniqueSymbolName)
        {
            _model.FinancialDataManager.GetInstitutionalOwnershipsBySymbol(uniqueSymbolName);
        }

        public void SubscribeOnInstitutionalOwnershipsBySymbolEvent(InstitutionalOwnershipEventHandler handler)
        {
            _model.FinancialDataManager.InstitutionalOwnershipBySymbolEvent += handler;
        }

        public void UnsubscribeOnInstitutionalOwnershipsBySymbolEvent(InstitutionalOwnershipEventHandler handler)
        {
            _model.FinancialDataManager.InstitutionalOwnershipBySymbolEvent -= handler;
        }

        public void InsiderTransactionsBySymbolRequest(string uniqueSymbolName)
        {
            _model.FinancialDataManager.GetInsiderTransactionsBySymbol(uniqueSymbolName);
        }

        public void SubscribeOnInsiderTransactionsBySymbolEvent(InsiderTransactionEventHandler handler)
        {
            _model.FinancialDataManager.InsiderTransactionBySymbolEvent += handler;
        }

        public void UnsubscribeOnInsiderTransactionsBySymbolEvent(InsiderTransactionEventHandler handler)
        {
            _model.FinancialDataManager.InsiderTransactionBySymbolEvent -= handler;
        }

        public void InsiderSummariesBySymbolRequest(string uniqueSymbolName)
        {
            _model.FinancialDataManager.GetInsiderSummariesBySymbol(uniqueSymbolName);
        }

        public void SubscribeOnInsiderSummariesBySymbolEvent(InsiderSummaryEventHandler handler)
        {
            _model.FinancialDataManager.InsiderSummaryBySymbolEvent += handler;
        }

        public void UnsubscribeOnInsiderSummariesBySymbolEvent(InsiderSummaryEventHandler handler)
        {
            _model.FinancialDataManager.InsiderSummaryBySymbolEvent -= handler;
        }

        public void UpdateCurrentMarketWatchSymbolGroup(MarketWatchSymbolGroups currentGroup)
        {
            // The market watch group, symbol groups and sentiments belong to the mobile hub
            // manager; industries are served by the financial data manager.
            _model.MobileHubManager.UpdateCurrentMarketWatchSymbolGroup(currentGroup);
        }

        public void SubscribeOnSymbolGroupsEvent(SymbolGroupsEventHandler handler)
        {
            _model.MobileHubManager.SymbolGroupsEvent += handler;
        }

        public void UnsubscribeOnSymbolGroupsEvent(SymbolGroupsEventHandler handler)
        {
            _model.MobileHubManager.SymbolGroupsEvent -= handler;
        }

        public void SubscribeOnSymbolSentimentsEvent(EventHandler handler)
        {
            _model.MobileHubManager.SymbolSentimentsEvent += handler;
        }

        public void UnsubscribeOnSymbolSentimentsEvent(EventHandler handler)
        {
            _model.MobileHubManager.SymbolSentimentsEvent -= handler;
        }

        public void SubscribeOnSymbolIndustriesEvent(SymbolIndustriesEventHandler handler)
        {
            _model.FinancialDataManager.SymbolIndustriesEvent += handler;
        }

        public void UnsubscribeOnSymbolIndustriesEvent(SymbolIndustriesEventHandler handler)
        {
            _model.FinancialDataManager.SymbolIndustriesEvent -= handler;
        }
        #endregion

        #region ICryptoData implementation

        public void CryptoAssetsRequest(IEnumerable<string> assetNames)
        {
            // Asset names go straight to the crypto data manager; its CryptoAssetsEvent is
            // subscribed below.
            _model.CryptoDataManager.GetCryptoAssets(assetNames);
        }

        public void SubscribeOnCryptoAssetsEvent(CryptoAssetsEventHandler handler)
        {
            _model.CryptoDataManager.CryptoAssetsEvent += handler;
        }

        public void UnsubscribeOnCryptoAssetsEvent(CryptoAssetsEventHandler handler)
        {
            _model.CryptoDataManager.CryptoAssetsEvent -= handler;
        }
        #endregion

        #region IGuiControl implementation

        /// <summary>
        /// Raised only by the Language setter, after the culture has switched and the config has
        /// been saved.
        /// </summary>
        public event EventHandler LanguageChanged;

        /// <summary>
        /// The config's dictionary, keyed by language name; ChangeLanguage uses it to find the
        /// culture to apply.
        /// </summary>
        public Dictionary<string, LanguageItem> LanguageItems => Config.Instance.LanguageItems;

        public string Language
        {
            get
            {
                return Config.Instance.Language;
            }
            set
            {
                // A null value is ignored and raises nothing. Any other value, even the current
                // one, runs the full switch, save and notification.
                if (value == null)
                    return;
                // The culture is switched before saving and before handlers run, so subscribers
                // already read resources in the new language.
                ChangeLanguage(value);
                SaveConfig();

                LanguageChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        
        /// <summary>
        /// Stores the language and culture on the shared config and pushes the culture into the
        /// localizer. A language missing from LanguageItems still becomes the current language but
        /// falls back to the invariant culture.
        /// </summary>
        public static void ChangeLanguage(string language)
        {
            var config = Config.Instance;

            config.Language = language;

            if (config.LanguageItems.ContainsKey(language))
                config.CurrentCulture = CultureInfo.CreateSpecificCulture(config.LanguageItems[language].Culture);
            else
                config.CurrentCulture = CultureInfo.InvariantCulture;

            // Setting the localizer's culture makes localized resources resolve against the new
            // culture.
            LocalizeDictionary.Instance.Culture = config.CurrentCulture;
        }

        public event EventHandler VolumeInLotsChanged;
        private bool _isVolumeInLots;

        /// <summary>
        /// The getter always reflects the trading config; the setter raises VolumeInLotsChanged.
        /// ChangeLotQtyModeByUser sets it only after the config has been updated.
        /// </summary>
        public bool IsVolumeInLots
        {
            get
            {
                return Config.Instance.Trading.IsVolumeInLots;
            }
            set
            {
                _isVolumeInLots = value;

                VolumeInLotsChanged?.Invoke(this, new EventArgs());
            }
        }

        public void SubscribeOnVolumeInLotsChanged(EventHandler handler)
        {
            this.VolumeInLotsChanged += handler;
        }

        public void UnsubscribeOnVolumeInLotsChanged(EventHandler handler)
        {
            this.VolumeInLotsChanged -= handler;
        }

        /// <summary>
        /// Applies the user's choice through SetIsVolumeInLots, which also receives the
        /// cash-account state (null when no session is online). The change event is raised only
        /// when the requested mode differs from the previous config value.
        /// </summary>
        public void ChangeLotQtyModeByUser(bool isVolumeInLots)
        {
            bool oldMode = Config.Instance.Trading.IsVolumeInLots;
            var isCashAccount = IsCashAccountConnected();
            Config.Instance.Trading.SetIsVolumeInLots(isVolumeInLots, isCashAccount);

            if (oldMode != isVolumeInLots)
            {
                // Reads the mode back from config rather than using the argument, since
                // SetIsVolumeInLots decides the value that is actually stored.
                IsVolumeInLots = Config.Instance.Trading.IsVolumeInLots;
            }
        }

        public event EventHandler StopLevelTypeChanged;
        private StopLevelType _stopLevelType;

        /// <summary>
        /// The getter reads the trading config; the setter raises StopLevelTypeChanged on every
        /// assignment, even with an unchanged value.
        /// </summary>
        public StopLevelType StopLevelType
        {
            get
            {
                return Config.Instance.Trading.StopLevelType;
            }
            set
            {
                _stopLevelType = value;

                StopLevelTypeChanged?.Invoke(this, new EventArgs());
            }
        }

        public void SubscribeOnStopLevelTypeChanged(EventHandler handler)
        {
            this.StopLevelTypeChanged += handler;
        }

        public void UnsubscribeOnStopLevelTypeChanged(EventHandler handler)
        {
            this.StopLevelTypeChanged -= handler;
        }

        public event EventHandler ProfitLossDisplayModeChanged;

        public void SubscribeOnProfitLossDisplayModeChanged(EventHandler handler)
        {
            this.ProfitLossDisplayModeChanged += handler;
        }

        public void UnsubscribeOnProfitLossDisplayModeChanged(EventHandler handler)
        {
            this.ProfitLossDisplayModeChanged -= handler;
        }

        public void UpdateProfitLossDisplayMode(ProfitLossDisplayMode newMode)
        {
            ProfitLossDisplayModeChanged?.Invoke(this, new EventArgs());
        }



        public event EventHandler HistogramOptionsChanged;

        public void UpdateHistogramOptions(HistogramTypes histogramType, HistogramAlignments histogramAlignment)
        {
            HistogramOptionsChanged?.Invoke(this, new EventArgs());
        }

        public void SubscribeOnHistogramOptionsChanged(EventHandler handler)
        {
            HistogramOptionsChanged += handler;
        }

        public void UnsubscribeOnHistogramOptionsChanged(EventHandler handler)
        {
            HistogramOptionsChanged -= handler;
        }

        public event EventHandler SlippageTypeChanged;
        private SlippageType _slippageType;

        public event EventHandler<SlippageControlProfileEventArgs> SlippageControlProfileChanged;

        /// <summary>
        /// Same pattern as StopLevelType: the getter reads the trading config, and each assignment
        /// raises SlippageTypeChanged.
        /// </summary>
        public SlippageType SlippageType
        {
            get
            {
                return Config.Instance.Trading.SlippageType;
            }
            set
            {
                _slippageType = value;

                SlippageTypeChanged?.Invoke(this, new EventArgs());
            }
        }

        public void SubscribeOnSlippageTypeChanged(EventHandler handler)
        {
            this.SlippageTypeChanged += handler;
        }

        public void UnsubscribeOnSlippageTypeChanged(EventHandler handler)
        {
            this.SlippageTypeChanged -= handler;
        }

        /// <summary>
        /// Wraps the profile in a new SlippageControlProfile and stores it in config for the
        /// symbol. It then notifies with the symbol's unique name (null for a null symbol) and that
        /// same stored profile.
        /// </summary>
        public void UpdateSlippageControlProfile(Symbol symbol, ISlippageControlProfile profile)
        {
            var newProfile = new SlippageControlProfile(profile);
            Config.StoreSlippageControlProfile(symbol, newProfile);
            var args = new SlippageControlProfileEventArgs(symbol?.UniqueName, newProfile);

            SlippageControlProfileChanged?.Invoke(this, args);
        }

        public void SubscribeOnSlippageControlProfileChanged(EventHandler<SlippageControlProfileEventArgs> handler)
        {
            SlippageControlProfileChanged += handler;
        }

        public void UnsubscribeOnSlippageControlProfileChanged(EventHandler<SlippageControlProfileEventArgs> handler)
        {
            SlippageControlProfileChanged -= handler;
        }

        public event EventHandler<DefaultVolumesEventArgs> DefaultVolumesChanged;

        /// <summary>
        /// Converts the quantity to lots with the symbol's own conversion before storing, so config
        /// holds lots. For instance, if VolumeToLots divides by a lot size of 1000, a quantity of
        /// 2500 is stored and announced as 2.5.
        /// </summary>
        public void UpdateDefaultVolumes(Symbol symbol, decimal newVolumeInQty)
        {
            // A null symbol throws here, before anything is stored or announced.
            decimal volumeInLots = symbol.VolumeToLots(newVolumeInQty);

            Config.StoreTradedVolumeInArray(symbol, volumeInLots);

            DefaultVolumesChanged?.Invoke(this, new DefaultVolumesEventArgs(symbol?.UniqueName, volumeInLots));
        }

        public void SubscribeOnDefaultVolumesChanged(EventHandler<DefaultVolumesEventArgs> handler)
        {
            DefaultVolumesChanged += handler;
        }

        public void UnsubscribeOnDefaultVolumesChanged(EventHandler<DefaultVolumesEventArgs> handler)
        {
            DefaultVolumesChanged -= handler;
        }

        public event EventHandler<SymbolProfileEventArgs> OctSettingsChanging;

        /// <summary>
        /// Raises Changing and then Changed with the same args object. Its properties are settable,
        /// so a Changing handler can alter what Changed handlers receive.
        /// </summary>
        public void UpdateOctSettings(ISymbolProfile smbProfile, bool isApplyToAll = false)
        {
            var eventArgs = new SymbolProfileEventArgs() { SymbolProfile = smbProfile, IsApplyToAll = isApplyToAll };
            OctSettingsChanging?.Invoke(this, eventArgs);
            OctSettingsChanged?.Invoke(this, eventArgs);
        }

        public void SubscribeOnOctSettingsChanging(EventHandler<SymbolProfileEventArgs> handler)
        {
            this.OctSettingsChanging += handler;
        }

        public void UnsubscribeOnOctSettingsChanging(EventHandler<SymbolProfileEventArgs> handler)
        {
            this.OctSettingsChanging -= handler;
        }

        public event EventHandler<SymbolProfileEventArgs> OctSettingsChanged;

        public void SubscribeOnOctSettingsChanged(EventHandler<SymbolProfileEventArgs> handler)
        {
            this.OctSettingsChanged += handler;
        }

        public void UnsubscribeOnOctSettingsChanged(EventHandler<SymbolProfileEventArgs> handler)
        {
            this.OctSettingsChanged -= handler;
        }

        /// <summary>
        /// Returns the profile entry for the symbol under the current account. The result is null
        /// when no one is logged in, no profile exists, or neither the unique nor the display name
        /// matches.
        /// </summary>
        public ISymbolProfile GetSymbolProfileBySymbolName(Symbol symbol)
        {
            var login = GetCurrentLogin();
            if (login == null)
                return null;
            var smbProfile = Config.Instance.SymbolsConfig.GetSymbolsByAccountInfo(login.Login, login.Server.Address);
            // try to find by unique name and then by display name
            var smbProfileForSmb = smbProfile?[symbol?.UniqueName] ?? smbProfile?[symbol?.DisplayName];

            return smbProfileForSmb;
        }

        public event EventHandler<SymbolProfileEventArgs> HeatMapSettingsChanged;

        public void SubscribeOnHeatMapSettingsChanged(EventHandler<SymbolProfileEventArgs> handler)
        {
            this.HeatMapSettingsChanged += handler;
        }

        public void UnsubscribeOnHeatMapSettingsChanged(EventHandler<SymbolProfileEventArgs> handler)
        {
            this.HeatMapSettingsChanged -= handler;
        }

        /// <summary>
        /// Unlike OCT settings, heat map settings raise a single event with the profile and the
        /// apply-to-all flag.
        /// </summary>
        public void UpdateHeatMapSettings(ISymbolProfile smbProfile, bool isApplyToAll = false)
        {
            var eventArgs = new SymbolProfileEventArgs() { SymbolProfile = smbProfile, IsApplyToAll = isApplyToAll };
            HeatMapSettingsChanged?.Invoke(this, eventArgs);
        }

        public event EventHandler ProxyEnabledChanged;

        /// <summary>
        /// The config is written, and subscribers notified, only when the flag actually changes.
        /// </summary>
        public void UpdateProxyEnabled(bool isProxyEnabled)
        {
            if (Config.Instance.Connection.IsProxyEnabled != isProxyEnabled)
            {
                Config.Instance.Connection.IsProxyEnabled = isProxyEnabled;
                ProxyEnabledChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SubscribeOnProxyEnabledChanged(EventHandler handler)
        {
            ProxyEnabledChanged += handler;
        }

        public void UnsubscribeOnProxyEnabledChanged(EventHandler handler)
        {
            ProxyEnabledChanged -= handler;
        }

        public event EventHandler TnSSettingsChanged;

        public void UpdateTnSSettings(TnsHistogramMode tnsHistogramMode, int maxTradesCount, bool showAsset2Volume)
        {
            TnSSettingsChanged?.Invoke(this, new EventArgs());
        }

        public void SubscribeOnTnSSettingsChanged(EventHandler handler)
        {
            TnSSettingsChanged += handler;
        }

        public void UnsubscribeOnTnSSettingsChanged(EventHandler handler)
        {
            TnSSettingsChanged -= handler;
        }

        public event EventHandler AssetLogosChanged;

        /// <summary>
        /// Nothing is stored; the method only notifies subscribers of AssetLogosChanged.
        /// </summary>
        public void RaiseAssetLogosChanged()
        {
            AssetLogosChanged?.Invoke(this, new EventArgs());
        }

        public void SubscribeOnAssetLogosChanged(EventHandler handler)
        {
            AssetLogosChanged += handler;
        }

        public void UnsubscribeOnAssetLogosChanged(EventHandler handler)
        {
            AssetLogosChanged -= handler;
        }

        public event EventHandler AssetLogosVisibilityChanged;
        private bool _showAssetIcons;

        /// <summary>
        /// The getter reads the miscellaneous config; each assignment raises
        /// AssetLogosVisibilityChanged, whether or not the value changed.
        /// </summary>
        public bool ShowAssetIcons
        {
            get
            {
                return Config.Instance.MiscellaneousConfig.ShowAssetIcons;
            }
            set
            {
                _showAssetIcons = value;

                AssetLogosVisibilityChanged?.Invoke(this, new EventArgs());
            }
        }

        public void SubscribeOnAssetLogosVisibilityChanged(EventHandler handler)
        {
            this.AssetLogosVisibilityChanged += handler;
        }

        public void UnsubscribeOnAssetLogosVisibilityChanged(EventHandler handler)
        {
            this.AssetLogosVisibilityChanged -= handler;
        }

        public event EventHandler StocksAsset2LogosVisibilityChanged;
        private bool _showStocksAsset2Icons;

        /// <summary>
        /// Same pattern for stock second-asset icons: the config supplies the value, and every
        /// assignment raises the event.
        /// </summary>
        public bool ShowStocksAsset2Icons
        {
            get
            {
                return Config.Instance.MiscellaneousConfig.ShowStocksAsset2Icons;
            }
            set
            {
                _showStocksAsset2Icons = value;

                StocksAsset2LogosVisibilityChanged?.Invoke(this, new EventArgs());
            }
        }

        public void SubscribeOnStocksAsset2LogosVisibilityChanged(EventHandler handler)
        {
            this.StocksAsset2LogosVisibilityChanged += handler;
        }

        public void UnsubscribeOnStocksAsset2LogosVisibilityChanged(EventHandler handler)
        {
            this.StocksAsset2LogosVisibilityChanged -= handler;
        }

        public event EventHandler CountryFlagsChanged;

        public void RaiseCountryFlagsChanged()
        {
            CountryFlagsChanged?.Invoke(this, new EventArgs());
        }

        public void SubscribeOnCountryFlagsChanged(EventHandler handler)
        {
            CountryFlagsChanged += handler;
        }

        public void UnsubscribeOnCountryFlagsChanged(EventHandler handler)
        {
            CountryFlagsChanged -= handler;
        }

        public event EventHandler CountryFlagsVisibilityChanged;
        private bool _showCountryFlags;

        /// <summary>
        /// Country flag visibility works the same way: the getter reads config, and each set raises
        /// CountryFlagsVisibilityChanged.
        /// </summary>
        public bool ShowCountryFlags
        {
            get
            {
                return Config.Instance.MiscellaneousConfig.ShowCountryFlags;
            }
            set
            {
                _showCountryFlags = value;

                CountryFlagsVisibilityChanged?.Invoke(this, new EventArgs());
            }
        }

        public void SubscribeOnCountryFlagsVisibilityChanged(EventHandler handler)
        {
            this.CountryFlagsVisibilityChanged += handler;
        }

        public void UnsubscribeOnCountryFlagsVisibilityChanged(EventHandler handler)
        {
            this.CountryFlagsVisibilityChanged -= handler;
        }

        public event EventHandler FdsFilterChanged;

        /// <summary>
        /// Raise-only notification; no filter state is kept by the controller.
        /// </summary>
        public void FdsFilterUpdate()
        {
            FdsFilterChanged?.Invoke(this, new EventArgs());
        }

        public void SubscribeOnFdsFilterChanged(EventHandler handler)
        {
            this.FdsFilterChanged += handler;
        }

        public void UnsubscribeOnFdsFilterChanged(EventHandler handler)
        {
            this.FdsFilterChanged -= handler;
        }

        public event EventHandler<SymbolNamesEventArgs> MarketWatchChanged;

        /// <summary>
        /// The caller's list goes into the event args by reference, so handlers see the same list
        /// object the caller holds.
        /// </summary>
        public void MarketWatchUpdate(List<string> symbolNames)
        {
            MarketWatchChanged?.Invoke(this, new SymbolNamesEventArgs() { SymbolNames = symbolNames });
        }

        public void SubscribeOnMarketWatchChanged(EventHandler<SymbolNamesEventArgs> handler)
        {
            MarketWatchChanged += handler;
        }

        public void UnsubscribeOnMarketWatchChanged(EventHandler<SymbolNamesEventArgs> handler)
        {
            MarketWatchChanged -= handler;
        }

        public event EventHandler CustomTimeZoneChanged;

        /// <summary>
        /// The trade time kind is resolved in config on every call. The custom zone name is
        /// written, and CustomTimeZoneChanged raised, only when the kind is custom and the name
        /// differs, so switching to a non-custom kind raises nothing here.
        /// </summary>
        public void UpdateTradeTimeKind(TradeTimeKind tradeTimeKind, string timeZoneDisplayName)
        {
            Config.Instance.Trading.ResolveTradeTimeKind(tradeTimeKind, false);
            if (tradeTimeKind == TradeTimeKind.custom && Config.Instance.Trading.TimeZoneDisplayName != timeZoneDisplayName)
            {
                Config.Instance.Trading.TimeZoneDisplayName = timeZoneDisplayName;
                CustomTimeZoneChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SubscribeOnCustomTimeZoneChanged(EventHandler handler)
        {
            CustomTimeZoneChanged += handler;
        }

        public void UnsubscribeOnCustomTimeZoneChanged(EventHandler handler)
        {
            CustomTimeZoneChanged -= handler;
        }

        public event EventHandler ClockItemsVisibilityChanged;

        public void UpdateClockItemsVisibility(List<string> hiddenCities)
        {
            // SequenceEqual compares element by element in order, so the same cities in a
            // different order count as a change. A null argument throws ArgumentNullException.
            if (!Config.Instance.ClockPanelConfig.HiddenCities.SequenceEqual(hiddenCities))
            {
                // The caller's list instance becomes the stored value.
                Config.Instance.ClockPanelConfig.HiddenCities = hiddenCities;
                ClockItemsVisibilityChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SubscribeOnClockItemsVisibilityChanged(EventHandler handler)
        {
            ClockItemsVisibilityChanged += handler;
        }

        public void UnsubscribeOnClockItemsVisibilityChanged(EventHandler handler)
        {
            ClockItemsVisibilityChanged -= handler;
        }

        public event EventHandler OneClickTradingModeChanged;

        public void UpdateOneClickTradingMode(OneClickTradingModes mode)
        {
            // Compares against the static Config.OneClickTrading and updates through
            // Config.UpdateOneClickTradingMode, raising the event only on change.
            if (Config.OneClickTrading != mode)
            {
                Config.UpdateOneClickTradingMode(mode);
                OneClickTradingModeChanged?.Invoke(this, new EventArgs());
            }
        }

        public void SubscribeOnOneClickTradingModeChanged(EventHandler handler)
        {
            OneClickTradingModeChanged += handler;
        }

        public void UnsubscribeOnOneClickTradingModeChanged(EventHandler handler)
        {
            OneClickTradingModeChanged -= handler;
        }


        public event EventHandler<EnabledEventArgs> BasicModeChanged;

        /// <summary>
        /// Returns true only when the mode actually changed and the event was raised, so callers
        /// can skip follow-up work otherwise.
        /// </summary>
        public bool BasicModeUpdate(bool isBasicMode)
        {
            if (Config.Instance.MiscellaneousConfig.IsBasicMode != isBasicMode)
            {
                Config.Instance.MiscellaneousConfig.IsBasicMode = isBasicMode;
                BasicModeChanged?.Invoke(this, new EnabledEventArgs { IsEnabled = isBasicMode });
                return true;
            }
            return false;
        }

        public void SubscribeOnBasicModeChanged(EventHandler<EnabledEventArgs> handler)
        {
            BasicModeChanged += handler;
        }

        public void UnsubscribeOnBasicModeChanged(EventHandler<EnabledEventArgs> handler)
        {
            BasicModeChanged -= handler;
        }

        /// <summary>
        /// Raises no event of its own. A changed display mode triggers a new symbols request, the
        /// same call SymbolsRequest makes.
        /// </summary>
        public void UpdateSymbolDisplayNameMode(SymbolDisplayNameMode mode)
        {
            if (Config.Instance.MiscellaneousConfig.SymbolDisplayNameMode != mode)
            {
                Config.Instance.MiscellaneousConfig.SymbolDisplayNameMode = mode;
                _model.FeedingManager.SymbolsRequest(false);
            }
        }

        public event EventHandler<EnabledEventArgs> ShowMyLimitOrdersInL2Changed;

        public void UpdateShowMyLimitOrdersInL2(bool isShowMyLimitOrdersInL2)
        {
            // Written and announced only on change; the event args carry the new flag value.
            if (Config.Instance.Trading.IsShowMyLimitOrdersInL2 != isShowMyLimitOrdersInL2)
            {
                Config.Instance.Trading.IsShowMyLimitOrdersInL2 = isShowMyLimitOrdersInL2;
                ShowMyLimitOrdersInL2Changed?.Invoke(this, new EnabledEventArgs { IsEnabled = isShowMyLimitOrdersInL2 });
            }
        }

        public void SubscribeOnShowMyLimitOrdersInL2Changed(EventHandler<EnabledEventArgs> handler)
        {
            ShowMyLimitOrdersInL2Changed += handler;
        }

        public void UnsubscribeOnShowMyLimitOrdersInL2Changed(EventHandler<EnabledEventArgs> handler)
        {
            ShowMyLimitOrdersInL2Changed -= handler;
        }

        public event EventHandler<EnabledEventArgs> ShowVolumesOfMyLimitOrdersInL2Changed;

        public void UpdateShowVolumesOfMyLimitOrdersInL2(bool isShowVolumesOfMyLimitOrdersInL2)
        {
            // Same change-only rule as showing limit orders, for their volumes.
            if (Config.Instance.Trading.IsShowVolumesOfMyLimitOrdersInL2 != isShowVolumesOfMyLimitOrdersInL2)
            {
                Config.Instance.Trading.IsShowVolumesOfMyLimitOrdersInL2 = isShowVolumesOfMyLimitOrdersInL2;
                ShowVolumesOfMyLimitOrdersInL2Changed?.Invoke(this, new EnabledEventArgs { IsEnabled = isShowVolumesOfMyLimitOrdersInL2 });
            }
        }

        public void SubscribeOnShowVolumesOfMyLimitOrdersInL2Changed(EventHandler<EnabledEventArgs> handler)
        {
            ShowVolumesOfMyLimitOrdersInL2Changed += handler;
        }

        public void UnsubscribeOnShowVolumesOfMyLimitOrdersInL2Changed(EventHandler<EnabledEventArgs> handler)
        {
            ShowVolumesOfMyLimitOrdersInL2Changed -= handler;
        }

        public event EventHandler LocalAlertNotificationEnablingChanged;

        /// <summary>
        /// Raise-only notification with empty args; no alert state is stored here.
        /// </summary>
        public void UpdateLocalAlertNotificationEnabling()
        {
            LocalAlertNotificationEnablingChanged?.Invoke(this, new EventArgs());
        }

        public void SubscribeOnLocalAlertNotificationEnablingChanged(EventHandler handler)
        {
            LocalAlertNotificationEnablingChanged += handler;
        }

        public void UnsubscribeOnLocalAlertNotificationEnablingChanged(EventHandler handler)
        {
            LocalAlertNotificationEnablingChanged -= handler;
        }

        /// <summary>
        /// Private, so handlers can attach only through the subscribe and unsubscribe methods
        /// below. It is raised only when the algo alerts flag in config actually changes.
        /// </summary>
        private event EventHandler<EnabledEventArgs> AlgoAlertsStateChanged;

        public void UpdateAlgoAlertsState(bool isAlgoServerAlertsEnabled)
        {
            if (Config.Instance.AlgoConfig.IsAlgoAlertsEnabled != isAlgoServerAlertsEnabled)
            {
                Config.Instance.AlgoConfig.IsAlgoAlertsEnabled = isAlgoServerAlertsEnabled;
                AlgoAlertsStateChanged?.Invoke(this, new EnabledEventArgs { IsEnabled = isAlgoServerAlertsEnabled });
            }
        }

        public void SubscribeOnAlgoAlertsStateChanged(EventHandler<EnabledEventArgs> handler)
        {
            AlgoAlertsStateChanged += handler;
        }

        public void UnsubscribeOnAlgoAlertsStateChanged(EventHandler<EnabledEventArgs> handler)
        {
            AlgoAlertsStateChanged -= handler;
        }

        /// <summary>
        /// Private raise-only event; UpdateAlgoAlertsNotifications fires it with EventArgs.Empty on
        /// every call.
        /// </summary>
        private event EventHandler AlgoAlertsNotificationsChanged;

        public void UpdateAlgoAlertsNotifications()
        {
            AlgoAlertsNotificationsChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SubscribeOnAlgoAlertsNotificationsChanged(EventHandler handler)
        {
            AlgoAlertsNotificationsChanged += handler;
        }

        public void UnsubscribeOnAlgoAlertsNotificationsChanged(EventHandler handler)
        {
            AlgoAlertsNotificationsChanged -= handler;
        }

        public event EventHandler ThemeChanging;

        /// <summary>
        /// Set new theme
        /// </summary>
        /// <param name="newThemeName"></param>
        /// <returns>Returns true if theme was successfully changed.</returns>
        public bool SetNewTheme(string newThemeName)
        {
            // The name is read back after assignment, so the comparison reflects what the theme
            // config actually holds. Setting the current name again returns false and raises
            // nothing.
            var previousThemeName = Config.Instance.ThemeConfig.CurrentThemeName;
            Config.Instance.ThemeConfig.CurrentThemeName = newThemeName;
            if (previousThemeName != Config.Instance.ThemeConfig.CurrentThemeName)
            {
                ThemeChanging?.Invoke(this, new EventArgs());
                return true;
            }

            return false;
        }

        public void SubscribeOnThemeChanging(EventHandler handler)
        {
            ThemeChanging += handler;
        }

        public void UnsubscribeOnThemeChanging(EventHandler handler)
        {
            ThemeChanging -= handler;
        }

        #endregion

        #region IAlert implementation

        public void StockChartClosed(string chartName)
        {
            // Closing a chart removes its indicator alerts from the local alert manager, matched
            // by chart name.
            _model.AlertManager.RemoveChartIndicatorAlertsByChartName(chartName);
        }

        public void ChartIndicatorClosed(string indicatorGuid)
        {
            _model.AlertManager.RemoveChartIndicatorAlertsByIndicatorGuid(indicatorGuid);
        }

        public event EventHandler ChartPeriodChangedEvent;

        public void ChartPeriodChanged(string chartName, string chartTitle)
        {
            // Alert titles are updated before ChartPeriodChangedEvent fires, so handlers run after
            // the rename.
            _model.AlertManager.UpdateChartIndicatorAlertsTitle(chartName, chartTitle);
            ChartPeriodChangedEvent?.Invoke(this, new EventArgs());
        }

        public void SubscribeOnChartPeriodChanged(EventHandler handler)
        {
            ChartPeriodChangedEvent += handler;
        }

        public void UnsubscribeOnChartPeriodChanged(EventHandler handler)
        {
            ChartPeriodChangedEvent -= handler;
        }

        public void UpdateChartIndicatorGuids(string chartName, IReadOnlyDictionary<string, string> oldToNewGuidMapping)
        {
            // The old-to-new GUID map is passed unchanged so the alert manager can rekey alerts
            // for that chart.
            _model.AlertManager.UpdateChartIndicatorGuids(chartName, oldToNewGuidMapping);
        }

        public void IndicatorLineWindowIdChanged(ChartIndicatorWindowIdEventArgs e)
        {
            _model.AlertManager.IndicatorLineWindowIdChanged(e);
        }

        public void RemoveObsoleteIndicatorAlertsByProfileName(string profileName, List<AlertIndicatorChartItem> indicatorCharts)
        {
            _model.AlertManager.RemoveObsoleteIndicatorAlertsByProfileName(profileName, indicatorCharts);
        }

        public event EventHandler<Level2DepthEventArgs> Level2DepthChanged;

        public void Level2DepthUpdate(int depth)
        {
            // Raised with the given depth on every call, even when it has not changed.
            Level2DepthChanged?.Invoke(this, new Level2DepthEventArgs { Level2Depth = depth });
        }

        public void SubscribeOnLevel2DepthChanged(EventHandler<Level2DepthEventArgs> handler)
        {
            Level2DepthChanged += handler;
        }

        public void UnsubscribeOnLevel2DepthChanged(EventHandler<Level2DepthEventArgs> handler)
        {
            Level2DepthChanged -= handler;
        }

        public event EventHandler HeatMapColoringModeChanged;

        public void ChangeHeatMapColoringMode(HeatMapColoringMode coloringMode)
        {
            // Config is written, and subscribers told, only on an actual change of coloring mode.
            if (Config.Instance.Trading.HeatMapColoringMode != coloringMode)
            {
                Config.Instance.Trading.HeatMapColoringMode = coloringMode;
                HeatMapColoringModeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SubscribeOnHeatMapColoringModeChanged(EventHandler handler)
        {
            HeatMapColoringModeChanged += handler;
        }

        public void UnsubscribeOnHeatMapColoringModeChanged(EventHandler handler)
        {
            HeatMapColoringModeChanged -= handler;
        }
        #endregion

        #region IBot implementation

        public DemoServerFundingStatus GetDemoServerFundingStatus(string serverAddress)
        {
            // Funding status is looked up by server address in the demo account funding manager;
            // its ServersUpdated event is subscribed below.
            return _model.DemoAccountFundingManager.GetServerStatus(serverAddress);
        }

        public void SubscribeOnDemoServerFundingStatusUpdated(EventHandler handler)
        {
            _model.DemoAccountFundingManager.ServersUpdated += handler;
        }

        public void UnsubscribeOnDemoServerFundingStatusUpdated(EventHandler handler)
        {
            _model.DemoAccountFundingManager.ServersUpdated -= handler;
        }
        #endregion

        #region IFeeding implementation

        public long RequestBarsHistory(string symbol, PriceType pType, BarPeriod period, DateTime fromDate, DateTime toDate, ProcessFeedingDataDeleagate callBackDelegate)
        {
            // History requests return the long produced by the feeding data layer and pass the
            // callback through unchanged.
            return _model.FeedingData.GetBarsHistory(symbol, pType, period, fromDate, toDate, callBackDelegate);
        }

        public long RequestBarsHistory(string symbol, PriceType pType, BarPeriod period, DateTime fromDate, int barsCount, ProcessFeedingDataDeleagate callBackDelegate)
        {
            return _model.FeedingData.GetBarsHistory(symbol, pType, period, fromDate, barsCount, callBackDelegate);
        }

        public long RequestPairBarsHistory(string symbol, BarPeriod period, DateTime fromDate, DateTime toDate, ProcessFeedingDataDeleagate callBackDelegate)
        {
            return _model.FeedingData.GetPairBarsHistory(symbol, period, fromDate, toDate, callBackDelegate);
        }

        public long RequestPairBarsHistory(string symbol, BarPeriod period, DateTime fromDate, int barsCount, ProcessFeedingDataDeleagate callBackDelegate)
        {
            return _model.FeedingData.GetPairBarsHistory(symbol, period, fromDate, barsCount, callBackDelegate);
        }

        public long RequestTicksHistory(string symbol, DateTime fromDate, DateTime toDate, ProcessFeedingDataDeleagate callBackDelegate)
        {
            return _model.FeedingData.GetTicksHistory(symbol, fromDate, toDate, callBackDelegate);
        }

        public long RequestTicksHistory(string symbol, DateTime fromDate, int number, ProcessFeedingDataDeleagate callBackDelegate)
        {
            return _model.FeedingData.GetTicksHistory(symbol, fromDate, number, callBackDelegate);
        }

        public void RequestPairBarsHistoryBySymbols(List<string> symbols, BarPeriod period, DateTime fromDate, int barsCount, string requestId)
        {
            // The by-symbols variants return nothing, and the caller's requestId goes down with
            // the request. The feeding section offers subscriptions to the matching by-symbols
            // history events.
            _model.FeedingData.GetPairBarsHistoryBySymbols(symbols, period, fromDate, barsCount, requestId);
        }

        public void RequestBarsHistoryBySymbols(List<string> symbols, PriceType priceType, BarPeriod period, DateTime fromDate, int barsCount, string requestId)
        {
           _model.FeedingData.GetBarsHistoryBySymbols(symbols, priceType, period, fromDate, barsCount, requestId);
        }
        #endregion

        #region IFeedStorageControl implementation

        public IFeedStorageCatalog GetFeedStorageCatalog()
        {
            return _model.FeedStorageCatalog;
        }

        public void RequestStatusGroupsSchedule(StatusGroupsScheduleRequest request)
        {
            // Status group schedules are requested from the feeding manager, not from the feed
            // storage catalog returned above.
            _model.FeedingManager.GetStatusGroupsSchedule(request);
        }

        public void SubscribeOnStatusGroupsSchedule(StatusGroupsScheduleHandler handler)
        {
            _model.FeedingManager.StatusGroupsScheduleEvent += handler;
        }

        public void UnsubscribeOnStatusGroupsSchedule(StatusGroupsScheduleHandler handler)
        {
            _model.FeedingManager.StatusGroupsScheduleEvent -= handler;
        }

        public void SubscribeOnStatusGroupsScheduleUpdateRequiredEvent(Action handler)
        {
            _model.FeedingManager.StatusGroupsScheduleUpdateRequiredEvent += handler;
        }

        public void UnsubscribeOnStatusGroupsScheduleUpdateRequiredEvent(Action handler)
        {
            _model.FeedingManager.StatusGroupsScheduleUpdateRequiredEvent -= handler;
        }
        #endregion

        #region ICommon implementation

        public void SubscribeOnTradingEvent(EventHandler<TradingEventArgs> handler)
        {
            // Trading events are raised by the model itself rather than by one of its managers.
            _model.TradingEvent += handler;
        }

        public void UnsubscribeOnTradingEvent(EventHandler<TradingEventArgs> handler)
        {
            _model.TradingEvent -= handler;
        }
        #endregion

        #region IDebugging implementation
        public void WriteNormalDump(string path)
        {
            // Dump requests go straight to the model with the caller's path.
            _model.WriteNormalDump(path);
        }

        public void WriteFullDump(string path)
        {
            _model.WriteFullDump(path);
        }
        #endregion

        #region IAlert Implementation
        /// <summary>
        /// Routes by IsLocalAlert: local alerts go to the alert manager, others to the alert
        /// service manager. A valid local quote alert is fed the latest cached tick at once, so it
        /// is checked against the current price without waiting for the next quote; a null tick is
        /// passed when none is cached.
        /// </summary>
        public void AddAlert(Alert alert)
        {
            if (alert.IsLocalAlert)
            {
                _model.AlertManager.AddAlert(alert);
                if (alert.IsValid && alert.IsQuoteAlert())
                    _model.AlertManager.OnTick(GetLastTick(alert.UniqueSymbolName));
            }
            else
                _model.AlertServiceManager.AddAlert(alert);
        }

        public void ModifyAlert(Alert alert)
        {
            if (alert.IsLocalAlert)
            {
                // Local changes go through ModifyAlertExternal, followed by the same immediate
                // tick check as AddAlert.
                _model.AlertManager.ModifyAlertExternal(alert);
                if (alert.IsValid && alert.IsQuoteAlert())
                    _model.AlertManager.OnTick(GetLastTick(alert.UniqueSymbolName));
            }
            else
                _model.AlertServiceManager.ModifyAlert(alert);
        }

        public void RemoveAlert(Alert alert)
        {
            if (alert.IsLocalAlert)
            {
                // Removal needs no tick check, so only the manager call is made.
                _model.AlertManager.RemoveAlert(alert);
            }
            else
                _model.AlertServiceManager.RemoveAlert(alert);
        }

        public List<Alert> GetAlerts()
        {
            // The local alerts come first, followed by the service alerts, in a new list; adding
            // to or removing from the result leaves both managers' collections unchanged.
            var alerts = new List<Alert>(_model.AlertManager.GetAlerts());
            alerts.AddRange(_model.AlertServiceManager.Alerts);

            return alerts;
        }

        public void EnableOnOffAlert(Alert alert)
        {
            if (alert.IsLocalAlert)
            {
                // Toggling a local alert also re-feeds the latest tick so its new state is checked
                // against the current price.
                _model.AlertManager.EnableOnOffAlert(alert);
                if (alert.IsValid && alert.IsQuoteAlert())
                    _model.AlertManager.OnTick(GetLastTick(alert.UniqueSymbolName));
            }
            else
                _model.AlertServiceManager.EnableOnOffAlert(alert);
        }

        public void TestAlertAction(Alert alert)
        {
            if (alert.IsLocalAlert)
                _model.AlertManager.TestAlert(alert);
            else
                _model.AlertServiceManager.TestAlert(alert);
        }

        public void AlertSendQuotesUpdate(Alert alert)
        {
            // There is no IsLocalAlert check here: any valid quote alert makes the local alert
            // manager process the latest cached tick.
            if (alert.IsValid && alert.IsQuoteAlert())
                _model.AlertManager.OnTick(GetLastTick(alert.UniqueSymbolName));
        }

        public void SendPushNotification(string topic, string body, PushNotificationEventInfo? notificationEventInfo = null)
        {
            // One overload sends a raw topic and body through the push notifications manager; the
            // other hands a triggered alert to the model.
            _model.PushNotificationsManager.SendNotification(topic, body, notificationEventInfo);
        }

        public void SendPushNotification(TriggeredAlertInfo triggeredAlertInfo, string userNotification = null, bool isTestAlert = false)
        {
            _model.SendPushNotification(triggeredAlertInfo, userNotification, isTestAlert);
        }

        public void SubscribeOnAlertsUpdate(AlertsUpdatedHandler handler)
        {
            _model.AlertManager.AlertsUpdatedEvent += handler;
        }

        public void UnsubscribeOnAlertsUpdate(AlertsUpdatedHandler handler)
        {
            _model.AlertManager.AlertsUpdatedEvent -= handler;
        }

        public void SubscribeOnAlertNotification(AlertModifyHandler handler)
        {
            _model.AlertManager.AlertNotificationEvent += handler;
        }

        public void UnsubscribeOnAlertNotification(AlertModifyHandler handler)
        {
            _model.AlertManager.AlertNotificationEvent -= handler;
        }

        public void SubscribeOnAlertGetLastQuoteRequest(AlertModifyHandler handler)
        {
            _model.AlertManager.AlertGetLastQuoteRequestEvent += handler;
        }

        public void UnsubscribeOnAlertGetLastQuoteRequest(AlertModifyHandler handler)
        {
            _model.AlertManager.AlertGetLastQuoteRequestEvent -= handler;
        }

        public void ChartIndicatorAlertActivated(List<string> alertGuids)
        {
            // The GUID list is passed unchanged to the alert manager's
            // ChartIndicatorAlertAchieved.
            _model.AlertManager.ChartIndicatorAlertAchieved(alertGuids);
        }

        public void SubscribeOnServiceAlertsUpdate(AlertsUpdatedHandler handler)
        {
            // Service alert events live on the alert service manager, separate from the local
            // alert manager's events above.
            _model.AlertServiceManager.AlertsUpdatedEvent += handler;
        }

        public void UnsubscribeOnServiceAlertsUpdate(AlertsUpdatedHandler handler)
        {
            _model.AlertServiceManager.AlertsUpdatedEvent -= handler;
        }

        public void SubscribeOnServiceAlertsAlertTestedUpdate(OperationResultHandler handler)
        {
            _model.AlertServiceManager.AlertTestedEvent += handler;
        }

        public void UnsubscribeOnServiceAlertsAlertTestedUpdate(OperationResultHandler handler)
        {
            _model.AlertServiceManager.AlertTestedEvent -= handler;
        }

        public void RequestServiceAlertsEmailSettings()
        {
            // Email, Telegram and user settings follow one pattern: a request, modify, delete or
            // test call on the alert service manager, plus subscribe and unsubscribe methods for
            // the matching event.
            _model.AlertServiceManager.RequestEmailSettings();
        }

        public void SubscribeOnServiceAlertsEmailSettingsUpdate(AlertServiceEmailSettingsUpdatedHandler handler)
        {
            _model.AlertServiceManager.EmailSettingsUpdatedEvent += handler;
        }

        public void UnsubscribeOnServiceAlertsEmailSettingsUpdate(AlertServiceEmailSettingsUpdatedHandler handler)
        {
            _model.AlertServiceManager.EmailSettingsUpdatedEvent -= handler;
        }

        public void ModifyServiceAlertsEmailSettings(EmailSettingsDto settings)
        {
            _model.AlertServiceManager.ModifyServiceAlertsEmailSettings(settings);
        }

        public void SubscribeOnServiceAlertsEmailModifiedUpdate(OperationResultHandler handler)
        {
            _model.AlertServiceManager.EmailSettingsModifiedEvent += handler;
        }

        public void UnsubscribeOnServiceAlertsEmailModifiedUpdate(OperationResultHandler handler)
        {
            _model.AlertServiceManager.EmailSettingsModifiedEvent -= handler;
        }

        public void DeleteServiceAlertsEmailSettings()
        {
            _model.AlertServiceManager.DeleteServiceAlertsEmailSettings();
        }

        public void SubscribeOnServiceAlertsEmailDeletedUpdate(OperationResultHandler handler)
        {
            _model.AlertServiceManager.EmailSettingsDeletedEvent += handler;
        }

        public void UnsubscribeOnServiceAlertsEmailDeletedUpdate(OperationResultHandler handler)
        {
            _model.AlertServiceManager.EmailSettingsDeletedEvent -= handler;
        }

        public void TestServiceAlertsEmailSettings(EmailSettingsDto settings)
        {
            _model.AlertServiceManager.TestEmailSettings(settings);
        }

        public void SubscribeOnServiceAlertsEmailTestedUpdate(OperationResultHandler handler)
        {
            _model.AlertServiceManager.EmailSettingsTestedEvent += handler;
        }

        public void UnsubscribeOnServiceAlertsEmailTestedUpdate(OperationResultHandler handler)
        {
            _model.AlertServiceManager.EmailSettingsTestedEvent -= handler;
        }

        public void RequestServiceAlertsTelegramSettings()
        {
            _model.AlertServiceManager.RequestTelegramSettings();
        }

        public void SubscribeOnServiceAlertsTelegramSettingsUpdate(AlertServiceTelegramSettingsUpdatedHandler handler)
        {
            _model.AlertServiceManager.TelegramSettingsUpdatedEvent += handler;
        }

        public void UnsubscribeOnServiceAlertsTelegramSettingsUpdate(AlertServiceTelegramSettingsUpdatedHandler handler)
        {
            _model.AlertServiceManager.TelegramSettingsUpdatedEvent -= handler;
        }

        public void ModifyServiceAlertsTelegramSettings(TelegramSettingsDto settings)
        {
            _model.AlertServiceManager.ModifyServiceAlertsTelegramSettings(settings);
        }

        public void SubscribeOnServiceAlertsTelegramModifiedUpdate(OperationResultHandler handler)
        {
            _model.AlertServiceManager.TelegramSettingsModifiedEvent += handler;
        }

        public void UnsubscribeOnServiceAlertsTelegramModifiedUpdate(OperationResultHandler handler)
        {
            _model.AlertServiceManager.TelegramSettingsModifiedEvent -= handler;
        }

        public void DeleteServiceAlertsTelegramSettings()
        {
            _model.AlertServiceManager.DeleteServiceAlertsTelegramSettings();
        }

        public void SubscribeOnServiceAlertsTelegramDeletedUpdate(OperationResultHandler handler)
        {
            _model.AlertServiceManager.TelegramSettingsDeletedEvent += handler;
        }

        public void UnsubscribeOnServiceAlertsTelegramDeletedUpdate(OperationResultHandler handler)
        {
            _model.AlertServiceManager.TelegramSettingsDeletedEvent -= handler;
        }

        public void TestServiceAlertsTelegramSettings(TelegramSettingsDto settings)
        {
            _model.AlertServiceManager.TestTelegramSettings(settings);
        }

        public void SubscribeOnServiceAlertsTelegramTestedUpdate(OperationResultHandler handler)
        {
            _model.AlertServiceManager.TelegramSettingsTestedEvent += handler;
        }

        public void UnsubscribeOnServiceAlertsTelegramTestedUpdate(OperationResultHandler handler)
        {
            _model.AlertServiceManager.TelegramSettingsTestedEvent -= handler;
        }

        public void RequestServiceAlertsUserSettings()
        {
            _model.AlertServiceManager.RequestUserSettings();
        }

        public void SubscribeOnServiceAlertsUserSettingsUpdate(AlertServiceUserSettingsUpdatedHandler handler)
        {
            _model.AlertServiceManager.UserSettingsUpdatedEvent += handler;
        }

        public void UnsubscribeOnServiceAlertsUserSettingsUpdate(AlertServiceUserSettingsUpdatedHandler handler)
        {
            _model.AlertServiceManager.UserSettingsUpdatedEvent -= handler;
        }

        public void ModifyServiceAlertsUserSettings(UserSettingsDto settings)
        {
            _model.AlertServiceManager.ModifyServiceAlertsUserSettings(settings);
        }

        public void SubscribeOnServiceAlertsUserModifiedUpdate(AlertServiceUserSettingsModifiedHandler handler)
        {
            _model.AlertServiceManager.UserSettingsModifiedEvent += handler;
        }

        public void UnsubscribeOnServiceAlertsUserModifiedUpdate(AlertServiceUserSettingsModifiedHandler handler)
        {
            _model.AlertServiceManager.UserSettingsModifiedEvent -= handler;
        }

        public bool GetAlertServiceState(bool isForceConnect)
        {
            // isForceConnect is passed straight to the manager, and its returned state is the
            // result.
            return _model.AlertServiceManager.GetServiceState(isForceConnect);
        }

        public void SubscribeOnAlertServiceAvailabilityChanged(ServiceAvailabilityChangedEventHandler handler)
        {
            _model.AlertServiceManager.ServiceStateChangedEvent += handler;
        }

        public void UnsubscribeOnAlertServiceAvailabilityChanged(ServiceAvailabilityChangedEventHandler handler)
        {
            _model.AlertServiceManager.ServiceStateChangedEvent -= handler;
        }

        public bool IsAlertServiceFunctionalityAvailable(AlertServiceFunctionality functionality)
        {
            return this._model.AlertServiceManager.IsFunctionalityAvailable(functionality);
        }
        #endregion

        #region INewsFeed implementation

        /// <summary>
        /// Returns the model's news feed loader itself; the controller adds no wrapping.
        /// </summary>
        public INewsFeedLoader GetNewsFeedLoader()
        {
            return _model.NewsFeedLoader;
        }

        #endregion

        #region IAlgo implementation

        /// <summary>
        /// The callback is held by the algo server manager, so setting it here changes it for every
        /// caller.
        /// </summary>
        public GetAlgoServerTwoFaCodeCallBackHandler GetAlgoServerTwoFaCodeCallBack  { get { return _model.AlgoServerManager.GetAlgoServerTwoFaCodeCallBack; } set { _model.AlgoServerManager.GetAlgoServerTwoFaCodeCallBack = value; } }

        public void RestoreAlgoServerConnectionStates()
        {
            _model.AlgoServerManager.RestoreConnectionStates();
        }

        public Task ShutdownAlgoServerConnectionsAsync()
        {
            return _model.AlgoServerManager.ShutdownConnectionsAsync();
        }

        public Task<AlgoServerConnectionResult> ChangeAlgoServerConnectionAsync(AlgoServerConfig config)
        {
            // The registration flag is set before the manager runs, so it stays true even if the
            // connection change fails. The check avoids rewriting a flag that is already true.
            if (!Config.Instance.AlgoConfig.HasAnyServerBeenRegistered)
                Config.Instance.AlgoConfig.HasAnyServerBeenRegistered = true;
            return _model.AlgoServerManager.ChangeConnectionAsync(config);
        }

        public Task<AlgoServerConnectionResult> ConnectAlgoServerAsync(string serverName)
        {
            return _model.AlgoServerManager.ConnectAlgoServerAsync(serverName);
        }

        public Task<AlgoServerConnectionResult> ConnectAlgoServerAsync(string serverName, ProtectedString password, bool savePassword)
        {
            // The password stays a ProtectedString and is forwarded together with the save flag.
            return _model.AlgoServerManager.ConnectAlgoServerAsync(serverName, password, savePassword);
        }

        public Task DisconnectAlgoServerAsync(string serverName)
        {
            return _model.AlgoServerManager.DisconnectAlgoServerAsync(serverName);
        }

        public Task StopReconnectingAlgoServerAsync(string serverName)
        {
            return _model.AlgoServerManager.StopReconnectingAlgoServerAsync(serverName);
        }

        public Task RemoveAlgoServerAsync(string serverName)
        {
            return _model.AlgoServerManager.RemoveAlgoServerAsync(serverName);
        }

        public IReadOnlyDictionary<string, IAlgoServerModel> GetAlgoServers()
        {
            // Server models come from the algo server manager, keyed by server name.
            return _model.AlgoServerManager.GetAlgoServers();
        }

        public IEnumerable<string> GetPredefinedAlgoServers()
        {
            return _model.AlgoServerManager.GetPredefinedServers();
        }

        public void SubscribeOnAlgoServerAdded(AlgoServerEventHandler handler)
        {
            _model.AlgoServerManager.AlgoServerAdded += handler;
        }

        public void UnsubscribeOnAlgoServerAdded(AlgoServerEventHandler handler)
        {
            _model.AlgoServerManager.AlgoServerAdded -= handler;
        }

        public void SubscribeOnAlgoServerRemoved(AlgoServerNameEventHandler handler)
        {
            _model.AlgoServerManager.AlgoServerRemoved += handler;
        }

        public void UnsubscribeOnAlgoServerRemoved(AlgoServerNameEventHandler handler)
        {
            _model.AlgoServerManager.AlgoServerRemoved -= handler;
        }
        #endregion

        #region IAlgoBacktester implementation
        public IBacktesterRunner GetBacktesterRunner()
        {
            // Backtester members forward to the model: the runner itself, plus saving and loading
            // of configs and results by file path.
            return _model.BacktesterRunner;
        }

        public void SaveBacktesterConfig(AlgoBacktesterConfig config, string filePath, bool validate)
        {
            _model.SaveBacktesterConfig(config, filePath, validate);
        }

        public AlgoBacktesterConfig LoadBacktesterConfig(string filePath)
        {
            return _model.LoadBacktesterConfig(filePath);
        }

        public AlgoBacktesterResults LoadBacktesterResults(string path)
        {
            return _model.LoadBacktesterResults(path);
        }
        #endregion
    }
}
