using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Imaging;

namespace ZalraVo.Terminal.Misc.Converters
{
    /// <summary>
    /// Like AssetToBitmapSourceConverter, but over the logos loaded for an asset's mapped asset
    /// type. An unknown asset gives DefaultLogo, which may be null.
    /// </summary>
    [ValueConversion(typeof(string), typeof(BitmapSource))]
    public class MappedAssetTypeToBitmapSourceConverter : MarkupExtension, IValueConverter
    {
        private static MappedAssetTypeToBitmapSourceConverter _converter;

        /// <summary>
        /// Keys are matched ignoring case, as for the asset logos.
        /// </summary>
        public static ConcurrentDictionary<string, BitmapSource> MappedAssetTypeLogos { get; } = new ConcurrentDictionary<string, BitmapSource>(StringComparer.InvariantCultureIgnoreCase);

        public static BitmapSource DefaultLogo { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (_converter == null)
                _converter = new MappedAssetTypeToBitmapSourceConverter();
            return _converter;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var asset = value as string;
            if (!string.IsNullOrEmpty(asset) && MappedAssetTypeLogos.TryGetValue(asset, out var logo))
                return logo;

            return DefaultLogo;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
