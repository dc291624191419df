using System;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Views
{
    /// <summary>
    /// Turns the S/L and T/P editor values into prices. A value of 0 means the level is not set.
    /// Prices are given as they are; points count price steps from the open price; profit is
    /// an amount in the deposit currency, turned into a distance through the conversion rate.
    /// </summary>
    internal static class StopLossTakeProfit
    {
        public static decimal? GetTakeProfitPrice(StopLevelType stopLevelType, decimal value, IProfitConversionRateSubscription rates,
            Symbol symbol, bool isBuy, decimal volume, decimal openPrice)
        {
            return GetPrice(stopLevelType, value, rates, symbol, isBuy, volume, openPrice, true);
        }

        public static decimal? GetStopLossPrice(StopLevelType stopLevelType, decimal value, IProfitConversionRateSubscription rates,
            Symbol symbol, bool isBuy, decimal volume, decimal openPrice)
        {
            return GetPrice(stopLevelType, value, rates, symbol, isBuy, volume, openPrice, false);
        }

        private static decimal? GetPrice(StopLevelType stopLevelType, decimal value, IProfitConversionRateSubscription rates,
            Symbol symbol, bool isBuy, decimal volume, decimal openPrice, bool isTp)
        {
            if (value <= 0 || symbol == null)
                return null;

            decimal distance;
            switch (stopLevelType)
            {
                case StopLevelType.InPrice:
                    return value;
                case StopLevelType.InProfit:
                    {
                        if (rates == null || volume <= 0)
                            return null;
                        // A profit uses the rate for positive amounts and a loss the rate for
                        // negative ones.
                        rates.GetRates(out var positiveAmountRate, out var negativeAmountRate);
                        var rate = isTp ? positiveAmountRate : negativeAmountRate;
                        if (rate == null || rate.Value == 0)
                            return null;
                        distance = value / (volume * (decimal)Math.Abs(rate.Value));
                        break;
                    }
                default:
                    distance = value * symbol.GetPip();
                    break;
            }

            // A buy takes profit above the open price and stops below it; a sell the other way.
            var price = isBuy == isTp ? openPrice + distance : openPrice - distance;
            price = Math.Round(price, symbol.Precision);
            return price > 0 ? price : (decimal?)null;
        }
    }
}
