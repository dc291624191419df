/*
 * Keeps a set of readiness flags under one lock and turns their changes into events. Connection,
 * symbol, quote-subscription and account callbacks set or clear flags. When _state first equals
 * StateFlags.Ready, Start builds a throttle and enqueues StartEvent; when it leaves Ready, Stop
 * disposes the throttle and enqueues StopEvent. While Ready, new symbols or a leverage change go
 * through the throttle, whose callback rechecks the state before enqueuing
 * ConfigurationChangedEvent. All three events run on the same task queue, in the order they were
 * enqueued.
 */
using System;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators
{
    /// <summary>
    /// Tracks feed and trade readiness as flags; Start fires once when all flags become set, Stop
    /// once when any flag is cleared from Ready.
    /// </summary>
    public class FeedTradeStateWatcher
    {
        public event AsyncEventHandler StartEvent;
        public event AsyncEventHandler StopEvent;
        public event AsyncEventHandler ConfigurationChangedEvent;

        /// <summary>
        /// Bit flags; a disconnect clears only the flags of that client side, so feed and trade
        /// lose readiness independently.
        /// </summary>
        private StateFlags _state;
        private readonly object _sync = new object();
        /// <summary>
        /// Events run one after another on the queue, so a Stop cannot overtake the Start enqueued
        /// before it.
        /// </summary>
        private TaskQueueProcessor _taskQueueProcessor = new TaskQueueProcessor();
        /// <summary>
        /// The throttle interval handed to each ThrottleActionHelper that Start creates.
        /// </summary>
        private readonly TimeSpan _configUpdateInterval = TimeSpan.FromSeconds(20);
        private ThrottleActionHelper<object> _configUpdateHelper;

        public FeedTradeStateWatcher()
        {
        }

        public bool IsReady { get { lock (_sync) return _state == StateFlags.Ready; } }

        public void OnConnectionStatusUpdated(ClientSide clientSide, ConnectionState state)
        {
            lock (_sync)
            {
                // Connection states that are neither connected nor disconnected fall through both
                // branches and leave _state unchanged.
                if (ConnectionStateInfo.IsConnected(state))
                {
                    var prevState = _state;
                    if (clientSide == ClientSide.Trading)
                        _state |= StateFlags.TradeConnected;
                    else
                        _state |= StateFlags.FeedConnected;

                    // Comparing with prevState means a repeated connected status while already
                    // Ready does not fire a second Start.
                    if (prevState != StateFlags.Ready && _state == StateFlags.Ready)
                        Start();
                }
                else if (ConnectionStateInfo.IsDisconnected(state))
                {
                    var prevState = _state;
                    // A trade disconnect also clears AccountInfoArrived, and a feed disconnect
                    // also clears symbols and quote subscription, so after reconnecting the
                    // watcher waits for that data again before Start.
                    if (clientSide == ClientSide.Trading)
                        _state &= ~(StateFlags.TradeConnected | StateFlags.AccountInfoArrived);
                    else
                        _state &= ~(StateFlags.FeedConnected | StateFlags.SymbolsArrived | StateFlags.QuoteSubscriptionRestored);

                    // Stop fires only on the Ready-to-not-Ready edge; a disconnect while already
                    // not Ready changes flags silently.
                    if (prevState == StateFlags.Ready && _state != StateFlags.Ready)
                        Stop();
                }
            }
        }

        public void OnSymbolsArrived()
        {
            lock (_sync)
            {
                var prevState = _state;
                _state |= StateFlags.SymbolsArrived;
                // Symbols arriving again while already Ready count as a configuration change and
                // go to the throttle with the current UTC time.
                if (_state == StateFlags.Ready)
                {
                    if (prevState != StateFlags.Ready)
                        Start();
                    else
                        _configUpdateHelper?.Invoke(DateTime.UtcNow);
                }
            }
        }

        public void OnQuoteSubscriptionRestored()
        {
            lock (_sync)
            {
                var prevState = _state;
                _state |= StateFlags.QuoteSubscriptionRestored;

                // Unlike the symbol and account callbacks, a repeat while already Ready triggers
                // nothing.
                if (_state == StateFlags.Ready && prevState != StateFlags.Ready)
                    Start();
            }
        }

        public void OnAccountInfoArrived(AccountInfo prevAccountInfo, AccountInfo accInfo)
        {
            lock (_sync)
            {
                var prevState = _state;
                _state |= StateFlags.AccountInfoArrived;
                if (_state == StateFlags.Ready)
                {
                    if (prevState != StateFlags.Ready)
                        Start();
                    else if (IsConfigurationChanged(prevAccountInfo, accInfo))
                        _configUpdateHelper?.Invoke(DateTime.UtcNow);
                }
            }
        }

        /// <summary>
        /// Only a leverage change counts; a null previous or current account never does.
        /// </summary>
        private bool IsConfigurationChanged(AccountInfo prevAccountInfo, AccountInfo accInfo)
        {
            if (prevAccountInfo != null && accInfo != null)
            {
                if (prevAccountInfo.Leverage != accInfo.Leverage)
                    return true;
            }
            return false;
        }

        private void Start()
        {
            // A fresh throttle per ready period, so config updates from a previous period cannot
            // fire after Stop disposes it.
            _configUpdateHelper = new ThrottleActionHelper<object>(_configUpdateInterval, UpdateConfiguration);
            _taskQueueProcessor.Enqueue(async () =>
            {
                await AsyncEvent.InvokeAsync(StartEvent, this, default);
            });
        }

        private void Stop()
        {
            _configUpdateHelper?.Dispose();
            _configUpdateHelper = null;

            _taskQueueProcessor.Enqueue(async () =>
            {
                await AsyncEvent.InvokeAsync(StopEvent, this, default);
            });
        }

        /// <summary>
        /// Called back by the throttle helper rather than from the watcher's own locked methods, so
        /// it takes _sync itself.
        /// </summary>
        private void UpdateConfiguration(object args)
        {
            lock (_sync)
            {
                // Rechecked under the lock because the throttle may fire after a disconnect.
                if (_state == StateFlags.Ready)
                {
                    _taskQueueProcessor.Enqueue(async () =>
                    {
                        await AsyncEvent.InvokeAsync(ConfigurationChangedEvent, this, default);
                    });
                }
            }
        }
    }
}
