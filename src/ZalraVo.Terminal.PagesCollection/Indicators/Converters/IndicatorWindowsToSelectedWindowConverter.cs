/*
 * Multi-binding converter that picks the window whose id matches from a collection of indicator
 * windows, and maps a chosen window back to its id.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using ZalraVo.Terminal.Settings.Templates;

namespace ZalraVo.Terminal.PagesCollection.Indicators.Converters
{
    public class IndicatorWindowsToSelectedWindowConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other input, such as fewer than two values or a different collection type,
            // yields null.
            if(values != null && values.Length > 1)
            {
                if (values[0] is ObservableCollection<IndicatorWindow> indicatorWindows &&
                    values[1] is int windowId)
                {
                    return indicatorWindows.FirstOrDefault(w => w.WindowId == windowId);
                }
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Only the id slot carries data back; a value that is not a window, null included,
            // sends id 0.
            if (value is IndicatorWindow window)
                return new object[] { null, window.WindowId };
            return new object[] { null, 0 };
        }
    }
}
