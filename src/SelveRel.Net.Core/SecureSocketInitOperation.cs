/*
 * Runs the server side of the TLS handshake for an accepted SecureSocketConnection. Execute starts
 * the handshake asynchronously, the callback records the outcome and queues the operation, and
 * Complete, called by the queue, hands the result to OnComplete. SecureSocketConnection and
 * CompletionQueue must be set before Execute.
 */
using System;
using System.IO;
using System.Net.Security;
using System.Security.Authentication;

namespace SelveRel.Net.Core
{
    internal class SecureSocketInitOperation : InitOperation
    {
        private AsyncCallback onCompleteInternal_;
        private SecureSocketConnection connection_;
        private Exception exception_;

        public SecureSocketInitOperation()
        {
            // The callback delegate is built once and reused by every Execute.
            onCompleteInternal_ = OnCompleteInternal;
            connection_ = null;
        }

        public SecureSocketConnection SecureSocketConnection
        {
            get => connection_;
            set => connection_ = value;
        }

        public override void Execute()
        {
            // Presents the configured server certificate, requires no client certificate, allows
            // only TLS 1.2 and checks revocation.
            connection_.sslStream_.BeginAuthenticateAsServer(connection_.options_.ServerCertificate, false, SslProtocols.Tls12, true,
                onCompleteInternal_, null);
        }

        public override void Complete()
        {
            onComplete_?.Invoke(this, exception_);
        }

        private void OnCompleteInternal(IAsyncResult asyncResult)
        {
            try
            {
                connection_.sslStream_.EndAuthenticateAsServer(asyncResult);

                if (!connection_.sslStream_.IsEncrypted)
                {
                    throw new AuthenticationException("Connection is unencrypted");
                }

                if (!connection_.sslStream_.IsSigned)
                {
                    throw new AuthenticationException("Connection is unsigned");
                }

                // The connection is marked usable only after encryption and signing are confirmed.
                connection_.connectState_ = SecureSocketConnection.ConnectState.SslConnected;

                exception_ = null;
            }
            catch (ObjectDisposedException)
            {
                // A disposed stream means the connection was closed while the handshake was
                // pending, so this is reported as an abort; I/O errors become
                // CommunicationException, and other exceptions pass through unchanged.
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
