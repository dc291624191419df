using Xunit;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Tests
{
    public class OrderTests
    {
        [Fact]
        public void StrategyFlags_FollowTheReportedFields()
        {
            var secondOta = new Order { Type = OrderType.Limit, ContingentOrderFlag = true, OrderIdTriggeredBy = 41 };
            var obd = new Order { Type = OrderType.Stop, ContingentOrderFlag = true, TriggerType = ContingentOrderTriggerType.OnTime };
            var hidden = new Order { Type = OrderType.Limit, InitialType = OrderType.Limit, MaxVisibleVolume = 0 };

            Assert.True(secondOta.IsSecondOrderInOta && secondOta.IsOta && !secondOta.IsObd);
            Assert.True(obd.IsObd && !obd.IsOta);
            Assert.True(hidden.IsHidden && hidden.IsPending && hidden.GetLimitType() == LimitType.Hidden);
        }

        [Fact]
        public void Equals_SeesReportedChangesButNotTheClientsOtaFlag()
        {
            var stored = new Order { OrderId = 7, Type = OrderType.Limit, Price = 1.2m, IsFirstOrderInOta = true };

            var sameReport = new Order(stored) { IsFirstOrderInOta = false };
            var movedReport = new Order(stored) { Price = 1.25m };

            Assert.True(stored.Equals(sameReport));
            Assert.False(stored.Equals(movedReport));
        }
    }
}
