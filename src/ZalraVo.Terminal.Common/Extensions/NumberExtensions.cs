using System;
using System.Globalization;

namespace ZalraVo.Terminal.Common.Extensions
{
    /// <summary>
    /// Rounding and conversion of prices and volumes. Digits count after the decimal point; a
    /// negative count rounds to tens, hundreds and so on.
    /// </summary>
    public static class NumberExtensions
    {
        public static decimal Ceil(this decimal value, int digits) => RoundingTools.Ceil(value, digits);

        public static decimal Floor(this decimal value, int digits) => RoundingTools.Floor(value, digits);

        public static decimal CeilWithNegativeDigits(this decimal value, int digits)
        {
            if (digits >= 0)
                return RoundingTools.Ceil(value, digits);

            var step = Pow10(-digits);
            return RoundingTools.Ceil(value / step, 0) * step;
        }

        public static decimal FloorWithNegativeDigits(this decimal value, int digits)
        {
            if (digits >= 0)
                return RoundingTools.Floor(value, digits);

            var step = Pow10(-digits);
            return RoundingTools.Floor(value / step, 0) * step;
        }

        /// <summary>
        /// Rounds up when isCeiling is set, down otherwise.
        /// </summary>
        public static decimal RoundWithNegativeDigits(this decimal value, int digits, bool isCeiling)
        {
            return isCeiling ? value.CeilWithNegativeDigits(digits) : value.FloorWithNegativeDigits(digits);
        }

        /// <summary>
        /// The same value with the least digits, e.g. 1.2500 gives 1.25.
        /// </summary>
        public static decimal RemoveTrailingZeros(this decimal value)
        {
            return value / 1.000000000000000000000000000000000m;
        }

        /// <summary>
        /// Null, NaN, infinities and values past the decimal range, which a decimal cannot hold,
        /// give 0.
        /// </summary>
        public static decimal GetDecimalOrDefault(this double? value)
        {
            return value.HasValue ? value.Value.GetDecimalOrDefault() : 0m;
        }

        public static decimal GetDecimalOrDefault(this double value)
        {
            if (double.IsNaN(value) || double.IsInfinity(value) || Math.Abs(value) >= (double)decimal.MaxValue)
                return 0m;

            return (decimal)value;
        }

        /// <summary>
        /// At least the given digits, more when the value has them: 1.5 with 2 gives 1.50, 1.2345
        /// with 2 gives 1.2345.
        /// </summary>
        public static decimal ToDecimalDigitsMoreOrEqualDefined(this decimal value, int digits)
        {
            var result = value.RemoveTrailingZeros();
            return GetScale(result) < digits ? SetScale(result, digits) : result;
        }

        public static decimal ToDecimalDigitsMoreOrEqualDefined(this double value, int digits)
        {
            return value.GetDecimalOrDefault().ToDecimalDigitsMoreOrEqualDefined(digits);
        }

        /// <summary>
        /// Rounded up or down to the given digits and shown with exactly that many.
        /// </summary>
        public static decimal ToDecimalDigitsMoreOrEqualDefinedRounded(this double value, int digits, bool isCeiling)
        {
            var rounded = isCeiling ? value.GetDecimalOrDefault().Ceil(digits) : value.GetDecimalOrDefault().Floor(digits);
            return SetScale(rounded.RemoveTrailingZeros(), digits);
        }

        public static decimal ToDecimalDigitsMoreOrEqualDefinedRounded(this decimal value, int digits, bool isCeiling)
        {
            var rounded = isCeiling ? value.Ceil(digits) : value.Floor(digits);
            return SetScale(rounded.RemoveTrailingZeros(), digits);
        }

        /// <summary>
        /// Shown with the given digits; with isRound the value is rounded to them (half away from
        /// zero), otherwise digits beyond them are kept.
        /// </summary>
        public static decimal ToDecimalWithTrailingZeros(this decimal value, int digits, bool isRound = false)
        {
            if (isRound)
                value = Math.Round(value, Math.Max(digits, 0), MidpointRounding.AwayFromZero);

            return value.ToDecimalDigitsMoreOrEqualDefined(digits);
        }

        public static decimal ToDecimalWithTrailingZeros(this double value, int digits, bool isRound = false)
        {
            return value.GetDecimalOrDefault().ToDecimalWithTrailingZeros(digits, isRound);
        }

        /// <summary>
        /// Text with exactly the given digits, rounded up by default (a locked amount is never
        /// understated) or down (a balance is never overstated): 1.2341 with 2 gives "1.24" or
        /// "1.23".
        /// </summary>
        public static string ToFormattedString(this decimal value, int digits, bool isRoundUp = true)
        {
            var rounded = isRoundUp ? value.Ceil(digits) : value.Floor(digits);
            return rounded.ToString("F" + Math.Max(digits, 0), CultureInfo.InvariantCulture);
        }

        private static decimal Pow10(int power)
        {
            var result = 1m;
            for (var i = 0; i < power; i++)
                result *= 10m;
            return result;
        }

        private static int GetScale(decimal value) => (decimal.GetBits(value)[3] >> 16) & 0xFF;

        /// <summary>
        /// Adds trailing zeros until the value has the given digits; a zero of that scale added
        /// to the value widens its scale without changing it.
        /// </summary>
        private static decimal SetScale(decimal value, int digits)
        {
            return value + new decimal(0, 0, 0, false, (byte)Math.Min(Math.Max(digits, 0), 28));
        }
    }
}
