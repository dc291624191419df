/*
 * Checks the new-order validation. NotifyOrderValidation judges a limit or stop price against a
 * bid/ask tick and raises its state through an event, and Order.Validate checks stop loss and take
 * profit against the order price. The file also covers the request helpers that build a position's
 * closing limit and stop pair, the ladder editor's volume settings and order count, and a VWAP
 * over one price level. Tick builds the quotes and Check drives one validator update at a time.
 * The tests reuse one validator and change the order between checks, so each check sees the
 * order's current fields.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using Xunit;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.DataModel.Components.Validation;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder.ViewModels;

namespace ZalraVo.Tests
{
    public class OrderEntryTests
    {
        private static FeedTick Tick(decimal? bid, decimal? ask)
        {
            // A side passed as null is left out of the tick, which is how the tests build a
            // one-sided or empty book.
            var levels = new System.Collections.Generic.List<FeedLevel2>();
            if (bid.HasValue)
                levels.Add(new FeedLevel2 { Type = PriceType.Bid, Price = bid.Value, Volume = 1, IsValuePresent = true });
            if (ask.HasValue)
                levels.Add(new FeedLevel2 { Type = PriceType.Ask, Price = ask.Value, Volume = 1, IsValuePresent = true });
            return new FeedTick("EURUSD", DateTime.UtcNow, levels);
        }

        /// <summary>
        /// Feeds one quote as the new-order view does (the event forced) and waits for the state
        /// the validator raises on its pool thread.
        /// </summary>
        private static OrderValidationState Check(NotifyOrderValidation validator, FeedTick tick, bool ioc = false)
        {
            var states = new BlockingCollection<OrderValidationState>();
            // The handler is attached before the update so that an event raised quickly on the
            // pool thread still lands in the queue.
            EventHandler<OrderValidationChangedEventArgs> handler = (s, e) => states.Add(e.State);
            validator.ValidationChangedEvent += handler;
            if (ioc)
                validator.UpdateQuotesIoc(tick, true);
            else
                validator.UpdateQuotes(tick, true);
            // Five seconds to receive the state; no event at all fails the test.
            Assert.True(states.TryTake(out var state, 5000));
            // Detached so that the next Check on the same validator does not also add to this
            // queue.
            validator.ValidationChangedEvent -= handler;
            return state;
        }

        [Fact]
        public void LimitValidator_FlagsAPriceThatWouldTakeTheBookUnlessTheOrderIsIoc()
        {
            var limit = new Order { Type = OrderType.Limit, InitialType = OrderType.Limit, Side = OrderSide.Buy, Price = 102m };
            var validator = new NotifyOrderValidation(limit);
            var tick = Tick(100m, 101m);

            // With bid 100 and ask 101, a buy limit at 102 lies above the ask and would fill at
            // once, paying the taker fee.
            Assert.Equal(PendingPriceState.FillWithTakerFee, Check(validator, tick).GetPendingPriceState());
            // With immediate-or-cancel, an instant fill is what the order asks for, so the same
            // price passes.
            Assert.Equal(OrderValidationState.OK, Check(validator, tick, ioc: true));

            limit.Side = OrderSide.Sell;
            // A sell limit at 102 rests above the bid and is valid.
            Assert.Equal(PendingPriceState.Valid, Check(validator, tick).GetPendingPriceState());
            limit.Price = 99m;
            // At 99 the sell limit lies under the bid of 100 and would fill at once.
            Assert.Equal(PendingPriceState.FillWithTakerFee, Check(validator, tick).GetPendingPriceState());
            limit.Price = 0m;
            // A price of zero is refused outright.
            Assert.Equal(PendingPriceState.Invalid, Check(validator, tick).GetPendingPriceState());
        }

        [Fact]
        public void StopValidator_RefusesTheWrongSideMarksAnInstantTriggerAndNeedsAQuote()
        {
            var stop = new Order { Type = OrderType.Stop, InitialType = OrderType.Stop, Side = OrderSide.Buy, StopPrice = 99m };
            var validator = new NotifyOrderValidation(stop);
            var tick = Tick(100m, 101m);

            // With bid 100 and ask 101, a buy stop at 99 lies under the bid and is refused.
            Assert.Equal(PendingPriceState.Invalid, Check(validator, tick).GetPendingPriceState());
            stop.StopPrice = 100.5m;
            // 100.5 sits between the bid and the ask, so it is accepted but marked as triggering
            // at once.
            Assert.Equal(PendingPriceState.Activation, Check(validator, tick).GetPendingPriceState());
            stop.StopPrice = 101m;
            // A buy stop exactly at the ask passes.
            Assert.Equal(OrderValidationState.OK, Check(validator, tick));
            // A quote with only an ask of 102 gives InvalidPrice for the stop at 101, not
            // OutOfQuotes.
            Assert.Equal(OrderValidationState.InvalidPrice, Check(validator, Tick(null, 102m)));

            // For a sell stop the sides mirror: 100.5 between the quotes triggers at once, 101.5
            // above the ask is refused, and 100, the bid, passes.
            stop.Side = OrderSide.Sell;
            Assert.Equal(PendingPriceState.Activation, Check(validator, tick).GetPendingPriceState());
            stop.StopPrice = 101.5m;
            Assert.Equal(PendingPriceState.Invalid, Check(validator, tick).GetPendingPriceState());
            stop.StopPrice = 100m;
            Assert.Equal(OrderValidationState.OK, Check(validator, tick));
            // A tick with no levels and no tick at all both give OutOfQuotes.
            Assert.Equal(OrderValidationState.OutOfQuotes, Check(validator, Tick(null, null)));
            Assert.Equal(OrderValidationState.OutOfQuotes, Check(validator, null));
        }

        [Fact]
        public void StopLossAndTakeProfit_MustSitOnTheirSideOfThePriceAndStopTheQuoteChecks()
        {
            var buy = new Order { Type = OrderType.Limit, Side = OrderSide.Buy, Price = 100m, StopLoss = 101m, TakeProfit = 99m };
            // For a buy at 100, the stop loss must lie below the price and the take profit above
            // it; both wrong sides are reported together as one flag set.
            Assert.Equal(OrderValidationState.InvalidStopLoss | OrderValidationState.InvalidTakeProfit, buy.Validate());
            buy.StopLoss = 0m;
            // A stop loss of 0 is not flagged, while a negative take profit still is.
            buy.TakeProfit = -1m;
            Assert.Equal(OrderValidationState.InvalidTakeProfit, buy.Validate());

            var sell = new Order { Type = OrderType.Limit, Side = OrderSide.Sell, Price = 100m, StopLoss = 99m, TakeProfit = 98m };
            // Mirrored for a sell at 100: a stop loss of 99 under the price is wrong, and a take
            // profit of 98 under it is right.
            Assert.Equal(OrderValidationState.InvalidStopLoss, sell.Validate());

            // A buy limit over the ask with a wrong stop loss reports the stop loss alone.
            buy.Price = 102m;
            buy.StopLoss = 103m;
            buy.TakeProfit = null;
            // Only InvalidStopLoss comes back, with no state from comparing the price 102 against
            // the ask 101.
            Assert.Equal(OrderValidationState.InvalidStopLoss, buy.Validate(null, Tick(100m, 101m)));

            // The second order of an OTA and an OBD order are checked by the server, not here.
            var secondOta = new Order { Type = OrderType.Limit, Side = OrderSide.Buy, ContingentOrderFlag = true, OrderIdTriggeredBy = 7 };
            var obd = new Order { Type = OrderType.Stop, Side = OrderSide.Buy, ContingentOrderFlag = true, TriggerType = ContingentOrderTriggerType.OnTime };
            // Both orders pass even with no symbol and no tick to check against.
            Assert.Equal(OrderValidationState.OK, secondOta.Validate(null, null));
            Assert.Equal(OrderValidationState.OK, obd.Validate(null, null));

            // A stop order has no Price to put its stop loss and take profit against.
            var stop = new Order { Type = OrderType.Stop, Side = OrderSide.Buy, StopPrice = 101.5m, StopLoss = 99m, TakeProfit = 105m };
            // The stop loss 99 and take profit 105 are left unchecked, and the stop price 101.5
            // above the ask passes.
            Assert.Equal(OrderValidationState.OK, stop.Validate(null, Tick(100m, 101m)));
        }

        [Fact]
        public void PositionWithLevels_GivesTheClosingPairOnTheOtherSide()
        {
            var symbol = new Symbol { UniqueName = "EURUSD" };
            var buy = new NewOrderRequest { Symbol = symbol, Side = OrderSide.Buy, Type = OrderType.Market, Volume = 2m, TakeProfit = 110m, StopLoss = 95m, CliendOrderId = "position" };

            // A buy's take profit of 110 becomes a sell limit at 110 and its stop loss of 95 a
            // sell stop at 95, each for the position's volume of 2.
            var limit = buy.CreateLimitOrderRequestByTakeProfit();
            var stop = buy.CreateStopOrderRequestByStopLoss();

            Assert.Equal((OrderType.Limit, OrderSide.Sell, (decimal?)110m, (decimal?)null, 2m), (limit.Type, limit.Side, limit.Price, limit.StopPrice, limit.Volume));
            Assert.Equal((OrderType.Stop, OrderSide.Sell, (decimal?)null, (decimal?)95m, 2m), (stop.Type, stop.Side, stop.Price, stop.StopPrice, stop.Volume));
            Assert.Same(symbol, stop.Symbol);
            // All three client ids differ, so the new requests get ids of their own instead of
            // copying "position".
            Assert.Equal(3, new[] { buy.CliendOrderId, limit.CliendOrderId, stop.CliendOrderId }.Distinct().Count());

            var sell = new NewOrderRequest { Symbol = symbol, Side = OrderSide.Sell, Volume = 1m, TakeProfit = 0m, StopLoss = 105m };
            // A take profit of 0 counts as none and yields no limit request.
            Assert.Null(sell.CreateLimitOrderRequestByTakeProfit());
            // Opposite to the sell, the stop-loss order buys.
            Assert.Equal(OrderSide.Buy, sell.CreateStopOrderRequestByStopLoss().Side);
        }

        [Fact]
        public void LadderEditor_ScalesVolumesByTheChosenTypeAndChecksItsRanges()
        {
            var vm = new LadderOrderEditorViewModel();
            IDataErrorInfo errors = vm;

            // With the default volume type, the scaled size is disabled, empty, free of errors and
            // counted as in range.
            Assert.False(vm.IsVolumeScaledSizeEnabled);
            Assert.Null(vm.VolumeScaledSize);
            Assert.Null(errors[nameof(vm.VolumeScaledSize)]);
            Assert.True(vm.IsVolumeScaledSizeInMinMaxRange);

            vm.LadderVolumeType = LadderVolumeType.GeometricProgression;
            Assert.Equal((true, (decimal?)1m, 0.01m), (vm.IsVolumeScaledSizeEnabled, vm.VolumeScaledSize, vm.VolumeScaledIncrement));
            // 0.99, under the starting value of 1, is flagged both through IDataErrorInfo and by
            // the range flag.
            vm.VolumeScaledSize = 0.99m;
            Assert.NotNull(errors[nameof(vm.VolumeScaledSize)]);
            Assert.False(vm.IsVolumeScaledSizeInMinMaxRange);

            // Another type drops the size entered for the last one.
            vm.LadderVolumeType = LadderVolumeType.InvertedArithmeticProgression;
            // The inverted arithmetic type takes whole numbers (mask F0) and resets the size to 0.
            Assert.Equal(("F0", (decimal?)0m), (vm.VolumeScaledMask, vm.VolumeScaledSize));
            vm.LadderVolumeType = LadderVolumeType.Equal;
            Assert.Null(vm.VolumeScaledSize);

            // 21 is refused and 20 accepted, so 20 is the top of the range; 1 is refused at the
            // bottom.
            vm.NumberOfOrders = 21;
            Assert.NotNull(errors[nameof(vm.NumberOfOrders)]);
            Assert.False(vm.IsNumberOfOrdersInMinMaxRange);
            vm.NumberOfOrders = 20;
            Assert.Null(errors[nameof(vm.NumberOfOrders)]);
            Assert.True(vm.IsNumberOfOrdersInMinMaxRange);
            vm.NumberOfOrders = 1;
            Assert.NotNull(errors[nameof(vm.NumberOfOrders)]);
        }

        [Fact]
        public void Vwap_OfABookOnATickStaysOnThatTick()
        {
            var asks = new System.Collections.Generic.List<FeedLevel2> { new FeedLevel2 { Price = 1.1m, Volume = 1 } };
            var bids = new System.Collections.Generic.List<FeedLevel2> { new FeedLevel2 { Price = 1.15m, Volume = 1 } };

            // A single ask level at 1.1 and a single bid level at 1.15 must each come back exactly
            // as their price.
            Assert.Equal(1.1, ZalraVo.Terminal.Common.PriceToStr.CalculateVWAPByArr(1, 2, asks, true, 0, out _));
            Assert.Equal(1.15, ZalraVo.Terminal.Common.PriceToStr.CalculateVWAPByArr(1, 2, bids, false, 0, out _));
        }
    }
}
