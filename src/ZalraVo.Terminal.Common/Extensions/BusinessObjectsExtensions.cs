/*
 * Extension and helper methods that turn orders, order requests, positions, accounts,
 * notifications and economic calendar items into display text and classifications. Several
 * formatters go through GetOrderType, which shows immediate-or-cancel limits as Market and
 * restores the initial type for stop-limit orders and orders first placed as market orders, so the
 * shown type, label order and chosen price agree. Localized text comes from the "Strings"
 * dictionary of LocalizeDictionary. When a lookup throws, the code falls back to the enum name or
 * a raw field. Further helpers check OCO pairing, price-level matches against the order book and
 * the symbols touched by a split.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Requests;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.Common.Extensions
{
    public static class BusinessObjectsExtensions
    {
        public static Order MakeCopy(this Order order)
        {
            return order.Clone();
        }

        /// <summary>
        /// The checks run in order. A Limit with ImmediateOrCancel, or an IoC order, is reported as
        /// Market. A StopLimit, or any non-Position order whose InitialType is Market, reports
        /// InitialType. Everything else keeps Type. Example: a Limit order with the IoC flag shows
        /// as Market.
        /// </summary>
        public static OrderType GetOrderType(this Order order)
        {
            if (order.Type == OrderType.Limit && order.ImmediateOrCancel || order.Type == OrderType.IoC)
                return OrderType.Market;
            if (order.Type == OrderType.StopLimit || (order.Type != OrderType.Position && order.InitialType == OrderType.Market))
                return order.InitialType;

            return order.Type;
        }

        public static string GetTypeString(this Order order)
        {
            // Filled or open positions read type first, as in "Market Buy". Pending orders read
            // side first, as in "Buy Limit".
            if (!order.IsPending)
                return $"{order.GetOrderType()} {order.Side}";
            else
                return $"{order.Side} {order.GetOrderType()}";
        }

        public static string GetPriceFormatString(this Order order)
        {
            decimal priceValue;

            // A Position prefers Price and falls back to AveragePrice. Other orders prefer
            // ReqOpenPrice, then Price, then 0, so the method always has a value to format.
            if (order.GetOrderType() == OrderType.Position)
            {
                priceValue = order.Price ?? order.AveragePrice;
            }
            else
            {
                priceValue = order.ReqOpenPrice ?? (order.Price ?? 0);
            }

            return order.Symbol.PriceToFormatString(priceValue);
        }

        public static string GetAveragePriceFormatString(this Order order)
        {
            decimal priceValue = order.AveragePrice;
            return order.Symbol.PriceToFormatString(priceValue);
        }

        public static string GetLastTradePriceFormatString(this Order order)
        {
            decimal priceValue = order.TradePrice ?? 0;
            return order.Symbol.PriceToFormatString(priceValue);
        }

        public static string GetStopPriceFormatString(this Order order)
        {
            decimal priceValue = order.StopPrice ?? 0;
            return order.Symbol.PriceToFormatString(priceValue);
        }

        public static string TypeSideToString(this Order order)
        {
            var type = order.GetOrderType();
            // The type is appended only for pending orders or orders that resolve to Market.
            // Otherwise the side alone is shown.
            if (order.IsPending || type == OrderType.Market)
                return string.Format("{0} {1}", order.Side, type);
            else
                return order.Side.ToString();
        }

        /// <summary>
        /// Same resolution as the Order overload, so requests and live orders show the same type.
        /// </summary>
        public static OrderType GetOrderType(this NewOrderRequest orderRequest)
        {
            if (orderRequest.Type == OrderType.Limit && orderRequest.ImmediateOrCancel || orderRequest.Type == OrderType.IoC)
                return OrderType.Market;
            if (orderRequest.Type == OrderType.StopLimit || (orderRequest.Type != OrderType.Position && orderRequest.InitialType == OrderType.Market))
                return orderRequest.InitialType;

            return orderRequest.Type;
        }

        /// <summary>
        /// This overload has no immediate-or-cancel check. A modify request only goes through the
        /// StopLimit and initial-Market rules.
        /// </summary>
        public static OrderType GetOrderType(this ModifyOrderRequest orderRequest)
        {
            if (orderRequest.Type == OrderType.StopLimit || (orderRequest.Type != OrderType.Position && orderRequest.InitialType == OrderType.Market))
                return orderRequest.InitialType;

            return orderRequest.Type;
        }

        public static string GetTypeSideString(this NewOrderRequest orderRequest)
        {
            // Limit, Stop and StopLimit read side first, Market reads type first, and every other
            // type shows only the side.
            if (orderRequest.Type == OrderType.Limit || orderRequest.Type == OrderType.Stop || orderRequest.Type == OrderType.StopLimit)
                return string.Format("{0} {1}", orderRequest.Side, orderRequest.GetOrderType());
            else if (orderRequest.Type == OrderType.Market)
                return string.Format("{0} {1}", orderRequest.GetOrderType(), orderRequest.Side);
            else
                return orderRequest.Side.ToString();
        }

        public static string GetTypeSideString(this ModifyOrderRequest orderRequest)
        {
            if (orderRequest.Type == OrderType.Limit || orderRequest.Type == OrderType.Stop || orderRequest.Type == OrderType.StopLimit)
                return string.Format("{0} {1}", orderRequest.Side, orderRequest.GetOrderType());
            else if (orderRequest.Type == OrderType.Market)
                return string.Format("{0} {1}", orderRequest.GetOrderType(), orderRequest.Side);
            else
                return orderRequest.Side.ToString();
        }

        public static Order ToOrder(this NetPosition position, bool defineOrderId = false) => new Order
        {
            OrderId = defineOrderId && !string.IsNullOrEmpty(position.PosID) && long.TryParse(position.PosID, out var id) ? id : 0L,
            Symbol = position.Symbol,
            Type = OrderType.Position,
            Amount = (decimal)position.Volume,
            Price = (decimal)position.SettlementPrice,
            Side = position.Volume == 0 ? OrderSide.None : position.Side,
            Commission = (decimal)position.Commission,
            Rebate = (decimal?)position.Rebate,
            Swap = (decimal)position.Swap
        };

        public static bool IsTakeProfitOrderByPriceAndSide(this Order order, double priceValue, OrderSide side, bool isAggregation, int rounderByAggLevel)
        {
            // The NaN check must come first, because casting NaN to decimal throws. Only position
            // orders on the requested side with a take-profit can match.
            if (order.Side == side && order.IsPosition && order.TakeProfit != null && !double.IsNaN(priceValue))
            {
                // When aggregation is on, the take-profit goes through FloorWithNegativeDigits
                // with rounderByAggLevel, so it can equal the aggregated level price it is
                // compared with.
                decimal order_TP_Value = isAggregation ? order.TakeProfit.Value.FloorWithNegativeDigits(rounderByAggLevel) : order.TakeProfit.Value;
                if (order_TP_Value == (decimal)priceValue)
                    return true;
            }

            return false;
        }

        public static bool IsPendingLimitOrderByPriceAndSide(this Order order, double priceValue, OrderSide side, bool isAggregation, int rounderByAggLevel)
        {
            // Only pending, non-contingent plain Limit orders with a price count. Stop and
            // StopLimit orders never match here.
            if (order.Side == side && order.IsPending && !order.ContingentOrderFlag &&
                (order.Type == OrderType.Limit) &&
                order.Price != null && !double.IsNaN(priceValue))
            {
                // The same aggregation floor as for take-profit, applied to the order price.
                decimal orderPriceValue = isAggregation ? order.Price.Value.FloorWithNegativeDigits(rounderByAggLevel) : order.Price.Value;

                if (orderPriceValue == (decimal)priceValue)
                    return true;
            }

            return false;
        }

        public static LimitType GetLimitType(this Order order)
        {
            // Only Limit and StopLimit (after GetOrderType resolution) have a limit type. No
            // visible cap means Regular, a cap of 0 means Hidden, and any other cap means Iceberg.
            if (order.GetOrderType() == OrderType.Limit || order.GetOrderType() == OrderType.StopLimit)
            {
                if (!order.MaxVisibleVolume.HasValue)
                    return LimitType.Regular;

                if (order.MaxVisibleVolume == 0)
                    return LimitType.Hidden;

                return LimitType.Iceberg;
            }

            return LimitType.None;
        }

        public static decimal? GetLimitOrderVisibleVolumeInL2(this Order order)
        {
            // With no visible cap, the whole remaining amount is shown in the book. A positive cap
            // limits it: cap 5 with 12 remaining shows 5. A cap of 0 or below yields null, meaning
            // nothing is visible.
            if (!order.MaxVisibleVolume.HasValue)
                return order.RemainingAmount;
            else if (order.MaxVisibleVolume > 0)
                return Math.Min((decimal)order.MaxVisibleVolume.Value, order.RemainingAmount);
            else
                return null;
        }

        public static TokenCommissionInfo GetTokenCommissionInfo(this AccountInfo accountInfo)
        {
            // A null account still yields a new default TokenCommissionInfo instead of null.
            var info = new TokenCommissionInfo();

            if (accountInfo != null)
                info.Update(accountInfo.IsTokenCommissionEnabled, accountInfo.TokenCommissionCurrency, accountInfo.TokenCommissionCurrencyPrecision, accountInfo.TokenCommissionCurrencyDiscount);

            return info;
        }

        public static bool IsOverdraftEnabled(this AccountInfo accountInfo)
        {
            if (accountInfo == null)
                return false;

            // An overdraft counts only on Cash accounting, with an overdraft currency set and
            // either a positive limit or an amount already used.
            if (accountInfo.AccountingType == AccountingType.Cash && accountInfo.OverdraftCurrency != null && (accountInfo.MaxOverdraftAmount > 0 || accountInfo.UsedOverdraftAmount > 0))
                return true;

            return false;
        }

        public static string GetBalanceCurrencyPrecisionString(this AccountInfo accountInfo)
        {
            if (accountInfo == null)
                return string.Empty;

            // One unit of the last decimal place: precision 2 gives 10^-2 = 0.01, formatted with
            // the precision's format in invariant culture. The currency code follows after a
            // space.
            var accuracy = Math.Pow(10, -accountInfo.BalanceCurrencyPrecision).ToString(Currency.GetFormatByPrecision(accountInfo.BalanceCurrencyPrecision), CultureInfo.InvariantCulture);

            return string.Format("{0} {1}", accuracy, accountInfo.BalanceCurrency);
        }

        public static MarginLevelState? GetMarginLevelState(this NotificationType notificationType)
        {
            MarginLevelState? state = null;

            switch (notificationType)
            {
                case NotificationType.MarginCall:
                    // Revocation of a margin call maps back to Normal. None and unlisted types
                    // return null, meaning no state change.
                    state = MarginLevelState.MarginCall;
                    break;
                case NotificationType.StopOut:
                    state = MarginLevelState.StopOut;
                    break;
                case NotificationType.MarginCallRevocation:
                    state = MarginLevelState.Normal;
                    break;
                case NotificationType.None:
                default:

                    break;
            }

            return state;
        }

        public static string GetLocalizedCountry(this EconomicCalendarCountry calendarCountry)
        {
            if (calendarCountry == null)
                return string.Empty;

            try
            {
                // The resource key is "Country_" plus the country code. A failed lookup falls back
                // to the raw country name.
                return LocalizeDictionary.GetLocalizedString("Strings", "Country_" + calendarCountry.Code, null);
            }
            catch
            {
                return calendarCountry.Country;
            }
        }

        public static string GetDesctiptionString(this EconomicCalendarItem calendarItem, TradeTimeKind kind)
        {
            if (calendarItem == null)
                return string.Empty;

            // Builds the trailing alert text from the currency and the localized volatility label.
            // The numeric Volatility is cast to the enum first.
            var currencyAlertText = $"{LocalizeDictionary.GetLocalizedString("Strings", "currency_alert", null)} {calendarItem.CountryCurrency}, {LocalizeDictionary.GetLocalizedString("Strings", "volatility_alert", null)} {GetVolatilityString((EconomicCalendarVolatility)calendarItem.Volatility)}";

            // The localized template receives three arguments: the time converted to the requested
            // kind (null when the item has no UTC time), the event, and the alert text.
            return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrEconomicCalendarItemDescription", null), calendarItem.DateTimeInUtc?.UtcToTimeKind(kind).ToString(TimeCommon.DateTimeOutputFormat2), calendarItem.Event, currencyAlertText);
        }

        public static string GetVolatilityString(this EconomicCalendarVolatility volatility)
        {
            try
            {
                // The enum member's Description attribute is used as the resource key. If either
                // step throws, the enum name is returned below.
                return LocalizeDictionary.GetLocalizedString("Strings", volatility.GetAttributeOfType<DescriptionAttribute>().Description, null);
            }
            catch
            { }

            return volatility.ToString();
        }

        public static string GetImpactString(this EconomicCalendarVolatility volatility)
        {
            try
            {
                // Only the four known levels have impact keys. Other values, or a throwing lookup,
                // fall through to the enum name.
                switch (volatility)
                {
                    case EconomicCalendarVolatility.None:
                        return LocalizeDictionary.GetLocalizedString("Strings", "impactNone", null);
                    case EconomicCalendarVolatility.Low:
                        return LocalizeDictionary.GetLocalizedString("Strings", "impactLow", null);
                    case EconomicCalendarVolatility.Moderate:
                        return LocalizeDictionary.GetLocalizedString("Strings", "impactModerate", null);
                    case EconomicCalendarVolatility.High:
                        return LocalizeDictionary.GetLocalizedString("Strings", "impactHigh", null);
                    default:
                        break;
                }
            }
            catch
            { }

            return volatility.ToString();
        }

        public static string GetNotificationTitle(this TriggeredAlertInfo alertInfo, bool isTest)
        {
            // A null alert yields null, while a null or empty name yields an empty string through
            // the string overload.
            if (alertInfo == null)
                return null;

            return alertInfo.Name.GetNotificationTitle(isTest);
        }

        public static string GetNotificationTitle(this string title, bool isTest)
        {
            if (string.IsNullOrEmpty(title))
                return string.Empty;

            // Test alerts wrap the title in the localized test-alert format.
            if (isTest)
                return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrTestAlertTitle", null), title);

            return title;
        }

        public static string AppendLoginInfo(this string message, string server, string login)
        {
            // Puts "login @ server" on a new line after the message.
            return $"{message}{Environment.NewLine}{login} @ {server}";
        }

        public static string GetNotificationBody(string alertDescription, string alertNotification, LoginInfo loginInfo = null, string userNotification = null, DateTime? triggeredTime = null)
        {
            // Each present part goes on its own line, in this order: time, description,
            // notification, login. The builder's length decides whether a separator is needed, so
            // there is never a leading newline. Example: description "A" plus a login gives "A", a
            // newline, then "login @ address".
            StringBuilder bodyBuilder = new StringBuilder();

            if (triggeredTime != null)
                bodyBuilder.Append(triggeredTime.Value.ToString(TimeCommon.AlertDateTimeFormatWithMs, CultureInfo.InvariantCulture));

            if (!string.IsNullOrEmpty(alertDescription))
            {
                if (bodyBuilder.Length > 0)
                    bodyBuilder.Append(Environment.NewLine);

                bodyBuilder.Append(alertDescription);
            }

            // A non-blank user notification replaces the alert's own notification. Whitespace-only
            // user text is ignored, and the alert text is used instead.
            if (!string.IsNullOrWhiteSpace(userNotification))
            {
                if (bodyBuilder.Length > 0)
                    bodyBuilder.Append(Environment.NewLine);

                bodyBuilder.Append(userNotification);
            }
            else if (!string.IsNullOrEmpty(alertNotification))
            {
                if (bodyBuilder.Length > 0)
                    bodyBuilder.Append(Environment.NewLine);

                bodyBuilder.Append(alertNotification);
            }

            if (loginInfo != null)
            {
                if (bodyBuilder.Length > 0)
                    bodyBuilder.Append(Environment.NewLine);

                // A null Server leaves the address part empty, but Account is dereferenced
                // directly.
                bodyBuilder.AppendFormat("{0} @ {1}", loginInfo.Account.Login, loginInfo.Server?.Address);
            }

            return bodyBuilder.ToString();
        }

        public static string GetNotificationBody(this TriggeredAlertInfo alertInfo, LoginInfo loginInfo = null, string userNotification = null, bool isAddTriggeredTime = false)
        {
            // The triggered time is passed only when requested. Null alertInfo still produces a
            // body from the login and user text.
            return GetNotificationBody(alertInfo?.Description, alertInfo?.Notification, loginInfo, userNotification, isAddTriggeredTime ? alertInfo?.TriggeredTime : null);
        }

        public static string GetLocalizedString(this NotificationSeverity severity)
        {
            try
            {
                return LocalizeDictionary.GetLocalizedString("Strings", severity.GetAttributeOfType<DescriptionAttribute>().Description, null);
            }
            catch
            { }

            return severity.ToString();
        }

        public static string GetLocalizedString(this NotificationType notificationType)
        {
            try
            {
                return LocalizeDictionary.GetLocalizedString("Strings", notificationType.GetAttributeOfType<DescriptionAttribute>().Description, null);
            }
            catch
            { }

            return notificationType.ToString();
        }

        public static void UpdateTradeServerInfo(this TradeServer server, TradeServerInfo info)
        {
            if (server != null && info != null)
            {
                server.UpdateTradeServerInfo(info.ServerName, info.CompanyName, info.WebTerminalAddress, info.WebCabinetAddress);
            }
        }

        public static bool CanLinkToOcoPair(this Order ord1, Order ord2)
        {
            if (ord1 == null || ord2 == null)
            {
                return false;
            }

            // A Stop order is compared by its stop price, and a Limit order by its limit price.
            var ord1price = ord1.Type == OrderType.Stop ? ord1.StopPrice : ord1.Price;
            var ord2price = ord2.Type == OrderType.Stop ? ord2.StopPrice : ord2.Price;

            // A pair is rejected unless all of these hold: same symbol and different ids; neither
            // order is a ladder, OTA or already in an OCO; both are Limit or Stop; matching types
            // only if both are Stops on opposite sides. For a Limit with a Stop on opposite sides,
            // the Buy price must be strictly below the Sell price: Buy Limit 100 against Sell Stop
            // 100 is rejected, while 99 passes. If either price is null, the comparisons are false
            // and the price rule does not reject.
            if (ord1.Symbol?.UniqueName != ord2.Symbol?.UniqueName
                || ord1.OrderId == ord2.OrderId
                || ord1.IsLadder
                || ord2.IsLadder
                || ord1.IsOta
                || ord2.IsOta
                || ord1.OneCancelsTheOtherFlag
                || ord2.OneCancelsTheOtherFlag
                || (ord1.Type != OrderType.Limit && ord1.Type != OrderType.Stop)
                || (ord2.Type != OrderType.Limit && ord2.Type != OrderType.Stop)
                || ord2.Type == ord1.Type && !(ord2.Type == OrderType.Stop && ord1.Type == OrderType.Stop && ord2.Side != ord1.Side)
                || ((ord2.Type != ord1.Type && ord2.Side != ord1.Side)
                    && ((ord2.Side == OrderSide.Buy && ord2price >= ord1price)
                        || (ord1.Side == OrderSide.Buy && ord1price >= ord2price))))
            {
                return false;
            }

            return true;
        }

        public static bool IsSpecificSymbolGroupUpdateRequired(this MobileHubSymbolGroupsUpdates requestUpdate, MobileHubSymbolGroupsUpdates specificUpdate)
        {
            // All matches every specific update kind.
            return requestUpdate == MobileHubSymbolGroupsUpdates.All || requestUpdate == specificUpdate;
        }

        public static IEnumerable<string> GetAffectedQHSymbols(this Split split)
        {
            if (split?.Symbols == null)
            {
                return Array.Empty<string>();
            }

            // The set keeps the original names and removes duplicates. For each symbol that
            // Symbol.IsLast rejects, its "_L" variant is also added, so {"X"} becomes {"X",
            // "X_L"}.
            HashSet<string> affectedSymbols = new(split.Symbols);

            foreach (string symbol in split.Symbols)
            {
                if (!Symbol.IsLast(symbol))
                {
                    affectedSymbols.Add(symbol + "_L");
                }
            }

            return affectedSymbols;
        }
    }
}
