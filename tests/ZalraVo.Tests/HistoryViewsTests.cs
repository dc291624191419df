using Xunit;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.TradeHistory.ViewModels;
using ZalraVo.Terminal.TriggerHistory.ViewModels;

namespace ZalraVo.Tests
{
    public class HistoryViewsTests
    {
        [Fact]
        public void TradeRow_TriggeredMarketIfTouchedOrderShowsItsOrderPriceAsFillRate()
        {
            var transaction = new TradeTransaction
            {
                Type = TradeTransactionType.OrderActivated,
                OrderType = OrderType.MarketIfTouched,
                Price = 1.25,
                OrderFillPrice = 1.3
            };

            Assert.Equal(1.25, new TradeTransactionViewModel(transaction, true, false).RateFilledValue);

            transaction.Type = TradeTransactionType.OrderFilled;
            Assert.Equal(1.3, new TradeTransactionViewModel(transaction, true, false).RateFilledValue);
        }

        [Fact]
        public void TriggerRow_StopLimitShowsTheStopPriceAsPriceAndItsLimitApart()
        {
            var row = new ContingentOrderTriggerViewModel(new ContingentOrderTriggerReport
            {
                SymbolName = "EURUSD",
                Type = OrderType.StopLimit,
                Price = 1.25m,
                StopPrice = 1.5m,
                Amount = 1000m
            });

            Assert.Equal(1.5m, row.PriceDecimalValue);
            Assert.Equal(1.25m, row.LimitPriceDecimalValue);
            Assert.Equal(1000m, row.AmountDecimalValue);
        }
    }
}
