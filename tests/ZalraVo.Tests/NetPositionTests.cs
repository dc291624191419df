/*
 * Checks that a net position becomes an order for the difference between its buy and sell volumes,
 * placed on the larger side.
 */
using Xunit;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Tests
{
    public class NetPositionTests
    {
        [Fact]
        public void ToOrder_NetsBuyAndSellVolumes()
        {
            var shortPosition = new NetPosition { PosID = "12", BuyVolume = 1000, SellVolume = 3000, SettlementPrice = 1.1 };
            var flat = new NetPosition { BuyVolume = 2000, SellVolume = 2000 };

            // Sell 3000 minus buy 1000 gives a sell of 2000; defineOrderId makes the order id the
            // position's PosID "12" read as a number.
            var order = shortPosition.ToOrder(defineOrderId: true);

            Assert.Equal(2000m, order.Amount);
            Assert.Equal(OrderSide.Sell, order.Side);
            Assert.Equal(12, order.OrderId);
            Assert.True(flat.IsEmpty);
            // Equal buy and sell volumes leave the order with no side.
            Assert.Equal(OrderSide.None, flat.ToOrder().Side);
        }
    }
}
