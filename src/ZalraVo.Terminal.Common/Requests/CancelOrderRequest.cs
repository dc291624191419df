/*
 * Request to cancel one order. Its log text is the base Request text plus the order id, when an
 * order is attached.
 */
using System.Text;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Requests
{
    public class CancelOrderRequest : Request
    {
        /// <summary>
        /// Null whenever Order is null, and ToString then leaves out the id part.
        /// </summary>
        public long? OrderId => Order?.OrderId;
        public Order Order { get; set; }

        public CancelOrderRequest()
            : base("Request to Cancel Order")
        {
        }

        public override string ToString()
        {
            var logMessage = new StringBuilder(base.ToString());
            if (OrderId != null)
                logMessage.AppendFormat(", (OrderId={0})", OrderId.Value);
            return logMessage.ToString();
        }
    }
}
