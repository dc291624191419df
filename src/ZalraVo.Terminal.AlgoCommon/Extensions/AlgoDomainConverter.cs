/*
 * Converts trading, feed, account and plugin data between the terminal's business objects and the
 * protobuf messages exchanged with the algo engine, as one static class of extension methods. The
 * ToAlgo direction builds engine messages from symbols, accounts, orders, execution reports, trade
 * history, quotes, bars and plugin configs. The ToTerminal direction rebuilds terminal objects
 * from engine symbols, package and plugin metadata, configs, output points, log records and
 * history records. Larger converters are assembled from the small enum mappings, and most object
 * converters return null for null input. Times move from the trade time kind to UTC going in and
 * back coming out, and some enum mappings do not round-trip.
 */
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ZalraVo.Algo.Domain;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Settings.Configs;
using AccountInfo = ZalraVo.Algo.Domain.AccountInfo;
using BarUpdate = ZalraVo.Algo.Domain.BarUpdate;
using BusinessObjects = ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.AlgoCommon.Extensions
{
    /// <summary>
    /// Two-way mapping between terminal business objects and the algo engine's message types.
    /// ToAlgo methods go terminal to engine, and ToTerminal methods go engine to terminal.
    /// </summary>
    public static class AlgoDomainConverter
    {
        /// <summary>
        /// Copies a terminal currency into the engine's currency message, with Precision sent as
        /// Digits and TypeId as Type. A null currency gives null rather than an empty message, so a
        /// caller that maps a whole list of currencies must expect null entries instead of an
        /// exception.
        /// </summary>
        public static CurrencyInfo ToAlgo(this Currency currency)
        {
            if (currency == null)
                return null;
            return new CurrencyInfo
            {
                Name = currency.Name,
                Digits = currency.Precision,
                SortOrder = currency.SortOrder,
                Type = currency.TypeId,
            };
        }

        /// <summary>
        /// Builds the engine's symbol description, including nested slippage, commission, margin
        /// and swap sections. Terminal volumes are held in units and the engine gets them in lots,
        /// so each volume is divided by ContractSize: a MinTradeVolume of 10000 with ContractSize
        /// 100000 is sent as 0.1. A zero ContractSize sends NaN for all three volume fields instead
        /// of dividing by zero. Optional strings are sent as empty strings in place of null. The
        /// nested enum conversions throw on values they do not know, which aborts the whole symbol.
        /// </summary>
        public static SymbolInfo ToAlgo(this Symbol symbol)
        {
            if (symbol == null)
                return null;

            return new SymbolInfo()
            {
                Name = symbol.UniqueName,
                TradeAllowed = symbol.IsTradeEnabled,
                BaseCurrency = symbol.MarginCurrency ?? string.Empty,
                CounterCurrency = symbol.ProfitCurrency ?? string.Empty,
                Digits = symbol.Precision,
                LotSize = symbol.ContractSize,
                MinTradeVolume = symbol.ContractSize != 0 ? symbol.MinTradeVolume / symbol.ContractSize : double.NaN,
                MaxTradeVolume = symbol.ContractSize != 0 ? symbol.MaxTradeVolume / symbol.ContractSize : double.NaN,
                TradeVolumeStep = symbol.ContractSize != 0 ? symbol.TradeAmountStep / symbol.ContractSize : double.NaN,
                Description = symbol.Description ?? string.Empty,
                Security = symbol.SecurityName ?? string.Empty,
                GroupSortOrder = symbol.GroupSortOrder,
                SortOrder = symbol.SortOrder,

                Slippage = new SlippageInfo
                {
                    DefaultValue = symbol.DefaultSlippage,
                    Type = symbol.SlippageType.ToAlgo(),
                },
                Commission = new CommissonInfo
                {
                    Commission = symbol.CommissionValue,
                    LimitsCommission = symbol.CommissionValueForLimits,
                    ValueType = symbol.CommissionType.ToAlgo(),
                    MinCommission = symbol.MinCommission,
                    MinCommissionCurrency = symbol.MinCommissionCurrency ?? string.Empty,
                },
                Margin = new MarginInfo
                {
                    Mode = symbol.MarginMode.ToAlgo(),
                    Factor = symbol.MarginFactor,
                    Hedged = symbol.MarginHedged,
                    StopOrderReduction = symbol.StopOrderMarginReduction,
                    HiddenLimitOrderReduction = symbol.HiddenLimitOrderMarginReduction
                },
                Swap = new SwapInfo
                {
                    Enabled = symbol.IsSwapEnabled,
                    Type = symbol.SwapType.ToAlgo(),
                    SizeLong = symbol.SwapSizeLong,
                    SizeShort = symbol.SwapSizeShort,
                    TripleSwapDay = symbol.TripleSwapDay
                }
            };
        }

        /// <summary>
        /// Maps slippage units one to one, InPips to Pips and InPercent to Percent. Any other value
        /// throws NotImplementedException, which propagates out of ToAlgo(Symbol) and stops that
        /// symbol's conversion.
        /// </summary>
        private static SlippageInfo.Types.Type ToAlgo(this SlippageType type)
        {
            return type switch
            {
                SlippageType.InPips => SlippageInfo.Types.Type.Pips,

                SlippageType.InPercent => SlippageInfo.Types.Type.Percent,

                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Folds the six terminal commission types into the engine's three value types. Absolute
        /// and FixedPerTrade become Money, ByPip and Spread become Points, and Percent and
        /// PerMillion become Percentage. The reverse mapping sends each engine value to a single
        /// terminal type, so a PerMillion commission comes back from the engine as Percent and
        /// FixedPerTrade comes back as Absolute. Other values throw NotImplementedException.
        /// </summary>
        private static CommissonInfo.Types.ValueType ToAlgo(this ClientCommissionType type)
        {
            return type switch
            {
                ClientCommissionType.Absolute => CommissonInfo.Types.ValueType.Money,

                ClientCommissionType.ByPip => CommissonInfo.Types.ValueType.Points,

                ClientCommissionType.Percent => CommissonInfo.Types.ValueType.Percentage,
                ClientCommissionType.PerMillion => CommissonInfo.Types.ValueType.Percentage,
                ClientCommissionType.FixedPerTrade => CommissonInfo.Types.ValueType.Money,
                ClientCommissionType.Spread => CommissonInfo.Types.ValueType.Points,

                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Maps the five margin calculation modes to the engine modes with matching names. Any
        /// other mode throws NotImplementedException. The reverse mapping further down covers the
        /// same five modes, so these values do round-trip.
        /// </summary>
        private static MarginInfo.Types.CalculationMode ToAlgo(this MarginCalculationMode mode)
        {
            return mode switch
            {
                MarginCalculationMode.Forex => MarginInfo.Types.CalculationMode.Forex,

                MarginCalculationMode.Futures => MarginInfo.Types.CalculationMode.Futures,

                MarginCalculationMode.CFD => MarginInfo.Types.CalculationMode.Cfd,

                MarginCalculationMode.CFD_Leverage => MarginInfo.Types.CalculationMode.CfdLeverage,

                MarginCalculationMode.CFD_Index => MarginInfo.Types.CalculationMode.CfdIndex,

                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Translates the swap type with plain comparisons. Points and PercentPerYear map to their
        /// engine counterparts, and Money is also sent as Points. After a round trip through
        /// ToTerminal, a Money swap therefore reads back as Points. Any other value throws
        /// NotImplementedException.
        /// </summary>
        private static SwapInfo.Types.Type ToAlgo(this ClientSwapType type)
        {
            if (type == ClientSwapType.Points)
                return SwapInfo.Types.Type.Points;
            if (type == ClientSwapType.PercentPerYear)
                return SwapInfo.Types.Type.PercentPerYear;
            if (type == ClientSwapType.Money)
                return SwapInfo.Types.Type.Points;
            throw new NotImplementedException();
        }

        /// <summary>
        /// Maps where a configured symbol comes from: Online, Token or Custom. An unknown value
        /// throws ArgumentException with the value in its message, unlike the private symbol
        /// mappings above, which throw NotImplementedException.
        /// </summary>
        public static SymbolConfig.Types.SymbolOrigin ToAlgo(this AlgoSymbolOrigin origin)
        {
            return origin switch
            {
                AlgoSymbolOrigin.Online => SymbolConfig.Types.SymbolOrigin.Online,
                AlgoSymbolOrigin.Token => SymbolConfig.Types.SymbolOrigin.Token,
                AlgoSymbolOrigin.Custom => SymbolConfig.Types.SymbolOrigin.Custom,
                _ => throw new ArgumentException($"Unsupported {nameof(AlgoSymbolOrigin)} {origin}")
            };
        }
        /// <summary>
        /// Maps the terminal timeframe, including the three tick-based kinds, to the engine's feed
        /// timeframe. A value outside the fourteen listed falls back to Ticks instead of throwing,
        /// so an unlisted terminal timeframe is treated as a tick feed.
        /// </summary>
        public static Feed.Types.Timeframe ToAlgo(this AlgoTimeframe timeframe)
        {
            return timeframe switch
            {
                AlgoTimeframe.MN1 => Feed.Types.Timeframe.Mn,
                AlgoTimeframe.W1 => Feed.Types.Timeframe.W,
                AlgoTimeframe.D1 => Feed.Types.Timeframe.D,
                AlgoTimeframe.H4 => Feed.Types.Timeframe.H4,
                AlgoTimeframe.H1 => Feed.Types.Timeframe.H1,
                AlgoTimeframe.M30 => Feed.Types.Timeframe.M30,
                AlgoTimeframe.M15 => Feed.Types.Timeframe.M15,
                AlgoTimeframe.M5 => Feed.Types.Timeframe.M5,
                AlgoTimeframe.M1 => Feed.Types.Timeframe.M1,
                AlgoTimeframe.S10 => Feed.Types.Timeframe.S10,
                AlgoTimeframe.S1 => Feed.Types.Timeframe.S1,
                AlgoTimeframe.Ticks => Feed.Types.Timeframe.Ticks,
                AlgoTimeframe.TicksLevel2 => Feed.Types.Timeframe.TicksLevel2,
                AlgoTimeframe.TicksVwap => Feed.Types.Timeframe.TicksVwap,
                _ => Feed.Types.Timeframe.Ticks,
            };
        }

        /// <summary>
        /// Maps a bar period to a feed timeframe. Bar periods have no tick kinds, and any unlisted
        /// period falls back to S1. ToBarPeriod is the reverse and throws for the tick timeframes
        /// that this method never produces.
        /// </summary>
        public static Feed.Types.Timeframe ToAlgo(this BarPeriod barPeriod)
        {
            return barPeriod switch
            {
                BarPeriod.S1 => Feed.Types.Timeframe.S1,
                BarPeriod.S10 => Feed.Types.Timeframe.S10,
                BarPeriod.M1 => Feed.Types.Timeframe.M1,
                BarPeriod.M5 => Feed.Types.Timeframe.M5,
                BarPeriod.M15 => Feed.Types.Timeframe.M15,
                BarPeriod.M30 => Feed.Types.Timeframe.M30,
                BarPeriod.H1 => Feed.Types.Timeframe.H1,
                BarPeriod.H4 => Feed.Types.Timeframe.H4,
                BarPeriod.D1 => Feed.Types.Timeframe.D,
                BarPeriod.W1 => Feed.Types.Timeframe.W,
                BarPeriod.MN1 => Feed.Types.Timeframe.Mn,
                _ => Feed.Types.Timeframe.S1
            };
        }

        /// <summary>
        /// Maps a price type to the engine's market side. Only Bid and Ask are supported, and
        /// anything else throws NotImplementedException. ToTerminal(Feed.Types.MarketSide) is the
        /// exact inverse.
        /// </summary>
        public static Feed.Types.MarketSide ToAlgo(this PriceType priceType)
        {
            return priceType switch
            {
                PriceType.Bid => Feed.Types.MarketSide.Bid,

                PriceType.Ask => Feed.Types.MarketSide.Ask,

                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Maps the account's accounting type for the engine account's Type field. An unknown type
        /// throws ArgumentException, so converting an account with such a type fails as a whole
        /// rather than sending a default.
        /// </summary>
        public static AccountInfo.Types.Type ToAlgo(this AccountingType type)
        {
            return type switch
            {
                AccountingType.Cash => AccountInfo.Types.Type.Cash,
                AccountingType.Gross => AccountInfo.Types.Type.Gross,
                AccountingType.Net => AccountInfo.Types.Type.Net,
                _ => throw new ArgumentException($"Unsupported {nameof(AccountingType)} {type}")
            };
        }

        /// <summary>
        /// Builds the engine account from the terminal account's own balance and asset list.
        /// Balance is cast to double. A null asset collection becomes an empty sequence, so the
        /// engine account always gets a collection, possibly with no entries. AccountId travels as
        /// its string form.
        /// </summary>
        public static AccountInfo ToAlgo(this BusinessObjects.AccountInfo accountInfo)
        {
            if (accountInfo == null)
                return null;

            // For Cash accounts the balance is passed as null rather than zero. The cash accounting
            // type carries no single balance.
            return new AccountInfo(balance: accountInfo.AccountingType == AccountingType.Cash ? null : (double)accountInfo.Balance, accountInfo.BalanceCurrency, accountInfo.Assets?.Select(a => a.ToAlgo()) ?? Enumerable.Empty<AssetInfo>())
            {
                Id = accountInfo.AccountId.ToString(),
                Leverage = accountInfo.Leverage,
                Type = accountInfo.AccountingType.ToAlgo(),
            };
        }

        /// <summary>
        /// Overload for callers that hold a balance and asset list separate from the account
        /// object. Only the id, leverage, accounting type and balance currency come from
        /// accountInfo. Assets go through ToAlgo(Asset), and a null list becomes an empty one. A
        /// null accountInfo still gives null even when a balance and assets are supplied.
        /// </summary>
        public static AccountInfo ToAlgo(this BusinessObjects.AccountInfo accountInfo, double balance, IEnumerable<Asset> assets)
        {
            if (accountInfo == null)
                return null;

            // This applies the same Cash rule as the overload above, but takes the balance and
            // assets from the caller instead of from accountInfo.
            return new AccountInfo(balance: accountInfo.AccountingType == AccountingType.Cash ? null : balance, accountInfo.BalanceCurrency, assets?.Select(a => a.ToAlgo()) ?? Enumerable.Empty<AssetInfo>())
            {
                Id = accountInfo.AccountId.ToString(),
                Leverage = accountInfo.Leverage,
                Type = accountInfo.AccountingType.ToAlgo(),
            };
        }

        /// <summary>
        /// Converts a client asset. Balance becomes the asset amount and LockedVolume its margin. A
        /// null asset gives null, which ends up as a null element if it appears inside a converted
        /// list.
        /// </summary>
        public static AssetInfo ToAlgo(this ClientAssetInfo asset)
        {
            if (asset == null)
                return null;
            return new AssetInfo(asset.Balance, asset.Currency)
            {
                Margin = asset.LockedVolume,
            };
        }

        /// <summary>
        /// Converts a terminal asset. Volume becomes the engine balance and LockedVolume its
        /// margin. ToTerminal(AssetInfo) performs the inverse assignment, so these three fields
        /// round-trip unchanged.
        /// </summary>
        public static AssetInfo ToAlgo(this Asset asset)
        {
            if (asset == null)
                return null;
            return new AssetInfo(asset.Volume, asset.Currency)
            {
                Margin = asset.LockedVolume,
            };
        }

        /// <summary>
        /// Turns a terminal execution report into the engine's order execution report, or returns
        /// null when there is nothing the engine tracks. The exec action and entity action come
        /// separately from the exec type and the order's type and status, and the result code comes
        /// from the reject reason and text. For example, a Trade report on a Limit order that is
        /// not immediate-or-cancel and has 2 lots remaining gives Filled with entity action
        /// Updated. With 0 remaining it gives Filled and Removed.
        /// </summary>
        public static OrderExecReport ToAlgo(this ExecutionReport report)
        {
            // A report without an order yields null. GetAlgoOrderExecAction and
            // GetAlgoOrderEntityAction both dereference report.Order.
            if (report?.Order == null)
                return null;
            // The exec action is worked out first because it decides whether a report is produced
            // at all. The order copy, entity action and result code are built only for reports
            // that will be returned.
            var action = report.GetAlgoOrderExecAction();
            // Exec types with no engine action produce no report at all, so callers must handle
            // null.
            if (action != null)
            {
                // OperationId is the request id when one is present and the client order id
                // otherwise. A null Text is passed as an empty string, so the message matching in
                // GetAlgoCmdResultCode always receives a string.
                var convertedReport = new OrderExecReport
                {
                    OrderCopy = report.Order.ToAlgo(),
                    ExecAction = (OrderExecReport.Types.ExecAction)action,
                    EntityAction = report.GetAlgoOrderEntityAction(),
                    ResultCode = report.RejectReason.GetAlgoCmdResultCode(report.Text ?? string.Empty),
                    OperationId = !string.IsNullOrEmpty(report.RequestId) ? report.RequestId : report.ClientOrderId
                };
                // Asset changes are appended to the message's repeated field. A report without an
                // asset list carries no asset changes, and the field stays empty.
                if (report.Assets != null)
                {
                    convertedReport.Assets.AddRange(report.Assets.Select(a => a.ToAlgo()));
                }
                // Balance is optional on the terminal report. Only a present, real-valued balance
                // reaches NewBalance, so the engine can tell whether the report changed the
                // balance.
                if (report.Balance is not null)
                {
                    // A NaN balance is treated as "not supplied" and leaves NewBalance unset.
                    if (!double.IsNaN(report.Balance.Value))
                        convertedReport.NewBalance = report.Balance;
                }
                return convertedReport;
            }
            // Reached when GetAlgoOrderExecAction finds no action. Examples are a Trade on a
            // Position whose status is neither PartiallyFilled nor Filled, a rejected Market
            // order, and an exec type of None on an order that is not rejected.
            return null;
        }

        /// <summary>
        /// Decides what happened to the order from the engine's point of view. A null result means
        /// the report is not forwarded, and ToAlgo(ExecutionReport) relies on that to drop it.
        /// report.Order must be non-null, which ToAlgo checks before calling.
        /// </summary>
        static OrderExecReport.Types.ExecAction? GetAlgoOrderExecAction(this ExecutionReport report)
        {
            switch (report.ExecType)
            {
                case ExecutionType.None:
                    // Market orders never produce a Rejected action here, whether the exec type is
                    // None or Rejected.
                    if (report.Order.Status == OrderStatus.Rejected && report.Order.Type != OrderType.Market)
                        return OrderExecReport.Types.ExecAction.Rejected;
                    else
                        break;
                case ExecutionType.Trade:
                    // A trade on a stop-limit order means it was activated, and the resulting
                    // entity is removed (see GetAlgoOrderEntityAction).
                    if (report.Order.Type == OrderType.StopLimit)
                        return OrderExecReport.Types.ExecAction.Activated;
                    // Limit and Stop trades are reported as Filled whether the fill was full or
                    // partial. GetAlgoOrderEntityAction tells the two apart by looking at
                    // RemainingAmount, so both methods must keep treating these two types the same
                    // way.
                    if (report.Order.Type == OrderType.Limit || report.Order.Type == OrderType.Stop)
                        return OrderExecReport.Types.ExecAction.Filled;
                    else if (report.Order.Type == OrderType.Position)
                    {
                        // Trades on a position report Closed whether the position closed fully or
                        // partially. The entity action is what distinguishes the two, as Updated
                        // versus Removed.
                        if (report.Order.Status == OrderStatus.PartiallyFilled)
                            return OrderExecReport.Types.ExecAction.Closed;
                        if (report.Order.Status == OrderStatus.Filled)
                            return OrderExecReport.Types.ExecAction.Closed;
                    }
                    else if (report.Order.Type == OrderType.Market)
                        return OrderExecReport.Types.ExecAction.Filled;
                    // Trades on a Position with any other status, and trades on order types not
                    // checked above, reach this break and return null.
                    break;
                // Expired and Canceled are reported for every order type, without looking at
                // status.
                case ExecutionType.Expired:
                    return OrderExecReport.Types.ExecAction.Expired;
                case ExecutionType.Canceled:
                    return OrderExecReport.Types.ExecAction.Canceled;
                // A rejected Market order gives null, so the engine gets no report for it. A
                // rejection of any other order type is passed on as Rejected.
                case ExecutionType.Rejected:
                    if (report.Order.Type != OrderType.Market)
                        return OrderExecReport.Types.ExecAction.Rejected;
                    else
                        break;
                // New is always reported as Opened, even for the immediate-or-cancel limit order
                // that GetAlgoOrderEntityAction keeps out of the order list.
                case ExecutionType.New:
                    return OrderExecReport.Types.ExecAction.Opened;
                // Replace and Split are forwarded as Modified and Splitted for every order type.
                // The entity action for both is Updated.
                case ExecutionType.Replace:
                    return OrderExecReport.Types.ExecAction.Modified;
                case ExecutionType.Split:
                    return OrderExecReport.Types.ExecAction.Splitted;
                case ExecutionType.Calculated:
                    // A Calculated exec type is reported to the engine as a modification.
                    return OrderExecReport.Types.ExecAction.Modified;
                // Exec types not listed land here, together with the cases above that break, and
                // all of them give null.
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Returns what happened to the order entity in the engine's order list. This is separate
        /// from the exec action.
        /// </summary>
        static OrderExecReport.Types.EntityAction GetAlgoOrderEntityAction(this ExecutionReport report)
        {
            switch (report.ExecType)
            {
                // A Trade on a Market order matches none of the type checks in this case and ends
                // as NoAction, while its exec action is Filled.
                case ExecutionType.Trade:
                    if (report.Order.Type == OrderType.StopLimit)
                        return OrderExecReport.Types.EntityAction.Removed;
                    // Example: a Limit order without immediate-or-cancel and RemainingAmount 300
                    // after a trade is Updated. The same order with RemainingAmount 0 is Removed.
                    // An immediate-or-cancel Stop order also gives NoAction here.
                    if (report.Order.Type == OrderType.Limit || report.Order.Type == OrderType.Stop)
                    {
                        // An immediate-or-cancel limit or stop never stays in the list, so its
                        // trade causes no entity change. Otherwise, a remaining amount keeps the
                        // order in the list as Updated.
                        if (report.Order.ImmediateOrCancel)
                            return OrderExecReport.Types.EntityAction.NoAction;
                        else if (report.Order.RemainingAmount != 0L)
                            return OrderExecReport.Types.EntityAction.Updated;
                        else
                            return OrderExecReport.Types.EntityAction.Removed;
                    }
                    else if (report.Order.Type == OrderType.Position)
                    {
                        // A partially closed position stays in the list as Updated, and a filled
                        // one is Removed. Any other status breaks out and gives NoAction.
                        if (report.Order.Status == OrderStatus.PartiallyFilled)
                            return OrderExecReport.Types.EntityAction.Updated;
                        if (report.Order.Status == OrderStatus.Filled)
                            return OrderExecReport.Types.EntityAction.Removed;
                    }
                    break;
                // Expired and canceled orders leave the engine's order list for every order type.
                case ExecutionType.Expired:
                    return OrderExecReport.Types.EntityAction.Removed;
                case ExecutionType.Canceled:
                    return OrderExecReport.Types.EntityAction.Removed;
                case ExecutionType.New:
                    // An immediate-or-cancel limit is not added to the order list on New.
                    if (report.Order.Type == OrderType.Limit && report.Order.ImmediateOrCancel)
                        return OrderExecReport.Types.EntityAction.NoAction;
                    else
                        return OrderExecReport.Types.EntityAction.Added;
                // Replace, Split and Calculated all change an order in place, so the entity stays
                // in the list as Updated.
                case ExecutionType.Replace:
                    return OrderExecReport.Types.EntityAction.Updated;
                case ExecutionType.Split:
                    return OrderExecReport.Types.EntityAction.Updated;
                case ExecutionType.Calculated:
                    return OrderExecReport.Types.EntityAction.Updated;
                default:
                    break;
            }
            // Rejected reports, exec type None, unlisted exec types and trades that matched no
            // type check all end here as NoAction.
            return OrderExecReport.Types.EntityAction.NoAction;
        }

        /// <summary>
        /// Maps a reject reason to a result code. Reason Other only checks for a not-found message
        /// and otherwise counts as Ok. OtherPending falls through to matching on the message text.
        /// </summary>
        static OrderExecReport.Types.CmdResultCode GetAlgoCmdResultCode(this OrderRejectReason reason, string message)
        {
            // Reasons with a direct counterpart return at once. Other and OtherPending go by the
            // message text, and any reason not listed gives UnknownError without looking at the
            // text.
            switch (reason)
            {
                // Example: reason Other with the text "Order 42 was not found." ends with "not
                // found." and gives OrderNotFound. Reason Other with the text "Done" gives Ok.
                case OrderRejectReason.Other:
                    if (message != null && (message.StartsWith("Order Not Found") || message.EndsWith("not found.")))
                        return OrderExecReport.Types.CmdResultCode.OrderNotFound;
                    // Reason Other with any other text is treated as success, not as an error.
                    return OrderExecReport.Types.CmdResultCode.Ok;
                case OrderRejectReason.DealerReject:
                    return OrderExecReport.Types.CmdResultCode.DealerReject;
                case OrderRejectReason.UnknownSymbol:
                    return OrderExecReport.Types.CmdResultCode.SymbolNotFound;
                case OrderRejectReason.NotEnoughMoney:
                    return OrderExecReport.Types.CmdResultCode.NotEnoughMoney;
                case OrderRejectReason.TimeOut:
                    return OrderExecReport.Types.CmdResultCode.Timeout;
                case OrderRejectReason.UnknownOrder:
                    return OrderExecReport.Types.CmdResultCode.OrderNotFound;
                case OrderRejectReason.OffQuotes:
                    return OrderExecReport.Types.CmdResultCode.OffQuotes;
                case OrderRejectReason.ThrottlingLimits:
                    return OrderExecReport.Types.CmdResultCode.ThrottlingError;
                case OrderRejectReason.CloseOnly:
                    return OrderExecReport.Types.CmdResultCode.CloseOnlyTrading;
                case OrderRejectReason.TradeNotAllowed:
                    return OrderExecReport.Types.CmdResultCode.TradeNotAllowed;
                case OrderRejectReason.DealerTimeout:
                    return OrderExecReport.Types.CmdResultCode.DealingTimeout;
                case OrderRejectReason.SessionIsReadonly:
                    return OrderExecReport.Types.CmdResultCode.ReadOnlyAccount;
                case OrderRejectReason.OrderIsLocked:
                    return OrderExecReport.Types.CmdResultCode.OrderLocked;
                case OrderRejectReason.IncorrectExpiration:
                    return OrderExecReport.Types.CmdResultCode.IncorrectExpiration;
                case OrderRejectReason.IncorrectPrice:
                    return OrderExecReport.Types.CmdResultCode.IncorrectPrice;
                case OrderRejectReason.OrdersLimitExceeded:
                    return OrderExecReport.Types.CmdResultCode.ExceededOrderLimit;
                case OrderRejectReason.IncorrectRelatedOrderSymbol:
                    return OrderExecReport.Types.CmdResultCode.IncorrectSymbol;
                case OrderRejectReason.IncorrectCloseBySide:
                    return OrderExecReport.Types.CmdResultCode.IncorrectSide;
                // InvalidTradeRecordParameters has no closer engine code and is reported as
                // Unsupported.
                case OrderRejectReason.InvalidTradeRecordParameters:
                    return OrderExecReport.Types.CmdResultCode.Unsupported;
                case OrderRejectReason.IncorrectRelatedOrder:
                    return OrderExecReport.Types.CmdResultCode.OcoIncorrectRelatedId;
                case OrderRejectReason.Unsupported:
                    return OrderExecReport.Types.CmdResultCode.Unsupported;
                case OrderRejectReason.IncorrectTriggerTime:
                    return OrderExecReport.Types.CmdResultCode.IncorrectTriggerTime;
                case OrderRejectReason.UnknownTriggerOrder:
                    return OrderExecReport.Types.CmdResultCode.IncorrectTriggerOrderId;
                case OrderRejectReason.IncorrectTriggerType:
                    return OrderExecReport.Types.CmdResultCode.IncorrectConditionsForTrigger;
                // IncorrectAmountChange maps to Unsupported here. The InvalidAmountChange code is
                // only reached through the text matching below, for OtherPending messages.
                case OrderRejectReason.IncorrectAmountChange:
                    return OrderExecReport.Types.CmdResultCode.Unsupported;
                // OtherPending is the only reason that leaves the switch and goes on to the text
                // matching.
                case OrderRejectReason.OtherPending:
                    break;
                default:
                    return OrderExecReport.Types.CmdResultCode.UnknownError;
            }

            // The checks run in order and the first match wins. Some phrases overlap: a "...is not
            // supported" message matches InvalidRequest before the trigger-type checks further
            // down.
            if (message != null)
            {
                // NOTE: This is done as a temporary solution until the order errors are agreed upon and error message text normalized

                if (message == "Trade Not Allowed" || message == "Trade is not allowed!")
                    return OrderExecReport.Types.CmdResultCode.TradeNotAllowed;

                // Matching uses ordinal-free default StartsWith, EndsWith and Contains, all
                // case-sensitive. A change in the server's wording or capitalisation sends the
                // message on to the next rule and in the end to UnknownError.
                if (message.StartsWith("Not Enough Money"))
                    return OrderExecReport.Types.CmdResultCode.NotEnoughMoney;

                if (message.StartsWith("Rejected By Dealer"))
                    return OrderExecReport.Types.CmdResultCode.DealerReject;

                // Both ends must match. For example, "Dealer X did not respond." gives
                // DealingTimeout, while "Dealer did not respond" without the full stop does not
                // match this rule.
                if (message.StartsWith("Dealer") && message.EndsWith("did not respond."))
                    return OrderExecReport.Types.CmdResultCode.DealingTimeout;

                if (message.Contains("locked by another operation"))
                    return OrderExecReport.Types.CmdResultCode.OrderLocked;

                if (message.Contains("Invalid expiration"))
                    return OrderExecReport.Types.CmdResultCode.IncorrectExpiration;

                // Price precision messages get IncorrectPricePrecision, a code that no reject
                // reason above produces.
                if (message.StartsWith("Price precision"))
                    return OrderExecReport.Types.CmdResultCode.IncorrectPricePrecision;

                if (message.EndsWith("because close-only mode on"))
                    return OrderExecReport.Types.CmdResultCode.CloseOnlyTrading;

                // Either wording about the max visible amount gives IncorrectMaxVisibleVolume.
                if (message.StartsWith("Max visible amount is not valid for") ||
                    message.StartsWith("Max visible amount is valid only for"))
                    return OrderExecReport.Types.CmdResultCode.IncorrectMaxVisibleVolume;

                // This rule requires the suffix "was not found.", while the reason Other branch
                // accepts any text ending in "not found.".
                if (message.StartsWith("Order Not Found") || message.EndsWith("was not found."))
                    return OrderExecReport.Types.CmdResultCode.OrderNotFound;

                // Any of these four phrasings returns Unsupported. The Option case needs both its
                // prefix and the words "cannot be used".
                if (message.StartsWith("Invalid order type") ||
                    message.Contains("is not supported") ||
                    (message.StartsWith("Option") && message.Contains("cannot be used")) ||
                    message.StartsWith("OCO flag is used only for"))
                    return OrderExecReport.Types.CmdResultCode.Unsupported;

                // Amount-change errors match either by prefix or as this exact sentence.
                if (message.StartsWith("Invalid AmountChange") ||
                    message == "Cannot modify amount.")
                    return OrderExecReport.Types.CmdResultCode.InvalidAmountChange;

                // The exact-match rules compare the whole message, so any extra text or
                // punctuation makes them miss.
                if (message == "Account Is Readonly")
                    return OrderExecReport.Types.CmdResultCode.ReadOnlyAccount;

                if (message == "Internal server error")
                    return OrderExecReport.Types.CmdResultCode.InternalError;

                // A cancel request on a type that cannot be canceled maps to IncorrectType.
                if (message.StartsWith("Only Limit, Stop and StopLimit orders can be canceled."))
                    return OrderExecReport.Types.CmdResultCode.IncorrectType;

                if (message.Contains("was called too frequently"))
                    return OrderExecReport.Types.CmdResultCode.ThrottlingError;

                // A missing related id for an OCO request gives OcoRelatedIdNotFound.
                if (message.StartsWith("OCO flag requires to specify"))
                    return OrderExecReport.Types.CmdResultCode.OcoRelatedIdNotFound;

                // This rule expects an exclamation mark. The related-order rule further down
                // expects a full stop, and that punctuation is what sends the two "already has OCO
                // flag" messages to different codes.
                if (message.EndsWith("already has OCO flag!"))
                    return OrderExecReport.Types.CmdResultCode.OcoAlreadyExists;

                // Only this one price-side wording is recognised as IncorrectPrice. Other price
                // errors fall through to UnknownError.
                if (message.StartsWith("Buy price must be less than"))
                    return OrderExecReport.Types.CmdResultCode.IncorrectPrice;

                // A related order on another symbol gives IncorrectSymbol.
                if (message.Contains("has different Symbol"))
                    return OrderExecReport.Types.CmdResultCode.IncorrectSymbol;

                if (message.EndsWith("Remove OCO relation first.") ||
                    (message.StartsWith("Related order") && message.EndsWith("already has OCO flag.")))
                    return OrderExecReport.Types.CmdResultCode.OcoRelatedOrderAlreadyExists;

                // "No Dealer" is treated like "Rejected By Dealer" and gives DealerReject.
                if (message.StartsWith("No Dealer"))
                    return OrderExecReport.Types.CmdResultCode.DealerReject;

                // Trigger rules run in a fixed order: time, order id, order type, expiration, then
                // conditions. A message that fits more than one rule gets the code of the first.
                if (message.StartsWith("Trigger time cannot") || message.Contains("must have the same trigger time"))
                    return OrderExecReport.Types.CmdResultCode.IncorrectTriggerTime;

                if (message.StartsWith("Trigger Order Id"))
                    return OrderExecReport.Types.CmdResultCode.IncorrectTriggerOrderId;

                // The && operators bind tighter than ||, so each line here is its own alternative.
                if (message.Contains("Trigger Order") && message.Contains("Type must be") ||
                    message.StartsWith("Contingent orders with type") && message.EndsWith("are not supported.") ||
                    message.Contains("must have the same trigger type"))
                    return OrderExecReport.Types.CmdResultCode.IncorrectTriggerOrderType;

                // Reached only if the "Type must be" rule above did not match, so a message
                // mentioning both "Type must be" and "Expired" gives IncorrectTriggerOrderType.
                if (message.Contains("Trigger Order") && message.Contains("Expired"))
                    return OrderExecReport.Types.CmdResultCode.IncorrectExpiration;

                if (message.EndsWith("cannot be Contingent order"))
                    return OrderExecReport.Types.CmdResultCode.IncorrectConditionsForTrigger;

                // An OCO relation that the server refuses to create is reported as Unsupported,
                // not as an OCO code.
                if (message.StartsWith("Cannot create OCO relation between"))
                    return OrderExecReport.Types.CmdResultCode.Unsupported;

                // A self-referencing OCO relation is reported as an incorrect related id.
                if (message.StartsWith("OCO order cannot be related to itself"))
                    return OrderExecReport.Types.CmdResultCode.OcoIncorrectRelatedId;

                // Closing one position by another on the same side gives IncorrectSide.
                if (message == "Positions have the same side.")
                    return OrderExecReport.Types.CmdResultCode.IncorrectSide;
            }

            // Reached for OtherPending when the text is null or matches no rule above.
            return OrderExecReport.Types.CmdResultCode.UnknownError;
        }

        /// <summary>
        /// Builds the engine order snapshot used in execution reports. Nullable numeric fields are
        /// cast to nullable doubles, so an unset price or stop loss stays unset, while Swap and
        /// Commission default to 0. ExecAmount, LastFillPrice and LastFillAmount stay null when
        /// their source is null. A null order gives null.
        /// </summary>
        public static OrderInfo ToAlgo(this BusinessObjects.Order order)
        {
            if (order == null)
                return null;

            // A composite tag carries an instance key plus the user tag. A plain tag is passed
            // through whole, with an empty instance id.
            var userTag = order.Tag;
            var instanceTag = "";
            if (CompositeTag.TryParse(order.Tag, out var compTag))
            {
                instanceTag = compTag?.Key;
                userTag = compTag?.Tag;
            }

            // Terminal times use the configured trade time kind and are converted to UTC for the
            // engine.
            var timeKind = Config.Instance.Trading.TradeTimeKind;

            // Created and Modified are shifted from the trade time kind to UTC. Expired is
            // converted with ToUtcTicks directly. RemainingAmount and InitialAmount are always
            // sent, so an order with nothing left sends 0 rather than null.
            return new OrderInfo
            {
                Id = order.OrderId.ToString(),
                Symbol = order.Symbol?.UniqueName,
                Comment = order.Comment,
                InitialType = order.InitialType.ToAlgo(),
                Type = order.Type.ToAlgo(),
                Price = (double?)order.Price,
                StopPrice = (double?)order.StopPrice,
                Side = order.Side.ToAlgo(),
                Created = order.Created.TimeKindToUtc(timeKind).ToTimestamp(),
                Swap = (double)(order.Swap ?? 0),
                Modified = order.Modified?.TimeKindToUtc(timeKind).ToTimestamp(),
                StopLoss = (double?)order.StopLoss,
                TakeProfit = (double?)order.TakeProfit,
                Slippage = (double?)order.Slippage,
                Commission = (double)(order.Commission ?? 0),
                ExecAmount = (double?)order.ExecutedVolume,
                UserTag = userTag,
                InstanceId = instanceTag,
                RemainingAmount = (double)order.RemainingAmount,
                RequestedAmount = (double)order.InitialAmount,
                Expiration = order.Expired?.ToUtcTicks(),
                MaxVisibleAmount = order.MaxVisibleVolume,
                ExecPrice = (double?)order.AveragePrice,
                RequestedOpenPrice = (double?)order.ReqOpenPrice,

                Options = GetOptions(order),
                LastFillPrice = (double?)order.TradePrice,
                LastFillAmount = (double?)order.TradeAmount,
                ParentOrderId = order.ParentOrderId?.ToString(),
                OcoRelatedOrderId = order.RelatedOrderId?.ToString(),
                OtoTrigger = GetOtoTrigger(order),
            };
        }

        /// <summary>
        /// Builds the option flags for a live order from its separate flags. Starting from 0 means
        /// an order with none of them set is sent with no options at all.
        /// </summary>
        static OrderOptions GetOptions(BusinessObjects.Order order)
        {
            OrderOptions options = 0;

            // The immediate-or-cancel option is set only for Limit and StopLimit orders, even if
            // the flag is set on another order type.
            if ((order.Type == OrderType.Limit || order.Type == OrderType.StopLimit) && order.ImmediateOrCancel)
                options |= OrderOptions.ImmediateOrCancel;

            // MarketWithSlippage is copied as it is, for every order type.
            if (order.MarketWithSlippage)
                options |= OrderOptions.MarketWithSlippage;

            // MaxVisibleAmount is set because a max visible volume is present, not from a separate
            // flag. A value of 0 still counts as present.
            if (order.MaxVisibleVolume != null)
                options |= OrderOptions.MaxVisibleAmount;

            // The OneCancelsTheOther and ContingentOrder options follow their flags directly,
            // unlike the history version, which takes OCO from RelatedOrderId.
            if (order.OneCancelsTheOtherFlag)
                options |= OrderOptions.OneCancelsTheOther;

            if (order.ContingentOrderFlag)
                options |= OrderOptions.ContingentOrder;

            return options;
        }

        /// <summary>
        /// Returns the trigger of a contingent order, or null when there is none. TriggerTime and
        /// OrderIdTriggeredBy stay null when unset. The trigger type goes through
        /// ToAlgo(ContingentOrderTriggerType), which throws on unknown kinds.
        /// </summary>
        static ContingentOrderTrigger GetOtoTrigger(BusinessObjects.Order order)
        {
            // A trigger is sent only for contingent orders that have a trigger type.
            if (!order.ContingentOrderFlag || order.TriggerType == null)
                return null;

            return new ContingentOrderTrigger
            {
                Type = order.TriggerType.Value.ToAlgo(),

                TriggerTime = order.TriggerTime?.ToUtcTicks(),
                OrderIdTriggeredBy = order.OrderIdTriggeredBy?.ToString()
            };
        }

        /// <summary>
        /// Maps the three supported trigger kinds. Any other kind throws ArgumentException.
        /// ToClientContingentOrderTriggerType gives the same results but throws
        /// NotImplementedException.
        /// </summary>
        public static ContingentOrderTrigger.Types.TriggerType ToAlgo(this ContingentOrderTriggerType type)
        {
            switch (type)
            {
                case ContingentOrderTriggerType.OnPendingOrderExpired: return ContingentOrderTrigger.Types.TriggerType.OnPendingOrderExpired;
                case ContingentOrderTriggerType.OnPendingOrderPartiallyFilled: return ContingentOrderTrigger.Types.TriggerType.OnPendingOrderPartiallyFilled;
                case ContingentOrderTriggerType.OnTime: return ContingentOrderTrigger.Types.TriggerType.OnTime;
                default: throw new ArgumentException("Unsupported trigger type: " + type);
            }
        }

        /// <summary>
        /// Maps the five order kinds, with Position counted as an order type on both sides.
        /// Anything else throws ArgumentException, which aborts the order conversion that called
        /// it.
        /// </summary>
        public static OrderInfo.Types.Type ToAlgo(this OrderType type)
        {
            return type switch
            {
                OrderType.Limit => OrderInfo.Types.Type.Limit,
                OrderType.Market => OrderInfo.Types.Type.Market,
                OrderType.Stop => OrderInfo.Types.Type.Stop,
                OrderType.StopLimit => OrderInfo.Types.Type.StopLimit,
                OrderType.Position => OrderInfo.Types.Type.Position,
                _ => throw new ArgumentException("Unsupported order type: " + type),
            };
        }

        /// <summary>
        /// Any value other than Buy maps to Sell.
        /// </summary>
        public static OrderInfo.Types.Side ToAlgo(this OrderSide side)
        {
            return side switch
            {
                OrderSide.Buy => OrderInfo.Types.Side.Buy,
                _ => OrderInfo.Types.Side.Sell,
            };
        }

        /// <summary>
        /// Builds the engine position from a net position. There is no null check, so the position
        /// must not be null; ToAlgo(NetPositionReport) checks before calling. The price depends on
        /// the side: a Buy position with BuyPrice 1.2 sends 1.2, and a Sell position with no
        /// SellPrice sends 0.
        /// </summary>
        public static PositionInfo ToAlgo(this NetPosition position)
        {
            // This reads TradeTimeKind from the global Config singleton instead of taking it as a
            // parameter.
            var timeKind = Config.Instance.Trading.TradeTimeKind;
            return new PositionInfo()
            {
                Id = position.PosID,
                Symbol = position.Symbol?.UniqueName,
                Side = position.Side.ToAlgo(),
                Volume = position.Volume,
                Price = (position.Side == OrderSide.Buy ? position.BuyPrice : position.SellPrice) ?? 0,
                Commission = position.Commission,
                Swap = position.Swap,
                Modified = position.PosModified?.TimeKindToUtc(timeKind).ToTimestamp()
            };
        }

        /// <summary>
        /// Wraps a position update for the engine. A null report or a report without a position
        /// gives null. The report type becomes the exec action through the PosReportType mapping
        /// below.
        /// </summary>
        public static PositionExecReport ToAlgo(this NetPositionReport positionReport)
        {
            if (positionReport?.Position == null)
                return null;

            return new PositionExecReport
            {
                PositionCopy = positionReport.Position.ToAlgo(),
                ExecAction = positionReport.PosReportType.ToAlgo()
            };
        }

        /// <summary>
        /// Reuses the order exec actions for positions. Create, modify, cancel, close and split map
        /// to Opened, Modified, Canceled, Closed and Splitted. Any other report type becomes None
        /// rather than throwing.
        /// </summary>
        static OrderExecReport.Types.ExecAction ToAlgo(this PosReportType type)
        {
            return type switch
            {
                PosReportType.CreatePosition => OrderExecReport.Types.ExecAction.Opened,
                PosReportType.ModifyPosition => OrderExecReport.Types.ExecAction.Modified,
                PosReportType.CancelPosition => OrderExecReport.Types.ExecAction.Canceled,
                PosReportType.ClosePosition => OrderExecReport.Types.ExecAction.Closed,
                PosReportType.Split => OrderExecReport.Types.ExecAction.Splitted,
                _ => OrderExecReport.Types.ExecAction.None,
            };
        }

        /// <summary>
        /// Converts a balance change notification, sending both the resulting balance and the
        /// transaction amount along with the currency and type.
        /// </summary>
        public static BalanceOperation ToAlgo(this BalanceNotification notification)
        {
            if (notification == null)
                return null;
            return new BalanceOperation
            {
                Balance = notification.Balance,
                Currency = notification.TransactionCurrency,
                TransactionAmount = notification.TransactionAmount,
                Type = notification.TransactionType.ToAlgo(),
            };
        }

        /// <summary>
        /// Only deposit or withdrawal and dividend are told apart. Every other transaction type is
        /// sent as DepositWithdrawal.
        /// </summary>
        public static BalanceOperation.Types.Type ToAlgo(this BalanceTransactionType type)
        {
            return type switch
            {
                BalanceTransactionType.DepositWithdrawal => BalanceOperation.Types.Type.DepositWithdrawal,
                BalanceTransactionType.Dividend => BalanceOperation.Types.Type.Dividend,
                _ => BalanceOperation.Types.Type.DepositWithdrawal,
            };
        }

        /// <summary>
        /// Builds the engine's trade history record from a terminal trade transaction. IsEmulated
        /// is always false for records built here. The tag is split the same way as for orders, and
        /// the order options are rebuilt by GetOptions(TradeTransaction). A null transaction gives
        /// null.
        /// </summary>
        public static TradeReportInfo ToAlgo(this TradeTransaction transaction)
        {
            if (transaction == null)
                return null;

            // For margin cross conversion and collateral, the currency goes in the Symbol field
            // instead of a symbol name.
            var isMargCrossConversion = transaction.Type == TradeTransactionType.MarginCrossConversion ||
                                        transaction.Type == TradeTransactionType.MarginCrossCollateral;

            var tag = transaction.Tag;
            string instanceTag = "";
            if (CompositeTag.TryParse(transaction.Tag, out var compTag))
            {
                instanceTag = compTag?.Key;
                tag = compTag?.Tag;
            }

            var timeKind = Config.Instance.Trading.TradeTimeKind;

            // CommissionCurrency falls back from the commission currency to the destination asset
            // currency and then to the transaction currency, so a record with only a transaction
            // currency of USD still sends USD. Every timestamp is shifted from the trade time kind
            // to UTC, and both sides go through ToAlgo(OrderSide), which sends any value other
            // than Buy as Sell.
            return new TradeReportInfo
            {
                IsEmulated = false,
                Id = transaction.TradeTransactionId,
                OrderId = transaction.OrderId,
                Symbol = isMargCrossConversion ? transaction.TransactionCurrency : transaction.SymbolName,
                TransactionReason = transaction.Reason.ToAlgo(),
                ReportType = transaction.Type.ToAlgo(),
                TakeProfit = transaction.TakeProfit,
                StopLoss = transaction.StopLoss,
                Comment = transaction.Comment,
                Commission = transaction.Commission,
                CommissionCurrency = transaction.CommissionCurrency ?? transaction.DstAssetCurrency ?? transaction.TransactionCurrency,
                OpenQuantity = transaction.Amount,
                PositionCloseQuantity = transaction.PositionLastAmount,
                PositionClosePrice = transaction.PositionClosePrice,
                Swap = transaction.Swap,
                RemainingQuantity = transaction.LeavesAmount,
                AccountBalance = transaction.AccountBalance,
                ActionId = transaction.ActionId,
                DstAssetAmount = transaction.DstAssetAmount,
                DstAssetCurrency = transaction.DstAssetCurrency,
                DstAssetMovement = transaction.DstAssetMovement,
                Expiration = transaction.Expiration?.TimeKindToUtc(timeKind).ToTimestamp(),
                OrderOptions = GetOptions(transaction),
                MarginCurrency = transaction.MarginCurrency,
                MaxVisibleQuantity = transaction.MaxVisibleQuantity,
                OrderOpened = transaction.OrderCreated.TimeKindToUtc(timeKind).ToTimestamp(),
                OrderFillPrice = transaction.OrderFillPrice,
                OrderLastFillAmount = transaction.OrderLastFillAmount,
                OrderModified = transaction.OrderModified.TimeKindToUtc(timeKind).ToTimestamp(),
                PositionById = transaction.PositionById,
                PositionClosed = transaction.PositionClosed.TimeKindToUtc(timeKind).ToTimestamp(),
                PositionId = transaction.PositionId,
                PositionLeavesQuantity = transaction.PositionLeavesAmount,
                PositionModified = transaction.PositionModified.TimeKindToUtc(timeKind).ToTimestamp(),
                PositionOpened = transaction.PositionOpened.TimeKindToUtc(timeKind).ToTimestamp(),
                PositionQuantity = transaction.PositionAmount,
                PositionOpenPrice = transaction.PositionOpenPrice,
                PositionRemainingPrice = transaction.PosRemainingPrice,
                PositionRemainingSide = transaction.PosRemainingSide.ToAlgo(),
                Price = transaction.Price,
                ProfitCurrency = transaction.ProfitCurrency,
                RequestedClosePrice = transaction.ReqClosePrice,
                RequestedCloseQuantity = transaction.ReqCloseQuantity,
                RequestedOpenPrice = transaction.ReqOpenPrice,
                SrcAssetAmount = transaction.SrcAssetAmount,
                SrcAssetCurrency = transaction.SrcAssetCurrency,
                SrcAssetMovement = transaction.SrcAssetMovement,
                OrderSide = transaction.OrderSide.ToAlgo(),
                OrderType = transaction.OrderType.ToAlgo(),
                RequestedOpenQuantity = transaction.ReqOpenQuantity,
                StopPrice = transaction.StopPrice,
                Tag = tag,
                InstanceId = instanceTag,
                TransactionAmount = transaction.TransactionAmount,
                TransactionCurrency = transaction.TransactionCurrency,
                TransactionTime = transaction.FillTime.TimeKindToUtc(timeKind).ToTimestamp(),
                RequestedOrderType = transaction.InitialOrderType.ToAlgo(),
                SplitRatio = transaction.SplitRatio,
                Tax = transaction.Tax,
                Slippage = transaction.Slippage,
                OcoRelatedOrderId = transaction.RelatedOrderId?.ToString(),
                MarginToBalanceConversionRate = transaction.MarginCurrencyToBalanceConversionRate,
            };
        }

        /// <summary>
        /// Maps history record types. SwapApplied is sent as TradeModified. Any type not listed,
        /// including PositionClosed and Credit, becomes NoType, so those come back from the engine
        /// as None.
        /// </summary>
        public static TradeReportInfo.Types.ReportType ToAlgo(this TradeTransactionType type)
        {
            switch (type)
            {
                case TradeTransactionType.OrderOpened:
                    return TradeReportInfo.Types.ReportType.OrderOpened;
                case TradeTransactionType.OrderActivated:
                    return TradeReportInfo.Types.ReportType.OrderActivated;
                case TradeTransactionType.OrderFilled:
                    return TradeReportInfo.Types.ReportType.OrderFilled;
                case TradeTransactionType.OrderCanceled:
                    return TradeReportInfo.Types.ReportType.OrderCanceled;
                case TradeTransactionType.OrderExpired:
                    return TradeReportInfo.Types.ReportType.OrderExpired;
                case TradeTransactionType.TradeModified:
                    return TradeReportInfo.Types.ReportType.TradeModified;
                case TradeTransactionType.Balance:
                    return TradeReportInfo.Types.ReportType.BalanceTransaction;
                case TradeTransactionType.SwapApplied:
                    return TradeReportInfo.Types.ReportType.TradeModified;
                case TradeTransactionType.PositionOpened:
                    return TradeReportInfo.Types.ReportType.PositionOpened;
                default:
                    return TradeReportInfo.Types.ReportType.NoType;
            }
        }

        /// <summary>
        /// Maps transaction reasons. Reasons not listed, such as Rollover or OneCancelsTheOther,
        /// become NoReason. The reverse mapping recognises more reasons than this one produces.
        /// </summary>
        public static TradeReportInfo.Types.Reason ToAlgo(this TradeTransactionReason reason)
        {
            switch (reason)
            {
                case TradeTransactionReason.ClientRequest: return TradeReportInfo.Types.Reason.ClientRequest;
                case TradeTransactionReason.DealerDecision: return TradeReportInfo.Types.Reason.DealerDecision;
                case TradeTransactionReason.StopOut: return TradeReportInfo.Types.Reason.StopOut;
                case TradeTransactionReason.TakeProfitActivation: return TradeReportInfo.Types.Reason.TakeProfitActivation;
                case TradeTransactionReason.StopLossActivation: return TradeReportInfo.Types.Reason.StopLossActivation;
                case TradeTransactionReason.PendingOrderActivation: return TradeReportInfo.Types.Reason.PendingOrderActivation;
                case TradeTransactionReason.Expired: return TradeReportInfo.Types.Reason.Expired;
                default: return TradeReportInfo.Types.Reason.NoReason;
            }
        }

        /// <summary>
        /// Builds option flags for a history record. Unlike the live-order version,
        /// ImmediateOrCancel is taken as recorded, for any order type.
        /// </summary>
        static OrderOptions GetOptions(TradeTransaction report)
        {
            OrderOptions options = 0;

            if (report.ImmediateOrCancel)
                options |= OrderOptions.ImmediateOrCancel;

            if (report.MarketWithSlippage)
                options |= OrderOptions.MarketWithSlippage;

            if (report.MaxVisibleQuantity != null)
                options |= OrderOptions.MaxVisibleAmount;

            // In trade history, having a related order id is what marks an order as
            // one-cancels-the-other.
            if (report.RelatedOrderId != null)
                options |= OrderOptions.OneCancelsTheOther;

            return options;
        }

        /// <summary>
        /// Converts a contingent order trigger report. Its times are shifted from the trade time
        /// kind to UTC, and Price, StopPrice and the optional ids stay null when unset. The trigger
        /// type goes through ToClientContingentOrderTriggerType, which throws on an unsupported
        /// kind.
        /// </summary>
        public static TriggerReportInfo ToAlgo(this ContingentOrderTriggerReport report)
        {
            if (report == null)
            {
                return null;
            }

            var timeKind = Config.Instance.Trading.TradeTimeKind;
            return new TriggerReportInfo()
            {
                Id = report.Id,
                ContingentOrderId = report.ContingentOrderId.ToString(),
                TransactionTime = report.TransactionTime.TimeKindToUtc(timeKind).ToTimestamp(),
                TriggerType = ToClientContingentOrderTriggerType(report.TriggerType),
                TriggerState = report.TriggerState.ToAlgo(),
                TriggerTime = report.TriggerTime?.TimeKindToUtc(timeKind).ToTimestamp(),
                OrderIdTriggeredBy = report.OrderIdTriggeredBy?.ToString(),
                Symbol = report.SymbolName,
                Type = report.Type.ToAlgo(),
                Side = report.Side.ToAlgo(),
                Price = (double?)report.Price,
                StopPrice = (double?)report.StopPrice,
                Amount = (double)report.Amount,
                RelatedOrderId = report.RelatedOrderId?.ToString()
            };
        }

        /// <summary>
        /// Only Successful is kept as it is. Every other trigger state is reported as Failed.
        /// </summary>
        public static TriggerReportInfo.Types.TriggerResultState ToAlgo(this TriggerResultState triggerResultState)
        {
            switch (triggerResultState)
            {
                case TriggerResultState.Successful:
                    return TriggerReportInfo.Types.TriggerResultState.Successful;
                default:
                    return TriggerReportInfo.Types.TriggerResultState.Failed;
            }
        }

        /// <summary>
        /// Same three-way mapping as ToAlgo(ContingentOrderTriggerType), used for trigger reports.
        /// An unknown kind throws NotImplementedException rather than ArgumentException.
        /// </summary>
        public static ContingentOrderTrigger.Types.TriggerType ToClientContingentOrderTriggerType(this ContingentOrderTriggerType triggerType)
        {
            switch (triggerType)
            {
                case ContingentOrderTriggerType.OnPendingOrderExpired:
                    return ContingentOrderTrigger.Types.TriggerType.OnPendingOrderExpired;
                case ContingentOrderTriggerType.OnPendingOrderPartiallyFilled:
                    return ContingentOrderTrigger.Types.TriggerType.OnPendingOrderPartiallyFilled;
                case ContingentOrderTriggerType.OnTime:
                    return ContingentOrderTrigger.Types.TriggerType.OnTime;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Builds the engine plugin configuration. The key, main symbol, mapping and permissions
        /// each pass through a converter that returns null for null input. A null InstanceId is
        /// sent as an empty string. Both timeframes use ToAlgo(AlgoTimeframe), which falls back to
        /// Ticks. A null config gives null.
        /// </summary>
        public static PluginConfig ToAlgo(this AlgoPluginConfig config)
        {
            if (config == null)
                return null;
            var algoConfig = new PluginConfig
            {
                Key = config.Key.ToAlgo(),
                Timeframe = config.Timeframe.ToAlgo(),
                ModelTimeframe = config.ModelTimeframe.ToAlgo(),
                MainSymbol = config.MainSymbol.ToAlgo(),
                SelectedMapping = config.SelectedMapping.ToAlgo(),
                InstanceId = config.InstanceId ?? string.Empty,
                Permissions = config.Permissions.ToAlgo(),
            };

            // Properties with no engine equivalent become null and are dropped rather than sent.
            if (config.Properties is not null)
                algoConfig.Properties.AddRange(config.Properties.Select(p => p.ToAlgo()).Where(p => p != null));
            return algoConfig;
        }

        /// <summary>
        /// Packs one plugin property into a protobuf Any, choosing the message type by the
        /// property's runtime class. Patterns are tested in order and the first match wins, so a
        /// subclass placed after its base class would take the base class branch. Colours go out as
        /// ARGB integers, and line style and marker size go through their enum mappings.
        /// ToTerminalProperty is the inverse.
        /// </summary>
        public static Any ToAlgo(this AlgoPropertyConfig property)
        {
            IMessage value = property switch
            {
                AlgoBoolParameterConfig par => new BoolParameterConfig { PropertyId = par.Id, Value = par.Value },
                AlgoInt32ParameterConfig par => new Int32ParameterConfig { PropertyId = par.Id, Value = par.Value },
                AlgoNullableInt32ParameterConfig par => new NullableInt32ParameterConfig { PropertyId = par.Id, Value = par.Value },
                AlgoDoubleParameterConfig par => new DoubleParameterConfig { PropertyId = par.Id, Value = par.Value },
                AlgoNullableDoubleParameterConfig par => new NullableDoubleParameterConfig { PropertyId = par.Id, Value = par.Value },
                AlgoStringParameterConfig par => new StringParameterConfig { PropertyId = par.Id, Value = par.Value },
                AlgoEnumParameterConfig par => new EnumParameterConfig { PropertyId = par.Id, Value = par.Value },
                AlgoFileParameterConfig par => new FileParameterConfig { PropertyId = par.Id, FileName = par.FileName },

                AlgoBarToBarInputConfig input => new BarToBarInputConfig { PropertyId = input.Id, SelectedSymbol = input.SelectedSymbol.ToAlgo(), SelectedMapping = input.SelectedMapping.ToAlgo() },
                AlgoBarToDoubleInputConfig input => new BarToDoubleInputConfig { PropertyId = input.Id, SelectedSymbol = input.SelectedSymbol.ToAlgo(), SelectedMapping = input.SelectedMapping.ToAlgo() },

                AlgoColoredLineOutputConfig output => new ColoredLineOutputConfig { PropertyId = output.Id, IsEnabled = output.IsEnabled, LineColorArgb = output.LineColor.ToArgb(), LineThickness = output.LineThickness, LineStyle = output.LineStyle.ToAlgo() },
                AlgoMarkerSeriesOutputConfig output => new MarkerSeriesOutputConfig { PropertyId = output.Id, IsEnabled = output.IsEnabled, LineColorArgb = output.LineColor.ToArgb(), LineThickness = output.LineThickness, MarkerSize = output.MarkerSize.ToAlgo() },

                _ => null
            };
            // An unknown property type yields null, and the Any wrapper is not created.
            return value is null ? null : Any.Pack(value);
        }

        /// <summary>
        /// Maps line style, and an unknown style is sent as Solid. The reverse mapping also knows
        /// UnknownLineStyle, which this direction never produces.
        /// </summary>
        public static Metadata.Types.LineStyle ToAlgo(this AlgoLineStyle style)
        {
            return style switch
            {
                AlgoLineStyle.Solid => Metadata.Types.LineStyle.Solid,
                AlgoLineStyle.Dots => Metadata.Types.LineStyle.Dots,
                AlgoLineStyle.DotsRare => Metadata.Types.LineStyle.DotsRare,
                AlgoLineStyle.DotsVeryRare => Metadata.Types.LineStyle.DotsVeryRare,
                AlgoLineStyle.Lines => Metadata.Types.LineStyle.Lines,
                AlgoLineStyle.LinesDots => Metadata.Types.LineStyle.LinesDots,
                _ => Metadata.Types.LineStyle.Solid,
            };
        }

        /// <summary>
        /// Maps marker size. An unknown size becomes Medium.
        /// </summary>
        public static Metadata.Types.MarkerSize ToAlgo(this AlgoMarkerSize markerSize)
        {
            return markerSize switch
            {
                AlgoMarkerSize.Small => Metadata.Types.MarkerSize.Small,
                AlgoMarkerSize.Medium => Metadata.Types.MarkerSize.Medium,
                AlgoMarkerSize.Large => Metadata.Types.MarkerSize.Large,
                _ => Metadata.Types.MarkerSize.Medium,
            };
        }

        /// <summary>
        /// Copies the package id and descriptor id of a plugin key. A null key gives null.
        /// </summary>
        public static PluginKey ToAlgo(this AlgoPluginKey key)
        {
            if (key == null)
                return null;
            return new PluginKey
            {
                PackageId = key.PackageId,
                DescriptorId = key.DescriptorId
            };
        }

        /// <summary>
        /// Copies a symbol choice. The origin conversion throws ArgumentException on an unknown
        /// origin.
        /// </summary>
        public static SymbolConfig ToAlgo(this AlgoSymbolConfig config)
        {
            if (config == null)
                return null;

            return new SymbolConfig
            {
                Name = config.Name,
                Origin = config.Origin.ToAlgo(),
            };
        }

        /// <summary>
        /// A mapping key is a pair of reduction keys. Either one may be null, because
        /// ToAlgo(AlgoReductionKey) returns null for a null key, and the engine field is then left
        /// empty.
        /// </summary>
        public static MappingKey ToAlgo(this AlgoMappingKey key)
        {
            if (key == null)
                return null;
            return new MappingKey()
            {
                PrimaryReduction = key.PrimaryReduction.ToAlgo(),
                SecondaryReduction = key.SecondaryReduction.ToAlgo(),
            };
        }

        /// <summary>
        /// Copies the package id and descriptor id of a reduction.
        /// </summary>
        public static ReductionKey ToAlgo(this AlgoReductionKey key)
        {
            if (key == null)
                return null;
            return new ReductionKey
            {
                PackageId = key.PackageId,
                DescriptorId = key.DescriptorId
            };
        }

        /// <summary>
        /// Copies the two permission flags, TradeAllowed and Isolated. A null permission set gives
        /// null.
        /// </summary>
        public static PluginPermissions ToAlgo(this AlgoPluginPermissions permissions)
        {
            if (permissions == null)
                return null;
            return new PluginPermissions 
            { 
                TradeAllowed = permissions.TradeAllowed,
                Isolated = permissions.Isolated,
            };
        }

        /// <summary>
        /// Builds an engine quote from a feed tick with depth. Bids and asks are packed into byte
        /// buffers by GetBids and GetAsks, and a null depth gives empty buffers. IndicativeBidAsk
        /// marks both sides indicative, while IndicativeBid or IndicativeAsk marks one side only. A
        /// null tick gives null.
        /// </summary>
        public static QuoteInfo ToAlgo(this FeedTick tick, TradeTimeKind timeKind)
        {
            if (tick == null)
                return null;

            // The tick time is shifted from the trade time kind to UTC and passed as raw ticks.
            var time = new Algo.Domain.UtcTicks(tick.Time.TimeKindToUtc(timeKind).Ticks);
            // The local receive time is taken when the quote is converted, not when the tick
            // arrived.
            var localTime = DateTime.UtcNow;

            var bids = GetBids(tick.Level2);
            var asks = GetAsks(tick.Level2);

            return new QuoteInfo(tick.Symbol, time, bids, asks, localTime)
            {
                IsBidIndicative = tick.TickType == TickType.IndicativeBid || tick.TickType == TickType.IndicativeBidAsk,
                IsAskIndicative = tick.TickType == TickType.IndicativeAsk || tick.TickType == TickType.IndicativeBidAsk
            };
        }

        /// <summary>
        /// Builds an engine quote from a compact tick with at most one price per side, under the
        /// symbol the caller supplies. The tick's Time holds raw DateTime ticks in the trade time
        /// kind and is shifted to UTC. For example, a tick with Ask 1.2, AskVolume 5 and no Bid
        /// gives a 16-byte ask buffer and an empty bid buffer.
        /// </summary>
        public static QuoteInfo ToAlgo(this EasyTick tick, string symbol, TradeTimeKind timeKind)
        {
            var time = new Algo.Domain.UtcTicks(new DateTime(tick.Time).TimeKindToUtc(timeKind).Ticks);
            var localTime = DateTime.UtcNow;

            // A missing volume defaults to 1 so the band still carries the price. A missing price
            // yields an empty array instead of a band.
            var bids = tick.Bid != null ? GetBidsAsks(new QuoteBand(tick.Bid.Value, tick.BidVolume ?? 1)) : Array.Empty<byte>();
            var asks = tick.Ask != null ? GetBidsAsks(new QuoteBand(tick.Ask.Value, tick.AskVolume ?? 1)) : Array.Empty<byte>();

            return new QuoteInfo(symbol, time, bids, asks, localTime)
            {
                IsBidIndicative = tick.TickType == TickType.IndicativeBid || tick.TickType == TickType.IndicativeBidAsk,
                IsAskIndicative = tick.TickType == TickType.IndicativeAsk || tick.TickType == TickType.IndicativeBidAsk
            };
        }

        /// <summary>
        /// Packs the bid side of the depth, highest price first, so the best bid is at index 0.
        /// Each level becomes a QuoteBand of price and volume. A null depth or one with no bid
        /// levels gives an empty buffer.
        /// </summary>
        private static byte[] GetBids(IEnumerable<FeedLevel2> level2)
        {
            if (level2 == null)
                return Array.Empty<byte>();
            var bands = level2.Where(l => l.Type == PriceType.Bid)
                .OrderByDescending(l => l.Price)
                .Select(l => new QuoteBand((double)l.Price, l.Volume))
                .ToArray();

            var bandCount = bands.Length;

            // Each QuoteBand is reinterpreted as two doubles, price then volume, so every band
            // takes 16 bytes. Three bands give a 48-byte buffer.
            var bytes = new byte[sizeof(double) * 2 * bandCount];

            // MemoryMarshal.Cast writes the bands straight into the byte array. The buffer length
            // must stay an exact multiple of the QuoteBand size, or the span comes out shorter
            // than bandCount.
            var span = MemoryMarshal.Cast<byte, QuoteBand>(bytes);
            // The bands are copied one by one through the span, so the byte buffer holds them in
            // the sorted order.
            for (int i = 0; i < bandCount; i++)
                span[i] = bands[i];
            return bytes;
        }

        /// <summary>
        /// Packs the ask side, lowest price first, so the best ask is at index 0. It is otherwise
        /// identical to GetBids, including the empty buffer for a null depth or no ask levels.
        /// </summary>
        private static byte[] GetAsks(IEnumerable<FeedLevel2> level2)
        {
            if (level2 == null)
                return Array.Empty<byte>();
            var bands = level2.Where(l => l.Type == PriceType.Ask)
                .OrderBy(l => l.Price)
                .Select(l => new QuoteBand((double)l.Price, l.Volume))
                .ToArray();

            var bandCount = bands.Length;

            var bytes = new byte[sizeof(double) * 2 * bandCount];

            var span = MemoryMarshal.Cast<byte, QuoteBand>(bytes);
            for (int i = 0; i < bandCount; i++)
                span[i] = bands[i];
            return bytes;
        }

        private static byte[] GetBidsAsks(in QuoteBand band)
        {
            // This is the single-band form of GetBids/GetAsks, using the same 16-byte layout.
            var bytes = new byte[sizeof(double) * 2];

            var span = MemoryMarshal.Cast<byte, QuoteBand>(bytes);
            // The buffer is sized for exactly one band, so index 0 is the only slot in the span.
            span[0] = band;

            return bytes;
        }

        /// <summary>
        /// Converts one side of a bar. Volume becomes RealVolume, and CloseTimeRaw is the period
        /// end computed by GetPeriodEndTimeInTicks from the same open time, adjusted or not. A null
        /// bar gives null.
        /// </summary>
        public static BarData ToAlgo(this EasyBar easyBar, BarPeriod barPeriod, TradeTimeKind timeKind)
        {
            if (easyBar == null)
                return null;
            // Only some periods are shifted to UTC. The rest keep their raw open time.
            var time = barPeriod.IsTimezoneAdjustmentRequired() ? new DateTime(easyBar.Time).TimeKindToUtc(timeKind) : new DateTime(easyBar.Time);
            return new BarData 
            { 
                OpenTimeRaw = time.Ticks,
                CloseTimeRaw = barPeriod.GetPeriodEndTimeInTicks(time.Ticks),
                High = easyBar.High, 
                Low = easyBar.Low,
                Open = easyBar.Open,
                Close = easyBar.Close,
                RealVolume = easyBar.Volume,
            };
        }

        /// <summary>
        /// Builds a bar update with the ask and bid bars of one period. A missing pair bar or a
        /// missing side leaves that data null. The version is copied through unchanged, and both
        /// bars share the update's period for their timezone handling.
        /// </summary>
        public static BarUpdate ToAlgo(this PairBarUpdate update, uint version, TradeTimeKind timeKind)
        {
            if (update == null)
                return null;

            return new BarUpdate 
            { 
                Symbol = update.Symbol,
                Timeframe = update.Period.ToAlgo(), 
                AskData = update.PairBar?.AskBar?.ToAlgo(update.Period, timeKind),
                BidData = update.PairBar?.BidBar?.ToAlgo(update.Period, timeKind),
                IsClosed = update.IsClosedBarUpdate, 
                Version = version, 
            };
        }

        /// <summary>
        /// Overwrites a terminal symbol in place with the engine's description. It is the reverse
        /// of ToAlgo(Symbol) and is also used by ToTerminal to fill a new symbol. If either
        /// argument is null, the symbol is left untouched. The enum conversions throw on unknown
        /// values, and fields assigned before the throw keep their new values.
        /// </summary>
        public static void Update(this Symbol symbol, ISymbolInfo si, ICurrencyProvider currencyProvider)
        {
            if (symbol == null || si == null)
                return;

            symbol.UniqueName = si.Name;
            // An existing display name is kept, and only an empty one is replaced by the symbol
            // name.
            if (String.IsNullOrEmpty(symbol.DisplayName))
            {
                string name = si.Name;
                symbol.DisplayName = name;
            }
            // TradingMode is derived from TradeAllowed through GetTradingMode rather than copied.
            symbol.TradingMode = GetTradingMode(si);
            symbol.MarginCurrency = si.MarginCurrency;
            symbol.ProfitCurrency = si.ProfitCurrency;
            symbol.Precision = si.Digits;
            // The lot size is truncated to int here. A fractional LotSize therefore does not
            // round-trip through ToAlgo.
            symbol.ContractSize = (int)si.LotSize;
            // This is the inverse of the lot conversion in ToAlgo(Symbol). For example, 0.01 lots
            // × 100000 gives 1000 units.
            symbol.MinTradeVolume = si.MinVolume * si.LotSize;
            symbol.MaxTradeVolume = si.MaxVolume * si.LotSize;
            symbol.TradeAmountStep = si.VolumeStep * si.LotSize;
            symbol.Description = si.Description;
            symbol.SecurityName = si.Security;
            symbol.GroupSortOrder = si.GroupSortOrder;
            symbol.SortOrder = si.SortOrder;
            symbol.DefaultSlippage = si.Slippage;
            // The slippage, commission, margin and swap types use the ToTerminal enum mappings.
            // Because of them, the PerMillion, FixedPerTrade, Spread and Money types never come
            // back from the engine.
            symbol.SlippageType = si.SlippageType.ToTerminal();
            symbol.CommissionValue = si.Commission;
            symbol.CommissionValueForLimits = si.LimitsCommission;
            symbol.CommissionType = si.CommissionType.ToTerminal();
            symbol.MinCommission = si.MinCommission;
            symbol.MinCommissionCurrency = si.MinCommissionCurr;
            symbol.MarginMode = si.MarginMode.ToTerminal();
            symbol.MarginFactor = si.MarginFactor;
            symbol.MarginHedged = si.MarginHedged;
            symbol.StopOrderMarginReduction = si.StopOrderMarginReduction;
            symbol.HiddenLimitOrderMarginReduction = si.HiddenLimitOrderMarginReduction;
            symbol.IsSwapEnabled = si.SwapEnabled;
            symbol.SwapType = si.SwapType.ToTerminal();
            symbol.SwapSizeLong = si.SwapSizeLong;
            symbol.SwapSizeShort = si.SwapSizeShort;
            symbol.TripleSwapDay = si.TripleSwapDay;
            // Currency setup runs last, after MarginCurrency, ProfitCurrency and the other fields
            // have been assigned above.
            symbol.InitCurrencies(currencyProvider);
        }

        /// <summary>
        /// Creates a new symbol and fills it through Update with the engine's description. A null
        /// engine symbol gives null rather than an empty symbol.
        /// </summary>
        public static Symbol ToTerminal(this ISymbolInfo si, ICurrencyProvider currencyProvider)
        {
            if (si == null)
                return null;

            var symbol = new Symbol();
            symbol.Update(si, currencyProvider);
            return symbol;
        }

        private static TradingMode GetTradingMode(this ISymbolInfo si)
        {
            // A symbol that does not allow trading is still usable in close-only mode.
            if (!si.TradeAllowed)
                return TradingMode.CloseOnly;
            else
                return TradingMode.Enabled;
        }

        /// <summary>
        /// Inverse of the slippage mapping. An unknown engine value throws NotImplementedException.
        /// </summary>
        static SlippageType ToTerminal(this SlippageInfo.Types.Type type)
        {
            return type switch
            {
                SlippageInfo.Types.Type.Pips => SlippageType.InPips,

                SlippageInfo.Types.Type.Percent => SlippageType.InPercent,

                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Each engine value type maps back to one terminal type: Money to Absolute, Points to
        /// ByPip and Percentage to Percent.
        /// </summary>
        static ClientCommissionType ToTerminal(this CommissonInfo.Types.ValueType type)
        {
            return type switch
            {
                CommissonInfo.Types.ValueType.Money => ClientCommissionType.Absolute,

                CommissonInfo.Types.ValueType.Points => ClientCommissionType.ByPip,

                CommissonInfo.Types.ValueType.Percentage => ClientCommissionType.Percent,

                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Inverse of the margin mode mapping, covering the same five modes. Any other mode throws
        /// NotImplementedException.
        /// </summary>
        static MarginCalculationMode ToTerminal(this MarginInfo.Types.CalculationMode mode)
        {
            return mode switch
            {
                MarginInfo.Types.CalculationMode.Forex => MarginCalculationMode.Forex,

                MarginInfo.Types.CalculationMode.Futures => MarginCalculationMode.Futures,

                MarginInfo.Types.CalculationMode.Cfd => MarginCalculationMode.CFD,

                MarginInfo.Types.CalculationMode.CfdLeverage => MarginCalculationMode.CFD_Leverage,

                MarginInfo.Types.CalculationMode.CfdIndex => MarginCalculationMode.CFD_Index,

                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Only Points and PercentPerYear exist on the engine side, so no engine value produces the
        /// terminal Money type.
        /// </summary>
        static ClientSwapType ToTerminal(this SwapInfo.Types.Type type)
        {
            if (type == SwapInfo.Types.Type.Points)
                return ClientSwapType.Points;
            if (type == SwapInfo.Types.Type.PercentPerYear)
                return ClientSwapType.PercentPerYear;
            throw new NotImplementedException();
        }

        /// <summary>
        /// Inverse of ToAlgo(PriceType). Values other than Bid and Ask throw
        /// NotImplementedException.
        /// </summary>
        public static PriceType ToTerminal(this Feed.Types.MarketSide marketSide)
        {
            return marketSide switch
            {
                Feed.Types.MarketSide.Bid => PriceType.Bid,

                Feed.Types.MarketSide.Ask => PriceType.Ask,

                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Converts a bar timeframe back to a bar period. Tick timeframes have no bar period and
        /// throw NotSupportedException, so callers must rule them out before calling.
        /// </summary>
        public static BarPeriod ToBarPeriod(this Feed.Types.Timeframe timeframe)
        {
            return timeframe switch
            {
                Feed.Types.Timeframe.S1 => BarPeriod.S1,
                Feed.Types.Timeframe.S10 => BarPeriod.S10,
                Feed.Types.Timeframe.M1 => BarPeriod.M1,
                Feed.Types.Timeframe.M5 => BarPeriod.M5,
                Feed.Types.Timeframe.M15=> BarPeriod.M15,
                Feed.Types.Timeframe.M30=> BarPeriod.M30,
                Feed.Types.Timeframe.H1 => BarPeriod.H1,
                Feed.Types.Timeframe.H4 => BarPeriod.H4,
                Feed.Types.Timeframe.D => BarPeriod.D1,
                Feed.Types.Timeframe.W => BarPeriod.W1,
                Feed.Types.Timeframe.Mn => BarPeriod.MN1,
                _ => throw new NotSupportedException($"Timeframe {timeframe} cannot be converted to {typeof(BarPeriod)}"),
            };
        }

        /// <summary>
        /// Inverse of the symbol origin mapping. An unknown origin throws ArgumentException.
        /// </summary>
        public static AlgoSymbolOrigin ToTerminal(this SymbolConfig.Types.SymbolOrigin origin)
        {
            return origin switch
            {
                SymbolConfig.Types.SymbolOrigin.Online => AlgoSymbolOrigin.Online,
                SymbolConfig.Types.SymbolOrigin.Token => AlgoSymbolOrigin.Token,
                SymbolConfig.Types.SymbolOrigin.Custom => AlgoSymbolOrigin.Custom,
                _ => throw new ArgumentException($"Unsupported {nameof(SymbolConfig.Types.SymbolOrigin)} {origin}"),
            };
        }

        /// <summary>
        /// Inverse of ToAlgo(AlgoTimeframe). An unknown engine timeframe falls back to Ticks,
        /// matching the forward direction's fallback.
        /// </summary>
        public static AlgoTimeframe ToTerminal(this Feed.Types.Timeframe timeframe)
        {
            return timeframe switch
            {
                Feed.Types.Timeframe.S1 => AlgoTimeframe.S1,
                Feed.Types.Timeframe.S10 => AlgoTimeframe.S10,
                Feed.Types.Timeframe.M1 => AlgoTimeframe.M1,
                Feed.Types.Timeframe.M5 => AlgoTimeframe.M5,
                Feed.Types.Timeframe.M15 => AlgoTimeframe.M15,
                Feed.Types.Timeframe.M30 => AlgoTimeframe.M30,
                Feed.Types.Timeframe.H1 => AlgoTimeframe.H1,
                Feed.Types.Timeframe.H4 => AlgoTimeframe.H4,
                Feed.Types.Timeframe.D => AlgoTimeframe.D1,
                Feed.Types.Timeframe.W => AlgoTimeframe.W1,
                Feed.Types.Timeframe.Mn => AlgoTimeframe.MN1,
                Feed.Types.Timeframe.Ticks => AlgoTimeframe.Ticks,
                Feed.Types.Timeframe.TicksLevel2 => AlgoTimeframe.TicksLevel2,
                Feed.Types.Timeframe.TicksVwap => AlgoTimeframe.TicksVwap,
                _ => AlgoTimeframe.Ticks
            };
        }

        /// <summary>
        /// Inverse of the accounting type mapping. An unknown type throws ArgumentException.
        /// </summary>
        public static AccountingType ToTerminal(this AccountInfo.Types.Type type)
        {
            return type switch
            {
                AccountInfo.Types.Type.Cash => AccountingType.Cash,
                AccountInfo.Types.Type.Gross => AccountingType.Gross,
                AccountInfo.Types.Type.Net => AccountingType.Net,
                _ => throw new ArgumentException($"Unsupported {nameof(AccountInfo.Types.Type)} {type}"),
            };
        }

        /// <summary>
        /// Inverse of ToAlgo(Asset): Balance goes back to Volume and Margin goes back to
        /// LockedVolume.
        /// </summary>
        public static Asset ToTerminal(this AssetInfo asset)
        {
            if (asset == null)
                return null;
            return new Asset
            {
                Currency = asset.Currency,
                Volume = asset.Balance,
                LockedVolume = asset.Margin,
            };
        }

        /// <summary>
        /// Converts a package together with its plugins and reductions. Each list is converted
        /// element by element into a new List, so the result holds terminal objects only.
        /// </summary>
        public static AlgoPackageInfo ToTerminal(this PackageInfo package)
        {
            if (package == null)
                return null;
            return new AlgoPackageInfo
            {
                PackageId = package.PackageId,
                Identity = package.Identity.ToTerminal(),
                IsValid = package.IsValid,
                Plugins = package.Plugins.Select(p => p.ToTerminal()).ToList(),
                Reductions = package.Reductions.Select(r => r.ToTerminal()).ToList(),
                IsLocked = package.IsLocked,
            };
        }

        /// <summary>
        /// The creation and modification timestamps are optional in the message, and a missing one
        /// gives a null DateTime.
        /// </summary>
        public static AlgoPackageIdentity ToTerminal(this Algo.Domain.PackageIdentity identity)
        {
            if (identity == null)
                return null;
            return new AlgoPackageIdentity
            {
                FileName = identity.FileName,
                FilePath = identity.FilePath,
                CreatedUtc = identity.CreatedUtc?.ToDateTime(),
                LastModifiedUtc = identity.LastModifiedUtc?.ToDateTime(),
                Size = identity.Size,
                Hash = identity.Hash,
            };
        }

        /// <summary>
        /// Converts plugin metadata. PackageName comes from unpacking the key's package id. A
        /// missing key, or an id that does not unpack, gives a null name.
        /// </summary>
        public static AlgoPluginInfo ToTerminal(this PluginInfo pluginInfo)
        {
            if (pluginInfo == null)
                return null;
            return new AlgoPluginInfo
            {
                Key = pluginInfo.Key.ToTerminal(),
                PackageName = pluginInfo.Key == null || !PackageId.TryUnpack(pluginInfo.Key.PackageId, out var packageId) ? null : packageId?.PackageName,
                Descriptor = pluginInfo.Descriptor_.ToTerminal(),
            };
        }

        /// <summary>
        /// Converts reduction metadata, with its key and descriptor converted separately.
        /// </summary>
        public static AlgoReductionInfo ToTerminal(this ReductionInfo info)
        {
            if (info == null)
                return null;
            return new AlgoReductionInfo
            {
                Key = info.Key.ToTerminal(),
                Descriptor = info.Descriptor_.ToTerminal(),
            };
        }

        /// <summary>
        /// Copies the package id and descriptor id of a reduction key.
        /// </summary>
        public static AlgoReductionKey ToTerminal(this ReductionKey key)
        {
            if (key == null)
                return null;
            return new AlgoReductionKey
            {
                PackageId = key.PackageId,
                DescriptorId = key.DescriptorId,
            };
        }

        /// <summary>
        /// Copies the reduction descriptor and maps its type, falling back to UnknownReductionType.
        /// </summary>
        public static AlgoReductionDescriptor ToTerminal(this ReductionDescriptor descriptor)
        {
            if (descriptor == null)
                return null;
            return new AlgoReductionDescriptor
            {
                ApiVersionStr = descriptor.ApiVersionStr,
                Id = descriptor.Id,
                DisplayName = descriptor.DisplayName,
                Type = descriptor.Type.ToTerminal(),
            };
        }

        /// <summary>
        /// Both UnknownReductionType and any unlisted value map to UnknownReductionType.
        /// </summary>
        public static AlgoReductionType ToTerminal(this Metadata.Types.ReductionType type)
        {
            switch (type)
            {
                case Metadata.Types.ReductionType.BarToDouble:
                    return AlgoReductionType.BarToDouble;
                case Metadata.Types.ReductionType.FullBarToDouble:
                    return AlgoReductionType.FullBarToDouble;
                case Metadata.Types.ReductionType.FullBarToBar:
                    return AlgoReductionType.FullBarToBar;
                case Metadata.Types.ReductionType.QuoteToDouble:
                    return AlgoReductionType.QuoteToDouble;
                case Metadata.Types.ReductionType.QuoteToBar:
                    return AlgoReductionType.QuoteToBar;
                case Metadata.Types.ReductionType.UnknownReductionType:
                    return AlgoReductionType.UnknownReductionType;
                default:
                    return AlgoReductionType.UnknownReductionType;
            }
        }

        /// <summary>
        /// Inverse of ToAlgo(AlgoPluginConfig). Properties are unpacked with ToTerminalProperty,
        /// and those of unknown message types are dropped, so a config with an unsupported property
        /// loses it rather than failing.
        /// </summary>
        public static AlgoPluginConfig ToTerminal(this PluginConfig config)
        {
            if (config == null)
                return null;
            return new AlgoPluginConfig
            {
                Key = config.Key.ToTerminal(),
                Timeframe = config.Timeframe.ToTerminal(),
                ModelTimeframe = config.ModelTimeframe.ToTerminal(),
                MainSymbol = config.MainSymbol.ToTerminal(),
                SelectedMapping = config.SelectedMapping.ToTerminal(),
                InstanceId = config.InstanceId,
                Permissions = config.Permissions.ToTerminal(),
                Properties = config.Properties.Select(p => p.ToTerminalProperty()).Where(p => p != null).ToList(),
            };
        }

        /// <summary>
        /// Copies the plugin key's two ids. A null key gives null.
        /// </summary>
        public static AlgoPluginKey ToTerminal(this PluginKey key)
        {
            if (key == null)
                return null;
            return new AlgoPluginKey
            {
                PackageId = key.PackageId,
                DescriptorId = key.DescriptorId,
            };
        }

        /// <summary>
        /// Copies the symbol name and maps its origin, which throws on an unknown origin.
        /// </summary>
        public static AlgoSymbolConfig ToTerminal(this SymbolConfig config)
        {
            if (config == null)
                return null;
            return new AlgoSymbolConfig
            {
                Name = config.Name,
                Origin = config.Origin.ToTerminal(),
            };
        }

        /// <summary>
        /// The default mappings are converted separately from the lists, and a missing default
        /// gives null.
        /// </summary>
        public static AlgoMappingCollectionInfo ToTerminal(this MappingCollectionInfo mappingCollectionInfo)
        {
            if (mappingCollectionInfo == null)
                return null;
            return new AlgoMappingCollectionInfo
            {
                BarToBarMappings = mappingCollectionInfo.BarToBarMappings.Select(m => m.ToTerminal()).ToList(),
                BarToDoubleMappings = mappingCollectionInfo.BarToDoubleMappings.Select(m => m.ToTerminal()).ToList(),
                DefaultBarToBarMapping = mappingCollectionInfo.DefaultBarToBarMapping.ToTerminal(),
                DefaultBarToDoubleMapping = mappingCollectionInfo.DefaultBarToDoubleMapping.ToTerminal(),
            };
        }

        /// <summary>
        /// A mapping pairs its display name with its converted key.
        /// </summary>
        public static AlgoMappingInfo ToTerminal(this MappingInfo mappingInfo)
        {
            if (mappingInfo == null)
                return null;
            return new AlgoMappingInfo(mappingInfo.DisplayName, mappingInfo.Key.ToTerminal());
        }

        /// <summary>
        /// Both reductions go through ToTerminal(ReductionKey), so a missing one is passed to the
        /// AlgoMappingKey constructor as null.
        /// </summary>
        public static AlgoMappingKey ToTerminal(this MappingKey key)
        {
            if (key == null)
                return null;
            return new AlgoMappingKey(key.PrimaryReduction.ToTerminal(), key.SecondaryReduction.ToTerminal());
        }

        /// <summary>
        /// Copies the two permission flags. A null permission set gives null.
        /// </summary>
        public static AlgoPluginPermissions ToTerminal(this PluginPermissions permissions)
        {
            if (permissions == null)
                return null;
            return new AlgoPluginPermissions 
            { 
                TradeAllowed = permissions.TradeAllowed,
                Isolated = permissions.Isolated,
            };
        }

        /// <summary>
        /// Converts a plugin descriptor together with its parameters, inputs and outputs. Each list
        /// is converted element by element into a new list, and the type and error code fall back
        /// to their unknown values.
        /// </summary>
        public static AlgoPluginDescriptor ToTerminal(this PluginDescriptor descriptor)
        {
            if (descriptor == null)
                return null;
            return new AlgoPluginDescriptor
            {
                ApiVersionStr = descriptor.ApiVersionStr,
                Id = descriptor.Id,
                DisplayName = descriptor.DisplayName,
                Type = descriptor.Type.ToTerminal(),
                Error = descriptor.Error.ToTerminal(),
                UiDisplayName = descriptor.UiDisplayName,
                Category = descriptor.Category,
                Version = descriptor.Version,
                Description = descriptor.Description,
                Copyright = descriptor.Copyright,
                Parameters = descriptor.Parameters.Select(p => p.ToTerminal()).ToList(),
                Inputs = descriptor.Inputs.Select(p => p.ToTerminal()).ToList(),
                Outputs = descriptor.Outputs.Select(o => o.ToTerminal()).ToList(),
                SetupMainSymbol = descriptor.SetupMainSymbol,
            };
        }

        /// <summary>
        /// Both UnknownPluginType and any unlisted value map to UnknownPluginType.
        /// </summary>
        public static AlgoPluginType ToTerminal(this Metadata.Types.PluginType type)
        {
            switch (type)
            {
                case Metadata.Types.PluginType.Indicator:
                    return AlgoPluginType.Indicator;
                case Metadata.Types.PluginType.TradeBot:
                    return AlgoPluginType.TradeBot;
                case Metadata.Types.PluginType.UnknownPluginType:
                    return AlgoPluginType.UnknownPluginType;
                default:
                    return AlgoPluginType.UnknownPluginType;
            }
        }

        /// <summary>
        /// Any unlisted metadata error code maps to UnknownMetadataError.
        /// </summary>
        public static AlgoMetadataErrorCode ToTerminal(this Metadata.Types.MetadataErrorCode code)
        {
            switch (code)
            {
                case Metadata.Types.MetadataErrorCode.NoMetadataError:
                    return AlgoMetadataErrorCode.NoMetadataError;
                case Metadata.Types.MetadataErrorCode.UnknownMetadataError:
                    return AlgoMetadataErrorCode.UnknownMetadataError;
                case Metadata.Types.MetadataErrorCode.HasInvalidProperties:
                    return AlgoMetadataErrorCode.HasInvalidProperties;
                case Metadata.Types.MetadataErrorCode.UnknownBaseType:
                    return AlgoMetadataErrorCode.UnknownBaseType;
                case Metadata.Types.MetadataErrorCode.IncompatibleApiNewerVersion:
                    return AlgoMetadataErrorCode.IncompatibleApiNewerVersion;
                case Metadata.Types.MetadataErrorCode.IncompatibleApiOlderVersion:
                    return AlgoMetadataErrorCode.IncompatibleApiOlderVersion;
                default:
                    return AlgoMetadataErrorCode.UnknownMetadataError;
            }
        }

        /// <summary>
        /// EnumValues is copied into a new list, so changes to the terminal list do not reach the
        /// message. File filters are converted one by one.
        /// </summary>
        public static AlgoParameterDescriptor ToTerminal(this ParameterDescriptor descriptor)
        {
            if (descriptor == null)
                return null;
            return new AlgoParameterDescriptor
            {
                Id = descriptor.Id,
                DisplayName = descriptor.DisplayName,
                ErrorCode = descriptor.ErrorCode.ToTerminal(),
                DataType = descriptor.DataType,
                DefaultValue = descriptor.DefaultValue,
                IsRequired = descriptor.IsRequired,
                IsEnum = descriptor.IsEnum,
                EnumValues = new List<string>(descriptor.EnumValues),
                FileFilters = descriptor.FileFilters.Select(f => f.ToTerminal()).ToList()
            };
        }

        /// <summary>
        /// Converts an input descriptor, mapping its error code.
        /// </summary>
        public static AlgoInputDescriptor ToTerminal(this InputDescriptor descriptor)
        {
            if (descriptor == null)
                return null;
            return new AlgoInputDescriptor
            {
                Id = descriptor.Id,
                DisplayName = descriptor.DisplayName,
                ErrorCode = descriptor.ErrorCode.ToTerminal(),
                DataSeriesBaseTypeFullName = descriptor.DataSeriesBaseTypeFullName,
            };
        }

        /// <summary>
        /// Converts an output descriptor. Each enum field goes through a mapping that falls back to
        /// a default instead of throwing.
        /// </summary>
        public static AlgoOutputDescriptor ToTerminal(this OutputDescriptor descriptor)
        {
            if (descriptor == null)
                return null;
            return new AlgoOutputDescriptor
            {
                Id = descriptor.Id,
                DisplayName = descriptor.DisplayName,
                ErrorCode = descriptor.ErrorCode.ToTerminal(),
                DataSeriesBaseTypeFullName = descriptor.DataSeriesBaseTypeFullName,
                DefaultThickness = descriptor.DefaultThickness,
                DefaultColorArgb = descriptor.DefaultColorArgb,
                DefaultLineStyle = descriptor.DefaultLineStyle.ToTerminal(),
                PlotType = descriptor.PlotType.ToTerminal(),
                Target = descriptor.Target.ToTerminal(),
                Precision = descriptor.Precision,
                ZeroLine = descriptor.ZeroLine,
                Visibility = descriptor.Visibility,
            };
        }

        /// <summary>
        /// Any unlisted property error code maps to UnknownPropertyError.
        /// </summary>
        public static AlgoPropertyErrorCode ToTerminal(this Metadata.Types.PropertyErrorCode code)
        {
            switch (code)
            {
                case Metadata.Types.PropertyErrorCode.NoPropertyError:
                    return AlgoPropertyErrorCode.NoPropertyError;
                case Metadata.Types.PropertyErrorCode.UnknownPropertyError:
                    return AlgoPropertyErrorCode.UnknownPropertyError;
                case Metadata.Types.PropertyErrorCode.SetIsNotPublic:
                    return AlgoPropertyErrorCode.SetIsNotPublic;
                case Metadata.Types.PropertyErrorCode.GetIsNotPublic:
                    return AlgoPropertyErrorCode.GetIsNotPublic;
                case Metadata.Types.PropertyErrorCode.MultipleAttributes:
                    return AlgoPropertyErrorCode.MultipleAttributes;
                case Metadata.Types.PropertyErrorCode.InputIsNotDataSeries:
                    return AlgoPropertyErrorCode.InputIsNotDataSeries;
                case Metadata.Types.PropertyErrorCode.OutputIsNotDataSeries:
                    return AlgoPropertyErrorCode.OutputIsNotDataSeries;
                case Metadata.Types.PropertyErrorCode.EmptyEnum:
                    return AlgoPropertyErrorCode.EmptyEnum;
                default:
                    return AlgoPropertyErrorCode.UnknownPropertyError;
            }
        }

        /// <summary>
        /// Copies a file filter's type name and mask.
        /// </summary>
        public static AlgoFileFilterEntry ToTerminal(this FileFilterEntry filterEntry)
        {
            if (filterEntry == null)
                return null;
            return new AlgoFileFilterEntry
            {
                FileTypeName = filterEntry.FileTypeName,
                FileMask = filterEntry.FileMask
            };
        }

        /// <summary>
        /// Unknown values fall back to Solid, while UnknownLineStyle is kept as its own value.
        /// </summary>
        public static AlgoLineStyle ToTerminal(this Metadata.Types.LineStyle style)
        {
            return style switch
            {
                Metadata.Types.LineStyle.Solid => AlgoLineStyle.Solid,
                Metadata.Types.LineStyle.Dots => AlgoLineStyle.Dots,
                Metadata.Types.LineStyle.Lines => AlgoLineStyle.Lines,
                Metadata.Types.LineStyle.LinesDots => AlgoLineStyle.LinesDots,
                Metadata.Types.LineStyle.DotsRare => AlgoLineStyle.DotsRare,
                Metadata.Types.LineStyle.DotsVeryRare => AlgoLineStyle.DotsVeryRare,
                Metadata.Types.LineStyle.UnknownLineStyle => AlgoLineStyle.UnknownLineStyle,
                _ => AlgoLineStyle.Solid,
            };
        }

        /// <summary>
        /// Unknown plot types fall back to Line, while UnknownPlotType is kept as its own value.
        /// </summary>
        public static AlgoPlotType ToTerminal(this Metadata.Types.PlotType type)
        {
            return type switch
            {
                Metadata.Types.PlotType.Line => AlgoPlotType.Line,
                Metadata.Types.PlotType.Histogram => AlgoPlotType.Histogram,
                Metadata.Types.PlotType.Points => AlgoPlotType.Points,
                Metadata.Types.PlotType.DiscontinuousLine => AlgoPlotType.DiscontinuousLine,
                Metadata.Types.PlotType.UnknownPlotType => AlgoPlotType.UnknownPlotType,
                _ => AlgoPlotType.Line,
            };
        }

        /// <summary>
        /// Unknown output targets fall back to Overlay, while UnknownOutputTarget is kept as its
        /// own value.
        /// </summary>
        public static AlgoOutputTarget ToTerminal(this Metadata.Types.OutputTarget target)
        {
            return target switch
            {
                Metadata.Types.OutputTarget.Overlay => AlgoOutputTarget.Overlay,
                Metadata.Types.OutputTarget.Window1 => AlgoOutputTarget.Window1,
                Metadata.Types.OutputTarget.Window2 => AlgoOutputTarget.Window2,
                Metadata.Types.OutputTarget.Window3 => AlgoOutputTarget.Window3,
                Metadata.Types.OutputTarget.Window4 => AlgoOutputTarget.Window4,
                Metadata.Types.OutputTarget.UnknownOutputTarget => AlgoOutputTarget.UnknownOutputTarget,
                _ => AlgoOutputTarget.Overlay,
            };
        }

        /// <summary>
        /// Unknown marker sizes fall back to Medium, while UnknownMarkerSize is kept as its own
        /// value.
        /// </summary>
        public static AlgoMarkerSize ToTerminal(this Metadata.Types.MarkerSize markerSize)
        {
            return markerSize switch
            {
                Metadata.Types.MarkerSize.Small => AlgoMarkerSize.Small,
                Metadata.Types.MarkerSize.Medium => AlgoMarkerSize.Medium,
                Metadata.Types.MarkerSize.Large => AlgoMarkerSize.Large,
                Metadata.Types.MarkerSize.UnknownMarkerSize => AlgoMarkerSize.UnknownMarkerSize,
                _ => AlgoMarkerSize.Medium,
            };
        }

        /// <summary>
        /// Converts one indicator output value. The time arrives as UTC ticks. Metadata that is a
        /// MarkerInfo becomes a marker, and any other metadata gives a point without a marker.
        /// </summary>
        public static AlgoOutputPoint ToTerminal(this OutputPoint outputPoint, TradeTimeKind timeKind, bool isTimezoneAdjustmentRequired)
        {
            // Output times are converted from UTC back to the trade time kind only when the caller
            // asks for it.
            var time = isTimezoneAdjustmentRequired ? outputPoint.Time.ToUtcDateTime().UtcToTimeKind(timeKind) : outputPoint.Time.ToUtcDateTime();
            var marker = outputPoint.Metadata is MarkerInfo m ? m.ToTerminal() : null;
            return new AlgoOutputPoint(time, outputPoint.Value, marker);
        }

        /// <summary>
        /// A missing ARGB colour gives a null colour, while the caption and icon are always passed.
        /// </summary>
        public static AlgoMarkerInfo ToTerminal(this MarkerInfo markerInfo)
        {
            if (markerInfo == null)
                return null;
            var captionText = markerInfo.DisplayText;
            var icon = markerInfo.Icon.ToTerminal();
            var color = markerInfo.ColorArgb?.ToWindowsColor();
            return new AlgoMarkerInfo(captionText, icon, color);
        }

        /// <summary>
        /// An unknown icon type falls back to Circle.
        /// </summary>
        public static AlgoMarkerInconType ToTerminal(this MarkerInfo.Types.IconType icon)
        {
            return icon switch
            {
                MarkerInfo.Types.IconType.Circle => AlgoMarkerInconType.Circle,
                MarkerInfo.Types.IconType.UpArrow => AlgoMarkerInconType.UpArrow,
                MarkerInfo.Types.IconType.DownArrow => AlgoMarkerInconType.DownArrow,
                MarkerInfo.Types.IconType.Square => AlgoMarkerInconType.Square,
                MarkerInfo.Types.IconType.UpTriangle => AlgoMarkerInconType.UpTriangle,
                MarkerInfo.Types.IconType.DownTriangle => AlgoMarkerInconType.DownTriangle,
                MarkerInfo.Types.IconType.Diamond => AlgoMarkerInconType.Diamond,
                _ => AlgoMarkerInconType.Circle,
            };
        }

        /// <summary>
        /// The log time is optional, and a missing one gives null.
        /// </summary>
        public static AlgoPluginLogRecordInfo ToTerminal(this PluginLogRecord recordInfo)
        {
            if (recordInfo == null)
                return null;
            return new AlgoPluginLogRecordInfo
            {
                TimeUtc = recordInfo.TimeUtc?.ToDateTime(),
                Severity = recordInfo.Severity.ToTerminal(),
                Message = recordInfo.Message,
                Details = recordInfo.Details,
            };
        }

        /// <summary>
        /// An unknown severity falls back to Info.
        /// </summary>
        public static AlgoLogSeverity ToTerminal(this PluginLogRecord.Types.LogSeverity severity)
        {
            return severity switch
            {
                PluginLogRecord.Types.LogSeverity.Trade => AlgoLogSeverity.Trade,
                PluginLogRecord.Types.LogSeverity.TradeSuccess => AlgoLogSeverity.TradeSuccess,
                PluginLogRecord.Types.LogSeverity.Info => AlgoLogSeverity.Info,
                PluginLogRecord.Types.LogSeverity.TradeFail => AlgoLogSeverity.TradeFail,
                PluginLogRecord.Types.LogSeverity.Error => AlgoLogSeverity.Error,
                PluginLogRecord.Types.LogSeverity.Alert => AlgoLogSeverity.Alert,
                _ => AlgoLogSeverity.Info,
            };
        }

        /// <summary>
        /// Inverse of ToAlgo(AlgoPropertyConfig). It checks the Any against each known message
        /// descriptor in turn and unpacks the first match. A property of any other type gives null,
        /// which ToTerminal(PluginConfig) filters out. The Any itself must not be null.
        /// </summary>
        public static AlgoPropertyConfig ToTerminalProperty(this Any property)
        {
            if (property.Is(BoolParameterConfig.Descriptor))
                return property.Unpack<BoolParameterConfig>().ToAlgoPropertyConverted();
            else if (property.Is(Int32ParameterConfig.Descriptor))
                return property.Unpack<Int32ParameterConfig>().ToAlgoPropertyConverted();
            else if (property.Is(NullableInt32ParameterConfig.Descriptor))
                return property.Unpack<NullableInt32ParameterConfig>().ToAlgoPropertyConverted();
            else if (property.Is(DoubleParameterConfig.Descriptor))
                return property.Unpack<DoubleParameterConfig>().ToAlgoPropertyConverted();
            else if (property.Is(NullableDoubleParameterConfig.Descriptor))
                return property.Unpack<NullableDoubleParameterConfig>().ToAlgoPropertyConverted();
            else if (property.Is(StringParameterConfig.Descriptor))
                return property.Unpack<StringParameterConfig>().ToAlgoPropertyConverted();
            else if (property.Is(EnumParameterConfig.Descriptor))
                return property.Unpack<EnumParameterConfig>().ToAlgoPropertyConverted();
            else if (property.Is(FileParameterConfig.Descriptor))
                return property.Unpack<FileParameterConfig>().ToAlgoPropertyConverted();

            else if (property.Is(BarToBarInputConfig.Descriptor))
                return property.Unpack<BarToBarInputConfig>().ToAlgoPropertyConverted();
            else if (property.Is(BarToDoubleInputConfig.Descriptor))
                return property.Unpack<BarToDoubleInputConfig>().ToAlgoPropertyConverted();

            else if (property.Is(ColoredLineOutputConfig.Descriptor))
                return property.Unpack<ColoredLineOutputConfig>().ToAlgoPropertyConverted();
            else if (property.Is(MarkerSeriesOutputConfig.Descriptor))
                return property.Unpack<MarkerSeriesOutputConfig>().ToAlgoPropertyConverted();

            return null;
        }

        /// <summary>
        /// Each ToAlgoPropertyConverted overload copies PropertyId to Id and copies the value
        /// fields one to one.
        /// </summary>
        private static AlgoBoolParameterConfig ToAlgoPropertyConverted(this BoolParameterConfig par)
            => new AlgoBoolParameterConfig { Id = par.PropertyId, Value = par.Value };

        private static AlgoInt32ParameterConfig ToAlgoPropertyConverted(this Int32ParameterConfig par)
            => new AlgoInt32ParameterConfig { Id = par.PropertyId, Value = par.Value };

        private static AlgoNullableInt32ParameterConfig ToAlgoPropertyConverted(this NullableInt32ParameterConfig par)
            => new AlgoNullableInt32ParameterConfig { Id = par.PropertyId, Value = par.Value };

        private static AlgoDoubleParameterConfig ToAlgoPropertyConverted(this DoubleParameterConfig par)
            => new AlgoDoubleParameterConfig { Id = par.PropertyId, Value = par.Value };

        private static AlgoNullableDoubleParameterConfig ToAlgoPropertyConverted(this NullableDoubleParameterConfig par)
            => new AlgoNullableDoubleParameterConfig { Id = par.PropertyId, Value = par.Value };

        private static AlgoStringParameterConfig ToAlgoPropertyConverted(this StringParameterConfig par)
            => new AlgoStringParameterConfig { Id = par.PropertyId, Value = par.Value };

        private static AlgoEnumParameterConfig ToAlgoPropertyConverted(this EnumParameterConfig par)
            => new AlgoEnumParameterConfig { Id = par.PropertyId, Value = par.Value };

        private static AlgoFileParameterConfig ToAlgoPropertyConverted(this FileParameterConfig par)
            => new AlgoFileParameterConfig { Id = par.PropertyId, FileName = par.FileName };

        /// <summary>
        /// Input configs convert their symbol and mapping through the ToTerminal overloads, which
        /// return null for missing values.
        /// </summary>
        private static AlgoBarToBarInputConfig ToAlgoPropertyConverted(this BarToBarInputConfig input)
            => new AlgoBarToBarInputConfig { Id = input.PropertyId, SelectedSymbol = input.SelectedSymbol.ToTerminal(), SelectedMapping = input.SelectedMapping.ToTerminal() };

        private static AlgoBarToDoubleInputConfig ToAlgoPropertyConverted(this BarToDoubleInputConfig input)
            => new AlgoBarToDoubleInputConfig { Id = input.PropertyId, SelectedSymbol = input.SelectedSymbol.ToTerminal(), SelectedMapping = input.SelectedMapping.ToTerminal() };

        /// <summary>
        /// Colours come back from ARGB integers through ToWindowsColor, the reverse of the ToArgb
        /// call in ToAlgo(AlgoPropertyConfig).
        /// </summary>
        private static AlgoColoredLineOutputConfig ToAlgoPropertyConverted(this ColoredLineOutputConfig output)
            => new AlgoColoredLineOutputConfig { Id = output.PropertyId, IsEnabled = output.IsEnabled, LineColor = output.LineColorArgb.ToWindowsColor(), LineThickness = output.LineThickness, LineStyle = output.LineStyle.ToTerminal() };

        private static AlgoMarkerSeriesOutputConfig ToAlgoPropertyConverted(this MarkerSeriesOutputConfig output)
            => new AlgoMarkerSeriesOutputConfig { Id = output.PropertyId, IsEnabled = output.IsEnabled, LineColor = output.LineColorArgb.ToWindowsColor(), LineThickness = output.LineThickness, MarkerSize = output.MarkerSize.ToTerminal() };

        /// <summary>
        /// Inverse of ToAlgo(EasyBar). The raw open time is shifted from UTC to the trade time kind
        /// only when asked, and CloseTimeRaw is not copied.
        /// </summary>
        public static EasyBar ToTerminal(this BarData bar, TradeTimeKind timeKind, bool isTimezoneAdjustmentRequired)
        {
            if (bar == null)
                return null;

            var time = isTimezoneAdjustmentRequired ? new DateTime(bar.OpenTimeRaw).UtcToTimeKind(timeKind) : new DateTime(bar.OpenTimeRaw);

            return new EasyBar
            {
                Time = time.Ticks,
                High = bar.High,
                Low = bar.Low,
                Open = bar.Open,
                Close = bar.Close,
                Volume = bar.RealVolume,
            };
        }

        /// <summary>
        /// Rebuilds a terminal trade transaction from an engine history record. Symbol and currency
        /// objects come from the two lookup callbacks. A missing timestamp becomes
        /// DateTime.MinValue, and a missing number becomes 0 where the terminal field is not
        /// nullable. The tag is kept whole, so no instance id is split off here.
        /// </summary>
        public static TradeTransaction ToTerminal(this TradeReportInfo report, string balanceCurrency, TradeTimeKind timeKind, GetSymbolByNameCallBackHandler getSymbolByName, GetCurrencyByNameCallBackHandler getCurrencyByName)
        {
            if (report == null)
                return null;

            // An empty transaction currency falls back to the account's balance currency. A
            // currency the lookup doesn't know gets its precision from a default by currency name.
            var currency = string.IsNullOrEmpty(report.TransactionCurrency) ? balanceCurrency : report.TransactionCurrency;

            // The same lookup runs again for the commission currency below, so the callback must
            // return null, not throw, for a name it does not know.
            var currencyObj = getCurrencyByName(currency);

            // Example: a USD transaction with no known currency object takes its precision from
            // GetDefaultPrecisionByCurrency and uses the name USD as its description.
            var precision = currencyObj?.Precision ?? Currency.GetDefaultPrecisionByCurrency(currency);

            // The commission currency falls back to the balance currency on its own, independent
            // of the transaction currency.
            var commissionCurrency = string.IsNullOrEmpty(report.CommissionCurrency) ? balanceCurrency : report.CommissionCurrency;

            var commissionCurrencyPrecision =  getCurrencyByName(commissionCurrency)?.Precision ?? Currency.GetDefaultPrecisionByCurrency(commissionCurrency);

            return new TradeTransaction
            {
                TradeTransactionId = report.Id,
                Type = report.ReportType.ToTerminal(),
                Reason = report.TransactionReason.ToTerminal(),

                AccountBalance = report.AccountBalance.GetValueOrDefault(),

                TransactionAmount = report.TransactionAmount.GetValueOrDefault(),

                TransactionCurrency = currency,
                TransactionCurrencyDescription = currencyObj?.Description ?? currency,
                TransactionCurrencyPrecision = precision,
                TransactionCurrencyFormat = Currency.GetFormatByPrecision(precision),

                OrderId = report.OrderId,
                Amount = report.OpenQuantity.GetValueOrDefault(),
                LeavesAmount = GetLeavesAmount(report),
                Price = GetPrice(report),
                StopPrice = report.StopPrice.GetValueOrDefault(),

                OrderType = report.OrderType.ToTerminal(),
                InitialOrderType = report.RequestedOrderType.ToTerminal(),
                OrderSide = report.OrderSide.ToTerminal(),

                SymbolName = report.Symbol,
                MarginCurrency = report.MarginCurrency,
                ProfitCurrency = report.ProfitCurrency,

                Symbol = getSymbolByName(report.Symbol),

                OrderCreated = report.OrderOpened?.ToDateTime().UtcToTimeKind(timeKind) ?? DateTime.MinValue,
                OrderModified = report.OrderModified?.ToDateTime().UtcToTimeKind(timeKind) ?? DateTime.MinValue,
                Expiration = report.Expiration?.ToDateTime().UtcToTimeKind(timeKind),

                PositionId = report.PositionId,
                PositionById = report.PositionById,
                PositionOpened = report.PositionOpened?.ToDateTime().UtcToTimeKind(timeKind) ?? DateTime.MinValue,
                PositionOpenPrice = report.PositionOpenPrice.GetValueOrDefault(),
                PositionAmount = report.PositionQuantity.GetValueOrDefault(),
                PositionLastAmount = report.PositionCloseQuantity.GetValueOrDefault(),
                PositionLeavesAmount = report.PositionLeavesQuantity.GetValueOrDefault(),
                PosRemainingPrice = report.PositionRemainingPrice?.GetValueOrDefault(),
                PosRemainingSide = report.PositionRemainingSide.ToTerminal(),
                PositionClosePrice = report.PositionClosePrice.GetValueOrDefault(),
                PositionClosed = report.PositionClosed?.ToDateTime().UtcToTimeKind(timeKind) ?? DateTime.MinValue,
                PositionModified = report.PositionModified?.ToDateTime().UtcToTimeKind(timeKind) ?? DateTime.MinValue,

                FillTime = report.TransactionTime?.ToDateTime().UtcToTimeKind(timeKind) ?? DateTime.MinValue,
                OrderFillPrice = report.OrderFillPrice?.GetValueOrDefault(),
                OrderLastFillAmount = report.OrderLastFillAmount?.GetValueOrDefault(),
                StopLoss = report.StopLoss.GetValueOrDefault(),
                TakeProfit = report.TakeProfit.GetValueOrDefault(),

                Commission = report.Commission.GetValueOrDefault(),
                CommissionCurrency = commissionCurrency,
                CommissionCurrencyPrecision = commissionCurrencyPrecision,
                CommissionCurrencyFormat = Currency.GetFormatByPrecision(commissionCurrencyPrecision),
                Swap = report.Swap.GetValueOrDefault(),
                Comment = report.Comment,
                Tag = report.Tag,
                ActionId = report.ActionId,

                ReqOpenQuantity = GetReqOpenQuantity(report),
                ReqOpenPrice = GetReqOpenPrice(report),
                ReqCloseQuantity = report.RequestedCloseQuantity?.GetValueOrDefault(),
                ReqClosePrice = report.RequestedClosePrice?.GetValueOrDefault(),

                IsSupportAssetMovement = true,
                DstAssetMovement = report.DstAssetMovement?.GetValueOrDefault(),
                DstAssetCurrency = report.DstAssetCurrency,
                DstAssetAmount = report.DstAssetAmount?.GetValueOrDefault(),
                SrcAssetMovement = report.SrcAssetMovement?.GetValueOrDefault(),
                SrcAssetCurrency = report.SrcAssetCurrency,
                SrcAssetAmount = report.SrcAssetAmount?.GetValueOrDefault(),

                ImmediateOrCancel = report.OrderOptions.HasFlagSet(OrderOptions.ImmediateOrCancel),
                MarketWithSlippage = report.OrderOptions.HasFlagSet(OrderOptions.MarketWithSlippage),
                MaxVisibleQuantity = report.MaxVisibleQuantity?.GetValueOrDefault(),

                IsReducedCloseCommission = false,
                IsReducedOpenCommission = false,

                Slippage = report.Slippage,
                SplitRatio = report.SplitRatio,
                Tax = report.Tax,

                MarginCurrencyToBalanceConversionRate = report.MarginToBalanceConversionRate?.GetValueOrDefault(),
            };
        }

        /// <summary>
        /// Example: an OrderOpened record with OpenQuantity 5 and RemainingQuantity 3 gives 5, and
        /// an OrderFilled record with the same numbers gives 3.
        /// </summary>
        static double GetLeavesAmount(TradeReportInfo report)
        {
            // For opened or activated orders, the whole quantity is still outstanding.
            return report.ReportType == TradeReportInfo.Types.ReportType.OrderOpened || report.ReportType == TradeReportInfo.Types.ReportType.OrderActivated
                ? report.OpenQuantity.GetValueOrDefault() : report.RemainingQuantity.GetValueOrDefault();
        }

        /// <summary>
        /// Example: a PositionOpened record for a Market order with Price NaN and PositionOpenPrice
        /// 1.25 returns 1.25. If PositionOpenPrice were also NaN, OrderFillPrice would be returned.
        /// </summary>
        static double GetPrice(TradeReportInfo report)
        {
            // When the price is present, the report is not PositionOpened, or the order is a
            // Stop, the reported price is used. Otherwise it falls back to the open price, then to
            // the fill price.
            if (!double.IsNaN(report.Price) || report.ReportType != TradeReportInfo.Types.ReportType.PositionOpened || report.OrderType == OrderInfo.Types.Type.Stop)
                return report.Price.GetValueOrDefault();

            return !double.IsNaN(report.PositionOpenPrice) ? report.PositionOpenPrice.GetValueOrDefault() : report.OrderFillPrice.GetValueOrDefault();
        }

        /// <summary>
        /// For opened or activated orders, the requested quantity is the open quantity. Otherwise
        /// the recorded request is used, and it may be null.
        /// </summary>
        static double? GetReqOpenQuantity(TradeReportInfo report)
        {
            if (report.ReportType == TradeReportInfo.Types.ReportType.OrderOpened || report.ReportType == TradeReportInfo.Types.ReportType.OrderActivated)
                return report.OpenQuantity.GetValueOrDefault();
            else
                return report.RequestedOpenQuantity?.GetValueOrDefault();
        }

        /// <summary>
        /// Example: an OrderOpened StopLimit record with StopPrice 1.10 and Price 1.11 gives 1.10,
        /// and an OrderOpened Limit record with the same prices gives 1.11.
        /// </summary>
        static double? GetReqOpenPrice(TradeReportInfo report)
        {
            // For opened or activated stop and stop-limit orders, the requested open price is the
            // stop price.
            if (report.ReportType == TradeReportInfo.Types.ReportType.OrderOpened || report.ReportType == TradeReportInfo.Types.ReportType.OrderActivated)
                return report.OrderType == OrderInfo.Types.Type.Stop || report.OrderType == OrderInfo.Types.Type.StopLimit ? report.StopPrice.GetValueOrDefault() : report.Price.GetValueOrDefault();
            else
                return report.RequestedOpenPrice?.GetValueOrDefault();
        }

        /// <summary>
        /// Maps history record types back. TriggerActivated becomes ContingentOrderTrigger, and
        /// unknown types become None.
        /// </summary>
        public static TradeTransactionType ToTerminal(this TradeReportInfo.Types.ReportType type)
        {
            switch (type)
            {
                case TradeReportInfo.Types.ReportType.BalanceTransaction:
                    return TradeTransactionType.Balance;
                case TradeReportInfo.Types.ReportType.OrderOpened:
                    return TradeTransactionType.OrderOpened;
                case TradeReportInfo.Types.ReportType.OrderActivated:
                    return TradeTransactionType.OrderActivated;
                case TradeReportInfo.Types.ReportType.OrderFilled:
                    return TradeTransactionType.OrderFilled;
                case TradeReportInfo.Types.ReportType.OrderCanceled:
                    return TradeTransactionType.OrderCanceled;
                case TradeReportInfo.Types.ReportType.OrderExpired:
                    return TradeTransactionType.OrderExpired;
                case TradeReportInfo.Types.ReportType.PositionOpened:
                    return TradeTransactionType.PositionOpened;
                case TradeReportInfo.Types.ReportType.PositionClosed:
                    return TradeTransactionType.PositionClosed;
                case TradeReportInfo.Types.ReportType.TradeModified:
                    return TradeTransactionType.TradeModified;
                case TradeReportInfo.Types.ReportType.Credit:
                    return TradeTransactionType.Credit;
                case TradeReportInfo.Types.ReportType.TriggerActivated:
                    return TradeTransactionType.ContingentOrderTrigger;
                default:
                    return TradeTransactionType.None;
            }
        }

        /// <summary>
        /// Any unlisted reason becomes None.
        /// </summary>
        public static TradeTransactionReason ToTerminal(this TradeReportInfo.Types.Reason reason)
        {
            switch (reason)
            {
                case TradeReportInfo.Types.Reason.ClientRequest: return TradeTransactionReason.ClientRequest;
                case TradeReportInfo.Types.Reason.DealerDecision: return TradeTransactionReason.DealerDecision;
                case TradeReportInfo.Types.Reason.DeleteAccount: return TradeTransactionReason.DeleteAccount;
                case TradeReportInfo.Types.Reason.StopOut: return TradeTransactionReason.StopOut;
                case TradeReportInfo.Types.Reason.TakeProfitActivation: return TradeTransactionReason.TakeProfitActivation;
                case TradeReportInfo.Types.Reason.StopLossActivation: return TradeTransactionReason.StopLossActivation;
                case TradeReportInfo.Types.Reason.Rollover: return TradeTransactionReason.Rollover;
                case TradeReportInfo.Types.Reason.PendingOrderActivation: return TradeTransactionReason.PendingOrderActivation;
                case TradeReportInfo.Types.Reason.OneCancelsTheOther: return TradeTransactionReason.OneCancelsTheOther;
                case TradeReportInfo.Types.Reason.Expired: return TradeTransactionReason.Expired;
                case TradeReportInfo.Types.Reason.TransferMoney: return TradeTransactionReason.TransferMoney;
                default: return TradeTransactionReason.None;
            }
        }

        /// <summary>
        /// Unlike ToAlgo(OrderSide), which turns any non-Buy value into Sell, this direction throws
        /// ArgumentException on an unknown side.
        /// </summary>
        public static OrderSide ToTerminal(this OrderInfo.Types.Side side)
        {
            return side switch
            {
                OrderInfo.Types.Side.Buy => OrderSide.Buy,
                OrderInfo.Types.Side.Sell => OrderSide.Sell,
                _ => throw new ArgumentException($"Unsupported {nameof(OrderInfo.Types.Side)} {side}"),
            };
        }

        /// <summary>
        /// Maps the five order types back. An unknown value throws ArgumentException.
        /// </summary>
        public static OrderType ToTerminal(this OrderInfo.Types.Type type)
        {
            return type switch
            {
                OrderInfo.Types.Type.Market => OrderType.Market,
                OrderInfo.Types.Type.Stop => OrderType.Stop,
                OrderInfo.Types.Type.Limit => OrderType.Limit,
                OrderInfo.Types.Type.StopLimit => OrderType.StopLimit,
                OrderInfo.Types.Type.Position => OrderType.Position,
                _ => throw new ArgumentException($"Unsupported {nameof(OrderInfo.Types.Type)} {type}"),
            };
        }
    }
}
