/*
 * Converts alerts in both directions between the alert service's AlertDto objects and the
 * terminal's client Alert objects. ToClientAlert passes the single service condition to several
 * mappers, and each one extracts one facet: condition, alert type, price-change kind, order
 * condition or account-state kind. It then adds notifications and the price-change deviation, and
 * for order status alerts it fills in order or position details through the two lookup callbacks.
 * The reverse methods build add, modify and delete requests, and modify reuses the add mapping.
 * The service's shared Value field is read and written differently for each alert type, and times
 * pass through the configured trading time kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.AlertService;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.Settings.Configs;
using AlertConditions = ZalraVo.Terminal.Common.BusinessObjects.AlertConditions;

namespace ZalraVo.Terminal.DataModel.Components.AlertServiceManager
{
    /// <summary>
    /// Holds no state of its own. The only outside state read is Config.Instance for the trading
    /// time kind, used when converting times in both directions.
    /// </summary>
    public static class AlertServiceConverter
    {
        /// <summary>
        /// Returns null instead of throwing when any step fails, so callers must handle a null
        /// alert. For example, a service condition missing from ToClientAlertCondition or
        /// ToClientAlertType raises NotImplementedException, and the catch below turns it into
        /// null. The two callbacks are invoked only for order status alerts that carry an OrderId.
        /// </summary>
        public static Alert ToClientAlert(this AlertDto serviceAlert, SymbolsDataStorage symbolsDs, GetOrderByIdCallBackDelegate getOrderByIdCallBack, GetNetPositionByIdCallBackDelegate getNetPositionByIdCallBack)
        {
            try
            {
                // The symbol is used only for its display name. If Get returns null, the ?. below
                // leaves DisplaySymbolName null and conversion continues.
                var symbol = symbolsDs.Get(serviceAlert.Symbol);

                // AlertGuid holds the service's numeric Id as text, so Id 42 becomes "42", which
                // the modify and delete builders parse back with long.Parse. The five condition
                // mappers all receive the same service condition. Only the one that matches the
                // resulting AlertType carries meaning, and the rest return their fallbacks. Null
                // MinValue and MaxValue become 0, a null TimeValue becomes DateTime.MinValue, and
                // a null Expiration stays null.
                var result = new Alert(false)
                {
                    IsLocalAlert = false,
                    AlertGuid = $"{serviceAlert.Id}",
                    Enable = serviceAlert.IsEnabled,
                    Condition = ToClientAlertCondition(serviceAlert.Condition),
                    AlertType = ToClientAlertType(serviceAlert.Condition),
                    PriceChangeType = ToClientAlertPriceChangeType(serviceAlert.Condition),
                    OrderCondition = ToClientAlertOrderConditionType(serviceAlert.Condition),
                    AccountStateCondition = ToClientAccountStateConditionType(serviceAlert.Condition),
                    UniqueSymbolName = serviceAlert.Symbol,
                    DisplaySymbolName = symbol?.DisplayName,
                    PriceChangeMinPrice = (decimal)(serviceAlert.MinValue ?? 0),
                    PriceChangeMaxPrice = (decimal)(serviceAlert.MaxValue ?? 0),
                    ConditionPrice = ToClientConditionPrice(serviceAlert),
                    ConditionDateTime = serviceAlert.TimeValue != null ? ((DateTime)serviceAlert.TimeValue).UtcToTimeKind(Config.Instance.Trading.TradeTimeKind) : DateTime.MinValue,
                    OrderId = serviceAlert.OrderId,
                    Expiration = serviceAlert.Expiration != null ? ((DateTime)serviceAlert.Expiration).UtcToTimeKind(Config.Instance.Trading.TradeTimeKind) : (DateTime?)null,
                    MarginLevel = ToClientMarginLevel(serviceAlert),
                    EquityLevel = ToClientEquityLevel(serviceAlert),

                    IsEconomicCalendarEventByCurrency = ToClientIsEconomicCalendarEventByCurrency(serviceAlert.CalendarCondition),
                    EconomicCalendarCurrency = ToClientAlertCalendarCondition(serviceAlert.CalendarCondition),
                    IsEconomicCalendarEventByVolatility = ToClientIsEconomicCalendarEventByVolatility(serviceAlert.CalendarCondition),
                    EconomicCalendarVolatility = ToClientEconomicCalendarVolatility(serviceAlert.CalendarCondition),
                };

                

                // Runs after the initializer because it ORs channel flags into AlertActions and
                // sets the per-channel messages on the alert built above.
                ToClientAlertNotifications(serviceAlert, ref result);


                // Must follow the initializer because it checks the AlertType already assigned
                // there, and it only acts on PriceChange alerts.
                DefinePriceChangeDeviation(serviceAlert, ref result);

                // Runs last because it depends on both AlertType and OrderId being set, and it
                // fills the order display fields from whichever lookup finds the id.
                DefineOrderProperties(result, getOrderByIdCallBack, getNetPositionByIdCallBack);

                return result;
            }
            catch (Exception ex)
            {
                // Any exception from the mappers, the time conversions or the callbacks ends up
                // here. The exception is discarded, and null is the only sign of failure.
                return null;
            }
        }

        /// <summary>
        /// Several service conditions map to the same client condition, SpreadHigherThan. This covers
        /// the time, price-change, order, account and calendar conditions, whose real meaning is
        /// carried by AlertType and the sub-type mappers instead. Any value not listed throws.
        /// </summary>
        private static AlertConditions ToClientAlertCondition(this ZalraVo.Terminal.Common.AlertService.AlertConditions serviceAlertCondition)
        {
            switch (serviceAlertCondition)
            {
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.BidGreaterThan: return AlertConditions.BidHigherThan;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.BidLessThan: return AlertConditions.BidLowerThan;
                // BidEquals reads back as the "or higher" variant. The reverse mapping sends both
                // bid equality variants as BidEquals, so an alert saved as BidEqualsOrLowerThan
                // returns as BidEqualsOrHigherThan. SpreadEquals and AskEquals behave the same
                // way.
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.BidEquals: return AlertConditions.BidEqualsOrHigherThan;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.SpreadGreaterThan: return AlertConditions.SpreadHigherThan;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.SpreadLessThan: return AlertConditions.SpreadLowerThan;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.SpreadEquals: return AlertConditions.SpreadEqualsOrHigherThan;

                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AskChange: return AlertConditions.SpreadHigherThan;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.BidChange: return AlertConditions.SpreadHigherThan;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.Time: return AlertConditions.SpreadHigherThan;

                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AskGreaterThan: return AlertConditions.AskHigherThan;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AskLessThan: return AlertConditions.AskLowerThan;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AskEquals: return AlertConditions.AskEqualsOrHigherThan;

                case ZalraVo.Terminal.Common.AlertService.AlertConditions.SpreadChange: return AlertConditions.SpreadHigherThan;

                case ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderActivated:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AnyOrderModification:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderModified:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderClosed: return AlertConditions.SpreadHigherThan;

                case ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginCall:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.StopOut:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginCallRevocation:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginLevelLessThan:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.EquityLessThan:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.EconomicCalendarCondition: return AlertConditions.SpreadHigherThan;

                // Inside ToClientAlert this exception is caught, and the whole conversion returns
                // null.
                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Sets the category that decides which other Alert fields matter. It accepts the same 23
        /// service conditions as ToClientAlertCondition, so for a given input both mappers either
        /// succeed or both throw.
        /// </summary>
        private static AlertType ToClientAlertType(this ZalraVo.Terminal.Common.AlertService.AlertConditions serviceAlertCondition)
        {
            switch (serviceAlertCondition)
            {
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.Time: return AlertType.TimeCondition;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.BidGreaterThan:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.BidLessThan:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.BidEquals:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.SpreadGreaterThan:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.SpreadLessThan:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.SpreadEquals:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AskGreaterThan:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AskLessThan:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AskEquals: return AlertType.Quotes;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AskChange:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.BidChange:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.SpreadChange: return AlertType.PriceChange;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderActivated:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AnyOrderModification:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderModified:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderClosed: return AlertType.OrderStatus;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginCall:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.StopOut:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginCallRevocation:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginLevelLessThan:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.EquityLessThan: return AlertType.AccountState;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.EconomicCalendarCondition: return AlertType.EconomicCalendarCondition;

                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Conditions that are not account-state conditions fall back to MarginCall. The result is
        /// only meaningful when AlertType is AccountState.
        /// </summary>
        private static AccountStateCondition ToClientAccountStateConditionType(this ZalraVo.Terminal.Common.AlertService.AlertConditions serviceAlertCondition)
        {
            switch (serviceAlertCondition)
            {
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginCall: return AccountStateCondition.MarginCall;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.StopOut: return AccountStateCondition.StopOut;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginCallRevocation: return AccountStateCondition.MarginCallRevocation;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginLevelLessThan: return AccountStateCondition.MarginLevel;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.EquityLessThan: return AccountStateCondition.Equity;
                
                // This fallback is what every quote, time, price-change, order and calendar alert
                // receives.
                default: return AccountStateCondition.MarginCall;
            }
        }

        /// <summary>
        /// Non-order conditions fall back to OrderPositionClosed. The value is only meaningful
        /// when AlertType is OrderStatus.
        /// </summary>
        private static AlertOrderCondition ToClientAlertOrderConditionType(this ZalraVo.Terminal.Common.AlertService.AlertConditions serviceAlertCondition)
        {
            switch (serviceAlertCondition)
            {
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderActivated: return AlertOrderCondition.OrderActivated;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AnyOrderModification: return AlertOrderCondition.AnyModification;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderModified: return AlertOrderCondition.OrderPositionModified;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderClosed: return AlertOrderCondition.OrderPositionClosed;
                
                default: return AlertOrderCondition.OrderPositionClosed;
            }
        }

        /// <summary>
        /// Conditions other than the three price-change ones fall back to Bid. The value is only
        /// meaningful when AlertType is PriceChange.
        /// </summary>
        private static PriceChangeType ToClientAlertPriceChangeType(this ZalraVo.Terminal.Common.AlertService.AlertConditions serviceAlertCondition)
        {
            switch (serviceAlertCondition)
            {
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.BidChange: return  PriceChangeType.Bid;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AskChange: return PriceChangeType.Ask;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.SpreadChange: return PriceChangeType.Spread;
                
                default: return PriceChangeType.Bid;
            }
        }

        /// <summary>
        /// The shared Value field means a price only for quote conditions. For the others it
        /// holds a margin, equity or fractional change and is read elsewhere, so 0 is returned
        /// here.
        /// </summary>
        private static decimal ToClientConditionPrice(this AlertDto serviceAlert)
        {
            switch (serviceAlert.Condition)
            {
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.BidGreaterThan:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.BidLessThan:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.BidEquals:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.SpreadGreaterThan:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.SpreadLessThan:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.SpreadEquals:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AskGreaterThan:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AskLessThan:
                // A missing Value yields a price of 0 instead of failing.
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AskEquals: return (decimal)(serviceAlert.Value ?? 0);
                default: return decimal.Zero;
            }
        }

        /// <summary>
        /// Value is a margin level only for MarginLevelLessThan. Other conditions get 0.
        /// </summary>
        private static decimal ToClientMarginLevel(this AlertDto serviceAlert)
        {
            if (serviceAlert.Condition == ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginLevelLessThan)
                return (decimal)(serviceAlert.Value ?? 0);
            else
                return decimal.Zero;
        }

        /// <summary>
        /// Value is an equity threshold only for EquityLessThan. Other conditions get 0.
        /// </summary>
        private static decimal ToClientEquityLevel(this AlertDto serviceAlert)
        {
            if (serviceAlert.Condition == ZalraVo.Terminal.Common.AlertService.AlertConditions.EquityLessThan)
                return (decimal)(serviceAlert.Value ?? 0);
            else
                return decimal.Zero;
        }

        /// <summary>
        /// Each notification entry sets its channel flag and overwrites that channel's message. If
        /// two Push entries arrive, the flag is set once and the later message wins. Unrecognised
        /// kinds are skipped. A null list leaves AlertActions as the Alert constructor left it.
        /// </summary>
        private static void ToClientAlertNotifications(this AlertDto serviceAlert, ref Alert clientAlert)
        {
            if (serviceAlert.Notifications != null)
                foreach (var notification in serviceAlert.Notifications)
                {
                    switch (notification.Notification)
                    {
                        case ZalraVo.Terminal.Common.AlertService.AlertNotifications.Push:
                            clientAlert.AlertActions |= AlertActions.PushNotification;
                            clientAlert.PushNotificationSource = notification.Message;
                            continue;
                        case ZalraVo.Terminal.Common.AlertService.AlertNotifications.Telegram:
                            clientAlert.AlertActions |= AlertActions.TelegramNotification;
                            clientAlert.TelegramNotificationSource = notification.Message;
                            continue;
                        case ZalraVo.Terminal.Common.AlertService.AlertNotifications.Email:
                            clientAlert.AlertActions |= AlertActions.MailNotification;
                            clientAlert.MailNotificationSource = notification.Message;
                            continue;
                        default:
                            continue;
                    }
                }
        }

        /// <summary>
        /// The service sends a price change as a fraction, and the client shows it as a percentage.
        /// For example, Value 0.0125 times 100 gives 1.25, which is then passed through
        /// ToDecimalWithTrailingZeros(2). When Value is null, the deviation keeps its default.
        /// ToServiceAlertValue divides by 100 again on the way back.
        /// </summary>
        private static void DefinePriceChangeDeviation(AlertDto serviceAlert, ref Alert clientAlert)
        {
            if (clientAlert.AlertType == AlertType.PriceChange)
                if(serviceAlert.Value != null)
                    clientAlert.PriceChangeDeviationInPercentage = ((decimal)serviceAlert.Value * 100).ToDecimalWithTrailingZeros(2);
        }

        private static void DefineOrderProperties(Alert alert, GetOrderByIdCallBackDelegate getOrderByIdCallBack, GetNetPositionByIdCallBackDelegate getNetPositionByIdCallBack)
        {
            // Only OrderStatus alerts with an OrderId get order details. Every other alert keeps
            // the Alert defaults.
            if (AlertType.OrderStatus != alert.AlertType || alert.OrderId == null)
                return;

            // The order lookup comes first, and the position lookup is tried only when no order
            // matches the id. The null check above guarantees the nullable OrderId has a value for
            // the cast.
            var order = getOrderByIdCallBack.Invoke((long)alert.OrderId);
            if (order != null)
            {
                // The order branch returns after filling the fields, so the position callback is
                // never invoked when an order exists.
                alert.OrderTypeSide = order.TypeSideToString();
                alert.OrderSymbol = order.Symbol;
                alert.OrderAmount = order.Amount;
                // Stop orders display their stop price, and every other order type displays its
                // Price.
                alert.OrderPrice = order.Type == Common.BusinessObjects.OrderType.Stop ? order.StopPrice : order.Price;
                // A single order lookup can return either an open position or a pending order, and
                // IsPosition tells them apart.
                alert.OrderType = order.IsPosition ? AlertOrderType.Position : AlertOrderType.PendingOrder;
                return;
            }

            var position = getNetPositionByIdCallBack.Invoke((long)alert.OrderId);
            if (position != null)
            {
                // A flat position with volume 0 has no meaningful side, so the side text is left
                // empty instead of showing the Side value.
                alert.OrderTypeSide = position.Volume == 0 ? string.Empty : position.Side.ToString();
                alert.OrderSymbol = position.Symbol;
                alert.OrderAmount = (decimal)position.Volume;
                // Volume and SettlementPrice are cast to decimal to match the Alert's order
                // fields.
                alert.OrderPrice = (decimal)position.SettlementPrice;
                // Net positions get their own order type, so they are kept apart from positions
                // found by the order lookup.
                alert.OrderType = AlertOrderType.NetPosition;
            }

        }

        /// <summary>
        /// True only when a calendar condition exists and names a currency. A null condition or an
        /// empty currency both give false.
        /// </summary>
        private static bool ToClientIsEconomicCalendarEventByCurrency(this EconomicCalendarConditionDto serviceEconomicCalendarCondition)
        {
            return serviceEconomicCalendarCondition is not null && !string.IsNullOrEmpty(serviceEconomicCalendarCondition.Currency);
        }

        /// <summary>
        /// Uses the same test as ToClientIsEconomicCalendarEventByCurrency, so the flag and the
        /// currency always agree: the currency when the flag is true, otherwise an empty string.
        /// </summary>
        private static string ToClientAlertCalendarCondition(this EconomicCalendarConditionDto serviceEconomicCalendarCondition)
        {
            if (serviceEconomicCalendarCondition is not null && !string.IsNullOrEmpty(serviceEconomicCalendarCondition.Currency))
            {
                return serviceEconomicCalendarCondition.Currency;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// True for any volatility other than None, including Any, so an "any volatility" filter
        /// still counts as filtering by volatility.
        /// </summary>
        private static bool ToClientIsEconomicCalendarEventByVolatility(this EconomicCalendarConditionDto serviceEconomicCalendarCondition)
        {
            return serviceEconomicCalendarCondition is not null && serviceEconomicCalendarCondition.Volatility != EconomicCalendarVolatilities.None;
        }

        /// <summary>
        /// A null condition, None, Any or an unrecognised value all map to All. For None the flag
        /// above is false, so All only acts as a placeholder.
        /// </summary>
        private static EconomicCalendarVolatility ToClientEconomicCalendarVolatility(this EconomicCalendarConditionDto serviceEconomicCalendarCondition)
        {
            if (serviceEconomicCalendarCondition is not null)
            {
                switch (serviceEconomicCalendarCondition.Volatility)
                {
                    case EconomicCalendarVolatilities.Low: return EconomicCalendarVolatility.Low;
                    case EconomicCalendarVolatilities.Moderate: return EconomicCalendarVolatility.Moderate;
                    case EconomicCalendarVolatilities.High: return EconomicCalendarVolatility.High;
                    case EconomicCalendarVolatilities.Any: return EconomicCalendarVolatility.All;

                    default: return EconomicCalendarVolatility.All;
                }
            }

            return EconomicCalendarVolatility.All;
        }


        /// <summary>
        /// Client times are converted back to UTC with the same configured time kind used when
        /// reading. TimeValue is sent only for TimeCondition alerts. Min and max are always sent, even when
        /// they are 0.
        /// </summary>
        public static ServiceAlertToAdd ToAddServiceAlert(this Alert clientAlert)
        {
            // Unlike ToClientAlert, this has no catch, so an unsupported condition combination
            // throws NotImplementedException to the caller. CalendarEvents is always sent as null.
            // Only the calendar condition built from the alert is sent, and it is null for
            // non-calendar alerts.
            return new ServiceAlertToAdd()
            {
                IsEnabled = clientAlert.Enable,
                Condition = clientAlert.ToServiceAlertConditionStr(),
                Symbol = clientAlert.UniqueSymbolName,
                Value = clientAlert.ToServiceAlertValue(),
                MinValue = (double)clientAlert.PriceChangeMinPrice,
                MaxValue = (double)clientAlert.PriceChangeMaxPrice,
                TimeValue = clientAlert.AlertType == AlertType.TimeCondition ? clientAlert.ConditionDateTime.TimeKindToUtc(Config.Instance.Trading.TradeTimeKind) : null,
                OrderId = clientAlert.OrderId,
                CalendarEvents = null,
                CalendarCondition = clientAlert.ToServiceAlertCalendarCondition(),
                Notifications = clientAlert.ToServiceAlertNotificationsStr(),
                Expiration = clientAlert.Expiration is not null ? ((DateTime)clientAlert.Expiration).TimeKindToUtc(Config.Instance.Trading.TradeTimeKind) : null,
            };
        }

        public static ServiceAlertToModify ToModifyServiceAlert(this Alert clientAlert)
        {
                // Builds the full add request first, so a modify sends the complete alert state
                // plus its Id. long.Parse throws when AlertGuid is not numeric text, for example
                // when it did not come from a service Id.
                var serviceAlert = new ServiceAlertToModify(clientAlert.ToAddServiceAlert())
            {
                Id = long.Parse(clientAlert.AlertGuid),
                 
            };

            return serviceAlert;
        }

        public static ServiceAlertToDelete ToDeleteServiceAlert(this Alert clientAlert)
        {
            // Only the Id is sent, and the same long.Parse rules apply to AlertGuid.
            return new ServiceAlertToDelete()
            {
                Id = long.Parse(clientAlert.AlertGuid),
            };
        }

        /// <summary>
        /// The condition is sent as the enum name string. The "equals or higher" and "equals or
        /// lower" variants of bid, ask and spread collapse to the same equals condition, so the
        /// direction is not preserved on a round trip.
        /// </summary>
        private static string ToServiceAlertConditionStr(this Alert clientAlert)
        {
            switch (clientAlert.AlertType)
            {
                // Order status alerts are encoded from OrderCondition alone and ignore Condition.
                // This mirrors ToClientAlertOrderConditionType, with OrderPositionClosed sent as
                // OrderClosed.
                case AlertType.OrderStatus:

                    switch (clientAlert.OrderCondition)
                    {
                        case AlertOrderCondition.OrderActivated: return ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderActivated.ToString();
                        case AlertOrderCondition.OrderPositionClosed: return ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderClosed.ToString();
                        case AlertOrderCondition.AnyModification: return ZalraVo.Terminal.Common.AlertService.AlertConditions.AnyOrderModification.ToString();
                        case AlertOrderCondition.OrderPositionModified: return ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderModified.ToString();
                        default: throw new NotImplementedException();
                    }

                // Only quote alerts read Condition. On the way in, other alert types received a
                // SpreadHigherThan placeholder that is never sent back.
                case AlertType.Quotes:

                    switch (clientAlert.Condition)
                    {
                        case AlertConditions.BidHigherThan: return ZalraVo.Terminal.Common.AlertService.AlertConditions.BidGreaterThan.ToString();
                        case AlertConditions.BidLowerThan: return ZalraVo.Terminal.Common.AlertService.AlertConditions.BidLessThan.ToString();
                        case AlertConditions.BidEqualsOrHigherThan:
                        // Both bid equality directions are sent as BidEquals.
                        case AlertConditions.BidEqualsOrLowerThan: return ZalraVo.Terminal.Common.AlertService.AlertConditions.BidEquals.ToString();
                        case AlertConditions.SpreadHigherThan: return ZalraVo.Terminal.Common.AlertService.AlertConditions.SpreadGreaterThan.ToString();
                        case AlertConditions.SpreadLowerThan: return ZalraVo.Terminal.Common.AlertService.AlertConditions.SpreadLessThan.ToString();
                        case AlertConditions.SpreadEqualsOrHigherThan:
                        // Both spread equality directions are sent as SpreadEquals.
                        case AlertConditions.SpreadEqualsOrLowerThan: return ZalraVo.Terminal.Common.AlertService.AlertConditions.SpreadEquals.ToString();
                        case AlertConditions.AskHigherThan: return ZalraVo.Terminal.Common.AlertService.AlertConditions.AskGreaterThan.ToString();
                        case AlertConditions.AskLowerThan: return ZalraVo.Terminal.Common.AlertService.AlertConditions.AskLessThan.ToString();
                        // Both ask equality directions are sent as AskEquals.
                        case AlertConditions.AskEqualsOrHigherThan:
                        case AlertConditions.AskEqualsOrLowerThan: return ZalraVo.Terminal.Common.AlertService.AlertConditions.AskEquals.ToString();
                        default: throw new NotImplementedException();
                    }

                // Time alerts need no sub-type. The target moment travels separately in TimeValue.
                case AlertType.TimeCondition: return ZalraVo.Terminal.Common.AlertService.AlertConditions.Time.ToString();

                // The kind of change (bid, ask or spread) is sent in the condition itself, while
                // the size of the change goes in Value.
                case AlertType.PriceChange:

                    switch (clientAlert.PriceChangeType)
                    {
                        case PriceChangeType.Bid: return ZalraVo.Terminal.Common.AlertService.AlertConditions.BidChange.ToString();
                        case PriceChangeType.Ask: return ZalraVo.Terminal.Common.AlertService.AlertConditions.AskChange.ToString();
                        case PriceChangeType.Spread: return ZalraVo.Terminal.Common.AlertService.AlertConditions.SpreadChange.ToString();
                        default: throw new NotImplementedException();
                    }

                case AlertType.AccountState:

                    switch (clientAlert.AccountStateCondition)
                    {
                        case AccountStateCondition.MarginCall: return ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginCall.ToString();
                        case AccountStateCondition.StopOut: return ZalraVo.Terminal.Common.AlertService.AlertConditions.StopOut.ToString();
                        case AccountStateCondition.MarginCallRevocation: return ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginCallRevocation.ToString();
                        case AccountStateCondition.MarginLevel: return ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginLevelLessThan.ToString();
                        case AccountStateCondition.Equity: return ZalraVo.Terminal.Common.AlertService.AlertConditions.EquityLessThan.ToString();

                        default: throw new NotImplementedException();
                    }

                case AlertType.EconomicCalendarCondition: return ZalraVo.Terminal.Common.AlertService.AlertConditions.EconomicCalendarCondition.ToString();

                // An AlertType not handled here throws, and nothing in this class catches it on
                // the outgoing path.
                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Each channel is added only when its action flag is true, in the order Push, Telegram,
        /// Email, and each kind is sent as its enum name. An alert with no actions yields an empty
        /// array, not null. This is the counterpart of ToClientAlertNotifications.
        /// </summary>
        private static Notifications[] ToServiceAlertNotificationsStr(this Alert clientAlert)
        {
            var notifications = new List<Notifications>();

            if (clientAlert.IsPushNotificationAction)
            {
                notifications.Add(new Notifications()
                {
                    Notification = ZalraVo.Terminal.Common.AlertService.AlertNotifications.Push.ToString(),
                    Message = clientAlert.PushNotificationSource,
                });
            }

            if (clientAlert.IsTelegramNotificationAction)
            {
                notifications.Add(new Notifications()
                {
                    Notification = ZalraVo.Terminal.Common.AlertService.AlertNotifications.Telegram.ToString(),
                    Message = clientAlert.TelegramNotificationSource,
                });
            }

            if (clientAlert.IsMailNotificationAction)
            {
                notifications.Add(new Notifications()
                {
                    Notification = ZalraVo.Terminal.Common.AlertService.AlertNotifications.Email.ToString(),
                    Message = clientAlert.MailNotificationSource,
                });
            }

            return notifications.ToArray();
        }

        /// <summary>
        /// Selects what the shared Value field carries for each alert type. Time, order status and
        /// calendar alerts send null.
        /// </summary>
        private static double? ToServiceAlertValue(this Alert clientAlert)
        {
            // The price is sent whenever the alert is a quote alert, including when it is 0.
            if (clientAlert.AlertType == AlertType.Quotes)
            {
                return (double)clientAlert.ConditionPrice;
            }
            else if (clientAlert.AlertType == AlertType.PriceChange)
            {
                // Converts the percentage back to a fraction, so 1.25 becomes 0.0125. A deviation
                // of 0 or less sends null instead of 0.
                if(clientAlert.PriceChangeDeviationInPercentage > 0)
                    return (double)(clientAlert.PriceChangeDeviationInPercentage / 100);
            }
            else if (clientAlert.AlertType == AlertType.AccountState)
            {
                switch (clientAlert.AccountStateCondition)
                {
                    // These mirror ToClientMarginLevel and ToClientEquityLevel, which read Value
                    // back only for the matching condition.
                    case AccountStateCondition.MarginLevel: return (double)clientAlert.MarginLevel;
                    case AccountStateCondition.Equity: return (double)clientAlert.EquityLevel;
                    // Margin call, margin call revocation and stop out alerts carry no value.
                    default: break;
                }
            }

            return null;
        }

        /// <summary>
        /// A calendar condition is built only for calendar condition alerts. All other types send null.
        /// </summary>
        private static EconomicCalendarConditionDto ToServiceAlertCalendarCondition(this Alert clientAlert)
        {
            if (clientAlert.AlertType == AlertType.EconomicCalendarCondition)
            {
                var calendarCondition = new EconomicCalendarConditionDto()
                {
                    Currency = clientAlert.IsEconomicCalendarEventByCurrency ? clientAlert.EconomicCalendarCurrency : string.Empty,
                    Volatility = clientAlert.ToServiceEconomicCalendarVolatility(),
                };

                return calendarCondition;
            }

            return null;
        }

        /// <summary>
        /// Converts the client volatility filter to the service enum. None means volatility is not
        /// used as a filter.
        /// </summary>
        private static EconomicCalendarVolatilities ToServiceEconomicCalendarVolatility(this Alert clientAlert)
        {
            if (clientAlert.AlertType == AlertType.EconomicCalendarCondition)
            {
                if (clientAlert.IsEconomicCalendarEventByVolatility)
                {
                    switch (clientAlert.EconomicCalendarVolatility)
                    {
                        case EconomicCalendarVolatility.Low: return EconomicCalendarVolatilities.Low;
                        case EconomicCalendarVolatility.Moderate: return EconomicCalendarVolatilities.Moderate;
                        case EconomicCalendarVolatility.High: return EconomicCalendarVolatilities.High;
                        case EconomicCalendarVolatility.All: return EconomicCalendarVolatilities.Any;

                        // An unrecognised client volatility is sent as None, so reading it back
                        // gives a false volatility flag.
                        default: return EconomicCalendarVolatilities.None;
                    }
                }
                else
                {
                    // When the volatility filter is off, None is sent. Reading it back yields All
                    // with the flag false.
                    return EconomicCalendarVolatilities.None;
                }
            }

            return EconomicCalendarVolatilities.Any;
        }
    }
}
