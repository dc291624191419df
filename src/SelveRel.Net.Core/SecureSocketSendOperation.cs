/*
 * Asynchronous write of Data through a SecureSocketConnection's SslStream, with the same Execute,
 * callback and Complete flow as the receive operation.
 */
using System;
using System.IO;

namespace SelveRel.Net.Core
{
    internal class SecureSocketSendOperation : SendOperation
    {
        private AsyncCallback onCompleteInternal_;
        private SecureSocketConnection connection_;
        private byte[] data_;
        private int size_;
        private Exception exception_;

        public SecureSocketSendOperation()
        {
            onCompleteInternal_ = OnCompleteInternal;
            connection_ = null;
            data_ = null;
        }

        public SecureSocketConnection SecureSocketConnection
        {
            get => connection_;
            set => connection_ = value;
        }

        public override byte[] Data
        {
            get => data_;
            set => data_ = value;
        }

        public override void Execute(int offset, int size)
        {
            // EndWrite gives no count, so the requested size is stored up front and reported as
            // the amount sent.
            size_ = size;

            connection_.sslStream_.BeginWrite(data_, offset, size, onCompleteInternal_, null);
        }

        public override void Complete()
        {
            onComplete_?.Invoke(this, exception_, size_);
        }

        private void OnCompleteInternal(IAsyncResult asyncResult)
        {
            try
            {
                // A write either sends all the bytes or throws, which is why size_ can be reported
                // unchanged on success.
                connection_.sslStream_.EndWrite(asyncResult);

                exception_ = null;
            }
            catch (ObjectDisposedException)
            {
                // Disposal during a pending write counts as an abort; I/O errors become
                // CommunicationException, and other exceptions are passed through.
                exception_ = new AbortException("Operation aborted");
            }
            catch (IOException exception)
            {
                exception_ = new CommunicationException(exception.Message);
            }
            catch (Exception exception)
            {
                exception_ = exception;
            }

            completionQueue_.PushOperation(this);
        }
    }
}
