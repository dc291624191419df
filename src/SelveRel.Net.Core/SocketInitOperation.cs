/*
 * An initialization step that does no I/O: Execute only queues the operation, so onComplete_ later
 * runs on a completion-queue worker with no error.
 */
namespace SelveRel.Net.Core {
	internal class SocketInitOperation : InitOperation {
		private SocketConnection connection_;

		public SocketInitOperation() {
			connection_ = null;
		}

		public SocketConnection SocketConnection {
			get { return connection_; }
			set { connection_ = value; }
		}

		public override void Execute() {
			completionQueue_.PushOperation( this );
		}

		 public override void Complete() {
			onComplete_?.Invoke( this, null );
		}
	}
}
