/*
 * Grid operations for the cash orders view: paired begin and end update calls, refresh, and
 * clearing the filter.
 */
namespace ZalraVo.Terminal.OrdersGrid.Views
{
	public interface ICashOrdersGridService
	{
		void BeginUpdateCash();
		void EndUpdateCash();

		void RefreshCash();

		void ClearFilter();
	}
}
