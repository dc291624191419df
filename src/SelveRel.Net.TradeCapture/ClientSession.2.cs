/*
 * Turns parsed trade-capture messages into listener callbacks, and relays transport events from
 * the core session into this session. Each nested Event subclass holds one incoming message, plus
 * the request context it answers when it has one. Its Dispatch logs the message when
 * session_.logEvents_ is set, invokes the matching method on session_.listener_, completes the
 * request context if present, and then clears its fields. CoreClientSessionListener subclasses the
 * core listener. It forwards connect, connect-error, disconnect, receive and send notifications to
 * the owning ClientSession's OnCore* handlers, so every core callback ends up on the one session
 * given to its constructor.
 */
namespace SelveRel.Net.TradeCapture
{
    using System;
    using System.Net.Security;
    using System.Security.Cryptography.X509Certificates;

    public partial class ClientSession : IDisposable
    {
        /// <summary>
        /// Connection lifecycle of the session. The explicit values run 0 to 3 in the order
        /// Disconnected, Connecting, Connected, Disconnecting, so a State that was never assigned
        /// reads as Disconnected.
        /// </summary>
        public enum State
        {
            Disconnected = 0,
            Connecting = 1,
            Connected = 2,
            Disconnecting = 3,
        }

        /// <summary>
        /// Carries a trigger-history download cancel report together with the context of the cancel
        /// request it answers. Dispatch reads both public fields, so they have to be set before it
        /// runs, and it resets them afterwards.
        /// </summary>
        private class Event_TriggerHistoryDownloadCancelReport_859_13 : Event
        {
            public TriggerHistoryDownloadCancelRequestClientContext TriggerHistoryDownloadCancelRequestClientContext_;
            public TriggerHistoryDownloadCancelReport TriggerHistoryDownloadCancelReport_;

            public Event_TriggerHistoryDownloadCancelReport_859_13(ClientSession clientSession)
                : base(clientSession)
            {
            }

            /// <summary>
            /// Logging comes before the listener call, so the message is logged even when no
            /// listener is attached or the listener throws.
            /// </summary>
            public override void Dispatch()
            {
                if (session_.logEvents_)
                {
                    session_.coreSession_.LogEvent("OnTriggerHistoryDownloadCancelReport({0})", TriggerHistoryDownloadCancelReport_.ToString());
                }

                // A null listener skips only the callback. The context completion below still
                // runs, so the cancel request finishes either way.
                if (session_.listener_ != null)
                {
                    try
                    {
                        session_.listener_.OnTriggerHistoryDownloadCancelReport(session_, TriggerHistoryDownloadCancelRequestClientContext_, TriggerHistoryDownloadCancelReport_);
                    }
                    catch
                    {
                        // prevent exception propogation
                    }
                }

                // Complete runs only after the listener has returned or thrown, because the catch
                // above discards any exception. A null context is skipped.
                if (TriggerHistoryDownloadCancelRequestClientContext_ != null)
                {
                    TriggerHistoryDownloadCancelRequestClientContext_.Complete();
                }
                // Resetting the report and the context drops the references this event held, so
                // nothing from this dispatch stays reachable through the event object.
                TriggerHistoryDownloadCancelReport_ = default(TriggerHistoryDownloadCancelReport);
                TriggerHistoryDownloadCancelRequestClientContext_ = null;
            }
        }

        /// <summary>
        /// Same flow as the cancel report event, but it delivers a Reject. The cancel request
        /// context is completed whether the outcome was a report or a reject.
        /// </summary>
        private class Event_TriggerHistoryDownloadCancelReject_859_13 : Event
        {
            public TriggerHistoryDownloadCancelRequestClientContext TriggerHistoryDownloadCancelRequestClientContext_;
            public Reject Reject_;

            public Event_TriggerHistoryDownloadCancelReject_859_13(ClientSession clientSession)
                : base(clientSession)
            {
            }

            public override void Dispatch()
            {
                if (session_.logEvents_)
                {
                    session_.coreSession_.LogEvent("OnTriggerHistoryDownloadCancelReject({0})", Reject_.ToString());
                }

                if (session_.listener_ != null)
                {
                    try
                    {
                        session_.listener_.OnTriggerHistoryDownloadCancelReject(session_, TriggerHistoryDownloadCancelRequestClientContext_, Reject_);
                    }
                    catch
                    {
                        // prevent exception propogation
                    }
                }

                if (TriggerHistoryDownloadCancelRequestClientContext_ != null)
                {
                    TriggerHistoryDownloadCancelRequestClientContext_.Complete();
                }
                Reject_ = default(Reject);
                TriggerHistoryDownloadCancelRequestClientContext_ = null;
            }
        }

        /// <summary>
        /// Trade update with no request context, so Dispatch only logs, calls the two-argument
        /// OnTradeUpdateReport and clears the report.
        /// </summary>
        private class Event_TradeUpdateReport_875_13 : Event
        {
            public TradeUpdateReport TradeUpdateReport_;

            public Event_TradeUpdateReport_875_13(ClientSession clientSession)
                : base(clientSession)
            {
            }

            public override void Dispatch()
            {
                if (session_.logEvents_)
                {
                    session_.coreSession_.LogEvent("OnTradeUpdateReport({0})", TradeUpdateReport_.ToString());
                }

                if (session_.listener_ != null)
                {
                    try
                    {
                        session_.listener_.OnTradeUpdateReport(session_, TradeUpdateReport_);
                    }
                    catch
                    {
                        // prevent exception propogation
                    }
                }

                TradeUpdateReport_ = default(TradeUpdateReport);
            }
        }

        /// <summary>
        /// Same shape as the trade update event, for a Notification that arrives without any
        /// request context.
        /// </summary>
        private class Event_Notification_875_13 : Event
        {
            public Notification Notification_;

            public Event_Notification_875_13(ClientSession clientSession)
                : base(clientSession)
            {
            }

            public override void Dispatch()
            {
                if (session_.logEvents_)
                {
                    session_.coreSession_.LogEvent("OnNotification({0})", Notification_.ToString());
                }

                if (session_.listener_ != null)
                {
                    try
                    {
                        session_.listener_.OnNotification(session_, Notification_);
                    }
                    catch
                    {
                        // prevent exception propogation
                    }
                }

                Notification_ = default(Notification);
            }
        }

        /// <summary>
        /// Routes to the OnTriggerHistoryUpdateReport overload that takes no context. The listener
        /// also declares overloads taking a subscribe or a download request context, and this event
        /// calls neither of them.
        /// </summary>
        private class Event_TriggerHistoryUpdateReport_875_13 : Event
        {
            public TriggerHistoryUpdateReport TriggerHistoryUpdateReport_;

            public Event_TriggerHistoryUpdateReport_875_13(ClientSession clientSession)
                : base(clientSession)
            {
            }

            public override void Dispatch()
            {
                if (session_.logEvents_)
                {
                    session_.coreSession_.LogEvent("OnTriggerHistoryUpdateReport({0})", TriggerHistoryUpdateReport_.ToString());
                }

                if (session_.listener_ != null)
                {
                    try
                    {
                        session_.listener_.OnTriggerHistoryUpdateReport(session_, TriggerHistoryUpdateReport_);
                    }
                    catch
                    {
                        // prevent exception propogation
                    }
                }

                TriggerHistoryUpdateReport_ = default(TriggerHistoryUpdateReport);
            }
        }

        /// <summary>
        /// Adapter from the core listener. Each override ignores its core clientSession argument
        /// and calls the session stored at construction, so one instance serves exactly one
        /// ClientSession.
        /// </summary>
        private class CoreClientSessionListener : SelveRel.Net.Core.ClientSessionListener
        {
            ClientSession session_;

            public CoreClientSessionListener(ClientSession session)
            {
                session_ = session;
            }

            public override void OnConnect(SelveRel.Net.Core.ClientSession clientSession)
            {
                session_.OnCoreConnect();
            }

            public override void OnConnectError(SelveRel.Net.Core.ClientSession clientSession, SelveRel.Net.Core.Reason reason)
            {
                session_.OnCoreConnectError(reason);
            }

            public override void OnDisconnect(SelveRel.Net.Core.ClientSession clientSession, SelveRel.Net.Core.Reason reason)
            {
                session_.OnCoreDisconnect(reason);
            }

            /// <summary>
            /// The raw core Message and the send size are passed through unchanged to OnCoreReceive
            /// and OnCoreSend.
            /// </summary>
            public override void OnReceive(SelveRel.Net.Core.ClientSession clientSession, SelveRel.Net.Core.Message message)
            {
                session_.OnCoreReceive(message);
            }

            public override void OnSend(SelveRel.Net.Core.ClientSession clientSession, int size)
            {
                session_.OnCoreSend(size);
            }
        }
    }
}
