namespace ZalraVo.Terminal.Common.Extensions
{
    /// <summary>
    /// Optional server numbers as optional terminal numbers: a missing value and NaN both give
    /// null, and so does a value a decimal cannot hold.
    /// </summary>
    internal static class NullableNumberExtensions
    {
        public static double? GetNullableDouble(this double? value)
        {
            return value.HasValue && !double.IsNaN(value.Value) ? value : null;
        }

        public static decimal? GetNullableDecimal(this double? value)
        {
            if (!value.HasValue || double.IsNaN(value.Value) || double.IsInfinity(value.Value) || System.Math.Abs(value.Value) >= (double)decimal.MaxValue)
                return null;

            return (decimal)value.Value;
        }
    }
}
