using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace ZalraVo.Terminal.Misc.Converters
{
    /// <summary>
    /// Marks a negative number (a balance short of what an order locks) with a red brush; any
    /// other value, or one that is not a number, gives no color. The brushes are shared and frozen.
    /// </summary>
    [ValueConversion(typeof(decimal), typeof(SolidColorBrush))]
    public class NegativeValueToRedBrushConverter : IValueConverter
    {
        public static readonly SolidColorBrush RedBrush = CreateFrozenBrush(Colors.Red);
        public static readonly SolidColorBrush GoldBrush = CreateFrozenBrush(Colors.Gold);
        public static readonly SolidColorBrush TransparentBrush = CreateFrozenBrush(Colors.Transparent);

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value != null && System.Convert.ToDecimal(value, culture) < 0)
                    return RedBrush;
            }
            catch (Exception)
            {
            }
            return TransparentBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private static SolidColorBrush CreateFrozenBrush(Color color)
        {
            var brush = new SolidColorBrush(color);
            brush.Freeze();
            return brush;
        }
    }
}
