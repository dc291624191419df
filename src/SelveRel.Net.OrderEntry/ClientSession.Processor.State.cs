/*
 * Defines how the client request processor behaves in each protocol state, with one State subclass
 * for each state and virtual hooks for every step. The hooks decide whether an outgoing request is
 * allowed, which state follows a send, how an incoming message is handled, and which pending
 * contexts a disconnect must hand back. The base State throws UnexpectedMessageException for any
 * send it is not told to allow, and it disconnects the core session on any received message, so
 * each subclass overrides only what it accepts. State_1220_9 accepts a fixed set of requests,
 * stores each request's context in a processor field and moves to a matching waiting state. Each
 * waiting state consumes its report or a Reject, publishes at most one event into the session's
 * single event_ slot, clears its context field and calls Complete. The order mass status path
 * instead goes through a begin report into a state that can repeat.
 */
using System;
using System.Collections.Generic;

using SelveRel.Net.Core;


namespace SelveRel.Net.OrderEntry
{
    public partial class ClientSession
    {
        private partial class ClientRequestProcessor
        {
            private partial class State
            {
                /// <summary>
                /// Default for any state that does not allow a NewOrderSingle: it throws before
                /// anything changes, so the send is stopped while the state is still unchanged. A
                /// state allows the request by overriding this with a method that simply returns.
                /// </summary>
                public virtual void PreprocessSendNewOrderSingle(NewOrderSingleClientContext context, NewOrderSingle message, ClientRequestProcessor processor)
                {
                    // The exception text has the form "<processor> : <state name> : <message
                    // name>", built from the processor's ToString, this state's name_ and
                    // message.Info.Name. Every default hook in this class uses the same format.
                    throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
                }

                /// <summary>
                /// Empty default, so a state that allows the send but does not override this keeps
                /// the processor in its current state.
                /// </summary>
                public virtual void PostprocessSendNewOrderSingle(NewOrderSingleClientContext context, NewOrderSingle message, ClientRequestProcessor processor)
                {
                }

                /// <summary>
                /// Same throwing default as the other Preprocess hooks, here for
                /// OrderCancelReplaceRequest.
                /// </summary>
                public virtual void PreprocessSendOrderCancelReplaceRequest(OrderCancelReplaceRequestClientContext context, OrderCancelReplaceRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
                }

                /// <summary>
                /// No transition unless a state overrides it.
                /// </summary>
                public virtual void PostprocessSendOrderCancelReplaceRequest(OrderCancelReplaceRequestClientContext context, OrderCancelReplaceRequest message, ClientRequestProcessor processor)
                {
                }

                /// <summary>
                /// Throwing default for OrderCancelRequest; only states that override it accept the
                /// request.
                /// </summary>
                public virtual void PreprocessSendOrderCancelRequest(OrderCancelRequestClientContext context, OrderCancelRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
                }

                public virtual void PostprocessSendOrderCancelRequest(OrderCancelRequestClientContext context, OrderCancelRequest message, ClientRequestProcessor processor)
                {
                }

                /// <summary>
                /// Throwing default for the typed ClosePositionRequest path. State_1220_9 overrides
                /// it and accepts only one request Type.
                /// </summary>
                public virtual void PreprocessSendClosePositionRequest(ClosePositionRequestClientContext context, ClosePositionRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
                }

                public virtual void PostprocessSendClosePositionRequest(ClosePositionRequestClientContext context, ClosePositionRequest message, ClientRequestProcessor processor)
                {
                }

                /// <summary>
                /// The close-by path carries a ClosePositionRequest message with its own context
                /// type, ClosePositionByRequestClientContext, so the two close paths keep separate
                /// contexts and separate next states.
                /// </summary>
                public virtual void PreprocessSendClosePositionByRequest(ClosePositionByRequestClientContext context, ClosePositionRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
                }

                public virtual void PostprocessSendClosePositionByRequest(ClosePositionByRequestClientContext context, ClosePositionRequest message, ClientRequestProcessor processor)
                {
                }

                /// <summary>
                /// Throwing default for OpenOcoOrdersRequest.
                /// </summary>
                public virtual void PreprocessSendOpenOcoOrdersRequest(OpenOcoOrdersRequestClientContext context, OpenOcoOrdersRequest message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
                }

                public virtual void PostprocessSendOpenOcoOrdersRequest(OpenOcoOrdersRequestClientContext context, OpenOcoOrdersRequest message, ClientRequestProcessor processor)
                {
                }

                /// <summary>
                /// Untyped counterpart of the Preprocess hooks, taking only the base Message.
                /// Overrides check the concrete type themselves, and this default throws for any
                /// message they do not accept.
                /// </summary>
                public virtual void PreprocessSend(Message message, ClientRequestProcessor processor)
                {
                    throw new UnexpectedMessageException($"{processor} : {name_} : {message.Info.Name}");
                }

                /// <summary>
                /// Untyped counterpart of the Postprocess hooks; empty by default, so the state
                /// does not change.
                /// </summary>
                public virtual void PostprocessSend(Message message, ClientRequestProcessor processor)
                {
                }

                /// <summary>
                /// A received message that no state override claims ends the connection instead of
                /// throwing. The disconnect reason text uses the same three-part format as the send
                /// exceptions.
                /// </summary>
                public virtual void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    // The processor reaches the core session through session_.coreSession_, so
                    // this one call tears down the whole session and not just this request.
                    processor.session_.coreSession_.Disconnect(Reason.UnexpectedMessage($"{processor} : {name_} : {message.Info.Name}"));
                }

                /// <summary>
                /// Empty default: a state with no request waiting for a reply adds nothing to the
                /// list. Waiting states override it and add their stored context when it is not
                /// null.
                /// </summary>
                public virtual void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                }

                /// <summary>
                /// Returns the name given to the constructor, which is the middle part of every
                /// exception and disconnect text built here.
                /// </summary>
                public override string ToString()
                {
                    return name_;
                }
            }


            /// <summary>
            /// The state that accepts new requests. Each accepted request type has an empty
            /// Preprocess override, which lets it through, and a Postprocess override that records
            /// the context and moves to the waiting state for that request. Anything else is left
            /// to the throwing base defaults.
            /// </summary>
            private class State_1220_9 : State
            {
                /// <summary>
                /// The name passed to the base matches the class name, so messages built from
                /// ToString name the state exactly.
                /// </summary>
                public State_1220_9() : base("State_1220_9")
                {
                }

                /// <summary>
                /// An empty override is how a request is accepted: returning without throwing is
                /// the only signal the caller gets.
                /// </summary>
                public override void PreprocessSendTradeServerInfoRequest(TradeServerInfoRequestClientContext context, TradeServerInfoRequest message, ClientRequestProcessor processor)
                {
                }

                public override void PostprocessSendTradeServerInfoRequest(TradeServerInfoRequestClientContext context, TradeServerInfoRequest message, ClientRequestProcessor processor)
                {
                    // The context is stored on the processor because State_1222_13 reads it from
                    // there when the report or reject arrives and when a disconnect lists pending
                    // requests.
                    processor.state_1222_13_TradeServerInfoRequestClientContext_ = context;

                    // The reply to this request is now handled by State_1222_13; until it
                    // completes, State_1220_9's send overrides no longer apply.
                    processor.NextState(state_1222_13_);
                }

                public override void PreprocessSendAccountInfoRequest(AccountInfoRequestClientContext context, AccountInfoRequest message, ClientRequestProcessor processor)
                {
                }

                public override void PostprocessSendAccountInfoRequest(AccountInfoRequestClientContext context, AccountInfoRequest message, ClientRequestProcessor processor)
                {
                    // Kept so State_1229_13 can attach it to the AccountInfo report or reject
                    // event.
                    processor.state_1229_13_AccountInfoRequestClientContext_ = context;

                    // Waits in State_1229_13 for the account info reply.
                    processor.NextState(state_1229_13_);
                }

                public override void PreprocessSendTradingSessionStatusRequest(TradingSessionStatusRequestClientContext context, TradingSessionStatusRequest message, ClientRequestProcessor processor)
                {
                }

                public override void PostprocessSendTradingSessionStatusRequest(TradingSessionStatusRequestClientContext context, TradingSessionStatusRequest message, ClientRequestProcessor processor)
                {
                    // Stored for State_1236_13, which puts it into the TradingSessionStatus event
                    // and reports it on disconnect.
                    processor.state_1236_13_TradingSessionStatusRequestClientContext_ = context;

                    // Waits in State_1236_13 for a status report or a reject.
                    processor.NextState(state_1236_13_);
                }

                public override void PreprocessSendOrderMassStatusRequest(OrderMassStatusRequestClientContext context, OrderMassStatusRequest message, ClientRequestProcessor processor)
                {
                }

                public override void PostprocessSendOrderMassStatusRequest(OrderMassStatusRequestClientContext context, OrderMassStatusRequest message, ClientRequestProcessor processor)
                {
                    // Stored in the field State_1243_13 reads; that state later moves it to the
                    // field for the streaming state.
                    processor.state_1243_13_OrderMassStatusRequestClientContext_ = context;

                    // Enters the first of two waiting states for order mass status.
                    processor.NextState(state_1243_13_);
                }

                public override void PreprocessSendOrderMassStatusCancelRequest(OrderMassStatusCancelRequestClientContext context, OrderMassStatusCancelRequest message, ClientRequestProcessor processor)
                {
                }

                public override void PostprocessSendOrderMassStatusCancelRequest(OrderMassStatusCancelRequestClientContext context, OrderMassStatusCancelRequest message, ClientRequestProcessor processor)
                {
                    // Stored for State_1258_13, which reads it when the cancel report or reject
                    // arrives.
                    processor.state_1258_13_OrderMassStatusCancelRequestClientContext_ = context;

                    // Waits in State_1258_13 for the cancel reply.
                    processor.NextState(state_1258_13_);
                }

                public override void PreprocessSendPositionListRequest(PositionListRequestClientContext context, PositionListRequest message, ClientRequestProcessor processor)
                {
                }

                public override void PostprocessSendPositionListRequest(PositionListRequestClientContext context, PositionListRequest message, ClientRequestProcessor processor)
                {
                    // Stored for State_1265_13, which reads it when building the position list
                    // event.
                    processor.state_1265_13_PositionListRequestClientContext_ = context;

                    // Waits in State_1265_13 for the position list reply.
                    processor.NextState(state_1265_13_);
                }

                public override void PreprocessSendSplitListRequest(SplitListRequestClientContext context, SplitListRequest message, ClientRequestProcessor processor)
                {
                }

                public override void PostprocessSendSplitListRequest(SplitListRequestClientContext context, SplitListRequest message, ClientRequestProcessor processor)
                {
                    // Context kept on the processor for the split list waiting state.
                    processor.state_1272_13_SplitListRequestClientContext_ = context;

                    // Hands control to the split list waiting state.
                    processor.NextState(state_1272_13_);
                }

                public override void PreprocessSendDividendListRequest(DividendListRequestClientContext context, DividendListRequest message, ClientRequestProcessor processor)
                {
                }

                public override void PostprocessSendDividendListRequest(DividendListRequestClientContext context, DividendListRequest message, ClientRequestProcessor processor)
                {
                    // Context kept on the processor for the dividend list waiting state.
                    processor.state_1279_13_DividendListRequestClientContext_ = context;

                    // Hands control to the dividend list waiting state.
                    processor.NextState(state_1279_13_);
                }

                public override void PreprocessSendMergerAndAcquisitionListRequest(MergerAndAcquisitionListRequestClientContext context, MergerAndAcquisitionListRequest message, ClientRequestProcessor processor)
                {
                }

                public override void PostprocessSendMergerAndAcquisitionListRequest(MergerAndAcquisitionListRequestClientContext context, MergerAndAcquisitionListRequest message, ClientRequestProcessor processor)
                {
                    // Context kept on the processor for the merger and acquisition list waiting
                    // state.
                    processor.state_1286_13_MergerAndAcquisitionListRequestClientContext_ = context;

                    // Hands control to the merger and acquisition list waiting state.
                    processor.NextState(state_1286_13_);
                }

                public override void PreprocessSendNewOrderSingle(NewOrderSingleClientContext context, NewOrderSingle message, ClientRequestProcessor processor)
                {
                }

                public override void PostprocessSendNewOrderSingle(NewOrderSingleClientContext context, NewOrderSingle message, ClientRequestProcessor processor)
                {
                    // Order-entry requests use field and state names with a second number pair,
                    // but they follow the same store-then-switch pattern as the info requests
                    // above.
                    processor.state_1293_13_1008_9_NewOrderSingleClientContext_ = context;

                    // Moves to the state that handles replies to this NewOrderSingle.
                    processor.NextState(state_1293_13_1008_9_);
                }

                public override void PreprocessSendOrderCancelReplaceRequest(OrderCancelReplaceRequestClientContext context, OrderCancelReplaceRequest message, ClientRequestProcessor processor)
                {
                }

                public override void PostprocessSendOrderCancelReplaceRequest(OrderCancelReplaceRequestClientContext context, OrderCancelReplaceRequest message, ClientRequestProcessor processor)
                {
                    // Same store-then-switch step for a cancel/replace request.
                    processor.state_1297_13_1070_9_OrderCancelReplaceRequestClientContext_ = context;

                    // Moves to the state that handles replies to this cancel/replace request.
                    processor.NextState(state_1297_13_1070_9_);
                }

                public override void PreprocessSendOrderCancelRequest(OrderCancelRequestClientContext context, OrderCancelRequest message, ClientRequestProcessor processor)
                {
                }

                public override void PostprocessSendOrderCancelRequest(OrderCancelRequestClientContext context, OrderCancelRequest message, ClientRequestProcessor processor)
                {
                    // Same store-then-switch step for a cancel request.
                    processor.state_1301_13_1099_9_OrderCancelRequestClientContext_ = context;

                    // Moves to the state that handles replies to this cancel request.
                    processor.NextState(state_1301_13_1099_9_);
                }

                /// <summary>
                /// Only requests whose Type is ClosePosition are accepted on this path. CloseBy
                /// requests are accepted on the close-by path instead, and any other Type reaches
                /// the base, which throws.
                /// </summary>
                public override void PreprocessSendClosePositionRequest(ClosePositionRequestClientContext context, ClosePositionRequest message, ClientRequestProcessor processor)
                {
                    if (message.Type == ClosePositionRequestType.ClosePosition)
                    {
                        return;
                    }

                    // For example, a CloseBy request sent through this typed path fails the check
                    // and throws UnexpectedMessageException.
                    base.PreprocessSendClosePositionRequest(context, message, processor);
                }

                public override void PostprocessSendClosePositionRequest(ClosePositionRequestClientContext context, ClosePositionRequest message, ClientRequestProcessor processor)
                {
                    // Stored in the field for the close-position waiting state, separate from the
                    // close-by field.
                    processor.state_1305_13_1118_9_ClosePositionRequestClientContext_ = context;

                    // Moves to the state that handles replies to this close-position request.
                    processor.NextState(state_1305_13_1118_9_);
                }

                /// <summary>
                /// Mirror of the close-position check: only Type CloseBy is accepted here, and
                /// every other Type goes to the throwing base.
                /// </summary>
                public override void PreprocessSendClosePositionByRequest(ClosePositionByRequestClientContext context, ClosePositionRequest message, ClientRequestProcessor processor)
                {
                    if (message.Type == ClosePositionRequestType.CloseBy)
                    {
                        return;
                    }

                    base.PreprocessSendClosePositionByRequest(context, message, processor);
                }

                public override void PostprocessSendClosePositionByRequest(ClosePositionByRequestClientContext context, ClosePositionRequest message, ClientRequestProcessor processor)
                {
                    // Stored in the close-by field, so a close-by reply and a close-position reply
                    // never share a context slot.
                    processor.state_1309_13_1144_9_ClosePositionByRequestClientContext_ = context;

                    // Moves to the state that handles replies to this close-by request.
                    processor.NextState(state_1309_13_1144_9_);
                }

                public override void PreprocessSendOpenOcoOrdersRequest(OpenOcoOrdersRequestClientContext context, OpenOcoOrdersRequest message, ClientRequestProcessor processor)
                {
                }

                public override void PostprocessSendOpenOcoOrdersRequest(OpenOcoOrdersRequestClientContext context, OpenOcoOrdersRequest message, ClientRequestProcessor processor)
                {
                    // Stored for the OCO orders waiting state.
                    processor.state_1313_13_1160_9_OpenOcoOrdersRequestClientContext_ = context;

                    // Moves to the state that handles replies to this OCO orders request.
                    processor.NextState(state_1313_13_1160_9_);
                }

                /// <summary>
                /// Untyped acceptance check. It returns, which means allowed, for the same message
                /// types the typed overrides accept, with the same Type rules for
                /// ClosePositionRequest, and sends everything else to the throwing base.
                /// </summary>
                public override void PreprocessSend(Message message, ClientRequestProcessor processor)
                {
                    if (Is.TradeServerInfoRequest(message))
                    {
                        return;
                    }
                    if (Is.AccountInfoRequest(message))
                    {
                        return;
                    }
                    if (Is.TradingSessionStatusRequest(message))
                    {
                        return;
                    }
                    if (Is.OrderMassStatusRequest(message))
                    {
                        return;
                    }
                    if (Is.OrderMassStatusCancelRequest(message))
                    {
                        return;
                    }
                    if (Is.PositionListRequest(message))
                    {
                        return;
                    }
                    if (Is.SplitListRequest(message))
                    {
                        return;
                    }
                    if (Is.DividendListRequest(message))
                    {
                        return;
                    }
                    if (Is.MergerAndAcquisitionListRequest(message))
                    {
                        return;
                    }
                    if (Is.NewOrderSingle(message))
                    {
                        return;
                    }
                    if (Is.OrderCancelReplaceRequest(message))
                    {
                        return;
                    }
                    if (Is.OrderCancelRequest(message))
                    {
                        return;
                    }
                    // The first ClosePositionRequest check accepts only Type ClosePosition. If the
                    // Type differs, control falls through to the next check instead of throwing
                    // here.
                    if (Is.ClosePositionRequest(message))
                    {
                        var closePositionRequest = Cast.ClosePositionRequest(message);

                        if (closePositionRequest.Type == ClosePositionRequestType.ClosePosition)
                        {
                            return;
                        }
                    }
                    // The second check accepts Type CloseBy. For example, a ClosePositionRequest
                    // with Type CloseBy fails the check above and returns here, while one of any
                    // third Type matches neither check and reaches the base.
                    if (Is.ClosePositionRequest(message))
                    {
                        if (Cast.ClosePositionRequest(message).Type == ClosePositionRequestType.CloseBy)
                        {
                            return;
                        }
                    }
                    if (Is.OpenOcoOrdersRequest(message))
                    {
                        return;
                    }

                    // Reached by any message that matched none of the checks above, so the base
                    // throws UnexpectedMessageException.
                    base.PreprocessSend(message, processor);
                }

                /// <summary>
                /// Untyped counterpart of the typed Postprocess overrides. It picks the same next
                /// state for each message type but assigns no context field, so the waiting state
                /// later reads whatever that field already holds.
                /// </summary>
                public override void PostprocessSend(Message message, ClientRequestProcessor processor)
                {
                    if (Is.TradeServerInfoRequest(message))
                    {
                        processor.NextState(state_1222_13_);
                        return;
                    }
                    if (Is.AccountInfoRequest(message))
                    {
                        processor.NextState(state_1229_13_);
                        return;
                    }
                    if (Is.TradingSessionStatusRequest(message))
                    {
                        processor.NextState(state_1236_13_);
                        return;
                    }
                    if (Is.OrderMassStatusRequest(message))
                    {
                        processor.NextState(state_1243_13_);
                        return;
                    }
                    if (Is.OrderMassStatusCancelRequest(message))
                    {
                        processor.NextState(state_1258_13_);
                        return;
                    }
                    if (Is.PositionListRequest(message))
                    {
                        processor.NextState(state_1265_13_);
                        return;
                    }
                    if (Is.SplitListRequest(message))
                    {
                        processor.NextState(state_1272_13_);
                        return;
                    }
                    if (Is.DividendListRequest(message))
                    {
                        processor.NextState(state_1279_13_);
                        return;
                    }
                    if (Is.MergerAndAcquisitionListRequest(message))
                    {
                        processor.NextState(state_1286_13_);
                        return;
                    }
                    if (Is.NewOrderSingle(message))
                    {
                        processor.NextState(state_1293_13_1008_9_);
                        return;
                    }
                    if (Is.OrderCancelReplaceRequest(message))
                    {
                        processor.NextState(state_1297_13_1070_9_);
                        return;
                    }
                    if (Is.OrderCancelRequest(message))
                    {
                        processor.NextState(state_1301_13_1099_9_);
                        return;
                    }
                    // Same two-step Type dispatch as in PreprocessSend: ClosePosition leads to one
                    // state and CloseBy to another.
                    if (Is.ClosePositionRequest(message))
                    {
                        var closePositionRequest = Cast.ClosePositionRequest(message);

                        if (closePositionRequest.Type == ClosePositionRequestType.ClosePosition)
                        {
                            processor.NextState(state_1305_13_1118_9_);
                            return;
                        }
                    }
                    if (Is.ClosePositionRequest(message))
                    {
                        if (Cast.ClosePositionRequest(message).Type == ClosePositionRequestType.CloseBy)
                        {
                            processor.NextState(state_1309_13_1144_9_);
                            return;
                        }
                    }
                    // A message matching none of the checks, including a ClosePositionRequest of
                    // another Type, falls off the end and the state does not change.
                    if (Is.OpenOcoOrdersRequest(message))
                    {
                        processor.NextState(state_1313_13_1160_9_);
                        return;
                    }
                }
            }

            /// <summary>
            /// Waits for the reply to a TradeServerInfoRequest. A TradeServerInfoReport or a Reject
            /// ends the request; any other received message disconnects the session.
            /// </summary>
            private class State_1222_13 : State
            {
                public State_1222_13() : base("State_1222_13")
                {
                }

                /// <summary>
                /// Both accepted replies follow the same steps: publish an event if the slot is
                /// free, clear the stored context, then Complete. Only the event object and its
                /// payload property differ.
                /// </summary>
                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    if (Is.TradeServerInfoReport(message))
                    {
                        var tradeServerInfoReport = Cast.TradeServerInfoReport(message);

                        // event_ is a single slot on the session, and it is filled only when
                        // empty. If an earlier event is still there, this report is not published,
                        // yet the context is still cleared and the processor still completes.
                        if(processor.session_.event_ == null)
                        {
                            // The event object is a field on the session whose properties are
                            // overwritten, so each publish reuses the same instance instead of
                            // allocating one.
                            processor.session_.event_TradeServerInfoReport_1222_13_.TradeServerInfoRequestClientContext_ = processor.state_1222_13_TradeServerInfoRequestClientContext_;
                            processor.session_.event_TradeServerInfoReport_1222_13_.TradeServerInfoReport_ = tradeServerInfoReport;
                            processor.session_.event_ = processor.session_.event_TradeServerInfoReport_1222_13_;
                        }

                        // Cleared so that a later ProcessDisconnect in this state does not report
                        // a request that already got its reply.
                        processor.state_1222_13_TradeServerInfoRequestClientContext_ = null;

                        processor.Complete();

                        return;
                    }
                    // A Reject ends the request the same way as a report, but publishes the reject
                    // event instead.
                    if (Is.Reject(message))
                    {
                        var reject = Cast.Reject(message);

                        if(processor.session_.event_ == null)
                        {
                            processor.session_.event_TradeServerInfoReject_1222_13_.TradeServerInfoRequestClientContext_ = processor.state_1222_13_TradeServerInfoRequestClientContext_;
                            processor.session_.event_TradeServerInfoReject_1222_13_.Reject_ = reject;
                            processor.session_.event_ = processor.session_.event_TradeServerInfoReject_1222_13_;
                        }

                        processor.state_1222_13_TradeServerInfoRequestClientContext_ = null;

                        processor.Complete();

                        return;
                    }

                    // Any other message, for example a report meant for a different request, goes
                    // to the base, which disconnects the session.
                    base.ProcessReceive(message, processor);
                }

                /// <summary>
                /// A context is added only while its field is non-null, that is, while the request
                /// is still waiting, so an answered request is never handed back twice.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if (processor.state_1222_13_TradeServerInfoRequestClientContext_ != null)
                        contextList.Add(processor.state_1222_13_TradeServerInfoRequestClientContext_);
                }
            }

            /// <summary>
            /// Waits for the reply to an AccountInfoRequest, with the same report-or-reject
            /// handling as State_1222_13.
            /// </summary>
            private class State_1229_13 : State
            {
                public State_1229_13() : base("State_1229_13")
                {
                }

                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    // An AccountInfoReport completes the request and publishes the report event
                    // when the slot is free.
                    if (Is.AccountInfoReport(message))
                    {
                        var accountInfoReport = Cast.AccountInfoReport(message);

                        if(processor.session_.event_ == null)
                        {
                            processor.session_.event_AccountInfoReport_1229_13_.AccountInfoRequestClientContext_ = processor.state_1229_13_AccountInfoRequestClientContext_;
                            processor.session_.event_AccountInfoReport_1229_13_.AccountInfoReport_ = accountInfoReport;
                            processor.session_.event_ = processor.session_.event_AccountInfoReport_1229_13_;
                        }

                        // Cleared before Complete so a disconnect in this state no longer lists
                        // the answered request.
                        processor.state_1229_13_AccountInfoRequestClientContext_ = null;

                        processor.Complete();

                        return;
                    }
                    // A Reject completes the request the same way but carries the Reject message
                    // in the event.
                    if (Is.Reject(message))
                    {
                        var reject = Cast.Reject(message);

                        if(processor.session_.event_ == null)
                        {
                            processor.session_.event_AccountInfoReject_1229_13_.AccountInfoRequestClientContext_ = processor.state_1229_13_AccountInfoRequestClientContext_;
                            processor.session_.event_AccountInfoReject_1229_13_.Reject_ = reject;
                            processor.session_.event_ = processor.session_.event_AccountInfoReject_1229_13_;
                        }

                        processor.state_1229_13_AccountInfoRequestClientContext_ = null;

                        processor.Complete();

                        return;
                    }

                    base.ProcessReceive(message, processor);
                }

                /// <summary>
                /// Reports the pending account info context, if any, on disconnect.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if (processor.state_1229_13_AccountInfoRequestClientContext_ != null)
                        contextList.Add(processor.state_1229_13_AccountInfoRequestClientContext_);
                }
            }

            /// <summary>
            /// Waits for the reply to a TradingSessionStatusRequest; a report or a Reject completes
            /// it.
            /// </summary>
            private class State_1236_13 : State
            {
                public State_1236_13() : base("State_1236_13")
                {
                }

                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    if (Is.TradingSessionStatusReport(message))
                    {
                        var tradingSessionStatusReport = Cast.TradingSessionStatusReport(message);

                        // The event is published only when the session's event_ slot is empty.
                        if(processor.session_.event_ == null)
                        {
                            processor.session_.event_TradingSessionStatusReport_1236_13_.TradingSessionStatusRequestClientContext_ = processor.state_1236_13_TradingSessionStatusRequestClientContext_;
                            processor.session_.event_TradingSessionStatusReport_1236_13_.TradingSessionStatusReport_ = tradingSessionStatusReport;
                            processor.session_.event_ = processor.session_.event_TradingSessionStatusReport_1236_13_;
                        }

                        // Cleared so ProcessDisconnect adds nothing once the reply is in.
                        processor.state_1236_13_TradingSessionStatusRequestClientContext_ = null;

                        processor.Complete();

                        return;
                    }
                    if (Is.Reject(message))
                    {
                        var reject = Cast.Reject(message);

                        if(processor.session_.event_ == null)
                        {
                            processor.session_.event_TradingSessionStatusReject_1236_13_.TradingSessionStatusRequestClientContext_ = processor.state_1236_13_TradingSessionStatusRequestClientContext_;
                            processor.session_.event_TradingSessionStatusReject_1236_13_.Reject_ = reject;
                            processor.session_.event_ = processor.session_.event_TradingSessionStatusReject_1236_13_;
                        }

                        processor.state_1236_13_TradingSessionStatusRequestClientContext_ = null;

                        processor.Complete();

                        return;
                    }

                    base.ProcessReceive(message, processor);
                }

                /// <summary>
                /// Reports the pending trading session status context, if any, on disconnect.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if (processor.state_1236_13_TradingSessionStatusRequestClientContext_ != null)
                        contextList.Add(processor.state_1236_13_TradingSessionStatusRequestClientContext_);
                }
            }

            /// <summary>
            /// First of two states for an order mass status request. It waits for either a begin
            /// report, which starts the stream, or a Reject, which ends the request at once.
            /// </summary>
            private class State_1243_13 : State
            {
                public State_1243_13() : base("State_1243_13")
                {
                }

                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    // A begin report does not complete the request; control passes to
                    // State_1245_17, which receives the individual reports.
                    if (Is.OrderMassStatusBeginReport(message))
                    {
                        var orderMassStatusBeginReport = Cast.OrderMassStatusBeginReport(message);

                        if(processor.session_.event_ == null)
                        {
                            processor.session_.event_OrderMassStatusBeginReport_1243_13_.OrderMassStatusRequestClientContext_ = processor.state_1243_13_OrderMassStatusRequestClientContext_;
                            processor.session_.event_OrderMassStatusBeginReport_1243_13_.OrderMassStatusBeginReport_ = orderMassStatusBeginReport;
                            processor.session_.event_ = processor.session_.event_OrderMassStatusBeginReport_1243_13_;
                        }

                        // Copies the context into the field State_1245_17 reads, then clears the
                        // old one. Copying first keeps it reachable, and clearing afterwards
                        // leaves exactly one field holding it, so a disconnect in either state
                        // reports it once.
                        processor.state_1245_17_OrderMassStatusRequestClientContext_ = processor.state_1243_13_OrderMassStatusRequestClientContext_;
                        processor.state_1243_13_OrderMassStatusRequestClientContext_ = null;
                        // No Complete call here: the request stays open until an end report or a
                        // Reject arrives in the next state.
                        processor.NextState(state_1245_17_);

                        return;
                    }
                    // A Reject before any begin report ends the request without entering the
                    // streaming state.
                    if (Is.Reject(message))
                    {
                        var reject = Cast.Reject(message);

                        if(processor.session_.event_ == null)
                        {
                            processor.session_.event_OrderMassStatusReject_1243_13_.OrderMassStatusRequestClientContext_ = processor.state_1243_13_OrderMassStatusRequestClientContext_;
                            processor.session_.event_OrderMassStatusReject_1243_13_.Reject_ = reject;
                            processor.session_.event_ = processor.session_.event_OrderMassStatusReject_1243_13_;
                        }

                        processor.state_1243_13_OrderMassStatusRequestClientContext_ = null;

                        processor.Complete();

                        return;
                    }

                    base.ProcessReceive(message, processor);
                }

                /// <summary>
                /// Only the field of this state is checked. After a begin report the context lives
                /// in State_1245_17's field, so this adds nothing.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if (processor.state_1243_13_OrderMassStatusRequestClientContext_ != null)
                        contextList.Add(processor.state_1243_13_OrderMassStatusRequestClientContext_);
                }
            }

            /// <summary>
            /// Streaming state for order mass status. It takes any number of OrderMassStatusReport
            /// messages and ends on an end report or a Reject.
            /// </summary>
            private class State_1245_17 : State
            {
                public State_1245_17() : base("State_1245_17")
                {
                }

                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    // Each report keeps the request open; the context field is not cleared on this
                    // branch.
                    if (Is.OrderMassStatusReport(message))
                    {
                        var orderMassStatusReport = Cast.OrderMassStatusReport(message);

                        // Each report is published only if the event_ slot is empty, and the same
                        // event object is refilled each time.
                        if(processor.session_.event_ == null)
                        {
                            processor.session_.event_OrderMassStatusReport_1245_17_.OrderMassStatusRequestClientContext_ = processor.state_1245_17_OrderMassStatusRequestClientContext_;
                            processor.session_.event_OrderMassStatusReport_1245_17_.OrderMassStatusReport_ = orderMassStatusReport;
                            processor.session_.event_ = processor.session_.event_OrderMassStatusReport_1245_17_;
                        }

                        // Re-enters this same state, so the stream can continue. For example,
                        // Begin, Report, Report, End gives two passes through this branch, then
                        // Complete on the end report.
                        processor.NextState(state_1245_17_);

                        return;
                    }
                    // The end report closes the stream: publish if the slot is free, clear the
                    // context and complete.
                    if (Is.OrderMassStatusEndReport(message))
                    {
                        var orderMassStatusEndReport = Cast.OrderMassStatusEndReport(message);

                        if(processor.session_.event_ == null)
                        {
                            processor.session_.event_OrderMassStatusEndReport_1245_17_.OrderMassStatusRequestClientContext_ = processor.state_1245_17_OrderMassStatusRequestClientContext_;
                            processor.session_.event_OrderMassStatusEndReport_1245_17_.OrderMassStatusEndReport_ = orderMassStatusEndReport;
                            processor.session_.event_ = processor.session_.event_OrderMassStatusEndReport_1245_17_;
                        }

                        // Cleared so a later disconnect does not list a request whose stream has
                        // ended.
                        processor.state_1245_17_OrderMassStatusRequestClientContext_ = null;

                        processor.Complete();

                        return;
                    }
                    // A Reject in the middle of the stream ends the request just like an end
                    // report, but publishes the reject event.
                    if (Is.Reject(message))
                    {
                        var reject = Cast.Reject(message);

                        if(processor.session_.event_ == null)
                        {
                            processor.session_.event_OrderMassStatusReject_1245_17_.OrderMassStatusRequestClientContext_ = processor.state_1245_17_OrderMassStatusRequestClientContext_;
                            processor.session_.event_OrderMassStatusReject_1245_17_.Reject_ = reject;
                            processor.session_.event_ = processor.session_.event_OrderMassStatusReject_1245_17_;
                        }

                        processor.state_1245_17_OrderMassStatusRequestClientContext_ = null;

                        processor.Complete();

                        return;
                    }

                    base.ProcessReceive(message, processor);
                }

                /// <summary>
                /// While the stream is open the context sits in this field, so this is where a
                /// disconnect finds it.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if (processor.state_1245_17_OrderMassStatusRequestClientContext_ != null)
                        contextList.Add(processor.state_1245_17_OrderMassStatusRequestClientContext_);
                }
            }

            /// <summary>
            /// Waits for the reply to an OrderMassStatusCancelRequest; a cancel report or a Reject
            /// completes it.
            /// </summary>
            private class State_1258_13 : State
            {
                public State_1258_13() : base("State_1258_13")
                {
                }

                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    // The cancel report completes the request after publishing the event when the
                    // slot is empty.
                    if (Is.OrderMassStatusCancelReport(message))
                    {
                        var orderMassStatusCancelReport = Cast.OrderMassStatusCancelReport(message);

                        if(processor.session_.event_ == null)
                        {
                            processor.session_.event_OrderMassStatusCancelReport_1258_13_.OrderMassStatusCancelRequestClientContext_ = processor.state_1258_13_OrderMassStatusCancelRequestClientContext_;
                            processor.session_.event_OrderMassStatusCancelReport_1258_13_.OrderMassStatusCancelReport_ = orderMassStatusCancelReport;
                            processor.session_.event_ = processor.session_.event_OrderMassStatusCancelReport_1258_13_;
                        }

                        // Cleared so the answered request is not listed on disconnect.
                        processor.state_1258_13_OrderMassStatusCancelRequestClientContext_ = null;

                        processor.Complete();

                        return;
                    }
                    // A Reject ends the request the same way and carries the Reject in the event.
                    if (Is.Reject(message))
                    {
                        var reject = Cast.Reject(message);

                        if(processor.session_.event_ == null)
                        {
                            processor.session_.event_OrderMassStatusCancelReject_1258_13_.OrderMassStatusCancelRequestClientContext_ = processor.state_1258_13_OrderMassStatusCancelRequestClientContext_;
                            processor.session_.event_OrderMassStatusCancelReject_1258_13_.Reject_ = reject;
                            processor.session_.event_ = processor.session_.event_OrderMassStatusCancelReject_1258_13_;
                        }

                        processor.state_1258_13_OrderMassStatusCancelRequestClientContext_ = null;

                        processor.Complete();

                        return;
                    }

                    base.ProcessReceive(message, processor);
                }

                /// <summary>
                /// Reports the pending cancel context, if any, on disconnect.
                /// </summary>
                public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor)
                {
                    if (processor.state_1258_13_OrderMassStatusCancelRequestClientContext_ != null)
                        contextList.Add(processor.state_1258_13_OrderMassStatusCancelRequestClientContext_);
                }
            }

            private partial class State_1265_13 : State
            {
                /// <summary>
                /// Waits for the reply to a PositionListRequest. A PositionListReport or a Reject
                /// completes the request, and anything else goes to the disconnecting base.
                /// </summary>
                public State_1265_13() : base("State_1265_13")
                {
                }

                public override void ProcessReceive(Message message, ClientRequestProcessor processor)
                {
                    // The report branch publishes the position list event if the slot is free,
                    // clears the context and completes.
                    if (Is.PositionListReport(message))
                    {
                        var positionListReport = Cast.PositionListReport(message);

                        if(processor.session_.event_ == null)
                        {
                            processor.session_.event_PositionListReport_1265_13_.PositionListRequestClientContext_ = processor.state_1265_13_PositionListRequestClientContext_;
                            processor.session_.event_PositionListReport_1265_13_.PositionListReport_ = positionListReport;
                            processor.session_.event_ = processor.session_.event_PositionListReport_1265_13_;
                        }

                        // Cleared so the field no longer holds a request that has been answered.
                        processor.state_1265_13_PositionListRequestClientContext_ = null;

                        processor.Complete();

                        return;
                    }
                    // A Reject takes the same steps, but the published event carries the Reject.
                    if (Is.Reject(message))
                    {
                        var reject = Cast.Reject(message);

                        if(processor.session_.event_ == null)
                        {
                            processor.session_.event_PositionListReject_1265_13_.PositionListRequestClientContext_ = processor.state_1265_13_PositionListRequestClientContext_;
                            processor.session_.event_PositionListReject_1265_13_.Reject_ = reject;
                            processor.session_.event_ = processor.session_.event_PositionListReject_1265_13_;
                        }

                        processor.state_1265_13_PositionListRequestClientContext_ = null;

                        processor.Complete();

                        return;
                    }

                    // Any other message disconnects the session through the base State.
                    base.ProcessReceive(message, processor);
                }
            }
        }
    }
}
