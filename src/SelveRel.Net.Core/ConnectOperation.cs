/*
 * Opens a TCP connection to a host name, either directly or through a SOCKS4 or SOCKS5 proxy, and
 * reports the outcome through OnCompleted. Execute starts an asynchronous DNS lookup. Its callback
 * picks an address and opens a socket to the target or the proxy. From there,
 * OnSocketAsyncCompleted and the current State route each socket completion to the next handshake
 * step. Every step runs under _stateLock and advances _state before issuing the next send or
 * receive, so the shared completion handler knows which reply it is looking at. Success or failure
 * ends by pushing the operation onto completionQueue_, and Complete hands the socket or error to
 * OnCompleted and returns the state to Idle so Execute can run again.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SelveRel.Net.Core
{
    internal class ConnectOperation : Operation
    {
        /// <summary>
        /// Position in the connect sequence. Idle is the only state Execute accepts, Connected and
        /// ConnectError are the two outcomes Complete reads, and the Socks* states tell the shared
        /// send and receive handlers which handshake message is in flight.
        /// </summary>
        private enum State
        {
            Idle,
            ResolvingDns,
            TpcConnecting,

            Connected,
            ConnectError,

            Socks4Connect,

            Socks5Method,
            Socks5Logon,
            Socks5Connect
        }

        /// <summary>
        /// View over a SOCKS4 CONNECT request: version at 0, command at 1, port at 2–3, IPv4
        /// address at 4–7 and a null-terminated user id from 8. The struct holds only the array,
        /// and every property reads or writes it at a fixed offset through BufferIO.
        /// </summary>
        internal struct Socks4Request
        {
            public byte[] Buffer { get; }

            public byte Vn
            {
                get => BufferIO.ReadByte(Buffer, 0);
                set => BufferIO.Write(Buffer, 0, value);
            }

			public byte Cd
			{
                get => BufferIO.ReadByte(Buffer, 1);
                set => BufferIO.Write(Buffer, 1, value);
            }

            public int DstPort
            {
                get => IPAddress.NetworkToHostOrder(BufferIO.ReadUInt16(Buffer, 2));
                // The value goes through a short so HostToNetworkOrder swaps 16 bits; the ushort
                // cast keeps that bit pattern, so a port such as 50000, negative as a short, still
                // keeps its 16 bits.
                set => BufferIO.Write(Buffer, 2, (ushort)IPAddress.HostToNetworkOrder((short)value));
            }

            public byte[] DstIp
			{
                // Always 4 bytes, so only IPv4 destinations fit this request.
                get => BufferIO.ReadBytes(Buffer, 4, 4);
				set => BufferIO.Write(Buffer, 4, value);
			}

            public string Username
			{
                // The length comes from the buffer size rather than from a search for the
                // terminator: a 12-byte buffer yields 12 - 8 - 1 = 3 characters.
                get => BufferIO.ReadString(Buffer, 8, Buffer.Length - 8 - 1);
                // Appends the terminator the protocol requires; CalculateSize reserves its byte.
                set => BufferIO.Write(Buffer, 8, value + '\0');
            }

            public Socks4Request(byte[] buffer)
			{
                this.Buffer = buffer;
			}

			/// <summary>
			/// Fixed 8-byte part, then the user id, then the terminator: a 3-character name gives 8
			/// + 3 + 1 = 12 bytes.
			/// </summary>
			public static int CalculateSize(int usernameLength)
			{
                return 8 + usernameLength + 1;
			}
		}

		/// <summary>
		/// View over the 8-byte SOCKS4 reply. Socks4ResponseCompleted checks only Vn and Cd; it
		/// does not read the port or the address.
		/// </summary>
		internal struct Socks4Response
		{
			public byte[] Buffer { get; }

			public byte Vn
			{
				get => BufferIO.ReadByte(Buffer, 0);
				set => BufferIO.Write(Buffer, 0, value);
			}

			public byte Cd
			{
				get => BufferIO.ReadByte(Buffer, 1);
				set => BufferIO.Write(Buffer, 1, value);
			}

			public int DstPort
			{
				get => IPAddress.NetworkToHostOrder(BufferIO.ReadUInt16(Buffer, 2));
				set => BufferIO.Write(Buffer, 2, (ushort)IPAddress.HostToNetworkOrder((short)value));
			}

			public byte[] DstIp
			{
				get => BufferIO.ReadBytes(Buffer, 4, 4);
				set => BufferIO.Write(Buffer, 4, value);
			}

			public Socks4Response(byte[] buffer)
			{
				this.Buffer = buffer;
			}

			public static int CalculateSize()
			{
				return 8;
			}
		}

		/// <summary>
		/// SOCKS5 greeting: version, method count, then one byte per offered method. MaxSize 257 is
		/// 2 + 255, the largest count one byte can hold.
		/// </summary>
		internal struct Socks5MethodRequestHeader
		{
            public const int MaxSize = 257;

            public byte[] Buffer { get; }

			public byte Ver
			{
				get => BufferIO.ReadByte(Buffer, 0);
				set => BufferIO.Write(Buffer, 0, value);
			}

			public byte MethodCnt
			{
				get => BufferIO.ReadByte(Buffer, 1);
				set => BufferIO.Write(Buffer, 1, value);
			}

            public byte this[int index]
			{
                // Method bytes start right after the two header bytes, so index 0 is offset 2.
                get => BufferIO.ReadByte(Buffer, 2 + index);
                set => BufferIO.Write(Buffer, 2 + index, value);
			}

			public Socks5MethodRequestHeader(byte[] buffer)
			{
				this.Buffer = buffer;
			}

			/// <summary>
			/// CalculateSize(1), as used here, gives 3 bytes.
			/// </summary>
			public static int CalculateSize(int methodCnt)
			{
				return 2 + methodCnt;
			}
		}

		/// <summary>
		/// The server's 2-byte method choice. Socks5MethodResponseCompleted requires version 5 and
		/// method 2.
		/// </summary>
		internal struct Socks5MethodResponseHeader
		{
			public const int MaxSize = 2;

			public byte[] Buffer { get; }

			public byte Ver
			{
				get => BufferIO.ReadByte(Buffer, 0);
				set => BufferIO.Write(Buffer, 0, value);
			}

			public byte Method
			{
				get => BufferIO.ReadByte(Buffer, 1);
				set => BufferIO.Write(Buffer, 1, value);
			}

			public Socks5MethodResponseHeader(byte[] buffer)
			{
				this.Buffer = buffer;
			}

			public static int CalculateSize()
			{
				return 2;
			}
		}

        /// <summary>
        /// Username/password sub-negotiation request as in RFC 1929: version, username length,
        /// username, password length, password. MaxSize 513 is 3 + 255 + 255, the longest pair that
        /// one-byte lengths allow.
        /// </summary>
        internal struct Socks5LogonRequestHeader
        {
            public const int MaxSize = 513;

            public byte[] Buffer { get; }

            public byte Ver
            {
                get => BufferIO.ReadByte(Buffer, 0);
                set => BufferIO.Write(Buffer, 0, value);
            }

            public string Username
            {
                get
                {
                    var size = BufferIO.ReadByte(Buffer, 1);
                    return BufferIO.ReadString(Buffer, 2, size);
                }
            }

            public string Password
            {
                get
                {
                    var ulen = BufferIO.ReadByte(Buffer, 1);
                    // The password length follows the username, so its offset depends on ulen:
                    // with a 3-character name it sits at 5, and the password starts at 6.
                    var plen = BufferIO.ReadByte(Buffer, 2 + ulen);
                    return BufferIO.ReadString(Buffer, 3 + ulen, plen);
                }
            }

            /// <summary>
            /// Unlike the other request headers, this one fills the whole buffer itself, with
            /// sub-negotiation version 1 rather than 5, so the caller sets no properties
            /// afterwards.
            /// </summary>
            public Socks5LogonRequestHeader(byte[] buffer, string username, string password)
            {
                this.Buffer = buffer;
                BufferIO.Write(buffer, 0, 1);
                BufferIO.Write(buffer, 1, username.Length);
                BufferIO.Write(buffer, 2, username);
                BufferIO.Write(buffer, 2 + username.Length, password.Length);
                BufferIO.Write(buffer, 3 + username.Length, password);
            }

            /// <summary>
            /// Example: a 3-character username and a 2-character password give 2 + 3 + 1 + 2 = 8
            /// bytes.
            /// </summary>
            public static int CalculateSize(int usernameLength, int passwordLength)
            {
                return 2 + usernameLength + 1 + passwordLength;
            }
        }

        /// <summary>
        /// Two-byte reply. Socks5LogonResponseCompleted goes on only for version 1 and status 0.
        /// </summary>
        internal struct Socks5LogonResponseHeader
        {
            public const int MaxSize = 2;

            public byte[] Buffer { get; }

            public byte Ver
            {
                get => BufferIO.ReadByte(Buffer, 0);
                set => BufferIO.Write(Buffer, 0, value);
            }

            public byte Status
            {
                get => BufferIO.ReadByte(Buffer, 1);
                set => BufferIO.Write(Buffer, 1, value);
            }

            public Socks5LogonResponseHeader(byte[] buffer)
            {
                this.Buffer = buffer;
            }

            public static int CalculateSize()
            {
                return 2;
            }
        }

		/// <summary>
		/// SOCKS5 CONNECT request: version, command, reserved, address type (1 for IPv4, 4 for
		/// IPv6), address, then the 2-byte port. MaxSize 22 matches the IPv6 form, 6 + 16.
		/// </summary>
		internal struct Socks5ConnectRequestHeader
		{
            public const int MaxSize = 22;

            public byte[] Buffer { get; }

			public byte Ver
			{
                get => BufferIO.ReadByte(Buffer, 0);
                set => BufferIO.Write(Buffer, 0, value);
			}

			public byte Cmd
			{
                get => BufferIO.ReadByte(Buffer, 1);
                set => BufferIO.Write(Buffer, 1, value);
			}

			public byte Rsv
			{
                get => BufferIO.ReadByte(Buffer, 2);
                set => BufferIO.Write(Buffer, 2, value);
			}

			public byte AddrType
			{
                get => BufferIO.ReadByte(Buffer, 3);
			}

			public byte[] DstAddr
			{
                get
                {
                    // Any address type other than 4 is read as a 4-byte IPv4 address.
                    var size = AddrType == 4 ? 16 : 4;
                    return BufferIO.ReadBytes(Buffer, 4, size);
                }
			}

			public int DstPort
			{
				get
				{
					var size = AddrType == 4 ? 16 : 4;
					return IPAddress.NetworkToHostOrder(BufferIO.ReadUInt16(Buffer, 4 + size));
				}
			}

			/// <summary>
			/// Fills only the address type, the address and the port. Ver, Cmd and Rsv are left to
			/// the caller's object initializer, which runs after this constructor. The port lands
			/// at offset 8 for IPv4 and at offset 20 for IPv6.
			/// </summary>
			public Socks5ConnectRequestHeader(byte[] buffer, bool ipv6, byte[] address, int port)
			{
                this.Buffer = buffer;
                BufferIO.Write(buffer, 3, ipv6 ? 4 : 1);
                var size = GetAddressSize(ipv6);
                BufferIO.Write(buffer, 4, address);
                BufferIO.Write(buffer, 4 + size, (ushort)IPAddress.HostToNetworkOrder((short)port));
			}

			/// <summary>
			/// 10 bytes for IPv4 and 22 for IPv6.
			/// </summary>
			public static int CalculateSize(bool ipv6)
			{
                return 6 + GetAddressSize(ipv6);
			}

            public static int GetAddressSize(bool ipv6)
			{
                return ipv6 ? 16 : 4;
			}
		}

        /// <summary>
        /// Same layout as the request, with Rep in place of Cmd. Only Ver and Rep are checked; the
        /// bound address in the reply is not read.
        /// </summary>
        internal struct Socks5ConnectResponseHeader
        {
            public const int MaxSize = 22;

            public byte[] Buffer { get; }

            public byte Ver
            {
                get => BufferIO.ReadByte(Buffer, 0);
                set => BufferIO.Write(Buffer, 0, value);
            }

            public byte Rep
            {
                get => BufferIO.ReadByte(Buffer, 1);
                set => BufferIO.Write(Buffer, 1, value);
            }

            public byte Rsv
            {
                get => BufferIO.ReadByte(Buffer, 2);
                set => BufferIO.Write(Buffer, 2, value);
            }

            public byte AddrType
            {
                get => BufferIO.ReadByte(Buffer, 3);
            }

            public byte[] DstAddr
            {
                get
                {
                    var size = AddrType == 4 ? 16 : 4;
                    return BufferIO.ReadBytes(Buffer, 4, size);
                }
            }

            public int DstPort
            {
                get
                {
                    var size = AddrType == 4 ? 16 : 4;
                    return IPAddress.NetworkToHostOrder(BufferIO.ReadUInt16(Buffer, 4 + size));
                }
            }

            public Socks5ConnectResponseHeader(byte[] buffer)
            {
                this.Buffer = buffer;
            }

            public static int CalculateSize(bool ipv6)
            {
                return 6 + GetAddressSize(ipv6);
            }

            public static int GetAddressSize(bool ipv6)
            {
                return ipv6 ? 16 : 4;
            }
		}

        /// <summary>
        /// Supplies the target port, the proxy type, the proxy endpoint and the credentials.
        /// </summary>
        private readonly SocketConnectionOptions _options;
        /// <summary>
        /// Used only for the TCP connect.
        /// </summary>
        private readonly SocketAsyncEventArgs _connectEventArgs;
        /// <summary>
        /// Used for every proxy handshake send and receive; SetBuffer swaps its buffer for each
        /// step.
        /// </summary>
        private readonly SocketAsyncEventArgs _proxyEventArgs;
        /// <summary>
        /// Signaled while the operation is Idle. Execute resets it and Complete sets it, and
        /// Dispose waits on it.
        /// </summary>
        private readonly ManualResetEvent _idleEvent;
        /// <summary>
        /// Guards _state and the fields below it. The handlers hold it around each step, and
        /// because Monitor is reentrant, nested synchronous completions can take it again.
        /// </summary>
        private readonly object _stateLock = new object();
        private State _state;
        /// <summary>
        /// The destination host's address. It is kept even when connecting through a proxy, because
        /// the SOCKS requests carry it.
        /// </summary>
        private IPAddress _resolvedAddress;
        /// <summary>
        /// Owned here until Complete hands it to OnCompleted on success or disposes it otherwise.
        /// </summary>
        private Socket _socket;
        private Exception _exception;
        private string _error;

        /// <summary>
        /// Gets the connected socket with a null exception and null text on success, or a null
        /// socket with an optional exception and an error text otherwise. It is always invoked
        /// outside _stateLock.
        /// </summary>
        public Action<Socket, Exception, string> OnCompleted { get; set; }

        /// <summary>
        /// Both event args share OnSocketAsyncCompleted, which tells operations apart by
        /// LastOperation.
        /// </summary>
        public ConnectOperation(SocketConnectionOptions options)
        {
            _options = options;
            _idleEvent = new ManualResetEvent(true);
            _connectEventArgs = new SocketAsyncEventArgs();
            _connectEventArgs.Completed += OnSocketAsyncCompleted;
            _proxyEventArgs = new SocketAsyncEventArgs();
            _proxyEventArgs.Completed += OnSocketAsyncCompleted;
        }

        /// <summary>
        /// Moves the result out under the lock and then calls OnCompleted outside it, so a callback
        /// that calls Execute again finds the operation already Idle. Nulling _socket in the
        /// Connected branch keeps the later Dispose call from closing the socket being handed out;
        /// in every other state that call closes whatever socket was opened.
        /// </summary>
        public override void Complete()
        {
            var socket = default(Socket);
            var exception = default(Exception);
            var error = default(string);
            lock (_stateLock)
            {
                var state = _state;
                if (state == State.Connected)
                {
                    socket = _socket;
                    _socket = null;
                }
                else if (state == State.ConnectError)
                {
                    exception = _exception;
                    error = _error;
                }
                else
                {
                    // Any state other than the two outcomes is reported as error text with no
                    // exception.
                    error = $"Invalid connector state: {state}";
                }

                ChangeStateUnsafe(State.Idle);
                _idleEvent.Set();

                _socket?.Dispose();
                _socket = null;
                _exception = null;
                _error = null;
            }

            OnCompleted?.Invoke(socket, exception, error);
        }

        /// <summary>
        /// Blocks until no connect is in progress, then detaches and disposes both event args. The
        /// loop rechecks _state under the lock because Execute can start a new attempt between
        /// WaitOne returning and the lock being taken.
        /// </summary>
        public void Dispose()
        {
            while (true)
            {
                _idleEvent.WaitOne();
                lock (_stateLock)
                {
                    if (_state == State.Idle)
                    {
                        _connectEventArgs.Completed -= OnSocketAsyncCompleted;
                        _connectEventArgs.Dispose();
                        _proxyEventArgs.Completed -= OnSocketAsyncCompleted;
                        _proxyEventArgs.Dispose();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Starts a connect only from Idle. A call made while an attempt is running is reported
        /// through OnCompleted with the current state, after the lock is released, instead of
        /// throwing.
        /// </summary>
        public void Execute(string address)
        {
            var busyState = default(State?);
            lock (_stateLock)
            {
                if (!TryChangeStateUnsafe(State.Idle, State.ResolvingDns))
                {
                    busyState = _state;
                }
                else
                {
                // Reset before the DNS call so that Dispose waits for this attempt to reach
                // Complete.
                _idleEvent.Reset();

                try
                {
                    Dns.BeginGetHostAddresses(address, OnGetDnsHostAddressesCompleted, null);
                }
                catch(Exception ex)
                {
                    // A synchronous failure of BeginGetHostAddresses still goes through the normal
                    // error path and the completion queue.
                    OnConnectError(ex, "Execute");
                }
                }
            }

            if (busyState != null)
                OnCompleted?.Invoke(null, null, $"Invalid connector state: {busyState}");
        }

        /// <summary>
        /// Picks the first IPv4 address, or the first IPv6 address unless the proxy is SOCKS4. If
        /// nothing matches, address keeps the last entry: for two IPv6 results with SOCKS4 the
        /// second is kept, and SendSocks4Request later rejects its 16-byte length. An empty result
        /// leaves address null.
        /// </summary>
        private void OnGetDnsHostAddressesCompleted(IAsyncResult result)
        {
            var address = default(IPAddress);
            try
            {
                var addresses = Dns.EndGetHostAddresses(result);
                foreach (var a in addresses)
                {
                    address = a;
                    if (address.AddressFamily == AddressFamily.InterNetwork
                        || (address.AddressFamily == AddressFamily.InterNetworkV6
                        && _options.ProxyType != ProxyType.Socks4))
                        break;
                }
            }
            catch(Exception ex)
            {
                OnConnectError(ex, "Failed to resolve host adress");
                return;
            }

            if (address == null)
            {
                OnConnectError("Failed to resolve host adress");
                return;
            }

            lock (_stateLock)
            {
                _resolvedAddress = address;
                // Advances only from ResolvingDns; any other state ends the attempt as an invalid
                // state.
                if (!TryChangeStateUnsafe(State.ResolvingDns, State.TpcConnecting))
                {
                    OnInvalidState();
                    return;
                }

                try
                {
                    var args = _connectEventArgs;
                    // With a proxy, the socket connects to the proxy endpoint and the resolved
                    // target address travels later inside the SOCKS request. Otherwise it connects
                    // straight to the target on _options.Port.
                    switch (_options.ProxyType)
                    {
                        case ProxyType.Socks4:
                        case ProxyType.Socks5:
                            args.RemoteEndPoint = new IPEndPoint(_options.ProxyAddress, _options.ProxyPort);
                            break;
                        default:
                            args.RemoteEndPoint = new IPEndPoint(address, _options.Port);
                            break;
                    }
                    // The socket family follows the endpoint actually dialed, so an IPv4 proxy
                    // gets an IPv4 socket even for an IPv6 target.
                    _socket = new Socket(args.RemoteEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                    // ConnectAsync returns false when it finished synchronously. In that case
                    // Completed is not raised, so the handler must be called here. Every SendAsync
                    // and ReceiveAsync below follows the same pattern.
                    if (!_socket.ConnectAsync(args))
                        OnSocketConnectCompleted(args);
                }
                catch (Exception ex)
                {
                    OnConnectError(ex.Message);
                }
            }
        }

        /// <summary>
        /// Shared Completed handler for both event args. Any socket error ends the attempt;
        /// otherwise LastOperation picks the connect, receive or send continuation.
        /// </summary>
        private void OnSocketAsyncCompleted(object sender, SocketAsyncEventArgs args)
        {
            if (args.SocketError != SocketError.Success)
            {
                OnConnectError($"Connect failed: error={args.SocketError}");
                return;
            }

            switch (args.LastOperation)
            {
                case SocketAsyncOperation.Connect:
                    OnSocketConnectCompleted(args);
                    break;
                case SocketAsyncOperation.Receive:
                    OnReceiveCompleted(args);
                    break;
                case SocketAsyncOperation.Send:
                    OnSendCompleted(args);
                    break;
            }
        }

        /// <summary>
        /// Proceeds only from TpcConnecting. With a proxy it starts the matching handshake; without
        /// one, the TCP connection itself is the result.
        /// </summary>
        private void OnSocketConnectCompleted(SocketAsyncEventArgs args)
        {
            lock (_stateLock)
            {
                try
                {
                    if (_state != State.TpcConnecting)
                    {
                        OnInvalidState();
                        return;
                    }

                    switch (_options.ProxyType)
                    {
                        case ProxyType.Socks4:
                            SendSocks4Request();
                            break;
                        case ProxyType.Socks5:
                            SendSocks5MethodRequest();
                            break;
                        default:
                            OnConnectSuccess();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    OnConnectError(ex.Message);
                }
            }
        }

        /// <summary>
        /// Callers must already hold _stateLock; no transition rule is checked.
        /// </summary>
        private void ChangeStateUnsafe(State newState)
        {
            _state = newState;
        }

        /// <summary>
        /// Compare-and-set on _state; the caller must also hold _stateLock.
        /// </summary>
        private bool TryChangeStateUnsafe(State expectedState, State newState)
        {
            if (_state == expectedState)
            {
                _state = newState;
                return true;
            }

            return false;
        }

        private void OnInvalidState()
        {
            OnConnectError($"Invalid connector state: {_state}");
        }

        private void OnConnectError(string text)
        {
            OnConnectError(null, text);
        }

        /// <summary>
        /// Takes the lock itself, so it can be called from paths that do not hold it, such as the
        /// DNS callback and the socket error branch, as well as from inside locked handlers. The
        /// exception and text are recorded before queuing so that Complete can read them.
        /// </summary>
        private void OnConnectError(Exception ex, string text)
        {
            lock (_stateLock)
            {
                ChangeStateUnsafe(State.ConnectError);
                _exception = ex;
                _error = text;
                completionQueue_.PushOperation(this);
            }
        }

        /// <summary>
        /// Unlike OnConnectError, it takes no lock and relies on every caller running inside a
        /// _stateLock section.
        /// </summary>
        private void OnConnectSuccess()
        {
            ChangeStateUnsafe(State.Connected);
            completionQueue_.PushOperation(this);
        }

        /// <summary>
        /// Dispatches on _state, which each step sets before sending, so the same completion
        /// resumes the right handshake.
        /// </summary>
        private void OnSendCompleted(SocketAsyncEventArgs args)
        {
            lock (_stateLock)
            {
                try
                {
                    switch (_state)
                    {
                        case State.Socks4Connect:
                            Socks4RequestCompleted(args);
                            break;
                        case State.Socks5Method:
                            Socks5MethodRequestCompleted(args);
                            break;
                        case State.Socks5Logon:
                            Socks5LogonRequestCompleted(args);
                            break;
                        case State.Socks5Connect:
                            Socks5ConnectRequestCompleted(args);
                            break;
                        default:
                            OnInvalidState();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    OnConnectError(ex.Message);
                }
            }
        }

        private void OnReceiveCompleted(SocketAsyncEventArgs args)
        {
            lock (_stateLock)
            {
                try
                {
                    switch (_state)
                    {
                        case State.Socks4Connect:
                            Socks4ResponseCompleted(args);
                            break;
                        case State.Socks5Method:
                            Socks5MethodResponseCompleted(args);
                            break;
                        case State.Socks5Logon:
                            Socks5LogonResponseCompleted(args);
                            break;
                        case State.Socks5Connect:
                            Socks5ConnectResponseCompleted(args);
                            break;
                        default:
                            OnInvalidState();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    OnConnectError(ex.Message);
                }
            }
        }

        /// <summary>
        /// A destination address that is not 4 bytes ends the attempt before anything is sent.
        /// </summary>
        private void SendSocks4Request()
        {
            var dstIpBytes = _resolvedAddress.GetAddressBytes();
            if (dstIpBytes.Length != 4)
            {
                OnConnectError($"Socks4: Invalid dst_ip length - {dstIpBytes.Length}");
                return;
            }
            // The address bytes are already in network order, as DSTIP expects.

            var request = new Socks4Request(new byte[Socks4Request.CalculateSize(_options.Username.Length)])
            {
                Vn = 0x04,
                Cd = 0x01,
                DstPort = _options.Port,
                DstIp = dstIpBytes,
                Username = _options.Username
            };
            // The state changes before SendAsync so that an asynchronous completion is routed to
            // Socks4RequestCompleted.
            ChangeStateUnsafe(State.Socks4Connect);

            var buffer = request.Buffer;
            var args = _proxyEventArgs;
            args.SetBuffer(buffer, 0, buffer.Length);
            if (!_socket.SendAsync(args))
                Socks4RequestCompleted(args);
        }

        /// <summary>
        /// A send that reports zero or fewer bytes ends the attempt. Otherwise the request buffer,
        /// at least 9 bytes long, is reused to receive the 8-byte reply.
        /// </summary>
        private void Socks4RequestCompleted(SocketAsyncEventArgs args)
        {
            var n = args.BytesTransferred;
            if (n <= 0)
            {
                OnConnectError($"Send Socks4 request failed: size={n}");
                return;
            }

            var buffer = args.Buffer;
            args.SetBuffer(buffer, 0, buffer.Length);
            if (!_socket.ReceiveAsync(args))
                Socks4ResponseCompleted(args);
        }

        private void Socks4ResponseCompleted(SocketAsyncEventArgs args)
        {
            var n = args.BytesTransferred;
            if (n <= 0)
            {
                OnConnectError($"Receive Socks4 response failed: size={n}");
                return;
            }

            // Expects reply version 0 and code 0x5a, which SOCKS4 defines as request granted. Any
            // other value ends the attempt with that value in the error text.
            var response = new Socks4Response(args.Buffer);
            if (response.Vn != 0x00)
            {
                OnConnectError($"Invalid Socks4 response: vn={response.Vn}");
                return;
            }

            if (response.Cd != 0x5a)
            {
                OnConnectError($"Invalid Socks4 response: cd={response.Cd}");
                return;
            }

            OnConnectSuccess();
        }

        /// <summary>
        /// One buffer, sized for the larger of the logon and connect requests, is reused for every
        /// SOCKS5 step; the 3-byte greeting and the 2-byte replies fit in it too. Example: a
        /// 3-character username and a 2-character password need 8 bytes and an IPv4 connect request
        /// needs 10, so the buffer is 10 bytes.
        /// </summary>
        private void SendSocks5MethodRequest()
        {
            var maxSize = Math.Max(Socks5LogonRequestHeader.CalculateSize(_options.Username.Length, _options.Password.Length),
                Socks5ConnectRequestHeader.CalculateSize(_resolvedAddress.AddressFamily == AddressFamily.InterNetworkV6));
            var data = new byte[maxSize];
            var size = Socks5MethodRequestHeader.CalculateSize(1);
            var request = new Socks5MethodRequestHeader(data)
            {
                Ver = 0x05,
                MethodCnt = 0x01,
            };
            // The only method offered is 0x02, username/password, so the server must answer with
            // it.
            request[0] = 0x02;
            ChangeStateUnsafe(State.Socks5Method);

            var args = _proxyEventArgs;
            // Only the first size bytes are sent; the rest of the array is room for later steps.
            args.SetBuffer(request.Buffer, 0, size);
            if (!_socket.SendAsync(args))
                Socks5MethodRequestCompleted(args);
        }

        private void Socks5MethodRequestCompleted(SocketAsyncEventArgs args)
        {
            var n = args.BytesTransferred;
            if (n <= 0)
            {
                OnConnectError($"Send Socks5 method request failed: size={n}");
                return;
            }

            var buffer = args.Buffer;
            // Receives into the whole buffer; only the first two bytes are parsed.
            args.SetBuffer(buffer, 0, buffer.Length);
            if (!_socket.ReceiveAsync(args))
                Socks5MethodResponseCompleted(args);
        }

        private void Socks5MethodResponseCompleted(SocketAsyncEventArgs args)
        {
            var n = args.BytesTransferred;
            if (n <= 0)
            {
                OnConnectError($"Receive Socks5 method response failed: size={n}");
                return;
            }

            var data = args.Buffer;
            var response = new Socks5MethodResponseHeader(data);
            if (response.Ver != 0x05)
            {
                OnConnectError($"Invalid socks5 method response: ver={response.Ver}");
                return;
            }

            if (response.Method != 0x02)
            {
                OnConnectError($"Invalid socks5 method response: method={response.Method}");
                return;
            }

            // The logon request overwrites the greeting in the same array. The state moves first
            // so that the send completion reaches Socks5LogonRequestCompleted.
            ChangeStateUnsafe(State.Socks5Logon);
            n = Socks5LogonRequestHeader.CalculateSize(_options.Username.Length, _options.Password.Length);
            var request = new Socks5LogonRequestHeader(data, _options.Username, _options.Password);
            args.SetBuffer(request.Buffer, 0, n);
            if (!_socket.SendAsync(args))
                Socks5LogonRequestCompleted(args);
        }

        private void Socks5LogonRequestCompleted(SocketAsyncEventArgs args)
        {
            var n = args.BytesTransferred;
            if (n <= 0)
            {
                OnConnectError($"Send Socks5 logon request failed: size={n}");
                return;
            }

            var buffer = args.Buffer;
            args.SetBuffer(buffer, 0, buffer.Length);
            if (!_socket.ReceiveAsync(args))
                Socks5LogonResponseCompleted(args);
        }

        private void Socks5LogonResponseCompleted(SocketAsyncEventArgs args)
        {
            var n = args.BytesTransferred;
            if (n <= 0)
            {
                OnConnectError($"Receive Socks5 logon response failed: size={n}");
                return;
            }

            var data = args.Buffer;
            var response = new Socks5LogonResponseHeader(data);
            // The sub-negotiation reply carries version 1, not 5.
            if (response.Ver != 0x01)
            {
                OnConnectError($"Invalid socks5 logon response: ver={response.Ver}");
                return;
            }

            if (response.Status != 0)
            {
                OnConnectError($"Invalid socks5 logon response: status={response.Status}");
                return;
            }

            // The connect request carries the resolved target address and _options.Port, not the
            // proxy's address and port.
            ChangeStateUnsafe(State.Socks5Connect);
            var ipv6Request = _resolvedAddress.AddressFamily == AddressFamily.InterNetworkV6;
            n = Socks5ConnectRequestHeader.CalculateSize(ipv6Request);
            var addr = _resolvedAddress.GetAddressBytes();
            var request = new Socks5ConnectRequestHeader(data, ipv6Request, addr, _options.Port)
            {
                Ver = 0x05,
                Cmd = 0x01,
                Rsv = 0x00,
            };

            args.SetBuffer(request.Buffer, 0, n);
            if (!_socket.SendAsync(args))
                Socks5ConnectRequestCompleted(args);
        }

        private void Socks5ConnectRequestCompleted(SocketAsyncEventArgs args)
        {
            var n = args.BytesTransferred;
            if (n <= 0)
            {
                OnConnectError($"Send Socks5 connect request failed: size={n}");
                return;
            }

            var buffer = args.Buffer;
            args.SetBuffer(buffer, 0, buffer.Length);
            if (!_socket.ReceiveAsync(args))
                Socks5ConnectResponseCompleted(args);
        }

        /// <summary>
        /// Version 5 with reply code 0 completes the connection. Any other code ends the attempt
        /// with the code in the error text.
        /// </summary>
        private void Socks5ConnectResponseCompleted(SocketAsyncEventArgs args)
        {
            var n = args.BytesTransferred;
            if (n <= 0)
            {
                OnConnectError($"Receive Socks5 connect response failed: size={n}");
                return;
            }

            var response = new Socks5ConnectResponseHeader(args.Buffer);
            if (response.Ver != 0x05)
            {
                OnConnectError($"Invalid socks5 connect response: ver={response.Ver}");
                return;
            }

            if (response.Rep != 0x00)
            {
                OnConnectError($"Invalid socks5 connect response: rep={response.Rep}");
                return;
            }

            OnConnectSuccess();
        }
    }
}
