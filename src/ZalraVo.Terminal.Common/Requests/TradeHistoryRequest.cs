/*
 * Requests the trade history. Streaming and DateFilter are marked Obsolete and left out of
 * ToString, which prints only the base request text.
 */
namespace ZalraVo.Terminal.Common.Requests
{
    public class TradeHistoryRequest : Request
    {
        [Obsolete("The parameter would use only in the VersaFIX implementation")]
        public StreamingInfo Streaming { get; set; }

        [Obsolete("The parameter would use only in the VersaFIX implementation")]
        public DateTime? DateFilter { get; set; }

        public TradeHistoryRequest() : base("Request Trade History")
        {
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
