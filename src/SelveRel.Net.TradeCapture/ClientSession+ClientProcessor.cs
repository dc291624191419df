/*
 * Drives the client session through the end of a two-factor login, the logged-in phase and logout,
 * using state objects that each decide which sends and receipts are allowed and which state comes
 * next. Pending client contexts are kept in fields on the processor, named after the state that
 * owns them, and each shown exit from that state clears or moves them. Outcomes are published by
 * filling one of the session's preallocated event objects and putting it in the session's single
 * event slot, which happens only when that slot is empty. On disconnect, the current state adds
 * any contexts it still holds to the caller's list.
 */
using System.Collections.Generic;

using SelveRel.Net.Core;


namespace SelveRel.Net.TradeCapture
{
    public partial class ClientSession
    {
        private partial class ClientProcessor
        {
            private partial class State_679_33 : State
            {
                /// <summary>
                /// Handles the server's answer to a two-factor login. A TwoFactorLogin with
                /// ServerSuccess moves to state_707_13_. A TwoFactorReject moves to state_675_25_
                /// and keeps the login request context. A TwoFactorLogin with ServerError moves to
                /// state_669_13_. Any other message, including a TwoFactorLogin with some other
                /// reason, goes to the base handler.
                /// </summary>
                public override void ProcessReceive(Message message, ClientProcessor processor)
                {
                    if (Is.TwoFactorLogin(message))
                    {
                        var twoFactorLoginMessage = Cast.TwoFactorLogin(message);
                        if (twoFactorLoginMessage.Reason == TwoFactorReason.ServerSuccess)
                        {
                            // The event is recorded only if no other event is already waiting in
                            // the session's single slot. If one is waiting, this event is dropped,
                            // but the state change below still happens.
                            if (processor.session_.event_ == null)
                            {
                                // Reuses the session-owned event object instead of allocating one,
                                // so its fields are overwritten on every success.
                                processor.session_.event_TwoFactorLoginSuccess_679_33_.LoginRequestClientContext_ = processor.state_679_33_LoginRequestClientContext_;
                                processor.session_.event_TwoFactorLoginSuccess_679_33_.TwoFactorLoginResponseClientContext_ = processor.state_679_33_TwoFactorLoginResponseClientContext_;
                                processor.session_.event_TwoFactorLoginSuccess_679_33_.TwoFactorLogin_ = twoFactorLoginMessage;
                                processor.session_.event_ = processor.session_.event_TwoFactorLoginSuccess_679_33_;
                            }
                            // Once both contexts have been handed to the event, they are cleared,
                            // so this processor no longer holds references to the finished login.
                            processor.state_679_33_LoginRequestClientContext_ = null;
                            processor.state_679_33_TwoFactorLoginResponseClientContext_ = null;
                            processor.NextState(state_707_13_);
                            return;
                        }
                    }

                    if (Is.TwoFactorReject(message))
                    {
                        var twoFactorRejectMessage = Cast.TwoFactorReject(message);
                        if (processor.session_.event_ == null)
                        {
                            processor.session_.event_TwoFactorLoginReject_679_33_.LoginRequestClientContext_ = processor.state_679_33_LoginRequestClientContext_;
                            processor.session_.event_TwoFactorLoginReject_679_33_.TwoFactorLoginResponseClientContext_ = processor.state_679_33_TwoFactorLoginResponseClientContext_;
                            processor.session_.event_TwoFactorLoginReject_679_33_.TwoFactorReject_ = twoFactorRejectMessage;
                            processor.session_.event_ = processor.session_.event_TwoFactorLoginReject_679_33_;
                        }
                        // A reject keeps the login request open. Its context moves into the field
                        // that state_675_25_ reads, and only the two-factor response context is
                        // dropped.
                        processor.state_675_25_LoginRequestClientContext_ = processor.state_679_33_LoginRequestClientContext_;
                        processor.state_679_33_LoginRequestClientContext_ = null;
                        processor.state_679_33_TwoFactorLoginResponseClientContext_ = null;
                        processor.NextState(state_675_25_);
                        return;
                    }

                    // This check is reached for a TwoFactorLogin only when its reason was not
                    // ServerSuccess, because the first branch returns only on success. Here a
                    // ServerError reason ends the login.
                    if (Is.TwoFactorLogin(message))
                    {
                        var twoFactorLoginMessage = Cast.TwoFactorLogin(message);
                        if (twoFactorLoginMessage.Reason == TwoFactorReason.ServerError)
                        {
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_TwoFactorLoginError_679_33_.LoginRequestClientContext_ = processor.state_679_33_LoginRequestClientContext_;
                                processor.session_.event_TwoFactorLoginError_679_33_.TwoFactorLoginResponseClientContext_ = processor.state_679_33_TwoFactorLoginResponseClientContext_;
                                processor.session_.event_TwoFactorLoginError_679_33_.TwoFactorLogin_ = twoFactorLoginMessage;
                                processor.session_.event_ = processor.session_.event_TwoFactorLoginError_679_33_;
                            }
                            processor.state_679_33_LoginRequestClientContext_ = null;
                            processor.state_679_33_TwoFactorLoginResponseClientContext_ = null;
                            processor.NextState(state_669_13_);
                            return;
                        }
                    }

                    // Messages this state does not expect fall back to the shared State handler.
                    base.ProcessReceive(message, processor);
                }

                /// <summary>
                /// If the connection drops mid-login, whichever of the two contexts are still set
                /// are added to the caller's list. Nulls are skipped.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientProcessor processor)
                {
                    if (processor.state_679_33_LoginRequestClientContext_ != null)
                    {
                        contextList.Add(processor.state_679_33_LoginRequestClientContext_);
                    }
                    
                    if (processor.state_679_33_TwoFactorLoginResponseClientContext_ != null)
                    {
                        contextList.Add(processor.state_679_33_TwoFactorLoginResponseClientContext_);
                    }
                }
            }


            /// <summary>
            /// Logged-in state. It returns to itself for ordinary request and server traffic. It
            /// leaves only through a logout: one the client sends goes to state_717_17_, and one
            /// the server sends goes to state_669_13_.
            /// </summary>
            private class State_707_13 : State
            {
                public State_707_13() : base("State_707_13")
                {
                }

                /// <summary>
                /// The empty override lets a Logout through this state without any check.
                /// </summary>
                public override void PreprocessSendLogout(LogoutClientContext context, Logout message, ClientProcessor processor)
                {
                }

                /// <summary>
                /// Keeps the logout context for state_717_17_, which attaches it to the Logout
                /// event when the server's Logout arrives.
                /// </summary>
                public override void PostprocessSendLogout(LogoutClientContext context, Logout message, ClientProcessor processor)
                {
                    processor.state_717_17_LogoutClientContext_ = context;
                    processor.NextState(state_717_17_);
                }

                /// <summary>
                /// Allowed sends in this state are requests, a TwoFactorLogin with ClientResume,
                /// and Logout. Anything else, including a TwoFactorLogin with another reason, is
                /// left to the base check.
                /// </summary>
                public override void PreprocessSend(Message message, ClientProcessor processor)
                {
                    if (Is.Request(message))
                    {
                        return;
                    }
                    
                    if (Is.TwoFactorLogin(message))
                    {
                        if (Cast.TwoFactorLogin(message).Reason == TwoFactorReason.ClientResume)
                        {
                            return;
                        }
                    }

                    if (Is.Logout(message))
                    {
                        return;
                    }
                    
                    base.PreprocessSend(message, processor);
                }

                /// <summary>
                /// Requests and a client resume re-enter this same state, which only logs the state
                /// name again when state logging is on. A Logout moves to state_717_17_ but, unlike
                /// PostprocessSendLogout, stores no logout context. Other messages leave the state
                /// unchanged.
                /// </summary>
                public override void PostprocessSend(Message message, ClientProcessor processor)
                {
                    if (Is.Request(message))
                    {
                        processor.NextState(state_707_13_);
                        return;
                    }

                    if (Is.TwoFactorLogin(message))
                    {
                        if (Cast.TwoFactorLogin(message).Reason == TwoFactorReason.ClientResume)
                        {
                            processor.NextState(state_707_13_);
                            return;
                        }
                    }

                    if (Is.Logout(message))
                    {
                        processor.NextState(state_717_17_);
                        return;
                    }
                }

                /// <summary>
                /// While logged in, the following keep the processor here: responses, a
                /// ServerResume TwoFactorLogin, trade and trigger-history update reports, and
                /// notifications. A Logout from the server raises the Logout event and moves to
                /// state_669_13_.
                /// </summary>
                public override void ProcessReceive(Message message, ClientProcessor processor)
                {
                    if (Is.Response(message))
                    {
                        processor.NextState(state_707_13_);
                        return;
                    }

                    if (Is.TwoFactorLogin(message))
                    {
                        if (Cast.TwoFactorLogin(message).Reason == TwoFactorReason.ServerResume)
                        {
                            processor.NextState(state_707_13_);
                            return;
                        }
                    }

                    if (Is.TradeUpdateReport(message))
                    {
                        processor.NextState(state_707_13_);
                        return;
                    }

                    if (Is.Notification(message))
                    {
                        processor.NextState(state_707_13_);
                        return;
                    }

                    if (Is.TriggerHistoryUpdateReport(message))
                    {
                        processor.NextState(state_707_13_);
                        return;
                    }

                    if (Is.Logout(message))
                    {
                        var logoutMessage = Cast.Logout(message);
                        // Only the message is set on this event, because no logout context is
                        // stored in this state.
                        if (processor.session_.event_ == null)
                        {
                            processor.session_.event_Logout_707_13_.Logout_ = logoutMessage;
                            processor.session_.event_ = processor.session_.event_Logout_707_13_;
                        }
                        processor.NextState(state_669_13_);
                        return;
                    }

                    base.ProcessReceive(message, processor);
                }
            }


            /// <summary>
            /// Waits for the server's Logout after the client has sent one. It accepts the same
            /// server traffic as the logged-in state and declares no send handlers of its own.
            /// </summary>
            private class State_717_17 : State
            {
                public State_717_17() : base("State_717_17")
                {
                }

                public override void ProcessReceive(Message message, ClientProcessor processor)
                {
                    if (Is.Response(message))
                    {
                        processor.NextState(state_717_17_);
                        return;
                    }

                    if (Is.TwoFactorLogin(message))
                    {
                        if (Cast.TwoFactorLogin(message).Reason == TwoFactorReason.ServerResume)
                        {
                            processor.NextState(state_717_17_);
                            return;
                        }
                    }

                    if (Is.TradeUpdateReport(message))
                    {
                        processor.NextState(state_717_17_);
                        return;
                    }

                    if (Is.Notification(message))
                    {
                        processor.NextState(state_717_17_);
                        return;
                    }

                    if (Is.TriggerHistoryUpdateReport(message))
                    {
                        processor.NextState(state_717_17_);
                        return;
                    }

                    if (Is.Logout(message))
                    {
                        var logoutMessage = Cast.Logout(message);
                        if (processor.session_.event_ == null)
                        {
                            // This context is null when the state was entered through the plain
                            // PostprocessSend path, which stores none.
                            processor.session_.event_Logout_717_17_.LogoutClientContext_ = processor.state_717_17_LogoutClientContext_;
                            processor.session_.event_Logout_717_17_.Logout_ = logoutMessage;
                            processor.session_.event_ = processor.session_.event_Logout_717_17_;
                        }
                        // Cleared after it is passed to the event, so ProcessDisconnect no longer
                        // reports it.
                        processor.state_717_17_LogoutClientContext_ = null;
                        processor.NextState(state_669_13_);
                        return;
                    }

                    base.ProcessReceive(message, processor);
                }

                /// <summary>
                /// If the connection drops before the server's Logout arrives, the stored logout
                /// context is added to the caller's list.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientProcessor processor)
                {
                    if (processor.state_717_17_LogoutClientContext_ != null)
                    {
                        contextList.Add(processor.state_717_17_LogoutClientContext_);
                    }
                }
            }
        }
    }
}
