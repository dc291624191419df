/*
 * Totals VolumeInUsd over the PulseItemViewModel entries of a bound list and shows the sum as
 * whole dollars; any other input gives an empty string, and converting back is not supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using ZalraVo.Terminal.PulseTreeMap.ViewModels;

namespace ZalraVo.Terminal.PulseTreeMap.Converters
{
    public class PulseGroupHeaderTooltipConverter : IValueConverter
    {
        /// <summary>
        /// Uses a space as the thousands separator, so "C0" turns 1234567.8 into "$1 234 568".
        /// </summary>
        private static readonly CultureInfo VolumeInUsdCulture = new CultureInfo("en-US")
        {
            NumberFormat = new NumberFormatInfo
            {
                CurrencyGroupSeparator = " ",
                CurrencySymbol = "$"
            }
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a List<object> matches; other collection types fall through to the empty
            // string.
            if (value is List<object> { } items)
            {
                double volume = 0;

                foreach (object item in items)
                {
                    var itemData = item as PulseItemViewModel;

                    // Entries of other types are skipped, so an empty list shows "$0".
                    if (itemData is not null)
                        volume += itemData.VolumeInUsd;
                }

                return volume.ToString("C0", VolumeInUsdCulture);
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
