using System;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;

namespace ZalraVo.Terminal.OrdersGrid.Behaviors
{
	/// <summary>
	/// A view service over the orders grid it is attached to; the grid-specific services name
	/// these calls after their grid.
	/// </summary>
	public abstract class OrdersGridServiceBase : ServiceBase
	{
		protected GridControl Grid => (GridControl)AssociatedObject;

		public void ClearFilter()
		{
			Grid.FilterCriteria = null;
			Grid.FilterString = String.Empty;
		}

		protected void BeginUpdate()
		{
			Grid.BeginDataUpdate();
		}

		protected void EndUpdate()
		{
			Grid.EndDataUpdate();
		}

		protected void Refresh()
		{
			Grid.RefreshData();
		}

		/// <summary>
		/// Expands the group rows shown now; with firstLevelOnly, only the outermost ones.
		/// </summary>
		protected void ExpandVisibleGroupRows(bool firstLevelOnly)
		{
			for (int i = 0; i < Grid.VisibleRowCount; i++)
			{
				int rowHandle = Grid.GetRowHandleByVisibleIndex(i);
				if (Grid.IsGroupRowHandle(rowHandle) && (!firstLevelOnly || Grid.GetRowLevelByRowHandle(rowHandle) == 0))
					Grid.ExpandGroupRow(rowHandle);
			}
		}
	}
}
