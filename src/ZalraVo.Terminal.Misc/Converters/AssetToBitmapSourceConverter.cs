/*
 * Maps an asset name to its logo image from a shared, case-insensitive cache. When there is no
 * match it falls back to a configurable default and then to a built-in symbol icon. ProvideValue
 * hands out one shared instance for every XAML use, and the conversion is one-way.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using WPFLocalizeExtension.Extensions;
using StringsResources;

namespace ZalraVo.Terminal.Misc.Converters
{
    [ValueConversion(typeof(string), typeof(BitmapSource))]
    public class AssetToBitmapSourceConverter : MarkupExtension, IValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (_converter == null)
                _converter = new AssetToBitmapSourceConverter();
            return _converter;
        }

        #region Nested Types, Fields and Properties

        /// <summary>
        /// Nothing in this class adds entries, since callers fill this public dictionary. Keys
        /// match regardless of case, so "eur" and "EUR" find the same logo.
        /// </summary>
        public static ConcurrentDictionary<string, BitmapSource> AssetLogos { get; } = new ConcurrentDictionary<string, BitmapSource>(StringComparer.InvariantCultureIgnoreCase);
        public static BitmapSource DefaultLogo { get; set; }

        /// <summary>
        /// Built once when the type initializes, and used only while DefaultLogo is null.
        /// </summary>
        private static BitmapSource _symbolLogo = Icons.icon_symbol.ToBitmapSource();
        private static AssetToBitmapSourceConverter _converter = null;

        #endregion

        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var asset = value as string;
            BitmapSource logo;
            // Null, empty or unknown names fall through to the fallback chain instead of returning
            // null.
            if (!string.IsNullOrEmpty(asset) && AssetLogos.TryGetValue(asset, out logo))
                return logo;
            else
                return DefaultLogo ?? _symbolLogo;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
