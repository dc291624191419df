/*
 * Operations with no I/O of their own: Execute only pushes the operation onto its completion
 * queue, and the queue's later call to Complete runs the OnComplete callback. The generic form
 * carries a state value from Execute through to that callback. CompletionQueue must be set before
 * Execute is called.
 */
namespace SelveRel.Net.Core
{
    internal class EmptyOperation : Operation
    {
        public delegate void OnCompleteDelegate(Operation operation);

        private OnCompleteDelegate onComplete_;

        public EmptyOperation()
        {
            onComplete_ = null;
        }

        public OnCompleteDelegate OnComplete
        {
            get => onComplete_;
            set => onComplete_ = value;
        }

        public void Execute()
        {
            completionQueue_.PushOperation(this);
        }

        public override void Complete()
        {
            onComplete_?.Invoke(this);
        }
    }

    internal class EmptyOperation<T> : Operation
    {
        public delegate void OnCompleteDelegate(Operation operation, T state);

        private OnCompleteDelegate onComplete_;

        private T state_;

        public EmptyOperation()
        {
            onComplete_ = null;
        }

        public OnCompleteDelegate OnComplete
        {
            get => onComplete_;
            set => onComplete_ = value;
        }

        /// <summary>
        /// The state lives in a field, so a second Execute before Complete runs replaces the value
        /// the first callback would have seen.
        /// </summary>
        public void Execute(T state)
        {
            state_ = state;

            completionQueue_.PushOperation(this);
        }

        public override void Complete()
        {
            onComplete_?.Invoke(this, state_);
        }
    }
}
