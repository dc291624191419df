using System;
using Xunit;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.DataModel.Components;

namespace ZalraVo.Tests
{
    public class AlertsTests
    {
        /// <summary>
        /// The alert manager's tick handler stamps the time from Config.Instance, which can't load
        /// here, so the test takes the alert's own check that the handler runs on each tick.
        /// </summary>
        [Fact]
        public void QuoteAlert_FiresOnTheTickPastItsPrice()
        {
            var alert = new Alert { UniqueSymbolName = "EURUSD", DisplaySymbolName = "EUR/USD", PriceFormat = "0.00000", Condition = AlertConditions.AskHigherThan, ConditionPrice = 1.1m };
            FeedTick Tick(decimal ask) => new FeedTick("EURUSD", DateTime.UtcNow, new[] { new FeedLevel2 { Type = PriceType.Ask, Price = ask, Volume = 1, IsValuePresent = true } });

            Assert.False(alert.IsPriceConditionAchieved(Tick(1.09990m), null, out _, out _));
            Assert.True(alert.IsPriceConditionAchieved(Tick(1.10012m), null, out var price, out _));
            Assert.Equal(1.10012m, price);
        }
    }
}
