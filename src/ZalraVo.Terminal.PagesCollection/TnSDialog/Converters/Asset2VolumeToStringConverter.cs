/*
 * Turns a volume and a quote side into text. With a Symbol in the third value, the volume goes
 * through the symbol's VolumeYToLotQtyInDecimal, using Buy for Ask and Sell for any other side;
 * otherwise the volume is printed as is, in invariant culture in both cases. Conversion is one way
 * only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.DataModel.Extensions;

namespace ZalraVo.Terminal.PagesCollection.TnSDialog.Converters
{
    public class Asset2VolumeToStringConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
            // Fewer than three bound values, or a volume or side that is not the expected type,
            // yields an empty string.
            if (values.Length > 2)
            {
                decimal? volumeInBaseAsset = values[0] as decimal?;
                PriceType? tnsItemSide = values[1] as PriceType?;
				var symbol = values[2] as Symbol;

                if (volumeInBaseAsset != null && tnsItemSide != null)
				{
                    // The convert method of this converter get volume expressed in base asset 
                    // Here we convert it back to asset2 units

                    if (symbol != null)
                        return symbol.VolumeYToLotQtyInDecimal(volumeInBaseAsset.Value, tnsItemSide == PriceType.Ask ? OrderSide.Buy : OrderSide.Sell).ToString(CultureInfo.InvariantCulture);
                    else
                        return volumeInBaseAsset.Value.ToString(CultureInfo.InvariantCulture);
                }
            }
            return string.Empty;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
