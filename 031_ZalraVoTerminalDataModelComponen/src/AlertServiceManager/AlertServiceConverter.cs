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
    public static class AlertServiceConverter
    {
        public static Alert ToClientAlert(this AlertDto serviceAlert, SymbolsDataStorage symbolsDs, GetOrderByIdCallBackDelegate getOrderByIdCallBack, GetNetPositionByIdCallBackDelegate getNetPositionByIdCallBack)
        {
            try
            {
                var symbol = symbolsDs.Get(serviceAlert.Symbol);

                // Everything runs inside one try, so an unknown condition (the
                // NotImplementedException from the mappers), a missing symbol storage or a failing
                // callback all end in a null return rather than an exception. Callers must handle
                // a null alert.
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

                

                ToClientAlertNotifications(serviceAlert, ref result);


                DefinePriceChangeDeviation(serviceAlert, ref result);

                // This runs after the object initializer, because it reads the AlertType and
                // OrderId that the initializer set.
                DefineOrderProperties(result, getOrderByIdCallBack, getNetPositionByIdCallBack);

                return result;
            }
            catch (Exception ex)
            {
                // Any failure yields null, and the exception is not rethrown or reported from
                // here.
                return null;
            }
        }

        /// <summary>
        /// Several service conditions map to the same client condition, BidBalanceUp. This covers
        /// the time, price-change, order, account and calendar conditions, whose real meaning is
        /// carried by AlertType and the sub-type mappers instead. Any value not listed throws.
        /// </summary>
        private static AlertConditions ToClientAlertCondition(this ZalraVo.Terminal.Common.AlertService.AlertConditions serviceAlertCondition)
        {
            switch (serviceAlertCondition)
            {
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceHigher: return AlertConditions.Higher;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceLower: return AlertConditions.Lower;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceCrossesUp: return AlertConditions.UpBreakthrough;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceChangeHigher: return AlertConditions.BidBalanceUp;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceChangeUpCount: return AlertConditions.BidBalanceDown;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceChangeLowerThenFewSeconds: return AlertConditions.AskBalanceDown;

                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceChangeDown: return AlertConditions.BidBalanceUp;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceChangeUp: return AlertConditions.BidBalanceUp;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.TimeByUtc: return AlertConditions.BidBalanceUp;

                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AskPriceHigher: return AlertConditions.AskHigher;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AskPriceLower: return AlertConditions.AskLower;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AskPriceCrossesUp: return AlertConditions.AskUpBreakthrough;

                case ZalraVo.Terminal.Common.AlertService.AlertConditions.EconomicCalendarPriceChange: return AlertConditions.BidBalanceUp;

                case ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderOpened:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderPartiallyExecuted:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderModified:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderExecuted: return AlertConditions.BidBalanceUp;

                case ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginCall:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.StopOut:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.CloseoutLevelExceeded:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginLevelExceeded:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.EquityTreshold:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.EconomicCalendarEvent: return AlertConditions.BidBalanceUp;

                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// AlertType selects which sub-condition and which value field the rest of the conversion
        /// uses. Any unlisted service condition throws, which ToClientAlert turns into a null
        /// result.
        /// </summary>
        private static AlertType ToClientAlertType(this ZalraVo.Terminal.Common.AlertService.AlertConditions serviceAlertCondition)
        {
            switch (serviceAlertCondition)
            {
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.TimeByUtc: return AlertType.Time;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceHigher:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceLower:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceCrossesUp:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceChangeHigher:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceChangeUpCount:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceChangeLowerThenFewSeconds:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AskPriceHigher:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AskPriceLower:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AskPriceCrossesUp: return AlertType.Symbol;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceChangeDown:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceChangeUp:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.EconomicCalendarPriceChange: return AlertType.SymbolPriceChange;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderOpened:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderPartiallyExecuted:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderModified:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderExecuted: return AlertType.ExecuteOrder;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginCall:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.StopOut:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.CloseoutLevelExceeded:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginLevelExceeded:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.EquityTreshold: return AlertType.AccountState;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.EconomicCalendarEvent: return AlertType.EconomicCalendarEvent;

                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Non-account conditions fall back to MarginCall. The value is only meaningful when
        /// AlertType is AccountState.
        /// </summary>
        private static AccountStateCondition ToClientAccountStateConditionType(this ZalraVo.Terminal.Common.AlertService.AlertConditions serviceAlertCondition)
        {
            switch (serviceAlertCondition)
            {
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginCall: return AccountStateCondition.MarginCall;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.StopOut: return AccountStateCondition.StopOut;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.CloseoutLevelExceeded: return AccountStateCondition.CloseOutLevelHigherThan;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginLevelExceeded: return AccountStateCondition.MaginLevelHigherThan;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.EquityTreshold: return AccountStateCondition.EquityTreshold;
                
                default: return AccountStateCondition.MarginCall;
            }
        }

        /// <summary>
        /// Non-order conditions fall back to OrderExecutedOnClose. The value is only meaningful
        /// when AlertType is ExecuteOrder.
        /// </summary>
        private static AlertOrderCondition ToClientAlertOrderConditionType(this ZalraVo.Terminal.Common.AlertService.AlertConditions serviceAlertCondition)
        {
            switch (serviceAlertCondition)
            {
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderOpened: return AlertOrderCondition.OrderExecutedOnOpen;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderPartiallyExecuted: return AlertOrderCondition.OrderExecutedOnPartiallyExecute;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderModified: return AlertOrderCondition.OrderExecutedOnModify;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderExecuted: return AlertOrderCondition.OrderExecutedOnClose;
                
                default: return AlertOrderCondition.OrderExecutedOnClose;
            }
        }

        /// <summary>
        /// Conditions other than the three price-change ones fall back to BidBalanceUp. The value
        /// is only meaningful when AlertType is SymbolPriceChange.
        /// </summary>
        private static PriceChangeType ToClientAlertPriceChangeType(this ZalraVo.Terminal.Common.AlertService.AlertConditions serviceAlertCondition)
        {
            switch (serviceAlertCondition)
            {
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceChangeUp: return  PriceChangeType.BidBalanceUp;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceChangeDown: return PriceChangeType.BidBalanceDown;
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.EconomicCalendarPriceChange: return PriceChangeType.EconomicCalendarEvent;
                
                default: return PriceChangeType.BidBalanceUp;
            }
        }

        /// <summary>
        /// The shared Value field means a price only for symbol-type conditions. For the others it
        /// holds a margin, equity or fractional change and is read elsewhere, so 0 is returned
        /// here.
        /// </summary>
        private static decimal ToClientConditionPrice(this AlertDto serviceAlert)
        {
            switch (serviceAlert.Condition)
            {
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceHigher:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceLower:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceCrossesUp:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceChangeHigher:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceChangeUpCount:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceChangeLowerThenFewSeconds:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AskPriceHigher:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AskPriceLower:
                case ZalraVo.Terminal.Common.AlertService.AlertConditions.AskPriceCrossesUp: return (decimal)(serviceAlert.Value ?? 0);
                default: return decimal.Zero;
            }
        }

        /// <summary>
        /// Value is a margin level only for MarginLevelExceeded. Other conditions get 0.
        /// </summary>
        private static decimal ToClientMarginLevel(this AlertDto serviceAlert)
        {
            if (serviceAlert.Condition == ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginLevelExceeded)
                return (decimal)(serviceAlert.Value ?? 0);
            else
                return decimal.Zero;
        }

        /// <summary>
        /// Value is an equity threshold only for EquityTreshold. Other conditions get 0.
        /// </summary>
        private static decimal ToClientEquityLevel(this AlertDto serviceAlert)
        {
            if (serviceAlert.Condition == ZalraVo.Terminal.Common.AlertService.AlertConditions.EquityTreshold)
                return (decimal)(serviceAlert.Value ?? 0);
            else
                return decimal.Zero;
        }

        /// <summary>
        /// Flags are OR-ed into AlertActions, so several channels can be active at once. If a
        /// channel appears more than once, the last message wins. Unknown channels are ignored, and
        /// a null list adds nothing.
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

        private static void DefinePriceChangeDeviation(AlertDto serviceAlert, ref Alert clientAlert)
        {
            if (clientAlert.AlertType == AlertType.SymbolPriceChange)
                if(serviceAlert.Value != null)
                    clientAlert.PriceChangeDeviationInPercentage = ((decimal)serviceAlert.Value * 100).ToDecimalWithTrailingZeros(2);
        }

        private static void DefineOrderProperties(Alert alert, GetOrderByIdCallBackDelegate getOrderByIdCallBack, GetNetPositionByIdCallBackDelegate getNetPositionByIdCallBack)
        {
            // Only ExecuteOrder alerts with an OrderId get order details. Every other alert keeps
            // the Alert defaults.
            if (AlertType.ExecuteOrder != alert.AlertType || alert.OrderId == null)
                return;

            // The order lookup is tried first, and a net position is looked up only when no order
            // is found. The same id is therefore read as an order id before a position id.
            var order = getOrderByIdCallBack.Invoke((long)alert.OrderId);
            if (order != null)
            {
                alert.OrderTypeSide = order.TypeSideToString();
                alert.OrderSymbol = order.Symbol;
                alert.OrderAmount = order.Amount;
                // For stop orders the trigger price lives in StopPrice, so that is shown instead
                // of Price.
                alert.OrderPrice = order.Type == Common.BusinessObjects.OrderType.Stop ? order.StopPrice : order.Price;
                alert.OrderType = order.IsPosition ? AlertOrderType.Position : AlertOrderType.Order;
                return;
            }

            var position = getNetPositionByIdCallBack.Invoke((long)alert.OrderId);
            if (position != null)
            {
                // A flat position has no meaningful side, so an empty string is shown when Volume
                // is zero.
                alert.OrderTypeSide = position.Volume == 0 ? string.Empty : position.Side.ToString();
                alert.OrderSymbol = position.Symbol;
                alert.OrderAmount = (decimal)position.Volume;
                alert.OrderPrice = (decimal)position.SettlementPrice;
                alert.OrderType = AlertOrderType.NetPosition;
            }

        }

        /// <summary>
        /// Filtering by currency is on only when a condition exists and its currency is non-empty.
        /// </summary>
        private static bool ToClientIsEconomicCalendarEventByCurrency(this EconomicCalendarConditionDto serviceEconomicCalendarCondition)
        {
            return serviceEconomicCalendarCondition is not null && !string.IsNullOrEmpty(serviceEconomicCalendarCondition.Currency);
        }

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
        /// Filtering by volatility is on when a condition exists and the volatility is anything
        /// other than None.
        /// </summary>
        private static bool ToClientIsEconomicCalendarEventByVolatility(this EconomicCalendarConditionDto serviceEconomicCalendarCondition)
        {
            return serviceEconomicCalendarCondition is not null && serviceEconomicCalendarCondition.Volatility != EconomicCalendarVolatilities.None;
        }

        /// <summary>
        /// A missing condition, and any unlisted volatility including None, becomes All on the
        /// client side.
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
                    case EconomicCalendarVolatilities.All: return EconomicCalendarVolatility.All;

                    default: return EconomicCalendarVolatility.All;
                }
            }

            return EconomicCalendarVolatility.All;
        }


        /// <summary>
        /// Client times are converted back to UTC with the same configured time kind used when
        /// reading. TimeValue is sent only for Time alerts. Min and max are always sent, even when
        /// they are 0.
        /// </summary>
        public static ServiceAlertToAdd ToAddServiceAlert(this Alert clientAlert)
        {
            return new ServiceAlertToAdd()
            {
                IsEnabled = clientAlert.Enable,
                Condition = clientAlert.ToServiceAlertConditionStr(),
                Symbol = clientAlert.UniqueSymbolName,
                Value = clientAlert.ToServiceAlertValue(),
                MinValue = (double)clientAlert.PriceChangeMinPrice,
                MaxValue = (double)clientAlert.PriceChangeMaxPrice,
                TimeValue = clientAlert.AlertType == AlertType.Time ? clientAlert.ConditionDateTime.TimeKindToUtc(Config.Instance.Trading.TradeTimeKind) : null,
                OrderId = clientAlert.OrderId,
                CalendarEvents = null,
                CalendarCondition = clientAlert.ToServiceAlertCalendarCondition(),
                Notifications = clientAlert.ToServiceAlertNotificationsStr(),
                Expiration = clientAlert.Expiration is not null ? ((DateTime)clientAlert.Expiration).TimeKindToUtc(Config.Instance.Trading.TradeTimeKind) : null,
            };
        }

        public static ServiceAlertToModify ToModifyServiceAlert(this Alert clientAlert)
        {
                // A modify request reuses the full add payload and only adds the id. Any field
                // rule in ToAddServiceAlert therefore applies to modifications too.
                var serviceAlert = new ServiceAlertToModify(clientAlert.ToAddServiceAlert())
            {
                Id = long.Parse(clientAlert.AlertGuid),
                 
            };

            return serviceAlert;
        }

        public static ServiceAlertToDelete ToDeleteServiceAlert(this Alert clientAlert)
        {
            return new ServiceAlertToDelete()
            {
                Id = long.Parse(clientAlert.AlertGuid),
            };
        }

        /// <summary>
        /// The condition is sent as the enum name string. Up and down breakthrough collapse to the
        /// same crosses-up condition, as do the two ask balance variants, so the direction is not
        /// preserved on a round trip.
        /// </summary>
        private static string ToServiceAlertConditionStr(this Alert clientAlert)
        {
            switch (clientAlert.AlertType)
            {
                case AlertType.ExecuteOrder:

                    switch (clientAlert.OrderCondition)
                    {
                        case AlertOrderCondition.OrderExecutedOnOpen: return ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderOpened.ToString();
                        case AlertOrderCondition.OrderExecutedOnClose: return ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderExecuted.ToString();
                        case AlertOrderCondition.OrderExecutedOnPartiallyExecute: return ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderPartiallyExecuted.ToString();
                        case AlertOrderCondition.OrderExecutedOnModify: return ZalraVo.Terminal.Common.AlertService.AlertConditions.OrderModified.ToString();
                        default: throw new NotImplementedException();
                    }

                case AlertType.Symbol:

                    switch (clientAlert.Condition)
                    {
                        case AlertConditions.Higher: return ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceHigher.ToString();
                        case AlertConditions.Lower: return ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceLower.ToString();
                        case AlertConditions.UpBreakthrough:
                        // Both breakthrough directions are sent as PriceCrossesUp.
                        case AlertConditions.DownBreakthrough: return ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceCrossesUp.ToString();
                        case AlertConditions.BidBalanceUp: return ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceChangeHigher.ToString();
                        case AlertConditions.BidBalanceDown: return ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceChangeUpCount.ToString();
                        case AlertConditions.AskBalanceUp:
                        // Both ask balance directions are sent as PriceChangeLowerThenFewSeconds.
                        case AlertConditions.AskBalanceDown: return ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceChangeLowerThenFewSeconds.ToString();
                        case AlertConditions.AskHigher: return ZalraVo.Terminal.Common.AlertService.AlertConditions.AskPriceHigher.ToString();
                        case AlertConditions.AskLower: return ZalraVo.Terminal.Common.AlertService.AlertConditions.AskPriceLower.ToString();
                        case AlertConditions.AskUpBreakthrough:
                        case AlertConditions.AskDownBreakthrough: return ZalraVo.Terminal.Common.AlertService.AlertConditions.AskPriceCrossesUp.ToString();
                        default: throw new NotImplementedException();
                    }

                case AlertType.Time: return ZalraVo.Terminal.Common.AlertService.AlertConditions.TimeByUtc.ToString();

                case AlertType.SymbolPriceChange:

                    switch (clientAlert.PriceChangeType)
                    {
                        case PriceChangeType.BidBalanceUp: return ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceChangeUp.ToString();
                        case PriceChangeType.BidBalanceDown: return ZalraVo.Terminal.Common.AlertService.AlertConditions.PriceChangeDown.ToString();
                        case PriceChangeType.EconomicCalendarEvent: return ZalraVo.Terminal.Common.AlertService.AlertConditions.EconomicCalendarPriceChange.ToString();
                        default: throw new NotImplementedException();
                    }

                case AlertType.AccountState:

                    switch (clientAlert.AccountStateCondition)
                    {
                        case AccountStateCondition.MarginCall: return ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginCall.ToString();
                        case AccountStateCondition.StopOut: return ZalraVo.Terminal.Common.AlertService.AlertConditions.StopOut.ToString();
                        case AccountStateCondition.CloseOutLevelHigherThan: return ZalraVo.Terminal.Common.AlertService.AlertConditions.CloseoutLevelExceeded.ToString();
                        case AccountStateCondition.MaginLevelHigherThan: return ZalraVo.Terminal.Common.AlertService.AlertConditions.MarginLevelExceeded.ToString();
                        case AccountStateCondition.EquityTreshold: return ZalraVo.Terminal.Common.AlertService.AlertConditions.EquityTreshold.ToString();

                        default: throw new NotImplementedException();
                    }

                case AlertType.EconomicCalendarEvent: return ZalraVo.Terminal.Common.AlertService.AlertConditions.EconomicCalendarEvent.ToString();

                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The channel order is push, telegram, then mail. The result is empty, never null, when no
        /// action is set.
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
        /// Only symbol, price-change and two account-state conditions carry a value. Everything
        /// else is sent as null.
        /// </summary>
        private static double? ToServiceAlertValue(this Alert clientAlert)
        {
            // The price is sent whenever the alert is a symbol alert, including when it is 0.
            if (clientAlert.AlertType == AlertType.Symbol)
            {
                return (double)clientAlert.ConditionPrice;
            }
            else if (clientAlert.AlertType == AlertType.SymbolPriceChange)
            {
                // Only a positive percentage is sent, as a fraction: 1.5 becomes 0.015. Zero or a
                // negative value falls through to the final null.
                if(clientAlert.PriceChangeDeviationInPercentage > 0)
                    return (double)(clientAlert.PriceChangeDeviationInPercentage / 100);
            }
            else if (clientAlert.AlertType == AlertType.AccountState)
            {
                switch (clientAlert.AccountStateCondition)
                {
                    case AccountStateCondition.MaginLevelHigherThan: return (double)clientAlert.MarginLevel;
                    case AccountStateCondition.EquityTreshold: return (double)clientAlert.EquityLevel;
                    // Margin call, stop out and close-out alerts carry no value.
                    default: break;
                }
            }

            return null;
        }

        /// <summary>
        /// A calendar condition is built only for calendar event alerts. All other types send null.
        /// </summary>
        private static EconomicCalendarConditionDto ToServiceAlertCalendarCondition(this Alert clientAlert)
        {
            if (clientAlert.AlertType == AlertType.EconomicCalendarEvent)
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
        /// When volatility filtering is off, None is sent. Reading None back sets the client flag
        /// to false, so the flag survives a round trip.
        /// </summary>
        private static EconomicCalendarVolatilities ToServiceEconomicCalendarVolatility(this Alert clientAlert)
        {
            if (clientAlert.AlertType == AlertType.EconomicCalendarEvent)
            {
                if (clientAlert.IsEconomicCalendarEventByVolatility)
                {
                    switch (clientAlert.EconomicCalendarVolatility)
                    {
                        case EconomicCalendarVolatility.Low: return EconomicCalendarVolatilities.Low;
                        case EconomicCalendarVolatility.Moderate: return EconomicCalendarVolatilities.Moderate;
                        case EconomicCalendarVolatility.High: return EconomicCalendarVolatilities.High;
                        case EconomicCalendarVolatility.All: return EconomicCalendarVolatilities.All;

                        default: return EconomicCalendarVolatilities.None;
                    }
                }
                else
                {
                    return EconomicCalendarVolatilities.None;
                }
            }

            // This branch is reached only for non-calendar alerts, which
            // ToServiceAlertCalendarCondition never asks about.
            return EconomicCalendarVolatilities.All;
        }
    }
}
