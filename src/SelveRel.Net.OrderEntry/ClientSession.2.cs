/*
 * Tracks two kinds of client request through a chain of nested State subclasses, one chain for the
 * ClosePositionByRequest context (the State_1309 classes) and one for the OpenOcoOrdersRequest
 * context (the State_1313 classes). In each state, ProcessReceive tests an incoming
 * ExecutionReport or Reject against a fixed list of conditions, and the first match decides
 * whether the request moves to another state, completes, or is left to the base State. The
 * request's context sits in a processor field named after the current state. A matching branch
 * first copies that context and the message into a reusable event object on the session and stores
 * it in the session's event_ slot when that slot is empty. It then either moves the context into
 * the next state's field, clears its own field and calls NextState, or clears it and calls
 * Complete. ProcessDisconnect lets the current state add the context it still holds to a list
 * supplied by the caller.
 */
using SelveRel.Net.Core;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using SelveRel.Net.Core.ClientSessionInternal;
using SelveRel.Net.OrderEntry.ClientSessionLog;

namespace SelveRel.Net.OrderEntry
{
    public partial class ClientSession : IDisposable
    {
        private partial class ClientRequestProcessor
        {
            private partial class State_1309_13_1144_9 : State
            {
                /// <summary>
                /// Tries four branches in order and stops at the first match. A fill or partial
                /// fill moves to State_1309_13_1146_13. A rejected report whose order status is not
                /// Rejected moves to State_1309_13_1150_13. A rejected report whose status is
                /// Rejected completes the request, and so does a Reject message. The report
                /// branches differ in ExecType or Status, so no ExecutionReport can match two of
                /// them.
                /// </summary>
                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    // Each branch re-tests and re-casts the message itself, so the branches do not
                    // depend on one another and a failed condition simply falls to the next test.
                    if(Is.ExecutionReport(message))
                    {
                        ExecutionReport executionReport_ = Cast.ExecutionReport(message);
                        // Fill and PartialFill take the same path: a partial fill does not keep
                        // the request in this state.
                        if(executionReport_.ExecType == ExecutionType.Fill || executionReport_.ExecType == ExecutionType.PartialFill)
                        {
                            // The session has a single event_ slot that is filled only when empty.
                            // If an event is already waiting there, it is kept and this report is
                            // attached to no event, but the context move and state change below
                            // still run.
                            if(processor.session_.event_ == null)
                            {
                                // The event object is a session field reused across messages
                                // rather than created here, so both of its fields are overwritten
                                // each time this branch fills it.
                                processor.session_.event_ClosePositionByFillReport1_1309_13_1144_9_.ClosePositionByRequestClientContext_ = processor.state_1309_13_1144_9_ClosePositionByRequestClientContext_;
                                processor.session_.event_ClosePositionByFillReport1_1309_13_1144_9_.ExecutionReport_ = executionReport_;
                                // The context and report are set before the object goes into
                                // event_, so whatever reads event_ finds both already filled in.
                                processor.session_.event_ = processor.session_.event_ClosePositionByFillReport1_1309_13_1144_9_;
                            }
                            // The copy into the next state's field must come before this state's
                            // field is cleared; swapping these two lines would hand
                            // State_1309_13_1146_13 a null context.
                            processor.state_1309_13_1146_13_ClosePositionByRequestClientContext_ = processor.state_1309_13_1144_9_ClosePositionByRequestClientContext_;
                            // After clearing, the context is held only by the field of the state
                            // that now owns it, which is the field the new state's
                            // ProcessDisconnect reads.
                            processor.state_1309_13_1144_9_ClosePositionByRequestClientContext_ = null;
                            // Example: a report with ExecType PartialFill lands here, and the
                            // processor's next message is handled by State_1309_13_1146_13.
                            processor.NextState(ClientRequestProcessor.state_1309_13_1146_13_);
                            // Returning at once keeps the later branches in this method from also
                            // acting on the same message after the state has changed.
                            return;
                        }
                    }
                    if(Is.ExecutionReport(message))
                    {
                        ExecutionReport executionReport_ = Cast.ExecutionReport(message);
                        // Example: ExecType Rejected with Status New matches here and goes to
                        // State_1309_13_1150_13. ExecType Rejected with Status Rejected skips this
                        // branch and is taken by the next one, which ends the request.
                        if(executionReport_.ExecType == ExecutionType.Rejected && executionReport_.Status != OrderStatus.Rejected)
                        {
                            // Same empty-slot guard as the fill branch; only the event object
                            // differs.
                            if(processor.session_.event_ == null)
                            {
                                processor.session_.event_ClosePositionByRejectReport1_1309_13_1144_9_.ClosePositionByRequestClientContext_ = processor.state_1309_13_1144_9_ClosePositionByRequestClientContext_;
                                processor.session_.event_ClosePositionByRejectReport1_1309_13_1144_9_.ExecutionReport_ = executionReport_;
                                processor.session_.event_ = processor.session_.event_ClosePositionByRejectReport1_1309_13_1144_9_;
                            }
                            // The hand-off to State_1309_13_1150_13 again copies the context
                            // before clearing it.
                            processor.state_1309_13_1150_13_ClosePositionByRequestClientContext_ = processor.state_1309_13_1144_9_ClosePositionByRequestClientContext_;
                            processor.state_1309_13_1144_9_ClosePositionByRequestClientContext_ = null;
                            processor.NextState(ClientRequestProcessor.state_1309_13_1150_13_);
                            return;
                        }
                    }
                    if(Is.ExecutionReport(message))
                    {
                        ExecutionReport executionReport_ = Cast.ExecutionReport(message);
                        // Unlike the branch above, this one ends the request at once instead of
                        // waiting in a further state.
                        if(executionReport_.ExecType == ExecutionType.Rejected && executionReport_.Status == OrderStatus.Rejected)
                        {
                            if(processor.session_.event_ == null)
                            {
                                // This is a different reusable event object from the
                                // status-not-Rejected branch above, so which of the two reject
                                // outcomes occurred can be told from the object left in event_.
                                processor.session_.event_ClosePositionByRejectReport_1309_13_1144_9_.ClosePositionByRequestClientContext_ = processor.state_1309_13_1144_9_ClosePositionByRequestClientContext_;
                                processor.session_.event_ClosePositionByRejectReport_1309_13_1144_9_.ExecutionReport_ = executionReport_;
                                processor.session_.event_ = processor.session_.event_ClosePositionByRejectReport_1309_13_1144_9_;
                            }
                            // Only clearing is needed before Complete, because no further state
                            // takes over the context.
                            processor.state_1309_13_1144_9_ClosePositionByRequestClientContext_ = null;
                            processor.Complete();
                            return;
                        }
                    }
                    // A Reject message is a separate message type from ExecutionReport, and it
                    // ends the request whatever its contents.
                    if(Is.Reject(message))
                    {
                        Reject reject_ = Cast.Reject(message);
                        if(processor.session_.event_ == null)
                        {
                            // This event carries the Reject message in Reject_ instead of an
                            // ExecutionReport.
                            processor.session_.event_ClosePositionByReject_1309_13_1144_9_.ClosePositionByRequestClientContext_ = processor.state_1309_13_1144_9_ClosePositionByRequestClientContext_;
                            processor.session_.event_ClosePositionByReject_1309_13_1144_9_.Reject_ = reject_;
                            processor.session_.event_ = processor.session_.event_ClosePositionByReject_1309_13_1144_9_;
                        }
                        processor.state_1309_13_1144_9_ClosePositionByRequestClientContext_ = null;
                        processor.Complete();
                        return;
                    }
                    // Messages that no branch matches, such as an execution report with ExecType
                    // New, go to the base State while the context stays in this state's field.
                    base.ProcessReceive(message, processor);
                    return;
                }

                /// <summary>
                /// Adds the context only while this state still holds it. Once a branch above has
                /// moved or cleared it, the field is null and the list is left unchanged.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if(processor.state_1309_13_1144_9_ClosePositionByRequestClientContext_ != null)
                    {
                        contextList.Add(processor.state_1309_13_1144_9_ClosePositionByRequestClientContext_);
                    }
                }
            }

            /// <summary>
            /// Waits after a first fill or partial fill in State_1309_13_1144_9 and completes the
            /// request when one more fill or partial fill arrives.
            /// </summary>
            private class State_1309_13_1146_13 : State
            {
                /// <summary>
                /// The base State receives a name string, which here and in every state below is
                /// the class name itself.
                /// </summary>
                public State_1309_13_1146_13() : base("State_1309_13_1146_13")
                { 
                }

                /// <summary>
                /// Has one branch only: a fill or partial fill records the FillReport2 event and
                /// completes. Any other report or message is passed on unchanged.
                /// </summary>
                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    if(Is.ExecutionReport(message))
                    {
                        ExecutionReport executionReport_ = Cast.ExecutionReport(message);
                        if(executionReport_.ExecType == ExecutionType.Fill || executionReport_.ExecType == ExecutionType.PartialFill)
                        {
                            // Same empty-slot guard as in State_1309_13_1144_9: an event already
                            // in event_ is not replaced.
                            if(processor.session_.event_ == null)
                            {
                                processor.session_.event_ClosePositionByFillReport2_1309_13_1146_13_.ClosePositionByRequestClientContext_ = processor.state_1309_13_1146_13_ClosePositionByRequestClientContext_;
                                processor.session_.event_ClosePositionByFillReport2_1309_13_1146_13_.ExecutionReport_ = executionReport_;
                                processor.session_.event_ = processor.session_.event_ClosePositionByFillReport2_1309_13_1146_13_;
                            }
                            // The field is cleared before Complete so this state's
                            // ProcessDisconnect has nothing left to add.
                            processor.state_1309_13_1146_13_ClosePositionByRequestClientContext_ = null;
                            processor.Complete();
                            return;
                        }
                    }
                    // Rejected reports and Reject messages are not matched in this state and go to
                    // the base State with the context still held.
                    base.ProcessReceive(message, processor);
                    return;
                }

                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    // A non-null field means the request is still waiting here for its second
                    // fill.
                    if(processor.state_1309_13_1146_13_ClosePositionByRequestClientContext_ != null)
                    {
                        contextList.Add(processor.state_1309_13_1146_13_ClosePositionByRequestClientContext_);
                    }
                }
            }

            /// <summary>
            /// Waits after a rejected report whose status was not Rejected and completes when
            /// another report of that same form arrives.
            /// </summary>
            private class State_1309_13_1150_13 : State
            {
                public State_1309_13_1150_13() : base("State_1309_13_1150_13")
                { 
                }

                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    if(Is.ExecutionReport(message))
                    {
                        ExecutionReport executionReport_ = Cast.ExecutionReport(message);
                        // Only the status-not-Rejected form completes here. A rejected report with
                        // Status Rejected, a fill, or a Reject message falls through to the base
                        // State.
                        if(executionReport_.ExecType == ExecutionType.Rejected && executionReport_.Status != OrderStatus.Rejected)
                        {
                            if(processor.session_.event_ == null)
                            {
                                // The RejectReport2 event object is distinct from the
                                // RejectReport1 object used in State_1309_13_1144_9, so the first
                                // and second rejections leave different objects in event_.
                                processor.session_.event_ClosePositionByRejectReport2_1309_13_1150_13_.ClosePositionByRequestClientContext_ = processor.state_1309_13_1150_13_ClosePositionByRequestClientContext_;
                                processor.session_.event_ClosePositionByRejectReport2_1309_13_1150_13_.ExecutionReport_ = executionReport_;
                                processor.session_.event_ = processor.session_.event_ClosePositionByRejectReport2_1309_13_1150_13_;
                            }
                            // Clearing before Complete leaves this state's ProcessDisconnect
                            // nothing to add.
                            processor.state_1309_13_1150_13_ClosePositionByRequestClientContext_ = null;
                            processor.Complete();
                            return;
                        }
                    }
                    base.ProcessReceive(message, processor);
                    return;
                }

                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    // The context is reported only while this state still waits for its second
                    // rejection.
                    if(processor.state_1309_13_1150_13_ClosePositionByRequestClientContext_ != null)
                    {
                        contextList.Add(processor.state_1309_13_1150_13_ClosePositionByRequestClientContext_);
                    }
                }
            }

            /// <summary>
            /// Handles the opening reports for an OpenOcoOrdersRequest context: a new stop order
            /// report moves on to State_1313_13_1162_13, and a rejected report of any order type
            /// ends the request.
            /// </summary>
            private class State_1313_13_1160_9 : State
            {
                public State_1313_13_1160_9() : base("State_1313_13_1160_9")
                { 
                }

                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    if(Is.ExecutionReport(message))
                    {
                        ExecutionReport executionReport_ = Cast.ExecutionReport(message);
                        // Both order type and ExecType must match. A New report for a limit order
                        // is not taken here and goes to the base State.
                        if(executionReport_.Type == OrderType.Stop && executionReport_.ExecType == ExecutionType.New)
                        {
                            if(processor.session_.event_ == null)
                            {
                                // The event slot is filled only when empty, as in every branch of
                                // this file.
                                processor.session_.event_OpenOcoOrdersRequestStopNewReport_1313_13_1160_9_.OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1160_9_OpenOcoOrdersRequestClientContext_;
                                processor.session_.event_OpenOcoOrdersRequestStopNewReport_1313_13_1160_9_.ExecutionReport_ = executionReport_;
                                processor.session_.event_ = processor.session_.event_OpenOcoOrdersRequestStopNewReport_1313_13_1160_9_;
                            }
                            // Copy before clear: State_1313_13_1162_13 reads its own field, so it
                            // must be set before this one is cleared.
                            processor.state_1313_13_1162_13_OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1160_9_OpenOcoOrdersRequestClientContext_;
                            processor.state_1313_13_1160_9_OpenOcoOrdersRequestClientContext_ = null;
                            processor.NextState(ClientRequestProcessor.state_1313_13_1162_13_);
                            return;
                        }
                    }
                    if(Is.ExecutionReport(message))
                    {
                        ExecutionReport executionReport_ = Cast.ExecutionReport(message);
                        // Unlike the later states, this test ignores the order type, so a rejected
                        // stop report and a rejected limit report both end the request here.
                        if(executionReport_.ExecType == ExecutionType.Rejected)
                        {
                            if(processor.session_.event_ == null)
                            {
                                processor.session_.event_OpenOcoOrdersRejectReport_1313_13_1160_9_.OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1160_9_OpenOcoOrdersRequestClientContext_;
                                processor.session_.event_OpenOcoOrdersRejectReport_1313_13_1160_9_.ExecutionReport_ = executionReport_;
                                processor.session_.event_ = processor.session_.event_OpenOcoOrdersRejectReport_1313_13_1160_9_;
                            }
                            // No further state takes the context, so it is only cleared before
                            // Complete.
                            processor.state_1313_13_1160_9_OpenOcoOrdersRequestClientContext_ = null;
                            processor.Complete();
                            return;
                        }
                    }
                    // Reports such as Calculated or Cancelled, and any Reject message, are not
                    // handled in this state and go to the base State.
                    base.ProcessReceive(message, processor);
                    return;
                }

                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if(processor.state_1313_13_1160_9_OpenOcoOrdersRequestClientContext_ != null)
                    {
                        contextList.Add(processor.state_1313_13_1160_9_OpenOcoOrdersRequestClientContext_);
                    }
                }
            }

            /// <summary>
            /// Waits after the stop order's New report: the stop's Calculated report moves on to
            /// State_1313_13_1164_17, and the stop's rejection ends the request.
            /// </summary>
            private class State_1313_13_1162_13 : State
            {
                public State_1313_13_1162_13() : base("State_1313_13_1162_13")
                { 
                }

                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    if(Is.ExecutionReport(message))
                    {
                        ExecutionReport executionReport_ = Cast.ExecutionReport(message);
                        // Example: a Stop report with ExecType Calculated moves the context into
                        // State_1313_13_1164_17's field and makes that state current.
                        if(executionReport_.Type == OrderType.Stop && executionReport_.ExecType == ExecutionType.Calculated)
                        {
                            if(processor.session_.event_ == null)
                            {
                                processor.session_.event_OpenOcoOrdersRequestStopCalculatedReport_1313_13_1162_13_.OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1162_13_OpenOcoOrdersRequestClientContext_;
                                processor.session_.event_OpenOcoOrdersRequestStopCalculatedReport_1313_13_1162_13_.ExecutionReport_ = executionReport_;
                                processor.session_.event_ = processor.session_.event_OpenOcoOrdersRequestStopCalculatedReport_1313_13_1162_13_;
                            }
                            // The context is copied into State_1313_13_1164_17's field before this
                            // state's own field is cleared.
                            processor.state_1313_13_1164_17_OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1162_13_OpenOcoOrdersRequestClientContext_;
                            processor.state_1313_13_1162_13_OpenOcoOrdersRequestClientContext_ = null;
                            processor.NextState(ClientRequestProcessor.state_1313_13_1164_17_);
                            return;
                        }
                    }
                    if(Is.ExecutionReport(message))
                    {
                        ExecutionReport executionReport_ = Cast.ExecutionReport(message);
                        // A rejected limit report is not matched in this state and goes to the
                        // base State.
                        if(executionReport_.Type == OrderType.Stop && executionReport_.ExecType == ExecutionType.Rejected)
                        {
                            if(processor.session_.event_ == null)
                            {
                                processor.session_.event_OpenOcoOrdersRequestStopRejectReport_1313_13_1162_13_.OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1162_13_OpenOcoOrdersRequestClientContext_;
                                processor.session_.event_OpenOcoOrdersRequestStopRejectReport_1313_13_1162_13_.ExecutionReport_ = executionReport_;
                                processor.session_.event_ = processor.session_.event_OpenOcoOrdersRequestStopRejectReport_1313_13_1162_13_;
                            }
                            // This stop rejection ends the request outright, while the same kind
                            // of report in State_1313_13_1164_17 leads to a further state instead.
                            processor.state_1313_13_1162_13_OpenOcoOrdersRequestClientContext_ = null;
                            processor.Complete();
                            return;
                        }
                    }
                    base.ProcessReceive(message, processor);
                    return;
                }

                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    // A non-null field means the stop's Calculated or Rejected report has not yet
                    // arrived.
                    if(processor.state_1313_13_1162_13_OpenOcoOrdersRequestClientContext_ != null)
                    {
                        contextList.Add(processor.state_1313_13_1162_13_OpenOcoOrdersRequestClientContext_);
                    }
                }
            }

            /// <summary>
            /// Branching point after the stop's Calculated report: stop and limit reports lead down
            /// separate paths. Example path to completion: Stop New, Stop Calculated, Stop New,
            /// Stop Calculated, Stop Replaced, Stop Calculated, passing through
            /// State_1313_13_1160_9, 1162_13, this state, 1166_21, 1168_25 and 1170_29.
            /// </summary>
            private class State_1313_13_1164_17 : State
            {
                public State_1313_13_1164_17() : base("State_1313_13_1164_17")
                { 
                }

                /// <summary>
                /// Has five branches keyed on Type and ExecType. Stop/New goes to
                /// State_1313_13_1166_21, Limit/New goes to State_1313_13_1180_21, and
                /// Stop/Cancelled completes. Limit/Rejected goes to State_1313_13_1197_21 and
                /// Stop/Rejected goes to State_1313_13_1201_21. No two branches share both values,
                /// so at most one can match a given report.
                /// </summary>
                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    if(Is.ExecutionReport(message))
                    {
                        ExecutionReport executionReport_ = Cast.ExecutionReport(message);
                        if(executionReport_.Type == OrderType.Stop && executionReport_.ExecType == ExecutionType.New)
                        {
                            if(processor.session_.event_ == null)
                            {
                                processor.session_.event_OpenOcoOrdersRequestStopNewReport_1313_13_1164_17_.OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1164_17_OpenOcoOrdersRequestClientContext_;
                                processor.session_.event_OpenOcoOrdersRequestStopNewReport_1313_13_1164_17_.ExecutionReport_ = executionReport_;
                                processor.session_.event_ = processor.session_.event_OpenOcoOrdersRequestStopNewReport_1313_13_1164_17_;
                            }
                            // The context moves to State_1313_13_1166_21's field, copied first and
                            // then cleared here.
                            processor.state_1313_13_1166_21_OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1164_17_OpenOcoOrdersRequestClientContext_;
                            processor.state_1313_13_1164_17_OpenOcoOrdersRequestClientContext_ = null;
                            processor.NextState(ClientRequestProcessor.state_1313_13_1166_21_);
                            return;
                        }
                    }
                    if(Is.ExecutionReport(message))
                    {
                        ExecutionReport executionReport_ = Cast.ExecutionReport(message);
                        // Example: a Limit report with ExecType New starts the limit path at
                        // State_1313_13_1180_21; a Stop report with the same ExecType was already
                        // taken by the branch above.
                        if(executionReport_.Type == OrderType.Limit && executionReport_.ExecType == ExecutionType.New)
                        {
                            if(processor.session_.event_ == null)
                            {
                                processor.session_.event_OpenOcoOrdersRequestLimitNewReport_1313_13_1164_17_.OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1164_17_OpenOcoOrdersRequestClientContext_;
                                processor.session_.event_OpenOcoOrdersRequestLimitNewReport_1313_13_1164_17_.ExecutionReport_ = executionReport_;
                                processor.session_.event_ = processor.session_.event_OpenOcoOrdersRequestLimitNewReport_1313_13_1164_17_;
                            }
                            // Hand-off to State_1313_13_1180_21 follows the same copy-then-clear
                            // order.
                            processor.state_1313_13_1180_21_OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1164_17_OpenOcoOrdersRequestClientContext_;
                            processor.state_1313_13_1164_17_OpenOcoOrdersRequestClientContext_ = null;
                            processor.NextState(ClientRequestProcessor.state_1313_13_1180_21_);
                            return;
                        }
                    }
                    if(Is.ExecutionReport(message))
                    {
                        ExecutionReport executionReport_ = Cast.ExecutionReport(message);
                        // A cancelled stop report is the only branch in this state that ends the
                        // request instead of moving it on.
                        if(executionReport_.Type == OrderType.Stop && executionReport_.ExecType == ExecutionType.Cancelled)
                        {
                            if(processor.session_.event_ == null)
                            {
                                processor.session_.event_OpenOcoOrdersRequestStopCancelledReport_1313_13_1164_17_.OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1164_17_OpenOcoOrdersRequestClientContext_;
                                processor.session_.event_OpenOcoOrdersRequestStopCancelledReport_1313_13_1164_17_.ExecutionReport_ = executionReport_;
                                processor.session_.event_ = processor.session_.event_OpenOcoOrdersRequestStopCancelledReport_1313_13_1164_17_;
                            }
                            // Cleared before Complete, since no later state takes this context.
                            processor.state_1313_13_1164_17_OpenOcoOrdersRequestClientContext_ = null;
                            processor.Complete();
                            return;
                        }
                    }
                    if(Is.ExecutionReport(message))
                    {
                        ExecutionReport executionReport_ = Cast.ExecutionReport(message);
                        // A rejected limit report does not end the request here; the context moves
                        // on to State_1313_13_1197_21.
                        if(executionReport_.Type == OrderType.Limit && executionReport_.ExecType == ExecutionType.Rejected)
                        {
                            if(processor.session_.event_ == null)
                            {
                                processor.session_.event_OpenOcoOrdersRequestLimitRejectReport_1313_13_1164_17_.OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1164_17_OpenOcoOrdersRequestClientContext_;
                                processor.session_.event_OpenOcoOrdersRequestLimitRejectReport_1313_13_1164_17_.ExecutionReport_ = executionReport_;
                                processor.session_.event_ = processor.session_.event_OpenOcoOrdersRequestLimitRejectReport_1313_13_1164_17_;
                            }
                            // The context is copied into State_1313_13_1197_21's field before this
                            // state's field is cleared.
                            processor.state_1313_13_1197_21_OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1164_17_OpenOcoOrdersRequestClientContext_;
                            processor.state_1313_13_1164_17_OpenOcoOrdersRequestClientContext_ = null;
                            processor.NextState(ClientRequestProcessor.state_1313_13_1197_21_);
                            return;
                        }
                    }
                    if(Is.ExecutionReport(message))
                    {
                        ExecutionReport executionReport_ = Cast.ExecutionReport(message);
                        // A rejected stop report completed the request in State_1313_13_1162_13,
                        // but in this state it moves on to State_1313_13_1201_21.
                        if(executionReport_.Type == OrderType.Stop && executionReport_.ExecType == ExecutionType.Rejected)
                        {
                            if(processor.session_.event_ == null)
                            {
                                processor.session_.event_OpenOcoOrdersRequestStopRejectReport_1313_13_1164_17_.OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1164_17_OpenOcoOrdersRequestClientContext_;
                                processor.session_.event_OpenOcoOrdersRequestStopRejectReport_1313_13_1164_17_.ExecutionReport_ = executionReport_;
                                processor.session_.event_ = processor.session_.event_OpenOcoOrdersRequestStopRejectReport_1313_13_1164_17_;
                            }
                            // Copy then clear, so State_1313_13_1201_21 holds the context and this
                            // state no longer does.
                            processor.state_1313_13_1201_21_OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1164_17_OpenOcoOrdersRequestClientContext_;
                            processor.state_1313_13_1164_17_OpenOcoOrdersRequestClientContext_ = null;
                            processor.NextState(ClientRequestProcessor.state_1313_13_1201_21_);
                            return;
                        }
                    }
                    // Reports matching none of the five pairs, for example a Limit Cancelled or
                    // Stop Replaced report, go to the base State with the context kept here.
                    base.ProcessReceive(message, processor);
                    return;
                }

                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    // The context is reported while this state still waits for one of its five
                    // reports.
                    if(processor.state_1313_13_1164_17_OpenOcoOrdersRequestClientContext_ != null)
                    {
                        contextList.Add(processor.state_1313_13_1164_17_OpenOcoOrdersRequestClientContext_);
                    }
                }
            }

            /// <summary>
            /// Follows a Stop New report in State_1313_13_1164_17. The stop's Calculated report
            /// moves on to State_1313_13_1168_25, and the stop's rejection moves on to
            /// State_1313_13_1175_25; neither branch completes the request.
            /// </summary>
            private class State_1313_13_1166_21 : State
            {
                public State_1313_13_1166_21() : base("State_1313_13_1166_21")
                { 
                }

                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    if(Is.ExecutionReport(message))
                    {
                        ExecutionReport executionReport_ = Cast.ExecutionReport(message);
                        // Example: Stop with ExecType Calculated moves the flow to
                        // State_1313_13_1168_25, which then waits for a Replaced report.
                        if(executionReport_.Type == OrderType.Stop && executionReport_.ExecType == ExecutionType.Calculated)
                        {
                            if(processor.session_.event_ == null)
                            {
                                processor.session_.event_OpenOcoOrdersRequestStopCalculatedReport_1313_13_1166_21_.OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1166_21_OpenOcoOrdersRequestClientContext_;
                                processor.session_.event_OpenOcoOrdersRequestStopCalculatedReport_1313_13_1166_21_.ExecutionReport_ = executionReport_;
                                processor.session_.event_ = processor.session_.event_OpenOcoOrdersRequestStopCalculatedReport_1313_13_1166_21_;
                            }
                            // Copy before clear, as in every forwarding branch.
                            processor.state_1313_13_1168_25_OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1166_21_OpenOcoOrdersRequestClientContext_;
                            processor.state_1313_13_1166_21_OpenOcoOrdersRequestClientContext_ = null;
                            processor.NextState(ClientRequestProcessor.state_1313_13_1168_25_);
                            return;
                        }
                    }
                    if(Is.ExecutionReport(message))
                    {
                        ExecutionReport executionReport_ = Cast.ExecutionReport(message);
                        // A stop rejection here does not finish the request: State_1313_13_1175_25
                        // then waits for the stop's Cancelled report.
                        if(executionReport_.Type == OrderType.Stop && executionReport_.ExecType == ExecutionType.Rejected)
                        {
                            if(processor.session_.event_ == null)
                            {
                                processor.session_.event_OpenOcoOrdersRequestStopRejectReport_1313_13_1166_21_.OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1166_21_OpenOcoOrdersRequestClientContext_;
                                processor.session_.event_OpenOcoOrdersRequestStopRejectReport_1313_13_1166_21_.ExecutionReport_ = executionReport_;
                                processor.session_.event_ = processor.session_.event_OpenOcoOrdersRequestStopRejectReport_1313_13_1166_21_;
                            }
                            processor.state_1313_13_1175_25_OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1166_21_OpenOcoOrdersRequestClientContext_;
                            processor.state_1313_13_1166_21_OpenOcoOrdersRequestClientContext_ = null;
                            processor.NextState(ClientRequestProcessor.state_1313_13_1175_25_);
                            return;
                        }
                    }
                    // Limit reports are not handled in this state and go to the base State.
                    base.ProcessReceive(message, processor);
                    return;
                }

                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if(processor.state_1313_13_1166_21_OpenOcoOrdersRequestClientContext_ != null)
                    {
                        contextList.Add(processor.state_1313_13_1166_21_OpenOcoOrdersRequestClientContext_);
                    }
                }
            }

            /// <summary>
            /// Waits only for a Replaced stop report and then moves on to State_1313_13_1170_29;
            /// every other message goes to the base State with the context kept here.
            /// </summary>
            private class State_1313_13_1168_25 : State
            {
                public State_1313_13_1168_25() : base("State_1313_13_1168_25")
                { 
                }

                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    if(Is.ExecutionReport(message))
                    {
                        ExecutionReport executionReport_ = Cast.ExecutionReport(message);
                        // Only ExecType Replaced on a Stop order advances; a second Calculated
                        // report does not.
                        if(executionReport_.Type == OrderType.Stop && executionReport_.ExecType == ExecutionType.Replaced)
                        {
                            if(processor.session_.event_ == null)
                            {
                                processor.session_.event_OpenOcoOrdersRequestStopReplaceReport_1313_13_1168_25_.OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1168_25_OpenOcoOrdersRequestClientContext_;
                                processor.session_.event_OpenOcoOrdersRequestStopReplaceReport_1313_13_1168_25_.ExecutionReport_ = executionReport_;
                                processor.session_.event_ = processor.session_.event_OpenOcoOrdersRequestStopReplaceReport_1313_13_1168_25_;
                            }
                            // The context moves into State_1313_13_1170_29's field, copied first
                            // and then cleared here.
                            processor.state_1313_13_1170_29_OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1168_25_OpenOcoOrdersRequestClientContext_;
                            processor.state_1313_13_1168_25_OpenOcoOrdersRequestClientContext_ = null;
                            processor.NextState(ClientRequestProcessor.state_1313_13_1170_29_);
                            return;
                        }
                    }
                    base.ProcessReceive(message, processor);
                    return;
                }

                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    // Reports the context while the Replaced report is still awaited.
                    if(processor.state_1313_13_1168_25_OpenOcoOrdersRequestClientContext_ != null)
                    {
                        contextList.Add(processor.state_1313_13_1168_25_OpenOcoOrdersRequestClientContext_);
                    }
                }
            }

            /// <summary>
            /// Ends the replace path: the stop's Calculated report after the replacement completes
            /// the request.
            /// </summary>
            private class State_1313_13_1170_29 : State
            {
                public State_1313_13_1170_29() : base("State_1313_13_1170_29")
                { 
                }

                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    if(Is.ExecutionReport(message))
                    {
                        ExecutionReport executionReport_ = Cast.ExecutionReport(message);
                        // The same Stop/Calculated pair that forwarded the request in
                        // State_1313_13_1162_13 and State_1313_13_1166_21 completes it in this
                        // state.
                        if(executionReport_.Type == OrderType.Stop && executionReport_.ExecType == ExecutionType.Calculated)
                        {
                            if(processor.session_.event_ == null)
                            {
                                processor.session_.event_OpenOcoOrdersRequestStopCalculatedReport_1313_13_1170_29_.OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1170_29_OpenOcoOrdersRequestClientContext_;
                                processor.session_.event_OpenOcoOrdersRequestStopCalculatedReport_1313_13_1170_29_.ExecutionReport_ = executionReport_;
                                processor.session_.event_ = processor.session_.event_OpenOcoOrdersRequestStopCalculatedReport_1313_13_1170_29_;
                            }
                            // Cleared before Complete, leaving ProcessDisconnect nothing to add.
                            processor.state_1313_13_1170_29_OpenOcoOrdersRequestClientContext_ = null;
                            processor.Complete();
                            return;
                        }
                    }
                    base.ProcessReceive(message, processor);
                    return;
                }

                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if(processor.state_1313_13_1170_29_OpenOcoOrdersRequestClientContext_ != null)
                    {
                        contextList.Add(processor.state_1313_13_1170_29_OpenOcoOrdersRequestClientContext_);
                    }
                }
            }

            /// <summary>
            /// Ends the stop-rejected path from State_1313_13_1166_21 when the stop's Cancelled
            /// report arrives.
            /// </summary>
            private class State_1313_13_1175_25 : State
            {
                public State_1313_13_1175_25() : base("State_1313_13_1175_25")
                { 
                }

                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    if(Is.ExecutionReport(message))
                    {
                        ExecutionReport executionReport_ = Cast.ExecutionReport(message);
                        // Only a cancelled stop report is accepted; a cancelled limit report goes
                        // to the base State.
                        if(executionReport_.Type == OrderType.Stop && executionReport_.ExecType == ExecutionType.Cancelled)
                        {
                            if(processor.session_.event_ == null)
                            {
                                processor.session_.event_OpenOcoOrdersRequestStopCancelledReport_1313_13_1175_25_.OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1175_25_OpenOcoOrdersRequestClientContext_;
                                processor.session_.event_OpenOcoOrdersRequestStopCancelledReport_1313_13_1175_25_.ExecutionReport_ = executionReport_;
                                processor.session_.event_ = processor.session_.event_OpenOcoOrdersRequestStopCancelledReport_1313_13_1175_25_;
                            }
                            // Cleared before Complete so no later disconnect picks this context up
                            // from this state.
                            processor.state_1313_13_1175_25_OpenOcoOrdersRequestClientContext_ = null;
                            processor.Complete();
                            return;
                        }
                    }
                    base.ProcessReceive(message, processor);
                    return;
                }

                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if(processor.state_1313_13_1175_25_OpenOcoOrdersRequestClientContext_ != null)
                    {
                        contextList.Add(processor.state_1313_13_1175_25_OpenOcoOrdersRequestClientContext_);
                    }
                }
            }

            /// <summary>
            /// Start of the limit path from State_1313_13_1164_17. The limit's Calculated report
            /// moves on to State_1313_13_1182_25, and the limit's rejection moves on to
            /// State_1313_13_1189_25; neither ends the request here.
            /// </summary>
            private class State_1313_13_1180_21 : State
            {
                public State_1313_13_1180_21() : base("State_1313_13_1180_21")
                { 
                }

                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    if(Is.ExecutionReport(message))
                    {
                        ExecutionReport executionReport_ = Cast.ExecutionReport(message);
                        // Example: a Limit report with ExecType Calculated moves the context to
                        // State_1313_13_1182_25.
                        if(executionReport_.Type == OrderType.Limit && executionReport_.ExecType == ExecutionType.Calculated)
                        {
                            if(processor.session_.event_ == null)
                            {
                                processor.session_.event_OpenOcoOrdersRequestLimitCalculatedReport_1313_13_1180_21_.OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1180_21_OpenOcoOrdersRequestClientContext_;
                                processor.session_.event_OpenOcoOrdersRequestLimitCalculatedReport_1313_13_1180_21_.ExecutionReport_ = executionReport_;
                                processor.session_.event_ = processor.session_.event_OpenOcoOrdersRequestLimitCalculatedReport_1313_13_1180_21_;
                            }
                            // Copy before clear, so State_1313_13_1182_25 receives a non-null
                            // context.
                            processor.state_1313_13_1182_25_OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1180_21_OpenOcoOrdersRequestClientContext_;
                            processor.state_1313_13_1180_21_OpenOcoOrdersRequestClientContext_ = null;
                            processor.NextState(ClientRequestProcessor.state_1313_13_1182_25_);
                            return;
                        }
                    }
                    if(Is.ExecutionReport(message))
                    {
                        ExecutionReport executionReport_ = Cast.ExecutionReport(message);
                        // A limit rejection in this state leads to State_1313_13_1189_25 instead
                        // of completing.
                        if(executionReport_.Type == OrderType.Limit && executionReport_.ExecType == ExecutionType.Rejected)
                        {
                            if(processor.session_.event_ == null)
                            {
                                processor.session_.event_OpenOcoOrdersRequestLimitRejectReport_1313_13_1180_21_.OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1180_21_OpenOcoOrdersRequestClientContext_;
                                processor.session_.event_OpenOcoOrdersRequestLimitRejectReport_1313_13_1180_21_.ExecutionReport_ = executionReport_;
                                processor.session_.event_ = processor.session_.event_OpenOcoOrdersRequestLimitRejectReport_1313_13_1180_21_;
                            }
                            // The context moves into State_1313_13_1189_25's field before this one
                            // is cleared.
                            processor.state_1313_13_1189_25_OpenOcoOrdersRequestClientContext_ = processor.state_1313_13_1180_21_OpenOcoOrdersRequestClientContext_;
                            processor.state_1313_13_1180_21_OpenOcoOrdersRequestClientContext_ = null;
                            processor.NextState(ClientRequestProcessor.state_1313_13_1189_25_);
                            return;
                        }
                    }
                    // Stop reports are not handled in this state and go to the base State.
                    base.ProcessReceive(message, processor);
                    return;
                }

                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    // Reports the context while the limit's Calculated or Rejected report is still
                    // awaited.
                    if(processor.state_1313_13_1180_21_OpenOcoOrdersRequestClientContext_ != null)
                    {
                        contextList.Add(processor.state_1313_13_1180_21_OpenOcoOrdersRequestClientContext_);
                    }
                }
            }

            private partial class State_1313_13_1182_25 : State
            {
                /// <summary>
                /// Passes its class name to the base State, as each state here does.
                /// </summary>
                public State_1313_13_1182_25() : base("State_1313_13_1182_25")
                { 
                }
            }
        }
    }
}
