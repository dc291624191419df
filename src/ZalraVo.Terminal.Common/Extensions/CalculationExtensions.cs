using System;

namespace ZalraVo.Terminal.Common.Extensions
{
    /// <summary>
    /// Volume-weighted average price from running sums, rounded away from the trader as
    /// PriceToStr.CalculateVWAPByArr does: up on the ask side, down on the bid side.
    /// </summary>
    public static class CalculationExtensions
    {
        public static double GetVwap(this double priceTimesVolumeSum, double volumeSum, int digits, bool isAsk)
        {
            // No volume gives 0, as the book walk does, instead of a division by zero.
            if (volumeSum == 0 || double.IsNaN(volumeSum))
                return 0;

            var vwap = priceTimesVolumeSum / volumeSum;
            var denominator = (decimal)Math.Pow(10, digits);

            return isAsk
                ? (double)(Math.Ceiling((decimal)vwap * denominator) / denominator)
                : (double)(Math.Floor((decimal)vwap * denominator) / denominator);
        }

        public static decimal GetVwap(this decimal priceTimesVolumeSum, decimal volumeSum, int digits, bool isAsk)
        {
            if (volumeSum == 0)
                return 0;

            var vwap = priceTimesVolumeSum / volumeSum;

            return isAsk ? vwap.Ceil(digits) : vwap.Floor(digits);
        }
    }
}
