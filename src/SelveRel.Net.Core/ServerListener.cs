/*
 * Server-side callbacks for a session's connect, disconnect, received message and sent size. The
 * empty defaults let a subclass override only the ones it uses.
 */
namespace SelveRel.Net.Core {
	public class ServerListener {
		public virtual void OnConnect( Server server, Server.Session session ) {
		}

		public virtual void OnDisconnect( Server server, Server.Session session, Reason reason ) {
		}

		public virtual void OnReceive( Server server, Server.Session session, Message message ) {
		}

		public virtual void OnSend( Server server, Server.Session session, int size ) {
		}
	}
}
