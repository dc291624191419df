/*
 * Base for asynchronous sends: Execute writes size bytes of Data starting at offset, and
 * OnComplete receives the exception, or null, along with the byte count.
 */
using System;

namespace SelveRel.Net.Core
{
    internal abstract class SendOperation : Operation
    {
        public delegate void OnCompleteDelegate(SendOperation operation, Exception exception, int size);

        protected OnCompleteDelegate onComplete_;

        public SendOperation()
        {
            onComplete_ = null;
        }

        public OnCompleteDelegate OnComplete
        {
            get => onComplete_;
            set => onComplete_ = value;
        }

        public abstract byte[] Data { get; set; }

        public abstract void Execute(int offset, int size);
    }
}
