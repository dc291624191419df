/*
 * Sits between the client and one business adapter at a time. Init attaches private handlers to
 * the adapter's Feed and, when present, to its quote subscription manager. Each handler re-raises
 * the data on this class's own events, sometimes reshaped. Reset removes those handlers and drops
 * the adapter, after which every request, read and subscription method returns at once, giving an
 * empty or null result where one is due. Two sources, a new trading day and a configuration
 * notification, both raise StatusGroupsScheduleUpdateRequiredEvent.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalraVo.Terminal.BusinessAdapter;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Logger;

namespace ZalraVo.Terminal.DataModel.Components.Feeding
{
    /// <summary>
    /// Passes symbol, quote and bar requests to the feed of the business adapter and to its quote
    /// and bar subscription managers, and republishes the feed events as client delegates.
    /// </summary>
    public class FeedingManager
    {
        /// <summary>
        /// Null until Init and again after Reset; every request is then dropped.
        /// </summary>
        private IBusinessAdapter _businessAdapter;

        /// <summary>
        /// Each event starts with an empty handler, so it has a target even before anyone
        /// subscribes.
        /// </summary>
        public event SymbolsUpdatedHandler SymbolsUpdatedEvent = a => { };
        public event DateHandler NewDayEvent = a => { };
        public event DateHandler QuoteTimeEvent = a => { };
        public event Action QuoteSubscriptionRestoredEvent = () => { };
        public event EasyBarsHistoryBySymbolsHandler BarsHistoryBySymbolsEvent = a => { };
        public event EasyPairBarsHistoryBySymbolsHandler PairBarsHistoryBySymbolsEvent = a => { };
        public event StatusGroupsScheduleHandler StatusGroupsScheduleEvent = a => { };
        public event Action StatusGroupsScheduleUpdateRequiredEvent = () => { };

        /// <summary>
        /// Reset runs first, so a second Init detaches the handlers from the previous adapter.
        /// </summary>
        internal void Init(IBusinessAdapter businessAdapter)
        {
            // This also keeps handlers from being attached twice when Init is called again with
            // the same adapter.
            Reset();

            _businessAdapter = businessAdapter;
            // The adapter and its Feed are used here without a null check, so Init needs both to
            // be non-null.
            _businessAdapter.Feed.SymbolsEvent += OnFeeding_SymbolsEvent;
            _businessAdapter.Feed.NewDayEvent += OnFeeding_NewDayEvent;
            _businessAdapter.Feed.BarsHistoryBySymbolsEvent += OnFeeding_BarsHistoryBySymbolsEvent;
            _businessAdapter.Feed.PairBarsHistoryBySymbolsEvent += OnFeeding_PairBarsHistoryBySymbolsEvent;
            _businessAdapter.Feed.StatusGroupsScheduleEvent += OnFeeding_StatusGroupsScheduleEvent;
            _businessAdapter.Feed.TradeNotificationEvent += OnFeeding_TradeNotificationEvent;
            // Without a quote subscription manager, QuoteTimeEvent and
            // QuoteSubscriptionRestoredEvent are never raised.
            if (_businessAdapter.QuoteSubscriptionManager != null)
            {
                _businessAdapter.QuoteSubscriptionManager.QuoteTimeEvent += OnQuoteSubscription_QuoteTimeEvent;
                _businessAdapter.QuoteSubscriptionManager.SubscriptionRestoredEvent += OnQuoteSubscription_SubscriptionRestoredEvent;
            }
        }

        internal void Reset()
        {
            // With no adapter, Reset does nothing, so it may be called any number of times.
            if (_businessAdapter != null)
            {
                _businessAdapter.Feed.SymbolsEvent -= OnFeeding_SymbolsEvent;
                _businessAdapter.Feed.NewDayEvent -= OnFeeding_NewDayEvent;
                _businessAdapter.Feed.BarsHistoryBySymbolsEvent -= OnFeeding_BarsHistoryBySymbolsEvent;
                _businessAdapter.Feed.PairBarsHistoryBySymbolsEvent -= OnFeeding_PairBarsHistoryBySymbolsEvent;
                _businessAdapter.Feed.StatusGroupsScheduleEvent -= OnFeeding_StatusGroupsScheduleEvent;
                _businessAdapter.Feed.TradeNotificationEvent -= OnFeeding_TradeNotificationEvent;
                // This is the same condition as in Init, so the quote handlers are removed only
                // where Init would have added them.
                if (_businessAdapter.QuoteSubscriptionManager != null)
                {
                    _businessAdapter.QuoteSubscriptionManager.QuoteTimeEvent -= OnQuoteSubscription_QuoteTimeEvent;
                    _businessAdapter.QuoteSubscriptionManager.SubscriptionRestoredEvent -= OnQuoteSubscription_SubscriptionRestoredEvent;
                }
                _businessAdapter = null;
            }
        }

        #region Requests

        /// <summary>
        /// The list arrives through SymbolsUpdatedEvent. With clearSymbols the feed drops the list
        /// it holds first, so the server sends it whole again.
        /// </summary>
        public void SymbolsRequest(bool clearSymbols)
        {
            // The feed is read once, so ClearSymbols and GetSymbols both go to the same feed.
            var feed = _businessAdapter?.Feed;
            if (feed == null)
                return;

            // A failure in either call is only logged at debug level; the caller gets no exception
            // and no error event.
            try
            {
                if (clearSymbols)
                    feed.ClearSymbols();
                feed.GetSymbols();
            }
            catch (Exception e)
            {
                LoggerClass.Instance.Debug(LogSource.FeedAdapter, "FeedingManager::SymbolsRequest: " + e.Message);
            }
        }

        public IEnumerable<FeedTick> GetCacheQuotes()
        {
            // Never null: a missing adapter, a missing feed or a null result all give an empty
            // array.
            return _businessAdapter?.Feed?.GetCacheQuotes() ?? Array.Empty<FeedTick>();
        }

        public IEnumerable<FeedTick> EnumerateCacheQuotes(IEnumerable<string> symbols)
        {
            // The symbols are handed to the feed as given, with the same empty-array fallback as
            // above.
            return _businessAdapter?.Feed?.EnumerateCacheQuotes(symbols) ?? Array.Empty<FeedTick>();
        }

        public Task<SubscriptionInfo> GetSubscriptionInfoAsync()
        {
            // Without a feed, the task is already complete with a null result, which awaiting
            // callers must handle.
            return _businessAdapter?.Feed?.GetSubscriptionInfoAsync() ?? Task.FromResult<SubscriptionInfo>(null);
        }

        public IReadOnlyDictionary<string, EasyPairBar> GetSubscribedBarsSnapshot(BarPeriod period)
        {
            // A fresh empty dictionary is returned when there is no bar subscription manager or
            // when it returns null.
            return _businessAdapter?.BarSubscriptionManager?.GetSubscribedBarsSnapshot(period) ?? new Dictionary<string, EasyPairBar>();
        }

        /// <summary>
        /// The schedule arrives through StatusGroupsScheduleEvent.
        /// </summary>
        public void GetStatusGroupsSchedule(StatusGroupsScheduleRequest request)
        {
            // Without a feed nothing is sent, so no schedule event follows from this call.
            _businessAdapter?.Feed?.GetStatusGroupsSchedule(request);
        }

        #endregion

        #region Subscriptions

        /// <summary>
        /// Subscription calls are passed straight on and are not recorded here, so calls made
        /// before Init or after Reset are lost, not replayed later.
        /// </summary>
        public void SubscribeToQuotes(string symbol, ModuleQuoteSubscribeRequest request)
        {
            _businessAdapter?.QuoteSubscriptionManager?.Subscribe(symbol, request);
        }

        public void SubscribeToQuotes(IEnumerable<string> symbols, ModuleQuoteSubscribeRequest request)
        {
            _businessAdapter?.QuoteSubscriptionManager?.Subscribe(symbols, request);
        }

        public void SubscribeToAllIncomingQuotes(IQuoteSubscriber quoteSubscriber)
        {
            _businessAdapter?.QuoteSubscriptionManager?.SubscribeToAllIncominglQuotes(quoteSubscriber);
        }

        public void UnsubscribeOfQuotes(string symbol, IQuoteSubscriber quoteSubscriber)
        {
            _businessAdapter?.QuoteSubscriptionManager?.Unsubscribe(symbol, quoteSubscriber);
        }

        public void UnsubscribeOfQuotes(IEnumerable<string> symbols, IQuoteSubscriber quoteSubscriber)
        {
            _businessAdapter?.QuoteSubscriptionManager?.Unsubscribe(symbols, quoteSubscriber);
        }

        public void UnsubscribeFromAllIncomingQuotes(IQuoteSubscriber quoteSubscriber)
        {
            _businessAdapter?.QuoteSubscriptionManager?.UnsubscribeFromAllIncomingQuotes(quoteSubscriber);
        }

        /// <summary>
        /// Bar calls go to a different manager from quote calls; either one may be missing while
        /// the other works.
        /// </summary>
        public void SubscribeToBars(string symbol, ModuleBarSubscribeRequest request)
        {
            _businessAdapter?.BarSubscriptionManager?.Subscribe(symbol, request);
        }

        public void SubscribeToBars(IEnumerable<string> symbols, ModuleBarSubscribeRequest request)
        {
            _businessAdapter?.BarSubscriptionManager?.Subscribe(symbols, request);
        }

        public void UnsubscribeOfBars(string symbol, IBarSubscriber barSubscriber)
        {
            _businessAdapter?.BarSubscriptionManager?.Unsubscribe(symbol, barSubscriber);
        }

        public void UnsubscribeOfBars(IEnumerable<string> symbols, IBarSubscriber barSubscriber)
        {
            _businessAdapter?.BarSubscriptionManager?.Unsubscribe(symbols, barSubscriber);
        }

        public void UnsubscribeOfBars(IEnumerable<SymbolPeriodPair> items, IBarSubscriber barSubscriber)
        {
            _businessAdapter?.BarSubscriptionManager?.Unsubscribe(items, barSubscriber);
        }

        #endregion

        #region Feed events

        private void OnFeeding_SymbolsEvent(object sender, SymbolsEventArgs e)
        {
            // A null argument passes a null report on rather than being dropped.
            SymbolsUpdatedEvent?.Invoke(e?.Report);
        }

        /// <summary>
        /// A new trading day may move the sessions, so the schedule is asked for again as well.
        /// </summary>
        private void OnFeeding_NewDayEvent(object sender, DateEventArgs e)
        {
            // Date handlers run before the schedule-update signal is raised.
            NewDayEvent?.Invoke(e.Date);
            StatusGroupsScheduleUpdateRequiredEvent?.Invoke();
        }

        private void OnFeeding_BarsHistoryBySymbolsEvent(object sender, BarsHistoryBySymbolsEventArgs e)
        {
            // The feed's arguments are passed on unchanged.
            BarsHistoryBySymbolsEvent?.Invoke(e);
        }

        private void OnFeeding_PairBarsHistoryBySymbolsEvent(object sender, PairBarsHistoryBySymbolsEventArgs e)
        {
            // Only the report is carried over into the client argument type.
            PairBarsHistoryBySymbolsEvent?.Invoke(new EasyPairBarsHistoryBySymbolsEventArgs { Report = e.Report });
        }

        private void OnFeeding_StatusGroupsScheduleEvent(object sender, StatusGroupsScheduleEventArgs e)
        {
            // The arguments go on unchanged; this is where the answer to GetStatusGroupsSchedule
            // arrives.
            StatusGroupsScheduleEvent?.Invoke(e);
        }

        /// <summary>
        /// A server configuration update may change the status groups and their off periods.
        /// </summary>
        private void OnFeeding_TradeNotificationEvent(object sender, TradeNotificationEventArgs e)
        {
            // Other notification types, and a notification without info, raise nothing.
            if (e?.Info != null && e.Info.Type == NotificationType.ConfigUpdate)
                StatusGroupsScheduleUpdateRequiredEvent?.Invoke();
        }

        private void OnQuoteSubscription_QuoteTimeEvent(object sender, DateEventArgs e)
        {
            // Only the date is passed on, not the sender.
            QuoteTimeEvent?.Invoke(e.Date);
        }

        private void OnQuoteSubscription_SubscriptionRestoredEvent(object sender, EventArgs e)
        {
            // The sender and the empty arguments are dropped; subscribers only learn that the
            // restore happened.
            QuoteSubscriptionRestoredEvent?.Invoke();
        }

        #endregion
    }
}
