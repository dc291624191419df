using System;
using System.Collections.Generic;

namespace ZalraVo.Algo.Domain
{
    /// <summary>
    /// A trade request as the trade log sees it. OpenOrderRequest carries its sub-requests here,
    /// ModifyOrderRequest has none.
    /// </summary>
    public interface ITradeRequest
    {
        List<ITradeRequest> SubRequests { get; }
    }

    /// <summary>
    /// The order details written to the trade log for a request.
    /// </summary>
    public interface IOrderLogDetailsInfo
    {
        string OrderId { get; }

        double? Amount { get; }

        string LogDetails { get; }
    }

    /// <summary>
    /// Typed view of OpenOrderRequest/ModifyOrderRequest.ExecOptionsBitmask; the bits follow
    /// OrderRequest.Types.ExecOptions.
    /// </summary>
    [Flags]
    public enum OrderExecOptions
    {
        None = 0,
        ImmediateOrCancel = 1,
        OneCancelsTheOther = 2,
    }

    /// <summary>
    /// Typed view of OrderInfo.OptionsBitmask and TradeReportInfo.OrderOptionsBitmask; the first
    /// bits follow OrderInfo.Types.Options (MaxVisibleAmount is its hidden iceberg bit).
    /// </summary>
    [Flags]
    public enum OrderOptions
    {
        None = 0,
        ImmediateOrCancel = 1,
        MarketWithSlippage = 2,
        MaxVisibleAmount = 4,
        OneCancelsTheOther = 8,
        ContingentOrder = 16,
    }

    /// <summary>
    /// Typed view of the history requests' OptionsBitmask. Bit 1 is SkipCanceled for trade
    /// history and SkipFailed for trigger history; bit 2 reads the range from new to old.
    /// </summary>
    [Flags]
    public enum HistoryRequestOptions
    {
        None = 0,
        SkipCanceled = 1,
        RangeOrderedNewToOld = 2,
        SkipFailed = SkipCanceled,
    }

    public sealed partial class OrderInfo
    {
        /// <summary>
        /// A view over OptionsBitmask; it stores nothing itself.
        /// </summary>
        public OrderOptions Options { get => (OrderOptions)OptionsBitmask; set => OptionsBitmask = (int)value; }

        /// <summary>
        /// A view over ExpirationTicks; it stores nothing itself.
        /// </summary>
        public UtcTicks? Expiration { get => ExpirationTicks.ToUtcTicks(); set => ExpirationTicks = value.ToInt64(); }
    }

    public sealed partial class TradeReportInfo
    {
        /// <summary>
        /// A view over OrderOptionsBitmask; it stores nothing itself.
        /// </summary>
        public OrderOptions OrderOptions { get => (OrderOptions)OrderOptionsBitmask; set => OrderOptionsBitmask = (int)value; }
    }

    public sealed partial class AssetInfo
    {
        public AssetInfo(double balance, string currency) : this()
        {
            Balance = balance;
            Currency = currency;
        }

        /// <summary>
        /// The part of the balance held as margin. It is not a wire field: it is neither sent nor
        /// compared.
        /// </summary>
        public double Margin { get; set; }
    }

    public sealed partial class AccountInfo
    {
        /// <summary>
        /// The account's balance travels as the first asset, in the balance currency; an account
        /// with no single balance (null) has only its other assets.
        /// </summary>
        public AccountInfo(double? balance, string balanceCurrency, IEnumerable<AssetInfo> assets) : this()
        {
            if (balance.HasValue)
                Assets.Add(new AssetInfo(balance.Value, balanceCurrency));
            Assets.AddRange(assets);
        }
    }
}
