/*
 * Runs the client-side state machines for a session's two-factor resume exchange and for its
 * requests, using one state object per step. Each processor holds a current state and forwards
 * every send, receive and disconnect call to it, passing itself so the state can read that
 * processor's fields and call NextState. State objects are static and shared by all processors, so
 * any per-request data lives in processor fields named after the state that uses it. Sends come in
 * pairs: Preprocess runs first and throws UnexpectedMessageException when the current state does
 * not allow the message, and Postprocess runs afterwards and makes the transition. An unexpected
 * received message disconnects the core session instead, and on disconnect a state adds any client
 * context it still holds to the caller's list.
 */
using System.Collections.Generic;
using SelveRel.Net.Core;

namespace SelveRel.Net.OrderEntry
{
	public partial class ClientSession
	{
		#region ClientTwoFactorLoginProcessor

		private partial class ClientTwoFactorLoginProcessor
		{
			#region States

			/// <summary>
			/// Base state for the two-factor processor. By default every send preprocess throws,
			/// every receive disconnects, and postprocess and disconnect hooks do nothing, so a
			/// subclass allows a step only by overriding the hook for it.
			/// </summary>
			private class State
			{
				/// <summary>
				/// Used in exception and disconnect text and in state logging; it is internal so
				/// NextState can log it without calling ToString.
				/// </summary>
				internal readonly string name_;

				public State(string name)
				{
					name_ = name;
				}

				/// <summary>
				/// Rejects a resume send in a state that does not expect one. The message joins the
				/// processor description, this state's name and the message type name in the form
				/// "&lt;processor&gt; : &lt;state&gt; : &lt;message name&gt;".
				/// </summary>
				public virtual void PreprocessSendTwoFactorLoginResume(TwoFactorLoginResumeClientContext context, TwoFactorLogin message, ClientTwoFactorLoginProcessor processor)
                {
                    throw new UnexpectedMessageException(string.Format("{0} : {1} : {2}", processor, name_, message.Info.Name));
                }

				/// <summary>
				/// Does nothing by default. Preprocess has already thrown for anything illegal, so
				/// a state that does not override this keeps the processor where it is.
				/// </summary>
				public virtual void PostprocessSendTwoFactorLoginResume(TwoFactorLoginResumeClientContext context, TwoFactorLogin message, ClientTwoFactorLoginProcessor processor)
                {
				}

				/// <summary>
				/// Generic send path; it rejects with the same three-part text as the typed resume
				/// hook.
				/// </summary>
				public virtual void PreprocessSend(Message message, ClientTwoFactorLoginProcessor processor)
                {
                    throw new UnexpectedMessageException(string.Format("{0} : {1} : {2}", processor, name_, message.Info.Name));
                }

				public virtual void PostprocessSend(Message message, ClientTwoFactorLoginProcessor processor)
                {
				}

				/// <summary>
				/// Unlike sends, an unexpected inbound message does not throw to the caller. It
				/// disconnects the core session with an UnexpectedMessage reason that carries the
				/// same three-part text.
				/// </summary>
				public virtual void ProcessReceive(Message message, ClientTwoFactorLoginProcessor processor)
                {
                    processor.session_.coreSession_.Disconnect(Reason.UnexpectedMessage(string.Format("{0} : {1} : {2}", processor, name_, message.Info.Name)));
                }

				/// <summary>
				/// A state that holds no pending context adds nothing to the list.
				/// </summary>
				public virtual void ProcessDisconnect(List<ClientContext> contextList, ClientTwoFactorLoginProcessor processor)
                {
				}

				public override string ToString()
                {
                    return name_;
                }
			}

			#endregion

			#region State_0

			/// <summary>
			/// Terminal state. It uses the plain base State, so any send throws and any receive
			/// disconnects; Completed is true only while state_ is this exact instance.
			/// </summary>
			private static State state_0_ = new State("State_0");

			#endregion

            #region State_999_13

            /// <summary>
            /// State of the two-factor processor in which the client may send a resume.
            /// </summary>
            private class State_999_13 : State
            {
                public State_999_13() : base("State_999_13")
                {
                }

                /// <summary>
                /// The empty branch is the accept path: only a TwoFactorLogin with reason
                /// ClientResume passes, and any other reason falls to the base, which throws.
                /// </summary>
                public override void PreprocessSendTwoFactorLoginResume(TwoFactorLoginResumeClientContext context, TwoFactorLogin message, ClientTwoFactorLoginProcessor processor)
                {
                    if (message.Reason == TwoFactorReason.ClientResume)
                    {
                    }
                    else
                    {
                        base.PreprocessSendTwoFactorLoginResume(context, message, processor);
                    }
                }

                /// <summary>
                /// The context is stored before the transition so that State_1001_17 can attach it
                /// to the session event when the server answers, and can return it on disconnect.
                /// No reason check is needed here because Preprocess already rejected every other
                /// reason.
                /// </summary>
                public override void PostprocessSendTwoFactorLoginResume(TwoFactorLoginResumeClientContext context, TwoFactorLogin message, ClientTwoFactorLoginProcessor processor)
                {
                    processor.state_1001_17_TwoFactorLoginResumeClientContext_ = context;
                    processor.NextState(state_1001_17_);
                }

				/// <summary>
				/// Applies the same rule on the generic path: a TwoFactorLogin with ClientResume is
				/// accepted, and a TwoFactorLogin with another reason or any other message type
				/// throws.
				/// </summary>
				public override void PreprocessSend(Message message, ClientTwoFactorLoginProcessor processor)
                {
					if (Is.TwoFactorLogin(message))
					{
						if (Cast.TwoFactorLogin(message).Reason == TwoFactorReason.ClientResume)
						{
						}
						else
						{
							base.PreprocessSend(message, processor);
						}
					}
					else
					{
						base.PreprocessSend(message, processor);
					}
				}

				/// <summary>
				/// Advances only for a ClientResume TwoFactorLogin; nothing else can reach here
				/// after PreprocessSend. Unlike the typed path, no context is stored, so the
				/// context field keeps its current value, which is null after the previous
				/// ServerResume cleared it.
				/// </summary>
				public override void PostprocessSend(Message message, ClientTwoFactorLoginProcessor processor)
                {
					if (Is.TwoFactorLogin(message))
					{
						if (Cast.TwoFactorLogin(message).Reason == TwoFactorReason.ClientResume)
						{
							processor.NextState(state_1001_17_);
						}
					}
				}
            }

            private static State_999_13 state_999_13_ = new State_999_13();

            #endregion

            #region State_1001_17

            /// <summary>
            /// Waits for the server's reply to a client resume. No send hooks are overridden, so
            /// every send here throws until the reply arrives.
            /// </summary>
            private class State_1001_17 : State
            {
                public State_1001_17() : base("State_1001_17")
                {
                }

                /// <summary>
                /// Accepts only a TwoFactorLogin whose reason is ServerResume. Any other message
                /// type, or a TwoFactorLogin with a different reason, goes to the base and
                /// disconnects the session.
                /// </summary>
                public override void ProcessReceive(Message message, ClientTwoFactorLoginProcessor processor)
                {
                    if (Is.TwoFactorLogin(message))
                    {
                        TwoFactorLogin message2 = Cast.TwoFactorLogin(message);

                        if (message2.Reason == TwoFactorReason.ServerResume)
                        {
                            // The session's event_ is a single slot that is filled only when it is
                            // empty, so an event that is already pending is not overwritten. The
                            // preallocated event object is reused, and its two fields are
                            // overwritten each time. The transition below happens whether or not
                            // the event was set.
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_TwoFactorLoginResume_1001_17_.TwoFactorLoginResumeClientContext_ = processor.state_1001_17_TwoFactorLoginResumeClientContext_;
                                processor.session_.event_TwoFactorLoginResume_1001_17_.TwoFactorLogin_ = message2;
                                processor.session_.event_ = processor.session_.event_TwoFactorLoginResume_1001_17_;
                            }

                            // The context is cleared before returning to State_999_13, so a later
                            // disconnect does not report a context whose reply has already
                            // arrived.
                            processor.state_1001_17_TwoFactorLoginResumeClientContext_ = null;
                            processor.NextState(state_999_13_);
                        }
                        else
                        {
                            base.ProcessReceive(message, processor);
                        }
                    }
                    else
                    {
                        base.ProcessReceive(message, processor);
                    }
                }

                /// <summary>
                /// On disconnect during the wait, the unanswered resume context, if one was stored,
                /// goes into the caller's list. The state itself is not changed here.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientTwoFactorLoginProcessor processor)
                {
                    if (processor.state_1001_17_TwoFactorLoginResumeClientContext_ != null)
                    {
                        contextList.Add(processor.state_1001_17_TwoFactorLoginResumeClientContext_);
                    }
                }
            }

            private static State_1001_17 state_1001_17_ = new State_1001_17();

            #endregion

			/// <summary>
			/// Every transition goes through here. The new state's name is logged only when the
			/// core session's LogStates flag is on.
			/// </summary>
			private void NextState(State state)
			{
                state_ = state;

                if (session_.coreSession_.LogStates)
                {
                    session_.coreSession_.LogState(state_.name_);
                }
            }

			/// <summary>
			/// Completion is simply a move to state_0_. From then on, sends throw and receives
			/// disconnect.
			/// </summary>
			private void Complete()
			{
				NextState(state_0_);
			}

			public bool Completed => state_ == state_0_;

			public override string ToString()
            {
                return string.Format("{0} : ClientTwoFactorLogin()", session_);
            }

            /// <summary>
            /// Each public entry point delegates to the current state and passes this. Callers must
            /// run Preprocess before sending and Postprocess after, because only Preprocess checks
            /// legality while Postprocess makes the transition.
            /// </summary>
            public void PreprocessSendTwoFactorLoginResume(TwoFactorLoginResumeClientContext context, TwoFactorLogin message)
            {
                state_.PreprocessSendTwoFactorLoginResume(context, message, this);
            }

            public void PostprocessSendTwoFactorLoginResume(TwoFactorLoginResumeClientContext context, TwoFactorLogin message)
            {
                state_.PostprocessSendTwoFactorLoginResume(context, message, this);
            }

            public void PreprocessSend(Message message)
            {
                state_.PreprocessSend(message, this);
            }

            public void PostprocessSend(Message message)
            {
                state_.PostprocessSend(message, this);
            }

            /// <summary>
            /// Receive and disconnect have no pre/post split; the state decides on its own whether
            /// to transition, raise an event or disconnect.
            /// </summary>
            public void ProcessReceive(Message message)
            {
                state_.ProcessReceive(message, this);
            }

            /// <summary>
            /// The caller owns contextList; the current state appends to it rather than replacing
            /// it.
            /// </summary>
            public void ProcessDisconnect(List<ClientContext> contextList)
            {
                state_.ProcessDisconnect(contextList, this);
            }
		}

		#endregion

		#region ClientRequestProcessor

		private partial class ClientRequestProcessor
		{
			#region States

			private partial class State
			{
				/// <summary>
				/// State name for error text and logging, read directly by NextState and by the
				/// constructor.
				/// </summary>
				internal readonly string name_;

				public State(string name)
				{
					name_ = name;
				}

                /// <summary>
                /// Every request type has the same default pair: a Preprocess that throws with the
                /// "&lt;processor&gt; : &lt;state&gt; : &lt;message name&gt;" text, and a
                /// Postprocess that does nothing. A state allows a request by overriding its
                /// Preprocess and moves on in the matching Postprocess.
                /// </summary>
                public virtual void PreprocessSendTradeServerInfoRequest(TradeServerInfoRequestClientContext context, TradeServerInfoRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException(string.Format("{0} : {1} : {2}", processor, name_, message.Info.Name));
                }

				public virtual void PostprocessSendTradeServerInfoRequest(TradeServerInfoRequestClientContext context, TradeServerInfoRequest message, ClientRequestProcessor processor)
                {
				}

				public virtual void PreprocessSendAccountInfoRequest(AccountInfoRequestClientContext context, AccountInfoRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException(string.Format("{0} : {1} : {2}", processor, name_, message.Info.Name));
                }

				public virtual void PostprocessSendAccountInfoRequest(AccountInfoRequestClientContext context, AccountInfoRequest message, ClientRequestProcessor processor)
                {
				}

				public virtual void PreprocessSendTradingSessionStatusRequest(TradingSessionStatusRequestClientContext context, TradingSessionStatusRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException(string.Format("{0} : {1} : {2}", processor, name_, message.Info.Name));
                }

				public virtual void PostprocessSendTradingSessionStatusRequest(TradingSessionStatusRequestClientContext context, TradingSessionStatusRequest message, ClientRequestProcessor processor)
                {
				}

				public virtual void PreprocessSendOrderMassStatusRequest(OrderMassStatusRequestClientContext context, OrderMassStatusRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException(string.Format("{0} : {1} : {2}", processor, name_, message.Info.Name));
                }

				public virtual void PostprocessSendOrderMassStatusRequest(OrderMassStatusRequestClientContext context, OrderMassStatusRequest message, ClientRequestProcessor processor)
                {
				}

				public virtual void PreprocessSendOrderMassStatusCancelRequest(OrderMassStatusCancelRequestClientContext context, OrderMassStatusCancelRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException(string.Format("{0} : {1} : {2}", processor, name_, message.Info.Name));
                }

				public virtual void PostprocessSendOrderMassStatusCancelRequest(OrderMassStatusCancelRequestClientContext context, OrderMassStatusCancelRequest message, ClientRequestProcessor processor)
                {
				}

				public virtual void PreprocessSendPositionListRequest(PositionListRequestClientContext context, PositionListRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException(string.Format("{0} : {1} : {2}", processor, name_, message.Info.Name));
                }

				public virtual void PostprocessSendPositionListRequest(PositionListRequestClientContext context, PositionListRequest message, ClientRequestProcessor processor)
                {
				}

				public virtual void PreprocessSendSplitListRequest(SplitListRequestClientContext context, SplitListRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException(string.Format("{0} : {1} : {2}", processor, name_, message.Info.Name));
                }

				public virtual void PostprocessSendSplitListRequest(SplitListRequestClientContext context, SplitListRequest message, ClientRequestProcessor processor)
                {
				}

				public virtual void PreprocessSendDividendListRequest(DividendListRequestClientContext context, DividendListRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException(string.Format("{0} : {1} : {2}", processor, name_, message.Info.Name));
                }

				public virtual void PostprocessSendDividendListRequest(DividendListRequestClientContext context, DividendListRequest message, ClientRequestProcessor processor)
                {
				}

				public virtual void PreprocessSendMergerAndAcquisitionListRequest(MergerAndAcquisitionListRequestClientContext context, MergerAndAcquisitionListRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException(string.Format("{0} : {1} : {2}", processor, name_, message.Info.Name));
                }

				public virtual void PostprocessSendMergerAndAcquisitionListRequest(MergerAndAcquisitionListRequestClientContext context, MergerAndAcquisitionListRequest message, ClientRequestProcessor processor)
                {
				}
			}

			#endregion

			#region State_0

			/// <summary>
			/// Terminal state for the request processor; Completed compares against this instance.
			/// </summary>
			private static State state_0_ = new State("State_0");

			#endregion

			#region State_1220_9

			/// <summary>
			/// State the constructor starts in, so a new processor is not Completed.
			/// </summary>
			private static State_1220_9 state_1220_9_ = new State_1220_9();

			#endregion

			#region State_1222_13

			/// <summary>
			/// State objects are static and shared, so each processor keeps the context a state
			/// needs in its own field, named after that state.
			/// </summary>
			private TradeServerInfoRequestClientContext state_1222_13_TradeServerInfoRequestClientContext_;

			private static State_1222_13 state_1222_13_ = new State_1222_13();

			#endregion

			#region State_1229_13

			private AccountInfoRequestClientContext state_1229_13_AccountInfoRequestClientContext_;

			private static State_1229_13 state_1229_13_ = new State_1229_13();

			#endregion

			#region State_1236_13

			private TradingSessionStatusRequestClientContext state_1236_13_TradingSessionStatusRequestClientContext_;

			private static State_1236_13 state_1236_13_ = new State_1236_13();

			#endregion

			#region State_1243_13

			private OrderMassStatusRequestClientContext state_1243_13_OrderMassStatusRequestClientContext_;

			private static State_1243_13 state_1243_13_ = new State_1243_13();

			#endregion

			#region State_1245_17

			/// <summary>
			/// This has the same context type as the 1243_13 field but a separate slot, so each of
			/// the two states has its own.
			/// </summary>
			private OrderMassStatusRequestClientContext state_1245_17_OrderMassStatusRequestClientContext_;

			private static State_1245_17 state_1245_17_ = new State_1245_17();

			#endregion

			#region State_1258_13

			private OrderMassStatusCancelRequestClientContext state_1258_13_OrderMassStatusCancelRequestClientContext_;

			private static State_1258_13 state_1258_13_ = new State_1258_13();

			#endregion

			#region State_1265_13

			private PositionListRequestClientContext state_1265_13_PositionListRequestClientContext_;

			private static State_1265_13 state_1265_13_ = new State_1265_13();

			#endregion

			#region State_1272_13

			private SplitListRequestClientContext state_1272_13_SplitListRequestClientContext_;

			private static State_1272_13 state_1272_13_ = new State_1272_13();

			#endregion

			#region State_1279_13

			private DividendListRequestClientContext state_1279_13_DividendListRequestClientContext_;

			private static State_1279_13 state_1279_13_ = new State_1279_13();

			#endregion

			#region State_1286_13

			private MergerAndAcquisitionListRequestClientContext state_1286_13_MergerAndAcquisitionListRequestClientContext_;

			private static State_1286_13 state_1286_13_ = new State_1286_13();

			#endregion

			#region State_1293_13

			/// <summary>
			/// The NewOrderSingle flow spans eight states, each with its own context field; the
			/// names pair the 1293_13 prefix with a second suffix per state.
			/// </summary>
			private NewOrderSingleClientContext state_1293_13_1008_9_NewOrderSingleClientContext_;

			private static State_1293_13_1008_9 state_1293_13_1008_9_ = new State_1293_13_1008_9();

			private NewOrderSingleClientContext state_1293_13_1010_13_NewOrderSingleClientContext_;

			private static State_1293_13_1010_13 state_1293_13_1010_13_ = new State_1293_13_1010_13();

			private NewOrderSingleClientContext state_1293_13_1023_13_NewOrderSingleClientContext_;

			private static State_1293_13_1023_13 state_1293_13_1023_13_ = new State_1293_13_1023_13();

			private NewOrderSingleClientContext state_1293_13_1025_17_NewOrderSingleClientContext_;

			private static State_1293_13_1025_17 state_1293_13_1025_17_ = new State_1293_13_1025_17();

			private NewOrderSingleClientContext state_1293_13_1027_21_NewOrderSingleClientContext_;

			private static State_1293_13_1027_21 state_1293_13_1027_21_ = new State_1293_13_1027_21();

			private NewOrderSingleClientContext state_1293_13_1032_25_NewOrderSingleClientContext_;

			private static State_1293_13_1032_25 state_1293_13_1032_25_ = new State_1293_13_1032_25();

			private NewOrderSingleClientContext state_1293_13_1041_21_NewOrderSingleClientContext_;

			private static State_1293_13_1041_21 state_1293_13_1041_21_ = new State_1293_13_1041_21();

			private NewOrderSingleClientContext state_1293_13_1050_13_NewOrderSingleClientContext_;

			private static State_1293_13_1050_13 state_1293_13_1050_13_ = new State_1293_13_1050_13();

			#endregion

			#region State_1297_13

			/// <summary>
			/// OrderCancelReplaceRequest flow: two states, each with its own context slot.
			/// </summary>
			private OrderCancelReplaceRequestClientContext state_1297_13_1070_9_OrderCancelReplaceRequestClientContext_;

			private static State_1297_13_1070_9 state_1297_13_1070_9_ = new State_1297_13_1070_9();

			private OrderCancelReplaceRequestClientContext state_1297_13_1072_13_OrderCancelReplaceRequestClientContext_;

			private static State_1297_13_1072_13 state_1297_13_1072_13_ = new State_1297_13_1072_13();

			#endregion

			#region State_1301_13

			/// <summary>
			/// OrderCancelRequest flow: two states with separate context slots.
			/// </summary>
			private OrderCancelRequestClientContext state_1301_13_1099_9_OrderCancelRequestClientContext_;

			private static State_1301_13_1099_9 state_1301_13_1099_9_ = new State_1301_13_1099_9();

			private OrderCancelRequestClientContext state_1301_13_1101_13_OrderCancelRequestClientContext_;

			private static State_1301_13_1101_13 state_1301_13_1101_13_ = new State_1301_13_1101_13();

			#endregion

			#region State_1305_13

			/// <summary>
			/// ClosePositionRequest flow: four states, each with its own context field.
			/// </summary>
			private ClosePositionRequestClientContext state_1305_13_1118_9_ClosePositionRequestClientContext_;

			private static State_1305_13_1118_9 state_1305_13_1118_9_ = new State_1305_13_1118_9();

			private ClosePositionRequestClientContext state_1305_13_1120_13_ClosePositionRequestClientContext_;

			private static State_1305_13_1120_13 state_1305_13_1120_13_ = new State_1305_13_1120_13();

			private ClosePositionRequestClientContext state_1305_13_1127_13_ClosePositionRequestClientContext_;

			private static State_1305_13_1127_13 state_1305_13_1127_13_ = new State_1305_13_1127_13();

			private ClosePositionRequestClientContext state_1305_13_1132_17_ClosePositionRequestClientContext_;

			private static State_1305_13_1132_17 state_1305_13_1132_17_ = new State_1305_13_1132_17();

			#endregion

			#region State_1309_13

			/// <summary>
			/// ClosePositionByRequest flow: three states. Its context type differs from
			/// ClosePositionRequest, but it carries the same message type; see the entry points
			/// below.
			/// </summary>
			private ClosePositionByRequestClientContext state_1309_13_1144_9_ClosePositionByRequestClientContext_;

			private static State_1309_13_1144_9 state_1309_13_1144_9_ = new State_1309_13_1144_9();

			private ClosePositionByRequestClientContext state_1309_13_1146_13_ClosePositionByRequestClientContext_;

			private static State_1309_13_1146_13 state_1309_13_1146_13_ = new State_1309_13_1146_13();

			private ClosePositionByRequestClientContext state_1309_13_1150_13_ClosePositionByRequestClientContext_;

			private static State_1309_13_1150_13 state_1309_13_1150_13_ = new State_1309_13_1150_13();

			#endregion

			#region State_1313_13

			/// <summary>
			/// OpenOcoOrdersRequest flow: thirteen states, the largest here, each keeping its own
			/// context field.
			/// </summary>
			private OpenOcoOrdersRequestClientContext state_1313_13_1160_9_OpenOcoOrdersRequestClientContext_;

			private static State_1313_13_1160_9 state_1313_13_1160_9_ = new State_1313_13_1160_9();

			private OpenOcoOrdersRequestClientContext state_1313_13_1162_13_OpenOcoOrdersRequestClientContext_;

			private static State_1313_13_1162_13 state_1313_13_1162_13_ = new State_1313_13_1162_13();

			private OpenOcoOrdersRequestClientContext state_1313_13_1164_17_OpenOcoOrdersRequestClientContext_;

			private static State_1313_13_1164_17 state_1313_13_1164_17_ = new State_1313_13_1164_17();

			private OpenOcoOrdersRequestClientContext state_1313_13_1166_21_OpenOcoOrdersRequestClientContext_;

			private static State_1313_13_1166_21 state_1313_13_1166_21_ = new State_1313_13_1166_21();

			private OpenOcoOrdersRequestClientContext state_1313_13_1168_25_OpenOcoOrdersRequestClientContext_;

			private static State_1313_13_1168_25 state_1313_13_1168_25_ = new State_1313_13_1168_25();

			private OpenOcoOrdersRequestClientContext state_1313_13_1170_29_OpenOcoOrdersRequestClientContext_;

			private static State_1313_13_1170_29 state_1313_13_1170_29_ = new State_1313_13_1170_29();

			private OpenOcoOrdersRequestClientContext state_1313_13_1175_25_OpenOcoOrdersRequestClientContext_;

			private static State_1313_13_1175_25 state_1313_13_1175_25_ = new State_1313_13_1175_25();

			private OpenOcoOrdersRequestClientContext state_1313_13_1180_21_OpenOcoOrdersRequestClientContext_;

			private static State_1313_13_1180_21 state_1313_13_1180_21_ = new State_1313_13_1180_21();

			private OpenOcoOrdersRequestClientContext state_1313_13_1182_25_OpenOcoOrdersRequestClientContext_;

			private static State_1313_13_1182_25 state_1313_13_1182_25_ = new State_1313_13_1182_25();

			private OpenOcoOrdersRequestClientContext state_1313_13_1184_29_OpenOcoOrdersRequestClientContext_;

			private static State_1313_13_1184_29 state_1313_13_1184_29_ = new State_1313_13_1184_29();

			private OpenOcoOrdersRequestClientContext state_1313_13_1189_25_OpenOcoOrdersRequestClientContext_;

			private static State_1313_13_1189_25 state_1313_13_1189_25_ = new State_1313_13_1189_25();

			private OpenOcoOrdersRequestClientContext state_1313_13_1197_21_OpenOcoOrdersRequestClientContext_;

			private static State_1313_13_1197_21 state_1313_13_1197_21_ = new State_1313_13_1197_21();

			private OpenOcoOrdersRequestClientContext state_1313_13_1201_21_OpenOcoOrdersRequestClientContext_;

			private static State_1313_13_1201_21 state_1313_13_1201_21_ = new State_1313_13_1201_21();

			#endregion

			/// <summary>
			/// Current state. It is set in the constructor and afterwards changed only through
			/// NextState, so it is never null once the processor is built.
			/// </summary>
			private State state_;
			/// <summary>
			/// Request identifier, used here only in ToString.
			/// </summary>
			private string id_;
			private readonly ClientSession session_;

			/// <summary>
			/// Starts in state_1220_9_ and logs that first state the same way NextState logs a
			/// transition, so the log shows a processor's whole path from its creation.
			/// </summary>
			public ClientRequestProcessor(ClientSession session, string id)
			{
				session_ = session;
				id_ = id;

                state_ = state_1220_9_;

                if (session_.coreSession_.LogStates)
                {
                    session_.coreSession_.LogState(state_.name_);
                }
            }

			/// <summary>
			/// Single point for every transition after construction. It logs the new state's name
			/// when LogStates is on.
			/// </summary>
			private void NextState(State state)
			{
                state_ = state;

                if (session_.coreSession_.LogStates)
                {
                    session_.coreSession_.LogState(state_.name_);
                }
            }

			/// <summary>
			/// Marks the request as finished by entering state_0_. After that, every request send
			/// throws.
			/// </summary>
			private void Complete()
			{
				NextState(state_0_);
			}

			/// <summary>
			/// True only after Complete; the initial state is different, so a fresh processor
			/// reports false.
			/// </summary>
			public bool Completed => state_ == state_0_;

			/// <summary>
			/// Includes the request id, giving text such as "&lt;session&gt; : ClientRequest(7)".
			/// This text is the first part of every rejection message.
			/// </summary>
			public override string ToString()
            {
                return string.Format("{0} : ClientRequest({1})", session_, id_);
            }

            /// <summary>
            /// The entry points below come in Preprocess/Postprocess pairs that only forward to the
            /// current state. Callers call Preprocess before the message goes out and Postprocess
            /// after it, because Postprocess is where the state moves on.
            /// </summary>
            public void PreprocessSendTradeServerInfoRequest(TradeServerInfoRequestClientContext context, TradeServerInfoRequest message)
            {
                state_.PreprocessSendTradeServerInfoRequest(context, message, this);
            }

            public void PostprocessSendTradeServerInfoRequest(TradeServerInfoRequestClientContext context, TradeServerInfoRequest message)
            {
                state_.PostprocessSendTradeServerInfoRequest(context, message, this);
            }

            public void PreprocessSendAccountInfoRequest(AccountInfoRequestClientContext context, AccountInfoRequest message)
            {
                state_.PreprocessSendAccountInfoRequest(context, message, this);
            }

            public void PostprocessSendAccountInfoRequest(AccountInfoRequestClientContext context, AccountInfoRequest message)
            {
                state_.PostprocessSendAccountInfoRequest(context, message, this);
            }

            public void PreprocessSendTradingSessionStatusRequest(TradingSessionStatusRequestClientContext context, TradingSessionStatusRequest message)
            {
                state_.PreprocessSendTradingSessionStatusRequest(context, message, this);
            }

            public void PostprocessSendTradingSessionStatusRequest(TradingSessionStatusRequestClientContext context, TradingSessionStatusRequest message)
            {
                state_.PostprocessSendTradingSessionStatusRequest(context, message, this);
            }

            public void PreprocessSendOrderMassStatusRequest(OrderMassStatusRequestClientContext context, OrderMassStatusRequest message)
            {
                state_.PreprocessSendOrderMassStatusRequest(context, message, this);
            }

            public void PostprocessSendOrderMassStatusRequest(OrderMassStatusRequestClientContext context, OrderMassStatusRequest message)
            {
                state_.PostprocessSendOrderMassStatusRequest(context, message, this);
            }

            public void PreprocessSendOrderMassStatusCancelRequest(OrderMassStatusCancelRequestClientContext context, OrderMassStatusCancelRequest message)
            {
                state_.PreprocessSendOrderMassStatusCancelRequest(context, message, this);
            }

            public void PostprocessSendOrderMassStatusCancelRequest(OrderMassStatusCancelRequestClientContext context, OrderMassStatusCancelRequest message)
            {
                state_.PostprocessSendOrderMassStatusCancelRequest(context, message, this);
            }

            public void PreprocessSendPositionListRequest(PositionListRequestClientContext context, PositionListRequest message)
            {
                state_.PreprocessSendPositionListRequest(context, message, this);
            }

            public void PostprocessSendPositionListRequest(PositionListRequestClientContext context, PositionListRequest message)
            {
                state_.PostprocessSendPositionListRequest(context, message, this);
            }

            public void PreprocessSendSplitListRequest(SplitListRequestClientContext context, SplitListRequest message)
            {
                state_.PreprocessSendSplitListRequest(context, message, this);
            }

            public void PostprocessSendSplitListRequest(SplitListRequestClientContext context, SplitListRequest message)
            {
                state_.PostprocessSendSplitListRequest(context, message, this);
            }

            public void PreprocessSendDividendListRequest(DividendListRequestClientContext context, DividendListRequest message)
            {
                state_.PreprocessSendDividendListRequest(context, message, this);
            }

            public void PostprocessSendDividendListRequest(DividendListRequestClientContext context, DividendListRequest message)
            {
                state_.PostprocessSendDividendListRequest(context, message, this);
            }

            public void PreprocessSendMergerAndAcquisitionListRequest(MergerAndAcquisitionListRequestClientContext context, MergerAndAcquisitionListRequest message)
            {
                state_.PreprocessSendMergerAndAcquisitionListRequest(context, message, this);
            }

            public void PostprocessSendMergerAndAcquisitionListRequest(MergerAndAcquisitionListRequestClientContext context, MergerAndAcquisitionListRequest message)
            {
                state_.PostprocessSendMergerAndAcquisitionListRequest(context, message, this);
            }

            public void PreprocessSendNewOrderSingle(NewOrderSingleClientContext context, NewOrderSingle message)
            {
                state_.PreprocessSendNewOrderSingle(context, message, this);
            }

            public void PostprocessSendNewOrderSingle(NewOrderSingleClientContext context, NewOrderSingle message)
            {
                state_.PostprocessSendNewOrderSingle(context, message, this);
            }

            public void PreprocessSendOrderCancelReplaceRequest(OrderCancelReplaceRequestClientContext context, OrderCancelReplaceRequest message)
            {
                state_.PreprocessSendOrderCancelReplaceRequest(context, message, this);
            }

            public void PostprocessSendOrderCancelReplaceRequest(OrderCancelReplaceRequestClientContext context, OrderCancelReplaceRequest message)
            {
                state_.PostprocessSendOrderCancelReplaceRequest(context, message, this);
            }

            public void PreprocessSendOrderCancelRequest(OrderCancelRequestClientContext context, OrderCancelRequest message)
            {
                state_.PreprocessSendOrderCancelRequest(context, message, this);
            }

            public void PostprocessSendOrderCancelRequest(OrderCancelRequestClientContext context, OrderCancelRequest message)
            {
                state_.PostprocessSendOrderCancelRequest(context, message, this);
            }

            public void PreprocessSendClosePositionRequest(ClosePositionRequestClientContext context, ClosePositionRequest message)
            {
                state_.PreprocessSendClosePositionRequest(context, message, this);
            }

            public void PostprocessSendClosePositionRequest(ClosePositionRequestClientContext context, ClosePositionRequest message)
            {
                state_.PostprocessSendClosePositionRequest(context, message, this);
            }

            /// <summary>
            /// ClosePositionByRequest takes a ClosePositionRequest message with its own context
            /// type. States therefore tell the two flows apart by which entry point was called, not
            /// by the message type.
            /// </summary>
            public void PreprocessSendClosePositionByRequest(ClosePositionByRequestClientContext context, ClosePositionRequest message)
            {
                state_.PreprocessSendClosePositionByRequest(context, message, this);
            }

            public void PostprocessSendClosePositionByRequest(ClosePositionByRequestClientContext context, ClosePositionRequest message)
            {
                state_.PostprocessSendClosePositionByRequest(context, message, this);
            }

            /// <summary>
            /// Forwards OCO order requests to the current state.
            /// </summary>
            public void PreprocessSendOpenOcoOrdersRequest(OpenOcoOrdersRequestClientContext context, OpenOcoOrdersRequest message)
            {
                state_.PreprocessSendOpenOcoOrdersRequest(context, message, this);
            }

            public void PostprocessSendOpenOcoOrdersRequest(OpenOcoOrdersRequestClientContext context, OpenOcoOrdersRequest message)
            {
                state_.PostprocessSendOpenOcoOrdersRequest(context, message, this);
            }

            /// <summary>
            /// Generic send path for messages that have no typed entry point; legality is decided
            /// by the current state.
            /// </summary>
            public void PreprocessSend(Message message)
            {
                state_.PreprocessSend(message, this);
            }

            public void PostprocessSend(Message message)
            {
                state_.PostprocessSend(message, this);
            }

            /// <summary>
            /// Every inbound message for this request goes through the current state, which decides
            /// whether to accept it, move on or reject it.
            /// </summary>
            public void ProcessReceive(Message message)
            {
                state_.ProcessReceive(message, this);
            }

            /// <summary>
            /// Lets the current state add its unanswered context, if any, to the caller's list when
            /// the session drops.
            /// </summary>
            public void ProcessDisconnect(List<ClientContext> contextList)
            {
                state_.ProcessDisconnect(contextList, this);
            }
		}

		#endregion
	}
}
