/*
 * A TCP connection on a .NET Socket that works in non-blocking mode. Each call either finishes at
 * once or reports would-block, and a matching Wait* method then uses Socket.Select to wait until
 * the socket is ready. Connect goes either direct or through a SOCKS4 or SOCKS5 proxy. With a
 * proxy, the socket stays blocking during the handshake and is switched to non-blocking
 * afterwards. Listen and Accept serve the server side, and each accepted socket is wrapped in a
 * new SocketConnection that shares the listener's options. Socket errors other than would-block
 * come out as CommunicationException.
 */
using System.Net;
using System.Net.Sockets;

namespace SelveRel.Net.Core {
	internal struct SocketConnectionOptions {
		public int Port;
		public int ListenQueueSize;
		public ProxyType ProxyType;
		public IPAddress ProxyAddress;
		public int ProxyPort;
		public string Username;
		public string Password;

        /// <summary>
        /// ListenQueueSize is fixed at 100 here. The proxy fields are only read when ProxyType is
        /// not None.
        /// </summary>
        public SocketConnectionOptions(int port, ProxyType proxyType = ProxyType.None, IPAddress proxyAddress = null, int proxyPort = 0, string username = null, string password = null) {
            Port = port;
			ListenQueueSize = 100;
			ProxyType = proxyType;
			ProxyAddress = proxyAddress;
			ProxyPort = proxyPort;
			Username = username;
			Password = password;
		}
	}

	internal class SocketConnection : Connection {

		private SocketConnectionOptions options_;

		public SocketConnection( SocketConnectionOptions options ) {
			options_ = options;
		}

		private SocketConnection( SocketConnectionOptions options, Socket socket )
			: this( options ) {
			socket_ = socket;
		}

		/// <summary>
		/// An existing socket is reused while its address family matches. If the target needs
		/// another family, for example an IPv6 address on an existing IPv4 socket, the old socket
		/// is closed and replaced.
		/// </summary>
		protected override void EnsureSocket( AddressFamily addressFamily ) {
			bool createNewSocket = ( socket_ == null );
			
			if( !createNewSocket && socket_.AddressFamily != addressFamily ) {
				socket_.Close();
				createNewSocket = true;
			}

			if( createNewSocket ) {
				socket_ = new Socket( addressFamily, SocketType.Stream, ProtocolType.Tcp );
				// Proxy handshakes use blocking calls, so only a direct connection starts with a
				// non-blocking socket.
				if( options_.ProxyType == ProxyType.None ) {
					socket_.Blocking = false;
				} else {
					socket_.Blocking = true;
				}
				socket_.NoDelay  = true;
			}
		}

		public override IPEndPoint LocalEndPoint {
			get { return (IPEndPoint)socket_.LocalEndPoint; }
		}

		public override IPEndPoint RemoteEndPoint {
			get { return (IPEndPoint)socket_.RemoteEndPoint; }
		}

		/// <summary>
		/// Returns true when the connection is made at once. Returns false when a non-blocking
		/// connect is still in progress, and WaitConnected must then follow.
		/// </summary>
		public override bool Connect( IPAddress address, int port ) {
			try {
				bool ret;
				switch( options_.ProxyType ) {
				case ProxyType.Socks4:
					// With a proxy, the socket's address family follows the proxy's address rather
					// than the target's, because the TCP connection goes to the proxy.
					EnsureSocket( options_.ProxyAddress.AddressFamily );
					ret = ConnectProxySocks4( socket_, address, port, options_.ProxyAddress, options_.ProxyPort, options_.Username );
					break;
				case ProxyType.Socks5:
					EnsureSocket( options_.ProxyAddress.AddressFamily );
					ret = ConnectProxySocks5( socket_, address, port, options_.ProxyAddress, options_.ProxyPort, options_.Username, options_.Password );
					break;
				default:
					EnsureSocket( address.AddressFamily );
					ret = ConnectDirect( address, port );
					break;
				}

				// Switch off blocking just after connect, to ensure getting events from WaitConnected().
				if( options_.ProxyType != ProxyType.None ) {
					socket_.Blocking = false;
				}
				return ret;
			}
			catch( SocketException ex ) {
				if( ex.SocketErrorCode == SocketError.WouldBlock ) {
					return false;
				} else {
					throw new CommunicationException( ex.Message );
				}
			}
		}

		protected override bool ConnectDirect( IPAddress address, int port ) {
			try {
				socket_.Connect( address, port );
				return true;
			}
			catch( SocketException ex ) {
				if( ex.SocketErrorCode == SocketError.WouldBlock ) {
					return false;
				} else {
					throw new CommunicationException( ex.Message );
				}
			}
		}

		/// <summary>
		/// The timeout is in milliseconds: Select takes microseconds, so a timeout of 250 becomes
		/// 250000. Select removes every socket that is not ready, so a count of one means the event
		/// happened. A failed connect shows up in the error list and throws.
		/// </summary>
		public override bool WaitConnected( int timeout ) {
			try {
				connectWriteList_.Clear();
				connectWriteList_.Add( socket_ );
				connectErrorList_.Clear();
				connectErrorList_.Add( socket_ );
				Socket.Select( null, connectWriteList_, connectErrorList_, 1000 * timeout );
				if( connectErrorList_.Count == 1 ) {
					throw new CommunicationException( "Socket connect error" );
				}
				if( connectWriteList_.Count == 1 ) {
					return true;
				} else {
					return false;
				}
			}
			catch( SocketException ex ) {
				throw new CommunicationException( ex.Message );
			}
		}

		/// <summary>
		/// Binds to every IPv4 interface on the given port.
		/// </summary>
		public override void Listen( int port ) {
			try {
				EnsureSocket( AddressFamily.InterNetwork );
				socket_.Bind( new IPEndPoint( IPAddress.Any, port ) );
				socket_.Listen( options_.ListenQueueSize );
			} catch( SocketException ex ) {
				throw new CommunicationException( ex.Message );
			}
		}

		/// <summary>
		/// A socket that was accepted is closed if wrapping it fails, so it never leaks.
		/// A would-block error means no connection is pending.
		/// </summary>
		public override bool Accept( out Connection connection ) {
			try {
				// The accepted socket goes to the private constructor. EnsureSocket then keeps it
				// as long as its address family matches.
				Socket socket = socket_.Accept();
				try {
					SocketConnection newConnection = new SocketConnection( options_, socket );
					connection = newConnection;
					return true;
				}
				catch {
					socket.Close();
					throw;
				}
			}
			catch( SocketException ex ) {
				if( ex.SocketErrorCode == SocketError.WouldBlock ) {
					connection = null;
					return false;
				} else {
					throw new CommunicationException( ex.Message );
				}
			}
		}

		public override bool WaitToAccept( int timeout ) {
			try {
				acceptReadList_.Clear();
				acceptReadList_.Add( socket_ );
				Socket.Select( acceptReadList_, null, null, 1000 * timeout );
				if( acceptReadList_.Count == 1 ) {
					return true;
				} else {
					return false;
				}
			} catch( SocketException ex ) {
				throw new CommunicationException( ex.Message );
			}
		}

		/// <summary>
		/// Returns the number of bytes the socket accepted, which can be less than size. Returns -1
		/// on would-block, so callers can tell "retry later" apart from any real count.
		/// </summary>
		public override int Send( byte[] buffer, int offset, int size ) {
			try {
				return socket_.Send( buffer, offset, size, SocketFlags.None );
			}
			catch( SocketException ex ) {
				if( ex.SocketErrorCode == SocketError.WouldBlock ) {
					return -1;
				} else {
					throw new CommunicationException( ex.Message );
				}
			}
		}

		public override bool WaitToSend( int timeout ) {
			try {
				sendWriteList_.Clear();
				sendWriteList_.Add( socket_ );
				Socket.Select( null, sendWriteList_, null, 1000 * timeout );
				if( sendWriteList_.Count == 1 ) {
					return true;
				} else {
					return false;
				}
			}
			catch( SocketException ex ) {
				throw new CommunicationException( ex.Message );
			}
		}

		/// <summary>
		/// -1 means would-block. A return of 0 is the socket's own result, which on TCP means the
		/// peer has closed its side.
		/// </summary>
		public override int Receive( byte[] buffer, int offset, int size ) {
			try {
                return socket_.Receive( buffer, offset, size, SocketFlags.None );
			}
			catch( SocketException ex ) {
				if( ex.SocketErrorCode == SocketError.WouldBlock ) {
					return -1;
				} else {
					throw new CommunicationException( ex.Message );
				}
			}
		}

		public override bool WaitToReceive( int timeout ) {
			try {
				receiveReadList_.Clear();
				receiveReadList_.Add( socket_ );
				Socket.Select( receiveReadList_, null, null, 1000 * timeout );
				if( receiveReadList_.Count == 1 ) {
					return true;
				} else {
					return false;
				}
			}
			catch( SocketException ex ) {
				throw new CommunicationException( ex.Message );
			}
		}
	}

}
