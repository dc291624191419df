/*
 * Static extension methods build OrderValidationState flag sets for orders and new-order requests.
 * The parameterless Validate checks fields only: the price relevant to the order type must be
 * present and positive, and stop-loss and take-profit must be non-negative and on the correct side
 * of Price. The tick-based overloads add checks against best bid and ask. A stop price on the
 * wrong side of the market is InvalidPrice, one between bid and ask is ActivationPrice, and a
 * limit price crossing the opposite side is TakerFeePrice. The Order overload stops after field
 * errors; the request overload combines all flags.
 */
using System;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.DataModel.Components.Validation
{
    public static class OrderValidation
    {
        #region Validate Order

        /// <summary>
        /// Flags accumulate with |=, so one order can carry both InvalidPrice and InvalidStopLoss.
        /// Stop and StopLimit orders are checked on StopPrice; every other type is checked on
        /// Price.
        /// </summary>
        public static OrderValidationState Validate(this Order order)
        {
            var state = OrderValidationState.OK;

            if ((order.Type == OrderType.Stop) || (order.Type == OrderType.StopLimit))
            {
                if (!order.StopPrice.HasValue)
                {
                    state |= OrderValidationState.InvalidPrice;
                }
                else if (order.StopPrice.Value <= 0m)
                {
                    state |= OrderValidationState.InvalidPrice;
                }
            }
            else
            {
                if (!order.Price.HasValue)
                {
                    state |= OrderValidationState.InvalidPrice;
                }
                else if (order.Price.Value <= 0m)
                {
                    state |= OrderValidationState.InvalidPrice;
                }
            }

            // A stop-loss of exactly zero gets no checks. Example: buy at Price 100 with stop-loss
            // 105 gives InvalidStopLoss, while 95 passes; for a sell the sides are reversed.
            if (order.StopLoss.HasValue)
            {
                if (order.StopLoss.Value < 0m)
                {
                    state |= OrderValidationState.InvalidStopLoss;
                }
                else if (order.StopLoss.Value > 0m && order.Price.HasValue)
                {
                    // With no Price, e.g. a stop order, there is nothing to compare against and
                    // the side check is skipped.
                    if (order.Side == OrderSide.Buy && order.StopLoss.Value > order.Price.Value)
                    {
                        state |= OrderValidationState.InvalidStopLoss;
                    }

                    if (order.Side == OrderSide.Sell && order.StopLoss.Value < order.Price.Value)
                    {
                        state |= OrderValidationState.InvalidStopLoss;
                    }
                }
            }

            // Example: sell at Price 100 with take-profit 110 gives InvalidTakeProfit, while 90
            // passes; a buy needs take-profit at or above Price.
            if (order.TakeProfit.HasValue)
            {
                if (order.TakeProfit.Value < 0m)
                {
                    state |= OrderValidationState.InvalidTakeProfit;
                }
                else if (order.TakeProfit.Value > 0m && order.Price.HasValue)
                {
                    if (order.Side == OrderSide.Buy && order.TakeProfit.Value < order.Price.Value)
                    {
                        state |= OrderValidationState.InvalidTakeProfit;
                    }

                    if (order.Side == OrderSide.Sell && order.TakeProfit.Value > order.Price.Value)
                    {
                        state |= OrderValidationState.InvalidTakeProfit;
                    }
                }
            }

            return state;
        }

        public static OrderValidationState Validate(this Order order, AccountInfo accountInfo, FeedTick _lastTick)
        {
            OrderValidationState state = OrderValidationState.OK;

            // Orders flagged IsObd or IsSecondOrderInOta return OK with no checks at all, even
            // when there is no tick.
            if (order.IsObd || order.IsSecondOrderInOta)
            {
                return state;
            }
            else
            {
                if (_lastTick == null)
                {
                    return OrderValidationState.OutOfQuotes;
                }

                state |= order.Validate(); //base

                // Market comparisons run only for orders whose fields pass, so this overload never
                // reports field and market flags together.
                if (state != OrderValidationState.OK)
                {
                    return state;
                }

                // Null becomes 0 here, but only the price type that passed the field check is
                // compared below: Price for limits, StopPrice for stops.
                decimal price = order.Price ?? 0.0m;
                decimal stopPrice = order.StopPrice ?? 0.0m;

                if (order.Side == OrderSide.Buy)
                {
                    // Buy stop with bid 1.10 and ask 1.12: a stop of 1.09 is below bid and gives
                    // InvalidPrice, 1.11 gives ActivationPrice, and 1.13 gives no flag. With only
                    // an ask, anything below it is InvalidPrice. With neither side, the result is
                    // OutOfQuotes even though a tick exists.
                    if (order.Type == OrderType.Stop || order.Type == OrderType.StopLimit)
                    {
                        if (_lastTick.BestBid != null)
                        {
                            if (stopPrice < _lastTick.BestBidPrice)
                            {
                                state |= OrderValidationState.InvalidPrice;
                            }
                            else if (_lastTick.BestAsk != null && stopPrice < _lastTick.BestAskPrice)
                            {
                                state |= OrderValidationState.ActivationPrice;
                            }
                        }
                        else if (_lastTick.BestAsk != null)
                        {
                            if (stopPrice < _lastTick.BestAskPrice)
                            {
                                state |= OrderValidationState.InvalidPrice;
                            }
                        }
                        else
                        {
                            return OrderValidationState.OutOfQuotes;
                        }
                    }
                    //limit
                    else if (order.Type == OrderType.Limit)
                    {
                        // Buy limit with ask 1.12: a limit of 1.13 crosses the ask and gives
                        // TakerFeePrice. With no ask, no market check is made. Buy orders of other
                        // types get no market checks.
                        if (_lastTick.BestAsk != null)
                        {
                            if (price > _lastTick.BestAskPrice)
                            {
                                state |= OrderValidationState.TakerFeePrice;
                            }
                        }
                    }
                }

                if (order.Side == OrderSide.Sell)
                {
                    //limit
                    if (order.Type == OrderType.Limit)
                    {
                        if (_lastTick.BestBid != null)
                        {
                            if (price < _lastTick.BestBidPrice)
                            {
                                state |= OrderValidationState.TakerFeePrice;
                            }
                        }
                    }
                    //stop
                    else if (order.Type == OrderType.Stop || order.Type == OrderType.StopLimit)
                    {
                        if (_lastTick.BestAsk != null)
                        {
                            if (stopPrice > _lastTick.BestAskPrice)
                            {
                                state |= OrderValidationState.InvalidPrice;
                            }
                            else if (_lastTick.BestBid != null && stopPrice > _lastTick.BestBidPrice)
                            {
                                state |= OrderValidationState.ActivationPrice;
                            }
                        }
                        else if (_lastTick.BestBid != null)
                        {
                            if (stopPrice > _lastTick.BestBidPrice)
                            {
                                state |= OrderValidationState.InvalidPrice;
                            }
                        }
                        else
                        {
                            return OrderValidationState.OutOfQuotes;
                        }
                    }
                }
            }

            return state;
        }

        /// <summary>
        /// Needs only a tick and the field checks. No bid/ask comparison is made, so a buy stop
        /// below the bid still returns OK if its fields are valid.
        /// </summary>
        public static OrderValidationState ValidateWithoutAdditionalRestrictions(this Order order, FeedTick _lastTick)
        {
            OrderValidationState state = OrderValidationState.OK;


            if (_lastTick == null)
            {
                return OrderValidationState.OutOfQuotes;
            }
            else
            {
                state |= order.Validate(); //base
            }

            return state;
        }
        #endregion

        /// <summary>
        /// Applies the same rules inline but does not stop after field errors, and has no IsObd
        /// bypass. Example: a sell limit request with null Price and bid 1.10 gets InvalidPrice
        /// from the field check, plus TakerFeePrice because the price compares as 0 against 1.10.
        /// </summary>
        public static OrderValidationState Validate(this NewOrderRequest order, AccountInfo accountInfo, FeedTick _lastTick)
        {
            OrderValidationState state = OrderValidationState.OK;

            if (_lastTick == null)
                return OrderValidationState.OutOfQuotes;

            if (order.Type == OrderType.Stop || order.Type == OrderType.StopLimit)
            {
                if (!order.StopPrice.HasValue)
                    state |= OrderValidationState.InvalidPrice;
                else if (order.StopPrice.Value <= 0m)
                    state |= OrderValidationState.InvalidPrice;
            }
            else
            {
                if (!order.Price.HasValue)
                    state |= OrderValidationState.InvalidPrice;
                else if (order.Price.Value <= 0m)
                    state |= OrderValidationState.InvalidPrice;
            }

            decimal price = order.Price ?? 0.0m;
            decimal stopPrice = order.StopPrice ?? 0.0m;

            if (order.Side == OrderSide.Buy)
            {
                if (order.Type == OrderType.Stop || order.Type == OrderType.StopLimit)
                {
                    if (_lastTick.BestBid != null)
                    {
                        if (stopPrice < _lastTick.BestBidPrice)
                            state |= OrderValidationState.InvalidPrice;
                        else if (_lastTick.BestAsk != null && stopPrice < _lastTick.BestAskPrice)
                            state |= OrderValidationState.ActivationPrice;
                    }
                    else if (_lastTick.BestAsk != null)
                    {
                        if (stopPrice < _lastTick.BestAskPrice)
                            state |= OrderValidationState.InvalidPrice;
                    }
                    else
                        return OrderValidationState.OutOfQuotes;
                }
                //limit
                else if (order.Type == OrderType.Limit)
                {
                    if (_lastTick.BestAsk != null)
                    {
                        if (price > _lastTick.BestAskPrice)
                            state |= OrderValidationState.TakerFeePrice;
                    }
                }
            }

            if (order.Side == OrderSide.Sell)
            {
                //limit
                if (order.Type == OrderType.Limit)
                {
                    if (_lastTick.BestBid != null)
                    {
                        if (price < _lastTick.BestBidPrice)
                        {
                            state |= OrderValidationState.TakerFeePrice;
                        }
                    }
                }
                //stop
                else if (order.Type == OrderType.Stop || order.Type == OrderType.StopLimit)
                {
                    if (_lastTick.BestAsk != null)
                    {
                        if (stopPrice > _lastTick.BestAskPrice)
                            state |= OrderValidationState.InvalidPrice;
                        else if (_lastTick.BestBid != null && stopPrice > _lastTick.BestBidPrice)
                            state |= OrderValidationState.ActivationPrice;
                    }
                    else if (_lastTick.BestBid != null)
                    {
                        if (stopPrice > _lastTick.BestBidPrice)
                            state |= OrderValidationState.InvalidPrice;
                    }
                    else
                        return OrderValidationState.OutOfQuotes;
                }
            }


            // Same stop-loss and take-profit rules as the parameterless Validate, added after any
            // market flags.
            if (order.StopLoss.HasValue)
            {
                if (order.StopLoss.Value < 0m)
                    state |= OrderValidationState.InvalidStopLoss;
                else if (order.StopLoss.Value > 0m && order.Price.HasValue)
                {
                    // When Price is null, e.g. a stop request with no Price, the side check is
                    // skipped.
                    if (order.Side == OrderSide.Buy && order.StopLoss.Value > order.Price.Value)
                        state |= OrderValidationState.InvalidStopLoss;
                    if (order.Side == OrderSide.Sell && order.StopLoss.Value < order.Price.Value)
                        state |= OrderValidationState.InvalidStopLoss;
                }
            }

            if (order.TakeProfit.HasValue)
            {
                if (order.TakeProfit.Value < 0m)
                {
                    state |= OrderValidationState.InvalidTakeProfit;
                }
                else if (order.TakeProfit.Value > 0m && order.Price.HasValue)
                {
                    if (order.Side == OrderSide.Buy && order.TakeProfit.Value < order.Price.Value)
                    {
                        state |= OrderValidationState.InvalidTakeProfit;
                    }
                    if (order.Side == OrderSide.Sell && order.TakeProfit.Value > order.Price.Value)
                    {
                        state |= OrderValidationState.InvalidTakeProfit;
                    }
                }
            }

            return state;
        }
    }
}
