/*
 * Request types for fetching quote or bar history, parametrised by a query object that marks where
 * the history starts and where it stops. A HistoryQuery holds the From time; QueryByTime closes
 * the range with a To time and QueryByNumber with a count. HistoryRequest<T> adds the symbol and
 * the query, and its two subclasses add price and depth or bar settings. A separate type asks for
 * bars over several symbols. Each ToString builds on the one above it, so the log text grows field
 * by field.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Requests
{
    public abstract class HistoryQuery
    {
        public DateTime From { get; set; }

        public override string ToString()
        {
            return string.Format("From={0}", From);
        }
    }

    /// <summary>
    /// Range given by two times; the log text holds both bounds.
    /// </summary>
    public class QueryByTime : HistoryQuery
    {
        public DateTime To { get; set; }

        public override string ToString()
        {
            return string.Format("From={0}, To={1}", From, To);
        }
    }

    /// <summary>
    /// Range given by a start time and a number of entries.
    /// </summary>
    public class QueryByNumber : HistoryQuery
    {
        public int Number { get; set; }

        public override string ToString()
        {
            return string.Format("From={0}, Number={1}", From, Number);
        }
    }

    public class HistoryRequest<T> : Request where T : HistoryQuery
    {
        public string Symbol { get; set; }
        public T Query { get; set; }
        /// <summary>
        /// BufferSize is not part of the logged text.
        /// </summary>
        public int BufferSize { get; set; }

        public HistoryRequest(string requestName)
            : base(requestName)
        {
        }

        public override string ToString()
        {
            var sb = new StringBuilder(base.ToString());
            sb.AppendFormat(", Symbol={0}", Symbol);
            // Formats the query through its own ToString, so a QueryByTime adds ", From=…, To=…"
            // and a null Query adds only ", ".
            sb.AppendFormat(", {0}", Query);
            return sb.ToString();
        }
    }

    public class QuotesHistoryRequest<T> : HistoryRequest<T> where T : HistoryQuery
    {
        public PriceType PriceType { get; set; }
        public int Depth { get; set; }

         public QuotesHistoryRequest(): base("Request the History of Quotes")
        {
        }

        public override string ToString()
        {
            var sb = new StringBuilder(base.ToString());
            sb.AppendFormat(", PriceType={0}", PriceType);
            sb.AppendFormat(", Depth={0}", Depth);
            return sb.ToString();
        }
    }
    public class BarsHistoryRequest<T> : HistoryRequest<T> where T : HistoryQuery
    {
        public PriceType PriceType { get; set; }
        public BarPeriod BarPeriod { get; set; }

        public BarsHistoryRequest()
            : base("Request the History of Bars")
        {
        }

        public override string ToString()
        {
            var sb = new StringBuilder(base.ToString());
            sb.AppendFormat(", PriceType={0}", PriceType);
            sb.AppendFormat(", BarPeriod={0}", BarPeriod);
            return sb.ToString();
        }
    }

    /// <summary>
    /// Not a HistoryRequest&lt;T&gt;: it carries a collection of symbols instead of one, and it has
    /// no BufferSize.
    /// </summary>
    public class BarsHistoryRequestBySymbols<T> : Request where T : HistoryQuery
    {
        public IEnumerable<string> Symbols { get; set; }
        public T Query { get; set; }
        public PriceType PriceType { get; set; }
        public BarPeriod BarPeriod { get; set; }

        public BarsHistoryRequestBySymbols()
            : base("Request the History of Bars by several symbols")
        {
        }

        public override string ToString()
        {
            var sb = new StringBuilder(base.ToString());
            // Symbols are joined with commas, so {"A","B"} logs as "Symbol=A,B"; Symbols must be
            // set before logging.
            sb.AppendFormat(", Symbol={0}", string.Join(",", Symbols));
            sb.AppendFormat(", {0}", Query);
            sb.AppendFormat(", PriceType={0}", PriceType);
            sb.AppendFormat(", BarPeriod={0}", BarPeriod);
            return sb.ToString();
        }
    }
}
