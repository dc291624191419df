/*
 * Runs a token-taking operation with a cancellation deadline.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZalraVo.Update.Common
{
    public static class TaskHelper
    {
        /// <summary>
        /// The timer starts only after operation returns its task, so synchronous work before its
        /// first await is not timed. The deadline only cancels the token, so an operation that
        /// ignores the token is never cut short.
        /// </summary>
        public static async Task WithTimeout(Func<CancellationToken, Task> operation, int millisecondsDelay)
        {
            using (var cts = new CancellationTokenSource())
            {
                Task task = operation.Invoke(cts.Token);
                cts.CancelAfter(millisecondsDelay);
                await task.ConfigureAwait(false);
            }
        }

        public static async Task<TResult> WithTimeout<TResult>(Func<CancellationToken, Task<TResult>> operation, int millisecondsDelay)
        {
            using (var cts = new CancellationTokenSource())
            {
                Task<TResult> task = operation.Invoke(cts.Token);
                cts.CancelAfter(millisecondsDelay);
                return await task.ConfigureAwait(false);
            }
        }
    }
}
