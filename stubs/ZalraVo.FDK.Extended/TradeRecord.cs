// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: an order or (on gross accounts) a position as the trade session caches it.
using System;
using System.Collections;
using System.Collections.Generic;
using ZalraVo.FDK.Common;

namespace ZalraVo.FDK.Extended
{
    public class TradeRecord
    {
        public string OrderId { get; set; }

        public string ClientOrderId { get; set; }

        public string Symbol { get; set; }

        public OrderSide Side { get; set; }

        /// <summary>Position for an open position of a gross account, else the order type.</summary>
        public OrderType Type { get; set; }

        public OrderType InitialType { get; set; }

        public double? Price { get; set; }

        public double? StopPrice { get; set; }

        public double? Volume { get; set; }

        public double? InitialVolume { get; set; }

        public double? MaxVisibleVolume { get; set; }

        public DateTime? Created { get; set; }

        public DateTime? Modified { get; set; }

        public DateTime? Filled { get; set; }

        public DateTime? Expiration { get; set; }

        public double? StopLoss { get; set; }

        public double? TakeProfit { get; set; }

        /// <summary>Set by the calculator: the profit of the position in the balance currency.</summary>
        public double? Profit { get; set; }

        /// <summary>Set by the calculator: the margin of the record in the balance currency.</summary>
        public double? Margin { get; set; }

        public double? Commission { get; set; }

        public double? Swap { get; set; }

        public double? Rebate { get; set; }

        public string RebateCurrency { get; set; }

        public string Comment { get; set; }

        public string Tag { get; set; }

        public double? Slippage { get; set; }

        public bool ImmediateOrCancel { get; set; }

        public bool MarketWithSlippage { get; set; }

        public bool IsReducedOpenCommission { get; set; }

        public bool IsReducedCloseCommission { get; set; }

        public bool OneCancelsTheOtherFlag { get; set; }

        public long? RelatedOrderId { get; set; }

        public bool ContingentOrderFlag { get; set; }

        public ContingentOrderTriggerType? TriggerType { get; set; }

        public DateTime? TriggerTime { get; set; }

        public long? OrderIdTriggeredBy { get; set; }

        /// <summary>A copy the calculator can fill without touching the cache.</summary>
        public TradeRecord Clone() => (TradeRecord)MemberwiseClone();
    }

    public class ClosePositionResult
    {
        public bool Sucess { get; set; }
    }

    /// <summary>The daily account snapshots of a time range.</summary>
    public class AccountReports : IEnumerable<AccountReport>
    {
        private readonly List<AccountReport> _reports;

        internal AccountReports(IEnumerable<AccountReport> reports)
        {
            _reports = new List<AccountReport>(reports);
        }

        public IEnumerator<AccountReport> GetEnumerator() => _reports.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
