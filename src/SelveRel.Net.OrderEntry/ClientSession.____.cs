/*
 * Handles replies to a client's requests through State subclasses nested in
 * ClientRequestProcessor: a ProcessReceive override tests an incoming Message against the replies
 * it accepts, and a ProcessDisconnect override adds the request context the state still holds to a
 * caller's list. A matched reply fills one of the session's event objects with the pending context
 * and the message, then points session_.event_ at it, but only when session_.event_ is null, so an
 * event already waiting is not replaced. The context sits in a per-state field on the processor. A
 * state either clears that field and calls processor.Complete(), or copies it into the next
 * state's field, clears its own field and calls processor.NextState. The split, dividend and
 * merger-and-acquisition list states finish on their first report or reject, while the new-order
 * states step through a chain of ExecutionReports, such as a limit IOC order going from New to
 * Calculated to Executing to Fill.
 */
using System;
using System.Collections.Generic;
using SelveRel.Net.Core;

namespace SelveRel.Net.OrderEntry
{
    public partial class ClientSession : IDisposable
    {
        #region ##AUTO-SDL##

        private partial class ClientRequestProcessor
        {
        #region ##_1265_13_##

            private partial class State_1265_13 : State
            {
                /// <summary>
                /// Adds the pending position-list context to contextList only while this state
                /// still holds it; a null field adds nothing, so each call appends at most one
                /// entry.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if (processor.state_1265_13_PositionListRequestClientContext_ != null)
                    {
                        contextList.Add(processor.state_1265_13_PositionListRequestClientContext_);
                    }
                }
            }

        #endregion
        #region ##_1272_13_##

            /// <summary>
            /// Waits for the answer to a split-list request; either a SplitListReport or a Reject
            /// ends the request, so this state never passes its context on to another state.
            /// </summary>
            private class State_1272_13 : State
            {
                /// <summary>
                /// The string passed to base is this state's name, spelled the same as the class.
                /// </summary>
                public State_1272_13() : base("State_1272_13")
                {
                }

                /// <summary>
                /// Tests for the report before the reject and returns on the first match; a message
                /// that is neither goes to the base handler.
                /// </summary>
                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    // Is.SplitListReport guards the cast on the next line, so Cast.SplitListReport
                    // is only given a message already known to be of that type.
                    if (Is.SplitListReport(message))
                    {
                        var splitListReport = Cast.SplitListReport(message);
                        // Only an empty event slot is filled: if another event is already waiting
                        // in session_.event_, this report raises nothing, but the context is still
                        // cleared and the request completed below.
                        if (processor.session_.event_ == null)
                        {
                            // The event carries both the original request context and the report,
                            // so code that reads session_.event_ can pair the answer with the
                            // request it belongs to.
                            processor.session_.event_SplitListReport_1272_13_.SplitListRequestClientContext_ = processor.state_1272_13_SplitListRequestClientContext_;
                            processor.session_.event_SplitListReport_1272_13_.SplitListReport_ = splitListReport;
                            // event_ is set only after both fields of the event object are
                            // assigned, so the event it names already holds the context and the
                            // report.
                            processor.session_.event_ = processor.session_.event_SplitListReport_1272_13_;
                        }

                        // Clearing the field before Complete means a later ProcessDisconnect on
                        // this state adds nothing, so the same context is not reported both as
                        // answered and as still pending.
                        processor.state_1272_13_SplitListRequestClientContext_ = null;

                        // Complete is called rather than NextState, because in this state one
                        // reply settles the split-list request.
                        processor.Complete();
                        return;
                    }

                    // A Reject is the other accepted answer; it runs the same fill, clear and
                    // complete sequence as the report, storing the reject in Reject_ instead of a
                    // report.
                    if (Is.Reject(message))
                    {
                        var reject = Cast.Reject(message);
                        // Same empty-slot rule as the report branch: the SplitListReject event is
                        // raised only when session_.event_ is null.
                        if (processor.session_.event_ == null)
                        {
                            processor.session_.event_SplitListReject_1272_13_.SplitListRequestClientContext_ = processor.state_1272_13_SplitListRequestClientContext_;
                            processor.session_.event_SplitListReject_1272_13_.Reject_ = reject;
                            processor.session_.event_ = processor.session_.event_SplitListReject_1272_13_;
                        }

                        // The context is dropped whether or not the reject event was raised.
                        processor.state_1272_13_SplitListRequestClientContext_ = null;

                        processor.Complete();
                        return;
                    }

                    // Anything else goes to State's own ProcessReceive; this override does not
                    // touch state_1272_13_SplitListRequestClientContext_ on that path, so the
                    // request stays pending.
                    base.ProcessReceive(message, processor);
                }

                /// <summary>
                /// Reports the split-list context that is still waiting for an answer; once a
                /// report or reject has cleared the field, nothing is added.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if (processor.state_1272_13_SplitListRequestClientContext_ != null)
                    {
                        contextList.Add(processor.state_1272_13_SplitListRequestClientContext_);
                    }
                }
            }

        #endregion
        #region ##_1279_13_##

            /// <summary>
            /// Handles the reply to a dividend-list request with the same two outcomes as the
            /// split-list state: a DividendListReport or a Reject, either of which ends the
            /// request.
            /// </summary>
            private class State_1279_13 : State
            {
                public State_1279_13() : base("State_1279_13")
                {
                }

                /// <summary>
                /// The report test runs first, then the reject test; each match returns at once, so
                /// one message runs at most one branch.
                /// </summary>
                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    if (Is.DividendListReport(message))
                    {
                        var dividendListReport = Cast.DividendListReport(message);
                        // With an event already in session_.event_, neither DividendListReport nor
                        // DividendListReject is raised, yet the state still clears its context and
                        // completes.
                        if (processor.session_.event_ == null)
                        {
                            // Example: a DividendListReport arriving while session_.event_ is null
                            // leaves event_ pointing at event_DividendListReport_1279_13_, whose
                            // context field now holds the request taken from
                            // state_1279_13_DividendListRequestClientContext_.
                            processor.session_.event_DividendListReport_1279_13_.DividendListRequestClientContext_ = processor.state_1279_13_DividendListRequestClientContext_;
                            processor.session_.event_DividendListReport_1279_13_.DividendListReport_ = dividendListReport;
                            processor.session_.event_ = processor.session_.event_DividendListReport_1279_13_;
                        }

                        // When the event was filled, the assignment above has already copied the
                        // context, so nulling the field here loses nothing the event needs.
                        processor.state_1279_13_DividendListRequestClientContext_ = null;

                        processor.Complete();
                        return;
                    }

                    // Any Reject message is taken as the rejection of the dividend-list request;
                    // no field of the reject is examined before it is used.
                    if (Is.Reject(message))
                    {
                        var reject = Cast.Reject(message);
                        if (processor.session_.event_ == null)
                        {
                            processor.session_.event_DividendListReject_1279_13_.DividendListRequestClientContext_ = processor.state_1279_13_DividendListRequestClientContext_;
                            processor.session_.event_DividendListReject_1279_13_.Reject_ = reject;
                            processor.session_.event_ = processor.session_.event_DividendListReject_1279_13_;
                        }

                        // Cleared on the reject path as well, so a disconnect after the reject
                        // does not report the request again.
                        processor.state_1279_13_DividendListRequestClientContext_ = null;

                        processor.Complete();
                        return;
                    }

                    // Unmatched messages leave state_1279_13_DividendListRequestClientContext_ set
                    // as far as this override goes, so a later disconnect can still report the
                    // request.
                    base.ProcessReceive(message, processor);
                }

                /// <summary>
                /// Adds at most one context, the dividend-list request this state is still waiting
                /// on.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if (processor.state_1279_13_DividendListRequestClientContext_ != null)
                    {
                        contextList.Add(processor.state_1279_13_DividendListRequestClientContext_);
                    }
                }
            }

        #endregion
        #region ##_1286_13_##

            /// <summary>
            /// Merger-and-acquisition list state: a MergerAndAcquisitionListReport or a Reject
            /// settles the request and completes the processor, with no further state.
            /// </summary>
            private class State_1286_13 : State
            {
                public State_1286_13() : base("State_1286_13")
                {
                }

                /// <summary>
                /// Same two-branch pattern as the split and dividend states, differing only in the
                /// report type tested and the event objects filled.
                /// </summary>
                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    if (Is.MergerAndAcquisitionListReport(message))
                    {
                        var mergerAndAcquisitionListReport = Cast.MergerAndAcquisitionListReport(message);
                        // A report arriving while another event is pending still finishes the
                        // request but adds no MergerAndAcquisitionListReport event.
                        if (processor.session_.event_ == null)
                        {
                            processor.session_.event_MergerAndAcquisitionListReport_1286_13_.MergerAndAcquisitionListRequestClientContext_ = processor.state_1286_13_MergerAndAcquisitionListRequestClientContext_;
                            processor.session_.event_MergerAndAcquisitionListReport_1286_13_.MergerAndAcquisitionListReport_ = mergerAndAcquisitionListReport;
                            processor.session_.event_ = processor.session_.event_MergerAndAcquisitionListReport_1286_13_;
                        }

                        // Nulling the context after it was handed to the event keeps
                        // ProcessDisconnect from reporting a request that already has its answer.
                        processor.state_1286_13_MergerAndAcquisitionListRequestClientContext_ = null;

                        processor.Complete();
                        return;
                    }

                    // A reject is accepted as this request's answer without checking any of its
                    // fields.
                    if (Is.Reject(message))
                    {
                        var reject = Cast.Reject(message);
                        if (processor.session_.event_ == null)
                        {
                            processor.session_.event_MergerAndAcquisitionListReject_1286_13_.MergerAndAcquisitionListRequestClientContext_ = processor.state_1286_13_MergerAndAcquisitionListRequestClientContext_;
                            processor.session_.event_MergerAndAcquisitionListReject_1286_13_.Reject_ = reject;
                            processor.session_.event_ = processor.session_.event_MergerAndAcquisitionListReject_1286_13_;
                        }

                        // As on the report path, the context is cleared before Complete.
                        processor.state_1286_13_MergerAndAcquisitionListRequestClientContext_ = null;

                        processor.Complete();
                        return;
                    }

                    // Messages other than the report or a Reject are left to the base State
                    // handler.
                    base.ProcessReceive(message, processor);
                }

                /// <summary>
                /// Reports the merger-and-acquisition request context only while it is still
                /// unanswered.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if (processor.state_1286_13_MergerAndAcquisitionListRequestClientContext_ != null)
                    {
                        contextList.Add(processor.state_1286_13_MergerAndAcquisitionListRequestClientContext_);
                    }
                }
            }

        #endregion
        #region ##_1293_13_1008_9_##

            /// <summary>
            /// First state of a new single order: it sorts the order's first ExecutionReport by
            /// order type, exec type and flags, and either ends the request or moves its context to
            /// the state that handles that kind of order next.
            /// </summary>
            private class State_1293_13_1008_9 : State
            {
                public State_1293_13_1008_9() : base("State_1293_13_1008_9")
                {
                }

                /// <summary>
                /// Branches are tried top to bottom and the order matters: a market New report also
                /// satisfies the plain New test, so the market and limit IOC tests must come first.
                /// Example: Type Limit, ExecType New, ImmediateOrCancelFlag false fails the first
                /// two tests, matches the third and moves to State_1293_13_1050_13.
                /// </summary>
                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    // Each block repeats the Is.ExecutionReport test and cast; a report that fails
                    // a block's field test falls into the next block instead of returning.
                    if (Is.ExecutionReport(message))
                    {
                        var newOrderSingleMarketNewReport = Cast.ExecutionReport(message);
                        // A market order acknowledged as New continues in the market fill state.
                        if (newOrderSingleMarketNewReport.Type == OrderType.Market &&
                            newOrderSingleMarketNewReport.ExecType == ExecutionType.New)
                        {
                            // The NewOrderSingleMarketNewReport event is raised only into an empty
                            // session_.event_ slot; the transition below happens either way.
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_NewOrderSingleMarketNewReport_1293_13_1008_9_.NewOrderSingleClientContext_ = processor.state_1293_13_1008_9_NewOrderSingleClientContext_;
                                processor.session_.event_NewOrderSingleMarketNewReport_1293_13_1008_9_.ExecutionReport_ = newOrderSingleMarketNewReport;
                                processor.session_.event_ = processor.session_.event_NewOrderSingleMarketNewReport_1293_13_1008_9_;
                            }
                         
                            // Copy first, then clear: the context has to reach the next state's
                            // field before this state's field is nulled, or the next state would
                            // start with no context.
                            processor.state_1293_13_1010_13_NewOrderSingleClientContext_ = processor.state_1293_13_1008_9_NewOrderSingleClientContext_;
                            processor.state_1293_13_1008_9_NewOrderSingleClientContext_ = null;
                            // NextState rather than Complete keeps the request open, so later
                            // reports for this order are handled by State_1293_13_1010_13.
                            processor.NextState(state_1293_13_1010_13_);
                            return;
                        }
                    }

                    if (Is.ExecutionReport(message))
                    {
                        var newOrderSingleLimitIocNewReport = Cast.ExecutionReport(message);
                        // A limit New report counts as IOC only with ImmediateOrCancelFlag set;
                        // without the flag it reaches the plain New branch below.
                        if (newOrderSingleLimitIocNewReport.Type == OrderType.Limit &&
                            newOrderSingleLimitIocNewReport.ExecType == ExecutionType.New &&
                            newOrderSingleLimitIocNewReport.ImmediateOrCancelFlag)
                        {
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_NewOrderSingleLimitIocNewReport_1293_13_1008_9_.NewOrderSingleClientContext_ = processor.state_1293_13_1008_9_NewOrderSingleClientContext_;
                                processor.session_.event_NewOrderSingleLimitIocNewReport_1293_13_1008_9_.ExecutionReport_ = newOrderSingleLimitIocNewReport;
                                processor.session_.event_ = processor.session_.event_NewOrderSingleLimitIocNewReport_1293_13_1008_9_;
                            }
                         
                            // Hands the context to State_1293_13_1023_13, which accepts the IOC
                            // order's Calculated or Rejected report next.
                            processor.state_1293_13_1023_13_NewOrderSingleClientContext_ = processor.state_1293_13_1008_9_NewOrderSingleClientContext_;
                            processor.state_1293_13_1008_9_NewOrderSingleClientContext_ = null;
                            processor.NextState(state_1293_13_1023_13_);
                            return;
                        }
                    }

                    // Takes any New report the two tests above rejected, whatever its order type
                    // or flags.
                    if (Is.ExecutionReport(message))
                    {
                        var newOrderSingleNewReport = Cast.ExecutionReport(message);
                        if (newOrderSingleNewReport.ExecType == ExecutionType.New)
                        {
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_NewOrderSingleNewReport_1293_13_1008_9_.NewOrderSingleClientContext_ = processor.state_1293_13_1008_9_NewOrderSingleClientContext_;
                                processor.session_.event_NewOrderSingleNewReport_1293_13_1008_9_.ExecutionReport_ = newOrderSingleNewReport;
                                processor.session_.event_ = processor.session_.event_NewOrderSingleNewReport_1293_13_1008_9_;
                            }
                         
                            // These orders continue in State_1293_13_1050_13, which reads the
                            // context from state_1293_13_1050_13_NewOrderSingleClientContext_.
                            processor.state_1293_13_1050_13_NewOrderSingleClientContext_ = processor.state_1293_13_1008_9_NewOrderSingleClientContext_;
                            processor.state_1293_13_1008_9_NewOrderSingleClientContext_ = null;
                            processor.NextState(state_1293_13_1050_13_);
                            return;
                        }
                    }

                    // A Rejected ExecutionReport ends the order here for any order type; reports
                    // with other exec types, such as Fill, match no branch in this state and reach
                    // base.ProcessReceive.
                    if (Is.ExecutionReport(message))
                    {
                        var newOrderSingleRejectReport = Cast.ExecutionReport(message);
                        if (newOrderSingleRejectReport.ExecType == ExecutionType.Rejected)
                        {
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_NewOrderSingleRejectReport_1293_13_1008_9_.NewOrderSingleClientContext_ = processor.state_1293_13_1008_9_NewOrderSingleClientContext_;
                                processor.session_.event_NewOrderSingleRejectReport_1293_13_1008_9_.ExecutionReport_ = newOrderSingleRejectReport;
                                processor.session_.event_ = processor.session_.event_NewOrderSingleRejectReport_1293_13_1008_9_;
                            }

                            // Cleared before Complete so that ProcessDisconnect does not report
                            // the rejected order as pending.
                            processor.state_1293_13_1008_9_NewOrderSingleClientContext_ = null;

                            processor.Complete();
                            return;
                        }
                    }

                    // A Reject message, as distinct from a rejected ExecutionReport, also ends the
                    // order; it raises NewOrderSingleReject rather than
                    // NewOrderSingleRejectReport.
                    if (Is.Reject(message))
                    {
                        var newOrderSingleReject = Cast.Reject(message);
                        if (processor.session_.event_ == null)
                        {
                            processor.session_.event_NewOrderSingleReject_1293_13_1008_9_.NewOrderSingleClientContext_ = processor.state_1293_13_1008_9_NewOrderSingleClientContext_;
                            processor.session_.event_NewOrderSingleReject_1293_13_1008_9_.Reject_ = newOrderSingleReject;
                            processor.session_.event_ = processor.session_.event_NewOrderSingleReject_1293_13_1008_9_;
                        }

                        // The context is dropped whether or not the reject event could be raised.
                        processor.state_1293_13_1008_9_NewOrderSingleClientContext_ = null;

                        processor.Complete();
                        return;
                    }

                    // Messages no branch accepted go to the base handler, and the order keeps its
                    // context in this state.
                    base.ProcessReceive(message, processor);
                }

                /// <summary>
                /// Reports the order context only while this first state still owns it; after any
                /// branch above it has either moved to another state's field or been cleared.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if (processor.state_1293_13_1008_9_NewOrderSingleClientContext_ != null)
                    {
                        contextList.Add(processor.state_1293_13_1008_9_NewOrderSingleClientContext_);
                    }
                }
            }

        #endregion
        #region ##_1293_13_1010_13_##

            /// <summary>
            /// Market order after its New report: every report this state accepts is final, so each
            /// branch clears the context and completes the request.
            /// </summary>
            private class State_1293_13_1010_13 : State
            {
                public State_1293_13_1010_13() : base("State_1293_13_1010_13")
                {
                }

                /// <summary>
                /// Every test requires Type Market; a report for another order type, or with an
                /// exec type not tested here, falls through to base.ProcessReceive.
                /// </summary>
                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    if (Is.ExecutionReport(message))
                    {
                        var newOrderSingleMarketFillReport = Cast.ExecutionReport(message);
                        // A full fill ends the market order.
                        if (newOrderSingleMarketFillReport.Type == OrderType.Market &&
                            newOrderSingleMarketFillReport.ExecType == ExecutionType.Fill)
                        {
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_NewOrderSingleMarketFillReport_1293_13_1010_13_.NewOrderSingleClientContext_ = processor.state_1293_13_1010_13_NewOrderSingleClientContext_;
                                processor.session_.event_NewOrderSingleMarketFillReport_1293_13_1010_13_.ExecutionReport_ = newOrderSingleMarketFillReport;
                                processor.session_.event_ = processor.session_.event_NewOrderSingleMarketFillReport_1293_13_1010_13_;
                            }

                            processor.state_1293_13_1010_13_NewOrderSingleClientContext_ = null;

                            processor.Complete();
                            return;
                        }
                    }

                    if (Is.ExecutionReport(message))
                    {
                        var newOrderSingleMarketPartialFillReport = Cast.ExecutionReport(message);
                        // A partial fill is also treated as final here, completing the request
                        // just as a full fill does; this state has no later state to move to.
                        if (newOrderSingleMarketPartialFillReport.Type == OrderType.Market &&
                            newOrderSingleMarketPartialFillReport.ExecType == ExecutionType.PartialFill)
                        {
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_NewOrderSingleMarketPartialFillReport_1293_13_1010_13_.NewOrderSingleClientContext_ = processor.state_1293_13_1010_13_NewOrderSingleClientContext_;
                                processor.session_.event_NewOrderSingleMarketPartialFillReport_1293_13_1010_13_.ExecutionReport_ = newOrderSingleMarketPartialFillReport;
                                processor.session_.event_ = processor.session_.event_NewOrderSingleMarketPartialFillReport_1293_13_1010_13_;
                            }

                            processor.state_1293_13_1010_13_NewOrderSingleClientContext_ = null;

                            processor.Complete();
                            return;
                        }
                    }

                    if (Is.ExecutionReport(message))
                    {
                        var newOrderSingleContingentMarketReport = Cast.ExecutionReport(message);
                        // A Calculated report completes the order only when ContingentOrderFlag is
                        // set; a Calculated market report without the flag matches no branch.
                        if (newOrderSingleContingentMarketReport.Type == OrderType.Market &&
                            newOrderSingleContingentMarketReport.ExecType == ExecutionType.Calculated &&
                            newOrderSingleContingentMarketReport.ContingentOrderFlag)
                        {
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_NewOrderSingleContingentMarketReport_1293_13_1010_13_.NewOrderSingleClientContext_ = processor.state_1293_13_1010_13_NewOrderSingleClientContext_;
                                processor.session_.event_NewOrderSingleContingentMarketReport_1293_13_1010_13_.ExecutionReport_ = newOrderSingleContingentMarketReport;
                                processor.session_.event_ = processor.session_.event_NewOrderSingleContingentMarketReport_1293_13_1010_13_;
                            }

                            processor.state_1293_13_1010_13_NewOrderSingleClientContext_ = null;

                            processor.Complete();
                            return;
                        }
                    }

                    if (Is.ExecutionReport(message))
                    {
                        var newOrderSingleRejectReport = Cast.ExecutionReport(message);
                        // A Rejected report after New is accepted only for market orders, in line
                        // with this state's other tests.
                        if (newOrderSingleRejectReport.Type == OrderType.Market &&
                            newOrderSingleRejectReport.ExecType == ExecutionType.Rejected)
                        {
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_NewOrderSingleRejectReport_1293_13_1010_13_.NewOrderSingleClientContext_ = processor.state_1293_13_1010_13_NewOrderSingleClientContext_;
                                processor.session_.event_NewOrderSingleRejectReport_1293_13_1010_13_.ExecutionReport_ = newOrderSingleRejectReport;
                                processor.session_.event_ = processor.session_.event_NewOrderSingleRejectReport_1293_13_1010_13_;
                            }

                            // Each exit from this state nulls the field before Complete, so a
                            // later disconnect finds nothing to report.
                            processor.state_1293_13_1010_13_NewOrderSingleClientContext_ = null;

                            processor.Complete();
                            return;
                        }
                    }

                    // A report that matched no branch leaves the context in this state.
                    base.ProcessReceive(message, processor);
                }

                /// <summary>
                /// Reports the market order's context until one of the final reports above clears
                /// it.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if (processor.state_1293_13_1010_13_NewOrderSingleClientContext_ != null)
                    {
                        contextList.Add(processor.state_1293_13_1010_13_NewOrderSingleClientContext_);
                    }
                }
            }

        #endregion
        #region ##_1293_13_1023_13_##

            /// <summary>
            /// Limit IOC order after its New report: a Calculated report moves it on, and a
            /// Rejected report ends it.
            /// </summary>
            private class State_1293_13_1023_13 : State
            {
                public State_1293_13_1023_13() : base("State_1293_13_1023_13")
                {
                }

                /// <summary>
                /// Both tests require Type Limit and ImmediateOrCancelFlag; only the exec type
                /// chooses between moving on and finishing.
                /// </summary>
                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    if (Is.ExecutionReport(message))
                    {
                        var newOrderSingleLimitIocCalculatedReport = Cast.ExecutionReport(message);
                        // All three of Type Limit, ExecType Calculated and ImmediateOrCancelFlag
                        // must hold; Status is not read here, unlike in State_1293_13_1025_17.
                        if (newOrderSingleLimitIocCalculatedReport.Type == OrderType.Limit &&
                            newOrderSingleLimitIocCalculatedReport.ExecType == ExecutionType.Calculated &&
                            newOrderSingleLimitIocCalculatedReport.ImmediateOrCancelFlag)
                        {
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_NewOrderSingleLimitIocCalculatedReport_1293_13_1023_13_.NewOrderSingleClientContext_ = processor.state_1293_13_1023_13_NewOrderSingleClientContext_;
                                processor.session_.event_NewOrderSingleLimitIocCalculatedReport_1293_13_1023_13_.ExecutionReport_ = newOrderSingleLimitIocCalculatedReport;
                                processor.session_.event_ = processor.session_.event_NewOrderSingleLimitIocCalculatedReport_1293_13_1023_13_;
                            }
                         
                            // The context moves to State_1293_13_1025_17, where the order's
                            // execution outcome is awaited.
                            processor.state_1293_13_1025_17_NewOrderSingleClientContext_ = processor.state_1293_13_1023_13_NewOrderSingleClientContext_;
                            processor.state_1293_13_1023_13_NewOrderSingleClientContext_ = null;
                            processor.NextState(state_1293_13_1025_17_);
                            return;
                        }
                    }

                    if (Is.ExecutionReport(message))
                    {
                        var newOrderSingleLimitIocRejectReport = Cast.ExecutionReport(message);
                        // A limit IOC order rejected at this point ends without reaching any later
                        // state.
                        if (newOrderSingleLimitIocRejectReport.Type == OrderType.Limit &&
                            newOrderSingleLimitIocRejectReport.ExecType == ExecutionType.Rejected &&
                            newOrderSingleLimitIocRejectReport.ImmediateOrCancelFlag)
                        {
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_NewOrderSingleLimitIocRejectReport_1293_13_1023_13_.NewOrderSingleClientContext_ = processor.state_1293_13_1023_13_NewOrderSingleClientContext_;
                                processor.session_.event_NewOrderSingleLimitIocRejectReport_1293_13_1023_13_.ExecutionReport_ = newOrderSingleLimitIocRejectReport;
                                processor.session_.event_ = processor.session_.event_NewOrderSingleLimitIocRejectReport_1293_13_1023_13_;
                            }

                            // Nulled before Complete so ProcessDisconnect does not report the
                            // finished order.
                            processor.state_1293_13_1023_13_NewOrderSingleClientContext_ = null;

                            processor.Complete();
                            return;
                        }
                    }

                    // Other reports, including Fill or PartialFill at this point, are not accepted
                    // here and go to the base handler.
                    base.ProcessReceive(message, processor);
                }

                /// <summary>
                /// Reports the limit IOC context while the order waits for its Calculated report.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if (processor.state_1293_13_1023_13_NewOrderSingleClientContext_ != null)
                    {
                        contextList.Add(processor.state_1293_13_1023_13_NewOrderSingleClientContext_);
                    }
                }
            }

        #endregion
        #region ##_1293_13_1025_17_##

            /// <summary>
            /// Limit IOC order after its first Calculated report: the next report chooses among
            /// executing, a full fill, a partial fill and a reject.
            /// </summary>
            private class State_1293_13_1025_17 : State
            {
                public State_1293_13_1025_17() : base("State_1293_13_1025_17")
                {
                }

                /// <summary>
                /// The Executing test runs first and is the only one that reads Status; its
                /// Calculated exec type differs from the Fill, PartialFill and Rejected exec types
                /// tested below, so at most one branch can match a report.
                /// </summary>
                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    if (Is.ExecutionReport(message))
                    {
                        var newOrderSingleLimitIocExecutingReport = Cast.ExecutionReport(message);
                        if (newOrderSingleLimitIocExecutingReport.Type == OrderType.Limit &&
                            newOrderSingleLimitIocExecutingReport.ExecType == ExecutionType.Calculated &&
                            newOrderSingleLimitIocExecutingReport.Status == OrderStatus.Executing &&
                            newOrderSingleLimitIocExecutingReport.ImmediateOrCancelFlag)
                        {
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_NewOrderSingleLimitIocExecutingReport_1293_13_1025_17_.NewOrderSingleClientContext_ = processor.state_1293_13_1025_17_NewOrderSingleClientContext_;
                                processor.session_.event_NewOrderSingleLimitIocExecutingReport_1293_13_1025_17_.ExecutionReport_ = newOrderSingleLimitIocExecutingReport;
                                processor.session_.event_ = processor.session_.event_NewOrderSingleLimitIocExecutingReport_1293_13_1025_17_;
                            }
                         
                            // Executing moves the context to State_1293_13_1027_21, which waits
                            // for the fill outcome.
                            processor.state_1293_13_1027_21_NewOrderSingleClientContext_ = processor.state_1293_13_1025_17_NewOrderSingleClientContext_;
                            processor.state_1293_13_1025_17_NewOrderSingleClientContext_ = null;
                            processor.NextState(state_1293_13_1027_21_);
                            return;
                        }
                    }

                    if (Is.ExecutionReport(message))
                    {
                        var newOrderSingleLimitIocFillReport = Cast.ExecutionReport(message);
                        // A full fill reported straight from this state ends the order without an
                        // Executing report.
                        if (newOrderSingleLimitIocFillReport.Type == OrderType.Limit &&
                            newOrderSingleLimitIocFillReport.ExecType == ExecutionType.Fill &&
                            newOrderSingleLimitIocFillReport.ImmediateOrCancelFlag)
                        {
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_NewOrderSingleLimitIocFillReport_1293_13_1025_17_.NewOrderSingleClientContext_ = processor.state_1293_13_1025_17_NewOrderSingleClientContext_;
                                processor.session_.event_NewOrderSingleLimitIocFillReport_1293_13_1025_17_.ExecutionReport_ = newOrderSingleLimitIocFillReport;
                                processor.session_.event_ = processor.session_.event_NewOrderSingleLimitIocFillReport_1293_13_1025_17_;
                            }

                            // Cleared before Complete, like every final branch in these states.
                            processor.state_1293_13_1025_17_NewOrderSingleClientContext_ = null;

                            processor.Complete();
                            return;
                        }
                    }

                    if (Is.ExecutionReport(message))
                    {
                        var newOrderSingleLimitIocPartialFillReport = Cast.ExecutionReport(message);
                        // A partial fill does not end the order here; the state after it waits for
                        // a Cancelled report.
                        if (newOrderSingleLimitIocPartialFillReport.Type == OrderType.Limit &&
                            newOrderSingleLimitIocPartialFillReport.ExecType == ExecutionType.PartialFill &&
                            newOrderSingleLimitIocPartialFillReport.ImmediateOrCancelFlag)
                        {
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_NewOrderSingleLimitIocPartialFillReport_1293_13_1025_17_.NewOrderSingleClientContext_ = processor.state_1293_13_1025_17_NewOrderSingleClientContext_;
                                processor.session_.event_NewOrderSingleLimitIocPartialFillReport_1293_13_1025_17_.ExecutionReport_ = newOrderSingleLimitIocPartialFillReport;
                                processor.session_.event_ = processor.session_.event_NewOrderSingleLimitIocPartialFillReport_1293_13_1025_17_;
                            }
                         
                            // After a partial fill the context moves to State_1293_13_1041_21,
                            // which accepts only a limit IOC Cancelled report.
                            processor.state_1293_13_1041_21_NewOrderSingleClientContext_ = processor.state_1293_13_1025_17_NewOrderSingleClientContext_;
                            processor.state_1293_13_1025_17_NewOrderSingleClientContext_ = null;
                            processor.NextState(state_1293_13_1041_21_);
                            return;
                        }
                    }

                    if (Is.ExecutionReport(message))
                    {
                        var newOrderSingleLimitIocRejectReport = Cast.ExecutionReport(message);
                        // A reject can still arrive after the Calculated report and ends the order
                        // here.
                        if (newOrderSingleLimitIocRejectReport.Type == OrderType.Limit &&
                            newOrderSingleLimitIocRejectReport.ExecType == ExecutionType.Rejected &&
                            newOrderSingleLimitIocRejectReport.ImmediateOrCancelFlag)
                        {
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_NewOrderSingleLimitIocRejectReport_1293_13_1025_17_.NewOrderSingleClientContext_ = processor.state_1293_13_1025_17_NewOrderSingleClientContext_;
                                processor.session_.event_NewOrderSingleLimitIocRejectReport_1293_13_1025_17_.ExecutionReport_ = newOrderSingleLimitIocRejectReport;
                                processor.session_.event_ = processor.session_.event_NewOrderSingleLimitIocRejectReport_1293_13_1025_17_;
                            }

                            processor.state_1293_13_1025_17_NewOrderSingleClientContext_ = null;

                            processor.Complete();
                            return;
                        }
                    }

                    // A Calculated report with a Status other than Executing matches no branch and
                    // goes to the base handler.
                    base.ProcessReceive(message, processor);
                }

                /// <summary>
                /// Reports the context while the order waits for its execution outcome.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if (processor.state_1293_13_1025_17_NewOrderSingleClientContext_ != null)
                    {
                        contextList.Add(processor.state_1293_13_1025_17_NewOrderSingleClientContext_);
                    }
                }
            }

        #endregion
        #region ##_1293_13_1027_21_##

            /// <summary>
            /// Limit IOC order that has reported Executing: a Fill completes it, and a PartialFill
            /// moves it on to wait for a Cancelled report.
            /// </summary>
            private class State_1293_13_1027_21 : State
            {
                public State_1293_13_1027_21() : base("State_1293_13_1027_21")
                {
                }

                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    if (Is.ExecutionReport(message))
                    {
                        var newOrderSingleLimitIocFillReport = Cast.ExecutionReport(message);
                        // A full fill after Executing is final for the limit IOC order.
                        if (newOrderSingleLimitIocFillReport.Type == OrderType.Limit &&
                            newOrderSingleLimitIocFillReport.ExecType == ExecutionType.Fill &&
                            newOrderSingleLimitIocFillReport.ImmediateOrCancelFlag)
                        {
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_NewOrderSingleLimitIocFillReport_1293_13_1027_21_.NewOrderSingleClientContext_ = processor.state_1293_13_1027_21_NewOrderSingleClientContext_;
                                processor.session_.event_NewOrderSingleLimitIocFillReport_1293_13_1027_21_.ExecutionReport_ = newOrderSingleLimitIocFillReport;
                                processor.session_.event_ = processor.session_.event_NewOrderSingleLimitIocFillReport_1293_13_1027_21_;
                            }

                            // Nulled before Complete so the finished order is not reported again
                            // on disconnect.
                            processor.state_1293_13_1027_21_NewOrderSingleClientContext_ = null;

                            processor.Complete();
                            return;
                        }
                    }

                    if (Is.ExecutionReport(message))
                    {
                        var newOrderSingleLimitIocPartialFillReport = Cast.ExecutionReport(message);
                        // A partial fill after Executing keeps the request open.
                        if (newOrderSingleLimitIocPartialFillReport.Type == OrderType.Limit &&
                            newOrderSingleLimitIocPartialFillReport.ExecType == ExecutionType.PartialFill &&
                            newOrderSingleLimitIocPartialFillReport.ImmediateOrCancelFlag)
                        {
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_NewOrderSingleLimitIocPartialFillReport_1293_13_1027_21_.NewOrderSingleClientContext_ = processor.state_1293_13_1027_21_NewOrderSingleClientContext_;
                                processor.session_.event_NewOrderSingleLimitIocPartialFillReport_1293_13_1027_21_.ExecutionReport_ = newOrderSingleLimitIocPartialFillReport;
                                processor.session_.event_ = processor.session_.event_NewOrderSingleLimitIocPartialFillReport_1293_13_1027_21_;
                            }
                         
                            // This path goes to State_1293_13_1032_25 rather than
                            // State_1293_13_1041_21; both accept the same Cancelled report but
                            // fill different event objects, so a reader of session_.event_ can
                            // tell whether an Executing report came first.
                            processor.state_1293_13_1032_25_NewOrderSingleClientContext_ = processor.state_1293_13_1027_21_NewOrderSingleClientContext_;
                            processor.state_1293_13_1027_21_NewOrderSingleClientContext_ = null;
                            processor.NextState(state_1293_13_1032_25_);
                            return;
                        }
                    }

                    // A Rejected or Cancelled report is not accepted in this state and goes to the
                    // base handler.
                    base.ProcessReceive(message, processor);
                }

                /// <summary>
                /// Reports the context while the order waits for a fill after Executing.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if (processor.state_1293_13_1027_21_NewOrderSingleClientContext_ != null)
                    {
                        contextList.Add(processor.state_1293_13_1027_21_NewOrderSingleClientContext_);
                    }
                }
            }

        #endregion
        #region ##_1293_13_1032_25_##

            /// <summary>
            /// Final state on the Executing then PartialFill path; a limit IOC Cancelled report is
            /// the only message it accepts.
            /// </summary>
            private class State_1293_13_1032_25 : State
            {
                public State_1293_13_1032_25() : base("State_1293_13_1032_25")
                {
                }

                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    if (Is.ExecutionReport(message))
                    {
                        var newOrderSingleLimitIocCancelledReport = Cast.ExecutionReport(message);
                        // Type Limit, ExecType Cancelled and ImmediateOrCancelFlag must all hold
                        // before the order is completed.
                        if (newOrderSingleLimitIocCancelledReport.Type == OrderType.Limit &&
                            newOrderSingleLimitIocCancelledReport.ExecType == ExecutionType.Cancelled &&
                            newOrderSingleLimitIocCancelledReport.ImmediateOrCancelFlag)
                        {
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_NewOrderSingleLimitIocCancelledReport_1293_13_1032_25_.NewOrderSingleClientContext_ = processor.state_1293_13_1032_25_NewOrderSingleClientContext_;
                                processor.session_.event_NewOrderSingleLimitIocCancelledReport_1293_13_1032_25_.ExecutionReport_ = newOrderSingleLimitIocCancelledReport;
                                processor.session_.event_ = processor.session_.event_NewOrderSingleLimitIocCancelledReport_1293_13_1032_25_;
                            }

                            // Cleared before Complete, which ends the Executing then PartialFill
                            // path.
                            processor.state_1293_13_1032_25_NewOrderSingleClientContext_ = null;

                            processor.Complete();
                            return;
                        }
                    }

                    // Any other report leaves the order waiting in this state.
                    base.ProcessReceive(message, processor);
                }

                /// <summary>
                /// Reports the context of a partly filled order that has not yet seen its Cancelled
                /// report.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if (processor.state_1293_13_1032_25_NewOrderSingleClientContext_ != null)
                    {
                        contextList.Add(processor.state_1293_13_1032_25_NewOrderSingleClientContext_);
                    }
                }
            }

        #endregion
        #region ##_1293_13_1041_21_##

            /// <summary>
            /// Final state on the PartialFill path taken straight from State_1293_13_1025_17; like
            /// State_1293_13_1032_25 it completes on a limit IOC Cancelled report, but it fills the
            /// _1041_21_ event object.
            /// </summary>
            private class State_1293_13_1041_21 : State
            {
                public State_1293_13_1041_21() : base("State_1293_13_1041_21")
                {
                }

                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    if (Is.ExecutionReport(message))
                    {
                        var newOrderSingleLimitIocCancelledReport = Cast.ExecutionReport(message);
                        // The same three-part Cancelled test as State_1293_13_1032_25.
                        if (newOrderSingleLimitIocCancelledReport.Type == OrderType.Limit &&
                            newOrderSingleLimitIocCancelledReport.ExecType == ExecutionType.Cancelled &&
                            newOrderSingleLimitIocCancelledReport.ImmediateOrCancelFlag)
                        {
                            if (processor.session_.event_ == null)
                            {
                                processor.session_.event_NewOrderSingleLimitIocCancelledReport_1293_13_1041_21_.NewOrderSingleClientContext_ = processor.state_1293_13_1041_21_NewOrderSingleClientContext_;
                                processor.session_.event_NewOrderSingleLimitIocCancelledReport_1293_13_1041_21_.ExecutionReport_ = newOrderSingleLimitIocCancelledReport;
                                processor.session_.event_ = processor.session_.event_NewOrderSingleLimitIocCancelledReport_1293_13_1041_21_;
                            }

                            // Nulled before Complete so that a later disconnect adds nothing for
                            // this order.
                            processor.state_1293_13_1041_21_NewOrderSingleClientContext_ = null;

                            processor.Complete();
                            return;
                        }
                    }

                    // Reports that are not a limit IOC Cancelled go to the base handler, and the
                    // context stays here.
                    base.ProcessReceive(message, processor);
                }

                /// <summary>
                /// Reports the context of a partly filled order still waiting for its Cancelled
                /// report.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if (processor.state_1293_13_1041_21_NewOrderSingleClientContext_ != null)
                    {
                        contextList.Add(processor.state_1293_13_1041_21_NewOrderSingleClientContext_);
                    }
                }
            }

        #endregion
        #region ##_1293_13_1050_13_##

            private partial class State_1293_13_1050_13 : State
            {
                /// <summary>
                /// Named State_1293_13_1050_13 for the base State; this is the state that a plain
                /// New report in State_1293_13_1008_9 leads to.
                /// </summary>
                public State_1293_13_1050_13() : base("State_1293_13_1050_13")
                {
                }
            }

        #endregion
        }

        #endregion
    }
}
