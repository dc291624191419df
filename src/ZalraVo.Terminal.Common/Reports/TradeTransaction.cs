/*
 * Holds one trade-report transaction as a flat set of settable properties covering order,
 * position, fill, commission, asset movement and currency conversion values, with no logic of its
 * own apart from ToString. ToString writes a single line of comma-separated Name=value pairs for a
 * fixed subset of those properties, in its own order, using the current culture's formatting.
 */
using System;
using System.Text;
using ZalraVo.Terminal.Common.BusinessObjects;


namespace ZalraVo.Terminal.Common.Reports
{
    /// <summary>
    /// Every property is a plain auto-property with no validation, so nullable ones stay null and
    /// the rest keep default values unless a caller sets them.
    /// </summary>
    public class TradeTransaction
    {
        /// <summary>
        /// Id and TradeTransactionId are not written by ToString, which starts from OrderId.
        /// </summary>
        public long Id { get; set; }
        public string TradeTransactionId { get; set; }
        public TradeTransactionType Type { get; set; }
        public TradeTransactionReason Reason { get; set; }
        public double AccountBalance { get; set; }
        public double TransactionAmount { get; set; }
        public string TransactionCurrency { get; set; }
        /// <summary>
        /// The currency description, precision and format are not written by ToString, which prints
        /// TransactionAmount with default double formatting.
        /// </summary>
        public string TransactionCurrencyDescription { get; set; }
        public int TransactionCurrencyPrecision { get; set; }
        public string TransactionCurrencyFormat { get; set; }
        public string OrderId { get; set; }
        public string ClientId { get; set; }
        public double Amount { get; set; }
        public double LeavesAmount { get; set; }
        public double Price { get; set; }
        public double StopPrice { get; set; }
        public OrderType OrderType { get; set; }
        /// <summary>
        /// InitialOrderType is not written by ToString; only OrderType is.
        /// </summary>
        public OrderType InitialOrderType { get; set; }
        public OrderSide OrderSide { get; set; }
        public string SymbolName { get; set; }
        /// <summary>
        /// ToString prints only SymbolName, and nothing in this class keeps Symbol and SymbolName
        /// consistent.
        /// </summary>
        public Symbol Symbol { get; set; }
        public string MarginCurrency { get; set; }
        public string ProfitCurrency { get; set; }
        public DateTime OrderCreated { get; set; }
        public DateTime OrderModified { get; set; }
        /// <summary>
        /// Expiration is the only property that ToString checks for a value before printing.
        /// </summary>
        public DateTime? Expiration { get; set; }
        public string PositionId { get; set; }
        /// <summary>
        /// PositionById, PosRemainingPrice and PosRemainingSide are not written by ToString.
        /// </summary>
        public string PositionById { get; set; }
        public DateTime PositionOpened { get; set; }
        public double PositionOpenPrice { get; set; }
        public double PositionAmount { get; set; }
        public double PositionLastAmount { get; set; }
        public double PositionLeavesAmount { get; set; }
        public double? PosRemainingPrice { get; set; }
        public OrderSide PosRemainingSide { get; set; }
        public double PositionClosePrice { get; set; }
        public DateTime PositionClosed { get; set; }
        public DateTime PositionModified { get; set; }
        public DateTime FillTime { get; set; }
        /// <summary>
        /// OrderFillPrice and OrderLastFillAmount are printed even when null, which leaves an empty
        /// value after the equals sign.
        /// </summary>
        public double? OrderFillPrice { get; set; }
        public double? OrderLastFillAmount { get; set; }
        public double StopLoss { get; set; }
        public double TakeProfit { get; set; }
        public double Commission { get; set; }
        public string CommissionCurrency { get; set; }
        /// <summary>
        /// Commission precision and format are not written by ToString, and neither is
        /// TokenCommissionConversionRate.
        /// </summary>
        public int CommissionCurrencyPrecision { get; set; }
        public string CommissionCurrencyFormat { get; set; }
        public string TokenCommissionCurrency { get; set; }
        public double? TokenCommissionCurrencyDiscount { get; set; }
        public double? TokenCommissionConversionRate { get; set; }
        /// <summary>
        /// Swap is not written by ToString, although Commission, Rebate and Tax are.
        /// </summary>
        public double Swap { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// Tag is not written by ToString. ActionId is, but it comes after PositionLeavesAmount
        /// rather than in declaration order.
        /// </summary>
        public string Tag { get; set; }
        public int ActionId { get; set; }
        /// <summary>
        /// From here down, ToString writes only Slippage, SplitRatio, DividendGrossRate, Tax,
        /// Rebate, RebateCurrency and the two reduced-commission flags.
        /// </summary>
        public double? ReqOpenQuantity { get; set; }
        public double? ReqOpenPrice { get; set; }
        public double? ReqCloseQuantity { get; set; }
        public double? ReqClosePrice { get; set; }
        public bool IsSupportAssetMovement { get; set; }
        public double? DstAssetMovement { get; set; }
        public string DstAssetCurrency { get; set; }
        public double? DstAssetAmount { get; set; }
        public string SrcAssetCurrency { get; set; }
        public double? SrcAssetMovement { get; set; }
        public double? SrcAssetAmount { get; set; }
        public bool ImmediateOrCancel { get; set; }
        public bool MarketWithSlippage { get; set; }
        public double? MaxVisibleQuantity { get; set; }
        public bool IsReducedCloseCommission { get; set; }
        public bool IsReducedOpenCommission { get; set; }
        public double? Slippage { get; set; }
        public double? SplitRatio { get; set; }
        public double? DividendGrossRate { get; set; }
        public double Tax { get; set; }
        public double Rebate { get; set; }
        public string RebateCurrency { get; set; }
        public long? RelatedOrderId { get; set; }
        public double? MarginCurrencyToBalanceConversionRate { get; set; }
        public double? MarginCurrencyToReportConversionRate { get; set; }
        public string ReportCurrency { get; set; }
        public double? OpenConversionRate { get; set; }
        public double? CloseConversionRate { get; set; }

        /// <summary>
        /// AppendFormat gets no format provider, so numbers and DateTime values follow the current
        /// culture; for example, 1.5 may print as 1,5, and the output can differ between machines.
        /// </summary>
        public override string ToString()
        {
            StringBuilder info = new StringBuilder();

            // The first pair has no leading separator and each later pair starts with ", ", so the
            // result reads like "OrderId=A, ClientId=B, Type=C".
            info.AppendFormat("OrderId={0}", OrderId);
            info.AppendFormat(", ClientId={0}", ClientId);
            // Enum values print by member name, or as a number when the value is not a defined
            // member.
            info.AppendFormat(", Type={0}", Type);
            info.AppendFormat(", Reason={0}", Reason);
            info.AppendFormat(", AccountBalance={0}", AccountBalance);
            info.AppendFormat(", TransactionAmount={0}", TransactionAmount);
            info.AppendFormat(", TransactionCurrency={0}", TransactionCurrency);
            info.AppendFormat(", Amount={0}", Amount);
            info.AppendFormat(", LeavesAmount={0}", LeavesAmount);
            info.AppendFormat(", Price={0}", Price);
            info.AppendFormat(", StopPrice={0}", StopPrice);
            info.AppendFormat(", OrderType={0}", OrderType);
            info.AppendFormat(", OrderSide={0}", OrderSide);
            info.AppendFormat(", SymbolName={0}", SymbolName);
            info.AppendFormat(", OrderCreated={0}", OrderCreated);
            info.AppendFormat(", OrderModified={0}", OrderModified);
            // When Expiration is null the whole pair is left out instead of being printed empty.
            if (Expiration.HasValue)
                info.AppendFormat(", Expiration={0}", Expiration);
            info.AppendFormat(", PositionId={0}", PositionId);
            info.AppendFormat(", PositionOpened={0}", PositionOpened);
            info.AppendFormat(", PositionOpenPrice={0}", PositionOpenPrice);
            info.AppendFormat(", PositionAmount={0}", PositionAmount);
            info.AppendFormat(", PositionLastAmount={0}", PositionLastAmount);
            info.AppendFormat(", PositionLeavesAmount={0}", PositionLeavesAmount);
            info.AppendFormat(", ActionId={0}", ActionId);
            info.AppendFormat(", PositionClosePrice={0}", PositionClosePrice);
            info.AppendFormat(", PositionClosed={0}", PositionClosed);
            info.AppendFormat(", PositionModified={0}", PositionModified);
            info.AppendFormat(", FillTime={0}", FillTime);
            info.AppendFormat(", OrderFillPrice={0}", OrderFillPrice);
            info.AppendFormat(", OrderLastFillAmount={0}", OrderLastFillAmount);
            info.AppendFormat(", StopLoss={0}", StopLoss);
            info.AppendFormat(", TakeProfit={0}", TakeProfit);
            info.AppendFormat(", Commission={0}", Commission);
            info.AppendFormat(", CommissionCurrency={0}", CommissionCurrency);
            info.AppendFormat(", Rebate={0}", Rebate);
            info.AppendFormat(", RebateCurrency={0}", RebateCurrency);
            info.AppendFormat(", TokenCommissionCurrency={0}", TokenCommissionCurrency);
            info.AppendFormat(", TokenCommissionCurrencyDiscount={0}", TokenCommissionCurrencyDiscount);
            // bool.ToString gives "True" or "False".
            info.AppendFormat(", IsReducedCloseCommission={0}", IsReducedCloseCommission.ToString());
            info.AppendFormat(", IsReducedOpenCommission={0}", IsReducedOpenCommission.ToString());
            info.AppendFormat(", Slippage={0}", Slippage);
            info.AppendFormat(", SplitRatio={0}", SplitRatio);
            info.AppendFormat(", DividendGrossRate={0}", DividendGrossRate);
            info.AppendFormat(", Tax={0}", Tax);
            info.AppendFormat(", Comment={0}", Comment);

            return info.ToString();
        }
    }
}
