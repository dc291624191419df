/*
 * Formats a double in the binding culture so that the result always contains a decimal separator,
 * and parses text back leniently.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ZalraVo.Terminal.Misc.Converters
{
    public class DoubleToStringWithSeparatorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var str = ((double) value).ToString(culture);
            string separator = culture.NumberFormat.NumberDecimalSeparator;
            // Whole numbers get the separator and a zero: 5 becomes "5.0" in en-US and "5,0" in
            // de-DE, while 2.5 is left as "2.5".
            if (str.Contains(separator))
            {
                return str;
            }
            else
            {
                return str + separator + "0";
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double result;
            // NumberStyles.Any accepts signs, thousands separators and currency symbols, and
            // unparsable text returns null.
            if (double.TryParse(value.ToString(), NumberStyles.Any, culture, out result))
                return result;

            return null;
        }
    }
}
