/*
 * Shows an element for true, collapses it for false, and maps visibility back to a boolean.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ZalraVo.Terminal.Misc.Converters
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BoolToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Collapsed is used rather than Hidden, so a false value also frees the element's
            // layout space.
            return ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Hidden and Collapsed both convert back to false.
            return (Visibility)value == Visibility.Visible;
        }

        #endregion
    }
}
