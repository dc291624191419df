/*
 * Limits client requests per method within fixed one-second windows. ThrottlingCounter maps each
 * method to a MethodBucket created on first use. The bucket's size comes from a per-method limit
 * supplied to Init, otherwise from the global limit, which defaults to 1000 per second. Init and
 * InitDefault resize existing buckets without restarting their windows. One static lock guards the
 * state of every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Terminal.BusinessAdapter.FDKSource
{
    public class ThrottlingCounter
    {
        private static int _defaultRequestsPerSecond = 1000;
        public static int DefaultSleepMs = 1000;
        private static object _locker = new object();

        private int _maxRequestsPerSecond;
        /// <summary>
        /// Null when no per-method limits are configured. Otherwise it is a snapshot of cloned
        /// entries keyed by method.
        /// </summary>
        private IReadOnlyDictionary<ClientThrottlingMethod, ClientThrottlingMethodInfo> _thMethods;
        private readonly Dictionary<ClientThrottlingMethod, MethodBucket> _methodBuckets = new Dictionary<ClientThrottlingMethod, MethodBucket>();

        public ThrottlingCounter()
        {
            InitDefault();
        }

        private void InitDefault()
        {
            lock (_locker)
            {
                _maxRequestsPerSecond = _defaultRequestsPerSecond;
                _thMethods = null;

                _methodBuckets.Values.ForEach(bucket =>
                {
                    bucket.Update(_defaultRequestsPerSecond);
                });
            }
        }

        public void Init(ClientThrottlingInfo throttlingInfo)
        {
            lock (_locker)
            {
                if (throttlingInfo == null)
                {
                    InitDefault();
                    return;
                }

                // A missing global limit falls back to 1000 rather than keeping the previous
                // value.
                if (throttlingInfo.RequestsPerSecond != null)
                    _maxRequestsPerSecond = (int) throttlingInfo.RequestsPerSecond;
                else
                    _maxRequestsPerSecond = _defaultRequestsPerSecond;

                if (throttlingInfo.ThrottlingMethods != null)
                {
                    // Null entries are dropped and the remaining entries are cloned, so later
                    // changes to the passed info do not alter the limits in use.
                    _thMethods = throttlingInfo.ThrottlingMethods
                        .Where(m => m != null)
                        .SafeToDictionary(m => m.Method, m => (ClientThrottlingMethodInfo) m.Clone());
                }
                else
                    _thMethods = null;

                foreach (var bucketPair in _methodBuckets)
                {
                    var method = bucketPair.Key;
                    var bucket = bucketPair.Value;
                    // A per-method limit overrides the global limit. A method with no entry, or
                    // with an entry whose limit is null, uses the global limit.
                    int maxRequestsPerSecond = GetRequestsPerSecond(_thMethods, method) ?? _maxRequestsPerSecond;
                    bucket.Update(maxRequestsPerSecond);
                }
            }
        }

        /// <summary>
        /// Consumes requestsCount from the method's current window and returns whether the window
        /// still had room. For example, a limit of 3 lets three single calls pass and refuses the
        /// fourth within the same second.
        /// </summary>
        public bool CanRequest(ClientThrottlingMethod method, int requestsCount = 1)
        {
            lock (_locker)
            {
                if (!_methodBuckets.TryGetValue(method, out var bucket))
                {
                    int maxRequestsPerSecond = GetRequestsPerSecond(_thMethods, method) ?? _maxRequestsPerSecond;
                    bucket = new MethodBucket(maxRequestsPerSecond);
                    _methodBuckets.Add(method, bucket);
                }

                return bucket.CanRequest(requestsCount);
            }
        }

        public bool CanRequestQuoteHistory(bool isPairBarRequest)
        {
            // A pair bar request costs two units of the QuoteHistory allowance.
            return CanRequest(ClientThrottlingMethod.QuoteHistory, isPairBarRequest ? 2 : 1);
        }

        public bool CanRequestQuoteHistoryCache(bool isPairBarRequest)
        {
            return CanRequest(ClientThrottlingMethod.QuoteHistoryCache, isPairBarRequest ? 2 : 1);
        }

        private static int? GetRequestsPerSecond(IReadOnlyDictionary<ClientThrottlingMethod, ClientThrottlingMethodInfo> thMethods, ClientThrottlingMethod method)
        {
            if (thMethods == null)
                return null;
            return thMethods.TryGetValue(method, out var info) ? info?.RequestsPerSecond : null;
        }
    }

    internal class MethodBucket
    {
        private int _maxRequestsPerSecond;
        private int _availableRequestsPerSecond;
        private DateTime _firstRequestTime;

        public MethodBucket(int maxRequestsPerSecond)
        {
            // The bucket starts with its full allowance, and its window starts at creation, not at
            // the first request.
            _maxRequestsPerSecond = _availableRequestsPerSecond = maxRequestsPerSecond;
            _firstRequestTime = DateTime.Now;
        }

        /// <summary>
        /// Keeps the number of requests already used in the current window and applies it to the
        /// new limit. Example: a limit of 10 with 4 left (6 used), updated to 20, leaves 14.
        /// Updated to 3 instead, it leaves -3, which refuses every request until the window resets.
        /// </summary>
        public void Update(int maxRequestsPerSecond)
        {
            // Suppose the update doesn't happen very often, so calculate available requests approximatly.

            _availableRequestsPerSecond = maxRequestsPerSecond - (_maxRequestsPerSecond - _availableRequestsPerSecond);
            _maxRequestsPerSecond = maxRequestsPerSecond;
        }

        /// <summary>
        /// Windows are fixed, not sliding. Once more than a second has passed since the window
        /// began, the full allowance is restored and a new window starts at this call.
        /// </summary>
        public bool CanRequest(int requestsCount)
        {
            var dateTimeNow = DateTime.Now;

            // Check if time interval for current counters is over.
            if ((dateTimeNow - _firstRequestTime).TotalSeconds > 1)
                ResetCounters(dateTimeNow);

            return DecreaseCounters(requestsCount);
        }

        private void ResetCounters(DateTime dateTimeNow)
        {
            _availableRequestsPerSecond = _maxRequestsPerSecond;
            _firstRequestTime = dateTimeNow;
        }

        private bool DecreaseCounters(int requestsCount)
        {
            // A refused request still lowers the counter. For example, a limit of 5 with 1 left
            // and a request of 2 leaves -1, so even single requests then fail until the next
            // reset.
            _availableRequestsPerSecond -= requestsCount;
            return _availableRequestsPerSecond >= 0;
        }
    }
}
