/*
 * Runs one client connection of a message protocol: connecting with retries, a handshake that
 * exchanges connect messages, a send queue drained one segment at a time, and a receive loop that
 * parses and dispatches messages. Shared session state lives in base-class fields guarded by
 * stateMutex_. The state moves from Inactive through Connecting, Initializing and Active, then to
 * Finalizing or Disconnecting, and back to Inactive. Socket and operation callbacks are wired to
 * one pooled worker completion queue, and each re-checks the state under the lock before acting,
 * because Disconnect can change it at any moment. Events are recorded with SetEventUnsafe under
 * the lock and delivered by DispatchEvent outside it.
 */
using System;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace SelveRel.Net.Core
{
    internal class ClientSessionImplAsync : ClientSessionBase, IClientSessionImpl, IDisposable
    {
        /// <summary>
        /// Byte size passed to ReceiveQueue for its receive buffer, the buffer handed to every
        /// receive call.
        /// </summary>
        private const int ReceiveBufferSize = 32768;

        /// <summary>
        /// Shared by all client sessions; each session takes one WorkerCompletionQueue from it in
        /// its constructor and uses it for every completion it handles.
        /// </summary>
        internal static readonly RoundRobinPool<WorkerCompletionQueue> CompletionQueuePool =
            new RoundRobinPool<WorkerCompletionQueue>(
                new WorkerCompletionQueue.Factory("ClientSession Worker Thread"),
                1, 5, 1);

        /// <summary>
        /// Created once and reused for the first connect, every retry and every reconnect.
        /// </summary>
        private readonly ConnectOperation _connectOp;
        /// <summary>
        /// Created once per session; it is closed on each disconnect and re-initialized with a new
        /// socket on each successful connect.
        /// </summary>
        private readonly SocketWrapper _socketWrapper;
        private readonly ReceiveQueue _receiveQueue;
        private readonly SendQueue _sendQueue;
        /// <summary>
        /// Has no work of its own; executing it calls OnProcessMsg through the completion queue, so
        /// a buffer holding several messages is handled one message per call.
        /// </summary>
        private readonly EmptyOperation _processMsgOp;

        /// <summary>
        /// Counts failed attempts in the current round; OnSocketConnectError compares it against
        /// _connectMaxCnt.
        /// </summary>
        private int _connectIndex;
        /// <summary>
        /// Attempt limit for the current round: Connect sets it to ConnectMaxCount and a reconnect
        /// sets it to ReconnectMaxCount; a negative value retries without end.
        /// </summary>
        private int _connectMaxCnt;

        /// <summary>
        /// Completed either by the reconnect delay or by Disconnect while Connecting, which cuts
        /// the wait short.
        /// </summary>
        private TaskCompletionSource<object> _reconnectTaskSrc;

        /// <summary>
        /// Ticks every second from the start of the handshake until DisconnectInternal or a failed
        /// init disposes it.
        /// </summary>
        private Timer _checkIdleTimer;


        /// <summary>
        /// Leaves the session Inactive with reset statistics, then binds the connect operation, the
        /// socket wrapper and the processing operation to the same completion queue.
        /// </summary>
        public ClientSessionImplAsync(string name, Protocol protocol, ClientSessionOptions options, Log log,
            ClientSession parent)
        {
            name_ = name;
            protocol_ = protocol;
            options_ = options;
            log_ = log;
            _parent = parent;

            sessionGuid_ = Guid.NewGuid();
            logEvents_ = options.Log.Events;
            logStates_ = options.Log.States;
            logMessages_ = options.Log.Messages;
            listener_ = null;
            data_ = null;
            inactiveEvent_ = new ManualResetEvent(false);
            event_.type_ = EventType.Null;
            _reconnectCnt = 0;

            ResetStatisticsUnsafe();
            ChangeStateUnsafe(SessionBase.State.Inactive);


            _receiveQueue = new ReceiveQueue(ReceiveBufferSize);
            _sendQueue = new SendQueue(options.SendBufferSize);

            WorkerCompletionQueue completionQueue = CompletionQueuePool.GetItem();

            SocketConnectionOptions connectOptions = new SocketConnectionOptions(options.ConnectPort, options.ProxyType,
                options.ProxyAddress, options.ProxyPort, options.Username, options.Password);
            _connectOp = new ConnectOperation(connectOptions);
            _connectOp.CompletionQueue = completionQueue;
            _connectOp.OnCompleted = OnConnectCompleted;

            // ConnectionType.Socket gets a plain TCP wrapper; any other value gets
            // SecureSocketWrapper, which validates the server certificate against
            // ServerCertificateName as the options direct.
            if (options.ConnectionType == Core.ConnectionType.Socket)
            {
                _socketWrapper = new PlainSocketWrapper(completionQueue);
            }
            else
            {
                SecureSocketWrapper.Options secureOptions = new SecureSocketWrapper.Options(
                    options.ValidateClientCertificate, options.ServerCertificateName, null);
                _socketWrapper = new SecureSocketWrapper(completionQueue, secureOptions);
            }

            // These three callbacks drive the whole connection: init finishes the handshake setup,
            // and the send and receive callbacks keep their loops running.
            _socketWrapper.OnInitComplete = OnSocketInitCompleted;
            _socketWrapper.OnSendComplete = OnSendCompleted;
            _socketWrapper.OnReceiveComplete = OnReceiveCompleted;

            _processMsgOp = new EmptyOperation();
            _processMsgOp.CompletionQueue = completionQueue;
            _processMsgOp.OnComplete = OnProcessMsg;
        }

        #region Client Session interface Members

        /// <summary>
        /// Disconnect followed by Join waits until the session is Inactive before the queues and
        /// socket are disposed. The log is closed last so that messages written during teardown are
        /// still recorded.
        /// </summary>
        public void Dispose()
        {
            Disconnect(Reason.ClientDispose("Client session disposing"));
            Join();

            _connectOp.Dispose();
            _socketWrapper.Dispose();
            _receiveQueue.Dispose();
            _sendQueue.Dispose();

            log_.Close();
            log_.Join();
        }

        public void Join()
        {
            WaitInactive();
        }

        /// <summary>
        /// Fails unless the session is disconnected. Setup happens under stateMutex_, so the first
        /// callback sees Connecting only after the address, counters and limits are in place.
        /// </summary>
        public void Connect(string address)
        {
            if (logEvents_) log_.LogEvent("Connect({0})", address);

            lock (stateMutex_)
            {
                ThrowIfNotDisconnected();

                connectAddress_ = address;
                _reconnectCnt = 0;
                ResetStatisticsUnsafe();

                // Automatic reconnect after losing an Active session is enabled only when
                // ReconnectMaxCount is nonzero.
                reconnect_ = options_.ReconnectMaxCount != 0;
                _connectIndex = 0;
                _connectMaxCnt = options_.ConnectMaxCount;

                ChangeStateUnsafe(SessionBase.State.Connecting);
                // Join blocks from here until the session next reaches Inactive and the event is
                // set again.
                inactiveEvent_.Reset();

                StartConnectInternal();
            }
        }

        /// <summary>
        /// Returns true only from Active, where a disconnect message is queued and the session
        /// waits in Finalizing for the server's reply or a timeout. Any exception is logged and
        /// gives false.
        /// </summary>
        public bool Disconnect(Reason reason)
        {
            try
            {
                bool dispatchEventFlag = false;
                lock (stateMutex_)
                {
                    if (state_ == SessionBase.State.Inactive)
                        return false;

                    // Cleared first, so a DisconnectInternal that runs after this call does not
                    // schedule a reconnect.
                    reconnect_ = false;

                    // While Connecting, only the state is marked; the pending connect callback or
                    // reconnect wait sees Disconnecting and finishes the session to Inactive
                    // itself.
                    if (state_ == SessionBase.State.Connecting)
                    {
                        if (logEvents_) log_.LogEvent("Disconnect({0})", reason);

                        disconnectReason_ = reason;
                        ChangeStateUnsafe(SessionBase.State.Disconnecting);
                        // Wakes a pending ReconnectInternal wait, which then finds Disconnecting
                        // and ends with a ConnectError event.
                        _reconnectTaskSrc?.TrySetResult(null);
                    }
                    else if (state_ == SessionBase.State.Initializing)
                    {
                        if (logEvents_) log_.LogEvent("Disconnect({0})", reason);

                        disconnectReason_ = reason;
                        StartDisconnectFromState(SessionBase.State.Initializing);
                    }
                    else if (state_ == SessionBase.State.Active)
                    {
                        if (logEvents_) log_.LogEvent("Disconnect({0})", reason);

                        disconnectReason_ = reason;
                        ChangeStateUnsafe(SessionBase.State.Finalizing);
                        SendDisconnectMessage(reason.Code, reason.Text);
                        dispatchEventFlag = true;
                    }
                    else if (state_ == SessionBase.State.Finalizing)
                    {
                        if (logEvents_) log_.LogEvent("Disconnect({0})", reason);
                    }
                    else if (state_ == SessionBase.State.Disconnecting)
                    {
                        if (logEvents_) log_.LogEvent("Disconnect({0})", reason);
                    }
                }

                return dispatchEventFlag;
            }
            catch (Exception err)
            {
                log_.LogError(err.Message);
                return false;
            }
        }

        public void Send(Message message)
        {
            if (logEvents_) log_.LogEvent("Send({0})", message.ToString());

            lock (stateMutex_)
            {
                ThrowIfNotConnected();

                // Capacity is checked before anything is appended, so an overflowing message is
                // rejected whole.
                if (!_sendQueue.CanAppendMsg(message.Data))
                    throw new SendBufferOverflowException(String.Format("Session send buffer overflow : {0}({1})", name_,
                        sessionGuid_));

                SendMessageInternal(message);
            }
        }

        public System.Net.IPEndPoint ServerEndPoint
        {
            get { lock (stateMutex_) { ThrowIfNotConnected(); return _socketWrapper.RemoteEndPoint; } }
        }

        /// <summary>
        /// The send queue's fill level as a whole percentage, rounded down, as on the server.
        /// </summary>
        public int SendDataLevel
        {
            // With 4096 bytes pending in a 65536-byte buffer, this gives 409600 / 65536 = 6.
            get { lock (stateMutex_) return (100 * _sendQueue.BytesPending) / options_.SendBufferSize; }
        }

        #endregion

        #region Connect/Reconnect/Disconnect Methods

        /// <summary>
        /// Runs under stateMutex_ when called from Connect and ReconnectInternal; lock is
        /// reentrant, so taking it again here is allowed. Resetting both queues keeps bytes from an
        /// earlier connection from being resent or parsed.
        /// </summary>
        private void StartConnectInternal()
        {
            lock (stateMutex_)
            {
                _receiveQueue.Reset();
                _sendQueue.Reset();
                disconnectReason_ = Reason.Unknown(String.Empty);

                string host = connectAddress_;
                int port = options_.ConnectPort;
                log_.LogInfo("Connecting to {0}:{1}", host, port);

                _connectOp.Execute(host);
            }
        }

        /// <summary>
        /// A null socket means failure. The text is combined as follows: error "Proxy failed" with
        /// exception text "timed out" gives "Proxy failed: timed out"; an empty error gives the
        /// exception text alone.
        /// </summary>
        private void OnConnectCompleted(Socket socket, Exception ex, string error)
        {
            if (socket != null)
                OnSocketConnectSuccess(socket);
            else
            {
                if (String.IsNullOrEmpty(error))
                    error = ex?.Message;
                else if (ex != null)
                    error = error + ": " + ex.Message;

                OnSocketConnectError(error);
            }
        }

        /// <summary>
        /// Also reached from OnSocketInitCompleted when the handshake fails, so a failed handshake
        /// uses up an attempt as well.
        /// </summary>
        private void OnSocketConnectError(string error)
        {
            bool dispatchEvent = false;

            try
            {
                lock (stateMutex_)
                {
                    if (state_ == SessionBase.State.Connecting)
                    {
                        // With a limit of 3, the first two failures raise the index to 1 and 2 and
                        // retry at once, with no delay; the third raises it to 3 and ends the
                        // session with a ConnectError.
                        _connectIndex++;
                        if (_connectMaxCnt < 0 || _connectIndex < _connectMaxCnt)
                        {
                            log_.LogWarning(error);
                            _connectOp.Execute(connectAddress_);
                        }
                        else
                        {
                            log_.LogError(error);
                            FastDisconnectUnsafe(error);
                            dispatchEvent = true;
                        }
                    }
                    else if (state_ == SessionBase.State.Disconnecting)
                    {
                        FastDisconnectUnsafe(disconnectReason_.Text);
                        dispatchEvent = true;
                    }
                }

                if (dispatchEvent)
                    DispatchEvent();
            }
            catch (Exception err)
            {
                log_.LogError("{0}: {1}", nameof(OnSocketConnectError), err.Message);
                lock (stateMutex_)
                {
                    FastDisconnectUnsafe(err.Message);
                }

                DispatchEvent();
            }
        }

        private void OnSocketConnectSuccess(Socket socket)
        {
            bool dispatchEvent = false;

            try
            {
                lock (stateMutex_)
                {
                    // Init starts plain or TLS setup on the new socket; its result arrives in
                    // OnSocketInitCompleted.
                    if (state_ == SessionBase.State.Connecting)
                        _socketWrapper.Init(socket, connectAddress_);
                    else if (state_ == SessionBase.State.Disconnecting)
                    {
                        FastDisconnectUnsafe(disconnectReason_.Text);
                        dispatchEvent = true;
                    }
                }

                if (dispatchEvent)
                    DispatchEvent();
            }
            catch (Exception err)
            {
                log_.LogError("{0}: {1}", nameof(OnSocketConnectSuccess), err.Message);
                lock (stateMutex_)
                {
                    FastDisconnectUnsafe(err.Message);
                }

                DispatchEvent();
            }
        }

        private void OnSocketInitCompleted(Exception error)
        {
            bool dispatchEvent = false;

            try
            {
                // A failed handshake closes its socket and counts as a failed connect attempt.
                if (error != null)
                {
                    lock (stateMutex_)
                    {
                        _socketWrapper.Close();
                    }

                    OnSocketConnectError(error.Message);
                    return;
                }

                // A successful init is acted on only if the session is still Connecting; a
                // Disconnect that came in meanwhile ends it here.
                lock (stateMutex_)
                {
                    if (state_ == SessionBase.State.Connecting)
                    {
                        System.Net.IPEndPoint endPoint = _socketWrapper.LocalEndPoint;
                        log_.LogInfo("Connected with {0}:{1}", endPoint.Address, endPoint.Port);

                        // Receive timeout in milliseconds, compared against TickCount differences:
                        // a 1000 ms heartbeat allows 10000 ms without any incoming message.
                        receiveTimeout_ = 10 * options_.HeartbeatInterval;
                        lastReceiveTickCount_ = Environment.TickCount;

                        ChangeStateUnsafe(SessionBase.State.Initializing);

                        // The first tick comes after 1000 ms and later ticks every 1000 ms, all on
                        // a timer thread.
                        _checkIdleTimer = new Timer(CheckNotIdle, null, 1000, 1000);

                        // The client's connect message is queued first; the session stays
                        // Initializing until the server's connect message arrives.
                        ConnectMessage connectMsg = new ConnectMessage(0);
                        connectMsg.MajorVersion = (byte) protocol_.MajorVersion;
                        connectMsg.MinorVersion = (byte) protocol_.MinorVersion;
                        connectMsg.HeartbeatInterval = options_.HeartbeatInterval;
                        connectMsg.SessionGuid = sessionGuid_.ToString();
                        connectMsg.CoreVersion = 1;
                        SendMessageInternal(connectMsg);

                        // Only the first receive is started here; each later receive is issued by
                        // OnProcessMsg once the buffer is drained.
                        _socketWrapper.ReceiveAsync(_receiveQueue.Buffer);
                    }
                    else if (state_ == SessionBase.State.Disconnecting)
                    {
                        FastDisconnectUnsafe(disconnectReason_.Text);
                        dispatchEvent = true;
                    }
                }

                if (dispatchEvent)
                    DispatchEvent();
            }
            catch (Exception err)
            {
                log_.LogError("{0}: {1}", nameof(OnSocketInitCompleted), err.Message);
                lock (stateMutex_)
                {
                    FastDisconnectUnsafe(err.Message);

                    if (_checkIdleTimer != null)
                    {
                        _checkIdleTimer.Dispose();
                        _checkIdleTimer = null;
                    }
                }

                DispatchEvent();
            }
        }

        /// <summary>
        /// Caller must hold stateMutex_. Always reports ConnectError, because it ends sessions that
        /// never became Active, and setting inactiveEvent_ releases Join. The idle timer is not
        /// touched here.
        /// </summary>
        private void FastDisconnectUnsafe(string text)
        {
            _socketWrapper.Close();
            SetEventUnsafe(EventType.ConnectError, ReasonCode.ConnectError, text);
            ChangeStateUnsafe(SessionBase.State.Inactive);
            inactiveEvent_.Set();
        }

        /// <summary>
        /// Caller holds stateMutex_. Switching to Disconnecting at once stops the send chain and
        /// message processing; the socket close and event dispatch then run on a thread-pool task,
        /// outside the caller's callback.
        /// </summary>
        private void StartDisconnectFromState(SessionBase.State state)
        {
            ChangeStateUnsafe(SessionBase.State.Disconnecting);

            Task.Factory.StartNew(() => DisconnectInternal(state));
        }

        /// <summary>
        /// fromState is the state before Disconnecting and decides whether a reconnect is
        /// attempted.
        /// </summary>
        private void DisconnectInternal(SessionBase.State fromState)
        {
            try
            {
                lock (stateMutex_)
                {
                    _socketWrapper.Close();
                    if (_checkIdleTimer != null)
                    {
                        _checkIdleTimer.Dispose();
                        _checkIdleTimer = null;
                    }

                    log_.LogInfo("Disconnected from {0}:{1}", connectAddress_, options_.ConnectPort);
                    log_.LogInfo("Total bytes sent: {0}", _bytesSent);
                    log_.LogInfo("Total bytes received: {0}", _bytesReceived);

                    // Only a lost Active session reconnects, and only while reconnect_ is still
                    // set; Disconnect clears it, so a disconnect the user asked for never
                    // reconnects.
                    if (fromState == SessionBase.State.Active && reconnect_)
                    {
                        // Each reconnect round starts a fresh attempt count, limited by
                        // ReconnectMaxCount.
                        _connectIndex = 0;
                        _connectMaxCnt = options_.ReconnectMaxCount;
                        _reconnectTaskSrc = new TaskCompletionSource<object>();

                        // The call returns at its first await. The delayed part needs stateMutex_,
                        // which is held here, so it sees the Connecting state set on the next
                        // line, or Disconnecting if Disconnect runs before it.
                        ReconnectInternal();

                        ChangeStateUnsafe(SessionBase.State.Connecting);
                    }
                    else
                    {
                        ChangeStateUnsafe(SessionBase.State.Inactive);
                        inactiveEvent_.Set();
                        // An event already set by the cause of the disconnect (the server's
                        // disconnect message, an error, a timeout) is kept.
                        if (event_.type_ == EventType.Null)
                            SetEventUnsafe(EventType.Disconnect, disconnectReason_.Code, disconnectReason_.Text);
                    }
                }

                // Dispatches outside the lock, both for the final event and, on the reconnect
                // path, for the event set by the cause of the drop.
                DispatchEvent();
            }
            catch (Exception err)
            {
                log_.LogError("{0}: {1}", nameof(DisconnectInternal), err.Message);
                ChangeStateUnsafe(SessionBase.State.Inactive);
                inactiveEvent_.Set();
            }
        }

        /// <summary>
        /// Waits ReconnectInterval, or less if Disconnect completes the source first. It then
        /// either ends the session or starts the next connect.
        /// </summary>
        private async Task ReconnectInternal()
        {
            try
            {
                TaskCompletionSource<object> reconnectTaskSrc = _reconnectTaskSrc;
                Task.Delay(options_.ReconnectInterval).ContinueWith(t => _reconnectTaskSrc.TrySetResult(null));
                await reconnectTaskSrc.Task;

                bool dispatchEvent = false;
                lock (stateMutex_)
                {
                    if (state_ == SessionBase.State.Disconnecting)
                    {
                        SetEventUnsafe(EventType.ConnectError, ReasonCode.ConnectError, disconnectReason_.Text);
                        ChangeStateUnsafe(SessionBase.State.Inactive);
                        inactiveEvent_.Set();
                        dispatchEvent = true;
                    }
                    else if (state_ == SessionBase.State.Connecting)
                    {
                        // _reconnectCnt counts reconnects over the whole session and is reset only
                        // by Connect.
                        ++_reconnectCnt;
                        StartConnectInternal();
                    }
                }

                if (dispatchEvent)
                    DispatchEvent();
            }
            catch (Exception err)
            {
                log_.LogError("{0}: {1}", nameof(ReconnectInternal), err.Message);
                FastDisconnectUnsafe(err.Message);
            }
        }

        /// <summary>
        /// Called on a timer thread every second. TickCount differences stay correct across
        /// wraparound under the default unchecked int arithmetic.
        /// </summary>
        private void CheckNotIdle(object state)
        {
            lock (stateMutex_)
            {
                // During the handshake, a missing server connect message within receiveTimeout_
                // ends the session without reconnect.
                if (state_ == SessionBase.State.Initializing)
                {
                    if (Environment.TickCount - lastReceiveTickCount_ > receiveTimeout_)
                    {
                        log_.LogError(MessageTimeoutReached);
                        StartDisconnectFromState(SessionBase.State.Initializing);
                    }
                }
                else if (state_ == SessionBase.State.Active)
                {
                    // A heartbeat goes out only when nothing is queued and no send happened within
                    // the server's interval. With a 3000 ms server interval and a last send 3500
                    // ms ago on an empty queue, one is sent.
                    if (_sendQueue.BytesPending == 0 &&
                        Environment.TickCount - lastSendTickCount_ > serverHeartbeatInterval_)
                    {
                        HeartbeatMessage heartbeatMsg = new HeartbeatMessage(0);
                        SendMessageInternal(heartbeatMsg);
                    }

                    // A silent Active connection counts as lost: this sets a Timeout event and
                    // passes Active, so a reconnect may follow.
                    if (Environment.TickCount - lastReceiveTickCount_ > receiveTimeout_)
                    {
                        log_.LogError(MessageTimeoutReached);

                        SetEventUnsafe(EventType.Disconnect, ReasonCode.Timeout, MessageTimeoutReached);
                        StartDisconnectFromState(SessionBase.State.Active);
                    }
                }
                else if (state_ == SessionBase.State.Finalizing && Environment.TickCount - lastReceiveTickCount_ >
                         receiveTimeout_)
                {
                    log_.LogError(MessageTimeoutReached);

                    SetEventUnsafe(EventType.Disconnect, ReasonCode.Timeout, MessageTimeoutReached);
                    StartDisconnectFromState(SessionBase.State.Finalizing);
                }
            }
        }

        /// <summary>
        /// Caller holds stateMutex_. CreateDisconnectMessage(null) builds a new outgoing message
        /// rather than reading received data.
        /// </summary>
        private void SendDisconnectMessage(ReasonCode reason, string text)
        {
            DisconnectMessage disconnectMsg = CreateDisconnectMessage(null);
            disconnectMsg.Reason = reason;
            disconnectMsg.Text = text;
            SendMessageInternal(disconnectMsg);
        }

        #endregion

        #region Message Read/Write Methods

        /// <summary>
        /// Caller holds stateMutex_. The negotiated protocol versions are stamped on every outgoing
        /// message, and an invalid size throws before anything is queued.
        /// </summary>
        private void SendMessageInternal(Message msg)
        {
            if (logMessages_) log_.LogMessageOut(msg);

            MessageData messageData = msg.Data;
            messageData.ProtocolMajorVersion = protocolMajorVersion_;
            messageData.ProtocolMinorVersion = protocolMinorVersion_;

            int msgSize = messageData.Size;
            ThrowIfInvalidMessageSize(msgSize);

            _sendQueue.AppendMsg(messageData);

            // A send is started only when the queue held nothing before this message. For an empty
            // queue and a 120-byte message, pending becomes 120 and the send starts. If a send is
            // in flight, pending exceeds the size and OnSendCompleted picks the message up, so at
            // most one send is outstanding.
            if (_sendQueue.BytesPending == msgSize)
            {
                ArraySegment<byte> segment = _sendQueue.GetPendingSegment();
                _socketWrapper.SendAsync(segment);
            }
        }

        /// <summary>
        /// Maps an I/O failure to an event by state: ConnectError while Initializing,
        /// CommunicationError while Active (a reconnect may follow), Disconnect while Finalizing.
        /// In other states the error is dropped, because a disconnect is already under way.
        /// </summary>
        private void OnSocketIOError(string text)
        {
            lock (stateMutex_)
            {
                if (state_ == SessionBase.State.Initializing)
                {
                    SetEventUnsafe(EventType.ConnectError, ReasonCode.CommunicationError, text);
                    StartDisconnectFromState(SessionBase.State.Initializing);
                }
                else if (state_ == SessionBase.State.Active)
                {
                    SetEventUnsafe(EventType.CommunicationError, ReasonCode.CommunicationError, text);
                    StartDisconnectFromState(SessionBase.State.Active);
                }
                else if (state_ == SessionBase.State.Finalizing)
                {
                    SetEventUnsafe(EventType.Disconnect, ReasonCode.CommunicationError, text);
                    StartDisconnectFromState(SessionBase.State.Finalizing);
                }
            }
        }

        private void OnSendCompleted(Exception error, int size)
        {
            try
            {
                if (error == null)
                {
                    bool sendFlag = false;
                    ArraySegment<byte> segment = new ArraySegment<byte>();

                    lock (stateMutex_)
                    {
                        // Bytes leave the queue only after the socket confirms them, so
                        // BytesPending includes the segment in flight.
                        _sendQueue.ReleaseBytes(size);
                        OnBytesSentUnsafe(size);

                        // Once Disconnecting, the chain of sends stops here even if bytes remain.
                        if (state_ != SessionBase.State.Disconnecting && _sendQueue.BytesPending != 0)
                        {
                            sendFlag = true;
                            segment = _sendQueue.GetPendingSegment();
                        }
                    }

                    // The next segment is handed over outside the lock; its completion comes back
                    // to this method and keeps the chain going.
                    if (sendFlag)
                        _socketWrapper.Send(segment);

                    ListenerOnSend(size);
                }
                else if (!(error is AbortException))
                {
                    log_.LogError(error.Message);
                    OnSocketIOError(error.Message);
                }
            }
            catch (Exception err)
            {
                log_.LogError(err.Message);
                OnSocketIOError(err.Message);
            }
        }

        private void OnReceiveCompleted(Exception error, int size)
        {
            try
            {
                if (error == null)
                {
                    // A zero-byte receive means the peer closed the connection, and it is treated
                    // like any other I/O error.
                    if (size == 0)
                    {
                        log_.LogInfo("Received EOF");
                        OnSocketIOError("Received EOF");
                    }
                    else
                    {
                        lock (stateMutex_)
                        {
                            OnBytesReceived(size);
                        }

                        // Tells the receive queue how many bytes the last receive put into its
                        // buffer, before parsing starts.
                        _receiveQueue.SetBufferSize(size);

                        // The first message is handled directly on this thread; any further ones
                        // go through _processMsgOp.
                        OnProcessMsg(null);
                    }
                }
                else if (!(error is AbortException))
                {
                    log_.LogError(error.Message);
                    OnSocketIOError(error.Message);
                }
            }
            catch (Exception err)
            {
                log_.LogError(err.Message);
                OnSocketIOError(err.Message);
            }
        }

        /// <summary>
        /// Handles at most one message per call. A false result from ProcessMessageData stops the
        /// loop here, with no further processing and no new receive, which is how a disconnect ends
        /// reading.
        /// </summary>
        private void OnProcessMsg(Operation op)
        {
            try
            {
                MessageData messageData;
                if (_receiveQueue.TryReadMsg(out messageData))
                {
                    bool nextStep = ProcessMessageData(messageData);
                    if (!nextStep) return;
                }

                // Leftover data schedules another pass through the completion queue; otherwise the
                // next receive is issued into the same buffer.
                if (_receiveQueue.HasPendingData)
                    _processMsgOp.Execute();
                else
                    _socketWrapper.Receive(_receiveQueue.Buffer);
            }
            catch (Exception err)
            {
                log_.LogError(err.Message);
                OnSocketIOError(err.Message);
            }
        }

        /// <summary>
        /// The message type id is the int at offset 4 of the message data. Built-in connect,
        /// disconnect and heartbeat types are checked first, then the protocol's own types; an
        /// unknown id is handled as an I/O error.
        /// </summary>
        private bool ProcessMessageData(MessageData msgData)
        {
            try
            {
                int typeId = msgData.GetInt(4);

                if (typeId == ConnectMessageInfo.Instance.Id)
                {
                    ConnectMessage msg = new ConnectMessage(ConnectMessageInfo.Instance, msgData);
                    if (logMessages_) log_.LogMessageIn(msg);
                    if (!OnReceiveConnectMessage(msg, msgData)) return false;
                }
                else if (typeId == DisconnectMessageInfo.Instance.Id)
                {
                    DisconnectMessage msg = CreateDisconnectMessage(msgData);
                    if (logMessages_) log_.LogMessageIn(msg);
                    if (!OnReceiveDisconnectMessage(msg)) return false;
                }
                else if (typeId == HeartbeatMessageInfo.Instance.Id)
                {
                    HeartbeatMessage msg = new HeartbeatMessage(HeartbeatMessageInfo.Instance, msgData);
                    if (logMessages_) log_.LogMessageIn(msg);
                    if (!OnReceiveHeartbeatMessage(msg)) return false;
                }
                else
                {
                    MessageInfo msgInfo = protocol_.FindMessageInfo(typeId);
                    if (msgInfo == null)
                    {
                        log_.LogError("Invalid message type : {0}", typeId);
                        OnSocketIOError(String.Format("Invalid message type : {0}", typeId));
                        return false;
                    }

                    Message msg = new Message(msgInfo, msgData);
                    if (logMessages_) log_.LogMessageIn(msg);
                    if (!OnReceiveMessage(msg)) return false;
                }

                // Delivers whatever event the handler set for this message before the next one is
                // read.
                DispatchEvent();
            }
            catch (Exception err)
            {
                log_.LogError("{0}: {1}", nameof(ProcessMessageData), err.Message);
            }

            lock (stateMutex_)
            {
                if (state_ == SessionBase.State.Disconnecting)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// lastReceiveTickCount_ is refreshed by every incoming message, so any traffic counts
        /// against the timeout.
        /// </summary>
        private bool OnReceiveConnectMessage(ConnectMessage connectMessage, MessageData messageData)
        {
            lock (stateMutex_)
            {
                lastReceiveTickCount_ = Environment.TickCount;

                if (state_ == SessionBase.State.Initializing)
                {
                    serverProtocolMajorVersion_ = connectMessage.MajorVersion;
                    serverProtocolMinorVersion_ = connectMessage.MinorVersion;
                    serverHeartbeatInterval_ = connectMessage.HeartbeatInterval;
                    serverSessionGuid_ = new Guid(connectMessage.SessionGuid);
                    serverCoreVersion_ = connectMessage.CoreVersion;

                    // On a major version mismatch a VersionMismatch disconnect is queued, but the
                    // session stays Initializing and keeps reading; the server's disconnect reply
                    // or the idle timeout ends it.
                    if (serverProtocolMajorVersion_ != protocol_.MajorVersion)
                    {
                        log_.LogError("Invalid protocol major version : Server {0} vs Client {1}",
                            serverProtocolMajorVersion_, protocol_.MajorVersion);

                        SendDisconnectMessage(ReasonCode.VersionMismatch,
                            String.Format("Invalid protocol major version : Server {0} vs Client {1}",
                                serverProtocolMajorVersion_, protocol_.MajorVersion));
                    }
                    else
                    {
                        protocolMajorVersion_ = serverProtocolMajorVersion_;
                        // The lower minor version of the two sides is used: server 3 and client 5
                        // give 3.
                        if (serverProtocolMinorVersion_ < protocol_.MinorVersion)
                            protocolMinorVersion_ = serverProtocolMinorVersion_;
                        else
                            protocolMinorVersion_ = protocol_.MinorVersion;

                        coreVersion_ = Common.ResolveCoreVersion(serverCoreVersion_);

                        messageData.ProtocolMajorVersion = protocolMajorVersion_;
                        messageData.ProtocolMinorVersion = protocolMinorVersion_;
                        messageData.CoreVersion = coreVersion_;

                        log_.LogInfo("Protocol Version: MajorVersion={0} MinorVersion={1} Core={2}",
                            protocolMajorVersion_, protocolMinorVersion_, coreVersion_);
                        log_.LogInfo("ServerSessionGuid : {0}", serverSessionGuid_);

                        // Set directly rather than through SetEventUnsafe; DispatchEvent in
                        // ProcessMessageData delivers the Connect event right after.
                        event_.type_ = EventType.Connect;
                        ChangeStateUnsafe(SessionBase.State.Active);
                    }

                    return true;
                }

                // A second connect message on an Active session is a protocol error, and the
                // session is dropped, with a reconnect possible.
                if (state_ == SessionBase.State.Active)
                {
                    SetEventUnsafe(EventType.Disconnect, ReasonCode.UnexpectedMessage,
                        UnexpectedMessageString(connectMessage));
                    StartDisconnectFromState(SessionBase.State.Active);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A heartbeat only refreshes the receive time, which keeps CheckNotIdle from timing out.
        /// During the handshake it is unexpected and ends the attempt.
        /// </summary>
        private bool OnReceiveHeartbeatMessage(HeartbeatMessage heartbeatMessage)
        {
            lock (stateMutex_)
            {
                lastReceiveTickCount_ = Environment.TickCount;

                if (state_ == SessionBase.State.Initializing)
                {
                    SetEventUnsafe(EventType.ConnectError, ReasonCode.UnexpectedMessage,
                        UnexpectedMessageString(heartbeatMessage));
                    StartDisconnectFromState(SessionBase.State.Initializing);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Always returns false, since any disconnect message ends reading. In Finalizing this is
        /// the server's reply to the client's own disconnect, and its reason is passed on as the
        /// event.
        /// </summary>
        private bool OnReceiveDisconnectMessage(DisconnectMessage disconnectMessage)
        {
            lock (stateMutex_)
            {
                lastReceiveTickCount_ = Environment.TickCount;

                if (state_ == SessionBase.State.Initializing)
                {
                    SetEventUnsafe(EventType.ConnectError, disconnectMessage.Reason, disconnectMessage.Text);
                    StartDisconnectFromState(SessionBase.State.Initializing);
                    return false;
                }

                if (state_ == SessionBase.State.Active)
                {
                    SetEventUnsafe(EventType.Disconnect, disconnectMessage.Reason, disconnectMessage.Text);
                    StartDisconnectFromState(SessionBase.State.Active);
                    return false;
                }

                if (state_ == SessionBase.State.Finalizing)
                {
                    SetEventUnsafe(EventType.Disconnect, disconnectMessage.Reason, disconnectMessage.Text);
                    StartDisconnectFromState(SessionBase.State.Finalizing);
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Application messages become the pending event in both Active and Finalizing, so messages
        /// the server sent before seeing the client's disconnect are still delivered.
        /// </summary>
        private bool OnReceiveMessage(Message message)
        {
            lock (stateMutex_)
            {
                lastReceiveTickCount_ = Environment.TickCount;

                if (state_ == SessionBase.State.Initializing)
                {
                    SetEventUnsafe(EventType.ConnectError, ReasonCode.UnexpectedMessage,
                        UnexpectedMessageString(message));
                    StartDisconnectFromState(SessionBase.State.Initializing);
                    return false;
                }

                if (state_ == SessionBase.State.Active)
                {
                    SetEventUnsafe(message);
                    return true;
                }

                if (state_ == SessionBase.State.Finalizing)
                {
                    SetEventUnsafe(message);
                    return true;
                }
            }

            return true;
        }

        #endregion
    }
}
