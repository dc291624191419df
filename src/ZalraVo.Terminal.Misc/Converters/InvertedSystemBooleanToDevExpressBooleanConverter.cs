/*
 * Maps a boolean to the inverse DevExpress DefaultBoolean, so true becomes False and false becomes
 * True.
 */
namespace ZalraVo.Terminal.Misc.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using DevExpress.Utils;

    [ValueConversion(typeof(bool), typeof(DefaultBoolean))]
    public class InvertedSystemBooleanToDevExpressBooleanConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed bool, or the cast throws.
            return ((bool)value) ? DefaultBoolean.False : DefaultBoolean.True;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything but True converts back to true, so DefaultBoolean.Default reads as true.
            return ((DefaultBoolean)value) != DefaultBoolean.True;
        }

        #endregion
    }
}
