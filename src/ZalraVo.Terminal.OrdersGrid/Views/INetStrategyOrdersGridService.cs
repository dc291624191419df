/*
 * Net strategy grid operations: paired begin and end update calls, refresh, filter clearing, and
 * collapsing or expanding all groups.
 */
namespace ZalraVo.Terminal.OrdersGrid.Views
{
	public interface INetStrategyOrdersGridService
	{
		void BeginUpdateNet();
		void EndUpdateNet();

		void RefreshNet();

		void ClearFilter();

		void CollapseAllGroupsNet();
		void ExpandAllGroupsNet();
	}
}
