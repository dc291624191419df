/*
 * Updates an account summary row from a new account state and checks the texts it shows, each
 * formatted to the state's deposit precision of two places.
 */
using Xunit;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.OrdersGrid.ViewModels;

namespace ZalraVo.Tests
{
    public class OrdersGridTests
    {
        [Fact]
        public void AccountSummaryRow_ShowsTheUpdatedStateInDepositPrecision()
        {
            var summary = new SummaryOrderViewModel(new AccountState());

            summary.UpdateFromModel(new AccountState { Profit = 12.3, Commission = -1.5, Rebate = 0.25, Swap = -0.1, DepoCurrencyPrecision = 2 }, false);

            Assert.False(summary.IsFinancialInfoOk);
            Assert.Equal("12.30", summary.ProfitAsString);
            // 10.95 is 12.30 - 1.50 + 0.25 - 0.10.
            Assert.Equal("10.95", summary.NetPLAsString);
            Assert.Contains(": -1.50   ", summary.GrossCommissionSwapNetSummaryAsString);
        }
    }
}
