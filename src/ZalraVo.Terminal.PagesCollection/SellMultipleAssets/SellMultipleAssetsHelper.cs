using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets
{
    /// <summary>
    /// Volume and price rules shared by the estimate and the submit step of the sell dialog.
    /// </summary>
    public static class SellMultipleAssetsHelper
    {
        /// <summary>
        /// E.g. 1.5 with precision 4 and "BTC" gives "1.5000 BTC".
        /// </summary>
        public static string AssetVolumeWithCurrency(decimal volume, int precision, string assetName)
        {
            return $"{volume.ToString("F" + Math.Max(precision, 0), CultureInfo.InvariantCulture)} {assetName}";
        }

        /// <summary>
        /// The part of the available amount to sell, rounded down to the asset precision so that
        /// it never exceeds the balance. A null percentage means the whole balance.
        /// </summary>
        public static decimal RoundVolume(decimal availableAmount, decimal? sellPercentage, int precision)
        {
            var amount = sellPercentage.HasValue ? availableAmount * sellPercentage.Value : availableAmount;
            return Math.Round(amount, Math.Max(precision, 0), MidpointRounding.ToZero);
        }

        /// <summary>
        /// A Sell is filled at the best bid, a Buy at the best ask; null when the tick has none.
        /// </summary>
        public static decimal? GetBestPriceForVolumeConversion(FeedTick tick, OrderSide side)
        {
            if (tick == null)
                return null;

            return side == OrderSide.Buy ? tick.BestAskPrice : tick.BestBidPrice;
        }

        /// <summary>
        /// Fits a volume of the symbol's margin currency to the symbol's trade rules: capped by the
        /// available amount, rounded down to the trade step and split into orders of at most the
        /// maximum trade volume. A remainder below the minimum trade volume is left unsold. Below
        /// the minimum as a whole, no volumes are given and the restriction says so.
        /// </summary>
        public static void GetTradeVolumeCorrected(decimal amountToSell, decimal availableAmount, Symbol symbol, out IEnumerable<decimal> splittedVolumes, out SellAssetRestriction restriction)
        {
            var volume = Math.Min(amountToSell, availableAmount);
            var step = (decimal)symbol.TradeAmountStep;
            var minVolume = (decimal)symbol.MinTradeVolume;
            var maxVolume = (decimal)symbol.MaxTradeVolume;

            var corrected = step > 0 ? Math.Floor(volume / step) * step : volume;
            if (corrected <= 0 || corrected < minVolume)
            {
                splittedVolumes = null;
                restriction = SellAssetRestriction.LessThanMinTradeVolume;
                return;
            }

            var volumes = new List<decimal>();
            var rest = corrected;
            if (maxVolume > 0)
            {
                while (rest > maxVolume)
                {
                    volumes.Add(maxVolume);
                    rest -= maxVolume;
                }
            }

            if (rest >= minVolume)
                volumes.Add(rest);
            else
                corrected -= rest;

            splittedVolumes = volumes;
            restriction = corrected < volume ? SellAssetRestriction.RoundDownToTradeStepPrecision : SellAssetRestriction.None;
        }

        /// <summary>
        /// A Buy spends the profit currency, so the amount is first turned into a volume of the
        /// margin currency at the given price and then fitted like a Sell. The amount really spent
        /// comes back in amountToSellCalculated; below the minimum it is the amount asked for.
        /// </summary>
        public static void GetTradeVolumeCorrectedForBuy(decimal amountToSell, decimal availableAmount, Symbol symbol, decimal price, out decimal amountToSellCalculated, out decimal? bestMarketPrice, out IEnumerable<decimal> splittedVolumes, out SellAssetRestriction restriction)
        {
            var amountToSpend = Math.Min(amountToSell, availableAmount);
            bestMarketPrice = price;

            var volume = price > 0 ? amountToSpend / price : 0M;
            GetTradeVolumeCorrected(volume, volume, symbol, out splittedVolumes, out restriction);

            amountToSellCalculated = splittedVolumes != null ? splittedVolumes.Sum() * price : amountToSpend;
        }
    }
}
