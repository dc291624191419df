/*
 * Requests trade transactions over an optional time range in a given direction, by default forward
 * with notifications on.
 */
namespace ZalraVo.Terminal.Common.Requests
{
    public class TradeTransactionRequest : Request
    {
        public TimeDirection Direction { get; set; }
        public DateTime? From { get; set; }
        public DateTime? To { get; set; }
        public bool SubscribeToNotifications { get; set; }
        public bool IsSkipCancel { get; set; }


        public TradeTransactionRequest()
            : base("Request Trade Transactions")
        {
            // These defaults hold for every new request until a caller changes them.
            this.Direction = TimeDirection.Forward;
            this.SubscribeToNotifications = true;
        }

        public override string ToString()
        {
            // From and To print only when set, and IsSkipCancel never prints. For example, "
            // Direction=Forward SubscribeToNotifications=True" follows the base text.
            StringBuilder sb = new StringBuilder(base.ToString());
            sb.AppendFormat(" Direction={0}", Direction);
            if (From.HasValue)
                sb.AppendFormat(" From={0}", From);
            if (To.HasValue)
                sb.AppendFormat(" To={0}", To);
            sb.AppendFormat(" SubscribeToNotifications={0}", SubscribeToNotifications);
            return sb.ToString();
        }
    }
}
