/*
 * Serves history requests from an offline source: each quotes-by-time or pair-bar request starts a
 * background task, registers it with the pending-operations tracker, checks the request and then
 * dispatches an empty result. Dispatch raises RequestStatusEvent on its own task and the matching
 * history event on the request's task, so subscribers can see the two in either order. Connection
 * state starts as Offline and no code here assigns it again, so the connection check in
 * CheckRequest passes and only a null request makes it throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZalraVo.FDK.Common;
using ZalraVo.Terminal.BusinessAdapter.Fdk2;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Common.Requests;
using HistoryInfo = ZalraVo.Terminal.Common.BusinessObjects.HistoryInfo;
using SessionInfo = ZalraVo.Terminal.Common.BusinessObjects.SessionInfo;
using Split = ZalraVo.Terminal.Common.BusinessObjects.Split;
using SubscriptionInfo = ZalraVo.Terminal.Common.BusinessObjects.SubscriptionInfo;

namespace ZalraVo.Terminal.BusinessAdapter.FDKOfflineSource
{
    public class FdkLocalStorageFeeding : IFeed
    {
        /// <summary>
        /// Receives every history task right after Task.Factory.StartNew creates it.
        /// </summary>
        private PendingOperations _pending = new PendingOperations();
        /// <summary>
        /// Read only by CheckRequest and the ConnectionState property; Offline counts as a usable
        /// state in CheckRequest.
        /// </summary>
        private ConnectionState _connectionState = ConnectionState.Offline;
        private bool _disposed;
        internal string LogPath { get; set; }
        public void ClearSymbols()
        {
        }

        public void GetSymbols()
        {
            throw new NotImplementedException();
        }

        public void PostToQuoteSubscriptionQueue(Action<object> callback, object arg)
        {
            throw new NotImplementedException();
        }

        public void SubscribeToQuotes(SubscribeQuotesRequest request)
        {
            throw new NotImplementedException();
        }

        public void UnsubscribeFromQuotes(UnsubscribeQuotesRequest request)
        {
            throw new NotImplementedException();
        }

        public void SubscribeToBars(SubscribeBarsRequest request)
        {
            throw new NotImplementedException();
        }

        public void UnsubscribeFromBars(UnsubscribeBarsRequest request)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<FeedTick> GetCacheQuotes(bool adjustTime = true)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<FeedTick> EnumerateCacheQuotes(IEnumerable<string> symbols, bool adjustTime = true)
        {
            throw new NotImplementedException();
        }

        public FeedTick GetCacheQuote(string symbol, bool adjustTime = true)
        {
            throw new NotImplementedException();
        }

        public Task<SubscriptionInfo> GetSubscriptionInfoAsync()
        {
            throw new NotImplementedException();
        }

        public Task<HistoryInfo> GetQuotesHistoryInfoAsync(QuotesHistoryInfoRequest request)
        {
            throw new NotImplementedException();
        }

        public Task<HistoryInfo> GetBarsHistoryInfoAsync(BarsHistoryInfoRequest request)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerator<FeedTick>> GetQuotesHistoryEnumeratorAsync(
            QuotesHistoryRequest<QueryByTime> request)
        {
            throw new NotImplementedException();
        }

        public void GetQuotesHistory(QuotesHistoryRequest<QueryByTime> request)
        {
            // StartNew returns at once, so the caller gets its answer only through the events,
            // raised from a thread-pool thread.
            var optask = Task.Factory.StartNew(() =>
                   {
                       // Nothing fills this array, so the report always carries zero quotes.
                       var quotes = new Quote[0];

                       try
                       {
                           // A null request or a state other than Connected or Offline throws; the
                           // catch discards the exception so finally still dispatches.
                           CheckRequest(request);
                       }
                       catch (Exception)
                       {
                       }
                       finally
                       {
                           // Runs on success and failure alike, so every request gets a status and
                           // a report; for a null request both carry a null Request.
                           DispatchQuotesHistory(quotes, request);
                       }
                   });

            // The task is registered after it has started, so it may already have finished by the
            // time it is added.
            _pending.AddOperation(optask);
        }

        public void GetQuotesHistory(QuotesHistoryRequest<QueryByNumber> request)
        {
            throw new NotImplementedException();
        }

        public void GetBarsHistory(BarsHistoryRequest<QueryByTime> request)
        {
            throw new NotImplementedException();
        }

        public void GetBarsHistory(BarsHistoryRequest<QueryByNumber> request)
        {
            throw new NotImplementedException();
        }

        public void GetBarsHistoryBySymbols(BarsHistoryRequestBySymbols<QueryByNumber> request)
        {
            throw new NotImplementedException();
        }

        public void InitFeedStorage(string historyPath, ZalraVo.Terminal.Common.HistoryStorageType storageType = ZalraVo.Terminal.Common.HistoryStorageType.Ntfs, bool createNew = false)
        {
        }

        public void GetBarsHistory(PairBarsHistoryRequest<QueryByTime> request)
        {
            var optask = Task.Factory.StartNew(() =>
            {
                // Empty for the same reason as the quotes path, so the bar report holds an empty
                // list.
                PairBar[] bars = new PairBar[0];

                try
                {
                    CheckRequest(request);
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Dispatches whether or not CheckRequest threw, as in the quotes overload.
                    DispatchPairBarsHistory(bars, request);
                }
            });

            _pending.AddOperation(optask);
        }

        public void GetBarsHistory(PairBarsHistoryRequest<QueryByNumber> request)
        {
            var optask = Task.Factory.StartNew(() =>
            {
                // Same flow as the by-time overload: check, discard any exception, dispatch an
                // empty set.
                PairBar[] bars = new PairBar[0];

                try
                {
                    CheckRequest(request);
                }
                catch (Exception)
                {
                }
                finally
                {
                    DispatchPairBarsHistory(bars, request);
                }
            });

            _pending.AddOperation(optask);
        }

        public void GetBarsHistoryBySymbols(PairBarsHistoryRequestBySymbols<QueryByNumber> request)
        {
            throw new NotImplementedException();
        }

        public void GetStatusGroupsSchedule(StatusGroupsScheduleRequest request)
        {
            throw new NotImplementedException();
        }

        public void UpdateSplits(IEnumerable<Split> splits)
        {
        }

        public void HandleSplitEvent(Split split)
        {
        }

        public void Initialize(LoginInfo login)
        {
            throw new NotImplementedException();
        }

        public object FdkFeed { get; }
        public bool IsProxyEnabled
        {
            get { return false; }
        }

        public SessionInfo SessionInfo { get; }

        public event EventHandler<SymbolsEventArgs> SymbolsEvent;
        public event EventHandler<QuotesEventArgs> QuotesEvent;
        public event EventHandler<BarsEventArgs> BarsEvent;
        public event EventHandler<QuotesHistoryEventArgs> QuotesHistoryEvent;
        public event EventHandler<BarsHistoryEventArgs> BarsHistoryEvent;
        public event EventHandler<BarsHistoryBySymbolsEventArgs> BarsHistoryBySymbolsEvent;
        public event EventHandler<PairBarsHistoryEventArgs> PairBarsHistoryEvent;
        public event EventHandler<PairBarsHistoryBySymbolsEventArgs> PairBarsHistoryBySymbolsEvent;
        public event EventHandler<TradeNotificationEventArgs> TradeNotificationEvent;
        public event EventHandler<DateEventArgs> NewDayEvent;
        public event EventHandler<QuoteDelayEventArgs> QuoteDelayEvent;
        public event EventHandler<StatusGroupsScheduleEventArgs> StatusGroupsScheduleEvent;
        public bool IsActive => throw new NotImplementedException();
        public event EventHandler<SessionInfoEventArgs> SessionInfoEvent;
        public TradeTimeKind TradeTimeKind
        {
            get => throw new NotImplementedException();
            set => throw new NotImplementedException();
        }
        public int OperationTimeout
        {
            get => throw new NotImplementedException();
            set => throw new NotImplementedException();
        }
        public event EventHandler<RequestStatusEventArgs> RequestStatusEvent;
        #region IDsiposable impl

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Repeat calls return here; Dispose only sets the flag, so history tasks already
            // started still run to their dispatch.
            if (_disposed)
                return;

            _disposed = true;
        }
        #endregion

        /// <summary>
        /// Throws rather than returning a flag; each caller catches the exception and goes on to
        /// dispatch.
        /// </summary>
        private void CheckRequest(Request request)
        {
            if (request == null)
                throw new NullReferenceException("The Request can't be null");

            if (_connectionState != ConnectionState.Connected &&
                _connectionState != ConnectionState.Offline)
            {
                // Failure is written into the request before throwing, so the status dispatched
                // afterwards carries it; with the state fixed at Offline this branch is not
                // reached.
                request.Result = RequestResult.Failure;
                throw new Exception("The Request can not be executed due to no connection");
            }
        }

        private void DispatchQuotesHistory(Quote[] quotes, Common.Requests.Request reqStatus)
        {
            // Started first, but on a separate task, so the history event below may reach
            // subscribers before the status does.
            DispatchRequestStatus(reqStatus);

            // Each Quote is converted with Fdk2Converter.ToClientFeedTick; an empty input yields
            // an empty Quotes array.
            QuotesHistoryEventArgs args = new QuotesHistoryEventArgs
            {
                Report = new QuotesHistoryReport
                {
                    Request = reqStatus,
                    Quotes = quotes.Select(qq => Fdk2Converter.ToClientFeedTick(qq)).ToArray()
                }
            };
            // Raised on the calling history task, after the status task has been queued.
            QuotesHistoryEvent(this, args);
        }

        private void DispatchPairBarsHistory(PairBar[] bars, Common.Requests.Request reqStatus)
        {
            DispatchRequestStatus(reqStatus);

            // The ?. in the Bars projection turns a null array into a null Bars list; the callers
            // here always pass an empty array, giving an empty list.
            PairBarsHistoryEventArgs args = new PairBarsHistoryEventArgs
            {
                Report = new EasyPairBarsReport
                {
                    Request = reqStatus,
                    Bars = bars?.Select(q => Fdk2Converter.ToClientEasyPairBar(q)).ToList()
                }
            };
            PairBarsHistoryEvent(this, args);
        }

        private void DispatchRequestStatus(Common.Requests.Request status)
        {
            // Fire and forget: the task is not awaited or tracked, so an exception thrown by a
            // handler stays inside that task instead of reaching the dispatcher.
            Task.Factory.StartNew(() =>
            {
                // Every status from this feed is marked as ClientSide.Feeding and carries the
                // request object itself.
                var clientStatusReportArg = new RequestStatusEventArgs
                {
                    Side = ClientSide.Feeding,
                    Status = status
                };

                RequestStatusEvent(this, clientStatusReportArg);
            });
        }
        public bool Start(LoginInfo login)
        {
            throw new NotImplementedException();
        }

        public void Stop()
        {
            throw new NotImplementedException();
        }

        public bool CanStop()
        {
            throw new NotImplementedException();
        }

        public long GetBytesReceived()
        {
            throw new NotImplementedException();
        }

        public long GetBytesSent()
        {
            throw new NotImplementedException();
        }

        public void GoOffline()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the field, which stays Offline for the lifetime of the object.
        /// </summary>
        public ConnectionState ConnectionState => _connectionState;
        public event EventHandler<ConnectionStatusEventArgs> ConnectionStatusEvent;
        public event EventHandler<TwoFactorAuthStateEventArgs> TwoFactorAuthEvent;

        public void TwoFactorAuthClientResponse(TwoFactorClientReason twoFactorClientReason, string code = "")
        {
            throw new NotImplementedException();
        }

        public void InitCdnBarDownloader(string cdnAddress, string serverName)
        {
            throw new NotImplementedException();
        }
    }
}
