/*
 * Send step for a SocketConnection that always finishes through the completion queue. Execute
 * starts SendAsync on the connection's socket. Whether that call completes immediately or later,
 * the operation is pushed onto the queue, where Complete passes the byte count or an exception to
 * onComplete_.
 */
using System.Net.Sockets;

namespace SelveRel.Net.Core {
	internal class SocketSendOperation : SendOperation {
		private SocketAsyncEventArgs socketAsyncEventArgs_;
		private SocketConnection connection_;

		public SocketSendOperation() {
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
			// A false return means the send already finished without raising Completed, so the
			// operation is queued here instead.
			if( !connection_.socket_.SendAsync( socketAsyncEventArgs_ ) ) {
				completionQueue_.PushOperation( this );
			}
		}

		public override void Complete() {
			if( onComplete_ != null ) {
				// Success passes BytesTransferred. OperationAborted gives AbortException, any
				// other error gives CommunicationException, and both report 0 bytes.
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
