/*
 * Describes a new order to place and prints it for logs. Besides the order's own values, it
 * carries OCO links, contingent trigger settings and a client order id. Two helpers derive a
 * closing order from the take-profit or stop-loss price. Each returns a fresh request on the
 * opposite side with the same volume and symbol, or null when that price is missing or not
 * positive.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Requests
{
    public class NewOrderRequest : Request
    {
        /// <summary>
        /// The helpers below fill this with a new GUID string, while the default constructor leaves
        /// it null.
        /// </summary>
        public string CliendOrderId { get; set; }
        public Symbol Symbol { get; set; }
        public OrderSide Side { get; set; }
        public OrderType Type { get; set; }
        public OrderType InitialType { get; set; }
        public decimal Volume { get; set; }
        public decimal? MaxVisibleVolume { get; set; }
        public decimal? StopLoss { get; set; }
        public decimal? TakeProfit { get; set; }
        public string Comment { get; set; }
        public string Tag { get; set; }
        public int? Magic { get; set; }
        public decimal? Price { get; set; }
        public decimal? StopPrice { get; set; }
        public DateTime? Expiration { get; set; }
        public bool ImmediateOrCancel { get; set; }
        public decimal? Slippage { get; set; }
        public bool? IsDefaultSlippage { get; set; }
        public bool OneCancelsTheOtherFlag { get; set; }
        public bool OcoEqualVolume { get; set; }
        public long? RelatedOrderId { get; set; }
        public RequestPartOfEnum PartOf { get; set; }
        /// <summary>
        /// ToString never prints IsPlaced, IsDefaultSlippage, PartOf, ImmediateOrCancel or
        /// InitialType.
        /// </summary>
        public bool? IsPlaced { get; set; }
        public ContingentOrderTriggerType? TriggerType { get; set; }
        public DateTime? TriggerTime { get; set; }
        public long? OrderIdTriggeredBy { get; set; }

        /// <summary>
        /// The base sets a new RequestId and a Result of Success.
        /// </summary>
        public NewOrderRequest() : base("Request New Order")
        {
        }

        /// <summary>
        /// Comment and CliendOrderId are always printed, showing empty when null. Tag prints only
        /// when non-empty, other nullables only when set, and the OCO booleans only when true.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(base.ToString());
            // The parenthesis comes after a comma here, so the text reads "Request New Order,
            // Result=Success, (Symbol=...".
            sb.AppendFormat(", (Symbol={0}", Symbol);
            sb.AppendFormat(", Side={0}", Side);
            sb.AppendFormat(", Type={0}", Type);
            sb.AppendFormat(", Amount={0}", Volume);
            if (this.MaxVisibleVolume.HasValue)
                sb.AppendFormat(", MaxVisibleVolume={0}", MaxVisibleVolume.Value);
            if (this.StopLoss.HasValue)
                sb.AppendFormat(", StopLoss={0}", StopLoss.Value);
            if (this.TakeProfit.HasValue)
                sb.AppendFormat(", TakeProfit={0}", TakeProfit.Value);
            if (this.Price.HasValue)
                sb.AppendFormat(", Price={0}", Price.Value);
            if (this.StopPrice.HasValue)
                sb.AppendFormat(", StopPrice={0}", StopPrice.Value);
            if (this.Expiration.HasValue)
                sb.AppendFormat(", Expiration={0}", Expiration.Value);
            sb.AppendFormat(", Comment={0}", Comment);
            if (!string.IsNullOrEmpty(Tag))
                sb.AppendFormat(", Tag={0}", Tag);
            if (this.Magic.HasValue)
                sb.AppendFormat(", Magic={0}", Magic.Value);
            sb.AppendFormat(", CliendOrderId={0}", CliendOrderId);
            if (Slippage.HasValue)
                sb.AppendFormat(", Slippage={0}", Slippage);
            if (OneCancelsTheOtherFlag)
                sb.AppendFormat(", OCO Flag={0}", OneCancelsTheOtherFlag);
            if (OcoEqualVolume)
                sb.AppendFormat(", OCO Equal Volume={0}", OcoEqualVolume);
            if (RelatedOrderId.HasValue)
                sb.AppendFormat(", Related OCO Order Id={0}", RelatedOrderId);
            if (TriggerType.HasValue)
                sb.AppendFormat(", Trigger Type={0}", TriggerType);
            if (TriggerTime.HasValue)
                sb.AppendFormat(", Trigger Time={0}", TriggerTime);
            if (OrderIdTriggeredBy.HasValue)
                sb.AppendFormat(", Order Id Triggered By={0}", OrderIdTriggeredBy);
            sb.Append(")");
            return sb.ToString();
        }

        /// <summary>
        /// Creates a new limit order request.
        /// </summary>
        public NewOrderRequest CreateLimitOrderRequestByTakeProfit()
        {
            // A null, zero or negative TakeProfit yields null, so callers must check the result.
            if (TakeProfit == null || TakeProfit <= 0)
                return null;

            // Sell becomes Buy, and any other side becomes Sell. For example, a Buy of 2 with
            // TakeProfit 1.25 yields a Sell limit of 2 at 1.25.
            OrderSide limitOrderSide = Side == OrderSide.Sell ? OrderSide.Buy : OrderSide.Sell;

            // Only volume, symbol and the take-profit price carry over. Stop loss, expiration, OCO
            // links and trigger settings are not copied, and each call gets its own new
            // CliendOrderId and RequestId.
            return new NewOrderRequest
            {
                Type = OrderType.Limit,
                InitialType = OrderType.Limit,
                Volume = this.Volume,
                Symbol = this.Symbol,
                Side = limitOrderSide,
                Price = this.TakeProfit,
                StopPrice = null,
                Comment = string.Empty,
                CliendOrderId = Guid.NewGuid().ToString(),
                OneCancelsTheOtherFlag = false,
            };
        }

        /// <summary>
        /// Creates a new stop order request.
        /// </summary>
        public NewOrderRequest CreateStopOrderRequestByStopLoss()
        {
            // A null, zero or negative StopLoss yields null, mirroring the limit helper.
            if (StopLoss == null || StopLoss <= 0)
                return null;

            // For example, a Sell of 1 with StopLoss 110 yields a Buy stop of 1 with StopPrice 110
            // and no Price.
            OrderSide limitOrderSide = Side == OrderSide.Sell ? OrderSide.Buy : OrderSide.Sell;

            return new NewOrderRequest
            {
                Type = OrderType.Stop,
                InitialType = OrderType.Stop,
                Volume = this.Volume,
                Symbol = this.Symbol,
                Side = limitOrderSide,
                Price = null,
                StopPrice = this.StopLoss,
                Comment = string.Empty,
                CliendOrderId = Guid.NewGuid().ToString(),
                OneCancelsTheOtherFlag = false,
            };
        }
    }
}
