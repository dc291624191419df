/*
 * Drives one algo server connection through a Stateless machine with Disconnected, Connecting,
 * Connected and Disconnecting states. Two kinds of triggers feed it: Connect and Disconnect come
 * from callers, and Connected and Disconnected come from the protocol client reporting Online or
 * Offline. Entering Connecting or Disconnecting calls the client. Entering Disconnected, while the
 * retry flag is set, arms a one-shot timer with a growing delay, and its callback fires Connect
 * again. Public and event-driven work is marshalled through the sync context, and each completed
 * transition pushes the new state into a tracker that the async methods await.
 */
using Stateless;
using System;
using System.Threading.Tasks;
using System.Threading;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.DataModel.Components.AlgoServer.Adapters;
using ZalraVo.Terminal.DataModel.Components.AlgoServer.Infrastracture;
using ZalraVo.Terminal.AlgoCommon.Infrastracture;
using PublicAPIProtocol = ZalraVo.Algo.Server.PublicAPI;
using ZalraVo.Terminal.Logger;

namespace ZalraVo.Terminal.DataModel.Components.AlgoServer
{
    internal class AlgoServerConnectionManager : IDisposable
    {
        /// <summary>
        /// Connect and Disconnect are fired by callers and by the retry timer; Connected and
        /// Disconnected are fired only from the client's Online and Offline reports.
        /// </summary>
        private enum Triggers
        {
            Connect,
            Connected,
            Disconnect,
            Disconnected
        }

        private readonly PublicAPIProtocol.IAlgoServerClient _protocolClient;
        private readonly ISyncContext _syncContext;
        private readonly StateMachine<AlgoServerStates, Triggers> _machine;
        /// <summary>
        /// Mirrors the machine state after each transition, so the async methods can wait for a
        /// target state such as Connected or Disconnected.
        /// </summary>
        private readonly StateTracker<AlgoServerStates> _stateTracker;

        private AlgoServerConfig _config;
        private bool _isReconnectRequired;
        private Timer _reconnectTimer;
        /// <summary>
        /// Holds the last delay used. It is magnified before each use, so the first retry waits
        /// 12,500 ms rather than 10,000.
        /// </summary>
        private int _reconnectInterval = MinReconnectInterval;
        private int _reconnectAttemptsCount;

        /// <summary>
        /// Delay multiplier per retry: 10,000 becomes 12,500, then 15,625, then 19,531 after
        /// truncation to int, and so on up to the 180,000 cap.
        /// </summary>
        private const double Magnification = 1.25;
        private const int MinReconnectInterval = 10_000; // 10 seconds
        private const int MaxReconnectInterval = 180_000; // 3 minutes
        /// <summary>
        /// Once this many retries have been counted without reaching Connected, the retry flag is
        /// cleared and retrying stops.
        /// </summary>
        private const int MaxReconnectAttemptsCount = 1000;

        private bool _disposed;

        public AlgoServerConnectionManager(PublicAPIProtocol.IAlgoServerClient protocolClient, AlgoServerConfig algoServerConfig, ISyncContext syncContext = null)
        {
            if (protocolClient == null)
                throw new ArgumentNullException(nameof(protocolClient));
            if (algoServerConfig == null)
                throw new ArgumentNullException(nameof(algoServerConfig));

            _protocolClient = protocolClient;
            _protocolClient.ClientStateChanged += OnClientStateChanged;

            _config = algoServerConfig;
            _syncContext = syncContext ?? new DispatcherSyncContext();
            _machine = new StateMachine<AlgoServerStates, Triggers>(AlgoServerStates.Disconnected);

            // Whether it comes from a failed connect, a server drop or a requested disconnect,
            // entering Disconnected schedules a retry only when IsReconnectRequired is set.
            _machine.Configure(AlgoServerStates.Disconnected)
                .OnEntry(() => StartReconnecting())
                .Permit(Triggers.Connect, AlgoServerStates.Connecting);

            // Entering Connecting only starts the client connect. The outcome arrives later as an
            // Online or Offline report, and a Disconnect request in the meantime moves to
            // Disconnecting without waiting for it.
            _machine.Configure(AlgoServerStates.Connecting)
                .OnEntry(() => StartConnecting())
                .Permit(Triggers.Disconnect, AlgoServerStates.Disconnecting)
                .Permit(Triggers.Connected, AlgoServerStates.Connected)
                .Permit(Triggers.Disconnected, AlgoServerStates.Disconnected);

            // A connect still in flight when the disconnect came reports Online later; the client
            // ignores a disconnect until then, so it is asked again.
            _machine.Configure(AlgoServerStates.Disconnecting)
                .OnEntry(() => StartDisconnecting())
                .PermitReentry(Triggers.Connected)
                .Permit(Triggers.Disconnected, AlgoServerStates.Disconnected);

            // Entering Connected clears the attempt count and delay, so a later drop starts again
            // from the shortest delay.
            _machine.Configure(AlgoServerStates.Connected)
                .OnEntry(() => OnConnected())
                .Permit(Triggers.Disconnected, AlgoServerStates.Disconnected)
                .Permit(Triggers.Disconnect, AlgoServerStates.Disconnecting);

            _machine.OnTransitionCompleted(MachineOnTransitionCompleted);
            // With this handler, a trigger that is not permitted in the current state, such as
            // Connect while Connected, is logged at debug level instead of making Stateless throw.
            _machine.OnUnhandledTrigger(MachineOnUnhandledTrigger);

            _stateTracker = new StateTracker<AlgoServerStates>(_machine.State);
        }


        public event Action StateChangedEvent;
        public event Action ReconnectionStateChangedEvent;

        public AlgoServerConfig Config => _config;

        public AlgoServerStates State => _machine.State;
        public string LastError => _protocolClient.LastError;
        public bool Only2FAFailed => _protocolClient.Only2FAFailed;

        public bool CanConnect => _machine.CanFire(Triggers.Connect);
        public bool CanDisconnect => _machine.CanFire(Triggers.Disconnect);


        /// <summary>
        /// Setting this flag to either value resets the attempt count and delay, so each Connect
        /// call restarts backoff from the start. Clearing it also cancels any pending retry timer
        /// and drops a password that was not saved.
        /// </summary>
        private bool IsReconnectRequired
        {
            get => _isReconnectRequired;
            set
            {
                _isReconnectRequired = value;
                if (!_isReconnectRequired)
                {
                    _reconnectTimer?.Dispose();
                    _reconnectTimer = null;
                    _config.ForgetUnsavedPassword();
                }
                ResetReconnectProperties();
                ReconnectionStateChangedEvent?.Invoke();
            }
        }


        #region Connection Management

        /// <summary>
        /// Connects only when the config's Connect flag is set; AlgoServerManager writes that flag
        /// after connect and disconnect operations.
        /// </summary>
        public void RestoreConnectionState()
        {
            _syncContext.Invoke(() =>
            {
                if (_config.Connect)
                    Connect();
            });
        }

        /// <summary>
        /// Does nothing when no password is set. Otherwise it turns retrying on before firing
        /// Connect, so a failed first attempt reaches Disconnected with the flag already set and
        /// schedules a retry.
        /// </summary>
        public void Connect()
        {
            _syncContext.Invoke(() =>
            {
                if (string.IsNullOrEmpty(_config.Password))
                    return;
                IsReconnectRequired = true;
                _machine.Fire(Triggers.Connect);
            });
        }

        /// <summary>
        /// Resolves once the machine reaches Connected or Disconnected, then reads the state,
        /// LastError and Only2FAFailed back on the sync context. A failed attempt reports false
        /// even though a retry may already be scheduled.
        /// </summary>
        public Task<AlgoServerConnectionResult> ConnectAsync()
        {
            return _syncContext.Invoke(() =>
            {
                Connect();
                return _stateTracker.WaitAsync(s => s == AlgoServerStates.Connected || s == AlgoServerStates.Disconnected)
                    .ContinueWith(t => _syncContext.Invoke(() => new AlgoServerConnectionResult(State == AlgoServerStates.Connected, LastError, Only2FAFailed)));
            });
        }
        /// <summary>
        /// Disconnects and waits for Disconnected first, because Connect is permitted only from
        /// that state. The new password and save choice are written to the config only after that,
        /// so the next StartConnecting sends them.
        /// </summary>
        public async Task<AlgoServerConnectionResult> ConnectAsync(ProtectedString password, bool savePassword)
        {
            await DisconnectAsync().ConfigureAwait(false);

            return await _syncContext.Invoke(() =>
            {
                _config.Password = password.Value;
                _config.SavePassword = savePassword;
                return ConnectAsync();
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// The retry flag is cleared before Disconnect is fired, so entering Disconnected
        /// afterwards does not schedule a retry.
        /// </summary>
        public void Disconnect()
        {
            _syncContext.Invoke(() =>
            {
                IsReconnectRequired = false;
                _machine.Fire(Triggers.Disconnect);
            });
        }

        /// <summary>
        /// ConnectAsync with a password and UpdateConnectionAsync await this to reach Disconnected,
        /// the only state from which Connect is permitted.
        /// </summary>
        public Task DisconnectAsync()
        {
            return _syncContext.Invoke(() =>
            {
                Disconnect();
                return _stateTracker.WaitAsync(s => s == AlgoServerStates.Disconnected);
            });
        }

        public Task StopReconnectingAsync()
        {
            return _syncContext.Invoke(() =>
            {
                IsReconnectRequired = false;
                // Checked first because Disconnect is only permitted from Connected or Connecting;
                // while Disconnected only the retry flag is cleared.
                if (_machine.CanFire(Triggers.Disconnect))
                    _machine.Fire(Triggers.Disconnect);

                // From Connecting or Connected this waits for the client to report Offline after
                // the disconnect.
                return _stateTracker.WaitAsync(s => s == AlgoServerStates.Disconnected);
            });
        }

        /// <summary>
        /// Follows the same disconnect-then-connect order as the password overload but swaps the
        /// whole config object. The old config's unsaved password was already forgotten when
        /// Disconnect cleared the retry flag.
        /// </summary>
        public async Task<AlgoServerConnectionResult> UpdateConnectionAsync(AlgoServerConfig config)
        {
            await DisconnectAsync().ConfigureAwait(false);

            return await _syncContext.Invoke(() =>
            {
                _config = config;
                return ConnectAsync();
            }).ConfigureAwait(false);
        }

        #region Reconnection

        /// <summary>
        /// True while retrying is on and the machine is either waiting in Disconnected for the
        /// timer or in Connecting.
        /// </summary>
        public bool CanStopReconnecting => IsReconnectRequired && (State == AlgoServerStates.Disconnected || State == AlgoServerStates.Connecting);

        /// <summary>
        /// Math.Min caps the result; for example, 150,000 times 1.25 is 187,500, which becomes
        /// 180,000, and the delay stays there from then on.
        /// </summary>
        private int GetMagnifiedReconnectInterval(int prevInterval)
        {
            return Math.Min(MaxReconnectInterval, (int)(prevInterval * Magnification));
        }

        /// <summary>
        /// Returns false once 1,000 attempts have been counted, which makes StartReconnecting clear
        /// the retry flag.
        /// </summary>
        private bool TryIncreaseReconnectAttemptsCount()
        {
            if (_reconnectAttemptsCount >= MaxReconnectAttemptsCount)
                return false;

            ++_reconnectAttemptsCount;
            return true;
        }

        private void ResetReconnectProperties()
        {
            _reconnectAttemptsCount = 0;
            _reconnectInterval = MinReconnectInterval;
        }

        /// <summary>
        /// Replaces any earlier timer and grows the delay before arming it. The period is Infinite,
        /// so the timer fires once.
        /// </summary>
        private void StartReconnectTimer()
        {
            _reconnectTimer?.Dispose();

            _reconnectInterval = GetMagnifiedReconnectInterval(_reconnectInterval);
            _reconnectTimer = new Timer(ReconnectTimerCallback, null, _reconnectInterval, Timeout.Infinite);
        }

        /// <summary>
        /// Runs on a thread-pool thread. A null timer means retrying was cancelled or the manager
        /// was disposed. CanFire skips the Connect when the machine has left Disconnected, for
        /// example after a manual connect. Errors are logged rather than rethrown.
        /// </summary>
        private void ReconnectTimerCallback(object state)
        {
            if (_reconnectTimer == null)
                return;

            _reconnectTimer?.Change(Timeout.Infinite, Timeout.Infinite);
            _syncContext.Invoke(() =>
            {
                try
                {
                    if (_machine.CanFire(Triggers.Connect))
                        _machine.Fire(Triggers.Connect);
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(Logger.LogSource.AlgoServer, "Error reconnecting algo server: {0}", ex);
                }
            });
        }

        #endregion

        #endregion

        #region Event Handling

        /// <summary>
        /// Invoked by the protocol client, so the trigger is fired through the sync context. Client
        /// states other than Online and Offline are ignored.
        /// </summary>
        private void OnClientStateChanged(PublicAPIProtocol.ClientStates state)
        {
            switch (state)
            {
                case PublicAPIProtocol.ClientStates.Offline:
                    _syncContext.Invoke(() => _machine.Fire(Triggers.Disconnected));
                    break;
                case PublicAPIProtocol.ClientStates.Online:
                    _syncContext.Invoke(() => _machine.Fire(Triggers.Connected));
                    break;
            }
        }

        /// <summary>
        /// Feeds the tracker that ConnectAsync, DisconnectAsync and StopReconnectingAsync wait on,
        /// before listeners are told that the state changed.
        /// </summary>
        private void MachineOnTransitionCompleted(StateMachine<AlgoServerStates, Triggers>.Transition transition)
        {
            _syncContext.Invoke(() =>
            {
                _stateTracker.UpdateState(State);
                StateChangedEvent?.Invoke();
                ReconnectionStateChangedEvent?.Invoke();
            });
        }

        private void MachineOnUnhandledTrigger(AlgoServerStates state, Triggers trigger)
        {
            LoggerClass.Instance.DebugFormat(Logger.LogSource.AlgoServer, "Unhandled trigger '{0}' has occurred in state '{1}'", trigger, state);
        }

        #endregion

        #region State Machine

        private void StartConnecting()
        {
            _protocolClient.Connect(_config.ToClientSettings());
        }

        private void StartDisconnecting()
        {
            _protocolClient.Disconnect();
        }

        /// <summary>
        /// Counts one attempt each time Disconnected is entered while retrying. The 1,001st entry
        /// clears the flag instead, which also stops the timer and forgets an unsaved password.
        /// </summary>
        private void StartReconnecting()
        {
            _syncContext.Invoke(() =>
            {
                if (IsReconnectRequired)
                {
                    if (TryIncreaseReconnectAttemptsCount())
                        StartReconnectTimer();
                    else
                        IsReconnectRequired = false;
                }
            });
        }

        private void OnConnected()
        {
            ResetReconnectProperties();
        }

        #endregion

        #region Clean Up

        /// <summary>
        /// Guarded by the disposed flag, so repeat calls do nothing. It cancels the retry timer and
        /// unsubscribes from the client, so later client reports no longer fire triggers.
        /// </summary>
        public void Dispose()
        {
            _syncContext.Invoke(() =>
            {
                try
                {
                    if (_disposed)
                        return;

                    _reconnectTimer?.Dispose();
                    _reconnectTimer = null;

                    _protocolClient.ClientStateChanged -= OnClientStateChanged;

                    _disposed = true;
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.DebugFormat(Logger.LogSource.AlgoServer, "Error disposing {0}: {1}", nameof(AlgoServerConnectionManager), ex);
                }
            });
        }

        #endregion
    }
}
