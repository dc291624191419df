/*
 * Keeps a thread-safe first-in, first-out queue of Operation objects. The queue links them through
 * their own nextOperation_ and prevOperation_ fields instead of a separate collection.
 * PushOperation appends and signals a manual-reset event, and PopOperation takes from the head or
 * blocks on that event while the queue is open and empty. A single lock guards the links, the open
 * flag and the event changes. Close wakes all waiting consumers: they drain what is left, then get
 * false. Open starts a fresh, empty queue and may be called again only after Close.
 */
using System;
using System.Threading;
namespace SelveRel.Net.Core
{
    internal class CompletionQueue : ICompletionQueue
    {
        public CompletionQueue()
        {
            mutex_ = new Object();
            event_ = new ManualResetEvent(false);
            opened_ = false;
        }
        public void Open()
        {
            lock (mutex_)
            {
                if (opened_)
                    throw new Exception("Completion queue is already opened");

                // Reopening forgets anything still linked from the previous session rather than
                // handing it out.
                headOperation_ = null;
                tailOperation_ = null;
                event_.Reset();
                opened_ = true;
            }
        }
        public void Close()
        {
            lock (mutex_)
            {
                if (opened_)
                {
                    opened_ = false;
                    // A set event releases every thread blocked in PopOperation. Each one rechecks
                    // under the lock, still receives any queued items, and gets false only once
                    // the queue is empty.
                    event_.Set();
                }
            }
        }
        public void PushOperation(Operation operation)
        {
            lock (mutex_)
            {
                if (operation.nextOperation_ != null ||
                    operation.prevOperation_ != null)
                    throw new Exception("Operation is already queued");

                // On an empty queue the new operation becomes both head and tail. Otherwise it is
                // linked after the current tail.
                if (tailOperation_ != null)
                    tailOperation_.nextOperation_ = operation;
                else
                    headOperation_ = operation;

                operation.prevOperation_ = tailOperation_;
                tailOperation_ = operation;

                event_.Set();
            }
        }
        /// <summary>
        /// Loops until it either removes the head item or finds the queue closed and empty. The
        /// lock is never held while waiting, so producers can push meanwhile.
        /// </summary>
        public bool PopOperation(out Operation value)
        {
            while (true)
            {
                Operation first;
                bool opened;

                lock (mutex_)
                {
                    first = headOperation_;
                    if (first != null)
                    {
                        if (first.nextOperation_ != null)
                            first.nextOperation_.prevOperation_ = null;
                        else
                            tailOperation_ = null;
                        headOperation_ = first.nextOperation_;
                        first.nextOperation_ = null;
                        // The event is reset only when the last item leaves. It therefore stays
                        // signalled while items remain, and later poppers pass without blocking.
                        if (headOperation_ == null)
                            event_.Reset();
                    }
                    opened = opened_;
                }

                if (first != null)
                {
                    value = first;
                    return true;
                }
                else
                {
                    // The open flag was read under the same lock that found the queue empty, so
                    // closed-and-empty ends the loop. If a push lands between unlocking and
                    // WaitOne, the event is already set, so the wait returns at once and the loop
                    // retries.
                    if (opened == false)
                    {
                        value = null;
                        return false;
                    }
                    else
                        event_.WaitOne();
                }
            }
        }
        private Object mutex_;
        private Operation headOperation_;
        private Operation tailOperation_;
        private ManualResetEvent event_;
        private bool opened_;
    }
}
