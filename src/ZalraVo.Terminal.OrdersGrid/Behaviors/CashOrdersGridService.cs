/*
 * Gives the cash orders grid Cash-named calls that begin or end a data update and refresh the
 * data.
 */
using ZalraVo.Terminal.OrdersGrid.Views;

namespace ZalraVo.Terminal.OrdersGrid.Behaviors
{
	public class CashOrdersGridService : OrdersGridServiceBase, ICashOrdersGridService
	{
		public void BeginUpdateCash()
		{
			BeginUpdate();
		}

		public void EndUpdateCash()
		{
			EndUpdate();
		}

		public void RefreshCash()
		{
			Refresh();
		}
	}
}
