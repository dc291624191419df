/*
 * Converts between a packed 32-bit ARGB integer and a WPF Color for bindings. The static helpers
 * do the bit work that Convert and ConvertBack call. Both directions return null, rather than
 * throwing, when the target type or the boxed value type does not match.
 */
namespace ZalraVo.Terminal.Misc.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;

    [ValueConversion(typeof(Color), typeof(string))]
    public class ArgbToColorConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public static Color ArgbToColor(uint color)
        {
            // Each channel is masked out and shifted down to a byte; for 0x80FF0000 this gives
            // A=0x80, R=0xFF, G=0 and B=0.
            var a = (byte)((color & 0xFF000000) >> 24);
            var r = (byte)((color & 0xFF0000) >> 16);
            var g = (byte)((color & 0x00FF00) >> 8);
            var b = (byte)(color & 0x0000FF);
            return Color.FromArgb(a, r, g, b);
        }

        public static uint ColorToArgb(Color color)
        {
            // Packs the channels back as A<<24 | R<<16 | G<<8 | B, the exact inverse of
            // ArgbToColor.
            return (((((((uint)0 | color.A) << 8) | color.R) << 8) | color.G) << 8) | color.B;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(Color))
                return null;

            // Only a boxed uint passes; a boxed int of the same value returns null.
            if (!(value is uint))
                return null;

            return ArgbToColor((uint)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(uint))
                return null;

            if (!(value is Color))
                return null;

            return ColorToArgb((Color)value);
        }

        #endregion
    }
}
