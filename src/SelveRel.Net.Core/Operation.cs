/*
 * Base of all queued operations: each one is handed to an ICompletionQueue and later finished by a
 * call to Complete.
 */
namespace SelveRel.Net.Core
{
    internal abstract class Operation
    {
        /// <summary>
        /// Links for a doubly linked list of operations; this class only resets them to null.
        /// </summary>
        internal Operation nextOperation_;
        internal Operation prevOperation_;

        protected ICompletionQueue completionQueue_;

        public Operation()
        {
            completionQueue_ = null;
            nextOperation_ = null;
            prevOperation_ = null;
        }

        public ICompletionQueue CompletionQueue
        {
            get => completionQueue_;
            set => completionQueue_ = value;
        }

        public abstract void Complete();
    }
}
