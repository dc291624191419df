/*
 * Shared core of a session: it holds the session's identity, its connection state, logging
 * switches, byte counters, the negotiated protocol version and one pending user event. An event is
 * handled in two steps. A SetEventUnsafe overload records it while the state lock is held, and
 * DispatchEvent later delivers it through the abstract Listener* hooks. Public getters and setters
 * lock stateMutex_, while methods ending in Unsafe take no lock and expect the caller to hold it.
 */
using System;

namespace SelveRel.Net.Core {
	#region SessionBase

	internal abstract class SessionBase {
		public const string MessageTimeoutReached = "Message timeout has been reached";

		public string Name { get { return name_; } }
		public Guid   Guid { get { return sessionGuid_; } }

		/// <summary>
		/// Reads and writes of the user object go through stateMutex_, so threads see a consistent
		/// value.
		/// </summary>
		public object Data { get { lock( stateMutex_ ) return data_; } set { lock( stateMutex_ ) data_ = value; } }

		public bool LogEvents   { get { lock( stateMutex_ ) return logEvents_;   } set { lock( stateMutex_ ) logEvents_ = value   ; } }
		public bool LogStates   { get { lock( stateMutex_ ) return logStates_;   } set { lock( stateMutex_ ) logStates_ = value   ; } }
		public bool LogMessages { get { lock( stateMutex_ ) return logMessages_; } set { lock( stateMutex_ ) logMessages_ = value ; } }

		/// <summary>
		/// The protocol version can only be read while the state is Active. In every other state,
		/// including Connecting and Initializing, the getter throws DisconnectedException.
		/// </summary>
		public int MajorVersion { get { lock( stateMutex_ ) { ThrowIfNotConnected(); return protocolMajorVersion_; } } }
		public int MinorVersion { get { lock( stateMutex_ ) { ThrowIfNotConnected(); return protocolMinorVersion_; } } }

		public override string ToString() { return string.Format( "{0}({1})", name_, sessionGuid_ ); }

		protected string name_                  = null;
		protected Protocol protocol_            = null;
		protected Guid sessionGuid_             = Guid.Empty;

		/// <summary>
		/// Changes go through ChangeStateUnsafe, which also logs each new state when logStates_ is
		/// on.
		/// </summary>
		protected State state_    = State.Inactive;
		/// <summary>
		/// This is a single slot, not a queue: a second SetEventUnsafe before DispatchEvent
		/// overwrites the first event.
		/// </summary>
		protected Event event_    = new Event();

		protected Log  log_       = null;
		protected bool logEvents_ = false;
		protected bool logStates_ = false;
		protected bool logMessages_ = false;

		protected int lastReceiveTickCount_ = 0;
		protected int lastSendTickCount_    = 0;
		protected long _bytesSent        = 0;
		protected long _bytesReceived    = 0;

		protected int protocolMajorVersion_ = 0;
		protected int protocolMinorVersion_ = 0;
		protected int coreVersion_          = 0;

		protected object data_ = null;

		protected Reason disconnectReason_;

		internal enum State {
			Inactive     = 0,
			Connecting   = 1,
			Initializing = 2,
			Active       = 3,
			Finalizing   = 4,
			Disconnecting= 5,
		}

		internal enum EventType {
			Null             = 0x00,
			Connect          = 0x01,
			ConnectError     = 0x02,
			CommunicationError=0x03,
			Disconnect       = 0x04,
			Message          = 0x05
		}

		internal struct Event {
			public EventType  type_;
			public Message    message_;
			public string     string_;
			public ReasonCode reason_; // for Disconnect
		}

		protected readonly Object stateMutex_ = new Object();

		protected abstract void ListenerOnConnect();
		protected abstract void ListenerOnConnectError( Reason reason );
		protected abstract void ListenerOnDisconnect( Reason reason );
		protected abstract void ListenerOnReceive( Message message );
		protected abstract void ListenerOnSend( int size );

		internal static void ThrowIfInvalidMessageSize( int msgSize ) {
			if( !MessageData.IsValidSize( msgSize ) )
				throw new Exception( string.Format( "Invalid message size : {0}", msgSize ) );
		}

		internal static string UnexpectedMessageString( Message msg ) {
			return "Unexpected message : " + msg.Info.Name;
		}

		/// <summary>
		/// Takes no lock even though state_ is read under stateMutex_ elsewhere, so the caller must
		/// hold that lock. log_ must be set whenever logStates_ is true.
		/// </summary>
		protected void ChangeStateUnsafe( State newState ) {
			state_ = newState;
			if( logStates_ ) {
				log_.LogState( "{0}", state_ );
			}
		}

		protected void ThrowIfNotConnected() {
			if( state_ != State.Active ) {
				throw new DisconnectedException( string.Format( "Session is not connected : {0}({1})", name_, sessionGuid_ ) );
			}
		}

		protected void ThrowIfNotDisconnected() {
			if( state_ != State.Inactive ) {
				throw new Exception( string.Format( "Session is not disconnected : {0}({1})", name_, sessionGuid_ ) );
			}
		}

		/// <summary>
		/// When data is passed in, the nested initializer sets CoreVersion on that existing data
		/// object to the session's coreVersion_. Otherwise fresh data is created with CoreVersion
		/// set to 1.
		/// </summary>
		protected DisconnectMessage CreateDisconnectMessage(MessageData data = null) {
			if (data != null)
				return new DisconnectMessage(DisconnectMessageInfo.Instance, data ) { Data = { CoreVersion = coreVersion_ } };

			data = DisconnectMessageInfo.Instance.CreateData();
			data.CoreVersion = 1;
			return new DisconnectMessage(DisconnectMessageInfo.Instance, data);
		}

		protected void ResetStatisticsUnsafe() {
			_bytesSent = 0;
			_bytesReceived = 0;
		}

		/// <summary>
		/// Unlike OnBytesReceived, this method does not lock, so the send path must already hold
		/// stateMutex_.
		/// </summary>
		protected void OnBytesSentUnsafe( long cnt ) {
			lastSendTickCount_ = Environment.TickCount;
			_bytesSent += cnt;
		}

		protected void OnBytesReceived( long cnt ) {
			lock( stateMutex_ ) {
				lastReceiveTickCount_ = Environment.TickCount;
				_bytesReceived += cnt;
			}
		}

		/// <summary>
		/// This overload leaves message_ untouched, and the message overload leaves reason_ and
		/// string_ untouched. DispatchEvent reads only the fields that match the event type.
		/// </summary>
		protected void SetEventUnsafe( EventType type, ReasonCode reason, string text ) {
			event_.type_   = type;
			event_.reason_ = reason;
			event_.string_ = text;
		}

		protected void SetEventUnsafe( Message msg ) {
			event_.type_    = EventType.Message;
			event_.message_ = msg;
		}

		protected void DispatchEvent() {
			// Dispatch event to the user
			EventType type = event_.type_;
			event_.type_   = EventType.Null;
			switch( type ) {
			case EventType.Connect:
				if( logEvents_ ) {
					log_.LogEvent( "OnConnect()" );
				}
				ListenerOnConnect();
				break;
			case EventType.ConnectError: {
				Reason reason = Reason.ConnectError( event_.string_ );
				if( logEvents_ ) {
					log_.LogEvent( "OnConnectError({0})", reason );
				}
				ListenerOnConnectError( reason );
				event_.string_ = null;
			}
			break;

			case EventType.Disconnect: {
				Reason reason = Reason.FromCode( event_.reason_, event_.string_ );
				if( logEvents_ ) {
					log_.LogEvent( "OnDisconnect({0})", reason );
				}
				ListenerOnDisconnect( reason );
				event_.string_ = null;
			}
			break;

			// A communication failure reaches the user through the disconnect hook, carrying a
			// CommunicationError reason built from the stored text.
			case EventType.CommunicationError: {
					Reason reason = Reason.CommunicationError( event_.string_ );
					if (logEvents_)
						log_.LogEvent("OnDisconnect({0})", reason);

					ListenerOnDisconnect(reason);
					event_.string_ = null;
					break;
			}
			
			case EventType.Message:
				if( logEvents_ ) {
					log_.LogEvent( "OnReceive({0})", event_.message_ );
				}
				ListenerOnReceive( event_.message_ );
				event_.message_ = default( Message );
				break;
			}
		}
	}

	#endregion SessionBase
}
