/*
 * Shows a NaN double as an empty string and passes every other value through unchanged, including
 * non-double values and infinities.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ZalraVo.Terminal.SymbolsGrid
{
    /// <summary>
    /// A missing price (NaN) shows as an empty cell.
    /// </summary>
    public class NaNToEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is double d && double.IsNaN(d) ? string.Empty : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Display only; a binding that tries to write a value back gets this exception.
            throw new NotSupportedException();
        }
    }
}
