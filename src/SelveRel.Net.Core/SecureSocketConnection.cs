/*
 * TCP connection wrapped in TLS 1.2 through SslStream, for both client and server roles. A client
 * calls Connect, which may go through a SOCKS proxy, then polls WaitConnected until the TCP
 * connect and client handshake finish; connectState_ tracks that progress. A server calls Listen,
 * WaitToAccept and Accept, and each accepted connection is left in the TcpConnected state for
 * SecureSocketInitOperation to run the server handshake. Send and Receive go through the SslStream
 * on a blocking socket, using Socket.Select for readiness, and socket and I/O errors surface as
 * CommunicationException.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

namespace SelveRel.Net.Core
{
    /// <summary>
    /// Settings shared by client and server connections; Accept copies them into each accepted
    /// connection.
    /// </summary>
    internal struct SecureSocketConnectionOptions
    {
        public int Port;
        public string ServerCertificateName;
        public string ServerAddress;
        public X509Certificate2 ServerCertificate;
        public int ListenQueueSize;
        public ClientCertificateValidation ValidateClientCertificate;
        public ProxyType ProxyType;
        public IPAddress ProxyAddress;
        public int ProxyPort;
        public string Username;
        public string Password;

        public SecureSocketConnectionOptions(int port, ClientCertificateValidation validateClientCertificate,
            ProxyType proxyType = ProxyType.None, IPAddress proxyAddress = null, int proxyPort = 0, string username = null,
            string password = null)
        {
            Port = port;
            // May list several accepted subjects separated by commas; empty or null turns off
            // subject checking in ValidateCertificateAsClient.
            ServerCertificateName = "CN=*.trading-server.example";
            // Passed as the target host name to the client handshake.
            ServerAddress = "";
            ServerCertificate = null;
            // Backlog given to Socket.Listen.
            ListenQueueSize = 100;

            ValidateClientCertificate = validateClientCertificate;

            ProxyType = proxyType;
            ProxyAddress = proxyAddress;
            ProxyPort = proxyPort;
            Username = username;
            Password = password;
        }
    }

    internal class SecureSocketConnection : Connection
    {
        /// <summary>
        /// None: no TCP connection yet. TcpConnected: TCP is up and the TLS handshake is pending.
        /// SslConnected: the handshake is done and checked.
        /// </summary>
        internal enum ConnectState
        {
            None,
            TcpConnected,
            SslConnected
        }

        internal SecureSocketConnectionOptions options_;
        internal NetworkStream networkStream_;
        internal SslStream sslStream_;
        internal SecureSocketConnection.ConnectState connectState_;

        /// <summary>
        /// Pending client handshake begun in ConnectDirect or WaitConnected and finished by
        /// WaitConnected; set to null once it ends.
        /// </summary>
        private IAsyncResult authenticateAsClientAsyncResult_;

        public SecureSocketConnection(SecureSocketConnectionOptions options)
        {
            options_ = options;
        }

        /// <summary>
        /// Wraps a socket returned by Accept. The NetworkStream does not own the socket and the
        /// SslStream leaves the NetworkStream open, so Close has to close each layer itself; if the
        /// SslStream cannot be built, the NetworkStream is closed and the error rethrown.
        /// </summary>
        private SecureSocketConnection(SecureSocketConnectionOptions options, Socket socket)
        : this(options)
        {
            socket_ = socket;

            networkStream_ = new NetworkStream(socket_, false);

            try
            {
                sslStream_ = new SslStream(networkStream_, true, ValidateCertificateAsServer);
            }
            catch
            {
                networkStream_.Close();

                throw;
            }

            connectState_ = ConnectState.TcpConnected;
        }

        /// <summary>
        /// Reuses the current socket when its address family matches, and otherwise closes it and
        /// makes a new TCP socket. Direct connections are non-blocking so Connect can return at
        /// once; a proxy exchange uses a blocking socket, and Connect switches it to non-blocking
        /// afterwards. NoDelay turns off Nagle batching.
        /// </summary>
        protected override void EnsureSocket(AddressFamily addressFamily)
        {
            var invalidSocket = socket_ == null;

            if (!invalidSocket && socket_.AddressFamily != addressFamily)
            {
                socket_.Close();

                invalidSocket = true;
            }

            if (invalidSocket)
            {
                socket_ = new Socket(addressFamily, SocketType.Stream, ProtocolType.Tcp);

                if (options_.ProxyType == ProxyType.None)
                {
                    socket_.Blocking = false;
                }
                else
                {
                    socket_.Blocking = true;
                }

                socket_.NoDelay = true;
            }
        }

        public override IPEndPoint LocalEndPoint => (IPEndPoint)socket_.LocalEndPoint;

        public override IPEndPoint RemoteEndPoint => (IPEndPoint)socket_.RemoteEndPoint;

        /// <summary>
        /// With a SOCKS proxy the socket is created for the proxy's address family rather than the
        /// target's. The helper's result is passed on; ConnectDirect returns false while the
        /// connect or handshake is still pending, and WaitConnected then finishes the work.
        /// </summary>
        public override bool Connect(IPAddress address, int port)
        {
            bool res;
            switch (options_.ProxyType)
            {
                case ProxyType.Socks4:
                    EnsureSocket(options_.ProxyAddress.AddressFamily);
                    res = ConnectProxySocks4(socket_, address, port, options_.ProxyAddress, options_.ProxyPort, options_.Username);
                    break;
                case ProxyType.Socks5:
                    EnsureSocket(options_.ProxyAddress.AddressFamily);
                    res = ConnectProxySocks5(socket_, address, port, options_.ProxyAddress, options_.ProxyPort, options_.Username, options_.Password);
                    break;
                default:
                    EnsureSocket(address.AddressFamily);
                    res = ConnectDirect(address, port);
                    break;
            }
            if (options_.ProxyType != ProxyType.None)
            {
                socket_.Blocking = false;
            }
            return res;
        }

        /// <summary>
        /// Starts a direct connect. On a non-blocking socket Connect usually throws WouldBlock,
        /// which returns false with connectState_ at None, so WaitConnected waits for writability.
        /// If the connect completes at once, the socket turns blocking, both streams are built and
        /// the TLS 1.2 client handshake is started without revocation checks; false is still
        /// returned because the handshake has not finished.
        /// </summary>
        protected override bool ConnectDirect(IPAddress address, int port)
        {
            try
            {
                connectState_ = ConnectState.None;

                socket_.Connect(address, port);

                try
                {
                    connectState_ = ConnectState.TcpConnected;

                    socket_.Blocking = true;

                    networkStream_ = new NetworkStream(socket_, false);

                    try
                    {
                        // A caller-supplied validation delegate replaces the default subject
                        // check.
                        if (options_.ValidateClientCertificate == null)
                        {
                            sslStream_ = new SslStream(networkStream_, true, ValidateCertificateAsClient);
                        }
                        else
                        {
                            sslStream_ = new SslStream(networkStream_, true, new RemoteCertificateValidationCallback(options_.ValidateClientCertificate));
                        }

                        try
                        {
                            authenticateAsClientAsyncResult_ = sslStream_.BeginAuthenticateAsClient(options_.ServerAddress, null, SslProtocols.Tls12, false, null, null);

                            return false;
                        }
                        catch
                        {
                            sslStream_.Close();

                            throw;
                        }
                    }
                    catch
                    {
                        networkStream_.Close();

                        throw;
                    }
                }
                catch
                {
                    // Each nested catch closes only what its own try created and rethrows, so a
                    // failure at any step unwinds the stream layers and then the socket, leaving
                    // socket_ null for EnsureSocket to rebuild.
                    socket_.Close();
                    socket_ = null;

                    throw;
                }
            }
            catch (SocketException e)
            {
                // WouldBlock from the initial connect is not an error; the socket is not closed,
                // and the connect continues in the background.
                if (e.SocketErrorCode == SocketError.WouldBlock)
                {
                    return false;
                }

                throw new CommunicationException(e.Message);
            }
            catch (System.IO.IOException exception)
            {
                throw new CommunicationException(exception.Message);
            }
        }

        /// <summary>
        /// Moves the connect forward one stage per call and returns true only once connectState_ is
        /// SslConnected, so callers poll it. timeout is in milliseconds: Select takes microseconds,
        /// hence 1000 * timeout, so 50 waits up to 50000 µs, while WaitOne takes milliseconds
        /// directly.
        /// </summary>
        public override bool WaitConnected(int timeout)
        {
            try
            {
                if (connectState_ == ConnectState.None)
                {
                    connectWriteList_.Clear();
                    connectWriteList_.Add(socket_);

                    connectErrorList_.Clear();
                    connectErrorList_.Add(socket_);

                    // A connecting socket appears as writable once it is connected, and in the
                    // error list if the connect failed.
                    Socket.Select(null, connectWriteList_, connectErrorList_, 1000 * timeout);

                    if (connectErrorList_.Count == 1)
                    {
                        throw new CommunicationException("Socket connect error");
                    }

                    // After TCP completes, this call only starts the handshake and returns false;
                    // the next call waits on it.
                    if (connectWriteList_.Count == 1)
                    {
                        try
                        {
                            connectState_ = ConnectState.TcpConnected;

                            socket_.Blocking = true;

                            networkStream_ = new NetworkStream(socket_, false);

                            try
                            {
                                if (options_.ValidateClientCertificate == null)
                                {
                                    sslStream_ = new SslStream(networkStream_, true, ValidateCertificateAsClient);
                                }
                                else
                                {
                                    sslStream_ = new SslStream(networkStream_, true, new RemoteCertificateValidationCallback(options_.ValidateClientCertificate));
                                }

                                try
                                {
                                    authenticateAsClientAsyncResult_ = sslStream_.BeginAuthenticateAsClient(options_.ServerAddress, null, SslProtocols.Tls12, false, null, null);
                                }
                                catch
                                {
                                    sslStream_.Close();

                                    throw;
                                }
                            }
                            catch
                            {
                                networkStream_.Close();

                                throw;
                            }
                        }
                        catch
                        {
                            socket_.Close();
                            socket_ = null;

                            throw;
                        }
                    }
                }
                else if (connectState_ == ConnectState.TcpConnected)
                {
                    // If the handshake is still running after timeout, false is returned and the
                    // handle is kept for the next call.
                    if (authenticateAsClientAsyncResult_.AsyncWaitHandle.WaitOne(timeout))
                    {
                        try
                        {
                            sslStream_.EndAuthenticateAsClient(authenticateAsClientAsyncResult_);
                            authenticateAsClientAsyncResult_ = null;

                            // A completed handshake must also be encrypted and signed; otherwise
                            // it fails like any other handshake error.
                            if (!sslStream_.IsEncrypted)
                            {
                                throw new AuthenticationException("Connection is unencrypted");
                            }

                            if (!sslStream_.IsSigned)
                            {
                                throw new AuthenticationException("Connection is unsigned");
                            }

                            connectState_ = ConnectState.SslConnected;
                            return true;
                        }
                        catch
                        {
                            // Any handshake failure tears down both streams and the socket, so a
                            // new Connect is needed to try again.
                            authenticateAsClientAsyncResult_ = null;

                            sslStream_.Close();
                            networkStream_.Close();
                            socket_.Close();
                            socket_ = null;

                            throw;
                        }
                    }
                }
                else if (connectState_ == ConnectState.SslConnected)
                {
                    return true;
                }

                return false;
            }
            catch (SocketException exception)
            {
                throw new CommunicationException(exception.Message);
            }
            catch (System.IO.IOException exception)
            {
                throw new CommunicationException(exception.Message);
            }
        }

        /// <summary>
        /// Binds an IPv6 socket to all addresses on port; clearing IPv6Only makes it dual-mode, so
        /// IPv4 clients are accepted too.
        /// </summary>
        public override void Listen(int port)
        {
            try
            {
                EnsureSocket(AddressFamily.InterNetworkV6);

                socket_.SetSocketOption(SocketOptionLevel.IPv6, SocketOptionName.IPv6Only, false);
                socket_.Bind(new IPEndPoint(IPAddress.IPv6Any, port));
                socket_.Listen(options_.ListenQueueSize);
            }
            catch (SocketException exception)
            {
                throw new CommunicationException(exception.Message);
            }
        }

        /// <summary>
        /// Returns false with a null connection when no client is waiting on a non-blocking
        /// listener. The accepted socket is made blocking for stream I/O and wrapped in the
        /// TcpConnected state; if wrapping fails, it is closed and the error rethrown, with socket
        /// and I/O errors turned into CommunicationException.
        /// </summary>
        public override bool Accept(out Connection connection)
        {
            try
            {
                var accepted = socket_.Accept();

                try
                {
                    accepted.Blocking = true;

                    SecureSocketConnection connectionAccepted = new SecureSocketConnection(options_, accepted);

                    connection = connectionAccepted;

                    return true;
                }
                catch
                {
                    accepted.Close();

                    throw;
                }
            }
            catch (SocketException e)
            {
                if (e.SocketErrorCode == SocketError.WouldBlock)
                {
                    connection = null;
                    return false;
                }
                throw new CommunicationException(e.Message);
            }
            catch (System.IO.IOException exception)
            {
                throw new CommunicationException(exception.Message);
            }
        }

        /// <summary>
        /// A listening socket reports readable when a connection is waiting to be accepted; timeout
        /// is in milliseconds.
        /// </summary>
        public override bool WaitToAccept(int timeout)
        {
            try
            {
                acceptReadList_.Clear();
                acceptReadList_.Add(socket_);

                Socket.Select(acceptReadList_, null, null, 1000 * timeout);

                if (acceptReadList_.Count == 1)
                {
                    return true;
                }

                return false;
            }
            catch (SocketException exception)
            {
                throw new CommunicationException(exception.Message);
            }
        }

        /// <summary>
        /// Returns -1 when the socket is not writable right now; otherwise it writes all size bytes
        /// through the SslStream and returns size, so a partial count is never reported.
        /// </summary>
        public override int Send(byte[] buffer, int offset, int size)
        {
            try
            {
                if (!WaitToSend(0))
                {
                    return -1;
                }

                sslStream_.Write(buffer, offset, size);

                return size;
            }
            catch (System.IO.IOException exception)
            {
                throw new CommunicationException(exception.Message);
            }
        }

        public override bool WaitToSend(int timeout)
        {
            try
            {
                sendWriteList_.Clear();
                sendWriteList_.Add(socket_);

                Socket.Select(null, sendWriteList_, null, 1000 * timeout);

                if (sendWriteList_.Count == 1)
                {
                    return true;
                }

                return false;
            }
            catch (SocketException exception)
            {
                throw new CommunicationException(exception.Message);
            }
        }

        /// <summary>
        /// A zero-byte read is told apart by polling readability: -1 when the socket is not
        /// readable now, 0 when it is.
        /// </summary>
        public override int Receive(byte[] buffer, int offset, int size)
        {
            try
            {
                var read = sslStream_.Read(buffer, offset, size);

                if (read == 0)
                {
                    if (!WaitToReceive(0))
                    {
                        return -1;
                    }

                    return 0;
                }

                return read;
            }
            catch (System.IO.IOException exception)
            {
                throw new CommunicationException(exception.Message);
            }
        }

        public override bool WaitToReceive(int timeout)
        {
            try
            {
                receiveReadList_.Clear();
                receiveReadList_.Add(socket_);

                Socket.Select(receiveReadList_, null, null, 1000 * timeout);

                if (receiveReadList_.Count == 1)
                {
                    return true;
                }

                return false;
            }
            catch (SocketException exception)
            {
                throw new CommunicationException(exception.Message);
            }
        }

        /// <summary>
        /// Closes the SslStream, then the NetworkStream, then calls base.Close; neither stream owns
        /// the layer below it, so each one is closed here.
        /// </summary>
        public override void Close()
        {
            if (sslStream_ != null)
            {
                sslStream_.Close();
            }

            if (networkStream_ != null)
            {
                networkStream_.Close();
            }

            base.Close();
        }

        /// <summary>
        /// Default client-side check. Any policy error other than a name mismatch rejects the
        /// certificate; a mismatch is let through because the subject is then compared with
        /// ServerCertificateName instead.
        /// </summary>
        private bool ValidateCertificateAsClient(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (string.IsNullOrEmpty(options_.ServerCertificateName))
            {
                return true;
            }

            if (sslPolicyErrors != SslPolicyErrors.RemoteCertificateNameMismatch &&
                sslPolicyErrors != SslPolicyErrors.None)
            {
                return false;
            }

            // Matching is exact and case-sensitive against the whole Subject, and entries are not
            // trimmed: "CN=a,CN=b" accepts "CN=a" or "CN=b", while "CN=a, CN=b" makes the second
            // entry " CN=b".
            var serverCertificateNames = options_.ServerCertificateName.Split(',');

            int i = 0;
            for (; i < serverCertificateNames.Length; i++)
            {
                if (serverCertificateNames[i].Equals(certificate.Subject))
                {
                    break;
                }
            }

            if (i == serverCertificateNames.Length)    // server certificate name not found
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The server side accepts a client that sent no certificate, or one with no policy errors;
        /// any other error rejects the handshake.
        /// </summary>
        private bool ValidateCertificateAsServer(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.RemoteCertificateNotAvailable || sslPolicyErrors == SslPolicyErrors.None;
        }
    }
}
