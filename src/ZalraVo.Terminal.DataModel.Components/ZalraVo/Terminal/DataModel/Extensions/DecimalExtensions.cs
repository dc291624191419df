using System;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Terminal.DataModel.Extensions
{
    public static class DecimalExtensions
    {
        /// <summary>
        /// Cuts the digits after the given count, toward zero, without rounding.
        /// </summary>
        public static decimal TruncateDecimal(this decimal value, int digits)
        {
            var factor = 1m;
            for (var i = 0; i < digits; i++)
                factor *= 10m;
            return Math.Truncate(value * factor) / factor;
        }

        /// <summary>
        /// Moves the price against the trader by a percentage slippage, given as a fraction: up for
        /// a buy, down for a sell but not below one pip, as the money slippage does.
        /// </summary>
        public static decimal AdjustPriceForSlippage(this decimal price, decimal slippage, OrderSide side, Symbol symbol)
        {
            var slippageDiff = price * slippage;
            return side == OrderSide.Buy ? price + slippageDiff : Math.Max(price - slippageDiff, symbol.GetPip());
        }
    }
}
