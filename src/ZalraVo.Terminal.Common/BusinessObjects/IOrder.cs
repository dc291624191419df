using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Read view of an order, pending order or position; the OTO trigger members are the only
    /// settable ones.
    /// </summary>
    public interface IOrder
    {
        #region Properties

        /// <summary>
        /// Unique order id.
        /// </summary>
        long OrderId { get; }
        /// <summary>
        /// For retail accounts it is the same as order id.
        /// </summary>
        string ClientOrderId { get; }

        /// <summary>
        /// Null when the order has no parent order.
        /// </summary>
        long? ParentOrderId { get; }

        /// <summary>
        /// Gets the symbol.
        /// </summary>
        Symbol Symbol { get; }
        /// <summary>
        /// Indicates that symbol is unavailable on the server
        /// </summary>
        bool IsUnknownSymbol { get; }

        /// <summary>
        /// Gets the price.
        /// </summary>
        decimal? Price { get; }
        /// <summary>
        /// Gets the stop price.
        /// </summary>
        decimal? StopPrice { get; }

        /// <summary>
        /// The side of order.
        /// </summary>
        OrderSide Side { get; }
        /// <summary>
        /// Type of order stack.
        /// </summary>
        OrderType Type { get; }

        /// <summary>
        /// Type of order, which was initially placed on the market.
        /// </summary>
        OrderType InitialType { get; }
        /// <summary>
        /// Status of order stack.
        /// </summary>
        OrderStatus Status { get; }
        /// <summary>
        /// Amount of volume in units.
        /// </summary>
        decimal Amount { get; }

        /// <summary>
        /// Amount still open; together with InitialAmount it tracks partial fills.
        /// </summary>
        decimal RemainingAmount { get; }

        /// <summary>
        /// Volume at placement, kept unchanged after partial fills.
        /// </summary>
        decimal InitialAmount { get; }

        /// <summary>
        /// Null until a trade or fill is reported for the order.
        /// </summary>
        decimal? TradeAmount { get; }

        /// <summary>
        /// Null until a trade or fill is reported for the order.
        /// </summary>
        decimal? TradePrice { get; }

        /// <summary>
        /// Date and time in UTC when order was created.
        /// </summary>
        DateTime Created { get; }
        /// <summary>
        /// Date and time in UTC when order was modified last time.
        /// </summary>
        DateTime? Modified { get; }
        /// <summary>
        /// Date and time in UTC when order was filled.
        /// </summary>
        DateTime? Filled { get; }

        /// <summary>
        /// Gets the stop loss.
        /// </summary>
        decimal? StopLoss { get; }
        /// <summary>
        /// Gets the take profit.
        /// </summary>
        decimal? TakeProfit { get; }
        /// <summary>
        /// Profit or lost (if negative) amount on the order.
        /// </summary>
        decimal? Profit { get; }
        /// <summary>
        /// Initial margin amount on the order.
        /// </summary>
        decimal? Margin { get; }
        /// <summary>
        /// Average price at which this order is executed. 
        /// </summary>
        decimal AveragePrice { get; }
        /// <summary>
        /// Gets current comment.
        /// </summary>
        string Comment { get; }
        /// <summary>
        ///  Gets user defined tag.
        /// </summary>
        string Tag { get; }
        /// <summary>
        /// Client order identifier(in retail accounts) or strategy identifier(in professional accounts).
        /// </summary>
        int Magic { get; }
        /// <summary>
        /// Gets the commission.
        /// </summary>
        decimal? Commission { get; }
        /// <summary>
        /// Commission amount in terms of agent currency.
        /// </summary>
        decimal? AgentCommision { get; }
        /// <summary>
        /// Accumulated swap amount on the order.
        /// </summary>
        decimal? Swap { get; }
        /// <summary>
        /// Limit or Stop order expiration time.
        /// </summary>
        DateTime? Expired { get; }
        /// <summary>
        /// Indicates that instance is a pending order (like limit, stop or OCO).
        /// </summary>
        bool IsPending { get; }
        /// <summary>
        /// Indicates that instance is a trade or position.
        /// </summary>
        bool IsPosition { get; }

        //Advanced order types info
        /// <summary>
        /// Indicates that reduced commission is charged upon position close.
        /// </summary>
        bool IsReducedCloseCommission { get; }
        /// <summary>
        /// Indicates that reduced commission is charged upon position open.
        /// </summary>
        bool IsReducedOpenCommission { get; }
        /// <summary>
        /// Gets the maximum visible volume of iceberg limit order.
        /// </summary>
        double? MaxVisibleVolume { get; }
        /// <summary>
        /// Advanced execution flags; Slippage, Rebate and RebateCurrency may be null or empty when
        /// they do not apply.
        /// </summary>
        bool ImmediateOrCancel { get; }
        bool MarketWithSlippage { get; }
        decimal? Slippage { get; }
        decimal? Rebate { get; }
        string RebateCurrency { get; }

        //One Cancels The Other order is available in professional accounts
        /// <summary>
        /// Type of order stack is OCO.
        /// </summary>
        bool IsOco { get; }
        /// <summary>
        /// Raw OCO flag as reported, kept apart from IsOco, which describes the order stack type.
        /// </summary>
        bool OneCancelsTheOtherFlag { get; }

        /// <summary>
        /// Id of the linked order, for example the other leg of an OCO pair; null when there is
        /// none.
        /// </summary>
        long? RelatedOrderId { get; }

        /// <summary>
        /// Null when the order does not belong to a ladder.
        /// </summary>
        int? LadderId { get; }

        /// <summary>
        /// Marks the order as contingent; the OTO trigger members below describe how it fires.
        /// </summary>
        bool ContingentOrderFlag { get; set; }

        // Needed for if-touch orders type "one triggers the other"
        ContingentOrderTriggerType? TriggerType { get; set; }

        // // Needed for if-touch orders type "one triggers the other"
        long? OrderIdTriggeredBy { get; set; }

        // // Needed for if-touch orders type "one triggers the other"
        bool IsFirstOrderInOta { get; set; }

        // Needed for if-touch orders type "one triggers the other"
        DateTime? TriggerTime { get; set; }

        #endregion
    }
}
