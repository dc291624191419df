/*
 * Cash strategy grid operations: paired begin and end update calls, refresh, filter clearing, and
 * collapsing or expanding all groups.
 */
namespace ZalraVo.Terminal.OrdersGrid.Views
{
	public interface ICashStrategyOrdersGridService
	{
		void BeginUpdateCash();
		void EndUpdateCash();

		void RefreshCash();

		void ClearFilter();

		void CollapseAllGroupsCash();
		void ExpandAllGroupsCash();
	}
}
