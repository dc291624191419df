/*
 * Looks up a country flag image by its code in a shared, case-insensitive cache. ProvideValue
 * reuses a single static instance for all XAML uses, and the conversion is one-way.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Imaging;

namespace ZalraVo.Terminal.Misc.Converters
{
    [ValueConversion(typeof(string), typeof(BitmapSource))]
    public class CountryCodeToBitmapSourceConverter : MarkupExtension, IValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (_converter == null)
                _converter = new CountryCodeToBitmapSourceConverter();
            return _converter;
        }

        #region Nested Types, Fields and Properties

        /// <summary>
        /// Nothing here fills the cache; callers add flags to this public dictionary, and keys such
        /// as "de" and "DE" hit the same entry.
        /// </summary>
        public static ConcurrentDictionary<string, BitmapSource> CountryFlags { get; }
            = new ConcurrentDictionary<string, BitmapSource>(StringComparer.InvariantCultureIgnoreCase);

        private static CountryCodeToBitmapSourceConverter _converter = null;
        #endregion

        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var code = value as string;
            BitmapSource flag;
            // A null, empty or unknown code yields a new empty BitmapImage, created afresh on each
            // call, so the image shows nothing instead of the binding receiving null.
            if (!string.IsNullOrEmpty(code) && CountryFlags.TryGetValue(code,out flag))
                return flag;
            else
                return new BitmapImage();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
