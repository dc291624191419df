/*
 * Defines the event objects a ClientSession uses to hand execution reports and rejects to its
 * listener. Each event carries one request context (new order, cancel-replace, cancel, close
 * position or close-position-by) plus an ExecutionReport or a Reject. Dispatch logs through the
 * session's coreSession_ only when logEvents_ is set, then calls the matching listener_ callback
 * inside a try that discards any exception. For some events it then calls Complete on the context.
 * Every Dispatch here ends by resetting both fields, so the order is always log, notify,
 * optionally complete, then clear.
 */
using SelveRel.Net.Core;
using SelveRel.Net.OrderEntry;

namespace SelveRel.Net.OrderEntry
{
	public partial class ClientSession
	{
		#region private class Event_NewOrderSingleLimitIocCancelledReport_1293_13_1041_21

		private partial class Event_NewOrderSingleLimitIocCancelledReport_1293_13_1041_21 : Event
		{
			/// <summary>
			/// Logs and delivers the stored report to OnNewOrderSingleLimitIocCancelledReport,
			/// completes the new-order context if one is set, then clears the report and context.
			/// </summary>
			public override void Dispatch()
			{
				// ToString is evaluated only inside this branch, so no log text is built when
				// logEvents_ is false.
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnNewOrderSingleLimitIocCancelledReport({0})", ExecutionReport_.ToString());

				// With no listener attached, nothing is delivered, but the completion and reset
				// steps below still run.
				if (session_.listener_ != null)
				{
					// Any exception from the listener is caught and dropped, so a throwing handler
					// cannot skip the Complete call or leave the fields set.
					try
					{
						session_.listener_.OnNewOrderSingleLimitIocCancelledReport(session_, NewOrderSingleClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				// Complete runs after the listener returns, so the handler sees the context before
				// it is completed; a null context skips this step instead of throwing.
				if (NewOrderSingleClientContext_ != null)
					NewOrderSingleClientContext_.Complete();

				// Resetting both fields drops the event's references to the report and context
				// once dispatch is done.
				ExecutionReport_ = default(ExecutionReport);
				NewOrderSingleClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_NewOrderSingleCalculatedMoreReport_1293_13_1050_13

		/// <summary>
		/// Carries a calculated report for a new order without finishing the request: its Dispatch
		/// has no Complete call, unlike the CalculatedLast variant below.
		/// </summary>
		private class Event_NewOrderSingleCalculatedMoreReport_1293_13_1050_13 : Event
		{
			/// <summary>
			/// Context passed straight to the listener; if it is null, the listener receives null.
			/// </summary>
			public NewOrderSingleClientContext NewOrderSingleClientContext_;

			/// <summary>
			/// Report read by Dispatch for both the log line and the listener call.
			/// </summary>
			public ExecutionReport ExecutionReport_;

			/// <summary>
			/// Hands the owning session to the Event base constructor; Dispatch then reaches the
			/// session through session_.
			/// </summary>
			public Event_NewOrderSingleCalculatedMoreReport_1293_13_1050_13(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Same log-then-notify sequence as the other events, but the context is only dropped,
			/// never completed.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnNewOrderSingleCalculatedMoreReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnNewOrderSingleCalculatedMoreReport(session_, NewOrderSingleClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				// With logEvents_ false and listener_ null, this reset is the only effect of
				// Dispatch.
				ExecutionReport_ = default(ExecutionReport);
				NewOrderSingleClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_NewOrderSingleCalculatedLastReport_1293_13_1050_13

		/// <summary>
		/// Same payload as the CalculatedMore event, but its Dispatch completes the new-order
		/// context after the listener call.
		/// </summary>
		private class Event_NewOrderSingleCalculatedLastReport_1293_13_1050_13 : Event
		{
			public NewOrderSingleClientContext NewOrderSingleClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_NewOrderSingleCalculatedLastReport_1293_13_1050_13(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Order is log, notify, complete, clear; the listener therefore always runs before the
			/// context is completed.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnNewOrderSingleCalculatedLastReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnNewOrderSingleCalculatedLastReport(session_, NewOrderSingleClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				// This Complete call is what separates this event from the CalculatedMore event
				// above, which keeps the context open.
				if (NewOrderSingleClientContext_ != null)
					NewOrderSingleClientContext_.Complete();

				// Cleared after completion so the event no longer refers to a finished context.
				ExecutionReport_ = default(ExecutionReport);
				NewOrderSingleClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_NewOrderSingleReplacedReport_1293_13_1050_13

		/// <summary>
		/// Delivers a replaced report for a new order and completes that order's context
		/// afterwards.
		/// </summary>
		private class Event_NewOrderSingleReplacedReport_1293_13_1050_13 : Event
		{
			public NewOrderSingleClientContext NewOrderSingleClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_NewOrderSingleReplacedReport_1293_13_1050_13(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Exceptions from OnNewOrderSingleReplacedReport are swallowed, so completion still
			/// happens.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnNewOrderSingleReplacedReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnNewOrderSingleReplacedReport(session_, NewOrderSingleClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				// A null context is tolerated here: the listener was already called with null and
				// completion is skipped.
				if (NewOrderSingleClientContext_ != null)
					NewOrderSingleClientContext_.Complete();

				ExecutionReport_ = default(ExecutionReport);
				NewOrderSingleClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_NewOrderSingleRejectReport_1293_13_1050_13

		/// <summary>
		/// Delivers a reject-type execution report for a new order; its Dispatch completes the
		/// new-order context.
		/// </summary>
		private class Event_NewOrderSingleRejectReport_1293_13_1050_13 : Event
		{
			public NewOrderSingleClientContext NewOrderSingleClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_NewOrderSingleRejectReport_1293_13_1050_13(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// The listener receives the session itself as its first argument, then the context and
			/// the report.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnNewOrderSingleRejectReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnNewOrderSingleRejectReport(session_, NewOrderSingleClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				// Completed even when the listener is missing, since this check does not depend on
				// listener_.
				if (NewOrderSingleClientContext_ != null)
					NewOrderSingleClientContext_.Complete();

				ExecutionReport_ = default(ExecutionReport);
				NewOrderSingleClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_OrderCancelReplacePendingReplaceReport_1297_13_1070_9

		/// <summary>
		/// Pending-replace report for a cancel-replace request; Dispatch has no Complete call, so
		/// the context is left open.
		/// </summary>
		private class Event_OrderCancelReplacePendingReplaceReport_1297_13_1070_9 : Event
		{
			public OrderCancelReplaceRequestClientContext OrderCancelReplaceRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_OrderCancelReplacePendingReplaceReport_1297_13_1070_9(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Only logs, notifies and clears; no completion follows the listener call.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnOrderCancelReplacePendingReplaceReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnOrderCancelReplacePendingReplaceReport(session_, OrderCancelReplaceRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				// The context reference is released here without Complete, leaving it for a later
				// event to finish.
				ExecutionReport_ = default(ExecutionReport);
				OrderCancelReplaceRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_OrderCancelReplaceRejectReport_1297_13_1070_9

		/// <summary>
		/// Execution report that rejects a cancel-replace request; Dispatch completes the
		/// cancel-replace context.
		/// </summary>
		private class Event_OrderCancelReplaceRejectReport_1297_13_1070_9 : Event
		{
			public OrderCancelReplaceRequestClientContext OrderCancelReplaceRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_OrderCancelReplaceRejectReport_1297_13_1070_9(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Follows the completing pattern: listener first, then Complete, then reset.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnOrderCancelReplaceRejectReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnOrderCancelReplaceRejectReport(session_, OrderCancelReplaceRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				// Completion happens outside the try, so it is not guarded against exceptions
				// thrown by Complete itself.
				if (OrderCancelReplaceRequestClientContext_ != null)
					OrderCancelReplaceRequestClientContext_.Complete();

				ExecutionReport_ = default(ExecutionReport);
				OrderCancelReplaceRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_OrderCancelReplaceReject_1297_13_1070_9

		/// <summary>
		/// Carries a Reject rather than an ExecutionReport for a cancel-replace request, and
		/// completes the context after notifying.
		/// </summary>
		private class Event_OrderCancelReplaceReject_1297_13_1070_9 : Event
		{
			public OrderCancelReplaceRequestClientContext OrderCancelReplaceRequestClientContext_;

			/// <summary>
			/// Reject payload; its ToString supplies the log text and it is reset to default after
			/// dispatch.
			/// </summary>
			public Reject Reject_;

			public Event_OrderCancelReplaceReject_1297_13_1070_9(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Passes Reject_ to OnOrderCancelReplaceReject; the listener sees it before the
			/// context is completed.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnOrderCancelReplaceReject({0})", Reject_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnOrderCancelReplaceReject(session_, OrderCancelReplaceRequestClientContext_, Reject_);
					}
					catch
					{
					}
				}

				if (OrderCancelReplaceRequestClientContext_ != null)
					OrderCancelReplaceRequestClientContext_.Complete();

				// The Reject is reset in place of an execution report, matching this event's
				// payload type.
				Reject_ = default(Reject);
				OrderCancelReplaceRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_OrderCancelReplaceReplacedMoreReport_1297_13_1072_13

		/// <summary>
		/// Replaced report marked More for a cancel-replace request; Dispatch does not complete the
		/// context.
		/// </summary>
		private class Event_OrderCancelReplaceReplacedMoreReport_1297_13_1072_13 : Event
		{
			public OrderCancelReplaceRequestClientContext OrderCancelReplaceRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_OrderCancelReplaceReplacedMoreReport_1297_13_1072_13(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// No Complete call follows the listener here, unlike the ReplacedLast event below.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnOrderCancelReplaceReplacedMoreReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnOrderCancelReplaceReplacedMoreReport(session_, OrderCancelReplaceRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				ExecutionReport_ = default(ExecutionReport);
				OrderCancelReplaceRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_OrderCancelReplaceReplacedLastReport_1297_13_1072_13

		/// <summary>
		/// Replaced report marked Last for a cancel-replace request; this one completes the
		/// context.
		/// </summary>
		private class Event_OrderCancelReplaceReplacedLastReport_1297_13_1072_13 : Event
		{
			public OrderCancelReplaceRequestClientContext OrderCancelReplaceRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_OrderCancelReplaceReplacedLastReport_1297_13_1072_13(ClientSession clientSession)
				: base(clientSession)
			{
			}

			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnOrderCancelReplaceReplacedLastReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnOrderCancelReplaceReplacedLastReport(session_, OrderCancelReplaceRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				// The Complete call here is the only difference from the ReplacedMore event's
				// Dispatch.
				if (OrderCancelReplaceRequestClientContext_ != null)
					OrderCancelReplaceRequestClientContext_.Complete();

				ExecutionReport_ = default(ExecutionReport);
				OrderCancelReplaceRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_OrderCancelReplaceCancelledMoreReport_1297_13_1072_13

		/// <summary>
		/// Cancelled report marked More for a cancel-replace request; the context is only released,
		/// not completed.
		/// </summary>
		private class Event_OrderCancelReplaceCancelledMoreReport_1297_13_1072_13 : Event
		{
			public OrderCancelReplaceRequestClientContext OrderCancelReplaceRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_OrderCancelReplaceCancelledMoreReport_1297_13_1072_13(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Log, notify and reset only.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnOrderCancelReplaceCancelledMoreReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnOrderCancelReplaceCancelledMoreReport(session_, OrderCancelReplaceRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				ExecutionReport_ = default(ExecutionReport);
				OrderCancelReplaceRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_OrderCancelReplaceCancelledLastReport_1297_13_1072_13

		/// <summary>
		/// Cancelled report marked Last for a cancel-replace request; completes the context after
		/// notifying.
		/// </summary>
		private class Event_OrderCancelReplaceCancelledLastReport_1297_13_1072_13 : Event
		{
			public OrderCancelReplaceRequestClientContext OrderCancelReplaceRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_OrderCancelReplaceCancelledLastReport_1297_13_1072_13(ClientSession clientSession)
				: base(clientSession)
			{
			}

			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnOrderCancelReplaceCancelledLastReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnOrderCancelReplaceCancelledLastReport(session_, OrderCancelReplaceRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				// Runs even if OnOrderCancelReplaceCancelledLastReport threw, since that exception
				// was caught above.
				if (OrderCancelReplaceRequestClientContext_ != null)
					OrderCancelReplaceRequestClientContext_.Complete();

				ExecutionReport_ = default(ExecutionReport);
				OrderCancelReplaceRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_OrderCancelReplaceRejectReport_1297_13_1072_13

		/// <summary>
		/// Reject execution report for a cancel-replace request, sharing its callback name with the
		/// earlier class of the same prefix; it also completes the context.
		/// </summary>
		private class Event_OrderCancelReplaceRejectReport_1297_13_1072_13 : Event
		{
			public OrderCancelReplaceRequestClientContext OrderCancelReplaceRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_OrderCancelReplaceRejectReport_1297_13_1072_13(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Calls OnOrderCancelReplaceRejectReport exactly as the earlier reject-report class
			/// does.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnOrderCancelReplaceRejectReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnOrderCancelReplaceRejectReport(session_, OrderCancelReplaceRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				if (OrderCancelReplaceRequestClientContext_ != null)
					OrderCancelReplaceRequestClientContext_.Complete();

				ExecutionReport_ = default(ExecutionReport);
				OrderCancelReplaceRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_OrderCancelReplaceReject_1297_13_1072_13

		/// <summary>
		/// Reject message for a cancel-replace request, with the same behaviour as the earlier
		/// OrderCancelReplaceReject class: notify, then complete.
		/// </summary>
		private class Event_OrderCancelReplaceReject_1297_13_1072_13 : Event
		{
			public OrderCancelReplaceRequestClientContext OrderCancelReplaceRequestClientContext_;

			public Reject Reject_;

			public Event_OrderCancelReplaceReject_1297_13_1072_13(ClientSession clientSession)
				: base(clientSession)
			{
			}

			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnOrderCancelReplaceReject({0})", Reject_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnOrderCancelReplaceReject(session_, OrderCancelReplaceRequestClientContext_, Reject_);
					}
					catch
					{
					}
				}

				// Completes the cancel-replace context once the listener has returned or its
				// exception has been discarded.
				if (OrderCancelReplaceRequestClientContext_ != null)
					OrderCancelReplaceRequestClientContext_.Complete();

				Reject_ = default(Reject);
				OrderCancelReplaceRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_OrderCancelPendingCancelReport_1301_13_1099_9

		/// <summary>
		/// Pending-cancel report for a cancel request; Dispatch leaves the context uncompleted.
		/// </summary>
		private class Event_OrderCancelPendingCancelReport_1301_13_1099_9 : Event
		{
			public OrderCancelRequestClientContext OrderCancelRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_OrderCancelPendingCancelReport_1301_13_1099_9(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Logs and notifies, then only clears the fields.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnOrderCancelPendingCancelReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnOrderCancelPendingCancelReport(session_, OrderCancelRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				// The cancel context is dropped without Complete.
				ExecutionReport_ = default(ExecutionReport);
				OrderCancelRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_OrderCancelRejectReport_1301_13_1099_9

		/// <summary>
		/// Reject execution report for a cancel request; completes the cancel context after the
		/// listener call.
		/// </summary>
		private class Event_OrderCancelRejectReport_1301_13_1099_9 : Event
		{
			public OrderCancelRequestClientContext OrderCancelRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_OrderCancelRejectReport_1301_13_1099_9(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Listener call, then Complete when a context is set, then reset.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnOrderCancelRejectReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnOrderCancelRejectReport(session_, OrderCancelRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				if (OrderCancelRequestClientContext_ != null)
					OrderCancelRequestClientContext_.Complete();

				ExecutionReport_ = default(ExecutionReport);
				OrderCancelRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_OrderCancelReject_1301_13_1099_9

		/// <summary>
		/// Reject message for a cancel request; completes the cancel context.
		/// </summary>
		private class Event_OrderCancelReject_1301_13_1099_9 : Event
		{
			public OrderCancelRequestClientContext OrderCancelRequestClientContext_;

			public Reject Reject_;

			public Event_OrderCancelReject_1301_13_1099_9(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Logs the Reject's text rather than an execution report.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnOrderCancelReject({0})", Reject_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnOrderCancelReject(session_, OrderCancelRequestClientContext_, Reject_);
					}
					catch
					{
					}
				}

				// A null context skips completion; the listener already received null.
				if (OrderCancelRequestClientContext_ != null)
					OrderCancelRequestClientContext_.Complete();

				Reject_ = default(Reject);
				OrderCancelRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_OrderCancelCancelledMoreReport_1301_13_1101_13

		/// <summary>
		/// Cancelled report marked More for a cancel request; there is no Complete call in its
		/// Dispatch.
		/// </summary>
		private class Event_OrderCancelCancelledMoreReport_1301_13_1101_13 : Event
		{
			public OrderCancelRequestClientContext OrderCancelRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_OrderCancelCancelledMoreReport_1301_13_1101_13(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Only log, notify and reset.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnOrderCancelCancelledMoreReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnOrderCancelCancelledMoreReport(session_, OrderCancelRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				ExecutionReport_ = default(ExecutionReport);
				OrderCancelRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_OrderCancelCancelledLastReport_1301_13_1101_13

		/// <summary>
		/// Cancelled report marked Last for a cancel request; completes the context.
		/// </summary>
		private class Event_OrderCancelCancelledLastReport_1301_13_1101_13 : Event
		{
			public OrderCancelRequestClientContext OrderCancelRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_OrderCancelCancelledLastReport_1301_13_1101_13(ClientSession clientSession)
				: base(clientSession)
			{
			}

			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnOrderCancelCancelledLastReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnOrderCancelCancelledLastReport(session_, OrderCancelRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				// This completion is what distinguishes this event from the CancelledMore event
				// above.
				if (OrderCancelRequestClientContext_ != null)
					OrderCancelRequestClientContext_.Complete();

				ExecutionReport_ = default(ExecutionReport);
				OrderCancelRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_OrderCancelRejectReport_1301_13_1101_13

		/// <summary>
		/// Reject execution report for a cancel request, with the same behaviour as the earlier
		/// OrderCancelRejectReport class: notify, then complete.
		/// </summary>
		private class Event_OrderCancelRejectReport_1301_13_1101_13 : Event
		{
			public OrderCancelRequestClientContext OrderCancelRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_OrderCancelRejectReport_1301_13_1101_13(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Listener first, then completion, then the fields are cleared.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnOrderCancelRejectReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnOrderCancelRejectReport(session_, OrderCancelRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				if (OrderCancelRequestClientContext_ != null)
					OrderCancelRequestClientContext_.Complete();

				ExecutionReport_ = default(ExecutionReport);
				OrderCancelRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_ClosePositionPendingCloseReport_1305_13_1118_9

		/// <summary>
		/// Pending-close report for a close-position request; the context is not completed here.
		/// </summary>
		private class Event_ClosePositionPendingCloseReport_1305_13_1118_9 : Event
		{
			public ClosePositionRequestClientContext ClosePositionRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_ClosePositionPendingCloseReport_1305_13_1118_9(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// No Complete call: the close-position context stays open after this event.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnClosePositionPendingCloseReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnClosePositionPendingCloseReport(session_, ClosePositionRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				ExecutionReport_ = default(ExecutionReport);
				ClosePositionRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_NewOrderSingleMarketNewReport_1305_13_1118_9

		/// <summary>
		/// Despite the NewOrderSingle name, it carries a close-position context and passes it to
		/// OnNewOrderSingleMarketNewReport; Dispatch does not complete it.
		/// </summary>
		private class Event_NewOrderSingleMarketNewReport_1305_13_1118_9 : Event
		{
			public ClosePositionRequestClientContext ClosePositionRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_NewOrderSingleMarketNewReport_1305_13_1118_9(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// The close-position context is what the listener receives as the second argument.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnNewOrderSingleMarketNewReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnNewOrderSingleMarketNewReport(session_, ClosePositionRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				// Released without completion, as with the pending-close event.
				ExecutionReport_ = default(ExecutionReport);
				ClosePositionRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_ClosePositionRejectReport_1305_13_1118_9

		/// <summary>
		/// Reject execution report for a close-position request; completes the close-position
		/// context.
		/// </summary>
		private class Event_ClosePositionRejectReport_1305_13_1118_9 : Event
		{
			public ClosePositionRequestClientContext ClosePositionRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_ClosePositionRejectReport_1305_13_1118_9(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Notify, then complete if a context is set, then reset.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnClosePositionRejectReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnClosePositionRejectReport(session_, ClosePositionRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				if (ClosePositionRequestClientContext_ != null)
					ClosePositionRequestClientContext_.Complete();

				ExecutionReport_ = default(ExecutionReport);
				ClosePositionRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_ClosePositionReject_1305_13_1118_9

		/// <summary>
		/// Reject message for a close-position request; completes the context after the listener
		/// call.
		/// </summary>
		private class Event_ClosePositionReject_1305_13_1118_9 : Event
		{
			public ClosePositionRequestClientContext ClosePositionRequestClientContext_;

			public Reject Reject_;

			public Event_ClosePositionReject_1305_13_1118_9(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Logs Reject_ and passes it to OnClosePositionReject.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnClosePositionReject({0})", Reject_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnClosePositionReject(session_, ClosePositionRequestClientContext_, Reject_);
					}
					catch
					{
					}
				}

				// Completion is skipped only when the context field is null.
				if (ClosePositionRequestClientContext_ != null)
					ClosePositionRequestClientContext_.Complete();

				Reject_ = default(Reject);
				ClosePositionRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_ClosePositionFillReport_1305_13_1120_13

		/// <summary>
		/// Fill report for a close-position request; completes the context.
		/// </summary>
		private class Event_ClosePositionFillReport_1305_13_1120_13 : Event
		{
			public ClosePositionRequestClientContext ClosePositionRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_ClosePositionFillReport_1305_13_1120_13(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Completion runs after OnClosePositionFillReport whether or not that call threw.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnClosePositionFillReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnClosePositionFillReport(session_, ClosePositionRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				if (ClosePositionRequestClientContext_ != null)
					ClosePositionRequestClientContext_.Complete();

				ExecutionReport_ = default(ExecutionReport);
				ClosePositionRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_ClosePositionRejectReport_1305_13_1120_13

		/// <summary>
		/// Another reject execution report for a close-position request, with the same callback and
		/// completion as the earlier ClosePositionRejectReport class.
		/// </summary>
		private class Event_ClosePositionRejectReport_1305_13_1120_13 : Event
		{
			public ClosePositionRequestClientContext ClosePositionRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_ClosePositionRejectReport_1305_13_1120_13(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Same sequence as the earlier close-position reject report.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnClosePositionRejectReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnClosePositionRejectReport(session_, ClosePositionRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				if (ClosePositionRequestClientContext_ != null)
					ClosePositionRequestClientContext_.Complete();

				ExecutionReport_ = default(ExecutionReport);
				ClosePositionRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_NewOrderSingleMarketFillReport_1305_13_1127_13

		/// <summary>
		/// Market fill report carrying a close-position context; Dispatch completes that context.
		/// </summary>
		private class Event_NewOrderSingleMarketFillReport_1305_13_1127_13 : Event
		{
			public ClosePositionRequestClientContext ClosePositionRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_NewOrderSingleMarketFillReport_1305_13_1127_13(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// OnNewOrderSingleMarketFillReport receives the close-position context, not a
			/// new-order context.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnNewOrderSingleMarketFillReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnNewOrderSingleMarketFillReport(session_, ClosePositionRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				// This Complete call is absent from the partial-fill event below.
				if (ClosePositionRequestClientContext_ != null)
					ClosePositionRequestClientContext_.Complete();

				ExecutionReport_ = default(ExecutionReport);
				ClosePositionRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_NewOrderSingleMarketPartialFillReport_1305_13_1127_13

		/// <summary>
		/// Market partial-fill report for a close-position request; the context is left
		/// uncompleted.
		/// </summary>
		private class Event_NewOrderSingleMarketPartialFillReport_1305_13_1127_13 : Event
		{
			public ClosePositionRequestClientContext ClosePositionRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_NewOrderSingleMarketPartialFillReport_1305_13_1127_13(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Log, notify and reset only; no completion.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnNewOrderSingleMarketPartialFillReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnNewOrderSingleMarketPartialFillReport(session_, ClosePositionRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				// A partial fill releases the context reference without finishing the request.
				ExecutionReport_ = default(ExecutionReport);
				ClosePositionRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_NewOrderSingleRejectReport_1305_13_1127_13

		/// <summary>
		/// Reject execution report delivered through OnNewOrderSingleRejectReport with a
		/// close-position context, which it then completes.
		/// </summary>
		private class Event_NewOrderSingleRejectReport_1305_13_1127_13 : Event
		{
			public ClosePositionRequestClientContext ClosePositionRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_NewOrderSingleRejectReport_1305_13_1127_13(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Uses the same callback name as the new-order reject event, but the context argument
			/// is the close-position one.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnNewOrderSingleRejectReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnNewOrderSingleRejectReport(session_, ClosePositionRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				// Completes the close-position context once the listener has run.
				if (ClosePositionRequestClientContext_ != null)
					ClosePositionRequestClientContext_.Complete();

				ExecutionReport_ = default(ExecutionReport);
				ClosePositionRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_NewOrderSingleRejectReport_1305_13_1132_17

		/// <summary>
		/// Same behaviour as the preceding reject-report class for close-position requests: notify,
		/// complete, reset.
		/// </summary>
		private class Event_NewOrderSingleRejectReport_1305_13_1132_17 : Event
		{
			public ClosePositionRequestClientContext ClosePositionRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_NewOrderSingleRejectReport_1305_13_1132_17(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Identical sequence to the previous class; only the class name differs.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnNewOrderSingleRejectReport({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnNewOrderSingleRejectReport(session_, ClosePositionRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				// Null-checked completion, as in every completing event here.
				if (ClosePositionRequestClientContext_ != null)
					ClosePositionRequestClientContext_.Complete();

				ExecutionReport_ = default(ExecutionReport);
				ClosePositionRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_ClosePositionByFillReport1_1309_13_1144_9

		/// <summary>
		/// Fill report for a close-position-by request, suffixed 1; Dispatch does not complete the
		/// context.
		/// </summary>
		private class Event_ClosePositionByFillReport1_1309_13_1144_9 : Event
		{
			public ClosePositionByRequestClientContext ClosePositionByRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_ClosePositionByFillReport1_1309_13_1144_9(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Log, notify and reset, with no Complete call.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnClosePositionByFillReport1({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnClosePositionByFillReport1(session_, ClosePositionByRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				// The close-position-by context is dropped without completion.
				ExecutionReport_ = default(ExecutionReport);
				ClosePositionByRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_ClosePositionByRejectReport1_1309_13_1144_9

		/// <summary>
		/// Reject report suffixed 1 for a close-position-by request; it likewise leaves the context
		/// uncompleted.
		/// </summary>
		private class Event_ClosePositionByRejectReport1_1309_13_1144_9 : Event
		{
			public ClosePositionByRequestClientContext ClosePositionByRequestClientContext_;

			public ExecutionReport ExecutionReport_;

			public Event_ClosePositionByRejectReport1_1309_13_1144_9(ClientSession clientSession)
				: base(clientSession)
			{
			}

			/// <summary>
			/// Notifies OnClosePositionByRejectReport1 and then only clears the fields.
			/// </summary>
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnClosePositionByRejectReport1({0})", ExecutionReport_.ToString());

				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnClosePositionByRejectReport1(session_, ClosePositionByRequestClientContext_, ExecutionReport_);
					}
					catch
					{
					}
				}

				// No Complete precedes this reset, matching the fill report suffixed 1.
				ExecutionReport_ = default(ExecutionReport);
				ClosePositionByRequestClientContext_ = null;
			}
		}

		#endregion

		#region private class Event_ClosePositionByRejectReport_1309_13_1144_9

		private partial class Event_ClosePositionByRejectReport_1309_13_1144_9 : Event
		{
			/// <summary>
			/// Close-position-by request context held by this event.
			/// </summary>
			public ClosePositionByRequestClientContext ClosePositionByRequestClientContext_;

			/// <summary>
			/// Execution report held alongside that context.
			/// </summary>
			public ExecutionReport ExecutionReport_;
		}

		#endregion
	}
}
