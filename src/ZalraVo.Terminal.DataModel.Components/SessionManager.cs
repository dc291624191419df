/*
 * Wraps a business adapter in one session facade. Init subscribes to the adapter's connection,
 * request, session-info, trade-server-info and two-factor events and raises them again from this
 * object, and Reset unsubscribes, stops the timers and clears the shared trade session. Each
 * connection status event updates that side's state in the TradeSessionInfo and a two-bit flag
 * set, which raises one combined event when both sides come up and another when both go down.
 * LogIn and LogOut drive the adapter's Start and Stop, a periodic traffic timer, and a two-factor
 * resume timer that starts when the feed first connects. Init must run before LogIn, because LogIn
 * uses the adapter and the traffic timer that Init creates.
 */
using System;
using System.Threading;
using ZalraVo.Terminal.BusinessAdapter;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.DataModel.Components
{
    public class SessionManager
    {
        /// <summary>
        /// Within this class it is raised only once, with Reasons.Offline, from LogOut.
        /// </summary>
        public delegate void DataNotReadyHandler(Reasons reason);

        public enum Reasons
        {
            Unknown = -1, //  The reason is unknown
            Ok, //  Ok. Data is ready
            ConnectionInterrupted, //  Connection is lost while loading balances and positions
            DataError, //  Unhandled exception when processing data
            Online,
            Offline
        }

        /// <summary>
        /// Holds one bit per connection, and Ready is both bits, so comparing with Ready or None
        /// finds the all-up and all-down transitions.
        /// </summary>
        [Flags]
        private enum StateFlags
        {
            None = 0,
            FeedConnected = 1,
            TradeConnected = 2,
            Ready = FeedConnected | TradeConnected
        };
        /// <summary>
        /// Interval given to the throttle helper that Init creates for merging feed and trade
        /// session info.
        /// </summary>
        private static readonly TimeSpan _latestSessionInfoUpdateInterval = TimeSpan.FromSeconds(3);
        /// <summary>
        /// Readonly and never replaced, because Reset only clears its contents; a reference
        /// obtained through TradeSession stays valid when the manager is initialised again.
        /// </summary>
        private readonly TradeSessionInfo _tradeSession = new TradeSessionInfo();
        private IBusinessAdapter _businessAdapter;

        /// <summary>
        /// Null until the first LogIn and again after ResetCurrentLoginParameters; in that case
        /// GetCurrentLogin falls back to the config.
        /// </summary>
        private LoginInfo _currentLogin;
        private Timer _trafficUpdater;
        private System.Timers.Timer _twoFaResumeTimer;
        private TradeServerInfo _tradeServerInfo;
        /// <summary>
        /// Set when a side reports ConnectionFailed outside a logout and cleared when it connects;
        /// once both sides have failed, both flags are cleared together.
        /// </summary>
        private bool _feedConnectionFailed;
        private bool _tradeConnectionFailed;
        /// <summary>
        /// True from LogOut until the next LogIn, so failures reported while logging out do not
        /// mark a side as failed.
        /// </summary>
        private bool _isLogOut;

        /// <summary>
        /// Every event starts with an empty delegate, so it can be raised without a null check even
        /// when nothing is subscribed.
        /// </summary>
        public event DataNotReadyHandler DataNotReadyEvent = delegate { };
        public event EventHandler<ConnectionStatusEventArgs> ConnectionStatusEvent = delegate { };
        public event EventHandler<TwoFactorAuthStateEventArgs> TwoFactorAuthEvent = delegate { };
        public event EventHandler<TrafficUpdatedEventArgs> TrafficUpdatedEvent = delegate { };
        public event EventHandler<RequestStatusEventArgs> RequestStatusEvent = delegate { };
        public event EventHandler<SessionInfoEventArgs> FeedSessionEvent = delegate { };
        internal event EventHandler<SessionInfoEventArgs> TradeSessionEvent = delegate { };
        public event EventHandler<SessionInfoEventArgs> SessionInfoUpdatedEvent = delegate { };
        public event EventHandler<LogInNotificationEventArgs> LogInNotificationEvent = delegate { };
        public event EventHandler<LoginChangedEventArgs> LoginChangedEvent = delegate { };
        public event EventHandler<TradeServerInfoEventArgs> TradeServerInfoEvent = delegate { };
        public event EventHandler FeedAndTradeConnectedEvent = delegate { };
        public event EventHandler FeedAndTradeDisconnectedEvent = delegate { };

        /// <summary>
        /// Handles one connection status event at a time, so the flag read-modify-write and the
        /// transition check happen together for each event.
        /// </summary>
        private object _connectionStatusLocker = new object();
        private LogInReason _lastLogInReason;

        private ThrottleActionHelper<SessionInfo> _latestSessionInfoUpdateHelper;
        private StateFlags _connectionsState;

        public SessionManager()
        {
        }

        /// <summary>
        /// Always returns a clone, so callers can edit it without changing the session's login.
        /// With no current login, it clones the config entry for the last used account id, or
        /// returns a fresh LoginInfo when that id is empty or has no entry.
        /// </summary>
        public LoginInfo GetCurrentLogin()
        {
            if (_currentLogin == null)
            {
                string lastLoginId = Config.Instance.Connection.LastUsedAccountId;
                if (!string.IsNullOrEmpty(lastLoginId))
                {
                    var loginInfoFromConfig = Config.Instance.Connection.GetLoginInformation(lastLoginId);
                    if (loginInfoFromConfig != null)
                    {
                        return (LoginInfo)loginInfoFromConfig.Clone();
                    }
                }

                return new LoginInfo();
            }

            return (LoginInfo)_currentLogin.Clone();
        }

        /// <summary>
        /// Makes the next GetCurrentLogin read the config again and the next LogIn count as
        /// FirstLogIn.
        /// </summary>
        public void ResetCurrentLoginParameters()
        {
            _currentLogin = null;
        }

        /// <summary>
        /// Each state property treats a missing adapter as not ready: IsOnline and IsOffline are
        /// false, IsNotReady is true and State is NotReady.
        /// </summary>
        public bool IsOnline => _businessAdapter != null && _businessAdapter.State == TradingState.Online;
        public bool IsOffline => _businessAdapter != null && _businessAdapter.State == TradingState.Offline;
        public bool IsNotReady => _businessAdapter == null || _businessAdapter.State == TradingState.NotReady;
        public TradingState State => _businessAdapter == null ? TradingState.NotReady : _businessAdapter.State;
        public bool IsAtLeastOneSessionOnline => _businessAdapter != null && _businessAdapter.IsAtLeastOneSessionActive;
        public bool IsProxyInUse => _businessAdapter != null && _businessAdapter.IsProxyInUse;
        public LogInReason LastLogInReason => _lastLogInReason;

        /// <summary>
        /// Reset runs first, so handlers on a previous adapter are removed and its timers disposed
        /// before the new adapter is wired. The traffic timer is created with no due time, so it
        /// stays idle until LogIn arms it.
        /// </summary>
        internal void Init(IBusinessAdapter businessAdapter)
        {
            Reset();

            _trafficUpdater = new Timer(UpdateTraffic);

            _businessAdapter = businessAdapter;
            _businessAdapter.ConnectionStatusEvent += OnBusinessAdapterConnectionStatusEvent;
            _businessAdapter.RequestStatusEvent += OnBusinessAdapterRequestStatusEvent;
            _businessAdapter.Feed.SessionInfoEvent += OnFeedSessionInfoEvent;
            _businessAdapter.Trade.SessionInfoEvent += OnTradeSessionInfoEvent;
            _businessAdapter.Trade.TradeServerInfoEvent += OnTradeServerInfoEvent;
            _businessAdapter.TwoFactorAuthEvent += OnBusinessAdapterTwoFactorAuthEvent;

            _latestSessionInfoUpdateHelper = new ThrottleActionHelper<SessionInfo>(_latestSessionInfoUpdateInterval, UpdateLatestSessionInfo);
        }


        /// <summary>
        /// Each step checks for null first, so Reset works on a fresh instance and can run twice in
        /// a row.
        /// </summary>
        internal void Reset()
        {
            if (_trafficUpdater != null)
            {
                _trafficUpdater.Change(Timeout.Infinite, Timeout.Infinite);
                _trafficUpdater.Dispose();
                _trafficUpdater = null;
            }

            ResetTwoFaTimer();

            if (_businessAdapter != null)
            {
                _businessAdapter.ConnectionStatusEvent -= OnBusinessAdapterConnectionStatusEvent;
                _businessAdapter.RequestStatusEvent -= OnBusinessAdapterRequestStatusEvent;
                _businessAdapter.Feed.SessionInfoEvent -= OnFeedSessionInfoEvent;
                _businessAdapter.Trade.SessionInfoEvent -= OnTradeSessionInfoEvent;
                _businessAdapter.Trade.TradeServerInfoEvent -= OnTradeServerInfoEvent;
                _businessAdapter.TwoFactorAuthEvent -= OnBusinessAdapterTwoFactorAuthEvent;

                _businessAdapter = null;

            }

            _latestSessionInfoUpdateHelper?.Dispose();
            _latestSessionInfoUpdateHelper = null;

            _tradeSession.Reset();
        }

        /// <summary>
        /// Under the lock, the event is copied into a ConnectionStateInfo and stored on the
        /// matching side of the trade session, and that side's flags are updated. Subscribers are
        /// notified before the combined transition is checked against the state captured on entry.
        /// </summary>
        private void OnBusinessAdapterConnectionStatusEvent(object sender, ConnectionStatusEventArgs e)
        {
            lock (_connectionStatusLocker)
            {
                // Captured before any change, so only a move into Ready or None raises the
                // combined events, not every repeated Connected or disconnect report.
                StateFlags lastState = _connectionsState;

                ConnectionStateInfo connectionState = new ConnectionStateInfo
                {
                    ClientSide = e.EventSource,
                    State = e.State,
                    StateReason = e.StateReason,
                    Message = e.Message
                };

                if (connectionState.ClientSide == ClientSide.Feeding)
                {
                    _tradeSession.Feed.ConnectionState = connectionState;

                    // Example: a feed ConnectionFailed while not logging out sets the flag, and a
                    // later Connected clears it; any other state leaves the flag as it was.
                    if (!_isLogOut && e.State == ConnectionState.ConnectionFailed)
                        _feedConnectionFailed = true;
                    else if (e.State == ConnectionState.Connected)
                        _feedConnectionFailed = false;

                    // Only Connected sets the bit, and only states that IsDisconnected accepts
                    // clear it, so intermediate states keep the previous value.
                    if (e.State == ConnectionState.Connected)
                        _connectionsState |= StateFlags.FeedConnected;
                    else if (ConnectionStateInfo.IsDisconnected(e.State))
                        _connectionsState &= ~StateFlags.FeedConnected;
                }

                if (connectionState.ClientSide == ClientSide.Trading)
                {
                    _tradeSession.Trade.ConnectionState = connectionState;

                    if (!_isLogOut && e.State == ConnectionState.ConnectionFailed)
                        _tradeConnectionFailed = true;
                    else if (e.State == ConnectionState.Connected)
                        _tradeConnectionFailed = false;

                    if (e.State == ConnectionState.Connected)
                        _connectionsState |= StateFlags.TradeConnected;
                    else if (ConnectionStateInfo.IsDisconnected(e.State))
                        _connectionsState &= ~StateFlags.TradeConnected;
                }

                // Runs for every event, but it starts the two-factor resume timer only on a feed
                // Connected while no timer exists.
                Init2FaTimerByFeederLogon(connectionState);

                // Forwards the adapter's own args, not the ConnectionStateInfo copy.
                ConnectionStatusEvent(this, e);

                // Once both sides have reported failure, both flags start over from false.
                if (_feedConnectionFailed && _tradeConnectionFailed)
                {
                    _feedConnectionFailed = false;
                    _tradeConnectionFailed = false;
                }

                // Example: the state is FeedConnected and a trade Connected arrives, so the state
                // becomes Ready and FeedAndTradeConnectedEvent fires once. Another Connected finds
                // lastState already Ready and fires nothing. The disconnected event fires only
                // when the last remaining bit is cleared.
                if (_connectionsState == StateFlags.Ready && lastState != StateFlags.Ready)
                    FeedAndTradeConnectedEvent(this, new EventArgs());
                else if (_connectionsState == StateFlags.None && lastState != StateFlags.None)
                    FeedAndTradeDisconnectedEvent(this, new EventArgs());
            }
        }

        private void OnBusinessAdapterTwoFactorAuthEvent(object sender, TwoFactorAuthStateEventArgs e)
        {
            TwoFactorAuthEvent(this, e);
        }

        private void OnBusinessAdapterRequestStatusEvent(object sender, RequestStatusEventArgs e)
        {
            RequestStatusEvent(this, e);
        }

        /// <summary>
        /// Forwarded right away, and the same info also goes to the throttle helper, which is null
        /// between Reset and Init.
        /// </summary>
        private void OnFeedSessionInfoEvent(object sender, SessionInfoEventArgs e)
        {
            FeedSessionEvent(this, e);
            _latestSessionInfoUpdateHelper?.Invoke(DateTime.UtcNow, e.Info);
        }

        private void OnTradeSessionInfoEvent(object sender, SessionInfoEventArgs e)
        {
            TradeSessionEvent(this, e);
            _latestSessionInfoUpdateHelper?.Invoke(DateTime.UtcNow, e.Info);
        }

        /// <summary>
        /// Called by the throttle helper. The event is raised only when the trade session's
        /// UpdateLatestSessionInfo returns true, and it carries the previous info that call
        /// returns. Exceptions from the update or from subscribers are logged and not rethrown.
        /// </summary>
        private void UpdateLatestSessionInfo(SessionInfo sessionInfo)
        {
            try
            {
                if (_tradeSession.UpdateLatestSessionInfo(sessionInfo, out SessionInfo prevInfo))
                    SessionInfoUpdatedEvent(this, new SessionInfoEventArgs { PrevInfo = prevInfo, Info = sessionInfo });
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.SessionManager, $"Error updating latest session info: {ex}");
            }
        }

        /// <summary>
        /// Stores the latest server info, which may be null. When present, its secondary quote
        /// history storage address and the current login's server address are passed to the feed's
        /// CDN bar downloader before the event is forwarded.
        /// </summary>
        private void OnTradeServerInfoEvent(object sender, TradeServerInfoEventArgs e)
        {
            _tradeServerInfo = e.TradeServerInfo;
            if (_tradeServerInfo != null)
                _businessAdapter.Feed.InitCdnBarDownloader(_tradeServerInfo.SecondaryQuoteHistoryStorageAddress,
                    _currentLogin.Server.Address);
            TradeServerInfoEvent(this, e);
        }

        public TradeSessionInfo TradeSession => _tradeSession;

        public TradeServerInfo TradeServerInfo => _tradeServerInfo;

        /// <summary>
        /// Sends nothing, and reports nothing, unless the trade session is active; the answer
        /// arrives later through OnTradeServerInfoEvent.
        /// </summary>
        public void GetTradeServerInfoRequest()
        {
            if (_businessAdapter?.Trade != null && _businessAdapter.Trade.IsActive)
            {
                LoggerClass.Instance.DebugFormat(LogSource.SessionManager, "{0}: Request Trade Server Info.", this);
                _businessAdapter.Trade.GetTradeServerInfo();
            }
        }

        /// <summary>
        /// Does nothing before Init or after Reset.
        /// </summary>
        public void TwoFactorAuthClientResponse(TwoFactorClientReason reason, string code)
        {
            _businessAdapter?.TwoFactorAuthClientResponse(reason, code);
        }

        /// <summary>
        /// Returns false for a null login, for a cancelled notification, or when a running adapter
        /// refuses to stop.
        /// </summary>
        public bool LogIn(LoginInfo login)
        {
            if (login != null)
            {
                // Cleared first, so connection failures reported during this login count again.
                _isLogOut = false;

                if (!DispatchLogInNotification(login))
                {
                    LoggerClass.Instance.DebugFormat(LogSource.SessionManager, "{0}: Logging in is canceled", this);
                    return false;
                }

                // A running adapter is stopped here, after the single notification, so the
                // reason and the change event are computed against the previous login.
                if (_businessAdapter.IsActive)
                {
                    if (!LogOut())
                        return false;
                    // LogOut set the logout flag, so it is cleared again for the new session.
                    _isLogOut = false;
                }

                LoginInfo prevLogin = _currentLogin;
                // Swapped only after any stop, so the old login is still current while LogOut
                // runs.
                _currentLogin = login;

                if (!_businessAdapter.IsActive)
                {
                    LoggerClass.Instance.DebugFormat(LogSource.SessionManager, "{0}: Logging in", this);
                    _businessAdapter.Start(login);
                    if (!Config.Instance.Connection.IsSavePassword)
                    {
                        // The passed object is now _currentLogin, so the stored login loses its
                        // password as well; the adapter already received the password in Start.
                        login.SetPassword(string.Empty);
                    }

                    // The first traffic tick comes after 5 s and then every 5 s, until LogOut
                    // pauses the timer or Reset disposes it.
                    _trafficUpdater.Change(5 * 1000, 5 * 1000);

                    // Compares references: logging in again with the same object raises no change
                    // event, but an equal separate object does.
                    if (prevLogin != _currentLogin)
                    {
                        var loginEventArgs = new LoginChangedEventArgs { OldLogin = prevLogin, NewLogin = _currentLogin };
                        LoginChangedEvent(this, loginEventArgs);
                    }

                    return true;
                }

                // Reached when the adapter still reports active after the stop above; another
                // LogOut is tried, and if it is accepted LogIn starts over with a new
                // notification.
                if (LogOut())
                    return LogIn(login);
            }
            else
            {
                LoggerClass.Instance.DebugFormat(LogSource.SessionManager, "{0}: Program error. Can't log in because the login is empty.", this);
            }

            return false;
        }

        /// <summary>
        /// Returns false when any subscriber set Cancel on the shared args.
        /// </summary>
        private bool DispatchLogInNotification(LoginInfo login)
        {
            LogInReason reason;

            // Same login and server name counts as ReLogIn, anything else as NewLogIn; the reason is
            // kept for LastLogInReason even if the login is cancelled.
            if (_currentLogin == null)
                reason = LogInReason.FirstLogIn;
            else if (_currentLogin.Login == login.Login && _currentLogin.ServerName == login.ServerName)
                reason = LogInReason.ReLogIn;
            else
                reason = LogInReason.NewLogIn;

            _lastLogInReason = reason;

            LogInNotificationEventArgs args = new LogInNotificationEventArgs { Reason = reason };

            LogInNotificationEvent(this, args);

            return !args.Cancel;
        }

        /// <summary>
        /// The logout flag is set before anything else, so failures reported during the stop are
        /// not flagged, and the method returns true when there is no adapter. The traffic timer is
        /// only paused, not disposed, so a later LogIn can re-arm it.
        /// </summary>
        public bool LogOut()
        {
            _isLogOut = true;

            if (_businessAdapter == null)
                return true;

            if (_businessAdapter.CanStop())
            {
                _trafficUpdater.Change(Timeout.Infinite, Timeout.Infinite);
                // Subscribers get a zero reading, so traffic displays do not keep the last value.
                TrafficUpdatedEvent(this, new TrafficUpdatedEventArgs { ReceivedBytes = 0, SentBytes = 0 });

                ResetTwoFaTimer();

                DataNotReadyEvent(Reasons.Offline);
                LoggerClass.Instance.DebugFormat(LogSource.SessionManager, "{0}: Logging out", this);
                _businessAdapter.Stop();
                return true;
            }
            LoggerClass.Instance.DebugFormat(LogSource.SessionManager, "{0}: Can't log out because the BusinessAdapter is busy.", this);
            return false;
        }

        public bool CanLogOut()
        {
            return _businessAdapter.CanStop();
        }

        /// <summary>
        /// Only asks the adapter to go offline; timers and events are left as they are.
        /// </summary>
        public void Offline()
        {
            _businessAdapter.GoOffline();
        }

        /// <summary>
        /// Timer callback on a thread-pool thread; it returns quietly once Reset has cleared the
        /// adapter.
        /// </summary>
        private void UpdateTraffic(object state)
        {
            if (_businessAdapter == null)
                return;

            TrafficUpdatedEventArgs eventArgs = new TrafficUpdatedEventArgs { ReceivedBytes = _businessAdapter.GetBytesReceived(), SentBytes = _businessAdapter.GetBytesSent() };
            TrafficUpdatedEvent(this, eventArgs);
        }

        /// <summary>
        /// Copies account details into the stored login, turning accounting type, leverage and id
        /// into strings, and does nothing when no login is current. Because GetCurrentLogin clones,
        /// later calls see these values.
        /// </summary>
        public void UpdateCurrentLogin(AccountInfo account)
        {
            if (_currentLogin != null)
            {
                _currentLogin.Account.UserName = account.Name;
                _currentLogin.Account.AccountingType = account.AccountingType.ToString();
                _currentLogin.Account.Currency = account.BalanceCurrency;
                _currentLogin.Account.Leverage = account.Leverage.ToString();
                _currentLogin.Account.MarginCallLevel = account.MarginCallLevel;
                _currentLogin.Account.StopOutLevel = account.StopOutLevel;
                _currentLogin.Account.AccountId = account.AccountId.ToString();
            }
        }

        public override string ToString()
        {
            return "SessionManager";
        }

        /// <summary>
        /// Creates one timer per connection cycle: later feed Connected events are ignored until
        /// ResetTwoFaTimer, called from LogOut and Reset, clears the field.
        /// </summary>
        private void Init2FaTimerByFeederLogon(ConnectionStateInfo state)
        {
            if (_twoFaResumeTimer != null)
                return;

            if (state.ClientSide == ClientSide.Feeding && state.State == ConnectionState.Connected)
            {
                var twoFaResumeIntervalInMinutes = Config.Instance.Connection.TwoFactorAuthResumeIntervalInMinutes;
                InitTwoFaTimer(twoFaResumeIntervalInMinutes);
            }
        }

        private void InitTwoFaTimer(int intervalInMinutes)
        {
            ResetTwoFaTimer();
            
            // Example: a configured 15 minutes gives 900000 ms. System.Timers.Timer repeats by
            // default, so a resume is sent every interval until the timer is reset.
            _twoFaResumeTimer = new System.Timers.Timer(intervalInMinutes * 60 * 1000); //minutes to milliseconds
            _twoFaResumeTimer.Elapsed += TwoFaResumeTimerOnElapsed;
            _twoFaResumeTimer.Start();
        }

        /// <summary>
        /// Runs on a thread-pool thread and sends ClientResume with an empty code.
        /// </summary>
        private void TwoFaResumeTimerOnElapsed(object sender, System.Timers.ElapsedEventArgs elapsedEventArgs)
        {
            _businessAdapter.TwoFactorAuthClientResponse(TwoFactorClientReason.ClientResume, string.Empty);
        }

        /// <summary>
        /// Leaves the field null, which Init2FaTimerByFeederLogon reads as permission to create a
        /// new timer.
        /// </summary>
        private void ResetTwoFaTimer()
        {
            if (_twoFaResumeTimer != null)
            {
                _twoFaResumeTimer.Stop();
                _twoFaResumeTimer.Elapsed -= TwoFaResumeTimerOnElapsed;
                
                _twoFaResumeTimer.Dispose();
                _twoFaResumeTimer = null;
            }
        }
    }
}
