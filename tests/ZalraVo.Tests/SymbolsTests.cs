/*
 * Checks that a quotes grid row merges one-sided ticks and computes its change against the bar
 * close, and that the dividends tab keeps only the shown symbol's entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xunit;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.SymbolProperties;
using ZalraVo.Terminal.SymbolsGrid;
using ZalraVo.Terminal.SymbolsGrid.ViewModels;

namespace ZalraVo.Tests
{
    public class SymbolsTests
    {
        /// <summary>
        /// Builds a one-level tick for a single side, so each update carries only a bid or only an
        /// ask.
        /// </summary>
        private static FeedTick Tick(PriceType side, decimal price) =>
            new FeedTick("EURUSD", DateTime.Now, new[] { new FeedLevel2 { Type = side, Price = price, Volume = 1, IsValuePresent = true } });

        [Fact]
        public void QuotesRow_OneSidedTickKeepsTheOtherSide_AndChangeFollowsTheClose()
        {
            var row = new SymbolsItemViewModel(new Symbol { UniqueName = "EURUSD" });

            row.UpdateTick(Tick(PriceType.Bid, 102m), "HH:mm:ss", "yyyy-MM-dd HH:mm:ss");
            row.UpdateTick(Tick(PriceType.Ask, 103m), "HH:mm:ss", "yyyy-MM-dd HH:mm:ss");
            Assert.Equal(102, row.BestBid);
            // No close is known yet, so the change is NaN rather than zero.
            Assert.True(double.IsNaN(row.ChangeBid));

            row.UpdateCloseBidValue(new EasyBar(0, 100));
            // A bid of 102 against a close of 100 gives 2.0, and the spread is 103 - 102 = 1.0.
            Assert.Equal(2.0, row.ChangeBid, 6);
            Assert.Equal(1.0, row.Spread, 6);

            row.ClearBarCloseValues();
            Assert.True(double.IsNaN(row.ChangeBid));
        }

        [Fact]
        public void DividendsTab_KeepsOnlyTheShownSymbolsDividends()
        {
            var dividends = new DividendsViewModel();
            // The null entry and the MSFT dividend are both dropped, leaving one item.
            var list = new List<Dividend>
            {
                new Dividend { Id = 1, Symbol = new Symbol { UniqueName = "AAPL" } },
                new Dividend { Id = 2, Symbol = new Symbol { UniqueName = "MSFT" } },
                null,
            };

            dividends.Update(list, "AAPL");

            Assert.Equal(1, Assert.Single(dividends.Items).Model.Id);
        }
    }
}
