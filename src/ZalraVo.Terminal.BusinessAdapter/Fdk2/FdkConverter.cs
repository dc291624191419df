/*
 * Converts objects from the FDK server layer into the terminal's client business objects, and
 * turns a few client values and requests back into FDK types, all as static extension methods. The
 * order, position, transaction, account and corporate-action converters resolve symbols,
 * currencies and precisions from a TradingData instance, mostly under a lock on that instance, and
 * build placeholder objects when a name is not in its tables. Times are copied as received and
 * shifted afterwards by the CorrectTimes overloads, except net position times, which are shifted
 * while the position is built. A static counter numbers trade transactions, and most enum mappings
 * merge several server values into one client value or fall back to a fixed default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ZalraVo.FDK.Extended;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Common.Requests;
using System.Globalization;

namespace ZalraVo.Terminal.BusinessAdapter.Fdk2
{
    /// <summary>
    /// Internal and static, so only code in this assembly can call these extensions. It holds no
    /// instance state, and the only field any method writes is the trade transaction counter near
    /// the end of the class.
    /// </summary>
    internal static class FdkConverter
    {
        /// <summary>
        /// TryParseMADateTime uses this as the fallback pattern for all four merger-and-acquisition
        /// date fields, not only the announce date, and tries it only after the general
        /// invariant-culture parse fails. The pattern needs two-digit month and day and a 24-hour
        /// clock, so a single-digit month cannot match it, although the general parse may already
        /// have accepted such a value.
        /// </summary>
        private const string MaAnnounceDateFormat = "MM/dd/yyyy HH:mm:ss";

        #region Common FDK <-> client

        /// <summary>
        /// Builds the client account view from the server account info. AccountId must be a numeric
        /// string, because long.Parse throws on null or non-numeric text. Nested parts go through
        /// ToClientAccountingType, ToClientAssets, ToClientThrottlingInfo and
        /// ToClientMarginLevelState. The three currency precisions are filled in only after the
        /// object exists, from tradingData.
        /// </summary>
        public static AccountInfo ToClientAccountInfo(this FDK.Common.AccountInfo accInfo, TradingData tradingData)
        {
            var info = new AccountInfo
            {
                AccountId = long.Parse(accInfo.AccountId),
                AccountingType = accInfo.Type.ToClientAccountingType(),
                Balance = accInfo.Balance.GetDecimalOrDefault(),
                BalanceCurrency = accInfo.Currency,
                Equity = accInfo.Equity.GetDecimalOrDefault(),
                Leverage = accInfo.Leverage.GetValueOrDefault(),
                MarginCallLevel = accInfo.MarginCallLevel.GetNullableDouble(),
                StopOutLevel = accInfo.StopOutLevel.GetNullableDouble(),
                Margin = accInfo.Margin.GetDecimalOrDefault(),
                Name = accInfo.Name,
                IsValid = accInfo.IsValid,
                IsReadOnly = accInfo.IsReadOnly,
                Blocked = accInfo.IsBlocked,
                Assets = accInfo.Assets.ToClientAssets(),
                ReportCurrency = accInfo.ReportCurrency,

                TokenCommissionCurrency = accInfo.TokenCommissionCurrency,
                TokenCommissionCurrencyDiscount = accInfo.TokenCommissionCurrencyDiscount.GetNullableDouble(),
                IsTokenCommissionEnabled = accInfo.IsTokenCommissionEnabled,

                Throttling = accInfo.Throttling.ToClientThrottlingInfo(),

                OverdraftCurrency = accInfo.OverdraftCurrency,
                MaxOverdraftAmount = accInfo.MaxOverdraftAmount.GetNullableDouble(),
                UsedOverdraftAmount = accInfo.UsedOverdraftAmount.GetNullableDouble(),

                MarginLevelState = accInfo.MarginLevelState.ToClientMarginLevelState(),

                FirstName = accInfo.FirtName,
                LastName = accInfo.LastName,
                Phone = accInfo.Phone,
                Country = accInfo.Country,
                City = accInfo.City,
                Address = accInfo.Address,
                ZipCode = accInfo.ZipCode,
                Comment = accInfo.Comment,
                Email = accInfo.Email,
            };
            // Derived from the type that was already mapped, so only a server Net account sets the
            // flag. Gross, Cash and any unmatched type, which maps to Gross, leave it false.
            info.IsNewNetAccount = info.AccountingType == AccountingType.Net;

            // The precision lookups run under the lock on tradingData, which every converter here
            // takes before reading the shared symbol and currency tables.
            lock (tradingData)
            {
                // Each of the three currencies gets its own lookup, so they can carry different
                // precisions. Whatever GetPrecisionByCurrency returns is stored unchanged,
                // including for a currency value the account does not set.
                info.BalanceCurrencyPrecision = tradingData.GetPrecisionByCurrency(accInfo.Currency);
                info.TokenCommissionCurrencyPrecision = tradingData.GetPrecisionByCurrency(accInfo.TokenCommissionCurrency);
                info.OverdraftCurrencyPrecision = tradingData.GetPrecisionByCurrency(accInfo.OverdraftCurrency);
            }
            return info;
        }

        /// <summary>
        /// Copies the server description field by field. The only renamed properties are the REST
        /// and WebSocket addresses: ServerRestAPIAddress becomes ServerRestAddress and
        /// ServerWebSocketAPIAddress becomes ServerWebSocketAddress. No value is transformed on the
        /// way.
        /// </summary>
        public static TradeServerInfo ToClientTradeServerInfo(this FDK.Common.TradeServerInfo tradeServerInfo)
        {
            return new TradeServerInfo
            {
                CompanyAddress = tradeServerInfo.CompanyAddress,
                CompanyDescription = tradeServerInfo.CompanyDescription,
                CompanyEmail = tradeServerInfo.CompanyEmail,
                CompanyFullName = tradeServerInfo.CompanyFullName,
                CompanyName = tradeServerInfo.CompanyName,
                CompanyPhone = tradeServerInfo.CompanyPhone,
                CompanyWebSite = tradeServerInfo.CompanyWebSite,
                MobileHubApiAddress = tradeServerInfo.MobileHubApiAddress,
                SecondaryQuoteHistoryStorageAddress = tradeServerInfo.SecondaryQuoteHistoryStorageAddress,
                ServerAddress = tradeServerInfo.ServerAddress,
                ServerDescription = tradeServerInfo.ServerDescription,
                ServerFixFeedSslPort = tradeServerInfo.ServerFixFeedSslPort,
                ServerFixTradeSslPort = tradeServerInfo.ServerFixTradeSslPort,
                ServerFullName = tradeServerInfo.ServerFullName,
                ServerName = tradeServerInfo.ServerName,
                ServerRestAddress = tradeServerInfo.ServerRestAPIAddress,
                ServerRestPort = tradeServerInfo.ServerRestPort,
                ServerSfxOrderEntryPort = tradeServerInfo.ServerSfxOrderEntryPort,
                ServerSfxQuoteFeedPort = tradeServerInfo.ServerSfxQuoteFeedPort,
                ServerSfxQuoteStorePort = tradeServerInfo.ServerSfxQuoteStorePort,
                ServerSfxTradeCapturePort = tradeServerInfo.ServerSfxTradeCapturePort,
                ServerWebSocketAddress = tradeServerInfo.ServerWebSocketAPIAddress,
                ServerWebSocketFeedPort = tradeServerInfo.ServerWebSocketFeedPort,
                ServerWebSocketTradePort = tradeServerInfo.ServerWebSocketTradePort,
                SupportCrmAddress = tradeServerInfo.SupportCrmAddress,
                WebCabinetAddress = tradeServerInfo.WebCabinetAddress,
                WebTerminalAddress = tradeServerInfo.WebTerminalAddress
            };
        }

        /// <summary>
        /// Null input and unknown states both give null rather than Normal.
        /// </summary>
        public static MarginLevelState? ToClientMarginLevelState(this FDK.Common.MarginLevelStates? state)
        {
            if (!state.HasValue)
                return null;

            // Each named server state maps to the client state of the same name. Callers such as
            // ToClientAccountInfo store the nullable result as is, so an account can end up with
            // no margin state at all.
            switch (state.Value)
            {
                case FDK.Common.MarginLevelStates.Normal: return MarginLevelState.Normal;
                case FDK.Common.MarginLevelStates.MarginCall: return MarginLevelState.MarginCall;
                case FDK.Common.MarginLevelStates.StopOut: return MarginLevelState.StopOut;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Any client type without a mapping, including Position, is sent to the server as Market.
        /// </summary>
        public static FDK.Common.OrderType ToFdkOrderType(this OrderType clientType)
        {
            // This is not the inverse of ToClientOrderType. A server Position type comes back to
            // the client as Position, but a client Position sent through here becomes Market.
            // ToCalculatorRequest uses this mapping for both the current type and the initial
            // type.
            switch (clientType)
            {
                case OrderType.Limit: return FDK.Common.OrderType.Limit;
                case OrderType.Stop: return FDK.Common.OrderType.Stop;
                case OrderType.Market: return FDK.Common.OrderType.Market;
                case OrderType.StopLimit: return FDK.Common.OrderType.StopLimit;
                default:
                    return FDK.Common.OrderType.Market;
            }
        }

        /// <summary>
        /// An expiration date wins over the immediate-or-cancel flag. With no expiration and a null
        /// flag the result is null. A false flag means good-till-cancel.
        /// </summary>
        public static FDK.Common.OrderTimeInForce? GetFdkOrderTimeInForce(this System.DateTime? expiration, bool? immediateOrCancel)
        {
            // Once an expiration is present the flag is never read, so an order that expires
            // cannot also be sent as immediate-or-cancel through this method.
            if (expiration.HasValue)
                return FDK.Common.OrderTimeInForce.GoodTillDate;
            if (!immediateOrCancel.HasValue)
                return null;
            if (immediateOrCancel.Value)
                return FDK.Common.OrderTimeInForce.ImmediateOrCancel;
            return FDK.Common.OrderTimeInForce.GoodTillCancel;
        }

        /// <summary>
        /// A null input or a value outside GTC, GTD and IoC yields null.
        /// </summary>
        public static FDK.Common.OrderTimeInForce? ToFdkTimeInForce(this PendingOrderTimeInForce? clientTimeInForce)
        {
            // Unlike GetFdkOrderTimeInForce, this maps an explicit client choice and infers
            // nothing from an expiration date or a flag.
            if (!clientTimeInForce.HasValue)
                return null;

            if (clientTimeInForce.HasValue)
            {
                switch (clientTimeInForce.GetValueOrDefault())
                {
                    case PendingOrderTimeInForce.GoodTillCancel: return FDK.Common.OrderTimeInForce.GoodTillCancel;
                    case PendingOrderTimeInForce.GoodTillDate: return FDK.Common.OrderTimeInForce.GoodTillDate;
                    case PendingOrderTimeInForce.ImmediateOrCancel: return FDK.Common.OrderTimeInForce.ImmediateOrCancel;
                }
            }

            return null;
        }

        /// <summary>
        /// Unknown server types are read as Market.
        /// </summary>
        public static OrderType ToClientOrderType(this FDK.Common.OrderType fdkType)
        {
            // Used for the current, initial and requested order types of orders, transactions and
            // trigger reports, so an unmatched server type shows as Market in each of those
            // places.
            switch (fdkType)
            {
                case FDK.Common.OrderType.Limit: return OrderType.Limit;
                case FDK.Common.OrderType.Position: return OrderType.Position;
                case FDK.Common.OrderType.Stop: return OrderType.Stop;
                case FDK.Common.OrderType.StopLimit: return OrderType.StopLimit;
                case FDK.Common.OrderType.Market: return OrderType.Market;
                default: return OrderType.Market;
            }
        }

        /// <summary>
        /// Every value other than Buy, not only Sell, maps to Sell. The reverse mapping below does
        /// the same.
        /// </summary>
        public static FDK.Common.OrderSide ToFdkOrderSide(this OrderSide clientSide)
        {
            // Any client value that is not exactly Buy, including a number cast to the enum that
            // has no named member, goes to the server as Sell.
            return clientSide == OrderSide.Buy ? FDK.Common.OrderSide.Buy : FDK.Common.OrderSide.Sell;
        }

        /// <summary>
        /// Also used for the remaining side of a position in trade transactions, so a server side
        /// other than Buy reads as Sell there too.
        /// </summary>
        public static OrderSide ToClientOrderSide(this FDK.Common.OrderSide fdkSide)
        {
            return fdkSide == FDK.Common.OrderSide.Buy ? OrderSide.Buy : OrderSide.Sell;
        }

        /// <summary>
        /// Shared by the account info converter and the daily snapshot converter, so both report
        /// the same client type for the same server account type.
        /// </summary>
        public static AccountingType ToClientAccountingType(this FDK.Common.AccountType accType)
        {
            // Gross is the result for any account type that is not matched.
            AccountingType clientAccType = AccountingType.Gross;
            switch (accType)
            {
                case FDK.Common.AccountType.Gross: clientAccType = AccountingType.Gross; break;
                case FDK.Common.AccountType.Net: clientAccType = AccountingType.Net; break;
                case FDK.Common.AccountType.Cash: clientAccType = AccountingType.Cash; break;
            }
            return clientAccType;
        }

        /// <summary>
        /// Builds an Order from a trade record. The TradeRecord execution-report converter below
        /// uses it for cache refreshes. It sets no Status, so the order keeps that property's
        /// initial value until a caller assigns one. Ids, prices, volumes, fees and flags are
        /// copied or converted first, and the symbol is resolved last under the tradingData lock.
        /// </summary>
        public static Order ToClientOrder(this FDK.Extended.TradeRecord tradeRec, TradingData tradingData)
        {
            var order = new Order();

            // A null order id maps to 0. A non-numeric id makes long.Parse throw, and that
            // exception is not caught.
            order.OrderId = tradeRec.OrderId != null ? long.Parse(tradeRec.OrderId) : 0;
            order.ClientOrderId = tradeRec.ClientOrderId;
            order.Side = tradeRec.Side.ToClientOrderSide();
            order.Type = tradeRec.Type.ToClientOrderType();
            order.Price = tradeRec.Price.GetDecimalOrDefault();
            // For stop orders the displayed price is the stop price, and it replaces the limit
            // price set just above.
            if (order.Type == OrderType.Stop) order.Price = tradeRec.StopPrice.GetNullableDecimal();
            // Type and InitialType are mapped independently from two server fields, so they can
            // differ, for example Type Position with InitialType Limit.
            order.InitialType = tradeRec.InitialType.ToClientOrderType();
            order.Amount = tradeRec.Volume.GetDecimalOrDefault();
            // The remaining amount equals the current volume, because a trade record carries no
            // separate filled quantity.
            order.RemainingAmount = tradeRec.Volume.GetDecimalOrDefault();
            order.InitialAmount = tradeRec.InitialVolume.GetDecimalOrDefault();
            // A missing creation time becomes DateTime.MinValue, and time correction later shifts
            // even that value.
            order.Created = tradeRec.Created ?? DateTime.MinValue;
            // Modified and Filled stay as reported and may be null, while Created is always given
            // a value.
            order.Modified = tradeRec.Modified;
            order.Filled = tradeRec.Filled;
            order.StopLoss = tradeRec.StopLoss.GetNullableDecimal();
            order.TakeProfit = tradeRec.TakeProfit.GetNullableDecimal();
            order.Profit = tradeRec.Profit.GetNullableDecimal();
            order.Margin = tradeRec.Margin.GetNullableDecimal();
            order.Comment = tradeRec.Comment;
            order.Tag = tradeRec.Tag;
            order.Commission = tradeRec.Commission.GetDecimalOrDefault();
            order.Swap = tradeRec.Swap.GetDecimalOrDefault();
            order.Expired = tradeRec.Expiration;
            // StopPrice is copied for every order type here, not only for stop-limit orders as in
            // the execution-report converter. A stop order therefore has its stop price both in
            // Price and in StopPrice.
            order.StopPrice = (decimal?)tradeRec.StopPrice;
            order.MaxVisibleVolume = tradeRec.MaxVisibleVolume;
            order.ImmediateOrCancel = tradeRec.ImmediateOrCancel;
            order.MarketWithSlippage = tradeRec.MarketWithSlippage;
            order.IsReducedCloseCommission = tradeRec.IsReducedCloseCommission;
            order.IsReducedOpenCommission = tradeRec.IsReducedOpenCommission;
            order.Slippage = tradeRec.Slippage.GetNullableDecimal();
            order.Rebate = tradeRec.Rebate.GetDecimalOrDefault();
            order.RebateCurrency = tradeRec.RebateCurrency;
            order.OneCancelsTheOtherFlag = tradeRec.OneCancelsTheOtherFlag;
            order.RelatedOrderId = tradeRec.RelatedOrderId;
            // The whole tag stays in order.Tag, and the ladder id is a second reading of the same
            // string, so changing how tags are written affects both fields.
            order.LadderId = GetLadderIdByTag(tradeRec.Tag);
            order.ContingentOrderFlag = tradeRec.ContingentOrderFlag;
            order.TriggerType = tradeRec.TriggerType.ToClientContingentOrderTriggerType();
            order.OrderIdTriggeredBy = tradeRec.OrderIdTriggeredBy;
            order.TriggerTime = tradeRec.TriggerTime;

            lock (tradingData)
            {
                // A symbol missing from the local table is still shown, using a placeholder built
                // from the raw name and marked as unknown.
                if (tradingData.Symbols.ContainsKey(tradeRec.Symbol))
                {
                    order.Symbol = tradingData.Symbols[tradeRec.Symbol];
                    order.IsUnknownSymbol = false;
                }
                else
                {
                    order.Symbol = new Symbol { UniqueName = tradeRec.Symbol, DisplayName = tradeRec.Symbol };
                    order.IsUnknownSymbol = true;
                }
            }

            return order;
        }

        /// <summary>
        /// Shared by both ToClientOrder overloads to derive LadderId from an order tag that the
        /// server returns as is.
        /// </summary>
        private static int? GetLadderIdByTag(string tag)
        {
            try
            {
                // The tag is read as JSON holding a ladder id. An empty tag, a tag that is not
                // valid JSON, or a tag without that id gives null instead of throwing, because any
                // exception is swallowed.
                return !string.IsNullOrEmpty(tag)
                    ? JsonConvert.DeserializeObject<LadderId>(tag)?.lid
                    : null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the slim per-order state for account state updates: id, profit and margin from
        /// the record, plus the best bid and ask for its symbol from the quote map passed in. Only
        /// that map is read, so no tradingData lookup or lock is involved.
        /// </summary>
        public static AccountStateOrder ToClientAccountStateOrder(this FDK.Extended.TradeRecord tradeRec, IDictionary<string, FDK.Common.Quote> quotes)
        {
            // OrderId follows the same rule as ToClientOrder. A null id gives 0 and a non-numeric
            // id throws from long.Parse.
            var stateOrder = new AccountStateOrder
            {
                OrderId = tradeRec.OrderId != null ? long.Parse(tradeRec.OrderId) : 0,
                Profit = tradeRec.Profit.GetNullableDecimal(),
                Margin = tradeRec.Margin.GetNullableDecimal()
            };

            FDK.Common.Quote quote;
            // Bid and ask are filled only when a quote exists for the symbol and has that side.
            // Otherwise they keep their defaults.
            if (quotes.TryGetValue(tradeRec.Symbol, out quote))
            {
                if (quote.Bid.HasValue)
                    stateOrder.BestBidPrice = (decimal)quote.Bid.Value;
                if (quote.Ask.HasValue)
                    stateOrder.BestAskPrice = (decimal)quote.Ask.Value;
            }

            return stateOrder;
        }

        /// <summary>
        /// A null array stays null, and the output keeps the input's order and length.
        /// </summary>
        public static ClientAssetInfo[] ToClientAssets(this FDK.Common.AssetInfo[] inputAssets)
        {
            if (inputAssets == null)
                return null;

            var outAssets = new ClientAssetInfo[inputAssets.Length];
            for (var i = 0; i < inputAssets.Length; i++)
            {
                // Server LockedAmount becomes client LockedVolume. Balance, Currency and
                // TradeAmount keep their names and values.
                outAssets[i] = new ClientAssetInfo
                {
                    Balance = inputAssets[i].Balance,
                    Currency = inputAssets[i].Currency,
                    TradeAmount = inputAssets[i].TradeAmount,
                    LockedVolume = inputAssets[i].LockedAmount
                };
            }

            return outAssets;
        }
        #endregion

        #region BusinessObjects.ExecutionReport

        /// <summary>
        /// Builds an Order from a server execution report. Amount and RemainingAmount both start
        /// from LeavesVolume, and ToClientExecutionReport may later replace Amount for partial
        /// fills, so this method alone does not produce the final Amount. Unlike the trade-record
        /// version it also maps Status, the executed and traded volumes, and the average and trade
        /// prices.
        /// </summary>
        public static Order ToClientOrder(this FDK.Common.ExecutionReport report, TradingData tradingData)
        {
            var order = new Order();

            order.OrderId = report.OrderId != null ? long.Parse(report.OrderId) : 0;
            // When the report has no client order id of its own, the original client order id is
            // used instead.
            order.ClientOrderId = report.ClientOrderId ?? report.OrigClientOrderId;
            // The original id is always copied as reported, even when it also served as the
            // fallback for ClientOrderId, so both fields can hold the same value.
            order.OrigClientOrderId = report.OrigClientOrderId;
            order.Side = report.OrderSide.ToClientOrderSide();
            order.Type = report.OrderType.ToClientOrderType();
            order.InitialType = report.InitialOrderType.ToClientOrderType();
            order.Price = report.Price.GetNullableDecimal();
            // ReqOpenPrice keeps the initial price as reported and is not affected by the
            // stop-price substitution that follows.
            order.ReqOpenPrice = report.InitialPrice.GetNullableDecimal();
            // Stop orders show their stop price as Price. Stop-limit orders keep the limit price
            // in Price and put the trigger in StopPrice.
            if (order.Type == OrderType.Stop)
                order.Price = report.StopPrice.GetNullableDecimal();
            // For a stop-limit report with Price 1.10 and StopPrice 1.12, Price stays 1.10 and
            // StopPrice becomes 1.12. For a stop report with the same values, Price becomes 1.12
            // and StopPrice is not assigned here.
            if (order.Type == OrderType.StopLimit)
                order.StopPrice = report.StopPrice.GetNullableDecimal();
            // Status has to be set inside this method because ToClientExecutionReport reads it
            // right after this returns, to decide whether to replace Amount.
            order.Status = report.OrderStatus.ToClientExecutionReportStatus();
            // With LeavesVolume 6 and ExecutedVolume 4, Amount and RemainingAmount are both 6 and
            // ExecutedVolume is 4. Amount reflects what is left, not the size first ordered, which
            // is in InitialAmount.
            order.Amount = report.LeavesVolume.GetDecimalOrDefault();
            order.RemainingAmount = report.LeavesVolume.GetDecimalOrDefault();
            order.InitialAmount = report.InitialVolume.GetDecimalOrDefault();
            order.ExecutedVolume = report.ExecutedVolume.GetDecimalOrDefault();
            order.TradeAmount = report.TradeAmount.GetDecimalOrDefault();
            order.TradePrice = report.TradePrice.GetDecimalOrDefault();
            // Same DateTime.MinValue placeholder as the trade-record converter, written with an
            // explicit null test instead of the ?? operator.
            order.Created = report.Created != null ? report.Created.Value : DateTime.MinValue;
            order.Modified = report.Modified;
            order.Filled = report.Filled;
            order.StopLoss = report.StopLoss.GetNullableDecimal();
            order.TakeProfit = report.TakeProfit.GetNullableDecimal();
            order.AveragePrice = report.AveragePrice.GetDecimalOrDefault();
            order.Comment = report.Comment;
            order.Tag = report.Tag;
            order.Commission = report.Commission.GetDecimalOrDefault();
            order.Swap = report.Swap.GetDecimalOrDefault();
            order.Expired = report.Expiration;
            order.MaxVisibleVolume = report.MaxVisibleVolume;
            order.Slippage = report.Slippage.GetNullableDecimal();

            order.ImmediateOrCancel = report.ImmediateOrCancelFlag;
            order.MarketWithSlippage = report.MarketWithSlippage;
            order.IsReducedCloseCommission = report.ReducedCloseCommission;
            order.IsReducedOpenCommission = report.ReducedOpenCommission;
            order.Rebate = report.Rebate.GetDecimalOrDefault();
            order.RebateCurrency = report.RebateCurrency;

            order.OneCancelsTheOtherFlag = report.OneCancelsTheOtherFlag;
            order.RelatedOrderId = report.RelatedOrderId;

            order.LadderId = GetLadderIdByTag(report.Tag);
            order.ContingentOrderFlag = report.ContingentOrderFlag;
            order.TriggerType = report.TriggerType.ToClientContingentOrderTriggerType();
            order.OrderIdTriggeredBy = report.OrderIdTriggeredBy;
            order.TriggerTime = report.TriggerTime;

            lock (tradingData)
            {
                // A null symbol would make the dictionary lookup throw, so it maps to the default
                // symbol and is flagged as unknown.
                if (report.Symbol != null)
                {
                    if (tradingData.Symbols.ContainsKey(report.Symbol))
                    {
                        order.Symbol = tradingData.Symbols[report.Symbol];
                        order.IsUnknownSymbol = false;
                    }
                    else
                    {
                        order.Symbol = new Symbol { UniqueName = report.Symbol, DisplayName = report.Symbol };
                        order.IsUnknownSymbol = true;
                    }
                }
                else
                {
                    order.Symbol = Symbol.Default;
                    order.IsUnknownSymbol = true;
                }
            }

            return order;
        }

        /// <summary>
        /// Wraps the Order from ToClientOrder with the execution type, reject reason, balance,
        /// assets and text, then adjusts Amount for partial fills and sets the request and client
        /// ids. The times in the result are still as received, and CorrectTimes has to be applied
        /// to it separately.
        /// </summary>
        public static ExecutionReport ToClientExecutionReport(this FDK.Common.ExecutionReport report, TradingData tradingData)
        {
            var execReport = new ExecutionReport();

            // The order is built first because the partial-fill rule further down reads its
            // status, pending flag and type.
            execReport.Order = report.ToClientOrder(tradingData);
            execReport.ExecType = report.GetExecutionType();
            // The reject reason is converted for every report, whatever its execution type.
            execReport.RejectReason = report.RejectReason.ToClientOrderRejectReason();
            // A NaN balance is dropped and leaves Balance unset, the same as a missing value.
            if (report.Balance.HasValue)
            {
                if (!double.IsNaN(report.Balance.Value))
                    execReport.Balance = report.Balance;
            }
            // Assets are assigned only when the report carries them. Otherwise the property keeps
            // the value it has on a new ExecutionReport.
            if (report.Assets != null)
                execReport.Assets = report.Assets.ToClientAssets();
            execReport.Text = report.Text;

            // FilledAmount keeps the traded amount in its nullable form, while the Amount override
            // below uses GetDecimalOrDefault on the same value.
            execReport.FilledAmount = report.TradeAmount.GetNullableDecimal();

            // For a partially filled report, Amount is replaced by the traded amount only for
            // pending or market orders. Other partially filled orders keep LeavesVolume. With
            // LeavesVolume 7 and TradeAmount 3 on a market order, Amount becomes 3, not 7.
            if (execReport.Order.Status == OrderStatus.PartiallyFilled)
            {
                // bug in FDK - removing this check leads to invalid results in specific case (cancelled by session closure)
                if (execReport.Order.IsPending || execReport.Order.Type == OrderType.Market)
                    execReport.Order.Amount = report.TradeAmount.GetDecimalOrDefault();
            }

            // The request id is the report's current client order id, while ClientOrderId is set
            // to the original one. This differs from the Order built above, which prefers the
            // current id.
            execReport.RequestId = report.ClientOrderId;
            execReport.ClientOrderId = report.OrigClientOrderId;

            return execReport;
        }

        /// <summary>
        /// PartialFill and Filled both become Trade, so a client tells a partial fill from a full
        /// fill by the order status, not by the execution type. CancelRejected and ReplaceRejected
        /// are likewise merged into Rejected.
        /// </summary>
        public static ExecutionType GetExecutionType(this FDK.Common.ExecutionReport report)
        {
            switch (report.ExecutionType)
            {
                case FDK.Common.ExecutionType.New: return ExecutionType.New;
                case FDK.Common.ExecutionType.PartialFill: return ExecutionType.Trade;
                case FDK.Common.ExecutionType.Filled: return ExecutionType.Trade;
                case FDK.Common.ExecutionType.Expired: return ExecutionType.Expired;
                case FDK.Common.ExecutionType.Canceled: return ExecutionType.Canceled;
                case FDK.Common.ExecutionType.Replace: return ExecutionType.Replace;
                case FDK.Common.ExecutionType.Rejected: return ExecutionType.Rejected;

                case FDK.Common.ExecutionType.CancelRejected: return ExecutionType.Rejected;
                case FDK.Common.ExecutionType.ReplaceRejected: return ExecutionType.Rejected;
                case FDK.Common.ExecutionType.Calculated: return ExecutionType.Calculated;
                case FDK.Common.ExecutionType.DoneForDay: return ExecutionType.DoneForDay;
                case FDK.Common.ExecutionType.Stopped: return ExecutionType.Stopped;
                // An unmapped server value becomes -1, outside the named enum members, so callers
                // can tell it apart from every real type.
                default: return (ExecutionType)(-1);
            }
        }

        /// <summary>
        /// Each named server status maps to the client status of the same name. ToClientOrder
        /// stores the result in Status, which the partial-fill rule in ToClientExecutionReport
        /// reads.
        /// </summary>
        public static OrderStatus ToClientExecutionReportStatus(this FDK.Common.OrderStatus status)
        {
            switch (status)
            {
                case FDK.Common.OrderStatus.New: return OrderStatus.New;
                case FDK.Common.OrderStatus.PartiallyFilled: return OrderStatus.PartiallyFilled;
                case FDK.Common.OrderStatus.Filled: return OrderStatus.Filled;
                case FDK.Common.OrderStatus.Expired: return OrderStatus.Expired;
                case FDK.Common.OrderStatus.Canceled: return OrderStatus.Canceled;
                case FDK.Common.OrderStatus.Rejected: return OrderStatus.Rejected;

                case FDK.Common.OrderStatus.Calculated: return OrderStatus.Calculated;
                case FDK.Common.OrderStatus.PendingReplace: return OrderStatus.PendingReplace;
                case FDK.Common.OrderStatus.PendingCancel: return OrderStatus.PendingCancel;
                case FDK.Common.OrderStatus.DoneForDay: return OrderStatus.DoneForDay;
                case FDK.Common.OrderStatus.Stopped: return OrderStatus.Stopped;
                // An unmapped status becomes -1, outside the named members, instead of being
                // coerced to a real status.
                default: return (OrderStatus)(-1);
            }
        }

        /// <summary>
        /// Many server reasons share one client reason. PriceNotInBid, PriceNotInAsk and NoQuotes
        /// give OffQuotes. OrderExceedsLimit, LimitExceeded and ExceededSingleOrderBalance give
        /// OrderExceedsLImit. TooManyPositions and TooManyOrders give OrdersLimitExceeded.
        /// IncorrectAmount and InvalidOrTooSmallQuantity give IncorrectQuantity. The original
        /// server reason cannot be recovered from the result.
        /// </summary>
        public static OrderRejectReason ToClientOrderRejectReason(this FDK.Common.RejectReason reason)
        {
            switch (reason)
            {
                case FDK.Common.RejectReason.None: return OrderRejectReason.None;
                case FDK.Common.RejectReason.SymbolNotFound: return OrderRejectReason.UnknownSymbol;

                case FDK.Common.RejectReason.Other: return OrderRejectReason.Other;
                case FDK.Common.RejectReason.IncorrectAmount: return OrderRejectReason.IncorrectQuantity;
                case FDK.Common.RejectReason.PriceNotInBid: return OrderRejectReason.OffQuotes;
                case FDK.Common.RejectReason.PriceNotInAsk: return OrderRejectReason.OffQuotes;
                case FDK.Common.RejectReason.NoMoney: return OrderRejectReason.NotEnoughMoney;
                case FDK.Common.RejectReason.OrderExceedsLimit: return OrderRejectReason.OrderExceedsLImit;
                case FDK.Common.RejectReason.UnknownOrderId: return OrderRejectReason.UnknownOrder;
                // An unknown position id is reported the same way as an unknown order id.
                case FDK.Common.RejectReason.UnknownPosition: return OrderRejectReason.UnknownOrder;
                case FDK.Common.RejectReason.PositionLocked: return OrderRejectReason.OrderIsLocked;
                // A frozen symbol is reported as TradeNotAllowed, the same as a plain
                // TradeNotAllowed reason.
                case FDK.Common.RejectReason.SymbolFrozen: return OrderRejectReason.TradeNotAllowed;
                case FDK.Common.RejectReason.IncorrectStopLoss: return OrderRejectReason.IncorrectStopLoss;
                case FDK.Common.RejectReason.IncorrectTakeProfit: return OrderRejectReason.IncorrectTakeProfit;
                case FDK.Common.RejectReason.TradeNotAllowed: return OrderRejectReason.TradeNotAllowed;
                case FDK.Common.RejectReason.MarketClosed: return OrderRejectReason.TradeSessionIsClosed;
                case FDK.Common.RejectReason.NoQuotes: return OrderRejectReason.OffQuotes;
                case FDK.Common.RejectReason.ReplaceFromMarket: return OrderRejectReason.ReplaceFromMarket;
                case FDK.Common.RejectReason.ReplaceFromStop: return OrderRejectReason.ReplaceFromStop;
                case FDK.Common.RejectReason.ReplaceFromLimit: return OrderRejectReason.ReplaceFromLimit;
                case FDK.Common.RejectReason.IncorrectExpirationTime: return OrderRejectReason.IncorrectExpiration;
                case FDK.Common.RejectReason.NoHistory: return OrderRejectReason.NoHistory;
                case FDK.Common.RejectReason.LimitExceeded: return OrderRejectReason.OrderExceedsLImit;
                case FDK.Common.RejectReason.IncorrectMaxVisibleVolume: return OrderRejectReason.IncorrectMaxVisibleAmount;
                case FDK.Common.RejectReason.NetOrderRejected: return OrderRejectReason.NetOrderRejected;
                case FDK.Common.RejectReason.ExceededSingleOrderBalance: return OrderRejectReason.OrderExceedsLImit;
                case FDK.Common.RejectReason.TooManyRequests: return OrderRejectReason.ThrottlingLimits;
                case FDK.Common.RejectReason.TooManyPositions: return OrderRejectReason.OrdersLimitExceeded;
                case FDK.Common.RejectReason.TooManyOrders: return OrderRejectReason.OrdersLimitExceeded;
                case FDK.Common.RejectReason.ClosingOnly: return OrderRejectReason.CloseOnly;
                case FDK.Common.RejectReason.FIFOViolation: return OrderRejectReason.FIFOViolation;
                case FDK.Common.RejectReason.HedgingProhibited: return OrderRejectReason.HedgingProhibited;
                case FDK.Common.RejectReason.InvalidLabel: return OrderRejectReason.InvalidLabel;
                case FDK.Common.RejectReason.IncorrectSlippage: return OrderRejectReason.IncorrectSlippage;
                case FDK.Common.RejectReason.MarginCall: return OrderRejectReason.MarginCall;
                case FDK.Common.RejectReason.StopOut: return OrderRejectReason.StopOut;
                case FDK.Common.RejectReason.InvalidOrTooSmallQuantity: return OrderRejectReason.IncorrectQuantity;
                case FDK.Common.RejectReason.WrongOrderState: return OrderRejectReason.WrongOrderState;
                case FDK.Common.RejectReason.InvalidForNetAccount: return OrderRejectReason.InvalidForNetAccount;
                case FDK.Common.RejectReason.InvalidOCO: return OrderRejectReason.IncorrectRelatedOrder;
                // Any reject reason without a mapping falls back to the numeric value 99.
                default: return (OrderRejectReason)99; // OrderRejectReason.Others
            }
        }

        #endregion

        #region BusinessObjects.TradeRecord

        /// <summary>
        /// Builds the report's order through the TradeRecord overload of ToClientOrder, which sets
        /// no status of its own, and then overrides the type and status below.
        /// </summary>
        public static ExecutionReport ToClientExecutionReport(this FDK.Extended.TradeRecord tr, TradingData tradingData)
        {
            var execReport = new ExecutionReport();
            execReport.Order = tr.ToClientOrder(tradingData);
            // Trade records only refresh the order cache. They are tagged Pending with status New
            // whatever their real state, so they must not be read as real executions.
            execReport.ExecType = ExecutionType.None; // execution reports for cache updating only
            execReport.Order.Status = OrderStatus.New; // execution reports for cache updating only
            return execReport;
        }

        #endregion

        #region BusinessObjects.TradeTransactionReport

        /// <summary>
        /// Flattens a server trade transaction report into one client TradeTransaction. Order,
        /// position, fee, asset-movement and conversion-rate fields are mostly copied unchanged,
        /// while types, reasons, sides and currency precisions are converted. tradingData may be
        /// null here, unlike in the order converters, because each use of it goes through ?. or a
        /// null test. Times are left as received for CorrectTimes.
        /// </summary>
        public static TradeTransaction ToClientTradeTransaction(this FDK.Common.TradeTransactionReport report, TradingData tradingData)
        {
            var transaction = new TradeTransaction();
            // The counter starts at -1, so the first transaction gets Id 0 and each later one the
            // next number, e.g. 0, 1, 2. The increment is not atomic, so concurrent callers can
            // receive the same Id. The counter is static and keeps counting across every caller
            // for the life of the process.
            transaction.Id = ++_tradeTransactionNumber;
            // TradeTransactionId is the server's identifier and is separate from the local
            // sequential Id assigned just above.
            transaction.TradeTransactionId = report.TradeTransactionId;
            // Type and Reason go through mappings that return -1 for unmatched values, so an
            // unexpected server type or reason appears as an out-of-range enum value rather than
            // as a valid member.
            transaction.Type = report.TradeTransactionReportType.ToClientTradeTransactionType();
            transaction.Reason = report.TradeTransactionReason.ToClientTradeTransactionReason();

            transaction.AccountBalance = report.AccountBalance;
            transaction.TransactionAmount = report.TransactionAmount;
            transaction.TransactionCurrency = report.TransactionCurrency;
            // The description is null when tradingData is null.
            transaction.TransactionCurrencyDescription = tradingData?.GetCurrencyDescription(report.TransactionCurrency);
            // Without tradingData, the currency's default precision is used, and the display
            // format is derived from whichever precision was chosen.
            transaction.TransactionCurrencyPrecision = tradingData == null ? Currency.GetDefaultPrecisionByCurrency(report.TransactionCurrency) : tradingData.GetPrecisionByCurrency(report.TransactionCurrency);
            transaction.TransactionCurrencyFormat = Currency.GetFormatByPrecision(transaction.TransactionCurrencyPrecision);

            // Order -- includes all information relating to a specific active or pending order (or the original order if the Report is for a fill).
            transaction.OrderId = report.Id;
            transaction.ClientId = report.ClientId;
            transaction.Amount = report.Quantity;
            transaction.LeavesAmount = report.LeavesQuantity;
            transaction.Price = report.Price;
            transaction.StopPrice = report.StopPrice;
            transaction.OrderType = report.OrderType.ToClientOrderType();
            // The initial order type falls back to the current type when the requested type is
            // missing.
            transaction.InitialOrderType = report.ReqOrderType?.ToClientOrderType() ?? report.OrderType.ToClientOrderType();
            transaction.OrderSide = report.OrderSide.ToClientOrderSide();
            transaction.SymbolName = report.Symbol;
            transaction.MarginCurrency = report.MarginCurrency;
            transaction.ProfitCurrency = report.ProfitCurrency;
            transaction.OrderCreated = report.OrderCreated;
            transaction.OrderModified = report.OrderModified;
            transaction.Expiration = report.Expiration;

            // Position -- includes information about positions created by a particular order execution report.
            transaction.PositionId = report.PositionId; // -- A unique identifier for a position.
            transaction.PositionById = report.PositionById;
            transaction.PositionOpened = report.PositionOpened; // -- A timestamp of moment when position was opened.

            transaction.PositionOpenPrice = report.PosOpenPrice;

            transaction.PositionAmount = report.PositionQuantity; // -- An amount of open trade request before the report

            transaction.PositionLastAmount = report.PositionLastQuantity; // -- An amount of open trade request after the last modification that caused the report generation.

            transaction.PositionLeavesAmount = report.PositionLeavesQuantity; // -- An amount of open trade request after the report.

            transaction.PosRemainingPrice = report.PosRemainingPrice;
            // The remaining side uses the same Buy-or-Sell mapping as orders, so any server value
            // other than Buy reads as Sell.
            transaction.PosRemainingSide = report.PosRemainingSide.ToClientOrderSide();
            transaction.PositionClosePrice = report.PositionClosePrice; // -- A close price of the position (for historical trade only)

            // For contingent-order trigger transactions the close time is taken from the order's
            // modification time instead of the position's close time.
            transaction.PositionClosed = report.TradeTransactionReportType == FDK.Common.TradeTransactionReportType.ContingentOrderTrigger
                ? report.OrderModified
                : report.PositionClosed; // -- A timestamp of moment when position was closed.

            transaction.PositionModified = report.PositionModified; // -- A timestamp of last modification of the position.

            transaction.FillTime = report.TransactionTime; // -- A timestamp of opening or filling this request.

            transaction.OrderFillPrice = report.OrderFillPrice; // -- An actual price of this position request fully or partially filled or opened.

            transaction.OrderLastFillAmount = report.OrderLastFillAmount; // -- An amount of the most recent fill incurred by this request. If OpenQuantity==0 then equals to filled amount of this request.

            transaction.Commission = report.Commission;
            transaction.CommissionCurrency = report.CommCurrency;
            // Precision is looked up only for a non-empty commission currency. Otherwise the
            // property keeps its existing value, and the format is still built from that value.
            if (!string.IsNullOrEmpty(report.CommCurrency))
            {
                transaction.CommissionCurrencyPrecision = tradingData == null ? Currency.GetDefaultPrecisionByCurrency(report.CommCurrency) : tradingData.GetPrecisionByCurrency(report.CommCurrency);
            }
            transaction.CommissionCurrencyFormat = Currency.GetFormatByPrecision(transaction.CommissionCurrencyPrecision);

            transaction.TokenCommissionCurrency = report.TokenCommissionCurrency;
            transaction.TokenCommissionCurrencyDiscount = report.TokenCommissionCurrencyDiscount;
            transaction.TokenCommissionConversionRate = report.TokenCommissionConversionRate;
            transaction.StopLoss = report.StopLoss;
            transaction.TakeProfit = report.TakeProfit;
            transaction.Swap = report.Swap;

            transaction.ReqOpenQuantity = report.ReqOpenQuantity;
            transaction.ReqOpenPrice = report.ReqOpenPrice;
            transaction.ReqCloseQuantity = report.ReqCloseQuantity;
            transaction.ReqClosePrice = report.ReqClosePrice;

            transaction.MaxVisibleQuantity = report.MaxVisibleQuantity;

            transaction.Slippage = report.Slippage;

            // Asset movement is marked as supported for every transaction converted here, whether
            // or not the report carries any movement data.
            transaction.IsSupportAssetMovement = true;
            transaction.DstAssetMovement = report.DstAssetMovement;
            transaction.DstAssetCurrency = report.DstAssetCurrency;
            transaction.DstAssetAmount = report.DstAssetAmount;
            transaction.SrcAssetMovement = report.SrcAssetMovement;
            transaction.SrcAssetCurrency = report.SrcAssetCurrency;
            transaction.SrcAssetAmount = report.SrcAssetAmount;

            transaction.Comment = report.Comment;
            transaction.Tag = report.Tag;
            transaction.ActionId = report.ActionId; // - A unique identifier of the transaction.

            transaction.ImmediateOrCancel = report.ImmediateOrCancel;
            transaction.MarketWithSlippage = report.MarketWithSlippage;
            transaction.IsReducedCloseCommission = report.ReducedCloseCommission;
            transaction.IsReducedOpenCommission = report.ReducedOpenCommission;
            // Split ratio, dividend gross rate and tax are copied as reported, with none of the
            // rounding that ToClientSplit applies to its own ratio.
            transaction.SplitRatio = report.SplitRatio;
            transaction.DividendGrossRate = report.DividendGrossRate;
            transaction.Tax = report.Tax;
            transaction.Rebate = report.Rebate;
            transaction.RebateCurrency = report.RebateCurrency;

            transaction.RelatedOrderId = report.RelatedOrderId;
            transaction.MarginCurrencyToBalanceConversionRate = report.MarginCurrencyToBalanceConversionRate;
            transaction.MarginCurrencyToReportConversionRate = report.MarginCurrencyToReportConversionRate;

            transaction.ReportCurrency = report.ReportCurrency;
            transaction.OpenConversionRate = report.OpenConversionRate;
            transaction.CloseConversionRate = report.CloseConversionRate;

            return transaction;
        }

        /// <summary>
        /// Builds a contingent-order trigger report. Unlike the order converters, it creates no
        /// placeholder for an unknown symbol. tradingData must not be null, because locking a null
        /// reference throws ArgumentNullException.
        /// </summary>
        public static ContingentOrderTriggerReport ToClientContingentOrderTriggerReport(this FDK.Common.ContingentOrderTriggerReport report, TradingData tradingData)
        {
            var result = new ContingentOrderTriggerReport();
            result.Id = report.Id;
            result.ContingentOrderId = report.ContingentOrderId;
            result.TransactionTime = report.TransactionTime;
            result.TriggerType = report.TriggerType.ToClientContingentOrderTriggerType();
            result.TriggerState = report.TriggerState.ToClientTriggerResultState();
            result.TriggerTime = report.TriggerTime;
            result.OrderIdTriggeredBy = report.OrderIdTriggeredBy;
            result.SymbolName = report.Symbol;
            lock (tradingData)
            {
                // Symbol stays unassigned when the name is empty or not yet known. Only SymbolName
                // then carries the raw value.
                if (!string.IsNullOrEmpty(report.Symbol) && tradingData.Symbols.TryGetValue(report.Symbol, out var symbol))
                {
                    result.Symbol = symbol;
                }
            }
            // Type and Side use the same mappings as orders: an unmatched type reads as Market and
            // any side other than Buy reads as Sell.
            result.Type = report.Type.ToClientOrderType();
            result.Side = report.Side.ToClientOrderSide();
            result.Price = report.Price.GetNullableDecimal();
            result.StopPrice = report.StopPrice.GetNullableDecimal();
            result.Amount = report.Amount.GetDecimalOrDefault();
            result.RelatedOrderId = report.RelatedOrderId;
            return result;
        }

        /// <summary>
        /// Builds a daily account snapshot and converts each position through ToClientNetPosition,
        /// which already shifts position times into the user's zone. The snapshot's own Timestamp
        /// is not shifted here. Positions must not be null, because Select throws
        /// ArgumentNullException on a null source, while a null Assets array simply stays null.
        /// </summary>
        public static DailyAccountSnapshot ToClientDailySnapshot(this FDK.Common.AccountReport report, TradingData tradingData, TradeTimeKind tradeTimeKind, int timeZoneOffset)
        {
            // Timestamp is moved back one day from the report's own timestamp. A report stamped at
            // the start of a day therefore becomes a snapshot dated the day before.
            var dailySnapshot = new DailyAccountSnapshot
            {

                Timestamp = report.Timestamp.AddDays(-1),
                AccountId = report.AccountId,
                Type = report.Type.ToClientAccountingType(),
                Leverage = report.Leverage,
                Balance = report.Balance,
                BalanceCurrency = report.BalanceCurrency,
                Profit = report.Profit,
                Commission = report.Commission,
                AgentCommission = report.AgentCommission,
                TotalCommission = report.TotalCommission,
                Rebate = report.Rebate,
                Swap = report.Swap,
                TotalProfitLoss = report.TotalProfitLoss,
                Equity = report.Equity,
                Margin = report.Margin,
                MarginLevel = report.MarginLevel,
                IsBlocked = report.IsBlocked,
                IsReadOnly = report.IsReadOnly,
                IsValid = report.IsValid,
                BalanceCurrencyToUsdConversionRate = report.BalanceCurrencyToUsdConversionRate,
                UsdToBalanceCurrencyConversionRate = report.UsdToBalanceCurrencyConversionRate,
                ProfitCurrencyToUsdConversionRate = report.ProfitCurrencyToUsdConversionRate,
                UsdToProfitCurrencyConversionRate = report.UsdToProfitCurrencyConversionRate,
                Assets = report.Assets.ToClientAssets(),
                Positions = report.Positions.Select(pos => pos.ToClientNetPosition(tradingData, tradeTimeKind, timeZoneOffset)).ToArray(),

                TokenCommissionCurrency = report.TokenCommissionCurrency,
                TokenCommissionCurrencyDiscount = report.TokenCommissionCurrencyDiscount,
                IsTokenCommissionEnabled = report.IsTokenCommissionEnabled,
            };

            return dailySnapshot;

        }

        /// <summary>
        /// OrderActivation and PositionActivated both give OrderActivated, and
        /// PositionRolloverCancelled gives PositionRolloved. Any other value becomes -1, outside
        /// the named members.
        /// </summary>
        public static TradeTransactionType ToClientTradeTransactionType(this FDK.Common.TradeTransactionReportType type)
        {
            switch (type)
            {
                case FDK.Common.TradeTransactionReportType.OrderActivation: return TradeTransactionType.OrderActivated;
                case FDK.Common.TradeTransactionReportType.PositionActivated: return TradeTransactionType.OrderActivated;
                case FDK.Common.TradeTransactionReportType.PositionOpened: return TradeTransactionType.PositionOpened;
                case FDK.Common.TradeTransactionReportType.PositionModified: return TradeTransactionType.TradeModified;
                case FDK.Common.TradeTransactionReportType.PositionClosed: return TradeTransactionType.PositionClosed;
                case FDK.Common.TradeTransactionReportType.PositionRolloverCancelled: return TradeTransactionType.PositionRolloved;
                case FDK.Common.TradeTransactionReportType.PositionBooked: return TradeTransactionType.PositionBooked;
                case FDK.Common.TradeTransactionReportType.BalanceTransaction: return TradeTransactionType.Balance;
                case FDK.Common.TradeTransactionReportType.ContingentOrderTrigger: return TradeTransactionType.ContingentOrderTrigger;
                case FDK.Common.TradeTransactionReportType.AssetTransaction: return TradeTransactionType.ExternalAssetTransaction;
                case FDK.Common.TradeTransactionReportType.OrderCanceled: return TradeTransactionType.OrderCanceled;
                default: return (TradeTransactionType)(-1);
            }
        }

        /// <summary>
        /// Mobile, Web and Api all merge into ClientRequest, so the client cannot tell which
        /// channel a request came from. Any reason not listed becomes -1.
        /// </summary>
        public static TradeTransactionReason ToClientTradeTransactionReason(this FDK.Common.TradeTransactionReason reason)
        {
            switch (reason)
            {
                case FDK.Common.TradeTransactionReason.None: return TradeTransactionReason.None;
                case FDK.Common.TradeTransactionReason.Mobile: return TradeTransactionReason.ClientRequest;
                case FDK.Common.TradeTransactionReason.Web: return TradeTransactionReason.ClientRequest;
                case FDK.Common.TradeTransactionReason.Api: return TradeTransactionReason.ClientRequest;
                case FDK.Common.TradeTransactionReason.DealerDecision: return TradeTransactionReason.DealerDecision;
                case FDK.Common.TradeTransactionReason.StopOut: return TradeTransactionReason.StopOut;
                case FDK.Common.TradeTransactionReason.Rollover: return TradeTransactionReason.Rollover;
                case FDK.Common.TradeTransactionReason.StopLossActivation: return TradeTransactionReason.StopLossActivation;
                case FDK.Common.TradeTransactionReason.TakeProfitActivation: return TradeTransactionReason.TakeProfitActivation;
                case FDK.Common.TradeTransactionReason.CorporateAction: return TradeTransactionReason.CorporateAction;
                case FDK.Common.TradeTransactionReason.DividendAccrual: return TradeTransactionReason.Dividend;
                case FDK.Common.TradeTransactionReason.ExternalAssetTransfer: return TradeTransactionReason.TransferMoney;
                default:
                    return (TradeTransactionReason)(-1);
            }
        }

        /// <summary>
        /// Pairs the current position with its predecessor for a position update. Both go through
        /// ToClientNetPosition with the same time zone settings, so their times can be compared
        /// directly.
        /// </summary>
        public static NetPositionReport ToClientNetPositionReport(this FDK.Common.Position pos, FDK.Common.Position prevPos, TradingData tradingData, TradeTimeKind tradeTimeKind, int timeZoneOffset)
        {
            var position = pos.ToClientNetPosition(tradingData, tradeTimeKind, timeZoneOffset);
            // No previous position is built when prevPos is null or is the very same instance as
            // pos, so an unchanged position is never reported as its own predecessor.
            NetPosition previousPosition = prevPos != null && prevPos != pos ? prevPos.ToClientNetPosition(tradingData, tradeTimeKind, timeZoneOffset) : null;
            var report = new NetPositionReport
            {
                Position = position,
                PreviousPosition = previousPosition,
                PosReportType = pos.PosReportType.ToClientPosReportType()
            };
            return report;
        }

        /// <summary>
        /// The symbol is resolved under the lock and the position is built after the lock is
        /// released, so the lock is held only for the table lookup.
        /// </summary>
        public static NetPosition ToClientNetPosition(this FDK.Common.Position pos, TradingData tradingData, TradeTimeKind tradeTimeKind, int timeZoneOffset)
        {
            Symbol symbol;
            var isUnknownSymbol = false;
            lock (tradingData)
            {
                if (tradingData.Symbols.ContainsKey(pos.Symbol))
                {
                    // The symbol is looked up under the lock. A missing entry gives a placeholder
                    // and is flagged as unknown.
                    symbol = tradingData.Symbols[pos.Symbol];
                }
                else
                {
                    symbol = new Symbol { UniqueName = pos.Symbol, DisplayName = pos.Symbol };
                    isUnknownSymbol = true;
                }
            }

            // SettlementPrice takes BuyPrice unless it is null or zero, and then falls back to
            // SellPrice or its default. BuyPrice 1.25 gives 1.25 whatever SellPrice is. BuyPrice 0
            // with SellPrice 1.30 gives 1.30. Both null gives the default value.
            var position = new NetPosition
            {
                BuyVolume = pos.BuyAmount,
                SellVolume = pos.SellAmount,
                SettlementPrice = pos.BuyPrice == null || pos.BuyPrice == 0 ? pos.SellPrice.GetValueOrDefault() : pos.BuyPrice.Value,

                Symbol = symbol,
                IsUnknownSymbol = isUnknownSymbol,
                Commission = pos.Commission,
                Rebate = pos.Rebate,
                Swap = pos.Swap,
                Profit = pos.Profit,
                BuyPrice = pos.BuyPrice,
                SellPrice = pos.SellPrice,
                AgentCommission = pos.AgentCommission,
                Margin = pos.Margin,
                CurrentBestAsk = pos.AskPrice,
                CurrentBestBid = pos.BidPrice,
                PosID = pos.PosId
            };

            // Creation and modification times are shifted into the user's time zone here, so the
            // result must not go through time correction a second time.
            if (pos.Created.HasValue)
                position.PosCreated = Fdk2Converter.AdjustTimeFromUTC(pos.Created.Value, tradeTimeKind, timeZoneOffset);
            if (pos.Modified.HasValue)
                position.PosModified = Fdk2Converter.AdjustTimeFromUTC(pos.Modified.Value, tradeTimeKind, timeZoneOffset);

            return position;
        }

        /// <summary>
        /// Position counterpart of ToClientAccountStateOrder. It keeps only the raw symbol name,
        /// profit and margin, and takes the best bid and ask from the quote map only when a quote
        /// exists and has that side. No symbol lookup or lock is involved.
        /// </summary>
        public static AccountStatePosition ToClientAccountStatePosition(this FDK.Common.Position pos, IDictionary<string, FDK.Common.Quote> quotes)
        {
            var accountStatePosition = new AccountStatePosition
            {
                UniqueSymbolName = pos.Symbol,
                Profit = pos.Profit,
                Margin = pos.Margin
            };

            FDK.Common.Quote quote;
            if (quotes.TryGetValue(pos.Symbol, out quote))
            {
                if (quote.Bid.HasValue)
                    accountStatePosition.BestBidPrice = (decimal)quote.Bid.Value;
                if (quote.Ask.HasValue)
                    accountStatePosition.BestAskPrice = (decimal)quote.Ask.Value;
            }

            return accountStatePosition;
        }

        /// <summary>
        /// Forward, Merged and ChangingSides all become ModifyPosition, and Zero becomes
        /// ClosePosition. The remaining named types keep their names, and unmatched types become
        /// -1.
        /// </summary>
        public static PosReportType ToClientPosReportType(this FDK.Common.PosReportType posReportType)
        {
            switch (posReportType)
            {
                case FDK.Common.PosReportType.Forward: return PosReportType.ModifyPosition;
                case FDK.Common.PosReportType.Merged: return PosReportType.ModifyPosition;
                case FDK.Common.PosReportType.ChangingSides: return PosReportType.ModifyPosition;
                case FDK.Common.PosReportType.Zero: return PosReportType.ClosePosition;
                case FDK.Common.PosReportType.Split: return PosReportType.Split;
                case FDK.Common.PosReportType.Dividend: return PosReportType.Dividend;
                case FDK.Common.PosReportType.TransferToOut: return PosReportType.TransferToOut;
                case FDK.Common.PosReportType.TransferFromIn: return PosReportType.TransferFromIn;
                case FDK.Common.PosReportType.Mna: return PosReportType.Mna;
                default: return (PosReportType)(-1);
            }
        }

        /// <summary>
        /// Unlike most mappings here, this one has no fallback: any value other than Forward or
        /// Backward throws a plain Exception whose message includes that value.
        /// </summary>
        public static FDK.Common.TimeDirection ToFdkTimeDirection(this TimeDirection timeDirection)
        {
            switch (timeDirection)
            {
                case TimeDirection.Forward: return FDK.Common.TimeDirection.Forward;
                case TimeDirection.Backward: return FDK.Common.TimeDirection.Backward;
                // Only Forward and Backward are valid. Any other value throws instead of being
                // mapped.
                default: throw new Exception("Invalid time direction value : " + timeDirection.ToString());
            }
        }

        /// <summary>
        /// Every input gives DepositWithdrawal, so the result says nothing about which server type
        /// it came from.
        /// </summary>
        public static BalanceTransactionType ToClientBalanceTransactionType(this FDK.Common.BalanceTransactionType type)
        {
            switch (type)
            {
                case FDK.Common.BalanceTransactionType.Deposit: return BalanceTransactionType.DepositWithdrawal;
                case FDK.Common.BalanceTransactionType.Withdrawal: return BalanceTransactionType.DepositWithdrawal;
                // Any type other than Deposit or Withdrawal is read as a deposit.
                default: return BalanceTransactionType.DepositWithdrawal;
            }
        }

        /// <summary>
        /// Builds a split with its factors, a rounded ratio, the affected symbols and currencies,
        /// and the SymbolsNotAffectQH list, with display names resolved for both symbol lists. The
        /// source lists are copied into new lists, so later changes to them do not reach the
        /// result. Symbols, Currencies and SymbolsNotAffectQH must not be null, because Count and
        /// the List copy constructor throw on null even though GetSymbolDisplayNames accepts it.
        /// </summary>
        public static Split ToClientSplit(this FDK.Common.Split split, TradingData tradingData)
        {
            Symbol symbol = null;
            // A single symbol is resolved only when the split covers exactly one. With zero or
            // several symbols, Symbol stays null and only the name lists describe the split.
            if (split.Symbols.Count == 1)
                symbol = GetSymbolByName(split.Symbols[0], tradingData);

            // Ratio is ToFactor divided by FromFactor, rounded to five places with midpoints away
            // from zero, or 0 when ToFactor is 0. FromFactor 1 with ToFactor 2 gives 2, and
            // FromFactor 3 with ToFactor 1 gives 0.33333.
            var result = new Split
            {
                Id = split.Id,
                StartTime = split.StartTime,
                FromFactor = split.FromFactor,
                ToFactor = split.ToFactor,
                Ratio = split.ToFactor == 0 ? 0 : System.Math.Round(split.ToFactor / split.FromFactor, 5, MidpointRounding.AwayFromZero),
                Symbol = symbol,
                Symbols = new List<string>(split.Symbols),
                SymbolDisplayNames = GetSymbolDisplayNames(split.Symbols, tradingData),
                Currencies = new List<string>(split.Currencies),
                SymbolsNotAffectQH = new List<string>(split.SymbolsNotAffectQH),
                SymbolDisplayNamesNotAffectQH = GetSymbolDisplayNames(split.SymbolsNotAffectQH, tradingData),
            };
            return result;
        }

        /// <summary>
        /// GetSymbolByName never returns null, so Symbol is always set, possibly to a placeholder.
        /// The currency comes from the dividend when it names one, through GetCurrencyByName, and
        /// from the symbol otherwise.
        /// </summary>
        public static Dividend ToClientDividend(this FDK.Common.Dividend dividend, TradingData tradingData)
        {
            var symbol = GetSymbolByName(dividend.Symbol, tradingData);
            // When the dividend gives no currency, the symbol's profit currency is used. This is
            // null only when the symbol itself is null.
            var currency = string.IsNullOrEmpty(dividend.Currency) ? symbol?.ProfitCurrencyObj : GetCurrencyByName(dividend.Currency, tradingData);

            var result = new Dividend
            {
                Id = dividend.Id,
                Symbol = symbol,
                Time = dividend.Time,
                GrossRate = dividend.GrossRate,
                Fee = dividend.Fee,
                Currency = currency,
            };
            return result;
        }

        /// <summary>
        /// Reads a merger-and-acquisition record from its string-keyed Values map, using the key
        /// constants at the end of the class. A missing key gives an empty string for most text
        /// fields, 0 for company ids, Symbol.Default for symbols, Currency.Default for the price
        /// currency and null for dates and the purchase price. Each lambda is invoked at once, so
        /// its result is stored and not recomputed later. Dates go through TryParseMADateTime and
        /// are shifted later by CorrectTimes.
        /// </summary>
        public static MergerAndAcquisition ToClientMergerAndAcquisition(this FDK.Common.MergerAndAcquisition ma, TradingData tradingData)
        {
            // A company id that is present but is not a valid long, such as "12a", gives 0, the
            // same as a missing key, because long.TryParse sets its out value to 0 when it fails.
            var result = new MergerAndAcquisition
            {
                EventId = ma.Values.ContainsKey(EventIdKey) ? ma.Values[EventIdKey] : string.Empty,
                ActionType = ma.Values.ContainsKey(ActionTypeKey) ? ma.Values[ActionTypeKey] : string.Empty,
                ActionStatus = ma.Values.ContainsKey(ActionStatusKey) ? ma.Values[ActionStatusKey] : string.Empty,
                AcquirerCompanyId = new Func<long>(() => { long i = 0; if (ma.Values.ContainsKey(AcquirerCompanyIdKey)) long.TryParse(ma.Values[AcquirerCompanyIdKey], out i); return i; }).Invoke(),
                AcquirerSymbol = ma.Values.ContainsKey(AcquirerSymbolKey) ? GetSymbolByName(ma.Values[AcquirerSymbolKey], tradingData) : Symbol.Default,
                AcquirerName = ma.Values.ContainsKey(AcquirerNameKey) ? ma.Values[AcquirerNameKey] : string.Empty,
                TargetCompanyId = new Func<long>(() => { long i = 0; if (ma.Values.ContainsKey(TargetCompanyIdKey)) long.TryParse(ma.Values[TargetCompanyIdKey], out i); return i; }).Invoke(),
                TargetSymbol = ma.Values.ContainsKey(TargetSymbolKey) ? GetSymbolByName(ma.Values[TargetSymbolKey], tradingData) : Symbol.Default,
                TargetName = ma.Values.ContainsKey(TargetNameKey) ? ma.Values[TargetNameKey] : string.Empty,
                AnnounceDate = new Func<DateTime?>(() =>
                    {
                        // An announce date that is present but cannot be parsed gives null, the
                        // same as a missing one.
                        if (ma.Values.ContainsKey(AnnounceDateKey) && TryParseMADateTime(ma.Values[AnnounceDateKey], out var res))
                            return res;

                        return null;
                    }).Invoke(),
                EtFlag = ma.Values.ContainsKey(EtFlagKey) ? ma.Values[EtFlagKey] : string.Empty,
                SrFlag = ma.Values.ContainsKey(SrFlagKey) ? ma.Values[SrFlagKey] : string.Empty,
                NewsReferences = ma.Values.ContainsKey(NewsReferencesKey) ? ma.Values[NewsReferencesKey] : string.Empty,
                ActionNotes = ma.Values.ContainsKey(ActionNotesKey) ? ma.Values[ActionNotesKey] : string.Empty,
                Updated = new Func<DateTime?>(() =>
                    {
                        // Updated must also be strictly later than DateTime.UnixEpoch. A parsed
                        // value at or before the epoch is dropped and gives null.
                        if (ma.Values.ContainsKey(UpdatedKey) &&
                            TryParseMADateTime(ma.Values[UpdatedKey], out var res) && res > DateTime.UnixEpoch)
                            return res;

                        return null;
                    }).Invoke(),
                Source = ma.Values.ContainsKey(SourceKey) ? ma.Values[SourceKey] : string.Empty,
                Key = ma.Values.ContainsKey(KeyKey) ? ma.Values[KeyKey] : string.Empty,
                Subkey = ma.Values.ContainsKey(SubkeyKey) ? ma.Values[SubkeyKey] : SubkeyKey,
                Date = new Func<DateTime?>(() =>
                    {
                        // Date and CloseDate follow the same parse-or-null rule as AnnounceDate,
                        // without the epoch check that Updated has.
                        if (ma.Values.ContainsKey(DateKey) && TryParseMADateTime(ma.Values[DateKey], out var res))
                            return res;

                        return null;
                    }).Invoke(),
                CloseDate = new Func<DateTime?>(() =>
                    {
                        if (ma.Values.ContainsKey(CloseDateKey) &&
                            TryParseMADateTime(ma.Values[CloseDateKey], out var res))
                            return res;

                        return null;
                    }).Invoke(),
                PricePerShareCurrency = ma.Values.ContainsKey(PricePerShareCurrencyKey) ? GetCurrencyByName(ma.Values[PricePerShareCurrencyKey], tradingData) : Currency.Default,
                PurchasePricePerShare = new Func<double?>(
                    () =>
                    {
                        // The price is parsed with double.TryParse under the current culture,
                        // unlike the dates, which use the invariant culture. A failed parse gives
                        // null.
                        if (ma.Values.ContainsKey(PurchasePricePerShareKey) &&
                            double.TryParse(ma.Values[PurchasePricePerShareKey], out var res))
                            return res;

                        return null;
                    }).Invoke(),
                Id = ma.Values.ContainsKey(IdKey) ? ma.Values[IdKey] : string.Empty
            };
            return result;
        }
        /// <summary>
        /// Shared by the four M&amp;A date fields. For example, 10:00 with offset +02:00 comes back
        /// as 08:00 UTC, and 10:00 with no offset comes back as 10:00 UTC.
        /// </summary>
        private static bool TryParseMADateTime(string s, out DateTime result)
        {
            // A general invariant-culture parse is tried first, then the fixed month/day/year
            // format. Both treat input without an offset as UTC and return UTC, so the later
            // time-zone correction starts from UTC.
            if(DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out result))
                return true;
            else if (DateTime.TryParseExact(s, MaAnnounceDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out result))
                return true;

            // When both parses fail, result holds DateTime.MinValue from the failed TryParseExact,
            // and every caller discards it because it checks the return value first.
            return false;
        }

        /// <summary>
        /// An unknown name yields a placeholder symbol whose unique and display names are both the
        /// raw name, so callers never get null. A null name makes ContainsKey throw.
        /// </summary>
        private static Symbol GetSymbolByName(string name, TradingData tradingData)
        {
            // A known name returns the instance stored in tradingData, so callers share the same
            // Symbol object that other conversions use. Only placeholders are new objects.
            lock (tradingData)
            {
                if (tradingData.Symbols.ContainsKey(name))
                {
                    return tradingData.Symbols[name];
                }
                else
                {
                    return new Symbol { UniqueName = name, DisplayName = name };
                }
            }
        }

        /// <summary>
        /// The result keeps the order and length of the input list. An unknown name is passed
        /// through as its own display name, and a null list gives an empty list rather than null.
        /// </summary>
        private static List<string> GetSymbolDisplayNames(List<string> names, TradingData tradingData)
        {
            if (names == null)
                return new List<string>();
            // The capacity is set to the input count because exactly one entry is added per name.
            var result = new List<string>(names.Count);
            lock (tradingData)
            {
                foreach (var name in names)
                {
                    if (tradingData.Symbols.ContainsKey(name))
                    {
                        // A null entry stored in the symbol table adds a null display name at that
                        // position.
                        result.Add(tradingData.Symbols[name]?.DisplayName);
                    }
                    else
                    {
                        result.Add(name);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Used for dividend and M&amp;A price currencies. A known name returns the instance stored
        /// in tradingData, not a copy.
        /// </summary>
        private static Currency GetCurrencyByName(string name, TradingData tradingData)
        {
            // The name is checked for null or empty before the lookup, because ContainsKey throws
            // on a null key.
            if (!string.IsNullOrEmpty(name) && tradingData.Currencies.ContainsKey(name))
            {
                var currency = tradingData.Currencies[name];
                // A key that maps to a null entry falls through to the new default currency, the
                // same as a missing key.
                if (currency != null)
                    return currency;
            }
            // An unknown, null or empty name yields a new currency with precision 2, and a null
            // name is stored as an empty string. The currency dictionary is read here without
            // locking tradingData, unlike the symbol lookups.
            return new Currency { Name = name ?? string.Empty, Precision = 2 };
        }
        #endregion

        #region Time correction and other

        /// <summary>
        /// Each CorrectTimes overload shifts UTC server times into the chosen zone in place. It
        /// must run exactly once per object, because a second call shifts the times again.
        /// </summary>
        public static void CorrectTimes(this ExecutionReport execReport, TradeTimeKind tradeTimeKind, int timeZoneOffset)
        {
            // Created is always shifted, even when it holds the DateTime.MinValue placeholder.
            // Optional times are shifted only when they are present.
            execReport.Order.Created = Fdk2Converter.AdjustTimeFromUTC(execReport.Order.Created, tradeTimeKind, timeZoneOffset);

            // Unlike Created, these five nullable times stay null when absent, so a missing time
            // never turns into a shifted placeholder.
            if (execReport.Order.Expired.HasValue)
                execReport.Order.Expired = Fdk2Converter.AdjustTimeFromUTC(execReport.Order.Expired.Value, tradeTimeKind, timeZoneOffset);

            if (execReport.Order.Filled.HasValue)
                execReport.Order.Filled = Fdk2Converter.AdjustTimeFromUTC(execReport.Order.Filled.Value, tradeTimeKind, timeZoneOffset);

            if (execReport.Order.Modified.HasValue)
                execReport.Order.Modified = Fdk2Converter.AdjustTimeFromUTC(execReport.Order.Modified.Value, tradeTimeKind, timeZoneOffset);

            if (execReport.Order.PositionCreated.HasValue)
                execReport.Order.PositionCreated = Fdk2Converter.AdjustTimeFromUTC(execReport.Order.PositionCreated.Value, tradeTimeKind, timeZoneOffset);

            if (execReport.Order.TriggerTime.HasValue)
                execReport.Order.TriggerTime = Fdk2Converter.AdjustTimeFromUTC(execReport.Order.TriggerTime.Value, tradeTimeKind, timeZoneOffset);
        }

        /// <summary>
        /// All seven transaction times are shifted, and all but Expiration are shifted with no
        /// HasValue check. For contingent triggers, PositionClosed was copied from OrderModified,
        /// so both end up shifted by the same amount.
        /// </summary>
        public static void CorrectTimes(this TradeTransaction transaction, TradeTimeKind tradeTimeKind, int timeZoneOffset)
        {
            transaction.OrderCreated = Fdk2Converter.AdjustTimeFromUTC(transaction.OrderCreated, tradeTimeKind, timeZoneOffset);
            transaction.OrderModified = Fdk2Converter.AdjustTimeFromUTC(transaction.OrderModified, tradeTimeKind, timeZoneOffset);
            if (transaction.Expiration.HasValue)
                transaction.Expiration = Fdk2Converter.AdjustTimeFromUTC(transaction.Expiration.Value, tradeTimeKind, timeZoneOffset);
            transaction.PositionOpened = Fdk2Converter.AdjustTimeFromUTC(transaction.PositionOpened, tradeTimeKind, timeZoneOffset);
            transaction.PositionClosed = Fdk2Converter.AdjustTimeFromUTC(transaction.PositionClosed, tradeTimeKind, timeZoneOffset);
            transaction.PositionModified = Fdk2Converter.AdjustTimeFromUTC(transaction.PositionModified, tradeTimeKind, timeZoneOffset);
            transaction.FillTime = Fdk2Converter.AdjustTimeFromUTC(transaction.FillTime, tradeTimeKind, timeZoneOffset);
        }

        /// <summary>
        /// TransactionTime is always shifted, and TriggerTime only when it is present.
        /// </summary>
        public static void CorrectTimes(this ContingentOrderTriggerReport triggerReport, TradeTimeKind tradeTimeKind, int timeZoneOffset)
        {
            triggerReport.TransactionTime = Fdk2Converter.AdjustTimeFromUTC(triggerReport.TransactionTime, tradeTimeKind, timeZoneOffset);
            if (triggerReport.TriggerTime.HasValue)
                triggerReport.TriggerTime = Fdk2Converter.AdjustTimeFromUTC(triggerReport.TriggerTime.Value, tradeTimeKind, timeZoneOffset);
        }

        public static void CorrectTimes(this Split split, TradeTimeKind tradeTimeKind, int timeZoneOffset)
        {
            split.StartTime = Fdk2Converter.AdjustTimeFromUTC(split.StartTime, tradeTimeKind, timeZoneOffset);
        }

        public static void CorrectTimes(this Dividend dividend, TradeTimeKind tradeTimeKind, int timeZoneOffset)
        {
            dividend.Time = Fdk2Converter.AdjustTimeFromUTC(dividend.Time, tradeTimeKind, timeZoneOffset);
        }
        /// <summary>
        /// Only the four date fields that TryParseMADateTime filled are shifted, each only when it
        /// parsed. Text fields, ids, symbols and the price stay unchanged.
        /// </summary>
        public static void CorrectTimes(this MergerAndAcquisition mergerAndAcquisition, TradeTimeKind tradeTimeKind,
            int timeZoneOffset)
        {
            if(mergerAndAcquisition.AnnounceDate.HasValue)
                mergerAndAcquisition.AnnounceDate = Fdk2Converter.AdjustTimeFromUTC(mergerAndAcquisition.AnnounceDate.Value, tradeTimeKind, timeZoneOffset);
            if(mergerAndAcquisition.Updated.HasValue)
                mergerAndAcquisition.Updated = Fdk2Converter.AdjustTimeFromUTC(mergerAndAcquisition.Updated.Value, tradeTimeKind, timeZoneOffset);
            if(mergerAndAcquisition.Date.HasValue)
                mergerAndAcquisition.Date = Fdk2Converter.AdjustTimeFromUTC(mergerAndAcquisition.Date.Value, tradeTimeKind, timeZoneOffset);
            if(mergerAndAcquisition.CloseDate.HasValue)
                mergerAndAcquisition.CloseDate = Fdk2Converter.AdjustTimeFromUTC(mergerAndAcquisition.CloseDate.Value, tradeTimeKind, timeZoneOffset);
        }


        /// <summary>
        /// ToClientAccountInfo calls this. SessionsPerAccount and RequestsPerSecond are copied
        /// directly, while the per-method list goes through ToClientThrottlingInfoMethods.
        /// </summary>
        public static ClientThrottlingInfo ToClientThrottlingInfo(this FDK.Common.ThrottlingInfo thInfo)
        {
            var info = new ClientThrottlingInfo
            {
                SessionsPerAccount = thInfo.SessionsPerAccount,
                RequestsPerSecond = thInfo.RequestsPerSecond,
                ThrottlingMethods = thInfo.ThrottlingMethods.ToClientThrottlingInfoMethods(),
            };
            return info;
        }

        /// <summary>
        /// A null list stays null, and null items are skipped, so the result can be shorter than
        /// the input.
        /// </summary>
        public static List<ClientThrottlingMethodInfo> ToClientThrottlingInfoMethods(this List<FDK.Common.ThrottlingMethodInfo> lstMethod)
        {
            List<ClientThrottlingMethodInfo> res = null;

            if (lstMethod != null)
            {
                res = new List<ClientThrottlingMethodInfo>();
                foreach (var item in lstMethod)
                {
                    if (item != null)
                    {
                        res.Add(new ClientThrottlingMethodInfo
                        {
                            Method = item.Method.ToClientThrottlingInfoMethod(),
                            RequestsPerSecond = item.RequestsPerSecond,
                        });
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// NewOrder, RemoveOrder and ReplaceOrder map to TradeCreate, TradeDelete and TradeModify.
        /// Several request methods map to short client names such as Account, Assets, Trades and
        /// Positions. MaxCountThrottlingMethods gives UnknownMethod, the same as an unmatched
        /// value.
        /// </summary>
        public static ClientThrottlingMethod ToClientThrottlingInfoMethod(this FDK.Common.ThrottlingMethod method)
        {
            switch (method)
            {
                case FDK.Common.ThrottlingMethod.ClosePosition: return ClientThrottlingMethod.ClosePosition;
                case FDK.Common.ThrottlingMethod.Login: return ClientThrottlingMethod.Login;
                case FDK.Common.ThrottlingMethod.MovePositionToBook: return ClientThrottlingMethod.MovePositionToBook;
                case FDK.Common.ThrottlingMethod.NewOrder: return ClientThrottlingMethod.TradeCreate;
                case FDK.Common.ThrottlingMethod.OpenPosition: return ClientThrottlingMethod.OpenPosition;
                case FDK.Common.ThrottlingMethod.RemoveOrder: return ClientThrottlingMethod.TradeDelete;
                case FDK.Common.ThrottlingMethod.RemovePosition: return ClientThrottlingMethod.RemovePosition;
                case FDK.Common.ThrottlingMethod.ReplaceOrder: return ClientThrottlingMethod.TradeModify;
                case FDK.Common.ThrottlingMethod.RequestAccountInfo: return ClientThrottlingMethod.Account;
                case FDK.Common.ThrottlingMethod.RequestAssets: return ClientThrottlingMethod.Assets;
                case FDK.Common.ThrottlingMethod.RequestClientSetting: return ClientThrottlingMethod.Configuration;
                case FDK.Common.ThrottlingMethod.RequestOrderById: return ClientThrottlingMethod.RequestOrderById;
                case FDK.Common.ThrottlingMethod.RequestOrders: return ClientThrottlingMethod.Trades;
                case FDK.Common.ThrottlingMethod.RequestPositionById: return ClientThrottlingMethod.RequestPositionById;
                case FDK.Common.ThrottlingMethod.RequestPositions: return ClientThrottlingMethod.Positions;
                case FDK.Common.ThrottlingMethod.RequestTickTrades: return ClientThrottlingMethod.RequestTickTrades;
                case FDK.Common.ThrottlingMethod.SubscribeToTrades: return ClientThrottlingMethod.SubscribeToTrades;
                case FDK.Common.ThrottlingMethod.UpdateClientSettiongs: return ClientThrottlingMethod.UpdateClientSettiongs;
                case FDK.Common.ThrottlingMethod.MaxCountThrottlingMethods: return ClientThrottlingMethod.UnknownMethod;
                // Unknown throttling methods fall back to UnknownMethod.
                default: return ClientThrottlingMethod.UnknownMethod;
            }
        }

        /// <summary>
        /// Builds the FDK calculator's new-order request from a client request. The order type is
        /// converted first, so a client Position type is treated as Market and receives the limit
        /// price. Volume becomes Amount and MaxVisibleVolume becomes MaxVisibleAmount, while
        /// slippage and the immediate-or-cancel flag are passed through unchanged.
        /// </summary>
        public static FDK.Calculator.Validation.NewOrderRequest ToCalculatorRequest(this NewOrderRequest request)
        {
            var type = request.Type.ToFdkOrderType();

            // For a Stop request with Price 1.10 and StopPrice 1.12, the calculator sees Price
            // null and StopPrice 1.12. For StopLimit it sees both values. For Limit it sees Price
            // 1.10 and StopPrice null.
            decimal? price = null;
            decimal? stopPrice = null;
            // Stop orders pass only the stop price, stop-limit orders pass both prices, and all
            // other types pass only the limit price. This matches what each type uses.
            if (type == FDK.Common.OrderType.Stop)
                stopPrice = request.StopPrice;
            else if (type == FDK.Common.OrderType.StopLimit)
            {
                price = request.Price;
                stopPrice = request.StopPrice;
            }
            else
                price = request.Price;

            // A request without a symbol passes a null symbol name instead of throwing.
            return new FDK.Calculator.Validation.NewOrderRequest
            {
                Symbol = request.Symbol?.UniqueName,
                Price = price,
                StopPrice = stopPrice,
                Side = request.Side.ToFdkOrderSide(),
                Type = type,
                InitialType = request.InitialType.ToFdkOrderType(),
                Amount = request.Volume,
                MaxVisibleAmount = request.MaxVisibleVolume,
                Slippage = request.Slippage,
                ImmediateOrCancel = request.ImmediateOrCancel,
            };
        }

        /// <summary>
        /// The pairs OnTime with OnOpen, OnPendingOrderExpired with OnClose, and
        /// OnPendingOrderPartiallyFilled with OnPartialClose are mapped the same way in both
        /// directions, so a mapped value survives a round trip through this method and
        /// ToClientContingentOrderTriggerType. Null and unmapped values give null.
        /// </summary>
        public static FDK.Common.ContingentOrderTriggerType? ToFdkContingentOrderTriggerType(this ContingentOrderTriggerType? triggerType)
        {
            if (!triggerType.HasValue)
                return null;

            if (triggerType.HasValue)
            {
                switch (triggerType.GetValueOrDefault())
                {
                    case ContingentOrderTriggerType.OnTime: return FDK.Common.ContingentOrderTriggerType.OnOpen;
                    case ContingentOrderTriggerType.OnPendingOrderExpired: return FDK.Common.ContingentOrderTriggerType.OnClose;
                    case ContingentOrderTriggerType.OnPendingOrderPartiallyFilled: return FDK.Common.ContingentOrderTriggerType.OnPartialClose;
                }
            }
            return null;
        }

        /// <summary>
        /// Null input and unmapped values both give null. The non-nullable overload below relies on
        /// that null to apply its default.
        /// </summary>
        public static ContingentOrderTriggerType? ToClientContingentOrderTriggerType(this FDK.Common.ContingentOrderTriggerType? triggerType)
        {
            if (!triggerType.HasValue)
                return null;

            if (triggerType.HasValue)
            {
                switch (triggerType.GetValueOrDefault())
                {
                    case FDK.Common.ContingentOrderTriggerType.OnOpen: return ContingentOrderTriggerType.OnTime;
                    case FDK.Common.ContingentOrderTriggerType.OnClose: return ContingentOrderTriggerType.OnPendingOrderExpired;
                    case FDK.Common.ContingentOrderTriggerType.OnPartialClose: return ContingentOrderTriggerType.OnPendingOrderPartiallyFilled;
                }
            }
            return null;
        }

        /// <summary>
        /// When the trigger type has no client mapping, the result defaults to OnPendingOrderExpired.
        /// </summary>
        public static ContingentOrderTriggerType ToClientContingentOrderTriggerType(this FDK.Common.ContingentOrderTriggerType triggerType) =>
            (new FDK.Common.ContingentOrderTriggerType?(triggerType).ToClientContingentOrderTriggerType()).GetValueOrDefault(ContingentOrderTriggerType.OnPendingOrderExpired);

        /// <summary>
        /// RolledBack is the only state reported as Failed.
        /// </summary>
        public static TriggerResultState ToClientTriggerResultState(this FDK.Common.TriggerResultState triggerResultState)
        {
            switch (triggerResultState)
            {
                case FDK.Common.TriggerResultState.Ok: return TriggerResultState.Successful;
                case FDK.Common.TriggerResultState.RolledBack: return TriggerResultState.Failed;
                // Any result state other than RolledBack is treated as Ok.
                default: return TriggerResultState.Successful;
            }
        }
        #endregion

        /// <summary>
        /// Only ToClientTradeTransaction reads or writes this counter, through a pre-increment, and
        /// nothing resets it.
        /// </summary>
        private static long _tradeTransactionNumber = -1;

        #region Constants
        /// <summary>
        /// Each constant is used only as a key into ma.Values by ToClientMergerAndAcquisition. A
        /// key that is absent from the map triggers that field's fallback there.
        /// </summary>
        private static string EventIdKey = "eventId";
        private static string ActionTypeKey = "actionType";
        private static string ActionStatusKey = "actionStatus";
        private static string AcquirerCompanyIdKey = "acquirerCompanyId";
        /// <summary>
        /// AcquirerSymbolKey and TargetSymbolKey are internal rather than private, so other code in
        /// the assembly can refer to the same two key names.
        /// </summary>
        internal static string AcquirerSymbolKey = "acquirerSymbol";
        private static string AcquirerNameKey = "acquirerName";
        private static string TargetCompanyIdKey = "targetCompanyId";
        internal static string TargetSymbolKey = "targetSymbol";
        private static string TargetNameKey = "targetName";
        private static string AnnounceDateKey = "announceDate";
        private static string EtFlagKey = "etFlag";
        private static string SrFlagKey = "srFlag";
        private static string NewsReferencesKey = "newsReferences";
        private static string ActionNotesKey = "actionNotes";
        private static string UpdatedKey = "updated";
        private static string SourceKey = "source";
        private static string KeyKey = "key";
        private static string SubkeyKey = "subkey";
        private static string DateKey = "date";
        private static string CloseDateKey = "closeDate";
        private static string PricePerShareCurrencyKey = "pricePerShareCurrency";
        private static string PurchasePricePerShareKey = "purchasePricePerShare";
        private static string IdKey = "id";
        #endregion
    }
}
