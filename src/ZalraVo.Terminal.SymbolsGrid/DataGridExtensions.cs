using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalraVo.Terminal.SymbolsGrid
{
    /// <summary>
    /// Finds grid rows by index and by pointer position, for drag-and-drop of rows.
    /// </summary>
    public static class DataGridExtensions
    {
        /// <summary>
        /// The row container at the index, or null when the index is out of range or the row is
        /// not generated (scrolled out of view).
        /// </summary>
        public static DataGridRow GetRowItem(this DataGrid grid, int index)
        {
            if (grid == null || index < 0 || index >= grid.Items.Count)
                return null;

            return grid.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
        }

        /// <summary>
        /// The index of the row under the pointer, or -1 when it is over no row. The position
        /// function is the event's GetPosition, which gives the pointer relative to an element.
        /// </summary>
        public static int GetRowIndexByMousePosition(this DataGrid grid, Func<IInputElement, Point> getPosition)
        {
            if (grid == null || getPosition == null)
                return -1;

            for (int i = 0; i < grid.Items.Count; i++)
            {
                var row = grid.GetRowItem(i);
                if (row == null)
                    continue;

                var position = getPosition(row);
                if (position.X >= 0 && position.Y >= 0 && position.X <= row.ActualWidth && position.Y <= row.ActualHeight)
                    return i;
            }

            return -1;
        }
    }
}
