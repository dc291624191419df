using System.Linq;
using DevExpress.Xpf.Grid;
using ZalraVo.Terminal.OrdersGrid.Views;

namespace ZalraVo.Terminal.OrdersGrid.Behaviors
{
	public class GrossOrdersGridService : OrdersGridServiceBase, IGrossOrdersGridService
	{
		public void ExpandFirstLevelGroup()
		{
			ExpandVisibleGroupRows(true);
		}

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

		/// <summary>
		/// Ungroups the column of the first field and groups by the second after the groupings
		/// already there; an empty or unknown field name is skipped.
		/// </summary>
		public void ChangeGrouping(string ungroupBy, string groupBy)
		{
			GridColumn ungroupColumn = Grid.Columns.GetColumnByFieldName(ungroupBy);
			if (ungroupColumn != null)
				ungroupColumn.GroupIndex = -1;

			GridColumn groupColumn = Grid.Columns.GetColumnByFieldName(groupBy);
			if (groupColumn != null && !groupColumn.IsGrouped)
				groupColumn.GroupIndex = Grid.Columns.Count(c => c.IsGrouped);
		}

		public bool IsGroupedBy(string fieldName)
		{
			GridColumn column = Grid.Columns.GetColumnByFieldName(fieldName);
			return column != null && column.IsGrouped;
		}

		public void ExpandEachVisibleGroupRow()
		{
			ExpandVisibleGroupRows(false);
		}
	}
}
