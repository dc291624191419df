/*
 * Turns a boolean into DataGrid grid lines: all lines for true and none for false.
 */
using System.Windows.Controls;
using System.Windows.Data;

namespace ZalraVo.Terminal.Misc.Converters
{
    [ValueConversion(typeof(bool), typeof(DataGridGridLinesVisibility))]
    public class BoolToDataGridGridLinesVisibilityConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed bool; anything else, including null, makes the cast throw.
            return (bool)value ? DataGridGridLinesVisibility.All : DataGridGridLinesVisibility.None;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only All maps back to true; Horizontal or Vertical lines count as false.
            return ((DataGridGridLinesVisibility)value) == DataGridGridLinesVisibility.All;
        }
    }
}
