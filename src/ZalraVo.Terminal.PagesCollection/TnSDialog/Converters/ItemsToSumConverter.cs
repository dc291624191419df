/*
 * Builds a total-volume label from a list of items and an optional Symbol. The volumes are summed
 * and formatted by the symbol or in invariant culture. A localized lot word is then appended when
 * volumes are shown in lots, and the symbol's margin currency is appended when a symbol is
 * present.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Data;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.TnSDialog.Converters
{
    public class ItemsToSumConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values[0] is ReadOnlyObservableCollection<object> list)
			{
                decimal sum = default; 
                // Each element is cast to TnSItem, so a list holding any other type throws; an
                // empty list sums to 0.
                foreach (TnSItem item in list)
                {
                    sum += (decimal)item.Volume;
                }

                var symbol = values[1] as Symbol;

                string strRes;
                if (symbol != null)
                {
                    strRes = symbol.VolumeToLotQtyFormatString(sum);
                }
                else
                {
                    // Without a symbol the raw sum is printed; for example, volumes 1.5 and 2.25
                    // give 3.75.
                    strRes = sum.ToString(CultureInfo.InvariantCulture);
                }

                if (Config.Instance.Trading.IsVolumeInLots)
                    strRes += $" {LocalizeDictionary.GetLocalizedString("Strings", "lot_upper", null)}";

                if(symbol != null)
                {
                    strRes += $" {symbol.MarginCurrency}";
                }

                return strRes;
            }
            return string.Empty;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
