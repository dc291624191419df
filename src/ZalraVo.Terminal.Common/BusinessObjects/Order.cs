using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// An order, pending order or position as the trade server reports it. The strategy flags
    /// (OCO, ladder, OTA, OBD) are worked out from the reported fields.
    /// </summary>
    public class Order : IOrder
    {
        public Order()
        {
        }

        /// <summary>
        /// Copies every field; the symbol is shared, not copied.
        /// </summary>
        public Order(Order other)
        {
            OrderId = other.OrderId;
            ClientOrderId = other.ClientOrderId;
            OrigClientOrderId = other.OrigClientOrderId;
            ParentOrderId = other.ParentOrderId;
            Symbol = other.Symbol;
            IsUnknownSymbol = other.IsUnknownSymbol;
            Price = other.Price;
            StopPrice = other.StopPrice;
            ReqOpenPrice = other.ReqOpenPrice;
            Side = other.Side;
            Type = other.Type;
            InitialType = other.InitialType;
            Status = other.Status;
            Amount = other.Amount;
            RemainingAmount = other.RemainingAmount;
            InitialAmount = other.InitialAmount;
            ExecutedVolume = other.ExecutedVolume;
            TradeAmount = other.TradeAmount;
            TradePrice = other.TradePrice;
            Created = other.Created;
            Modified = other.Modified;
            Filled = other.Filled;
            PositionCreated = other.PositionCreated;
            StopLoss = other.StopLoss;
            TakeProfit = other.TakeProfit;
            Profit = other.Profit;
            Margin = other.Margin;
            AveragePrice = other.AveragePrice;
            Comment = other.Comment;
            Tag = other.Tag;
            Magic = other.Magic;
            Commission = other.Commission;
            AgentCommision = other.AgentCommision;
            Swap = other.Swap;
            Expired = other.Expired;
            IsReducedCloseCommission = other.IsReducedCloseCommission;
            IsReducedOpenCommission = other.IsReducedOpenCommission;
            MaxVisibleVolume = other.MaxVisibleVolume;
            ImmediateOrCancel = other.ImmediateOrCancel;
            MarketWithSlippage = other.MarketWithSlippage;
            Slippage = other.Slippage;
            Rebate = other.Rebate;
            RebateCurrency = other.RebateCurrency;
            OneCancelsTheOtherFlag = other.OneCancelsTheOtherFlag;
            RelatedOrderId = other.RelatedOrderId;
            LadderId = other.LadderId;
            ContingentOrderFlag = other.ContingentOrderFlag;
            TriggerType = other.TriggerType;
            OrderIdTriggeredBy = other.OrderIdTriggeredBy;
            IsFirstOrderInOta = other.IsFirstOrderInOta;
            TriggerTime = other.TriggerTime;
        }

        #region Properties

        public long OrderId { get; set; }

        public string ClientOrderId { get; set; }

        /// <summary>
        /// The client order id of the request that created the order, when a later request
        /// replaced ClientOrderId.
        /// </summary>
        public string OrigClientOrderId { get; set; }

        public long? ParentOrderId { get; set; }

        public Symbol Symbol { get; set; }

        public bool IsUnknownSymbol { get; set; }

        public decimal? Price { get; set; }

        public decimal? StopPrice { get; set; }

        /// <summary>
        /// The price the order was first placed at.
        /// </summary>
        public decimal? ReqOpenPrice { get; set; }

        public OrderSide Side { get; set; }

        public OrderType Type { get; set; }

        public OrderType InitialType { get; set; }

        public OrderStatus Status { get; set; }

        public decimal Amount { get; set; }

        public decimal RemainingAmount { get; set; }

        public decimal InitialAmount { get; set; }

        public decimal ExecutedVolume { get; set; }

        public decimal? TradeAmount { get; set; }

        public decimal? TradePrice { get; set; }

        public DateTime Created { get; set; }

        public DateTime? Modified { get; set; }

        public DateTime? Filled { get; set; }

        /// <summary>
        /// When the position the order opened was created; null for orders that opened none.
        /// </summary>
        public DateTime? PositionCreated { get; set; }

        public decimal? StopLoss { get; set; }

        public decimal? TakeProfit { get; set; }

        public decimal? Profit { get; set; }

        public decimal? Margin { get; set; }

        public decimal AveragePrice { get; set; }

        public string Comment { get; set; }

        public string Tag { get; set; }

        public int Magic { get; set; }

        public decimal? Commission { get; set; }

        public decimal? AgentCommision { get; set; }

        public decimal? Swap { get; set; }

        public DateTime? Expired { get; set; }

        public bool IsPending => Type == OrderType.Limit || Type == OrderType.Stop || Type == OrderType.StopLimit;

        public bool IsPosition => Type == OrderType.Position;

        public bool IsReducedCloseCommission { get; set; }

        public bool IsReducedOpenCommission { get; set; }

        public double? MaxVisibleVolume { get; set; }

        /// <summary>
        /// A visible volume of 0 hides the order from the book; null or any other value does not.
        /// </summary>
        public bool IsHidden => MaxVisibleVolume == 0;

        public bool ImmediateOrCancel { get; set; }

        public bool MarketWithSlippage { get; set; }

        public decimal? Slippage { get; set; }

        public decimal? Rebate { get; set; }

        public string RebateCurrency { get; set; }

        /// <summary>
        /// An OCO order carries the flag and the id of the other leg.
        /// </summary>
        public bool IsOco => OneCancelsTheOtherFlag && RelatedOrderId != null;

        public bool OneCancelsTheOtherFlag { get; set; }

        public long? RelatedOrderId { get; set; }

        public int? LadderId { get; set; }

        public bool IsLadder => LadderId.HasValue;

        public bool ContingentOrderFlag { get; set; }

        public ContingentOrderTriggerType? TriggerType { get; set; }

        public long? OrderIdTriggeredBy { get; set; }

        /// <summary>
        /// Set by the trading data once the second order of the pair is known; the server does
        /// not report it.
        /// </summary>
        public bool IsFirstOrderInOta { get; set; }

        public DateTime? TriggerTime { get; set; }

        /// <summary>
        /// The second order of an OTA waits on the first one, whose id it carries.
        /// </summary>
        public bool IsSecondOrderInOta => ContingentOrderFlag && OrderIdTriggeredBy.HasValue;

        public bool IsOta => IsFirstOrderInOta || IsSecondOrderInOta;

        /// <summary>
        /// An OBD order waits for its trigger time rather than for another order.
        /// </summary>
        public bool IsObd => ContingentOrderFlag && !OrderIdTriggeredBy.HasValue && TriggerType == ContingentOrderTriggerType.OnTime;

        #endregion

        public Order Clone()
        {
            return new Order(this);
        }

        /// <summary>
        /// Compares what the server reports, so a fresh report equal to the stored order is no
        /// modification. IsFirstOrderInOta is kept by the client and left out.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            var other = obj as Order;
            if (other == null)
                return false;

            return OrderId == other.OrderId
                && ClientOrderId == other.ClientOrderId
                && OrigClientOrderId == other.OrigClientOrderId
                && ParentOrderId == other.ParentOrderId
                && Symbol?.UniqueName == other.Symbol?.UniqueName
                && IsUnknownSymbol == other.IsUnknownSymbol
                && Price == other.Price
                && StopPrice == other.StopPrice
                && ReqOpenPrice == other.ReqOpenPrice
                && Side == other.Side
                && Type == other.Type
                && InitialType == other.InitialType
                && Status == other.Status
                && Amount == other.Amount
                && RemainingAmount == other.RemainingAmount
                && InitialAmount == other.InitialAmount
                && ExecutedVolume == other.ExecutedVolume
                && TradeAmount == other.TradeAmount
                && TradePrice == other.TradePrice
                && Created == other.Created
                && Modified == other.Modified
                && Filled == other.Filled
                && PositionCreated == other.PositionCreated
                && StopLoss == other.StopLoss
                && TakeProfit == other.TakeProfit
                && Profit == other.Profit
                && Margin == other.Margin
                && AveragePrice == other.AveragePrice
                && Comment == other.Comment
                && Tag == other.Tag
                && Magic == other.Magic
                && Commission == other.Commission
                && AgentCommision == other.AgentCommision
                && Swap == other.Swap
                && Expired == other.Expired
                && IsReducedCloseCommission == other.IsReducedCloseCommission
                && IsReducedOpenCommission == other.IsReducedOpenCommission
                && MaxVisibleVolume == other.MaxVisibleVolume
                && ImmediateOrCancel == other.ImmediateOrCancel
                && MarketWithSlippage == other.MarketWithSlippage
                && Slippage == other.Slippage
                && Rebate == other.Rebate
                && RebateCurrency == other.RebateCurrency
                && OneCancelsTheOtherFlag == other.OneCancelsTheOtherFlag
                && RelatedOrderId == other.RelatedOrderId
                && LadderId == other.LadderId
                && ContingentOrderFlag == other.ContingentOrderFlag
                && TriggerType == other.TriggerType
                && OrderIdTriggeredBy == other.OrderIdTriggeredBy
                && TriggerTime == other.TriggerTime;
        }

        public override int GetHashCode()
        {
            return OrderId.GetHashCode();
        }
    }
}
