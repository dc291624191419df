/*
 * Puts a read-only, headerless two-column grid of label and value rows into a fixed-width window.
 * Subclasses supply the title and the rows through the constructor.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Core.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.News
{
    /// <summary>
    /// A window that lists the properties of one news event, a label and its value per row.
    /// </summary>
    public abstract class DetailsWindow : Window
    {
        protected DetailsWindow(string title, IEnumerable<PropertyRow> rows)
        {
            Title = title;
            Width = 480;
            // The height follows the number of rows until MaxHeight stops it at 700.
            SizeToContent = SizeToContent.Height;
            MaxHeight = 700;
            ShowInTaskbar = false;

            // The rows are copied once here, so a lazy sequence is enumerated only at construction
            // and later changes to the source do not reach the grid.
            var grid = new DataGrid
            {
                ItemsSource = new List<PropertyRow>(rows),
                AutoGenerateColumns = false,
                IsReadOnly = true,
                HeadersVisibility = DataGridHeadersVisibility.None,
                Margin = new Thickness(8)
            };
            grid.Columns.Add(new DataGridTextColumn { Binding = new System.Windows.Data.Binding(nameof(PropertyRow.Name)) });
            // The star width gives the value column all the width that the name column leaves.
            grid.Columns.Add(new DataGridTextColumn { Binding = new System.Windows.Data.Binding(nameof(PropertyRow.Value)), Width = new DataGridLength(1, DataGridLengthUnitType.Star) });
            Content = grid;
        }
    }
}
