/*
 * Requests pair bar history for one bar period, adding the period to what HistoryRequest carries
 * and prints.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Requests
{
    /// <summary>
    /// Request:
    /// (From, To] 
    /// </summary>
    public class PairBarsHistoryRequest<T> : HistoryRequest<T> where T : HistoryQuery
    {
        public BarPeriod BarPeriod { get; set; }

        public PairBarsHistoryRequest() : base("Request the History of PairBars")
        {
        }

        public override string ToString()
        {
            // Starts from the base text and appends ", BarPeriod=" followed by the period.
            StringBuilder sb = new StringBuilder(base.ToString());
            sb.AppendFormat(", BarPeriod={0}", BarPeriod);
            return sb.ToString();
        }
    }
}
