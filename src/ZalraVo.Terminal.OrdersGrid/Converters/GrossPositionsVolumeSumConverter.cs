/*
 * Builds a one-line summary for a group of gross positions from a symbol string and a DevExpress
 * TableView. The OrdersViewModel in the grid's DataContext supplies six per-symbol sums: volume,
 * gross P/L, commission, rebate, swap and net P/L. Each sum becomes a localized label and value,
 * and the text starts with the symbol.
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
	public class GrossPositionsVolumeSumConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Exactly two bound values are expected: the symbol first, then the TableView.
			if (values.Length != 2)
				return null;
			var symbol = values[0] as string;
			var tableView = values[1] as TableView;
			if (!string.IsNullOrEmpty(symbol) && tableView != null)
			{
				var str = new StringBuilder();
				str.AppendFormat("{0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "symbol"), symbol);
				// If the DataContext is not an OrdersViewModel, the text holds only the symbol
				// part.
				var instance = tableView.DataContext as ViewModels.OrdersViewModel;
				if (instance != null)
				{
					var volumeSum = instance.GetGrossPositionVolumeSum(symbol);
					if (!string.IsNullOrEmpty(volumeSum))
						str.AppendFormat("   {0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "volume"), volumeSum);
					// Each sum is appended after three spaces and only when it is non-empty, so
					// missing sums drop out and do not leave empty labels.
					var grossPlSum = instance.GetGrossPositionGrossPlSum(symbol);
					if (!string.IsNullOrEmpty(grossPlSum))
						str.AppendFormat("   {0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "grossPL"), grossPlSum);
					var commisionSum = instance.GetGrossPositionCommissionSum(symbol);
					if (!string.IsNullOrEmpty(commisionSum))
						str.AppendFormat("   {0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "commission"), commisionSum);
					var rebateSum = instance.GetGrossPositionRebateSum(symbol);
					if (!string.IsNullOrEmpty(rebateSum))
						str.AppendFormat("   {0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "rebate"), rebateSum);
					var swapSum = instance.GetGrossPositionSwapSum(symbol);
					if (!string.IsNullOrEmpty(swapSum))
						str.AppendFormat("   {0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "swap"), swapSum);
					var netPlSum = instance.GetGrossPositionNetPlSum(symbol);
					if (!string.IsNullOrEmpty(netPlSum))
						str.AppendFormat("   {0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "netPL"), netPlSum);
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
