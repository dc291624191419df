using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ZalraVo.Terminal.Navigator
{
    /// <summary>
    /// The account tooltip shows only on the item of the current login: the bound path is compared
    /// with the item's "storage/item" path given as the parameter.
    /// </summary>
    public class LoginInfoToolTipVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value as string == parameter as string ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
