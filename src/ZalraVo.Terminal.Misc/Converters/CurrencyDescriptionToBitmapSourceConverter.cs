/*
 * Extracts the asset symbol from a comma-separated description and delegates to an injected
 * AssetToBitmapSourceConverter to get its logo.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ZalraVo.Terminal.Misc.Converters
{
    public class CurrencyDescriptionToBitmapSourceConverter : IValueConverter
    {
        public AssetToBitmapSourceConverter AssetToBitmapSourceConverter { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object symbolCode = null;
            var description = value?.ToString();
            if (!string.IsNullOrEmpty(description))
            {
                // Only the text before the first comma is used, so "EUR,Euro" yields "EUR"; a
                // description with no comma is used whole.
                var splittedDescription =  description.Split(',');
                if (splittedDescription.Length > 0)
                    symbolCode = splittedDescription[0];
            }
            // The converter property must be set before binding. A null or empty description
            // passes null along, which gets the fallback logo.
            return AssetToBitmapSourceConverter.Convert(symbolCode, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
