/*
 * Converts order requests into Order objects. ToOrder works from a new-order request;
 * ToInitialOrder uses the Initial* values of a modify request, giving the order as it stood before
 * the change. Both return null for a null request.
 */
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.Common.Extensions
{
    public static class RequestExtensions
    {
        public static Order ToOrder(this NewOrderRequest nor)
        {
            if (nor == null) return null;

            // A Stop order's Price is taken from StopPrice, so for stops both fields hold the
            // trigger level; every other type copies Price. MaxVisibleVolume stays null when the
            // request has none.
            var order = new Order
            {
                ClientOrderId = nor.CliendOrderId,
                Symbol = nor.Symbol,
                Type = nor.Type,
                InitialType = nor.InitialType,
                Side = nor.Side,
                Price = nor.Type == OrderType.Stop ? nor.StopPrice : nor.Price,
                StopPrice = nor.StopPrice,
                Amount = nor.Volume,
                StopLoss = nor.StopLoss,
                TakeProfit = nor.TakeProfit,
                Slippage = nor.Slippage,
                ImmediateOrCancel = nor.ImmediateOrCancel,
                MaxVisibleVolume = nor.MaxVisibleVolume == null ? (double?)null : (double)nor.MaxVisibleVolume,
                Expired = nor.Expiration
            };

            return order;
        }

        public static Order ToInitialOrder(this ModifyOrderRequest mor)
        {
            if (mor == null) return null;

            // OrderId falls back to 0 when the request has none, and InitialVolume fills both
            // Amount and InitialAmount.
            var order = new Order
            {
                OrderId = mor.OrderId ?? 0,
                Symbol = mor.Symbol,
                Side = mor.Side,
                Type = mor.Type,
                InitialType = mor.InitialType,
                Amount = mor.InitialVolume,
                InitialAmount = mor.InitialVolume,
                Price = mor.InitialPrice,
                StopPrice = mor.InitialStopPrice,
                Expired = mor.InitialExpiration,
                TakeProfit = mor.InitialTP,
                StopLoss = mor.InitialSL,
                MaxVisibleVolume = mor.InitialMaxVisibleVolume,
                Comment = mor.InitialComment,
                Slippage = mor.InitialSlippage,
                OneCancelsTheOtherFlag = mor.InitialOneCancelsTheOtherFlag,
                RelatedOrderId = mor.InitialRelatedOrderId
            };

            return order;
        }
    }
}
