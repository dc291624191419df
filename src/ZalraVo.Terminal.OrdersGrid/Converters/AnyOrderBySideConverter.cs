/*
 * Tells a WPF multi-binding whether the orders list holds any entry with the given order's symbol
 * and a chosen side. values[0] is the OrdersViewModel, values[1] the OrderViewModel, and values[2]
 * a bool where true means Buy and false means Sell. Position orders are matched only against
 * positions, and all other order types only against non-positions.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.OrdersGrid.ViewModels;

namespace ZalraVo.Terminal.OrdersGrid.Converters
{
	public class AnyOrderBySideConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Missing or mistyped inputs give null rather than false, so the binding gets no value
			// instead of a negative answer.
			if (values == null || values.Length < 3)
				return null;
			var orderViewModels = values[0] as OrdersViewModel;
			var order = values[1] as OrderViewModel;
			if (orderViewModels != null && order != null && values[2] is bool)
			{
				var side = (bool)values[2] ? OrderSide.Buy : OrderSide.Sell;
				if (order.Type == OrderType.Position)
				{
					foreach (var orderViewModel in orderViewModels.OrdersItems)
					{
						if (orderViewModel == null ||
							orderViewModel.Type != OrderType.Position ||
							orderViewModel.Side != side ||
							orderViewModel.Symbol != order.Symbol) continue;
						return true;
					}
				}
				else
				{
					foreach (var orderViewModel in orderViewModels.OrdersItems)
					{
						if (orderViewModel == null ||
						orderViewModel.Type == OrderType.Position ||
						orderViewModel.Side != side ||
						orderViewModel.Symbol != order.Symbol) continue;
						return true;
					}
				}
				return false;
			}
			return null;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
