/*
 * Turns editor text into typed values and back for bool, int, double, their nullable forms and
 * string. The static UiConverter holds one shared instance for each type. Text that is rejected
 * gives a fallback value plus an error view model instead of a parsed value. The int converters
 * share IntError to tell overflow from bad text, and the double converters share ReadDouble.
 */
using System.Globalization;
using System.Numerics;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.WPFNevronChart;

namespace ZalraVo.Terminal.PagesCollection.Algo.Setup
{
    /// <summary>
    /// Text of a property editor to its value and back. Parse always gives a value; text that
    /// doesn't read gives the type's default with an error beside it. Numbers are written in the
    /// invariant culture, doubles in their shortest exact form (0.1, not 0.10000000000000001).
    /// </summary>
    public abstract class UiConverter<T>
    {
        /// <summary>
        /// Error is null when the text was accepted. Callers must check it, because the returned
        /// value alone can't tell a parsed 0 or false from a fallback.
        /// </summary>
        public abstract T Parse(string str, out ErrorViewModel error);

        public abstract string ToString(T value);
    }

    internal static class UiConverter
    {
        /// <summary>
        /// The converters hold no state, so one instance of each serves every caller.
        /// </summary>
        public static UiConverter<bool> Bool { get; } = new BoolConverter();
        public static UiConverter<int> Int { get; } = new IntConverter();
        public static UiConverter<int?> NullableInt { get; } = new NullableIntConverter();
        public static UiConverter<double> Double { get; } = new DoubleConverter();
        public static UiConverter<double?> NullableDouble { get; } = new NullableDoubleConverter();
        public static UiConverter<string> String { get; } = new StringConverter();

        /// <summary>
        /// An integer too long for int is an overflow; anything else that isn't one is not an
        /// integer.
        /// </summary>
        private static ErrorViewModel IntError(string str)
        {
            // Example: "99999999999" is a whole number but too big for int, so it gives
            // NumberOverflow. "12.5" and "abc" fail here too and give NotInteger.
            return BigInteger.TryParse(str.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out _)
                ? new ErrorMessageCodeViewModel(ErrorMessageCode.NumberOverflow)
                : new ErrorMessageCodeViewModel(ErrorMessageCode.NotInteger);
        }

        /// <summary>
        /// Reads as the chart reads stored values (invariant first, then the current culture);
        /// a number beyond double's range is an overflow, not infinity.
        /// </summary>
        private static double? ReadDouble(string str, out ErrorViewModel error)
        {
            error = null;
            // On success an infinite or NaN result is still refused and reported as
            // NumberOverflow.
            if (!str.TryParseNullableDouble(out var value))
                error = new ErrorMessageCodeViewModel(ErrorMessageCode.NotDouble);
            else if (value.HasValue && (double.IsInfinity(value.Value) || double.IsNaN(value.Value)))
                error = new ErrorMessageCodeViewModel(ErrorMessageCode.NumberOverflow);
            // A value with an error is dropped to null, so no infinity or NaN reaches a caller. On
            // success the parsed value, possibly null, passes through.
            return error == null ? value : null;
        }

        private class BoolConverter : UiConverter<bool>
        {
            public override bool Parse(string str, out ErrorViewModel error)
            {
                error = null;
                // Empty text is a missing value rather than a wrong one, so it gets its own error.
                if (string.IsNullOrEmpty(str))
                    error = new ErrorMessageCodeViewModel(ErrorMessageCode.RequiredButNotSet);
                else if (bool.TryParse(str.Trim(), out var value))
                    return value;
                else
                    error = new ErrorMessageCodeViewModel(ErrorMessageCode.NotBoolean);
                // Reached only after one of the two errors; false is the fallback.
                return false;
            }

            /// <summary>
            /// Writes "True" or "False", which bool.TryParse reads back regardless of case.
            /// </summary>
            public override string ToString(bool value) => value.ToString();
        }

        private class IntConverter : UiConverter<int>
        {
            public override int Parse(string str, out ErrorViewModel error)
            {
                error = null;
                // Empty text is caught before int.TryParse, so IntError is only ever handed
                // non-empty text from here.
                if (string.IsNullOrEmpty(str))
                    error = new ErrorMessageCodeViewModel(ErrorMessageCode.RequiredButNotSet);
                else if (int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value))
                    return value;
                else
                    error = IntError(str);
                // The fallback after either error is 0.
                return 0;
            }

            /// <summary>
            /// Uses the invariant culture, as Parse does, so the text round-trips whatever the
            /// machine's culture is.
            /// </summary>
            public override string ToString(int value) => value.ToString(CultureInfo.InvariantCulture);
        }

        private class NullableIntConverter : UiConverter<int?>
        {
            public override int? Parse(string str, out ErrorViewModel error)
            {
                error = null;
                // Empty input is left to TryParseNullableInt; only text it rejects gets IntError's
                // verdict.
                if (str.TryParseNullableInt(out var value))
                    return value;
                error = IntError(str);
                return null;
            }

            /// <summary>
            /// A null value becomes null text.
            /// </summary>
            public override string ToString(int? value) => value?.ToString(CultureInfo.InvariantCulture);
        }

        private class DoubleConverter : UiConverter<double>
        {
            public override double Parse(string str, out ErrorViewModel error)
            {
                // Empty text is caught here, before ReadDouble, so a required double reports
                // RequiredButNotSet.
                if (string.IsNullOrEmpty(str))
                {
                    error = new ErrorMessageCodeViewModel(ErrorMessageCode.RequiredButNotSet);
                    return 0;
                }
                // A rejected or out-of-range number falls back to 0, with ReadDouble's error
                // already set.
                return ReadDouble(str, out error) ?? 0;
            }

            /// <summary>
            /// The "R" format writes text that parses back to the same double.
            /// </summary>
            public override string ToString(double value) => value.ToString("R", CultureInfo.InvariantCulture);
        }

        private class NullableDoubleConverter : UiConverter<double?>
        {
            /// <summary>
            /// Nothing is required here: whatever ReadDouble returns, value and error, goes
            /// straight out.
            /// </summary>
            public override double? Parse(string str, out ErrorViewModel error) => ReadDouble(str, out error);

            public override string ToString(double? value) => value?.ToString("R", CultureInfo.InvariantCulture);
        }

        private class StringConverter : UiConverter<string>
        {
            public override string Parse(string str, out ErrorViewModel error)
            {
                error = null;
                // Any text is accepted as it stands, null included, and is never trimmed.
                return str;
            }

            public override string ToString(string value) => value;
        }
    }
}
