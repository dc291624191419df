using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZalraVo.Terminal.Common.Threading
{
    /// <summary>
    /// A manual-reset event that is awaited instead of blocking a thread; once set it stays set.
    /// </summary>
    public class AsyncManualResetEvent
    {
        private readonly TaskCompletionSource<bool> _signal = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        public AsyncManualResetEvent(bool initialState)
        {
            if (initialState)
                Set();
        }

        public bool IsSet => _signal.Task.IsCompleted;

        public void Set()
        {
            _signal.TrySetResult(true);
        }

        /// <summary>
        /// True when the event is set within the timeout, false when the timeout passes first.
        /// </summary>
        public async Task<bool> WaitAsync(TimeSpan timeout)
        {
            if (IsSet)
                return true;
            using (var cts = new CancellationTokenSource())
            {
                var completed = await Task.WhenAny(_signal.Task, Task.Delay(timeout, cts.Token)).ConfigureAwait(false);
                cts.Cancel();
                return completed == _signal.Task;
            }
        }
    }
}
