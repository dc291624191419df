/*
 * Sizes a grid length to match a DataGrid column. The grid comes in as the first bound value and
 * the column index as the converter parameter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZalraVo.Terminal.Misc.Converters
{
    [ValueConversion(typeof(GridLength), typeof(GridLength))]
    public class DataGridColumnGridLengthConverter : DependencyObject, IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty or missing set of bound values gives null rather than a length.
            if (value == null || value.Length == 0)
                return null;

            var dataGrid = value[0] as DataGrid;

            if (dataGrid != null)
            {
                int columnNumber;

                // The parameter is parsed from its string form. An unparsable index, an index at
                // or beyond the column count, or a column that is not Visible gives zero width.
                // Widths over 1 lose one unit, so 120 becomes 119 while 0.5 stays 0.5.
                if (int.TryParse(parameter != null ? parameter.ToString() : string.Empty, out columnNumber) && columnNumber < dataGrid.Columns.Count 
                    && dataGrid.Columns[columnNumber].Visibility == Visibility.Visible)
                    return new GridLength(dataGrid.Columns[columnNumber].ActualWidth > 1 ? dataGrid.Columns[columnNumber].ActualWidth - 1 : dataGrid.Columns[columnNumber].ActualWidth);
            }

            return new GridLength(0);
        }


        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("DataGridColumnGridLengthConverter doesn't support ConvertBack functionality.");
        }
    }
}
