/*
 * Holds a current state and lets callers await a task that completes once the state satisfies a
 * predicate. WaitAsync returns a completed task at once when the predicate already holds,
 * otherwise it queues a waiter. UpdateState stores the new state, then completes and removes every
 * queued waiter whose predicate holds for it, leaving the rest for later updates.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalraVo.Terminal.DataModel.Components.AlgoServer.Infrastracture
{
    internal class StateTracker<T>
    {
        public StateTracker(T currentState)
        {
            CurrentState = currentState;
        }

        public T CurrentState { get; private set; }

        public void UpdateState(T newState)
        {
            CurrentState = newState;

            var node = _waiters.First;
            while (node != null)
            {
                // Next is read before Remove because removing a node clears its links, which would
                // end the walk early.
                var nextNode = node.Next;
                if (node.Value.Condition.Invoke(CurrentState))
                {
                    _waiters.Remove(node);
                    // The waiter is removed before firing, so later updates never call SetResult
                    // on it a second time.
                    node.Value.Fire();
                }
                node = nextNode;
            }
        }

        public Task WaitAsync(Predicate<T> stateCondition)
        {
            if (stateCondition.Invoke(CurrentState))
                return Task.CompletedTask;

            var awaiter = new StateAwaiter(stateCondition);
            _waiters.AddLast(awaiter);
            return awaiter.Task;
        }

        private readonly LinkedList<StateAwaiter> _waiters = new LinkedList<StateAwaiter>();

        private class StateAwaiter
        {
            private TaskCompletionSource<object> scr = new TaskCompletionSource<object>();

            public StateAwaiter(Predicate<T> stateCondition)
            {
                Condition = stateCondition;
            }

            public Task Task => scr.Task;

            public Predicate<T> Condition { get; private set; }

            public void Fire()
            {
                scr.SetResult(null);
            }
        }
    }
}
