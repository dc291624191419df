/*
 * Base for connection setup operations whose OnComplete callback receives the operation and an
 * exception; SecureSocketInitOperation passes null there when setup succeeded.
 */
using System;

namespace SelveRel.Net.Core
{
    internal abstract class InitOperation : Operation
    {
        public delegate void OnCompleteDelegate(InitOperation operation, Exception exception);

        protected OnCompleteDelegate onComplete_;

        public InitOperation()
        {
            onComplete_ = null;
        }

        public OnCompleteDelegate OnComplete
        {
            get => onComplete_;
            set => onComplete_ = value;
        }

        public abstract void Execute();
    }
}
