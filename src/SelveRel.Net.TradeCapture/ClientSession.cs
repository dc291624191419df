/*
 * Delivers each message received for a client session's trade, account and trigger-history
 * requests to the session's listener. Each nested event class holds one report or Reject together
 * with the client context of the request it belongs to, and its Dispatch works in a fixed order.
 * It logs through coreSession_ when logEvents_ is set, then calls the matching listener_ method
 * inside a catch-all, then calls Complete on the context if the message ends a request. Finally it
 * replaces the payload with a new instance and nulls the context. Begin, update and per-record
 * report events leave the context uncompleted, while end reports, rejects, unsubscribe reports and
 * cancel reports complete it.
 */
namespace SelveRel.Net.TradeCapture
{
	using System;
	using SelveRel.Net.Core;

	public partial class ClientSession: IDisposable
	{
		partial class Event_TradeSubscribeReport_758_17: Event
		{
			/// <summary>
			/// Delivers a subscription report without ending the request. Unlike the end-report and
			/// reject classes below, it never calls Complete, so the subscribe context stays open
			/// for later events that carry it.
			/// </summary>
			public override void Dispatch()
			{
				// Logging runs before the listener, so the logged text reflects the report as
				// received, before any callback can alter it. ToString is only evaluated when
				// logEvents_ is set, so a disabled log costs nothing.
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTradeSubscribeReport({0})", TradeSubscribeReport_.ToString());
				// With no listener registered, the report is dropped after optional logging, but
				// the reset below still runs, so the event object is ready for reuse either way.
				if (session_.listener_ != null)
				{
					// The empty catch swallows every exception from the listener. A faulty handler
					// therefore cannot abort dispatch, skip the reset, or propagate into the
					// caller of Dispatch.
					try
					{
						session_.listener_.OnTradeSubscribeReport(session_, TradeSubscribeRequestClientContext_, TradeSubscribeReport_);
					}
					catch
					{
					}
				}
				// A fresh report instance and a cleared context leave this event ready to be
				// filled for the next message. The event also stops holding references to the
				// handled report and its request.
				TradeSubscribeReport_ = new TradeSubscribeReport();
				TradeSubscribeRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Ends a trade subscription. After the listener has seen the end report, the request
		/// context is completed, so no later event for this request is expected to carry it.
		/// </summary>
		class Event_TradeSubscribeEndReport_758_17: Event
		{
			/// <summary>
			/// Assigned before Dispatch runs and may be null. A null context is passed to the
			/// listener as is, and completion is then skipped.
			/// </summary>
			public TradeSubscribeRequestClientContext TradeSubscribeRequestClientContext_;
			/// <summary>
			/// Payload for this dispatch. When logEvents_ is on, Dispatch calls ToString on it, so
			/// it has to be assigned before Dispatch runs.
			/// </summary>
			public TradeSubscribeEndReport TradeSubscribeEndReport_;
			/// <summary>
			/// Passes the owning session to the Event base constructor. Dispatch reaches
			/// logEvents_, coreSession_ and listener_ through session_.
			/// </summary>
			public Event_TradeSubscribeEndReport_758_17(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTradeSubscribeEndReport({0})", TradeSubscribeEndReport_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						// The listener runs before Complete, so it observes the context while the
						// request is still open. It must not rely on the context staying
						// referenced by this event after it returns.
						session_.listener_.OnTradeSubscribeEndReport(session_, TradeSubscribeRequestClientContext_, TradeSubscribeEndReport_);
					}
					catch
					{
					}
				}
				// Complete still runs when the listener threw, because the catch above has
				// absorbed the exception. Only a null context skips completion.
				if (TradeSubscribeRequestClientContext_ != null)
				{
					TradeSubscribeRequestClientContext_.Complete();
				}
				// The reset comes after Complete, so the context is completed before this event
				// drops its reference to it.
				TradeSubscribeEndReport_ = new TradeSubscribeEndReport();
				TradeSubscribeRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Rejects a trade subscription. Like the end report, it is terminal and completes the
		/// subscribe context once the listener has seen the Reject.
		/// </summary>
		class Event_TradeSubscribeReject_758_17: Event
		{
			public TradeSubscribeRequestClientContext TradeSubscribeRequestClientContext_;
			/// <summary>
			/// Shared Reject type: the same payload class is used by every reject event in this
			/// file, and only the listener method chosen in Dispatch tells them apart.
			/// </summary>
			public Reject Reject_;
			public Event_TradeSubscribeReject_758_17(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTradeSubscribeReject({0})", Reject_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						// The listener gets the subscribe context alongside the Reject, so it can
						// match the rejection to the request it made.
						session_.listener_.OnTradeSubscribeReject(session_, TradeSubscribeRequestClientContext_, Reject_);
					}
					catch
					{
					}
				}
				// A rejected request gets no further events through this context, so it is
				// completed here, after the listener returns or throws.
				if (TradeSubscribeRequestClientContext_ != null)
				{
					TradeSubscribeRequestClientContext_.Complete();
				}
				// A new Reject replaces the handled one, so an object passed to the listener is
				// never reused for the next message through this event.
				Reject_ = new Reject();
				TradeSubscribeRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Ends an unsubscribe request. It completes the unsubscribe context, a different type from
		/// the subscribe context used by the report events above.
		/// </summary>
		class Event_TradeUnsubscribeReport_771_13: Event
		{
			public TradeUnsubscribeRequestClientContext TradeUnsubscribeRequestClientContext_;
			public TradeUnsubscribeReport TradeUnsubscribeReport_;
			public Event_TradeUnsubscribeReport_771_13(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTradeUnsubscribeReport({0})", TradeUnsubscribeReport_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						// The listener's callback receives the unsubscribe context that was
						// assigned before dispatch, or null if none was.
						session_.listener_.OnTradeUnsubscribeReport(session_, TradeUnsubscribeRequestClientContext_, TradeUnsubscribeReport_);
					}
					catch
					{
					}
				}
				// The unsubscribe report is terminal, so its context is completed even though no
				// reject arrived.
				if (TradeUnsubscribeRequestClientContext_ != null)
				{
					TradeUnsubscribeRequestClientContext_.Complete();
				}
				TradeUnsubscribeReport_ = new TradeUnsubscribeReport();
				TradeUnsubscribeRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Rejects an unsubscribe request and completes its context, in the same order as the
		/// unsubscribe report: log, listener, Complete, reset.
		/// </summary>
		class Event_TradeUnsubscribeReject_771_13: Event
		{
			public TradeUnsubscribeRequestClientContext TradeUnsubscribeRequestClientContext_;
			public Reject Reject_;
			public Event_TradeUnsubscribeReject_771_13(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTradeUnsubscribeReject({0})", Reject_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnTradeUnsubscribeReject(session_, TradeUnsubscribeRequestClientContext_, Reject_);
					}
					catch
					{
					}
				}
				if (TradeUnsubscribeRequestClientContext_ != null)
				{
					TradeUnsubscribeRequestClientContext_.Complete();
				}
				Reject_ = new Reject();
				TradeUnsubscribeRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Opens a trade download. No Complete is called here, so the download context stays open
		/// for the per-record, end and reject events that use the same context type.
		/// </summary>
		class Event_TradeDownloadBeginReport_778_13: Event
		{
			public TradeDownloadRequestClientContext TradeDownloadRequestClientContext_;
			public TradeDownloadBeginReport TradeDownloadBeginReport_;
			public Event_TradeDownloadBeginReport_778_13(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTradeDownloadBeginReport({0})", TradeDownloadBeginReport_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						// Listener exceptions are swallowed here as well, so a failing begin
						// handler does not stop later download events from being dispatched
						// through their own event objects.
						session_.listener_.OnTradeDownloadBeginReport(session_, TradeDownloadRequestClientContext_, TradeDownloadBeginReport_);
					}
					catch
					{
					}
				}
				// Only the payload and context are reset. The context object itself is left
				// uncompleted, which is what keeps the download request open.
				TradeDownloadBeginReport_ = new TradeDownloadBeginReport();
				TradeDownloadRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Rejects a trade download at its start and completes the download context. Its code
		/// matches the reject class with the other numeric suffix below, and only the class name
		/// differs.
		/// </summary>
		class Event_TradeDownloadReject_778_13: Event
		{
			public TradeDownloadRequestClientContext TradeDownloadRequestClientContext_;
			public Reject Reject_;
			public Event_TradeDownloadReject_778_13(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTradeDownloadReject({0})", Reject_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnTradeDownloadReject(session_, TradeDownloadRequestClientContext_, Reject_);
					}
					catch
					{
					}
				}
				// Completing here ends the download request. If the listener threw, completion
				// still happens.
				if (TradeDownloadRequestClientContext_ != null)
				{
					TradeDownloadRequestClientContext_.Complete();
				}
				Reject_ = new Reject();
				TradeDownloadRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Carries one downloaded trade record. Like the begin report, it leaves the download
		/// context uncompleted, so any number of these can be dispatched for one request.
		/// </summary>
		class Event_TradeDownloadReport_780_17: Event
		{
			public TradeDownloadRequestClientContext TradeDownloadRequestClientContext_;
			public TradeDownloadReport TradeDownloadReport_;
			public Event_TradeDownloadReport_780_17(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTradeDownloadReport({0})", TradeDownloadReport_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						// The listener is called once per record event, with the same context type
						// that the begin and end events pass.
						session_.listener_.OnTradeDownloadReport(session_, TradeDownloadRequestClientContext_, TradeDownloadReport_);
					}
					catch
					{
					}
				}
				// Resetting after each record means a listener that keeps the report object holds
				// its own reference, while this event moves on to a new instance.
				TradeDownloadReport_ = new TradeDownloadReport();
				TradeDownloadRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Ends a trade download. This is the normal completion path, as opposed to the reject
		/// classes.
		/// </summary>
		class Event_TradeDownloadEndReport_780_17: Event
		{
			public TradeDownloadRequestClientContext TradeDownloadRequestClientContext_;
			public TradeDownloadEndReport TradeDownloadEndReport_;
			public Event_TradeDownloadEndReport_780_17(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTradeDownloadEndReport({0})", TradeDownloadEndReport_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnTradeDownloadEndReport(session_, TradeDownloadRequestClientContext_, TradeDownloadEndReport_);
					}
					catch
					{
					}
				}
				// Completion follows the listener call, so the listener sees the end report before
				// the request is marked complete.
				if (TradeDownloadRequestClientContext_ != null)
				{
					TradeDownloadRequestClientContext_.Complete();
				}
				TradeDownloadEndReport_ = new TradeDownloadEndReport();
				TradeDownloadRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Reject for a download that carries the download context. Its behaviour is the same as
		/// the reject class with the other suffix: log, listener, Complete if non-null, reset.
		/// </summary>
		class Event_TradeDownloadReject_780_17: Event
		{
			public TradeDownloadRequestClientContext TradeDownloadRequestClientContext_;
			public Reject Reject_;
			public Event_TradeDownloadReject_780_17(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTradeDownloadReject({0})", Reject_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnTradeDownloadReject(session_, TradeDownloadRequestClientContext_, Reject_);
					}
					catch
					{
					}
				}
				if (TradeDownloadRequestClientContext_ != null)
				{
					TradeDownloadRequestClientContext_.Complete();
				}
				Reject_ = new Reject();
				TradeDownloadRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Answers a download cancel request. It completes the cancel request's own context type,
		/// not the download context.
		/// </summary>
		class Event_TradeDownloadCancelReport_793_13: Event
		{
			public TradeDownloadCancelRequestClientContext TradeDownloadCancelRequestClientContext_;
			public TradeDownloadCancelReport TradeDownloadCancelReport_;
			public Event_TradeDownloadCancelReport_793_13(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTradeDownloadCancelReport({0})", TradeDownloadCancelReport_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						// The listener receives the cancel context and report. Nothing in this
						// method touches any download context.
						session_.listener_.OnTradeDownloadCancelReport(session_, TradeDownloadCancelRequestClientContext_, TradeDownloadCancelReport_);
					}
					catch
					{
					}
				}
				// The cancel report is terminal for the cancel request, so its context is
				// completed here.
				if (TradeDownloadCancelRequestClientContext_ != null)
				{
					TradeDownloadCancelRequestClientContext_.Complete();
				}
				TradeDownloadCancelReport_ = new TradeDownloadCancelReport();
				TradeDownloadCancelRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Rejects a download cancel request and completes the cancel context. The Reject payload
		/// is reset to a new instance afterwards.
		/// </summary>
		class Event_TradeDownloadCancelReject_793_13: Event
		{
			public TradeDownloadCancelRequestClientContext TradeDownloadCancelRequestClientContext_;
			public Reject Reject_;
			public Event_TradeDownloadCancelReject_793_13(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTradeDownloadCancelReject({0})", Reject_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnTradeDownloadCancelReject(session_, TradeDownloadCancelRequestClientContext_, Reject_);
					}
					catch
					{
					}
				}
				if (TradeDownloadCancelRequestClientContext_ != null)
				{
					TradeDownloadCancelRequestClientContext_.Complete();
				}
				Reject_ = new Reject();
				TradeDownloadCancelRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Opens an account download. As with the trade download begin report, the context is not
		/// completed here.
		/// </summary>
		class Event_AccountDownloadBeginReport_800_13: Event
		{
			public AccountDownloadRequestClientContext AccountDownloadRequestClientContext_;
			public AccountDownloadBeginReport AccountDownloadBeginReport_;
			public Event_AccountDownloadBeginReport_800_13(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnAccountDownloadBeginReport({0})", AccountDownloadBeginReport_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						// The listener receives the account download context that later account
						// records, the end report or a reject also carry.
						session_.listener_.OnAccountDownloadBeginReport(session_, AccountDownloadRequestClientContext_, AccountDownloadBeginReport_);
					}
					catch
					{
					}
				}
				// No Complete before the reset, so the account download request stays open.
				AccountDownloadBeginReport_ = new AccountDownloadBeginReport();
				AccountDownloadRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Rejects an account download at its start and completes its context. Its code matches the
		/// account reject class with the other suffix.
		/// </summary>
		class Event_AccountDownloadReject_800_13: Event
		{
			public AccountDownloadRequestClientContext AccountDownloadRequestClientContext_;
			public Reject Reject_;
			public Event_AccountDownloadReject_800_13(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnAccountDownloadReject({0})", Reject_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnAccountDownloadReject(session_, AccountDownloadRequestClientContext_, Reject_);
					}
					catch
					{
					}
				}
				if (AccountDownloadRequestClientContext_ != null)
				{
					AccountDownloadRequestClientContext_.Complete();
				}
				Reject_ = new Reject();
				AccountDownloadRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Carries one account record. It does not complete the context, so it can be dispatched
		/// repeatedly for one download.
		/// </summary>
		class Event_AccountDownloadReport_802_17: Event
		{
			public AccountDownloadRequestClientContext AccountDownloadRequestClientContext_;
			public AccountDownloadReport AccountDownloadReport_;
			public Event_AccountDownloadReport_802_17(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnAccountDownloadReport({0})", AccountDownloadReport_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnAccountDownloadReport(session_, AccountDownloadRequestClientContext_, AccountDownloadReport_);
					}
					catch
					{
					}
				}
				// Only this event's references are cleared, and the request remains open.
				AccountDownloadReport_ = new AccountDownloadReport();
				AccountDownloadRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Ends an account download by completing its context after the listener call.
		/// </summary>
		class Event_AccountDownloadEndReport_802_17: Event
		{
			public AccountDownloadRequestClientContext AccountDownloadRequestClientContext_;
			public AccountDownloadEndReport AccountDownloadEndReport_;
			public Event_AccountDownloadEndReport_802_17(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnAccountDownloadEndReport({0})", AccountDownloadEndReport_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnAccountDownloadEndReport(session_, AccountDownloadRequestClientContext_, AccountDownloadEndReport_);
					}
					catch
					{
					}
				}
				// A null context skips completion, but the log, listener call and reset still
				// happen.
				if (AccountDownloadRequestClientContext_ != null)
				{
					AccountDownloadRequestClientContext_.Complete();
				}
				AccountDownloadEndReport_ = new AccountDownloadEndReport();
				AccountDownloadRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Reject for an account download. It completes the context and is handled exactly like the
		/// other account download reject class.
		/// </summary>
		class Event_AccountDownloadReject_802_17: Event
		{
			public AccountDownloadRequestClientContext AccountDownloadRequestClientContext_;
			public Reject Reject_;
			public Event_AccountDownloadReject_802_17(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnAccountDownloadReject({0})", Reject_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnAccountDownloadReject(session_, AccountDownloadRequestClientContext_, Reject_);
					}
					catch
					{
					}
				}
				if (AccountDownloadRequestClientContext_ != null)
				{
					AccountDownloadRequestClientContext_.Complete();
				}
				Reject_ = new Reject();
				AccountDownloadRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Answers an account download cancel request and completes the cancel context, which is
		/// separate from the account download context.
		/// </summary>
		class Event_AccountDownloadCancelReport_815_13: Event
		{
			public AccountDownloadCancelRequestClientContext AccountDownloadCancelRequestClientContext_;
			public AccountDownloadCancelReport AccountDownloadCancelReport_;
			public Event_AccountDownloadCancelReport_815_13(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnAccountDownloadCancelReport({0})", AccountDownloadCancelReport_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnAccountDownloadCancelReport(session_, AccountDownloadCancelRequestClientContext_, AccountDownloadCancelReport_);
					}
					catch
					{
					}
				}
				if (AccountDownloadCancelRequestClientContext_ != null)
				{
					AccountDownloadCancelRequestClientContext_.Complete();
				}
				AccountDownloadCancelReport_ = new AccountDownloadCancelReport();
				AccountDownloadCancelRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Rejects an account download cancel request. It completes the cancel context after the
		/// listener has seen the Reject.
		/// </summary>
		class Event_AccountDownloadCancelReject_815_13: Event
		{
			public AccountDownloadCancelRequestClientContext AccountDownloadCancelRequestClientContext_;
			public Reject Reject_;
			public Event_AccountDownloadCancelReject_815_13(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnAccountDownloadCancelReject({0})", Reject_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnAccountDownloadCancelReject(session_, AccountDownloadCancelRequestClientContext_, Reject_);
					}
					catch
					{
					}
				}
				if (AccountDownloadCancelRequestClientContext_ != null)
				{
					AccountDownloadCancelRequestClientContext_.Complete();
				}
				Reject_ = new Reject();
				AccountDownloadCancelRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Opens a trigger-history subscription. No Complete is called, so update reports can
		/// follow with the same subscribe context.
		/// </summary>
		class Event_TriggerHistorySubscribeBeginReport_822_13: Event
		{
			public TriggerHistorySubscribeRequestClientContext TriggerHistorySubscribeRequestClientContext_;
			public TriggerHistorySubscribeBeginReport TriggerHistorySubscribeBeginReport_;
			public Event_TriggerHistorySubscribeBeginReport_822_13(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTriggerHistorySubscribeBeginReport({0})", TriggerHistorySubscribeBeginReport_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						// Listener failures are swallowed, so the subscription's later events are
						// still dispatched normally.
						session_.listener_.OnTriggerHistorySubscribeBeginReport(session_, TriggerHistorySubscribeRequestClientContext_, TriggerHistorySubscribeBeginReport_);
					}
					catch
					{
					}
				}
				TriggerHistorySubscribeBeginReport_ = new TriggerHistorySubscribeBeginReport();
				TriggerHistorySubscribeRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Rejects a trigger-history subscription at its start. It completes the subscribe context
		/// in the same order as the other rejects.
		/// </summary>
		class Event_TriggerHistorySubscribeReject_822_13: Event
		{
			public TriggerHistorySubscribeRequestClientContext TriggerHistorySubscribeRequestClientContext_;
			public Reject Reject_;
			public Event_TriggerHistorySubscribeReject_822_13(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTriggerHistorySubscribeReject({0})", Reject_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnTriggerHistorySubscribeReject(session_, TriggerHistorySubscribeRequestClientContext_, Reject_);
					}
					catch
					{
					}
				}
				if (TriggerHistorySubscribeRequestClientContext_ != null)
				{
					TriggerHistorySubscribeRequestClientContext_.Complete();
				}
				Reject_ = new Reject();
				TriggerHistorySubscribeRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// One trigger-history update for a subscription. It passes the subscribe context and
		/// leaves it uncompleted.
		/// </summary>
		class Event_TriggerHistoryUpdateReport_824_17: Event
		{
			public TriggerHistorySubscribeRequestClientContext TriggerHistorySubscribeRequestClientContext_;
			public TriggerHistoryUpdateReport TriggerHistoryUpdateReport_;
			public Event_TriggerHistoryUpdateReport_824_17(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTriggerHistoryUpdateReport({0})", TriggerHistoryUpdateReport_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						// The listener's OnTriggerHistoryUpdateReport is called here with a
						// subscribe context. The class at the download section calls a method of
						// the same name with a download context instead.
						session_.listener_.OnTriggerHistoryUpdateReport(session_, TriggerHistorySubscribeRequestClientContext_, TriggerHistoryUpdateReport_);
					}
					catch
					{
					}
				}
				// The update payload is replaced after each dispatch, so each update reaches the
				// listener as its own object.
				TriggerHistoryUpdateReport_ = new TriggerHistoryUpdateReport();
				TriggerHistorySubscribeRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Ends a trigger-history subscription by completing the subscribe context after the
		/// listener sees the end report.
		/// </summary>
		class Event_TriggerHistorySubscribeEndReport_824_17: Event
		{
			public TriggerHistorySubscribeRequestClientContext TriggerHistorySubscribeRequestClientContext_;
			public TriggerHistorySubscribeEndReport TriggerHistorySubscribeEndReport_;
			public Event_TriggerHistorySubscribeEndReport_824_17(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTriggerHistorySubscribeEndReport({0})", TriggerHistorySubscribeEndReport_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnTriggerHistorySubscribeEndReport(session_, TriggerHistorySubscribeRequestClientContext_, TriggerHistorySubscribeEndReport_);
					}
					catch
					{
					}
				}
				if (TriggerHistorySubscribeRequestClientContext_ != null)
				{
					TriggerHistorySubscribeRequestClientContext_.Complete();
				}
				TriggerHistorySubscribeEndReport_ = new TriggerHistorySubscribeEndReport();
				TriggerHistorySubscribeRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Reject that ends a trigger-history subscription. Its code matches the subscribe reject
		/// class with the other suffix, and it completes the context if non-null.
		/// </summary>
		class Event_TriggerHistorySubscribeReject_824_17: Event
		{
			public TriggerHistorySubscribeRequestClientContext TriggerHistorySubscribeRequestClientContext_;
			public Reject Reject_;
			public Event_TriggerHistorySubscribeReject_824_17(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTriggerHistorySubscribeReject({0})", Reject_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnTriggerHistorySubscribeReject(session_, TriggerHistorySubscribeRequestClientContext_, Reject_);
					}
					catch
					{
					}
				}
				if (TriggerHistorySubscribeRequestClientContext_ != null)
				{
					TriggerHistorySubscribeRequestClientContext_.Complete();
				}
				Reject_ = new Reject();
				TriggerHistorySubscribeRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Ends a trigger-history unsubscribe request and completes its context, a separate type
		/// from the subscribe context.
		/// </summary>
		class Event_TriggerHistoryUnsubscribeReport_837_13: Event
		{
			public TriggerHistoryUnsubscribeRequestClientContext TriggerHistoryUnsubscribeRequestClientContext_;
			public TriggerHistoryUnsubscribeReport TriggerHistoryUnsubscribeReport_;
			public Event_TriggerHistoryUnsubscribeReport_837_13(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTriggerHistoryUnsubscribeReport({0})", TriggerHistoryUnsubscribeReport_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnTriggerHistoryUnsubscribeReport(session_, TriggerHistoryUnsubscribeRequestClientContext_, TriggerHistoryUnsubscribeReport_);
					}
					catch
					{
					}
				}
				if (TriggerHistoryUnsubscribeRequestClientContext_ != null)
				{
					TriggerHistoryUnsubscribeRequestClientContext_.Complete();
				}
				TriggerHistoryUnsubscribeReport_ = new TriggerHistoryUnsubscribeReport();
				TriggerHistoryUnsubscribeRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Rejects a trigger-history unsubscribe request and completes its context after the
		/// listener call.
		/// </summary>
		class Event_TriggerHistoryUnsubscribeReject_837_13: Event
		{
			public TriggerHistoryUnsubscribeRequestClientContext TriggerHistoryUnsubscribeRequestClientContext_;
			public Reject Reject_;
			public Event_TriggerHistoryUnsubscribeReject_837_13(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTriggerHistoryUnsubscribeReject({0})", Reject_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnTriggerHistoryUnsubscribeReject(session_, TriggerHistoryUnsubscribeRequestClientContext_, Reject_);
					}
					catch
					{
					}
				}
				if (TriggerHistoryUnsubscribeRequestClientContext_ != null)
				{
					TriggerHistoryUnsubscribeRequestClientContext_.Complete();
				}
				Reject_ = new Reject();
				TriggerHistoryUnsubscribeRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Opens a trigger-history download and leaves its context uncompleted for the updates and
		/// the end or reject that use it.
		/// </summary>
		class Event_TriggerHistoryDownloadBeginReport_844_13: Event
		{
			public TriggerHistoryDownloadRequestClientContext TriggerHistoryDownloadRequestClientContext_;
			public TriggerHistoryDownloadBeginReport TriggerHistoryDownloadBeginReport_;
			public Event_TriggerHistoryDownloadBeginReport_844_13(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTriggerHistoryDownloadBeginReport({0})", TriggerHistoryDownloadBeginReport_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						// Exceptions from the listener are absorbed, so the begin report never
						// stops the reset below.
						session_.listener_.OnTriggerHistoryDownloadBeginReport(session_, TriggerHistoryDownloadRequestClientContext_, TriggerHistoryDownloadBeginReport_);
					}
					catch
					{
					}
				}
				TriggerHistoryDownloadBeginReport_ = new TriggerHistoryDownloadBeginReport();
				TriggerHistoryDownloadRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Rejects a trigger-history download at its start and completes the download context.
		/// </summary>
		class Event_TriggerHistoryDownloadReject_844_13: Event
		{
			public TriggerHistoryDownloadRequestClientContext TriggerHistoryDownloadRequestClientContext_;
			public Reject Reject_;
			public Event_TriggerHistoryDownloadReject_844_13(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTriggerHistoryDownloadReject({0})", Reject_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnTriggerHistoryDownloadReject(session_, TriggerHistoryDownloadRequestClientContext_, Reject_);
					}
					catch
					{
					}
				}
				if (TriggerHistoryDownloadRequestClientContext_ != null)
				{
					TriggerHistoryDownloadRequestClientContext_.Complete();
				}
				Reject_ = new Reject();
				TriggerHistoryDownloadRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// A trigger-history update delivered for a download rather than a subscription. It passes
		/// the download context and never completes it.
		/// </summary>
		class Event_TriggerHistoryUpdateReport_846_17: Event
		{
			public TriggerHistoryDownloadRequestClientContext TriggerHistoryDownloadRequestClientContext_;
			public TriggerHistoryUpdateReport TriggerHistoryUpdateReport_;
			public Event_TriggerHistoryUpdateReport_846_17(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTriggerHistoryUpdateReport({0})", TriggerHistoryUpdateReport_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						// Same listener method name as the subscription update, but the second
						// argument is the download context. Which request an update belongs to is
						// decided by which event class is filled, not by the report type.
						session_.listener_.OnTriggerHistoryUpdateReport(session_, TriggerHistoryDownloadRequestClientContext_, TriggerHistoryUpdateReport_);
					}
					catch
					{
					}
				}
				TriggerHistoryUpdateReport_ = new TriggerHistoryUpdateReport();
				TriggerHistoryDownloadRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Ends a trigger-history download by completing its context once the listener has returned
		/// or thrown.
		/// </summary>
		class Event_TriggerHistoryDownloadEndReport_846_17: Event
		{
			public TriggerHistoryDownloadRequestClientContext TriggerHistoryDownloadRequestClientContext_;
			public TriggerHistoryDownloadEndReport TriggerHistoryDownloadEndReport_;
			public Event_TriggerHistoryDownloadEndReport_846_17(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTriggerHistoryDownloadEndReport({0})", TriggerHistoryDownloadEndReport_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnTriggerHistoryDownloadEndReport(session_, TriggerHistoryDownloadRequestClientContext_, TriggerHistoryDownloadEndReport_);
					}
					catch
					{
					}
				}
				if (TriggerHistoryDownloadRequestClientContext_ != null)
				{
					TriggerHistoryDownloadRequestClientContext_.Complete();
				}
				TriggerHistoryDownloadEndReport_ = new TriggerHistoryDownloadEndReport();
				TriggerHistoryDownloadRequestClientContext_ = null;
			}
		}

		/// <summary>
		/// Reject for a trigger-history download carrying the download context. It completes the
		/// context in the same way as the reject class with the other suffix.
		/// </summary>
		class Event_TriggerHistoryDownloadReject_846_17: Event
		{
			public TriggerHistoryDownloadRequestClientContext TriggerHistoryDownloadRequestClientContext_;
			public Reject Reject_;
			public Event_TriggerHistoryDownloadReject_846_17(ClientSession clientSession): base(clientSession) {}
			public override void Dispatch()
			{
				if (session_.logEvents_)
					session_.coreSession_.LogEvent("OnTriggerHistoryDownloadReject({0})", Reject_.ToString());
				if (session_.listener_ != null)
				{
					try
					{
						session_.listener_.OnTriggerHistoryDownloadReject(session_, TriggerHistoryDownloadRequestClientContext_, Reject_);
					}
					catch
					{
					}
				}
				if (TriggerHistoryDownloadRequestClientContext_ != null)
				{
					TriggerHistoryDownloadRequestClientContext_.Complete();
				}
				// The last reset step leaves this event with a new Reject and no context, matching
				// the state every other event in the file returns to after Dispatch.
				Reject_ = new Reject();
				TriggerHistoryDownloadRequestClientContext_ = null;
			}
		}
	}
}
