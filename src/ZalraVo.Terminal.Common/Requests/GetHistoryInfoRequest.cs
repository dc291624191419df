/*
 * Requests for summary information about the stored history of one symbol. An abstract base keeps
 * the symbol, and two subclasses add either quote-level or bar settings. Each ToString extends its
 * parent's text, so a log line reads: base text, then Symbol, then the subclass fields.
 */
using System.Text;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Requests
{
    public abstract class HistoryInfoRequest : Request
    {
        public string Symbol { get; set; }

        public HistoryInfoRequest(string requestName)
            : base(requestName)
        {
        }

        /// <summary>
        /// Appends the symbol after the base Request text; a null Symbol prints as "Symbol=".
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder(base.ToString());
            sb.AppendFormat(", Symbol={0}", Symbol);
            return sb.ToString();
        }
    }

    public class QuotesHistoryInfoRequest : HistoryInfoRequest
    {
        public bool Level2 { get; set; }

        public QuotesHistoryInfoRequest()
            : base("Request Quotes History Info")
        {
        }

        /// <summary>
        /// Gives, for example, "…, Symbol=X, Level2=True".
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder(base.ToString());
            sb.AppendFormat(", Level2={0}", Level2);
            return sb.ToString();
        }
    }

    public class BarsHistoryInfoRequest : HistoryInfoRequest
    {
        public PriceType PriceType { get; set; }
        public BarPeriod BarPeriod { get; set; }

        public BarsHistoryInfoRequest()
            : base("Request Bars History Info")
        {
        }

        /// <summary>
        /// PriceType and BarPeriod follow Symbol, in that order.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder(base.ToString());
            sb.AppendFormat(", PriceType={0}", PriceType);
            sb.AppendFormat(", BarPeriod={0}", BarPeriod);
            return sb.ToString();
        }
    }
}
