/*
 * Converts an indicator line style into a WPF dash pattern for bindings. Because ProvideValue
 * returns the converter instance itself, it can be used inline in XAML as a markup extension. The
 * conversion is one-way only.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.PagesCollection.Algo.Common
{
    [ValueConversion(typeof(IndicatorLineStyles), typeof(double[]))]
    public class LineStyleToDashArrayConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not a line style, including null, produces an empty collection,
            // which draws a solid line.
            return new DoubleCollection(value is IndicatorLineStyles lineStyle ? GetStrokeDashArray(lineStyle) : new double[0]);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        /// <summary>
        /// WPF scales dash array entries by the stroke thickness, alternating dash and gap lengths.
        /// For example, Dot {4, 4} gives dashes and gaps each four thicknesses long, and DashDot
        /// repeats an 11 dash, 5 gap, 4 dash, 5 gap. Solid and unknown styles return an empty
        /// array.
        /// </summary>
        public static double[] GetStrokeDashArray(IndicatorLineStyles lineStyle)
        {
            switch (lineStyle)
            {
                case IndicatorLineStyles.Solid:
                    return new double[0];
                case IndicatorLineStyles.Dash:
                    return new double[] { 20, 6 };
                case IndicatorLineStyles.Dot:
                    return new double[] { 4, 4 };
                case IndicatorLineStyles.DashDot:
                    return new double[] { 11, 5, 4, 5 };
                case IndicatorLineStyles.DashDotDot:
                    return new double[] { 11, 3, 4, 3, 4, 3 };
                default:
                    return new double[0];
            }
        }
    }
}
