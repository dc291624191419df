/*
 * Sends bar, pair-bar and quote history requests to the business adapter's feed and hands each
 * asynchronous reply back to the caller's delegate by a numeric request id. Callback-style
 * requests take an id from a shared counter, store the delegate under that id in a concurrent map,
 * send the id as a string inside the request, and return it. The feed's history events parse that
 * string back, sort successful data and invoke and then drop the delegate. Init must run before
 * any request, because every request reads the adapter's Feed. The by-symbols and async methods
 * register no delegate.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZalraVo.Terminal.BusinessAdapter;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Comparers;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Logger;

namespace ZalraVo.Terminal.DataModel.Components.FeedingData
{
    /// <summary>
    /// Registers history callbacks with the adapter's feed and dispatches the feed's replies; one
    /// instance is wired to at most one adapter at a time through Init and Reset.
    /// </summary>
    public class HistoryFeedingData
    {
        /// <summary>
        /// Lock object that serialises reads and increments of the id counter, so the read and the
        /// advance happen as one step.
        /// </summary>
        private readonly object _sync = new object();
        /// <summary>
        /// Pending requests keyed by id. An entry lives from just before a request is sent until
        /// its reply has been dispatched, or until sending throws; GetBusyStatus reads it.
        /// </summary>
        private readonly ConcurrentDictionary<long, ProcessFeedingDataDeleagate> _callbacksMappings = new ConcurrentDictionary<long, ProcessFeedingDataDeleagate>();

        /// <summary>
        /// Static, so ids keep growing across every instance and every Init/Reset cycle. Because it
        /// starts at 1, 0 is never issued, and the request methods return 0 to signal failure.
        /// </summary>
        private static long _historyDataSequenceId = 1;
		/// <summary>
		/// Null before Init and after Reset; request methods then fail on the Feed access and take
		/// their exception paths.
		/// </summary>
		private IBusinessAdapter _businessAdapter;

        /// <summary>
        /// True while a delegate for the id is still registered. It turns false once the matching
        /// reply has been dispatched or the send threw; an id this class never issued, including 0,
        /// also gives false.
        /// </summary>
        public bool GetBusyStatus(long requestId)
        {
            return _callbacksMappings.TryGetValue(requestId, out _);
        }

        /// <summary>
        /// False before Init, after Reset, or when the feed reports itself inactive; the
        /// null-conditional chain stops this property from throwing in those states.
        /// </summary>
        public bool IsFeedAvailable => _businessAdapter?.Feed?.IsActive ?? false;

        /// <summary>
        /// Post-increment under the lock returns the current value and then advances it, so
        /// successive calls return 1, 2, 3 and so on.
        /// </summary>
        private long GetRequestId()
        {
            lock (_sync)
            {
                return _historyDataSequenceId++;
            }
        }

        /// <summary>
        /// Calls Reset first so handlers on any previously attached adapter are removed before
        /// subscribing, and a repeated Init on the same adapter does not add a second set of
        /// handlers. A null adapter throws on the Feed access.
        /// </summary>
        internal void Init(IBusinessAdapter businessAdapter)
        {
            Reset();
            _businessAdapter = businessAdapter;
            _businessAdapter.Feed.BarsHistoryEvent += Feeding_BarsHistoryEvent;
            _businessAdapter.Feed.PairBarsHistoryEvent += Feeding_PairBarsHistoryEvent;
            _businessAdapter.Feed.QuotesHistoryEvent += Feeding_TicksHistoryEvent;
        }

        /// <summary>
        /// Unsubscribes all three handlers and forgets the adapter. Delegates already in the
        /// pending map are left in place, so replies that never arrive keep their ids busy.
        /// </summary>
        internal void Reset()
        {
            if (_businessAdapter != null)
            {
                _businessAdapter.Feed.BarsHistoryEvent -= Feeding_BarsHistoryEvent;
                _businessAdapter.Feed.PairBarsHistoryEvent -= Feeding_PairBarsHistoryEvent;
                _businessAdapter.Feed.QuotesHistoryEvent -= Feeding_TicksHistoryEvent;
                _businessAdapter = null;
            }
        }

        /// <summary>
        /// Handles a bar history reply from the feed. Ids that do not parse as a number, or that
        /// have no registered delegate, are only logged. A matched id gets exactly one callback:
        /// sorted bars on success, an empty array otherwise.
        /// </summary>
        private void Feeding_BarsHistoryEvent(object sender, BarsHistoryEventArgs e)
        {
            // The id travels as a string inside the request, so it has to be parsed back before
            // the map can be looked up.
            if (long.TryParse(e.Report.Request.RequestId, out long reqId))
            {
                // No entry here means either this instance never issued the id, or the id was
                // already dispatched and removed.
                if (_callbacksMappings.TryGetValue(reqId, out var callback))
                {
                    LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                        "HistoryFeedingData::Feeding_BarsHistoryEvent:Got Bars history, ReqId={0}, Count={1}, Status={2} {3}.",
                        e.Report.Request.RequestId, e.Report.Bars.Count, e.Report.Request.Result,
                        e.Report.Request.Message);

                    if (e.Report.Request.Result == RequestResult.Success)
                    {
                        // Sorts the report's own list in place with the bar comparer before the
                        // callback sees it, so the data arrives ordered regardless of the order
                        // the feed delivered it in.
                        e.Report.Bars.Sort(EasyBarComparer.Instance);
                        callback(reqId, e.Report.Bars);
                    }
                    else
                    {
                        // On any non-success result the caller still gets one callback for its id,
                        // with an empty array, so code waiting on the callback is released.
                        callback(long.Parse(e.Report.Request.RequestId), Array.Empty<EasyBar>());
                    }

                    // Removal comes after the callback; if the callback throws, this line is not
                    // reached and the id stays registered and reported as busy.
                    _callbacksMappings.TryRemove(reqId, out var _);
                }
                else
                {
                    LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                        "HistoryFeedingData::Feeding_BarsHistoryEvent: Got alien Bar's history, ReqId={0}, Count={1}",
                        e.Report.Request.RequestId, e.Report.Bars.Count);
                }
            }
            else
            {
                LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                    "HistoryFeedingData::Feeding_BarsHistoryEvent: Invalid request ReqId={0}.", e.Report.Request.RequestId);
            }
        }

        /// <summary>
        /// Same flow as the bar handler, but for pair-bar reports, using the pair-bar comparer and
        /// an empty pair-bar array on failure.
        /// </summary>
        private void Feeding_PairBarsHistoryEvent(object sender, PairBarsHistoryEventArgs e)
        {
            if (long.TryParse(e.Report.Request.RequestId, out long reqId))
            {
                if (_callbacksMappings.TryGetValue(reqId, out var callback))
                {
                    LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                        "HistoryFeedingData::Feeding_PairBarsHistoryEvent: Got PairBars history, ReqId={0}, Count={1}, Status={2} {3}.",
                        e.Report.Request.RequestId, e.Report.Bars.Count, e.Report.Request.Result,
                        e.Report.Request.Message);

                    if (e.Report.Request.Result == RequestResult.Success)
                    {
                        // Sorts the report's list in place with the pair-bar comparer before the
                        // callback runs.
                        e.Report.Bars.Sort(EasyPairBarComparer.Instance);
                        callback(reqId, e.Report.Bars);
                    }
                    else
                    {
                        callback(reqId, Array.Empty<EasyPairBar>());
                    }

                    _callbacksMappings.TryRemove(reqId, out var _);
                }
                else
                {
                    LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                        "HistoryFeedingData::Feeding_BarsHistoryEvent: Got alien Bar's history, ReqId={0}, Count={1}.",
                        e.Report.Request.RequestId, e.Report.Bars.Count);
                }
            }
            else
            {
                LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                    "HistoryFeedingData::Feeding_BarsHistoryEvent: Invalid request ReqId={0}.", e.Report.Request.RequestId);
            }
        }

        /// <summary>
        /// Same flow for quote history. The raw quotes are not passed through; each one is wrapped
        /// in a new EasyTick and the resulting list is sorted.
        /// </summary>
        private void Feeding_TicksHistoryEvent(object sender, QuotesHistoryEventArgs e)
        {
            if (long.TryParse(e.Report.Request.RequestId, out long reqId))
            {
                if (_callbacksMappings.TryGetValue(reqId, out var callback))
                {
                    LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                        "HistoryFeedingData::Feeding_TicksHistoryEvent:Got Ticks history, id:{0}, len:{1}, status:{2}/{3}.",
                        e.Report.Request.RequestId, e.Report.Quotes.Length, e.Report.Request.Result,
                        e.Report.Request.Message);

                    if (e.Report.Request.Result == RequestResult.Success)
                    {
                        // Builds a new list with one EasyTick per report quote; for example, five
                        // quotes give a five-element list, which is then sorted.
                        List<EasyTick> quotes = e.Report.Quotes.Select(b => new EasyTick(b)).ToList();
                        quotes.Sort(EasyTickComparer.Instance);

                        callback(reqId, quotes);
                    }
                    else
                    {
                        // On failure the callback receives an empty tick array under the request's
                        // id.
                        callback(long.Parse(e.Report.Request.RequestId), new EasyTick[0]);
                    }

                    _callbacksMappings.TryRemove(reqId, out var _);
                }
                else
                {
                    LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                        "HistoryFeedingData::Feeding_TicksHistoryEvent: Got alien Quotes history, id: {0}, len: {1}.",
                        e.Report.Request.RequestId, e.Report.Quotes.Length);
                }
            }
            else
            {
                LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                    "HistoryFeedingData::Feeding_BarsHistoryEvent: Invalid request id: {0}.", e.Report.Request.RequestId);
            }
        }

        /// <summary>
        /// Запрашивает бары за указанный промежуток
        /// </summary>
        public long GetBarsHistory(string symbol, PriceType pType, BarPeriod period, DateTime fromDate, DateTime toDate,
            ProcessFeedingDataDeleagate callBackDelegate)
        {
            // The id is drawn before logging, so the log line and the request carry the same
            // number.
            long reqId = GetRequestId();
            LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                "HistoryFeedingData::GetBarsHistory: ReqId={4}, Symbol={0}, Period={1}, From={2}, To={3}", symbol, period,
                fromDate, toDate, reqId);

            try
            {
                // Registered before the send so that a reply raised during or right after the send
                // call already finds its delegate.
                _callbacksMappings.TryAdd(reqId, callBackDelegate);
                // Throws if Init has not run or Reset has cleared the adapter; the catch below
                // then undoes the registration.
                var dataFeed = _businessAdapter.Feed;

                // A time-range query: the feed is asked for bars between fromDate and toDate. The
                // id is sent as its decimal string, which the handler parses back.
                var dataFeedParams = new BarsHistoryRequest<QueryByTime>
                {
                    Symbol = symbol,

                    Query = new QueryByTime
                    {
                        From = fromDate,
                        To = toDate
                    },

                    BarPeriod = period,
                    PriceType = pType,
                    RequestId = reqId.ToString(),

                    BufferSize = 1024,
                };
                // Only sends the request; the bars come back later through the bar history event.
                dataFeed.GetBarsHistory(dataFeedParams);
            }
            catch (Exception ex)
            {
                // Removes the delegate registered above so a failed send does not leave the id
                // reported as busy.
                _callbacksMappings.TryRemove(reqId, out var _);
                LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                    "HistoryFeedingData::GetBarsHistory: ReqId {0} has been removed due to exception: {1}, StackTrace: {2}",
                    reqId, ex, ex.StackTrace);

                // 0 marks failure for the caller; the counter never issues 0, so it cannot clash
                // with a real id.
                reqId = 0;
            }

            return reqId;
        }

        /// <summary>
        /// Запрашивает бары до указанной даты
        /// </summary>
        public long GetBarsHistory(string symbol, PriceType pType, BarPeriod period, DateTime fromDate, int barsCount,
            ProcessFeedingDataDeleagate callBackDelegate)
        {
            // Count-based variant: the query carries fromDate and a number of bars instead of an
            // end date; registration, send and failure handling match the time-range overload.
            long reqId = GetRequestId();
            LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                "HistoryFeedingData::GetBarsHistory: ReqId={0}, Symbol={1}, Period={2}, From={3}, Bars={4}", reqId, symbol,
                period, fromDate, barsCount);
            
            try
            {
                _callbacksMappings.TryAdd(reqId, callBackDelegate);
                var dataFeed = _businessAdapter.Feed;

                // QueryByNumber pairs the start point with barsCount; the feed interprets the
                // pair.
                var dataFeedParams = new BarsHistoryRequest<QueryByNumber>
                {
                    Symbol = symbol,
                    Query = new QueryByNumber
                    {
                        From = fromDate,
                        Number = barsCount,
                    },
                    BarPeriod = period,
                    PriceType = pType,
                    RequestId = reqId.ToString(),

                    BufferSize = 1024,
                };

                dataFeed.GetBarsHistory(dataFeedParams);
            }
            catch (Exception ex)
            {
                _callbacksMappings.TryRemove(reqId, out var _);
                LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                    "HistoryFeedingData::GetBarsHistory: ReqId {0} has been removed due to exception: {1}, StackTrace: {2}",
                    reqId, ex, ex.StackTrace);

                reqId = 0;
            }

            return reqId;
        }

        /// <summary>
        /// Запрашивает бары за указанный промежуток
        /// </summary>
        public long GetPairBarsHistory(string symbol, BarPeriod period, DateTime fromDate, DateTime toDate, ProcessFeedingDataDeleagate callBackDelegate)
        {
            // Pair-bar request over a time range; the reply comes back through the pair-bar
            // history event. It uses the same register, send, remove-on-failure and 0-on-failure
            // pattern as the bar requests.
            long reqId = GetRequestId();
            LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                "HistoryFeedingData::GetPairBarsHistory: ReqId={0}, Symbol={1}, Period={2}, From={3}, To={4}", reqId,
                symbol, period, fromDate, toDate);

            try
            {
                _callbacksMappings.TryAdd(reqId, callBackDelegate);
                var dataFeed = _businessAdapter.Feed;

                // No price type is set on pair-bar requests, and the buffer size passed on differs
                // from the one the bar requests use.
                var dtFeedParams = new PairBarsHistoryRequest<QueryByTime>
                {
                    Symbol = symbol,
                    Query = new QueryByTime
                    {
                        From = fromDate,
                        To = toDate
                    },
                    BarPeriod = period,
                    RequestId = reqId.ToString(),

                    BufferSize = 2048,
                };

                // Goes through the feed's GetBarsHistory overload that takes the pair-bar request
                // type.
                dataFeed.GetBarsHistory(dtFeedParams);
            }
            catch (Exception ex)
            {
                _callbacksMappings.TryRemove(reqId, out var _);
                LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                    "HistoryFeedingData::GetPairBarsHistory: ReqId {0} has been removed due to exception: {1}, StackTrace: {2}",
                    reqId, ex, ex.StackTrace);

                reqId = 0;
            }

            return reqId;
        }

        /// <summary>
        /// Запрашивает бары до указанной даты
        /// </summary>
        public long GetPairBarsHistory(string symbol, BarPeriod period, DateTime fromDate, int barsCount,
            ProcessFeedingDataDeleagate callBackDelegate)
        {
            // Count-based pair-bar request; apart from the query it behaves like the time-range
            // overload above.
            long reqId = GetRequestId();
            LoggerClass.Instance.Debug(LogSource.DataModel, $"HistoryFeedingData::GetPairBarsHistory: ReqId={reqId}, Symbol={symbol}, Period={period}, From={fromDate}, Bars={barsCount}");

            try
            {
                _callbacksMappings.TryAdd(reqId, callBackDelegate);
                var dataFeed = _businessAdapter.Feed;

                var dataFeedParams = new PairBarsHistoryRequest<QueryByNumber>
                {
                    Symbol = symbol,
                    Query = new QueryByNumber
                    {
                        From = fromDate,
                        Number = barsCount,
                    },
                    BarPeriod = period,
                    RequestId = reqId.ToString(),

                    BufferSize = 2048,
                };

                dataFeed.GetBarsHistory(dataFeedParams);
            }
            catch (Exception ex)
            {
                _callbacksMappings.TryRemove(reqId, out var _);
                LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                    "HistoryFeedingData::GetPairBarsHistory: ReqId {0} has been removed due to exception: {1}, StackTrace: {2}",
                    reqId, ex, ex.StackTrace);

                reqId = 0;
            }

            return reqId;
        }

        /// <summary>
        /// Запрашивает свечные данные для каждой бирки за указанный период, синхронно по таймстемпу свечи
        /// </summary>
        public void GetPairBarsHistoryBySymbols(List<string> symbols, BarPeriod period, DateTime fromDate, int barsCount, string requestId)
        {
            // The caller supplies the request id, so none is drawn from the counter and no
            // delegate is registered; any reply is not routed through the pending map. A null
            // symbols list throws in this logging line, which sits outside the try.
            LoggerClass.Instance.Debug(LogSource.DataModel, $"HistoryFeedingData::GetPairBarsHistoryBySymbols: Symbols={string.Join(";", symbols)}, Period={period}, From={fromDate}, Count={barsCount}");

            try
            {
                // Exceptions from here to the send are caught and only logged; the method returns
                // nothing, so the caller gets no failure signal.
                var dataFeed = _businessAdapter.Feed;

                var dataFeedParams = new PairBarsHistoryRequestBySymbols<QueryByNumber>
                {
                    Symbols = symbols,
                    Query = new QueryByNumber
                    {
                        From = fromDate,
                        Number = barsCount,
                    },
                    BarPeriod = period,
                    RequestId = requestId,
                };

                // Passes the whole symbol list in one request rather than sending one request per
                // symbol.
                dataFeed.GetBarsHistoryBySymbols(dataFeedParams);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.DataModel, $"HistoryFeedingData::GetPairBarsHistoryBySymbols: Request has been removed due to exception: {ex}, StackTrace: {ex.StackTrace}");
            }
        }

        /// <summary>
        /// Запрашивает историю биржевых свечей для каждого входящего символа, синхронно по таймстемпу свечи
        /// </summary>
        public void GetBarsHistoryBySymbols(List<string> symbols, PriceType priceType, BarPeriod period, DateTime fromDate, int barsCount, string requestId)
        {
            // Like the pair-bar by-symbols method, but with a price type; the caller's id is used
            // as is, nothing is registered, and failures are only logged.
            LoggerClass.Instance.Debug(LogSource.DataModel, $"HistoryFeedingData::GetBarsHistoryBySymbols: Symbols={string.Join(";", symbols)}, PriceType={priceType}, Period={period}, From={fromDate}, Count={barsCount}");

            try
            {
                var dataFeed = _businessAdapter.Feed;

                var dataFeedParams = new BarsHistoryRequestBySymbols<QueryByNumber>
                {
                    Symbols = symbols,
                    Query = new QueryByNumber
                    {
                        From = fromDate,
                        Number = barsCount
                    },

                    PriceType = priceType,
                    BarPeriod = period,
                    RequestId = requestId
                };

                dataFeed.GetBarsHistoryBySymbols(dataFeedParams);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.DataModel, $"HistoryFeedingData::GetBarsHistoryBySymbols: Request has been removed due to exception: {ex}, StackTrace: {ex.StackTrace}");
            }
        }

        /// <summary>
        /// Запрашивает ticks за указанный промежуток
        /// </summary>
        public long GetTicksHistory(string symbol, DateTime fromDate, DateTime toDate,
            ProcessFeedingDataDeleagate callBackDelegate)
        {
            // Quote history over a time range, with a delegate; the reply comes back through the
            // quote history event and is converted to EasyTick there.
            var reqId = GetRequestId();

            LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                "HistoryFeedingData::GetTicksHistory: ReqId={3}, Symbol={0}, From={1}, To={2}", symbol, fromDate, toDate,
                reqId);

            try
            {
                _callbacksMappings.TryAdd(reqId, callBackDelegate);
                var dataFeed = _businessAdapter.Feed;

                // Only symbol and range come from the caller; depth and price type are fixed in
                // the request.
                var dataFeedParams = new QuotesHistoryRequest<QueryByTime>
                {
                    Symbol = symbol,
                    Query = new QueryByTime
                    {
                        From = fromDate,
                        To = toDate
                    },
                    Depth = 1,
                    PriceType = PriceType.Ask,
                    RequestId = reqId.ToString()
                };
                // On success the id returned below is the one the quote handler will look up.
                dataFeed.GetQuotesHistory(dataFeedParams);
            }
            catch (Exception ex)
            {
                _callbacksMappings.TryRemove(reqId, out var _);
                LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                    "HistoryFeedingData::GetTicksHistory: ReqId {0} has been removed due to exception: {1}, StackTrace: {2}",
                    reqId, ex, ex.StackTrace);

                reqId = 0;
            }

            return reqId;
        }

        /// <summary>
        /// Запрашивает ticks до указанной даты
        /// </summary>
        public long GetTicksHistory(string symbol, DateTime fromDate, int number,
            ProcessFeedingDataDeleagate callBackDelegate)
        {
            // Count-based quote request; it differs from the time-range overload only in its
            // query.
            var reqId = GetRequestId();
            LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                "HistoryFeedingData::GetTicksHistory: ReqId={3}, Symbol={0}, From={1}, Number={2}", symbol, fromDate,
                number, reqId);

            try
            {
                _callbacksMappings.TryAdd(reqId, callBackDelegate);
                var dataFeed = _businessAdapter.Feed;

                var dataFeedParams = new QuotesHistoryRequest<QueryByNumber>
                {
                    RequestId = reqId.ToString(),
                    Symbol = symbol,
                    Query = new QueryByNumber
                    {
                        From = fromDate,
                        Number = number,
                    },
                    Depth = 1,
                    PriceType = PriceType.Ask,
                };
                dataFeed.GetQuotesHistory(dataFeedParams);
            }
            catch (Exception ex)
            {
                _callbacksMappings.TryRemove(reqId, out var _);
                LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                    "HistoryFeedingData::GetTicksHistory: ReqId {0} has been removed due to exception: {1}, StackTrace: {2}",
                    reqId, ex, ex.StackTrace);

                reqId = 0;
            }

            return reqId;
        }

        /// <summary>
        /// Returns the feed's enumerator directly from the awaited call rather than going through a
        /// callback, so nothing is registered in the pending map and the id only tags the request
        /// and the log.
        /// </summary>
        public async Task<IEnumerator<FeedTick>> GetTicksHistoryEnumeratorAsync(string symbol, DateTime fromDate, DateTime toDate, bool includeLevel2)
        {
            var reqId = GetRequestId();

            LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                "HistoryFeedingData::GetTicksHistoryAsync: ReqId={3}, Symbol={0}, From={1}, To={2}", symbol, fromDate, toDate,
                reqId);

            try
            {
                var dataFeed = _businessAdapter.Feed;

                var dataFeedParams = new QuotesHistoryRequest<QueryByTime>
                {
                    Symbol = symbol,
                    Query = new QueryByTime
                    {
                        From = fromDate,
                        To = toDate
                    },
                    Depth = includeLevel2 ? 2 : 1,
                    PriceType = PriceType.Ask,
                    RequestId = reqId.ToString()
                };
                return await dataFeed.GetQuotesHistoryEnumeratorAsync(dataFeedParams);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                    "HistoryFeedingData::GetTicksHistoryAsync: Exception occured for ReqId={0}: {1}, StackTrace: {2}",
                    reqId, ex, ex.StackTrace);
                // Failure yields null rather than an exception, so callers must check the result
                // before enumerating.
                return null;
            }
        }

        /// <summary>
        /// Asks the feed for summary information about a symbol's bar history and awaits it
        /// directly; no delegate is registered.
        /// </summary>
        public async Task<HistoryInfo> GetBarsHistoryInfoAsync(string symbol, BarPeriod barPeriod, PriceType priceType)
        {
            var reqId = GetRequestId();

            LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                "HistoryFeedingData::GetBarsHistoryInfoAsync: ReqId={3}, Symbol={0}, BarPeriod={1}, PriceType={2}", symbol, barPeriod, priceType,
                reqId);

            try
            {
                var dataFeed = _businessAdapter.Feed;

                var dataFeedParams = new BarsHistoryInfoRequest
                {
                    Symbol = symbol,
                    BarPeriod = barPeriod,
                    PriceType = priceType,
                    RequestId = reqId.ToString()
                };
                return await dataFeed.GetBarsHistoryInfoAsync(dataFeedParams);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                    "HistoryFeedingData::GetBarsHistoryInfoAsync: Exception occured for ReqId={0}: {1}, StackTrace: {2}",
                    reqId, ex, ex.StackTrace);
                // On any exception the caller gets a newly constructed HistoryInfo instead of an
                // exception.
                return new HistoryInfo();
            }
        }

        /// <summary>
        /// Same pattern for quote history information; level2 is passed through unchanged as a flag
        /// on the request.
        /// </summary>
        public async Task<HistoryInfo> GetTicksHistoryInfoAsync(string symbol, bool level2)
        {
            var reqId = GetRequestId();
            LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                "HistoryFeedingData::GetTicksHistoryInfoAsync: ReqId={2}, Symbol={0}, Level2={1}", symbol, level2, reqId);
            try
            {
                var dataFeed = _businessAdapter.Feed;

                var dataFeedParams = new QuotesHistoryInfoRequest
                {
                    Symbol = symbol,
                    Level2 = level2,
                    RequestId = reqId.ToString()
                };
                return await dataFeed.GetQuotesHistoryInfoAsync(dataFeedParams);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.DebugFormat(LogSource.DataModel,
                    "HistoryFeedingData::GetTicksHistoryInfoAsync: Exception occurred for ReqId={0}: {1}, StackTrace: {2}",
                    reqId, ex, ex.StackTrace);
                // As with bars, a failure is logged and turned into a default HistoryInfo.
                return new HistoryInfo();
            }
        }
    }
}
