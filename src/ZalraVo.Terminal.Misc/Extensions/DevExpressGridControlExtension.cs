/*
 * Extension methods for DevExpress WPF grids that fit column widths, clone visible columns into a
 * second grid, copy measured widths across by column name and collect the visible rows. Copies
 * keep the source Name, so CopyColumnWidthToGrid can match columns cloned by
 * CopyVisibleColumnsToGrid.
 */
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Xpf.Grid;

namespace ZalraVo.Terminal.Misc.Extensions
{
    public static class DevExpressGridControlExtension
    {
        /// <summary>
        /// The copy takes ActualWidth, the rendered width, so it keeps the on-screen size; other
        /// column settings are not carried over.
        /// </summary>
        public static GridColumn Copy(this GridColumn column)
        {
            var newColumn = new GridColumn
            {
                Name = column.Name,
                FieldName = column.FieldName,
                Header = column.Header,
                Width = column.ActualWidth
            };

            return newColumn;
        }

        public static void BestFitEachColumn(this GridControl grid)
        {
            // Throws InvalidCastException if the grid's view is not a TableView.
            var view = (TableView)grid.View;
            view.BestFitColumns();
            for (var i = 0; i < grid.Columns.Count; i++)
            {
                if (grid.Columns[i].Visible)
                {
                    view.BestFitColumn(grid.Columns[i]);
                    // Writing the fitted ActualWidth into Width keeps that size as an explicit
                    // width.
                    grid.Columns[i].Width = grid.Columns[i].ActualWidth;
                }
            }
        }

        public static void CopyVisibleColumnsToGrid(this GridControl grid, GridControl outputGrid)
        {
            foreach (var column in grid.Columns)
            {
                if (column.Visible)
                {
                    outputGrid.Columns.Add(column.Copy());
                }
            }
        }

        public static void CopyColumnWidthToGrid(this GridControl grid, GridControl outputGrid)
        {
            foreach (var column in outputGrid.Columns)
            {
                var sourceColumn = grid.Columns.FirstOrDefault(c => c.Name == column.Name);
                if (sourceColumn != null)
                {
                    // Each matched column gets 15 extra units, e.g. source 100 becomes 115;
                    // columns with no matching name keep their width.
                    column.Width = sourceColumn.ActualWidth + 15;
                }
            }
        }

        public static ObservableCollection<T> GetSource<T>(this GridControl grid)
            where T : class
        {
            var observableCollection = new ObservableCollection<T>();

            for (var i = 0; i < grid.VisibleRowCount; i++)
            {
                var rowHandle = grid.GetRowHandleByVisibleIndex(i);
                var obj = grid.GetRow(rowHandle) as T;
                // Rows that are not T are skipped, and Contains drops duplicates while keeping
                // display order.
                if (obj != null && !observableCollection.Contains(obj))
                {
                    observableCollection.Add(obj);
                }
            }

            return observableCollection;
        }
    }
}
