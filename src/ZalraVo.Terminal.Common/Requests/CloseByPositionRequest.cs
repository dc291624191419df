/*
 * Request to close one position against another, carrying both orders and rendering itself as a
 * single log line.
 */
using System.Text;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Requests
{
    public class CloseByPositionRequest : Request
    {
        public Order Order { get; set; }
        public Order ByOrder { get; set; }

        public CloseByPositionRequest()
            : base("Request to Close By Position")
        {
        }

        /// <summary>
        /// Builds the text itself instead of extending the base text. A missing order on either
        /// side prints as {Unknown}, e.g. "Request to Close #5 By {Unknown} Result=" followed by
        /// the result, and Message is added only when it is non-empty.
        /// </summary>
        public override string ToString()
        {
            var logMessage = new StringBuilder();
            logMessage.AppendFormat(
                "Request to Close #{0} By #{1} Result={2}", 
                Order != null ? Order.OrderId.ToString() : "{Unknown}", 
                ByOrder != null ? ByOrder.OrderId.ToString() : "{Unknown}", 
                Result);
            if (!string.IsNullOrEmpty(Message))
                logMessage.AppendFormat(", Message={0}", Message);
            return logMessage.ToString();
        }
    }
}
