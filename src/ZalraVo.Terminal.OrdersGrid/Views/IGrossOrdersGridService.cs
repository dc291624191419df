/*
 * Gross orders grid operations: paired update calls, refresh, and filter clearing. It can also
 * swap one grouping field for another, test whether a field is grouped, and expand groups.
 */
namespace ZalraVo.Terminal.OrdersGrid.Views
{
	public interface IGrossOrdersGridService
	{
		void ExpandFirstLevelGroup();

		void BeginUpdateGross();
		void EndUpdateGross();

		void RefreshGross();

		void ChangeGrouping(string ungroupBy, string groupBy);

		bool IsGroupedBy(string fieldName);

		void ClearFilter();

		void ExpandEachVisibleGroupRow();
	}
}
