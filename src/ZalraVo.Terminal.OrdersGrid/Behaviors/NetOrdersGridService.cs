/*
 * Gives the net orders grid Net-named calls for data updates and refresh, and for expanding only
 * the outermost visible group rows.
 */
using ZalraVo.Terminal.OrdersGrid.Views;

namespace ZalraVo.Terminal.OrdersGrid.Behaviors
{
	public class NetOrdersGridService : OrdersGridServiceBase, INetOrdersGridService
	{
		public void ExpandFirstLevelGroup()
		{
			ExpandVisibleGroupRows(true);
		}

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
	}
}
