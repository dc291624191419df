/*
 * Receive step for a SocketConnection that always finishes through the completion queue. Execute
 * starts ReceiveAsync on the connection's socket. Whether that call finishes at once or later, the
 * operation ends up pushed onto the queue, and there Complete reports the outcome to onComplete_.
 */
using System.Net.Sockets;

namespace SelveRel.Net.Core {
	internal class SocketReceiveOperation : ReceiveOperation {
		private SocketAsyncEventArgs socketAsyncEventArgs_;
		private SocketConnection connection_;

		public SocketReceiveOperation() {
			socketAsyncEventArgs_ = new SocketAsyncEventArgs();
			socketAsyncEventArgs_.Completed += OnCompleteInternal;
			connection_ = null;
		}

		public SocketConnection SocketConnection {
			get { return connection_; }
			set { connection_ = value; }
		}

		public override byte[] Data {
			get { return socketAsyncEventArgs_.Buffer; }
			set { socketAsyncEventArgs_.SetBuffer( value, 0, value.Length ); }
		}

		public override void Execute( int offset, int size ) {
			socketAsyncEventArgs_.SetBuffer( offset, size );
			// ReceiveAsync returns false when it finished synchronously and then raises no
			// Completed event, so the push has to happen here.
			if( !connection_.socket_.ReceiveAsync( socketAsyncEventArgs_ ) ) {
				completionQueue_.PushOperation( this );
			}
		}

		public override void Complete() {
			if( onComplete_ != null ) {
				// Errors report 0 bytes. OperationAborted becomes AbortException, and every other
				// error becomes CommunicationException.
				if( socketAsyncEventArgs_.SocketError == SocketError.Success ) {
					onComplete_( this, null, socketAsyncEventArgs_.BytesTransferred );
				} else if( socketAsyncEventArgs_.SocketError == SocketError.OperationAborted ) {
					AbortException ex = new AbortException(new SocketException((int)socketAsyncEventArgs_.SocketError).Message);
					onComplete_( this, ex, 0 );
				} else {
					CommunicationException ex = new CommunicationException( new SocketException( (int)socketAsyncEventArgs_.SocketError ).Message );
					onComplete_( this, ex, 0 );
				}
			}
		}

		private void OnCompleteInternal( object sender, SocketAsyncEventArgs socketAsyncEventArgs ) {
			completionQueue_.PushOperation( this );
		}
	}

}
