/*
 * Gives the gross strategy orders grid Gross-named calls that begin or end a data update, refresh
 * the data, and collapse or expand all groups.
 */
using ZalraVo.Terminal.OrdersGrid.Views;

namespace ZalraVo.Terminal.OrdersGrid.Behaviors
{
	public class GrossStrategyOrdersGridService : OrdersGridServiceBase, IGrossStrategyOrdersGridService
	{
		public void BeginUpdateGross()
		{
			BeginUpdate();
		}

		public void EndUpdateGross()
		{
			EndUpdate();
		}

		public void RefreshGross()
		{
			Refresh();
		}

		public void CollapseAllGroupsGross()
		{
			Grid.CollapseAllGroups();
		}

		public void ExpandAllGroupsGross()
		{
			Grid.ExpandAllGroups();
		}
	}
}
