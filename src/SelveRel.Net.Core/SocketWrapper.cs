/*
 * A socket wrapper whose results all come back as callbacks run by a completion queue.
 * PlainSocketWrapper keeps one object for each kind of step: init, send and receive, plus two
 * starters that queue a send or receive to begin on a worker thread. Send and Receive start the
 * socket call on the caller's thread, while SendAsync and ReceiveAsync defer even the start.
 * Either way, the finished step is pushed onto the queue, and its Complete calls OnSendComplete or
 * OnReceiveComplete. Each object is reused, so at most one send and one receive can be in flight
 * at a time.
 */
using System;
using System.Net.Sockets;
using System.Net.Security;
using SelveRel.Net.Core;
using System.Security.Cryptography.X509Certificates;

namespace SelveRel.Net.Core {
    internal abstract class SocketWrapper {
        protected ICompletionQueue _completionQueue;
        protected Socket _socket;

        /// <summary>
        /// The callbacks are read when an operation completes, not when it starts, so they must be
        /// assigned before the first operation finishes.
        /// </summary>
        public Action<Exception> OnInitComplete { get; set; }
        public Action<Exception, int> OnSendComplete { get; set; }
        public Action<Exception, int> OnReceiveComplete { get; set; }

        public System.Net.IPEndPoint LocalEndPoint { get { return (System.Net.IPEndPoint)_socket.LocalEndPoint; } }
        public System.Net.IPEndPoint RemoteEndPoint { get { return (System.Net.IPEndPoint)_socket.RemoteEndPoint; } }

        public abstract void Init(Socket socket, string serverAddress);
        public abstract void Send(ArraySegment<byte> segment);
        public abstract void SendAsync(ArraySegment<byte> segment);
        public abstract void Receive(byte[] buffer);
        public abstract void ReceiveAsync(byte[] buffer);
        public abstract void Close();
        public abstract void Dispose();
    }

    internal sealed class PlainSocketWrapper : SocketWrapper {
        // Constructors/destructor -------------------------------------------
        public PlainSocketWrapper(ICompletionQueue completionQueue) {
            // The queue is stored first because every operation copies it in its constructor.
            _completionQueue = completionQueue;
            _initOp = new InitOperation(this);
            _sendOp = new SendOperation(this);
            _receiveOp = new ReceiveOperation(this);
            _startSendOp = new StartIOOperation(this, _sendOp);
            _startReceiveOp = new StartIOOperation(this, _receiveOp);
        }

        // Methods -----------------------------------------------------------
        public sealed override void Init(Socket socket, string connectAddress) {
            // The socket is stored right away, but OnInitComplete(null) only fires later on a
            // queue worker.
            _initOp.Execute(socket);
        }

        public sealed override void Send(ArraySegment<byte> segment) {
            // The send starts on the caller's thread. A synchronous finish is still reported
            // through the queue.
            _sendOp.Execute(segment.Array, segment.Offset, segment.Count);
        }

        public sealed override void SendAsync(ArraySegment<byte> segment) {
            _startSendOp.Execute(segment.Array, segment.Offset, segment.Count);
        }

        public sealed override void Receive(byte[] buffer) {
            // The receive always offers the whole buffer, starting at index 0.
            _receiveOp.Execute(buffer, 0, buffer.Length);
        }

        public sealed override void ReceiveAsync(byte[] buffer) {
            _startReceiveOp.Execute(buffer, 0, buffer.Length);
        }

        public sealed override void Close() {
            // Close clears _socket, so a second Close does nothing.
            if(_socket != null) {
                _socket.Close();
                _socket = null;
            }
        }

        public sealed override void Dispose() {
            // Dispose also detaches and disposes the SocketAsyncEventArgs of both I/O operations.
            if(_socket != null) {
                _socket.Dispose();
            }
            _sendOp.Dispose();
            _receiveOp.Dispose();
        }

        // Fields -------------------------------------------------------------
        private readonly InitOperation    _initOp;
        private readonly SocketIOOperation _sendOp;
        private readonly SocketIOOperation _receiveOp;
        private readonly StartIOOperation _startSendOp;
        private readonly StartIOOperation _startReceiveOp;


        // IO operations ------------------------------------------------------
        private abstract class OperationBase : Operation {
            protected readonly PlainSocketWrapper _parent;

            // Constructors/destructor ----------------------------------------
            public OperationBase(PlainSocketWrapper parent) {
                // The queue is copied once here, so every operation of a wrapper shares the
                // wrapper's queue.
                _parent          = parent;
                completionQueue_ = parent._completionQueue;
            }
        }

        private sealed class InitOperation : OperationBase {
            // Constructors/destructor ----------------------------------------
            public InitOperation(PlainSocketWrapper parent) : base(parent) { }

            // Methods -------------------------------------------------------
            public void Execute(Socket socket) {
                _parent._socket = socket;
                completionQueue_.PushOperation(this);
            }

            public sealed override void Complete() {
                _parent.OnInitComplete?.Invoke(null);
            }
        }

        /// <summary>
        /// Shared base of send and receive: one SocketAsyncEventArgs whose Completed event, or a
        /// synchronous finish, leads to Complete. Complete maps the socket result onto the callback
        /// that the subclass picks.
        /// </summary>
        private abstract class SocketIOOperation : OperationBase {
            // Constructors/destructor ----------------------------------------
            protected SocketIOOperation(PlainSocketWrapper parent) : base(parent) {
                _socketAsyncArgs = new SocketAsyncEventArgs();
                _socketAsyncArgs.Completed += OnCompleteInternal;
            }

            // Methods -------------------------------------------------------
            public void Dispose() {
                // Unhooking first leaves the disposed args with no reference back to this
                // operation.
                _socketAsyncArgs.Completed -= OnCompleteInternal;
                _socketAsyncArgs.Dispose();
            }

            public sealed override void Complete() {
                // The callback is copied to a local so it cannot change between the null check and
                // the call. With no callback set, the result is dropped.
                Action<Exception, int> onComplete = OnComplete;
                if(onComplete != null) {
                    SocketAsyncEventArgs saea = _socketAsyncArgs;
                    SocketError socketError = saea.SocketError;
                    if(socketError == SocketError.Success) {
                        onComplete(null, saea.BytesTransferred);
                    }
                    else {
                        // OperationAborted, which occurs for example when the socket is closed
                        // while the call is pending, becomes AbortException. Other errors become
                        // CommunicationException, and both report 0 bytes.
                        if(socketError == SocketError.OperationAborted) {
                            AbortException ex = new AbortException(new SocketException((int)socketError).Message);
                            onComplete(ex, 0);
                        } else {
                            CommunicationException ex = new CommunicationException(new SocketException((int)socketError).Message);
                            onComplete(ex, 0);
                        }
                    }
                }
            }

            public abstract void Execute(byte[] buffer, int offset, int cnt);

            // Properties -----------------------------------------------------
            protected abstract Action<Exception,int> OnComplete { get; }

            // Fields -------------------------------------------------------------
            readonly protected SocketAsyncEventArgs _socketAsyncArgs;

            /// <summary>
            /// Runs on whichever thread finished the asynchronous socket call. It only queues the
            /// operation, so Complete runs on a queue worker.
            /// </summary>
            private void OnCompleteInternal(object sender, SocketAsyncEventArgs args) {
                completionQueue_.PushOperation(this);
            }
        }

        private sealed class SendOperation : SocketIOOperation {
            // Constructors/destructor ----------------------------------------
            public SendOperation(PlainSocketWrapper parent) : base(parent) { }

            // Methods -------------------------------------------------------
            public sealed override void Execute(byte[] buffer, int offset, int cnt) {
                SocketAsyncEventArgs saea = _socketAsyncArgs;
                // The same args object is reused each time, so the previous send must have
                // finished before the next Execute.
                saea.SetBuffer(buffer, offset, cnt);
                if(!_parent._socket.SendAsync(saea)){  // will Complete() on finish
                    completionQueue_.PushOperation(this);
                }
            }

            // Properties -----------------------------------------------------
            protected sealed override Action<Exception,int> OnComplete { get { return _parent.OnSendComplete; } }
        }

        /// <summary>
        /// Follows the same pattern as SendOperation but reports to OnReceiveComplete. A success
        /// with 0 bytes is what the socket returns when the peer has closed the connection.
        /// </summary>
        private sealed class ReceiveOperation : SocketIOOperation {
            // Constructors/destructor ----------------------------------------
            public ReceiveOperation(PlainSocketWrapper parent) : base(parent) { }

            // Methods -------------------------------------------------------
            public sealed override void Execute(byte[] buffer, int offset, int cnt) {
                SocketAsyncEventArgs saea = _socketAsyncArgs;
                saea.SetBuffer(buffer, offset, cnt);
                if(!_parent._socket.ReceiveAsync(saea)){  // will Complete() on finish
                    completionQueue_.PushOperation(this);
                }
            }

            // Properties -----------------------------------------------------
            protected sealed override Action<Exception,int> OnComplete { get { return _parent.OnReceiveComplete; } }
        }

        /// <summary>
        /// Defers the start of a send or receive. Execute stores the buffer range and queues
        /// itself, and Complete then calls the target's Execute from a worker thread.
        /// </summary>
        private sealed class StartIOOperation : OperationBase {
            private readonly SocketIOOperation _targetOperation;

            private byte[] _buffer;
            private int _offset;
            private int _cnt;

            // Constructors/destructor ----------------------------------------
            public StartIOOperation(PlainSocketWrapper parent, SocketIOOperation operation) : base(parent) {
                _targetOperation = operation;
            }

            // Methods -------------------------------------------------------
            public void Execute(byte[] buffer, int offset, int cnt) {
                // Only one range is held, so a second Execute before this one is dequeued replaces
                // the stored buffer, offset and count.
                _buffer = buffer;
                _offset = offset;
                _cnt    = cnt;
                completionQueue_.PushOperation(this);
            }

            public sealed override void Complete() {
                _targetOperation?.Execute(_buffer, _offset, _cnt);
            }
        }
    }
}
