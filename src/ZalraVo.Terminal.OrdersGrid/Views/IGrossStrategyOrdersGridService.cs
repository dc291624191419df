/*
 * Gross strategy grid operations: paired begin and end update calls, refresh, filter clearing, and
 * collapsing or expanding all groups.
 */
namespace ZalraVo.Terminal.OrdersGrid.Views
{
	public interface IGrossStrategyOrdersGridService
	{
		void BeginUpdateGross();
		void EndUpdateGross();

		void RefreshGross();

		void ClearFilter();

		void CollapseAllGroupsGross();
		void ExpandAllGroupsGross();
	}
}
