/*
 * Checks three view models: an alert row's visibility by profile, the quote amount an asset
 * history row shows for a buy, and how the corporate actions list replaces its items by kind.
 */
using System;
using System.Linq;
using Xunit;
using ZalraVo.Terminal.AlertsGrid.ViewModels;
using ZalraVo.Terminal.AssetHistory.ViewModels;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.News.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Tests
{
    public class ViewsTests
    {
        [Fact]
        public void AlertRow_IsShownOnlyInItsProfile_OrEverywhereWithoutOne()
        {
            var ofProfile = new AlertViewModel(new Alert { ProfileName = "Scalping" });
            // An alert with no profile name is visible in any profile.
            var ofNone = new AlertViewModel(new Alert());

            ofProfile.CurrentProfileName = "Default";
            ofNone.CurrentProfileName = "Default";
            Assert.False(ofProfile.IsVisibleInCurrentProfile);
            Assert.True(ofNone.IsVisibleInCurrentProfile);

            ofProfile.CurrentProfileName = "Scalping";
            Assert.True(ofProfile.IsVisibleInCurrentProfile);
        }

        [Fact]
        public void AssetHistoryRow_BuyWithoutAssetMovement_SpendsTheQuoteAmountRoundedUp()
        {
            var symbol = new Symbol { MarginCurrency = "EUR", ProfitCurrency = "USD" };
            var buy = new TradeTransaction
            {
                Type = TradeTransactionType.OrderFilled,
                OrderSide = OrderSide.Buy,
                OrderType = OrderType.Market,
                OrderLastFillAmount = 1.5,
                OrderFillPrice = 1.23456,
                Symbol = symbol
            };

            // 1.5 filled at 1.23456 costs 1.85184, which rounds up at two places to 1.86 and shows
            // as spent, hence -1.86.
            var row = new AssetHistoryTransactionViewModel(buy, "USD", 2, true);

            Assert.Equal(-1.86m, row.Asset2DecimalValue);
        }

        [Fact]
        public void CorporateActions_ReplaceOnlyTheGroupOfTheGivenKind()
        {
            var day = new DateTime(2024, 3, 5);
            var actions = new CorpActionsViewModel(null, new ToolboxDevExpressGridConfig());

            // Each call replaces only the items of its own kind, so the later RecentDividend call
            // swaps dividend 2 for dividend 3.
            actions.UpdateItems(CorpActionTypes.UpcomingDividend, new object[] { new Dividend { Id = 1, Time = day.AddDays(7) } });
            var earning = new RecentEarning { FiscalPeriod = "Q4 2023", EpsReportDate = day.AddDays(-2) };
            actions.UpdateItems(CorpActionTypes.RecentEarning, new object[] { earning });
            actions.UpdateItems(CorpActionTypes.RecentDividend, new object[] { new Dividend { Id = 2, Time = day } });
            var latest = new Dividend { Id = 3, Time = day.AddDays(1) };
            // The null and the string are not actions and are dropped, so the list ends with one
            // item of each of the three kinds.
            actions.UpdateItems(CorpActionTypes.RecentDividend, new object[] { latest, null, "no action" });

            Assert.Equal(3, actions.Items.Count);
            Assert.Same(latest, Assert.Single(actions.Items, a => a.Model.Type == CorpActionTypes.RecentDividend).Model.LinkToAction);
            // An upcoming dividend is listed on its Time.
            Assert.Equal(day.AddDays(7), Assert.Single(actions.Items, a => a.Model.Type == CorpActionTypes.UpcomingDividend).Date);
            // A recent earning is listed on its report date.
            var listed = Assert.Single(actions.Items, a => a.Model.Type == CorpActionTypes.RecentEarning);
            Assert.Equal(day.AddDays(-2), listed.Date);
            // The row links back to the very object passed in.
            Assert.Same(earning, listed.Model.LinkToAction);
        }
    }
}
