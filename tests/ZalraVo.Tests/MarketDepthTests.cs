/*
 * Checks that depth levels merge into coarser price steps, with asks rounded up, bids rounded down
 * and merged volumes summed, and that a VWAP over a single price gives that price back.
 */
using System.Collections.Generic;
using Xunit;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Tests
{
    public class MarketDepthTests
    {
        [Fact]
        public void AggregatedLevels_RoundAsksUpAndBidsDown()
        {
            var asks = new List<FeedLevel2>
            {
                new FeedLevel2 { Price = 1.10001m, Volume = 1 },
                new FeedLevel2 { Price = 1.10049m, Volume = 2 },
                new FeedLevel2 { Price = 1.10120m, Volume = 4 },
            };
            var bids = new List<FeedLevel2> { new FeedLevel2 { Price = 1.09999m, Volume = 5 } };

            // Asks 1.10001 and 1.10049 both round up to 1.101 and merge into volume 1 + 2 = 3,
            // while 1.10120 rounds up to 1.102 with volume 4; the bid 1.09999 rounds down to
            // 1.099.
            var aggregatedAsks = FeedTickExtensions.GetAggregatedAsks(asks, 2, 5);
            var aggregatedBids = FeedTickExtensions.GetAggregatedBids(bids, 2, 5);

            Assert.Equal(new[] { 1.101m, 1.102m }, new[] { aggregatedAsks[0].Price, aggregatedAsks[1].Price });
            Assert.Equal(new[] { 3.0, 4.0 }, new[] { aggregatedAsks[0].Volume, aggregatedAsks[1].Volume });
            Assert.Equal(1.099m, aggregatedBids[0].Price);
        }

        [Fact]
        public void FullVwap_OfABookOnATickStaysOnThatTick()
        {
            // The receiver is the price-times-volume sum for volume 2 at one price, so the exact
            // quotient is that price; either side must return it unchanged.
            Assert.Equal(1.1, (1.1 * 2).GetVwap(2, 2, isAsk: true));
            Assert.Equal(1.15, (1.15 * 2).GetVwap(2, 2, isAsk: false));
        }
    }
}
