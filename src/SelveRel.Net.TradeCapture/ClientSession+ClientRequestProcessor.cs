/*
 * Tracks one client request as a state machine. Each public hook forwards to the current state
 * object and passes the processor itself along. The state objects are static and shared by every
 * processor, so all per-request data lives in this processor's context fields, and states reach it
 * through the processor argument. A processor starts in state_754_9_, and Complete moves it to the
 * terminal state_0_, which Completed checks for. In the base State shown here, every typed
 * pre-send hook rejects its message by throwing and every typed post-send hook does nothing, so a
 * state accepts a request type only by overriding that type's pre-send hook.
 */
using System.Collections.Generic;

using SelveRel.Net.Core;


namespace SelveRel.Net.TradeCapture
{
    public partial class ClientSession
    {
        private partial class ClientRequestProcessor
        {
            /// <summary>
            /// Per-processor slots for the pending client context of each waiting state, named by
            /// that state's number. They live here instead of on the state objects because those
            /// objects are static and shared across processors.
            /// </summary>
            private TradeSubscribeRequestClientContext state_756_13_TradeSubscribeRequestClientContext_;
            private TradeSubscribeRequestClientContext state_758_17_TradeSubscribeRequestClientContext_;
            private TradeUnsubscribeRequestClientContext state_771_13_TradeUnsubscribeRequestClientContext_;
            private TradeDownloadRequestClientContext state_778_13_TradeDownloadRequestClientContext_;
            private TradeDownloadRequestClientContext state_780_17_TradeDownloadRequestClientContext_;
            private TradeDownloadCancelRequestClientContext state_793_13_TradeDownloadCancelRequestClientContext_;
            private AccountDownloadRequestClientContext state_800_13_AccountDownloadRequestClientContext_;
            private AccountDownloadRequestClientContext state_802_17_AccountDownloadRequestClientContext_;
            private AccountDownloadCancelRequestClientContext state_815_13_AccountDownloadCancelRequestClientContext_;
            private TriggerHistorySubscribeRequestClientContext state_822_13_TriggerHistorySubscribeRequestClientContext_;
            private TriggerHistorySubscribeRequestClientContext state_824_17_TriggerHistorySubscribeRequestClientContext_;
            private TriggerHistoryUnsubscribeRequestClientContext state_837_13_TriggerHistoryUnsubscribeRequestClientContext_;
            private TriggerHistoryDownloadRequestClientContext state_844_13_TriggerHistoryDownloadRequestClientContext_;
            private TriggerHistoryDownloadRequestClientContext state_846_17_TriggerHistoryDownloadRequestClientContext_;
            private TriggerHistoryDownloadCancelRequestClientContext state_859_13_TriggerHistoryDownloadCancelRequestClientContext_;

            /// <summary>
            /// The current state, which receives every forwarded call below.
            /// </summary>
            private State state_;
            /// <summary>
            /// Request identifier printed by ToString. Exception messages include it, which tells
            /// requests on the same session apart.
            /// </summary>
            private string id_;
            private readonly ClientSession session_;


            /// <summary>
            /// Sets the start state directly and logs it when the core session has state logging
            /// on, so the log begins with the first state rather than the first transition.
            /// </summary>
            public ClientRequestProcessor(ClientSession session, string id)
            {
                session_ = session;
                this.id_ = id;
                state_ = state_754_9_;
                
                if (session_.coreSession_.LogStates)
                {
                    session_.coreSession_.LogState(state_.name_);
                }
            }


            /// <summary>
            /// Transitions made through this method are logged, including ones that re-enter the
            /// same state, which is why repeated state names can appear in the log.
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
            /// Moves to the terminal state_0_, after which Completed returns true unless another
            /// transition follows.
            /// </summary>
            private void Complete()
            {
                NextState(state_0_);
            }


            /// <summary>
            /// True while the processor sits in state_0_, the single shared terminal instance.
            /// </summary>
            public bool Completed => state_ == state_0_;
            

            /// <summary>
            /// With id 7, for example, this gives "&lt;session text&gt; : ClientRequest(7)". The
            /// same text starts every UnexpectedMessageException message that the base State
            /// raises.
            /// </summary>
            public override string ToString()
            {
                return $"{session_} : ClientRequest({id_})";
            }


            /// <summary>
            /// Forwards to the current state with this processor, so the shared state object can
            /// read and change this request's fields. The base State throws here unless the current
            /// state overrides this hook.
            /// </summary>
            public void PreprocessSendTradeSubscribeRequest(TradeSubscribeRequestClientContext context, TradeSubscribeRequest message)
            {
                state_.PreprocessSendTradeSubscribeRequest(context, message, this);
            }


            /// <summary>
            /// The state decides any transition after the send. The base State's version does
            /// nothing, so the processor stays where it is.
            /// </summary>
            public void PostprocessSendTradeSubscribeRequest(TradeSubscribeRequestClientContext context, TradeSubscribeRequest message)
            {
                state_.PostprocessSendTradeSubscribeRequest(context, message, this);
            }


            /// <summary>
            /// The typed pairs from here on follow the same pattern for the other request types:
            /// the pre-send hook decides whether the send is allowed, and the post-send hook
            /// decides the next state.
            /// </summary>
            public void PreprocessSendTradeUnsubscribeRequest(TradeUnsubscribeRequestClientContext context, TradeUnsubscribeRequest message)
            {
                state_.PreprocessSendTradeUnsubscribeRequest(context, message, this);
            }


            public void PostprocessSendTradeUnsubscribeRequest(TradeUnsubscribeRequestClientContext context, TradeUnsubscribeRequest message)
            {
                state_.PostprocessSendTradeUnsubscribeRequest(context, message, this);
            }


            public void PreprocessSendTradeDownloadRequest(TradeDownloadRequestClientContext context, TradeDownloadRequest message)
            {
                state_.PreprocessSendTradeDownloadRequest(context, message, this);
            }


            public void PostprocessSendTradeDownloadRequest(TradeDownloadRequestClientContext context, TradeDownloadRequest message)
            {
                state_.PostprocessSendTradeDownloadRequest(context, message, this);
            }


            public void PreprocessSendTradeDownloadCancelRequest(TradeDownloadCancelRequestClientContext context, TradeDownloadCancelRequest message)
            {
                state_.PreprocessSendTradeDownloadCancelRequest(context, message, this);
            }


            public void PostprocessSendTradeDownloadCancelRequest(TradeDownloadCancelRequestClientContext context, TradeDownloadCancelRequest message)
            {
                state_.PostprocessSendTradeDownloadCancelRequest(context, message, this);
            }


            public void PreprocessSendAccountDownloadRequest(AccountDownloadRequestClientContext context, AccountDownloadRequest message)
            {
                state_.PreprocessSendAccountDownloadRequest(context, message, this);
            }


            public void PostprocessSendAccountDownloadRequest(AccountDownloadRequestClientContext context, AccountDownloadRequest message)
            {
                state_.PostprocessSendAccountDownloadRequest(context, message, this);
            }


            public void PreprocessSendAccountDownloadCancelRequest(AccountDownloadCancelRequestClientContext context, AccountDownloadCancelRequest message)
            {
                state_.PreprocessSendAccountDownloadCancelRequest(context, message, this);
            }


            public void PostprocessSendAccountDownloadCancelRequest(AccountDownloadCancelRequestClientContext context, AccountDownloadCancelRequest message)
            {
                state_.PostprocessSendAccountDownloadCancelRequest(context, message, this);
            }


            public void PreprocessSendTriggerHistorySubscribeRequest(TriggerHistorySubscribeRequestClientContext context, TriggerHistorySubscribeRequest message)
            {
                state_.PreprocessSendTriggerHistorySubscribeRequest(context, message, this);
            }


            public void PostprocessSendTriggerHistorySubscribeRequest(TriggerHistorySubscribeRequestClientContext context, TriggerHistorySubscribeRequest message)
            {
                state_.PostprocessSendTriggerHistorySubscribeRequest(context, message, this);
            }


            public void PreprocessSendTriggerHistoryUnsubscribeRequest(TriggerHistoryUnsubscribeRequestClientContext context, TriggerHistoryUnsubscribeRequest message)
            {
                state_.PreprocessSendTriggerHistoryUnsubscribeRequest(context, message, this);
            }


            public void PostprocessSendTriggerHistoryUnsubscribeRequest(TriggerHistoryUnsubscribeRequestClientContext context, TriggerHistoryUnsubscribeRequest message)
            {
                state_.PostprocessSendTriggerHistoryUnsubscribeRequest(context, message, this);
            }


            public void PreprocessSendTriggerHistoryDownloadRequest(TriggerHistoryDownloadRequestClientContext context, TriggerHistoryDownloadRequest message)
            {
                state_.PreprocessSendTriggerHistoryDownloadRequest(context, message, this);
            }


            public void PostprocessSendTriggerHistoryDownloadRequest(TriggerHistoryDownloadRequestClientContext context, TriggerHistoryDownloadRequest message)
            {
                state_.PostprocessSendTriggerHistoryDownloadRequest(context, message, this);
            }


            public void PreprocessSendTriggerHistoryDownloadCancelRequest(TriggerHistoryDownloadCancelRequestClientContext context, TriggerHistoryDownloadCancelRequest message)
            {
                state_.PreprocessSendTriggerHistoryDownloadCancelRequest(context, message, this);
            }


            public void PostprocessSendTriggerHistoryDownloadCancelRequest(TriggerHistoryDownloadCancelRequestClientContext context, TriggerHistoryDownloadCancelRequest message)
            {
                state_.PostprocessSendTriggerHistoryDownloadCancelRequest(context, message, this);
            }


            /// <summary>
            /// Untyped hooks for any message. Their behaviour is whatever the current state defines
            /// for them.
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
            /// Incoming messages are dispatched to the current state in the same way.
            /// </summary>
            public void ProcessReceive(Message message)
            {
                state_.ProcessReceive(message, this);
            }


            /// <summary>
            /// Lets the current state add any context it still holds to contextList.
            /// </summary>
            public void ProcessDisconnect(List<ClientContext> contextList)
            {
                state_.ProcessDisconnect(contextList, this);
            }


            /// <summary>
            /// The terminal state is a plain State, so after completion every typed pre-send hook
            /// shown in this class throws.
            /// </summary>
            private static State state_0_ = new State("State_0");
            /// <summary>
            /// Created once per state type and shared by all processors. Per-request data is kept
            /// on the processor, not on these objects.
            /// </summary>
            private static State_754_9 state_754_9_ = new State_754_9();
            private static State_756_13 state_756_13_ = new State_756_13();
            private static State_758_17 state_758_17_ = new State_758_17();
            private static State_771_13 state_771_13_ = new State_771_13();
            private static State_778_13 state_778_13_ = new State_778_13();
            private static State_780_17 state_780_17_ = new State_780_17();
            private static State_793_13 state_793_13_ = new State_793_13();
            private static State_800_13 state_800_13_ = new State_800_13();
            private static State_802_17 state_802_17_ = new State_802_17();
            private static State_815_13 state_815_13_ = new State_815_13();
            private static State_822_13 state_822_13_ = new State_822_13();
            private static State_824_17 state_824_17_ = new State_824_17();
            private static State_837_13 state_837_13_ = new State_837_13();
            private static State_844_13 state_844_13_ = new State_844_13();
            private static State_846_17 state_846_17_ = new State_846_17();
            private static State_859_13 state_859_13_ = new State_859_13();


            private partial class State
            {
                /// <summary>
                /// Name used in state logs and as the middle part of exception messages.
                /// </summary>
                internal readonly string name_;


                public State(string name)
                {
                    this.name_ = name;
                }




                /// <summary>
                /// Default rejection. The message has the form "&lt;processor&gt; : &lt;state
                /// name&gt; : &lt;message name&gt;", for example "&lt;processor&gt; : State_0 :
                /// &lt;name&gt;" when a request is sent after completion.
                /// </summary>
                public virtual void PreprocessSendTradeSubscribeRequest(TradeSubscribeRequestClientContext context, TradeSubscribeRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
                }

                
                /// <summary>
                /// The empty default means a send that passed the pre-send hook leaves the state
                /// unchanged unless a state overrides this.
                /// </summary>
                public virtual void PostprocessSendTradeSubscribeRequest(TradeSubscribeRequestClientContext context, TradeSubscribeRequest message, ClientRequestProcessor processor)
                {
                }




                /// <summary>
                /// The same default of throwing before the send and ignoring after it applies to
                /// each request type below, so a state overrides only the pairs for the requests it
                /// accepts.
                /// </summary>
                public virtual void PreprocessSendTradeUnsubscribeRequest(TradeUnsubscribeRequestClientContext context, TradeUnsubscribeRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
                }

                
                public virtual void PostprocessSendTradeUnsubscribeRequest(TradeUnsubscribeRequestClientContext context, TradeUnsubscribeRequest message, ClientRequestProcessor processor)
                {
                }




                public virtual void PreprocessSendTradeDownloadRequest(TradeDownloadRequestClientContext context, TradeDownloadRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
                }

                
                public virtual void PostprocessSendTradeDownloadRequest(TradeDownloadRequestClientContext context, TradeDownloadRequest message, ClientRequestProcessor processor)
                {
                }




                public virtual void PreprocessSendTradeDownloadCancelRequest(TradeDownloadCancelRequestClientContext context, TradeDownloadCancelRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
                }

                
                public virtual void PostprocessSendTradeDownloadCancelRequest(TradeDownloadCancelRequestClientContext context, TradeDownloadCancelRequest message, ClientRequestProcessor processor)
                {
                }




                public virtual void PreprocessSendAccountDownloadRequest(AccountDownloadRequestClientContext context, AccountDownloadRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
                }

                
                public virtual void PostprocessSendAccountDownloadRequest(AccountDownloadRequestClientContext context, AccountDownloadRequest message, ClientRequestProcessor processor)
                {
                }




                public virtual void PreprocessSendAccountDownloadCancelRequest(AccountDownloadCancelRequestClientContext context, AccountDownloadCancelRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
                }

                
                public virtual void PostprocessSendAccountDownloadCancelRequest(AccountDownloadCancelRequestClientContext context, AccountDownloadCancelRequest message, ClientRequestProcessor processor)
                {
                }




                public virtual void PreprocessSendTriggerHistorySubscribeRequest(TriggerHistorySubscribeRequestClientContext context, TriggerHistorySubscribeRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
                }

                
                public virtual void PostprocessSendTriggerHistorySubscribeRequest(TriggerHistorySubscribeRequestClientContext context, TriggerHistorySubscribeRequest message, ClientRequestProcessor processor)
                {
                }




                public virtual void PreprocessSendTriggerHistoryUnsubscribeRequest(TriggerHistoryUnsubscribeRequestClientContext context, TriggerHistoryUnsubscribeRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
                }

                
                public virtual void PostprocessSendTriggerHistoryUnsubscribeRequest(TriggerHistoryUnsubscribeRequestClientContext context, TriggerHistoryUnsubscribeRequest message, ClientRequestProcessor processor)
                {
                }




                public virtual void PreprocessSendTriggerHistoryDownloadRequest(TriggerHistoryDownloadRequestClientContext context, TriggerHistoryDownloadRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
                }

                
                public virtual void PostprocessSendTriggerHistoryDownloadRequest(TriggerHistoryDownloadRequestClientContext context, TriggerHistoryDownloadRequest message, ClientRequestProcessor processor)
                {
                }
            }
        }
    }
}
