/*
 * Requests pair bar history for several symbols, with one shared query and one bar period.
 */
namespace ZalraVo.Terminal.Common.Requests
{
    /// <summary>
    /// Request:
    /// (From, To] 
    /// </summary>
    public class PairBarsHistoryRequestBySymbols<T> : Request where T : HistoryQuery
    {
        public IEnumerable<string> Symbols { get; set; }
        public T Query { get; set; }
        public BarPeriod BarPeriod { get; set; }

        public PairBarsHistoryRequestBySymbols() : base("Request the History of PairBars by several symbols")
        {
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(base.ToString());
            // Symbols must be set before ToString is called, because string.Join throws on a null
            // sequence. Symbols print comma-joined without spaces, for example "A,B". A null Query
            // prints as empty.
            sb.AppendFormat(", Symbol={0}", string.Join(",", Symbols));
            sb.AppendFormat(", {0}", Query);
            sb.AppendFormat(", BarPeriod={0}", BarPeriod);
            return sb.ToString();
        }
    }
}
