/*
 * Gives the cash strategy orders grid Cash-named calls that begin or end a data update, refresh
 * the data, and collapse or expand all groups.
 */
using ZalraVo.Terminal.OrdersGrid.Views;

namespace ZalraVo.Terminal.OrdersGrid.Behaviors
{
	public class CashStrategyOrdersGridService : OrdersGridServiceBase, ICashStrategyOrdersGridService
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

		public void CollapseAllGroupsCash()
		{
			Grid.CollapseAllGroups();
		}

		public void ExpandAllGroupsCash()
		{
			Grid.ExpandAllGroups();
		}
	}
}
