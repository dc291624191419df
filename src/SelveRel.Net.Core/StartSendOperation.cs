/*
 * Defers the start of a send to the completion queue: Execute records offset and size and queues
 * this operation, and Complete then calls the wrapped send's Execute with them; a null send does
 * nothing.
 */
namespace SelveRel.Net.Core
{
    internal sealed class StartSendOperation : Operation
    {
        private readonly SendOperation _sendOperation;
        private int _offset;
        private int _size;

        public StartSendOperation(SendOperation sendOperation)
        {
            _sendOperation = sendOperation;
        }

        public void Execute(int offset, int size)
        {
            _offset = offset;
            _size = size;
            completionQueue_.PushOperation(this);
        }

        public sealed override void Complete()
        {
            if (_sendOperation != null)
            {
                _sendOperation.Execute(_offset, _size);
            }
        }
    }
}
