/*
 * Checks that Order equality notices a changed price but ignores the client's IsFirstOrderInOta
 * flag.
 */
using Xunit;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Tests
{
    public class OrderTests
    {
        [Fact]
        public void Equals_SeesReportedChangesButNotTheClientsOtaFlag()
        {
            var stored = new Order { OrderId = 7, Type = OrderType.Limit, Price = 1.2m, IsFirstOrderInOta = true };

            // Copies made with the copy constructor, each differing from the stored order in one
            // field.
            var sameReport = new Order(stored) { IsFirstOrderInOta = false };
            var movedReport = new Order(stored) { Price = 1.25m };

            Assert.True(stored.Equals(sameReport));
            Assert.False(stored.Equals(movedReport));
        }
    }
}
