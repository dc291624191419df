/*
 * Adapts a DataFeed quote connection and a DownloadBarsClient CDN source to the terminal's feed
 * interfaces. It turns live ticks, bars, session info and notifications into client events, and it
 * serves quote, bar and pair-bar history requests. Initialize must run before Start: it builds the
 * connection string, initializes both clients and sets the flag that Stop checks. Requests run on
 * background tasks tracked in _pending or on TaskSequencer queues, each reporting its Request
 * through RequestStatusEvent, and server calls wait on the shared ThrottlingCounter. Timestamps
 * move between UTC and TradeTimeKind using the latest session's offset, and bar history may mix
 * CDN bars with server bars while splits pause CDN use per symbol.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ZalraVo.FDK.Common;
using ZalraVo.FDK.Extended;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.BarHistory;
using ZalraVo.Terminal.BusinessAdapter.Fdk2;
using ZalraVo.Terminal.BusinessAdapter.FDKSource;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Comparers;
using ZalraVo.Terminal.Common.Exceptions;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Common.Threading;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Common.Extensions;
using BarPeriod = ZalraVo.Terminal.Common.BarPeriod;
using HistoryInfo = ZalraVo.Terminal.Common.BusinessObjects.HistoryInfo;
using PriceType = ZalraVo.Terminal.Common.BusinessObjects.PriceType;
using SessionInfo = ZalraVo.Terminal.Common.BusinessObjects.SessionInfo;
using SessionInfoEventArgs = ZalraVo.Terminal.Common.SessionInfoEventArgs;
using Split = ZalraVo.Terminal.Common.BusinessObjects.Split;
using SubscriptionInfo = ZalraVo.Terminal.Common.BusinessObjects.SubscriptionInfo;

namespace ZalraVo.Terminal.BusinessAdapter
{
    /// <summary>
    /// Use this class to access feeding (quotes, bars, ...) functionality of FDK v2
    /// </summary>
    internal class Fdk2Feeding : IFeed, ITradeSession, INotifyRequestStatus, IConnectable, ITwoFactorAuth, IDisposable, IFdkStateContoller
    {
        private readonly Fdk2ConnectionManager _connectionManager;
        /// <summary>
        /// Smallest gap between a tick's creation time and its arrival that counts as a delay.
        /// DetectQuoteDelay ignores smaller gaps entirely, so they neither raise the stored maximum
        /// nor reach the throttle helper.
        /// </summary>
        private static readonly TimeSpan _quoteDelayDetectionInterval = TimeSpan.FromMilliseconds(Constants.QuoteDelayDetectionIntervalInMilliseconds);
        /// <summary>
        /// Rate-limits quote delay reports. DetectQuoteDelay hands every detection to this helper,
        /// which was built in the constructor with the detection timeout and
        /// DispatchQuoteDelayEvent as its action.
        /// </summary>
        private readonly ThrottleActionHelper<object> _dispatchQuoteDelayHelper;
        /// <summary>
        /// Largest delay in milliseconds seen since the last report. DetectQuoteDelay writes it,
        /// while DispatchQuoteDelayEvent and Initialize read and reset it to zero, each under
        /// _quoteDelaySync, because ticks and the dispatcher run on different threads.
        /// </summary>
        private double _maxQuoteDelayMilliseconds;
        /// <summary>
        /// Protocol versions captured at each logon and copied into every
        /// ConnectionStatusEventArgs. They stay null until the first logon, or when the feed
        /// exposes no protocol spec, because of the null-conditional reads in OnFeederLogon.
        /// </summary>
        private string _quoteFeedVersion;
        private string _quoteStoreVersion;
        /// <summary>
        /// Ports are read from the ports settings in Initialize and are used twice: in the
        /// connection string and in every connection status event.
        /// </summary>
        private int? _quoteFeedPort;
        private int? _quoteStorePort;
        /// <summary>
        /// Set only in Initialize. It becomes true only when a proxy is enabled in config with a
        /// server, a positive port and a type that maps to Socks5 or Http.
        /// </summary>
        private bool _isProxyEnabled;

        /// <summary>
        /// The live feed connection. The constructor wires its events and Dispose unwires them, and
        /// every server, cache and network call in this class goes through it.
        /// </summary>
        private DataFeed _feederOfQuotes = new DataFeed();
        /// <summary>
        /// CDN bar source used by the GetBarsHistory overloads when Constants.UseCdnBarHistory is
        /// set. Initialize sets its address, and InitCdnBarDownloader can set it again later.
        /// </summary>
        private readonly DownloadBarsClient _downloadBars = new DownloadBarsClient();
        /// <summary>
        /// Dispose cancels this source. Its token is passed to each CDN download, so downloads
        /// still running at disposal can stop early.
        /// </summary>
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();

        /// <summary>
        /// Holds the background tasks started by request methods. Stop calls WaitAndStop on it
        /// under a lock on the same object before it stops the connection.
        /// </summary>
        private PendingOperations _pending = new PendingOperations();

        /// <summary>
        /// Folder written into the connection string as the feed's log directory. It takes effect
        /// only if set before Initialize, because the string is built there.
        /// </summary>
        internal string LogPath { get; set; }
        /// <summary>
        /// Lock object shared by DetectQuoteDelay, DispatchQuoteDelayEvent and Initialize for the
        /// delay maximum.
        /// </summary>
        private readonly object _quoteDelaySync = new object();
        private LoginInfo _login;
        private string _storagePath;
        /// <summary>
        /// Replaced on each SessionInfo event. Its ServerTimeZoneOffset drives every UTC conversion
        /// in this class, so conversions that run before the first session info use a
        /// default-constructed SessionInfo.
        /// </summary>
        private SessionInfo _sessionInfo = new SessionInfo();
        /// <summary>
        /// Queue for the service events: connection status, session info, new day, quote delay,
        /// status schedule and trade notifications. Live QuotesEvent and BarsEvent are not queued
        /// here; they are raised on the feed's callback thread.
        /// </summary>
        private TaskSequencer _taskSequencer = new TaskSequencer();
        /// <summary>
        /// Quote subscriptions and bar subscriptions each run through their own queue, so the work
        /// of one kind is ordered separately from the other. Dispose clears both queues.
        /// </summary>
        private TaskSequencer _quoteSubscriptionSequencer = new TaskSequencer();
        private TaskSequencer _barSubscriptionSequencer = new TaskSequencer();

        /// <summary>
        /// Starts unset. UpdateSplits sets it once a split list has been loaded, and
        /// CanUseQuoteHistoryCdnAsync waits on it for at most SplitsWaitTimeout before it consults
        /// the pause table.
        /// </summary>
        private readonly AsyncManualResetEvent _splitsArrivedEvent = new AsyncManualResetEvent(false);
        /// <summary>
        /// UpdateSplits and HandleSplitEvent take the writer side and CanUseQuoteHistoryCdnAsync
        /// takes the reader side, so the pause dictionary is never read while it is being rebuilt.
        /// </summary>
        private readonly ReaderWriterLockSlim _splitsLocker = new ReaderWriterLockSlim();
        /// <summary>
        /// Upper bound on how long a CDN history request waits for the first split list before
        /// going ahead without it.
        /// </summary>
        private readonly TimeSpan SplitsWaitTimeout = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Twelve hours. It is how long CDN history stays unused for a symbol after a split, and it
        /// is also the margin IsLastBarRequestFromServerRequired uses to treat the newest CDN bar
        /// as possibly still changing.
        /// </summary>
        private readonly TimeSpan QuoteHistoryCdnPausePeriod = TimeSpan.FromHours(12);
        /// <summary>
        /// Maps a symbol to the time until which CDN history must not be used for it. The times are
        /// in the configured trade time kind, matching the TimeCommon.Now values they are compared
        /// with.
        /// </summary>
        private readonly Dictionary<string, DateTime> _quoteHistoryCdnPauseTimesBySymbol = new Dictionary<string, DateTime>();
        /// <summary>
        /// The setter refuses any change while the feed is Connected or Online.
        /// </summary>
        private string _excludeMessagesFromLogs = "W";
        public object FdkFeed => _feederOfQuotes;
        public bool IsProxyEnabled => _isProxyEnabled;
        public SessionInfo SessionInfo => _sessionInfo;
        private TradingData _tradingData;
        private ClientCertificateValidation _validateClientCertificate;
        /// <summary>
        /// Set at the end of Initialize. Until then, Stop only stops pending work and does not call
        /// the connection manager.
        /// </summary>
        private bool _isFeedInitialized = false;
        /// <summary>
        /// Default synchronous operation timeout, 120000 ms or two minutes. It is applied in the
        /// constructor and whenever OperationTimeout is set to zero.
        /// </summary>
        private const int DefaultTimeOut = 120000;

        /// <summary>
        /// Date part of the latest tick's raw creation time, or null before the first tick.
        /// OnFeederTick uses it to detect a day change.
        /// </summary>
        private DateTime? _todayDay = null;

        /// <summary>
        /// Makes a second Dispose call return at once.
        /// </summary>
        private bool _disposed = false;

        #region Event Handlers

        /// <summary>
        /// ConnectionStatus event handler
        /// </summary>
        public event EventHandler<ConnectionStatusEventArgs> ConnectionStatusEvent = delegate { };

        /// <summary>
        /// SessionInfo event handler
        /// </summary>
        public event EventHandler<SessionInfoEventArgs> SessionInfoEvent = delegate { };

        /// <summary>
        /// Symbols event handler
        /// </summary>
        public event EventHandler<SymbolsEventArgs> SymbolsEvent = delegate { };

        /// <summary>
        /// Quotes event handler
        /// </summary>
        public event EventHandler<QuotesEventArgs> QuotesEvent = delegate { };

        /// <summary>
        /// Bars event handler
        /// </summary>
        public event EventHandler<BarsEventArgs> BarsEvent = delegate { };

        /// <summary>
        /// Quotes history event handler
        /// </summary>
        public event EventHandler<QuotesHistoryEventArgs> QuotesHistoryEvent = delegate { };

        /// <summary>
        /// Bars history event handler
        /// </summary>
        public event EventHandler<BarsHistoryEventArgs> BarsHistoryEvent = delegate { };

        /// <summary>
        /// Bars history event handler
        /// </summary>
        public event EventHandler<BarsHistoryBySymbolsEventArgs> BarsHistoryBySymbolsEvent = delegate { };

        /// <summary>
        /// Bars history event handler
        /// </summary>
        public event EventHandler<PairBarsHistoryEventArgs> PairBarsHistoryEvent = delegate { };

        /// <summary>
        /// Bars history event handler
        /// </summary>
        public event EventHandler<PairBarsHistoryBySymbolsEventArgs> PairBarsHistoryBySymbolsEvent = delegate { };

        /// <summary>
        /// TradeNotification event handler
        /// </summary>
        public event EventHandler<TradeNotificationEventArgs> TradeNotificationEvent = delegate { };
        
        /// <summary>
        /// No method here raises this event, and TwoFactorAuthClientResponse throws
        /// NotSupportedException. Like the other events, it starts with an empty delegate, so
        /// raising any of them needs no null check.
        /// </summary>
        public event EventHandler<TwoFactorAuthStateEventArgs> TwoFactorAuthEvent = delegate { };
        #region Service Information Handlers

        /// <summary>
        /// New day event handler
        /// </summary>
        public event EventHandler<DateEventArgs> NewDayEvent = delegate { };

        /// <summary>
        /// Quote delay event handler
        /// </summary>
        public event EventHandler<QuoteDelayEventArgs> QuoteDelayEvent = delegate { };

        /// <summary>
        /// Status groups schedule
        /// </summary>
        public event EventHandler<StatusGroupsScheduleEventArgs> StatusGroupsScheduleEvent = delegate { };
        
        /// <summary>
        /// Request status event handler
        /// </summary>
        public event EventHandler<RequestStatusEventArgs> RequestStatusEvent = delegate { };
        #endregion

        #endregion



        #region Constructors

        /// <summary>
        /// Constructs <see cref="Fdk2Feeding"/> object.
        /// </summary>
        /// <param name="tradingData">Common trading data holder.</param>
        /// <param name="validateClientCertificate">Client certificate for FDK connection</param>
        public Fdk2Feeding(TradingData tradingData, ClientCertificateValidation validateClientCertificate)
        {
            // A null TradingData is rejected immediately, because symbols, currencies,
            // subscription depths and the throttling counter all live in it.
            if (tradingData == null)
                throw new ArgumentNullException("tradingData", "Parameter tradingData can't be null");
            // The certificate callback is only stored here; Initialize passes it to the feed
            // together with the connection string.
            _tradingData = tradingData;
            _validateClientCertificate = validateClientCertificate;
             
            // The connection manager receives this instance. Its state changes come back through
            // OnConnectionManagerConnectionStatusEvent.
            _connectionManager = new Fdk2ConnectionManager(this);
            _connectionManager.ConnectionStatusEvent += OnConnectionManagerConnectionStatusEvent;
            // Delay reports are throttled with a timeout of
            // Constants.QuoteDelayDetectionTimeoutInSeconds seconds, and the helper calls
            // DispatchQuoteDelayEvent to send them.
            _dispatchQuoteDelayHelper = new ThrottleActionHelper<object>(TimeSpan.FromSeconds(Constants.QuoteDelayDetectionTimeoutInSeconds), DispatchQuoteDelayEvent);

            // Handlers are attached before Initialize and Start can run, so logon, session, tick,
            // bar, cache and notification events arrive from the first connection on. Dispose
            // detaches this same set.
            _feederOfQuotes.Logon += OnFeederLogon;
            _feederOfQuotes.Logout += OnFeederLogout;
            _feederOfQuotes.SessionInfo += OnFeederSessionInfo;
            _feederOfQuotes.Tick += OnFeederTick;
            _feederOfQuotes.Bar += OnFeederBar;
            _feederOfQuotes.CacheInitialized += OnFeederOfQuotesCacheInitialized;
            // Synchronous feed calls time out after DefaultTimeOut until OperationTimeout changes
            // the value.
            _feederOfQuotes.SynchOperationTimeout = DefaultTimeOut;
            _feederOfQuotes.Notify += OnFeederNotify;


            // The day tracker starts empty, so the first tick records its date without raising
            // NewDayEvent.
            _todayDay = null;
        }
        #endregion

        #region Connection Management Methods

        /// <summary>
        /// Passes manager states straight to DispatchConnectionStatus, which adds versions, ports,
        /// login and server details.
        /// </summary>
        private void OnConnectionManagerConnectionStatusEvent(object sender, ManagerConnectionStatusEventArgs e)
        {
            DispatchConnectionStatus(e.State, e.Message, e.StateReason);
        }

        /// <summary>
        /// Sets the creds to server
        /// </summary>
        /// <param name="login">user credentials</param>
        public void Initialize(LoginInfo login)
        {
            // Stored because DispatchConnectionStatus reads the login name and server name and
            // address for every status event.
            _login = login;
            // Ports are re-read from settings on every Initialize, so a new login picks up changed
            // port settings.
            _quoteFeedPort = Settings.Configs.PortsSettingsLoader.Instance.SecureQuoteFeedPort;
            _quoteStorePort = Settings.Configs.PortsSettingsLoader.Instance.SecureQuoteStorePort;

            // Credentials, device, application and session ids, logging switches, ports,
            // certificate name and proxy all go into one connection string that the feed is
            // initialized with below.
            var connBuilder = new ConnectionStringBuilder();
            connBuilder.Address = login.Server.Address;
            connBuilder.Username = login.Login;
            connBuilder.Password = login.GetPassword();
            connBuilder.DeviceId = login.DeviceId;
            connBuilder.AppId = AppInfoLoader.Instance.GetAppId();
            connBuilder.AppSessionId = login.AppSessionId;
            connBuilder.LogDirectory = LogPath;
            connBuilder.LogQuoteFeedMessages = Config.Instance.History.LogFdkQuoteFeedMessages;
            connBuilder.LogQuoteStoreMessages = Config.Instance.History.LogFdkQuoteStoreMessages;
            // Event and state logging switches come from constants, while quote feed and quote
            // store message logging come from the history config.
            connBuilder.LogEvents = Constants.LogFdkFeedingEvents;
            connBuilder.LogStates = Constants.LogFdkFeedingStates;
            connBuilder.QuoteFeedPort = _quoteFeedPort;
            connBuilder.QuoteStorePort = _quoteStorePort;
            // The server certificate name comes from the connection config and is checked on the
            // feed side, separately from the client certificate callback.
            connBuilder.ServerCertificateName = Config.Instance.Connection.Fdk2ServerCertificateName;
            connBuilder.OptimizationType = OptimizationType.MinLatency;
            connBuilder.ReconnectAttempts = 0; // 0 - no automatic reconnect
            // Proxy settings apply only when the proxy is enabled, a proxy server is named and a
            // port is set; any other combination connects directly with ProxyType None.
            if (Config.Instance.Connection.IsProxyEnabled && !string.IsNullOrEmpty(Config.Instance.Connection.ProxyServer) && Config.Instance.Connection.ProxyPort != null)
            {
                // A zero or negative port also disables the proxy. For example, ProxyPort 0 with
                // everything else filled in takes the else branch, giving ProxyType None and
                // _isProxyEnabled false.
                if (Config.Instance.Connection.ProxyPort > 0)
                {
                    switch (Config.Instance.Connection.ProxyType)
                    {
                        case ProxyTypes.Socks5:
                            connBuilder.ProxyType = FDK.Extended.ProxyType.Socks5;
                            break;

                        case ProxyTypes.Http:
                            connBuilder.ProxyType = FDK.Extended.ProxyType.Http;
                            break;

                        // Any other configured type maps to None, so _isProxyEnabled ends false,
                        // although the address and credentials below are still written into the
                        // builder.
                        default:
                            connBuilder.ProxyType = FDK.Extended.ProxyType.None;
                            break;
                    }

                    // Set from the mapped type, so the public IsProxyEnabled reports what the
                    // connection string uses rather than what the config says.
                    _isProxyEnabled = connBuilder.ProxyType != FDK.Extended.ProxyType.None;
                    connBuilder.ProxyAddress = Config.Instance.Connection.ProxyServer;
                    connBuilder.ProxyPort = Config.Instance.Connection.ProxyPort.Value;
                    connBuilder.ProxyUsername = Config.Instance.Connection.ProxyLogin;
                    // The stored proxy password is unprotected only at this point, right before it
                    // goes into the builder.
                    connBuilder.ProxyPassword = Config.Instance.Connection.ProxyPassword.Unprotect();
                }
                else
                {
                    connBuilder.ProxyType = FDK.Extended.ProxyType.None;
                    _isProxyEnabled = false;
                }
            }
            else
            {
                connBuilder.ProxyType = FDK.Extended.ProxyType.None;
                _isProxyEnabled = false;
            }

            // The builder's string form is the only configuration the feed receives; changing the
            // builder afterwards has no effect.
            var connStr = connBuilder.ToString();

            // Must happen before Start, which connects through the connection manager; the
            // certificate callback goes with it.
            _feederOfQuotes.Initialize(connStr, _validateClientCertificate);

            // Clears any delay maximum left from a previous session so the new session does not
            // report it.
            lock (_quoteDelaySync)
            {
                _maxQuoteDelayMilliseconds = 0;
            }

            // The CDN address depends on both the server address and the login, and the server
            // address is passed to the CDN client as well.
            var cdnAddress = Config.Instance.Trading.GetCdnAddress(login.Server.Address, login.Login);
            _downloadBars.Initialize(cdnAddress, login.Server.Address);

            // From here on, Stop also stops the connection through the manager.
            _isFeedInitialized = true;
        }

        /// <summary>
        /// Points the CDN client at another address. An empty address leaves the current setting
        /// unchanged.
        /// </summary>
        public void InitCdnBarDownloader(string cdnAddress, string serverName)
        {
            if (_downloadBars != null && !string.IsNullOrEmpty(cdnAddress))
            {
                _downloadBars.Initialize(cdnAddress, serverName);
            }
        }

        public static Type BusinessAdapterToFdkStorageConverter(HistoryStorageType fdkStorageType)
        {
            return null;
        }

        /// <summary>
        /// Logs the logon, records the protocol versions and then lets the connection manager
        /// handle it.
        /// </summary>
        private void OnFeederLogon(object sender, LogonEventArgs e)
        {
            LoggerClass.Instance.DebugFormat(LogSource.BusinessAdapter, "Feed Logon: {0}", new object[] { e });
            // Versions are read before HandleLogon, so any status event the manager raises in
            // response already carries them.
            _quoteFeedVersion = _feederOfQuotes.QuoteFeedProtocolSpec?.CurrentQuoteFeedVersion?.ToString();
            _quoteStoreVersion = _feederOfQuotes.QuoteStoreProtocolSpec?.CurrentQuoteStoreVersion?.ToString();
            _connectionManager.HandleLogon(e);
        }

        /// <summary>
        /// Logout handling is left entirely to the connection manager.
        /// </summary>
        private void OnFeederLogout(object sender, LogoutEventArgs e)
        {
            _connectionManager.HandleLogout(e);
        }

        /// <summary>
        /// Converts and stores the session info, then queues SessionInfoEvent on the service queue.
        /// </summary>
        private void OnFeederSessionInfo(object sender, FDK.Extended.SessionInfoEventArgs e)
        {
            _sessionInfo = Fdk2Converter.ToClientSessionInfo(e.Information);
            // The queued callback reads _sessionInfo when it runs, so it reports whichever session
            // is current by then rather than a copy taken here.
            _taskSequencer.Enqueue(obj =>
                {
                    SessionInfoEvent(this, new SessionInfoEventArgs() { Info = _sessionInfo });
                }, null);
        }

        /// <summary>
        /// Handles one live tick: it drops ticks with no side, records any delay, converts and
        /// shifts the time, raises QuotesEvent on the feed's thread, checks for a new day, and
        /// optionally logs "_L" symbols.
        /// </summary>
        private void OnFeederTick(object sender, TickEventArgs e)
        {
            // Empty ticks skip everything below, including delay detection and the day check.
            if (IsTickEmpty(e)) return;

            // One timestamp serves both as "now" for the throttle helper and as the arrival time
            // for the delay.
            var tickArriveTime = DateTime.UtcNow;
            DetectQuoteDelay(tickArriveTime, tickArriveTime, e.Tick);

            var tickEventArgs = new QuotesEventArgs();
            tickEventArgs.Tick = Fdk2Converter.ToClientFeedTick(e.Tick);
            // Ticks arrive with UTC times and are shifted into the configured trade time kind with
            // the session's server offset before subscribers see them.
            tickEventArgs.Tick.Time = Fdk2Converter.AdjustTimeFromUTC(tickEventArgs.Tick.Time, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
            QuotesEvent(this, tickEventArgs);

            // The day check uses the raw creation time before any shift. The first tick only
            // records its date. A later date updates it and raises NewDayEvent, while the same or
            // an earlier date changes nothing. Example: stored 5th, a tick dated 6th raises once,
            // and a following tick dated 5th is ignored.
            if (!_todayDay.HasValue)
                _todayDay = e.Tick.CreatingTime.Date;
            else
            {
                var newDay = e.Tick.CreatingTime.Date;
                if (newDay > _todayDay)
                {
                    _todayDay = e.Tick.CreatingTime.Date;
                    DispatchNewDayEvent();
                }
            }

            // Extra per-tick logging, enabled by LogTickByLastSymbol, for symbols whose names end
            // with "_L".
            if (Config.Instance.History.LogTickByLastSymbol && e.Tick.Symbol.EndsWith("_L"))
            {
                LogReceivedTickOfLastSymbol(e.Tick);
            }
        }

        /// <summary>
        /// Live bar updates without a symbol are dropped.
        /// </summary>
        private void OnFeederBar(object sender, BarEventArgs e)
        {
            if (IsBarUpdateEmpty(e)) return;

            var barEventArgs = new BarsEventArgs();
            // Conversion and time shift happen in one converter call; BarsEvent is then raised
            // synchronously on the feed's thread.
            barEventArgs.CommonBarUpdate = Fdk2Converter.ToClientBarsUpdateAndAdjustTime(e.Update, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
            BarsEvent(this, barEventArgs);
        }

        /// <summary>
        /// The queued callback reads _todayDay when it runs, not when it was queued.
        /// </summary>
        private void DispatchNewDayEvent()
        {
            _taskSequencer.Enqueue(obj => NewDayEvent(this, new DateEventArgs() { Date = _todayDay.Value }), null);
        }

        /// <summary>
        /// Called by the throttle helper. It reads and resets the collected maximum in one locked
        /// step, so delays detected afterwards start a new maximum.
        /// </summary>
        private void DispatchQuoteDelayEvent(object param)
        {
            double maxDelayMs;
            lock (_quoteDelaySync)
            {
                maxDelayMs = _maxQuoteDelayMilliseconds;
                _maxQuoteDelayMilliseconds = 0;
            }

            // Nothing is raised when no delay was recorded since the last dispatch. Example:
            // delays of 1500 and 2300 ms are recorded, then one dispatch reports 2300 and leaves
            // the maximum at 0.
            if (maxDelayMs > 0)
            {
                // The value travels as the sequencer argument and is cast back to double inside
                // the callback.
                _taskSequencer.Enqueue(obj => QuoteDelayEvent(this, new QuoteDelayEventArgs { MaxDelayMilliseconds = (double)obj }), maxDelayMs);
            }
        }

        /// <summary>
        /// The delay is arrival time minus tick creation time. Arrival comes from DateTime.UtcNow,
        /// matching the UTC tick times this class converts elsewhere.
        /// </summary>
        private void DetectQuoteDelay(DateTime now, DateTime tickArriveTime, Quote newQuote)
        {
            var delay = tickArriveTime - newQuote.CreatingTime;
            // Only delays at or above the detection interval update the maximum and notify the
            // helper, so ordinary latency causes no locking or reports.
            if (delay >= _quoteDelayDetectionInterval)
            {
                lock (_quoteDelaySync)
                {
                    _maxQuoteDelayMilliseconds = Math.Max(_maxQuoteDelayMilliseconds, delay.TotalMilliseconds);
                }

                // The helper decides when DispatchQuoteDelayEvent actually runs; many detections
                // may be folded into one report of the largest delay.
                _dispatchQuoteDelayHelper.Invoke(now, null);
            }
        }
        
        /// <summary>
        /// A tick counts as empty when its arguments or tick are missing, or when it has neither an
        /// ask nor a bid.
        /// </summary>
        private bool IsTickEmpty(TickEventArgs e)
        {
            return e?.Tick == null || (!e.Tick.HasAsk && !e.Tick.HasBid);
        }

        /// <summary>
        /// Bar updates are judged by their symbol alone; a null update or null arguments also count
        /// as empty.
        /// </summary>
        private bool IsBarUpdateEmpty(BarEventArgs e)
        {
            return string.IsNullOrEmpty(e?.Update?.Symbol);
        }
        /// <summary>
        /// Logs cache initialization and passes it on to the connection manager.
        /// </summary>
        private void OnFeederOfQuotesCacheInitialized(object sender, CacheEventArgs e)
        {
            LoggerClass.Instance.Debug(LogSource.BusinessAdapter, "FeederOfQuotes CacheInitialized");
            _connectionManager.HandleCacheInitialized(e);
        }
        #endregion
        
        #region Auxiliary Methods

        /// <summary>
        /// Marks the request failed with the exception message and logs the exception. Nearly every
        /// request path here uses it, and callers still dispatch the request status themselves.
        /// </summary>
        internal static void HandleExceptions(Exception e, Request request)
        {
            request.Result = RequestResult.Failure;
            request.Message = e.Message;
            LogException(e);
        }

        /// <summary>
        /// Writes exception details to the debug log, in a short or a long form.
        /// </summary>
        private static void LogException(Exception e)
        {
            string logStr;

            // Lost connection and unknown symbols are expected during normal use, so they get only
            // the message and stack trace.
            if (e is NoConnectionException || e is SymbolNotFoundException)
            {
                logStr = $"BusinessAdapter: {e.Message}";
                logStr += $"\nStackTrace: {e.StackTrace}";

                LoggerClass.Instance.Debug(LogSource.BusinessAdapter, logStr);

                return;
            }

            StringBuilder sb = new StringBuilder("BusinessAdapter: An exception occurred.");
            sb.AppendFormat("\nException: {0} Source: {1}", e.Message, e.Source);
            sb.AppendFormat("\nStackTrace: {0}", e.StackTrace);

            // Only one level of inner exception is written.
            if (e.InnerException != null)
            {
                sb.AppendFormat("\nInner Exception: {0} Source: {1}", e.InnerException.Message, e.InnerException.Source);
                sb.AppendFormat("\nStackTrace: {0}", e.InnerException.StackTrace);
            }

            LoggerClass.Instance.Debug(LogSource.BusinessAdapter, sb.ToString());
        }

        /// <summary>
        /// Writes the request's ToString to the debug log; DispatchRequestStatus calls it after
        /// raising the status.
        /// </summary>
        internal static void LogRequestStatus(Request status)
        {
            LoggerClass.Instance.DebugFormat(LogSource.BusinessAdapter, "BusinessAdapter: {0}", new object[] { status.ToString() });
        }
        #endregion

        #region Dispatch Methods

        /// <summary>
        /// Builds status arguments from the latest logon versions, the ports from Initialize and
        /// the stored login and server, then queues them with the other service events.
        /// </summary>
        private void DispatchConnectionStatus(ConnectionState newState, string message, ConnectionStateReason reason)
        {
            var args = new ConnectionStatusEventArgs(newState, ClientSide.Feeding, message)
            {
                QuoteFeedVersion = _quoteFeedVersion,
                QuoteStoreVersion = _quoteStoreVersion,
                QuoteFeedPort = _quoteFeedPort,
                QuoteStorePort = _quoteStorePort,
                StateReason = reason,
                Login = _login.Login,
                ServerName = _login.Server.Name,
                ServerAddress = _login.Server.Address
            };

            // The arguments are captured by the closure, so the event reports the state as it was
            // when this method ran.
            _taskSequencer.Enqueue(obj => ConnectionStatusEvent(this, args), null);
        }

        /// <summary>
        /// Raises RequestStatusEvent on a new task and logs it there. Because the caller raises its
        /// data event on its own thread, subscribers may see the status before or after the
        /// matching data event.
        /// </summary>
        private void DispatchRequestStatus(Request status)
        {
            Task.Factory.StartNew(() =>
                {
                    var requestEventArgs = new RequestStatusEventArgs();
                    requestEventArgs.Side = ClientSide.Feeding;
                    requestEventArgs.Status = status;
                    RequestStatusEvent(this, requestEventArgs);
                    LogRequestStatus(status);
                });
        }

        /// <summary>
        /// Raised synchronously on the calling task, and only after a successful symbol load.
        /// </summary>
        private void DispatchSymbols(SymbolListReport report)
        {
            var symEventArgs = new SymbolsEventArgs();
            symEventArgs.Report = report;
            SymbolsEvent(this, symEventArgs);
        }

        /// <summary>
        /// Converts history info and shifts its optional bounds from UTC into the trade time kind;
        /// missing bounds stay null.
        /// </summary>
        private HistoryInfo ConvertAndAdjustTime(FDK.Common.HistoryInfo fdkHistoryInfo)
        {
            var historyInfo = Fdk2Converter.ToClientHistoryInfo(fdkHistoryInfo);
            
            if (historyInfo.AvailableFrom != null)
                historyInfo.AvailableFrom = Fdk2Converter.AdjustTimeFromUTC(historyInfo.AvailableFrom.Value, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);

            if (historyInfo.AvailableTo != null)
                historyInfo.AvailableTo = Fdk2Converter.AdjustTimeFromUTC(historyInfo.AvailableTo.Value, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);

            return historyInfo;
        }

        /// <summary>
        /// Raises the status first, on its own task, and then the history event. A failed request
        /// still produces a report, with an empty tick array when nothing was received.
        /// </summary>
        private void DispatchQuotesHistory(Quote[] quotes, Request reqStatus)
        {
            DispatchRequestStatus(reqStatus);
            // ToArray forces the lazy conversion here, so the ticks are shifted with the session
            // offset in effect at dispatch.
            var eventArgs = new QuotesHistoryEventArgs()
            {
                Report = new QuotesHistoryReport()
                {
                    Quotes = ConvertToFeedTickAndAdjustTime(quotes)?.ToArray() ?? Array.Empty<FeedTick>(),
                    Request = reqStatus
                }
            };
            QuotesHistoryEvent(this, eventArgs);
        }

        /// <summary>
        /// Lazy: conversion and time shift run when the result is enumerated, using the session
        /// offset current at that moment. A null input gives null.
        /// </summary>
        private IEnumerable<FeedTick> ConvertToFeedTickAndAdjustTime(IEnumerable<Quote> quotes)
        {
            return quotes?.Select(qq =>
            {
                var tick = Fdk2Converter.ToClientFeedTick(qq);
                tick.Time = Fdk2Converter.AdjustTimeFromUTC(tick.Time, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                return tick;
            });
        }
        /// <summary>
        /// Server path: converts the raw UTC bars and adjusts their time during dispatch; a null
        /// array gives an empty list.
        /// </summary>
        private void DispatchBarsHistory(Bar[] bars, BarPeriod barPeriod, Request reqStatus)
        {
            DispatchRequestStatus(reqStatus);
            var eventArgs = new BarsHistoryEventArgs()
            {
                Report = new EasyBarsReport()
                {
                    Bars = ConvertToEasyBarsAndAdjustTime(bars, barPeriod)?.ToList() ?? new List<EasyBar>(),
                    Request = reqStatus
                }
            };
            BarsHistoryEvent(this, eventArgs);
        }

        /// <summary>
        /// Used by the CDN paths, whose list is already converted, time-adjusted and merged.
        /// </summary>
        private void DispatchBarsHistory(List<EasyBar> barsList, Request reqStatus)
        {
            DispatchRequestStatus(reqStatus);
            var eventArgs = new BarsHistoryEventArgs()
            {
                Report = new EasyBarsReport()
                {
                    Bars = barsList,
                    Request = reqStatus
                }
            };
            BarsHistoryEvent(this, eventArgs);
        }

        /// <summary>
        /// Asks once whether this period needs time shifting and then shifts each bar lazily as it
        /// is enumerated.
        /// </summary>
        private IEnumerable<EasyBar> ConvertToEasyBarsAndAdjustTime(IEnumerable<Bar> bars, BarPeriod barPeriod)
        {
            // Whether bars of a period are shifted is decided solely by
            // BarPerodOperations.IsTimezoneAdjustmentRequired, and every bar conversion in this
            // class follows that rule.
            var isTimezoneAdjustmentRequired = BarPerodOperations.IsTimezoneAdjustmentRequired(barPeriod);
            return bars?.Select(q =>
            {
                var easyBar = Fdk2Converter.ToClientEasyBar(q);
                if (isTimezoneAdjustmentRequired)
                {
                    // EasyBar.Time holds DateTime ticks, so it is turned into a DateTime, shifted
                    // and stored back as ticks.
                    var dt = new DateTime(easyBar.Time);
                    easyBar.Time = Fdk2Converter.AdjustTimeFromUTC(dt, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset).Ticks;
                }
                return easyBar;
            });
        }
        /// <summary>
        /// Server pair path: converts and adjusts each side's time during dispatch.
        /// </summary>
        private void DispatchPairBarsHistory(PairBar[] bars, Request reqStatus, BarPeriod barPeriod)
        {
            DispatchRequestStatus(reqStatus);
            var eventArgs = new PairBarsHistoryEventArgs()
            {
                Report = new EasyPairBarsReport()
                {
                    Bars = ConvertToEasyPairBarAndAdjustTime(bars, barPeriod),
                    Request = reqStatus
                }
            };
            PairBarsHistoryEvent(this, eventArgs);
        }

        /// <summary>
        /// As for single bars, CDN pair lists arrive already adjusted and merged.
        /// </summary>
        private void DispatchPairBarsHistory(List<EasyPairBar> pairBarsList, Request reqStatus)
        {
            DispatchRequestStatus(reqStatus);
            var eventArgs = new PairBarsHistoryEventArgs()
            {
                Report = new EasyPairBarsReport()
                {
                    Bars = pairBarsList,
                    Request = reqStatus
                }
            };
            PairBarsHistoryEvent(this, eventArgs);
        }

        /// <summary>
        /// Eager counterpart returning a List. When bars is null the null-conditional skips the
        /// whole chain, including ToList, so the result is null.
        /// </summary>
        private List<EasyBar> ConvertToEasyBarAndAdjustTime(Bar[] bars, BarPeriod barPeriod)
        {
            return bars?.Select(q =>
            {
                var easyBar = Fdk2Converter.ToClientEasyBar(q);
                if (BarPerodOperations.IsTimezoneAdjustmentRequired(barPeriod))
                {
                    var dt = new DateTime(easyBar.Time);
                    easyBar.Time = Fdk2Converter.AdjustTimeFromUTC(dt, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset).Ticks;
                }
                return easyBar;
            }).ToList();
        }
        /// <summary>
        /// Shifts CDN bars, which come in UTC, into the trade time kind in place. Periods that need
        /// no adjustment are left untouched.
        /// </summary>
        private void AdjustBarsTime(ref List<EasyBar> bars, BarPeriod barPeriod)
        {
            if (BarPerodOperations.IsTimezoneAdjustmentRequired(barPeriod))
            {
                foreach (var bar in bars)
                {
                    var dt = new DateTime(bar.Time);
                    bar.Time = Fdk2Converter.AdjustTimeFromUTC(dt, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset).Ticks;
                }
            }
        }
        /// <summary>
        /// Pair conversion: each side is shifted on its own, and a missing side stays null.
        /// </summary>
        private List<EasyPairBar> ConvertToEasyPairBarAndAdjustTime(PairBar[] bars, BarPeriod barPeriod)
        {
            return bars?.Select(q =>
            {
                var easyPairBar = Fdk2Converter.ToClientEasyPairBar(q);
                if (BarPerodOperations.IsTimezoneAdjustmentRequired(barPeriod))
                {
                    // Bid and ask bars carry their own times and are adjusted separately.
                    if (easyPairBar.BidBar != null)
                    {
                        var dt = new DateTime(easyPairBar.BidBar.Time);
                        easyPairBar.BidBar.Time = Fdk2Converter.AdjustTimeFromUTC(dt, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset).Ticks;
                    }
                    if (easyPairBar.AskBar != null)
                    {
                        var dt = new DateTime(easyPairBar.AskBar.Time);
                        easyPairBar.AskBar.Time = Fdk2Converter.AdjustTimeFromUTC(dt, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset).Ticks;
                    }
                }
                return easyPairBar;
            }).ToList();
        }
        /// <summary>
        /// In-place pair shift for CDN lists, skipping missing sides.
        /// </summary>
        private void AdjustPairBarsTime(ref List<EasyPairBar> bars, BarPeriod barPeriod)
        {
            if (BarPerodOperations.IsTimezoneAdjustmentRequired(barPeriod))
            {
                foreach (var q in bars)
                {
                    if (q.BidBar != null)
                    {
                        var dt = new DateTime(q.BidBar.Time);
                        q.BidBar.Time = Fdk2Converter.AdjustTimeFromUTC(dt, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset).Ticks;
                    }
                    if (q.AskBar != null)
                    {
                        var dt = new DateTime(q.AskBar.Time);
                        q.AskBar.Time = Fdk2Converter.AdjustTimeFromUTC(dt, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset).Ticks;
                    }
                }
            }
        }
        /// <summary>
        /// Appends newer server bars to a sorted list. It counts from the end the bars that do not
        /// sort before the first server bar, drops them, and appends the whole server list, so any
        /// overlap is replaced by server data. Example: existing A B C D with server C D E; D and C
        /// are not before C, both are removed, and the result is A B C D E.
        /// </summary>
        private void MergeBars(ref List<EasyBar> barsToUpdate, List<EasyBar> serverBars)
        {
            // An empty list is replaced by the server list outright, which is why the parameter is
            // passed by ref. An empty server list changes nothing.
            if (barsToUpdate.Count == 0)
            {
                barsToUpdate = serverBars;
            }
            else if (serverBars.Count != 0)
            {
                // Both lists must already be sorted by EasyBarComparer, as the callers do before
                // merging.
                var serverBar = serverBars.First();
                int index = 0;
                var comparer = EasyBarComparer.Instance;
                // Stops at the first existing bar, scanning backwards, that sorts strictly before
                // the first server bar.
                for (var i = barsToUpdate.Count - 1; i >= 0; i--)
                {
                    if (comparer.Compare(serverBar, barsToUpdate[i]) > 0)
                        break;
                    index++;
                }
                // Removes the counted tail, which overlaps the server range.
                if (index > 0)
                    barsToUpdate.RemoveRange(barsToUpdate.Count - index, index);
                barsToUpdate.AddRange(serverBars);
            }
        }
        /// <summary>
        /// Mirror of MergeBars for older server bars. It counts from the start the existing bars
        /// that do not sort after the last server bar, removes them and inserts the server list in
        /// front. Example: existing C D E with server A B C; C is not after C but D is, so C is
        /// dropped and the result is A B C D E.
        /// </summary>
        private void InsertServerBarsAtTheBeginning(ref List<EasyBar> barsToUpdate, List<EasyBar> serverBars)
        {
            if (barsToUpdate.Count == 0)
            {
                barsToUpdate = serverBars;
            }
            else if (serverBars.Count != 0)
            {
                // The server list's last bar is the newest older bar; existing bars up to and
                // including its position are treated as overlap.
                var serverBar = serverBars.Last();
                int index = 0;
                var comparer = EasyBarComparer.Instance;
                for (var i = 0; i < barsToUpdate.Count; i++)
                {
                    if (comparer.Compare(serverBar, barsToUpdate[i]) < 0)
                        break;
                    index++;
                }
                if (index > 0)
                    barsToUpdate.RemoveRange(0, index);
                barsToUpdate.InsertRange(0, serverBars);
            }
        }
        /// <summary>
        /// Same as MergeBars, ordered by EasyPairBarComparer.
        /// </summary>
        private void MergePairBars(ref List<EasyPairBar> pairBarsToUpdate, List<EasyPairBar> serverPairBars)
        {
            if (pairBarsToUpdate.Count == 0)
            {
                pairBarsToUpdate = serverPairBars;
            }
            else if (serverPairBars.Count != 0)
            {
                var serverBar = serverPairBars.First();
                int index = 0;
                var comparer = EasyPairBarComparer.Instance;
                for (var i = pairBarsToUpdate.Count - 1; i >= 0; i--)
                {
                    if (comparer.Compare(serverBar, pairBarsToUpdate[i]) > 0)
                        break;
                    index++;
                }
                if (index > 0)
                    pairBarsToUpdate.RemoveRange(pairBarsToUpdate.Count - index, index);
                pairBarsToUpdate.AddRange(serverPairBars);
            }
        }
        /// <summary>
        /// Same as InsertServerBarsAtTheBeginning, for pair bars.
        /// </summary>
        private void InsertServerPairBarsAtTheBeginning(ref List<EasyPairBar> pairBarsToUpdate, List<EasyPairBar> serverPairBars)
        {
            if (pairBarsToUpdate.Count == 0)
            {
                pairBarsToUpdate = serverPairBars;
            }
            else if (serverPairBars.Count != 0)
            {
                var serverBar = serverPairBars.Last();
                int index = 0;
                var comparer = EasyPairBarComparer.Instance;
                for (var i = 0; i < pairBarsToUpdate.Count; i++)
                {
                    if (comparer.Compare(serverBar, pairBarsToUpdate[i]) < 0)
                        break;
                    index++;
                }
                if (index > 0)
                    pairBarsToUpdate.RemoveRange(0, index);
                pairBarsToUpdate.InsertRange(0, serverPairBars);
            }
        }

        /// <summary>
        /// Decides whether the newest CDN bar must be fetched again from the server. Both inputs
        /// are UTC, because now comes from DateTime.UtcNow, so callers pass the bar time before
        /// adjusting it.
        /// </summary>
        private bool IsLastBarRequestFromServerRequired(DateTime lastCdnBarTimeUtc, BarPeriod period)
        {
            // Example with H1 and hourly boundaries: at 10:30 the current period starts at 10:00
            // and the previous one at 09:00, so a last CDN bar at 09:00 or 10:00 returns true.
            var now = DateTime.UtcNow;
            var currentPeriodStartTime = BarPerodOperations.GetPeriodStartTime(period, now);
            var previousPeriodStartTime = BarPerodOperations.DateAdd(period, currentPeriodStartTime, -1);

            // Second condition, example: a last bar at 23:00 yesterday gives 00:00, plus 12 hours
            // is 12:00, which is after 10:30, so the result is true. A last bar at 21:00 gives
            // 22:00 plus 12 hours, 10:00, so the result is false.
            var nextCdnBarTimeUtc = BarPerodOperations.DateAdd(period, lastCdnBarTimeUtc, 1);

            // if the latest bar from cdn is more recent than previous period then would request it from the server
            return lastCdnBarTimeUtc >= previousPeriodStartTime
                || (nextCdnBarTimeUtc + QuoteHistoryCdnPausePeriod) >= now;
        }
        /// <summary>
        /// Builds one report for all symbols and converts and shifts each symbol's pair bars
        /// separately.
        /// </summary>
        private void DispatchPairBarsHistoryBySymbols(IDictionary<string, PairBar[]> historyBySymbols, Request reqStatus, BarPeriod barPeriod)
        {
            DispatchRequestStatus(reqStatus);
            var eventArgs = new PairBarsHistoryBySymbolsEventArgs()
            {
                Report = new EasyPairBarsReportBySymbols()
            };
            eventArgs.Report.Request = reqStatus;

            foreach (var kvp in historyBySymbols)
            {
                var newValue = ConvertToEasyPairBarAndAdjustTime(kvp.Value, barPeriod);
                eventArgs.Report.BarsBySymbols.Add(kvp.Key, newValue);
            }

            PairBarsHistoryBySymbolsEvent(this, eventArgs);
        }
        /// <summary>
        /// Same as the pair version, for single bars with a price type.
        /// </summary>
        private void DispatchBarsHistoryBySymbols(IDictionary<string, Bar[]> historyBySymbols, Request reqStatus, BarPeriod barPeriod)
        {
            DispatchRequestStatus(reqStatus);
            var eventArgs = new BarsHistoryBySymbolsEventArgs()
            {
                Report = new EasyBarsReportBySymbols()
            };
            eventArgs.Report.Request = reqStatus;

            foreach (var kvp in historyBySymbols)
            {
                var newValue = ConvertToEasyBarAndAdjustTime(kvp.Value, barPeriod);
                eventArgs.Report.BarsBySymbols.Add(kvp.Key, newValue);
            }

            BarsHistoryBySymbolsEvent(this, eventArgs);
        }

        #endregion

        #region IConnectable
        /// <summary>
        /// Starting EMS connection
        /// </summary>
        /// <param name="login">credentials for login</param>
        /// <returns>true if success</returns>
        public bool Start(LoginInfo login)
        {            
            // Blocks until the connection manager's DoStart finishes and returns its result. The
            // login argument is not read here, so Initialize must already have run with the
            // credentials.
            return _connectionManager.DoStart().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Stoping EMS connection
        /// </summary>
        public void Stop()
        {
            // Pending request tasks are handled first, under a lock on _pending, before the
            // connection is touched.
            lock (_pending)
            {
                _pending.WaitAndStop();
            }

            // Before Initialize there is no configured connection, so only the pending work is
            // stopped.
            if (!_isFeedInitialized)
                return;

            // Blocks until the manager has finished stopping.
            _connectionManager.DoStop().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Checks if EMS terminal can terminate session
        /// </summary>
        /// <returns>True if success</returns>
        public bool CanStop()
        {
            // The feed side has nothing that can block a stop.
            return true;
        }

        /// <summary>
        /// Byte counters come from the feed's last session activity and read zero whenever the feed
        /// is neither Connected nor Online.
        /// </summary>
        public long GetBytesReceived()
        {
            long res = 0;

            if (IsActive)
                res = _feederOfQuotes.Network.GetLastSessionActivity().DataBytesReceived;

            return res;
        }

        public long GetBytesSent()
        {
            long res = 0;

            if (IsActive)
                res = _feederOfQuotes.Network.GetLastSessionActivity().DataBytesSent;

            return res;
        }

        /// <summary>
        /// Blocks until the manager's GoOffline completes.
        /// </summary>
        public void GoOffline()
        {
             _connectionManager.GoOffline().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Filter for messages that will be sent to log
        /// </summary>
        public string ExcludeMessagesFromLogs
        {
            get { return _excludeMessagesFromLogs; }
            set
            {
                // Changing the filter while Connected or Online throws a plain Exception.
                if (IsActive)
                    throw new Exception("Can't change the ExcludeMessagesFromLogs property while the Feed client is Active");

                _excludeMessagesFromLogs = value;
            }
        }
        /// <summary>
        /// Current online state
        /// </summary>
        public ConnectionState ConnectionState => _connectionManager.ConnectionState;

        /// <summary>
        /// Connected and Online both count as active. CheckConnection and the byte counters rely on
        /// this, while CheckRequest additionally accepts Disconnecting.
        /// </summary>
        public bool IsActive
        {
            get { return ConnectionState == Common.ConnectionState.Connected || ConnectionState == Common.ConnectionState.Online; }
        }

        /// <summary>
        /// Checks the connection state and throws <see cref="NoConnectionException"/> exception if not online
        /// </summary>
        private void CheckConnection()
        {
            // Called inside the throttling waits, so a lost connection ends a wait with
            // NoConnectionException instead of waiting on the counter again.
            if (!IsActive)
                throw new NoConnectionException("The Request can not be executed due to no connection");
        }
        #endregion

        #region IFeed

        /// <summary>
        /// Target time kind for every conversion to and from UTC in this class.
        /// </summary>
        public TradeTimeKind TradeTimeKind { get; set; }

        public int OperationTimeout
        {
            get => _feederOfQuotes.SynchOperationTimeout; 
            // Zero restores the two-minute default; any other value is passed to the feed
            // unchanged.
            set => _feederOfQuotes.SynchOperationTimeout = value == 0 ? DefaultTimeOut : value;
        }

        /// <summary>
        /// Clears both tables under the TradingData lock that GetSymbols and the depth bookkeeping
        /// also take.
        /// </summary>
        public void ClearSymbols()
        {
            lock (_tradingData)
            {
                _tradingData.Symbols.Clear();
                _tradingData.Currencies.Clear();
            }
        }

        /// <summary>
        /// Records the requested depth on each requested symbol already known in TradingData,
        /// skipping unknown symbols. GetSubscriptionInfoAsync later sums these depths.
        /// </summary>
        private void SaveSymbolsSubscriptionDepth(SubscribeQuotesRequest request)
        {
            lock (_tradingData)
            {
                foreach (var symbol in request.Symbols)
                {
                    if (_tradingData.Symbols.ContainsKey(symbol))
                        _tradingData.Symbols[symbol].SubscriptionDepth = request.Depth;
                }
            }
        }

        /// <summary>
        /// Sets depth zero for unsubscribed symbols that are known, which removes them from the
        /// used-depth sum.
        /// </summary>
        private void SaveSymbolsSubscriptionDepth(UnsubscribeQuotesRequest request)
        {
            lock (_tradingData)
            {
                foreach (var symbol in request.Symbols)
                {
                    if (_tradingData.Symbols.ContainsKey(symbol))
                        _tradingData.Symbols[symbol].SubscriptionDepth = 0;
                }
            }
        }

        /// <summary>
        /// Request to receive list of all available trading symbols
        /// </summary>
        public void GetSymbols()
        {
            // Loads currencies first and symbols second, each under its own Request and status
            // event. Both are read from the feed cache, and the symbols receive TradingData only
            // after its currency table has been rebuilt.
            var task = Task.Factory.StartNew(() =>
                {
                    var request = new Request("Request Currencies");
                    var list = new List<Currency>();

                    // The currency phase has no connection check. On failure its status is still
                    // dispatched, and the currencies read so far go into the symbol report.
                    try
                    {
                        lock (_tradingData)
                        {
                            var currInfos = _feederOfQuotes.Cache.Currencies;
                            // The currency table is cleared and rebuilt under the TradingData
                            // lock, so readers never see a half-old table.
                            _tradingData.Currencies.Clear();
                            foreach (var currInfo in currInfos)
                            {
                                var currency = Fdk2Converter.ToClientCurrency(currInfo);
                                list.Add(currency);
                                _tradingData.Currencies.Add(currency.Name, currency);
                            }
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


                    // A fresh Request object is used, so the currency result and the symbol result
                    // are reported separately.
                    request = new Request("Request Symbols");
                    var report = new SymbolListReport() { Request = request, Symbols = new List<Symbol>(), Currencies = list };

                    try
                    {
                        // Unlike the currency phase, the symbol phase requires the connection to
                        // be active or disconnecting.
                        CheckRequest(request);

                        lock (_tradingData)
                        {
                            SymbolInfo[] symbols = _feederOfQuotes.Cache.Symbols;

                            _tradingData.Symbols.Clear();

                            // The display name mode is read once for the whole load.
                            var namesMode = Config.Instance.MiscellaneousConfig.SymbolDisplayNameMode;
                            foreach (var item in symbols)
                            {
                                var symbol = Fdk2Converter.ToClientSymbol(item, namesMode);
                                // Receives TradingData, whose currency table was rebuilt just
                                // above, so this step depends on that order.
                                symbol.InitCurrencies(_tradingData);
                                report.Symbols.Add(symbol);
                                // On a duplicate unique name the first symbol stays in TradingData
                                // and a localized warning is logged; the duplicate has already
                                // been added to the report list above.
                                if (_tradingData.Symbols.ContainsKey(symbol.UniqueName))
                                {
                                    var warnMessage = string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrDuplicateSymbolNamesWarning", null), symbol.UniqueName);
                                    LoggerClass.Instance.Warn(LogSource.BusinessAdapter, warnMessage);
                                    continue;
                                }
                                _tradingData.Symbols.Add(symbol.UniqueName, symbol);
                            }
                        }

                        // SymbolsEvent is raised only when the whole symbol load succeeded; the
                        // status is raised either way in finally.
                        DispatchSymbols(report);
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

            // Tracked so that Stop handles it together with the other request tasks.
            _pending.AddOperation(task);
        }

        /// <summary>
        /// Runs a caller's action on the same queue as quote subscribe and unsubscribe work.
        /// Exceptions are logged and not passed on.
        /// </summary>
        public void PostToQuoteSubscriptionQueue(Action<object> callback, object arg)
        {
            _quoteSubscriptionSequencer.Enqueue(obj =>
            {
                try
                {
                    callback?.Invoke(obj);
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }, arg);
        }

        #region Quotes, Bars

        /// <summary>
        /// Subscribes to currency's quote changesand populates the level 2 cache
        /// </summary>
        public void SubscribeToQuotes(SubscribeQuotesRequest request)
        {
            // The whole request runs on the quote subscription queue. It checks the request, logs
            // it, makes the throttled server call, records the depth and finally dispatches the
            // status.
            _quoteSubscriptionSequencer.Enqueue(obj =>
            {
                try
                {
                    CheckRequest(request);
                    LoggerClass.Instance.DebugFormat(LogSource.BusinessAdapter, "Fdk2Feeding. Subscribe to Quotes Request: {0}", new object[] { request.ToString() });

                    // Subscription calls count against the FeedSubscribe budget and block
                    // this queue until the budget allows the call.
                    MakeRequestUsingThrottling(() => _feederOfQuotes.Server.SubscribeToFreqQuotes(request.Symbols, request.Depth, request.FrequencyPriority),
                        ClientThrottlingMethod.FeedSubscribe);
                    // Depth is recorded only after the server call returns without throwing.
                    SaveSymbolsSubscriptionDepth(request);
                }
                catch (Exception e)
                {
                    // Server rejects also get a localized error log naming the symbols and depth,
                    // with the reject text added on a new line when present, before the common
                    // failure handling.
                    var rejectException = e as RejectException;
                    if (rejectException != null)
                    {
                        var message = string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrFailedToSubscribeToQuotesUpdates", null), request.GetSymbolsString(), request.Depth);
                        if (!string.IsNullOrEmpty(rejectException.Text))
                            message += Environment.NewLine + string.Format("({0})", rejectException.Text);
                        LoggerClass.Instance.Error(LogSource.BusinessAdapter, message);
                    }
                    HandleExceptions(e, request);
                }
                finally
                {
                    DispatchRequestStatus(request);
                }
            }, null);
        }
        
        /// <summary>
        /// Mirrors SubscribeToQuotes on the same queue.
        /// </summary>
        public void UnsubscribeFromQuotes(UnsubscribeQuotesRequest request)
        {
            _quoteSubscriptionSequencer.Enqueue(obj =>
                {
                    try
                    {
                        CheckRequest(request);
                        LoggerClass.Instance.DebugFormat(LogSource.BusinessAdapter, "Fdk2Feeding. Unsubscribe from Quotes Request: {0}", new object[] { request.ToString() });

                        MakeRequestUsingThrottling(() => _feederOfQuotes.Server.UnsubscribeQuotes(request.Symbols), ClientThrottlingMethod.FeedSubscribe);
                        // The recorded depth is cleared only after a successful unsubscribe call.
                        SaveSymbolsSubscriptionDepth(request);
                    }
                    catch (Exception e)
                    {
                        HandleExceptions(e, request);
                    }
                    finally
                    {
                        DispatchRequestStatus(request);
                    }
                }, null);
        }
        /// <summary>
        /// Bar subscriptions use their own queue but the same FeedSubscribe throttling method as
        /// quote subscriptions, and they keep no per-symbol state here.
        /// </summary>
        public void SubscribeToBars(SubscribeBarsRequest request)
        {
            _barSubscriptionSequencer.Enqueue(obj =>
            {
                try
                {
                    CheckRequest(request);
                    LoggerClass.Instance.DebugFormat(LogSource.BusinessAdapter, "Fdk2Feeding. Subscribe to Bars Request: {0}", new object[] { request.ToString() });
                    
                    MakeRequestUsingThrottling(() => _feederOfQuotes.Server.SubscribeToBars(Fdk2Converter.ToFdkBarSubscription(request)), ClientThrottlingMethod.FeedSubscribe);
                }
                catch (Exception e)
                {
                    // Same reject logging as for quotes, naming the request text.
                    var rejectException = e as RejectException;
                    if (rejectException != null)
                    {
                        var message = string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrFailedToSubscribeToBarssUpdate", null), request.ToString());
                        if (!string.IsNullOrEmpty(rejectException.Text))
                            message += Environment.NewLine + string.Format("({0})", rejectException.Text);
                        LoggerClass.Instance.Error(LogSource.BusinessAdapter, message);
                    }
                    HandleExceptions(e, request);
                }
                finally
                {
                    DispatchRequestStatus(request);
                }
            }, null);
        }

        /// <summary>
        /// Unsubscribes from bar updates
        /// </summary>
        public void UnsubscribeFromBars(UnsubscribeBarsRequest request)
        {
            // Sends only the symbol list to the server, on the bar subscription queue.
            _barSubscriptionSequencer.Enqueue(obj =>
            {
                try
                {
                    CheckRequest(request);
                    LoggerClass.Instance.DebugFormat(LogSource.BusinessAdapter, "Fdk2Feeding. Unsubscribe from Bars Request: {0}", new object[] { request.ToString() });

                    MakeRequestUsingThrottling(() => _feederOfQuotes.Server.UnsubscribeBars(request.Symbols), ClientThrottlingMethod.FeedSubscribe);
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    DispatchRequestStatus(request);
                }
            }, null);
        }

        /// <summary>
        /// Returns current cached quotes
        /// </summary>
        public IEnumerable<FeedTick> GetCacheQuotes(bool adjustTime = true)
        {
            // Returns every cached quote as a new list. On an error, the quotes converted so far
            // are returned and the error is logged.
            var result = new List<FeedTick>();

            try
            {
                var quotesArray = _feederOfQuotes.Cache.Quotes;

                if (quotesArray != null)
                {
                    foreach (var quote in quotesArray)
                    {
                        var feedTick = Fdk2Converter.ToClientFeedTick(quote);
                        // With adjustTime false, the times stay in UTC as held by the cache.
                        if (adjustTime)
                            feedTick.Time = Fdk2Converter.AdjustTimeFromUTC(feedTick.Time, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                        result.Add(feedTick);
                    }
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }

            return result;
        }

        /// <summary>
        /// Returns enumeration of current cached quotes
        /// </summary>
        public IEnumerable<FeedTick> EnumerateCacheQuotes(IEnumerable<string> symbols, bool adjustTime = true)
        {
            // Returns a lazy sequence: conversion happens as the caller enumerates, so only errors
            // raised while obtaining the sequence are caught here. Such an error, or a null
            // sequence, gives an empty result.
            try
            {
                var quotesEnum = _feederOfQuotes.Cache.EnumerateQuotes(symbols);
                if (quotesEnum != null)
                {
                    return quotesEnum.Select(quote =>
                    {
                        var feedTick = Fdk2Converter.ToClientFeedTick(quote);
                        if (adjustTime)
                            feedTick.Time = Fdk2Converter.AdjustTimeFromUTC(feedTick.Time, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                        return feedTick;
                    });
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }

            return Array.Empty<FeedTick>();
        }

        /// <summary>
        /// Returns by value a fixed-rate quote from cache
        /// </summary>
        public FeedTick GetCacheQuote(string symbol, bool adjustTime = true)
        {
            // Looks up one symbol's level 2 quote in the cache; the result is null when the cache
            // has none or the lookup throws.
            try
            {
                if (_feederOfQuotes.Cache.TryGetLevel2(symbol, out var quote))
                {
                    var feedTick = Fdk2Converter.ToClientFeedTick(quote);
                    if (adjustTime)
                        feedTick.Time = Fdk2Converter.AdjustTimeFromUTC(feedTick.Time, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                    return feedTick;
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }

            return null;
        }

        /// <summary>
        /// Gets subscription info
        /// </summary>
        /// <returns>Subscription info</returns>
        public async Task<SubscriptionInfo> GetSubscriptionInfoAsync()
        {
            // Takes subscription settings from the first cached symbol that carries any, then adds
            // UsedDepth, the sum of depth minus one over symbols subscribed deeper than one level.
            var task = Task<SubscriptionInfo>.Factory.StartNew(() =>
            {
                SubscriptionInfo info = null;

                try
                {
                    foreach (var symbol in _feederOfQuotes.Cache.Symbols)
                    {
                        if (symbol != null && symbol.Subscription != null)
                        {
                            info = Fdk2Converter.ToClientSubscriptionInfo(symbol.Subscription);
                            break;
                        }
                    }
                    // Without subscription info on any symbol, or after an error, the task returns
                    // null and UsedDepth is not computed.
                    if (info != null)
                    {
                        int usedDepth = 0;
                        lock (_tradingData)
                        {
                            foreach (var symbolPair in _tradingData.Symbols)
                            {
                                var symbol = symbolPair.Value;
                                // Example: symbols at depths 1, 5 and 3 give 0 + 4 + 2 = 6.
                                if (symbol != null && symbol.SubscriptionDepth > 1)
                                    usedDepth += symbol.SubscriptionDepth - 1;
                            }
                        }
                        info.UsedDepth = usedDepth;
                    }
                }
                catch (Exception e)
                {
                    LogException(e);
                }

                return info;
            });

            // Tracked like the other requests before it is awaited.
            _pending.AddOperation(task);

            return await task;
        }
        #endregion

        #region History
        /// <summary>
        /// Gets the quotes history info for the specified symbol
        /// </summary>
        /// <param name="request">request</param>
        public Task<HistoryInfo> GetQuotesHistoryInfoAsync(QuotesHistoryInfoRequest request)
        {
            // Runs on a background task. Failures mark the request, and the status is dispatched
            // in finally.
            var task = Task<HistoryInfo>.Factory.StartNew(() =>
            {
                HistoryInfo histInfo = null;
                try
                {
                    CheckRequest(request);
                    histInfo = GetQuotesHistoryInfoWithThrottling(request.Symbol, request.Level2);
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    DispatchRequestStatus(request);
                }
                // Callers get an empty HistoryInfo instead of null when nothing was obtained.
                return histInfo ?? (new HistoryInfo());
            });

            _pending.AddOperation(task);

            return task;
        }

        /// <summary>
        /// Gets the trendbars history info for the specified symbol
        /// </summary>
        /// <param name="request">request</param>
        public Task<HistoryInfo> GetBarsHistoryInfoAsync(BarsHistoryInfoRequest request)
        {
            // Bar counterpart of GetQuotesHistoryInfoAsync, with the same empty-result rule.
            var task = Task<HistoryInfo>.Factory.StartNew(() =>
            {
                HistoryInfo histInfo = null;
                try
                {
                    CheckRequest(request);
                    histInfo = GetBarHistoryInfoWithThrottling(request.Symbol, request.PriceType, request.BarPeriod);
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    DispatchRequestStatus(request);
                }
                return histInfo ?? (new HistoryInfo());
            });

            _pending.AddOperation(task);

            return task;
        }
        
        /// <summary>
        /// Returns an enumerator over converted ticks, or null when the request failed. The status
        /// is dispatched once the enumerator exists, before any tick has been read.
        /// </summary>
        public Task<IEnumerator<FeedTick>> GetQuotesHistoryEnumeratorAsync(QuotesHistoryRequest<QueryByTime> request)
        {
            var task = Task<IEnumerator<FeedTick>>.Factory.StartNew(() =>
            {
                try
                {
                    CheckRequest(request);

                    // Request bounds are given in the trade time kind and are shifted to UTC for
                    // the server.
                    var fdkStartTime = Fdk2Converter.AdjustTimeToUTC(request.Query.From, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                    var fdkEndTime = Fdk2Converter.AdjustTimeToUTC(request.Query.To, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);

                    var enumerator = Server_GetQuotesHistoryEnumeratorByTimeWithThrottling(
                        request.Symbol,
                        fdkStartTime,
                        fdkEndTime,
                        request.Depth);
                    // Only the request parameters are logged here, because the ticks have not been
                    // read yet.
                    LogReceivedTicks(request.Symbol, fdkStartTime, fdkEndTime, request.Depth);

                    return enumerator;
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                    // The finally block below still dispatches the failed status.
                    return null;
                }
                finally
                {
                    DispatchRequestStatus(request);
                }
            });

            _pending.AddOperation(task);

            return task;
        }

        /// <summary>
        /// Time-range tick history. The result and status are dispatched in finally, so a failed
        /// request produces an empty report.
        /// </summary>
        public void GetQuotesHistory(QuotesHistoryRequest<QueryByTime> request)
        {
            var task = Task.Factory.StartNew(() =>
                {
                    Quote[] quotes = Array.Empty<Quote>();

                    try
                    {
                        CheckRequest(request);

                        var fdkStartTime = Fdk2Converter.AdjustTimeToUTC(request.Query.From, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                        var fdkEndTime = Fdk2Converter.AdjustTimeToUTC(request.Query.To, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);

                        // Time-range tick requests use the quote history counter.
                        quotes = Server_GetQuotesHistoryByTimeWithThrottling(request.Symbol, fdkStartTime, fdkEndTime, request.Depth);
                        LogReceivedTicks(request.Symbol, fdkStartTime, fdkEndTime, request.Depth, quotes);
                    }
                    catch (Exception e)
                    {
                        HandleExceptions(e, request);
                    }
                    finally
                    {
                        DispatchQuotesHistory(quotes, request);
                    }
                });

            _pending.AddOperation(task);
        }

        /// <summary>
        /// Count-based tick history starting at From. The count is passed to the server unchanged,
        /// and the cache-side throttling counter is used.
        /// </summary>
        public void GetQuotesHistory(QuotesHistoryRequest<QueryByNumber> request)
        {
            var task = Task.Factory.StartNew(() =>
            {
                Quote[] quotes = Array.Empty<Quote>();

                try
                {
                    CheckRequest(request);

                    var fdkStartTime = Fdk2Converter.AdjustTimeToUTC(request.Query.From, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                    // The count overload returns an empty array rather than null on a
                    // non-throttling reject.
                    quotes = Server_GetQuotesHistoryByTimeWithThrottling(request.Symbol, fdkStartTime, request.Query.Number, request.Depth);
                    LogReceivedTicks(request.Symbol, fdkStartTime, request.Query.Number, request.Depth, quotes);
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    DispatchQuotesHistory(quotes, request);
                }
            });

            _pending.AddOperation(task);
        }

        /// <summary>
        /// With CDN history enabled, bars come from the CDN first and the server fills only what
        /// the CDN cannot supply; otherwise the server path handles the whole request.
        /// </summary>
        public void GetBarsHistory(BarsHistoryRequest<QueryByTime> request)
        {
            if (Constants.UseCdnBarHistory && request != null)
            {
                var task = Task.Factory.StartNew(async () =>
                {
                    var barList = new List<EasyBar>();

                    try
                    {
                        CheckRequest(request);

                        var startTime = Fdk2Converter.AdjustTimeToUTC(request.Query.From, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                        var endTime = Fdk2Converter.AdjustTimeToUTC(request.Query.To, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                        // A recent split for this symbol makes this false, leaving barList empty,
                        // so the server then supplies the full range.
                        var canUseQuoteHistoryCdn = await CanUseQuoteHistoryCdnAsync(request.Symbol).ConfigureAwait(false);
                        if (canUseQuoteHistoryCdn)
                        {
                            // CDN bars come back in UTC, with the cancellation token from _cts.
                            barList = await _downloadBars.GetBarsAsync(request.Symbol, request.PriceType, request.BarPeriod, startTime, endTime, _cts.Token).ConfigureAwait(false);
                            // Sorted so that Last() below is the newest bar.
                            barList.Sort(EasyBarComparer.Instance);
                        }

                        // Picks where the server request starts. When the CDN gave nothing, the
                        // full range is requested. When the last CDN bar may still change, the
                        // request starts at it. When the last bar lies before the period
                        // containing endTime, the request also starts at it, to fill the gap. When
                        // the CDN already reaches that period, there is no server call.
                        DateTime? nextStartTime = null;
                        if (barList.Count == 0)
                        {
                            nextStartTime = startTime;
                        }
                        else
                        {
                            // Read before AdjustBarsTime, because
                            // IsLastBarRequestFromServerRequired compares it with UTC now.
                            var lastBarTimeUtc = new DateTime(barList.Last().Time);
                            if (IsLastBarRequestFromServerRequired(lastBarTimeUtc, request.BarPeriod))
                            {
                                nextStartTime = lastBarTimeUtc;
                            }
                            else
                            {
                                // The period containing the requested end time; a last CDN bar
                                // before it means bars are missing at the end.
                                var currentPeriodStartTime = BarPerodOperations.GetPeriodStartTime(request.BarPeriod, endTime);
                                if (lastBarTimeUtc < currentPeriodStartTime)
                                {
                                    nextStartTime = lastBarTimeUtc;
                                }
                            }
                        }

                        // The CDN bars are shifted in place only after the decision above has used
                        // their UTC times.
                        AdjustBarsTime(ref barList, request.BarPeriod);

                        if (canUseQuoteHistoryCdn)
                        {
                            // CDN bars are logged after adjustment, so they appear in the trade
                            // time kind.
                            LogReceivedBars("REQUEST TO CDN", request.Symbol, Fdk2Converter.ToFdkPriceType(request.PriceType), Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), startTime, endTime, barList);
                        }

                        if (nextStartTime.HasValue)
                        {
                            // Server bars from nextStartTime overlap the last CDN bar, and
                            // MergeBars lets the server version replace it.
                            var fdkRatesEnum = Server_GetBarsByTimeWithThrottling(request.Symbol, request.PriceType, request.BarPeriod, nextStartTime.Value, endTime);
                            var newBarList = ConvertToEasyBarAndAdjustTime(fdkRatesEnum, request.BarPeriod);
                            newBarList.Sort(EasyBarComparer.Instance);
                            LogReceivedBars("REQUEST TO SERVER", request.Symbol, Fdk2Converter.ToFdkPriceType(request.PriceType), Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), nextStartTime.Value, endTime, newBarList);
                            // Server bars arrive converted, adjusted and sorted, so both lists
                            // have the same time basis and order before merging.
                            MergeBars(ref barList, newBarList);
                        }

                    }
                    catch (Exception e)
                    {
                        HandleExceptions(e, request);
                    }
                    // Sits after the try and catch rather than in a finally, so it runs after
                    // success or after the error has been handled, with whatever bars were
                    // gathered.
                    DispatchBarsHistory(barList, request);
                });
                _pending.AddOperation(task);
            }
            else
            {
                // Also taken when CDN history is disabled in Constants.
                GetBarsHistoryFromServer(request);
            }
        }

        /// <summary>
        /// Server-only path. The logged bars are still in UTC, hence the log label; they are
        /// converted during dispatch.
        /// </summary>
        public void GetBarsHistoryFromServer(BarsHistoryRequest<QueryByTime> request)
        {
            var task = Task.Factory.StartNew(() =>
            {
                Bar[] barsArr = Array.Empty<Bar>();

                try
                {
                    CheckRequest(request);

                    var fdkStartTime = Fdk2Converter.AdjustTimeToUTC(request.Query.From, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                    var fdkEndTime = Fdk2Converter.AdjustTimeToUTC(request.Query.To, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);

                    barsArr = Server_GetBarsByTimeWithThrottling(request.Symbol, request.PriceType, request.BarPeriod, fdkStartTime, fdkEndTime);
                    // Logs before conversion, so times appear in UTC.
                    LogReceivedBars("REQUEST TO SERVER (TIME WASN'T ADJUSTED)", request.Symbol, Fdk2Converter.ToFdkPriceType(request.PriceType), Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), fdkStartTime, fdkEndTime, barsArr);
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    // Dispatched in finally, so the caller receives an empty report on failure.
                    DispatchBarsHistory(barsArr, request.BarPeriod, request);
                }
            });
            _pending.AddOperation(task);
        }
        /// <summary>
        /// Only counts whose absolute value is above one use the CDN. A positive count reads bars
        /// forward from From, and a negative count reads bars backward up to From.
        /// </summary>
        public void GetBarsHistory(BarsHistoryRequest<QueryByNumber> request)
        {
            if (Constants.UseCdnBarHistory && request != null && Math.Abs(request.Query.Number) > 1)
            {
                var task = Task.Factory.StartNew(async () =>
                {
                    var barList = new List<EasyBar>();
                    try
                    {
                        CheckRequest(request);

                        // Named endTime because for a negative count From is the newest bound; for
                        // a positive count it is where reading starts.
                        var endTime = Fdk2Converter.AdjustTimeToUTC(request.Query.From, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                        var canUseQuoteHistoryCdn = await CanUseQuoteHistoryCdnAsync(request.Symbol).ConfigureAwait(false);
                        if (canUseQuoteHistoryCdn)
                        {
                            // The CDN receives the signed count, the same as the server would.
                            barList = await _downloadBars.GetBarsAsync(request.Symbol, request.PriceType, request.BarPeriod, endTime, request.Query.Number, _cts.Token).ConfigureAwait(false);
                            barList.Sort(EasyBarComparer.Instance);
                        }

                        // With no CDN bars the whole request goes to the server path, which starts
                        // its own tracked task and dispatches there; this task returns without
                        // dispatching.
                        if (barList.Count == 0)
                        {
                            if (canUseQuoteHistoryCdn)
                            {
                                LogReceivedBars("REQUEST TO CDN", request.Symbol, Fdk2Converter.ToFdkPriceType(request.PriceType), Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), endTime, request.Query.Number, barList);
                            }

                            // Returning here skips the dispatch at the end of this lambda, so the
                            // request is reported only once.
                            GetBarsHistoryFromServer(request);
                            return;
                        }

                        // Both ends are captured in UTC before adjustment, for the server
                        // decisions below.
                        DateTime lastBarTimeUtc = new DateTime(barList.Last().Time);
                        DateTime firstBarTimeUtc = new DateTime(barList.First().Time);

                        // Adjusted before any server bars are merged, because server bars arrive
                        // adjusted from ConvertToEasyBarAndAdjustTime.
                        AdjustBarsTime(ref barList, request.BarPeriod);
                        LogReceivedBars("REQUEST TO CDN", request.Symbol, Fdk2Converter.ToFdkPriceType(request.PriceType), Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), endTime, request.Query.Number, barList);

                        // Forward request: if the CDN returned fewer bars than asked, the server
                        // supplies the rest after the last CDN bar.
                        if (request.Query.Number > 0)
                        {
                            if (barList.Count < request.Query.Number)
                            {
                                DateTime startTimeRequest;
                                int numberOfBar;
                                // Chooses whether to start at the last CDN bar, so that it is
                                // replaced, or one period later.
                                if (IsLastBarRequestFromServerRequired(lastBarTimeUtc, request.BarPeriod))
                                {
                                    startTimeRequest = lastBarTimeUtc;
                                    // One extra bar covers the last CDN bar being fetched again.
                                    // Example: N = 100 with 80 CDN bars asks the server for 21
                                    // bars starting at that last bar.
                                    numberOfBar = request.Query.Number - barList.Count + 1;
                                }
                                else
                                {
                                    // Otherwise the request starts one period after the last bar
                                    // and asks only for the missing 20 of that example.
                                    startTimeRequest = BarPerodOperations.DateAdd(request.BarPeriod, lastBarTimeUtc, 1);
                                    numberOfBar = request.Query.Number - barList.Count;
                                }
                                var fdkRatesEnum = Server_GetBarsByNumberWithThrottling(request.Symbol, request.PriceType, request.BarPeriod, startTimeRequest, numberOfBar);
                                var newBarList = ConvertToEasyBarAndAdjustTime(fdkRatesEnum, request.BarPeriod);
                                newBarList.Sort(EasyBarComparer.Instance);
                                LogReceivedBars("REQUEST TO SERVER", request.Symbol, Fdk2Converter.ToFdkPriceType(request.PriceType), Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), startTimeRequest, numberOfBar, newBarList);
                                MergeBars(ref barList, newBarList);
                                // Trims to the first N bars, dropping any surplus after index N.
                                // Example: 80 CDN bars plus 21 server bars with one overlap merge
                                // to 100, so nothing is removed.
                                if (barList.Count > request.Query.Number)
                                {
                                    barList.RemoveRange(request.Query.Number, barList.Count - request.Query.Number);
                                }
                            }
                            else if (IsLastBarRequestFromServerRequired(lastBarTimeUtc, request.BarPeriod))
                            {
                                // Enough CDN bars, but the newest may still change: one bar is
                                // fetched from its start, and the merge replaces it.
                                var lastBarRequestStartTime = lastBarTimeUtc;
                                var barFromServer = Server_GetBarsByNumberWithThrottling(request.Symbol, request.PriceType, request.BarPeriod, lastBarRequestStartTime, 1);
                                var newBarList = ConvertToEasyBarAndAdjustTime(barFromServer, request.BarPeriod);
                                newBarList.Sort(EasyBarComparer.Instance);
                                LogReceivedBars("REQUEST TO SERVER", request.Symbol, Fdk2Converter.ToFdkPriceType(request.PriceType), Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), lastBarRequestStartTime, 1, newBarList);

                                // If the server returns more than the overlapping bar, the trim
                                // below keeps the count at N.
                                MergeBars(ref barList, newBarList);
                                if (barList.Count > request.Query.Number)
                                {
                                    barList.RemoveRange(request.Query.Number, barList.Count - request.Query.Number);
                                }
                            }
                        }
                        else
                        {
                            // Backward request: the same start rules as the time-range path,
                            // filling from the last CDN bar up to From.
                            DateTime? nextStartTime = null;

                            if (IsLastBarRequestFromServerRequired(lastBarTimeUtc, request.BarPeriod))
                            {
                                nextStartTime = lastBarTimeUtc;
                            }
                            else
                            {
                                // Period containing From; a last CDN bar before it means newer
                                // bars are missing.
                                var currentPeriodStartTime = BarPerodOperations.GetPeriodStartTime(request.BarPeriod, endTime);
                                if (lastBarTimeUtc < currentPeriodStartTime)
                                {
                                    nextStartTime = lastBarTimeUtc;
                                }
                            }

                            if (nextStartTime.HasValue)
                            {
                                // The end is widened by 1 ms so that a bar opening exactly at From
                                // falls in range; bars beyond From are then filtered out below.
                                var fdkEndTime = endTime.AddMilliseconds(1);
                                var fdkRatesEnum = Server_GetBarsByTimeWithThrottling(request.Symbol, request.PriceType, request.BarPeriod, nextStartTime.Value, fdkEndTime);
                                if (fdkRatesEnum != null)
                                {
                                    if (fdkRatesEnum.Any(b => b.From > endTime))  // all Bars after locale EndTime should be filtered
                                        fdkRatesEnum = fdkRatesEnum.Where(b => b.From <= endTime).ToArray();
                                }

                                // Not sorted here, unlike the other server lists; MergeBars relies
                                // on the server order.
                                var newBarList = ConvertToEasyBarAndAdjustTime(fdkRatesEnum, request.BarPeriod);
                                LogReceivedBars("REQUEST TO SERVER", request.Symbol, Fdk2Converter.ToFdkPriceType(request.PriceType), Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), nextStartTime.Value, fdkEndTime, newBarList);
                                MergeBars(ref barList, newBarList);
                                // Keeps the newest |N| bars by trimming from the front.
                                if (barList.Count > Math.Abs(request.Query.Number))
                                {
                                    barList.RemoveRange(0, barList.Count - Math.Abs(request.Query.Number));
                                }
                            }
                        }

                        // A backward request that is still short fetches the missing older bars,
                        // ending 1 ms before the first CDN bar so that bar is not returned again.
                        if (request.Query.Number < 0 && barList.Count < Math.Abs(request.Query.Number))
                        {
                            // Based on the first CDN bar's UTC time captured above.
                            var endTimeRequest = firstBarTimeUtc.AddMilliseconds(-1);
                            // Negative on purpose, which makes this a backward request. Example:
                            // 70 bars held for N = -100 gives 70 - 100 = -30, so the server is
                            // asked for 30 bars before the first CDN bar.
                            var numberOfBar = barList.Count - Math.Abs(request.Query.Number);
                            var fdkRatesEnum = Server_GetBarsByNumberWithThrottling(request.Symbol, request.PriceType, request.BarPeriod, endTimeRequest, numberOfBar);
                            if (fdkRatesEnum != null)
                            {
                                if (fdkRatesEnum.Any(b => b.From > endTimeRequest))  // all Bars after locale EndTime should be filtered
                                    fdkRatesEnum = fdkRatesEnum.Where(b => b.From <= endTimeRequest).ToArray();
                            }

                            var newBarList = ConvertToEasyBarAndAdjustTime(fdkRatesEnum, request.BarPeriod);
                            newBarList.Sort(EasyBarComparer.Instance);
                            LogReceivedBars("REQUEST TO SERVER", request.Symbol, Fdk2Converter.ToFdkPriceType(request.PriceType), Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), endTimeRequest, numberOfBar, newBarList);
                            // Older server bars go in front, and existing bars that do not sort
                            // after the last server bar are replaced by the server copies.
                            InsertServerBarsAtTheBeginning(ref barList, newBarList);
                            if (barList.Count > Math.Abs(request.Query.Number))
                            {
                                barList.RemoveRange(0, barList.Count - Math.Abs(request.Query.Number));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        HandleExceptions(e, request);
                    }
                    // Reached after success or a handled failure, but not when the server path
                    // took over above.
                    DispatchBarsHistory(barList, request);
                });
                _pending.AddOperation(task);
            }
            else
            {
                // Single-bar or zero-count requests, and requests with CDN disabled, go straight
                // to the server.
                GetBarsHistoryFromServer(request);
            }
        }

        /// <summary>
        /// Server-only count path; a negative count is passed through as a backward request.
        /// </summary>
        public void GetBarsHistoryFromServer(BarsHistoryRequest<QueryByNumber> request)
        {
            var task = Task.Factory.StartNew(() =>
            {
                Bar[] barsArr = Array.Empty<Bar>();

                try
                {
                    CheckRequest(request);

                    var fdkStartTime = Fdk2Converter.AdjustTimeToUTC(request.Query.From, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);

                    // The single-bar count request goes through the cache counter and keeps From
                    // as the anchor even for negative counts.
                    barsArr = Server_GetBarsByNumberWithThrottling(request.Symbol, request.PriceType, request.BarPeriod, fdkStartTime, request.Query.Number);
                    LogReceivedBars("REQUEST TO SERVER (TIME WASN'T ADJUSTED)", request.Symbol, Fdk2Converter.ToFdkPriceType(request.PriceType), Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), fdkStartTime, request.Query.Number, barsArr);
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    DispatchBarsHistory(barsArr, request.BarPeriod, request);
                }
            });
            _pending.AddOperation(task);
        }

        /// <summary>
        /// Pair bars use the CDN only for periods from M1 upward in enum order. Other periods, and
        /// requests with CDN disabled, go to the server path. The gap-filling rules match the
        /// single-bar time path.
        /// </summary>
        public void GetBarsHistory(PairBarsHistoryRequest<QueryByTime> request)
        {
            if (Constants.UseCdnBarHistory && request != null && request.BarPeriod >= BarPeriod.M1)
            {
                var task = Task.Factory.StartNew(async () =>
                {
                    var pairBarList = new List<EasyPairBar>();

                    try
                    {
                        CheckRequest(request);

                        var startTime = Fdk2Converter.AdjustTimeToUTC(request.Query.From, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                        var endTime = Fdk2Converter.AdjustTimeToUTC(request.Query.To, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);

                        // A split pause for the symbol sends the whole range to the server, as for
                        // single bars.
                        var canUseQuoteHistoryCdn = await CanUseQuoteHistoryCdnAsync(request.Symbol).ConfigureAwait(false);
                        if (canUseQuoteHistoryCdn)
                        {
                            pairBarList = await _downloadBars.GetBarsAsync(request.Symbol, request.BarPeriod, startTime, endTime, _cts.Token).ConfigureAwait(false);
                            pairBarList.Sort(EasyPairBarComparer.Instance);
                        }

                        DateTime? nextStartTime = null;
                        if (pairBarList.Count == 0)
                        {
                            nextStartTime = startTime;
                        }
                        else
                        {
                            // UTC time of the newest pair bar, taken before adjustment.
                            var lastBarTimeUtc = new DateTime(pairBarList.Last().Time);
                            if (IsLastBarRequestFromServerRequired(lastBarTimeUtc, request.BarPeriod))
                            {
                                nextStartTime = lastBarTimeUtc;
                            }
                            else
                            {
                                var currentPeriodStartTime = BarPerodOperations.GetPeriodStartTime(request.BarPeriod, endTime);
                                if (lastBarTimeUtc < currentPeriodStartTime)
                                {
                                    nextStartTime = lastBarTimeUtc;
                                }
                            }
                        }

                        // The adjustment happens after the server start has been chosen.
                        AdjustPairBarsTime(ref pairBarList, request.BarPeriod);

                        if (canUseQuoteHistoryCdn)
                        {
                            LogReceivedBars("REQUEST TO CDN", request.Symbol, Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), startTime, endTime, pairBarList);
                        }

                        if (nextStartTime != null)
                        {
                            // Pair time-range requests use the pair variant of the quote history
                            // counter.
                            var fdkPairBarArr = Server_GetPairBarsByTimeWithThrottling(request.Symbol, request.BarPeriod, nextStartTime.Value, endTime);
                            var newPairBarList = ConvertToEasyPairBarAndAdjustTime(fdkPairBarArr, request.BarPeriod);
                            newPairBarList.Sort(EasyPairBarComparer.Instance);
                            LogReceivedBars("REQUEST TO SERVER", request.Symbol, Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), nextStartTime.Value, endTime, newPairBarList);
                            // The server copy replaces any overlapping CDN pair bars at the end.
                            MergePairBars(ref pairBarList, newPairBarList);
                        }

                    }
                    catch (Exception e)
                    {
                        HandleExceptions(e, request);
                    }
                    // Dispatched after the try and catch, as in the single-bar path.
                    DispatchPairBarsHistory(pairBarList, request);
                });
                _pending.AddOperation(task);
            }
            else
            {
                GetBarsHistoryFromServer(request);
            }
        }

        /// <summary>
        /// Server-only pair path; it logs raw UTC bars before conversion.
        /// </summary>
        public void GetBarsHistoryFromServer(PairBarsHistoryRequest<QueryByTime> request)
        {
            var task = Task.Factory.StartNew(() =>
            {
                PairBar[] barsArr = Array.Empty<PairBar>();

                try
                {
                    CheckRequest(request);

                    var fdkStartTime = Fdk2Converter.AdjustTimeToUTC(request.Query.From, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                    var fdkEndTime = Fdk2Converter.AdjustTimeToUTC(request.Query.To, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);

                    barsArr = Server_GetPairBarsByTimeWithThrottling(request.Symbol, request.BarPeriod, fdkStartTime, fdkEndTime);
                    // This log overload carries its own label, so no request label is passed.
                    LogReceivedBars(request.Symbol, Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), fdkStartTime, fdkEndTime, barsArr);
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    DispatchPairBarsHistory(barsArr, request, request.BarPeriod);
                }
            });
            _pending.AddOperation(task);
        }
        /// <summary>
        /// Mirrors the single-bar count path for pair bars: CDN for M1 and longer periods when the
        /// absolute count is above one, and the server for gaps and for a last bar that may still
        /// change.
        /// </summary>
        public void GetBarsHistory(PairBarsHistoryRequest<QueryByNumber> request)
        {
            if (Constants.UseCdnBarHistory && request != null && request.BarPeriod >= BarPeriod.M1 && Math.Abs(request.Query.Number) > 1)
            {
                var task = Task.Factory.StartNew(async () =>
                {
                    var pairBarList = new List<EasyPairBar>();
                    try
                    {
                        CheckRequest(request);

                        var endTime = Fdk2Converter.AdjustTimeToUTC(request.Query.From, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                        var canUseQuoteHistoryCdn = await CanUseQuoteHistoryCdnAsync(request.Symbol).ConfigureAwait(false);
                        if (canUseQuoteHistoryCdn)
                        {
                            // Pair bars from the CDN have no price type; both sides come together.
                            pairBarList = await _downloadBars.GetBarsAsync(request.Symbol, request.BarPeriod, endTime, request.Query.Number, _cts.Token).ConfigureAwait(false);
                            pairBarList.Sort(EasyPairBarComparer.Instance);
                        }

                        if (pairBarList.Count == 0)
                        {
                            if (canUseQuoteHistoryCdn)
                            {
                                LogReceivedBars("REQUEST TO CDN", request.Symbol, Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), endTime, request.Query.Number, pairBarList);
                            }

                            // An empty CDN result hands off to the server path, which dispatches
                            // on its own.
                            GetBarsHistoryFromServer(request);
                            return;
                        }

                        // UTC ends captured before adjustment, for the server decisions below.
                        var lastBarTimeUtc = new DateTime(pairBarList.Last().Time);
                        var firstBarTimeUtc = new DateTime(pairBarList.First().Time);

                        AdjustPairBarsTime(ref pairBarList, request.BarPeriod);
                        LogReceivedBars("REQUEST TO CDN", request.Symbol, Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), endTime, request.Query.Number, pairBarList);

                        // Forward pair request; same rules as for single bars.
                        if (request.Query.Number > 0)
                        {
                            if (pairBarList.Count < request.Query.Number)
                            {
                                DateTime startTimeRequest;
                                int numberOfBar;
                                // One extra bar lets the server replace a last CDN pair bar that
                                // may still change.
                                if (IsLastBarRequestFromServerRequired(lastBarTimeUtc, request.BarPeriod))
                                {
                                    startTimeRequest = lastBarTimeUtc;
                                    numberOfBar = request.Query.Number - pairBarList.Count + 1;
                                }
                                else
                                {
                                    startTimeRequest = BarPerodOperations.DateAdd(request.BarPeriod, lastBarTimeUtc, 1);
                                    numberOfBar = request.Query.Number - pairBarList.Count;
                                }
                                var fdkPairBarArr = Server_GetPairBarsByNumberWithThrottling(request.Symbol, request.BarPeriod, startTimeRequest, numberOfBar);
                                var newPairBarList = ConvertToEasyPairBarAndAdjustTime(fdkPairBarArr, request.BarPeriod);
                                newPairBarList.Sort(EasyPairBarComparer.Instance);
                                LogReceivedBars("REQUEST TO SERVER", request.Symbol, Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), startTimeRequest, numberOfBar, newPairBarList);
                                MergePairBars(ref pairBarList, newPairBarList);
                                if (pairBarList.Count > request.Query.Number)
                                {
                                    pairBarList.RemoveRange(request.Query.Number, pairBarList.Count - request.Query.Number);
                                }
                            }
                            else if (IsLastBarRequestFromServerRequired(lastBarTimeUtc, request.BarPeriod))
                            {
                                var lastBarRequestStartTime = lastBarTimeUtc;
                                var barFromServer = Server_GetPairBarsByNumberWithThrottling(request.Symbol, request.BarPeriod, lastBarRequestStartTime, 1);
                                var newPairBarList = ConvertToEasyPairBarAndAdjustTime(barFromServer, request.BarPeriod);
                                newPairBarList.Sort(EasyPairBarComparer.Instance);
                                LogReceivedBars("REQUEST TO SERVER", request.Symbol, Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), lastBarRequestStartTime, 1, newPairBarList);

                                MergePairBars(ref pairBarList, newPairBarList);
                                if (pairBarList.Count > request.Query.Number)
                                {
                                    pairBarList.RemoveRange(request.Query.Number, pairBarList.Count - request.Query.Number);
                                }
                            }
                        }
                        else
                        {
                            DateTime? nextStartTime = null;
                            // Backward pair request: start at the last CDN bar if it may change or
                            // lies before the period containing From.
                            if (IsLastBarRequestFromServerRequired(lastBarTimeUtc, request.BarPeriod))
                            {
                                nextStartTime = lastBarTimeUtc;
                            }
                            else
                            {
                                var currentPeriodStartTime = BarPerodOperations.GetPeriodStartTime(request.BarPeriod, endTime);
                                if (lastBarTimeUtc < currentPeriodStartTime)
                                {
                                    nextStartTime = lastBarTimeUtc;
                                }
                            }

                            if (nextStartTime.HasValue)
                            {
                                // Widened by 1 ms so a bar opening exactly at From is included
                                // before filtering.
                                var fdkEndTime = endTime.AddMilliseconds(1);
                                var fdkPairBarArr = Server_GetPairBarsByTimeWithThrottling(request.Symbol, request.BarPeriod, nextStartTime.Value, fdkEndTime);
                                if (fdkPairBarArr != null)
                                {
                                    // Keeps only pair bars whose ask and bid both exist and start
                                    // no later than endTime. A missing side makes the lifted
                                    // comparison false, so such bars are also dropped once any bar
                                    // passes endTime.
                                    if (fdkPairBarArr.Any(q => q.Ask?.From > endTime || q.Bid?.From > endTime))  // all Bars after locale EndTime should be filtered
                                        fdkPairBarArr = fdkPairBarArr.Where(q => q.Ask?.From <= endTime && q.Bid?.From <= endTime).ToArray();
                                }

                                var newPairBarList = ConvertToEasyPairBarAndAdjustTime(fdkPairBarArr, request.BarPeriod);
                                newPairBarList.Sort(EasyPairBarComparer.Instance);
                                LogReceivedBars("REQUEST TO SERVER", request.Symbol, Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), nextStartTime.Value, fdkEndTime, newPairBarList);
                                MergePairBars(ref pairBarList, newPairBarList);
                                // Keeps the newest |N| pair bars.
                                if (pairBarList.Count > Math.Abs(request.Query.Number))
                                {
                                    pairBarList.RemoveRange(0, pairBarList.Count - Math.Abs(request.Query.Number));
                                }
                            }
                        }

                        // Older pair bars are still missing for a backward request.
                        if (request.Query.Number < 0 && pairBarList.Count < Math.Abs(request.Query.Number))
                        {
                            var endTimeRequest = firstBarTimeUtc.AddMilliseconds(-1);
                            // Negative, as in the single-bar path. Example: 40 held for N = -50
                            // asks for 10 older bars.
                            var numberOfBar = pairBarList.Count - Math.Abs(request.Query.Number);
                            var fdkPairBarArr = Server_GetPairBarsByNumberWithThrottling(request.Symbol, request.BarPeriod, endTimeRequest, numberOfBar);
                            if (fdkPairBarArr != null)
                            {
                                if (fdkPairBarArr.Any(q => q.Ask?.From > endTimeRequest || q.Bid?.From > endTimeRequest))  // all Bars after locale EndTime should be filtered
                                    fdkPairBarArr = fdkPairBarArr.Where(q => q.Ask?.From <= endTimeRequest && q.Bid?.From <= endTimeRequest).ToArray();
                            }

                            var newPairBarList = ConvertToEasyPairBarAndAdjustTime(fdkPairBarArr, request.BarPeriod);
                            newPairBarList.Sort(EasyPairBarComparer.Instance);
                            LogReceivedBars("REQUEST TO SERVER", request.Symbol, Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), endTimeRequest, numberOfBar, newPairBarList);
                            // Older server pair bars go in front, replacing any overlap.
                            InsertServerPairBarsAtTheBeginning(ref pairBarList, newPairBarList);
                            if (pairBarList.Count > Math.Abs(request.Query.Number))
                            {
                                pairBarList.RemoveRange(0, pairBarList.Count - Math.Abs(request.Query.Number));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        HandleExceptions(e, request);
                    }
                    DispatchPairBarsHistory(pairBarList, request);
                });
                _pending.AddOperation(task);
            }
            else
            {
                GetBarsHistoryFromServer(request);
            }
        }

        /// <summary>
        /// Server-only pair count path. The dispatch follows the try and catch rather than a
        /// finally.
        /// </summary>
        public void GetBarsHistoryFromServer(PairBarsHistoryRequest<QueryByNumber> request)
        {
            var task = Task.Factory.StartNew(() =>
            {
                PairBar[] barsArr = Array.Empty<PairBar>();

                try
                {
                    // A negative count moves this anchor to the period end inside
                    // Server_GetPairBarsByNumberWithThrottling.
                    var fdkStartTime = Fdk2Converter.AdjustTimeToUTC(request.Query.From, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);

                    barsArr = Server_GetPairBarsByNumberWithThrottling(request.Symbol, request.BarPeriod, fdkStartTime, request.Query.Number);
                    LogReceivedBars("REQUEST TO SERVER", request.Symbol, Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), fdkStartTime, request.Query.Number, barsArr);
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                // Runs after the catch, so failures still produce an empty report.
                DispatchPairBarsHistory(barsArr, request, request.BarPeriod);
            });
            _pending.AddOperation(task);
        }

        /// <summary>
        /// Multi-symbol pair history: one server call when the quote store protocol supports symbol
        /// lists, otherwise one call per symbol.
        /// </summary>
        public void GetBarsHistoryBySymbols(PairBarsHistoryRequestBySymbols<QueryByNumber> request)
        {
            var task = Task.Factory.StartNew(() =>
            {
                IDictionary<string, PairBar[]> barsBySymbols = new Dictionary<string, PairBar[]>();
                try
                {
                    var fdkStartTime = Fdk2Converter.AdjustTimeToUTC(request.Query.From, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);

                    // The capability flag comes from the quote store protocol the feed reports
                    // after logon.
                    if (_feederOfQuotes.QuoteStoreProtocolSpec.SupportsBarHistoryBySymbolsList)
                    {
                        try
                        {
                            // A single batch call returns the dictionary already keyed by symbol.
                            barsBySymbols = Server_GetPairBarsByNumberWithThrottling(request.Symbols, request.BarPeriod, fdkStartTime, request.Query.Number);
                            LogReceivedBars("REQUEST TO SERVER (TIME WASN'T ADJUSTED)", request.Symbols, Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), fdkStartTime, request.Query.Number, barsBySymbols);
                        }
                        catch (Exception e)
                        {
                            // A failed batch call marks the whole request, and the empty
                            // dictionary is dispatched in finally.
                            HandleExceptions(e, request);
                        }
                    }
                    else
                    {
                        // Per-symbol fallback: losing the connection aborts the loop through the
                        // outer catch, while any other failure is logged against a one-symbol
                        // request copy and that symbol is left out of the report.
                        foreach (var symbol in request.Symbols)
                        {
                            try
                            {
                                var barsArr = Server_GetPairBarsByNumberWithThrottling(symbol, request.BarPeriod, fdkStartTime, request.Query.Number);
                                LogReceivedBars("REQUEST TO SERVER (TIME WASN'T ADJUSTED)", symbol, Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), fdkStartTime, request.Query.Number, barsArr);
                                barsBySymbols.Add(symbol, barsArr);
                            }
                            catch (NoConnectionException)
                            {
                                // Rethrown so the outer catch marks the whole request, since
                                // further symbols would fail the same way.
                                throw;
                            }
                            catch (Exception e)
                            {
                                // The copy only carries the error and its log entry; it is never
                                // dispatched.
                                var barReq = new PairBarsHistoryRequest<QueryByNumber>
                                {
                                    Symbol = symbol,
                                    Query = request.Query,
                                    BarPeriod = request.BarPeriod,
                                    RequestId = request.RequestId,
                                };
                                HandleExceptions(e, barReq);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    // The report holds whatever symbols were collected, possibly none.
                    DispatchPairBarsHistoryBySymbols(barsBySymbols, request, request.BarPeriod);
                }
            });
            _pending.AddOperation(task);
        }

        /// <summary>
        /// Multi-symbol single bars come back as one flat array and are grouped by symbol, with
        /// bars that have no symbol dropped. Example: bars for A, B, A become A with 2 bars and B
        /// with 1.
        /// </summary>
        public void GetBarsHistoryBySymbols(BarsHistoryRequestBySymbols<QueryByNumber> request)
        {
            var task = Task.Factory.StartNew(() =>
            {
                IDictionary<string, Bar[]> barsBySymbols = new Dictionary<string, Bar[]>();
                try
                {
                    var fdkStartTime = Fdk2Converter.AdjustTimeToUTC(request.Query.From, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);

                    try
                    {
                        // Uses the generic throttling helper with the QuoteHistoryCache method; a
                        // non-throttling reject returns the default value, and the grouping below
                        // then fails into the catch.
                        barsBySymbols = MakeRequestUsingThrottling(
                                () => _feederOfQuotes.Server.GetBars(request.Symbols.ToArray(), Fdk2Converter.ToFdkPriceType(request.PriceType), Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), fdkStartTime, request.Query.Number),
                                ClientThrottlingMethod.QuoteHistoryCache)
                            .Where(b => b.Symbol != null)
                            .GroupBy(b => b.Symbol)
                            .ToDictionary(g => g.Key, g => g.ToArray());
                        LogReceivedBars("REQUEST TO SERVER (TIME WASN'T ADJUSTED)", request.Symbols, Fdk2Converter.ToFdkPriceType(request.PriceType), Fdk2Converter.ToFdkBarPeriod(request.BarPeriod), fdkStartTime, request.Query.Number, barsBySymbols);
                    }
                    catch (Exception e)
                    {
                        // Either failure leaves the dictionary empty for the dispatch in finally.
                        HandleExceptions(e, request);
                    }
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    DispatchBarsHistoryBySymbols(barsBySymbols, request, request.BarPeriod);
                }
            });
            _pending.AddOperation(task);
        }

        #endregion

        #region ScheduleBlotter

        /// <summary>
        /// Schedules are requested for a set of status groups up to an end date.
        /// </summary>
        public void GetStatusGroupsSchedule(StatusGroupsScheduleRequest request)
        {
            // With no request or no status groups, nothing is queued or raised.
            if (request == null || !request.StatusGroupIds.Any())
                return;

            var task = Task.Factory.StartNew(() =>
            {
                // A fresh container is used, so a failed server call still reaches the finally
                // block with something to fill.
                StatusGroupsPausePeriods pausePeriods = new StatusGroupsPausePeriods();

                try
                {
                    // Only the end time is sent. The server's periods are converted back with the
                    // same time kind and offset.
                    DateTime fdkEndTime = Fdk2Converter.AdjustTimeToUTC(request.To, TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                    pausePeriods = Fdk2Converter.ToClientPausePeriods(_feederOfQuotes.Server.GetOffTimePeriods(request.StatusGroupIds, fdkEndTime), TradeTimeKind, _sessionInfo.ServerTimeZoneOffset);
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
                finally
                {
                    // add emty report for groups if not returned server to make report completed
                    foreach (var id in request.StatusGroupIds)
                    {
                        pausePeriods.Add(id, new List<PausePeriod>());
                    }

                    // The schedule is raised on the service event queue.
                    DispatchStatusGroupsSchedule(pausePeriods, request);
                }
            });

            _pending.AddOperation(task);
        }

        /// <summary>
        /// Copies the request id and end date so subscribers can match the reply to their request.
        /// </summary>
        private void DispatchStatusGroupsSchedule(StatusGroupsPausePeriods pausePeriods, StatusGroupsScheduleRequest request)
        {
            var statusGroupsScheduleEventArgs = new StatusGroupsScheduleEventArgs
            {
                RequestId = request.RequestId,
                StatusGroupsPeriods = pausePeriods,
                PausePeriodDateRequestTo = request.To,
            };

            // The arguments object is passed as the sequencer argument and cast back in the
            // callback.
            _taskSequencer.Enqueue(obj => StatusGroupsScheduleEvent(this, obj as StatusGroupsScheduleEventArgs), statusGroupsScheduleEventArgs);
        }

        #endregion

        #endregion

        /// <summary>
        /// Rebuilds the CDN pause table from a full split list, then marks splits as arrived. A
        /// null list leaves both the table and the ready signal untouched.
        /// </summary>
        public void UpdateSplits(IEnumerable<Split> splits)
        {
            if (splits == null)
                return;

            // The table is cleared and refilled under the writer lock, so readers never see it
            // partly built.
            using (_splitsLocker.WriterLock())
            {
                _quoteHistoryCdnPauseTimesBySymbol.Clear();
                // Split start times are compared with the current time in the configured trade
                // time kind.
                var now = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
                // Only splits that started within the last 12 hours still need a pause.
                var minStartTime = now - QuoteHistoryCdnPausePeriod;
                foreach (var split in splits)
                {
                    // Window is (now − 12h, now]. Example: at 20:00, a split at 10:00 qualifies
                    // and one at 07:00 does not, since its pause would already have ended; future
                    // splits are skipped.
                    if (split.StartTime > minStartTime && split.StartTime <= now)
                    {
                        // The pause runs 12 hours from the split's start, so the 10:00 split above
                        // pauses CDN history until 22:00.
                        var pauseTime = split.StartTime + QuoteHistoryCdnPausePeriod;
                        UpdateCdnPauseTimesInternal(split.GetAffectedQHSymbols(), pauseTime);
                    }
                }
            }

            // Set after the writer lock is released; CanUseQuoteHistoryCdnAsync stops waiting once
            // it is set.
            _splitsArrivedEvent.Set();
        }

        /// <summary>
        /// Live split notification. Unlike UpdateSplits, it does not clear the table or signal
        /// arrival.
        /// </summary>
        public void HandleSplitEvent(Split split)
        {
            if (split == null)
                return;

            using (_splitsLocker.WriterLock())
            {
                var now = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
                // Only splits that have already started pause anything; a future split is ignored
                // here.
                if (split.StartTime <= now)
                {
                    // The pause runs 12 hours from now rather than from the split start, so a late
                    // notification still gives the full pause.
                    var pauseTime = now + QuoteHistoryCdnPausePeriod;
                    UpdateCdnPauseTimesInternal(split.GetAffectedQHSymbols(), pauseTime);
                }
            }
        }

        /// <summary>
        /// Keeps, for each symbol, the later of an existing and a new pause time. Null symbol lists
        /// and null names are skipped.
        /// </summary>
        private void UpdateCdnPauseTimesInternal(IEnumerable<string> splitSymbols, DateTime pauseTime)
        {
            if (splitSymbols != null)
            {
                foreach (var symbol in splitSymbols)
                {
                    if (symbol != null)
                    {
                        // Example: an existing pause until 22:00 and a new one until 21:00 keep
                        // 22:00, while a new 23:00 replaces it.
                        if (_quoteHistoryCdnPauseTimesBySymbol.TryGetValue(symbol, out var existingTime))
                        {
                            if (pauseTime > existingTime)
                                _quoteHistoryCdnPauseTimesBySymbol[symbol] = pauseTime;
                        }
                        else
                        {
                            _quoteHistoryCdnPauseTimesBySymbol[symbol] = pauseTime;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tells the history paths whether CDN bars may be used for a symbol.
        /// </summary>
        private async Task<bool> CanUseQuoteHistoryCdnAsync(string symbol)
        {
            try
            {
                if (symbol == null)
                    return false;

                // Before the first split list arrives, it waits up to SplitsWaitTimeout and then
                // continues even if the list is still missing.
                if (!_splitsArrivedEvent.IsSet)
                {
                    await _splitsArrivedEvent.WaitAsync(SplitsWaitTimeout).ConfigureAwait(false);
                }

                // Read under the reader lock, so it never overlaps with a rebuild.
                using (_splitsLocker.ReaderLock())
                {
                    var now = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
                    // A paused symbol becomes usable again once now reaches its pause time.
                    if (_quoteHistoryCdnPauseTimesBySymbol.TryGetValue(symbol, out var pauseTime))
                    {
                       return now >= pauseTime;
                    }
                }

                // Symbols without a pause entry may use the CDN.
                return true;
            }
            catch
            {
                // Any failure, like a null symbol, gives false and sends the request to the
                // server.
                return false;
            }
        }

        #region AdornedQuotesAndBarsHistory

        /// <summary>
        /// Pattern shared by all throttled server calls: wait until the local throttling counter
        /// allows a request, checking the connection each time so a disconnect stops the wait with
        /// NoConnectionException. A throttling reject from the server leads to a short sleep and a
        /// retry. Any other reject ends the loop and returns the initial value (the void
        /// MakeRequestUsingThrottling passes it to the caller instead), and other
        /// exceptions go to the caller.
        /// </summary>
        private HistoryInfo GetQuotesHistoryInfoWithThrottling(string symbol, bool level2)
        {
            // Stays null on a non-throttling reject, and GetQuotesHistoryInfoAsync then returns an
            // empty HistoryInfo.
            HistoryInfo histInfo = null;
            bool requestAgain;

            do
            {
                requestAgain = false;

                try
                {
                    // Quote history info shares the CanRequestQuoteHistory(false) counter with
                    // time-range tick and bar requests.
                    while (!_tradingData.ThrottlingCounter.CanRequestQuoteHistory(false))
                    {
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }

                    var fdkInfo = _feederOfQuotes.Server.GetQuotesHistoryInfo(symbol, level2);
                    histInfo = ConvertAndAdjustTime(fdkInfo);
                }
                catch (RejectException exc)
                {
                    if (exc.Reason == RejectReason.Throttling)
                    {
                        requestAgain = true;
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }
                }
            } while (requestAgain);

            return histInfo;
        }
        /// <summary>
        /// Bar history info uses the same counter and retry loop as the quote version.
        /// </summary>
        private HistoryInfo GetBarHistoryInfoWithThrottling(string symbol, PriceType priceType, BarPeriod period)
        {
            HistoryInfo histInfo = null;
            bool requestAgain;

            do
            {
                requestAgain = false;

                try
                {
                    while (!_tradingData.ThrottlingCounter.CanRequestQuoteHistory(false))
                    {
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }

                    // Price type and period are converted to the feed's own types before the call.
                    var fdkInfo = _feederOfQuotes.Server.GetBarsHistoryInfo(symbol, Fdk2Converter.ToFdkPriceType(priceType), Fdk2Converter.ToFdkBarPeriod(period));
                    histInfo = ConvertAndAdjustTime(fdkInfo);
                }
                catch (RejectException exc)
                {
                    if (exc.Reason == RejectReason.Throttling)
                    {
                        requestAgain = true;
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }
                }
            } while (requestAgain);

            return histInfo;
        }
        /// <summary>
        /// Tick enumerator for a time range; null on a non-throttling reject.
        /// </summary>
        private IEnumerator<FeedTick> Server_GetQuotesHistoryEnumeratorByTimeWithThrottling(string symbol, DateTime startTime, DateTime endTime, int depth)
        {
            IEnumerator<FeedTick> quotes = null;
            bool requestAgain;

            do
            {
                requestAgain = false;

                try
                {
                    while (!_tradingData.ThrottlingCounter.CanRequestQuoteHistory(false))
                    {
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }

                    // Conversion is deferred, so time shifting happens when the caller reads the
                    // enumerator, with the session offset current then.
                    quotes = ConvertToFeedTickAndAdjustTime(_feederOfQuotes.Server.GetQuotesHistory(
                        symbol,
                        startTime,
                        endTime,
                        depth)).GetEnumerator();

                }
                catch (RejectException exc)
                {
                    if (exc.Reason == RejectReason.Throttling)
                    {
                        requestAgain = true;
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }
                }
            } while (requestAgain);

            return quotes;
        }
        /// <summary>
        /// Time-range ticks as an array; empty when the server rejects for a reason other than
        /// throttling.
        /// </summary>
        private Quote[] Server_GetQuotesHistoryByTimeWithThrottling(string symbol, DateTime startTime, DateTime endTime, int depth)
        {
            Quote[] quotes = Array.Empty<Quote>();
            bool requestAgain;

            do
            {
                requestAgain = false;

                try
                {
                    while (!_tradingData.ThrottlingCounter.CanRequestQuoteHistory(false))
                    {
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }

                    // Materialized with ToArray inside the retry loop.
                    quotes = _feederOfQuotes.Server.GetQuotesHistory(
                        symbol,
                        startTime,
                        endTime,
                        depth).ToArray();
                }
                catch (RejectException exc)
                {
                    if (exc.Reason == RejectReason.Throttling)
                    {
                        requestAgain = true;
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }
                }
            } while (requestAgain);

            return quotes;
        }
        /// <summary>
        /// Count-based ticks go through the cache counter rather than the history counter.
        /// </summary>
        private Quote[] Server_GetQuotesHistoryByTimeWithThrottling(string symbol, DateTime startTime, int count, int depth)
        {
            Quote[] quotes = null;
            bool requestAgain;

            do
            {
                requestAgain = false;

                try
                {
                    // Count-based requests wait on CanRequestQuoteHistoryCache instead of
                    // CanRequestQuoteHistory.
                    while (!_tradingData.ThrottlingCounter.CanRequestQuoteHistoryCache(false))
                    {
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }

                    quotes = _feederOfQuotes.Server.GetQuotes(symbol, startTime, count, depth);
                }
                catch (RejectException exc)
                {
                    if (exc.Reason == RejectReason.Throttling)
                    {
                        requestAgain = true;
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }
                }
            } while (requestAgain);

            // A null reply or a non-throttling reject both come back as an empty array.
            return quotes ?? Array.Empty<Quote>();
        }
        /// <summary>
        /// Lazy bar enumerator for a time range, built on ConvertToEasyBarsAndAdjustTime.
        /// </summary>
        private IEnumerator<EasyBar> Server_GetBarsEnumeratorByTimeWithThrottling(string symbol, PriceType priceType, BarPeriod barPeriod, DateTime startTime, DateTime endTime)
        {
            IEnumerator<EasyBar> rates = null;
            bool requestAgain;

            do
            {
                requestAgain = false;

                try
                {
                    while (!_tradingData.ThrottlingCounter.CanRequestQuoteHistory(false))
                    {
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }

                    // Bars are converted and shifted only as the enumerator advances.
                    rates = ConvertToEasyBarsAndAdjustTime(_feederOfQuotes.Server.GetBarsHistory(
                        symbol,
                        Fdk2Converter.ToFdkPriceType(priceType),
                        Fdk2Converter.ToFdkBarPeriod(barPeriod),
                        startTime,
                        endTime), barPeriod).GetEnumerator();

                }
                catch (RejectException exc)
                {
                    if (exc.Reason == RejectReason.Throttling)
                    {
                        requestAgain = true;
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }
                }
            } while (requestAgain);

            return rates;
        }
        /// <summary>
        /// Raw UTC bars for a time range; callers convert them. Empty on a non-throttling reject.
        /// </summary>
        private Bar[] Server_GetBarsByTimeWithThrottling(string symbol, PriceType priceType, BarPeriod barPeriod, DateTime startTime, DateTime endTime)
        {
            Bar[] rates = Array.Empty<Bar>();
            bool requestAgain;

            do
            {
                requestAgain = false;

                try
                {
                    while (!_tradingData.ThrottlingCounter.CanRequestQuoteHistory(false))
                    {
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }

                    rates = _feederOfQuotes.Server.GetBarsHistory(
                        symbol,
                        Fdk2Converter.ToFdkPriceType(priceType),
                        Fdk2Converter.ToFdkBarPeriod(barPeriod),
                        startTime,
                        endTime).ToArray();
                }
                catch (RejectException exc)
                {
                    if (exc.Reason == RejectReason.Throttling)
                    {
                        requestAgain = true;
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }
                }
            } while (requestAgain);

            return rates;
        }
        /// <summary>
        /// Time-range pair bars; empty on a non-throttling reject.
        /// </summary>
        private PairBar[] Server_GetPairBarsByTimeWithThrottling(string symbol, BarPeriod barPeriod, DateTime startTime, DateTime endTime)
        {
            PairBar[] pairBarArr = Array.Empty<PairBar>();
            bool requestAgain;

            do
            {
                requestAgain = false;

                try
                {
                    // Pair requests pass true to the quote history counter, while single-bar
                    // requests pass false.
                    while (!_tradingData.ThrottlingCounter.CanRequestQuoteHistory(true))
                    {
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }

                    pairBarArr = _feederOfQuotes.Server.GetBarsHistory(
                        symbol,
                        Fdk2Converter.ToFdkBarPeriod(barPeriod),
                        startTime,
                        endTime).ToArray();
                }
                catch (RejectException exc)
                {
                    if (exc.Reason == RejectReason.Throttling)
                    {
                        requestAgain = true;
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }
                }
            } while (requestAgain);

            return pairBarArr;
        }
        /// <summary>
        /// Multi-symbol pair bars by count, through the cache counter with the pair flag.
        /// </summary>
        private IDictionary<string, PairBar[]> Server_GetPairBarsByNumberWithThrottling(IEnumerable<string> symbols, BarPeriod barPeriod, DateTime startTime, int number)
        {
            IDictionary<string, PairBar[]> barsBySymbols = new Dictionary<string, PairBar[]>();

            // For a negative, backward count, the anchor is moved to the value GetPeriodEndTime
            // returns for startTime before calling the server.
            if (number < 0)
                startTime = BarPerodOperations.GetPeriodEndTime(barPeriod, startTime);

            bool requestAgain;

            do
            {
                requestAgain = false;

                try
                {
                    // Waits on the pair variant of the cache counter.
                    while (!_tradingData.ThrottlingCounter.CanRequestQuoteHistoryCache(true))
                    {
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }

                    // Symbols are copied to an array for the call; on a non-throttling reject the
                    // empty dictionary is returned.
                    barsBySymbols = _feederOfQuotes.Server.GetBars(
                        symbols.ToArray(),
                        Fdk2Converter.ToFdkBarPeriod(barPeriod),
                        startTime,
                        number);
                }
                catch (RejectException exc)
                {
                    if (exc.Reason == RejectReason.Throttling)
                    {
                        requestAgain = true;
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }
                }
            } while (requestAgain);

            return barsBySymbols;
        }
        /// <summary>
        /// Single-symbol pair bars by count, with the same anchor move for negative counts.
        /// </summary>
        private PairBar[] Server_GetPairBarsByNumberWithThrottling(string symbol, BarPeriod barPeriod, DateTime startTime, int number)
        {
            PairBar[] pairBarArr = Array.Empty<PairBar>();

            if (number < 0)
                startTime = BarPerodOperations.GetPeriodEndTime(barPeriod, startTime);

            bool requestAgain;

            do
            {
                requestAgain = false;

                try
                {
                    while (!_tradingData.ThrottlingCounter.CanRequestQuoteHistoryCache(true))
                    {
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }

                    pairBarArr = _feederOfQuotes.Server.GetBars(
                        symbol,
                        Fdk2Converter.ToFdkBarPeriod(barPeriod),
                        startTime,
                        number);
                }
                catch (RejectException exc)
                {
                    if (exc.Reason == RejectReason.Throttling)
                    {
                        requestAgain = true;
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }
                }
            } while (requestAgain);

            return pairBarArr;
        }
        /// <summary>
        /// Single-bar count requests through the cache counter. The anchor is not moved for
        /// negative counts here, unlike in the pair variants.
        /// </summary>
        private Bar[] Server_GetBarsByNumberWithThrottling(string symbol, PriceType priceType, BarPeriod barPeriod, DateTime startTime, int number)
        {
            Bar[] rates = Array.Empty<Bar>();
            bool requestAgain;

            do
            {
                requestAgain = false;

                try
                {
                    // Waits on the non-pair variant of the cache counter.
                    while (!_tradingData.ThrottlingCounter.CanRequestQuoteHistoryCache(false))
                    {
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }

                    rates = _feederOfQuotes.Server.GetBars(
                        symbol,
                        Fdk2Converter.ToFdkPriceType(priceType),
                        Fdk2Converter.ToFdkBarPeriod(barPeriod),
                        startTime,
                        number);
                }
                catch (RejectException exc)
                {
                    if (exc.Reason == RejectReason.Throttling)
                    {
                        requestAgain = true;
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }
                }
            } while (requestAgain);

            return rates;
        }
        /// <summary>
        /// Subscription calls rely on the rethrow below to log server rejects. requestsCount is
        /// passed to CanRequest as given, and every call in this class uses the default of 1.
        /// </summary>
        private void MakeRequestUsingThrottling(Action requst, ClientThrottlingMethod method, int requestsCount = 1)
        {
            bool requestAgain;

            do
            {
                requestAgain = false;

                try
                {
                    while(!_tradingData.ThrottlingCounter.CanRequest(method, requestsCount))
                    {
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }

                    // The action runs only once the counter allows it, and it runs again only
                    // after a throttling reject.
                    requst();
                }
                catch (RejectException exc)
                {
                    if (exc.Reason == RejectReason.Throttling)
                    {
                        requestAgain = true;
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }
                    else
                        throw;
                }
            } while (requestAgain);
        }
        /// <summary>
        /// Generic variant that returns default(T), null for reference results, on a non-throttling
        /// reject instead of rethrowing.
        /// </summary>
        private T MakeRequestUsingThrottling<T>(Func<T> requst, ClientThrottlingMethod method, int requestsCount = 1)
        {
            T result = default(T);
            bool requestAgain;

            do
            {
                requestAgain = false;

                try
                {
                    while (!_tradingData.ThrottlingCounter.CanRequest(method, requestsCount))
                    {
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }

                    // The result of a successful call is kept; a throttling reject leaves it
                    // unchanged until the retry succeeds.
                    result = requst();
                }
                catch (RejectException exc)
                {
                    if (exc.Reason == RejectReason.Throttling)
                    {
                        requestAgain = true;
                        Thread.Sleep(ThrottlingCounter.DefaultSleepMs);
                        CheckConnection();
                    }
                }
            } while (requestAgain);

            return result;
        }


        #endregion

        #region Logs
        /// <summary>
        /// Logs only the request, because this tick history is read lazily afterwards.
        /// </summary>
        private void LogReceivedTicks(string symbol, DateTime startTime, DateTime endTime, int depth)
        {
            if (!Config.Instance.History.LogTicksHistory)
                return;
            try
            {
                LoggerClass.Instance.DebugFormat(LogSource.BusinessAdapter, "--->>> Start receiving tick history by request: symbol = {0}, startTime = {1}, endTime = {2}, depth = {3}",
                    new object[] { symbol, startTime, endTime, depth });
            }
            catch { }
        }
        /// <summary>
        /// Gated by LogTicksHistory. The try and catch keep a logging failure from affecting the
        /// request.
        /// </summary>
        private void LogReceivedTicks(string symbol, DateTime startTime, DateTime endTime, int depth, Quote[] quotes)
        {
            if (!Config.Instance.History.LogTicksHistory)
                return;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("--->>> Tick history received by request: symbol = {0}, startTime = {1}, endTime = {2}, depth = {3}, quotesCount = {4}",
                    symbol, startTime, endTime, depth, quotes?.Length);
                LogTickArray(quotes, ref sb);
                LoggerClass.Instance.Debug(LogSource.BusinessAdapter, sb.ToString());
            }
            catch { }
        }
        /// <summary>
        /// Count-based variant of the tick history log.
        /// </summary>
        private void LogReceivedTicks(string symbol, DateTime startTime, int number, int depth, Quote[] quotes)
        {
            if (!Config.Instance.History.LogTicksHistory)
                return;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("--->>> Tick history received by request: symbol = {0}, startTime = {1}, number = {2}, depth = {3}, quotesCount = {4}",
                    symbol, startTime, number, depth, quotes?.Length);
                LogTickArray(quotes, ref sb);
                LoggerClass.Instance.Debug(LogSource.BusinessAdapter, sb.ToString());
            }
            catch { }
        }
        /// <summary>
        /// Logs the top ask and bid level of one live tick; its caller applies the config gate, and
        /// errors are swallowed.
        /// </summary>
        private void LogReceivedTickOfLastSymbol(Quote quote)
        {
            try
            {
                StringBuilder sb = new StringBuilder("--->>> Tick received: ");
                sb.AppendFormat("Symbol = {0}", quote.Symbol);
                if (quote.HasAsk)
                    sb.AppendFormat(", Ask: Price = {0}, Volume = {1}", quote.Asks[0].Price, quote.Asks[0].Volume);
                else
                    sb.AppendFormat(", Ask: null");
                if (quote.HasBid)
                    sb.AppendFormat(", Bid: Price = {0}, Volume = {1}", quote.Bids[0].Price, quote.Bids[0].Volume);
                else
                    sb.AppendFormat(", Bid: null");
                sb.AppendFormat(", Creating time = {0}", quote.CreatingTime);
                LoggerClass.Instance.Debug(LogSource.BusinessAdapter, sb.ToString());
            }
            catch { }
        }
        /// <summary>
        /// Each bar logger checks LogBarHistory first, then writes one debug entry with the request
        /// parameters and one line per bar.
        /// </summary>
        private void LogReceivedBars(string requestTo, string symbol, FDK.Common.PriceType priceType, FDK.Common.BarPeriod barPeriod, DateTime startTime, DateTime endTime, List<EasyBar> barArr)
        {
            if (!Config.Instance.History.LogBarHistory)
                return;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("--->>> Bar history received by {0}: symbol = {1}, priceType = {2}, barPeriod = {3}, startTime = {4}, endTime = {5}, barCount = {6}",
                    requestTo, symbol, priceType, barPeriod, startTime, endTime, barArr?.Count);
                LogBarList(barArr, ref sb);
                LoggerClass.Instance.Debug(LogSource.BusinessAdapter, sb.ToString());
            }
            catch { }
        }
        /// <summary>
        /// Variant for raw server bars.
        /// </summary>
        private void LogReceivedBars(string requestTo, string symbol, FDK.Common.PriceType priceType, FDK.Common.BarPeriod barPeriod, DateTime startTime, DateTime endTime, Bar[] barArr)
        {
            if (!Config.Instance.History.LogBarHistory)
                return;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("--->>> Bar history received by {0}: symbol = {1}, priceType = {2}, barPeriod = {3}, startTime = {4}, endTime = {5}, barCount = {6}",
                    requestTo, symbol, priceType, barPeriod, startTime, endTime, barArr?.Length);
                LogBarArray(barArr, ref sb);
                LoggerClass.Instance.Debug(LogSource.BusinessAdapter, sb.ToString());
            }
            catch { }
        }
        /// <summary>
        /// Count-based variant for raw server bars.
        /// </summary>
        private void LogReceivedBars(string requestTo, string symbol, FDK.Common.PriceType priceType, FDK.Common.BarPeriod barPeriod, DateTime startTime, int number, Bar[] barArr)
        {
            if (!Config.Instance.History.LogBarHistory)
                return;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("--->>> Bar history received by {0}: symbol = {1}, priceType = {2}, barPeriod = {3}, startTime = {4}, number = {5}, barCount = {6}",
                    requestTo, symbol, priceType, barPeriod, startTime, number, barArr?.Length);
                LogBarArray(barArr, ref sb);
                LoggerClass.Instance.Debug(LogSource.BusinessAdapter, sb.ToString());
            }
            catch { }
        }
        /// <summary>
        /// Count-based variant for converted CDN or merged bars.
        /// </summary>
        private void LogReceivedBars(string requestTo, string symbol, FDK.Common.PriceType priceType, FDK.Common.BarPeriod barPeriod, DateTime startTime, int number, List<EasyBar> barArr)
        {
            if (!Config.Instance.History.LogBarHistory)
                return;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("--->>> Bar history received by {0}: symbol = {1}, priceType = {2}, barPeriod = {3}, startTime = {4}, number = {5}, barCount = {6}",
                    requestTo, symbol, priceType, barPeriod, startTime, number, barArr?.Count);
                LogBarList(barArr, ref sb);
                LoggerClass.Instance.Debug(LogSource.BusinessAdapter, sb.ToString());
            }
            catch { }
        }
        /// <summary>
        /// Server-only pair variant with a fixed label.
        /// </summary>
        private void LogReceivedBars(string symbol, FDK.Common.BarPeriod barPeriod, DateTime startTime, DateTime endTime, PairBar[] barArr)
        {
            if (!Config.Instance.History.LogBarHistory)
                return;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("--->>> Bar history received by REQUEST TO SERVER (TIME WASN'T ADJUSTED): symbol = {0}, barPeriod = {1}, startTime = {2}, endTime = {3}, barCount = {4}",
                    symbol, barPeriod, startTime, endTime, barArr?.Length);
                LogBarArray(barArr, ref sb);
                LoggerClass.Instance.Debug(LogSource.BusinessAdapter, sb.ToString());
            }
            catch { }
        }
        /// <summary>
        /// Multi-symbol pair variant; symbols with no bars get no section.
        /// </summary>
        private void LogReceivedBars(string requestTo, IEnumerable<string> symbols, FDK.Common.BarPeriod barPeriod, DateTime startTime, int number, IDictionary<string, PairBar[]> historyBySymbols)
        {
            if (!Config.Instance.History.LogBarHistory)
                return;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("--->>> Bar history received by {0} symbols = {1}, barPeriod = {2}, startTime = {3}, number = {4}", requestTo, string.Join(",", symbols), barPeriod, startTime, number);
                // One section per symbol, headed by the symbol and its bar count.
                foreach (KeyValuePair<string, PairBar[]> kvp in historyBySymbols)
                {
                    if (kvp.Value != null && kvp.Value.Length != 0)
                    {
                        sb.Append(Environment.NewLine);
                        sb.AppendFormat("Symbol = {0}, barCount = {1}:", kvp.Key, kvp.Value.Length);
                        LogBarArray(kvp.Value, ref sb);
                    }
                }
                LoggerClass.Instance.Debug(LogSource.BusinessAdapter, sb.ToString());
            }
            catch { }
        }
        /// <summary>
        /// Multi-symbol single-bar variant with the same per-symbol sections.
        /// </summary>
        private void LogReceivedBars(string requestTo, IEnumerable<string> symbols, FDK.Common.PriceType priceType, FDK.Common.BarPeriod barPeriod, DateTime startTime, int number, IDictionary<string, Bar[]> historyBySymbols)
        {
            if (!Config.Instance.History.LogBarHistory)
                return;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("--->>> Bar history received by {0} symbols = {1}, priceType = {2}, barPeriod = {3}, startTime = {4}, number = {5}", requestTo, string.Join(",", symbols), priceType, barPeriod, startTime, number);
                foreach (KeyValuePair<string, Bar[]> kvp in historyBySymbols)
                {
                    if (kvp.Value != null && kvp.Value.Length != 0)
                    {
                        sb.Append(Environment.NewLine);
                        sb.AppendFormat("Symbol = {0}, barCount = {1}:", kvp.Key, kvp.Value.Length);
                        LogBarArray(kvp.Value, ref sb);
                    }
                }
                LoggerClass.Instance.Debug(LogSource.BusinessAdapter, sb.ToString());
            }
            catch { }
        }
        /// <summary>
        /// Count-based pair variant for raw server bars.
        /// </summary>
        private void LogReceivedBars(string requestTo, string symbol, FDK.Common.BarPeriod barPeriod, DateTime startTime, int number, PairBar[] barArr)
        {
            if (!Config.Instance.History.LogBarHistory)
                return;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("--->>> Bar history received by {0} symbol = {1}, barPeriod = {2}, startTime = {3}, number = {4}, barCount = {5}",
                    requestTo, symbol, barPeriod, startTime, number, barArr?.Length);
                LogBarArray(barArr, ref sb);
                LoggerClass.Instance.Debug(LogSource.BusinessAdapter, sb.ToString());
            }
            catch { }
        }
        /// <summary>
        /// Time-range pair variant for converted lists.
        /// </summary>
        private void LogReceivedBars(string requestTo, string symbol, FDK.Common.BarPeriod barPeriod, DateTime startTime, DateTime endTime, List<EasyPairBar> barList)
        {
            if (!Config.Instance.History.LogBarHistory)
                return;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("--->>> Bar history received by {0}: symbol = {1}, barPeriod = {2}, startTime = {3}, endTime = {4}, barCount = {5}",
                    requestTo, symbol, barPeriod, startTime, endTime, barList?.Count);
                LogEasyPairBarList(barList, ref sb);
                LoggerClass.Instance.Debug(LogSource.BusinessAdapter, sb.ToString());
            }
            catch { }
        }
        /// <summary>
        /// Count-based pair variant for converted lists.
        /// </summary>
        private void LogReceivedBars(string requestTo, string symbol, FDK.Common.BarPeriod barPeriod, DateTime startTime, int number, List<EasyPairBar> barList)
        {
            if (!Config.Instance.History.LogBarHistory)
                return;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("--->>> Bar history received by {0}: symbol = {1}, barPeriod = {2}, startTime = {3}, number = {4}, barCount = {5}",
                    requestTo, symbol, barPeriod, startTime, number, barList?.Count);
                LogEasyPairBarList(barList, ref sb);
                LoggerClass.Instance.Debug(LogSource.BusinessAdapter, sb.ToString());
            }
            catch { }
        }
        /// <summary>
        /// Appends one line per bar using the bar's ToString; a null list appends nothing.
        /// </summary>
        private static void LogBarList(List<EasyBar> barList, ref StringBuilder sb)
        {
            if (barList != null)
            {
                foreach (var q in barList)
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(q);
                }
            }
        }
        /// <summary>
        /// Same for raw bars.
        /// </summary>
        private static void LogBarArray(Bar[] barArr, ref StringBuilder sb)
        {
            if (barArr != null)
            {
                foreach (var q in barArr)
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(q);
                }
            }
        }
        /// <summary>
        /// Writes the ask and the bid of each pair bar on separate lines.
        /// </summary>
        private static void LogBarArray(PairBar[] barArr, ref StringBuilder sb)
        {
            foreach (var q in barArr)
            {
                sb.Append(Environment.NewLine);
                sb.AppendFormat("Ask: {0}", q.Ask);
                sb.Append(Environment.NewLine);
                sb.AppendFormat("Bid: {0}", q.Bid);
            }
        }
        /// <summary>
        /// Null entries and missing sides are written as empty values.
        /// </summary>
        private static void LogEasyPairBarList(List<EasyPairBar> barList, ref StringBuilder sb)
        {
            if (barList != null)
            {
                foreach (var q in barList)
                {
                    sb.Append(Environment.NewLine);
                    sb.AppendFormat("Ask: {0}", q?.AskBar);
                    sb.Append(Environment.NewLine);
                    sb.AppendFormat("Bid: {0}", q?.BidBar);
                }
            }
        }
        /// <summary>
        /// Writes the top level of each side, or "null" when a side is empty, followed by the
        /// creation time.
        /// </summary>
        private static void LogTickArray(Quote[] quotes, ref StringBuilder sb)
        {
            foreach (var q in quotes)
            {
                sb.Append(Environment.NewLine);
                if (q.HasAsk)
                    sb.AppendFormat("Ask: Price = {0}, Volume = {1}", q.Asks[0].Price, q.Asks[0].Volume);
                else
                    sb.AppendFormat("Ask: null");
                sb.Append(", ");
                if (q.HasBid)
                    sb.AppendFormat("Bid: Price = {0}, Volume = {1}", q.Bids[0].Price, q.Bids[0].Volume);
                else
                    sb.AppendFormat("Bid: null");
                sb.Append(", Creating time: ");
                sb.Append(q.CreatingTime.ToString());
            }
        }
        #endregion
        
        /// <summary>
        /// The feed side takes no part in two-factor authentication; any response throws
        /// NotSupportedException.
        /// </summary>
        public void TwoFactorAuthClientResponse(TwoFactorClientReason twoFactorClientReason, string code = "")
        {
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// Tears down in order: cancel CDN work, dispose the manager and throttle helper, detach
        /// feed handlers, dispose the feed, and clear the subscription queues.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;

            // Cancelling first lets CDN downloads observing the token stop before the objects
            // beneath them go away.
            _cts.Cancel();

            // The connection manager is disposed before the feed it was built around.
            _connectionManager.Dispose();
            _dispatchQuoteDelayHelper.Dispose();
            
            // Handlers are detached before the feed is disposed, so no late feed event reaches
            // this object during teardown.
            _feederOfQuotes.Logon -= OnFeederLogon;
            _feederOfQuotes.Logout -= OnFeederLogout;
            _feederOfQuotes.SessionInfo -= OnFeederSessionInfo;
            _feederOfQuotes.Tick -= OnFeederTick;
            _feederOfQuotes.Bar -= OnFeederBar;
            _feederOfQuotes.CacheInitialized -= OnFeederOfQuotesCacheInitialized;
            _feederOfQuotes.Notify -= OnFeederNotify;

            // Errors from disposing the feed are ignored, so the queues below are still cleared.
            try
            {
                _feederOfQuotes.Dispose();
            }
            catch
            { }

            // Drops queued subscription work that has not run yet.
            _quoteSubscriptionSequencer.Clear();
            _barSubscriptionSequencer.Clear();
            
            // Set last, so a Dispose that throws before this point can be called again.
            _disposed = true;
        }
        
        /// <summary>
        /// Throws NullReferenceException for a null request and NoConnectionException when the
        /// connection is neither active nor disconnecting.
        /// </summary>
        private void CheckRequest(Request request)
        {
            if (request == null)
                throw new NullReferenceException("The Request can't be null");

            // Disconnecting still counts as connected, so requests issued while logging out can
            // still finish.
            if (!IsActive && ConnectionState != Common.ConnectionState.Disconnecting)
            {
                // Marks the result NoConnection before throwing; the calling method's catch then
                // handles the exception.
                request.Result = RequestResult.NoConnection;
                throw new NoConnectionException("The Request can not be executed due to no connection");
            }
        }

        /// <summary>
        /// Trade notifications from the feed are converted and queued with the other service
        /// events.
        /// </summary>
        private void OnFeederNotify(object sender, NotificationEventArgs e)
        {
            var notifocation = Fdk2Converter.ToClientTradeNotification(e);
            DispatchTradeNotification(notifocation);
        }
        /// <summary>
        /// The arguments travel as the sequencer argument and are cast back in the callback.
        /// </summary>
        private void DispatchTradeNotification(TradeNotification tn)
        {
            var eventArgs = new TradeNotificationEventArgs { Info = tn };
            _taskSequencer.Enqueue(obj => TradeNotificationEvent(this, obj as TradeNotificationEventArgs), eventArgs);
        }

        /// <summary>
        /// Explicit IFdkStateContoller members start and stop the feed itself, separately from the
        /// public Start and Stop, which go through the connection manager.
        /// </summary>
        void IFdkStateContoller.Start() => _feederOfQuotes.Start();
        void IFdkStateContoller.Stop() => _feederOfQuotes.Stop();
    }
}
