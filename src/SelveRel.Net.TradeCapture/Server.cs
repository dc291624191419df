using System;
using System.Collections.Generic;
using System.Net;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    /// <summary>
    /// Public facade over one core server. The listener can only be replaced while the server is
    /// not started. The started flag, the listener field and the session dictionary are written
    /// under stateMutex_, and CoreServerListener takes the same lock when it adds or removes
    /// sessions.
    /// </summary>
    public class Server
        : IDisposable
    {
        #region Fields

        /// <summary>
        /// Event-logging switch for this layer. Each new Session copies it when it is built, and
        /// the LogEvents setter pushes every change to the sessions already connected.
        /// </summary>
        bool                                                logEvents_;
        /// <summary>
        /// Underlying core server that owns the connections. Name, activity, statistics, session
        /// count, logging, Start, Stop and Join all go through it.
        /// </summary>
        SelveRel.Net.Core.Server                              coreServer_;
        /// <summary>
        /// Adapter registered with the core server. It turns core callbacks into calls on this
        /// server's Session objects.
        /// </summary>
        CoreServerListener                                  coreServerListener_;
        /// <summary>
        /// Application listener for the typed callbacks. Sessions read it directly through
        /// server_.listener_ when they dispatch events, without taking stateMutex_.
        /// </summary>
        ServerListener                                      listener_;
        /// <summary>
        /// Lock for started_, listener_ and sessionDictionary_. The broadcast methods hold it for
        /// their whole loop, so a session cannot be added or removed part way through.
        /// </summary>
        object                                              stateMutex_;
        /// <summary>
        /// Set by Start after the core server has started and cleared by Stop. While it is true,
        /// the Listener setter throws and broadcasts are allowed. While it is false, broadcasts
        /// throw.
        /// </summary>
        bool                                                started_;
        /// <summary>
        /// Live sessions keyed by core session Id. CoreServerListener.OnConnect adds them and
        /// OnDisconnect removes them, both under stateMutex_.
        /// </summary>
        Dictionary<int, Session>                            sessionDictionary_;

        #endregion

        #region Construction

        /// <summary>
        /// Builds a separate core options object from the given options one field at a time,
        /// creates the core server with it, and attaches the adapter. Only the fields copied here
        /// reach the core. The caller's own log-events setting is kept in logEvents_ instead.
        /// </summary>
        public Server(string name, Core.ServerOptions options)
        {
            this.logEvents_ = options.Log.Events;

            // The core gets its own options object, built from the listening port and filled in
            // below. Later changes to the caller's options object are not seen by the core.
            Core.ServerOptions coreOptions_ = new Core.ServerOptions(options.ListeningPort);
            coreOptions_.ConnectionType = options.ConnectionType;
            coreOptions_.Certificate = options.Certificate;
            coreOptions_.SessionThreadCount = options.SessionThreadCount;
            coreOptions_.HeartbeatInterval = options.HeartbeatInterval;
            coreOptions_.SendBufferSize = options.SendBufferSize;
            coreOptions_.OptimizationType = options.OptimizationType;
            coreOptions_.Log.Directory = options.Log.Directory;
            // Core event logging is forced off. Event lines are written by this layer, which calls
            // coreServer_.LogEvent explicitly whenever logEvents_ is set.
            coreOptions_.Log.Events = false;
            coreOptions_.Log.States = options.Log.States;
            coreOptions_.Log.Messages = options.Log.Messages;
            // The name passed here is what Name returns. The copied options decide the core's
            // port, connection type, threads, buffers and logging.
            this.coreServer_ = new Core.Server(name, Info.TradeCapture, coreOptions_);

            // The adapter is attached before Start can be called, so core callbacks from the first
            // connection already reach this server's sessions.
            this.coreServerListener_ = new CoreServerListener(this);
            this.coreServer_.Listener = this.coreServerListener_;

            this.stateMutex_ = new object();
            this.started_ = false;

            // Starts empty. Entries appear only through core connect callbacks, never through a
            // public method.
            this.sessionDictionary_ = new Dictionary<int, Session>();
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Disposes only the core server. Sessions, the listener and the dictionary are left as
        /// they are.
        /// </summary>
        public void Dispose()
        {
            this.coreServer_.Dispose();
        }

        #endregion

        #region Properties

        public string Name
        {
            get { return this.coreServer_.Name; }
        }

        public bool IsActive
        {
            get { return this.coreServer_.IsActive; }
        }

        /// <summary>
        /// Listener for the typed callbacks. Reads are always allowed, but a write after Start
        /// throws, so the listener has to be set before the server starts.
        /// </summary>
        public ServerListener Listener
        {
            get
            {
                lock (this.stateMutex_)
                {
                    return this.listener_;
                }
            }
            set
            {
                lock (this.stateMutex_)
                {
                    if (this.started_)
                    {
                        // Replacing the listener while started fails with a plain Exception whose
                        // message names the server.
                        throw new Exception(String.Format("Server is started : {0}", this.coreServer_.Name));
                    }

                    this.listener_ = value;
                }
            }
        }

        /// <summary>
        /// Write-through logging switch. The server field changes first. Then every session present
        /// now gets the same value, inside the lock so the dictionary cannot change during the
        /// loop.
        /// </summary>
        public bool LogEvents
        {
            get { return this.logEvents_; }
            set
            {
                // Written before the lock is taken, so a session created by a connect that is
                // waiting on the lock already copies the new value in its constructor.
                this.logEvents_ = value;

                lock (this.stateMutex_)
                {
                    foreach (KeyValuePair<int, Session> e in this.sessionDictionary_)
                    {
                        e.Value.LogEvents = value;
                    }
                }
            }
        }

        /// <summary>
        /// Pass-through to the core server's LogStates flag. Processors check their core session's
        /// LogStates before logging each state change.
        /// </summary>
        public bool LogStatets
        {
            get { return this.coreServer_.LogStates; }
            set { this.coreServer_.LogStates = value; }
        }

        /// <summary>
        /// Pass-through to the core server's LogMessages flag.
        /// </summary>
        public bool LogMessages
        {
            get { return this.coreServer_.LogMessages; }
            set { this.coreServer_.LogMessages = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Starts the core server, then marks this server as started. If the core start throws,
        /// started_ stays false, so broadcasts keep throwing and the listener can still be changed.
        /// </summary>
        public void Start()
        {
            // The event line is written before the lock is taken, so it appears even if the call
            // later fails.
            if (this.logEvents_)
            {
                this.coreServer_.LogEvent("Start()");
            }

            lock (this.stateMutex_)
            {
                // Both steps run under the lock, so a concurrent Listener setter sees either the
                // old state or the fully started one.
                this.coreServer_.Start();
                this.started_ = true;
            }
        }

        /// <summary>
        /// Stops every session and then the core server. A call when the server is not started,
        /// including a second Stop, does nothing beyond the optional log line.
        /// </summary>
        public void Stop()
        {
            if (this.logEvents_)
            {
                this.coreServer_.LogEvent("Stop()");
            }

            lock (this.stateMutex_)
            {
                if (this.started_)
                {
                    // Cleared first. A broadcast waiting on the lock sees the server as stopped
                    // once it gets in and throws instead of sending.
                    this.started_ = false;

                    // Each session is asked to stop its core session in turn. Entries are not
                    // removed here; they leave the dictionary only through the core disconnect
                    // callback.
                    foreach (KeyValuePair<int, Session> e in this.sessionDictionary_)
                    {
                        e.Value.Stop();
                    }

                    // The core server is stopped last, after every session has been asked to stop.
                    this.coreServer_.Stop();
                }
            }
        }

        /// <summary>
        /// Taken from the core server, not from sessionDictionary_.
        /// </summary>
        public int SessionCount
        {
            get { return this.coreServer_.SessionCount; }
        }

        public ServerStatistics Statistics
        {
            get { return this.coreServer_.Statistics; }
        }

        /// <summary>
        /// Sends the same two-factor message and context to every connected session. An exception
        /// from one session is logged through the core server and the loop goes on, so a session in
        /// the wrong state does not block delivery to the others. The call itself throws only when
        /// the server is not started.
        /// </summary>
        public void SendTwoFactorLoginRequest(TwoFactorLoginRequestServerContext context, TwoFactorLogin message)
        {
            // Logged before the lock and before the started check, so a rejected call still leaves
            // an event line.
            if (this.logEvents_)
            {
                this.coreServer_.LogEvent("SendTwoFactorLoginRequest({0})", message);
            }

            // Holding the server lock keeps connects and disconnects from changing the dictionary
            // during the loop, because CoreServerListener takes the same lock.
            lock (this.stateMutex_)
            {
                // Checked inside the lock, so a concurrent Stop cannot clear started_ between the
                // check and the loop.
                if (!this.started_)
                {
                    throw new Exception(String.Format("Server is not started : {0}", this.coreServer_.Name));
                }

                foreach (KeyValuePair<int, Session> e in this.sessionDictionary_)
                {
                    try
                    {
                        // Each session runs its own checks. Only a session whose ServerProcessor
                        // is in State_895_25, with Reason ServerRequest, lets the message through;
                        // the others throw and are logged.
                        e.Value.SendTwoFactorLoginRequest(context, message);
                    }
                    catch (Exception exception)
                    {
                        // Only the exception text is logged. The caller is not told which sessions
                        // failed or how many.
                        this.coreServer_.LogError(exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Broadcasts a logout with the same handling for each session. A session accepts the typed
        /// logout only while its ServerProcessor is in State_897_29; the rest throw and are logged.
        /// </summary>
        public void SendLogout(LogoutServerContext context, Logout message)
        {
            if (this.logEvents_)
            {
                this.coreServer_.LogEvent("SendLogout({0})", message);
            }

            // Same lock-then-check order as the other broadcasts.
            lock (this.stateMutex_)
            {
                if (!this.started_)
                {
                    throw new Exception(String.Format("Server is not started : {0}", this.coreServer_.Name));
                }

                foreach (KeyValuePair<int, Session> e in this.sessionDictionary_)
                {
                    try
                    {
                        // A failure here leaves that session's state unchanged, because the
                        // pre-step throws before the core send.
                        e.Value.SendLogout(context, message);
                    }
                    catch (Exception exception)
                    {
                        this.coreServer_.LogError(exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Broadcasts a TriggerHistoryUnsubscribeReport. Each session passes it to the request
        /// processor named by message.RequestId, so the message gets through only where that
        /// request is waiting in State_1057_13. Other sessions throw and are logged.
        /// </summary>
        public void SendTriggerHistoryUnsubscribeReport(TriggerHistoryUnsubscribeReportServerContext context, TriggerHistoryUnsubscribeReport message)
        {
            if (this.logEvents_)
            {
                this.coreServer_.LogEvent("SendTriggerHistoryUnsubscribeReport({0})", message);
            }

            lock (this.stateMutex_)
            {
                if (!this.started_)
                {
                    throw new Exception(String.Format("Server is not started : {0}", this.coreServer_.Name));
                }

                foreach (KeyValuePair<int, Session> e in this.sessionDictionary_)
                {
                    try
                    {
                        // The session's ServerProcessor checks the message through its generic
                        // send path before the request processor sees it.
                        e.Value.SendTriggerHistoryUnsubscribeReport(context, message);
                    }
                    catch (Exception exception)
                    {
                        this.coreServer_.LogError(exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Broadcasts the reject for a trigger-history unsubscribe. Each session routes it by
        /// message.RequestId in the same way as the report above.
        /// </summary>
        public void SendTriggerHistoryUnsubscribeReject(TriggerHistoryUnsubscribeRejectServerContext context, Reject message)
        {
            if (this.logEvents_)
            {
                this.coreServer_.LogEvent("SendTriggerHistoryUnsubscribeReject({0})", message);
            }

            lock (this.stateMutex_)
            {
                if (!this.started_)
                {
                    throw new Exception(String.Format("Server is not started : {0}", this.coreServer_.Name));
                }

                foreach (KeyValuePair<int, Session> e in this.sessionDictionary_)
                {
                    try
                    {
                        // A session without that request id creates a processor for it, and that
                        // processor's typed pre-step throws; the exception is logged here.
                        e.Value.SendTriggerHistoryUnsubscribeReject(context, message);
                    }
                    catch (Exception exception)
                    {
                        this.coreServer_.LogError(exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Broadcasts a generic message. Each session chooses the processor from the message kind
        /// and its ids, and sessions whose state refuses it are logged and skipped.
        /// </summary>
        public void Send(SelveRel.Net.Core.Message message)
        {
            if (this.logEvents_)
            {
                this.coreServer_.LogEvent("Send({0})", message);
            }

            lock (this.stateMutex_)
            {
                if (!this.started_)
                {
                    throw new Exception(String.Format("Server is not started : {0}", this.coreServer_.Name));
                }

                foreach (KeyValuePair<int, Session> e in this.sessionDictionary_)
                {
                    try
                    {
                        // Session.Send runs ServerProcessor's check, the routed processor's steps,
                        // the core send and ServerProcessor's post-step, all under that session's
                        // own lock.
                        e.Value.Send(message);
                    }
                    catch (Exception exception)
                    {
                        this.coreServer_.LogError(exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Disconnects every session with the same reason. Unlike the send broadcasts, there is no
        /// try/catch for each session, so an exception from one session ends the loop and reaches
        /// the caller, and the lock is released as the exception leaves.
        /// </summary>
        public void Disconnect(Reason reason)
        {
            if (this.logEvents_)
            {
                this.coreServer_.LogEvent("Disconnect({0})", reason);
            }

            lock (this.stateMutex_)
            {
                if (!this.started_)
                {
                    throw new Exception(String.Format("Server is not started : {0}", this.coreServer_.Name));
                }

                foreach (KeyValuePair<int, Session> e in this.sessionDictionary_)
                {
                    // Each session only asks its core session to disconnect. Processor teardown
                    // and context completion happen later, in the core disconnect callback.
                    e.Value.Disconnect(reason);
                }
            }
        }

        /// <summary>
        /// These logging helpers hand the format and arguments straight to the core server's
        /// logging methods. They are not filtered by logEvents_ or the other flags here.
        /// </summary>
        public void LogError(string format, params object[] args)
        {
            this.coreServer_.LogError(format, args);
        }

        public void LogWarning(string format, params object[] args)
        {
            this.coreServer_.LogWarning(format, args);
        }

        public void LogInfo(string format, params object[] args)
        {
            this.coreServer_.LogWarning(format, args);
        }

        /// <summary>
        /// Unlike the internal event lines, this writes whether or not logEvents_ is set.
        /// </summary>
        public void LogEvent(string format, params object[] args)
        {
            this.coreServer_.LogEvent(format, args);
        }

        public void LogState(string format, params object[] args)
        {
            this.coreServer_.LogState(format, args);
        }

        /// <summary>
        /// Delegates to the core server's Join, which decides what is waited for.
        /// </summary>
        public void Join()
        {
            this.coreServer_.Join();
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// One connected client, created by CoreServerListener.OnConnect. The processor fields
        /// exist only between OnCoreConnect and OnCoreDisconnect, and every send or receive path
        /// uses them under stateMutex_. A send made after disconnect finds ServerProcessor_ null
        /// and throws DisconnectedException.
        /// </summary>
        public class Session
        {
            #region Internal Nested Types

            /// <summary>
            /// State machine for the sequence that spans the whole connection: login, optional
            /// two-factor challenge, the logged-in phase and logout. It is consulted first on every
            /// send and receive of the session, so its state decides whether a message is allowed
            /// at all. A sample run: LoginRequest received, then State_891_17; LoginReport with
            /// TwoFactorLogin true sent, then State_895_25; ServerRequest sent, then State_897_29;
            /// ClientResponse received, then State_899_33; ServerSuccess sent, then State_927_13.
            /// </summary>
            class ServerProcessor
            {
                #region Fields

                /// <summary>
                /// The state objects are static and shared by every session. They hold only a name,
                /// and each handler gets the processor as an argument, so all data for one session
                /// lives in the processor's own fields. state_0_ is the terminal state that
                /// Completed compares against.
                /// </summary>
                static State                                        state_0_                                       = new State("State_0");
                static State_889_13                                 state_889_13_                                  = new State_889_13();
                static State_891_17                                 state_891_17_                                  = new State_891_17();
                static State_895_25                                 state_895_25_                                  = new State_895_25();
                static State_897_29                                 state_897_29_                                  = new State_897_29();
                static State_899_33                                 state_899_33_                                  = new State_899_33();
                static State_927_13                                 state_927_13_                                  = new State_927_13();
                static State_937_17                                 state_937_17_                                  = new State_937_17();

                /// <summary>
                /// Current state. Every public handler below forwards to it.
                /// </summary>
                State                                               state_;
                /// <summary>
                /// Context saved when the server sends the two-factor request through
                /// SendTwoFactorLoginRequest. It is kept until the client answers or the server
                /// logs out, passed to the listener with the answer, and reported if the client
                /// disconnects first.
                /// </summary>
                TwoFactorLoginRequestServerContext                  state_897_29_TwoFactorLoginRequestServerContext_;
                /// <summary>
                /// The same context once the client's answer has arrived. It is kept until the
                /// server sends success, a reject or an error, and reported if the client
                /// disconnects first.
                /// </summary>
                TwoFactorLoginRequestServerContext                  state_899_33_TwoFactorLoginRequestServerContext_;

                /// <summary>
                /// Owning session, used for its core session, the state-logging flag and the
                /// pending event slot.
                /// </summary>
                readonly Session                                    session_;

                #endregion

                #region Construction

                /// <summary>
                /// Starts in State_889_13, waiting for the client's LoginRequest. The initial state
                /// is logged when state logging is on.
                /// </summary>
                public ServerProcessor(Session session)
                {
                    this.session_ = session;

                    this.state_ = Session.ServerProcessor.state_889_13_;

                    if (this.session_.coreSession_.LogStates)
                    {
                        this.session_.coreSession_.LogState(this.state_.name_);
                    }
                }

                #endregion

                #region Private Methods

                /// <summary>
                /// Every transition is logged when LogStates is set, including a move back into the
                /// same state. A state log therefore shows one line for each message that a state
                /// accepts and moves on.
                /// </summary>
                void NextState(State state)
                {
                    this.state_ = state;
                    if (this.session_.coreSession_.LogStates)
                    {
                        this.session_.coreSession_.LogState(this.state_.name_);
                    }
                }

                /// <summary>
                /// Moves to the terminal state_0_, which is what Completed checks.
                /// </summary>
                void Complete()
                {
                    this.NextState(state_0_);
                }

                #endregion

                #region Properties

                /// <summary>
                /// True only when the current state is the shared state_0_ instance.
                /// </summary>
                public bool Completed
                {
                    get { return this.state_ == state_0_; }
                }

                #endregion

                #region Methods

                /// <summary>
                /// Used in exception texts and disconnect reasons. For a server named Trades it
                /// yields "Trades(&lt;guid&gt;) : Server()", because Session.ToString gives the
                /// "Trades(&lt;guid&gt;)" part.
                /// </summary>
                public override String ToString()
                {
                    return String.Format("{0} : Server()", this.session_);
                }

                /// <summary>
                /// Each Preprocess/Postprocess pair forwards to the current state. Preprocess runs
                /// before the core send and can throw to stop it, and Postprocess runs after the
                /// send and moves the state.
                /// </summary>
                public void PreprocessSendTwoFactorLoginRequest(TwoFactorLoginRequestServerContext context, TwoFactorLogin message)
                {
                    this.state_.PreprocessSendTwoFactorLoginRequest(context, message, this);
                }

                public void PostprocessSendTwoFactorLoginRequest(TwoFactorLoginRequestServerContext context, TwoFactorLogin message)
                {
                    this.state_.PostprocessSendTwoFactorLoginRequest(context, message, this);
                }

                public void PreprocessSendLogout(LogoutServerContext context, Logout message)
                {
                    this.state_.PreprocessSendLogout(context, message, this);
                }

                public void PostprocessSendLogout(LogoutServerContext context, Logout message)
                {
                    this.state_.PostprocessSendLogout(context, message, this);
                }

                public void PreprocessSend(Core.Message message)
                {
                    this.state_.PreprocessSend(message, this);
                }

                public void PostprocessSend(Core.Message message)
                {
                    this.state_.PostprocessSend(message, this);
                }

                /// <summary>
                /// An incoming message goes to the current state, which either moves on or makes
                /// the core session disconnect. Nothing is thrown back to OnCoreReceive for an
                /// unexpected message.
                /// </summary>
                public void ProcessReceive(Core.Message message)
                {
                    this.state_.ProcessReceive(message, this);
                }

                /// <summary>
                /// Lets the current state add any context it still holds to the list that the
                /// session completes after disconnect.
                /// </summary>
                public void ProcessDisconnect(List<ServerContext> contextList)
                {
                    this.state_.ProcessDisconnect(contextList, this);
                }

                #endregion

                #region Nested Types

                /// <summary>
                /// Default behaviour for every state. An outgoing message not expected here throws
                /// UnexpectedMessageException naming the processor, the state and the message type.
                /// An unexpected incoming message disconnects the core session with an
                /// UnexpectedMessage reason carrying the same text. Postprocess and disconnect
                /// handlers do nothing. Each subclass overrides only what it accepts.
                /// </summary>
                class State
                {
                    #region Internal Fields

                    /// <summary>
                    /// State name, used in state logs and error texts. It is also the only thing
                    /// ToString returns.
                    /// </summary>
                    internal readonly String                      name_;

                    #endregion

                    #region Construction

                    public State(String name)
                    {
                        this.name_ = name;
                    }

                    #endregion

                    #region Methods

                    public virtual void PreprocessSendTwoFactorLoginRequest(TwoFactorLoginRequestServerContext context, TwoFactorLogin message, ServerProcessor processor)
                    {
                        // The text has the form "processor : state : message name", so a log line
                        // shows which session and which state refused the message.
                        throw new Core.UnexpectedMessageException(String.Format("{0} : {1} : {2}", processor, this.name_, message.Info.Name));
                    }

                    /// <summary>
                    /// Empty by default. It runs only if the matching Preprocess did not throw, and
                    /// the states that accept a message override it to move on.
                    /// </summary>
                    public virtual void PostprocessSendTwoFactorLoginRequest(TwoFactorLoginRequestServerContext context, TwoFactorLogin message, ServerProcessor processor)
                    {
                    }

                    public virtual void PreprocessSendLogout(LogoutServerContext context, Logout message, ServerProcessor processor)
                    {
                        throw new Core.UnexpectedMessageException(String.Format("{0} : {1} : {2}", processor, this.name_, message.Info.Name));
                    }

                    public virtual void PostprocessSendLogout(LogoutServerContext context, Logout message, ServerProcessor processor)
                    {
                    }

                    public virtual void PreprocessSend(Core.Message message, ServerProcessor processor)
                    {
                        throw new Core.UnexpectedMessageException(String.Format("{0} : {1} : {2}", processor, this.name_, message.Info.Name));
                    }

                    public virtual void PostprocessSend(Core.Message message, ServerProcessor processor)
                    {
                    }

                    public virtual void ProcessReceive(Core.Message message, ServerProcessor processor)
                    {
                        // An unexpected client message is answered by dropping the connection
                        // rather than by an exception, because the receive path has no caller to
                        // report to.
                        processor.session_.coreSession_.Disconnect(Reason.UnexpectedMessage(String.Format("{0} : {1} : {2}", processor, this.name_, message.Info.Name)));
                    }

                    /// <summary>
                    /// Nothing to hand back by default. Only states holding a two-factor context
                    /// override this.
                    /// </summary>
                    public virtual void ProcessDisconnect(List<ServerContext> contextList, ServerProcessor processor)
                    {
                    }

                    #region Object

                    /// <summary>
                    /// Returns the state's name, the same text used in the logs and error messages.
                    /// </summary>
                    public override String ToString()
                    {
                        return this.name_;
                    }

                    #endregion

                    #endregion
                }

                /// <summary>
                /// Waiting for login. Only a LoginRequest from the client is accepted. Every send
                /// throws through the base, and any other received message disconnects.
                /// </summary>
                class State_889_13 : State
                {
                    #region Construction

                    public State_889_13()
                        : base("State_889_13")
                    {
                    }

                    #endregion

                    #region Methods

                    public override void ProcessReceive(Core.Message message, ServerProcessor processor)
                    {
                        // Any other message falls through to the base receive handler and
                        // disconnects.
                        if (Is.LoginRequest(message))
                        {
                            LoginRequest inner = Cast.LoginRequest(message);

                            // A session queues at most one event for each received message. The
                            // first processor that matches fills the slot and later ones leave it
                            // alone. ServerProcessor runs before the others, so its event takes
                            // the slot.
                            if (processor.session_.event_ == null)
                            {
                                // The reused event object carries the request to Dispatch, which
                                // runs after OnCoreReceive has released the session lock.
                                processor.session_.event_LoginRequest_889_13_.LoginRequest_ = inner;
                                processor.session_.event_ = processor.session_.event_LoginRequest_889_13_;
                            }

                            // The server now has to answer with a LoginReport or a LoginReject.
                            processor.NextState(state_891_17_);

                            return;
                        }

                        base.ProcessReceive(message, processor);
                    }

                    #endregion
                }

                /// <summary>
                /// Login answer pending. The server may send a LoginReport or a LoginReject.
                /// Nothing from the client is accepted in this state, so any received message
                /// disconnects.
                /// </summary>
                class State_891_17 : State
                {
                    #region Construction

                    public State_891_17()
                        : base("State_891_17")
                    {
                    }

                    #endregion

                    #region Methods

                    public override void PreprocessSend(Core.Message message, ServerProcessor processor)
                    {
                        // A LoginReport passes when TwoFactorLogin compares equal to true or to
                        // false, and a LoginReject passes too. Any other message reaches the base
                        // and throws before it is sent.
                        if (Is.LoginReport(message))
                        {
                            LoginReport report = Cast.LoginReport(message);
                            if (report.TwoFactorLogin == true)
                            {
                                return;
                            }
                        }
                        if (Is.LoginReport(message))
                        {
                            LoginReport report = Cast.LoginReport(message);
                            if (report.TwoFactorLogin == false)
                            {
                                return;
                            }
                        }
                        if (Is.LoginReject(message))
                        {
                            return;
                        }

                        base.PreprocessSend(message, processor);
                    }

                    /// <summary>
                    /// The report's flag picks the path. True leads to State_895_25, where a
                    /// two-factor request must follow. False goes straight to the logged-in
                    /// State_927_13. A reject returns to State_889_13, so the client can send a new
                    /// LoginRequest.
                    /// </summary>
                    public override void PostprocessSend(Core.Message message, ServerProcessor processor)
                    {
                        if (Is.LoginReport(message))
                        {
                            LoginReport report = Cast.LoginReport(message);
                            if (report.TwoFactorLogin == true)
                            {
                                // The two-factor branch begins here. The server is expected to
                                // send a TwoFactorLogin with Reason ServerRequest next.
                                processor.NextState(state_895_25_);

                                return;
                            }
                        }
                        if (Is.LoginReport(message))
                        {
                            LoginReport report = Cast.LoginReport(message);
                            if (report.TwoFactorLogin == false)
                            {
                                // No second factor is needed, so the session is logged in
                                // directly.
                                processor.NextState(state_927_13_);

                                return;
                            }
                        }
                        if (Is.LoginReject(message))
                        {
                            // After a reject, the next accepted client message is another
                            // LoginRequest.
                            processor.NextState(state_889_13_);

                            return;
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Two-factor challenge pending. The server must send a TwoFactorLogin with Reason
                /// ServerRequest, through either SendTwoFactorLoginRequest or Send. Client messages
                /// are not accepted and disconnect.
                /// </summary>
                class State_895_25 : State
                {
                    #region Construction

                    public State_895_25()
                        : base("State_895_25")
                    {
                    }

                    #endregion

                    #region Methods

                    /// <summary>
                    /// Only the ServerRequest reason is accepted on the typed path. Any other
                    /// reason falls to the base and throws.
                    /// </summary>
                    public override void PreprocessSendTwoFactorLoginRequest(TwoFactorLoginRequestServerContext context, TwoFactorLogin message, ServerProcessor processor)
                    {
                        if (message.Reason == TwoFactorReason.ServerRequest)
                        {
                            return;
                        }

                        base.PreprocessSendTwoFactorLoginRequest(context, message, processor);
                    }

                    /// <summary>
                    /// Runs only after the pre-step accepted a ServerRequest. The context is stored
                    /// so it can go to the listener with the client's answer, or be reported if the
                    /// client disconnects first.
                    /// </summary>
                    public override void PostprocessSendTwoFactorLoginRequest(TwoFactorLoginRequestServerContext context, TwoFactorLogin message, ServerProcessor processor)
                    {
                        processor.state_897_29_TwoFactorLoginRequestServerContext_ = context;

                        processor.NextState(state_897_29_);
                    }

                    /// <summary>
                    /// Same acceptance rule for a TwoFactorLogin sent through the generic Send.
                    /// </summary>
                    public override void PreprocessSend(Core.Message message, ServerProcessor processor)
                    {
                        if (Is.TwoFactorLogin(message))
                        {
                            TwoFactorLogin inner = Cast.TwoFactorLogin(message);
                            if (inner.Reason == TwoFactorReason.ServerRequest)
                            {
                                return;
                            }
                        }

                        base.PreprocessSend(message, processor);
                    }

                    /// <summary>
                    /// The generic path moves to State_897_29 without storing a context. The later
                    /// response event and the disconnect report then carry whatever the field
                    /// already held.
                    /// </summary>
                    public override void PostprocessSend(Core.Message message, ServerProcessor processor)
                    {
                        if (Is.TwoFactorLogin(message))
                        {
                            TwoFactorLogin inner = Cast.TwoFactorLogin(message);
                            if (inner.Reason == TwoFactorReason.ServerRequest)
                            {
                                processor.NextState(state_897_29_);

                                return;
                            }
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Waiting for the client's two-factor answer. The client may send a TwoFactorLogin
                /// with Reason ClientResponse, and the server may send a Logout to abandon the
                /// login. A second challenge cannot be sent from here, because the typed two-factor
                /// pre-step is not overridden and throws.
                /// </summary>
                class State_897_29 : State
                {
                    #region Construction

                    public State_897_29()
                        : base("State_897_29")
                    {
                    }

                    #endregion

                    #region Methods

                    /// <summary>
                    /// Accepted without checks. This is the only ServerProcessor state that
                    /// overrides PreprocessSendLogout, so the typed SendLogout throws in every
                    /// other state, the logged-in ones included.
                    /// </summary>
                    public override void PreprocessSendLogout(LogoutServerContext context, Logout message, ServerProcessor processor)
                    {
                    }

                    /// <summary>
                    /// The saved context is dropped before returning to State_889_13, so it is not
                    /// reported if the client disconnects later.
                    /// </summary>
                    public override void PostprocessSendLogout(LogoutServerContext context, Logout message, ServerProcessor processor)
                    {
                        processor.state_897_29_TwoFactorLoginRequestServerContext_ = null;
                        processor.NextState(state_889_13_);
                    }

                    /// <summary>
                    /// A Logout sent through the generic Send is accepted here too.
                    /// </summary>
                    public override void PreprocessSend(Core.Message message, ServerProcessor processor)
                    {
                        if (Is.Logout(message))
                        {
                            return;
                        }

                        base.PreprocessSend(message, processor);
                    }

                    /// <summary>
                    /// The generic-path logout makes the same reset and transition as the typed
                    /// path.
                    /// </summary>
                    public override void PostprocessSend(Core.Message message, ServerProcessor processor)
                    {
                        if (Is.Logout(message))
                        {
                            processor.state_897_29_TwoFactorLoginRequestServerContext_ = null;
                            processor.NextState(state_889_13_);

                            return;
                        }
                    }

                    public override void ProcessReceive(Core.Message message, ServerProcessor processor)
                    {
                        if (Is.TwoFactorLogin(message))
                        {
                            TwoFactorLogin inner = Cast.TwoFactorLogin(message);
                            // Only a ClientResponse counts as the answer. Any other reason, or any
                            // other message, disconnects through the base.
                            if (inner.Reason == TwoFactorReason.ClientResponse)
                            {
                                if (processor.session_.event_ == null)
                                {
                                    // The saved context travels with the event, so the listener
                                    // gets the answer together with the context it passed when it
                                    // sent the challenge.
                                    processor.session_.event_TwoFactorLoginResponse_897_29_.TwoFactorLoginRequestServerContext_ = processor.state_897_29_TwoFactorLoginRequestServerContext_;
                                    processor.session_.event_TwoFactorLoginResponse_897_29_.TwoFactorLogin_ = inner;
                                    processor.session_.event_ = processor.session_.event_TwoFactorLoginResponse_897_29_;
                                }

                                // The context moves to State_899_33's field, so one field holds it
                                // at any time and a disconnect still reports it.
                                processor.state_899_33_TwoFactorLoginRequestServerContext_ = processor.state_897_29_TwoFactorLoginRequestServerContext_;
                                processor.state_897_29_TwoFactorLoginRequestServerContext_ = null;

                                processor.NextState(state_899_33_);

                                return;
                            }
                        }

                        base.ProcessReceive(message, processor);
                    }

                    /// <summary>
                    /// If the client leaves before answering, the pending context is added to the
                    /// list. The session passes the list to the listener's OnDisconnect and then
                    /// completes each context.
                    /// </summary>
                    public override void ProcessDisconnect(List<ServerContext> contextList, ServerProcessor processor)
                    {
                        if (processor.state_897_29_TwoFactorLoginRequestServerContext_ != null)
                        {
                            contextList.Add(processor.state_897_29_TwoFactorLoginRequestServerContext_);
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// The answer has been received, and the server must decide with a TwoFactorLogin
                /// ServerSuccess, a TwoFactorReject or a TwoFactorLogin ServerError. All three go
                /// through the generic Send, because this state does not override the typed
                /// two-factor methods. Client messages disconnect.
                /// </summary>
                class State_899_33 : State
                {
                    #region Construction

                    public State_899_33()
                        : base("State_899_33")
                    {
                    }

                    #endregion

                    #region Methods

                    /// <summary>
                    /// Any message that is not one of the three decisions reaches the base and
                    /// throws before it is sent.
                    /// </summary>
                    public override void PreprocessSend(Core.Message message, ServerProcessor processor)
                    {
                        if (Is.TwoFactorLogin(message))
                        {
                            TwoFactorLogin inner = Cast.TwoFactorLogin(message);
                            if (inner.Reason == TwoFactorReason.ServerSuccess)
                            {
                                return;
                            }
                        }
                        if (Is.TwoFactorReject(message))
                        {
                            return;
                        }
                        if (Is.TwoFactorLogin(message))
                        {
                            TwoFactorLogin inner = Cast.TwoFactorLogin(message);
                            if (inner.Reason == TwoFactorReason.ServerError)
                            {
                                return;
                            }
                        }

                        base.PreprocessSend(message, processor);
                    }

                    /// <summary>
                    /// ServerSuccess logs the client in (State_927_13). A reject returns to
                    /// State_895_25 so a new challenge can be sent. ServerError goes back to
                    /// State_889_13 and waits for a fresh LoginRequest. Each path clears the saved
                    /// context first.
                    /// </summary>
                    public override void PostprocessSend(Core.Message message, ServerProcessor processor)
                    {
                        if (Is.TwoFactorLogin(message))
                        {
                            TwoFactorLogin inner = Cast.TwoFactorLogin(message);
                            if (inner.Reason == TwoFactorReason.ServerSuccess)
                            {
                                processor.state_899_33_TwoFactorLoginRequestServerContext_ = null;
                                processor.NextState(state_927_13_);

                                return;
                            }
                        }
                        if (Is.TwoFactorReject(message))
                        {
                            processor.state_899_33_TwoFactorLoginRequestServerContext_ = null;
                            // Back in State_895_25, the server may send another ServerRequest and
                            // start a new round of challenge and answer.
                            processor.NextState(state_895_25_);

                            return;
                        }
                        if (Is.TwoFactorLogin(message))
                        {
                            TwoFactorLogin inner = Cast.TwoFactorLogin(message);
                            if (inner.Reason == TwoFactorReason.ServerError)
                            {
                                processor.state_899_33_TwoFactorLoginRequestServerContext_ = null;
                                processor.NextState(state_889_13_);

                                return;
                            }
                        }
                    }

                    /// <summary>
                    /// Reports the context when the client disconnects before the server has
                    /// decided.
                    /// </summary>
                    public override void ProcessDisconnect(List<ServerContext> contextList, ServerProcessor processor)
                    {
                        if (processor.state_899_33_TwoFactorLoginRequestServerContext_ != null)
                        {
                            contextList.Add(processor.state_899_33_TwoFactorLoginRequestServerContext_);
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Logged in. The server may send responses, ServerResume two-factor messages,
                /// trade and trigger-history updates, notifications and a Logout. The client may
                /// send requests, ClientResume messages and a Logout.
                /// </summary>
                class State_927_13 : State
                {
                    #region Construction

                    public State_927_13()
                        : base("State_927_13")
                    {
                    }

                    #endregion

                    #region Methods

                    /// <summary>
                    /// This only lets these kinds through. After this check, Session.Send passes
                    /// responses, resumes and updates to the request, two-factor or update
                    /// processor, which can still refuse them.
                    /// </summary>
                    public override void PreprocessSend(Core.Message message, ServerProcessor processor)
                    {
                        if (Is.Response(message))
                        {
                            return;
                        }
                        if (Is.TwoFactorLogin(message))
                        {
                            TwoFactorLogin inner = Cast.TwoFactorLogin(message);
                            if (inner.Reason == TwoFactorReason.ServerResume)
                            {
                                return;
                            }
                        }
                        if (Is.TradeUpdateReport(message))
                        {
                            return;
                        }
                        if (Is.Notification(message))
                        {
                            return;
                        }
                        if (Is.TriggerHistoryUpdateReport(message))
                        {
                            return;
                        }
                        if (Is.Logout(message))
                        {
                            return;
                        }

                        base.PreprocessSend(message, processor);
                    }

                    /// <summary>
                    /// Each accepted kind except Logout moves back into State_927_13, which only
                    /// adds a state log line. A Logout sent by the server returns to State_889_13,
                    /// so the client can log in again on the same connection.
                    /// </summary>
                    public override void PostprocessSend(Core.Message message, ServerProcessor processor)
                    {
                        if (Is.Response(message))
                        {
                            processor.NextState(state_927_13_);

                            return;
                        }
                        if (Is.TwoFactorLogin(message))
                        {
                            TwoFactorLogin inner = Cast.TwoFactorLogin(message);
                            if (inner.Reason == TwoFactorReason.ServerResume)
                            {
                                processor.NextState(state_927_13_);

                                return;
                            }
                        }
                        if (Is.TradeUpdateReport(message))
                        {
                            processor.NextState(state_927_13_);

                            return;
                        }
                        if (Is.Notification(message))
                        {
                            processor.NextState(state_927_13_);

                            return;
                        }
                        if (Is.TriggerHistoryUpdateReport(message))
                        {
                            processor.NextState(state_927_13_);

                            return;
                        }
                        if (Is.Logout(message))
                        {
                            processor.NextState(state_889_13_);

                            return;
                        }
                    }

                    /// <summary>
                    /// Requests and ClientResume messages leave this state unchanged. The request
                    /// or two-factor processor handles them next and queues their events.
                    /// </summary>
                    public override void ProcessReceive(Core.Message message, ServerProcessor processor)
                    {
                        if (Is.Request(message))
                        {
                            processor.NextState(state_927_13_);

                            return;
                        }
                        if (Is.TwoFactorLogin(message))
                        {
                            TwoFactorLogin inner = Cast.TwoFactorLogin(message);
                            if (inner.Reason == TwoFactorReason.ClientResume)
                            {
                                processor.NextState(state_927_13_);

                                return;
                            }
                        }
                        // A client Logout queues OnLogout and moves to State_937_17, where the
                        // server can still finish its sends before its own Logout.
                        if (Is.Logout(message))
                        {
                            Logout inner = Cast.Logout(message);

                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_Logout_927_13_.Logout_ = inner;
                                processor.session_.event_ = processor.session_.event_Logout_927_13_;
                            }

                            processor.NextState(state_937_17_);

                            return;
                        }

                        // Any other message, such as a LoginRequest while logged in, disconnects.
                        base.ProcessReceive(message, processor);
                    }

                    #endregion
                }

                /// <summary>
                /// The client has logged out and the server has not answered yet. Sends are allowed
                /// as in State_927_13, but nothing from the client is accepted any more, so any
                /// further received message disconnects through the base.
                /// </summary>
                class State_937_17 : State
                {
                    #region Construction

                    public State_937_17()
                        : base("State_937_17")
                    {
                    }

                    #endregion

                    #region Methods

                    /// <summary>
                    /// Same set of allowed kinds as State_927_13, so outstanding responses and
                    /// updates can still go out after the client's Logout.
                    /// </summary>
                    public override void PreprocessSend(Core.Message message, ServerProcessor processor)
                    {
                        if (Is.Response(message))
                        {
                            return;
                        }

                        if (Is.TwoFactorLogin(message))
                        {
                            TwoFactorLogin inner = Cast.TwoFactorLogin(message);
                            if (inner.Reason == TwoFactorReason.ServerResume)
                            {
                                return;
                            }
                        }


                        if (Is.TradeUpdateReport(message))
                        {
                            return;
                        }

                        if (Is.Notification(message))
                        {
                            return;
                        }

                        if (Is.TriggerHistoryUpdateReport(message))
                        {
                            return;
                        }

                        if (Is.Logout(message))
                        {
                            return;
                        }

                        base.PreprocessSend(message, processor);
                    }

                    /// <summary>
                    /// Sends keep this state until the server's own Logout, which returns to
                    /// State_889_13.
                    /// </summary>
                    public override void PostprocessSend(Core.Message message, ServerProcessor processor)
                    {
                        if (Is.Response(message))
                        {
                            processor.NextState(state_937_17_);

                            return;
                        }
                        if (Is.TwoFactorLogin(message))
                        {
                            TwoFactorLogin inner = Cast.TwoFactorLogin(message);
                            if (inner.Reason == TwoFactorReason.ServerResume)
                            {
                                processor.NextState(state_937_17_);

                                return;
                            }
                        }
                        if (Is.TradeUpdateReport(message))
                        {
                            processor.NextState(state_937_17_);

                            return;
                        }
                        if (Is.Notification(message))
                        {
                            processor.NextState(state_937_17_);

                            return;
                        }
                        if (Is.TriggerHistoryUpdateReport(message))
                        {
                            processor.NextState(state_937_17_);

                            return;
                        }
                        if (Is.Logout(message))
                        {
                            // Only a Logout from the server ends this phase.
                            processor.NextState(state_889_13_);

                            return;
                        }
                    }

                    #endregion
                }

                #endregion
            }

            /// <summary>
            /// Pairs each ClientResume two-factor message from the client with one ServerResume
            /// reply from the server. It alternates between two states while the session is
            /// connected and holds no context of its own. The session routes only TwoFactorLogin
            /// messages with a resume reason here.
            /// </summary>
            class ServerTwoFactorLoginProcessor
            {
                #region Fields

                /// <summary>
                /// Shared state objects, as in ServerProcessor. State_960_13 waits for the client,
                /// and State_962_17 waits for the server's reply.
                /// </summary>
                static State                                        state_0_                                       = new State("State_0");
                static State_960_13                                 state_960_13_                                  = new State_960_13();
                static State_962_17                                 state_962_17_                                  = new State_962_17();

                State                                               state_;

                readonly Session                                    session_;

                #endregion

                #region Construction

                /// <summary>
                /// Starts ready for a ClientResume from the client.
                /// </summary>
                public ServerTwoFactorLoginProcessor(Session session)
                {
                    this.session_ = session;

                    this.state_ = Session.ServerTwoFactorLoginProcessor.state_960_13_;

                    if (this.session_.coreSession_.LogStates)
                    {
                        this.session_.coreSession_.LogState(this.state_.name_);
                    }
                }

                #endregion

                #region Private Methods

                /// <summary>
                /// Logs every transition when LogStates is set, in the same way as the other
                /// processors.
                /// </summary>
                void NextState(State state)
                {
                    this.state_ = state;
                    if (this.session_.coreSession_.LogStates)
                    {
                        this.session_.coreSession_.LogState(this.state_.name_);
                    }
                }

                void Complete()
                {
                    this.NextState(state_0_);
                }

                #endregion

                #region Properties

                public bool Completed
                {
                    get { return this.state_ == state_0_; }
                }

                #endregion

                #region Methods

                /// <summary>
                /// Gives "Trades(&lt;guid&gt;) : ServerTwoFactorLogin()" for a server named Trades.
                /// </summary>
                public override String ToString()
                {
                    return String.Format("{0} : ServerTwoFactorLogin()", this.session_);
                }

                /// <summary>
                /// Session code calls these only for TwoFactorLogin messages whose reason is
                /// ClientResume or ServerResume.
                /// </summary>
                public void PreprocessSend(Core.Message message)
                {
                    this.state_.PreprocessSend(message, this);
                }

                public void PostprocessSend(Core.Message message)
                {
                    this.state_.PostprocessSend(message, this);
                }

                public void ProcessReceive(Core.Message message)
                {
                    this.state_.ProcessReceive(message, this);
                }

                public void ProcessDisconnect(List<ServerContext> contextList)
                {
                    this.state_.ProcessDisconnect(contextList, this);
                }

                #endregion

                #region Nested Types

                /// <summary>
                /// Same defaults as ServerProcessor.State. Unexpected sends throw and unexpected
                /// receives disconnect.
                /// </summary>
                class State
                {
                    #region Internal Fields

                    internal readonly String                      name_;

                    #endregion

                    #region Construction

                    public State(String name)
                    {
                        this.name_ = name;
                    }

                    #endregion

                    #region Methods

                    public virtual void PreprocessSend(Core.Message message, ServerTwoFactorLoginProcessor processor)
                    {
                        throw new Core.UnexpectedMessageException(String.Format("{0} : {1} : {2}", processor, this.name_, message.Info.Name));
                    }

                    public virtual void PostprocessSend(Core.Message message, ServerTwoFactorLoginProcessor processor)
                    {
                    }

                    public virtual void ProcessReceive(Core.Message message, ServerTwoFactorLoginProcessor processor)
                    {
                        // A resume message from the client that is out of turn is answered by
                        // disconnecting.
                        processor.session_.coreSession_.Disconnect(Reason.UnexpectedMessage(String.Format("{0} : {1} : {2}", processor, this.name_, message.Info.Name)));
                    }

                    public virtual void ProcessDisconnect(List<ServerContext> contextList, ServerTwoFactorLoginProcessor processor)
                    {
                    }

                    #region Object

                    public override String ToString()
                    {
                        return this.name_;
                    }

                    #endregion

                    #endregion
                }

                /// <summary>
                /// Waiting for the client to resume. A TwoFactorLogin with Reason ClientResume
                /// queues OnTwoFactorLoginResume and waits for the reply. A ServerResume sent from
                /// here throws, and a ServerResume received from the client disconnects, because
                /// both reach the base.
                /// </summary>
                class State_960_13 : State
                {
                    #region Construction

                    public State_960_13()
                        : base("State_960_13")
                    {
                    }

                    #endregion

                    #region Methods

                    public override void ProcessReceive(Core.Message message, ServerTwoFactorLoginProcessor processor)
                    {
                        if (Is.TwoFactorLogin(message))
                        {
                            TwoFactorLogin inner = Cast.TwoFactorLogin(message);
                            if (inner.Reason == TwoFactorReason.ClientResume)
                            {
                                // The event is queued only if no processor earlier in the receive
                                // path has filled the slot for this message.
                                if (processor.session_.event_ == null)
                                {
                                    processor.session_.event_TwoFactorLoginResume_960_13_.TwoFactorLogin_ = inner;
                                    processor.session_.event_ = processor.session_.event_TwoFactorLoginResume_960_13_;
                                }

                                // From here on, a second client resume before the server's reply
                                // reaches the base and disconnects.
                                processor.NextState(state_962_17_);

                                return;
                            }
                        }

                        base.ProcessReceive(message, processor);
                    }

                    #endregion
                }

                /// <summary>
                /// Reply pending. Only a TwoFactorLogin with Reason ServerResume may be sent, and
                /// it returns to State_960_13 so the next resume can arrive. Any client message
                /// disconnects.
                /// </summary>
                class State_962_17 : State
                {
                    #region Construction

                    public State_962_17()
                        : base("State_962_17")
                    {
                    }

                    #endregion

                    #region Methods

                    public override void PreprocessSend(Core.Message message, ServerTwoFactorLoginProcessor processor)
                    {
                        if (Is.TwoFactorLogin(message))
                        {
                            TwoFactorLogin inner = Cast.TwoFactorLogin(message);
                            if (inner.Reason == TwoFactorReason.ServerResume)
                            {
                                return;
                            }
                        }

                        // Any other outgoing resume message, such as a ClientResume reason,
                        // reaches the base and throws.
                        base.PreprocessSend(message, processor);
                    }

                    public override void PostprocessSend(Core.Message message, ServerTwoFactorLoginProcessor processor)
                    {
                        if (Is.TwoFactorLogin(message))
                        {
                            TwoFactorLogin inner = Cast.TwoFactorLogin(message);
                            if (inner.Reason == TwoFactorReason.ServerResume)
                            {
                                processor.NextState(state_960_13_);

                                return;
                            }
                        }
                    }

                    #endregion
                }

                #endregion
            }

            /// <summary>
            /// Tracks one client request by its id, from the request message through the server's
            /// reports to a final report or Reject. Completed then becomes true and the session
            /// removes it from its dictionary, so the same id can start a new request. For id "A":
            /// TradeDownloadRequest received, then State_998_13 and OnTradeDownloadRequest;
            /// TradeDownloadBeginReport sent, then State_1000_17; two TradeDownloadReports keep
            /// that state; TradeDownloadEndReport sent, then state_0_, and "A" is removed.
            /// </summary>
            class ServerRequestProcessor
            {
                #region Fields

                /// <summary>
                /// Shared state objects. State_974_9 is the start, and each request type leads to
                /// its own short chain of report states that ends in state_0_.
                /// </summary>
                static State                                        state_0_                                       = new State("State_0");
                static State_974_9                                  state_974_9_                                   = new State_974_9();
                static State_976_13                                 state_976_13_                                  = new State_976_13();
                static State_978_17                                 state_978_17_                                  = new State_978_17();
                static State_991_13                                 state_991_13_                                  = new State_991_13();
                static State_998_13                                 state_998_13_                                  = new State_998_13();
                static State_1000_17                                state_1000_17_                                 = new State_1000_17();
                static State_1013_13                                state_1013_13_                                 = new State_1013_13();
                static State_1020_13                                state_1020_13_                                 = new State_1020_13();
                static State_1022_17                                state_1022_17_                                 = new State_1022_17();
                static State_1035_13                                state_1035_13_                                 = new State_1035_13();
                static State_1042_13                                state_1042_13_                                 = new State_1042_13();
                static State_1044_17                                state_1044_17_                                 = new State_1044_17();
                static State_1057_13                                state_1057_13_                                 = new State_1057_13();
                static State_1064_13                                state_1064_13_                                 = new State_1064_13();
                static State_1066_17                                state_1066_17_                                 = new State_1066_17();
                static State_1079_13                                state_1079_13_                                 = new State_1079_13();

                /// <summary>
                /// Current state of this request.
                /// </summary>
                State                                               state_;
                /// <summary>
                /// Request id. It is the session's dictionary key for this processor and appears in
                /// ToString.
                /// </summary>
                String                                              id_;

                readonly Session                                    session_;

                #endregion

                #region Construction

                /// <summary>
                /// Starts in State_974_9, which accepts only the client's request. Any outgoing
                /// message for a fresh processor therefore throws before it is sent.
                /// </summary>
                public ServerRequestProcessor(Session session, String id)
                {
                    this.session_ = session;
                    this.id_ = id;

                    this.state_ = Session.ServerRequestProcessor.state_974_9_;

                    if (this.session_.coreSession_.LogStates)
                    {
                        this.session_.coreSession_.LogState(this.state_.name_);
                    }
                }

                #endregion

                #region Private Methods

                /// <summary>
                /// Logs each transition when LogStates is set. A long download logs one line for
                /// every data report.
                /// </summary>
                void NextState(State state)
                {
                    this.state_ = state;
                    if (this.session_.coreSession_.LogStates)
                    {
                        this.session_.coreSession_.LogState(this.state_.name_);
                    }
                }

                /// <summary>
                /// Moves to the terminal state, after which the session drops this processor.
                /// </summary>
                void Complete()
                {
                    this.NextState(state_0_);
                }

                #endregion

                #region Properties

                public bool Completed
                {
                    get { return this.state_ == state_0_; }
                }

                #endregion

                #region Methods

                /// <summary>
                /// Gives e.g. "Trades(&lt;guid&gt;) : ServerRequest(42)" for request id 42, so
                /// errors name the request involved.
                /// </summary>
                public override String ToString()
                {
                    return String.Format("{0} : ServerRequest({1})", this.session_, this.id_);
                }

                /// <summary>
                /// The typed unsubscribe pairs are accepted only in State_1057_13. Every other
                /// state inherits the throwing default.
                /// </summary>
                public void PreprocessSendTriggerHistoryUnsubscribeReport(TriggerHistoryUnsubscribeReportServerContext context, TriggerHistoryUnsubscribeReport message)
                {
                    this.state_.PreprocessSendTriggerHistoryUnsubscribeReport(context, message, this);
                }

                public void PostprocessSendTriggerHistoryUnsubscribeReport(TriggerHistoryUnsubscribeReportServerContext context, TriggerHistoryUnsubscribeReport message)
                {
                    this.state_.PostprocessSendTriggerHistoryUnsubscribeReport(context, message, this);
                }

                public void PreprocessSendTriggerHistoryUnsubscribeReject(TriggerHistoryUnsubscribeRejectServerContext context, Reject message)
                {
                    this.state_.PreprocessSendTriggerHistoryUnsubscribeReject(context, message, this);
                }

                public void PostprocessSendTriggerHistoryUnsubscribeReject(TriggerHistoryUnsubscribeRejectServerContext context, Reject message)
                {
                    this.state_.PostprocessSendTriggerHistoryUnsubscribeReject(context, message, this);
                }

                public void PreprocessSend(Core.Message message)
                {
                    this.state_.PreprocessSend(message, this);
                }

                public void PostprocessSend(Core.Message message)
                {
                    this.state_.PostprocessSend(message, this);
                }

                public void ProcessReceive(Core.Message message)
                {
                    this.state_.ProcessReceive(message, this);
                }

                public void ProcessDisconnect(List<ServerContext> contextList)
                {
                    this.state_.ProcessDisconnect(contextList, this);
                }

                #endregion

                #region Nested Types

                /// <summary>
                /// Same defaults as the other processors. Each report state overrides only
                /// PreprocessSend and PostprocessSend, so every state after State_974_9 disconnects
                /// on any client message for the same id.
                /// </summary>
                class State
                {
                    #region Internal Fields

                    internal readonly String                      name_;

                    #endregion

                    #region Construction

                    public State(String name)
                    {
                        this.name_ = name;
                    }

                    #endregion

                    #region Methods

                    public virtual void PreprocessSendTriggerHistoryUnsubscribeReport(TriggerHistoryUnsubscribeReportServerContext context, TriggerHistoryUnsubscribeReport message, ServerRequestProcessor processor)
                    {
                        throw new Core.UnexpectedMessageException(String.Format("{0} : {1} : {2}", processor, this.name_, message.Info.Name));
                    }

                    public virtual void PostprocessSendTriggerHistoryUnsubscribeReport(TriggerHistoryUnsubscribeReportServerContext context, TriggerHistoryUnsubscribeReport message, ServerRequestProcessor processor)
                    {
                    }

                    public virtual void PreprocessSendTriggerHistoryUnsubscribeReject(TriggerHistoryUnsubscribeRejectServerContext context, Reject message, ServerRequestProcessor processor)
                    {
                        throw new Core.UnexpectedMessageException(String.Format("{0} : {1} : {2}", processor, this.name_, message.Info.Name));
                    }

                    public virtual void PostprocessSendTriggerHistoryUnsubscribeReject(TriggerHistoryUnsubscribeRejectServerContext context, Reject message, ServerRequestProcessor processor)
                    {
                    }

                    public virtual void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        throw new Core.UnexpectedMessageException(String.Format("{0} : {1} : {2}", processor, this.name_, message.Info.Name));
                    }

                    public virtual void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                    }

                    /// <summary>
                    /// A client message for an id already past State_974_9, such as the same
                    /// request id sent again while in progress, disconnects the session.
                    /// </summary>
                    public virtual void ProcessReceive(Core.Message message, ServerRequestProcessor processor)
                    {
                        processor.session_.coreSession_.Disconnect(Reason.UnexpectedMessage(String.Format("{0} : {1} : {2}", processor, this.name_, message.Info.Name)));
                    }

                    public virtual void ProcessDisconnect(List<ServerContext> contextList, ServerRequestProcessor processor)
                    {
                    }

                    #region Object

                    public override String ToString()
                    {
                        return this.name_;
                    }

                    #endregion

                    #endregion
                }

                /// <summary>
                /// Entry state. The client's request decides which chain of report states follows,
                /// and the matching typed event is queued for the listener. An id whose first
                /// client message is not one of these ten request kinds disconnects.
                /// </summary>
                class State_974_9 : State
                {
                    #region Construction

                    public State_974_9()
                        : base("State_974_9")
                    {
                    }

                    #endregion

                    #region Methods

                    public override void ProcessReceive(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TradeSubscribeRequest(message))
                        {
                            TradeSubscribeRequest inner = Cast.TradeSubscribeRequest(message);

                            // Each branch fills its own reused event object, and only if no other
                            // processor has claimed the slot for this message.
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_TradeSubscribeRequest_974_9_.TradeSubscribeRequest_ = inner;
                                processor.session_.event_ = processor.session_.event_TradeSubscribeRequest_974_9_;
                            }

                            // Subscription: a begin report or a reject comes next.
                            processor.NextState(state_976_13_);

                            return;
                        }
                        if (Is.TradeUnsubscribeRequest(message))
                        {
                            TradeUnsubscribeRequest inner = Cast.TradeUnsubscribeRequest(message);

                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_TradeUnsubscribeRequest_974_9_.TradeUnsubscribeRequest_ = inner;
                                processor.session_.event_ = processor.session_.event_TradeUnsubscribeRequest_974_9_;
                            }

                            // Unsubscribe: a single report or reject ends it.
                            processor.NextState(state_991_13_);

                            return;
                        }
                        if (Is.TradeDownloadRequest(message))
                        {
                            TradeDownloadRequest inner = Cast.TradeDownloadRequest(message);

                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_TradeDownloadRequest_974_9_.TradeDownloadRequest_ = inner;
                                processor.session_.event_ = processor.session_.event_TradeDownloadRequest_974_9_;
                            }

                            // Download: a begin report, then data reports, then an end report.
                            processor.NextState(state_998_13_);

                            return;
                        }
                        if (Is.TradeDownloadCancelRequest(message))
                        {
                            TradeDownloadCancelRequest inner = Cast.TradeDownloadCancelRequest(message);

                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_TradeDownloadCancelRequest_974_9_.TradeDownloadCancelRequest_ = inner;
                                processor.session_.event_ = processor.session_.event_TradeDownloadCancelRequest_974_9_;
                            }

                            // Download cancel: a single cancel report or reject ends it.
                            processor.NextState(state_1013_13_);

                            return;
                        }
                        if (Is.AccountDownloadRequest(message))
                        {
                            AccountDownloadRequest inner = Cast.AccountDownloadRequest(message);

                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_AccountDownloadRequest_974_9_.AccountDownloadRequest_ = inner;
                                processor.session_.event_ = processor.session_.event_AccountDownloadRequest_974_9_;
                            }

                            // Account download follows the same begin, report, end pattern as a
                            // trade download.
                            processor.NextState(state_1020_13_);

                            return;
                        }
                        if (Is.AccountDownloadCancelRequest(message))
                        {
                            AccountDownloadCancelRequest inner = Cast.AccountDownloadCancelRequest(message);

                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_AccountDownloadCancelRequest_974_9_.AccountDownloadCancelRequest_ = inner;
                                processor.session_.event_ = processor.session_.event_AccountDownloadCancelRequest_974_9_;
                            }

                            // Account download cancel ends after one report or reject.
                            processor.NextState(state_1035_13_);

                            return;
                        }
                        if (Is.TriggerHistorySubscribeRequest(message))
                        {
                            TriggerHistorySubscribeRequest inner = Cast.TriggerHistorySubscribeRequest(message);

                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_TriggerHistorySubscribeRequest_974_9_.TriggerHistorySubscribeRequest_ = inner;
                                processor.session_.event_ = processor.session_.event_TriggerHistorySubscribeRequest_974_9_;
                            }

                            // Trigger-history subscription: a begin report, then updates until an
                            // end report.
                            processor.NextState(state_1042_13_);

                            return;
                        }
                        if (Is.TriggerHistoryUnsubscribeRequest(message))
                        {
                            TriggerHistoryUnsubscribeRequest inner = Cast.TriggerHistoryUnsubscribeRequest(message);

                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_TriggerHistoryUnsubscribeRequest_974_9_.TriggerHistoryUnsubscribeRequest_ = inner;
                                processor.session_.event_ = processor.session_.event_TriggerHistoryUnsubscribeRequest_974_9_;
                            }

                            // Trigger-history unsubscribe is the one chain that also accepts the
                            // typed SendTriggerHistoryUnsubscribeReport and
                            // SendTriggerHistoryUnsubscribeReject calls.
                            processor.NextState(state_1057_13_);

                            return;
                        }
                        if (Is.TriggerHistoryDownloadRequest(message))
                        {
                            TriggerHistoryDownloadRequest inner = Cast.TriggerHistoryDownloadRequest(message);

                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_TriggerHistoryDownloadRequest_974_9_.TriggerHistoryDownloadRequest_ = inner;
                                processor.session_.event_ = processor.session_.event_TriggerHistoryDownloadRequest_974_9_;
                            }

                            // Trigger-history download: a begin report, update reports, then an
                            // end report.
                            processor.NextState(state_1064_13_);

                            return;
                        }
                        if (Is.TriggerHistoryDownloadCancelRequest(message))
                        {
                            TriggerHistoryDownloadCancelRequest inner = Cast.TriggerHistoryDownloadCancelRequest(message);

                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_TriggerHistoryDownloadCancelRequest_974_9_.TriggerHistoryDownloadCancelRequest_ = inner;
                                processor.session_.event_ = processor.session_.event_TriggerHistoryDownloadCancelRequest_974_9_;
                            }

                            // Trigger-history download cancel ends after one report or reject.
                            processor.NextState(state_1079_13_);

                            return;
                        }

                        base.ProcessReceive(message, processor);
                    }

                    #endregion
                }

                /// <summary>
                /// Subscription answer pending. A TradeSubscribeBeginReport opens the stream, and a
                /// Reject ends the request at once. Anything else throws before it is sent.
                /// </summary>
                class State_976_13 : State
                {
                    #region Construction

                    public State_976_13()
                        : base("State_976_13")
                    {
                    }

                    #endregion

                    #region Methods

                    public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TradeSubscribeBeginReport(message))
                        {
                            return;
                        }
                        if (Is.Reject(message))
                        {
                            return;
                        }

                        base.PreprocessSend(message, processor);
                    }

                    /// <summary>
                    /// A Reject completes the request with no begin report, so the id is free again
                    /// immediately.
                    /// </summary>
                    public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TradeSubscribeBeginReport(message))
                        {
                            processor.NextState(state_978_17_);

                            return;
                        }
                        if (Is.Reject(message))
                        {
                            processor.Complete();

                            return;
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Streaming subscription reports. Each TradeSubscribeReport keeps this state, and
                /// an end report or a Reject completes the request. Begin, report, report, end is
                /// four sends followed by one removal from the dictionary.
                /// </summary>
                class State_978_17 : State
                {
                    #region Construction

                    public State_978_17()
                        : base("State_978_17")
                    {
                    }

                    #endregion

                    #region Methods

                    public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TradeSubscribeReport(message))
                        {
                            return;
                        }
                        if (Is.TradeSubscribeEndReport(message))
                        {
                            return;
                        }
                        if (Is.Reject(message))
                        {
                            return;
                        }

                        base.PreprocessSend(message, processor);
                    }

                    public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        // Moves back into the same state, so any number of reports, including
                        // none, can come before the end.
                        if (Is.TradeSubscribeReport(message))
                        {
                            processor.NextState(state_978_17_);

                            return;
                        }
                        if (Is.TradeSubscribeEndReport(message))
                        {
                            processor.Complete();

                            return;
                        }
                        if (Is.Reject(message))
                        {
                            processor.Complete();

                            return;
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Unsubscribe answer pending. Either a TradeUnsubscribeReport or a Reject
                /// completes the request in one step.
                /// </summary>
                class State_991_13 : State
                {
                    #region Construction

                    public State_991_13()
                        : base("State_991_13")
                    {
                    }

                    #endregion

                    #region Methods

                    public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TradeUnsubscribeReport(message))
                        {
                            return;
                        }
                        if (Is.Reject(message))
                        {
                            return;
                        }

                        base.PreprocessSend(message, processor);
                    }

                    public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TradeUnsubscribeReport(message))
                        {
                            processor.Complete();

                            return;
                        }
                        if (Is.Reject(message))
                        {
                            processor.Complete();

                            return;
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Download answer pending. A TradeDownloadBeginReport starts the data phase, and a
                /// Reject ends the request.
                /// </summary>
                class State_998_13 : State
                {
                    #region Construction

                    public State_998_13()
                        : base("State_998_13")
                    {
                    }

                    #endregion

                    #region Methods

                    public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TradeDownloadBeginReport(message))
                        {
                            return;
                        }
                        if (Is.Reject(message))
                        {
                            return;
                        }

                        base.PreprocessSend(message, processor);
                    }

                    public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TradeDownloadBeginReport(message))
                        {
                            processor.NextState(state_1000_17_);

                            return;
                        }
                        if (Is.Reject(message))
                        {
                            processor.Complete();

                            return;
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Download data phase. TradeDownloadReports repeat, and a TradeDownloadEndReport
                /// or a Reject completes the request.
                /// </summary>
                class State_1000_17 : State
                {
                    #region Construction

                    public State_1000_17()
                        : base("State_1000_17")
                    {
                    }

                    #endregion

                    #region Methods

                    public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TradeDownloadReport(message))
                        {
                            return;
                        }
                        if (Is.TradeDownloadEndReport(message))
                        {
                            return;
                        }
                        if (Is.Reject(message))
                        {
                            return;
                        }

                        base.PreprocessSend(message, processor);
                    }

                    public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TradeDownloadReport(message))
                        {
                            processor.NextState(state_1000_17_);

                            return;
                        }
                        if (Is.TradeDownloadEndReport(message))
                        {
                            processor.Complete();

                            return;
                        }
                        if (Is.Reject(message))
                        {
                            processor.Complete();

                            return;
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Download cancel pending. A TradeDownloadCancelReport or a Reject completes this
                /// request's own id, which is separate from the id of the download being cancelled.
                /// </summary>
                class State_1013_13 : State
                {
                    #region Construction

                    public State_1013_13()
                        : base("State_1013_13")
                    {
                    }

                    #endregion

                    #region Methods

                    public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TradeDownloadCancelReport(message))
                        {
                            return;
                        }
                        if (Is.Reject(message))
                        {
                            return;
                        }

                        base.PreprocessSend(message, processor);
                    }

                    public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TradeDownloadCancelReport(message))
                        {
                            processor.Complete();

                            return;
                        }
                        if (Is.Reject(message))
                        {
                            processor.Complete();

                            return;
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Account download answer pending. An AccountDownloadBeginReport starts the data
                /// phase, and a Reject ends the request.
                /// </summary>
                class State_1020_13 : State
                {
                    #region Construction

                    public State_1020_13()
                        : base("State_1020_13")
                    {
                    }

                    #endregion

                    #region Methods

                    public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.AccountDownloadBeginReport(message))
                        {
                            return;
                        }
                        if (Is.Reject(message))
                        {
                            return;
                        }

                        base.PreprocessSend(message, processor);
                    }

                    public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.AccountDownloadBeginReport(message))
                        {
                            processor.NextState(state_1022_17_);

                            return;
                        }
                        if (Is.Reject(message))
                        {
                            processor.Complete();

                            return;
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Account download data phase. AccountDownloadReports repeat, and an end report or
                /// a Reject completes the request.
                /// </summary>
                class State_1022_17 : State
                {
                    #region Construction

                    public State_1022_17()
                        : base("State_1022_17")
                    {
                    }

                    #endregion

                    #region Methods

                    public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.AccountDownloadReport(message))
                        {
                            return;
                        }
                        if (Is.AccountDownloadEndReport(message))
                        {
                            return;
                        }
                        if (Is.Reject(message))
                        {
                            return;
                        }

                        base.PreprocessSend(message, processor);
                    }

                    public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.AccountDownloadReport(message))
                        {
                            processor.NextState(state_1022_17_);

                            return;
                        }
                        if (Is.AccountDownloadEndReport(message))
                        {
                            processor.Complete();

                            return;
                        }
                        if (Is.Reject(message))
                        {
                            processor.Complete();

                            return;
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Account download cancel pending. One AccountDownloadCancelReport or Reject
                /// completes it.
                /// </summary>
                class State_1035_13 : State
                {
                    #region Construction

                    public State_1035_13()
                        : base("State_1035_13")
                    {
                    }

                    #endregion

                    #region Methods

                    public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.AccountDownloadCancelReport(message))
                        {
                            return;
                        }
                        if (Is.Reject(message))
                        {
                            return;
                        }

                        base.PreprocessSend(message, processor);
                    }

                    public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.AccountDownloadCancelReport(message))
                        {
                            processor.Complete();

                            return;
                        }
                        if (Is.Reject(message))
                        {
                            processor.Complete();

                            return;
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Trigger-history subscription answer pending. A begin report starts the update
                /// stream, and a Reject ends the request.
                /// </summary>
                class State_1042_13 : State
                {
                    #region Construction

                    public State_1042_13()
                        : base("State_1042_13")
                    {
                    }

                    #endregion

                    #region Methods

                    public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TriggerHistorySubscribeBeginReport(message))
                        {
                            return;
                        }
                        if (Is.Reject(message))
                        {
                            return;
                        }

                        base.PreprocessSend(message, processor);
                    }

                    public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TriggerHistorySubscribeBeginReport(message))
                        {
                            processor.NextState(state_1044_17_);

                            return;
                        }
                        if (Is.Reject(message))
                        {
                            processor.Complete();

                            return;
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Trigger-history update stream. A TriggerHistoryUpdateReport arrives here when
                /// Session.Send finds its ClOrdId equal to this request's id. The updates repeat
                /// until a subscribe end report or a Reject completes the request.
                /// </summary>
                class State_1044_17 : State
                {
                    #region Construction

                    public State_1044_17()
                        : base("State_1044_17")
                    {
                    }

                    #endregion

                    #region Methods

                    public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TriggerHistoryUpdateReport(message))
                        {
                            return;
                        }
                        if (Is.TriggerHistorySubscribeEndReport(message))
                        {
                            return;
                        }
                        if (Is.Reject(message))
                        {
                            return;
                        }

                        base.PreprocessSend(message, processor);
                    }

                    public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TriggerHistoryUpdateReport(message))
                        {
                            processor.NextState(state_1044_17_);

                            return;
                        }
                        if (Is.TriggerHistorySubscribeEndReport(message))
                        {
                            processor.Complete();

                            return;
                        }
                        if (Is.Reject(message))
                        {
                            processor.Complete();

                            return;
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Trigger-history unsubscribe pending. The typed and generic paths are both
                /// accepted and both complete the request. The typed pre-steps let the message
                /// through without inspecting it.
                /// </summary>
                class State_1057_13 : State
                {
                    #region Construction

                    public State_1057_13()
                        : base("State_1057_13")
                    {
                    }

                    #endregion

                    #region Methods

                    public override void PreprocessSendTriggerHistoryUnsubscribeReport(TriggerHistoryUnsubscribeReportServerContext context, TriggerHistoryUnsubscribeReport message, ServerRequestProcessor processor)
                    {
                    }

                    /// <summary>
                    /// Completes on the typed report, so the session removes the id right after the
                    /// send.
                    /// </summary>
                    public override void PostprocessSendTriggerHistoryUnsubscribeReport(TriggerHistoryUnsubscribeReportServerContext context, TriggerHistoryUnsubscribeReport message, ServerRequestProcessor processor)
                    {
                        processor.Complete();
                    }

                    public override void PreprocessSendTriggerHistoryUnsubscribeReject(TriggerHistoryUnsubscribeRejectServerContext context, Reject message, ServerRequestProcessor processor)
                    {
                    }

                    public override void PostprocessSendTriggerHistoryUnsubscribeReject(TriggerHistoryUnsubscribeRejectServerContext context, Reject message, ServerRequestProcessor processor)
                    {
                        processor.Complete();
                    }

                    public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TriggerHistoryUnsubscribeReport(message))
                        {
                            return;
                        }
                        if (Is.Reject(message))
                        {
                            return;
                        }

                        base.PreprocessSend(message, processor);
                    }

                    public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TriggerHistoryUnsubscribeReport(message))
                        {
                            processor.Complete();

                            return;
                        }
                        if (Is.Reject(message))
                        {
                            processor.Complete();

                            return;
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Trigger-history download answer pending. A begin report starts the data phase,
                /// and a Reject ends the request.
                /// </summary>
                class State_1064_13 : State
                {
                    #region Construction

                    public State_1064_13()
                        : base("State_1064_13")
                    {
                    }

                    #endregion

                    #region Methods

                    public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TriggerHistoryDownloadBeginReport(message))
                        {
                            return;
                        }
                        if (Is.Reject(message))
                        {
                            return;
                        }

                        base.PreprocessSend(message, processor);
                    }

                    public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TriggerHistoryDownloadBeginReport(message))
                        {
                            processor.NextState(state_1066_17_);

                            return;
                        }
                        if (Is.Reject(message))
                        {
                            processor.Complete();

                            return;
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Trigger-history download data phase. Updates repeat, and a download end report
                /// or a Reject completes the request.
                /// </summary>
                class State_1066_17 : State
                {
                    #region Construction

                    public State_1066_17()
                        : base("State_1066_17")
                    {
                    }

                    #endregion

                    #region Methods

                    public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TriggerHistoryUpdateReport(message))
                        {
                            return;
                        }
                        if (Is.TriggerHistoryDownloadEndReport(message))
                        {
                            return;
                        }
                        if (Is.Reject(message))
                        {
                            return;
                        }

                        base.PreprocessSend(message, processor);
                    }

                    public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TriggerHistoryUpdateReport(message))
                        {
                            processor.NextState(state_1066_17_);

                            return;
                        }
                        if (Is.TriggerHistoryDownloadEndReport(message))
                        {
                            processor.Complete();

                            return;
                        }
                        if (Is.Reject(message))
                        {
                            processor.Complete();

                            return;
                        }
                    }

                    #endregion
                }

                /// <summary>
                /// Trigger-history download cancel pending. One cancel report or Reject completes
                /// it.
                /// </summary>
                class State_1079_13 : State
                {
                    #region Construction

                    public State_1079_13()
                        : base("State_1079_13")
                    {
                    }

                    #endregion

                    #region Methods

                    public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TriggerHistoryDownloadCancelReport(message))
                        {
                            return;
                        }
                        if (Is.Reject(message))
                        {
                            return;
                        }

                        base.PreprocessSend(message, processor);
                    }

                    public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
                    {
                        if (Is.TriggerHistoryDownloadCancelReport(message))
                        {
                            processor.Complete();

                            return;
                        }
                        if (Is.Reject(message))
                        {
                            processor.Complete();

                            return;
                        }
                    }

                    #endregion
                }

                #endregion
            }

            /// <summary>
            /// Checks unsolicited outgoing updates, which are TradeUpdateReport, Notification and
            /// TriggerHistoryUpdateReport messages not tied to a request id. It stays in one state
            /// for the whole connection. Received messages routed here reach the base handler and
            /// disconnect, because State_1095_13 does not override ProcessReceive.
            /// </summary>
            class ServerUpdateProcessor
            {
                #region Fields

                static State                                        state_0_                                       = new State("State_0");
                static State_1095_13                                state_1095_13_                                 = new State_1095_13();

                State                                               state_;

                readonly Session                                    session_;

                #endregion

                #region Construction

                /// <summary>
                /// Starts, and stays, in State_1095_13.
                /// </summary>
                public ServerUpdateProcessor(Session session)
                {
                    this.session_ = session;

                    this.state_ = Session.ServerUpdateProcessor.state_1095_13_;

                    if (this.session_.coreSession_.LogStates)
                    {
                        this.session_.coreSession_.LogState(this.state_.name_);
                    }
                }

                #endregion

                #region Private Methods

                void NextState(State state)
                {
                    this.state_ = state;
                    if (this.session_.coreSession_.LogStates)
                    {
                        this.session_.coreSession_.LogState(this.state_.name_);
                    }
                }

                void Complete()
                {
                    this.NextState(state_0_);
                }

                #endregion

                #region Properties

                public bool Completed
                {
                    get { return this.state_ == state_0_; }
                }

                #endregion

                #region Methods

                /// <summary>
                /// Gives "Trades(&lt;guid&gt;) : ServerUpdate()" for a server named Trades.
                /// </summary>
                public override String ToString()
                {
                    return String.Format("{0} : ServerUpdate()", this.session_);
                }

                public void PreprocessSend(Core.Message message)
                {
                    this.state_.PreprocessSend(message, this);
                }

                public void PostprocessSend(Core.Message message)
                {
                    this.state_.PostprocessSend(message, this);
                }

                public void ProcessReceive(Core.Message message)
                {
                    this.state_.ProcessReceive(message, this);
                }

                public void ProcessDisconnect(List<ServerContext> contextList)
                {
                    this.state_.ProcessDisconnect(contextList, this);
                }

                #endregion

                #region Nested Types

                /// <summary>
                /// Same defaults as the other processors.
                /// </summary>
                class State
                {
                    #region Internal Fields

                    internal readonly String                      name_;

                    #endregion

                    #region Construction

                    public State(String name)
                    {
                        this.name_ = name;
                    }

                    #endregion

                    #region Methods

                    public virtual void PreprocessSend(Core.Message message, ServerUpdateProcessor processor)
                    {
                        throw new Core.UnexpectedMessageException(String.Format("{0} : {1} : {2}", processor, this.name_, message.Info.Name));
                    }

                    public virtual void PostprocessSend(Core.Message message, ServerUpdateProcessor processor)
                    {
                    }

                    public virtual void ProcessReceive(Core.Message message, ServerUpdateProcessor processor)
                    {
                        processor.session_.coreSession_.Disconnect(Reason.UnexpectedMessage(String.Format("{0} : {1} : {2}", processor, this.name_, message.Info.Name)));
                    }

                    public virtual void ProcessDisconnect(List<ServerContext> contextList, ServerUpdateProcessor processor)
                    {
                    }

                    #region Object

                    public override String ToString()
                    {
                        return this.name_;
                    }

                    #endregion

                    #endregion
                }

                /// <summary>
                /// The only working state. It lets the three update kinds through and moves back
                /// into itself after each one.
                /// </summary>
                class State_1095_13 : State
                {
                    #region Construction

                    public State_1095_13()
                        : base("State_1095_13")
                    {
                    }

                    #endregion

                    #region Methods

                    /// <summary>
                    /// Any other message routed here throws before it is sent.
                    /// </summary>
                    public override void PreprocessSend(Core.Message message, ServerUpdateProcessor processor)
                    {
                        if (Is.TradeUpdateReport(message))
                        {
                            return;
                        }
                        if (Is.Notification(message))
                        {
                            return;
                        }
                        if (Is.TriggerHistoryUpdateReport(message))
                        {
                            return;
                        }

                        base.PreprocessSend(message, processor);
                    }

                    /// <summary>
                    /// Every accepted update moves back into the same state, so its only visible
                    /// effect is a state log line.
                    /// </summary>
                    public override void PostprocessSend(Core.Message message, ServerUpdateProcessor processor)
                    {
                        if (Is.TradeUpdateReport(message))
                        {
                            processor.NextState(state_1095_13_);

                            return;
                        }
                        if (Is.Notification(message))
                        {
                            processor.NextState(state_1095_13_);

                            return;
                        }
                        if (Is.TriggerHistoryUpdateReport(message))
                        {
                            processor.NextState(state_1095_13_);

                            return;
                        }
                    }

                    #endregion
                }

                #endregion
            }

            #endregion

            #region Fields

            /// <summary>
            /// Copied from the server when the session is built. It is changed only through
            /// LogEvents, including by the server-wide setter.
            /// </summary>
            bool                                                logEvents_;
            /// <summary>
            /// Owning server. Its listener_ is read directly whenever events are dispatched.
            /// </summary>
            Server                                              server_;
            /// <summary>
            /// Core connection this session wraps. All sends, disconnects, logging and statistics
            /// go through it.
            /// </summary>
            Core.Server.Session                                 coreSession_;

            /// <summary>
            /// Slot for the application. Only the Data property reads or writes it.
            /// </summary>
            object                                              data_;
            /// <summary>
            /// Held across the pre-check, the core send and the post-step, so two threads cannot
            /// interleave state changes for one session. OnCoreReceive takes it as well, so an
            /// incoming reply waits until the send that caused it has finished its post-step.
            /// </summary>
            object                                              stateMutex_;

            /// <summary>
            /// Created in OnCoreConnect and set to null in OnCoreDisconnect. Every public send
            /// treats a null ServerProcessor_ as not connected.
            /// </summary>
            ServerProcessor                                     ServerProcessor_;
            ServerTwoFactorLoginProcessor                       ServerTwoFactorLoginProcessor_;
            /// <summary>
            /// One processor for each request id in progress, ordered by the default string
            /// comparer. It is created on first use and removed when Completed. A null id makes the
            /// lookup throw ArgumentNullException.
            /// </summary>
            SortedDictionary<String, ServerRequestProcessor>    ServerRequestProcessorDictionary_;
            ServerUpdateProcessor                               ServerUpdateProcessor_;

            /// <summary>
            /// One reusable event object per event kind, allocated once with the session. Nothing
            /// is allocated for each message.
            /// </summary>
            Event_LoginRequest_889_13                           event_LoginRequest_889_13_;
            Event_TwoFactorLoginResponse_897_29                 event_TwoFactorLoginResponse_897_29_;
            Event_Logout_927_13                                 event_Logout_927_13_;
            Event_TwoFactorLoginResume_960_13                   event_TwoFactorLoginResume_960_13_;
            Event_TradeSubscribeRequest_974_9                   event_TradeSubscribeRequest_974_9_;
            Event_TradeUnsubscribeRequest_974_9                 event_TradeUnsubscribeRequest_974_9_;
            Event_TradeDownloadRequest_974_9                    event_TradeDownloadRequest_974_9_;
            Event_TradeDownloadCancelRequest_974_9              event_TradeDownloadCancelRequest_974_9_;
            Event_AccountDownloadRequest_974_9                  event_AccountDownloadRequest_974_9_;
            Event_AccountDownloadCancelRequest_974_9            event_AccountDownloadCancelRequest_974_9_;
            Event_TriggerHistorySubscribeRequest_974_9          event_TriggerHistorySubscribeRequest_974_9_;
            Event_TriggerHistoryUnsubscribeRequest_974_9        event_TriggerHistoryUnsubscribeRequest_974_9_;
            Event_TriggerHistoryDownloadRequest_974_9           event_TriggerHistoryDownloadRequest_974_9_;
            Event_TriggerHistoryDownloadCancelRequest_974_9     event_TriggerHistoryDownloadCancelRequest_974_9_;
            /// <summary>
            /// Event queued for the message being received, or null. It is set under the lock and
            /// dispatched and cleared after the lock is released.
            /// </summary>
            Event                                               event_;

            #endregion

            #region Construction

            /// <summary>
            /// Creates the event objects but no processors. Until OnCoreConnect runs, every send
            /// throws DisconnectedException because ServerProcessor_ is still null.
            /// </summary>
            internal Session(Server server, Core.Server.Session coreSession)
            {
                this.server_ = server;
                this.coreSession_ = coreSession;

                this.logEvents_ = server.logEvents_;
                this.data_ = null;
                this.stateMutex_ = new object();

                this.event_LoginRequest_889_13_ = new Event_LoginRequest_889_13(this);
                this.event_TwoFactorLoginResponse_897_29_ = new Event_TwoFactorLoginResponse_897_29(this);
                this.event_Logout_927_13_ = new Event_Logout_927_13(this);
                this.event_TwoFactorLoginResume_960_13_ = new Event_TwoFactorLoginResume_960_13(this);
                this.event_TradeSubscribeRequest_974_9_ = new Event_TradeSubscribeRequest_974_9(this);
                this.event_TradeUnsubscribeRequest_974_9_ = new Event_TradeUnsubscribeRequest_974_9(this);
                this.event_TradeDownloadRequest_974_9_ = new Event_TradeDownloadRequest_974_9(this);
                this.event_TradeDownloadCancelRequest_974_9_ = new Event_TradeDownloadCancelRequest_974_9(this);
                this.event_AccountDownloadRequest_974_9_ = new Event_AccountDownloadRequest_974_9(this);
                this.event_AccountDownloadCancelRequest_974_9_ = new Event_AccountDownloadCancelRequest_974_9(this);
                this.event_TriggerHistorySubscribeRequest_974_9_ = new Event_TriggerHistorySubscribeRequest_974_9(this);
                this.event_TriggerHistoryUnsubscribeRequest_974_9_ = new Event_TriggerHistoryUnsubscribeRequest_974_9(this);
                this.event_TriggerHistoryDownloadRequest_974_9_ = new Event_TriggerHistoryDownloadRequest_974_9(this);
                this.event_TriggerHistoryDownloadCancelRequest_974_9_ = new Event_TriggerHistoryDownloadCancelRequest_974_9(this);
                this.event_ = null;
            }

            #endregion

            #region Properties

            /// <summary>
            /// Core session Id, also the key in the server's session dictionary.
            /// </summary>
            public int Id
            {
                get { return this.coreSession_.Id; }
            }

            /// <summary>
            /// Core session Guid. It appears in ToString and in the not-connected message of Send.
            /// </summary>
            public Guid Guid
            {
                get { return this.coreSession_.Guid; }
            }

            public bool IsActive
            {
                get { return this.coreSession_.IsActive; }
            }

            /// <summary>
            /// Value owned by the application. The session never interprets it.
            /// </summary>
            public object Data
            {
                get { return this.data_; }
                set { this.data_ = value; }
            }

            /// <summary>
            /// Affects only this session's event lines. The server-wide setter overwrites it
            /// whenever it is changed.
            /// </summary>
            public bool LogEvents
            {
                get { return this.logEvents_; }
                set { this.logEvents_ = value; }
            }

            /// <summary>
            /// Pass-through to the core session's flag, which every processor checks before logging
            /// a transition.
            /// </summary>
            public bool LogStates
            {
                get { return this.coreSession_.LogStates; }
                set { this.coreSession_.LogStates = value; }
            }

            public bool LogMessages
            {
                get { return this.coreSession_.LogMessages; }
                set { this.coreSession_.LogMessages = value; }
            }

            public int ClientMajorVersion
            {
                get { return this.coreSession_.ClientMajorVersion; }
            }

            public int ClientMinorVersion
            {
                get { return this.coreSession_.ClientMinorVersion; }
            }

            public Guid ClientGuid
            {
                get { return this.coreSession_.ClientGuid; }
            }

            public IPEndPoint ClientEndPoint
            {
                get { return this.coreSession_.ClientEndPoint;}
            }

            public int SendDataLevel
            {
                get { return this.coreSession_.SendDataLevel; }
            }

            public ServerStatistics Statistics
            {
                get { return this.coreSession_.Statistics; }
            }

            #endregion

            #region Methods

            /// <summary>
            /// Asks the core session to disconnect, under the session lock so it does not
            /// interleave with a send. Processors are torn down later, in OnCoreDisconnect.
            /// </summary>
            public void Disconnect(Reason reason)
            {
                if (this.logEvents_)
                {
                    this.coreSession_.LogEvent("Disconnect({0})", reason);
                }

                lock (this.stateMutex_)
                {
                    this.coreSession_.Disconnect(reason);
                }
            }

            /// <summary>
            /// Stops the core session under the session lock. What follows is up to the core's own
            /// callbacks.
            /// </summary>
            public void Stop()
            {
                if (this.logEvents_)
                {
                    this.coreSession_.LogEvent("Stop()");
                }

                lock (this.stateMutex_)
                {
                    this.coreSession_.Stop();
                }
            }

            /// <summary>
            /// Typed send of a two-factor message with a context. ServerProcessor checks it first
            /// and lets a ServerRequest through only in State_895_25. Then the message is sent.
            /// ServerProcessor's post-step stores the context and moves to State_897_29.
            /// </summary>
            public void SendTwoFactorLoginRequest(TwoFactorLoginRequestServerContext context, TwoFactorLogin message)
            {
                if (this.logEvents_)
                {
                    this.coreSession_.LogEvent("SendTwoFactorLoginRequest({0})", message);
                }

                lock (this.stateMutex_)
                {
                    // Checked inside the lock, so a disconnect that has already torn down the
                    // processors is seen here.
                    if (this.ServerProcessor_ == null)
                    {
                        throw new Core.DisconnectedException(String.Format("Session is not connected : {0}({1})", this.server_.coreServer_.Name, this.coreSession_.Id));
                    }

                    // Throws before anything is sent if the current state does not accept the
                    // message. The session state and the context are then unchanged.
                    this.ServerProcessor_.PreprocessSendTwoFactorLoginRequest(context, message);

                    // For a resume reason the two-factor processor's pre- and post-steps wrap the
                    // core send, so both processors see the message. For any other reason the
                    // message is sent directly.
                    if (message.Reason == TwoFactorReason.ClientResume || message.Reason == TwoFactorReason.ServerResume)
                    {
                        this.ServerTwoFactorLoginProcessor_.PreprocessSend(message);

                        // Reset is called on the context, when one is given, before the core send,
                        // so it happens before any reply to this message can be processed.
                        context?.Reset();
                        this.coreSession_.Send(message);
                    
                        this.ServerTwoFactorLoginProcessor_.PostprocessSend(message);
                    }
                    else
                    {
                        context?.Reset();
                        this.coreSession_.Send(message);
                    }

                    // Runs under the same lock as the send, so a client answer that arrives
                    // meanwhile waits in OnCoreReceive until the context has been saved.
                    this.ServerProcessor_.PostprocessSendTwoFactorLoginRequest(context, message);
                }
            }

            /// <summary>
            /// Typed logout with a context. Only State_897_29 accepts it. In the logged-in states a
            /// Logout has to be sent through Send instead.
            /// </summary>
            public void SendLogout(LogoutServerContext context, Logout message)
            {
                if (this.logEvents_)
                {
                    this.coreSession_.LogEvent("SendLogout({0})", message);
                }

                lock (this.stateMutex_)
                {
                    if (this.ServerProcessor_ == null)
                    {
                        throw new Core.DisconnectedException(String.Format("Session is not connected : {0}({1})", this.server_.coreServer_.Name, this.coreSession_.Id));
                    }

                    // A refused logout throws here, before the context is reset or anything is
                    // sent.
                    this.ServerProcessor_.PreprocessSendLogout(context, message);

                    context?.Reset();
                    this.coreSession_.Send(message);

                    // In State_897_29 this clears the saved challenge context and returns to
                    // State_889_13.
                    this.ServerProcessor_.PostprocessSendLogout(context, message);
                }
            }

            /// <summary>
            /// Typed send of a TriggerHistoryUnsubscribeReport. ServerProcessor sees it through its
            /// generic send check, then the request processor for message.RequestId wraps the core
            /// send with its typed pre- and post-steps, and the processor is dropped once it
            /// completes.
            /// </summary>
            public void SendTriggerHistoryUnsubscribeReport(TriggerHistoryUnsubscribeReportServerContext context, TriggerHistoryUnsubscribeReport message)
            {
                if (this.logEvents_)
                {
                    this.coreSession_.LogEvent("SendTriggerHistoryUnsubscribeReport({0})", message);
                }

                lock (this.stateMutex_)
                {
                    if (this.ServerProcessor_ == null)
                    {
                        throw new Core.DisconnectedException(String.Format("Session is not connected : {0}({1})", this.server_.coreServer_.Name, this.coreSession_.Id));
                    }

                    // The generic ServerProcessor check runs first, so in a state that refuses
                    // this kind of message nothing reaches the request processor or the
                    // dictionary.
                    this.ServerProcessor_.PreprocessSend(message);

                    String id = message.RequestId;
                    ServerRequestProcessor serverRequestProcessor_;
                    // An id with no request in progress gets a new processor in State_974_9, whose
                    // typed pre-step throws. Nothing is sent for such an id.
                    if (!this.ServerRequestProcessorDictionary_.TryGetValue(id, out serverRequestProcessor_))
                    {
                        serverRequestProcessor_ = new ServerRequestProcessor(this, id);
                        this.ServerRequestProcessorDictionary_.Add(id, serverRequestProcessor_);
                    }

                    serverRequestProcessor_.PreprocessSendTriggerHistoryUnsubscribeReport(context, message);
                    context?.Reset();
                    this.coreSession_.Send(message);
                    serverRequestProcessor_.PostprocessSendTriggerHistoryUnsubscribeReport(context, message);

                    // Removal frees the id for a later request from the client.
                    if (serverRequestProcessor_.Completed)
                    {
                        this.ServerRequestProcessorDictionary_.Remove(id);
                    }

                    // ServerProcessor's post-step runs last, after the request processor has
                    // moved, as in every send method of this class.
                    this.ServerProcessor_.PostprocessSend(message);
                }
            }

            /// <summary>
            /// Typed send of a Reject that answers a trigger-history unsubscribe. The routing and
            /// order are the same as for the report above.
            /// </summary>
            public void SendTriggerHistoryUnsubscribeReject(TriggerHistoryUnsubscribeRejectServerContext context, Reject message)
            {
                if (this.logEvents_)
                {
                    this.coreSession_.LogEvent("SendTriggerHistoryUnsubscribeReject({0})", message);
                }

                lock (this.stateMutex_)
                {
                    if (this.ServerProcessor_ == null)
                    {
                        throw new Core.DisconnectedException(String.Format("Session is not connected : {0}({1})", this.server_.coreServer_.Name, this.coreSession_.Id));
                    }

                    this.ServerProcessor_.PreprocessSend(message);

                    String id = message.RequestId;
                    ServerRequestProcessor serverRequestProcessor_;
                    if (!this.ServerRequestProcessorDictionary_.TryGetValue(id, out serverRequestProcessor_))
                    {
                        serverRequestProcessor_ = new ServerRequestProcessor(this, id);
                        this.ServerRequestProcessorDictionary_.Add(id, serverRequestProcessor_);
                    }

                    // Accepted only in State_1057_13, where it completes the request after the
                    // send.
                    serverRequestProcessor_.PreprocessSendTriggerHistoryUnsubscribeReject(context, message);
                    context?.Reset();
                    this.coreSession_.Send(message);
                    serverRequestProcessor_.PostprocessSendTriggerHistoryUnsubscribeReject(context, message);

                    if (serverRequestProcessor_.Completed)
                    {
                        this.ServerRequestProcessorDictionary_.Remove(id);
                    }

                    this.ServerProcessor_.PostprocessSend(message);
                }
            }

            /// <summary>
            /// Generic send. After ServerProcessor's check the message is routed by kind, and the
            /// first match wins: resume two-factor messages go to the two-factor processor,
            /// requests by Id and responses by RequestId to a request processor, trigger-history
            /// updates with a ClOrdId to that request, trade updates and notifications to the
            /// update processor. Anything else goes straight to the core session. ServerProcessor's
            /// post-step ends every path.
            /// </summary>
            public void Send(Core.Message message)
            {
                if (this.logEvents_)
                {
                    this.coreSession_.LogEvent("Send({0})", message);
                }

                lock (this.stateMutex_)
                {
                    if (this.ServerProcessor_ == null)
                    {
                        // This not-connected message names the session by Guid, whereas the typed
                        // sends name it by Id.
                        throw new Core.DisconnectedException(String.Format("Session is not connected : {0}({1})", this.server_.coreServer_.Name, this.coreSession_.Guid));
                    }

                    // A refused message throws here, before any processor or the core session sees
                    // it.
                    this.ServerProcessor_.PreprocessSend(message);

                    // Both resume reasons go to the two-factor processor, whichever side the
                    // reason names. Its states then decide which reason is allowed to be sent.
                    bool twoFactorResume_ = false;
                    if (Is.TwoFactorLogin(message))
                    {
                        TwoFactorLogin inner = Cast.TwoFactorLogin(message);
                        twoFactorResume_ = inner.Reason == TwoFactorReason.ClientResume || inner.Reason == TwoFactorReason.ServerResume;
                    }

                    if (twoFactorResume_)
                    {
                        this.ServerTwoFactorLoginProcessor_.PreprocessSend(message);
                        this.coreSession_.Send(message);
                        this.ServerTwoFactorLoginProcessor_.PostprocessSend(message);
                    }
                    else
                    if (Is.Request(message))
                    {
                        // An outgoing Request is keyed by its own Id. An outgoing Response is
                        // keyed by the RequestId it answers.
                        Request inner = Cast.Request(message);
                        String id_ = inner.Id;
                        ServerRequestProcessor serverRequestProcessor_;
                        // A Response for an id with no processor gets a fresh one in State_974_9,
                        // whose PreprocessSend throws, so such a response is not sent.
                        if (!this.ServerRequestProcessorDictionary_.TryGetValue(id_, out serverRequestProcessor_))
                        {
                            serverRequestProcessor_ = new ServerRequestProcessor(this, id_);
                            this.ServerRequestProcessorDictionary_.Add(id_, serverRequestProcessor_);
                        }

                        serverRequestProcessor_.PreprocessSend(message);
                        this.coreSession_.Send(message);
                        serverRequestProcessor_.PostprocessSend(message);

                        // A final report or Reject has moved the processor to state_0_, so the id
                        // is removed and can be reused.
                        if (serverRequestProcessor_.Completed)
                        {
                            this.ServerRequestProcessorDictionary_.Remove(id_);
                        }
                    }
                    else
                    if (Is.Response(message))
                    {
                        Response inner = Cast.Response(message);
                        String id_ = inner.RequestId;
                        ServerRequestProcessor serverRequestProcessor_;
                        if (!this.ServerRequestProcessorDictionary_.TryGetValue(id_, out serverRequestProcessor_))
                        {
                            serverRequestProcessor_ = new ServerRequestProcessor(this, id_);
                            this.ServerRequestProcessorDictionary_.Add(id_, serverRequestProcessor_);
                        }

                        serverRequestProcessor_.PreprocessSend(message);
                        this.coreSession_.Send(message);
                        serverRequestProcessor_.PostprocessSend(message);

                        if (serverRequestProcessor_.Completed)
                        {
                            this.ServerRequestProcessorDictionary_.Remove(id_);
                        }
                    }
                    else
                    if (Is.TriggerHistoryUpdateReport(message))
                    {
                        TriggerHistoryUpdateReport inner = Cast.TriggerHistoryUpdateReport(message);
                        // A ClOrdId ties the update to a subscription or download in progress
                        // under that request id. Without one, the update is treated as
                        // unsolicited.
                        if (inner.ClOrdId != null)
                        {
                            String id_ = inner.ClOrdId;
                            ServerRequestProcessor serverRequestProcessor_;
                            if (!this.ServerRequestProcessorDictionary_.TryGetValue(id_, out serverRequestProcessor_))
                            {
                                serverRequestProcessor_ = new ServerRequestProcessor(this, id_);
                                this.ServerRequestProcessorDictionary_.Add(id_, serverRequestProcessor_);
                            }

                            serverRequestProcessor_.PreprocessSend(message);
                            this.coreSession_.Send(message);
                            serverRequestProcessor_.PostprocessSend(message);

                            if (serverRequestProcessor_.Completed)
                            {
                                this.ServerRequestProcessorDictionary_.Remove(id_);
                            }
                        }
                        else
                        {
                            // Without a ClOrdId, the first of these checks that holds decides
                            // which steps wrap the send. A message matching none of them is sent
                            // with only ServerProcessor's steps.
                            if (Is.TradeUpdateReport(message))
                            {
                                this.ServerUpdateProcessor_.PreprocessSend(message);
                                this.coreSession_.Send(message);
                                this.ServerUpdateProcessor_.PostprocessSend(message);
                            }
                            else
                            if (Is.Notification(message))
                            {
                                this.ServerUpdateProcessor_.PreprocessSend(message);
                                this.coreSession_.Send(message);
                                this.ServerUpdateProcessor_.PostprocessSend(message);
                            }
                            else
                            if (Is.TriggerHistoryUpdateReport(message))
                            {
                                this.ServerUpdateProcessor_.PreprocessSend(message);
                                this.coreSession_.Send(message);
                                this.ServerUpdateProcessor_.PostprocessSend(message);
                            }
                            else
                            {
                                this.coreSession_.Send(message);
                            }
                        }
                    }
                    else
                    if (Is.TradeUpdateReport(message))
                    {
                        // Trade updates and notifications are never tied to a request here. They
                        // always go through the update processor.
                        this.ServerUpdateProcessor_.PreprocessSend(message);
                        this.coreSession_.Send(message);
                        this.ServerUpdateProcessor_.PostprocessSend(message);
                    }
                    else
                    if (Is.Notification(message))
                    {
                        this.ServerUpdateProcessor_.PreprocessSend(message);
                        this.coreSession_.Send(message);
                        this.ServerUpdateProcessor_.PostprocessSend(message);
                    }
                    else
                    {
                        // Kinds matching none of the checks above are checked by ServerProcessor
                        // alone.
                        this.coreSession_.Send(message);
                    }

                    // Moves ServerProcessor on only after the routed processor and the core send
                    // have both succeeded. An exception from either skips this step.
                    this.ServerProcessor_.PostprocessSend(message);
                }
            }

            #endregion

            #region Implementation

            /// <summary>
            /// Called once per connection by CoreServerListener.OnConnect. It builds fresh
            /// processors and an empty request dictionary under the lock, then tells the listener.
            /// Exceptions, including any thrown by the listener, are swallowed so they do not reach
            /// the core callback.
            /// </summary>
            internal void OnCoreConnect()
            {
                try
                {
                    lock (this.stateMutex_)
                    {
                        // All four are built together, under the lock, so a send sees either none
                        // of them or all of them.
                        this.ServerProcessor_ = new ServerProcessor(this);
                        this.ServerTwoFactorLoginProcessor_ = new ServerTwoFactorLoginProcessor(this);
                        this.ServerRequestProcessorDictionary_ = new SortedDictionary<String, ServerRequestProcessor>();
                        this.ServerUpdateProcessor_ = new ServerUpdateProcessor(this);
                    }

                    if (this.logEvents_)
                    {
                        this.coreSession_.LogEvent("OnConnect()");
                    }

                    // The listener hears of the connection only after the processors exist, so it
                    // can send from OnConnect.
                    if (this.server_.listener_ != null)
                    {
                        try
                        {
                            this.server_.listener_.OnConnect(this.server_, this);
                        }
                        catch { }
                    }
                }
                catch { }
            }

            /// <summary>
            /// Tears down every processor under the lock while collecting the contexts they still
            /// hold. Then it reports the disconnect with those contexts and completes each one.
            /// Afterwards every send method finds ServerProcessor_ null and throws
            /// DisconnectedException.
            /// </summary>
            internal void OnCoreDisconnect(Reason reason)
            {
                try
                {
                    // Filled by the processors' ProcessDisconnect handlers. In the ServerProcessor
                    // states only State_897_29 and State_899_33 add to it, each with at most one
                    // context.
                    List<ServerContext> contextList_ = new List<ServerContext>();

                    lock (this.stateMutex_)
                    {
                        // Collection order is two-factor, requests, updates, then ServerProcessor,
                        // and the array the listener receives keeps that order.
                        this.ServerTwoFactorLoginProcessor_.ProcessDisconnect(contextList_);
                        this.ServerTwoFactorLoginProcessor_ = null;

                        // Request processors are visited in key order and none of them changes the
                        // dictionary, so the loop is not disturbed.
                        foreach (KeyValuePair<String, ServerRequestProcessor> e in this.ServerRequestProcessorDictionary_)
                        {
                            e.Value.ProcessDisconnect(contextList_);
                        }
                        this.ServerRequestProcessorDictionary_ = null;

                        this.ServerUpdateProcessor_.ProcessDisconnect(contextList_);
                        this.ServerUpdateProcessor_ = null;

                        // ServerProcessor goes last, so it is still present while the other
                        // processors are torn down.
                        this.ServerProcessor_.ProcessDisconnect(contextList_);
                        this.ServerProcessor_ = null;
                    }

                    if (this.logEvents_)
                    {
                        this.coreSession_.LogEvent("OnDisconnect({0})", reason);
                    }

                    if (this.server_.listener_ != null)
                    {
                        try
                        {
                            // The listener sees the contexts before Complete is called on any of
                            // them.
                            this.server_.listener_.OnDisconnect(this.server_, this, contextList_.ToArray(), reason);
                        }
                        catch { }
                    }

                    foreach (ServerContext context_ in contextList_)
                    {
                        // The states add only non-null contexts. The check keeps Complete from
                        // being called on a null entry.
                        if (context_ == null)
                            continue;

                        context_.Complete();
                    }
                }
                catch (Exception exception)
                {
                    this.coreSession_.LogError(exception.Message);
                }
            }

            /// <summary>
            /// Runs each received message through ServerProcessor and then through the one
            /// processor chosen by message kind, all under the lock. Then, outside the lock, it
            /// dispatches the single event a processor queued, or hands the raw message to the
            /// listener's OnReceive if none was queued. The listener gets exactly one callback per
            /// message unless an exception interrupts the path.
            /// </summary>
            internal void OnCoreReceive(Core.Message message)
            {
                try
                {
                    lock (this.stateMutex_)
                    {
                        // ServerProcessor goes first, so it claims the event slot for
                        // LoginRequest, the two-factor answer and Logout, and acts on a message
                        // its phase does not allow before any routing.
                        this.ServerProcessor_.ProcessReceive(message);

                        bool twoFactorResume_ = false;
                        if (Is.TwoFactorLogin(message))
                        {
                            TwoFactorLogin inner = Cast.TwoFactorLogin(message);
                            twoFactorResume_ = inner.Reason == TwoFactorReason.ClientResume || inner.Reason == TwoFactorReason.ServerResume;
                        }

                        // The routing order matches Session.Send, so a message is checked on the
                        // receive side by the same processor that checks it on the send side.
                        if (twoFactorResume_)
                        {
                            this.ServerTwoFactorLoginProcessor_.ProcessReceive(message);
                        }
                        else
                        if (Is.Request(message))
                        {
                            // A Request with an unseen Id gets a new processor in State_974_9,
                            // which queues the request event. The same Id sent again while in
                            // progress reaches a later state and disconnects. A null Id makes the
                            // lookup throw, and that exception is caught and logged below.
                            Request inner_ = Cast.Request(message);
                            String id_ = inner_.Id;
                            ServerRequestProcessor serverRequestProcessor_;
                            if (!this.ServerRequestProcessorDictionary_.TryGetValue(id_, out serverRequestProcessor_))
                            {
                                serverRequestProcessor_ = new ServerRequestProcessor(this, id_);
                                this.ServerRequestProcessorDictionary_.Add(id_, serverRequestProcessor_);
                            }
                            serverRequestProcessor_.ProcessReceive(message);
                            if (serverRequestProcessor_.Completed)
                            {
                                this.ServerRequestProcessorDictionary_.Remove(id_);
                            }
                        }
                        else
                        if (Is.Response(message))
                        {
                            // Client responses are routed by RequestId, the same way as outgoing
                            // ones.
                            Response inner_ = Cast.Response(message);
                            String id_ = inner_.RequestId;
                            ServerRequestProcessor serverRequestProcessor_;
                            if (!this.ServerRequestProcessorDictionary_.TryGetValue(id_, out serverRequestProcessor_))
                            {
                                serverRequestProcessor_ = new ServerRequestProcessor(this, id_);
                                this.ServerRequestProcessorDictionary_.Add(id_, serverRequestProcessor_);
                            }
                            serverRequestProcessor_.ProcessReceive(message);
                            if (serverRequestProcessor_.Completed)
                            {
                                this.ServerRequestProcessorDictionary_.Remove(id_);
                            }
                        }
                        else
                        if (Is.TriggerHistoryUpdateReport(message))
                        {
                            TriggerHistoryUpdateReport inner_ = Cast.TriggerHistoryUpdateReport(message);
                            // Updates from the client follow the same ClOrdId rule as outgoing
                            // ones.
                            if (inner_.ClOrdId != null)
                            {
                                String id_ = inner_.ClOrdId;
                                ServerRequestProcessor serverRequestProcessor_;
                                if (!this.ServerRequestProcessorDictionary_.TryGetValue(id_, out serverRequestProcessor_))
                                {
                                    serverRequestProcessor_ = new ServerRequestProcessor(this, id_);
                                    this.ServerRequestProcessorDictionary_.Add(id_, serverRequestProcessor_);
                                }
                                serverRequestProcessor_.ProcessReceive(message);
                                if (serverRequestProcessor_.Completed)
                                {
                                    this.ServerRequestProcessorDictionary_.Remove(id_);
                                }
                            }
                            else
                            {
                                if (Is.TradeUpdateReport(message))
                                {
                                    this.ServerUpdateProcessor_.ProcessReceive(message);
                                }
                                else
                                if (Is.Notification(message))
                                {
                                    this.ServerUpdateProcessor_.ProcessReceive(message);
                                }
                                else
                                if (Is.TriggerHistoryUpdateReport(message))
                                {
                                    this.ServerUpdateProcessor_.ProcessReceive(message);
                                }
                            }
                        }
                        else
                        if (Is.TradeUpdateReport(message))
                        {
                            this.ServerUpdateProcessor_.ProcessReceive(message);
                        }
                        else
                        if (Is.Notification(message))
                        {
                            this.ServerUpdateProcessor_.ProcessReceive(message);
                        }
                    }

                    // Dispatch runs after the lock is released, so other threads can use the
                    // session while the listener handles the event. event_ is cleared afterwards
                    // so the next message starts with an empty slot.
                    if (this.event_ != null)
                    {
                        this.event_.Dispatch();
                        this.event_ = null;
                    }
                    else
                    {
                        if (this.logEvents_)
                        {
                            this.coreSession_.LogEvent("OnReceive({0})", message);
                        }

                        // A message that queued no typed event still reaches the listener through
                        // the generic OnReceive.
                        if (this.server_.listener_ != null)
                        {
                            try
                            {
                                this.server_.listener_.OnReceive(this.server_, this, message);
                            }
                            catch { }
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Errors from the processors or the dispatch are logged with their message,
                    // and the core receive loop is not disturbed.
                    this.coreSession_.LogError(exception.Message);
                }
            }

            /// <summary>
            /// Passes the sent size to the listener's OnSend. No state is touched and the session
            /// lock is not taken.
            /// </summary>
            internal void OnCoreSend(int size)
            {
                try
                {
                    if (this.server_.listener_ != null)
                    {
                        try
                        {
                            this.server_.listener_.OnSend(this.server_, this, size);
                        }
                        catch { }
                    }
                }
                catch (Exception exception)
                {
                    this.coreSession_.LogError(exception.Message);
                }
            }

            /// <summary>
            /// Produces "serverName(guid)", the prefix of every processor's ToString and so of
            /// every unexpected-message text.
            /// </summary>
            public override String ToString()
            {
                return String.Format("{0}({1})", this.server_.Name, this.coreSession_.Guid);
            }

            #endregion

            #region Nested Types

            /// <summary>
            /// Base for the queued callbacks. Each subclass carries the fields of one received
            /// message, calls one listener method in Dispatch, and clears its fields afterwards so
            /// the reused object does not keep the message alive.
            /// </summary>
            abstract class Event
            {
                #region Protected Fields

                /// <summary>
                /// Owning session, used for its logging flag, core session and server listener.
                /// </summary>
                protected Session                                     session_;

                #endregion

                #region Methods

                /// <summary>
                /// Called by OnCoreReceive after the session lock is released, at most once for
                /// each received message.
                /// </summary>
                public abstract void Dispatch();

                #endregion

                #region Construction

                public Event(Session session)
                {
                    this.session_ = session;
                }

                #endregion
            }

            /// <summary>
            /// Queued by ServerProcessor in State_889_13. Dispatch logs the request when event
            /// logging is on, calls OnLoginRequest, and ignores listener exceptions.
            /// </summary>
            class Event_LoginRequest_889_13 : Event
            {
                #region Public Fields

                public LoginRequest                                   LoginRequest_;

                #endregion

                #region Construction

                public Event_LoginRequest_889_13(Session session)
                    : base(session)
                {
                }

                #endregion

                #region Methods

                public override void Dispatch()
                {
                    if (this.session_.logEvents_)
                    {
                        this.session_.coreSession_.LogEvent("OnLoginRequest({0})", this.LoginRequest_);
                    }

                    if (this.session_.server_.listener_ != null)
                    {
                        try
                        {
                            // The listener receives the server, the session and the request, so it
                            // can answer by sending a LoginReport or LoginReject on this session.
                            this.session_.server_.listener_.OnLoginRequest(this.session_.server_, this.session_, this.LoginRequest_);
                        }
                        catch { }
                    }
                    // Cleared so the reused event does not hold the request until the next login.
                    this.LoginRequest_ = default(LoginRequest);
                }

                #endregion
            }

            /// <summary>
            /// Carries the client's two-factor answer and the context saved when the challenge was
            /// sent. The context is null if the challenge went through Send rather than
            /// SendTwoFactorLoginRequest.
            /// </summary>
            class Event_TwoFactorLoginResponse_897_29 : Event
            {
                #region Public Fields

                public TwoFactorLoginRequestServerContext             TwoFactorLoginRequestServerContext_;
                public TwoFactorLogin                                 TwoFactorLogin_;

                #endregion

                #region Construction

                public Event_TwoFactorLoginResponse_897_29(Session session)
                    : base(session)
                {
                }

                #endregion

                #region Methods

                public override void Dispatch()
                {
                    if (this.session_.logEvents_)
                    {
                        this.session_.coreSession_.LogEvent("OnTwoFactorLoginResponse({0})", this.TwoFactorLogin_);
                    }

                    if (this.session_.server_.listener_ != null)
                    {
                        try
                        {
                            // The listener is expected to answer with ServerSuccess, a
                            // TwoFactorReject or ServerError through Send, because State_899_33
                            // accepts only those.
                            this.session_.server_.listener_.OnTwoFactorLoginResponse(this.session_.server_, this.session_, this.TwoFactorLoginRequestServerContext_, this.TwoFactorLogin_);
                        }
                        catch { }
                    }
                    this.TwoFactorLogin_ = default(TwoFactorLogin);
                    // Both fields are cleared, so the context is no longer referenced from the
                    // event once the listener returns.
                    this.TwoFactorLoginRequestServerContext_ = null;
                }

                #endregion
            }

            /// <summary>
            /// Queued when the client sends a Logout in State_927_13. The server may still send
            /// before its own Logout ends the phase.
            /// </summary>
            class Event_Logout_927_13 : Event
            {
                #region Public Fields

                public Logout                                         Logout_;

                #endregion

                #region Construction

                public Event_Logout_927_13(Session session)
                    : base(session)
                {
                }

                #endregion

                #region Methods

                public override void Dispatch()
                {
                    if (this.session_.logEvents_)
                    {
                        this.session_.coreSession_.LogEvent("OnLogout({0})", this.Logout_);
                    }

                    if (this.session_.server_.listener_ != null)
                    {
                        try
                        {
                            this.session_.server_.listener_.OnLogout(this.session_.server_, this.session_, this.Logout_);
                        }
                        catch { }
                    }
                    // Cleared after the call, as in every event type.
                    this.Logout_ = default(Logout);
                }

                #endregion
            }

            /// <summary>
            /// Queued by the two-factor processor for a ClientResume received in State_960_13. The
            /// listener is expected to reply with a ServerResume.
            /// </summary>
            class Event_TwoFactorLoginResume_960_13 : Event
            {
                #region Public Fields

                public TwoFactorLogin                                 TwoFactorLogin_;

                #endregion

                #region Construction

                public Event_TwoFactorLoginResume_960_13(Session session)
                    : base(session)
                {
                }

                #endregion

                #region Methods

                public override void Dispatch()
                {
                    if (this.session_.logEvents_)
                    {
                        this.session_.coreSession_.LogEvent("OnTwoFactorLoginResume({0})", this.TwoFactorLogin_);
                    }

                    if (this.session_.server_.listener_ != null)
                    {
                        try
                        {
                            this.session_.server_.listener_.OnTwoFactorLoginResume(this.session_.server_, this.session_, this.TwoFactorLogin_);
                        }
                        catch { }
                    }
                    this.TwoFactorLogin_ = default(TwoFactorLogin);
                }

                #endregion
            }

            /// <summary>
            /// Queued by a request processor in State_974_9 for a TradeSubscribeRequest. The
            /// listener answers with a begin report or a Reject carrying the same request id.
            /// </summary>
            class Event_TradeSubscribeRequest_974_9 : Event
            {
                #region Public Fields

                public TradeSubscribeRequest                          TradeSubscribeRequest_;

                #endregion

                #region Construction

                public Event_TradeSubscribeRequest_974_9(Session session)
                    : base(session)
                {
                }

                #endregion

                #region Methods

                public override void Dispatch()
                {
                    if (this.session_.logEvents_)
                    {
                        this.session_.coreSession_.LogEvent("OnTradeSubscribeRequest({0})", this.TradeSubscribeRequest_);
                    }

                    if (this.session_.server_.listener_ != null)
                    {
                        try
                        {
                            this.session_.server_.listener_.OnTradeSubscribeRequest(this.session_.server_, this.session_, this.TradeSubscribeRequest_);
                        }
                        catch { }
                    }
                    this.TradeSubscribeRequest_ = default(TradeSubscribeRequest);
                }

                #endregion
            }
            /// <summary>
            /// Queued for a TradeUnsubscribeRequest. A single report or Reject completes the
            /// request.
            /// </summary>
            class Event_TradeUnsubscribeRequest_974_9 : Event
            {
                #region Public Fields

                public TradeUnsubscribeRequest                        TradeUnsubscribeRequest_;

                #endregion

                #region Construction

                public Event_TradeUnsubscribeRequest_974_9(Session session)
                    : base(session)
                {
                }

                #endregion

                #region Methods

                public override void Dispatch()
                {
                    if (this.session_.logEvents_)
                    {
                        this.session_.coreSession_.LogEvent("OnTradeUnsubscribeRequest({0})", this.TradeUnsubscribeRequest_);
                    }

                    if (this.session_.server_.listener_ != null)
                    {
                        try
                        {
                            this.session_.server_.listener_.OnTradeUnsubscribeRequest(this.session_.server_, this.session_, this.TradeUnsubscribeRequest_);
                        }
                        catch { }
                    }
                    this.TradeUnsubscribeRequest_ = default(TradeUnsubscribeRequest);
                }

                #endregion
            }
            /// <summary>
            /// Queued for a TradeDownloadRequest, which expects a begin report, data reports and an
            /// end report.
            /// </summary>
            class Event_TradeDownloadRequest_974_9 : Event
            {
                #region Public Fields

                public TradeDownloadRequest                           TradeDownloadRequest_;

                #endregion

                #region Construction

                public Event_TradeDownloadRequest_974_9(Session session)
                    : base(session)
                {
                }

                #endregion

                #region Methods

                public override void Dispatch()
                {
                    if (this.session_.logEvents_)
                    {
                        this.session_.coreSession_.LogEvent("OnTradeDownloadRequest({0})", this.TradeDownloadRequest_);
                    }

                    if (this.session_.server_.listener_ != null)
                    {
                        try
                        {
                            this.session_.server_.listener_.OnTradeDownloadRequest(this.session_.server_, this.session_, this.TradeDownloadRequest_);
                        }
                        catch { }
                    }
                    this.TradeDownloadRequest_ = default(TradeDownloadRequest);
                }

                #endregion
            }
            /// <summary>
            /// Queued for a TradeDownloadCancelRequest, which expects one cancel report or Reject.
            /// </summary>
            class Event_TradeDownloadCancelRequest_974_9 : Event
            {
                #region Public Fields

                public TradeDownloadCancelRequest                     TradeDownloadCancelRequest_;

                #endregion

                #region Construction

                public Event_TradeDownloadCancelRequest_974_9(Session session)
                    : base(session)
                {
                }

                #endregion

                #region Methods

                public override void Dispatch()
                {
                    if (this.session_.logEvents_)
                    {
                        this.session_.coreSession_.LogEvent("OnTradeDownloadCancelRequest({0})", this.TradeDownloadCancelRequest_);
                    }

                    if (this.session_.server_.listener_ != null)
                    {
                        try
                        {
                            this.session_.server_.listener_.OnTradeDownloadCancelRequest(this.session_.server_, this.session_, this.TradeDownloadCancelRequest_);
                        }
                        catch { }
                    }
                    this.TradeDownloadCancelRequest_ = default(TradeDownloadCancelRequest);
                }

                #endregion
            }
            /// <summary>
            /// Queued for an AccountDownloadRequest, which follows the begin, report, end pattern.
            /// </summary>
            class Event_AccountDownloadRequest_974_9 : Event
            {
                #region Public Fields

                public AccountDownloadRequest                         AccountDownloadRequest_;

                #endregion

                #region Construction

                public Event_AccountDownloadRequest_974_9(Session session)
                    : base(session)
                {
                }

                #endregion

                #region Methods

                public override void Dispatch()
                {
                    if (this.session_.logEvents_)
                    {
                        this.session_.coreSession_.LogEvent("OnAccountDownloadRequest({0})", this.AccountDownloadRequest_);
                    }

                    if (this.session_.server_.listener_ != null)
                    {
                        try
                        {
                            this.session_.server_.listener_.OnAccountDownloadRequest(this.session_.server_, this.session_, this.AccountDownloadRequest_);
                        }
                        catch { }
                    }
                    this.AccountDownloadRequest_ = default(AccountDownloadRequest);
                }

                #endregion
            }
            /// <summary>
            /// Queued for an AccountDownloadCancelRequest, which expects one cancel report or
            /// Reject.
            /// </summary>
            class Event_AccountDownloadCancelRequest_974_9 : Event
            {
                #region Public Fields

                public AccountDownloadCancelRequest                   AccountDownloadCancelRequest_;

                #endregion

                #region Construction

                public Event_AccountDownloadCancelRequest_974_9(Session session)
                    : base(session)
                {
                }

                #endregion

                #region Methods

                public override void Dispatch()
                {
                    if (this.session_.logEvents_)
                    {
                        this.session_.coreSession_.LogEvent("OnAccountDownloadCancelRequest({0})", this.AccountDownloadCancelRequest_);
                    }

                    if (this.session_.server_.listener_ != null)
                    {
                        try
                        {
                            this.session_.server_.listener_.OnAccountDownloadCancelRequest(this.session_.server_, this.session_, this.AccountDownloadCancelRequest_);
                        }
                        catch { }
                    }
                    this.AccountDownloadCancelRequest_ = default(AccountDownloadCancelRequest);
                }

                #endregion
            }

            /// <summary>
            /// Queued for a TriggerHistorySubscribeRequest. The updates that follow carry this
            /// request's id as their ClOrdId.
            /// </summary>
            class Event_TriggerHistorySubscribeRequest_974_9 : Event
            {
                #region Public Fields

                public TriggerHistorySubscribeRequest                 TriggerHistorySubscribeRequest_;

                #endregion

                #region Construction

                public Event_TriggerHistorySubscribeRequest_974_9(Session session)
                    : base(session)
                {
                }

                #endregion

                #region Methods

                public override void Dispatch()
                {
                    if (this.session_.logEvents_)
                    {
                        this.session_.coreSession_.LogEvent("OnTriggerHistorySubscribeRequest({0})", this.TriggerHistorySubscribeRequest_);
                    }

                    if (this.session_.server_.listener_ != null)
                    {
                        try
                        {
                            this.session_.server_.listener_.OnTriggerHistorySubscribeRequest(this.session_.server_, this.session_, this.TriggerHistorySubscribeRequest_);
                        }
                        catch { }
                    }
                    this.TriggerHistorySubscribeRequest_ = default(TriggerHistorySubscribeRequest);
                }

                #endregion
            }
            /// <summary>
            /// Queued for a TriggerHistoryUnsubscribeRequest. The listener may answer through the
            /// typed SendTriggerHistoryUnsubscribeReport and SendTriggerHistoryUnsubscribeReject
            /// methods.
            /// </summary>
            class Event_TriggerHistoryUnsubscribeRequest_974_9 : Event
            {
                #region Public Fields

                public TriggerHistoryUnsubscribeRequest               TriggerHistoryUnsubscribeRequest_;

                #endregion

                #region Construction

                public Event_TriggerHistoryUnsubscribeRequest_974_9(Session session)
                    : base(session)
                {
                }

                #endregion

                #region Methods

                public override void Dispatch()
                {
                    if (this.session_.logEvents_)
                    {
                        this.session_.coreSession_.LogEvent("OnTriggerHistoryUnsubscribeRequest({0})", this.TriggerHistoryUnsubscribeRequest_);
                    }

                    if (this.session_.server_.listener_ != null)
                    {
                        try
                        {
                            this.session_.server_.listener_.OnTriggerHistoryUnsubscribeRequest(this.session_.server_, this.session_, this.TriggerHistoryUnsubscribeRequest_);
                        }
                        catch { }
                    }
                    this.TriggerHistoryUnsubscribeRequest_ = default(TriggerHistoryUnsubscribeRequest);
                }

                #endregion
            }
            /// <summary>
            /// Queued for a TriggerHistoryDownloadRequest, which expects a begin report, updates
            /// and an end report.
            /// </summary>
            class Event_TriggerHistoryDownloadRequest_974_9 : Event
            {
                #region Public Fields

                public TriggerHistoryDownloadRequest                  TriggerHistoryDownloadRequest_;

                #endregion

                #region Construction

                public Event_TriggerHistoryDownloadRequest_974_9(Session session)
                    : base(session)
                {
                }

                #endregion

                #region Methods

                public override void Dispatch()
                {
                    if (this.session_.logEvents_)
                    {
                        this.session_.coreSession_.LogEvent("OnTriggerHistoryDownloadRequest({0})", this.TriggerHistoryDownloadRequest_);
                    }

                    if (this.session_.server_.listener_ != null)
                    {
                        try
                        {
                            this.session_.server_.listener_.OnTriggerHistoryDownloadRequest(this.session_.server_, this.session_, this.TriggerHistoryDownloadRequest_);
                        }
                        catch { }
                    }
                    this.TriggerHistoryDownloadRequest_ = default(TriggerHistoryDownloadRequest);
                }

                #endregion
            }
            /// <summary>
            /// Queued for a TriggerHistoryDownloadCancelRequest, which expects one cancel report or
            /// Reject.
            /// </summary>
            class Event_TriggerHistoryDownloadCancelRequest_974_9 : Event
            {
                #region Public Fields

                public TriggerHistoryDownloadCancelRequest            TriggerHistoryDownloadCancelRequest_;

                #endregion

                #region Construction

                public Event_TriggerHistoryDownloadCancelRequest_974_9(Session session)
                    : base(session)
                {
                }

                #endregion

                #region Methods

                public override void Dispatch()
                {
                    if (this.session_.logEvents_)
                    {
                        this.session_.coreSession_.LogEvent("OnTriggerHistoryDownloadCancelRequest({0})", this.TriggerHistoryDownloadCancelRequest_);
                    }

                    if (this.session_.server_.listener_ != null)
                    {
                        try
                        {
                            this.session_.server_.listener_.OnTriggerHistoryDownloadCancelRequest(this.session_.server_, this.session_, this.TriggerHistoryDownloadCancelRequest_);
                        }
                        catch { }
                    }
                    this.TriggerHistoryDownloadCancelRequest_ = default(TriggerHistoryDownloadCancelRequest);
                }

                #endregion
            }

            #endregion
        }

        /// <summary>
        /// Bridges core server callbacks to Session objects. It finds the Session for a core
        /// session through coreSession.Data, which links the two from connect until disconnect.
        /// </summary>
        class CoreServerListener
            : Core.ServerListener
        {
            #region Fields

            /// <summary>
            /// Server whose dictionary and lock the callbacks use.
            /// </summary>
            Server                                              server_;

            #endregion

            #region Construction

            public CoreServerListener(Server server)
            {
                this.server_ = server;
            }

            #endregion

            #region ServerListener

            /// <summary>
            /// Creates the Session, registers it under the server lock, links it through
            /// coreSession.Data, and only then builds its processors. Dictionary.Add throws
            /// ArgumentException if a session with the same Id is still registered.
            /// </summary>
            public override void OnConnect(Core.Server coreServer, Core.Server.Session coreSession)
            {
                Session session = new Session(this.server_, coreSession);

                lock (this.server_.stateMutex_)
                {
                    // Registration comes before OnCoreConnect. A broadcast in the gap reaches a
                    // session with no processors yet, and the broadcast loop logs the resulting
                    // DisconnectedException.
                    this.server_.sessionDictionary_.Add(session.Id, session);
                }

                // Receive and send callbacks find the session through Data. They are ignored until
                // it is set.
                coreSession.Data = session;

                session.OnCoreConnect();
            }

            /// <summary>
            /// Lets the session report and complete its contexts, then unlinks it so later receive
            /// and send callbacks for this core session are ignored, and finally removes it from
            /// the server's dictionary. The cast expects Data to hold the Session set in OnConnect.
            /// </summary>
            public override void OnDisconnect(Core.Server coreServer, Core.Server.Session coreSession, Reason reason)
            {
                Session session = (Session)coreSession.Data;

                // Teardown runs before the dictionary removal, so a broadcast in the meantime
                // still finds the session and gets DisconnectedException, which it logs.
                session.OnCoreDisconnect(reason);

                coreSession.Data = null;

                // Removal takes the server lock, so it waits for any broadcast loop in progress to
                // finish.
                lock (this.server_.stateMutex_)
                {
                    this.server_.sessionDictionary_.Remove(session.Id);
                }
            }

            /// <summary>
            /// Ignored when no session is linked, for example after OnDisconnect has cleared Data.
            /// </summary>
            public override void OnReceive(Core.Server coreServer, Core.Server.Session coreSession, Core.Message message)
            {
                Session session = (Session)coreSession.Data;
                if (session != null)
                {
                    session.OnCoreReceive(message);
                }
            }

            /// <summary>
            /// Same null check as OnReceive. Send-size reports after disconnect are dropped.
            /// </summary>
            public override void OnSend(Core.Server coreServer, Core.Server.Session coreSession, int size)
            {
                Session session = (Session)coreSession.Data;
                if (session != null)
                {
                    session.OnCoreSend(size);
                }
            }

            #endregion
        }

        #endregion
    }
}
