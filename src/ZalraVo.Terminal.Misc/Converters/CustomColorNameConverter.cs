/*
 * Translates WPF colors to their predefined names and back, using two lookup tables built once by
 * reflecting over the static properties of Colors. Convert returns a name when the color matches a
 * predefined one and otherwise passes the color through. ConvertBack returns its input unchanged.
 * ColorInfo is a plain name-and-color pair used while the tables are built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

namespace ZalraVo.Terminal.Misc.Converters
{
    public class CustomColorNameConverter : MarkupExtension, IValueConverter
    {
        public static Dictionary<Color, string> PredefinedColorsByValue;
        public static Dictionary<string, Color> PredefinedColorsByName;


        static CustomColorNameConverter()
        {
            // The colors are sorted by name before the tables are filled. Where two names share a
            // value, the alphabetically first one wins in PredefinedColorsByValue, for example
            // Aqua over Cyan.
            var predefinedColors = typeof(Colors).GetProperties().Cast<PropertyInfo>().OrderBy(property => property.Name).Select(property => new ColorInfo(property.Name, (Color)property.GetValue(null, null))).ToList();
            PredefinedColorsByValue = new Dictionary<Color, string>();
            PredefinedColorsByName = new Dictionary<string, Color>();

            foreach (var color in predefinedColors)
            {
                if (!PredefinedColorsByValue.ContainsKey(color.Color))
                    PredefinedColorsByValue.Add(color.Color, color.ColorName);

                // The name table uses the default case-sensitive string comparer.
                if (color.ColorName != null && !PredefinedColorsByName.ContainsKey(color.ColorName))
                    PredefinedColorsByName.Add(color.ColorName, color.Color);
            }
        }

        public static bool TryGetColorByColorName(string colorName, out Color color)
        {
            // A null name returns false without touching the dictionary, which would throw on a
            // null key.
            if (colorName != null && PredefinedColorsByName.TryGetValue(colorName, out color))
                return true;

            color = default(Color);
            return false;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            // The value must be a Color; an unnamed color, such as an arbitrary ARGB value, is
            // returned as is.
            return PredefinedColorsByValue.ContainsKey((Color)value) ? PredefinedColorsByValue[(Color)value] : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Unlike the other markup-extension converters here, this gives each XAML use its own
            // instance.
            return this;
        }
    }

    public class ColorInfo
    {
        public ColorInfo(string colorName, Color color)
        {
            ColorName = colorName;
            Color = color;
        }

        public string ColorName { get; set; }

        public Color Color { get; set; }
    }
}
