/*
 * Bridges the FDK DataTrade client to the terminal's ITrade interface. FDK callbacks and cache or
 * server results are converted to client objects, their times are adjusted with TradeTimeKind and
 * the current server timezone offset, and each event is queued on one task sequencer. Initialize
 * builds the connection string and must come before Start, which blocks while the connection
 * manager starts the trader through the state-controller methods. Asynchronous request methods run
 * on worker tasks that are recorded in the pending set Stop drains, and each reports a Request
 * status. History reads wait on the shared throttling counter, and a timer re-requests orders and
 * positions after reports mark them stale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using ZalraVo.FDK.Common;
using ZalraVo.FDK.Extended;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Common.Exceptions;
using System.Threading;
using ZalraVo.Terminal.BusinessAdapter.FDKSource;
using ZalraVo.Terminal.BusinessAdapter.Fdk2;
using System.Timers;
using ZalraVo.Terminal.Common.Extensions;
using Configs = ZalraVo.Terminal.Settings.Configs;
using AccountInfo = ZalraVo.Terminal.Common.BusinessObjects.AccountInfo;
using AccountInfoEventArgs = ZalraVo.Terminal.Common.AccountInfoEventArgs;
using ConnectionState = ZalraVo.Terminal.Common.ConnectionState;
using ContingentOrderTriggerReport = ZalraVo.Terminal.Common.Reports.ContingentOrderTriggerReport;
using ContingentOrderTriggerReportEventArgs = ZalraVo.Terminal.Common.ContingentOrderTriggerReportEventArgs;
using ContingentOrderTriggerType = ZalraVo.FDK.Common.ContingentOrderTriggerType;
using Dividend = ZalraVo.Terminal.Common.BusinessObjects.Dividend;
using ExecutionReport = ZalraVo.Terminal.Common.BusinessObjects.ExecutionReport;
using ExecutionReportEventArgs = ZalraVo.Terminal.Common.ExecutionReportEventArgs;
using ExecutionType = ZalraVo.Terminal.Common.BusinessObjects.ExecutionType;
using MergerAndAcquisition = ZalraVo.Terminal.Common.BusinessObjects.MergerAndAcquisition;
using NotificationType = ZalraVo.FDK.Common.NotificationType;
using Order = ZalraVo.Terminal.Common.BusinessObjects.Order;
using OrderSide = ZalraVo.FDK.Common.OrderSide;
using OrderTimeInForce = ZalraVo.FDK.Common.OrderTimeInForce;
using OrderType = ZalraVo.FDK.Common.OrderType;
using SessionInfo = ZalraVo.Terminal.Common.BusinessObjects.SessionInfo;
using SessionInfoEventArgs = ZalraVo.Terminal.Common.SessionInfoEventArgs;
using Split = ZalraVo.Terminal.Common.BusinessObjects.Split;
using TimeDirection = ZalraVo.Terminal.Common.Requests.TimeDirection;
using TradeServerInfo = ZalraVo.Terminal.Common.BusinessObjects.TradeServerInfo;
using TradeTransaction = ZalraVo.Terminal.Common.Reports.TradeTransaction;
using TradeTransactionReason = ZalraVo.Terminal.Common.Reports.TradeTransactionReason;
using TradeTransactionType = ZalraVo.Terminal.Common.Reports.TradeTransactionType;

namespace ZalraVo.Terminal.BusinessAdapter
{
    /// <summary>
    /// Adapts the FDK DataTrade client to ITrade. FDK callbacks and request results are converted
    /// to client types, their times are corrected, and they are raised through one task sequencer.
    /// Requests run on worker tasks and report their outcome through RequestStatusEvent.
    /// </summary>
    class Fdk2Trading : ITrade, FDKSource.IFdkStateContoller
    {
        /// <summary>
        /// Created with the object, so the constructor can attach handlers at once. FdkTrade
        /// exposes it, and Dispose detaches every handler before disposing it.
        /// </summary>
        private DataTrade _trader = new DataTrade();
        /// <summary>
        /// Owns start, stop and go-offline, receives logon, logout and cache-initialized callbacks,
        /// and reports state changes back through OnConnectionManagerConnectionStatusEvent. It
        /// drives the trader through the IFdkStateContoller methods at the end of the class.
        /// </summary>
        private readonly Fdk2ConnectionManager _connectionManager;
        /// <summary>
        /// Both ports stay null until Initialize reads them from the port settings. They are then
        /// copied into every connection status event and into the connection string.
        /// </summary>
        private int? _orderEntryPort;
        private int? _tradeCapturePort;
        /// <summary>
        /// Null until the first logon and refreshed at each logon. Connection status events carry
        /// whatever value is current when they are built.
        /// </summary>
        private string _orderEntryVersion;
        private string _tradeCaptureVersion;
        private bool _isProxyEnabled;
        /// <summary>
        /// Set by Initialize and read for the connection status fields and for the per-login
        /// throttling and secondary-address storage. The two storage paths check it for null, but
        /// DispatchConnectionStatus does not.
        /// </summary>
        private LoginInfo _login;
        /// <summary>
        /// Shared with the converters. It is also the lock object for the TNS symbol list and for
        /// the currency precision lookup, so code touching those must lock the same instance.
        /// </summary>
        private TradingData _tradingData;
        /// <summary>
        /// Passed unchanged to the trader's Initialize together with the connection string.
        /// </summary>
        private ClientCertificateValidation _validateClientCertificate;
        /// <summary>
        /// All handler-visible events are queued here so subscribers see them in arrival order on
        /// one sequence, not on FDK or worker threads.
        /// </summary>
        private TaskSequencer _taskSequencer = new TaskSequencer();
        /// <summary>
        /// Tracks the worker tasks started by request methods so Stop can wait for them before
        /// shutting the connection down.
        /// </summary>
        private PendingOperations _pending = new PendingOperations();
        /// <summary>
        /// Starts as a default instance, so ServerTimeZoneOffset can be read before the first
        /// session update. Updates replace the whole object rather than mutating it, so a reader
        /// holding the old reference sees a consistent offset.
        /// </summary>
        private SessionInfo _sessionInfo = new Common.BusinessObjects.SessionInfo();
        /// <summary>
        /// Set only at the end of Initialize, after the trader accepted the connection string. It
        /// is never cleared, so a later Stop always goes through to the connection manager.
        /// </summary>
        private bool _isTradeInitialized = false;
        /// <summary>
        /// Set when an execution report or config notification arrives; the orders timer reads it
        /// to decide whether a fresh mass orders request is due.
        /// </summary>
        private RequestCounter _massOrderRequestCounter = new Common.RequestCounter();
        /// <summary>
        /// Same role as the orders counter, but set by position reports and read for mass position
        /// requests.
        /// </summary>
        private RequestCounter _massPositionRequestCounter = new RequestCounter();
        /// <summary>
        /// Milliseconds. Used as the initial synchronous FDK timeout and as the fallback when
        /// OperationTimeout is set to zero.
        /// </summary>
        private const int DefaultTimeOut = 30000;
        /// <summary>
        /// Created in the constructor but not started there. It is first started by
        /// StartRefreshOrdersTimerIfPossible once the UI reports an update, and it is null after
        /// DisposeOrdersTimer.
        /// </summary>
        private System.Timers.Timer _getOrdersTimer;
        /// <summary>
        /// Guards Dispose only. Other methods do not check it.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Every event starts with an empty handler, so raising it never needs a null check even
        /// with no subscribers.
        /// </summary>
        public event EventHandler<ConnectionStatusEventArgs> ConnectionStatusEvent = (a, b) => { };
        public event EventHandler<SessionInfoEventArgs> SessionInfoEvent = (a, b) => { };
        public event EventHandler<ExecutionReportEventArgs> ExecutionReportEvent = (a, b) => { };
        public event EventHandler<OrdersStatusReportEventArgs> OrdersStatusReportEvent = (a, b) => { };
        public event EventHandler<ExecutionReportEventArgs> OrderCancelRejectEvent = (a, b) => { };
        public event EventHandler<AccountInfoEventArgs> AccountInfoEvent = (a, b) => { };
        public event EventHandler<TradeServerInfoEventArgs> TradeServerInfoEvent = (a, b) => { };
        public event EventHandler<TradeHistoryReportEventArgs> TradeHistoryReportEvent = (a, b) => { };
        public event EventHandler<TradeTransactionEventArgs> TradeTransactionEvent = (a, b) => { };
        public event EventHandler<MassTradeTransactionEventArgs> MassTradeTransactionEvent = (a, b) => { };
        public event EventHandler<ProgressLoadingDataEventArgs> ProgressGettingTradeTransactionsEvent = (a, b) => { };
        public event EventHandler<ContingentOrderTriggerReportEventArgs> ContingentOrderTriggerReportEvent = (a, b) => { };
        public event EventHandler<MassContingentOrderTriggerReportEventArgs> MassContingentOrderTriggerReportEvent = (a, b) => { };
        public event EventHandler<DailyAccountSnapshotsEventArgs> DailyAccountSnapshotsEvent = (a, b) => { };
        public event EventHandler<ProgressLoadingDataEventArgs> ProgressGettingDailySnapshotsEvent = (a, b) => { };
        public event EventHandler<NetPositionReportEventArgs> NetPositionReportEvent = (a, b) => { };
        public event EventHandler<MassNetPositionReportEventArgs> MassNetPositionReportEvent = (a, b) => { };
        public event EventHandler<TradeNotificationEventArgs> TradeNotificationEvent = (a, b) => { };
        public event EventHandler<BalanceNotificationEventArgs> BalanceNotificationEvent = (a, b) => { };
        public event EventHandler<TwoFactorAuthStateEventArgs> TwoFactorAuthEvent = (a, b) => { };
        public event EventHandler<SplitsEventArgs> SplitsEvent = (a, b) => { };
        public event EventHandler<DividendsEventArgs> DividendsEvent = (a, b) => { };
        public event EventHandler<MergerAndAcquisitionsEventArgs> MergerAndAcquisitionsEvent = (a, b) => { };
        public event EventHandler<SymbolNamesSetEventArgs> PortfolioSymbolsReportEvent = (a, b) => { };
        /// <summary>
        /// Asynchronous request methods raise this from their finally block, so it fires even when
        /// the work returned early with NoConnection or threw.
        /// </summary>
        public event EventHandler<RequestStatusEventArgs> RequestStatusEvent = (a, b) => { };

        /// <summary>
        /// Copied into the connection string's log directory, so it must be assigned before
        /// Initialize to take effect.
        /// </summary>
        internal string LogPath { get; set; }
        /// <summary>
        /// Hands out the underlying DataTrade as object. Callers that use it share the same
        /// instance these handlers are attached to.
        /// </summary>
        public object FdkTrade => _trader;
        /// <summary>
        /// Reflects the last Initialize. It is true only when the proxy settings passed validation
        /// and mapped to Socks5 or Http.
        /// </summary>
        public bool IsProxyEnabled => _isProxyEnabled;

        /// <summary>
        /// tradingData is required and is shared with the converters and the throttling counter.
        /// The FDK handlers are attached here, before Initialize or Start, so no early callback is
        /// missed.
        /// </summary>
        public Fdk2Trading(TradingData tradingData, ClientCertificateValidation validateClientCertificate)
        {
            // Everything else here dereferences _tradingData without checks, so the failure is
            // raised up front instead of on the first callback.
            if (tradingData == null)
                throw new ArgumentNullException("tradingData", "Parameter tradingData can't be null");

            _tradingData = tradingData;
            _validateClientCertificate = validateClientCertificate;


            // The manager receives this object as its state controller. Its status event is
            // subscribed before any start, so the first state change is not lost.
            _connectionManager = new Fdk2ConnectionManager(this);
            _connectionManager.ConnectionStatusEvent += OnConnectionManagerConnectionStatusEvent;

            // Only creates the timer and sets its interval. Nothing is requested until the timer
            // is started elsewhere.
            InitOrdersTimer();

            // Each FDK callback handler converts its data and either dispatches it or forwards it
            // to the connection manager. Dispose removes exactly this set of handlers.
            _trader.Logon += OnTraderLogon;
            _trader.Logout += OnTraderLogout;
            _trader.SessionInfo += OnTraderSessionInfo;
            _trader.AccountInfo += OnTraderAccountInfo;
            _trader.CacheInitialized += OnTraderCacheInitialized;
            _trader.ExecutionReport += OnTraderExecutionReport;
            _trader.TradeTransactionReport += OnTraderTradeTransactionReport;
            _trader.ContingentOrderTriggerReport += OnContingentOrderTriggerReport;
            _trader.PositionReport += OnTraderPositionReport;
            _trader.Notify += OnTraderNotify;
            _trader.BalanceOperation += OnTraderBalanceOperation;
            _trader.TwoFactorAuth += OnTraderTwoFactorAuth;

            // OperationTimeout can later replace this. Setting it to zero falls back to the same
            // default.
            _trader.SynchOperationTimeout = DefaultTimeOut; //set default timeout 30s
        }

        private void OnConnectionManagerConnectionStatusEvent(object sender, ManagerConnectionStatusEventArgs e)
        {
            // The manager's state, message and reason pass straight through. This call also stops
            // the refresh timer on disconnect and queues the public event.
            DispatchConnectionStatus(e.State, e.Message, e.StateReason);
        }

        private void OnTraderTwoFactorAuth(object sender, TwoFactorAuthEventArgs twoFactorAuthEventArgs)
        {
            // The event args are logged through their ToString before conversion.
            LoggerClass.Instance.Debug(LogSource.BusinessAdapter, "DataTrade. TwoFactorAuth " + twoFactorAuthEventArgs);
            DispachTwoFactorAuth(twoFactorAuthEventArgs);
        }

        private void DispachTwoFactorAuth(TwoFactorAuthEventArgs e)
        {
            // FDK receiving and sending times are copied unchanged. Only the two-factor state goes
            // through the converter.
            var args = new TwoFactorAuthStateEventArgs()
            {
                ReceivingTime = e.ReceivingTime,
                SendingTime = e.SendingTime,
                Info = Fdk2Converter.ToClientTwoFactorAuthState(e.TwoFactorAuth)
            };

            // The args are passed as the state object and cast back inside the lambda; if the type
            // were changed, the cast would yield null rather than throw.
            _taskSequencer.Enqueue(obj => TwoFactorAuthEvent(this, obj as TwoFactorAuthStateEventArgs), args);
        }

        /// <summary>
        /// Builds the FDK connection string from the login, the port settings and the proxy config.
        /// This must run before Start: Stop skips the connection stop until Initialize has set
        /// _isTradeInitialized.
        /// </summary>
        public void Initialize(LoginInfo login)
        {
            // Stored before anything that can throw, so _login reflects the latest call even if
            // the trader rejects the connection string.
            _login = login;
            // Secure ports come from the settings loader singleton. Null values are passed into
            // the builder as is.
            _orderEntryPort = Configs.PortsSettingsLoader.Instance.SecureOrderEntryPort;
            _tradeCapturePort = Configs.PortsSettingsLoader.Instance.SecureTradeCapturePort;

            // All credentials and identifiers come from the login. GetPassword is called here, so
            // the plain password exists only inside the builder and the resulting string.
            var connectionSb = new ConnectionStringBuilder
            {
                Address = login.Server.Address,
                Username = login.Login,
                Password = login.GetPassword(),
                DeviceId = login.DeviceId,
                AppId = AppInfoLoader.Instance.GetAppId(),
                AppSessionId = login.AppSessionId,
                LogDirectory = LogPath,
                LogMessages = Configs.Config.Instance.History.LogFdkTradingMessages,
                LogEvents = Constants.LogFdkTradingEvents,
                LogStates = Constants.LogFdkTradingStates,
                TradeCapturePort = _tradeCapturePort,
                OrderEntryPort = _orderEntryPort,
                ServerCertificateName = Config.Instance.Connection.Fdk2ServerCertificateName,
                OptimizationType = OptimizationType.OrderEntry,
                ReconnectAttempts = 0 // Disable FDK built-in reconnect handler. It interprets connection slowdown as a connection loss
            };

            // The proxy is used only when it is enabled, has a server name and has a positive
            // port. Otherwise the proxy type is forced to None.
            if (Configs.Config.Instance.Connection.IsProxyEnabled && !string.IsNullOrEmpty(Configs.Config.Instance.Connection.ProxyServer) &&
                Configs.Config.Instance.Connection.ProxyPort != null && Configs.Config.Instance.Connection.ProxyPort.Value > 0)
            {
                // ProxyTypes values other than Socks5 and Http map to None.
                switch (Configs.Config.Instance.Connection.ProxyType)
                {
                    case ProxyTypes.Socks5:
                        connectionSb.ProxyType = FDK.Extended.ProxyType.Socks5;
                        break;
                    case ProxyTypes.Http:
                        connectionSb.ProxyType = FDK.Extended.ProxyType.Http;
                        break;
                    default:
                        connectionSb.ProxyType = ProxyType.None;
                        break;
                }

                // An unknown proxy type still copies the address and credentials, but
                // IsProxyEnabled reports false because the type stays None.
                _isProxyEnabled = connectionSb.ProxyType != ProxyType.None;

                // The port is read with .Value, which is safe here because the enclosing condition
                // already required a positive value.
                connectionSb.ProxyAddress = Configs.Config.Instance.Connection.ProxyServer;
                connectionSb.ProxyPort = Configs.Config.Instance.Connection.ProxyPort.Value;
                connectionSb.ProxyUsername = Configs.Config.Instance.Connection.ProxyLogin;
                // The stored proxy password is unprotected only at this point, just before it is
                // placed in the connection string.
                connectionSb.ProxyPassword = Config.Instance.Connection.ProxyPassword.Unprotect();
            }
            else
            {
                connectionSb.ProxyType = ProxyType.None;
                _isProxyEnabled = false;
            }

            // The builder is turned into one string that the FDK parses. Changes to the builder
            // after this line are not seen.
            var connectionStr = connectionSb.ToString();

            // The certificate validation callback from the constructor is handed over here.
            // Handlers attached in the constructor are already in place before this call.
            _trader.Initialize(connectionStr, _validateClientCertificate);

            // Set last, so a throw from the builder or from the trader leaves Stop skipping the
            // connection stop.
            _isTradeInitialized = true;
        }

        #region FDK Event Handlers


        /// <summary>
        /// The protocol versions are read at logon so that later connection status events can
        /// report them. They stay null if FDK has no spec.
        /// </summary>
        private void OnTraderLogon(object sender, LogonEventArgs e)
        {
            // The full logon args are logged before any state changes.
            LoggerClass.Instance.DebugFormat(LogSource.BusinessAdapter, "Trade Logon: {0}", e);
            
            // The null-conditional chain yields null when either the protocol spec or its version
            // is missing, instead of throwing.
            _orderEntryVersion = _trader.OrderEntryProtocolSpec?.CurrentOrderEntryVersion?.ToString();
            _tradeCaptureVersion = _trader.TradeCaptureProtocolSpec?.CurrentTradeCaptureVersion?.ToString();

            // Logon handling, including state transitions, is delegated. The versions captured
            // just before are ready for the status event the manager may raise.
            _connectionManager.HandleLogon(e);
        }

        private void OnTraderLogout(object sender, LogoutEventArgs e)
        {
            // Logout is handled entirely by the connection manager, which reports any state change
            // through its own event.
            _connectionManager.HandleLogout(e);
        }

        /// <summary>
        /// The previous info is captured before it is replaced, so subscribers receive both values.
        /// The lambda reads _sessionInfo when it runs, so a newer update may already be visible by
        /// then.
        /// </summary>
        private void OnTraderSessionInfo(object sender, FDK.Extended.SessionInfoEventArgs e)
        {
            // Because the reference is swapped rather than mutated, prevSessionInfo keeps the old
            // values even after the field is replaced.
            var prevSessionInfo = _sessionInfo;
            _sessionInfo = Fdk2Converter.ToClientSessionInfo(e.Information);

            _taskSequencer.Enqueue(obj => SessionInfoEvent(this, new SessionInfoEventArgs() { PrevInfo = prevSessionInfo, Info = _sessionInfo }), null);
        }

        private void OnTraderAccountInfo(object sender, FDK.Extended.AccountInfoEventArgs e)
        {
            // Conversion uses the shared trading data. DispatchAccountInfo then stores the result
            // and persists throttling limits.
            AccountInfo accInfo = FdkConverter.ToClientAccountInfo(e.Information, _tradingData);
            DispatchAccountInfo(accInfo);
        }

        /// <summary>
        /// Any execution report marks the order list as stale; the refresh timer then re-requests
        /// the full list.
        /// </summary>
        private void OnTraderExecutionReport(object sender, FDK.Extended.ExecutionReportEventArgs e)
        {
            // The flag is set before conversion, so a conversion failure still leaves the list
            // marked for refresh.
            _massOrderRequestCounter.SetNeedToRequest();

            // Times are not corrected here. DispatchExecutionReport does that before queuing.
            ExecutionReport execReport = FdkConverter.ToClientExecutionReport(e.Report, _tradingData);
            DispatchExecutionReport(execReport);
        }

        private void OnTraderCacheInitialized(object sender, CacheEventArgs e)
        {
            LoggerClass.Instance.Debug(LogSource.BusinessAdapter, "Trade CacheInitialized");
            // The cache-initialized signal goes to the connection manager, which uses it in its
            // own state tracking.
            _connectionManager.HandleCacheInitialized(e);
        }

        private void OnTraderTradeTransactionReport(object sender, TradeTransactionReportEventArgs e)
        {
            // Symbol resolution and time correction for the single transaction happen inside
            // DispatchTradeTransaction.
            DispatchTradeTransaction(FdkConverter.ToClientTradeTransaction(e.Report, _tradingData));
        }

        private void OnContingentOrderTriggerReport(object sender, FDK.Extended.ContingentOrderTriggerReportEventArgs e)
        {
            // Time correction for the trigger report happens in DispatchTriggerReport. Conversion
            // here only maps fields.
            DispatchTriggerReport(FdkConverter.ToClientContingentOrderTriggerReport(e.Report, _tradingData));
        }

        /// <summary>
        /// The timezone offset comes from the latest session info. If no session info has arrived
        /// yet, the default SessionInfo value is used.
        /// </summary>
        private void OnTraderPositionReport(object sender, PositionReportEventArgs e)
        {
            // The report is converted with both the current and the previous FDK position, and
            // times are handled by the converter. DispatchNetPositionReport applies no further
            // correction.
            _massPositionRequestCounter.SetNeedToRequest();
            DispatchNetPositionReport(FdkConverter.ToClientNetPositionReport(e.Report, e.Previous, _tradingData, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset));
        }

        /// <summary>
        /// A config notification triggers both an orders refresh and a trade server info request,
        /// before the notification itself is dispatched.
        /// </summary>
        private void OnTraderNotify(object sender, NotificationEventArgs e)
        {
            // Only Config notifications schedule extra work. Every notification type, Config
            // included, is then dispatched.
            if (e.Type == NotificationType.Config)
            {
                LoggerClass.Instance.DebugFormat(LogSource.BusinessAdapter, "{0}: Schedule orders request due to Config update.", this);
                _massOrderRequestCounter.SetNeedToRequest();
                LoggerClass.Instance.DebugFormat(LogSource.BusinessAdapter, "{0}: Request Trade Server Info due to Config update.", this);
                // This starts a worker task and returns at once, so the notification below is
                // dispatched without waiting for the server info.
                GetTradeServerInfo();
            }
            // The converter receives the whole notification args, including severity, type and
            // text.
            TradeNotification tradeNotification = Fdk2Converter.ToClientTradeNotification(e);
            DispatchTradeNotification(tradeNotification);
        }

        /// <summary>
        /// Currency precision is looked up under the _tradingData lock, the same lock the TNS
        /// symbol list uses. Any failure is logged and the notification is dropped.
        /// </summary>
        private void OnTraderBalanceOperation(object sender, NotificationEventArgs<BalanceOperation> e)
        {
            try
            {
                int precision;

                // Precision for the transaction currency is read under the shared lock. The rest
                // of the notification is built outside it.
                lock (_tradingData)
                    precision = _tradingData.GetPrecisionByCurrency(e.Data.TransactionCurrency);

                // Amounts and balance are copied as delivered. Only severity, type and transaction
                // type go through converters.
                var balanceNotification = new BalanceNotification
                {
                    Severity = Fdk2Converter.ToClientNotificationSeverity(e.Severity),
                    Type = Fdk2Converter.ToClientNotificationType(e.Type), Text = e.Text,
                    Balance = e.Data.Balance,
                    TransactionAmount = e.Data.TransactionAmount,
                    TransactionCurrency = e.Data.TransactionCurrency,
                    TransactionCurrencyPrecision = precision,
                    TransactionType = FdkConverter.ToClientBalanceTransactionType(e.Data.TransactionType)
                };

                DispatchBalanceNotification(balanceNotification);
            }
            catch (Exception ex)
            {
                // Logged at error level, unlike most failures here, and nothing is dispatched for
                // this notification.
                LoggerClass.Instance.Error(LogSource.BusinessAdapter, $"Error on balance notification: {ex}");
            }
        }
        #endregion

        #region Class Methods

        /// <summary>
        /// Contruct request status report based on execution report from fdk exception
        /// </summary>
        /// <param name="e">FDK exception</param>
        /// <param name="request">request to return</param>
        private static void HandleExceptions(Exception e, Request request)
        {
            // Rejected is chosen only when the exception is an ExecutionException carrying a
            // report whose execution type converts to Rejected. For example, a
            // NoConnectionException thrown by the throttling loop, or an ExecutionException
            // without a report, becomes Failure.
            ExecutionException executionException = e as ExecutionException;
            if (executionException != null && executionException.Report != null &&
                FdkConverter.GetExecutionType(executionException.Report) == ExecutionType.Rejected)
                request.Result = RequestResult.Rejected;
            else
                request.Result = RequestResult.Failure;

            // The exception text becomes the request message for both Rejected and Failure
            // results.
            request.Message = e.Message;

            // Logging happens after the request fields are set, so a logging failure cannot leave
            // the request unmarked.
            LogException(e);
        }

        private static void LogException(Exception e)
        {
            // Only the top-level exception and its first inner exception are written. Deeper inner
            // exceptions are not walked.
            StringBuilder str = new StringBuilder("BusinessAdapter: An exception occurred.");
            str.AppendFormat("\nException: {0} Source: {1}", e.Message, e.Source);
            str.AppendFormat("\nStackTrace: {0}", e.StackTrace);

            if (e.InnerException != null)
            {
                str.AppendFormat("\nInner Exception: {0} Source: {1}", e.InnerException.Message, e.InnerException.Source);
                str.AppendFormat("\nStackTrace: {0}", e.InnerException.StackTrace);
            }

            // Written at debug level, so exceptions routed here are visible only when debug
            // logging is on.
            LoggerClass.Instance.Debug(LogSource.BusinessAdapter, str.ToString());
        }

        private static void LogRequestStatus(Request status)
        {
            // Relies on the Request's own string form for the logged text.
            LoggerClass.Instance.DebugFormat(LogSource.BusinessAdapter, "BusinessAdapter: {0}", status);
        }

        /// <summary>
        /// The refresh timer is stopped on any disconnected state, so no mass requests fire while
        /// offline. _login must be set, meaning Initialize must have run first, or this throws.
        /// </summary>
        private void DispatchConnectionStatus(ConnectionState newState, string message, ConnectionStateReason reason)
        {
            // The check runs before the event is built, so the timer is already stopped when
            // subscribers see the disconnected state.
            if (ConnectionStateInfo.IsDisconnected(newState))
            {
                _getOrdersTimer?.Stop();
            }

            // Protocol versions and ports are read at dispatch time, so they carry the latest
            // logon and Initialize values.
            var args = new ConnectionStatusEventArgs(newState, ClientSide.Trading, message)
            {
                OrderEntryVersion = _orderEntryVersion,
                TradeCaptureVersion = _tradeCaptureVersion,
                OrderEntryPort = _orderEntryPort,
                TradeCapturePort = _tradeCapturePort,
                StateReason = reason,
                Login = _login.Login,
                ServerName = _login.Server.Name,
                ServerAddress = _login.Server.Address,
            };

            // The args object is captured by the closure instead of being passed as the state
            // object, so no cast is involved.
            _taskSequencer.Enqueue(obj => ConnectionStatusEvent(this, args), null);
        }

        private void DispatchRequestStatus(Request status)
        {
            // Side marks the status as coming from the trading connection rather than another
            // client side.
            var args = new RequestStatusEventArgs()
            {
                Side = ClientSide.Trading,
                Status = status
            };

            // Logging runs inside the queued action, so log order matches event delivery order.
            _taskSequencer.Enqueue(obj =>
                {
                    RequestStatusEvent(this, args);
                    LogRequestStatus(status);
                }, null);
        }

        /// <summary>
        /// The new account info is stored in _tradingData immediately, before the event is
        /// delivered. Throttling limits are persisted per server and login for later sessions.
        /// </summary>
        private void DispatchAccountInfo(AccountInfo accInfo)
        {
            // The previous value is read and replaced without a lock, so two concurrent updates
            // can each see the same previous info.
            AccountInfo prevaccInfo = _tradingData.AccountInfo;
            _tradingData.AccountInfo = accInfo;
            // Throttling limits are stored only when both a login and account info exist. A null
            // account info still replaces the stored one and is still dispatched.
            if (_login != null && accInfo != null)
            {
                Configs.Config.Instance.Trading.StoreThrottlingInfo(_login.ServerName, _login.Login, accInfo.Throttling);
            }

            // Subscribers receive both the old and the new info, so they can compare them without
            // keeping their own copy.
            AccountInfoEventArgs ei = new AccountInfoEventArgs() { PrevAccountInfo = prevaccInfo, AccountInfo = accInfo };

            _taskSequencer.Enqueue(obj => AccountInfoEvent(this, obj as AccountInfoEventArgs), ei);
        }

        private void DispatchExecutionReport(ExecutionReport execReport)
        {
            // Times are corrected in place on the report object before it is queued, so
            // subscribers only ever see adjusted times.
            FdkConverter.CorrectTimes(execReport, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
            ExecutionReportEventArgs ei = new ExecutionReportEventArgs() { ExecReport = execReport };
            _taskSequencer.Enqueue(obj => ExecutionReportEvent(this, obj as ExecutionReportEventArgs), ei);
        }

        private void DispatchOrdersStatusReport(ExecutionReport[] massExecReports, Request reqStatus)
        {
            // massExecReports must not be null here: the loop would throw before the null check on
            // TotalNunberReports is reached.
            foreach (var r in massExecReports)
                FdkConverter.CorrectTimes(r, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);

            // The count comes from the array length, so an empty array reports zero.
            OrdersStatusReportEventArgs ei = new OrdersStatusReportEventArgs()
            {
                Report = new OrdersStatusReport()
                {
                    TotalNunberReports = massExecReports == null ? 0 : massExecReports.Length,
                    ExecReports = massExecReports,
                    Request = reqStatus
                }
            };
            _taskSequencer.Enqueue(obj => OrdersStatusReportEvent(this, obj as OrdersStatusReportEventArgs), ei);
        }

        private void DispatchTradeTransaction(TradeTransaction transaction)
        {
            // Correction happens before the symbol lookup and before queuing, matching the batch
            // path.
            FdkConverter.CorrectTimes(transaction, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);

            // Symbols are resolved for non-balance transactions and for dividend balances, but not
            // for order-type or unknown transactions. A name missing from Symbols is ignored, and
            // Symbol stays unset.
            if (transaction.Type != TradeTransactionType.Balance || transaction.Reason == TradeTransactionReason.Dividend)
            {
                // Combined with the outer check, Balance transactions other than dividends and
                // Order or None transactions never get a Symbol.
                if (transaction.Type != TradeTransactionType.Order && transaction.Type != TradeTransactionType.None)
                {
                    try
                    {
                        // An empty or null symbol name skips the lookup. A lookup that throws is
                        // caught by the empty catch below, leaving Symbol unset.
                        if (!string.IsNullOrEmpty(transaction.SymbolName))
                            transaction.Symbol = _tradingData.Symbols[transaction.SymbolName];
                    }
                    catch (Exception ex) { }
                }
            }

            // The event carries the same transaction object that was corrected above.
            TradeTransactionEventArgs ei = new TradeTransactionEventArgs() { Transaction = transaction };
            _taskSequencer.Enqueue(obj => TradeTransactionEvent(this, obj as TradeTransactionEventArgs), ei);
        }

        /// <summary>
        /// Applies the same time correction and symbol rules as DispatchTradeTransaction to each
        /// item, then raises a single event for the whole batch.
        /// </summary>
        private void DispatchMassTradeTransaction(List<TradeTransaction> lstTransaction)
        {
            // Transactions are added to the args' own list, so the caller's list is not handed to
            // subscribers.
            MassTradeTransactionEventArgs ei = new MassTradeTransactionEventArgs();

            // lstTransaction must not be null, or the foreach throws. An empty list still produces
            // one event with no transactions.
            foreach (TradeTransaction trade in lstTransaction)
            {
                FdkConverter.CorrectTimes(trade, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);

                if (trade.Type != TradeTransactionType.Balance || trade.Reason == TradeTransactionReason.Dividend)
                {
                    if (trade.Type != TradeTransactionType.Order && trade.Type != TradeTransactionType.None)
                    {
                        try
                        {
                            if (!string.IsNullOrEmpty(trade.SymbolName))
                                trade.Symbol = _tradingData.Symbols[trade.SymbolName];
                        }
                        catch (Exception ex) { }
                    }
                }

                // Every input item is added, including those whose symbol could not be resolved.
                ei.Transactions.Add(trade);
            }

            _taskSequencer.Enqueue(obj => MassTradeTransactionEvent(this, obj as MassTradeTransactionEventArgs), ei);
        }

        private void DispatchTriggerReport(ContingentOrderTriggerReport report)
        {
            FdkConverter.CorrectTimes(report, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);

            ContingentOrderTriggerReportEventArgs ei = new ContingentOrderTriggerReportEventArgs() { Report = report };
            _taskSequencer.Enqueue(obj => ContingentOrderTriggerReportEvent(this, obj as ContingentOrderTriggerReportEventArgs), ei);
        }

        private void DispatchMassTriggerReport(List<ContingentOrderTriggerReport> lstReports)
        {
            // As with trade transactions, reports are copied into the args' list and an empty
            // input still raises one event.
            var ei = new MassContingentOrderTriggerReportEventArgs();

            foreach (ContingentOrderTriggerReport r in lstReports)
            {
                // Trigger reports need only time correction. No symbol lookup is done for them.
                FdkConverter.CorrectTimes(r, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);

                ei.Reports.Add(r);
            }

            _taskSequencer.Enqueue(obj => MassContingentOrderTriggerReportEvent(this, obj as MassContingentOrderTriggerReportEventArgs), ei);
        }

        private void DispatchDailySnapshots(List<Common.Reports.DailyAccountSnapshot> lstSnapshot)
        {
            // The list is passed by reference without correction. Snapshot times are handled
            // during conversion in GetDailyAccountSnapshots.
            var ei = new DailyAccountSnapshotsEventArgs() { Snapshots = lstSnapshot };
            _taskSequencer.Enqueue(obj => DailyAccountSnapshotsEvent(this, obj as DailyAccountSnapshotsEventArgs), ei);
        }

        private void DispatchProgressGettingTradeTransactions(int progress)
        {
            // Nothing in this class calls this method, so ProgressGettingTradeTransactionsEvent is
            // raised only if other code invokes it.
            ProgressLoadingDataEventArgs ei = new ProgressLoadingDataEventArgs() { Progress = progress };

            _taskSequencer.Enqueue(obj => ProgressGettingTradeTransactionsEvent(this, obj as ProgressLoadingDataEventArgs), ei);
        }

        private void DispatchNetPositionReport(NetPositionReport npReport)
        {
            // Unlike the other reports, no CorrectTimes call is made here, because position times
            // are adjusted in the converter.
            NetPositionReportEventArgs ei = new NetPositionReportEventArgs() { Report = npReport };
            _taskSequencer.Enqueue(obj => NetPositionReportEvent(this, obj as NetPositionReportEventArgs), ei);
        }

        private void DispatchMassNetPositionReport(List<NetPositionReport> positionReports)
        {
            // The list is passed by reference. Subscribers see the same instance the caller built.
            var ei = new MassNetPositionReportEventArgs() { Positions = positionReports };
            _taskSequencer.Enqueue(obj => MassNetPositionReportEvent(this, obj as MassNetPositionReportEventArgs), ei);
        }

        private void DispatchPortfolioSymbols(HashSet<string> portfolioSymbols)
        {
            // The set is copied, so later changes to the caller's set do not reach subscribers.
            var ei = new SymbolNamesSetEventArgs() { SymbolNames = new HashSet<string>(portfolioSymbols) };
            // The copied set is passed as the state object and cast back inside the lambda.
            _taskSequencer.Enqueue(obj => PortfolioSymbolsReportEvent(this, obj as SymbolNamesSetEventArgs), ei);
        }

        private void DispatchTradeNotification(TradeNotification tn)
        {
            // The notification is queued unchanged. No times are corrected for trade
            // notifications.
            TradeNotificationEventArgs ei = new TradeNotificationEventArgs() { Info = tn };
            _taskSequencer.Enqueue(obj => TradeNotificationEvent(this, obj as TradeNotificationEventArgs), ei);
        }

        private void DispatchBalanceNotification(BalanceNotification bn)
        {
            // The already built balance notification is wrapped and queued with no further
            // changes.
            BalanceNotificationEventArgs ei = new BalanceNotificationEventArgs() { Info = bn };
            _taskSequencer.Enqueue(obj => BalanceNotificationEvent(this, obj as BalanceNotificationEventArgs), ei);
        }


        private void DispatchTradeServerInfo(TradeServerInfo tradeServerInfo, AccountInfo accountInfo)
        {
            // Args are built before the storage step, so the event always carries the server info
            // as given, even when nothing is stored.
            var ei = new TradeServerInfoEventArgs() { TradeServerInfo = tradeServerInfo, AccountInfo = accountInfo };
            if(_login != null && tradeServerInfo != null)
            {
                // The secondary quote history address is stored per server address and login
                // before the event is queued.
                Config.Instance.Trading.StoreCdnAddress(_login.Server.Address, _login.Login, tradeServerInfo.SecondaryQuoteHistoryStorageAddress);
            }
            // Queued after storage, so by the time subscribers react the address is already
            // stored.
            _taskSequencer.Enqueue(obj => TradeServerInfoEvent(this, obj as TradeServerInfoEventArgs), ei);
        }

        /// <summary>
        /// CorrectTimes changes each split in place; Select only passes the same objects on into a
        /// new list.
        /// </summary>
        private void DispatchSplits(List<Split> lstSplits)
        {
            // ToList forces the Select at this point, so all corrections finish before the event
            // is queued.
            var ei = new SplitsEventArgs()
            {
                Splits = lstSplits.Select(s =>
                {
                    FdkConverter.CorrectTimes(s, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                    return s;
                })
                .ToList()
            };

            _taskSequencer.Enqueue(obj => SplitsEvent(this, obj as SplitsEventArgs), ei);


        }

        private void DispatchDividends(List<Dividend> lstDividends)
        {
            // Dividends get the same forced in-place correction as splits before queuing.
            var ei = new DividendsEventArgs()
            {
                Dividends = lstDividends.Select(d =>
                {
                    FdkConverter.CorrectTimes(d, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                    return d;
                })
                .ToList()
            };

            _taskSequencer.Enqueue(obj => DividendsEvent(this, obj as DividendsEventArgs), ei);
        }

        private void DispatchMergerAndAcquisition(List<MergerAndAcquisition> lstMergerAndAcquisition)
        {
            // Merger and acquisition records are corrected in place the same way before queuing.
            var ei = new MergerAndAcquisitionsEventArgs()
            {
                MergerAndAcquisitions = lstMergerAndAcquisition.Select(ma =>
                {
                    FdkConverter.CorrectTimes(ma, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                    return ma;
                })
                .ToList()
            };

            _taskSequencer.Enqueue(obj => MergerAndAcquisitionsEvent(this, obj as MergerAndAcquisitionsEventArgs), ei);
        }

        /// <summary>
        /// Blocks the caller until the connection manager finishes starting. The login argument is
        /// not used; the connection uses the login given to Initialize.
        /// </summary>
        public bool Start(LoginInfo login)
        {
            // GetAwaiter().GetResult() rethrows the task's original exception rather than wrapping
            // it in an AggregateException.
            return _connectionManager.DoStart().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Waits for pending request tasks first, so none of them runs against a stopped
        /// connection. Stopping the connection is skipped if Initialize never ran.
        /// </summary>
        public void Stop()
        {
            // Two concurrent Stop calls wait here one at a time, and the wait for pending tasks
            // completes before the connection stop below begins.
            lock (_pending)
            {
                _pending.WaitAndStop();
            }

            // Returns before touching the connection manager when the trader was never given a
            // connection string.
            if (!_isTradeInitialized) return;

            // Blocks the calling thread until the manager has stopped. The trader itself is
            // stopped through the state-controller Stop.
            _connectionManager.DoStop().GetAwaiter().GetResult();
        }

        public bool CanStop()
        {
            // Stopping is never refused by this adapter.
            return true;
        }

        /// <summary>
        /// Returns 0 unless connected, so no network stats are read from an idle session.
        /// </summary>
        public long GetBytesReceived()
        {
            // The session activity is read only when IsActive holds, so a disconnected adapter
            // returns 0 rather than stale counters.
            long result = 0;
            if (IsActive)
                result = _trader.Network.GetLastSessionActivity().DataBytesReceived;

            return result;
        }

        public long GetBytesSent()
        {
            // Same guard as GetBytesReceived, reporting bytes sent instead.
            long result = 0;
            if (IsActive)
                result = _trader.Network.GetLastSessionActivity().DataBytesSent;

            return result;
        }

        public void GoOffline()
        {
            // Blocks until the connection manager finishes its go-offline step.
            _connectionManager.GoOffline().GetAwaiter().GetResult();
        }

        // Required to confirm 2fa code or to resume login
        public void TwoFactorAuthClientResponse(TwoFactorClientReason twoFactorClientReason, string code = "")
        {
            // _trader.IsStarted gates both sends. A stopped trader only logs a debug line.
            try
            {
                // A code is sent as the client's response to the server's request. A resume is sent
                // only while connected. Any other reason does nothing. Errors are logged, never
                // thrown.
                if (_trader.IsStarted)
                {
                    if (twoFactorClientReason == TwoFactorClientReason.ClientResponse)
                    {
                        LoggerClass.Instance.Debug(LogSource.BusinessAdapter, "Trading, send SendTwoFactorLogin Response");
                        _trader.Server.SendTwoFactorLoginResponse(code);
                    }
                    else if (twoFactorClientReason == TwoFactorClientReason.ClientResume &&
                             IsActive)
                    {
                        LoggerClass.Instance.Debug(LogSource.BusinessAdapter, "Trading, send SendTwoFactorLogin Resume");
                        _trader.Server.SendTwoFactorLoginResume();
                    }
                }
                else
                {
                    LoggerClass.Instance.Debug(LogSource.BusinessAdapter, $"Trading, error: Can't send {twoFactorClientReason}, trader is stopped or not connected");
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.BusinessAdapter, "Trading, error sending TwoFactorResponse. " + ex.Message);
            }
        }

        #endregion

        #region ITrade
        /// <summary>
        /// State is owned by the connection manager. This property only forwards it.
        /// </summary>
        public ConnectionState ConnectionState => _connectionManager.ConnectionState;

        public bool IsActive
        {
            // Both Connected and Online count as active. Every request method and cache read uses
            // this check.
            get { return ConnectionState == ConnectionState.Connected || ConnectionState == ConnectionState.Online; }
        }

        /// <summary>
        /// Used in every time conversion here, both when sending times to the server and when
        /// correcting received times, so it should be set before requests are made.
        /// </summary>
        public TradeTimeKind TradeTimeKind { get; set; }

        public int OperationTimeout
        {
            // Reads the FDK value directly, so it returns DefaultTimeOut when zero was assigned.
            get { return _trader.SynchOperationTimeout; }

            // Zero means use the default of 30 000 ms rather than no timeout.
            set { _trader.SynchOperationTimeout = value == 0 ? DefaultTimeOut : value; }
        }


        /// <summary>
        /// Both legs are checked and sent in one FDK call. Only request1 receives the error result
        /// and the status event; request2 changes only when there is no connection.
        /// </summary>
        public void NewOcoOrders(NewOrderRequest request1, NewOrderRequest request2)
        {
            // The task is started before it is registered in the pending set, so it may already be
            // running or finished when AddOperation sees it.
            var pendingTask = Task.Factory.StartNew(() =>
            {
                try
                {
                    // A null leg throws here and the catch marks request1. If request1 itself is
                    // null, marking it throws again inside the catch.
                    CheckRequest(request1);
                    CheckRequest(request2);

                    // Both legs get NoConnection. Only request1's status is dispatched by the
                    // finally block.
                    if (!IsActive)
                    {
                        request1.Result = RequestResult.NoConnection;
                        request2.Result = RequestResult.NoConnection;
                        return;
                    }

                    // Both legs are sent under request1's symbol. request2's symbol is not read.
                    string symbolCode = request1.Symbol.UniqueName;

                    OrderType orderType1, orderType2;
                    OrderSide side1, side2;
                    double volume1, volume2;
                    double? price1, price2, stopPrice1, stopPrice2, maxVisibility1, maxVisibility2, stopLoss1, stopLoss2,
                        takeProfit1, takeProfit2, slippage1, slippage2;
                    bool oneCancelsTheOtherFlag1, oneCancelsTheOtherFlag2;
                    bool ocoEqualVolume1, ocoEqualVolume2;
                    long? relatedOrderId1, relatedOrderId2;
                    OrderTimeInForce? orderTimeInForce1, orderTimeInForce2;
                    DateTime? expiration1, expiration2;
                    string comment1, comment2;
                    string tag1, tag2;
                    int? magic1, magic2;
                    string clientOrderId1, clientOrderId2;
                    ContingentOrderTriggerType? triggerType1, triggerType2;
                    DateTime? triggerTime1, triggerTime2;
                    long? orderIdTriggeredBy1, orderIdTriggeredBy2;
                    // Each leg is mapped with the same rules, including expiration and trigger
                    // time conversion, before the single FDK call.
                    DefineNewFdkOrderDetailsByRequest(request1, out orderType1, out side1, out price1, out stopPrice1,
                        out volume1, out maxVisibility1, out stopLoss1, out takeProfit1, out slippage1,
                        out oneCancelsTheOtherFlag1, out ocoEqualVolume1, out relatedOrderId1, out orderTimeInForce1,
                        out expiration1, out comment1, out tag1, out magic1, out clientOrderId1, out triggerType1,
                        out triggerTime1, out orderIdTriggeredBy1);
                    DefineNewFdkOrderDetailsByRequest(request2, out orderType2, out side2, out price2, out stopPrice2,
                        out volume2, out maxVisibility2, out stopLoss2, out takeProfit2, out slippage2,
                        out oneCancelsTheOtherFlag2, out ocoEqualVolume2, out relatedOrderId2, out orderTimeInForce2,
                        out expiration2, out comment2, out tag2, out magic2, out clientOrderId2, out triggerType2,
                        out triggerTime2, out orderIdTriggeredBy2);

                    // Only the trigger fields of the second leg are passed to SendOcoOrders.
                    Tuple<TradeRecord, TradeRecord> result = _trader.Server.SendOcoOrders(symbolCode,
                        clientOrderId1, orderType1, side1, volume1, maxVisibility1, price1, stopPrice1, orderTimeInForce1,
                        expiration1, stopLoss1, takeProfit1, comment1, tag1, magic1, slippage1, clientOrderId2,
                        orderType2, side2, volume2, maxVisibility2, price2, stopPrice2, orderTimeInForce2,
                        expiration2, stopLoss2, takeProfit2, comment2, tag2, magic2, slippage2,
                        triggerType2, triggerTime2, orderIdTriggeredBy2);
                    // Either leg missing from the result counts as a failure for request1.
                    if (result.Item1 == null || result.Item2 == null)
                        throw new Exception("Unknown error. The method DataTradeServer.SendOrder() returned null.");
                }
                catch (Exception e)
                {
                    // Any error, from either leg's check, mapping or sending, is recorded on
                    // request1 only.
                    HandleExceptions(e, request1);
                }
                finally
                {
                    // The status is dispatched whatever the outcome, including the NoConnection
                    // early return.
                    DispatchRequestStatus(request1);
                }
            });

            _pending.AddOperation(pendingTask);
        }

        /// <summary>
        /// Maps a client order request to FDK arguments. A stop order drops the limit price, a
        /// stop-limit keeps both prices, and other types drop the stop price. Expiration and
        /// trigger time are converted to UTC using the session timezone.
        /// </summary>
        private void DefineNewFdkOrderDetailsByRequest(NewOrderRequest request,
            out OrderType orderType, out OrderSide side, out double? price, out double? stopPrice,
            out double volume, out double? maxVisibility, out double? stopLoss, out double? takeProfit,
            out double? slippage, out bool oneCancelsTheOtherFlag, out bool ocoEqualVolume, out long? relatedOrderId,
            out OrderTimeInForce? orderTimeInForce, out DateTime? expiration, out string comment, out string tag,
            out int? magic, out string clientOrderId, out ContingentOrderTriggerType? triggerType,
            out DateTime? triggerTime, out long? orderIdTriggeredBy)
        {
            // The type and side are mapped through extension methods before the price rules below
            // depend on the FDK type.
            orderType = request.Type.ToFdkOrderType();
            side = request.Side.ToFdkOrderSide();
            // For example, a stop order with Price 1.2 and StopPrice 1.1 sends price null and stop
            // price 1.1, while a limit order with the same inputs sends price 1.2 and stop price
            // null.
            switch (orderType)
            {
                case OrderType.StopLimit:
                    price = request.Price != null ? (double?)request.Price : null;
                    stopPrice = request.StopPrice != null ? (double?)request.StopPrice : null;
                    break;

                case OrderType.Stop:
                    price = null;
                    stopPrice = request.StopPrice != null ? (double?)request.StopPrice : null;
                    break;

                default:
                    price = request.Price != null ? (double?)request.Price : null;
                    stopPrice = null;
                    break;
            }
            // Volume is cast directly, so it must be non-null in the request.
            volume = (double)request.Volume;
            maxVisibility = request.MaxVisibleVolume != null ? (double?)request.MaxVisibleVolume : null;
            stopLoss = request.StopLoss != null ? (double?)request.StopLoss : null;
            takeProfit = request.TakeProfit != null ? (double?)request.TakeProfit : null;
            slippage = request.Slippage != null ? (double?)request.Slippage : null;
            oneCancelsTheOtherFlag = request.OneCancelsTheOtherFlag;
            ocoEqualVolume = request.OcoEqualVolume;
            relatedOrderId = request.RelatedOrderId;
            // The time in force is derived from whether an expiration is set and from the IOC
            // flag.
            orderTimeInForce = request.Expiration.GetFdkOrderTimeInForce(request.ImmediateOrCancel);
            // Expiration is kept in request time when null and converted otherwise. The
            // time-in-force choice above uses the unconverted request value.
            expiration = request.Expiration;
            if (expiration != null)
            {
                expiration = Fdk2Converter.AdjustTimeToUTC((DateTime)expiration, TradeTimeKind,
                    _sessionInfo.ServerTimeZoneOffset);
            }
            comment = request.Comment;
            tag = request.Tag;
            magic = request.Magic;
            // Client order id, comment, tag and magic are passed through unchanged.
            clientOrderId = request.CliendOrderId;
            // A null trigger type is handed to the extension method, which decides how to map it.
            triggerType = request.TriggerType.ToFdkContingentOrderTriggerType();
            triggerTime = request.TriggerTime;
            if (triggerTime != null)
            {
                triggerTime = Fdk2Converter.AdjustTimeToUTC((DateTime)triggerTime, TradeTimeKind,
                    _sessionInfo.ServerTimeZoneOffset);
            }
            // Copied as is. Only expiration and trigger time receive time conversion in this
            // method.
            orderIdTriggeredBy = request.OrderIdTriggeredBy;
        }

        /// <summary>
        /// Runs on a worker task. The result arrives later through RequestStatusEvent; order state
        /// changes arrive separately as execution reports.
        /// </summary>
        public void NewOrder(NewOrderRequest request)
        {
            // Returns as soon as the task is queued. Callers must watch RequestStatusEvent for the
            // outcome.
            var pendingTask = Task.Factory.StartNew(() =>
            {
                try
                {
                    // A null request throws here, and the catch then tries to mark that same null
                    // request.
                    CheckRequest(request);

                    if (!IsActive)
                    {
                        request.Result = RequestResult.NoConnection;
                        return;
                    }

                    // Symbol must be set. A null symbol throws here and becomes a Failure result.
                    string symbolCode = request.Symbol.UniqueName;

                    OrderType orderType;
                    OrderSide side;
                    double? price, stopPrice;
                    double volume;
                    double? maxVisibility, stopLoss, takeProfit, slippage;
                    bool oneCancelsTheOtherFlag;
                    bool ocoEqualVolume;
                    long? relatedOrderId;
                    OrderTimeInForce? orderTimeInForce;
                    DateTime? expiration;
                    string comment;
                    string tag;
                    int? magic;
                    string clientOrderId;
                    ContingentOrderTriggerType? triggerType;
                    DateTime? triggerTime;
                    long? orderIdTriggeredBy;
                    DefineNewFdkOrderDetailsByRequest(request, out orderType, out side, out price, out stopPrice,
                        out volume, out maxVisibility, out stopLoss, out takeProfit, out slippage,
                        out oneCancelsTheOtherFlag, out ocoEqualVolume, out relatedOrderId, out orderTimeInForce, out expiration,
                        out comment, out tag, out magic, out clientOrderId, out triggerType, out triggerTime, out orderIdTriggeredBy);

                    // SendOrderEx receives ImmediateOrCancel directly as well as through the
                    // derived time in force.
                    TradeRecord order = _trader.Server.SendOrderEx(clientOrderId, symbolCode,
                        orderType, side, volume, maxVisibility, price, stopPrice, stopLoss, takeProfit,
                        orderTimeInForce, expiration, comment, tag, magic, request.ImmediateOrCancel, slippage,
                        oneCancelsTheOtherFlag, ocoEqualVolume, relatedOrderId, triggerType, triggerTime,
                        orderIdTriggeredBy);
                    // A null record without an exception is still turned into a failed request.
                    if (order == null)
                        throw new Exception("Unknown error. The method DataTradeServer.SendOrder() returned null.");
                }
                catch (Exception e)
                {
                    // Execution rejections become Rejected. Every other exception becomes Failure
                    // with the exception text.
                    HandleExceptions(e, request);
                }
                finally
                {
                    // The finally also runs on the NoConnection early return, so that result is
                    // always reported.
                    DispatchRequestStatus(request);
                }
            });

            _pending.AddOperation(pendingTask);
        }

        public void CancelOrder(CancelOrderRequest request)
        {
            // Follows the same task, check and status pattern as NewOrder.
            var pendingTask = Task.Factory.StartNew(() =>
            {
                try
                {
                    CheckRequest(request);

                    if (!IsActive)
                    {
                        request.Result = RequestResult.NoConnection;
                        return;
                    }

                    // OrderId must have a value; .Value throws otherwise, and the catch turns that
                    // into Failed.
                    string orderIdStr = request.OrderId.Value.ToString();

                    // Completion of the cancel on the server side arrives later as an execution
                    // report, not through this status.
                    _trader.Server.DeletePendingOrder(orderIdStr);
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    DispatchRequestStatus(request);
                }
            });

            _pending.AddOperation(pendingTask);
        }

        public void ModifyOrder(ModifyOrderRequest request)
        {
            var pendingTask = Task.Factory.StartNew(() =>
            {
                try
                {
                    CheckRequest(request);

                    if (!IsActive)
                    {
                        request.Result = RequestResult.NoConnection;
                        return;
                    }

                    string orderIdStr = ((long)request.OrderId).ToString();
                    string symbol = request.Symbol.UniqueName;

                    // Side and type go through the same extension mappings as for new orders.
                    OrderSide side = request.Side.ToFdkOrderSide();
                    OrderType type = request.Type.ToFdkOrderType();

                    // Prices follow the same per-type rules as new orders: a stop order sends only
                    // a stop price, a limit order only a price.
                    double? newPrice, newStopPrice;
                    if (type == OrderType.Stop)
                    {
                        newPrice = null;
                        newStopPrice = request.NewStopPrice != null ? (double?)request.NewStopPrice : null;
                    }
                    else if (type == OrderType.StopLimit)
                    {
                        newPrice = request.NewPrice != null ? (double?)request.NewPrice : null;
                        newStopPrice = request.NewStopPrice != null ? (double?)request.NewStopPrice : null;
                    }
                    else
                    {
                        newPrice = request.NewPrice != null ? (double?)request.NewPrice : null;
                        newStopPrice = null;
                    }

                    // The volume change is a delta passed as given. Null sends no volume change.
                    double? volumeChange = null;

                    volumeChange = request.VolumeChange != null ? (double?)request.VolumeChange : null;

                    double? newMaxVisibility = request.NewMaxVisibleVolume != null ? (double?)request.NewMaxVisibleVolume : null;
                    double? newSL = request.NewSL != null ? (double?)request.NewSL : null;
                    double? newTP = request.NewTP != null ? (double?)request.NewTP : null;
                    double? newSlippage = request.NewSlippage != null ? (double?)request.NewSlippage : null;

                    // Expiration goes through the same UTC adjustment as for new orders, then the
                    // minimum clamp below.
                    var expiration = request.NewExpiration;
                    if(expiration != null)
                    {
                        expiration = Fdk2Converter.AdjustTimeToUTC((DateTime)expiration, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                        // An expiration earlier than the supported minimum is raised to that
                        // minimum instead of being sent as is.
                        if (expiration < DateTimeRangeToNow.MinDateTime)
                        {
                            expiration = DateTimeRangeToNow.MinDateTime;
                        }
                    }
                    string newComment = request.NewComment;
                    // The time in force and the IOC override come from separate request fields and
                    // are sent independently.
                    OrderTimeInForce? newTimeInForce = request.TimeInForce.ToFdkTimeInForce();
                    bool? newIOCOverride = request.IOCOverride;
                    bool? newOneCancelsTheOtherFlag = request.NewOneCancelsTheOtherFlag;
                    long? newRelatedOrderId = request.NewRelatedOrderId;
                    // Trigger time is converted but not clamped, unlike expiration.
                    var triggerTime = request.TriggerTime;
                    if(triggerTime != null)
                    {
                        triggerTime = Fdk2Converter.AdjustTimeToUTC((DateTime)triggerTime, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                    }

                    // The null arguments leave those order fields unchanged.
                    _trader.Server.ModifyTradeRecord(orderIdStr, symbol, type, side, volumeChange,
                        newMaxVisibility, newPrice, newStopPrice, newSL, newTP, newTimeInForce, expiration,
                        newComment, null, null, newIOCOverride, newSlippage, newOneCancelsTheOtherFlag,
                        null, newRelatedOrderId, null, triggerTime, null);
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    DispatchRequestStatus(request);
                }
            });

            _pending.AddOperation(pendingTask);
        }

        public void ClosePosition(ClosePositionRequest request)
        {
            // The operation id is generated on the caller's thread, so it is available to the
            // caller before the task runs.
            request.RequestId = _trader.GenerateOperationId();
            // The generated id is passed to the FDK close call, so it ties the result to this
            // request.
            var pendingTask = Task.Factory.StartNew(() =>
            {
                // Stays null if the call throws, which the catch handles before the result is
                // read.
                ClosePositionResult isSucessed = null;
                try
                {
                    CheckRequest(request);

                    if (!IsActive)
                    {
                        request.Result = RequestResult.NoConnection;
                        return;
                    }

                    // The order id is sent as a string, as the FDK close calls expect.
                    string orderIdStr = request.Order.OrderId.ToString();

                    // For example, Volume 0.5 sends a partial close of 0.5, while a null Volume
                    // closes the whole position.
                    if (request.Volume != null)
                        isSucessed = _trader.Server.ClosePositionPartiallyEx(orderIdStr, (double)request.Volume, request.RequestId);
                    else
                        isSucessed = _trader.Server.ClosePositionEx(orderIdStr, request.RequestId);

                    // A result with Sucess false is reported as Failed with no message, unlike
                    // thrown errors.
                    if (!isSucessed.Sucess)
                        request.Result = RequestResult.Failure;
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    DispatchRequestStatus(request);
                }
            });

            _pending.AddOperation(pendingTask);
        }

        public void CloseByPosition(CloseByPositionRequest request)
        {
            // Generated before the task, as for ClosePosition, although only ClosePosition passes
            // an id to the FDK.
            request.RequestId = _trader.GenerateOperationId();
            var pendingTask = Task.Factory.StartNew(() =>
            {
                try
                {
                    CheckRequest(request);

                    if (!IsActive)
                    {
                        request.Result = RequestResult.NoConnection;
                        return;
                    }

                    string orderIdStr = request.Order.OrderId.ToString();
                    string byOrderIdStr = request.ByOrder.OrderId.ToString();

                    // A false return from the FDK becomes Failure without a message. Exceptions go
                    // through HandleExceptions instead.
                    if (!_trader.Server.CloseByPositions(orderIdStr, byOrderIdStr))
                        request.Result = RequestResult.Failure;
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    DispatchRequestStatus(request);
                }
            });

            _pending.AddOperation(pendingTask);
        }

        /// <summary>
        /// Counted before the task starts, so the counter reflects the request even while it is
        /// queued.
        /// </summary>
        public void GetMassOrdersStatus()
        {
            // Counted even when the task later finds no connection.
            _massOrderRequestCounter.CallOneMoreRequest();
            var pendingTask = Task.Factory.StartNew(() =>
            {
                // The request object is built inside the task, so callers only see it through the
                // status event.
                Request reqStatus = new Request("Request Orders Statuses");
                // Starts as an empty array, so the orders report below never receives null from
                // this method.
                ExecutionReport[] execReports = Array.Empty<ExecutionReport>();

                try
                {
                    if (!IsActive)
                    {
                        reqStatus.Result = RequestResult.NoConnection;
                        return;
                    }

                    // Orders come from the FDK cache, not from a server round trip, so this
                    // reflects the last cached state.
                    var trades = _trader.Cache.TradeRecords;
                    if (trades != null)
                        execReports =
                            trades.Select(ord => FdkConverter.ToClientExecutionReport(ord, _tradingData)).ToArray();
                }
                catch (Exception e)
                {
                    HandleExceptions(e, reqStatus);
                }
                finally
                {
                    // The report is always dispatched, with an empty array on no connection or
                    // error, so the UI refresh cycle can finish and restart the timer.
                    DispatchOrdersStatusReport(execReports, reqStatus);
                    DispatchRequestStatus(reqStatus);
                }
            });

            _pending.AddOperation(pendingTask);
        }

        public void GetPositions()
        {
            _massPositionRequestCounter.CallOneMoreRequest();
            var pendingTask = Task.Factory.StartNew(() =>
            {
                // Same pattern as the orders request, but positions are converted with the same
                // position used as both current and previous.
                Request reqStatus = new Request("Request Positions");
                var positionReports = new List<NetPositionReport>();

                try
                {
                    if (!IsActive)
                    {
                        reqStatus.Result = RequestResult.NoConnection;
                        return;
                    }

                    // Read from the FDK cache. A null cache array leaves the empty list in place.
                    var positions = _trader.Cache.Positions;
                    if (positions != null)
                        positionReports = positions.Select(pos => FdkConverter.ToClientNetPositionReport(pos, pos, _tradingData, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset))
                            .ToList();
                }
                catch (Exception e)
                {
                    HandleExceptions(e, reqStatus);
                }
                finally
                {
                    // An empty list is dispatched on failure for the same reason as the orders
                    // report.
                    DispatchMassNetPositionReport(positionReports);
                    DispatchRequestStatus(reqStatus);
                }
            });

            _pending.AddOperation(pendingTask);
        }

        /// <summary>
        /// Collects the distinct symbols that appear in open trade records and positions.
        /// </summary>
        public void GetPortfolioSymbols()
        {
            var pendingTask = Task.Factory.StartNew(() =>
            {
                Request reqStatus = new Request("Request and Positions");
                // The set keeps each symbol once, so a symbol held both as an order and as a
                // position appears a single time.
                var portfolioSymbols = new HashSet<string>();

                try
                {
                    if (!IsActive)
                    {
                        reqStatus.Result = RequestResult.NoConnection;
                        return;
                    }

                    // Trade records are scanned first, then positions. Both come from the cache
                    // and either may be null.
                    TradeRecord[] trades = _trader.Cache.TradeRecords;
                    if (trades != null)
                    {
                        foreach (var order in trades)
                        {
                            if (!portfolioSymbols.Contains(order.Symbol))
                            {
                                portfolioSymbols.Add(order.Symbol);
                            }
                        }
                    }

                    Position[] positions = _trader.Cache.Positions;
                    if (positions != null)
                    {
                        foreach (var pos in positions)
                        {
                            if (!portfolioSymbols.Contains(pos.Symbol))
                            {
                                portfolioSymbols.Add(pos.Symbol);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    HandleExceptions(e, reqStatus);

                }
                finally
                {
                    // The set is dispatched even when empty or partly filled after an error.
                    DispatchPortfolioSymbols(portfolioSymbols);
                    DispatchRequestStatus(reqStatus);
                }
            });

            _pending.AddOperation(pendingTask);
        }

        public void GetAccountInfo()
        {
            var pendingTask = Task.Factory.StartNew(() =>
            {
                // No request argument is taken. The status carries a fixed description.
                Request request = new Request("Request Account Info");

                try
                {
                    if (!IsActive)
                    {
                        request.Result = RequestResult.NoConnection;
                        return;
                    }

                    // Read from the FDK cache. DispatchAccountInfo then replaces the stored info
                    // and queues the event.
                    FDK.Common.AccountInfo accInfo = _trader.Cache.AccountInfo;

                    // A null cache entry dispatches nothing, but the request still reports
                    // success.
                    if (accInfo != null)
                        DispatchAccountInfo(FdkConverter.ToClientAccountInfo(accInfo, _tradingData));
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    DispatchRequestStatus(request);
                }
            });

            _pending.AddOperation(pendingTask);
        }

        /// <summary>
        /// Only validates the request and connection, then reports the status; no history is
        /// fetched here.
        /// </summary>
        public void GetTradeHistory(TradeHistoryRequest request)
        {
            // Follows the same check, connection test and status dispatch as other requests, with
            // no further work.
            var pendingTask = Task.Factory.StartNew(() =>
            {
                try
                {
                    CheckRequest(request);

                    if (!IsActive)
                    {
                        request.Result = RequestResult.NoConnection;
                        return;
                    }
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    DispatchRequestStatus(request);
                }
            });

            _pending.AddOperation(pendingTask);
        }

        public void GetTradeTransactions(TradeTransactionRequest request)
        {
            var pendingTask = Task.Factory.StartNew(() =>
            {
                // The list and enumerator live outside the try, so code after the finally can read
                // what the try produced.
                List<TradeTransaction> lstTransaction = new List<TradeTransaction>();
                IEnumerator<TradeTransactionReport> enumerator = null;

                try
                {
                    CheckRequest(request);

                    if (!IsActive)
                    {
                        request.Result = RequestResult.NoConnection;
                        return;
                    }

                    // In subscribe mode the server streams from "from" and keeps sending live
                    // updates. In history mode, live updates are cancelled first when no TNS
                    // symbol needs them.
                    if (request.SubscribeToNotifications)
                    {
                        // A null From is passed as null, leaving the start point to the server.
                        var from = request.From != null ? Fdk2Converter.AdjustTimeToUTC((DateTime)request.From, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset) : (DateTime?)null;
                        enumerator = MakeRequestUsingThrottling(() =>
                            _trader.Server.SubscribeTradeTransactionReports(from, request.IsSkipCancel),
                            ClientThrottlingMethod.TradeHistory);
                    }
                    else
                    {
                        var timeDirection = request.Direction.ToFdkTimeDirection();
                        var from = request.From != null ? Fdk2Converter.AdjustTimeToUTC((DateTime)request.From, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset) : (DateTime?)null;
                        var to = request.To != null ? Fdk2Converter.AdjustTimeToUTC((DateTime)request.To, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset) : (DateTime?)null;

                        // The empty check is read without taking the _tradingData lock.
                        if (_tradingData.IsTnsSymbolListEmpty)
                        {
                            MakeRequestUsingThrottling(() => _trader.Server.UnsubscribeTradeTransactionReports(),
                                ClientThrottlingMethod.TradeHistory);
                        }

                        // A history request rejected for a non-busy reason yields null here, which
                        // the finally turns into a Failure.
                        enumerator = MakeRequestUsingThrottling(
                            () => _trader.Server.GetTradeTransactionReportsHistory(timeDirection, from, to,
                                request.IsSkipCancel).GetEnumerator(), ClientThrottlingMethod.TradeHistory);
                    }
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    // A successful call that produced no enumerator is reported as a failure. The
                    // status is sent before the items are read, so consumers see the status before
                    // the batch.
                    if (request.Result == RequestResult.Success && enumerator == null)
                    {
                        request.Result = RequestResult.Failure;
                        request.Message = "Received 0 TradeTransactionReports";
                    }

                    DispatchRequestStatus(request);
                }

                // A NoConnection return skips everything from here on, so no batch event is raised
                // in that case. After other errors the enumerator is null and an empty batch is
                // still raised.
                if (enumerator != null)
                {
                    int i = 0;
                    try
                    {
                        // Reading stops at the first null Current. The partial list is still
                        // dispatched if reading throws.
                        enumerator.MoveNext();
                        // The first item is read by the MoveNext above. Its return value is not
                        // checked, so the loop relies on Current becoming null at the end.
                        while (enumerator.Current != null)
                        {
                            TradeTransaction trade = FdkConverter.ToClientTradeTransaction(enumerator.Current, _tradingData);
                            lstTransaction.Add(trade);
                            i++;
                            enumerator.MoveNext();
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerClass.Instance.DebugFormat(LogSource.BusinessAdapter,
                            "!!! Error while getting TradeTransactionReports: {0}", ex.ToString());
                    }
                    finally
                    {
                        // Disposed even when reading throws, so the FDK enumerator is released on
                        // every path that created it.
                        enumerator.Dispose();
                    }
                }

                // Dispatched with whatever was read, so a failed or empty read still produces one
                // batch event.
                DispatchMassTradeTransaction(lstTransaction);
            });

            _pending.AddOperation(pendingTask);
        }

        /// <summary>
        /// Returns null on any setup error. Items are converted lazily as the caller enumerates, so
        /// errors during iteration reach the caller.
        /// </summary>
        public IEnumerator<TradeTransaction> GetTradeTransactionsEnumerator(TimeDirection direction, DateTime? from, DateTime? to, bool skipCanceled, bool adjustTime)
        {
            // Setup errors are caught here. Errors raised while the caller enumerates are not.
            try
            {
                var timeDirection = direction.ToFdkTimeDirection();

                // Inputs are converted only when adjustTime is set. Otherwise from and to are sent
                // to the server as given.
                if (adjustTime)
                {
                    from = from != null ? Fdk2Converter.AdjustTimeToUTC((DateTime)from, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset) : (DateTime?) null;
                    to = to != null ? Fdk2Converter.AdjustTimeToUTC((DateTime)to, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset) : (DateTime?)null;
                }

                // The throttling wait covers only creating the enumerator. Conversion of each item
                // happens later as the caller calls MoveNext.
                return MakeRequestUsingThrottling(() => _trader.Server
                    .GetTradeTransactionReportsHistory(timeDirection, from, to, skipCanceled)
                    .Select(ttr =>
                    {
                        var transaction = FdkConverter.ToClientTradeTransaction(ttr, _tradingData);
                        if (adjustTime)
                        {
                            FdkConverter.CorrectTimes(transaction, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                        }

                        return transaction;
                    })
                    .GetEnumerator(), ClientThrottlingMethod.TradeHistory);
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        /// <summary>
        /// Guarded by the _tradingData lock; adding a symbol twice has no effect.
        /// </summary>
        public void AddTnsSymbolToHaveTradeTransactionsUpdate(string uniqueSymbolName)
        {
            // Both the check and the add run under the same lock used for other TNS list access.
            lock (_tradingData)
            {
                if (!_tradingData.TnsMyTradeSymbols.Contains(uniqueSymbolName))
                {
                    _tradingData.TnsMyTradeSymbols.Add(uniqueSymbolName);
                }
            }
        }

        /// <summary>
        /// Removing a symbol that is not in the list is harmless. The unsubscribe check below still
        /// runs.
        /// </summary>
        public void RemoveTnsSymbolToHaveTradeTransactionsUpdate(string uniqueSymbolName, bool isStillNeedToHaveTradeTransactionsUpdates)
        {
            lock (_tradingData)
            {
                // Contains and Remove run together under the lock, so another thread cannot change
                // the list between them.
                if (_tradingData.TnsMyTradeSymbols.Contains(uniqueSymbolName))
                {
                    _tradingData.TnsMyTradeSymbols.Remove(uniqueSymbolName);
                }
            }

            // Unsubscribes only when no symbol is left, the caller does not still need updates,
            // and the connection is up. The emptiness check runs outside the lock.
            if (_tradingData.IsTnsSymbolListEmpty && !isStillNeedToHaveTradeTransactionsUpdates &&
                IsActive)
            {
                MakeRequestUsingThrottling(() => _trader.Server.UnsubscribeTradeTransactionReports(),
                    ClientThrottlingMethod.TradeHistory);
            }
        }

        /// <summary>
        /// Synchronous and blocking. Returns an empty list on any error, losing items already read.
        /// Times are converted to client time.
        /// </summary>
        public List<TradeTransaction> GetTradeTransactions(DateTime from, bool skipCanceled)
        {
            // Collected locally and returned only after the whole stream is read.
            List<TradeTransaction> lstTransaction = new List<TradeTransaction>();

            try
            {
                // The from argument is reassigned to the adjusted time before the subscription is
                // made.
                from = Fdk2Converter.AdjustTimeToUTC(@from, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                var enumerator = MakeRequestUsingThrottling(() =>
                        _trader.Server.SubscribeTradeTransactionReports(from, skipCanceled),
                    ClientThrottlingMethod.TradeHistory);

                // A non-busy reject gives a null enumerator, which returns an empty list without
                // logging.
                if (enumerator != null)
                {
                    // The enumerator is not disposed here, which keeps the live subscription in
                    // place as the comment below describes.
                    enumerator.MoveNext();
                    while (enumerator.Current != null)
                    {
                        var transaction = FdkConverter.ToClientTradeTransaction(enumerator.Current, _tradingData);
                        FdkConverter.CorrectTimes(transaction, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                        lstTransaction.Add(transaction);
                        enumerator.MoveNext();
                    }
                }
            }
            catch (Exception e)
            {
                LogException(e);
                return new List<TradeTransaction>();
            }

            // There is no need to unsubscribe from trade transaction reports.
            // If we unsubscribe, we will miss events happened after unsubscribe.

            return lstTransaction;
        }

        /// <summary>
        /// Mirrors GetTradeTransactions, using the trigger report subscription and history calls
        /// and the same throttling method.
        /// </summary>
        public void GetContingentOrderTriggerReports(TradeTransactionRequest request)
        {
            var pendingTask = Task.Factory.StartNew(() =>
            {
                var lstReports = new List<ContingentOrderTriggerReport>();
                IEnumerator<FDK.Common.ContingentOrderTriggerReport> enumerator = null;

                try
                {
                    CheckRequest(request);

                    if (!IsActive)
                    {
                        request.Result = RequestResult.NoConnection;
                        return;
                    }

                    // Subscribe mode streams from the adjusted From and keeps live trigger updates
                    // on.
                    if (request.SubscribeToNotifications)
                    {
                        var from = request.From != null ? Fdk2Converter.AdjustTimeToUTC((DateTime) request.From, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset) : (DateTime?) null;
                        enumerator = MakeRequestUsingThrottling(() =>
                                _trader.Server.SubscribeContingentOrderTriggerReports(from, request.IsSkipCancel),
                            ClientThrottlingMethod.TradeHistory);
                    }
                    else
                    {
                        var timeDirection = request.Direction.ToFdkTimeDirection();
                        var from = request.From != null ? Fdk2Converter.AdjustTimeToUTC((DateTime)request.From, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset) : (DateTime?)null;
                        var to = request.To != null ? Fdk2Converter.AdjustTimeToUTC((DateTime)request.To, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset) : (DateTime?)null;

                        // Live trigger report updates are always cancelled before a history query.
                        MakeRequestUsingThrottling(() => _trader.Server.UnsubscribeContingentOrderTriggerReports(),
                            ClientThrottlingMethod.TradeHistory);

                        // Created only after the unsubscribe call above has returned.
                        enumerator = MakeRequestUsingThrottling(
                            () => _trader.Server
                                .GetContingentOrderTriggerReportsHistory(timeDirection, from, to, request.IsSkipCancel)
                                .GetEnumerator(),
                            ClientThrottlingMethod.TradeHistory);
                    }
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    // Success with no enumerator is turned into a Failure with a fixed message
                    // before the status is sent.
                    if (request.Result == RequestResult.Success && enumerator == null)
                    {
                        request.Result = RequestResult.Failure;
                        request.Message = "Received 0 ContingentOrderTriggerReports";
                    }

                    DispatchRequestStatus(request);
                }

                // As with trade transactions, a NoConnection return never reaches this point, but
                // other errors still lead to an empty batch below.
                if (enumerator != null)
                {
                    int i = 0;
                    try
                    {
                        enumerator.MoveNext();
                        while (enumerator.Current != null)
                        {
                            var report = FdkConverter.ToClientContingentOrderTriggerReport(enumerator.Current, _tradingData);
                            lstReports.Add(report);
                            i++;
                            enumerator.MoveNext();
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerClass.Instance.DebugFormat(LogSource.BusinessAdapter,
                            "!!! Error while getting ContingentOrderTriggerReports: {0}", ex.ToString());
                    }
                    finally
                    {
                        enumerator.Dispose();
                    }
                }

                // One batch event carries every report read before the end or before an error.
                DispatchMassTriggerReport(lstReports);
            });

            _pending.AddOperation(pendingTask);
        }

        /// <summary>
        /// Same lazy, throttled pattern as GetTradeTransactionsEnumerator, with skipFailed passed
        /// as the skip flag.
        /// </summary>
        public IEnumerator<ContingentOrderTriggerReport> GetContingentOrderTriggerReportsEnumerator(TimeDirection direction, DateTime? from, DateTime? to, bool skipFailed, bool adjustTime)
        {
            try
            {
                var timeDirection = direction.ToFdkTimeDirection();

                if (adjustTime)
                {
                    from = from != null ? Fdk2Converter.AdjustTimeToUTC((DateTime)from, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset) : (DateTime?)null;
                    to = to != null ? Fdk2Converter.AdjustTimeToUTC((DateTime)to, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset) : (DateTime?)null;
                }

                return MakeRequestUsingThrottling(() => _trader.Server
                    .GetContingentOrderTriggerReportsHistory(timeDirection, from, to, skipFailed)
                    .Select(report =>
                    {
                        var transaction = FdkConverter.ToClientContingentOrderTriggerReport(report, _tradingData);
                        if (adjustTime)
                        {
                            FdkConverter.CorrectTimes(transaction, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                        }

                        return transaction;
                    })
                    .GetEnumerator(), ClientThrottlingMethod.TradeHistory);
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        public void GetDailyAccountSnapshots(TradeTransactionRequest request)
        {
            var pendingTask = Task.Factory.StartNew(() =>
            {
                // Kept outside the try, so both the early-return branch and the final dispatch can
                // send it.
                var lstSnapshot = new List<Common.Reports.DailyAccountSnapshot>();
                AccountReports accountReports = null;

                try
                {
                    CheckRequest(request);

                    // A missing date range is reported as NoConnection too. An empty snapshot
                    // batch is still dispatched, so the waiter receives an answer.
                    if (!IsActive || request.From == null || request.To == null)
                    {
                        request.Result = RequestResult.NoConnection;
                        DispatchDailySnapshots(lstSnapshot);
                        return;
                    }

                    // The range is shifted forward by 1 day at the start and 2 days at the end.
                    // For example, From 1 Mar and To 5 Mar query 2 Mar to 7 Mar.
                    var from = Fdk2Converter.AdjustTimeFromFileTimeUtc(request.From.Value.AddDays(1));
                    // Both dates are shifted before conversion, as the comment above shows. The
                    // direction is mapped separately.
                    var to = Fdk2Converter.AdjustTimeFromFileTimeUtc(request.To.Value.AddDays(2));
                    var timeDirection = request.Direction.ToFdkTimeDirection();

                    // Uses the DailyAccountSnapshots throttling method rather than TradeHistory,
                    // so these requests are counted separately.
                    accountReports = MakeRequestUsingThrottling(
                        () => _trader.Server.GetAccountHistory(timeDirection, from, to),
                        ClientThrottlingMethod.DailyAccountSnapshots);
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    // A non-busy reject leaves accountReports null, which is reported as Failure
                    // with a fixed message.
                    if (request.Result == RequestResult.Success && accountReports == null)
                    {
                        request.Result = RequestResult.Failure;
                        request.Message = "Received 0 DailyAccountSnapshots";
                    }

                    DispatchRequestStatus(request);
                }

                if (accountReports != null)
                {
                    try
                    {
                        // Each report is converted with the current time kind and server offset.
                        // An error keeps the snapshots converted so far.
                        foreach (FDK.Common.AccountReport accountReport in accountReports)
                        {
                            var snapshot = FdkConverter.ToClientDailySnapshot(accountReport, _tradingData,
                                TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                            lstSnapshot.Add(snapshot);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerClass.Instance.DebugFormat(LogSource.BusinessAdapter,
                            "!!! Error while getting Daily Account Snapshots: {0}", ex.ToString());
                    }
                }

                // Reached after success or an exception, but not after the early-return branch,
                // which already dispatched its own empty batch.
                DispatchDailySnapshots(lstSnapshot);
            });

            _pending.AddOperation(pendingTask);
        }

        public void GetTradeServerInfo()
        {
            // Also started from OnTraderNotify on Config updates, so several of these tasks can
            // overlap.
            var pendingTask = Task.Factory.StartNew(() =>
            {
                Request request = new Request("Request Trade Server Info");

                try
                {
                    if (!IsActive)
                    {
                        request.Result = RequestResult.NoConnection;
                        return;
                    }

                    // Both values come from the FDK cache. The account info is converted again
                    // here and sent inside the server info event rather than through
                    // AccountInfoEvent.
                    var infoSrc = _trader.Cache.TradeServerInfo;
                    var allInfo = _trader.Cache.AccountInfo;

                    // The event is queued inside the try, so a conversion error skips it and the
                    // request reports the exception instead.
                    DispatchTradeServerInfo(FdkConverter.ToClientTradeServerInfo(infoSrc), FdkConverter.ToClientAccountInfo(allInfo, _tradingData));
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    DispatchRequestStatus(request);
                }
            });

            _pending.AddOperation(pendingTask);
        }

        public void GetSplitList()
        {
            // Splits come from a server call rather than the cache.
            var pendingTask = Task.Factory.StartNew(() =>
            {
                Request request = new Request("Request Split List");

                try
                {
                    if (!IsActive)
                    {
                        request.Result = RequestResult.NoConnection;
                        return;
                    }

                    var splits = _trader.Server.GetSplitList();

                    // Null entries are dropped before conversion. A null list dispatches nothing
                    // while the request still reports success.
                    if (splits != null)
                        DispatchSplits(
                            splits.Where(s => s != null)
                                .Select(s => FdkConverter.ToClientSplit(s, _tradingData)).ToList());
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    DispatchRequestStatus(request);
                }
            });

            _pending.AddOperation(pendingTask);
        }

        public void GetDividendList()
        {
            // Same flow as the split list: a server call, null entries dropped, then a
            // time-corrected batch.
            var pendingTask = Task.Factory.StartNew(() =>
            {
                Request request = new Request("Request Dividend List");

                try
                {
                    if (!IsActive)
                    {
                        request.Result = RequestResult.NoConnection;
                        return;
                    }

                    var dividends = _trader.Server.GetDividendList();

                    if (dividends != null)
                        DispatchDividends(
                            dividends.Where(d => d != null)
                                .Select(d => FdkConverter.ToClientDividend(d, _tradingData)).ToList());
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    DispatchRequestStatus(request);
                }
            });

            _pending.AddOperation(pendingTask);
        }

        public void GetMergerAndAcquisitionList()
        {
            var pendingTask = Task.Factory.StartNew(() =>
            {
                // Reads the list from the server rather than from the cache.
                Request request = new Request("Request Merger and Acquisition List");

                try
                {
                    if (!IsActive)
                    {
                        request.Result = RequestResult.NoConnection;
                        return;
                    }

                    // A deal missing both symbol keys, or whose symbols are unknown locally, is
                    // dropped before conversion.
                    FDK.Common.MergerAndAcquisition[] mAndAs = _trader.Server.GetMergerAndAcquisitionList();

                    // Keeps only deals whose acquirer or target symbol is known locally. && binds
                    // tighter than ||, so each key check pairs with its own symbol lookup.
                    if (mAndAs != null)
                        DispatchMergerAndAcquisition(
                            mAndAs.Where(d => d != null &&
                                              (d.Values.ContainsKey(FdkConverter.AcquirerSymbolKey) &&
                                               _tradingData.Symbols.ContainsKey(d.Values[FdkConverter.AcquirerSymbolKey]) ||
                                               d.Values.ContainsKey(FdkConverter.TargetSymbolKey) &&
                                               _tradingData.Symbols.ContainsKey(d.Values[FdkConverter.TargetSymbolKey])))
                                .Select(d => FdkConverter.ToClientMergerAndAcquisition(d, _tradingData)).ToList());
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    DispatchRequestStatus(request);
                }
            });

            _pending.AddOperation(pendingTask);
        }

        /// <summary>
        /// Unsubscribing from every FDK event before disposing the trader stops late callbacks from
        /// reaching this object. A second call does nothing.
        /// </summary>
        public void Dispose()
        {
            // Returns early on a second call, so the trader is disposed at most once.
            if (_disposed)
            {
                return;
            }

            // The connection manager is disposed first, then the timer, so no refresh tick or
            // state callback runs against a trader being torn down.
            _connectionManager.Dispose();
            // After this _getOrdersTimer is null, and a later UI update call that reaches
            // StartRefreshOrdersTimerIfPossible throws.
            DisposeOrdersTimer();

            _trader.Logon -= OnTraderLogon;
            _trader.Logout -= OnTraderLogout;
            _trader.SessionInfo -= OnTraderSessionInfo;
            _trader.AccountInfo -= OnTraderAccountInfo;
            _trader.CacheInitialized -= OnTraderCacheInitialized;
            _trader.ExecutionReport -= OnTraderExecutionReport;
            _trader.TradeTransactionReport -= OnTraderTradeTransactionReport;
            _trader.ContingentOrderTriggerReport -= OnContingentOrderTriggerReport;
            _trader.PositionReport -= OnTraderPositionReport;
            _trader.Notify -= OnTraderNotify;
            _trader.BalanceOperation -= OnTraderBalanceOperation;
            _trader.TwoFactorAuth -= OnTraderTwoFactorAuth;

            // Disposed only after all handlers are removed.
            _trader.Dispose();

            // Set last, so a throw earlier in Dispose allows another attempt.
            _disposed = true;
        }

        /// <summary>
        /// Throws NullReferenceException rather than ArgumentNullException. The request methods
        /// catch it like any other error.
        /// </summary>
        private void CheckRequest(Request request)
        {
            if (request == null)
                throw new NullReferenceException("The Request can't be null");
        }

        /// <summary>
        /// NoConnectionException is not a RejectException, so when thrown from the throttling loop
        /// it escapes to the request method's catch.
        /// </summary>
        private void CheckConnection()
        {
            if (!IsActive)
                throw new NoConnectionException("The Request can not be executed due to no connection");
        }

        /// <summary>
        /// Waits until the throttling counter allows the request, checking the connection after
        /// each sleep; NoConnectionException ends the wait. ServerIsBusy rejects are retried
        /// indefinitely; other rejects are swallowed.
        /// </summary>
        private void MakeRequestUsingThrottling(Action requst, ClientThrottlingMethod method, int requestsCount = 1)
        {
            // repeat is cleared at the top of each pass and set only by a busy reject, so success
            // or any other outcome ends the loop.
            bool repeat;
            do
            {
                repeat = false;
                try
                {
                    // CanRequest is checked before every attempt, including retries after a busy
                    // reject.
                    while (!_tradingData.ThrottlingCounter.CanRequest(method, requestsCount))
                    {
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }

                    requst.Invoke();
                }
                catch (RejectException ex)
                {
                    // For reasons other than ServerIsBusy the catch ends without rethrowing, so
                    // this void overload returns as if the request succeeded.
                    if (ex.Reason == RejectReason.ServerIsBusy)
                    {
                        repeat = true;
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }
                }
            } while (repeat);
        }


        /// <summary>
        /// Same as above, but returns default(T) when the request is rejected for any reason other
        /// than busy.
        /// </summary>
        private T MakeRequestUsingThrottling<T>(Func<T> requst, ClientThrottlingMethod method,
            int requestsCount = 1)
        {
            // Stays default unless an invocation returns, so a non-busy reject returns null for
            // reference types.
            var requestResult = default(T);

            bool repeat;
            do
            {
                repeat = false;
                try
                {
                    while (!_tradingData.ThrottlingCounter.CanRequest(method, requestsCount))
                    {
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }

                    // Assigned only when the invocation returns. A busy retry overwrites it on the
                    // next pass.
                    requestResult = requst.Invoke();
                }
                catch (RejectException ex)
                {
                    if (ex.Reason == RejectReason.ServerIsBusy)
                    {
                        repeat = true;
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }
                }
            } while (repeat);

            // Callers treat a null result as a failed or empty request.
            return requestResult;
        }

        private void InitOrdersTimer()
        {
            // Created once, so a second call does nothing. The Elapsed handler runs on a thread
            // pool thread.
            if (_getOrdersTimer == null)
            {
                _getOrdersTimer = new System.Timers.Timer();
                _getOrdersTimer.Elapsed += GetOrdersTimerOnTick;
                // The interval comes from a shared constant and the timer is left stopped.
                _getOrdersTimer.Interval = Constants.MassOrderRequestTimerInterval;
            }
        }

        private void DisposeOrdersTimer()
        {
            // The handler is detached before disposal, so no tick can run against a disposed
            // timer.
            if (_getOrdersTimer != null)
            {
                _getOrdersTimer.Stop();
                _getOrdersTimer.Elapsed -= GetOrdersTimerOnTick;
                _getOrdersTimer.Dispose();
            }

            // Cleared even if the timer was already null, so the field always ends null.
            _getOrdersTimer = null;
        }

        /// <summary>
        /// The timer stops before the requests are issued. It restarts only after the UI reports
        /// that both batches are applied, so at most one refresh cycle runs at a time.
        /// </summary>
        private void GetOrdersTimerOnTick(object sender, ElapsedEventArgs e)
        {
            // A tick while not active does nothing and leaves the timer running until a disconnect
            // stops it.
            if (IsActive)
            {
                if (_massOrderRequestCounter.IsNeedToRequest || _massPositionRequestCounter.IsNeedToRequest)
                {
                    // Stopped before the requests are started, so no overlapping tick can issue a
                    // duplicate request.
                    _getOrdersTimer.Stop();

                    if (_massOrderRequestCounter.IsNeedToRequest)
                    {
                        // StartUpdateUI is called on each counter before its request starts, and
                        // only for the counter that needs a request.
                        _massOrderRequestCounter.StartUpdateUI();
                        GetMassOrdersStatus();
                    }

                    if (_massPositionRequestCounter.IsNeedToRequest)
                    {
                        _massPositionRequestCounter.StartUpdateUI();
                        GetPositions();
                    }
                }
            }
        }

        /// <summary>
        /// Called by the UI once the orders batch is applied. It can restart the timer even if the
        /// positions batch is still pending.
        /// </summary>
        public void MassOrdersIsUpdatedInUI()
        {
            _massOrderRequestCounter.FinishUpdateUI();
            StartRefreshOrdersTimerIfPossible();
        }

        /// <summary>
        /// Counterpart for positions, with the same restart call.
        /// </summary>
        public void MassNetPositionsIsUpdatedInUI()
        {
            _massPositionRequestCounter.FinishUpdateUI();
            StartRefreshOrdersTimerIfPossible();
        }

        /// <summary>
        /// Throws if called after DisposeOrdersTimer, because the timer is then null.
        /// </summary>
        private void StartRefreshOrdersTimerIfPossible()
        {
            // Starts only when the timer is stopped and the connection is active, so a call while
            // offline leaves it stopped.
            if (!_getOrdersTimer.Enabled && IsActive)
            {
                _getOrdersTimer.Start();
            }
        }

        /// <summary>
        /// Reads the FDK cache synchronously. Returns an empty list when disconnected or on error.
        /// </summary>
        public IEnumerable<Order> GetCacheOrders()
        {
            // Starts empty, so disconnection, a null cache array or an error all return an empty
            // list.
            var ords = new List<Order>();
            try
            {
                if (IsActive)
                {
                    var trades = _trader.Cache.TradeRecords;
                    // Orders are converted to client Order objects, not execution reports as in
                    // the mass request.
                    if (trades != null)
                        ords = trades.Select(ord => FdkConverter.ToClientOrder(ord, _tradingData)).ToList();
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
            return ords;
        }

        /// <summary>
        /// Same cached read as GetCacheOrders, converting positions with the current time kind and
        /// server offset.
        /// </summary>
        public IEnumerable<NetPosition> GetCachePositions()
        {
            var positions = new List<NetPosition>();
            try
            {
                if (IsActive)
                {
                    var poses = _trader.Cache.Positions;
                    if (poses != null)
                        positions = poses.Select(pos => FdkConverter.ToClientNetPosition(pos, _tradingData, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset)).ToList();
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
            return positions;
        }

        /// <summary>
        /// Explicit interface members, called by the connection manager, give it direct control of
        /// the trader's start.
        /// </summary>
        void FDKSource.IFdkStateContoller.Start()
        {
            _trader.Start();
        }

        /// <summary>
        /// Stops only the FDK trader. Timer and pending task handling stay with Stop and Dispose.
        /// </summary>
        void FDKSource.IFdkStateContoller.Stop()
        {
            _trader.Stop();
        }

        #endregion ITrade
    }
}
