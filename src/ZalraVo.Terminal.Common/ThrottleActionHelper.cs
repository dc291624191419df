namespace ZalraVo.Terminal.Common
{
    using System;
    using System.Threading;

    /// <summary>
    /// This helper is used for implementing throttling mechanics.
    /// The target action is invoked either immediately if the specified <see cref="_interval"/> has already been passed. Otherwise it is scheduled.
    /// Two adjucent scheduled calls will be combined in one single call with latest specified parameter.
    /// This helper will always produce immediate invocation if the desired interval is already passed.
    /// </summary>
    /// <remarks>
    /// The <see cref="_interval"/> is not a static time window, but a minimum allowed interval between two adjucent invocations.
    /// Be careful in setting the <see cref="_interval"/> to too small values. Without proper throttling this helper will do no good.
    /// </remarks>
    public class ThrottleActionHelper<TArg> : IDisposable
    {
        private readonly TimeSpan _interval;
        private Action<TArg> _action;

        private readonly Timer _timer;
        private readonly object _sync = new object();

        private bool _disposed;

        private bool _invokeScheduled = false;
        private DateTime _nextInvokeTime = DateTime.MinValue;

        private TArg _lastArg;

        public ThrottleActionHelper(TimeSpan interval, Action<TArg> action)
        {
            if (interval.Ticks <= 0)
                throw new ArgumentOutOfRangeException(nameof(interval), "Interval must be positive.");
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            _interval = interval;
            _action = action;

            _timer = new Timer(OnTimerTick, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// now is passed in by the caller, not read from a clock, so it must use the same time base
        /// on every call.
        /// </summary>
        public void Invoke(DateTime now, TArg arg = default)
        {
            var needInvokeNow = false;

            lock (_sync)
            {
                if (_disposed)
                    return;

                // While a call is scheduled, later calls only replace the argument. The timer
                // sends the latest one.
                if (_invokeScheduled)
                {
                    _lastArg = arg;
                    return;
                }

                if (_nextInvokeTime > now)
                {
                    _invokeScheduled = true;
                    _lastArg = arg;

                    var offset = _nextInvokeTime - now;
                    _timer.Change(offset, Timeout.InfiniteTimeSpan);

                    // The next allowed time moves one interval past the scheduled run. A call made
                    // right after the tick is therefore scheduled, not run at once.
                    _nextInvokeTime += _interval;
                }
                else
                {
                    _nextInvokeTime = now + _interval;

                    needInvokeNow = true;
                }
            }

            // The action runs outside the lock, so a slow or re-entrant action cannot block other
            // callers or deadlock.
            if (needInvokeNow)
                InvokeAction(arg);
        }

        /// <summary>
        /// A tick that fires during Dispose may still run the action. It can also run with a
        /// default argument after Dispose.
        /// </summary>
        private void OnTimerTick(object state)
        {
            TArg arg;
            lock (_sync)
            {
                _invokeScheduled = false;
                arg = _lastArg;
                _lastArg = default;
            }

            InvokeAction(arg);
        }

        private void InvokeAction(TArg arg)
        {
            try
            {
                _action?.Invoke(arg);
            }
            catch
            {
                // Just eating errors. Reasons of errors may be the same as for a task processor.
                // Let's just ignore obnoxious errors. This is for now at least.
            }
        }

        public void Dispose()
        {
            try
            {
                // The action is cleared before the lock is taken, so a timer tick already running
                // turns into a no-op through the ?. call.
                _action = null;
                lock (_sync)
                {
                    _disposed = true;
                    _lastArg = default;

                    _timer.Change(Timeout.Infinite, Timeout.Infinite);
                    _timer.Dispose();
                }
            }
            catch
            {
            }
        }
    }
}
