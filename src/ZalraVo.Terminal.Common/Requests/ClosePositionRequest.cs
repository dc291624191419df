/*
 * Request to close a position, optionally for a partial Volume, with a log line built from the
 * order's details.
 */
using System.Text;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Terminal.Common.Requests
{
    public class ClosePositionRequest : Request
    {
        public Order Order { get; set; }
        public decimal? Volume { get; set; }

        public ClosePositionRequest()
            : base("Request to Close Position")
        {
        }

        public override string ToString()
        {
            var logMessage = new StringBuilder();
            // A null Volume prints as empty text, and a null Symbol leaves both symbol slots
            // empty. The price slot comes from the GetPriceFormatString extension on the order.
            logMessage.AppendFormat(
                "{0} {1} {2} of #{3} {4} {5} {6} at {7}, Result={8}", 
                RequestName, Volume, Order.Symbol?.DisplayName, Order.OrderId, Order.Side, Order.Amount, Order.Symbol?.DisplayName, Order.GetPriceFormatString(), Result);
            if (!string.IsNullOrEmpty(Message))
                logMessage.AppendFormat(", Message={0}", Message);
            return logMessage.ToString();
        }
    }
}
