/*
 * Keeps the date range already loaded. Through the obsolete DefineHistoryRequest it decides
 * whether a newly asked range needs a request, fills request with the part to fetch, and widens
 * From/To to match. A return of false means no request is needed.
 */
using System;
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.Common
{
    public class LoadedHistoryRange
    {
        public DateTime? From { get; set; }
        public DateTime? To { get; set; }

        [Obsolete]
        public bool DefineHistoryRequest(DateTime? from, DateTime? to, bool isSkipCancel, ref TradeTransactionRequest request)
        {
            if (request == null)
                request = new TradeTransactionRequest();
            request.IsSkipCancel = isSkipCancel;

            if (From == from && To == to)
                return false;

            if (From == null && To == null)
                return false;

            if (From == null || To == null || from == null || to == null)
            {
                request.From = from = From = null;
                request.To = to = To = null;

                return true;
            }

            if (From <= from && to <= To)
                return false;

            // When the new start falls inside the stored range, only the tail is requested. For
            // example, stored 1–10 and asked 5–15 gives a request of 10–15 and a stored range of
            // 1–15.
            if (From <= from && from <= To)
            {
                request.From = To;
                request.To = to = To = to;
                return true;
            }

            if (From <= to && to <= To)
            {
                request.To = From;
                request.From = from = From = from;
                return true;
            }

            // Disjoint or enclosing ranges request the whole asked range and replace the stored
            // one.
            request.From = from = From = from;
            request.To = to = To = to;

            return true;
        }
    }
}
