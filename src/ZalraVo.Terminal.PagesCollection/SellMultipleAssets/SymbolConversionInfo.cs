using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets
{
    /// <summary>
    /// A conversion through one symbol on one side: a Sell gives away the margin currency for the
    /// profit currency, a Buy gives away the profit currency for the margin currency.
    /// </summary>
    public class SymbolConversionInfo : ConversionInfo
    {
        public SymbolConversionInfo(Symbol symbol, OrderSide orderSide)
        {
            Symbol = symbol;
            OrderSide = orderSide;
        }

        public Symbol Symbol { get; }

        public OrderSide OrderSide { get; }

        public override string SourceAssetName => OrderSide == OrderSide.Sell ? Symbol.MarginCurrency : Symbol.ProfitCurrency;

        public override string TargetAssetName => OrderSide == OrderSide.Sell ? Symbol.ProfitCurrency : Symbol.MarginCurrency;

        public override int SourceAssetPrecision => OrderSide == OrderSide.Sell ? Symbol.MarginCurrencyPrecision : Symbol.ProfitCurrencyPrecision;

        public override int TargetAssetPrecision => OrderSide == OrderSide.Sell ? Symbol.ProfitCurrencyPrecision : Symbol.MarginCurrencyPrecision;
    }
}
