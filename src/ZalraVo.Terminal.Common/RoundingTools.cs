/*
 * Rounds a decimal up (Ceil) or down (Floor) to precision decimal places. The number is first
 * rounded to 9 places, then Math.Round to precision; if that went the wrong way, one unit of the
 * precision is added or subtracted. Example: Ceil(1.231, 2) rounds to 1.23, which is below 1.231,
 * so adding 0.01 gives 1.24.
 */
namespace ZalraVo.Terminal.Common
{
    using System;

    public static class RoundingTools
    {
        private const int preventiveRoundingDigits = 9; // some fixed value less than decimal exponent (29)

        public static decimal Ceil(decimal number, int precision)
        {
            // Trimming residue beyond 9 places first means Ceil(1.0000000001, 2) gives 1.00 rather
            // than 1.01.
            number = Math.Round(number, preventiveRoundingDigits);
            decimal result = Math.Round(number, precision);
            if (result < number)
            {
                // Builds 1 with scale precision, which is 10^-precision. A precision outside 0–28
                // has already been rejected by Math.Round above with ArgumentOutOfRangeException.
                decimal p = new decimal(1, 0, 0, false, (byte)(precision));
                result = result + p;
            }

            return result;
        }

        public static decimal Floor(decimal number, int precision)
        {
            number = Math.Round(number, preventiveRoundingDigits);
            decimal result = Math.Round(number, precision);
            if (result > number)
            {
                decimal p = new decimal(1, 0, 0, false, (byte)(precision));
                result = result - p;
            }

            return result;
        }
    }
}
