/*
 * Callbacks for a client session's connect, connect failure, disconnect, received message and sent
 * byte count. Every body is empty, so a subclass overrides only the ones it needs.
 */
namespace SelveRel.Net.Core {
	public class ClientSessionListener {
		public virtual void OnConnect( ClientSession session ) {
		}

		public virtual void OnConnectError( ClientSession session, Reason reason ) {
		}

		public virtual void OnDisconnect( ClientSession session, Reason reason ) {
		}

		public virtual void OnReceive( ClientSession session, Message message ) {
		}

		public virtual void OnSend( ClientSession session, int size ) {
		}
	}
}
