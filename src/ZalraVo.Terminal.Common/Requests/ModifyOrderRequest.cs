/*
 * Describes a change to an existing order. The Initial members hold the order's current values,
 * and the nullable New members hold requested values. One constructor copies the current values
 * from an Order, while the other leaves everything at defaults for the caller to set. ToString
 * writes the fixed header fields, then only the New values that have been set, then TriggerTime.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Requests
{
    public class ModifyOrderRequest : Request
    {
        /// <summary>
        /// This is nullable because the empty constructor leaves it unset; the Order constructor
        /// copies it.
        /// </summary>
        public long? OrderId { get; set; }
        public Symbol Symbol { get; set; }
        public OrderType Type { get; set; }
        public OrderType InitialType { get; set; }
        public OrderSide Side { get; set; }
        public decimal InitialVolume { get; set; }
        public double? InitialMaxVisibleVolume { get; set; }
        public decimal? InitialPrice { get; set; }
        public decimal? InitialStopPrice { get; set; }
        public decimal? InitialSL { get; set; }
        public decimal? InitialTP { get; set; }
        public DateTime? InitialExpiration { get; set; }
        public string InitialComment { get; set; }
        public decimal? InitialSlippage { get; set; }
        public bool InitialOneCancelsTheOtherFlag { get; set; }
        public long? InitialRelatedOrderId { get; set; }
        /// <summary>
        /// NewVolume and VolumeChange are separate members. ToString prints each one only when it
        /// has a value, and nothing here relates one to the other.
        /// </summary>
        public decimal? NewVolume { get; set; }
        public decimal? VolumeChange { get; set; }
        public decimal? NewMaxVisibleVolume { get; set; }
        public decimal? NewPrice { get; set; }
        public decimal? NewStopPrice { get; set; }
        public decimal? NewSL { get; set; }
        public decimal? NewTP { get; set; }
        public DateTime? NewExpiration { get; set; }
        public string NewComment { get; set; }
        /// <summary>
        /// ToString never prints IOCOverride, TimeInForce, TriggerType or OrderIdTriggeredBy, and
        /// it prints none of the Initial values except InitialVolume.
        /// </summary>
        public bool? IOCOverride { get; set; }
        public PendingOrderTimeInForce? TimeInForce { get; set; }
        public decimal? NewSlippage { get; set; }
        public bool? NewOneCancelsTheOtherFlag { get; set; }
        public long? NewRelatedOrderId { get; set; }
        public ContingentOrderTriggerType? TriggerType { get; set; }
        public DateTime? TriggerTime { get; set; }
        public long? OrderIdTriggeredBy { get; set; }

        /// <summary>
        /// Both constructors pass the same name to the base, which sets Result to Success and
        /// assigns a new RequestId.
        /// </summary>
        public ModifyOrderRequest() : base("Request to Modify Order")
        {
        }

        /// <summary>
        /// Copies the order's current values into the Initial members, plus OrderId, Symbol, Side,
        /// Type, TriggerTime and OrderIdTriggeredBy. Every New member and TriggerType stay null.
        /// initialOrder is read directly, so it must not be null.
        /// </summary>
        public ModifyOrderRequest(Order initialOrder) : base("Request to Modify Order")
        {
            this.OrderId = initialOrder.OrderId;
            this.Symbol = initialOrder.Symbol;
            this.Side = initialOrder.Side;
            this.Type = initialOrder.Type;
            this.InitialType = initialOrder.InitialType;
            this.InitialVolume = initialOrder.InitialAmount;
            this.InitialPrice = initialOrder.Price;
            this.InitialStopPrice = initialOrder.StopPrice;
            this.InitialExpiration = initialOrder.Expired;
            this.InitialTP = initialOrder.TakeProfit;
            this.InitialSL = initialOrder.StopLoss;
            this.InitialMaxVisibleVolume = initialOrder.MaxVisibleVolume;
            this.InitialComment = initialOrder.Comment;
            this.InitialSlippage = initialOrder.Slippage;
            this.InitialOneCancelsTheOtherFlag = initialOrder.OneCancelsTheOtherFlag;
            this.InitialRelatedOrderId = initialOrder.RelatedOrderId;
            this.TriggerTime = initialOrder.TriggerTime;
            this.OrderIdTriggeredBy = initialOrder.OrderIdTriggeredBy;
        }

        /// <summary>
        /// For example, with only NewPrice 1.2 and NewSL 1.1 set, the text ends with ",
        /// NewPrice=1.2, NewSL=1.1)" after the header fields.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(base.ToString());
            // OrderId is logged as is, so a request without an id, such as one built with the
            // empty constructor, shows it empty.
            sb.AppendFormat(" (OrderId={0}", this.OrderId);
            sb.AppendFormat(", Symbol={0}", this.Symbol);
            sb.AppendFormat(", Type={0}", this.Type);
            sb.AppendFormat(", Side={0}", this.Side);
            sb.AppendFormat(", InitialVolume={0}", InitialVolume);
            // Each optional value is appended only when set, in a fixed order. A null NewComment
            // is skipped, but an empty one is printed.
            if (this.NewVolume.HasValue)
                sb.AppendFormat(", NewAmount={0}", NewVolume.Value);
            if (this.VolumeChange.HasValue)
                sb.AppendFormat(", VolumeChange={0}", VolumeChange.Value);
            if (this.NewMaxVisibleVolume.HasValue)
                sb.AppendFormat(", NewMaxVisibleVolume={0}", NewMaxVisibleVolume.Value);
            if (this.NewPrice.HasValue)
                sb.AppendFormat(", NewPrice={0}", NewPrice.Value);
            if (this.NewStopPrice.HasValue)
                sb.AppendFormat(", NewStopPrice={0}", NewStopPrice.Value);
            if (this.NewSL.HasValue)
                sb.AppendFormat(", NewSL={0}", NewSL.Value);
            if (this.NewTP.HasValue)
                sb.AppendFormat(", NewTP={0}", NewTP.Value);
            if (this.NewExpiration.HasValue)
                sb.AppendFormat(", NewExpiration={0}", NewExpiration.Value);
            if (this.NewComment != null)
                sb.AppendFormat(", NewComment={0}", NewComment);
            // These nullables are formatted without .Value; once set, they print the same as their
            // Value.
            if (this.NewSlippage.HasValue)
                sb.AppendFormat(", NewSlippage={0}", NewSlippage);
            if (this.NewOneCancelsTheOtherFlag.HasValue)
                sb.AppendFormat(", OCO Flag={0}", NewOneCancelsTheOtherFlag);
            if (this.NewRelatedOrderId.HasValue)
                sb.AppendFormat(", Related OCO Order Id={0}", NewRelatedOrderId);
            // TriggerTime prints whether it was copied from the order or changed.
            if (this.TriggerTime.HasValue)
                sb.AppendFormat(", Trigger Time = {0}", TriggerTime.Value);
            sb.Append(")");
            return sb.ToString();
        }
    }
}
