/*
 * Runs a TCP server, plain or TLS by option. A listen thread accepts connections and wraps each
 * one in a Session, and session threads complete the queued socket operations from one shared
 * completion queue. Each session reads length-prefixed frames, negotiates the protocol version in
 * a Connect handshake, sends heartbeats, enforces receive timeouts and reports connects, messages
 * and disconnects to the ServerListener. Outgoing frames pass through a fixed per-session ring
 * buffer that one send at a time drains. The server mutex guards server state and the session
 * list, and each session mutex guards its own session. The listener can only be set while stopped,
 * so the usual order is construct, set Listener, Start, then Stop and Join or Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace SelveRel.Net.Core
{
    /// <summary>
    /// Owns the listen thread, the session threads, the completion queue, the log service and every
    /// live Session. Its stateMutex_ guards state_, sessionId_, sessionCount_, the session map and
    /// list, and the thread fields. It is taken before any session mutex wherever both are held, as
    /// in Stop, Send, Disconnect, the log flag setters and the idle loop.
    /// </summary>
    public class Server : IDisposable
    {
        /// <summary>
        /// Start moves Inactive to Active, and Stop moves Active to Stopping. Join moves Stopping
        /// back to Inactive once the listen thread and every session thread have unregistered. Only
        /// Inactive allows Start or a new Listener.
        /// </summary>
        private enum State
        {
            Inactive,
            Active,
            Stopping
        }

        /// <summary>
        /// One Session serves one accepted connection. The listen thread constructs it, links it
        /// into the server and calls Initialize. After that, completion handlers on the session
        /// threads and OnIdle on the listen thread drive it, and it ends in OnDisconnectComplete,
        /// which unlinks it from the server.
        /// </summary>
        public class Session
        {
            /// <summary>
            /// 64 * 1024 * 1024 is 67,108,864 bytes. The same bound applies to the length prefix of
            /// each incoming frame and to each outgoing frame, and the smallest size allowed either
            /// way is 8.
            /// </summary>
            private const int MaxMessageSize = 64 * 1024 * 1024;

            /// <summary>
            /// These links belong to the server's session list. Only AddSession and RemoveSession
            /// change them, under the server's stateMutex_, so walking the list through them is
            /// valid only while that mutex is held.
            /// </summary>
            internal Session nextSession_;
            internal Session prevSession_;

            private Server server_;
            private int sessionId_;
            private Connection connection_;
            private Log log_;
            private bool logEvents_;
            private bool logStates_;
            private bool logMessages_;
            private object data_;

            /// <summary>
            /// Generated by the listen thread for each connection. It names this session's log file
            /// and goes to the client as the session guid in the Connect ack.
            /// </summary>
            private Guid sessionGuid_;
            /// <summary>
            /// Guards state_, event_, the send ring counters, the tick counts, statistics_, data_
            /// and the log flags. The receive offsets stay outside it because only one receive is
            /// ever armed at a time, and each receive completion arms the next.
            /// </summary>
            private object stateMutex_;
            private State state_;
            /// <summary>
            /// The client fields hold what the Connect frame announced. protocolMajorVersion_,
            /// protocolMinorVersion_ and coreVersion_ hold the negotiated values, and they are set
            /// only when the major versions match.
            /// </summary>
            private int clientProtocolMajorVersion_;
            private int clientProtocolMinorVersion_;
            private Guid clientSessionGuid_;
            private int clientCoreVersion_;
            private int protocolMajorVersion_;
            private int protocolMinorVersion_;
            private int coreVersion_;
            private int receiveTimeout_;
            /// <summary>
            /// The heartbeat period announced by the client. OnIdle uses it, not this server's own
            /// interval, to decide when an idle Active session sends a heartbeat.
            /// </summary>
            private int clientHeartbeatInterval_;
            /// <summary>
            /// sendData_ is also the buffer of sendOperation_, so sends read straight from the
            /// ring. After construction, its begin, end and size counters change only under
            /// stateMutex_, in SendMessageInternal1, SendMessageInternal2 and the two send
            /// completion handlers.
            /// </summary>
            private byte[] sendData_;
            private int sendDataSize_;
            private int sendDataBegin_;
            private int sendDataEnd_;
            /// <summary>
            /// The 4-byte length prefix is read into messageSizeData_ in as many pieces as the
            /// connection delivers. The offset is the next byte to fill and the size is the count
            /// of bytes still missing. Example: a first read of 1 byte leaves offset 1 and size 3,
            /// and the read is armed again for the remaining 3.
            /// </summary>
            private byte[] messageSizeData_;
            private int messageSizeDataOffset_;
            private int messageSizeDataSize_;
            /// <summary>
            /// One MessageData is reused for every incoming frame. The body of the current frame is
            /// read into it, and messages built from it share its bytes until the next frame
            /// overwrites them.
            /// </summary>
            private MessageData messageData_;
            private int messageDataOffset_;
            private int messageDataSize_;
            /// <summary>
            /// initOperation_ runs once per session, and sendOperation_ carries the single
            /// in-flight send. The two receive operations alternate, prefix then body, so at most
            /// one of them is armed at any moment.
            /// </summary>
            private InitOperation initOperation_;
            private SendOperation sendOperation_;
            private ReceiveOperation receiveMessageSizeOperation_;
            private ReceiveOperation receiveMessageDataOperation_;
            /// <summary>
            /// Its completion runs OnDisconnectComplete on a session thread. The State passed to
            /// Execute travels with it as the fromState argument.
            /// </summary>
            private EmptyOperation<State> disconnectOperation_;
            /// <summary>
            /// Used only in the Throughput2 mode. It is built around sendOperation_ and queued on
            /// the same completion queue as the other operations.
            /// </summary>
            private StartSendOperation _startSendOperation;
            /// <summary>
            /// Set once in the constructor from OptimizationType. It is SendMessageInternal2 for
            /// Throughput2 and SendMessageInternal1 for every other value.
            /// </summary>
            private Action<Message> _internalSendAction;
            /// <summary>
            /// The disconnect text kept while Finalizing. A server Disconnect stores its own reason
            /// text and a client Disconnect stores the client's text. The final Disconnect event
            /// raised from a receive or send error reports it.
            /// </summary>
            private string disconnectText_;
            /// <summary>
            /// Initializing lasts until an accepted Connect frame, and Active is the normal state.
            /// Finalizing follows a Disconnect sent or received, while reading goes on.
            /// Disconnecting means the disconnect operation has been queued. No transition leaves
            /// it, and the receive and send handlers stop arming new work once it is reached.
            /// </summary>
            private enum State
            {
                Initializing,
                Active,
                Finalizing,
                Disconnecting
            }
            /// <summary>
            /// Null means no event is pending. DispatchEvent acts on Connect, Disconnect,
            /// CommunicationError and Message, and it resets the type to Null after each one.
            /// </summary>
            private enum EventType
            {
                Null,
                Connect,
                ConnectError,
                CommunicationError,
                Disconnect,
                Message
            }
            /// <summary>
            /// Holds one pending event: the message for Message, and the reason code and text for
            /// Disconnect and CommunicationError.
            /// </summary>
            private struct Event
            {
                public EventType type_;
                public Message message_;
                public string string_;
                public ReasonCode reason_;
            }
            /// <summary>
            /// A single slot. The state handlers write it under stateMutex_, and DispatchEvent
            /// reads it after the handler returns. A later write before dispatch replaces an
            /// earlier one.
            /// </summary>
            private Event event_;
            /// <summary>
            /// Millisecond stamps from Environment.TickCount. OnIdle compares them with
            /// receiveTimeout_, the client heartbeat interval and the server's DisconnectTimeout.
            /// </summary>
            private int lastReceiveTickCount_;
            private int lastSendTickCount_;
            private int disconnectTickCount_;
            /// <summary>
            /// True from a server-initiated Disconnect until the disconnect timer in OnIdle fires.
            /// It is the only switch that arms that timer.
            /// </summary>
            private bool waitDisconnectMessage_;
            /// <summary>
            /// Byte counters for this session, reset by Initialize. Sent bytes are counted as each
            /// send completes or a direct write returns. Received bytes are counted as each prefix
            /// or body read completes, so the 4 prefix bytes of each frame are included.
            /// </summary>
            private ServerStatistics statistics_;

            /// <summary>
            /// Builds the log, buffers and operations but starts no I/O, which Initialize does. If
            /// any step throws, the connection is closed and the log is closed and joined before
            /// the exception goes on. The listen thread then logs it and keeps accepting, with this
            /// session never linked.
            /// </summary>
            internal Session(Server server, int sessionId, Guid sessionGuid, Connection connection)
            {
                prevSession_ = null;
                nextSession_ = null;

                server_ = server;
                sessionId_ = sessionId;
                connection_ = connection;
                sessionGuid_ = sessionGuid;
                // Each session logs to its own file, named from the session guid, under the
                // server's log service.
                log_ = new Log(server.logService_, string.Format("{0}.log", sessionGuid_));
                log_.Open();
                try
                {
                    log_.LogInfo("Server {0} {1}.{2}", server_.protocol_.Name, server_.protocol_.MajorVersion, server_.protocol_.MinorVersion);

                    logEvents_ = server.logEvents_;
                    logStates_ = server.logStates_;
                    logMessages_ = server.logMessages_;
                    data_ = null;

                    stateMutex_ = new object();
                    // The send buffer has a fixed size per session. Send fails with an overflow
                    // instead of growing it when the peer reads too slowly.
                    sendData_ = new byte[server_.options_.SendBufferSize];
                    sendDataSize_ = 0;
                    sendDataBegin_ = 0;
                    sendDataEnd_ = 0;
                    event_.type_ = EventType.Null;
                    // The prefix buffer is fixed at 4 bytes and reused for every frame.
                    messageSizeData_ = new byte[4];
                    messageSizeDataOffset_ = 0;
                    messageSizeDataSize_ = 0;
                    // messageData_ starts empty, and Resize sizes it for each incoming frame once
                    // its prefix is complete.
                    messageData_ = new MessageData();
                    messageDataOffset_ = 0;
                    messageDataSize_ = 0;

                    // Every operation of every session completes on this shared queue. When there
                    // are several session threads, a send completion and a receive completion of
                    // the same session can run at the same time, which is why the shared counters
                    // are read and written under stateMutex_.
                    CompletionQueue completionQueue = server.completionQueue_;

                    // The casts assume the accepted connection matches ConnectionType. If it does
                    // not, the cast throws, the catch below closes the connection, and the listen
                    // thread logs the error.
                    if (server_.options_.ConnectionType == ConnectionType.Socket)
                    {
                        initOperation_ = new SocketInitOperation
                        {
                            SocketConnection = (SocketConnection)connection
                        };
                        sendOperation_ = new SocketSendOperation
                        {
                            SocketConnection = (SocketConnection)connection
                        };
                        receiveMessageSizeOperation_ = new SocketReceiveOperation
                        {
                            SocketConnection = (SocketConnection)connection
                        };
                        receiveMessageDataOperation_ = new SocketReceiveOperation
                        {
                            SocketConnection = (SocketConnection)connection
                        };
                    }
                    else
                    {
                        initOperation_ = new SecureSocketInitOperation
                        {
                            SecureSocketConnection = (SecureSocketConnection)connection
                        };
                        sendOperation_ = new SecureSocketSendOperation
                        {
                            SecureSocketConnection = (SecureSocketConnection)connection
                        };
                        receiveMessageSizeOperation_ = new SecureSocketReceiveOperation
                        {
                            SecureSocketConnection = (SecureSocketConnection)connection
                        };
                        receiveMessageDataOperation_ = new SecureSocketReceiveOperation
                        {
                            SecureSocketConnection = (SecureSocketConnection)connection
                        };
                    }
                    
                    // All handlers are wired before Initialize can start the init operation, so
                    // the first completion already finds its handler.
                    initOperation_.CompletionQueue = completionQueue;
                    initOperation_.OnComplete = OnInitComplete;
                    sendOperation_.CompletionQueue = completionQueue;
                    sendOperation_.Data = sendData_;
                    // The handler and the send entry point are chosen as a pair.
                    // SendMessageInternal2 queues its first send through _startSendOperation, and
                    // OnSendComplete2 issues follow-up sends outside the lock.
                    if (server_.options_.OptimizationType == OptimizationType.Throughput2)
                    {
                        sendOperation_.OnComplete = OnSendComplete2;
                        _internalSendAction = SendMessageInternal2;
                    }
                    else
                    {
                        sendOperation_.OnComplete = OnSendComplete;
                        _internalSendAction = SendMessageInternal1;
                    }
                    _startSendOperation = new StartSendOperation(sendOperation_) { CompletionQueue = completionQueue };
                    receiveMessageSizeOperation_.CompletionQueue = completionQueue;
                    // The prefix read always targets the fixed 4-byte messageSizeData_ array,
                    // unlike the body read, whose array can change.
                    receiveMessageSizeOperation_.Data = messageSizeData_;
                    receiveMessageSizeOperation_.OnComplete = OnReceiveMessageSizeComplete;
                    receiveMessageDataOperation_.CompletionQueue = completionQueue;
                    receiveMessageDataOperation_.Data = messageData_.Data;
                    receiveMessageDataOperation_.OnComplete = OnReceiveMessageDataComplete;
                    disconnectOperation_ = new EmptyOperation<State>();
                    disconnectOperation_.CompletionQueue = completionQueue;
                    disconnectOperation_.OnComplete = OnDisconnectComplete;
                    // The receive timeout is ten of this server's heartbeat intervals. Example: an
                    // interval of 1000 ms gives 10000 ms of silence before disconnect.
                    receiveTimeout_ = 10 * server_.options_.HeartbeatInterval;
                    // Starting the clock at construction puts the handshake under the receive
                    // timeout. A client that never sends Connect is dropped by OnIdle once
                    // receiveTimeout_ has passed.
                    lastReceiveTickCount_ = Environment.TickCount;
                    disconnectText_ = null;
                    waitDisconnectMessage_ = false;
                }
                catch
                {
                    connection.Close();
                    log_.Close();
                    log_.Join();
                    throw;
                }
            }

            /// <summary>
            /// The id that keys this session's slot in the server map. RemoveSession and
            /// FindSession compare it to reject a slot that now holds a later session.
            /// </summary>
            public int Id
            {
                get { return sessionId_; }
            }

            public Guid Guid
            {
                get { return sessionGuid_; }
            }

            #region ISession

            /// <summary>
            /// True only between an accepted Connect and the start of Finalizing or Disconnecting.
            /// </summary>
            public bool IsActive
            {
                get
                {
                    lock (stateMutex_)
                    {
                        return state_ == State.Active;
                    }
                }
            }

            /// <summary>
            /// Caller data attached to the session. It starts as null, and the session itself never
            /// reads it.
            /// </summary>
            public object Data
            {
                get
                {
                    lock (stateMutex_)
                    {
                        return data_;
                    }
                }
                set
                {
                    lock (stateMutex_)
                    {
                        data_ = value;
                    }
                }
            }

            /// <summary>
            /// Per-session copies of the server log flags. The server setters overwrite them on all
            /// live sessions, so a value set here lasts until the next server-wide change.
            /// </summary>
            public bool LogEvents
            {
                get
                {
                    lock (stateMutex_)
                    {
                        return logEvents_;
                    }
                }
                set
                {
                    lock (stateMutex_)
                    {
                        logEvents_ = value;
                    }
                }
            }

            public bool LogStates
            {
                get
                {
                    lock (stateMutex_)
                    {
                        return logStates_;
                    }
                }
                set
                {
                    lock (stateMutex_)
                    {
                        logStates_ = value;
                    }
                }
            }

            public bool LogMessages
            {
                get
                {
                    lock (stateMutex_)
                    {
                        return logMessages_;
                    }
                }
                set
                {
                    lock (stateMutex_)
                    {
                        logMessages_ = value;
                    }
                }
            }

            /// <summary>
            /// This getter and the handshake getters below throw DisconnectedException in every
            /// state except Active. That includes Finalizing, even though the negotiated values are
            /// still stored then.
            /// </summary>
            public int ClientMajorVersion
            {
                get
                {
                    lock (stateMutex_)
                    {
                        if (state_ != State.Active)
                            throw new DisconnectedException(string.Format("Session is not connected : {0}({1})", server_.name_, sessionGuid_));

                        return clientProtocolMajorVersion_;
                    }
                }
            }

            public int ClientMinorVersion
            {
                get
                {
                    lock (stateMutex_)
                    {
                        if (state_ != State.Active)
                            throw new DisconnectedException(string.Format("Session is not connected : {0}({1})", server_.name_, sessionGuid_));

                        return clientProtocolMinorVersion_;
                    }
                }
            }

            public int MajorVersion
            {
                get
                {
                    lock (stateMutex_)
                    {
                        if (state_ != State.Active)
                            throw new DisconnectedException(string.Format("Session is not connected : {0}({1})", server_.name_, sessionGuid_));

                        return protocolMajorVersion_;
                    }
                }
            }

            public int MinorVersion
            {
                get
                {
                    lock (stateMutex_)
                    {
                        if (state_ != State.Active)
                            throw new DisconnectedException(string.Format("Session is not connected : {0}({1})", server_.name_, sessionGuid_));

                        return protocolMinorVersion_;
                    }
                }
            }

            public Guid ClientGuid
            {
                get
                {
                    lock (stateMutex_)
                    {
                        if (state_ != State.Active)
                            throw new DisconnectedException(string.Format("Session is not connected : {0}({1})", server_.name_, sessionGuid_));

                        return clientSessionGuid_;
                    }
                }
            }

            /// <summary>
            /// The Active check also keeps this getter from touching connection_ after teardown,
            /// which sets it to null while in Disconnecting.
            /// </summary>
            public IPEndPoint ClientEndPoint
            {
                get
                {
                    lock (stateMutex_)
                    {
                        if (state_ != State.Active)
                            throw new DisconnectedException(string.Format("Session is not connected : {0}({1})", server_.name_, sessionGuid_));

                        return connection_.RemoteEndPoint;
                    }
                }
            }

            public int SendDataLevel
            {
                get
                {
                    lock (stateMutex_)
                    {
                        // The fill level is a whole percentage, rounded down. Example: 300 bytes
                        // queued in a 1024-byte buffer read as 29.
                        return (100 * sendDataSize_) / sendData_.Length;
                    }
                }
            }

            /// <summary>
            /// Returns the counters as read under the lock. Server.Statistics sums this value over
            /// the live sessions.
            /// </summary>
            public ServerStatistics Statistics
            {
                get
                {
                    lock (stateMutex_)
                    {
                        return statistics_;
                    }
                }
            }

            /// <summary>
            /// Called once by the listen thread, under the server mutex, right after AddSession.
            /// The counters are reset before the state is set. The init operation's completion then
            /// arms the first prefix read.
            /// </summary>
            public void Initialize()
            {
                lock (stateMutex_)
                {
                    statistics_.SendDataSize = 0;
                    statistics_.ReceiveDataSize = 0;

                    state_ = State.Initializing;
                    if (logStates_)
                        log_.LogState("{0}", state_);

                    initOperation_.Execute();
                }
            }

            /// <summary>
            /// Starts a graceful close. Exceptions, such as a frame size error from
            /// SendMessageInternal, are logged to the session log and not passed to the caller.
            /// </summary>
            public void Disconnect(Reason reason)
            {
                try
                {
                    lock (stateMutex_)
                    {
                        switch (state_)
                        {
                            // Before the handshake ends there is nothing to tell the peer, and the
                            // disconnect goes straight to teardown. From Active a Disconnect frame
                            // is queued, and the session waits in Finalizing for the client's
                            // echo.
                            case State.Initializing:
                                {
                                    if (logEvents_)
                                        log_.LogEvent("Disconnect({0})", reason);

                                    // No event is recorded here. The later OnDisconnectComplete
                                    // therefore dispatches nothing, and the listener, which never
                                    // saw OnConnect, gets no OnDisconnect.
                                    state_ = State.Disconnecting;
                                    if (logStates_)
                                        log_.LogState("{0}", state_);

                                    // The argument is the state to report from, not the current
                                    // state. Active here only picks the teardown path in the
                                    // completion handler.
                                    disconnectOperation_.Execute(State.Active);
                                    return;
                                }
                            case State.Active:
                                {
                                    if (logEvents_)
                                        log_.LogEvent("Disconnect({0})", reason);

                                    // Kept so that the final Disconnect event, raised when the
                                    // close completes from Finalizing, reports this text.
                                    disconnectText_ = reason.Text;

                                    DisconnectMessage disconnectMessage = CreateDisconnectMessage();
                                    disconnectMessage.Reason = reason.Code;
                                    disconnectMessage.Text = reason.Text;
                                    SendMessageInternal(disconnectMessage);

                                    state_ = State.Finalizing;

                                    // Starts the timer that OnIdle compares with
                                    // options_.DisconnectTimeout. The general receive timeout
                                    // keeps running as well.
                                    disconnectTickCount_ = Environment.TickCount;
                                    waitDisconnectMessage_ = true;

                                    if (logStates_)
                                        log_.LogState("{0}", state_);

                                    return;
                                }
                            // Repeated Disconnect calls while already closing only log. They
                            // neither queue a second frame nor change the state.
                            case State.Finalizing:
                                {
                                    if (logEvents_)
                                        log_.LogEvent("Disconnect({0})", reason);

                                    return;
                                }
                            case State.Disconnecting:
                                {
                                    if (logEvents_)
                                        log_.LogEvent("Disconnect({0})", reason);

                                    return;
                                }
                        }
                    }
                }
                catch (Exception e)
                {
                    log_.LogError(e.Message);
                }
            }

            /// <summary>
            /// Unlike Disconnect, Stop sends no frame. It goes straight to Disconnecting, and the
            /// peer only sees the connection close. Exceptions are logged to the session log and
            /// not rethrown.
            /// </summary>
            public void Stop()
            {
                try
                {
                    lock (stateMutex_)
                    {
                        switch (state_)
                        {
                            case State.Initializing:
                                {
                                    if (logEvents_)
                                        log_.LogEvent("Stop()");

                                    state_ = State.Disconnecting;
                                    if (logStates_)
                                        log_.LogState("{0}", state_);

                                    disconnectOperation_.Execute(State.Active);
                                    return;
                                }
                            case State.Active:
                                {
                                    if (logEvents_)
                                        log_.LogEvent("Stop()");

                                    // OnDisconnectComplete dispatches this Disconnect event, with
                                    // ServerRequest and no text, once the connection is closed and
                                    // the session unlinked.
                                    event_.type_ = EventType.Disconnect;
                                    event_.reason_ = ReasonCode.ServerRequest;
                                    event_.string_ = null;

                                    state_ = State.Disconnecting;

                                    if (logStates_)
                                        log_.LogState("{0}", state_);

                                    disconnectOperation_.Execute(State.Active);
                                    return;
                                }
                            // A stop during Finalizing abandons the wait for the client's echo and
                            // closes at once, still reporting a server-requested disconnect.
                            case State.Finalizing:
                                {
                                    if (logEvents_)
                                        log_.LogEvent("Stop()");

                                    event_.type_ = EventType.Disconnect;
                                    event_.reason_ = ReasonCode.ServerRequest;
                                    event_.string_ = null;

                                    state_ = State.Disconnecting;

                                    if (logStates_)
                                        log_.LogState("{0}", state_);

                                    disconnectOperation_.Execute(State.Finalizing);
                                    return;
                                }
                            // A session that is already tearing down is left alone, so Server.Stop
                            // can call this on every session.
                            case State.Disconnecting:
                                {
                                    if (logEvents_)
                                        log_.LogEvent("Stop()");

                                    return;
                                }
                        }
                    }
                }
                catch (Exception e)
                {
                    log_.LogError(e.Message);
                }
            }

            /// <summary>
            /// Queues one message for this session. It throws DisconnectedException outside Active,
            /// and SendBufferOverflowException when the frame plus 64 bytes would not fit.
            /// </summary>
            public void Send(Message message)
            {
                if (logEvents_)
                    log_.LogEvent("Send({0})", message);

                // The caller's protocol version fields are swapped for the negotiated ones only
                // while this send runs. They are restored afterwards, so one Message can be
                // broadcast to sessions that negotiated different minor versions. If the send
                // throws, the restore is skipped.
                int protocolMajorVersion = message.Data.ProtocolMajorVersion;
                int protocolMinorVersion = message.Data.ProtocolMinorVersion;
                message.Data.ProtocolMajorVersion = protocolMajorVersion_;
                message.Data.ProtocolMinorVersion = protocolMinorVersion_;

                lock (stateMutex_)
                {
                    if (state_ != State.Active)
                        throw new DisconnectedException(string.Format("Session is not connected : {0}({1})", server_.name_, sessionGuid_));

                    // The 64 extra bytes leave room for internally queued frames, such as the
                    // heartbeat, disconnect or ack messages. Those go through SendMessageInternal
                    // without this check.
                    if (sendDataSize_ + message.Data.Size + 64 > sendData_.Length)
                        throw new SendBufferOverflowException(string.Format("Session send buffer overflow : {0}({1})", server_.name_, sessionGuid_));

                    // Example: with a 1024-byte buffer and 900 bytes queued, a 100-byte message
                    // needs 1064 and is refused. With 800 queued it needs 964 and is accepted.
                    SendMessageInternal(message);
                }

                message.Data.ProtocolMajorVersion = protocolMajorVersion;
                message.Data.ProtocolMinorVersion = protocolMinorVersion;
            }

            /// <summary>
            /// These write to this session's own log file, not to the server log.
            /// </summary>
            public void LogError(string format, params object[] args)
            {
                log_.LogError(format, args);
            }

            public void LogWarning(string format, params object[] args)
            {
                log_.LogWarning(format, args);
            }

            public void LogInfo(string format, params object[] args)
            {
                log_.LogInfo(format, args);
            }

            public void LogEvent(string format, params object[] args)
            {
                log_.LogEvent(format, args);
            }

            public void LogState(string format, params object[] args)
            {
                log_.LogState(format, args);
            }

            #endregion

            /// <summary>
            /// Every caller holds stateMutex_, which the ring counters and the one-send-in-flight
            /// rule depend on.
            /// </summary>
            private void SendMessageInternal(Message message)
            {
                _internalSendAction(message);
            }

            /// <summary>
            /// Used for every optimization type except Throughput2, and only Latency adds the
            /// direct write. A frame outside 8 to MaxMessageSize bytes throws before anything is
            /// written or queued.
            /// </summary>
            private void SendMessageInternal1(Message message)
            {
                if (server_.logMessages_)
                    log_.LogMessageOut(message);

                int offset = 0;
                int dataSize = message.Data.Size;

                if (dataSize < 8 || dataSize > MaxMessageSize)
                    throw new Exception(string.Format("Invalid message size : {0}", dataSize));

                // In the Latency mode, when nothing is queued, the message is first written
                // straight to the connection. Only the part not sent (offset/dataSize) is then
                // copied into the ring. A return of -1 or an exception falls through and buffers
                // the whole remainder.
                if (server_.options_.OptimizationType == OptimizationType.Latency && sendDataSize_ == 0)
                {
                    try
                    {
                        int size = connection_.Send(message.Data.Data, offset, dataSize);
                        if (size != -1)
                        {
                            // Example: for a 100-byte message of which Send writes 60, offset
                            // becomes 60 and dataSize 40. Only those 40 bytes are then copied into
                            // the ring below.
                            offset += size;
                            dataSize -= size;
                            
                            // A direct write counts as send activity, so it postpones the next
                            // heartbeat. Its bytes go into the statistics at once, not in a send
                            // completion.
                            lastSendTickCount_ = Environment.TickCount;
                            statistics_.SendDataSize += size;
                            if (dataSize == 0)
                                return;
                        }
                    }
                    catch (Exception e)
                    {
                        log_.LogError(e.Message);
                    }
                }

                // A message that runs past the end of the array is split into two copies, one up
                // to the end and one from index 0. This relies on the caller having checked free
                // space first, so that size2 never reaches sendDataBegin_.
                if (sendDataEnd_ + dataSize > sendData_.Length)
                {
                    // Example: with Length 100 and End 95, a 12-byte message gives size1 of 5 at
                    // 95..99 and size2 of 7 at 0..6.
                    int size1 = sendData_.Length - sendDataEnd_;
                    int size2 = dataSize - size1;

                    Array.Copy(message.Data.Data, offset, sendData_, sendDataEnd_, size1);
                    Array.Copy(message.Data.Data, offset + size1, sendData_, 0, size2);
                }
                else
                {
                    Array.Copy(message.Data.Data, offset, sendData_, sendDataEnd_, dataSize);
                }
                // sendData_ is a ring buffer: sendDataBegin_ is the oldest unsent byte,
                // sendDataEnd_ is the next free byte, and sendDataSize_ is the count between them.
                // Example: with Length 100, End 90 and 20 new bytes, 10 bytes go at 90..99, 10 go
                // at 0..9, and End becomes 10.
                sendDataEnd_ = (sendDataEnd_ + dataSize) % sendData_.Length;
                sendDataSize_ += dataSize;

                // A send is started only when the buffer was empty before this message, which
                // means no send was in flight. Otherwise the completion handler keeps draining,
                // and starting a second send here would put two sends on the same buffer at once.
                if (sendDataSize_ == dataSize)
                {
                    // Example: Begin 90, Size 20 and Length 100 give a first send of 10 bytes at
                    // 90. OnSendComplete then wraps Begin to 0 and sends the other 10.
                    int size = sendDataSize_;
                    // Each send covers only one contiguous run. If the data wraps, the first send
                    // stops at the end of the array and the completion handler sends the rest from
                    // index 0.
                    if (sendDataBegin_ + sendDataSize_ > sendData_.Length)
                        size = sendData_.Length - sendDataBegin_;

                    sendOperation_.Execute(sendDataBegin_, size);
                }
            }

            /// <summary>
            /// Uses the same ring logic as SendMessageInternal1 but has no direct write. Data is
            /// always queued, and the first send is posted on the completion queue.
            /// </summary>
            private void SendMessageInternal2(Message message)
            {
                if (server_.logMessages_)
                    log_.LogMessageOut(message);

                int offset = 0;
                int dataSize = message.Data.Size;

                if (dataSize < 8 || dataSize > MaxMessageSize)
                    throw new Exception(string.Format("Invalid message size : {0}", dataSize));

                if (sendDataEnd_ + dataSize > sendData_.Length)
                {
                    int size1 = sendData_.Length - sendDataEnd_;
                    int size2 = dataSize - size1;

                    Array.Copy(message.Data.Data, offset, sendData_, sendDataEnd_, size1);
                    Array.Copy(message.Data.Data, offset + size1, sendData_, 0, size2);
                }
                else
                {
                    Array.Copy(message.Data.Data, offset, sendData_, sendDataEnd_, dataSize);
                }
                sendDataEnd_ = (sendDataEnd_ + dataSize) % sendData_.Length;
                sendDataSize_ += dataSize;

                if (sendDataSize_ == dataSize)
                {
                    int size = sendDataSize_;
                    if (sendDataBegin_ + sendDataSize_ > sendData_.Length)
                        size = sendData_.Length - sendDataBegin_;

                    // In the Throughput2 mode, the first send is posted through StartSendOperation
                    // on the completion queue rather than run inline, so the caller does not
                    // perform socket I/O while holding stateMutex_.
                    _startSendOperation.Execute(sendDataBegin_, size);
                }
            }

            /// <summary>
            /// Runs once, when the init operation finishes. An AbortException is neither logged nor
            /// treated as an error. Other failures, including ones thrown in this handler, go to
            /// OnInitError.
            /// </summary>
            private void OnInitComplete(Operation operation, Exception exception)
            {
                try
                {
                    if (exception != null)
                    {
                        if (!(exception is AbortException))
                        {
                            log_.LogError(exception.Message);
                            OnInitError(exception.Message);
                        }
                        return;
                    }

                    // The prefix counters are set before taking the lock because no read is armed
                    // yet. Only this handler and the two receive handlers touch them.
                    messageSizeDataOffset_ = 0;
                    messageSizeDataSize_ = 4;

                    lock (stateMutex_)
                    {
                        // If Stop or a timeout has already moved the session to Disconnecting, no
                        // read is armed, and the queued disconnect finishes the teardown.
                        if (state_ != State.Disconnecting)
                        {
                            receiveMessageSizeOperation_.Execute(messageSizeDataOffset_, messageSizeDataSize_);
                        }
                    }
                }
                catch (Exception e)
                {
                    log_.LogError(e.Message);
                    OnInitError(e.Message);
                }
            }

            /// <summary>
            /// Only Initializing reacts, by queueing the disconnect. In any other state the error
            /// leaves the session as it is. No event is recorded, since the listener has not seen
            /// OnConnect.
            /// </summary>
            private void OnInitError(string text)
            {
                lock (stateMutex_)
                {
                    switch (state_)
                    {
                        case State.Initializing:
                            {
                                state_ = State.Disconnecting;
                                if (logStates_)
                                    log_.LogState("{0}", state_);

                                disconnectOperation_.Execute(State.Initializing);
                                return;
                            }
                    }
                }
            }

            /// <summary>
            /// size is the byte count of the send that just finished. Example: with Begin 90, Size
            /// 20 and Length 100, a 10-byte completion makes Begin 0 and Size 10, and a 10-byte
            /// send from index 0 is issued.
            /// </summary>
            private void OnSendComplete(Operation operation, Exception exception, int size)
            {
                try
                {
                    if (exception != null)
                    {
                        if (!(exception is AbortException))
                        {
                            log_.LogError(exception.Message);
                            OnSendError(exception.Message);
                        }
                        return;
                    }

                    lock (stateMutex_)
                    {
                        // This completion matches the in-flight send. It advances Begin modulo
                        // Length, so that a send which ended exactly at the array end wraps Begin
                        // back to 0.
                        sendDataBegin_ = (sendDataBegin_ + size) % sendData_.Length;
                        sendDataSize_ -= size;
                        lastSendTickCount_ = Environment.TickCount;
                        statistics_.SendDataSize += size;

                        // Draining stops once Disconnecting is reached, so no new socket work is
                        // queued while the disconnect operation closes the connection.
                        if (state_ != State.Disconnecting && sendDataSize_ != 0)
                        {
                            int send_size = sendDataSize_;
                            if (sendDataBegin_ + sendDataSize_ > sendData_.Length)
                                send_size = sendData_.Length - sendDataBegin_;

                            sendOperation_.Execute(sendDataBegin_, send_size);
                        }
                    }

                    // OnSend receives the byte count of this completion and is called outside the
                    // session lock. Listener exceptions are swallowed, so they cannot end the send
                    // loop.
                    try
                    {
                        if (server_.listener_ != null)
                            server_.listener_.OnSend(server_, this, size);
                    }
                    catch
                    {
                    }
                }
                catch (Exception e)
                {
                    // Errors thrown here, including from Execute, are treated like a failed send.
                    log_.LogError(e.Message);
                    OnSendError(e.Message);
                }
            }

            /// <summary>
            /// Used in Throughput2 mode, paired with SendMessageInternal2.
            /// </summary>
            private void OnSendComplete2(Operation operation, Exception exception, int size)
            {
                try
                {
                    if (exception != null)
                    {
                        if (!(exception is AbortException))
                        {
                            log_.LogError(exception.Message);
                            OnSendError(exception.Message);
                        }
                        return;
                    }

                    // This handler does the same bookkeeping as OnSendComplete, but it issues the
                    // next send after releasing stateMutex_, so the socket call does not hold the
                    // session lock.
                    bool execute = false;
                    int send_size = 0;
                    lock (stateMutex_)
                    {
                        sendDataBegin_ = (sendDataBegin_ + size) % sendData_.Length;
                        sendDataSize_ -= size;
                        lastSendTickCount_ = Environment.TickCount;
                        statistics_.SendDataSize += size;

                        if (state_ != State.Disconnecting && sendDataSize_ != 0)
                        {
                            execute = true;
                            send_size = sendDataSize_;
                            if (sendDataBegin_ + sendDataSize_ > sendData_.Length)
                                send_size = sendData_.Length - sendDataBegin_;
                        }
                    }

                    // sendDataBegin_ is read here outside the lock. Only this completion path
                    // moves it while a send is in flight, so the value cannot change in between.
                    if (execute)
                        sendOperation_.Execute(sendDataBegin_, send_size);

                    try
                    {
                        if (server_.listener_ != null)
                            server_.listener_.OnSend(server_, this, size);
                    }
                    catch
                    {
                    }
                }
                catch (Exception e)
                {
                    log_.LogError(e.Message);
                    OnSendError(e.Message);
                }
            }

            /// <summary>
            /// Maps a failed send onto the state. Initializing closes quietly. Active reports a
            /// CommunicationError with the error text, and Finalizing reports a Disconnect with the
            /// stored disconnect text. In Disconnecting nothing changes.
            /// </summary>
            private void OnSendError(string text)
            {
                lock (stateMutex_)
                {
                    switch (state_)
                    {
                        case State.Initializing:
                            {
                                state_ = State.Disconnecting;
                                if (logStates_)
                                    log_.LogState("{0}", state_);

                                disconnectOperation_.Execute(State.Initializing);
                                return;
                            }
                        case State.Active:
                            {
                                event_.type_ = EventType.CommunicationError;
                                event_.reason_ = ReasonCode.CommunicationError;
                                event_.string_ = text;

                                state_ = State.Disconnecting;

                                if (logStates_)
                                    log_.LogState("{0}", state_);

                                disconnectOperation_.Execute(State.Active);
                                return;
                            }
                        case State.Finalizing:
                            {
                                event_.type_ = EventType.Disconnect;
                                event_.reason_ = ReasonCode.CommunicationError;
                                event_.string_ = disconnectText_;

                                state_ = State.Disconnecting;

                                if (logStates_)
                                    log_.LogState("{0}", state_);

                                disconnectOperation_.Execute(State.Finalizing);
                                return;
                            }
                    }
                }
            }

            /// <summary>
            /// Handles each piece of the 4-byte prefix. A completion of 0 bytes means the peer
            /// closed its end, and it goes to OnReceiveError like any other receive failure.
            /// </summary>
            private void OnReceiveMessageSizeComplete(Operation operation, Exception exception, int size)
            {
                try
                {
                    if (exception != null)
                    {
                        if (!(exception is AbortException))
                        {
                            log_.LogError(exception.Message);
                            OnReceiveError(exception.Message);
                        }
                        return;
                    }

                    if (size == 0)
                    {
                        log_.LogInfo("Received EOF");
                        OnReceiveError("Received EOF");
                        return;
                    }

                    messageSizeDataOffset_ += size;
                    messageSizeDataSize_ -= size;

                    lock (stateMutex_)
                    {
                        // Any received byte, even part of a prefix, refreshes
                        // lastReceiveTickCount_ and so resets the receive timeout.
                        lastReceiveTickCount_ = Environment.TickCount;
                        statistics_.ReceiveDataSize += size;
                    }

                    if (messageSizeDataSize_ == 0)
                    {
                        // The 4-byte length prefix is little-endian and counts itself, so a prefix
                        // of 12 means 8 more bytes follow. Below 8 there is no room for the prefix
                        // plus the int message id read at offset 4; above 64 MiB the frame is
                        // refused before any buffer is grown.
                        int dataSize = messageSizeData_[0] | (messageSizeData_[1] << 8) | (messageSizeData_[2] << 16) | (messageSizeData_[3] << 24);
                        // A last prefix byte of 0x80 or more lands in the sign bit and gives a
                        // negative int, which the < 8 test also rejects. Example: 67,108,865, one
                        // byte over MaxMessageSize, is refused as well.
                        if (dataSize < 8 || dataSize > MaxMessageSize)
                        {
                            log_.LogError("Invalid message size : {0}", dataSize);
                            OnReceiveError(string.Format("Invalid message size : {0}", dataSize));
                            return;
                        }

                        messageData_.Resize(dataSize);
                        // Resize may hand back a new array, so the receive operation is pointed at
                        // it again before each body read. Otherwise the bytes would land in a
                        // stale buffer.
                        receiveMessageDataOperation_.Data = messageData_.Data;
                        // The prefix bytes were read into messageSizeData_, not into messageData_,
                        // so the body read starts at offset 4 and fills only dataSize - 4 bytes.
                        // The message id at offset 4 therefore arrives with the body.
                        messageDataOffset_ = 4;
                        messageDataSize_ = dataSize - 4;

                        // The state check and the Execute happen under one lock, so a switch to
                        // Disconnecting on another thread cannot come between them.
                        lock (stateMutex_)
                        {
                            if (state_ != State.Disconnecting)
                            {
                                receiveMessageDataOperation_.Execute(messageDataOffset_, messageDataSize_);
                            }
                        }
                    }
                    else
                    {
                        // Part of the prefix is still missing, so the read is armed again for the
                        // remaining bytes at the next offset.
                        lock (stateMutex_)
                        {
                            if (state_ != State.Disconnecting)
                            {
                                receiveMessageSizeOperation_.Execute(messageSizeDataOffset_, messageSizeDataSize_);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    log_.LogError(e.Message);
                    OnReceiveError(e.Message);
                }
            }

            /// <summary>
            /// Handles each piece of the body. Example: a 20-byte frame starts its body read at
            /// offset 4 for 16 bytes. A 6-byte completion leaves offset 10 and 10 bytes, and the
            /// read is armed again.
            /// </summary>
            private void OnReceiveMessageDataComplete(Operation operation, Exception exception, int size)
            {
                try
                {
                    if (exception != null)
                    {
                        if (!(exception is AbortException))
                        {
                            log_.LogError(exception.Message);
                            OnReceiveError(exception.Message);
                        }
                        return;
                    }

                    if (size == 0)
                    {
                        log_.LogError("Received EOF");
                        OnReceiveError("Received EOF");
                        return;
                    }

                    messageDataOffset_ += size;
                    messageDataSize_ -= size;

                    lock (stateMutex_)
                    {
                        lastReceiveTickCount_ = Environment.TickCount;
                        statistics_.ReceiveDataSize += size;
                    }

                    if (messageDataSize_ == 0)
                    {
                        try
                        {
                            // The message id is the int at offset 4, right after the size prefix.
                            // Connect, Disconnect and Heartbeat are handled by the core, and other
                            // ids must be registered in the protocol.
                            int id = messageData_.GetInt(4);
                            
                            // Connect, Disconnect and Heartbeat are checked first against their
                            // fixed info ids. Any other id must be found in the protocol's table.
                            if (id == ConnectMessageInfo.Instance.Id)
                            {
                                var message = new ConnectMessage(ConnectMessageInfo.Instance, messageData_);

                                if (logMessages_)
                                    log_.LogMessageIn(message);

                                // A false result means the handler already started a disconnect.
                                // The method returns without arming another read, because the
                                // connection is going away.
                                if (!OnReceiveConnectMessage(message, messageData_))
                                    return;
                            }
                            else if (id == DisconnectMessageInfo.Instance.Id)
                            {
                                var message = CreateDisconnectMessage(messageData_);

                                if (logMessages_)
                                    log_.LogMessageIn(message);

                                if (!OnReceiveDisconnectMessage(message))
                                    return;
                            }
                            else if (id == HeartbeatMessageInfo.Instance.Id)
                            {
                                var message = new HeartbeatMessage(HeartbeatMessageInfo.Instance, messageData_);

                                if (logMessages_)
                                    log_.LogMessageIn(message);

                                if (!OnReceiveHeartbeatMessage(message))
                                    return;
                            }
                            else
                            {
                                // An id unknown to the protocol is a receive error. In Active that
                                // ends the session with a CommunicationError.
                                MessageInfo messageInfo = server_.protocol_.FindMessageInfo(id);
                                if (messageInfo == null)
                                {
                                    log_.LogError("Invalid message type : {0}", id);
                                    OnReceiveError(string.Format("Invalid message type : {0}", id));
                                    return;
                                }

                                var message = new Message(messageInfo, messageData_);

                                if (server_.logMessages_)
                                    log_.LogMessageIn(message);

                                if (!OnReceiveMessage(message))
                                    return;
                            }

                            // The event is dispatched before the next receive is armed. Callbacks
                            // for one session therefore never overlap, and messages arrive in
                            // order.
                            DispatchEvent();
                        }
                        catch (Exception e)
                        {
                            // A failure while parsing a frame or running a handler is only logged
                            // here. The next prefix read is still armed below, so one bad frame
                            // does not end the session.
                            log_.LogError(e.Message);
                        }

                        // The prefix counters are reset for the next frame, whether or not this
                        // frame was handled.
                        messageSizeDataOffset_ = 0;
                        messageSizeDataSize_ = 4;

                        lock (stateMutex_)
                        {
                            if (state_ != State.Disconnecting)
                            {
                                receiveMessageSizeOperation_.Execute(messageSizeDataOffset_, messageSizeDataSize_);
                            }
                        }
                    }
                    else
                    {
                        lock (stateMutex_)
                        {
                            if (state_ != State.Disconnecting)
                            {
                                receiveMessageDataOperation_.Execute(messageDataOffset_, messageDataSize_);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    log_.LogError(e.Message);
                    OnReceiveError(e.Message);
                }
            }

            /// <summary>
            /// Returns false only when a second Connect arrives in Active. In Finalizing or
            /// Disconnecting a Connect frame is ignored and reading goes on.
            /// </summary>
            private bool OnReceiveConnectMessage(ConnectMessage connectMessage, MessageData messageData)
            {
                lock (stateMutex_)
                {
                    lastReceiveTickCount_ = Environment.TickCount;

                    switch (state_)
                    {
                        case State.Initializing:
                            {
                                clientProtocolMajorVersion_ = connectMessage.MajorVersion;
                                clientProtocolMinorVersion_ = connectMessage.MinorVersion;
                                clientHeartbeatInterval_ = connectMessage.HeartbeatInterval;
                                // new Guid(string) throws FormatException for a malformed value.
                                // The exception reaches the catch in OnReceiveMessageDataComplete,
                                // which logs it, and the session stays Initializing until the
                                // receive timeout.
                                clientSessionGuid_ = new Guid(connectMessage.SessionGuid);
                                clientCoreVersion_ = connectMessage.CoreVersion;

                                // A major version mismatch is answered with a Disconnect frame,
                                // and the session stays Initializing. The connection is torn down
                                // later by the receive timeout or by the client's reply. The
                                // listener is never told of a connect.
                                if (clientProtocolMajorVersion_ != server_.protocol_.MajorVersion)
                                {
                                    log_.LogError("Invalid protocol major version : Client {0} vs Server {1}", clientProtocolMajorVersion_, server_.protocol_.MajorVersion);

                                    DisconnectMessage disconnectMessage = CreateDisconnectMessage();
                                    disconnectMessage.Reason = ReasonCode.VersionMismatch;
                                    disconnectMessage.Text = string.Format("Invalid protocol major version : Client {0} vs Server {1}", clientProtocolMajorVersion_, server_.protocol_.MajorVersion);
                                    SendMessageInternal(disconnectMessage);
                                }
                                else
                                {
                                    // From here the handshake is accepted. The versions are fixed
                                    // before state_ becomes Active, so the version getters never
                                    // see Active with unset values.
                                    protocolMajorVersion_ = clientProtocolMajorVersion_;
                                    // The negotiated minor version is the lower of the client's
                                    // and the server's, so both sides only use features they
                                    // share. Example: client 5 and server 3 give 3.
                                    if (clientProtocolMinorVersion_ < server_.protocol_.MinorVersion)
                                        protocolMinorVersion_ = clientProtocolMinorVersion_;
                                    else
                                        protocolMinorVersion_ = server_.protocol_.MinorVersion;
                                    coreVersion_ = Common.ResolveCoreVersion(clientCoreVersion_);

                                    // The received frame's buffer is stamped with the negotiated
                                    // versions. messageData_ is reused, so these values stay on it
                                    // for the frames that follow.
                                    messageData.ProtocolMajorVersion = protocolMajorVersion_;
                                    messageData.ProtocolMinorVersion = protocolMinorVersion_;
                                    messageData.CoreVersion = coreVersion_;

                                    log_.LogInfo("Protocol Version: MajorVersion={0} MinorVersion={1} CoreVersion={2}", protocolMajorVersion_, protocolMinorVersion_, coreVersion_);
                                    log_.LogInfo("ClientSessionGuid : {0}", clientSessionGuid_);

                                    // The caller dispatches the Connect event after this returns
                                    // true, so OnConnect runs before the next frame is read.
                                    event_.type_ = EventType.Connect;

                                    state_ = State.Active;
                                    if (logStates_)
                                        log_.LogState("{0}", state_);

                                    // The ack advertises the server's own protocol version and
                                    // heartbeat interval, not the negotiated ones. The client is
                                    // expected to do the same min() on its side.
                                    ConnectMessage ackConnectMessage = new ConnectMessage(0);
                                    // The byte casts keep only the low 8 bits of the server's
                                    // version numbers for the frame.
                                    ackConnectMessage.MajorVersion = (byte)server_.protocol_.MajorVersion;
                                    ackConnectMessage.MinorVersion = (byte)server_.protocol_.MinorVersion;
                                    ackConnectMessage.HeartbeatInterval = server_.options_.HeartbeatInterval;
                                    // The client learns the server-side session guid from the ack.
                                    // The client's own guid is kept in clientSessionGuid_.
                                    ackConnectMessage.SessionGuid = sessionGuid_.ToString();
                                    ackConnectMessage.CoreVersion = 1;
                                    SendMessageInternal(ackConnectMessage);
                                }
                                return true;
                            }
                        // A second Connect after the handshake is a protocol error. Returning
                        // false skips dispatch and the re-arming of the receive, because
                        // disconnect is already pending.
                        case State.Active:
                            {
                                event_.type_ = EventType.CommunicationError;
                                event_.reason_ = ReasonCode.UnexpectedMessage;
                                event_.string_ = string.Format("Unexpected message : {0}", connectMessage.Info.Name);

                                state_ = State.Disconnecting;

                                if (logStates_)
                                    log_.LogState("{0}", state_);

                                disconnectOperation_.Execute(State.Active);

                                return false;
                            }
                    }
                }
                return true;
            }

            /// <summary>
            /// Returns false only in Initializing. In Finalizing the frame falls through and
            /// returns true. The client's echo of a server Disconnect therefore changes nothing,
            /// and reading continues until EOF, an error or an OnIdle timer.
            /// </summary>
            private bool OnReceiveDisconnectMessage(DisconnectMessage disconnectMessage1)
            {
                lock (stateMutex_)
                {
                    lastReceiveTickCount_ = Environment.TickCount;

                    switch (state_)
                    {
                        // Any frame other than Connect while still Initializing ends the session
                        // silently. The listener never saw OnConnect, so no event is queued.
                        case State.Initializing:
                            {
                                state_ = State.Disconnecting;
                                if (logStates_)
                                    log_.LogState("{0}", state_);

                                disconnectOperation_.Execute(State.Initializing);
                                return false;
                            }
                        // A client-initiated disconnect is echoed back as a copy, and the session
                        // enters Finalizing. Reading continues, so that the close is finished by
                        // EOF or a receive error, which reports Disconnect with the client's text.
                        case State.Active:
                            {
                                disconnectText_ = disconnectMessage1.Text;

                                // No disconnect timer is armed on this path, because
                                // waitDisconnectMessage_ stays false. Only the receive timeout
                                // bounds the wait for the close.
                                state_ = State.Finalizing;

                                if (logStates_)
                                    log_.LogState("{0}", state_);

                                // The echo is a clone of the received message, so it carries the
                                // client's reason and text back unchanged.
                                DisconnectMessage disconnectMessage2 = Cast.DisconnectMessage(disconnectMessage1.Clone());
                                SendMessageInternal(disconnectMessage2);

                                return true;
                            }
                    }
                }
                return true;
            }

            /// <summary>
            /// In Active and Finalizing a heartbeat only refreshes lastReceiveTickCount_. No event
            /// is recorded here.
            /// </summary>
            private bool OnReceiveHeartbeatMessage(HeartbeatMessage message)
            {
                lock (stateMutex_)
                {
                    lastReceiveTickCount_ = Environment.TickCount;

                    switch (state_)
                    {
                        case State.Initializing:
                            {
                                state_ = State.Disconnecting;
                                if (logStates_)
                                    log_.LogState("{0}", state_);

                                disconnectOperation_.Execute(State.Initializing);
                                return false;
                            }
                    }
                }
                return true;
            }

            /// <summary>
            /// Application messages are accepted only after the handshake. One that arrives in
            /// Initializing closes the session quietly.
            /// </summary>
            private bool OnReceiveMessage(Message message)
            {
                lock (stateMutex_)
                {
                    lastReceiveTickCount_ = Environment.TickCount;

                    switch (state_)
                    {
                        case State.Initializing:
                            {
                                state_ = State.Disconnecting;
                                if (logStates_)
                                    log_.LogState("{0}", state_);

                                disconnectOperation_.Execute(State.Initializing);
                                return false;
                            }
                        case State.Active:
                            {
                                // The message is stored for DispatchEvent, which calls OnReceive
                                // after this returns and before the next frame is read.
                                event_.type_ = EventType.Message;
                                event_.message_ = message;
                                return true;
                            }
                        // Messages that arrive during Finalizing are still delivered to the
                        // listener, so data sent before the peer saw our Disconnect is not lost.
                        case State.Finalizing:
                            {
                                event_.type_ = EventType.Message;
                                event_.message_ = message;
                                return true;
                            }
                    }
                }
                return true;
            }

            /// <summary>
            /// Shared by both receive handlers for I/O errors, EOF, bad sizes and unknown ids.
            /// Disconnecting is left unchanged, so an error that arrives after teardown has started
            /// does nothing.
            /// </summary>
            private void OnReceiveError(string text)
            {
                lock (stateMutex_)
                {
                    switch (state_)
                    {
                        case State.Initializing:
                            {
                                state_ = State.Disconnecting;
                                if (logStates_)
                                    log_.LogState("{0}", state_);

                                disconnectOperation_.Execute(State.Initializing);
                                return;
                            }
                        case State.Active:
                            {
                                event_.type_ = EventType.CommunicationError;
                                event_.reason_ = ReasonCode.CommunicationError;
                                event_.string_ = text;

                                state_ = State.Disconnecting;

                                if (logStates_)
                                    log_.LogState("{0}", state_);

                                disconnectOperation_.Execute(State.Active);
                                return;
                            }
                        // In Finalizing, a receive error or EOF is the expected end of the
                        // handshake. It is reported as a Disconnect carrying the stored disconnect
                        // text rather than as a communication error.
                        case State.Finalizing:
                            {
                                event_.type_ = EventType.Disconnect;
                                event_.reason_ = ReasonCode.CommunicationError;
                                event_.string_ = disconnectText_;

                                state_ = State.Disconnecting;

                                if (logStates_)
                                    log_.LogState("{0}", state_);

                                disconnectOperation_.Execute(State.Finalizing);
                                return;
                            }
                    }
                }
            }

            /// <summary>
            /// OnIdle is polled by the listen thread about every 100 ms while no connection is
            /// pending, under the server's stateMutex_. It returns false when it began a
            /// disconnect.
            /// </summary>
            internal bool OnIdle()
            {
                lock (stateMutex_)
                {
                    switch (state_)
                    {
                        case State.Initializing:
                            {
                                // TickCount wraps roughly every 24.9 days. The elapsed time is
                                // the wrapping difference, so the timeout holds across the wrap.
                                if (Environment.TickCount - lastReceiveTickCount_ > receiveTimeout_)
                                {
                                    log_.LogError("Message timeout has been reached");

                                    state_ = State.Disconnecting;

                                    if (logStates_)
                                        log_.LogState("{0}", state_);

                                    disconnectOperation_.Execute(State.Initializing);
                                    return false;
                                }
                                break;
                            }
                        case State.Active:
                            {
                                // A heartbeat is sent only when the send buffer is empty and the
                                // client's interval has passed without any send. Any outgoing data
                                // already proves the link is alive.
                                if (sendDataSize_ == 0 && Environment.TickCount - lastSendTickCount_ > clientHeartbeatInterval_)
                                {
                                    // Example: with a client interval of 5000 ms, an empty buffer
                                    // and 5001 ms since the last send, a heartbeat is queued. A
                                    // non-empty buffer skips it, even after a longer gap.
                                    HeartbeatMessage heartbeatMessage = new HeartbeatMessage(0);
                                    SendMessageInternal(heartbeatMessage);
                                }

                                // The test is strict. Example: with receiveTimeout_ at 10000, a
                                // gap of exactly 10000 ms passes, and 10001 ms disconnects with
                                // Timeout.
                                if (Environment.TickCount - lastReceiveTickCount_ > receiveTimeout_)
                                {
                                    log_.LogError("Message timeout has been reached");

                                    event_.type_ = EventType.Disconnect;
                                    // Timeout with this text is the reason the listener sees in
                                    // OnDisconnect.
                                    event_.reason_ = ReasonCode.Timeout;
                                    event_.string_ = "Message timeout has been reached";

                                    state_ = State.Disconnecting;

                                    if (logStates_)
                                        log_.LogState("{0}", state_);

                                    disconnectOperation_.Execute(State.Active);
                                    return false;
                                }
                                break;
                            }
                        case State.Finalizing:
                            {
                                // waitDisconnectMessage_ is set only by a server-initiated
                                // Disconnect. This timer therefore bounds how long the server
                                // waits for the client's echo, and it fires at most once.
                                if (waitDisconnectMessage_ && Environment.TickCount - disconnectTickCount_ > server_.options_.DisconnectTimeout)
                                {
                                    waitDisconnectMessage_ = false;

                                    log_.LogError("Disconnect message timeout has been reached");

                                    event_.type_ = EventType.Disconnect;
                                    event_.reason_ = ReasonCode.Timeout;
                                    event_.string_ = "Disconnect message timeout has been reached";

                                    state_ = State.Disconnecting;

                                    if (logStates_)
                                        log_.LogState("{0}", state_);

                                    disconnectOperation_.Execute(State.Finalizing);
                                    return false;
                                }

                                // This check still applies in Finalizing, so a session that waits
                                // for the close after a client Disconnect is also bounded.
                                if (Environment.TickCount - lastReceiveTickCount_ > receiveTimeout_)
                                {
                                    log_.LogError("Message timeout has been reached");

                                    event_.type_ = EventType.Disconnect;
                                    event_.reason_ = ReasonCode.Timeout;
                                    event_.string_ = "Message timeout has been reached";

                                    state_ = State.Disconnecting;

                                    if (logStates_)
                                        log_.LogState("{0}", state_);

                                    disconnectOperation_.Execute(State.Finalizing);
                                    return false;
                                }
                                break;
                            }
                    }
                }
                // The listen thread ignores this result.
                return true;
            }

            /// <summary>
            /// This is called only from the completion handlers, after the state machine has
            /// recorded at most one pending event. Listener exceptions are swallowed, so one
            /// callback cannot break the receive loop. Each branch resets the event, so it fires
            /// once.
            /// </summary>
            internal void DispatchEvent()
            {
                // The receive path calls this after its locks are released, so OnConnect may call
                // Send on this session.
                if (event_.type_ == EventType.Connect)
                {
                    if (logEvents_)
                        log_.LogEvent("OnConnect()");
                    try
                    {
                        if (server_.listener_ != null)
                            server_.listener_.OnConnect(server_, this);
                    }
                    catch
                    {
                    }
                    event_.type_ = EventType.Null;
                }
                else if (event_.type_ == EventType.Disconnect)
                {
                    // Reason.FromCode builds the reported reason from the stored code and text,
                    // such as ServerRequest with no text from Stop, or Timeout from OnIdle.
                    Reason reason = Reason.FromCode(event_.reason_, event_.string_);

                    if (logEvents_)
                        log_.LogEvent("OnDisconnect({0})", reason);
                    try
                    {
                        if (server_.listener_ != null)
                            server_.listener_.OnDisconnect(server_, this, reason);
                    }
                    catch
                    {
                    }
                    // The text is cleared so it does not carry over into a later event.
                    event_.type_ = EventType.Null;
                    event_.string_ = null;
                }
                else if (event_.type_ == EventType.CommunicationError)
                {
                    // The reason is a communication error built from the stored text, such as the
                    // socket error message or "Received EOF".
                    Reason reason = Reason.CommunicationError(event_.string_);

                    if (logEvents_)
                        log_.LogEvent("OnDisconnect({0})", reason);
                    try
                    {
                        if (server_.listener_ != null)
                            server_.listener_.OnDisconnect(server_, this, reason);
                    }
                    catch
                    {
                    }
                    event_.type_ = EventType.Null;
                    event_.string_ = null;
                }
                else if (event_.type_ == EventType.Message)
                {
                    if (logEvents_)
                        log_.LogEvent("OnReceive({0})", event_.message_);
                    try
                    {
                        if (server_.listener_ != null)
                            server_.listener_.OnReceive(server_, this, event_.message_);
                    }
                    catch
                    {
                    }
                    event_.type_ = EventType.Null;
                    // The delivered message shares the reused messageData_. The reference is
                    // replaced, so the session stops pointing at it, but a listener that keeps the
                    // Message sees the buffer overwritten by the next frame.
                    event_.message_ = new Message();
                }
            }

            /// <summary>
            /// Lock order is the server mutex first, then the session mutex. Every path that holds
            /// both must follow this order to avoid deadlock. The connection is closed and the
            /// session unlinked before the final event is dispatched.
            /// </summary>
            private void OnDisconnectComplete(Operation operation, State fromState)
            {
                try
                {
                    lock (server_.stateMutex_)
                    {
                        lock (stateMutex_)
                        {
                            // The remote end point is read before Close so that it can still be
                            // logged.
                            IPEndPoint remote_end_point = connection_.RemoteEndPoint;
                            connection_.Close();
                            connection_ = null;
                            log_.LogInfo("Disconnected from {0}:{1}", remote_end_point.Address, remote_end_point.Port);
                        }
                        // RemoveSession runs under the server mutex, so the session leaves the map
                        // and list as one step relative to the listen thread and the server's
                        // iterations.
                        server_.RemoveSession(sessionId_);
                        // The session that empties the map during Stopping closes the completion
                        // queue. PopOperation then returns false, so the session threads exit and
                        // Join can finish.
                        if (server_.state_ == Server.State.Stopping && server_.sessionCount_ == 0)
                            server_.completionQueue_.Close();
                    }
                    // The event is dispatched outside the locks, so a listener callback can call
                    // back into the server without deadlocking on its mutexes.
                    DispatchEvent();
                    // The session log is closed only after dispatch, so logging done by the
                    // listener's OnDisconnect still reaches the file.
                    log_.Close();
                    log_.Join();
                }
                catch (Exception e)
                {
                    // On failure the error is logged, and the log is still closed and joined. The
                    // dispatch may then have been skipped.
                    log_.LogError(e.Message);
                    log_.Close();
                    log_.Join();
                }
            }

            /// <summary>
            /// A received frame keeps its data but takes the negotiated core version. A new frame
            /// uses core version 1, because it can be sent before or outside the negotiation.
            /// </summary>
            private DisconnectMessage CreateDisconnectMessage(MessageData data = null)
            {
                if (data != null)
                {
                    var message = new DisconnectMessage(DisconnectMessageInfo.Instance, data);
                    message.Data.CoreVersion = coreVersion_;
                    return message;
                }

                // A new frame is built from the info's own data, not from the shared receive
                // buffer.
                data = DisconnectMessageInfo.Instance.CreateData();
                data.CoreVersion = 1;
                return new DisconnectMessage(DisconnectMessageInfo.Instance, data);
            }
        }

        /// <summary>
        /// Each Start makes a new source. The listen thread completes it with true after binding,
        /// or with the listen exception.
        /// </summary>
        private TaskCompletionSource<bool> startListenTaskSrc_;

        private string name_;
        private Protocol protocol_;
        private ServerOptions options_;
        private ServerListener listener_;
        private LogService logService_;
        private Log log_;
        /// <summary>
        /// Server-level log flags. Each session copies them when it is constructed.
        /// </summary>
        private bool logEvents_;
        private bool logStates_;
        private bool logMessages_;

        /// <summary>
        /// Guards the server state and everything that the listen thread, session teardown and the
        /// public calls share.
        /// </summary>
        private object stateMutex_;
        private State state_;
        /// <summary>
        /// The next id to try. Start resets it to 0, and AllocateSessionId only moves it forward.
        /// </summary>
        private int sessionId_;
        /// <summary>
        /// The number of linked sessions, from 0 to SessionMaxCount. When it reaches 0 during
        /// Stopping, the completion queue is closed.
        /// </summary>
        private int sessionCount_;
        private Session firstSession_;
        private Session lastSession_;
        /// <summary>
        /// Holds SessionMaxCount slots. A session sits at its id modulo that length.
        /// </summary>
        private Session[] sessionMap_;
        private Connection listenConnection_;
        /// <summary>
        /// Created once in the constructor and opened by each Start. It is closed when the server
        /// stops, either by Stop with no sessions or by the last session's teardown.
        /// </summary>
        private CompletionQueue completionQueue_;
        /// <summary>
        /// Set by Start and cleared by the listen thread itself when it exits. Join waits for it to
        /// become null.
        /// </summary>
        private Thread listenThread_;
        /// <summary>
        /// Session threads are added by Start and remove themselves when the queue closes. Join
        /// waits for the list to empty.
        /// </summary>
        private List<Thread> sessionThreadList_;

        /// <summary>
        /// Sets up logging and the empty session structures, but opens no socket and starts no
        /// thread. If any step throws, the nested try blocks undo logging in reverse order: the log
        /// first, then the log service.
        /// </summary>
        public Server(string name, Protocol protocol, ServerOptions options)
        {
            name_ = name;
            protocol_ = protocol;
            options_ = options;
            logEvents_ = options.Log.Events;
            logStates_ = options.Log.States;
            logMessages_ = options.Log.Messages;
            logService_ = new LogService();
            log_ = new Log(logService_, "server.log");
            // The log service runs before anything else is built. If construction fails, it is
            // stopped and joined, so no logging thread is left behind.
            logService_.Start(Path.Combine(options_.Log.Directory, name_, "%ts"));
            try
            {
                log_.Open();
                try
                {
                    log_.LogInfo("Server {0} {1}.{2}", protocol_.Name, protocol_.MajorVersion, protocol_.MinorVersion);
                    log_.LogInfo("ListeningPort : {0}", options_.ListeningPort);
                    log_.LogInfo("ConnectionType : {0}", options_.ConnectionType);
                    log_.LogInfo("SessionMaxCount : {0}", options_.SessionMaxCount);
                    log_.LogInfo("SessionThreadCount : {0}", options_.SessionThreadCount);
                    log_.LogInfo("HeartbeatInterval : {0}", options_.HeartbeatInterval);
                    log_.LogInfo("SendBufferSize : {0}", options_.SendBufferSize);
                    log_.LogInfo("OptimizationType : {0}", options_.OptimizationType);
                    log_.LogInfo("Log.Directory : {0}", options_.Log.Directory);
                    log_.LogInfo("Log.Events : {0}", options_.Log.Events);
                    log_.LogInfo("Log.States : {0}", options_.Log.States);
                    log_.LogInfo("Log.Messages : {0}", options_.Log.Messages);
                    
                    stateMutex_ = new object();
                    sessionCount_ = 0;
                    firstSession_ = null;
                    lastSession_ = null;
                    // The map length is fixed here, so AllocateSessionId, AddSession and
                    // RemoveSession all reduce ids modulo SessionMaxCount.
                    sessionMap_ = new Session[options.SessionMaxCount];
                    sessionThreadList_ = new List<Thread>(options.SessionThreadCount);
                    completionQueue_ = new CompletionQueue();
                    state_ = State.Inactive;
                    if (logStates_)
                        log_.LogState("{0}", state_);
                }
                catch
                {
                    log_.Close();
                    log_.Join();
                    throw;
                }
            }
            catch
            {
                // If even opening the log fails, the log service is stopped and joined before the
                // exception is rethrown.
                logService_.Stop();
                logService_.Join();
                throw;
            }
        }

        #region IServer

        /// <summary>
        /// Stop then Join returns the server to Inactive and waits for every thread. Only then are
        /// the server log and the log service shut down, so the threads' final log lines are still
        /// written.
        /// </summary>
        public void Dispose()
        {
            Stop();
            Join();
            log_.Close();
            logService_.Stop();
            log_.Join();
            logService_.Join();
        }

        public string Name
        {
            get { return name_; }
        }

        public bool IsActive
        {
            get
            {
                lock (stateMutex_)
                {
                    return state_ == State.Active;
                }
            }
        }

        public ServerListener Listener
        {
            get
            {
                lock (stateMutex_)
                {
                    return listener_;
                }
            }
            set
            {
                lock (stateMutex_)
                {
                    // The listener can only be swapped while the server is Inactive, because
                    // session threads read it without locking.
                    if (state_ != State.Inactive)
                        throw new Exception(string.Format("Server is not stopped : {0}", name_));

                    listener_ = value;
                }
            }
        }

        /// <summary>
        /// Reading and writing take the server mutex. The setter then locks each session in turn,
        /// which keeps the server-then-session order.
        /// </summary>
        public bool LogEvents
        {
            get
            {
                lock (stateMutex_)
                {
                    return logEvents_;
                }
            }
            set
            {
                lock (stateMutex_)
                {
                    logEvents_ = value;
                    // Changing a server log flag pushes the new value to every live session. New
                    // sessions copy the current server flags in their constructor.
                    for (Session session = firstSession_; session != null; session = session.nextSession_)
                    {
                        session.LogEvents = value;
                    }
                }
            }
        }

        public bool LogStates
        {
            get
            {
                return logStates_;
            }
            set
            {
                lock (stateMutex_)
                {
                    logStates_ = value;
                    for (Session session = firstSession_; session != null; session = session.nextSession_)
                    {
                        session.LogStates = value;
                    }
                }
            }
        }

        public bool LogMessages
        {
            get
            {
                return logMessages_;
            }
            set
            {
                lock (stateMutex_)
                {
                    logMessages_ = value;
                    for (Session session = firstSession_; session != null; session = session.nextSession_)
                    {
                        session.LogMessages = value;
                    }
                }
            }
        }

        /// <summary>
        /// Starts listening and the session threads, then blocks until the port is bound. It throws
        /// if the server is not Inactive.
        /// </summary>
        public void Start()
        {
            if (logEvents_)
                log_.LogEvent("Start()");

            lock (stateMutex_)
            {
                if (state_ != State.Inactive)
                    throw new Exception(string.Format("Server is not stopped : {0}", name_));

                // Ids restart from 0 on each Start. Every slot is empty by then, because the
                // session threads exit only after the queue closes, and that happens only once no
                // session is left.
                sessionId_ = 0;

                if (options_.ConnectionType == ConnectionType.Socket)
                {
                    var options = new SocketConnectionOptions(0, ProxyType.None);
                    // The accept backlog equals SessionMaxCount.
                    options.ListenQueueSize = options_.SessionMaxCount;
                    listenConnection_ = new SocketConnection(options);
                }
                else
                {
                    var options = new SecureSocketConnectionOptions(0, null, ProxyType.None);
                    options.ServerCertificate = options_.Certificate;
                    options.ListenQueueSize = options_.SessionMaxCount;
                    listenConnection_ = new SecureSocketConnection(options);
                }

                // The queue is opened before the session threads start, so their first
                // PopOperation sees an open queue.
                completionQueue_.Open();

                state_ = State.Active;
                if (logStates_)
                    log_.LogState("{0}", state_);

                startListenTaskSrc_ = new TaskCompletionSource<bool>();

                listenThread_ = new Thread(ListenThread);
                listenThread_.Name = string.Format("{0} Listen Thread", name_);
                listenThread_.Start();
                // SessionThreadCount threads are started, and all of them pop from the one
                // completion queue.
                for (int i = 0; i < options_.SessionThreadCount; ++i)
                {
                    Thread thread = new Thread(SessionThread);
                    thread.Name = string.Format("{0} Session Thread {1}", name_, i);
                    sessionThreadList_.Add(thread);
                    thread.Start(thread);
                }
            }

            // The wait happens after the lock is released. The listen thread's failure path takes
            // stateMutex_ before completing the task, so waiting under the lock would deadlock.
            try
            {
                // Start blocks until the listen thread has bound the port or failed. On failure
                // the server is disposed and the listen exception is rethrown to the caller.
                startListenTaskSrc_.Task.GetAwaiter().GetResult();
            }
            catch (Exception)
            {
                // Here Dispose runs Stop, which closes the queue because no session exists yet. It
                // then runs Join, which returns once the session threads are gone and the listen
                // thread has cleared itself.
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// Does not wait. It only moves Active to Stopping and starts each session's teardown, and
        /// Join does the waiting. When the server is Inactive it does nothing.
        /// </summary>
        public void Stop()
        {
            lock (stateMutex_)
            {
                switch (state_)
                {
                    case State.Active:
                        {
                            if (logEvents_)
                                log_.LogEvent("Stop()");

                            // With no sessions, nothing would ever close the completion queue, so
                            // it is closed here. Otherwise the last session's teardown closes it.
                            if (sessionCount_ != 0)
                            {
                                // Session.Stop queues the disconnect but does not unlink, because
                                // unlinking needs this mutex. Walking the list here therefore
                                // stays valid.
                                for (Session session = firstSession_; session != null; session = session.nextSession_)
                                {
                                    session.Stop();
                                }
                            }
                            else
                            {
                                completionQueue_.Close();
                            }

                            // The listen thread sees Stopping on its next idle tick or accepted
                            // connection, and then closes the listen socket.
                            state_ = State.Stopping;
                            if (logStates_)
                                log_.LogState("{0}", state_);

                            break;
                        }
                    case State.Stopping:
                        {
                            if (logEvents_)
                                log_.LogEvent("Stop()");

                            break;
                        }
                }
            }
        }

        public int SessionCount
        {
            get
            {
                lock (stateMutex_)
                {
                    return sessionCount_;
                }
            }
        }

        /// <summary>
        /// Sums the counters of live sessions only. Bytes of sessions already removed no longer
        /// count.
        /// </summary>
        public ServerStatistics Statistics
        {
            get
            {
                var sum = new ServerStatistics
                {
                    SendDataSize = 0,
                    ReceiveDataSize = 0
                };
                lock (stateMutex_)
                {
                    for (Session session = firstSession_; session != null; session = session.nextSession_)
                    {
                        ServerStatistics statistics = session.Statistics;
                        sum.SendDataSize += statistics.SendDataSize;
                        sum.ReceiveDataSize += statistics.ReceiveDataSize;
                    }
                }
                return sum;
            }
        }

        /// <summary>
        /// Broadcasts to every linked session under the server mutex. A failure on one session,
        /// such as an overflow or a session not yet Active, is logged, and the rest still receive
        /// the message.
        /// </summary>
        public void Send(Message message)
        {
            if (logEvents_)
                log_.LogEvent("Send({0})", message);

            lock (stateMutex_)
            {
                if (state_ != State.Active)
                    throw new Exception(string.Format("Server is not started : {0}", name_));

                for (Session session = firstSession_; session != null; session = session.nextSession_)
                {
                    try
                    {
                        session.Send(message);
                    }
                    catch (Exception e)
                    {
                        log_.LogError(e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a graceful Disconnect on every session, in any server state. Each session decides
        /// what to do from its own state.
        /// </summary>
        public void Disconnect(Reason reason)
        {
            if (logEvents_)
                log_.LogEvent("Disconnet({0})", reason);

            lock (stateMutex_)
            {
                for (Session session = firstSession_; session != null; session = session.nextSession_)
                {
                    session.Disconnect(reason);
                }
            }
        }

        /// <summary>
        /// These write to the server log, not to any session log.
        /// </summary>
        public void LogError(string format, params object[] args)
        {
            log_.LogError(format, args);
        }

        public void LogWarning(string format, params object[] args)
        {
            log_.LogWarning(format, args);
        }

        public void LogInfo(string format, params object[] args)
        {
            log_.LogInfo(format, args);
        }

        public void LogEvent(string format, params object[] args)
        {
            log_.LogEvent(format, args);
        }

        public void LogState(string format, params object[] args)
        {
            log_.LogState(format, args);
        }

        /// <summary>
        /// This waits until the listen thread and every session thread have removed themselves,
        /// then moves Stopping to Inactive. The thread lists are copied, and the joins happen
        /// outside the lock, because exiting threads need the lock to unregister.
        /// </summary>
        public void Join()
        {
            // If the server is Active, the loop joins threads that exit only after Stop, so Join
            // blocks until another thread calls Stop. On a server that was never started it
            // returns at once.
            for (; ; )
            {
                Thread[] thread_list;
                Thread thread;
                lock (stateMutex_)
                {
                    if (sessionThreadList_.Count == 0 && listenThread_ == null)
                    {
                        if (state_ == State.Stopping)
                        {
                            state_ = State.Inactive;
                            if (logStates_)
                                log_.LogState("{0}", state_);
                        }

                        if (state_ == State.Inactive)
                            return;
                    }
                    thread_list = sessionThreadList_.ToArray();
                    thread = listenThread_;
                }
                for (int i = 0; i < thread_list.Length; ++i)
                    thread_list[i].Join();
                if (thread != null)
                    thread.Join();
            }
        }
        #endregion

        /// <summary>
        /// Binds the port and signals Start, then loops. It accepts when it can, and otherwise uses
        /// each 100 ms wait to check for Stopping and to run every session's OnIdle.
        /// </summary>
        private void ListenThread()
        {
            try
            {
                listenConnection_.Listen(options_.ListeningPort);
                startListenTaskSrc_.SetResult(true);
                log_.LogInfo("Started listening on port {0}", options_.ListeningPort);
                for (; ; )
                {
                    try
                    {
                        Connection connection;
                        while (!listenConnection_.Accept(out connection))
                        {
                            // WaitToAccept with a 100 ms limit doubles as the idle tick. Stop
                            // requests and per-session timeouts are only noticed between accept
                            // attempts.
                            while (!listenConnection_.WaitToAccept(100))
                            {
                                // OnIdle runs under the server mutex, so OnDisconnectComplete
                                // cannot unlink a session while this loop walks the list.
                                lock (stateMutex_)
                                {
                                    if (state_ == State.Stopping)
                                    {
                                        listenConnection_.Close();
                                        listenConnection_ = null;
                                        listenThread_ = null;
                                        log_.LogInfo("Stopped listening on port {0}", options_.ListeningPort);
                                        return;
                                    }

                                    for (Session session = firstSession_; session != null; session = session.nextSession_)
                                    {
                                        try
                                        {
                                            session.OnIdle();
                                        }
                                        catch (Exception e)
                                        {
                                            log_.LogError(e.Message);
                                        }
                                    }
                                }
                            }
                        }

                        // The accepted connection is handled under the server mutex. Allocating
                        // the id, building and linking the session and calling Initialize are
                        // therefore one step relative to Stop.
                        lock (stateMutex_)
                        {
                            if (state_ == State.Active)
                            {
                                // -1 means all SessionMaxCount slots are taken, and the client is
                                // then closed at once.
                                int sessionId = AllocateSessionId();
                                if (sessionId != -1)
                                {
                                    Guid sessionGuid = Guid.NewGuid();
                                    Session session = new Session(this, sessionId, sessionGuid, connection);
                                    AddSession(sessionId, session);
                                    IPEndPoint remote_end_point = connection.RemoteEndPoint;
                                    log_.LogInfo("Accepted connection {0} from {1}:{2}", sessionGuid, remote_end_point.Address, remote_end_point.Port);
                                    // Initialize runs after AddSession, so the session is already
                                    // in the list by the time its first completion or a Stop can
                                    // reach it.
                                    session.Initialize();
                                }
                                else
                                {
                                    IPEndPoint remote_end_point = connection.RemoteEndPoint;
                                    log_.LogWarning("Rejected connection from {0}:{1} due to session max count exceeded", remote_end_point.Address, remote_end_point.Port);
                                    connection.Close();
                                }
                            }
                            else
                            {
                                // A connection accepted while Stopping is closed at once, and the
                                // listener shuts down. In any other non-Active state the
                                // connection is simply dropped.
                                if (state_ == State.Stopping)
                                {
                                    connection.Close();
                                    listenConnection_.Close();
                                    listenConnection_ = null;
                                    listenThread_ = null;
                                    log_.LogInfo("Stopped listening on port {0}", options_.ListeningPort);
                                    return;
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // An error in one accept or idle round is logged and the loop goes on.
                        // Only Stopping ends the loop from inside.
                        log_.LogError(e.Message);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors before the loop, such as a failed Listen, reach here. The thread clears
                // listenThread_ so that Join does not wait for it.
                log_.LogError(e.Message);
                lock (stateMutex_)
                {
                    // A listen failure completes the start task with the exception, so a blocked
                    // Start wakes and rethrows.
                    startListenTaskSrc_.TrySetException(e);
                    listenConnection_.Close();
                    listenConnection_ = null;
                    listenThread_ = null;
                }
            }
        }

        /// <summary>
        /// Each session thread runs completion handlers until PopOperation returns false. It then
        /// unregisters under the server mutex so that Join can see it has gone.
        /// </summary>
        private void SessionThread(object parameter)
        {
            // The thread passes itself in, so it can remove its own entry from sessionThreadList_
            // when the queue closes.
            Thread thread = (Thread)parameter;
            try
            {
                log_.LogInfo("Started session processing");
                Operation operation;
                while (completionQueue_.PopOperation(out operation))
                {
                    try
                    {
                        // A handler exception is logged, and the thread keeps serving the queue.
                        operation.Complete();
                    }
                    catch (Exception e)
                    {
                        log_.LogError(e.Message);
                    }
                }
                log_.LogInfo("Stopped session processing");
                lock (stateMutex_)
                {
                    sessionThreadList_.Remove(thread);
                }
            }
            catch (Exception e)
            {
                log_.LogError(e.Message);
                lock (stateMutex_)
                {
                    sessionThreadList_.Remove(thread);
                }
            }
        }

        /// <summary>
        /// This returns -1 when every slot is in use. Otherwise it probes forward from the last id
        /// to the first free slot (id modulo capacity). Ids keep growing, so a reused slot holds a
        /// new id, and a stale RemoveSession or FindSession for an old id does not match.
        /// </summary>
        private int AllocateSessionId()
        {
            // Example: with capacity 4 and sessionId_ at 6, slot 2 is taken and slot 3 is free.
            // The probe moves to 7, returns 7 and leaves sessionId_ at 8. The count check
            // guarantees a free slot, so the probe always ends.
            if (sessionCount_ == options_.SessionMaxCount)
                return -1;

            while (sessionMap_[sessionId_ % sessionMap_.Length] != null)
            {
                ++sessionId_;
            }
            return sessionId_++;
        }

        /// <summary>
        /// Sessions live both in the slot map, for lookup by id, and in a doubly linked list, for
        /// iteration in accept order. Both are changed only under the server's stateMutex_.
        /// </summary>
        private void AddSession(int sessionId, Session session)
        {
            // The session goes at the tail of the list, so iteration follows accept order.
            sessionMap_[sessionId % sessionMap_.Length] = session;

            if (lastSession_ != null)
                lastSession_.nextSession_ = session;
            else
                firstSession_ = session;

            session.prevSession_ = lastSession_;
            lastSession_ = session;

            ++sessionCount_;
        }

        /// <summary>
        /// Example: with capacity 4, ids 3 and 7 share slot 3. If slot 3 now holds session 7, a
        /// removal for id 3 is ignored.
        /// </summary>
        private void RemoveSession(int sessionId)
        {
            Session session = sessionMap_[sessionId % sessionMap_.Length];
            if (session == null)
                return;

            // A slot may already hold a later session with the same residue, so the id check keeps
            // a late removal from unlinking it.
            if (session.Id != sessionId)
                return;

            --sessionCount_;

            if (session.prevSession_ != null)
                session.prevSession_.nextSession_ = session.nextSession_;
            else
                firstSession_ = session.nextSession_;

            if (session.nextSession_ != null)
                session.nextSession_.prevSession_ = session.prevSession_;
            else
                lastSession_ = session.prevSession_;

            session.prevSession_ = null;
            session.nextSession_ = null;

            sessionMap_[sessionId % sessionMap_.Length] = null;
        }

        /// <summary>
        /// Returns the session for an id, or null when its slot is empty or holds a different id.
        /// Example: with capacity 4 and slot 1 holding id 5, a lookup of 1 gives null and a lookup
        /// of 5 gives the session.
        /// </summary>
        private Session FindSession(int sessionId)
        {
            Session session = sessionMap_[sessionId % sessionMap_.Length];
            if (session == null)
                return null;

            if (session.Id != sessionId)
                return null;

            return session;
        }
    }
}
