using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets
{
    /// <summary>
    /// One source asset to convert through one symbol: the volume sold, the amount it should earn
    /// at the best market price, and the market orders it is split into.
    /// </summary>
    public class SellAssetRequest
    {
        public SellAssetRequest(Symbol symbol, OrderSide side, decimal volume, decimal? bestMarketPrice, decimal amountToEarn, SellAssetRestriction restriction, IReadOnlyList<NewOrderRequest> marketOrders)
        {
            Symbol = symbol;
            Side = side;
            Volume = volume;
            BestMarketPrice = bestMarketPrice;
            AmountToEarn = amountToEarn;
            Restriction = restriction;
            MarketOrders = marketOrders;
        }

        public Symbol Symbol { get; }

        public OrderSide Side { get; }

        public decimal Volume { get; }

        public decimal? BestMarketPrice { get; }

        public decimal AmountToEarn { get; }

        public SellAssetRestriction Restriction { get; }

        public IReadOnlyList<NewOrderRequest> MarketOrders { get; }
    }
}
