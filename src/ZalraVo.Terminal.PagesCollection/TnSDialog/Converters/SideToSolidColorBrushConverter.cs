/*
 * Picks a row background for a quote side. Ask gets a blue tint and any other PriceType a red
 * tint, both at alpha 150 of 255; null or any other value gets a transparent brush.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.PagesCollection.TnSDialog.Converters
{
    [ValueConversion(typeof(string), typeof(SolidColorBrush))]
	public class SideToSolidColorBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A new brush is created on every call, so no instance is shared between bindings.
			var brush = new SolidColorBrush(Colors.Transparent);
            if (value is not null && value is PriceType objVal)
            {
                if (objVal == PriceType.Ask)
                    brush = new SolidColorBrush(Color.FromArgb(150, 89, 140, 255));
                else
                    brush = new SolidColorBrush(Color.FromArgb(150, 255, 100, 89));
            }
            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
    }
}
