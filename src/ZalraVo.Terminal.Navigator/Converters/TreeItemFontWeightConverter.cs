using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ZalraVo.Terminal.Navigator
{
    /// <summary>
    /// Bold when the bound path (the current login or server path) is the item's own
    /// "storage/item" path; otherwise the item's default weight. The parameter is a
    /// Tuple of the default weight and that path.
    /// </summary>
    public class TreeItemFontWeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var (defaultWeight, itemPath) = (Tuple<FontWeight, string>)parameter;

            return value as string == itemPath ? FontWeights.Bold : defaultWeight;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
