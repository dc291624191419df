/*
 * Wraps a socket in an SslStream and runs the TLS 1.2 handshake, sends and receives as reusable
 * operation objects whose completions go through a shared completion queue. Init must run first:
 * it builds the network and SSL streams and starts the handshake, choosing server mode when the
 * options carry a server certificate. Each Begin callback turns any exception into an error field
 * and pushes the operation onto the completion queue; Complete then fires the parent's init, send
 * or receive callback. Send and Receive start I/O on the caller's thread, while the Async forms
 * queue a start operation so that the Begin call itself is made from Complete.
 */
using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

namespace SelveRel.Net.Core
{
    // Provides seperate events for SSL transport
    internal sealed class SecureSocketWrapper : SocketWrapper
    {
        #region Fields

        /// <summary>
        /// The five operation objects are built once and reused for every call, so each keeps state
        /// such as _error and byte counts between runs; starting a second operation of the same
        /// kind before the first completes would overwrite that state.
        /// </summary>
        private readonly InitOperation _initOp;
        private readonly SocketIOOperation _sendOp;
        private readonly SocketIOOperation _receiveOp;
        private readonly StartIOOperation _startSendOp;
        private readonly StartIOOperation _startReceiveOp;
        /// <summary>
        /// Held by value, so Init writes ServerAddress into this copy and not into the caller's
        /// struct.
        /// </summary>
        private Options _options;
        private NetworkStream _networkStream;
        /// <summary>
        /// Both streams are created by Init and stay null until then, so Send, Receive and their
        /// async forms need Init to have run first.
        /// </summary>
        private SslStream _sslStream;

        #endregion

        #region Constructors

        public SecureSocketWrapper(
            ICompletionQueue completionQueue,
            Options options)
        {
            // Must be assigned before the operations below are built, because OperationBase copies
            // parent._completionQueue in its constructor; reordering would give them an empty
            // queue reference.
            _completionQueue = completionQueue;
            _options = options;

            // Server mode is fixed here by whether a server certificate was supplied; the
            // client-mode Options constructor leaves it null.
            _initOp = new InitOperation(this, options.ServerCertificate != null);
            _sendOp = new SendOperation(this);
            _receiveOp = new ReceiveOperation(this);
            _startSendOp = new StartIOOperation(this, _sendOp);
            _startReceiveOp = new StartIOOperation(this, _receiveOp);
        }

        #endregion

        public sealed override void Init(Socket socket, string serverAddress)
        {
            // Stored before the handshake starts because client mode passes it to
            // BeginAuthenticateAsClient as the target host.
            _options.ServerAddress = serverAddress;
            _initOp.Execute(socket);
        }

        #region Overrides

        #region Send

        public sealed override void Send(ArraySegment<byte> segment)
        {
            // Begins the write at once on the caller's thread; the result still arrives through
            // the completion queue and OnSendComplete.
            _sendOp.Execute(segment.Array, segment.Offset, segment.Count);
        }

        public sealed override void SendAsync(ArraySegment<byte> segment)
        {
            // Returns after queuing; BeginWrite is issued later, when the queued start operation's
            // Complete is called.
            _startSendOp.Execute(segment.Array, segment.Offset, segment.Count);
        }

        #endregion

        #region Receive

        public sealed override void Receive(byte[] buffer)
        {
            // The whole buffer is offered; EndRead may fill fewer bytes, and the real count is
            // reported through OnReceiveComplete.
            _receiveOp.Execute(buffer, 0, buffer.Length);
        }

        public sealed override void ReceiveAsync(byte[] buffer)
        {
            _startReceiveOp.Execute(buffer, 0, buffer.Length);
        }

        #endregion

        #region Misc

        public sealed override void Close()
        {
            // The SslStream was created with leaveInnerStreamOpen set, so closing it leaves the
            // NetworkStream open; each layer is closed separately from the top down and nulled, so
            // a repeated Close skips it.
            if (_sslStream != null)
            {
                _sslStream.Close();
                _sslStream = null;
            }

            if (_networkStream != null)
            {
                _networkStream.Close();
                _networkStream = null;
            }

            if (_socket != null)
            {
                // The NetworkStream was built with the one-argument constructor, which does not
                // own the socket, so the socket needs its own Close.
                _socket.Close();
                _socket = null;
            }
        }

        public sealed override void Dispose()
        {
            // Unlike Close, this clears no fields; after Close the fields are null and are
            // skipped.
            _sslStream?.Dispose();
            _networkStream?.Dispose();
            _socket?.Dispose();
        }

        #endregion

        #endregion

        #region Helper Types

        #region OperstionBase

        // Base of all internal operations
        private abstract class OperationBase : Operation
        {
            #region Fields

            protected readonly SecureSocketWrapper _parent;

            #endregion

            #region Constructors

            public OperationBase(SecureSocketWrapper parent)
            {
                _parent = parent;
                // Every operation pushes itself onto this shared queue when it finishes.
                completionQueue_ = parent._completionQueue;
            }

            #endregion
        }

        #endregion

        #region AsyncOperationBase

        private abstract class AsyncOperationBase :
            OperationBase
        {
            #region Constructors

            protected AsyncOperationBase(SecureSocketWrapper parent) :
                base(parent) { }

            #endregion

            #region Fields

            protected Exception _error;

            #endregion

            #region Methods

            /// <summary>
            /// Passed as the callback to every Begin call, so it runs on whatever thread completes
            /// the I/O. ObjectDisposedException, thrown when Close disposed the stream during the
            /// operation, becomes AbortException, and IOException becomes CommunicationException
            /// carrying only the message.
            /// </summary>
            protected void OnCompleteInternal(IAsyncResult result)
            {
                try
                {
                    EndAsyncOperation(result);
                }
                catch (ObjectDisposedException)
                {
                    _error = new AbortException("Operation aborted");
                }
                catch (IOException e)
                {
                    _error = new CommunicationException(e.Message);
                }
                catch (Exception e)
                {
                    _error = e;
                }

                // Access to the operations should be serialized as all seen in the completion queue or through the binded ResponseExecutor
                // Even the dispose of the operation should be stored in the completion queue
                completionQueue_.PushOperation(this);
            }

            #endregion

            #region Abstract Methods

            protected abstract void EndAsyncOperation(IAsyncResult result);

            #endregion
        }

        #endregion

        #region InitOperation

        // Perform initialization of the SslStream
        private sealed class InitOperation :
            AsyncOperationBase
        {
            #region Constructors

            public InitOperation(
                SecureSocketWrapper parent,
                bool serverMode) :
                base(parent)
            {
                _serverMode = serverMode;
            }

            #endregion

            #region Overrides

            public void Execute(Socket socket)
            {
                _parent._socket = socket;
                _parent._networkStream = new NetworkStream(socket);
                if (_serverMode)
                {
                    _parent._sslStream = new SslStream(_parent._networkStream, true, ValidateCertificateAsServer);
                    // Server handshake: client certificates are not required and revocation is not
                    // checked; peer certificates go to ValidateCertificateAsServer.
                    _parent._sslStream.BeginAuthenticateAsServer(_parent._options.ServerCertificate, false, EnabledSslProtocols, false, OnCompleteInternal, null);
                }
                else
                {
                    // By default client should use it's own policy to validate server certificate
                    _parent._sslStream = new SslStream(_parent._networkStream, true, (_parent._options.ValidateClientCertificate ?? new ClientCertificateValidation(ValidateCertificateAsClient)).Invoke);
                    // Client handshake: a caller-supplied ValidateClientCertificate replaces
                    // ValidateCertificateAsClient entirely. No client certificates are offered and
                    // revocation is not checked.
                    _parent._sslStream.BeginAuthenticateAsClient(_parent._options.ServerAddress, null, EnabledSslProtocols, false, OnCompleteInternal, null);
                }
            }

            public sealed override void Complete()
            {
                // _error is null after a good handshake, so the init callback receives either null
                // or the failure.
                _parent.OnInitComplete?.Invoke(_error);
            }

            #endregion

            #region Helpers

            protected sealed override void EndAsyncOperation(IAsyncResult result)
            {
                SslStream stream = _parent._sslStream;

                if (_serverMode)
                {
                    stream.EndAuthenticateAsServer(result);
                }
                else
                {
                    stream.EndAuthenticateAsClient(result);
                }

                // Protect against communication over unencrypted and unsigned channels
                if (!stream.IsEncrypted)
                {
                    // Even after a handshake that raised no error, the connection is rejected
                    // unless it is both encrypted and signed; the error goes out through Complete
                    // and the stream is left open.
                    _error = new AuthenticationException("Connection is not encrypted");
                    return;
                }

                if (!stream.IsSigned)
                {
                    _error = new AuthenticationException("Connection is not signed");
                    return;
                }

                // Cleared on success because the same object keeps _error between uses.
                _error = null;
            }

            // Custom certificate validation(server side)
            private static bool ValidateCertificateAsServer(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
            {
                // Accepts a client that sent no certificate as well as one with no policy errors;
                // any other error, or combined flags, fails the handshake.
                return errors == SslPolicyErrors.RemoteCertificateNotAvailable || errors == SslPolicyErrors.None;
            }

            // Custom certificate validation(client side)
            private bool ValidateCertificateAsClient(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
            {
                // ServerCertificateName holds a comma-separated list of accepted subjects; when it
                // is null or empty, only a certificate with no policy errors passes.
                string acceptedNames = _parent._options.ServerCertificateName;
                if (string.IsNullOrEmpty(acceptedNames))
                {
                    return sslPolicyErrors == SslPolicyErrors.None;
                }

                // A name mismatch alone is tolerated because the subject list below replaces the
                // host-name check; chain errors, a missing certificate, or a mismatch combined
                // with another flag still fail.
                if (sslPolicyErrors != SslPolicyErrors.RemoteCertificateNameMismatch && sslPolicyErrors != SslPolicyErrors.None)
                {
                    return false;
                }

                // Each entry must equal the certificate's full Subject string exactly and
                // case-sensitively; spaces after commas stay part of an entry.
                string[] names = acceptedNames.Split(new char[] { ','});
                int i;
                for (i = 0; i < names.Length; i++)
                {
                    if (names[i].Equals(certificate.Subject))
                    {
                        break;
                    }
                }

                // i reaches names.Length only when no entry matched.
                if (i == names.Length)
                {
                    return false;
                }

                return true;
            }

            #endregion

            #region Fields

            private readonly bool _serverMode;

            #endregion
        }

        #endregion

        #region SocketIOOperation

        // 'BeginSend' and 'BeginReceive' operations
        private abstract class SocketIOOperation :
            AsyncOperationBase
        {
            #region Constructors

            protected SocketIOOperation(SecureSocketWrapper parent) :
                base(parent) { }

            #endregion

            #region Overrides

            public sealed override void Complete()
            {
                // On failure the callback gets a count of 0 whatever _bytesTransferred holds.
                Exception error = _error;
                Action<Exception, int> onComplete = OnComplete;
                if (onComplete != null)
                {
                    if (error == null)
                    {
                        // For a receive, a count of 0 from EndRead is reported as a success with 0
                        // bytes.
                        onComplete(null, _bytesTransferred);
                    }
                    else
                    {
                        onComplete(error, 0);
                    }
                }
            }

            #endregion

            #region Abstract Methods

            public abstract void Execute(byte[] buffer, int offset, int cnt);

            #endregion

            #region Properties

            protected abstract Action<Exception, int> OnComplete { get; }

            #endregion

            #region Fields

            /// <summary>
            /// Set by SendOperation before the write starts and by ReceiveOperation after the read
            /// ends.
            /// </summary>
            protected int _bytesTransferred;

            #endregion
        }

        #endregion

        #region SendOperation

        private sealed class SendOperation : SocketIOOperation
        {
            #region Constructors

            public SendOperation(SecureSocketWrapper parent) :
                base(parent) { }

            #endregion

            #region Overrides

            public sealed override void Execute(byte[] buffer, int offset, int cnt)
            {
                // EndWrite returns no count, so the requested count is recorded up front and
                // reported in full on success.
                _bytesTransferred = cnt;
                _parent._sslStream.BeginWrite(buffer, offset, cnt, OnCompleteInternal, null);
            }

            #endregion

            #region Overrides

            protected sealed override void EndAsyncOperation(IAsyncResult result)
            {
                _parent._sslStream.EndWrite(result);
                _error = null;
            }

            #endregion

            #region Properties

            protected sealed override Action<Exception, int> OnComplete
            {
                get { return _parent.OnSendComplete; }
            }

            #endregion
        }

        #endregion

        #region ReceiveOperation

        private sealed class ReceiveOperation : SocketIOOperation
        {
            #region Constructors

            public ReceiveOperation(SecureSocketWrapper parent) :
                base(parent) { }

            #endregion

            #region Overrides

            public sealed override void Execute(byte[] buffer, int offset, int cnt)
            {
                // The byte count is taken from EndRead in EndAsyncOperation.
                _parent._sslStream.BeginRead(buffer, offset, cnt, OnCompleteInternal, null);
            }

            #endregion

            #region Overrides

            protected sealed override void EndAsyncOperation(IAsyncResult result)
            {
                _bytesTransferred = _parent._sslStream.EndRead(result);
                _error = null;
            }

            #endregion

            #region Properties

            protected sealed override Action<Exception, int> OnComplete
            {
                get { return _parent.OnReceiveComplete; }
            }

            #endregion
        }

        #endregion

        #region StartIOOperation

        // 'BeginSend' and 'BeginReceive'
        // The action will be executed imediatelly at the place where it is completed
        // As a result the overhead will be minimal
        // Execute method should be called on the control thread
        private sealed class StartIOOperation :
            OperationBase
        {
            #region Constructors

            public StartIOOperation(
                SecureSocketWrapper parent,
                SocketIOOperation operation) :
                base(parent)
            {
                _targetOperation = operation;
            }

            #endregion

            #region Overrides

            /// <summary>
            /// Only stores the arguments and queues itself; a second call before Complete replaces
            /// them, and the earlier request is lost.
            /// </summary>
            public void Execute(byte[] buffer, int offset, int cnt)
            {
                // Control thread
                _buffer = buffer;
                _offset = offset;
                _cnt = cnt;
                completionQueue_.PushOperation(this);
            }

            public sealed override void Complete()
            {
                // Issues the real Begin call from Complete; the wrapped operation then reports
                // through the completion queue a second time.
                _targetOperation?.Execute(_buffer, _offset, _cnt);
            }

            #endregion

            #region Fields

            private readonly SocketIOOperation _targetOperation;
            private byte[] _buffer;
            private int _offset;
            private int _cnt;

            #endregion
        }

        #endregion

        #region Options

        public struct Options
        {
            #region Constructors

            // BeginConnect (client mode)
            public Options(ClientCertificateValidation validateClientCertificate, string serverCertificateName = "CN=*.tradeserver.example", string serverAddress = null)
            {
                ValidateClientCertificate = validateClientCertificate;
                ServerCertificateName = serverCertificateName;
                ServerAddress = serverAddress;
                // A null ServerCertificate is what makes the wrapper act as a TLS client.
                ServerCertificate = null;
            }

            // BeginAccept (server mode)
            public Options(X509Certificate2 serverCertificate)
            {
                // A non-null certificate here selects server mode; ServerCertificateName and
                // ValidateClientCertificate are only read in client mode.
                ServerCertificate = serverCertificate;
                ValidateClientCertificate = null;
                ServerCertificateName = "CN=*.tradeserver.example";
                ServerAddress = null;
            }

            #endregion

            #region Fields

            public ClientCertificateValidation ValidateClientCertificate;
            public string ServerCertificateName;
            public string ServerAddress;
            public X509Certificate2 ServerCertificate;

            #endregion
        }

        #endregion

        #region Constants

        /// <summary>
        /// Only TLS 1.2 is offered in both roles, so a peer that cannot negotiate it fails the
        /// handshake.
        /// </summary>
        public const SslProtocols EnabledSslProtocols = SslProtocols.Tls12;

        #endregion

        #endregion
    }
}
