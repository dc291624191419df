// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: the execution, position, trade, trigger and account reports of the trade session.
using System;
using System.Collections.Generic;

namespace ZalraVo.FDK.Common
{
    public class ExecutionReport
    {
        public string OrderId { get; set; }

        public string ClientOrderId { get; set; }

        public string OrigClientOrderId { get; set; }

        public string Symbol { get; set; }

        public OrderSide OrderSide { get; set; }

        public OrderType OrderType { get; set; }

        public OrderType InitialOrderType { get; set; }

        public OrderStatus OrderStatus { get; set; }

        public ExecutionType ExecutionType { get; set; }

        public RejectReason RejectReason { get; set; }

        public string Text { get; set; }

        public double? Price { get; set; }

        public double? InitialPrice { get; set; }

        public double? StopPrice { get; set; }

        public double? InitialVolume { get; set; }

        /// <summary>The amount still open: of the pending order, or of the position.</summary>
        public double? LeavesVolume { get; set; }

        public double? ExecutedVolume { get; set; }

        public double? MaxVisibleVolume { get; set; }

        /// <summary>The amount of the last fill.</summary>
        public double? TradeAmount { get; set; }

        public double? TradePrice { get; set; }

        public double? AveragePrice { get; set; }

        public DateTime? Created { get; set; }

        public DateTime? Modified { get; set; }

        public DateTime? Filled { get; set; }

        public DateTime? Expiration { get; set; }

        public double? StopLoss { get; set; }

        public double? TakeProfit { get; set; }

        public double? Commission { get; set; }

        public double? Swap { get; set; }

        public double? Rebate { get; set; }

        public string RebateCurrency { get; set; }

        public string Comment { get; set; }

        public string Tag { get; set; }

        public double? Slippage { get; set; }

        /// <summary>The balance after the report, when it changed it.</summary>
        public double? Balance { get; set; }

        public AssetInfo[] Assets { get; set; }

        public bool ImmediateOrCancelFlag { get; set; }

        public bool MarketWithSlippage { get; set; }

        public bool ReducedOpenCommission { get; set; }

        public bool ReducedCloseCommission { get; set; }

        public bool OneCancelsTheOtherFlag { get; set; }

        public long? RelatedOrderId { get; set; }

        public bool ContingentOrderFlag { get; set; }

        public ContingentOrderTriggerType? TriggerType { get; set; }

        public DateTime? TriggerTime { get; set; }

        public long? OrderIdTriggeredBy { get; set; }
    }

    /// <summary>The net position of a symbol on a net account.</summary>
    public class Position
    {
        public string PosId { get; set; }

        public string Symbol { get; set; }

        public double BuyAmount { get; set; }

        public double? BuyPrice { get; set; }

        public double SellAmount { get; set; }

        public double? SellPrice { get; set; }

        public double? BidPrice { get; set; }

        public double? AskPrice { get; set; }

        public double Commission { get; set; }

        public double AgentCommission { get; set; }

        public double? Rebate { get; set; }

        public double Swap { get; set; }

        public double? Profit { get; set; }

        public double? Margin { get; set; }

        public DateTime? Created { get; set; }

        public DateTime? Modified { get; set; }

        public PosReportType PosReportType { get; set; }
    }

    public class TradeTransactionReport
    {
        public string TradeTransactionId { get; set; }

        public TradeTransactionReportType TradeTransactionReportType { get; set; }

        public TradeTransactionReason TradeTransactionReason { get; set; }

        public int ActionId { get; set; }

        public DateTime TransactionTime { get; set; }

        public double AccountBalance { get; set; }

        public double TransactionAmount { get; set; }

        public string TransactionCurrency { get; set; }

        public string Id { get; set; }

        public string ClientId { get; set; }

        public string Symbol { get; set; }

        public OrderType OrderType { get; set; }

        public OrderType? ReqOrderType { get; set; }

        public OrderSide OrderSide { get; set; }

        public double Quantity { get; set; }

        public double LeavesQuantity { get; set; }

        public double? MaxVisibleQuantity { get; set; }

        public double Price { get; set; }

        public double StopPrice { get; set; }

        public double StopLoss { get; set; }

        public double TakeProfit { get; set; }

        public double? Slippage { get; set; }

        public DateTime OrderCreated { get; set; }

        public DateTime OrderModified { get; set; }

        public DateTime? Expiration { get; set; }

        public double? OrderFillPrice { get; set; }

        public double? OrderLastFillAmount { get; set; }

        public double? ReqOpenQuantity { get; set; }

        public double? ReqOpenPrice { get; set; }

        public double? ReqCloseQuantity { get; set; }

        public double? ReqClosePrice { get; set; }

        public string MarginCurrency { get; set; }

        public string ProfitCurrency { get; set; }

        public string PositionId { get; set; }

        public string PositionById { get; set; }

        public DateTime PositionOpened { get; set; }

        public double PosOpenPrice { get; set; }

        public double PositionQuantity { get; set; }

        public double PositionLastQuantity { get; set; }

        public double PositionLeavesQuantity { get; set; }

        public double? PosRemainingPrice { get; set; }

        public OrderSide PosRemainingSide { get; set; }

        public double PositionClosePrice { get; set; }

        public DateTime PositionClosed { get; set; }

        public DateTime PositionModified { get; set; }

        public double Commission { get; set; }

        public string CommCurrency { get; set; }

        public string TokenCommissionCurrency { get; set; }

        public double? TokenCommissionCurrencyDiscount { get; set; }

        public double? TokenCommissionConversionRate { get; set; }

        public double Swap { get; set; }

        public double Tax { get; set; }

        public double Rebate { get; set; }

        public string RebateCurrency { get; set; }

        public double? DstAssetMovement { get; set; }

        public string DstAssetCurrency { get; set; }

        public double? DstAssetAmount { get; set; }

        public double? SrcAssetMovement { get; set; }

        public string SrcAssetCurrency { get; set; }

        public double? SrcAssetAmount { get; set; }

        public string Comment { get; set; }

        public string Tag { get; set; }

        public bool ImmediateOrCancel { get; set; }

        public bool MarketWithSlippage { get; set; }

        public bool ReducedOpenCommission { get; set; }

        public bool ReducedCloseCommission { get; set; }

        public double? SplitRatio { get; set; }

        public double? DividendGrossRate { get; set; }

        public long? RelatedOrderId { get; set; }

        public double? MarginCurrencyToBalanceConversionRate { get; set; }

        public double? MarginCurrencyToReportConversionRate { get; set; }

        public string ReportCurrency { get; set; }

        public double? OpenConversionRate { get; set; }

        public double? CloseConversionRate { get; set; }
    }

    public class ContingentOrderTriggerReport
    {
        public string Id { get; set; }

        public long ContingentOrderId { get; set; }

        public DateTime TransactionTime { get; set; }

        public ContingentOrderTriggerType TriggerType { get; set; }

        public TriggerResultState TriggerState { get; set; }

        public DateTime? TriggerTime { get; set; }

        public long? OrderIdTriggeredBy { get; set; }

        public string Symbol { get; set; }

        public OrderType Type { get; set; }

        public OrderSide Side { get; set; }

        public double? Price { get; set; }

        public double? StopPrice { get; set; }

        public double? Amount { get; set; }

        public long? RelatedOrderId { get; set; }
    }

    /// <summary>A daily snapshot of the account.</summary>
    public class AccountReport
    {
        public DateTime Timestamp { get; set; }

        public string AccountId { get; set; }

        public AccountType Type { get; set; }

        public int Leverage { get; set; }

        public double Balance { get; set; }

        public string BalanceCurrency { get; set; }

        public double Profit { get; set; }

        public double Commission { get; set; }

        public double AgentCommission { get; set; }

        public double TotalCommission { get; set; }

        public double? Rebate { get; set; }

        public double Swap { get; set; }

        public double TotalProfitLoss { get; set; }

        public double Equity { get; set; }

        public double Margin { get; set; }

        public double MarginLevel { get; set; }

        public bool IsBlocked { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsValid { get; set; }

        public double? BalanceCurrencyToUsdConversionRate { get; set; }

        public double? UsdToBalanceCurrencyConversionRate { get; set; }

        public double? ProfitCurrencyToUsdConversionRate { get; set; }

        public double? UsdToProfitCurrencyConversionRate { get; set; }

        public AssetInfo[] Assets { get; set; }

        public Position[] Positions { get; set; } = new Position[0];

        public string TokenCommissionCurrency { get; set; }

        public double? TokenCommissionCurrencyDiscount { get; set; }

        public bool IsTokenCommissionEnabled { get; set; }
    }

    public class Split
    {
        public long Id { get; set; }

        public DateTime StartTime { get; set; }

        public double FromFactor { get; set; }

        public double ToFactor { get; set; }

        public List<string> Symbols { get; set; } = new List<string>();

        public List<string> Currencies { get; set; } = new List<string>();

        /// <summary>Symbols whose quote history the split leaves as it is.</summary>
        public List<string> SymbolsNotAffectQH { get; set; } = new List<string>();
    }

    public class Dividend
    {
        public long Id { get; set; }

        public string Symbol { get; set; }

        public DateTime Time { get; set; }

        public double GrossRate { get; set; }

        public double Fee { get; set; }

        public string Currency { get; set; }
    }

    /// <summary>A merger or acquisition as the server's key/value record.</summary>
    public class MergerAndAcquisition
    {
        public Dictionary<string, string> Values { get; set; } = new Dictionary<string, string>();
    }
}
