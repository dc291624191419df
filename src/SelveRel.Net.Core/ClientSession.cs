/*
 * Gives one client session its own log service and client.log, then builds the asynchronous
 * implementation and forwards every property, call and log line to it or to that log. The log must
 * be open before the implementation is built because the implementation receives both the log and
 * this object, so it can write from the start and report to the Listener as the public session.
 */
using System;
using System.IO;
using System.Net;

namespace SelveRel.Net.Core {
	/// <summary>
	/// Public face of a client session: it owns the session's log and hands every call to the
	/// implementation, which reports back to the Listener with this object as the session.
	/// </summary>
	public class ClientSession : IDisposable {
		public ClientSession( string name, Protocol protocol, ClientSessionOptions options ) {
			logService_ = new LogService();
			// Like the server, a session logs into "<Log.Directory>/<name>/<start time>".
			logService_.Start( Path.Combine( options.Log.Directory, name, "%ts" ) );
			log_ = new Log( logService_, "client.log" );
			log_.Open();
			// If building the implementation throws, logging is torn down in order before
			// rethrowing: Close queues the file's close behind the lines already logged, Stop lets
			// the writer drain that queue, and the two Joins wait for the file to close and for
			// the writer thread to exit.
			try {
				log_.LogInfo( "Client {0} {1}.{2}", protocol.Name, protocol.MajorVersion, protocol.MinorVersion );
				impl_ = new ClientSessionImplAsync( name, protocol, options, log_, this );
			}
			catch {
				log_.Close();
				logService_.Stop();
				log_.Join();
				logService_.Join();
				throw;
			}
		}

		public string Name { get { return impl_.Name; } }
		public Guid   Guid { get { return impl_.Guid; } }

		public ClientSessionListener Listener { get { return impl_.Listener; } set { impl_.Listener = value; } }
		public object Data      { get { return impl_.Data;      } set { impl_.Data = value;      } }
		public bool   Reconnect { get { return impl_.Reconnect; } set { impl_.Reconnect = value; } }

		public bool LogEvents   { get { return impl_.LogEvents;   } set { impl_.LogEvents = value;   } }
		public bool LogStates   { get { return impl_.LogStates;   } set { impl_.LogStates = value;   } }
		public bool LogMessages { get { return impl_.LogMessages; } set { impl_.LogMessages = value; } }

		public int  ServerMajorVersion { get { return impl_.ServerMajorVersion; } }
		public int  ServerMinorVersion { get { return impl_.ServerMinorVersion; } }
		public int  MajorVersion       { get { return impl_.MajorVersion; } }
		public int  MinorVersion       { get { return impl_.MinorVersion; } }
		public Guid ServerGuid         { get { return impl_.ServerGuid; } }
		public IPEndPoint ServerEndPoint { get { return impl_.ServerEndPoint; } }
		public int  SendDataLevel      { get { return impl_.SendDataLevel; } }
		public ClientSessionStatistics Statistics { get { return impl_.Statistics; } }

		public void Connect( string address ) {
			impl_.Connect( address );
		}

		public bool Disconnect( Reason reason ) {
			return impl_.Disconnect( reason );
		}

		public void Join() {
			impl_.Join();
		}

		public void Send( Message message ) {
			impl_.Send( message );
		}

		/// <summary>
		/// Disconnects, waits for the session to end and closes its log.
		/// </summary>
		public void Dispose() {
			// The implementation is disposed before Stop so that its last lines are queued while
			// the service still accepts them; Stop then has the writer finish the queue and close
			// every file, client.log included.
			impl_.Dispose();
			logService_.Stop();
			logService_.Join();
		}

		/// <summary>
		/// After Dispose these calls still format their line, but the stopped service refuses it,
		/// so nothing more reaches the file.
		/// </summary>
		public void LogError( string format, params object[] args ) {
			log_.LogError( format, args );
		}

		public void LogWarning( string format, params object[] args ) {
			log_.LogWarning( format, args );
		}

		public void LogInfo( string format, params object[] args ) {
			log_.LogInfo( format, args );
		}

		public void LogEvent( string format, params object[] args ) {
			log_.LogEvent( format, args );
		}

		public void LogState( string format, params object[] args ) {
			log_.LogState( format, args );
		}

		private readonly LogService logService_;
		private readonly Log log_;
		private readonly IClientSessionImpl impl_;
	}
}
