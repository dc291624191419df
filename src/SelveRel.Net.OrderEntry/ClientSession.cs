/*
 * Handles incoming messages for one client request inside ClientSession.ClientRequestProcessor,
 * with a separate State subclass for each step of that request. Each ProcessReceive tests the
 * message against an ordered list of cases. The first case that matches may record a session
 * event, then either moves the request's client context into the next state's field and calls
 * NextState, or clears the context and calls Complete. A message that matches no case goes to
 * base.ProcessReceive. ProcessDisconnect adds whatever context the current state still holds to
 * the caller's list, so the context must always sit in the field of the state that is active.
 */
using System;
using System.Collections.Generic;
using SelveRel.Net.Core;
#pragma warning disable 1591
namespace SelveRel.Net.OrderEntry {
	public partial class ClientSession : IDisposable {
		private partial class ClientRequestProcessor {
			private partial class State_1293_13_1050_13 : State {
				/// <summary>
				/// Works on the context in state_1293_13_1050_13_NewOrderSingleClientContext_. All
				/// four cases here need an ExecutionReport. A Calculated report with MoreExecutions
				/// set keeps the request open. A final Calculated, a Replaced or a Rejected report
				/// ends it.
				/// </summary>
				public override void ProcessReceive(Message message, ClientRequestProcessor processor) {

					// This test must stay ahead of the plain Calculated case below, which looks at
					// ExecType alone. For example, a Calculated report with MoreExecutions true
					// stops here and the request stays open. With MoreExecutions false it skips
					// this block, reaches the next one and completes the request.
					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1327_17_1056_21 = Cast.ExecutionReport(message);
						if (message_1327_17_1056_21.ExecType == ExecutionType.Calculated && message_1327_17_1056_21.MoreExecutions) {
							// The session holds one pending event in event_. If a report arrives
							// while event_ is already set, no event is recorded for it, but the
							// state change below still happens. The event objects are session
							// fields reused for every report, so both of their properties are
							// overwritten each time one is chosen.
							if (processor.session_.event_ == null) {
								processor.session_.event_NewOrderSingleCalculatedMoreReport_1293_13_1050_13_.NewOrderSingleClientContext_ = processor.state_1293_13_1050_13_NewOrderSingleClientContext_;
								processor.session_.event_NewOrderSingleCalculatedMoreReport_1293_13_1050_13_.ExecutionReport_ = message_1327_17_1056_21;
								processor.session_.event_ = processor.session_.event_NewOrderSingleCalculatedMoreReport_1293_13_1050_13_;
							}
							// The context field is not cleared on this path. Later reports can
							// therefore attach the same context, and ProcessDisconnect still
							// reports the request as open.
							processor.NextState(state_1293_13_1050_13_);
							return;
						}
					}

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1348_17_1078_21 = Cast.ExecutionReport(message);
						if (message_1348_17_1078_21.ExecType == ExecutionType.Calculated) {
							if (processor.session_.event_ == null) {
								processor.session_.event_NewOrderSingleCalculatedLastReport_1293_13_1050_13_.NewOrderSingleClientContext_ = processor.state_1293_13_1050_13_NewOrderSingleClientContext_;
								processor.session_.event_NewOrderSingleCalculatedLastReport_1293_13_1050_13_.ExecutionReport_ = message_1348_17_1078_21;
								processor.session_.event_ = processor.session_.event_NewOrderSingleCalculatedLastReport_1293_13_1050_13_;
							}
							// Clearing the field before Complete means ProcessDisconnect adds
							// nothing for this request afterwards. The context reference stays
							// only in the event, and only if that event was recorded.
							processor.state_1293_13_1050_13_NewOrderSingleClientContext_ = null;
							processor.Complete();
							return;
						}
					}

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1369_17_1100_21 = Cast.ExecutionReport(message);
						// MoreExecutions is not tested here, so any Replaced report ends the
						// request in this state.
						if (message_1369_17_1100_21.ExecType == ExecutionType.Replaced) {
							if (processor.session_.event_ == null) {
								processor.session_.event_NewOrderSingleReplacedReport_1293_13_1050_13_.NewOrderSingleClientContext_ = processor.state_1293_13_1050_13_NewOrderSingleClientContext_;
								processor.session_.event_NewOrderSingleReplacedReport_1293_13_1050_13_.ExecutionReport_ = message_1369_17_1100_21;
								processor.session_.event_ = processor.session_.event_NewOrderSingleReplacedReport_1293_13_1050_13_;
							}
							processor.state_1293_13_1050_13_NewOrderSingleClientContext_ = null;
							processor.Complete();
							return;
						}
					}

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1390_17_1122_21 = Cast.ExecutionReport(message);
						// A Rejected report ends the request whatever MoreExecutions says.
						// ExecType values not listed in this method, such as New or Fill, fall
						// through to the base handler.
						if (message_1390_17_1122_21.ExecType == ExecutionType.Rejected) {
							if (processor.session_.event_ == null) {
								processor.session_.event_NewOrderSingleRejectReport_1293_13_1050_13_.NewOrderSingleClientContext_ = processor.state_1293_13_1050_13_NewOrderSingleClientContext_;
								processor.session_.event_NewOrderSingleRejectReport_1293_13_1050_13_.ExecutionReport_ = message_1390_17_1122_21;
								processor.session_.event_ = processor.session_.event_NewOrderSingleRejectReport_1293_13_1050_13_;
							}
							processor.state_1293_13_1050_13_NewOrderSingleClientContext_ = null;
							processor.Complete();
							return;
						}
					}
					// Reached only when no case above matched, which includes every message that
					// is not an ExecutionReport. The state and the context field are left as they
					// were.
					base.ProcessReceive(message, processor);
				}

				/// <summary>
				/// Adds the context only while this state still holds it. Once a terminal case has
				/// nulled the field, a disconnect adds nothing for this request.
				/// </summary>
				public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor) {
					if (processor.state_1293_13_1050_13_NewOrderSingleClientContext_ != null) {
						contextList.Add(processor.state_1293_13_1050_13_NewOrderSingleClientContext_);
					}
				}
			}
			/// <summary>
			/// Handles the context in state_1297_13_1070_9_OrderCancelReplaceRequestClientContext_.
			/// A PendingReplace report hands it on to state_1297_13_1072_13_. A Rejected report or
			/// any Reject message ends the request.
			/// </summary>
			private class State_1297_13_1070_9 : State {
				/// <summary>
				/// Passes the class's own name to the State base constructor, as the other
				/// constructors in this file do.
				/// </summary>
				public State_1297_13_1070_9() : base("State_1297_13_1070_9") { }
				public override void ProcessReceive(Message message, ClientRequestProcessor processor) {

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1412_17_1074_21 = Cast.ExecutionReport(message);
						// PendingReplace is the only case in this state that moves the request on
						// instead of completing it.
						if (message_1412_17_1074_21.ExecType == ExecutionType.PendingReplace) {
							if (processor.session_.event_ == null) {
								processor.session_.event_OrderCancelReplacePendingReplaceReport_1297_13_1070_9_.OrderCancelReplaceRequestClientContext_ = processor.state_1297_13_1070_9_OrderCancelReplaceRequestClientContext_;
								processor.session_.event_OrderCancelReplacePendingReplaceReport_1297_13_1070_9_.ExecutionReport_ = message_1412_17_1074_21;
								processor.session_.event_ = processor.session_.event_OrderCancelReplacePendingReplaceReport_1297_13_1070_9_;
							}
							// The context is copied into the next state's field before this field
							// is cleared. Reversing these two lines would give the next state a
							// null context, and a later disconnect would not report the request.
							processor.state_1297_13_1072_13_OrderCancelReplaceRequestClientContext_ = processor.state_1297_13_1070_9_OrderCancelReplaceRequestClientContext_;
							processor.state_1297_13_1070_9_OrderCancelReplaceRequestClientContext_ = null;
							processor.NextState(state_1297_13_1072_13_);
							return;
						}
					}

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1436_17_1100_21 = Cast.ExecutionReport(message);
						// A Rejected report here ends the request before it ever reaches the
						// pending-replace step.
						if (message_1436_17_1100_21.ExecType == ExecutionType.Rejected) {
							if (processor.session_.event_ == null) {
								processor.session_.event_OrderCancelReplaceRejectReport_1297_13_1070_9_.OrderCancelReplaceRequestClientContext_ = processor.state_1297_13_1070_9_OrderCancelReplaceRequestClientContext_;
								processor.session_.event_OrderCancelReplaceRejectReport_1297_13_1070_9_.ExecutionReport_ = message_1436_17_1100_21;
								processor.session_.event_ = processor.session_.event_OrderCancelReplaceRejectReport_1297_13_1070_9_;
							}
							processor.state_1297_13_1070_9_OrderCancelReplaceRequestClientContext_ = null;
							processor.Complete();
							return;
						}
					}

					// Any Reject message ends the request, and nothing inside it is tested. The
					// event stores the message in Reject_, not ExecutionReport_. It is checked
					// only after the ExecutionReport cases.
					if (Is.Reject(message)) {
						Reject message_1457_17_1121_21 = Cast.Reject(message);
						if (processor.session_.event_ == null) {
							processor.session_.event_OrderCancelReplaceReject_1297_13_1070_9_.OrderCancelReplaceRequestClientContext_ = processor.state_1297_13_1070_9_OrderCancelReplaceRequestClientContext_;
							processor.session_.event_OrderCancelReplaceReject_1297_13_1070_9_.Reject_ = message_1457_17_1121_21;
							processor.session_.event_ = processor.session_.event_OrderCancelReplaceReject_1297_13_1070_9_;
						}
						processor.state_1297_13_1070_9_OrderCancelReplaceRequestClientContext_ = null;
						processor.Complete();
						return;
					}
					// Messages that fit none of the three cases leave the context in this state's
					// field.
					base.ProcessReceive(message, processor);
				}

				/// <summary>
				/// Adds the context only if this state has neither handed it on nor completed the
				/// request.
				/// </summary>
				public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor) {
					if (processor.state_1297_13_1070_9_OrderCancelReplaceRequestClientContext_ != null) {
						contextList.Add(processor.state_1297_13_1070_9_OrderCancelReplaceRequestClientContext_);
					}
				}
			}
			/// <summary>
			/// Handles the context placed in
			/// state_1297_13_1072_13_OrderCancelReplaceRequestClientContext_ by the PendingReplace
			/// case above. Replaced and Cancelled reports each come as a pair: a case with
			/// MoreExecutions set that keeps the request open, then a final case that completes it.
			/// Rejected reports and Reject messages also complete it.
			/// </summary>
			private class State_1297_13_1072_13 : State {
				public State_1297_13_1072_13() : base("State_1297_13_1072_13") { }
				public override void ProcessReceive(Message message, ClientRequestProcessor processor) {

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1481_17_1092_21 = Cast.ExecutionReport(message);
						// Each MoreExecutions case must come before its matching final case. For
						// example, a Replaced report with MoreExecutions true stays here, while
						// the same report with false reaches the next block and completes the
						// request.
						if (message_1481_17_1092_21.ExecType == ExecutionType.Replaced && message_1481_17_1092_21.MoreExecutions) {
							if (processor.session_.event_ == null) {
								processor.session_.event_OrderCancelReplaceReplacedMoreReport_1297_13_1072_13_.OrderCancelReplaceRequestClientContext_ = processor.state_1297_13_1072_13_OrderCancelReplaceRequestClientContext_;
								processor.session_.event_OrderCancelReplaceReplacedMoreReport_1297_13_1072_13_.ExecutionReport_ = message_1481_17_1092_21;
								processor.session_.event_ = processor.session_.event_OrderCancelReplaceReplacedMoreReport_1297_13_1072_13_;
							}
							// The context field stays set, so the next Replaced or Cancelled
							// report still finds it.
							processor.NextState(state_1297_13_1072_13_);
							return;
						}
					}

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1502_17_1114_21 = Cast.ExecutionReport(message);
						if (message_1502_17_1114_21.ExecType == ExecutionType.Replaced) {
							if (processor.session_.event_ == null) {
								processor.session_.event_OrderCancelReplaceReplacedLastReport_1297_13_1072_13_.OrderCancelReplaceRequestClientContext_ = processor.state_1297_13_1072_13_OrderCancelReplaceRequestClientContext_;
								processor.session_.event_OrderCancelReplaceReplacedLastReport_1297_13_1072_13_.ExecutionReport_ = message_1502_17_1114_21;
								processor.session_.event_ = processor.session_.event_OrderCancelReplaceReplacedLastReport_1297_13_1072_13_;
							}
							processor.state_1297_13_1072_13_OrderCancelReplaceRequestClientContext_ = null;
							processor.Complete();
							return;
						}
					}

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1523_17_1136_21 = Cast.ExecutionReport(message);
						// This is the same split as for Replaced. A Cancelled report with
						// MoreExecutions true keeps the request open, and one with false is caught
						// by the next block.
						if (message_1523_17_1136_21.ExecType == ExecutionType.Cancelled && message_1523_17_1136_21.MoreExecutions) {
							if (processor.session_.event_ == null) {
								processor.session_.event_OrderCancelReplaceCancelledMoreReport_1297_13_1072_13_.OrderCancelReplaceRequestClientContext_ = processor.state_1297_13_1072_13_OrderCancelReplaceRequestClientContext_;
								processor.session_.event_OrderCancelReplaceCancelledMoreReport_1297_13_1072_13_.ExecutionReport_ = message_1523_17_1136_21;
								processor.session_.event_ = processor.session_.event_OrderCancelReplaceCancelledMoreReport_1297_13_1072_13_;
							}
							processor.NextState(state_1297_13_1072_13_);
							return;
						}
					}

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1544_17_1158_21 = Cast.ExecutionReport(message);
						// Reached only by Cancelled reports whose MoreExecutions is false, because
						// the block above caught the rest.
						if (message_1544_17_1158_21.ExecType == ExecutionType.Cancelled) {
							if (processor.session_.event_ == null) {
								processor.session_.event_OrderCancelReplaceCancelledLastReport_1297_13_1072_13_.OrderCancelReplaceRequestClientContext_ = processor.state_1297_13_1072_13_OrderCancelReplaceRequestClientContext_;
								processor.session_.event_OrderCancelReplaceCancelledLastReport_1297_13_1072_13_.ExecutionReport_ = message_1544_17_1158_21;
								processor.session_.event_ = processor.session_.event_OrderCancelReplaceCancelledLastReport_1297_13_1072_13_;
							}
							processor.state_1297_13_1072_13_OrderCancelReplaceRequestClientContext_ = null;
							processor.Complete();
							return;
						}
					}

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1565_17_1180_21 = Cast.ExecutionReport(message);
						// Rejected ends the request in this state too, regardless of
						// MoreExecutions.
						if (message_1565_17_1180_21.ExecType == ExecutionType.Rejected) {
							if (processor.session_.event_ == null) {
								processor.session_.event_OrderCancelReplaceRejectReport_1297_13_1072_13_.OrderCancelReplaceRequestClientContext_ = processor.state_1297_13_1072_13_OrderCancelReplaceRequestClientContext_;
								processor.session_.event_OrderCancelReplaceRejectReport_1297_13_1072_13_.ExecutionReport_ = message_1565_17_1180_21;
								processor.session_.event_ = processor.session_.event_OrderCancelReplaceRejectReport_1297_13_1072_13_;
							}
							processor.state_1297_13_1072_13_OrderCancelReplaceRequestClientContext_ = null;
							processor.Complete();
							return;
						}
					}

					// Any Reject message ends the request here, as it does in the previous state.
					if (Is.Reject(message)) {
						Reject message_1595_17_1201_21 = Cast.Reject(message);
						if (processor.session_.event_ == null) {
							processor.session_.event_OrderCancelReplaceReject_1297_13_1072_13_.OrderCancelReplaceRequestClientContext_ = processor.state_1297_13_1072_13_OrderCancelReplaceRequestClientContext_;
							processor.session_.event_OrderCancelReplaceReject_1297_13_1072_13_.Reject_ = message_1595_17_1201_21;
							processor.session_.event_ = processor.session_.event_OrderCancelReplaceReject_1297_13_1072_13_;
						}
						processor.state_1297_13_1072_13_OrderCancelReplaceRequestClientContext_ = null;
						processor.Complete();
						return;
					}
					// Includes ExecutionReports with ExecType values not listed above, such as
					// PendingReplace or Fill. They leave the request in this state.
					base.ProcessReceive(message, processor);
				}

				/// <summary>
				/// Reports the context only while the request is still open in this state.
				/// </summary>
				public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor) {
					if (processor.state_1297_13_1072_13_OrderCancelReplaceRequestClientContext_ != null) {
						contextList.Add(processor.state_1297_13_1072_13_OrderCancelReplaceRequestClientContext_);
					}
				}
			}
			/// <summary>
			/// Handles the context in state_1301_13_1099_9_OrderCancelRequestClientContext_. A
			/// PendingCancel report moves it on to state_1301_13_1101_13_. A Rejected report or a
			/// Reject message ends the request.
			/// </summary>
			private class State_1301_13_1099_9 : State {
				public State_1301_13_1099_9() : base("State_1301_13_1099_9") { }
				public override void ProcessReceive(Message message, ClientRequestProcessor processor) {

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1619_17_1103_21 = Cast.ExecutionReport(message);
						// PendingCancel is the only case here that keeps the request open.
						if (message_1619_17_1103_21.ExecType == ExecutionType.PendingCancel) {
							if (processor.session_.event_ == null) {
								processor.session_.event_OrderCancelPendingCancelReport_1301_13_1099_9_.OrderCancelRequestClientContext_ = processor.state_1301_13_1099_9_OrderCancelRequestClientContext_;
								processor.session_.event_OrderCancelPendingCancelReport_1301_13_1099_9_.ExecutionReport_ = message_1619_17_1103_21;
								processor.session_.event_ = processor.session_.event_OrderCancelPendingCancelReport_1301_13_1099_9_;
							}
							// The copy must happen before the clear, for the same reason as the
							// PendingReplace handoff above. Otherwise the next state starts with a
							// null context.
							processor.state_1301_13_1101_13_OrderCancelRequestClientContext_ = processor.state_1301_13_1099_9_OrderCancelRequestClientContext_;
							processor.state_1301_13_1099_9_OrderCancelRequestClientContext_ = null;
							processor.NextState(state_1301_13_1101_13_);
							return;
						}
					}

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1642_17_1125_21 = Cast.ExecutionReport(message);
						// A Rejected report completes the request before it reaches the
						// pending-cancel step.
						if (message_1642_17_1125_21.ExecType == ExecutionType.Rejected) {
							if (processor.session_.event_ == null) {
								processor.session_.event_OrderCancelRejectReport_1301_13_1099_9_.OrderCancelRequestClientContext_ = processor.state_1301_13_1099_9_OrderCancelRequestClientContext_;
								processor.session_.event_OrderCancelRejectReport_1301_13_1099_9_.ExecutionReport_ = message_1642_17_1125_21;
								processor.session_.event_ = processor.session_.event_OrderCancelRejectReport_1301_13_1099_9_;
							}
							processor.state_1301_13_1099_9_OrderCancelRequestClientContext_ = null;
							processor.Complete();
							return;
						}
					}

					// As in the other first-step states, any Reject message ends the request
					// without its contents being inspected.
					if (Is.Reject(message)) {
						Reject message_1663_17_1146_21 = Cast.Reject(message);
						if (processor.session_.event_ == null) {
							processor.session_.event_OrderCancelReject_1301_13_1099_9_.OrderCancelRequestClientContext_ = processor.state_1301_13_1099_9_OrderCancelRequestClientContext_;
							processor.session_.event_OrderCancelReject_1301_13_1099_9_.Reject_ = message_1663_17_1146_21;
							processor.session_.event_ = processor.session_.event_OrderCancelReject_1301_13_1099_9_;
						}
						processor.state_1301_13_1099_9_OrderCancelRequestClientContext_ = null;
						processor.Complete();
						return;
					}
					// Unmatched messages keep the context in this state's field.
					base.ProcessReceive(message, processor);
				}

				/// <summary>
				/// Adds the context only if it was neither handed on nor cleared.
				/// </summary>
				public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor) {
					if (processor.state_1301_13_1099_9_OrderCancelRequestClientContext_ != null) {
						contextList.Add(processor.state_1301_13_1099_9_OrderCancelRequestClientContext_);
					}
				}
			}
			/// <summary>
			/// Handles the context moved in by the PendingCancel case. Cancelled reports with
			/// MoreExecutions set keep the request open, and a final Cancelled or Rejected report
			/// ends it. This state has no Reject message case, so a Reject arriving here goes to
			/// the base handler.
			/// </summary>
			private class State_1301_13_1101_13 : State {
				public State_1301_13_1101_13() : base("State_1301_13_1101_13") { }
				public override void ProcessReceive(Message message, ClientRequestProcessor processor) {

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1685_17_1115_21 = Cast.ExecutionReport(message);
						// Must come before the plain Cancelled case below, which would otherwise
						// catch every Cancelled report.
						if (message_1685_17_1115_21.ExecType == ExecutionType.Cancelled && message_1685_17_1115_21.MoreExecutions) {
							if (processor.session_.event_ == null) {
								processor.session_.event_OrderCancelCancelledMoreReport_1301_13_1101_13_.OrderCancelRequestClientContext_ = processor.state_1301_13_1101_13_OrderCancelRequestClientContext_;
								processor.session_.event_OrderCancelCancelledMoreReport_1301_13_1101_13_.ExecutionReport_ = message_1685_17_1115_21;
								processor.session_.event_ = processor.session_.event_OrderCancelCancelledMoreReport_1301_13_1101_13_;
							}
							// The context stays in this state's field for the following reports.
							processor.NextState(state_1301_13_1101_13_);
							return;
						}
					}

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1706_17_1137_21 = Cast.ExecutionReport(message);
						// Reached only by Cancelled reports with MoreExecutions false.
						if (message_1706_17_1137_21.ExecType == ExecutionType.Cancelled) {
							if (processor.session_.event_ == null) {
								processor.session_.event_OrderCancelCancelledLastReport_1301_13_1101_13_.OrderCancelRequestClientContext_ = processor.state_1301_13_1101_13_OrderCancelRequestClientContext_;
								processor.session_.event_OrderCancelCancelledLastReport_1301_13_1101_13_.ExecutionReport_ = message_1706_17_1137_21;
								processor.session_.event_ = processor.session_.event_OrderCancelCancelledLastReport_1301_13_1101_13_;
							}
							processor.state_1301_13_1101_13_OrderCancelRequestClientContext_ = null;
							processor.Complete();
							return;
						}
					}

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1727_17_1159_21 = Cast.ExecutionReport(message);
						// Rejected ends the request regardless of MoreExecutions.
						if (message_1727_17_1159_21.ExecType == ExecutionType.Rejected) {
							if (processor.session_.event_ == null) {
								processor.session_.event_OrderCancelRejectReport_1301_13_1101_13_.OrderCancelRequestClientContext_ = processor.state_1301_13_1101_13_OrderCancelRequestClientContext_;
								processor.session_.event_OrderCancelRejectReport_1301_13_1101_13_.ExecutionReport_ = message_1727_17_1159_21;
								processor.session_.event_ = processor.session_.event_OrderCancelRejectReport_1301_13_1101_13_;
							}
							processor.state_1301_13_1101_13_OrderCancelRequestClientContext_ = null;
							processor.Complete();
							return;
						}
					}
					// This also covers Reject messages, which this state does not handle itself.
					base.ProcessReceive(message, processor);
				}

				/// <summary>
				/// Adds the context only while the request is open in this state.
				/// </summary>
				public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor) {
					if (processor.state_1301_13_1101_13_OrderCancelRequestClientContext_ != null) {
						contextList.Add(processor.state_1301_13_1101_13_OrderCancelRequestClientContext_);
					}
				}
			}
			/// <summary>
			/// Handles the context in state_1305_13_1118_9_ClosePositionRequestClientContext_ and
			/// has two ways forward. A PendingClose report moves it to state_1305_13_1120_13_. A
			/// Market New report moves it to state_1305_13_1127_13_. A Rejected report or a Reject
			/// message ends the request.
			/// </summary>
			private class State_1305_13_1118_9 : State {
				public State_1305_13_1118_9() : base("State_1305_13_1118_9") { }
				public override void ProcessReceive(Message message, ClientRequestProcessor processor) {

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1749_17_1124_21 = Cast.ExecutionReport(message);
						// PendingClose is tested first and does not look at the order type. A
						// PendingClose report therefore goes down this path whatever its Type.
						if (message_1749_17_1124_21.ExecType == ExecutionType.PendingClose) {
							if (processor.session_.event_ == null) {
								processor.session_.event_ClosePositionPendingCloseReport_1305_13_1118_9_.ClosePositionRequestClientContext_ = processor.state_1305_13_1118_9_ClosePositionRequestClientContext_;
								processor.session_.event_ClosePositionPendingCloseReport_1305_13_1118_9_.ExecutionReport_ = message_1749_17_1124_21;
								processor.session_.event_ = processor.session_.event_ClosePositionPendingCloseReport_1305_13_1118_9_;
							}
							processor.state_1305_13_1120_13_ClosePositionRequestClientContext_ = processor.state_1305_13_1118_9_ClosePositionRequestClientContext_;
							processor.state_1305_13_1118_9_ClosePositionRequestClientContext_ = null;
							processor.NextState(state_1305_13_1120_13_);
							return;
						}
					}

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1770_17_1146_21 = Cast.ExecutionReport(message);
						// Both conditions must hold. A New report for any other order type matches
						// none of the cases here and goes to the base handler, and the context
						// stays in this state.
						if (message_1770_17_1146_21.Type == OrderType.Market && message_1770_17_1146_21.ExecType == ExecutionType.New) {
							if (processor.session_.event_ == null) {
								processor.session_.event_NewOrderSingleMarketNewReport_1305_13_1118_9_.ClosePositionRequestClientContext_ = processor.state_1305_13_1118_9_ClosePositionRequestClientContext_;
								processor.session_.event_NewOrderSingleMarketNewReport_1305_13_1118_9_.ExecutionReport_ = message_1770_17_1146_21;
								processor.session_.event_ = processor.session_.event_NewOrderSingleMarketNewReport_1305_13_1118_9_;
							}
							// The context is copied to the field for state_1305_13_1127_13_ and
							// then cleared here, so only the state chosen next reports it on
							// disconnect.
							processor.state_1305_13_1127_13_ClosePositionRequestClientContext_ = processor.state_1305_13_1118_9_ClosePositionRequestClientContext_;
							processor.state_1305_13_1118_9_ClosePositionRequestClientContext_ = null;
							processor.NextState(state_1305_13_1127_13_);
							return;
						}
					}

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1791_17_1169_21 = Cast.ExecutionReport(message);
						// Rejected is tested without an order-type condition, so it ends the
						// request for any Type.
						if (message_1791_17_1169_21.ExecType == ExecutionType.Rejected) {
							if (processor.session_.event_ == null) {
								processor.session_.event_ClosePositionRejectReport_1305_13_1118_9_.ClosePositionRequestClientContext_ = processor.state_1305_13_1118_9_ClosePositionRequestClientContext_;
								processor.session_.event_ClosePositionRejectReport_1305_13_1118_9_.ExecutionReport_ = message_1791_17_1169_21;
								processor.session_.event_ = processor.session_.event_ClosePositionRejectReport_1305_13_1118_9_;
							}
							processor.state_1305_13_1118_9_ClosePositionRequestClientContext_ = null;
							processor.Complete();
							return;
						}
					}

					// Any Reject message ends the request here.
					if (Is.Reject(message)) {
						Reject message_1813_17_1190_21 = Cast.Reject(message);
						if (processor.session_.event_ == null) {
							processor.session_.event_ClosePositionReject_1305_13_1118_9_.ClosePositionRequestClientContext_ = processor.state_1305_13_1118_9_ClosePositionRequestClientContext_;
							processor.session_.event_ClosePositionReject_1305_13_1118_9_.Reject_ = message_1813_17_1190_21;
							processor.session_.event_ = processor.session_.event_ClosePositionReject_1305_13_1118_9_;
						}
						processor.state_1305_13_1118_9_ClosePositionRequestClientContext_ = null;
						processor.Complete();
						return;
					}
					base.ProcessReceive(message, processor);
				}

				/// <summary>
				/// Adds the context only if neither onward path nor a terminal case has taken it.
				/// </summary>
				public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor) {
					if (processor.state_1305_13_1118_9_ClosePositionRequestClientContext_ != null) {
						contextList.Add(processor.state_1305_13_1118_9_ClosePositionRequestClientContext_);
					}
				}
			}
			/// <summary>
			/// Handles the context moved in by the PendingClose case. Both cases here end the
			/// request.
			/// </summary>
			private class State_1305_13_1120_13 : State {
				public State_1305_13_1120_13() : base("State_1305_13_1120_13") { }
				public override void ProcessReceive(Message message, ClientRequestProcessor processor) {

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1835_17_1142_21 = Cast.ExecutionReport(message);
						// Fill and PartialFill are treated the same in this state: either one
						// completes the request. In state_1305_13_1127_13_, by contrast, a Market
						// PartialFill moves on.
						if (message_1835_17_1142_21.ExecType == ExecutionType.Fill || message_1835_17_1142_21.ExecType == ExecutionType.PartialFill) {
							if (processor.session_.event_ == null) {
								processor.session_.event_ClosePositionFillReport_1305_13_1120_13_.ClosePositionRequestClientContext_ = processor.state_1305_13_1120_13_ClosePositionRequestClientContext_;
								processor.session_.event_ClosePositionFillReport_1305_13_1120_13_.ExecutionReport_ = message_1835_17_1142_21;
								processor.session_.event_ = processor.session_.event_ClosePositionFillReport_1305_13_1120_13_;
							}
							processor.state_1305_13_1120_13_ClosePositionRequestClientContext_ = null;
							processor.Complete();
							return;
						}
					}

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1856_17_1164_21 = Cast.ExecutionReport(message);
						// A Rejected report completes the request here as well.
						if (message_1856_17_1164_21.ExecType == ExecutionType.Rejected) {
							if (processor.session_.event_ == null) {
								processor.session_.event_ClosePositionRejectReport_1305_13_1120_13_.ClosePositionRequestClientContext_ = processor.state_1305_13_1120_13_ClosePositionRequestClientContext_;
								processor.session_.event_ClosePositionRejectReport_1305_13_1120_13_.ExecutionReport_ = message_1856_17_1164_21;
								processor.session_.event_ = processor.session_.event_ClosePositionRejectReport_1305_13_1120_13_;
							}
							processor.state_1305_13_1120_13_ClosePositionRequestClientContext_ = null;
							processor.Complete();
							return;
						}
					}
					// This includes Reject messages, which this state does not handle itself.
					base.ProcessReceive(message, processor);
				}

				/// <summary>
				/// Adds the context only while the request is open in this state.
				/// </summary>
				public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor) {
					if (processor.state_1305_13_1120_13_ClosePositionRequestClientContext_ != null) {
						contextList.Add(processor.state_1305_13_1120_13_ClosePositionRequestClientContext_);
					}
				}
			}
			/// <summary>
			/// Handles the context moved in by the Market New case. Every case here also requires
			/// Type Market.
			/// </summary>
			private class State_1305_13_1127_13 : State {
				public State_1305_13_1127_13() : base("State_1305_13_1127_13") { }
				public override void ProcessReceive(Message message, ClientRequestProcessor processor) {

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1882_17_1148_21 = Cast.ExecutionReport(message);
						// A Market Fill ends the request. A Fill, PartialFill or Rejected report
						// for any other order type skips every case and goes to the base handler.
						if (message_1882_17_1148_21.Type == OrderType.Market && message_1882_17_1148_21.ExecType == ExecutionType.Fill) {
							if (processor.session_.event_ == null) {
								processor.session_.event_NewOrderSingleMarketFillReport_1305_13_1127_13_.ClosePositionRequestClientContext_ = processor.state_1305_13_1127_13_ClosePositionRequestClientContext_;
								processor.session_.event_NewOrderSingleMarketFillReport_1305_13_1127_13_.ExecutionReport_ = message_1882_17_1148_21;
								processor.session_.event_ = processor.session_.event_NewOrderSingleMarketFillReport_1305_13_1127_13_;
							}
							processor.state_1305_13_1127_13_ClosePositionRequestClientContext_ = null;
							processor.Complete();
							return;
						}
					}

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1903_17_1170_21 = Cast.ExecutionReport(message);
						// Unlike the Fill case, a Market PartialFill does not complete the
						// request. It moves the request on to state_1305_13_1132_17_.
						if (message_1903_17_1170_21.Type == OrderType.Market && message_1903_17_1170_21.ExecType == ExecutionType.PartialFill) {
							if (processor.session_.event_ == null) {
								processor.session_.event_NewOrderSingleMarketPartialFillReport_1305_13_1127_13_.ClosePositionRequestClientContext_ = processor.state_1305_13_1127_13_ClosePositionRequestClientContext_;
								processor.session_.event_NewOrderSingleMarketPartialFillReport_1305_13_1127_13_.ExecutionReport_ = message_1903_17_1170_21;
								processor.session_.event_ = processor.session_.event_NewOrderSingleMarketPartialFillReport_1305_13_1127_13_;
							}
							// The copy comes before the clear so that the next state and its
							// ProcessDisconnect still have the context.
							processor.state_1305_13_1132_17_ClosePositionRequestClientContext_ = processor.state_1305_13_1127_13_ClosePositionRequestClientContext_;
							processor.state_1305_13_1127_13_ClosePositionRequestClientContext_ = null;
							processor.NextState(state_1305_13_1132_17_);
							return;
						}
					}

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1925_17_1192_21 = Cast.ExecutionReport(message);
						// A Market Rejected report ends the request in this state.
						if (message_1925_17_1192_21.Type == OrderType.Market && message_1925_17_1192_21.ExecType == ExecutionType.Rejected) {
							if (processor.session_.event_ == null) {
								processor.session_.event_NewOrderSingleRejectReport_1305_13_1127_13_.ClosePositionRequestClientContext_ = processor.state_1305_13_1127_13_ClosePositionRequestClientContext_;
								processor.session_.event_NewOrderSingleRejectReport_1305_13_1127_13_.ExecutionReport_ = message_1925_17_1192_21;
								processor.session_.event_ = processor.session_.event_NewOrderSingleRejectReport_1305_13_1127_13_;
							}
							processor.state_1305_13_1127_13_ClosePositionRequestClientContext_ = null;
							processor.Complete();
							return;
						}
					}
					// This includes Reject messages, which this state does not handle itself.
					base.ProcessReceive(message, processor);
				}

				/// <summary>
				/// Adds the context only while this state still holds it.
				/// </summary>
				public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor) {
					if (processor.state_1305_13_1127_13_ClosePositionRequestClientContext_ != null) {
						contextList.Add(processor.state_1305_13_1127_13_ClosePositionRequestClientContext_);
					}
				}
			}
			/// <summary>
			/// Handles the context moved in after a Market PartialFill. Only a Market Rejected
			/// report is handled here. Any other message, including a further Fill report, goes to
			/// the base handler and leaves the context in place.
			/// </summary>
			private class State_1305_13_1132_17 : State {
				public State_1305_13_1132_17() : base("State_1305_13_1132_17") { }
				public override void ProcessReceive(Message message, ClientRequestProcessor processor) {

					if (Is.ExecutionReport(message)) {
						ExecutionReport message_1951_17_1158_21 = Cast.ExecutionReport(message);
						// Both conditions are needed. A Rejected report for another order type
						// does not end the request here.
						if (message_1951_17_1158_21.Type == OrderType.Market && message_1951_17_1158_21.ExecType == ExecutionType.Rejected) {
							if (processor.session_.event_ == null) {
								processor.session_.event_NewOrderSingleRejectReport_1305_13_1132_17_.ClosePositionRequestClientContext_ = processor.state_1305_13_1132_17_ClosePositionRequestClientContext_;
								processor.session_.event_NewOrderSingleRejectReport_1305_13_1132_17_.ExecutionReport_ = message_1951_17_1158_21;
								processor.session_.event_ = processor.session_.event_NewOrderSingleRejectReport_1305_13_1132_17_;
							}
							processor.state_1305_13_1132_17_ClosePositionRequestClientContext_ = null;
							processor.Complete();
							return;
						}
					}
					// Every message except a Market Rejected report ends up here.
					base.ProcessReceive(message, processor);
				}

				/// <summary>
				/// Adds the context for as long as no Market Rejected report has cleared it.
				/// </summary>
				public override void ProcessDisconnect(List<ClientContext> contextList, ClientRequestProcessor processor) {
					if (processor.state_1305_13_1132_17_ClosePositionRequestClientContext_ != null) {
						contextList.Add(processor.state_1305_13_1132_17_ClosePositionRequestClientContext_);
					}
				}
			}
			private partial class State_1309_13_1144_9 : State {
				/// <summary>
				/// Passes the class's own name to the State base constructor.
				/// </summary>
				public State_1309_13_1144_9() : base("State_1309_13_1144_9") { }
			}
		}
	}
}
#pragma warning restore 1591
