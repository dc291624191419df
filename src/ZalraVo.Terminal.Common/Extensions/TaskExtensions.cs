using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace ZalraVo.Terminal.Common.Extensions
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Blocks until the task ends and rethrows its first exception directly, not wrapped in
        /// AggregateException.
        /// </summary>
        public static void WaitAndUnwrapException(this Task task)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Cancelling the token throws OperationCanceledException as it is. A faulted or cancelled
        /// task's AggregateException is unwrapped to its first inner exception, keeping the
        /// original stack trace.
        /// </summary>
        public static void WaitAndUnwrapException(this Task task, CancellationToken cancellationToken)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            try
            {
                task.Wait(cancellationToken);
            }
            catch (AggregateException ex)
            {
                throw PrepareForRethrow(ex.InnerException);
            }
        }

        public static TResult WaitAndUnwrapException<TResult>(this Task<TResult> task)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            return task.GetAwaiter().GetResult();
        }

        public static TResult WaitAndUnwrapException<TResult>(this Task<TResult> task, CancellationToken cancellationToken)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            try
            {
                task.Wait(cancellationToken);
                // Wait has already returned, so Result does not block here.
                return task.Result;
            }
            catch (AggregateException ex)
            {
                throw PrepareForRethrow(ex.InnerException);
            }
        }

        /// <summary>
        /// Never returns. The return type only lets callers write throw PrepareForRethrow(...) so
        /// the catch block ends in a throw statement.
        /// </summary>
        private static Exception PrepareForRethrow(Exception exception)
        {
            ExceptionDispatchInfo.Capture(exception).Throw();

            // The code cannot ever get here.  We just return a value to work around a badly-designed API (ExceptionDispatchInfo.Throw):
            //
            //  Introduced in .NET 4.5, this method and the ExceptionDispatchInfo class exist to aid in scenarios like
            //  asynchrony where it's necessary to save an exception at one point and then to throw it at another.
            //
            //  For example, ExecutionContext.Run cannot just let an exception from the provided delegate propagate,
            //  as that would cause the start of the stack trace to be erroneously included in the resulting trace;
            //  instead, ExecutionContext.Run allows the exception to emerge where it's caught, and then the ExecutionContext.Run
            //  method uses ExceptionDispatchInfo to re-throw the exception in a way that makes it look like it was thrown
            //  normally.

            return exception;
        }
    }
}
