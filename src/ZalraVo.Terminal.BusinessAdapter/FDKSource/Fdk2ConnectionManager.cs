/*
 * Drives the connection lifecycle of a state controller and reports each state change through
 * ConnectionStatusEvent. DoStart, DoStop, GoOffline and the Handle* callbacks change state under
 * _connectionStateSync, while the Start and Stop calls, and the status events, are handed to
 * _taskSequencer. Once a logon has been seen, a logout for any reason other than a client request,
 * a password change or bad credentials arms a timer. That timer retries Start each interval for as
 * long as Start keeps throwing, until a manual start or stop clears the reconnect flag.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ZalraVo.FDK.Extended;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.BusinessAdapter.Fdk2;

namespace ZalraVo.Terminal.BusinessAdapter.FDKSource
{
    /// <summary>
    /// Immutable record of one transition: the new state, an optional message, and a reason that
    /// defaults to Unknown when the dispatcher is given none.
    /// </summary>
    public class ManagerConnectionStatusEventArgs : EventArgs
    {
        public ConnectionState State { get; }
        public string Message { get; }
        public ConnectionStateReason StateReason { get; }

        public ManagerConnectionStatusEventArgs(ConnectionState state, string message, ConnectionStateReason reason)
        {
            State = state;
            Message = message;
            StateReason = reason;
        }
    }

    internal class Fdk2ConnectionManager : IDisposable
    {
        private readonly IFdkStateContoller _stateContoller;
        private readonly object _connectionStateSync = new object();
        private ConnectionState _connectionState = ConnectionState.Disconnected;
        /// <summary>
        /// The single queue for Start calls, Stop calls and status events. Every enqueue in this
        /// class goes through it.
        /// </summary>
        private readonly TaskSequencer _taskSequencer = new TaskSequencer();

        /// <summary>
        /// Set only by a logon and cleared by DoStart and DoStop. Automatic reconnect therefore
        /// needs a session that once logged on and that has not since been started or stopped by
        /// hand.
        /// </summary>
        private bool _isReconnectRequired;
        /// <summary>
        /// Prevents a second Stop from being queued while one queued by a logout is still pending.
        /// </summary>
        private bool _pendingLogout;
        private System.Timers.Timer _reconnectTimer;

        /// <summary>
        /// The empty initial handler lets the event be raised without a null check.
        /// </summary>
        public event System.EventHandler<ManagerConnectionStatusEventArgs> ConnectionStatusEvent = (a, b) => { };

        public ConnectionState ConnectionState => _connectionState;

        internal Fdk2ConnectionManager(IFdkStateContoller stateContoller)
        {
            _stateContoller = stateContoller;
            InitReconnectTimer();
        }

        public void Dispose()
        {
            DisposeReconnectTimer();
        }

        /// <summary>
        /// Reports Connecting at once and returns a task that completes true when Start returns
        /// normally and false when it throws. Reconnect is switched off here, so a failed manual
        /// start does not arm the timer.
        /// </summary>
        public Task<bool> DoStart()
        {
            var taskSrc = new TaskCompletionSource<bool>();

            lock (_connectionStateSync)
            {
                _pendingLogout = false;
                _isReconnectRequired = false;
                _reconnectTimer?.Stop();
                DispatchConnectionStatusUnsafe(ConnectionState.Connecting);

                _taskSequencer.Enqueue(backgroundTask =>
                {
                    try
                    {
                        _stateContoller.Start();
                        taskSrc.SetResult(true);
                    }
                    catch (Exception ex)
                    {
                        lock (_connectionStateSync)
                        {
                            DispatchConnectionStatusUnsafe(ConnectionState.ConnectionFailed, ex.Message);
                            // ConnectionFailed is followed by Disconnected, so the reconnect timer's state
                            // check and the UI both see a settled state.
                            DispatchConnectionStatusUnsafe(ConnectionState.Disconnected);
                        }

                        taskSrc.SetResult(false);
                    }
                }, null);
            }

            return taskSrc.Task;
        }

        public Task DoStop()
        {
            var taskSrc = new TaskCompletionSource<bool>();

            lock (_connectionStateSync)
            {
                _isReconnectRequired = false;
                _reconnectTimer?.Stop();

                // Only an Online or Connected session is stopped. In any other state, Connecting
                // included, no Stop is queued and the task completes false at once.
                if (_connectionState == ConnectionState.Online || _connectionState == ConnectionState.Connected)
                {
                    DispatchConnectionStatusUnsafe(ConnectionState.Disconnecting);

                    _taskSequencer.Enqueue(backgroundTask =>
                    {
                        try
                        {
                            _stateContoller.Stop();
                            taskSrc.SetResult(true);
                        }
                        catch (Exception ex)
                        {
                            lock (_connectionStateSync)
                            {
                                DispatchConnectionStatusUnsafe(ConnectionState.Disconnected, ex.Message);
                            }

                            taskSrc.SetResult(false);
                        }
                    }, null);
                }
                else
                {
                    taskSrc.SetResult(false);
                }
            }

            return taskSrc.Task;
        }

        public Task GoOffline()
        {
            lock (_connectionStateSync)
            {
                if (_connectionState == ConnectionState.Offline)
                    return Task.CompletedTask;

                // The continuation runs whatever DoStop returned, so Offline is reported even when
                // no Stop was issued or Stop threw.
                return DoStop().ContinueWith(task =>
                {
                    lock (_connectionStateSync)
                    {
                        DispatchConnectionStatusUnsafe(ConnectionState.Offline);
                    }
                });
            }
        }

        public void HandleLogon(LogonEventArgs e)
        {
            lock (_connectionStateSync)
            {
                // From this point, a logout for a retryable reason schedules a reconnect.
                _isReconnectRequired = true;
                DispatchConnectionStatusUnsafe(ConnectionState.Connected);
            }
        }

        public void HandleCacheInitialized(CacheEventArgs e)
        {
            lock (_connectionStateSync)
            {
                DispatchConnectionStatusUnsafe(ConnectionState.Online);
            }
        }

        public void HandleLogout(LogoutEventArgs e)
        {
            lock (_connectionStateSync)
            {
                // A logout after the session is already down or deliberately offline changes
                // nothing and schedules no reconnect.
                if (_connectionState == ConnectionState.Disconnected || _connectionState == ConnectionState.Offline)
                    return;

                var reason = Fdk2Converter.ToConnectionStateReason(e.Reason);
                // Logouts the client asked for, or that only new credentials can resolve, are not
                // retried. Every other reason, Unknown included, is retried.
                bool isReconnectNeeded = reason != ConnectionStateReason.ClientInitiated && reason != ConnectionStateReason.PasswordChanged
                    && reason != ConnectionStateReason.InvalidCredentials;

                var previousState = _connectionState;

                // A logout during Connecting is a failed connection attempt, so ConnectionFailed is reported
                // before Disconnected.
                if (previousState == ConnectionState.Connecting)
                    DispatchConnectionStatusUnsafe(ConnectionState.ConnectionFailed, e.Text, reason);
                DispatchConnectionStatusUnsafe(ConnectionState.Disconnected, e.Text, reason);

                switch (previousState)
                {
                    case ConnectionState.Connecting:
                    case ConnectionState.Connected:
                    case ConnectionState.Online:
                        // Further logouts that arrive before the queued Stop runs find
                        // _pendingLogout set and queue nothing more.
                        if (!_pendingLogout)
                        {
                            _pendingLogout = true;
                            _taskSequencer.Enqueue(backgroundTask =>
                            {
                                _stateContoller.Stop();
                                _pendingLogout = false;
                            }, null);
                        }
                        break;
                }

                // The timer starts only after a logon and only for a retryable reason. A timer
                // that is already running is left as it is.
                if (_isReconnectRequired && isReconnectNeeded && !_reconnectTimer.Enabled)
                    _reconnectTimer?.Start();
            }
        }

        private void InitReconnectTimer()
        {
            if (_reconnectTimer == null)
            {
                _reconnectTimer = new System.Timers.Timer();
                _reconnectTimer.Elapsed += ReconnectTimerOnTick;
                // The interval is Constants.FdkReconnectInterval, read as milliseconds by
                // System.Timers.Timer.
                _reconnectTimer.Interval = Constants.FdkReconnectInterval;
            }
        }

        private void DisposeReconnectTimer()
        {
            if (_reconnectTimer != null)
            {
                _reconnectTimer.Stop();
                _reconnectTimer.Elapsed -= ReconnectTimerOnTick;
                _reconnectTimer.Dispose();
            }

            _reconnectTimer = null;
        }

        private void ReconnectTimerOnTick(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (_connectionStateSync)
            {
                // Stopping first makes each tick one-shot. The timer runs again only after a
                // failed retry below or a later logout.
                _reconnectTimer?.Stop();

                // A tick that finds any other state, such as Connecting or Online after a manual
                // start, does nothing.
                if (_connectionState == ConnectionState.Disconnected
                    || _connectionState == ConnectionState.ConnectionFailed)
                {
                    if (_isReconnectRequired)
                    {
                        DispatchConnectionStatusUnsafe(ConnectionState.Connecting);

                        _taskSequencer.Enqueue(backgroundTask =>
                        {
                            try
                            {
                                _stateContoller.Start();
                            }
                            catch (Exception ex)
                            {
                                lock (_connectionStateSync)
                                {
                                    DispatchConnectionStatusUnsafe(ConnectionState.ConnectionFailed, ex.Message);
                                    DispatchConnectionStatusUnsafe(ConnectionState.Disconnected);
                                    // A failing Start re-arms the timer, so retries repeat every
                                    // interval for as long as Start keeps throwing.
                                    _reconnectTimer?.Start();
                                }
                            }
                        }, null);
                    }
                }
            }
        }

        /// <summary>
        /// Every caller holds _connectionStateSync. A dispatch to the current state is dropped, and
        /// so is Connected while Online, so a late logon cannot demote an online session. Otherwise
        /// the state changes at once and the event is queued rather than raised here. Example:
        /// Online followed by HandleLogon raises nothing, while Online followed by HandleLogout
        /// raises Disconnected.
        /// </summary>
        private void DispatchConnectionStatusUnsafe(ConnectionState newState, string message = null, ConnectionStateReason reason = ConnectionStateReason.Unknown)
        {
            if (newState == _connectionState || _connectionState == ConnectionState.Online && newState == ConnectionState.Connected)
                return;

            _connectionState = newState;
            var eventArgs = new ManagerConnectionStatusEventArgs(newState, message, reason);
            _taskSequencer.Enqueue(backgroundTask =>
            {
                ConnectionStatusEvent(this, eventArgs);
            }, null);
        }
    }
}
