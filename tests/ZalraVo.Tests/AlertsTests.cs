using System;
using System.Reflection;
using Xunit;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.DataModel.Components;

namespace ZalraVo.Tests
{
    public class AlertsTests
    {
        /// <summary>
        /// The alert manager's tick handler stamps the time from Config.Instance, which can't load
        /// here, so the test takes its two steps: the alert's own check, then the trigger texts.
        /// </summary>
        [Fact]
        public void QuoteAlert_FiresOnTheTickPastItsPrice_WithTheTextsOfItsCondition()
        {
            var alert = new Alert { UniqueSymbolName = "EURUSD", DisplaySymbolName = "EUR/USD", PriceFormat = "0.00000", Condition = AlertConditions.AskHigherThan, ConditionPrice = 1.1m };
            var tick = new FeedTick("EURUSD", DateTime.UtcNow, new[] { new FeedLevel2 { Type = PriceType.Ask, Price = 1.10012m, Volume = 1, IsValuePresent = true } });

            Assert.True(alert.IsPriceConditionAchieved(tick, null, out var price, out var isValueUp));
            var info = (TriggeredAlertInfo)typeof(AlertManager).GetMethod("GetQuoteAlertInfo", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { alert, price, isValueUp, null, new DateTime(2024, 3, 5, 10, 0, 0) });

            Assert.Equal("fmtStrPriceMovement EUR/USD", info.Name);
            Assert.Equal("fmtStrAskWentAbove EUR/USD 1.10000", info.Description);
            Assert.Equal("fmtStrAskAchievedValueNotification EUR/USD", info.Notification);
            Assert.Equal(PushNotificationEventType.Quotes, info.EventInfo.EventType);
        }
    }
}
