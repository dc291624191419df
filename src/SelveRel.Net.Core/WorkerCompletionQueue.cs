/*
 * A thread pool that runs queued operations. PushOperation links an Operation into a FIFO list
 * through its nextOperation_ field, and worker threads take operations from the head and call
 * Complete on each. A ManualResetEventSlim stays set while the list has items, so idle workers
 * block instead of spinning. Open starts the workers once, and Close cancels their token and wakes
 * them so they leave their loops.
 */
using System;
using System.Threading;

namespace SelveRel.Net.Core {

    internal class WorkerCompletionQueue: ICompletionQueue, IPoolItem {

        // Constructors --------------------------------------------
        public WorkerCompletionQueue(Log log) {
            _log = log;
        }

        // Methods -------------------------------------------------
        public void Open(int workerCnt, string threadName = null) {
            lock(_stateLock) {
                if(_cancelTokenSrc != null)
                    throw new Exception("Already started");

                _cancelTokenSrc = new CancellationTokenSource();

                // When threadName is given, all workers share that one name. As background
                // threads, they do not keep the process alive.
                for(int c = 0; c < workerCnt; ++c) {
                    Thread worker = new Thread(WorkerLoop);
                    worker.IsBackground = true;
                    if(!String.IsNullOrEmpty(threadName)) {
                        worker.Name = threadName;
                    }
                    worker.Start();
                }
            }
        }

        public void Close() {
            // Cancel comes before Set so that a woken worker sees the cancellation. Workers check
            // the token before dequeuing, so operations still in the list may never complete.
            _cancelTokenSrc.Cancel();
            _dataEvent.Set();
        }

        void IPoolItem.Stop() { Close(); }

        public void PushOperation( Operation op ) {
            Enqueue( op );
        }

        // Factory class
        internal class Factory: IPoolFactory<WorkerCompletionQueue> {
            private readonly string _threadName;
            public Factory(string threadName) { _threadName = threadName; }

            public WorkerCompletionQueue Create(int workerCnt) {
                // Queues built by the factory have no log, so exceptions thrown by Complete are
                // dropped silently.
                WorkerCompletionQueue queue = new WorkerCompletionQueue(null);
                queue.Open(workerCnt, _threadName);
                return queue;
            }
        }

        // Thread entry
        private void WorkerLoop() {
            CancellationToken token = _cancelTokenSrc.Token;
            while(!token.IsCancellationRequested) {
                Operation op;
                if(TryDequeue(out op)) {
                    try {
                        op.Complete();
                    }
                    catch(Exception ex) {
                        // Catching here keeps one failing operation from ending the worker thread.
                        _log?.LogError(ex.Message);
                    }
                }
                else {
                    _dataEvent.Wait();  // blocks until data available or token is canceled
                }
            }
        }

        // Actual queue functions !lockable!
        private void Enqueue(Operation op) {
            lock(_stateLock) {
                // The link doubles as a queued marker: an operation with a successor is still in
                // the list, and pushing it again throws.
                if(op.nextOperation_ != null)
                    throw new Exception("Operation is already queued");

                if(_head == null) {
                    _head =  op;
                }
                else {
                    _tail.nextOperation_ = op;
                }
                _tail = op;
                _dataEvent.Set();
            }
        }

        private bool TryDequeue(out Operation op) {
            lock(_stateLock) {
                op = _head;
                if(op != null) {
                    _head = op.nextOperation_;
                    op.nextOperation_ = null;
                    if(_head == null) {
                        _tail = null;
                        // The Reset happens under the same lock as Enqueue's Set, so the signal
                        // for an item pushed right after the list empties cannot be lost.
                        _dataEvent.Reset();
                    }
                }
            }
            return op != null;
        }

        // Fields -------------------------------------------------
        private readonly Log _log;
        private readonly object _stateLock = new object();

        // Threading stuff
        private readonly ManualResetEventSlim _dataEvent = new ManualResetEventSlim();
        private CancellationTokenSource _cancelTokenSrc;

        // Queue stuff
        private Operation _head;
        private Operation _tail;
    }
}
