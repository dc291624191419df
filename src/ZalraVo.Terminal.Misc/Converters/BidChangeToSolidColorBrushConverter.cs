/*
 * Colors a brush from a bid change measured against a maximum change. Rises fade from a strong
 * green toward near-white, and falls fade from a strong red toward near-white. Zero, missing or
 * NaN inputs give a light grey. Convert takes the change and the maximum from the first two bound
 * values and wraps the color from GetBidChangeColor in a new brush.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace ZalraVo.Terminal.Misc.Converters
{
    public class BidChangeToSolidColorBrushConverter : IMultiValueConverter
    {
        /// <summary>
        /// The color component value the gradient approaches as the bid change tends to 0.
        /// </summary>
        private const byte endColor = 250;
        /// <summary>
        /// These give the full-strength color for a rise as large as the maximum; red2 to blue2
        /// below give the same for a fall.
        /// </summary>
        private const byte red1 = 70;
        private const byte green1 = 210;
        private const byte blue1 = 70;
        private const byte red2 = 255;
        private const byte green2 = 114;
        private const byte blue2 = 89;

        private static Color DefaultColor = Color.FromArgb(255, 247, 246, 246);

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a double, such as an unset binding, becomes null and yields
            // DefaultColor.
            var change = values[0] as double?;
            var maxValue = values[1] as double?;
            return new SolidColorBrush(GetBidChangeColor(change, maxValue));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("BidChangeToSolidColorBrushConverter doesn't support ConvertBack functionality.");
        }

        public static Color GetBidChangeColor(double? change, double? maxValue)
        {
            if (!maxValue.HasValue || !change.HasValue || double.IsNaN(change.Value) || maxValue == 0 || change == 0)
                return DefaultColor;

            // For abnormal values of currTick.bid - previousTick.bid we use the change as maxValue.
            if (Math.Abs(change.Value) > maxValue.Value)
                maxValue = Math.Abs(change.Value);

            if (change >= 0)
            {
                // Because maxValue was raised to at least the size of the change, the blend stays
                // within 0..1. Example with maxValue 1 and change 0.5: the blend is 0.5, so red is
                // 70+90=160, green is 210+20=230 and blue is 160.
                var blendValue = 1 - (change.Value / maxValue.Value);
                var red = red1 + (int)Math.Round(blendValue * (endColor - red1));
                var green = green1 + (int)Math.Round(blendValue * (endColor - green1));
                var blue = blue1 + (int)Math.Round(blendValue * (endColor - blue1));
                
                return Color.FromArgb(255, (byte)red, (byte)green, (byte)blue);
            }
            else
            {
                // The blend is 0 at change = -maxValue, giving full red (255,114,89), and nears 1
                // as the change nears zero. A change of -0.25 against 1 gives green 114+102=216
                // and blue 89+121=210, while red stays at 255.
                var blendValue = 1 + change.Value / maxValue.Value;
                var green = green2 + (int)Math.Round(blendValue * (endColor - green2));
                var blue = blue2 + (int)Math.Round(blendValue * (endColor - blue2));

                return Color.FromArgb(255, red2, (byte)green, (byte)blue);
            }
        }

        #endregion
    }
}
