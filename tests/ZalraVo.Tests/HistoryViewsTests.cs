/*
 * Checks two history view models: which price a trade row shows as its fill rate, and the delta
 * and rebate that a cash account's summary report carries.
 */
using Xunit;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.TradeHistory.Models;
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

            // While a MarketIfTouched order is only activated, the fill rate is its order Price;
            // once filled, it is OrderFillPrice.
            Assert.Equal(1.25, new TradeTransactionViewModel(transaction, true, false).RateFilledValue);

            transaction.Type = TradeTransactionType.OrderFilled;
            Assert.Equal(1.3, new TradeTransactionViewModel(transaction, true, false).RateFilledValue);
        }

        [Fact]
        public void CashSummaryValueReport_CarriesTheCommissionDeltaAndTheRebate()
        {
            var summary = new SummaryTransactionViewModel { IsCashAccount = true, Currency = "USD" };
            summary.UpdateByModel(new SummaryDataModel { CurrencyFormat = "0.00", CurrencyPrecision = 2, Deposit = 100, CommissionDelta = -2, Rebate = 1.5m });

            var report = new SummaryTransactionValueReportViewModel(summary);

            // The expected 98 is the deposit of 100 plus the commission delta of -2. The rebate of
            // 1.5 passes through unchanged.
            Assert.Equal(98m, report.DeltaDecimal);
            Assert.Equal(1.5m, report.RebateDecimal);
        }
    }
}
