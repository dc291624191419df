/*
 * Runs callbacks one at a time in enqueue order on the thread pool, each inside the
 * ExecutionContext captured when it was enqueued. Enqueue adds under a lock on _taskQueue and
 * queues the drain loop Execute only when _pending is false. Execute dequeues until the queue is
 * empty, then clears _pending under the same lock, so a racing Enqueue either gets drained or
 * starts a fresh loop.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace ZalraVo.Terminal.Common
{
    public class TaskSequencer
    {
        private Queue<SequencedTask> _taskQueue = new Queue<SequencedTask>();
        private bool _pending;

        public void Enqueue(ContextCallback callback, object state)
        {
            // The context is captured here, on the caller's thread, because
            // UnsafeQueueUserWorkItem does not flow it to the pool thread.
            SequencedTask task = new SequencedTask(callback, state, ExecutionContext.Capture());
            lock (_taskQueue)
            {
                _taskQueue.Enqueue(task);
                if (!_pending)
                {
                    _pending = true;
                    ThreadPool.UnsafeQueueUserWorkItem(Execute, null);
                }
            }
        }

        private void Execute(object ignored)
        {
            while (true)
            {

                SequencedTask item;
                lock (_taskQueue)
                {
                    if (_taskQueue.Count == 0)
                    {
                        _pending = false;
                        break;
                    }
                    item = _taskQueue.Dequeue();
                }

                try
                {
                    item.Execute();
                }
                catch (Exception)
                {
                    // Queues a fresh loop for the remaining items before rethrowing. _pending
                    // stays true, so Enqueue does not start another loop.
                    System.Threading.ThreadPool.UnsafeQueueUserWorkItem(Execute, null);
                    throw;
                }
            }
        }

        /// <summary>
        /// Drops items not yet started. A running callback still finishes, and the loop then finds
        /// the queue empty and ends.
        /// </summary>
        public void Clear()
        {
            lock (_taskQueue)
            {
                _taskQueue.Clear();
            }
        }


        private class SequencedTask
        {
            private readonly object _state;
            private readonly ContextCallback _callback;
            private readonly ExecutionContext _context;

            public SequencedTask(ContextCallback callback, object state, ExecutionContext context)
            {
                _state = state;
                _callback = callback;
                _context = context;
            }

            public void Execute()
            {
                ExecutionContext.Run(_context, _callback, _state);
            }
        }
    }
}
