/*
 * Runs queued asynchronous work items one after another, in arrival order, on the thread pool,
 * with at most one drain loop alive at a time. Enqueue adds an item under _lockObj and starts
 * Execute only when _pending is false. Close blocks further enqueues and returns a task that
 * completes once the queue has drained. TaskQueueProcessor passes -1, which turns the size limit
 * off.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common.Delegates;

#endregion

namespace ZalraVo.Terminal.Common
{
    // Task queue implementation supporting async operations
    public class LimitedSizeTaskQueueProcessor
    {
        private readonly object _lockObj = new object();
        private readonly int _maxQueueSize;
        private Queue<TaskItemFactory> _queue = new Queue<TaskItemFactory>();
        private bool _pending;
        private bool _completed;
        private readonly TaskCompletionSource<object> _completion = new TaskCompletionSource<object>();

        public LimitedSizeTaskQueueProcessor(int maxQueueSize)
        {
            _maxQueueSize = maxQueueSize;
        }

        public void Enqueue(TaskItemFactory task)
        {
            lock (_lockObj)
            {
                if (_completed)
                    throw new Exception("LimitedSizeTaskQueueProcessor was closed!");

                _queue.Enqueue(task);

                // Limit queue size
                if (_maxQueueSize > 0 && _queue.Count > _maxQueueSize)
                {
                    // Drops the oldest waiting item and keeps the newest: with a limit of 2 and A,
                    // B waiting, enqueuing C discards A. The item already running has been
                    // dequeued, so it does not count toward the limit.
                    _queue.Dequeue();
                }

                if (!_pending)
                {
                    _pending = true;
                    Task.Run(Execute);
                }
            }
        }

        private async void Execute()
        {
            while (true)
            {
                TaskItemFactory task = null;

                lock (_lockObj)
                {
                    if (_queue.Count == 0)
                    {
                        // Cleared inside the lock, so a racing Enqueue either lands before this
                        // check and gets drained, or sees false and starts a new loop.
                        _pending = false;

                        if (_completed)
                            _completion.TrySetResult(this);

                        break;
                    }

                    task = _queue.Dequeue();
                }

                try
                {
                    await task();
                }
                catch (Exception)
                {
                    // Do not wait and continue execution with the next item!
                    // It is decision on behalf of the base class user, if he needs this task to be repeated, etc.
                    Task.Run(Execute);
                    // The replacement loop is started before returning, and _pending stays true
                    // throughout, so Enqueue starts no second loop. The failed item is not
                    // retried.
                    return;
                }
            }
        }

        public void Close(int msTimeout)
        {
            if (!Close().Wait(msTimeout))
            {
                throw new System.TimeoutException("Failed to gracefully stop an inner worker thread within the specified timeout. The thread is aborted.");
            }
        }

        public Task Close()
        {
            lock (_lockObj)
            {
                _completed = true;

                // With nothing queued or running, completion is signalled here; otherwise the
                // worker signals it when it finds the queue empty.
                if (_queue.Count == 0 && !_pending)
                    _completion.TrySetResult(this);
            }

            return _completion.Task;
        }
    }

    public sealed class TaskQueueProcessor : LimitedSizeTaskQueueProcessor
    {
        public TaskQueueProcessor()
            : base(-1)
        {
        }
    }
}
