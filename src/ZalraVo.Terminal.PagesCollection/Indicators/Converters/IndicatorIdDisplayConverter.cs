/*
 * One-way value converter that shows a value as a localized name-value pair, captioned with the
 * localized instance-id label.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.Indicators.Converters
{
    [ValueConversion(typeof(string), typeof(string))]
    class IndicatorIdDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both strings come from the "Strings" resource dictionary; the caption is format
            // argument 0 and the bound value argument 1.
            return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrNameValuePair", null), LocalizeDictionary.GetLocalizedString("Strings", "instanceId", null), value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("IndicatorIdDisplayConverter doesn't support ConvertBack functionality.");
        }
    }
}
