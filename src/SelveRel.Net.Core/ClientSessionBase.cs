using System;
using System.Threading;

namespace SelveRel.Net.Core {
	#region ClientSessionBase

	/// <summary>
	/// Client side of SessionBase: the options, the server's side of the handshake and the listener
	/// calls. The listener gets the public ClientSession, not the implementation.
	/// </summary>
	internal abstract class ClientSessionBase : SessionBase {
		public ClientSessionListener Listener {
			get { lock( stateMutex_ ) return listener_; }
			// The listener is read without locking while events are dispatched, so it can only be
			// swapped while the session is disconnected.
			set { lock( stateMutex_ ) { ThrowIfNotDisconnected(); listener_ = value; } }
		}

		public bool Reconnect { get { lock( stateMutex_ ) return reconnect_; } set { lock( stateMutex_ ) reconnect_ = value; } }

		/// <summary>
		/// What the server offered in its connect message; like the negotiated versions, these are
		/// only readable while Active.
		/// </summary>
		public int  ServerMajorVersion { get { lock( stateMutex_ ) { ThrowIfNotConnected(); return serverProtocolMajorVersion_; } } }
		public int  ServerMinorVersion { get { lock( stateMutex_ ) { ThrowIfNotConnected(); return serverProtocolMinorVersion_; } } }
		public Guid ServerGuid         { get { lock( stateMutex_ ) { ThrowIfNotConnected(); return serverSessionGuid_; } } }

		public ClientSessionStatistics Statistics {
			get {
				lock( stateMutex_ ) {
					ClientSessionStatistics statistics;
					statistics.ReconnectCount  = _reconnectCnt;
					statistics.SendDataSize    = _bytesSent;
					statistics.ReceiveDataSize = _bytesReceived;
					return statistics;
				}
			}
		}

		protected ClientSessionOptions  options_;
		protected ClientSession         _parent;
		protected ClientSessionListener listener_;
		protected ManualResetEvent      inactiveEvent_;
		protected int    _reconnectCnt;
		protected string connectAddress_;
		protected bool   reconnect_;
		protected int    receiveTimeout_;

		protected int  serverHeartbeatInterval_;
		protected int  serverProtocolMajorVersion_;
		protected int  serverProtocolMinorVersion_;
		protected Guid serverSessionGuid_;
		protected int  serverCoreVersion_;

		/// <summary>
		/// Returns once the session is Inactive. The event is only set by a disconnect, so a session
		/// that never connected is checked by its state.
		/// </summary>
		protected void WaitInactive() {
			lock( stateMutex_ ) {
				if( state_ == State.Inactive ) {
					return;
				}
			}
			inactiveEvent_.WaitOne();
		}

		protected override void ListenerOnConnect() {
			Notify( listener => listener.OnConnect( _parent ) );
		}

		protected override void ListenerOnConnectError( Reason reason ) {
			Notify( listener => listener.OnConnectError( _parent, reason ) );
		}

		protected override void ListenerOnDisconnect( Reason reason ) {
			Notify( listener => listener.OnDisconnect( _parent, reason ) );
		}

		protected override void ListenerOnReceive( Message message ) {
			Notify( listener => listener.OnReceive( _parent, message ) );
		}

		protected override void ListenerOnSend( int size ) {
			Notify( listener => listener.OnSend( _parent, size ) );
		}

		/// <summary>
		/// A listener's exception is logged and goes no further, so one callback cannot break the
		/// receive loop.
		/// </summary>
		private void Notify( Action<ClientSessionListener> call ) {
			ClientSessionListener listener = listener_;
			if( listener == null ) {
				return;
			}
			try {
				call( listener );
			}
			catch( Exception err ) {
				log_.LogError( "Listener : {0}", err.Message );
			}
		}
	}

	#endregion ClientSessionBase
}
