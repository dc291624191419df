/*
 * Converts terminal orders into the chart library's order model, translating the order type enum
 * into the chart's own enum.
 */
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.PagesCollection.Extensions
{
	public static class OrderExtensions
	{
		/// <summary>
		/// A null order yields null, and a null Symbol leaves both symbol names null instead of
		/// throwing.
		/// </summary>
		public static OrderModel ToChartOrder(this Order order)
		{
			if (order == null)
				return null;

			var chartOrder = new OrderModel
			{
				Id = order.OrderId,
				UniqueSymbolName = order.Symbol?.UniqueName,
				DisplaySymbolName = order.Symbol?.DisplayName,
				TotalAmount = order.InitialAmount,
				RemainingAmount = order.RemainingAmount,
				Type = order.Type.ToChartOrderType(),
			};

			return chartOrder;
		}

		public static OrderTypes ToChartOrderType(this OrderType type)
		{
			switch (type)
			{
				case OrderType.Limit:
					return OrderTypes.Limit;

				case OrderType.Stop:
					return OrderTypes.Stop;

				case OrderType.StopLimit:
					return OrderTypes.StopLimit;

				case OrderType.Position:
					return OrderTypes.Position;

				// Market and any OrderType value not listed above both map to the chart's Market
				// type.
				case OrderType.Market:
				default:
					return OrderTypes.Market;
			}
		}
	}
}
