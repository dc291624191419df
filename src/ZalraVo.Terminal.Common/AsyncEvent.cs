/*
 * Extension methods that raise asynchronous events by calling every handler in the delegate's
 * invocation list with the same sender, arguments and token. The returned task completes when all
 * handler tasks finish. A null handler, meaning no subscribers, yields an already completed task.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZalraVo.Terminal.Common
{
    public static class AsyncEvent
    {
        public static Task InvokeAsync<T>(this AsyncEventHandler<T> handler, object sender, T args, CancellationToken cancellationToken = default)
        {
            if (handler != null)
            {
                // WhenAll enumerates this selection, so handlers start in order on the calling
                // thread, and a handler that throws before returning a task stops the later ones
                // from starting.
                var tasks = handler.GetInvocationList().Cast<AsyncEventHandler<T>>().Select(d =>
                {
                    return d.Invoke(sender, args, cancellationToken);
                });

                return Task.WhenAll(tasks);
            }

            return Task.CompletedTask;
        }

        public static Task InvokeAsync(this AsyncEventHandler handler, object sender, CancellationToken cancellationToken = default)
        {
            if (handler != null)
            {
                var tasks = handler.GetInvocationList().Cast<AsyncEventHandler>().Select(d =>
                {
                    return d.Invoke(sender, cancellationToken);
                });

                return Task.WhenAll(tasks);
            }

            return Task.CompletedTask;
        }
    }
}
