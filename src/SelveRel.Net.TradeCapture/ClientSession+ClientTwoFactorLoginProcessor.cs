/*
 * Tracks the client side of a two-factor resume exchange. While idle, the client may send a
 * TwoFactorLogin with ClientResume, and it then waits for the server's ServerResume before
 * returning to idle. Public hooks forward to a static, shared state object, so the pending resume
 * context is kept in a field on the processor. Sends the current state does not allow are rejected
 * by the pre-send hooks with an exception, while received messages it does not expect disconnect
 * the core session. A finished resume is reported by filling the session's preallocated resume
 * event when the session's event slot is free.
 */
using System.Collections.Generic;

using SelveRel.Net.Core;


namespace SelveRel.Net.TradeCapture
{
    public partial class ClientSession
    {
        private class ClientTwoFactorLoginProcessor
        {
            /// <summary>
            /// Pending resume context. The typed post-send hook sets it when entering
            /// state_742_17_, and it is cleared when ServerResume arrives.
            /// </summary>
            private TwoFactorLoginResumeClientContext state_742_17_TwoFactorLoginResumeClientContext_;

            private State state_;
            private readonly ClientSession session_;


            public ClientTwoFactorLoginProcessor(ClientSession session)
            {
                session_ = session;
                // Starts idle in state_740_13_. The transitions in this class cycle between the
                // two states, so Completed stays false unless Complete is called.
                state_ = state_740_13_;
                
                if (session_.coreSession_.LogStates)
                {
                    session_.coreSession_.LogState(state_.name_);
                }
            }


            /// <summary>
            /// Each transition is logged when state logging is on, including returns to the idle
            /// state.
            /// </summary>
            private void NextState(State state)
            {
                state_ = state;
                
                if (session_.coreSession_.LogStates)
                {
                    session_.coreSession_.LogState(state_.name_);
                }
            }


            private void Complete()
            {
                NextState(state_0_);
            }


            public bool Completed => state_ == state_0_;
            

            /// <summary>
            /// This text begins every exception message and disconnect reason that the base State
            /// builds.
            /// </summary>
            public override string ToString()
            {
                return $"{session_} : ClientTwoFactorLogin()";
            }
            
            
            /// <summary>
            /// The typed resume hooks forward to the current state together with the context, which
            /// the post-send hook may store.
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
            /// A received message that the current state does not expect disconnects the core
            /// session instead of throwing.
            /// </summary>
            public void ProcessReceive(Message message)
            {
                state_.ProcessReceive(message, this);
            }


            public void ProcessDisconnect(List<ClientContext> contextList)
            {
                state_.ProcessDisconnect(contextList, this);
            }


            /// <summary>
            /// The terminal state is a plain State: it rejects every send and disconnects on any
            /// receive.
            /// </summary>
            private static State state_0_ = new State("State_0");
            private static State_740_13 state_740_13_ = new State_740_13();
            private static State_742_17 state_742_17_ = new State_742_17();


            private class State
            {
                internal readonly string name_;


                public State(string name)
                {
                    this.name_ = name;
                }


                /// <summary>
                /// Throws unless a state override accepts the send. The message has the form
                /// "&lt;processor&gt; : &lt;state&gt; : &lt;message name&gt;".
                /// </summary>
                public virtual void PreprocessSendTwoFactorLoginResume(TwoFactorLoginResumeClientContext context, TwoFactorLogin message, ClientTwoFactorLoginProcessor processor)
                {
                    throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
                }

                
                public virtual void PostprocessSendTwoFactorLoginResume(TwoFactorLoginResumeClientContext context, TwoFactorLogin message, ClientTwoFactorLoginProcessor processor)
                {
                }


                /// <summary>
                /// Generic sends are rejected the same way. state_742_17_ does not override this
                /// hook, so a second resume cannot be sent until the first one is answered.
                /// </summary>
                public virtual void PreprocessSend(Message message, ClientTwoFactorLoginProcessor processor)
                {
                    throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
                }


                public virtual void PostprocessSend(Message message, ClientTwoFactorLoginProcessor processor)
                {
                }


                /// <summary>
                /// The disconnect reason uses the same "&lt;processor&gt; : &lt;state&gt; :
                /// &lt;message name&gt;" pattern. state_740_13_ has no receive override, so any
                /// message received while idle ends up here.
                /// </summary>
                public virtual void ProcessReceive(Message message, ClientTwoFactorLoginProcessor processor)
                {
                    processor.session_.coreSession_.Disconnect(Reason.UnexpectedMessage($"{processor} : {name_} : {message.Info.Name}"));
                }


                /// <summary>
                /// Nothing to hand back by default, since only state_742_17_ holds a context.
                /// </summary>
                public virtual void ProcessDisconnect(List<ClientContext> contextList, ClientTwoFactorLoginProcessor processor)
                {
                }
                

                public override string ToString()
                {
                    return name_;
                }
            }


            /// <summary>
            /// Idle state. The only send it allows is a TwoFactorLogin with ClientResume, through
            /// either the typed hooks or the generic ones.
            /// </summary>
            private class State_740_13 : State
            {
                public State_740_13() : base("State_740_13")
                {
                }


                public override void PreprocessSendTwoFactorLoginResume(TwoFactorLoginResumeClientContext context, TwoFactorLogin message, ClientTwoFactorLoginProcessor processor)
                {
                    // A TwoFactorLogin with any other reason falls through to the base hook and
                    // throws.
                    if (message.Reason == TwoFactorReason.ClientResume)
                    {
                        return;
                    }
                    
                    base.PreprocessSendTwoFactorLoginResume(context, message, processor);
                }


                /// <summary>
                /// Stores the context so the resume event can carry it, then waits for the server.
                /// </summary>
                public override void PostprocessSendTwoFactorLoginResume(TwoFactorLoginResumeClientContext context, TwoFactorLogin message, ClientTwoFactorLoginProcessor processor)
                {
                    processor.state_742_17_TwoFactorLoginResumeClientContext_ = context;
                    processor.NextState(state_742_17_);
                }
                
                
                public override void PreprocessSend(Message message, ClientTwoFactorLoginProcessor processor)
                {
                    if (Is.TwoFactorLogin(message))
                    {
                        if (Cast.TwoFactorLogin(message).Reason == TwoFactorReason.ClientResume)
                        {
                            return;
                        }
                    }

                    base.PreprocessSend(message, processor);
                }
                
                
                /// <summary>
                /// The generic path also moves to the waiting state but stores no context. If only
                /// this path runs, the resume event's context field ends up null.
                /// </summary>
                public override void PostprocessSend(Message message, ClientTwoFactorLoginProcessor processor)
                {
                    if (Is.TwoFactorLogin(message))
                    {
                        if (Cast.TwoFactorLogin(message).Reason == TwoFactorReason.ClientResume)
                        {
                            processor.NextState(state_742_17_);
                            return;
                        }
                    }
                }
            }


            /// <summary>
            /// Waits for the server's ServerResume.
            /// </summary>
            private class State_742_17 : State
            {
                public State_742_17() : base("State_742_17")
                {
                }


                public override void ProcessReceive(Message message, ClientTwoFactorLoginProcessor processor)
                {
                    if (Is.TwoFactorLogin(message))
                    {
                        var twoFactorLoginMessage = Cast.TwoFactorLogin(message);
                        if (twoFactorLoginMessage.Reason == TwoFactorReason.ServerResume)
                        {
                            // The event is recorded only when the session's single event slot is
                            // empty. The return to idle happens either way.
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_TwoFactorLoginResume_742_17_.TwoFactorLoginResumeClientContext_ = processor.state_742_17_TwoFactorLoginResumeClientContext_;
                                processor.session_.event_TwoFactorLoginResume_742_17_.TwoFactorLogin_ = twoFactorLoginMessage;
                                processor.session_.event_ = processor.session_.event_TwoFactorLoginResume_742_17_;
                            }
                            // Clearing the context stops ProcessDisconnect from handing it back.
                            // The processor then returns to idle, ready for another resume.
                            processor.state_742_17_TwoFactorLoginResumeClientContext_ = null;
                            processor.NextState(state_740_13_);
                            return;
                        }
                    }

                    base.ProcessReceive(message, processor);
                }


                /// <summary>
                /// If the connection drops before ServerResume arrives, the pending resume context
                /// is added to the caller's list.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientTwoFactorLoginProcessor processor)
                {
                    if (processor.state_742_17_TwoFactorLoginResumeClientContext_ != null)
                    {
                        contextList.Add(processor.state_742_17_TwoFactorLoginResumeClientContext_);
                    }
                }
            }
        }
    }
}
