/*
 * Wraps a Core.Server for order entry and turns its connect, receive, send and disconnect
 * callbacks into per-client Session objects. Each Session checks every message against state
 * machines before it goes out and after it comes in. CoreServerListener gets the core callbacks,
 * finds the Session stored in the core session's Data and forwards to OnCoreConnect,
 * OnCoreReceive, OnCoreSend or OnCoreDisconnect. A Session holds a ServerProcessor for login,
 * two-factor and logout, a ServerTwoFactorLoginProcessor for resume exchanges, one
 * ServerRequestProcessor per request or order id, and a ServerUpdateProcessor for unsolicited
 * updates. Each send runs Preprocess (which throws on a disallowed message), then the core send,
 * then Postprocess (which advances state), all under the session's stateMutex_. A received message
 * may fill one pooled Event, which is dispatched to the ServerListener after that lock is
 * released.
 */
using System;
using System.Collections.Generic;

namespace SelveRel.Net.OrderEntry
{
	using Core;

	/// <summary>
	/// Public server object: owns the Core.Server, bridges its callbacks through CoreServerListener
	/// and keeps every connected Session in sessionDictionary_ keyed by Session.Id. Server-wide
	/// state (listener_, started_, the dictionary) is guarded by this class's stateMutex_, separate
	/// from each session's own stateMutex_. The broadcast methods take the server lock first and
	/// then, inside each Session call, that session's lock, always in this order.
	/// </summary>
	public class Server : IDisposable
	{
		/// <summary>
		/// One connected client. Its four processor fields exist only between OnCoreConnect and
		/// OnCoreDisconnect; outside that window they are null, so SendTwoFactorLoginRequest,
		/// SendLogout and Send throw DisconnectedException. Every send and every receive holds
		/// stateMutex_ while it checks the message, routes it and changes state. The checks, the
		/// core send and the state change for one message therefore cannot interleave with another
		/// thread's send or with receive processing on the same session.
		/// </summary>
		public class Session
		{
			/// <summary>
			/// Session-level state machine for login, two-factor and logout. From State_1352_13 a
			/// received LoginRequest leads to State_1354_17. The server's LoginReport then selects
			/// State_1358_25 (two-factor) or State_1390_13 (logged in), and a LoginReject returns
			/// to State_1352_13. Two-factor passes through State_1360_29 and State_1362_33. A
			/// received Logout in State_1390_13 leads to State_1418_17, and a sent Logout returns
			/// to State_1352_13, so a new login can follow on the same connection. Every send entry
			/// point and every receive pass through this machine before any routed processor sees
			/// the message.
			/// </summary>
			private class ServerProcessor
			{
				/// <summary>
				/// Context passed with the SendTwoFactorLoginRequest call that moved this machine
				/// into State_1360_29. It is kept until the client's ClientResponse arrives, a
				/// Logout is sent, or the connection drops, and it is null when the request went
				/// out through plain Send.
				/// </summary>
				private TwoFactorLoginRequestServerContext state_1360_29_TwoFactorLoginRequestServerContext_;
				/// <summary>
				/// The same context after the client's ClientResponse, held while State_1362_33
				/// waits for the server's verdict. Every accepted verdict clears it; if the
				/// connection drops first, ProcessDisconnect hands it to OnCoreDisconnect for
				/// completion.
				/// </summary>
				private TwoFactorLoginRequestServerContext state_1362_33_TwoFactorLoginRequestServerContext_;
				/// <summary>
				/// Current state: always one of the static State instances below, assigned and
				/// compared by reference.
				/// </summary>
				private State state_;
				private readonly Session session_;

				public ServerProcessor(Session session)
				{
					this.session_ = session;

					// A fresh processor is made on every OnCoreConnect, so each connection starts
					// out waiting for a LoginRequest. The initial state is logged the same way as
					// every later transition.
					this.state_ = state_1352_13_;

					if (session_.coreSession_.LogStates)
					{
						session_.coreSession_.LogState(state_.name_);
					}
				}

				/// <summary>
				/// Fallback behaviour for any message a subclass does not accept. An outgoing
				/// message makes Preprocess* throw UnexpectedMessageException, which reaches the
				/// Send* caller before the core send and before any Postprocess* step changes
				/// state. An incoming message makes the session disconnect. Postprocess* and
				/// ProcessDisconnect do nothing. Subclasses override only what their state allows
				/// and call base for everything else.
				/// </summary>
				private class State
				{
					internal readonly string name_;

					public State(string name)
					{
						this.name_ = name;
					}

					public virtual void PreprocessSendTwoFactorLoginRequest(TwoFactorLoginRequestServerContext context, TwoFactorLogin message, ServerProcessor processor)
					{
						// The text joins the processor's ToString, the state name and the
						// message's Info.Name. For a server named S it reads like S(guid) :
						// Server() : State_1352_13 : name, which pins down session, machine and
						// state in one line.
						throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
					}

					public virtual void PostprocessSendTwoFactorLoginRequest(TwoFactorLoginRequestServerContext context, TwoFactorLogin message, ServerProcessor processor)
					{ }

					public virtual void PreprocessSendLogout(LogoutServerContext context, Logout message, ServerProcessor processor)
					{
						throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
					}

					public virtual void PostprocessSendLogout(LogoutServerContext context, Logout message, ServerProcessor processor)
					{ }

					public virtual void PreprocessSend(Message message, ServerProcessor processor)
					{
						throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
					}

					public virtual void PostprocessSend(Message message, ServerProcessor processor)
					{ }

					public virtual void ProcessReceive(Message message, ServerProcessor processor)
					{
						// Inbound violations do not throw. The core session is asked to disconnect
						// with Reason.UnexpectedMessage carrying the same text, and OnCoreReceive
						// then continues with routing and with dispatching any pending event.
						processor.session_.coreSession_.Disconnect(Reason.UnexpectedMessage($"{processor} : {name_} : {message.Info.Name}"));
					}

					/// <summary>
					/// Adds no contexts by default; only states that still hold a pending server
					/// context add it to contextList.
					/// </summary>
					public virtual void ProcessDisconnect(List<ServerContext> contextList, ServerProcessor processor)
					{ }

					public override string ToString()
					{
						return name_;
					}
				}

				/// <summary>
				/// Every transition goes through here, including self-transitions such as
				/// State_1390_13 to State_1390_13. With LogStates on, repeated messages in a
				/// looping state therefore still leave a trace in the state log.
				/// </summary>
				private void NextState(State state)
				{
					this.state_ = state;

					if (session_.coreSession_.LogStates)
					{
						session_.coreSession_.LogState(state_.name_);
					}
				}

				private void Complete()
				{
					NextState(state_0_);
				}

				/// <summary>
				/// True only when state_ is the shared state_0_ instance, which is entered through
				/// Complete.
				/// </summary>
				public bool Completed
				{
					get { return this.state_ == state_0_; }
				}

				public override string ToString()
				{
					return String.Format("{0} : Server()", session_);
				}

				/// <summary>
				/// These public entry points forward to the current state and pass this, so the
				/// shared static state objects can read and change this processor's fields and
				/// reach its session.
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

				public void PreprocessSend(Message message)
				{
					this.state_.PreprocessSend(message, this);
				}

				public void PostprocessSend(Message message)
				{
					this.state_.PostprocessSend(message, this);
				}

				public void ProcessReceive(Message message)
				{
					this.state_.ProcessReceive(message, this);
				}

				public void ProcessDisconnect(List<ServerContext> contextList)
				{
					this.state_.ProcessDisconnect(contextList, this);
				}

				/// <summary>
				/// States are static and shared by every processor of every session, and each holds
				/// only its name. Per-conversation data must therefore live in processor fields
				/// such as the two context fields above, never in a State subclass. state_0_ is a
				/// plain State, so in it every outgoing message throws and every incoming one
				/// disconnects.
				/// </summary>
				private static State state_0_                   = new State("State_0");
				private static State_1352_13 state_1352_13_     = new State_1352_13();
				private static State_1354_17 state_1354_17_     = new State_1354_17();
				private static State_1358_25 state_1358_25_     = new State_1358_25();
				private static State_1360_29 state_1360_29_     = new State_1360_29();
				private static State_1362_33 state_1362_33_     = new State_1362_33();
				private static State_1390_13 state_1390_13_     = new State_1390_13();
				private static State_1418_17 state_1418_17_     = new State_1418_17();

				/// <summary>
				/// Waiting for login: a received LoginRequest is the only message accepted.
				/// PreprocessSend, PreprocessSendLogout and PreprocessSendTwoFactorLoginRequest are
				/// not overridden, so every send attempted from this state throws.
				/// </summary>
				private class State_1352_13 : State
				{
					public State_1352_13() : base("State_1352_13")
					{}

					public override void ProcessReceive(Message message, ServerProcessor processor)
					{
						if (Is.LoginRequest(message))
						{
							LoginRequest loginRequest = Cast.LoginRequest(message);

							// event_ is set only when no event is pending, so within one
							// OnCoreReceive the first raiser wins. ServerProcessor_ runs before
							// any routed processor, so its event takes precedence.
							if (processor.session_.event_ == null)
							{
								// The event object is pooled per session. Its payload field is
								// filled here and cleared by Dispatch after the listener returns.
								processor.session_.event_LoginRequest_1352_13_.LoginRequest_ = loginRequest;
								processor.session_.event_ = processor.session_.event_LoginRequest_1352_13_;
							}

							processor.NextState(state_1354_17_);
							return;
						}

						base.ProcessReceive(message, processor);
					}
				}

				/// <summary>
				/// Login is being decided: the server may send a LoginReport or a LoginReject.
				/// ProcessReceive is not overridden, so any client message that arrives before the
				/// reply disconnects the session.
				/// </summary>
				private class State_1354_17 : State
				{
					public State_1354_17() : base("State_1354_17")
					{}

					public override void PreprocessSend(Message message, ServerProcessor processor)
					{
						// The two LoginReport blocks test opposite values of TwoFactorLogin, so
						// together they accept every LoginReport. PostprocessSend uses the same
						// split to choose the next state.
						if (Is.LoginReport(message))
						{
							LoginReport loginReport = Cast.LoginReport(message);

							if (loginReport.TwoFactorLogin)
							{ return; }
						}

						if (Is.LoginReport(message))
						{
							LoginReport loginReport = Cast.LoginReport(message);

							if (!loginReport.TwoFactorLogin)
							{ return; }
						}

						if (Is.LoginReject(message))
						{ return; }

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerProcessor processor)
					{
						// A LoginReport with TwoFactorLogin true leads to State_1358_25, where a
						// two-factor request must follow. With false the session goes straight to
						// State_1390_13 and is logged in.
						if (Is.LoginReport(message))
						{
							LoginReport loginReport = Cast.LoginReport(message);

							if (loginReport.TwoFactorLogin)
							{
								processor.NextState(state_1358_25_);
								return;
							}
						}

						if (Is.LoginReport(message))
						{
							LoginReport loginReport = Cast.LoginReport(message);

							if (!loginReport.TwoFactorLogin)
							{
								processor.NextState(state_1390_13_);
								return;
							}
						}

						if (Is.LoginReject(message))
						{
							// A LoginReject returns to the waiting state, so the client may send
							// another LoginRequest on the same connection.
							processor.NextState(state_1352_13_);
						}
					}
				}

				/// <summary>
				/// Two-factor required: the server must ask for the second factor with a
				/// TwoFactorLogin whose Reason is ServerRequest. It can send it through
				/// SendTwoFactorLoginRequest, which also records a context, or through plain Send,
				/// which does not. Nothing received is accepted here.
				/// </summary>
				private class State_1358_25 : State
				{
					public State_1358_25() : base("State_1358_25")
					{}

					/// <summary>
					/// This is the only state that overrides PreprocessSendTwoFactorLoginRequest.
					/// SendTwoFactorLoginRequest therefore throws UnexpectedMessageException in
					/// every other state, and here for any Reason other than ServerRequest.
					/// </summary>
					public override void PreprocessSendTwoFactorLoginRequest(TwoFactorLoginRequestServerContext context, TwoFactorLogin message, ServerProcessor processor)
					{
						if (message.Reason == TwoFactorReason.ServerRequest)
						{ return; }

						base.PreprocessSendTwoFactorLoginRequest(context, message, processor);
					}

					public override void PostprocessSendTwoFactorLoginRequest(TwoFactorLoginRequestServerContext context, TwoFactorLogin message, ServerProcessor processor)
					{
						// The context is kept for two uses: the client's response event carries it
						// to the listener, and a disconnect while waiting hands it to
						// OnCoreDisconnect.
						processor.state_1360_29_TwoFactorLoginRequestServerContext_ = context;

						processor.NextState(state_1360_29_);
					}

					/// <summary>
					/// Plain Send path for the same ServerRequest message; any other TwoFactorLogin
					/// reason or message kind throws.
					/// </summary>
					public override void PreprocessSend(Message message, ServerProcessor processor)
					{
						if (Is.TwoFactorLogin(message))
						{
							TwoFactorLogin twoFactorLogin = Cast.TwoFactorLogin(message);

							if (twoFactorLogin.Reason == TwoFactorReason.ServerRequest)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerProcessor processor)
					{
						if (Is.TwoFactorLogin(message))
						{
							TwoFactorLogin twoFactorLogin = Cast.TwoFactorLogin(message);

							if (twoFactorLogin.Reason == TwoFactorReason.ServerRequest)
							{
								// No context is recorded on this path. Every path into
								// State_1358_25 leaves the field cleared, so the later response
								// event carries a null context.
								processor.NextState(state_1360_29_);
							}
						}
					}
				}

				/// <summary>
				/// Waiting for the client's answer to the two-factor request. Only a received
				/// TwoFactorLogin with Reason ClientResponse is accepted, and the only thing the
				/// server may send is a Logout, which abandons the exchange.
				/// </summary>
				private class State_1360_29 : State
				{
					public State_1360_29() : base("State_1360_29")
					{}

					/// <summary>
					/// The empty override accepts every SendLogout here, and this is the only state
					/// that does, so SendLogout throws in all other states. A Logout sent through
					/// plain Send is also accepted in State_1390_13 and State_1418_17.
					/// </summary>
					public override void PreprocessSendLogout(LogoutServerContext context, Logout message, ServerProcessor processor)
					{}

					public override void PostprocessSendLogout(LogoutServerContext context, Logout message, ServerProcessor processor)
					{
						// Clearing the context first means a later disconnect will not report it.
						// The session then waits for a new LoginRequest.
						processor.state_1360_29_TwoFactorLoginRequestServerContext_ = null;
						processor.NextState(state_1352_13_);
					}

					public override void PreprocessSend(Message message, ServerProcessor processor)
					{
						if (Is.Logout(message))
						{ return; }

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerProcessor processor)
					{
						if (Is.Logout(message))
						{
							// Same effect as PostprocessSendLogout, for a Logout sent through
							// plain Send.
							processor.state_1360_29_TwoFactorLoginRequestServerContext_ = null;

							processor.NextState(state_1352_13_);
						}
					}

					public override void ProcessReceive(Message message, ServerProcessor processor)
					{
						if (Is.TwoFactorLogin(message))
						{
							TwoFactorLogin twoFactorLogin = Cast.TwoFactorLogin(message);

							// TwoFactorLogin messages with any other reason fall through to the
							// base disconnect.
							if (twoFactorLogin.Reason == TwoFactorReason.ClientResponse)
							{
								if (processor.session_.event_ == null)
								{
									// The event carries the context stored when the request was
									// sent, so the listener can match the response to its request.
									processor.session_.event_TwoFactorLoginResponse_1360_29_.TwoFactorLoginRequestServerContext_ = processor.state_1360_29_TwoFactorLoginRequestServerContext_;
									processor.session_.event_TwoFactorLoginResponse_1360_29_.TwoFactorLogin_ = twoFactorLogin;
									processor.session_.event_ = processor.session_.event_TwoFactorLoginResponse_1360_29_;
								}

								// The context moves to State_1362_33's field before this field is
								// cleared; swapping the two lines would lose it.
								processor.state_1362_33_TwoFactorLoginRequestServerContext_ = processor.state_1360_29_TwoFactorLoginRequestServerContext_;
								processor.state_1360_29_TwoFactorLoginRequestServerContext_ = null;

								processor.NextState(state_1362_33_);
								return;
							}
						}

						base.ProcessReceive(message, processor);
					}

					/// <summary>
					/// If the connection drops while waiting, the pending context is collected so
					/// OnCoreDisconnect can pass it to the listener and then complete it.
					/// </summary>
					public override void ProcessDisconnect(List<ServerContext> contextList, ServerProcessor processor)
					{
						if (processor.state_1360_29_TwoFactorLoginRequestServerContext_ != null)
						{
							contextList.Add(processor.state_1360_29_TwoFactorLoginRequestServerContext_);
						}
					}
				}

				/// <summary>
				/// Response received, verdict pending: the server must send a TwoFactorLogin with
				/// ServerSuccess or ServerError, or a TwoFactorReject. ProcessReceive is not
				/// overridden, so any client message now disconnects.
				/// </summary>
				private class State_1362_33 : State
				{
					public State_1362_33() : base("State_1362_33")
					{}

					public override void PreprocessSend(Message message, ServerProcessor processor)
					{
						if (Is.TwoFactorLogin(message))
						{
							TwoFactorLogin twoFactorLogin = Cast.TwoFactorLogin(message);

							if (twoFactorLogin.Reason == TwoFactorReason.ServerSuccess)
							{ return; }
						}

						if (Is.TwoFactorReject(message))
						{ return; }

						if (Is.TwoFactorLogin(message))
						{
							TwoFactorLogin twoFactorLogin = Cast.TwoFactorLogin(message);

							if (twoFactorLogin.Reason == TwoFactorReason.ServerError)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerProcessor processor)
					{
						if (Is.TwoFactorLogin(message))
						{
							TwoFactorLogin twoFactorLogin = Cast.TwoFactorLogin(message);

							if (twoFactorLogin.Reason == TwoFactorReason.ServerSuccess)
							{
								// Success clears the held context and logs the client in.
								processor.state_1362_33_TwoFactorLoginRequestServerContext_ = null;

								processor.NextState(state_1390_13_);
								return;
							}
						}

						if (Is.TwoFactorReject(message))
						{
							// A reject goes back to State_1358_25, so the server may issue a fresh
							// ServerRequest and the client may try again.
							processor.state_1362_33_TwoFactorLoginRequestServerContext_ = null;

							processor.NextState(state_1358_25_);
							return;
						}

						if (Is.TwoFactorLogin(message))
						{
							TwoFactorLogin twoFactorLogin = Cast.TwoFactorLogin(message);

							if (twoFactorLogin.Reason == TwoFactorReason.ServerError)
							{
								// ServerError abandons the login altogether; the client must start
								// over with a LoginRequest.
								processor.state_1362_33_TwoFactorLoginRequestServerContext_ = null;

								processor.NextState(state_1352_13_);
							}
						}
					}

					/// <summary>
					/// Reports the context still held, which happens when the connection drops
					/// before any verdict is sent.
					/// </summary>
					public override void ProcessDisconnect(List<ServerContext> contextList, ServerProcessor processor)
					{
						if (processor.state_1362_33_TwoFactorLoginRequestServerContext_ != null)
						{
							contextList.Add(processor.state_1362_33_TwoFactorLoginRequestServerContext_);
						}
					}
				}

				/// <summary>
				/// Logged in. Allowed sends are Response, resume TwoFactorLogin, ExecutionReport,
				/// PositionReport, AccountInfoUpdate, TradingSessionStatusUpdate, BalanceUpdate,
				/// Notification and Logout. Allowed receives are Request, ClientResume,
				/// NewOrderSingle, OrderCancelReplaceRequest, OrderCancelRequest,
				/// ClosePositionRequest and Logout. This machine only gates them: request and order
				/// events come from ServerRequestProcessor, resume events from
				/// ServerTwoFactorLoginProcessor.
				/// </summary>
				private class State_1390_13 : State
				{
					public State_1390_13() : base("State_1390_13")
					{}

					public override void PreprocessSend(Message message, ServerProcessor processor)
					{
						// The accepted set has to cover what Send routes to the request, resume
						// and update processors; a kind missing here throws before those
						// processors are reached.
						if (Is.Response(message))
						{ return; }

						if (Is.TwoFactorLogin(message))
						{
							if (Cast.TwoFactorLogin(message).Reason == TwoFactorReason.ServerResume)
							{ return; }
						}

						if (Is.ExecutionReport(message))
						{ return; }

						if (Is.PositionReport(message))
						{ return; }

						if (Is.AccountInfoUpdate(message))
						{ return; }

						if (Is.TradingSessionStatusUpdate(message))
						{ return; }

						if (Is.BalanceUpdate(message))
						{ return; }

						if (Is.Notification(message))
						{ return; }

						if (Is.Logout(message))
						{ return; }

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerProcessor processor)
					{
						// Self-transitions keep the state but still produce a state log line when
						// LogStates is on.
						if (Is.Response(message))
						{
							processor.NextState(state_1390_13_);
							return;
						}

						if (Is.TwoFactorLogin(message))
						{
							if (Cast.TwoFactorLogin(message).Reason == TwoFactorReason.ServerResume)
							{
								processor.NextState(state_1390_13_);
								return;
							}
						}

						if (Is.ExecutionReport(message))
						{
							processor.NextState(state_1390_13_);
							return;
						}

						if (Is.PositionReport(message))
						{
							processor.NextState(state_1390_13_);
							return;
						}

						if (Is.AccountInfoUpdate(message))
						{
							processor.NextState(state_1390_13_);
							return;
						}

						if (Is.TradingSessionStatusUpdate(message))
						{
							processor.NextState(state_1390_13_);
							return;
						}

						if (Is.BalanceUpdate(message))
						{
							processor.NextState(state_1390_13_);
							return;
						}

						if (Is.Notification(message))
						{
							processor.NextState(state_1390_13_);
							return;
						}

						// Sending Logout from the logged-in state returns to State_1352_13 at
						// once, without waiting for any reply.
						if (Is.Logout(message))
						{
							processor.NextState(state_1352_13_);
						}
					}

					public override void ProcessReceive(Message message, ServerProcessor processor)
					{
						// No event is raised here for requests or orders. OnCoreReceive then
						// routes the same message to a ServerRequestProcessor, whose entry state
						// raises the matching event.
						if (Is.Request(message))
						{
							processor.NextState(state_1390_13_);
							return;
						}

						if (Is.TwoFactorLogin(message))
						{
							if (Cast.TwoFactorLogin(message).Reason == TwoFactorReason.ClientResume)
							{
								processor.NextState(state_1390_13_);
								return;
							}
						}

						if (Is.NewOrderSingle(message))
						{
							processor.NextState(state_1390_13_);
							return;
						}

						if (Is.OrderCancelReplaceRequest(message))
						{
							processor.NextState(state_1390_13_);
							return;
						}

						if (Is.OrderCancelRequest(message))
						{
							processor.NextState(state_1390_13_);
							return;
						}

						if (Is.ClosePositionRequest(message))
						{
							processor.NextState(state_1390_13_);
							return;
						}

						// A client Logout is the only inbound message in this state for which this
						// machine raises an event.
						if (Is.Logout(message))
						{
							Logout logout = Cast.Logout(message);

							if (processor.session_.event_ == null)
							{
								processor.session_.event_Logout_1390_13_.Logout_ = logout;
								processor.session_.event_ = processor.session_.event_Logout_1390_13_;
							}

							// After the client's Logout the server may still send, but any further
							// inbound message disconnects.
							processor.NextState(state_1418_17_);
							return;
						}

						base.ProcessReceive(message, processor);
					}
				}

				/// <summary>
				/// Client has logged out. The same outgoing kinds as in State_1390_13 are still
				/// allowed, so replies and updates may still be sent, and sending Logout returns to
				/// State_1352_13. ProcessReceive is not overridden, so anything the client sends
				/// now disconnects the session.
				/// </summary>
				private class State_1418_17 : State
				{
					public State_1418_17() : base("State_1418_17")
					{}

					public override void PreprocessSend(Message message, ServerProcessor processor)
					{
						if (Is.Response(message))
						{ return; }

						if (Is.TwoFactorLogin(message))
						{
							if (Cast.TwoFactorLogin(message).Reason == TwoFactorReason.ServerResume)
							{ return; }
						}

						if (Is.ExecutionReport(message))
						{ return; }

						if (Is.PositionReport(message))
						{ return; }

						if (Is.AccountInfoUpdate(message))
						{ return; }

						if (Is.TradingSessionStatusUpdate(message))
						{ return; }

						if (Is.BalanceUpdate(message))
						{ return; }

						if (Is.Notification(message))
						{ return; }

						if (Is.Logout(message))
						{ return; }

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerProcessor processor)
					{
						if (Is.Response(message))
						{
							processor.NextState(state_1418_17_);
							return;
						}

						if (Is.TwoFactorLogin(message))
						{
							if (Cast.TwoFactorLogin(message).Reason == TwoFactorReason.ServerResume)
							{
								processor.NextState(state_1418_17_);
								return;
							}
						}

						if (Is.ExecutionReport(message))
						{
							processor.NextState(state_1418_17_);
							return;
						}

						if (Is.PositionReport(message))
						{
							processor.NextState(state_1418_17_);
							return;
						}

						if (Is.AccountInfoUpdate(message))
						{
							processor.NextState(state_1418_17_);
							return;
						}

						if (Is.TradingSessionStatusUpdate(message))
						{
							processor.NextState(state_1418_17_);
							return;
						}

						if (Is.BalanceUpdate(message))
						{
							processor.NextState(state_1418_17_);
							return;
						}

						if (Is.Notification(message))
						{
							processor.NextState(state_1418_17_);
							return;
						}

						if (Is.Logout(message))
						{
							processor.NextState(state_1352_13_);
						}
					}
				}
			}

			/// <summary>
			/// Tracks the resume exchange carried by TwoFactorLogin messages with Reason
			/// ClientResume or ServerResume; Send and OnCoreReceive route these here instead of to
			/// the other processors. A received ClientResume raises the resume event and moves to
			/// State_1453_17, and a sent ServerResume moves back to State_1451_13, so exchanges can
			/// repeat. A resume must also pass ServerProcessor_, which accepts a sent ServerResume
			/// only in State_1390_13 and State_1418_17 and a received ClientResume only in
			/// State_1390_13.
			/// </summary>
			private class ServerTwoFactorLoginProcessor
			{
				private State state_;
				private readonly Session session_;

				public ServerTwoFactorLoginProcessor(Session session)
				{
					this.session_ = session;

					// Created alongside ServerProcessor_ on every connect, so the first resume of
					// each connection starts from the waiting state.
					this.state_ = state_1451_13_;

					if (session_.coreSession_.LogStates)
					{
						session_.coreSession_.LogState(state_.name_);
					}
				}

				/// <summary>
				/// Same base rules as ServerProcessor.State: unexpected sends throw
				/// UnexpectedMessageException before the core send, and unexpected receives
				/// disconnect the session.
				/// </summary>
				private class State
				{
					internal readonly string name_;

					public State(string name)
					{
						this.name_ = name;
					}

					public virtual void PreprocessSend(Message message, ServerTwoFactorLoginProcessor processor)
					{
						throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
					}

					public virtual void PostprocessSend(Message message, ServerTwoFactorLoginProcessor processor)
					{ }

					public virtual void ProcessReceive(Message message, ServerTwoFactorLoginProcessor processor)
					{
						processor.session_.coreSession_.Disconnect(Reason.UnexpectedMessage($"{processor} : {name_} : {message.Info.Name}"));
					}

					public virtual void ProcessDisconnect(List<ServerContext> contextList, ServerTwoFactorLoginProcessor processor)
					{ }

					public override string ToString()
					{
						return name_;
					}
				}

				private void NextState(State state)
				{
					this.state_ = state;

					if (session_.coreSession_.LogStates)
					{
						session_.coreSession_.LogState(state_.name_);
					}
				}

				private void Complete()
				{
					NextState(state_0_);
				}

				public bool Completed
				{
					get { return this.state_ == state_0_; }
				}

				public override string ToString()
				{
					return String.Format("{0} : ServerTwoFactorLogin()", session_);
				}

				public void PreprocessSend(Message message)
				{
					this.state_.PreprocessSend(message, this);
				}

				public void PostprocessSend(Message message)
				{
					this.state_.PostprocessSend(message, this);
				}

				public void ProcessReceive(Message message)
				{
					this.state_.ProcessReceive(message, this);
				}

				public void ProcessDisconnect(List<ServerContext> contextList)
				{
					this.state_.ProcessDisconnect(contextList, this);
				}

				private static State state_0_                               = new State("State_0");
				private static State_1451_13 state_1451_13_                 = new State_1451_13();
				private static State_1453_17 state_1453_17_                 = new State_1453_17();

				private class State_1451_13 : State
				{
					public State_1451_13() : base("State_1451_13")
					{}

					/// <summary>
					/// Only a client TwoFactorLogin with ClientResume is accepted here. A
					/// ServerResume arriving from the client falls to the base disconnect, and
					/// nothing may be sent until a ClientResume has arrived.
					/// </summary>
					public override void ProcessReceive(Message message, ServerTwoFactorLoginProcessor processor)
					{
						if (Is.TwoFactorLogin(message))
						{
							TwoFactorLogin twoFactorLogin = Cast.TwoFactorLogin(message);

							if (twoFactorLogin.Reason == TwoFactorReason.ClientResume)
							{
								// Raised only if ServerProcessor_ did not already set an event
								// during this receive.
								if (processor.session_.event_ == null)
								{
									processor.session_.event_TwoFactorLoginResume_1451_13_.TwoFactorLogin_ = twoFactorLogin;
									processor.session_.event_ = processor.session_.event_TwoFactorLoginResume_1451_13_;
								}

								processor.NextState(state_1453_17_);
								return;
							}
						}

						base.ProcessReceive(message, processor);
					}
				}

				private class State_1453_17 : State
				{
					public State_1453_17() : base("State_1453_17")
					{}

					/// <summary>
					/// The server must answer with ServerResume before another ClientResume is
					/// accepted. ProcessReceive is not overridden, so a second ClientResume in this
					/// state disconnects.
					/// </summary>
					public override void PreprocessSend(Message message, ServerTwoFactorLoginProcessor processor)
					{
						if (Is.TwoFactorLogin(message))
						{
							if (Cast.TwoFactorLogin(message).Reason == TwoFactorReason.ServerResume)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerTwoFactorLoginProcessor processor)
					{
						if (Is.TwoFactorLogin(message))
						{
							if (Cast.TwoFactorLogin(message).Reason == TwoFactorReason.ServerResume)
							{
								processor.NextState(state_1451_13_);
							}
						}
					}
				}
			}

			/// <summary>
			/// Tracks one request or order conversation, keyed by id_ in
			/// ServerRequestProcessorDictionary_. It starts in State_1664_9, where the client's
			/// message chooses both the listener event and the reply sequence the server must
			/// follow. Each sequence ends with Complete, after which Send removes the processor.
			/// For example, NewOrderSingle A enters State_1737_13_1460_9; a Market New
			/// ExecutionReport moves it to State_1737_13_1462_13, and a following Fill completes
			/// it, so entry A is removed.
			/// </summary>
			private class ServerRequestProcessor
			{
				private State state_;
				/// <summary>
				/// Used only in ToString, to tell conversations apart in exception and disconnect
				/// texts.
				/// </summary>
				private string id_;
				private readonly Session session_;

				public ServerRequestProcessor(Session session, string id)
				{
					this.session_ = session;
					this.id_ = id;

					// A new processor is made the first time an id is seen on send or on receive,
					// and it expects the client's request first. State_1664_9 accepts no outgoing
					// message, so sending a reply for an id the client never used throws.
					this.state_ = state_1664_9_;

					if (session_.coreSession_.LogStates)
					{
						session_.coreSession_.LogState(state_.name_);
					}
				}

				/// <summary>
				/// Same fallback rules as the other processors: a disallowed send throws before the
				/// core send, and a disallowed receive disconnects the whole session.
				/// </summary>
				private class State
				{
					internal readonly string name_;

					public State(string name)
					{
						this.name_ = name;
					}

					public virtual void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
					}

					public virtual void PostprocessSend(Message message, ServerRequestProcessor processor)
					{ }

					public virtual void ProcessReceive(Message message, ServerRequestProcessor processor)
					{
						processor.session_.coreSession_.Disconnect(Reason.UnexpectedMessage($"{processor} : {name_} : {message.Info.Name}"));
					}

					public virtual void ProcessDisconnect(List<ServerContext> contextList, ServerRequestProcessor processor)
					{ }

					public override string ToString()
					{
						return name_;
					}
				}

				private void NextState(State state)
				{
					this.state_ = state;

					if (session_.coreSession_.LogStates)
					{
						session_.coreSession_.LogState(state_.name_);
					}
				}

				private void Complete()
				{
					NextState(state_0_);
				}

				public bool Completed
				{
					get { return this.state_ == state_0_; }
				}

				public override string ToString()
				{
					return String.Format("{0} : ServerRequest({1})", session_, id_);
				}

				public void PreprocessSend(Message message)
				{
					this.state_.PreprocessSend(message, this);
				}

				public void PostprocessSend(Message message)
				{
					this.state_.PostprocessSend(message, this);
				}

				public void ProcessReceive(Message message)
				{
					this.state_.ProcessReceive(message, this);
				}

				public void ProcessDisconnect(List<ServerContext> contextList)
				{
					this.state_.ProcessDisconnect(contextList, this);
				}

				/// <summary>
				/// Static and shared across all processors of all sessions, as in ServerProcessor;
				/// only the per-processor state_ field differs between conversations.
				/// </summary>
				private static State state_0_                                           = new State("State_0");
				private static State_1664_9 state_1664_9_                               = new State_1664_9();
				private static State_1666_13 state_1666_13_                             = new State_1666_13();
				private static State_1673_13 state_1673_13_                             = new State_1673_13();
				private static State_1680_13 state_1680_13_                             = new State_1680_13();
				private static State_1687_13 state_1687_13_                             = new State_1687_13();
				private static State_1689_17 state_1689_17_                             = new State_1689_17();
				private static State_1702_13 state_1702_13_                             = new State_1702_13();
				private static State_1709_13 state_1709_13_                             = new State_1709_13();
				private static State_1716_13 state_1716_13_                             = new State_1716_13();
				private static State_1723_13 state_1723_13_                             = new State_1723_13();
				private static State_1730_13 state_1730_13_                             = new State_1730_13();
				private static State_1737_13_1460_9 state_1737_13_1460_9_               = new State_1737_13_1460_9();
				private static State_1737_13_1462_13 state_1737_13_1462_13_             = new State_1737_13_1462_13();
				private static State_1737_13_1475_13 state_1737_13_1475_13_             = new State_1737_13_1475_13();
				private static State_1737_13_1477_17 state_1737_13_1477_17_             = new State_1737_13_1477_17();
				private static State_1737_13_1479_21 state_1737_13_1479_21_             = new State_1737_13_1479_21();
				private static State_1737_13_1484_25 state_1737_13_1484_25_             = new State_1737_13_1484_25();
				private static State_1737_13_1493_21 state_1737_13_1493_21_             = new State_1737_13_1493_21();
				private static State_1737_13_1502_13 state_1737_13_1502_13_             = new State_1737_13_1502_13();
				private static State_1741_13_1519_9 state_1741_13_1519_9_               = new State_1741_13_1519_9();
				private static State_1741_13_1521_13 state_1741_13_1521_13_             = new State_1741_13_1521_13();
				private static State_1745_13_1546_9 state_1745_13_1546_9_               = new State_1745_13_1546_9();
				private static State_1745_13_1548_13 state_1745_13_1548_13_             = new State_1745_13_1548_13();
				private static State_1749_13_1566_9 state_1749_13_1566_9_               = new State_1749_13_1566_9();
				private static State_1749_13_1568_13 state_1749_13_1568_13_             = new State_1749_13_1568_13();
				private static State_1749_13_1575_13 state_1749_13_1575_13_             = new State_1749_13_1575_13();
				private static State_1749_13_1580_17 state_1749_13_1580_17_             = new State_1749_13_1580_17();
				private static State_1753_13_1590_9 state_1753_13_1590_9_               = new State_1753_13_1590_9();
				private static State_1753_13_1592_13 state_1753_13_1592_13_             = new State_1753_13_1592_13();
				private static State_1753_13_1596_13 state_1753_13_1596_13_             = new State_1753_13_1596_13();
				private static State_1757_13_1604_9 state_1757_13_1604_9_               = new State_1757_13_1604_9();
				private static State_1757_13_1606_13 state_1757_13_1606_13_             = new State_1757_13_1606_13();
				private static State_1757_13_1608_17 state_1757_13_1608_17_             = new State_1757_13_1608_17();
				private static State_1757_13_1610_21 state_1757_13_1610_21_             = new State_1757_13_1610_21();
				private static State_1757_13_1612_25 state_1757_13_1612_25_             = new State_1757_13_1612_25();
				private static State_1757_13_1614_29 state_1757_13_1614_29_             = new State_1757_13_1614_29();
				private static State_1757_13_1619_25 state_1757_13_1619_25_             = new State_1757_13_1619_25();
				private static State_1757_13_1624_21 state_1757_13_1624_21_             = new State_1757_13_1624_21();
				private static State_1757_13_1626_25 state_1757_13_1626_25_             = new State_1757_13_1626_25();
				private static State_1757_13_1628_29 state_1757_13_1628_29_             = new State_1757_13_1628_29();
				private static State_1757_13_1633_25 state_1757_13_1633_25_             = new State_1757_13_1633_25();
				private static State_1757_13_1641_21 state_1757_13_1641_21_             = new State_1757_13_1641_21();
				private static State_1757_13_1645_21 state_1757_13_1645_21_             = new State_1757_13_1645_21();

				/// <summary>
				/// Entry state. Each accepted request kind stores its payload in the matching
				/// pooled event and moves to the state that lists the allowed replies. Nothing may
				/// be sent from here.
				/// </summary>
				private class State_1664_9 : State
				{
					public State_1664_9() : base("State_1664_9")
					{}

					public override void ProcessReceive(Message message, ServerRequestProcessor processor)
					{
						if (Is.TradeServerInfoRequest(message))
						{
							TradeServerInfoRequest tradeServerInfoRequest = Cast.TradeServerInfoRequest(message);

							if (processor.session_.event_ == null)
							{
								processor.session_.event_TradeServerInfoRequest_1664_9_.TradeServerInfoRequest_ = tradeServerInfoRequest;
								processor.session_.event_ = processor.session_.event_TradeServerInfoRequest_1664_9_;
							}

							processor.NextState(state_1666_13_);
							return;
						}

						if (Is.AccountInfoRequest(message))
						{
							AccountInfoRequest accountInfoRequest = Cast.AccountInfoRequest(message);

							if (processor.session_.event_ == null)
							{
								processor.session_.event_AccountInfoRequest_1664_9_.AccountInfoRequest_ = accountInfoRequest;
								processor.session_.event_ = processor.session_.event_AccountInfoRequest_1664_9_;
							}

							processor.NextState(state_1673_13_);
							return;
						}

						if (Is.TradingSessionStatusRequest(message))
						{
							TradingSessionStatusRequest tradingSessionStatusRequest = Cast.TradingSessionStatusRequest(message);

							if (processor.session_.event_ == null)
							{
								processor.session_.event_TradingSessionStatusRequest_1664_9_.TradingSessionStatusRequest_ = tradingSessionStatusRequest;
								processor.session_.event_ = processor.session_.event_TradingSessionStatusRequest_1664_9_;
							}

							processor.NextState(state_1680_13_);
							return;
						}

						if (Is.OrderMassStatusRequest(message))
						{
							OrderMassStatusRequest orderMassStatusRequest = Cast.OrderMassStatusRequest(message);

							if (processor.session_.event_ == null)
							{
								processor.session_.event_OrderMassStatusRequest_1664_9_.OrderMassStatusRequest_ = orderMassStatusRequest;
								processor.session_.event_ = processor.session_.event_OrderMassStatusRequest_1664_9_;
							}

							processor.NextState(state_1687_13_);
							return;
						}

						if (Is.OrderMassStatusCancelRequest(message))
						{
							OrderMassStatusCancelRequest orderMassStatusCancelRequest = Cast.OrderMassStatusCancelRequest(message);

							if (processor.session_.event_ == null)
							{
								processor.session_.event_OrderMassStatusCancelRequest_1664_9_.OrderMassStatusCancelRequest_ = orderMassStatusCancelRequest;
								processor.session_.event_ = processor.session_.event_OrderMassStatusCancelRequest_1664_9_;
							}

							processor.NextState(state_1702_13_);
							return;
						}

						if (Is.PositionListRequest(message))
						{
							PositionListRequest positionListRequest = Cast.PositionListRequest(message);

							if (processor.session_.event_ == null)
							{
								processor.session_.event_PositionListRequest_1664_9_.PositionListRequest_ = positionListRequest;
								processor.session_.event_ = processor.session_.event_PositionListRequest_1664_9_;
							}

							processor.NextState(state_1709_13_);
							return;
						}

						if (Is.SplitListRequest(message))
						{
							SplitListRequest splitListRequest = Cast.SplitListRequest(message);

							if (processor.session_.event_ == null)
							{
								processor.session_.event_SplitListRequest_1664_9_.SplitListRequest_ = splitListRequest;
								processor.session_.event_ = processor.session_.event_SplitListRequest_1664_9_;
							}

							processor.NextState(state_1716_13_);
							return;
						}

						if (Is.DividendListRequest(message))
						{
							DividendListRequest dividendListRequest = Cast.DividendListRequest(message);

							if (processor.session_.event_ == null)
							{
								processor.session_.event_DividendListRequest_1664_9_.DividendListRequest_ = dividendListRequest;
								processor.session_.event_ = processor.session_.event_DividendListRequest_1664_9_;
							}

							processor.NextState(state_1723_13_);
							return;
						}

						if (Is.MergerAndAcquisitionListRequest(message))
						{
							MergerAndAcquisitionListRequest mergerAndAcquisitionListRequest = Cast.MergerAndAcquisitionListRequest(message);

							if (processor.session_.event_ == null)
							{
								processor.session_.event_MergerAndAcquisitionListRequest_1664_9_.MergerAndAcquisitionListRequest_ = mergerAndAcquisitionListRequest;
								processor.session_.event_ = processor.session_.event_MergerAndAcquisitionListRequest_1664_9_;
							}

							processor.NextState(state_1730_13_);
							return;
						}

						if (Is.NewOrderSingle(message))
						{
							NewOrderSingle newOrderSingle = Cast.NewOrderSingle(message);

							if (processor.session_.event_ == null)
							{
								processor.session_.event_NewOrderSingle_1664_9_.NewOrderSingle_ = newOrderSingle;
								processor.session_.event_ = processor.session_.event_NewOrderSingle_1664_9_;
							}

							processor.NextState(state_1737_13_1460_9_);
							return;
						}

						if (Is.OrderCancelReplaceRequest(message))
						{
							OrderCancelReplaceRequest orderCancelReplaceRequest = Cast.OrderCancelReplaceRequest(message);

							if (processor.session_.event_ == null)
							{
								processor.session_.event_OrderCancelReplaceRequest_1664_9_.OrderCancelReplaceRequest_ = orderCancelReplaceRequest;
								processor.session_.event_ = processor.session_.event_OrderCancelReplaceRequest_1664_9_;
							}

							processor.NextState(state_1741_13_1519_9_);
							return;
						}

						if (Is.OrderCancelRequest(message))
						{
							OrderCancelRequest orderCancelRequest = Cast.OrderCancelRequest(message);

							if (processor.session_.event_ == null)
							{
								processor.session_.event_OrderCancelRequest_1664_9_.OrderCancelRequest_ = orderCancelRequest;
								processor.session_.event_ = processor.session_.event_OrderCancelRequest_1664_9_;
							}

							processor.NextState(state_1745_13_1546_9_);
							return;
						}

						// ClosePositionRequest is split by Type. ClosePosition goes to the close
						// flow and raises the event that calls OnClosePositionRequest. CloseBy
						// goes to the close-by flow and raises the event that calls
						// OnClosePositionByRequest. Any other Type reaches the base disconnect.
						if (Is.ClosePositionRequest(message))
						{
							ClosePositionRequest closePositionRequest = Cast.ClosePositionRequest(message);

							if (closePositionRequest.Type == ClosePositionRequestType.ClosePosition)
							{
								if (processor.session_.event_ == null)
								{
									processor.session_.event_ClosePositionRequest_1664_9_.ClosePositionRequest_ = closePositionRequest;
									processor.session_.event_ = processor.session_.event_ClosePositionRequest_1664_9_;
								}

								processor.NextState(state_1749_13_1566_9_);
								return;
							}
						}

						if (Is.ClosePositionRequest(message))
						{
							ClosePositionRequest closePositionRequest = Cast.ClosePositionRequest(message);

							if (closePositionRequest.Type == ClosePositionRequestType.CloseBy)
							{
								if (processor.session_.event_ == null)
								{
									processor.session_.event_ClosePositionByRequest_1664_9_.ClosePositionRequest_ = closePositionRequest;
									processor.session_.event_ = processor.session_.event_ClosePositionByRequest_1664_9_;
								}

								processor.NextState(state_1753_13_1590_9_);
								return;
							}
						}

						if (Is.OpenOcoOrdersRequest(message))
						{
							OpenOcoOrdersRequest openOcoOrdersRequest = Cast.OpenOcoOrdersRequest(message);

							if (processor.session_.event_ == null)
							{
								processor.session_.event_OpenOcoOrdersRequest_1664_9_.OpenOcoOrdersRequest_ = openOcoOrdersRequest;
								processor.session_.event_ = processor.session_.event_OpenOcoOrdersRequest_1664_9_;
							}

							processor.NextState(state_1757_13_1604_9_);
							return;
						}

						// An unrecognised inbound message for this id disconnects the whole
						// session, not just this conversation.
						base.ProcessReceive(message, processor);
					}
				}

				/// <summary>
				/// Single-reply request: one TradeServerInfoReport or one Reject is accepted and
				/// completes the conversation, so the id is then free again.
				/// </summary>
				private class State_1666_13 : State
				{
					public State_1666_13() : base("State_1666_13")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.TradeServerInfoReport(message))
						{ return; }

						if (Is.Reject(message))
						{ return; }

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.TradeServerInfoReport(message))
						{
							processor.Complete();
							return;
						}

						if (Is.Reject(message))
						{
							processor.Complete();
						}
					}
				}

				/// <summary>
				/// Single reply: an AccountInfoReport or a Reject completes.
				/// </summary>
				private class State_1673_13 : State
				{
					public State_1673_13() : base("State_1673_13")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.AccountInfoReport(message))
						{ return; }

						if (Is.Reject(message))
						{ return; }

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.AccountInfoReport(message))
						{
							processor.Complete();
							return;
						}

						if (Is.Reject(message))
						{
							processor.Complete();
						}
					}
				}

				/// <summary>
				/// Single reply: a TradingSessionStatusReport or a Reject completes.
				/// </summary>
				private class State_1680_13 : State
				{
					public State_1680_13() : base("State_1680_13")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.TradingSessionStatusReport(message))
						{ return; }

						if (Is.Reject(message))
						{ return; }

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.TradingSessionStatusReport(message))
						{
							processor.Complete();
							return;
						}

						if (Is.Reject(message))
						{
							processor.Complete();
						}
					}
				}

				/// <summary>
				/// Mass status: an OrderMassStatusBeginReport opens the list in State_1689_17,
				/// while a Reject completes at once.
				/// </summary>
				private class State_1687_13 : State
				{
					public State_1687_13() : base("State_1687_13")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.OrderMassStatusBeginReport(message))
						{ return; }

						if (Is.Reject(message))
						{ return; }

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.OrderMassStatusBeginReport(message))
						{
							processor.NextState(state_1689_17_);
							return;
						}

						if (Is.Reject(message))
						{
							processor.Complete();
						}
					}
				}

				/// <summary>
				/// Any number of OrderMassStatusReport messages keep the list open, and an
				/// OrderMassStatusEndReport or Reject completes it. For example Begin, Report,
				/// Report, End moves into this state, stays here twice, and completes on the fourth
				/// message.
				/// </summary>
				private class State_1689_17 : State
				{
					public State_1689_17() : base("State_1689_17")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.OrderMassStatusReport(message))
						{ return; }

						if (Is.OrderMassStatusEndReport(message))
						{ return; }

						if (Is.Reject(message))
						{ return; }

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.OrderMassStatusReport(message))
						{
							processor.NextState(state_1689_17_);
							return;
						}

						if (Is.OrderMassStatusEndReport(message))
						{
							processor.Complete();
							return;
						}

						if (Is.Reject(message))
						{
							processor.Complete();
						}
					}
				}

				/// <summary>
				/// Single reply: an OrderMassStatusCancelReport or a Reject completes.
				/// </summary>
				private class State_1702_13 : State
				{
					public State_1702_13() : base("State_1702_13")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.OrderMassStatusCancelReport(message))
						{ return; }

						if (Is.Reject(message))
						{ return; }

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.OrderMassStatusCancelReport(message))
						{
							processor.Complete();
							return;
						}

						if (Is.Reject(message))
						{
							processor.Complete();
						}
					}
				}

				/// <summary>
				/// Single reply: a PositionListReport or a Reject completes.
				/// </summary>
				private class State_1709_13 : State
				{
					public State_1709_13() : base("State_1709_13")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.PositionListReport(message))
						{ return; }

						if (Is.Reject(message))
						{ return; }

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.PositionListReport(message))
						{
							processor.Complete();
							return;
						}

						if (Is.Reject(message))
						{
							processor.Complete();
						}
					}
				}

				/// <summary>
				/// Single reply: a SplitListReport or a Reject completes.
				/// </summary>
				private class State_1716_13 : State
				{
					public State_1716_13() : base("State_1716_13")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.SplitListReport(message))
						{ return; }

						if (Is.Reject(message))
						{ return; }

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.SplitListReport(message))
						{
							processor.Complete();
							return;
						}

						if (Is.Reject(message))
						{
							processor.Complete();
						}
					}
				}

				/// <summary>
				/// Single reply: a DividendListReport or a Reject completes.
				/// </summary>
				private class State_1723_13 : State
				{
					public State_1723_13() : base("State_1723_13")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.DividendListReport(message))
						{ return; }

						if (Is.Reject(message))
						{ return; }

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.DividendListReport(message))
						{
							processor.Complete();
							return;
						}

						if (Is.Reject(message))
						{
							processor.Complete();
						}
					}
				}

				/// <summary>
				/// Single reply: a MergerAndAcquisitionListReport or a Reject completes.
				/// </summary>
				private class State_1730_13 : State
				{
					public State_1730_13() : base("State_1730_13")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.MergerAndAcquisitionListReport(message))
						{ return; }

						if (Is.Reject(message))
						{ return; }

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.MergerAndAcquisitionListReport(message))
						{
							processor.Complete();
							return;
						}

						if (Is.Reject(message))
						{
							processor.Complete();
						}
					}
				}

				/// <summary>
				/// New order, first reply: only an ExecutionReport with ExecType New or Rejected is
				/// accepted. The New cases are tested in order. A Market order goes to
				/// State_1737_13_1462_13, a Limit order with ImmediateOrCancelFlag goes to
				/// State_1737_13_1475_13, and any other New, such as a plain Limit, goes to
				/// State_1737_13_1502_13. A Rejected completes.
				/// </summary>
				private class State_1737_13_1460_9 : State
				{
					public State_1737_13_1460_9() : base("State_1737_13_1460_9")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							// Here any New or Rejected passes; the finer splits matter only in
							// PostprocessSend, where the order of the tests picks the next state.
							if (executionReport.Type == OrderType.Market && executionReport.ExecType == ExecutionType.New)
							{ return; }

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.New && executionReport.ImmediateOrCancelFlag)
							{ return; }

							if (executionReport.ExecType == ExecutionType.New)
							{ return; }

							if (executionReport.ExecType == ExecutionType.Rejected)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Market && executionReport.ExecType == ExecutionType.New)
							{
								processor.NextState(state_1737_13_1462_13_);
								return;
							}

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.New && executionReport.ImmediateOrCancelFlag)
							{
								processor.NextState(state_1737_13_1475_13_);
								return;
							}

							if (executionReport.ExecType == ExecutionType.New)
							{
								processor.NextState(state_1737_13_1502_13_);
								return;
							}

							if (executionReport.ExecType == ExecutionType.Rejected)
							{
								processor.Complete();
							}
						}
					}
				}

				/// <summary>
				/// Market order after New: a Fill, a PartialFill, a Calculated with
				/// ContingentOrderFlag, or a Rejected, each with Type Market, completes the
				/// conversation with that single report.
				/// </summary>
				private class State_1737_13_1462_13 : State
				{
					public State_1737_13_1462_13() : base("State_1737_13_1462_13")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Market && executionReport.ExecType == ExecutionType.Fill)
							{ return; }

							if (executionReport.Type == OrderType.Market && executionReport.ExecType == ExecutionType.PartialFill)
							{ return; }

							if (executionReport.Type == OrderType.Market && executionReport.ExecType == ExecutionType.Calculated && executionReport.ContingentOrderFlag)
							{ return; }

							if (executionReport.Type == OrderType.Market && executionReport.ExecType == ExecutionType.Rejected)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Market && executionReport.ExecType == ExecutionType.Fill)
							{
								processor.Complete();
								return;
							}

							if (executionReport.Type == OrderType.Market && executionReport.ExecType == ExecutionType.PartialFill)
							{
								processor.Complete();
								return;
							}

							if (executionReport.Type == OrderType.Market && executionReport.ExecType == ExecutionType.Calculated && executionReport.ContingentOrderFlag)
							{
								processor.Complete();
								return;
							}

							if (executionReport.Type == OrderType.Market && executionReport.ExecType == ExecutionType.Rejected)
							{
								processor.Complete();
							}
						}
					}
				}

				/// <summary>
				/// Limit order with ImmediateOrCancelFlag after New: a Calculated moves on to
				/// State_1737_13_1477_17 and a Rejected completes. Every report accepted here must
				/// carry Type Limit and the flag.
				/// </summary>
				private class State_1737_13_1475_13 : State
				{
					public State_1737_13_1475_13() : base("State_1737_13_1475_13")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Calculated && executionReport.ImmediateOrCancelFlag)
							{ return; }

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Rejected && executionReport.ImmediateOrCancelFlag)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Calculated && executionReport.ImmediateOrCancelFlag)
							{
								processor.NextState(state_1737_13_1477_17_);
								return;
							}

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Rejected && executionReport.ImmediateOrCancelFlag)
							{
								processor.Complete();
							}
						}
					}
				}

				/// <summary>
				/// After the first Calculated: a Calculated with Status Executing leads to
				/// State_1737_13_1479_21, and a Fill or Rejected completes. A PartialFill leads to
				/// State_1737_13_1493_21, which then waits for a Cancelled report.
				/// </summary>
				private class State_1737_13_1477_17 : State
				{
					public State_1737_13_1477_17() : base("State_1737_13_1477_17")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Calculated && executionReport.Status == OrderStatus.Executing && executionReport.ImmediateOrCancelFlag)
							{ return; }

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Fill && executionReport.ImmediateOrCancelFlag)
							{ return; }

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.PartialFill && executionReport.ImmediateOrCancelFlag)
							{ return; }

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Rejected && executionReport.ImmediateOrCancelFlag)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Calculated && executionReport.Status == OrderStatus.Executing && executionReport.ImmediateOrCancelFlag)
							{
								processor.NextState(state_1737_13_1479_21_);
								return;
							}

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Fill && executionReport.ImmediateOrCancelFlag)
							{
								processor.Complete();
								return;
							}

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.PartialFill && executionReport.ImmediateOrCancelFlag)
							{
								processor.NextState(state_1737_13_1493_21_);
								return;
							}

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Rejected && executionReport.ImmediateOrCancelFlag)
							{
								processor.Complete();
							}
						}
					}
				}

				/// <summary>
				/// Executing: a Fill completes, while a PartialFill leads to State_1737_13_1484_25.
				/// </summary>
				private class State_1737_13_1479_21 : State
				{
					public State_1737_13_1479_21() : base("State_1737_13_1479_21")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Fill && executionReport.ImmediateOrCancelFlag)
							{ return; }

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.PartialFill && executionReport.ImmediateOrCancelFlag)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Fill && executionReport.ImmediateOrCancelFlag)
							{
								processor.Complete();
								return;
							}

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.PartialFill && executionReport.ImmediateOrCancelFlag)
							{
								processor.NextState(state_1737_13_1484_25_);
							}
						}
					}
				}

				/// <summary>
				/// After a partial fill, a Cancelled report for the Limit order with
				/// ImmediateOrCancelFlag completes; no other report is accepted.
				/// </summary>
				private class State_1737_13_1484_25 : State
				{
					public State_1737_13_1484_25() : base("State_1737_13_1484_25")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Cancelled && executionReport.ImmediateOrCancelFlag)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Cancelled && executionReport.ImmediateOrCancelFlag)
							{
								processor.Complete();
							}
						}
					}
				}

				/// <summary>
				/// Same rule as State_1737_13_1484_25, reached when the partial fill came before
				/// any Executing report.
				/// </summary>
				private class State_1737_13_1493_21 : State
				{
					public State_1737_13_1493_21() : base("State_1737_13_1493_21")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Cancelled && executionReport.ImmediateOrCancelFlag)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Cancelled && executionReport.ImmediateOrCancelFlag)
							{
								processor.Complete();
							}
						}
					}
				}

				/// <summary>
				/// Other new orders after New: a Calculated with MoreExecutions keeps the
				/// conversation open, while a Calculated without it, a Replaced or a Rejected
				/// completes it. For example Calculated with MoreExecutions twice and then a plain
				/// Calculated stays here twice and completes on the third report.
				/// </summary>
				private class State_1737_13_1502_13 : State
				{
					public State_1737_13_1502_13() : base("State_1737_13_1502_13")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.ExecType == ExecutionType.Calculated && executionReport.MoreExecutions)
							{ return; }

							if (executionReport.ExecType == ExecutionType.Calculated)
							{ return; }

							if (executionReport.ExecType == ExecutionType.Replaced)
							{ return; }

							if (executionReport.ExecType == ExecutionType.Rejected)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							// This test must come before the plain Calculated test, which would
							// otherwise complete on the first report.
							if (executionReport.ExecType == ExecutionType.Calculated && executionReport.MoreExecutions)
							{
								processor.NextState(state_1737_13_1502_13_);
								return;
							}

							if (executionReport.ExecType == ExecutionType.Calculated)
							{
								processor.Complete();
								return;
							}

							if (executionReport.ExecType == ExecutionType.Replaced)
							{
								processor.Complete();
								return;
							}

							if (executionReport.ExecType == ExecutionType.Rejected)
							{
								processor.Complete();
							}
						}
					}
				}

				/// <summary>
				/// Cancel-replace: a PendingReplace leads to State_1741_13_1521_13, while an
				/// ExecutionReport with Rejected or a Reject message completes.
				/// </summary>
				private class State_1741_13_1519_9 : State
				{
					public State_1741_13_1519_9() : base("State_1741_13_1519_9")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.ExecType == ExecutionType.PendingReplace)
							{ return; }

							if (executionReport.ExecType == ExecutionType.Rejected)
							{ return; }
						}

						if (Is.Reject(message))
						{ return; }

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.ExecType == ExecutionType.PendingReplace)
							{
								processor.NextState(state_1741_13_1521_13_);
								return;
							}

							if (executionReport.ExecType == ExecutionType.Rejected)
							{
								processor.Complete();
								return;
							}
						}

						if (Is.Reject(message))
						{
							processor.Complete();
						}
					}
				}

				/// <summary>
				/// Replace in progress: Replaced or Cancelled reports with MoreExecutions keep it
				/// open, the same reports without MoreExecutions complete it, and a Rejected or a
				/// Reject completes it at once.
				/// </summary>
				private class State_1741_13_1521_13 : State
				{
					public State_1741_13_1521_13() : base("State_1741_13_1521_13")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.ExecType == ExecutionType.Replaced && executionReport.MoreExecutions)
							{ return; }

							if (executionReport.ExecType == ExecutionType.Replaced)
							{ return; }

							if (executionReport.ExecType == ExecutionType.Cancelled && executionReport.MoreExecutions)
							{ return; }

							if (executionReport.ExecType == ExecutionType.Cancelled)
							{ return; }

							if (executionReport.ExecType == ExecutionType.Rejected)
							{ return; }
						}

						if (Is.Reject(message))
						{ return; }

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							// The MoreExecutions tests come first so that a Replaced or Cancelled
							// with more to follow is not treated as final.
							if (executionReport.ExecType == ExecutionType.Replaced && executionReport.MoreExecutions)
							{
								processor.NextState(state_1741_13_1521_13_);
								return;
							}

							if (executionReport.ExecType == ExecutionType.Replaced)
							{
								processor.Complete();
								return;
							}

							if (executionReport.ExecType == ExecutionType.Cancelled && executionReport.MoreExecutions)
							{
								processor.NextState(state_1741_13_1521_13_);
								return;
							}

							if (executionReport.ExecType == ExecutionType.Cancelled)
							{
								processor.Complete();
								return;
							}

							if (executionReport.ExecType == ExecutionType.Rejected)
							{
								processor.Complete();
								return;
							}
						}

						if (Is.Reject(message))
						{
							processor.Complete();
						}
					}
				}

				/// <summary>
				/// Cancel: a PendingCancel leads to State_1745_13_1548_13, while a Rejected or a
				/// Reject completes.
				/// </summary>
				private class State_1745_13_1546_9 : State
				{
					public State_1745_13_1546_9() : base("State_1745_13_1546_9")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.ExecType == ExecutionType.PendingCancel)
							{ return; }

							if (executionReport.ExecType == ExecutionType.Rejected)
							{ return; }
						}

						if (Is.Reject(message))
						{ return; }

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.ExecType == ExecutionType.PendingCancel)
							{
								processor.NextState(state_1745_13_1548_13_);
								return;
							}

							if (executionReport.ExecType == ExecutionType.Rejected)
							{
								processor.Complete();
								return;
							}
						}

						if (Is.Reject(message))
						{
							processor.Complete();
						}
					}
				}

				/// <summary>
				/// Cancel in progress: a Cancelled with MoreExecutions stays here, while a
				/// Cancelled without it, a Rejected or a Reject completes.
				/// </summary>
				private class State_1745_13_1548_13 : State
				{
					public State_1745_13_1548_13() : base("State_1745_13_1548_13")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.ExecType == ExecutionType.Cancelled && executionReport.MoreExecutions)
							{ return; }

							if (executionReport.ExecType == ExecutionType.Cancelled)
							{ return; }

							if (executionReport.ExecType == ExecutionType.Rejected)
							{ return; }
						}

						if (Is.Reject(message))
						{ return; }

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.ExecType == ExecutionType.Cancelled && executionReport.MoreExecutions)
							{
								processor.NextState(state_1745_13_1548_13_);
								return;
							}

							if (executionReport.ExecType == ExecutionType.Cancelled)
							{
								processor.Complete();
								return;
							}

							if (executionReport.ExecType == ExecutionType.Rejected)
							{
								processor.Complete();
								return;
							}
						}

						if (Is.Reject(message))
						{
							processor.Complete();
						}
					}
				}

				/// <summary>
				/// Close position: a PendingClose leads to State_1749_13_1568_13, a Market New
				/// leads to State_1749_13_1575_13, and a Rejected or a Reject completes.
				/// </summary>
				private class State_1749_13_1566_9 : State
				{
					public State_1749_13_1566_9() : base("State_1749_13_1566_9")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.ExecType == ExecutionType.PendingClose)
							{ return; }

							if (executionReport.Type == OrderType.Market && executionReport.ExecType == ExecutionType.New)
							{ return; }

							if (executionReport.ExecType == ExecutionType.Rejected)
							{ return; }
						}

						if (Is.Reject(message))
						{ return; }

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.ExecType == ExecutionType.PendingClose)
							{
								processor.NextState(state_1749_13_1568_13_);
								return;
							}

							if (executionReport.Type == OrderType.Market && executionReport.ExecType == ExecutionType.New)
							{
								processor.NextState(state_1749_13_1575_13_);
								return;
							}

							if (executionReport.ExecType == ExecutionType.Rejected)
							{
								processor.Complete();
								return;
							}
						}

						if (Is.Reject(message))
						{
							processor.Complete();
						}
					}
				}

				/// <summary>
				/// After PendingClose: one Fill or PartialFill, or a Rejected, completes the
				/// conversation.
				/// </summary>
				private class State_1749_13_1568_13 : State
				{
					public State_1749_13_1568_13() : base("State_1749_13_1568_13")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.ExecType == ExecutionType.Fill || executionReport.ExecType == ExecutionType.PartialFill)
							{ return; }

							if (executionReport.ExecType == ExecutionType.Rejected)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.ExecType == ExecutionType.Fill || executionReport.ExecType == ExecutionType.PartialFill)
							{
								processor.Complete();
								return;
							}

							if (executionReport.ExecType == ExecutionType.Rejected)
							{
								processor.Complete();
							}
						}
					}
				}

				/// <summary>
				/// After a Market New: a Fill or Rejected completes, while a PartialFill moves to
				/// State_1749_13_1580_17.
				/// </summary>
				private class State_1749_13_1575_13 : State
				{
					public State_1749_13_1575_13() : base("State_1749_13_1575_13")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Market && executionReport.ExecType == ExecutionType.Fill)
							{ return; }

							if (executionReport.Type == OrderType.Market && executionReport.ExecType == ExecutionType.PartialFill)
							{ return; }

							if (executionReport.Type == OrderType.Market && executionReport.ExecType == ExecutionType.Rejected)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Market && executionReport.ExecType == ExecutionType.Fill)
							{
								processor.Complete();
								return;
							}

							if (executionReport.Type == OrderType.Market && executionReport.ExecType == ExecutionType.PartialFill)
							{
								processor.NextState(state_1749_13_1580_17_);
								return;
							}

							if (executionReport.Type == OrderType.Market && executionReport.ExecType == ExecutionType.Rejected)
							{
								processor.Complete();
							}
						}
					}
				}

				/// <summary>
				/// After a partial fill of the Market close, only a Market Rejected is accepted,
				/// and it completes the conversation; a further Fill or PartialFill throws.
				/// </summary>
				private class State_1749_13_1580_17 : State
				{
					public State_1749_13_1580_17() : base("State_1749_13_1580_17")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Market && executionReport.ExecType == ExecutionType.Rejected)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Market && executionReport.ExecType == ExecutionType.Rejected)
							{
								processor.Complete();
							}
						}
					}
				}

				/// <summary>
				/// Close-by: a Fill or PartialFill leads to State_1753_13_1592_13, which expects
				/// one more fill. A Rejected whose Status is not Rejected leads to
				/// State_1753_13_1596_13, which expects one more such report. A Rejected with
				/// Status Rejected, or a Reject, completes. For example Fill then PartialFill
				/// completes after the second report.
				/// </summary>
				private class State_1753_13_1590_9 : State
				{
					public State_1753_13_1590_9() : base("State_1753_13_1590_9")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.ExecType == ExecutionType.Fill || executionReport.ExecType == ExecutionType.PartialFill)
							{ return; }

							if (executionReport.ExecType == ExecutionType.Rejected && executionReport.Status != OrderStatus.Rejected)
							{ return; }

							if (executionReport.ExecType == ExecutionType.Rejected && executionReport.Status == OrderStatus.Rejected)
							{ return; }
						}

						if (Is.Reject(message))
						{ return; }

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.ExecType == ExecutionType.Fill || executionReport.ExecType == ExecutionType.PartialFill)
							{
								processor.NextState(state_1753_13_1592_13_);
								return;
							}

							if (executionReport.ExecType == ExecutionType.Rejected && executionReport.Status != OrderStatus.Rejected)
							{
								processor.NextState(state_1753_13_1596_13_);
								return;
							}

							if (executionReport.ExecType == ExecutionType.Rejected && executionReport.Status == OrderStatus.Rejected)
							{
								processor.Complete();
								return;
							}
						}

						if (Is.Reject(message))
						{
							processor.Complete();
						}
					}
				}

				/// <summary>
				/// Second fill report of a close-by; either Fill or PartialFill completes.
				/// </summary>
				private class State_1753_13_1592_13 : State
				{
					public State_1753_13_1592_13() : base("State_1753_13_1592_13")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.ExecType == ExecutionType.Fill || executionReport.ExecType == ExecutionType.PartialFill)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.ExecType == ExecutionType.Fill || executionReport.ExecType == ExecutionType.PartialFill)
							{
								processor.Complete();
							}
						}
					}
				}

				/// <summary>
				/// Second Rejected report with a Status other than Rejected; it completes.
				/// </summary>
				private class State_1753_13_1596_13 : State
				{
					public State_1753_13_1596_13() : base("State_1753_13_1596_13")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.ExecType == ExecutionType.Rejected && executionReport.Status != OrderStatus.Rejected)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.ExecType == ExecutionType.Rejected && executionReport.Status != OrderStatus.Rejected)
							{
								processor.Complete();
							}
						}
					}
				}

				/// <summary>
				/// OpenOcoOrdersRequest: the first reply must be a Stop New, which leads to
				/// State_1757_13_1606_13, or a Rejected, which completes.
				/// </summary>
				private class State_1757_13_1604_9 : State
				{
					public State_1757_13_1604_9() : base("State_1757_13_1604_9")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.New)
							{ return; }

							if (executionReport.ExecType == ExecutionType.Rejected)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.New)
							{
								processor.NextState(state_1757_13_1606_13_);
								return;
							}

							if (executionReport.ExecType == ExecutionType.Rejected)
							{
								processor.Complete();
							}
						}
					}
				}

				/// <summary>
				/// After the Stop New: a Stop Calculated moves on to State_1757_13_1608_17, while a
				/// Stop Rejected completes.
				/// </summary>
				private class State_1757_13_1606_13 : State
				{
					public State_1757_13_1606_13() : base("State_1757_13_1606_13")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Calculated)
							{ return; }

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Rejected)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Calculated)
							{
								processor.NextState(state_1757_13_1608_17_);
								return;
							}

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Rejected)
							{
								processor.Complete();
							}
						}
					}
				}

				/// <summary>
				/// Second order stage. A Stop New leads to State_1757_13_1610_21 and a Limit New to
				/// State_1757_13_1624_21. A Stop Cancelled completes. A Limit Rejected leads to
				/// State_1757_13_1641_21 and a Stop Rejected to State_1757_13_1645_21; both of
				/// those then wait for a Stop Cancelled.
				/// </summary>
				private class State_1757_13_1608_17 : State
				{
					public State_1757_13_1608_17() : base("State_1757_13_1608_17")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.New)
							{ return; }

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.New)
							{ return; }

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Cancelled)
							{ return; }

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Rejected)
							{ return; }

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Rejected)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.New)
							{
								processor.NextState(state_1757_13_1610_21_);
								return;
							}

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.New)
							{
								processor.NextState(state_1757_13_1624_21_);
								return;
							}

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Cancelled)
							{
								processor.Complete();
								return;
							}

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Rejected)
							{
								processor.NextState(state_1757_13_1641_21_);
								return;
							}

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Rejected)
							{
								processor.NextState(state_1757_13_1645_21_);
							}
						}
					}
				}

				/// <summary>
				/// Second Stop accepted: a Stop Calculated leads to State_1757_13_1612_25, then a
				/// Stop Replaced and a Stop Calculated complete. A Stop Rejected leads to
				/// State_1757_13_1619_25, which waits for a Stop Cancelled.
				/// </summary>
				private class State_1757_13_1610_21 : State
				{
					public State_1757_13_1610_21() : base("State_1757_13_1610_21")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Calculated)
							{ return; }

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Rejected)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Calculated)
							{
								processor.NextState(state_1757_13_1612_25_);
								return;
							}

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Rejected)
							{
								processor.NextState(state_1757_13_1619_25_);
							}
						}
					}
				}

				/// <summary>
				/// Expects a Stop Replaced, which moves to State_1757_13_1614_29.
				/// </summary>
				private class State_1757_13_1612_25 : State
				{
					public State_1757_13_1612_25() : base("State_1757_13_1612_25")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Replaced)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Replaced)
							{
								processor.NextState(state_1757_13_1614_29_);
							}
						}
					}
				}

				/// <summary>
				/// A final Stop Calculated completes this branch.
				/// </summary>
				private class State_1757_13_1614_29 : State
				{
					public State_1757_13_1614_29() : base("State_1757_13_1614_29")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Calculated)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Calculated)
							{
								processor.Complete();
							}
						}
					}
				}

				/// <summary>
				/// A Stop Cancelled completes after the second Stop was rejected.
				/// </summary>
				private class State_1757_13_1619_25 : State
				{
					public State_1757_13_1619_25() : base("State_1757_13_1619_25")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Cancelled)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Cancelled)
							{
								processor.Complete();
							}
						}
					}
				}

				/// <summary>
				/// Limit accepted: a Limit Calculated leads to State_1757_13_1626_25 and a Limit
				/// Rejected to State_1757_13_1633_25. For example Stop New, Stop Calculated, Limit
				/// New, Limit Calculated, Stop Replaced, Stop Calculated passes through
				/// State_1757_13_1606_13, 1608_17, 1624_21, 1626_25 and 1628_29, and completes on
				/// the sixth report.
				/// </summary>
				private class State_1757_13_1624_21 : State
				{
					public State_1757_13_1624_21() : base("State_1757_13_1624_21")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Calculated)
							{ return; }

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Rejected)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Calculated)
							{
								processor.NextState(state_1757_13_1626_25_);
								return;
							}

							if (executionReport.Type == OrderType.Limit && executionReport.ExecType == ExecutionType.Rejected)
							{
								processor.NextState(state_1757_13_1633_25_);
							}
						}
					}
				}

				/// <summary>
				/// Expects a Stop Replaced, which moves to State_1757_13_1628_29.
				/// </summary>
				private class State_1757_13_1626_25 : State
				{
					public State_1757_13_1626_25() : base("State_1757_13_1626_25")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Replaced)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Replaced)
							{
								processor.NextState(state_1757_13_1628_29_);
							}
						}
					}
				}

				/// <summary>
				/// A Stop Calculated completes the Limit branch.
				/// </summary>
				private class State_1757_13_1628_29 : State
				{
					public State_1757_13_1628_29() : base("State_1757_13_1628_29")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Calculated)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Calculated)
							{
								processor.Complete();
							}
						}
					}
				}

				/// <summary>
				/// After the Limit rejection, a Stop Cancelled completes.
				/// </summary>
				private class State_1757_13_1633_25 : State
				{
					public State_1757_13_1633_25() : base("State_1757_13_1633_25")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Cancelled)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Cancelled)
							{
								processor.Complete();
							}
						}
					}
				}

				/// <summary>
				/// Reached when the Limit was rejected at the second stage; a Stop Cancelled
				/// completes.
				/// </summary>
				private class State_1757_13_1641_21 : State
				{
					public State_1757_13_1641_21() : base("State_1757_13_1641_21")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Cancelled)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Cancelled)
							{
								processor.Complete();
							}
						}
					}
				}

				/// <summary>
				/// Reached when the second Stop was rejected at the second stage; a Stop Cancelled
				/// completes.
				/// </summary>
				private class State_1757_13_1645_21 : State
				{
					public State_1757_13_1645_21() : base("State_1757_13_1645_21")
					{}

					public override void PreprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Cancelled)
							{ return; }
						}

						base.PreprocessSend(message, processor);
					}

					public override void PostprocessSend(Message message, ServerRequestProcessor processor)
					{
						if (Is.ExecutionReport(message))
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							if (executionReport.Type == OrderType.Stop && executionReport.ExecType == ExecutionType.Cancelled)
							{
								processor.Complete();
							}
						}
					}
				}
			}

			/// <summary>
			/// Gate for unsolicited updates: a single looping state that accepts outgoing
			/// AccountInfoUpdate, TradingSessionStatusUpdate, BalanceUpdate, ExecutionReport,
			/// PositionReport and Notification. Send routes an ExecutionReport here only when its
			/// ClOrdId is null. ProcessReceive is not overridden, so when OnCoreReceive routes one
			/// of these kinds from the client here, the session is disconnected.
			/// </summary>
			private class ServerUpdateProcessor
			{
				private State state_;
				private readonly Session session_;

				public ServerUpdateProcessor(Session session)
				{
					this.session_ = session;

					this.state_ = state_1773_13_;

					if (session_.coreSession_.LogStates)
					{
						session_.coreSession_.LogState(state_.name_);
					}
				}

				private class State
				{
					internal readonly string name_;

					public State(string name)
					{
						this.name_ = name;
					}

					public virtual void PreprocessSend(Message message, ServerUpdateProcessor processor)
					{
						throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
					}

					public virtual void PostprocessSend(Message message, ServerUpdateProcessor processor)
					{ }

					public virtual void ProcessReceive(Message message, ServerUpdateProcessor processor)
					{
						processor.session_.coreSession_.Disconnect(Reason.UnexpectedMessage($"{processor} : {name_} : {message.Info.Name}"));
					}

					public virtual void ProcessDisconnect(List<ServerContext> contextList, ServerUpdateProcessor processor)
					{ }

					public override string ToString()
					{
						return name_;
					}
				}

				private void NextState(State state)
				{
					this.state_ = state;

					if (session_.coreSession_.LogStates)
					{
						session_.coreSession_.LogState(state_.name_);
					}
				}

				private void Complete()
				{
					NextState(state_0_);
				}

				public bool Completed
				{
					get { return this.state_ == state_0_; }
				}

				public override string ToString()
				{
					return String.Format("{0} : ServerUpdate()", session_);
				}

				public void PreprocessSend(Message message)
				{
					this.state_.PreprocessSend(message, this);
				}

				public void PostprocessSend(Message message)
				{
					this.state_.PostprocessSend(message, this);
				}

				public void ProcessReceive(Message message)
				{
					this.state_.ProcessReceive(message, this);
				}

				public void ProcessDisconnect(List<ServerContext> contextList)
				{
					this.state_.ProcessDisconnect(contextList, this);
				}

				private static State state_0_                                                   = new State("State_0");
				private static State_1773_13 state_1773_13_                                     = new State_1773_13();

				private class State_1773_13 : State
				{
					public State_1773_13() : base("State_1773_13")
					{}

					public override void PreprocessSend(Message message, ServerUpdateProcessor processor)
					{
						if (Is.AccountInfoUpdate(message))
						{ return; }

						if (Is.TradingSessionStatusUpdate(message))
						{ return; }

						if (Is.BalanceUpdate(message))
						{ return; }

						if (Is.ExecutionReport(message))
						{ return; }

						if (Is.PositionReport(message))
						{ return; }

						if (Is.Notification(message))
						{ return; }

						base.PreprocessSend(message, processor);
					}

					/// <summary>
					/// Each branch is a self-transition; its only effect is a state log line when
					/// LogStates is on.
					/// </summary>
					public override void PostprocessSend(Message message, ServerUpdateProcessor processor)
					{
						if (Is.AccountInfoUpdate(message))
						{
							processor.NextState(state_1773_13_);
							return;
						}

						if (Is.TradingSessionStatusUpdate(message))
						{
							processor.NextState(state_1773_13_);
							return;
						}

						if (Is.BalanceUpdate(message))
						{
							processor.NextState(state_1773_13_);
							return;
						}

						if (Is.ExecutionReport(message))
						{
							processor.NextState(state_1773_13_);
							return;
						}

						if (Is.PositionReport(message))
						{
							processor.NextState(state_1773_13_);
							return;
						}

						if (Is.Notification(message))
						{
							processor.NextState(state_1773_13_);
						}
					}
				}
			}

			/// <summary>
			/// Base of the pooled listener events. Processors fill a subclass's payload and store
			/// the object in session_.event_ while holding the session lock. OnCoreReceive calls
			/// Dispatch after releasing the lock and then clears event_.
			/// </summary>
			private abstract class Event
			{
				protected Server.Session session_;

				public abstract void Dispatch();

				public Event(Server.Session session)
				{
					this.session_ = session;
				}
			}

			/// <summary>
			/// Raised by ServerProcessor in State_1352_13 when a LoginRequest arrives.
			/// </summary>
			private class Event_LoginRequest_1352_13 : Event
			{
				public LoginRequest LoginRequest_;

				public Event_LoginRequest_1352_13(Session session) : base(session)
				{}

				public override void Dispatch()
				{
					// Logged through the core session only when this session's LogEvents is on.
					if (session_.logEvents_)
					{
						session_.coreSession_.LogEvent("OnLoginRequest({0})", LoginRequest_.ToString());
					}

					if (session_.server_.listener_ != null)
					{
						// The listener runs with no lock held, and any exception it throws is
						// discarded so it cannot abort receive processing.
						try { session_.server_.listener_.OnLoginRequest(session_.server_, session_, LoginRequest_); } catch {}
					}

					// Clearing the payload drops the message reference until the event is reused
					// by the next matching receive.
					LoginRequest_ = default(LoginRequest);
				}
			}

			/// <summary>
			/// Raised in State_1360_29 when the client's ClientResponse arrives. It carries the
			/// request context, which is null when the request was sent through plain Send.
			/// </summary>
			private class Event_TwoFactorLoginResponse_1360_29 : Event
			{
				public TwoFactorLoginRequestServerContext TwoFactorLoginRequestServerContext_;
				public TwoFactorLogin TwoFactorLogin_;

				public Event_TwoFactorLoginResponse_1360_29(Session session) : base(session)
				{}

				public override void Dispatch()
				{
					if (session_.logEvents_)
					{
						session_.coreSession_.LogEvent("OnTwoFactorLoginResponse({0})", TwoFactorLogin_.ToString());
					}

					if (session_.server_.listener_ != null)
					{
						// By now the context has moved to ServerProcessor's State_1362_33 field,
						// so it is still reported on disconnect until a verdict is sent.
						try { session_.server_.listener_.OnTwoFactorLoginResponse(session_.server_, session_, TwoFactorLoginRequestServerContext_, TwoFactorLogin_); } catch {}
					}

					TwoFactorLogin_ = default(TwoFactorLogin);
					// Clearing this reference does not affect the copy still held by
					// ServerProcessor.
					TwoFactorLoginRequestServerContext_ = null;
				}
			}

			/// <summary>
			/// Raised when the client sends Logout while logged in.
			/// </summary>
			private class Event_Logout_1390_13 : Event
			{
				public Logout Logout_;

				public Event_Logout_1390_13(Session session) : base(session)
				{}

				public override void Dispatch()
				{
					if (session_.logEvents_)
					{
						session_.coreSession_.LogEvent("OnLogout({0})", Logout_.ToString());
					}

					if (session_.server_.listener_ != null)
					{
						try { session_.server_.listener_.OnLogout(session_.server_, session_, Logout_); } catch {}
					}

					Logout_ = default(Logout);
				}
			}

			/// <summary>
			/// Raised by ServerTwoFactorLoginProcessor for a received ClientResume; the server is
			/// then expected to send a ServerResume.
			/// </summary>
			private class Event_TwoFactorLoginResume_1451_13 : Event
			{
				public TwoFactorLogin TwoFactorLogin_;

				public Event_TwoFactorLoginResume_1451_13(Session session) : base(session)
				{}

				public override void Dispatch()
				{
					if (session_.logEvents_)
					{
						session_.coreSession_.LogEvent("OnTwoFactorLoginResume({0})", TwoFactorLogin_.ToString());
					}

					if (session_.server_.listener_ != null)
					{
						try { session_.server_.listener_.OnTwoFactorLoginResume(session_.server_, session_, TwoFactorLogin_); } catch {}
					}

					TwoFactorLogin_ = default(TwoFactorLogin);
				}
			}

			/// <summary>
			/// The request events below are raised by ServerRequestProcessor's entry state, one
			/// class per request kind, and each calls the listener method of the same name.
			/// </summary>
			private class Event_TradeServerInfoRequest_1664_9 : Event
			{
				public TradeServerInfoRequest TradeServerInfoRequest_;

				public Event_TradeServerInfoRequest_1664_9(Session session) : base(session)
				{}

				public override void Dispatch()
				{
					if (session_.logEvents_)
					{
						session_.coreSession_.LogEvent("OnTradeServerInfoRequest({0})", TradeServerInfoRequest_.ToString());
					}

					if (session_.server_.listener_ != null)
					{
						try { session_.server_.listener_.OnTradeServerInfoRequest(session_.server_, session_, TradeServerInfoRequest_); } catch {}
					}

					TradeServerInfoRequest_ = default(TradeServerInfoRequest);
				}
			}

			private class Event_AccountInfoRequest_1664_9 : Event
			{
				public AccountInfoRequest AccountInfoRequest_;

				public Event_AccountInfoRequest_1664_9(Session session) : base(session)
				{}

				public override void Dispatch()
				{
					if (session_.logEvents_)
					{
						session_.coreSession_.LogEvent("OnAccountInfoRequest({0})", AccountInfoRequest_.ToString());
					}

					if (session_.server_.listener_ != null)
					{
						try { session_.server_.listener_.OnAccountInfoRequest(session_.server_, session_, AccountInfoRequest_); } catch {}
					}

					AccountInfoRequest_ = default(AccountInfoRequest);
				}
			}

			private class Event_TradingSessionStatusRequest_1664_9 : Event
			{
				public TradingSessionStatusRequest TradingSessionStatusRequest_;

				public Event_TradingSessionStatusRequest_1664_9(Session session) : base(session)
				{}

				public override void Dispatch()
				{
					if (session_.logEvents_)
					{
						session_.coreSession_.LogEvent("OnTradingSessionStatusRequest({0})", TradingSessionStatusRequest_.ToString());
					}

					if (session_.server_.listener_ != null)
					{
						try { session_.server_.listener_.OnTradingSessionStatusRequest(session_.server_, session_, TradingSessionStatusRequest_); } catch {}
					}

					TradingSessionStatusRequest_ = default(TradingSessionStatusRequest);
				}
			}

			private class Event_OrderMassStatusRequest_1664_9 : Event
			{
				public OrderMassStatusRequest OrderMassStatusRequest_;

				public Event_OrderMassStatusRequest_1664_9(Session session) : base(session)
				{}

				public override void Dispatch()
				{
					if (session_.logEvents_)
					{
						session_.coreSession_.LogEvent("OnOrderMassStatusRequest({0})", OrderMassStatusRequest_.ToString());
					}

					if (session_.server_.listener_ != null)
					{
						try { session_.server_.listener_.OnOrderMassStatusRequest(session_.server_, session_, OrderMassStatusRequest_); } catch {}
					}

					OrderMassStatusRequest_ = default(OrderMassStatusRequest);
				}
			}

			private class Event_OrderMassStatusCancelRequest_1664_9 : Event
			{
				public OrderMassStatusCancelRequest OrderMassStatusCancelRequest_;

				public Event_OrderMassStatusCancelRequest_1664_9(Session session) : base(session)
				{}

				public override void Dispatch()
				{
					if (session_.logEvents_)
					{
						session_.coreSession_.LogEvent("OnOrderMassStatusCancelRequest({0})", OrderMassStatusCancelRequest_.ToString());
					}

					if (session_.server_.listener_ != null)
					{
						try { session_.server_.listener_.OnOrderMassStatusCancelRequest(session_.server_, session_, OrderMassStatusCancelRequest_); } catch {}
					}

					OrderMassStatusCancelRequest_ = default(OrderMassStatusCancelRequest);
				}
			}

			private class Event_PositionListRequest_1664_9 : Event
			{
				public PositionListRequest PositionListRequest_;

				public Event_PositionListRequest_1664_9(Session session) : base(session)
				{}

				public override void Dispatch()
				{
					if (session_.logEvents_)
					{
						session_.coreSession_.LogEvent("OnPositionListRequest({0})", PositionListRequest_.ToString());
					}

					if (session_.server_.listener_ != null)
					{
						try { session_.server_.listener_.OnPositionListRequest(session_.server_, session_, PositionListRequest_); } catch {}
					}

					PositionListRequest_ = default(PositionListRequest);
				}
			}

			private class Event_SplitListRequest_1664_9 : Event
			{
				public SplitListRequest SplitListRequest_;

				public Event_SplitListRequest_1664_9(Session session) : base(session)
				{}

				public override void Dispatch()
				{
					if (session_.logEvents_)
					{
						session_.coreSession_.LogEvent("OnSplitListRequest({0})", SplitListRequest_.ToString());
					}

					if (session_.server_.listener_ != null)
					{
						try { session_.server_.listener_.OnSplitListRequest(session_.server_, session_, SplitListRequest_); } catch {}
					}

					SplitListRequest_ = default(SplitListRequest);
				}
			}

			private class Event_DividendListRequest_1664_9 : Event
			{
				public DividendListRequest DividendListRequest_;

				public Event_DividendListRequest_1664_9(Session session) : base(session)
				{}

				public override void Dispatch()
				{
					if (session_.logEvents_)
					{
						session_.coreSession_.LogEvent("OnDividendListRequest({0})", DividendListRequest_.ToString());
					}

					if (session_.server_.listener_ != null)
					{
						try { session_.server_.listener_.OnDividendListRequest(session_.server_, session_, DividendListRequest_); } catch {}
					}

					DividendListRequest_ = default(DividendListRequest);
				}
			}

			private class Event_MergerAndAcquisitionListRequest_1664_9 : Event
			{
				public MergerAndAcquisitionListRequest MergerAndAcquisitionListRequest_;

				public Event_MergerAndAcquisitionListRequest_1664_9(Session session) : base(session)
				{}

				public override void Dispatch()
				{
					if (session_.logEvents_)
					{
						session_.coreSession_.LogEvent("OnMergerAndAcquisitionListRequest({0})", MergerAndAcquisitionListRequest_.ToString());
					}

					if (session_.server_.listener_ != null)
					{
						try { session_.server_.listener_.OnMergerAndAcquisitionListRequest(session_.server_, session_, MergerAndAcquisitionListRequest_); } catch {}
					}

					MergerAndAcquisitionListRequest_ = default(MergerAndAcquisitionListRequest);
				}
			}

			private class Event_NewOrderSingle_1664_9 : Event
			{
				public NewOrderSingle NewOrderSingle_;

				public Event_NewOrderSingle_1664_9(Session session) : base(session)
				{}

				public override void Dispatch()
				{
					if (session_.logEvents_)
					{
						session_.coreSession_.LogEvent("OnNewOrderSingle({0})", NewOrderSingle_.ToString());
					}

					if (session_.server_.listener_ != null)
					{
						try { session_.server_.listener_.OnNewOrderSingle(session_.server_, session_, NewOrderSingle_); } catch {}
					}

					NewOrderSingle_ = default(NewOrderSingle);
				}
			}

			private class Event_OrderCancelReplaceRequest_1664_9 : Event
			{
				public OrderCancelReplaceRequest OrderCancelReplaceRequest_;

				public Event_OrderCancelReplaceRequest_1664_9(Session session) : base(session)
				{}

				public override void Dispatch()
				{
					if (session_.logEvents_)
					{
						session_.coreSession_.LogEvent("OnOrderCancelReplaceRequest({0})", OrderCancelReplaceRequest_.ToString());
					}

					if (session_.server_.listener_ != null)
					{
						try { session_.server_.listener_.OnOrderCancelReplaceRequest(session_.server_, session_, OrderCancelReplaceRequest_); } catch {}
					}

					OrderCancelReplaceRequest_ = default(OrderCancelReplaceRequest);
				}
			}

			private class Event_OrderCancelRequest_1664_9 : Event
			{
				public OrderCancelRequest OrderCancelRequest_;

				public Event_OrderCancelRequest_1664_9(Session session) : base(session)
				{}

				public override void Dispatch()
				{
					if (session_.logEvents_)
					{
						session_.coreSession_.LogEvent("OnOrderCancelRequest({0})", OrderCancelRequest_.ToString());
					}

					if (session_.server_.listener_ != null)
					{
						try { session_.server_.listener_.OnOrderCancelRequest(session_.server_, session_, OrderCancelRequest_); } catch {}
					}

					OrderCancelRequest_ = default(OrderCancelRequest);
				}
			}

			/// <summary>
			/// Raised for a ClosePositionRequest with Type ClosePosition.
			/// </summary>
			private class Event_ClosePositionRequest_1664_9 : Event
			{
				public ClosePositionRequest ClosePositionRequest_;

				public Event_ClosePositionRequest_1664_9(Session session) : base(session)
				{}

				public override void Dispatch()
				{
					if (session_.logEvents_)
					{
						session_.coreSession_.LogEvent("OnClosePositionRequest({0})", ClosePositionRequest_.ToString());
					}

					if (session_.server_.listener_ != null)
					{
						try { session_.server_.listener_.OnClosePositionRequest(session_.server_, session_, ClosePositionRequest_); } catch {}
					}

					ClosePositionRequest_ = default(ClosePositionRequest);
				}
			}

			/// <summary>
			/// Same payload type as the previous event, raised for Type CloseBy and sent to a
			/// separate listener method.
			/// </summary>
			private class Event_ClosePositionByRequest_1664_9 : Event
			{
				public ClosePositionRequest ClosePositionRequest_;

				public Event_ClosePositionByRequest_1664_9(Session session) : base(session)
				{}

				public override void Dispatch()
				{
					if (session_.logEvents_)
					{
						session_.coreSession_.LogEvent("OnClosePositionByRequest({0})", ClosePositionRequest_.ToString());
					}

					if (session_.server_.listener_ != null)
					{
						try { session_.server_.listener_.OnClosePositionByRequest(session_.server_, session_, ClosePositionRequest_); } catch {}
					}

					ClosePositionRequest_ = default(ClosePositionRequest);
				}
			}

			private class Event_OpenOcoOrdersRequest_1664_9 : Event
			{
				public OpenOcoOrdersRequest OpenOcoOrdersRequest_;

				public Event_OpenOcoOrdersRequest_1664_9(Session session) : base(session)
				{}

				public override void Dispatch()
				{
					if (session_.logEvents_)
					{
						session_.coreSession_.LogEvent("OnOpenOcoOrdersRequest({0})", OpenOcoOrdersRequest_.ToString());
					}

					if (session_.server_.listener_ != null)
					{
						try { session_.server_.listener_.OnOpenOcoOrdersRequest(session_.server_, session_, OpenOcoOrdersRequest_); } catch {}
					}

					OpenOcoOrdersRequest_ = default(OpenOcoOrdersRequest);
				}
			}

			/// <summary>
			/// Per-session copy of the event-logging switch, taken from the server at construction
			/// and updated by Server.LogEvents.
			/// </summary>
			private bool logEvents_;
			private Server server_;
			/// <summary>
			/// Underlying connection; its Data holds this Session so CoreServerListener can find
			/// it.
			/// </summary>
			private Core.Server.Session coreSession_;
			/// <summary>
			/// Opaque application value exposed through Data; nothing in this class reads it.
			/// </summary>
			private object data_;
			/// <summary>
			/// Guards the processor fields and serialises sends and receive processing for this
			/// session.
			/// </summary>
			private object stateMutex_;

			/// <summary>
			/// Created in OnCoreConnect and set to null in OnCoreDisconnect; null means not
			/// connected.
			/// </summary>
			private ServerProcessor ServerProcessor_;
			private ServerTwoFactorLoginProcessor ServerTwoFactorLoginProcessor_;
			/// <summary>
			/// One ServerRequestProcessor per live id: Request.Id, Response.RequestId or ClOrdId.
			/// Entries are added the first time an id is seen and removed once Completed.
			/// SortedDictionary rejects a null key with ArgumentNullException.
			/// </summary>
			private SortedDictionary<string, ServerRequestProcessor> ServerRequestProcessorDictionary_;
			private ServerUpdateProcessor ServerUpdateProcessor_;

			/// <summary>
			/// Pooled events, one per kind, allocated once per session so receiving does not
			/// allocate a new event each time.
			/// </summary>
			private Event_LoginRequest_1352_13 event_LoginRequest_1352_13_;
			private Event_TwoFactorLoginResponse_1360_29 event_TwoFactorLoginResponse_1360_29_;
			private Event_Logout_1390_13 event_Logout_1390_13_;
			private Event_TwoFactorLoginResume_1451_13 event_TwoFactorLoginResume_1451_13_;
			private Event_TradeServerInfoRequest_1664_9 event_TradeServerInfoRequest_1664_9_;
			private Event_AccountInfoRequest_1664_9 event_AccountInfoRequest_1664_9_;
			private Event_TradingSessionStatusRequest_1664_9 event_TradingSessionStatusRequest_1664_9_;
			private Event_OrderMassStatusRequest_1664_9 event_OrderMassStatusRequest_1664_9_;
			private Event_OrderMassStatusCancelRequest_1664_9 event_OrderMassStatusCancelRequest_1664_9_;
			private Event_PositionListRequest_1664_9 event_PositionListRequest_1664_9_;
			private Event_SplitListRequest_1664_9 event_SplitListRequest_1664_9_;
			private Event_DividendListRequest_1664_9 event_DividendListRequest_1664_9_;
			private Event_MergerAndAcquisitionListRequest_1664_9 event_MergerAndAcquisitionListRequest_1664_9_;
			private Event_NewOrderSingle_1664_9 event_NewOrderSingle_1664_9_;
			private Event_OrderCancelReplaceRequest_1664_9 event_OrderCancelReplaceRequest_1664_9_;
			private Event_OrderCancelRequest_1664_9 event_OrderCancelRequest_1664_9_;
			private Event_ClosePositionRequest_1664_9 event_ClosePositionRequest_1664_9_;
			private Event_ClosePositionByRequest_1664_9 event_ClosePositionByRequest_1664_9_;
			private Event_OpenOcoOrdersRequest_1664_9 event_OpenOcoOrdersRequest_1664_9_;

			/// <summary>
			/// Event raised by the receive in progress, or null; at most one per received message.
			/// </summary>
			private Event event_;

			/// <summary>
			/// Creates only the pooled events. Processors are built later in OnCoreConnect, so a
			/// send before that throws DisconnectedException.
			/// </summary>
			internal Session(Server server, Core.Server.Session coreSession)
			{
				this.server_ = server;
				this.coreSession_ = coreSession;

				this.logEvents_ = server.logEvents_;
				this.data_ = null;
				this.stateMutex_ = new object();

				// Each event keeps a back reference to this session, which it uses to log and to
				// reach the server's listener.
				this.event_LoginRequest_1352_13_ = new Event_LoginRequest_1352_13(this);
				this.event_TwoFactorLoginResponse_1360_29_ = new Event_TwoFactorLoginResponse_1360_29(this);
				this.event_Logout_1390_13_ = new Event_Logout_1390_13(this);
				this.event_TwoFactorLoginResume_1451_13_ = new Event_TwoFactorLoginResume_1451_13(this);
				this.event_TradeServerInfoRequest_1664_9_ = new Event_TradeServerInfoRequest_1664_9(this);
				this.event_AccountInfoRequest_1664_9_ = new Event_AccountInfoRequest_1664_9(this);
				this.event_TradingSessionStatusRequest_1664_9_ = new Event_TradingSessionStatusRequest_1664_9(this);
				this.event_OrderMassStatusRequest_1664_9_ = new Event_OrderMassStatusRequest_1664_9(this);
				this.event_OrderMassStatusCancelRequest_1664_9_ = new Event_OrderMassStatusCancelRequest_1664_9(this);
				this.event_PositionListRequest_1664_9_ = new Event_PositionListRequest_1664_9(this);
				this.event_SplitListRequest_1664_9_ = new Event_SplitListRequest_1664_9(this);
				this.event_DividendListRequest_1664_9_ = new Event_DividendListRequest_1664_9(this);
				this.event_MergerAndAcquisitionListRequest_1664_9_ = new Event_MergerAndAcquisitionListRequest_1664_9(this);
				this.event_NewOrderSingle_1664_9_ = new Event_NewOrderSingle_1664_9(this);
				this.event_OrderCancelReplaceRequest_1664_9_ = new Event_OrderCancelReplaceRequest_1664_9(this);
				this.event_OrderCancelRequest_1664_9_ = new Event_OrderCancelRequest_1664_9(this);
				this.event_ClosePositionRequest_1664_9_ = new Event_ClosePositionRequest_1664_9(this);
				this.event_ClosePositionByRequest_1664_9_ = new Event_ClosePositionByRequest_1664_9(this);
				this.event_OpenOcoOrdersRequest_1664_9_ = new Event_OpenOcoOrdersRequest_1664_9(this);

				this.event_ = null;
			}

			/// <summary>
			/// Id keys the server's sessionDictionary_, while Guid is what ToString and the
			/// exception texts show.
			/// </summary>
			public int Id
			{
				get { return coreSession_.Id; }
			}

			public Guid Guid
			{
				get { return coreSession_.Guid; }
			}

			public bool IsActive
			{
				get { return coreSession_.IsActive; }
			}

			/// <summary>
			/// Application data; never read by the library.
			/// </summary>
			public object Data
			{
				get { return data_; }
				set { data_ = value; }
			}

			/// <summary>
			/// Affects only this session's event log lines; the server's setter overwrites it for
			/// every current session.
			/// </summary>
			public bool LogEvents
			{
				get { return logEvents_; }
				set { logEvents_ = value; }
			}

			/// <summary>
			/// When this is on, state transitions of every processor in this session are logged
			/// through the core session.
			/// </summary>
			public bool LogStates
			{
				get { return coreSession_.LogStates; }
				set { coreSession_.LogStates = value; }
			}

			public bool LogMessages
			{
				get { return coreSession_.LogMessages; }
				set { coreSession_.LogMessages = value; }
			}

			public int ClientMajorVersion
			{
				get { return coreSession_.ClientMajorVersion; }
			}

			public int ClientMinorVersion
			{
				get { return coreSession_.ClientMinorVersion; }
			}

			public Guid ClientGuid
			{
				get { return coreSession_.ClientGuid; }
			}

			public System.Net.IPEndPoint ClientEndPoint
			{
				get { return coreSession_.ClientEndPoint; }
			}

			public int SendDataLevel
			{
				get { return coreSession_.SendDataLevel; }
			}

			public Core.ServerStatistics Statistics
			{
				get { return coreSession_.Statistics; }
			}

			/// <summary>
			/// Logs first, then asks the core session to disconnect under stateMutex_, so the
			/// request cannot land in the middle of a send or a receive on this session.
			/// </summary>
			public void Disconnect(Reason reason)
			{
				if (logEvents_)
				{
					coreSession_.LogEvent("Disconnect({0})", reason);
				}

				lock (stateMutex_)
				{
					coreSession_.Disconnect(reason);
				}
			}

			/// <summary>
			/// Same pattern as Disconnect, under the same lock.
			/// </summary>
			public void Stop()
			{
				if (logEvents_)
				{
					coreSession_.LogEvent("Stop()");
				}

				lock (stateMutex_)
				{
					coreSession_.Stop();
				}
			}

			/// <summary>
			/// Sends a TwoFactorLogin with a context. ServerProcessor_ checks it first and throws
			/// before anything is sent unless that machine is in State_1358_25 and Reason is
			/// ServerRequest. The context is then reset, the message is sent, and
			/// PostprocessSendTwoFactorLoginRequest stores the context.
			/// </summary>
			public void SendTwoFactorLoginRequest(TwoFactorLoginRequestServerContext context, TwoFactorLogin message)
			{
				if (logEvents_)
				{
					coreSession_.LogEvent("SendTwoFactorLoginRequest({0})", message);
				}

				lock (stateMutex_)
				{
					if (ServerProcessor_ == null)
					{
						throw new DisconnectedException($"Session is not connected : {server_.coreServer_.Name}({coreSession_.Id})");
					}

					ServerProcessor_.PreprocessSendTwoFactorLoginRequest(context, message);

					// Resume reasons go through ServerTwoFactorLoginProcessor_ around the core
					// send, the same routing Send uses; every other reason goes straight to the
					// core.
					switch (message.Reason)
					{
						case TwoFactorReason.ClientResume:
						case TwoFactorReason.ServerResume:
						{
							ServerTwoFactorLoginProcessor_.PreprocessSend(message);

							// The context is reset before it is sent out; a null context is
							// skipped by the ?. call.
							context?.Reset();

							coreSession_.Send(message);

							ServerTwoFactorLoginProcessor_.PostprocessSend(message);
						} break;

						default:
						{
							context?.Reset();

							coreSession_.Send(message);
						} break;
					}

					// Runs only if the core send returned, so a failed send leaves this machine's
					// state unchanged.
					ServerProcessor_.PostprocessSendTwoFactorLoginRequest(context, message);
				}
			}

			/// <summary>
			/// Sends a Logout with a context. It is accepted only while ServerProcessor_ is in
			/// State_1360_29, where it ends the two-factor exchange and returns to State_1352_13.
			/// </summary>
			public void SendLogout(LogoutServerContext context, Logout message)
			{
				if (logEvents_)
				{
					coreSession_.LogEvent("SendLogout({0})", message);
				}

				lock (stateMutex_)
				{
					if (ServerProcessor_ == null)
					{
						throw new DisconnectedException($"Session is not connected : {server_.coreServer_.Name}({coreSession_.Id})");
					}

					ServerProcessor_.PreprocessSendLogout(context, message);

					context?.Reset();

					coreSession_.Send(message);

					ServerProcessor_.PostprocessSendLogout(context, message);
				}
			}

			/// <summary>
			/// Sends any message. ServerProcessor_ gates it first. The first matching branch then
			/// routes it to the resume processor, to the request processor for its id, or to the
			/// update processor; that processor gates it again around the core send and advances
			/// its own state. Messages matching no branch are sent after only the session-level
			/// check. A failed check throws UnexpectedMessageException before anything is sent.
			/// </summary>
			public void Send(Message message)
			{
				if (logEvents_)
				{
					coreSession_.LogEvent("Send({0})", message);
				}

				lock (stateMutex_)
				{
					// Null between connections, so sending to a disconnected session fails before
					// any check runs.
					if (ServerProcessor_ == null)
					{
						throw new DisconnectedException($"Session is not connected : {server_.coreServer_.Name}({coreSession_.Guid})");
					}

					ServerProcessor_.PreprocessSend(message);

					bool twoFactorLoginResume = false;

					// Only the two resume reasons are diverted to ServerTwoFactorLoginProcessor_;
					// other TwoFactorLogin messages go on to the later branches.
					if (Is.TwoFactorLogin(message))
					{
						TwoFactorLogin twoFactorLogin = Cast.TwoFactorLogin(message);

						twoFactorLoginResume = twoFactorLogin.Reason == TwoFactorReason.ClientResume || twoFactorLogin.Reason == TwoFactorReason.ServerResume;
					}

					if (twoFactorLoginResume)
					{
						ServerTwoFactorLoginProcessor_.PreprocessSend(message);
						coreSession_.Send(message);
						ServerTwoFactorLoginProcessor_.PostprocessSend(message);
					}
					else if (Is.Request(message))
					{
						Request request = Cast.Request(message);

						string id = request.Id;

						ServerRequestProcessor serverRequestProcessor;

						// Looks up the processor for the request's Id, creating and registering
						// one on first sight. The other request-like branches below repeat this
						// pattern with their own id field.
						if (!ServerRequestProcessorDictionary_.TryGetValue(id, out serverRequestProcessor))
						{
							serverRequestProcessor = new ServerRequestProcessor(this, id);
							ServerRequestProcessorDictionary_.Add(id, serverRequestProcessor);
						}

						serverRequestProcessor.PreprocessSend(message);
						coreSession_.Send(message);
						serverRequestProcessor.PostprocessSend(message);

						// Removal happens only after PostprocessSend has moved the processor to
						// state_0_, so a finished id can be reused by a later request.
						if (serverRequestProcessor.Completed)
						{
							ServerRequestProcessorDictionary_.Remove(id);
						}
					}
					else if (Is.Response(message))
					{
						Response response = Cast.Response(message);

						string id = response.RequestId;

						ServerRequestProcessor serverRequestProcessor;

						if (!ServerRequestProcessorDictionary_.TryGetValue(id, out serverRequestProcessor))
						{
							serverRequestProcessor = new ServerRequestProcessor(this, id);
							ServerRequestProcessorDictionary_.Add(id, serverRequestProcessor);
						}

						serverRequestProcessor.PreprocessSend(message);
						coreSession_.Send(message);
						serverRequestProcessor.PostprocessSend(message);

						if (serverRequestProcessor.Completed)
						{
							ServerRequestProcessorDictionary_.Remove(id);
						}
					}
					else if (Is.NewOrderSingle(message))
					{
						NewOrderSingle newOrderSingle = Cast.NewOrderSingle(message);

						string id = newOrderSingle.ClOrdId;

						ServerRequestProcessor serverRequestProcessor;

						if (!ServerRequestProcessorDictionary_.TryGetValue(id, out serverRequestProcessor))
						{
							serverRequestProcessor = new ServerRequestProcessor(this, id);
							ServerRequestProcessorDictionary_.Add(id, serverRequestProcessor);
						}

						serverRequestProcessor.PreprocessSend(message);
						coreSession_.Send(message);
						serverRequestProcessor.PostprocessSend(message);

						if (serverRequestProcessor.Completed)
						{
							ServerRequestProcessorDictionary_.Remove(id);
						}
					}
					else if (Is.OrderCancelReplaceRequest(message))
					{
						OrderCancelReplaceRequest orderCancelReplaceRequest = Cast.OrderCancelReplaceRequest(message);

						string id = orderCancelReplaceRequest.ClOrdId;

						ServerRequestProcessor serverRequestProcessor;

						if (!ServerRequestProcessorDictionary_.TryGetValue(id, out serverRequestProcessor))
						{
							serverRequestProcessor = new ServerRequestProcessor(this, id);
							ServerRequestProcessorDictionary_.Add(id, serverRequestProcessor);
						}

						serverRequestProcessor.PreprocessSend(message);
						coreSession_.Send(message);
						serverRequestProcessor.PostprocessSend(message);

						if (serverRequestProcessor.Completed)
						{
							ServerRequestProcessorDictionary_.Remove(id);
						}
					}
					else if (Is.OrderCancelRequest(message))
					{
						OrderCancelRequest orderCancelRequest = Cast.OrderCancelRequest(message);

						string id = orderCancelRequest.ClOrdId;

						ServerRequestProcessor serverRequestProcessor;

						if (!ServerRequestProcessorDictionary_.TryGetValue(id, out serverRequestProcessor))
						{
							serverRequestProcessor = new ServerRequestProcessor(this, id);
							ServerRequestProcessorDictionary_.Add(id, serverRequestProcessor);
						}

						serverRequestProcessor.PreprocessSend(message);
						coreSession_.Send(message);
						serverRequestProcessor.PostprocessSend(message);

						if (serverRequestProcessor.Completed)
						{
							ServerRequestProcessorDictionary_.Remove(id);
						}
					}
					else if (Is.ClosePositionRequest(message))
					{
						ClosePositionRequest closePositionRequest = Cast.ClosePositionRequest(message);

						string id = closePositionRequest.ClOrdId;

						ServerRequestProcessor serverRequestProcessor;

						if (!ServerRequestProcessorDictionary_.TryGetValue(id, out serverRequestProcessor))
						{
							serverRequestProcessor = new ServerRequestProcessor(this, id);
							ServerRequestProcessorDictionary_.Add(id, serverRequestProcessor);
						}

						serverRequestProcessor.PreprocessSend(message);
						coreSession_.Send(message);
						serverRequestProcessor.PostprocessSend(message);

						if (serverRequestProcessor.Completed)
						{
							ServerRequestProcessorDictionary_.Remove(id);
						}
					}
					else if (Is.ExecutionReport(message) && Cast.ExecutionReport(message).ClOrdId != null)
					{
						// An ExecutionReport with a ClOrdId belongs to that order's conversation.
						// One without a ClOrdId could not key the dictionary, so it is handled
						// further down as an unsolicited update.
						ExecutionReport executionReport = Cast.ExecutionReport(message);

						string id = executionReport.ClOrdId;

						ServerRequestProcessor serverRequestProcessor;

						if (!ServerRequestProcessorDictionary_.TryGetValue(id, out serverRequestProcessor))
						{
							serverRequestProcessor = new ServerRequestProcessor(this, id);
							ServerRequestProcessorDictionary_.Add(id, serverRequestProcessor);
						}

						serverRequestProcessor.PreprocessSend(message);
						coreSession_.Send(message);
						serverRequestProcessor.PostprocessSend(message);

						if (serverRequestProcessor.Completed)
						{
							ServerRequestProcessorDictionary_.Remove(id);
						}
					}
					else if (Is.AccountInfoUpdate(message))
					{
						// Unsolicited updates share ServerUpdateProcessor_, which checks only the
						// message kind.
						ServerUpdateProcessor_.PreprocessSend(message);
						coreSession_.Send(message);
						ServerUpdateProcessor_.PostprocessSend(message);
					}
					else if (Is.TradingSessionStatusUpdate(message))
					{
						ServerUpdateProcessor_.PreprocessSend(message);
						coreSession_.Send(message);
						ServerUpdateProcessor_.PostprocessSend(message);
					}
					else if (Is.BalanceUpdate(message))
					{
						ServerUpdateProcessor_.PreprocessSend(message);
						coreSession_.Send(message);
						ServerUpdateProcessor_.PostprocessSend(message);
					}
					else if (Is.ExecutionReport(message) && Cast.ExecutionReport(message).ClOrdId == null)
					{
						ServerUpdateProcessor_.PreprocessSend(message);
						coreSession_.Send(message);
						ServerUpdateProcessor_.PostprocessSend(message);
					}
					else if (Is.PositionReport(message))
					{
						ServerUpdateProcessor_.PreprocessSend(message);
						coreSession_.Send(message);
						ServerUpdateProcessor_.PostprocessSend(message);
					}
					else if (Is.Notification(message))
					{
						ServerUpdateProcessor_.PreprocessSend(message);
						coreSession_.Send(message);
						ServerUpdateProcessor_.PostprocessSend(message);
					}
					else
					{
						// Messages of any other kind are sent after only the ServerProcessor_
						// check.
						coreSession_.Send(message);
					}

					// Session-level state advances last, after the routed processor, and only if
					// every earlier step returned.
					ServerProcessor_.PostprocessSend(message);
				}
			}

			/// <summary>
			/// Builds a fresh set of processors for the new connection under stateMutex_, then
			/// notifies the listener outside the lock. Every exception, including one from the
			/// listener, is swallowed.
			/// </summary>
			internal void OnCoreConnect()
			{
				try
				{
					lock (stateMutex_)
					{
						ServerProcessor_ = new ServerProcessor(this);
						ServerTwoFactorLoginProcessor_ = new ServerTwoFactorLoginProcessor(this);
						ServerRequestProcessorDictionary_ = new SortedDictionary<string, ServerRequestProcessor>();
						ServerUpdateProcessor_ = new ServerUpdateProcessor(this);
					}

					if (logEvents_)
					{
						coreSession_.LogEvent("OnConnect()");
					}

					if (server_.listener_ != null)
					{
						try { server_.listener_.OnConnect(server_, this); } catch {}
					}
				}
				catch
				{}
			}

			/// <summary>
			/// Tears the processors down in a fixed order and collects every pending ServerContext
			/// they still hold. It nulls the fields so later sends throw DisconnectedException,
			/// then passes the collected contexts to the listener, and finally calls Complete on
			/// each. Errors are logged rather than thrown.
			/// </summary>
			internal void OnCoreDisconnect(Reason reason)
			{
				try
				{
					// The list lives outside the processors, so the contexts survive after the
					// processor fields are nulled.
					List<ServerContext> contextList = new List<ServerContext>();

					lock (stateMutex_)
					{
						ServerTwoFactorLoginProcessor_.ProcessDisconnect(contextList);
						ServerTwoFactorLoginProcessor_ = null;

						// ServerRequestProcessor states do not override ProcessDisconnect, so
						// these calls add nothing to the list.
						foreach (KeyValuePair<string, ServerRequestProcessor> kvp in ServerRequestProcessorDictionary_)
						{
							kvp.Value.ProcessDisconnect(contextList);
						}

						ServerRequestProcessorDictionary_ = null;

						ServerUpdateProcessor_.ProcessDisconnect(contextList);
						ServerUpdateProcessor_ = null;

						// ServerProcessor_ goes last; only its State_1360_29 and State_1362_33
						// contribute a context.
						ServerProcessor_.ProcessDisconnect(contextList);
						ServerProcessor_ = null;
					}

					if (logEvents_)
					{
						coreSession_.LogEvent("OnDisconnect({0})", reason);
					}

					if (server_.listener_ != null)
					{
						// The listener receives the contexts before they are completed, so it can
						// still inspect them.
						try { server_.listener_.OnDisconnect(server_, this, contextList.ToArray(), reason); } catch {}
					}

					// Each collected context is completed after the listener returns, whether or
					// not the listener threw.
					foreach (ServerContext context in contextList)
					{
						if (context != null)
						{
							context.Complete();
						}
					}
				}
				catch (Exception e)
				{
					coreSession_.LogError(e.Message);
				}
			}

			/// <summary>
			/// Handles one inbound message. Under stateMutex_, ServerProcessor_ checks it first;
			/// then the same routing as Send hands it to the resume, request or update processor.
			/// Either step may raise an event or request a disconnect. After the lock is released,
			/// the raised event is dispatched; if no event was raised, the raw message goes to the
			/// listener's OnReceive. Exceptions are logged, not thrown.
			/// </summary>
			internal void OnCoreReceive(Message message)
			{
				try
				{
					lock (stateMutex_)
					{
						// Runs before routing so that its event, if any, wins. A session-level
						// violation also requests a disconnect even when a routed processor would
						// accept the message.
						ServerProcessor_.ProcessReceive(message);

						bool twoFactorLoginResume = false;

						if (Is.TwoFactorLogin(message))
						{
							TwoFactorLogin twoFactorLogin = Cast.TwoFactorLogin(message);

							twoFactorLoginResume = twoFactorLogin.Reason == TwoFactorReason.ClientResume || twoFactorLogin.Reason == TwoFactorReason.ServerResume;
						}

						if (twoFactorLoginResume)
						{
							ServerTwoFactorLoginProcessor_.ProcessReceive(message);
						}
						else if (Is.Request(message))
						{
							Request request = Cast.Request(message);

							string id = request.Id;

							ServerRequestProcessor serverRequestProcessor;

							// Same lazy creation as in Send. An inbound request with a new id
							// starts in State_1664_9, where the request kind picks its event and
							// its reply state.
							if (!ServerRequestProcessorDictionary_.TryGetValue(id, out serverRequestProcessor))
							{
								serverRequestProcessor = new ServerRequestProcessor(this, id);
								ServerRequestProcessorDictionary_.Add(id, serverRequestProcessor);
							}

							serverRequestProcessor.ProcessReceive(message);

							if (serverRequestProcessor.Completed)
							{
								ServerRequestProcessorDictionary_.Remove(id);
							}
						}
						else if (Is.Response(message))
						{
							Response response = Cast.Response(message);

							string id = response.RequestId;

							ServerRequestProcessor serverRequestProcessor;

							if (!ServerRequestProcessorDictionary_.TryGetValue(id, out serverRequestProcessor))
							{
								serverRequestProcessor = new ServerRequestProcessor(this, id);
								ServerRequestProcessorDictionary_.Add(id, serverRequestProcessor);
							}

							serverRequestProcessor.ProcessReceive(message);

							if (serverRequestProcessor.Completed)
							{
								ServerRequestProcessorDictionary_.Remove(id);
							}
						}
						else if (Is.NewOrderSingle(message))
						{
							NewOrderSingle newOrderSingle = Cast.NewOrderSingle(message);

							string id = newOrderSingle.ClOrdId;

							ServerRequestProcessor serverRequestProcessor;

							if (!ServerRequestProcessorDictionary_.TryGetValue(id, out serverRequestProcessor))
							{
								serverRequestProcessor = new ServerRequestProcessor(this, id);
								ServerRequestProcessorDictionary_.Add(id, serverRequestProcessor);
							}

							serverRequestProcessor.ProcessReceive(message);

							if (serverRequestProcessor.Completed)
							{
								ServerRequestProcessorDictionary_.Remove(id);
							}
						}
						else if (Is.OrderCancelReplaceRequest(message))
						{
							OrderCancelReplaceRequest orderCancelReplaceRequest = Cast.OrderCancelReplaceRequest(message);

							string id = orderCancelReplaceRequest.ClOrdId;

							ServerRequestProcessor serverRequestProcessor;

							if (!ServerRequestProcessorDictionary_.TryGetValue(id, out serverRequestProcessor))
							{
								serverRequestProcessor = new ServerRequestProcessor(this, id);
								ServerRequestProcessorDictionary_.Add(id, serverRequestProcessor);
							}

							serverRequestProcessor.ProcessReceive(message);

							if (serverRequestProcessor.Completed)
							{
								ServerRequestProcessorDictionary_.Remove(id);
							}
						}
						else if (Is.OrderCancelRequest(message))
						{
							OrderCancelRequest orderCancelRequest = Cast.OrderCancelRequest(message);

							string id = orderCancelRequest.ClOrdId;

							ServerRequestProcessor serverRequestProcessor;

							if (!ServerRequestProcessorDictionary_.TryGetValue(id, out serverRequestProcessor))
							{
								serverRequestProcessor = new ServerRequestProcessor(this, id);
								ServerRequestProcessorDictionary_.Add(id, serverRequestProcessor);
							}

							serverRequestProcessor.ProcessReceive(message);

							if (serverRequestProcessor.Completed)
							{
								ServerRequestProcessorDictionary_.Remove(id);
							}
						}
						else if (Is.ClosePositionRequest(message))
						{
							ClosePositionRequest closePositionRequest = Cast.ClosePositionRequest(message);

							string id = closePositionRequest.ClOrdId;

							ServerRequestProcessor serverRequestProcessor;

							if (!ServerRequestProcessorDictionary_.TryGetValue(id, out serverRequestProcessor))
							{
								serverRequestProcessor = new ServerRequestProcessor(this, id);
								ServerRequestProcessorDictionary_.Add(id, serverRequestProcessor);
							}

							serverRequestProcessor.ProcessReceive(message);

							if (serverRequestProcessor.Completed)
							{
								ServerRequestProcessorDictionary_.Remove(id);
							}
						}
						else if (Is.ExecutionReport(message) && Cast.ExecutionReport(message).ClOrdId != null)
						{
							ExecutionReport executionReport = Cast.ExecutionReport(message);

							string id = executionReport.ClOrdId;

							ServerRequestProcessor serverRequestProcessor;

							if (!ServerRequestProcessorDictionary_.TryGetValue(id, out serverRequestProcessor))
							{
								serverRequestProcessor = new ServerRequestProcessor(this, id);
								ServerRequestProcessorDictionary_.Add(id, serverRequestProcessor);
							}

							serverRequestProcessor.ProcessReceive(message);

							if (serverRequestProcessor.Completed)
							{
								ServerRequestProcessorDictionary_.Remove(id);
							}
						}
						else if (Is.AccountInfoUpdate(message))
						{
							// Update kinds received from the client reach ServerUpdateProcessor_,
							// whose state accepts none on receive, so the session is disconnected.
							ServerUpdateProcessor_.ProcessReceive(message);
						}
						else if (Is.TradingSessionStatusUpdate(message))
						{
							ServerUpdateProcessor_.ProcessReceive(message);
						}
						else if (Is.BalanceUpdate(message))
						{
							ServerUpdateProcessor_.ProcessReceive(message);
						}
						else if (Is.ExecutionReport(message) && Cast.ExecutionReport(message).ClOrdId == null)
						{
							ServerUpdateProcessor_.ProcessReceive(message);
						}
						else if (Is.PositionReport(message))
						{
							ServerUpdateProcessor_.ProcessReceive(message);
						}
						else if (Is.Notification(message))
						{
							ServerUpdateProcessor_.ProcessReceive(message);
						}
					}

					// event_ is read and cleared outside the lock, so the listener runs without
					// stateMutex_ held and other threads' sends on this session are not blocked
					// during the callback.
					if (event_ != null)
					{
						event_.Dispatch();
						event_ = null;
					}
					else
					{
						// A message that raised no event still reaches the listener through
						// OnReceive, including one that caused a disconnect request.
						if (logEvents_)
						{
							coreSession_.LogEvent("OnReceive({0})", message);
						}

						if (server_.listener_ != null)
						{
							try { server_.listener_.OnReceive(server_, this, message); } catch {}
						}
					}
				}
				catch (Exception e)
				{
					coreSession_.LogError(e.Message);
				}
			}

			/// <summary>
			/// Passes the size reported by the core for a finished send on to the listener;
			/// listener errors are discarded.
			/// </summary>
			internal void OnCoreSend(int size)
			{
				try
				{
					if (server_.listener_ != null)
					{
						try { server_.listener_.OnSend(server_, this, size); } catch {}
					}
				}
				catch (Exception e)
				{
					coreSession_.LogError(e.Message);
				}
			}

			/// <summary>
			/// Server name plus the core Guid. It forms the prefix of every processor's ToString,
			/// and so of every unexpected-message text.
			/// </summary>
			public override string ToString()
			{
				return String.Format("{0}({1})", server_.Name, coreSession_.Guid);
			}
		}

		/// <summary>
		/// Adapter registered as the Core.Server listener; it maps each core session to its
		/// Server.Session through coreSession.Data.
		/// </summary>
		private class CoreServerListener : Core.ServerListener
		{
			private Server server_;

			public CoreServerListener(Server server)
			{
				this.server_ = server;
			}

			public override void OnConnect(Core.Server coreServer, Core.Server.Session coreSession)
			{
				// The Session is registered in the dictionary and attached to Data before
				// OnCoreConnect builds its processors.
				Server.Session session = new Server.Session(server_, coreSession);

				lock (server_.stateMutex_)
				{
					server_.sessionDictionary_.Add(session.Id, session);
				}

				// Until this assignment, OnReceive and OnSend find null Data and ignore the call.
				coreSession.Data = session;

				session.OnCoreConnect();
			}

			/// <summary>
			/// OnCoreDisconnect runs before Data is cleared and the entry removed, so while the
			/// listener's OnDisconnect runs the session is still registered with the server.
			/// </summary>
			public override void OnDisconnect(Core.Server coreServer, Core.Server.Session coreSession, Reason reason)
			{
				Server.Session session = (Server.Session)coreSession.Data;

				session.OnCoreDisconnect(reason);

				// With Data cleared, any later OnReceive or OnSend for this core session does
				// nothing.
				coreSession.Data = null;

				lock (server_.stateMutex_)
				{
					server_.sessionDictionary_.Remove(session.Id);
				}
			}

			public override void OnReceive(Core.Server coreServer, Core.Server.Session coreSession, Core.Message message)
			{
				Server.Session session = (Server.Session)coreSession.Data;

				if (session != null)
				{
					session.OnCoreReceive(message);
				}
			}

			public override void OnSend(Core.Server coreServer, Core.Server.Session coreSession, int size)
			{
				Server.Session session = (Server.Session)coreSession.Data;

				if (session != null)
				{
					session.OnCoreSend(size);
				}
			}
		}

		/// <summary>
		/// Default copied into each new Session; the LogEvents setter also pushes it to current
		/// sessions.
		/// </summary>
		private bool logEvents_;
		private Core.Server coreServer_;
		private CoreServerListener coreServerListener_;
		/// <summary>
		/// Application callbacks; can be changed only while the server is not started.
		/// </summary>
		private ServerListener listener_;
		/// <summary>
		/// Guards listener_, started_ and sessionDictionary_.
		/// </summary>
		private object stateMutex_;
		private bool started_;
		/// <summary>
		/// Sessions keyed by Session.Id; added in CoreServerListener.OnConnect and removed in
		/// OnDisconnect.
		/// </summary>
		private Dictionary<int, Session> sessionDictionary_;

		/// <summary>
		/// Copies each option into a new Core.ServerOptions built with the listening port, then
		/// creates the core server.
		/// </summary>
		public Server(string name, Core.ServerOptions options)
		{
			this.logEvents_ = options.Log.Events;

			Core.ServerOptions coreOptions = new Core.ServerOptions(options.ListeningPort);
			coreOptions.ConnectionType = options.ConnectionType;
			coreOptions.Certificate = options.Certificate;
			coreOptions.SessionThreadCount = options.SessionThreadCount;
			coreOptions.HeartbeatInterval = options.HeartbeatInterval;
			coreOptions.SendBufferSize = options.SendBufferSize;
			coreOptions.OptimizationType = options.OptimizationType;
			coreOptions.Log.Directory = options.Log.Directory;
			// Event logging is done by this layer through logEvents_, so core-level event logging
			// stays off.
			coreOptions.Log.Events = false;
			coreOptions.Log.States = options.Log.States;
			coreOptions.Log.Messages = options.Log.Messages;

			// The core server is created for Info.OrderEntry and given the adapter as its
			// listener.
			this.coreServer_ = new Core.Server(name, Info.OrderEntry, coreOptions);
			this.coreServerListener_ = new CoreServerListener(this);
			this.coreServer_.Listener = coreServerListener_;
			this.stateMutex_ = new object();
			this.started_ = false;
			this.sessionDictionary_ = new Dictionary<int, Session>();
		}

		/// <summary>
		/// Disposes only the core server.
		/// </summary>
		public void Dispose()
		{
			coreServer_.Dispose();
		}

		public string Name
		{
			get { return coreServer_.Name; }
		}

		public bool IsActive
		{
			get { return coreServer_.IsActive; }
		}

		/// <summary>
		/// Both accessors lock, so the listener reference is read in step with Start. The setter
		/// throws while started_ is true, so the listener must be set before Start or after Stop.
		/// </summary>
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
					if (started_)
					{
						throw new Exception($"Server is started : {this.coreServer_.Name}");
					}

					listener_ = value;
				}
			}
		}

		/// <summary>
		/// The new value is stored for future sessions and pushed to every current session under
		/// the server lock.
		/// </summary>
		public bool LogEvents
		{
			get { return this.logEvents_; }

			set
			{
				this.logEvents_ = value;

				lock (stateMutex_)
				{
					foreach (KeyValuePair<int, Session> kvp in sessionDictionary_)
					{
						kvp.Value.LogEvents = value;
					}
				}
			}
		}

		/// <summary>
		/// Forwarded to the core server; sessions read state logging from their own core session.
		/// </summary>
		public bool LogStatets
		{
			get { return coreServer_.LogStates; }
			set { coreServer_.LogStates = value; }
		}

		public bool LogMessages
		{
			get { return coreServer_.LogMessages; }
			set { coreServer_.LogMessages = value; }
		}

		/// <summary>
		/// started_ becomes true only after coreServer_.Start returns, so a failed start leaves the
		/// server marked as not started.
		/// </summary>
		public void Start()
		{
			if (logEvents_)
			{
				coreServer_.LogEvent("Start()");
			}

			lock (stateMutex_)
			{
				coreServer_.Start();
				started_ = true;
			}
		}

		/// <summary>
		/// Stops each session and then the core server. A second call does nothing, because
		/// started_ is already false.
		/// </summary>
		public void Stop()
		{
			if (logEvents_)
			{
				coreServer_.LogEvent("Stop()");
			}

			lock (stateMutex_)
			{
				if (started_)
				{
					started_ = false;

					foreach (KeyValuePair<int, Session> kvp in sessionDictionary_)
					{
						kvp.Value.Stop();
					}

					coreServer_.Stop();
				}
			}
		}

		public int SessionCount
		{
			get { return coreServer_.SessionCount; }
		}

		public Core.ServerStatistics Statistics
		{
			get { return coreServer_.Statistics; }
		}

		/// <summary>
		/// Broadcast: requires a started server and calls the session method for every registered
		/// session while holding the server lock. An exception from one session is logged and the
		/// loop goes on, so a session in the wrong state or already disconnected does not stop the
		/// rest.
		/// </summary>
		public void SendTwoFactorLoginRequest(TwoFactorLoginRequestServerContext context, TwoFactorLogin message)
		{
			if (logEvents_)
			{
				coreServer_.LogEvent("SendTwoFactorLoginRequest({0})", message);
			}

			lock (stateMutex_)
			{
				if (!started_)
				{
					throw new Exception($"Server is not started : {this.coreServer_.Name}");
				}

				foreach (KeyValuePair<int, Session> kvp in sessionDictionary_)
				{
					try
					{
						kvp.Value.SendTwoFactorLoginRequest(context, message);
					}
					catch (Exception e)
					{
						coreServer_.LogError(e.Message);
					}
				}
			}
		}

		/// <summary>
		/// Same broadcast pattern for SendLogout; only sessions whose ServerProcessor_ is in
		/// State_1360_29 accept it, and every other session's exception is logged.
		/// </summary>
		public void SendLogout(LogoutServerContext context, Logout message)
		{
			if (logEvents_)
			{
				coreServer_.LogEvent("SendLogout({0})", message);
			}

			lock (stateMutex_)
			{
				if (!started_)
				{
					throw new Exception($"Server is not started : {this.coreServer_.Name}");
				}

				foreach (KeyValuePair<int, Session> kvp in sessionDictionary_)
				{
					try
					{
						kvp.Value.SendLogout(context, message);
					}
					catch (Exception e)
					{
						coreServer_.LogError(e.Message);
					}
				}
			}
		}

		/// <summary>
		/// Same broadcast pattern for Send; each session applies its own state checks and routing
		/// to the same message object.
		/// </summary>
		public void Send(Message message)
		{
			if (logEvents_)
			{
				coreServer_.LogEvent("Send({0})", message);
			}

			lock (stateMutex_)
			{
				if (!started_)
				{
					throw new Exception($"Server is not started : {this.coreServer_.Name}");
				}

				foreach (KeyValuePair<int, Session> kvp in sessionDictionary_)
				{
					try
					{
						kvp.Value.Send(message);
					}
					catch (Exception e)
					{
						coreServer_.LogError(e.Message);
					}
				}
			}
		}

		/// <summary>
		/// Unlike the send broadcasts, exceptions from a session are not caught here, so the first
		/// one ends the loop and propagates to the caller.
		/// </summary>
		public void Disconnect(Reason reason)
		{
			if (logEvents_)
			{
				coreServer_.LogEvent("Disconnect({0})", reason);
			}

			lock (stateMutex_)
			{
				if (!started_)
				{
					throw new Exception($"Server is not started : {this.coreServer_.Name}");
				}

				foreach (KeyValuePair<int, Session> kvp in sessionDictionary_)
				{
					kvp.Value.Disconnect(reason);
				}
			}
		}

		/// <summary>
		/// The log helpers forward to the core server's logger.
		/// </summary>
		public void LogError(string format, params object[] args)
		{
			coreServer_.LogError(format, args);
		}

		public void LogWarning(string format, params object[] args)
		{
			coreServer_.LogWarning(format, args);
		}

		public void LogInfo(string format, params object[] args)
		{
			coreServer_.LogWarning(format, args);
		}

		public void LogEvent(string format, params object[] args)
		{
			coreServer_.LogEvent(format, args);
		}

		public void LogState(string format, params object[] args)
		{
			coreServer_.LogState(format, args);
		}

		/// <summary>
		/// Delegates to Core.Server.Join.
		/// </summary>
		public void Join()
		{
			coreServer_.Join();
		}
	}
}
