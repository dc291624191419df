/*
 * Trailing-edge debouncer: repeated Invoke calls within the interval collapse into one call of the
 * action, made on a timer thread with the argument from the latest Invoke. Invoke and the timer
 * callback share the schedule flag, the last-call time and the last argument under one lock, and
 * Dispose stops the timer and drops the action.
 */
using System;
using System.Threading;

namespace ZalraVo.Terminal.Common
{
    public class DebouncingActionHelper<TArg> : IDisposable
    {
        private readonly object _sync = new object();
        private readonly TimeSpan _interval;
        private Action<TArg> _action;
        private readonly Timer _timer;
        private DateTime _lastInvokeTime = DateTime.MinValue;
        private bool _disposed;
        private bool _invokeScheduled;
        private TArg _lastArg;

        public DebouncingActionHelper(TimeSpan interval, Action<TArg> action)
        {
            if (interval.Ticks <= 0)
                throw new ArgumentOutOfRangeException(nameof(interval), "Interval must be positive.");
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            _interval = interval;
            _action = action;
            // Created disarmed; the first Invoke arms it as a one-shot timer.
            _timer = new Timer(OnTimerTick, null, Timeout.Infinite, Timeout.Infinite);
        }

        public void Invoke(TArg arg = default(TArg))
        {
            lock (_sync)
            {
                if (_disposed)
                    return;
                _lastInvokeTime = DateTime.UtcNow;
                _lastArg = arg;
                // When a tick is already pending, only the time and argument are updated, and the
                // pending tick picks up the newest values.
                if (_invokeScheduled)
                    return;
                _invokeScheduled = true;
                _timer.Change(_interval, Timeout.InfiniteTimeSpan);
            }
        }

        private void OnTimerTick(object state)
        {
            TArg arg;
            lock (_sync)
            {
                if (_disposed)
                    return;
                var now = DateTime.UtcNow;
                // After a newer Invoke the timer is re-armed for a full interval, not the
                // remainder: with a 100 ms interval and calls at 0 and 60 ms, the tick at 100 ms
                // re-arms, and the tick at 200 ms fires with the 60 ms argument.
                if (_interval - (now - _lastInvokeTime) > TimeSpan.Zero)
                {
                    _timer.Change(_interval, Timeout.InfiniteTimeSpan);
                    return;
                }
                _invokeScheduled = false;
                arg = _lastArg;
                _lastArg = default(TArg);
            }
            // Called outside the lock, so a slow action does not block Invoke callers.
            InvokeAction(arg);
        }

        private void InvokeAction(TArg arg)
        {
            try
            {
                // Exceptions thrown by the action are swallowed, so one failure does not stop
                // later invocations.
                _action?.Invoke(arg);
            }
            catch { }
        }

        public void Dispose()
        {
            try
            {
                // Cleared before taking the lock, so a tick that has already released the lock
                // does nothing if it reaches the call after this point.
                _action = null;
                lock (_sync)
                {
                    _disposed = true;
                    _lastArg = default(TArg);
                    _timer.Change(Timeout.Infinite, Timeout.Infinite);
                    // On a second Dispose, Change throws ObjectDisposedException on the disposed
                    // timer, and the outer catch swallows it.
                    _timer.Dispose();
                }
            }
            catch { }
        }
    }
}
