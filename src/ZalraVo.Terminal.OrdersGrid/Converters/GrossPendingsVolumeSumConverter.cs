/*
 * Builds a status text for a group of pending orders: the localized symbol label and the symbol,
 * then the gross pending volume sum from the OrdersViewModel behind the grid's TableView. It
 * returns null unless it gets exactly two values, a non-empty symbol and a TableView.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Grid;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.OrdersGrid.Views;

namespace ZalraVo.Terminal.OrdersGrid.Converters
{
	public class GrossPendingsVolumeSumConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values.Length != 2)
				return null;
			var symbol = values[0] as string;
			var tableView = values[1] as TableView;
			if (!string.IsNullOrEmpty(symbol) && tableView != null)
			{
				var str = new StringBuilder();
				str.AppendFormat("{0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "symbol"), symbol);
				// If the grid's DataContext is not an OrdersViewModel, only the symbol part is
				// returned.
				var instance = tableView.DataContext as ViewModels.OrdersViewModel;
				if (instance != null)
				{
					var pendingVolumeSum = instance.GetGrossPendingVolumeSum(symbol);
					// An empty or null sum leaves out the volume part and its three-space
					// separator.
					if (!string.IsNullOrEmpty(pendingVolumeSum))
						str.AppendFormat("   {0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "volume"), pendingVolumeSum);
				}
				return str.ToString();
			}
			return null;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
