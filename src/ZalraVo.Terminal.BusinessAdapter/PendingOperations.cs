/*
 * Tracks background tasks so callers can ask whether all have finished or block until they do.
 * Tasks added after stopping are ignored. Finished tasks are pruned when IsIdle is read, and
 * waited tasks are pruned after WaitForIdle returns.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ZalraVo.Terminal.BusinessAdapter
{
    internal class PendingOperations
    {
        private List<Task> _operations = new List<Task>();
        private bool _stop;

        public void AddOperation(Task op)
        {
            if (_stop)
                return;

            lock (_operations)
                _operations.Add(op);
        }

        public bool IsIdle
        {
            get
            {
                bool result = true;
                lock (_operations)
                {
                    // Iterates a copy, so completed tasks can be removed from the list inside the
                    // loop.
                    foreach (var op in _operations.ToArray())
                    {
                        if (!op.IsCompleted)
                            result = false;
                        else
                            _operations.Remove(op);
                    }
                }
                return result;
            }
        }

        public void WaitForIdle()
        {
            Task[] ops;
            // Takes a snapshot, so tasks added during the wait are neither awaited nor removed.
            lock (_operations)
                ops = _operations.ToArray();

            try
            {
                // Faulted or cancelled tasks make WaitAll throw an AggregateException. It is
                // swallowed, so the wait counts as done once every task has ended, however it
                // ended.
                Task.WaitAll(ops);
            }
            catch (AggregateException)
            {
            }

            lock (_operations)
            {
                foreach (var op in ops)
                    _operations.Remove(op);
            }
        }

        public bool IsStop
        {
            get
            {
                return _stop;
            }
            set
            {
                lock (_operations)
                    _stop = value;
            }
        }

        public void WaitAndStop()
        {
            // Setting the flag first stops new tasks from joining while the existing ones are
            // awaited.
            _stop = true;
            WaitForIdle();
        }
    }
}
