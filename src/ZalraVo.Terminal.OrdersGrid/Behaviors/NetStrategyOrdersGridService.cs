/*
 * Gives the net strategy orders grid Net-named calls that begin or end a data update, refresh the
 * data, and collapse or expand all groups.
 */
using ZalraVo.Terminal.OrdersGrid.Views;

namespace ZalraVo.Terminal.OrdersGrid.Behaviors
{
	public class NetStrategyOrdersGridService : OrdersGridServiceBase, INetStrategyOrdersGridService
	{
		public void BeginUpdateNet()
		{
			BeginUpdate();
		}

		public void EndUpdateNet()
		{
			EndUpdate();
		}

		public void RefreshNet()
		{
			Refresh();
		}

		public void CollapseAllGroupsNet()
		{
			Grid.CollapseAllGroups();
		}

		public void ExpandAllGroupsNet()
		{
			Grid.ExpandAllGroups();
		}
	}
}
