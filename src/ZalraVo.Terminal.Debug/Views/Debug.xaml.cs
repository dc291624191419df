/*
 * Code-behind for a debug log view with a DataGrid. It keeps the view model's selection list in
 * step with the grid, and lets Ctrl+G toggle grid lines, saving the choice in the shared Config
 * instance.
 */
using System.Windows.Controls;
using System.Windows.Input;
using ZalraVo.Terminal.Debug.ViewModels;
using ZalraVo.Terminal.Logger.LogWriters;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Debug.Views
{
    public partial class Debug : UserControl
    {
        public Debug()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataGrid.SelectedItems can't be bound, so the grid's selection is mirrored into the
        /// view model's SelectedItems, which the copy command reads.
        /// </summary>
        private void debugDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // If the DataContext is not a DebugViewModel, for example before it is set, the
            // handler does nothing.
            var viewModel = DataContext as DebugViewModel;
            if (viewModel == null)
                return;

            // Removals run before additions, so an item that is both removed and added in one
            // event ends up in the list.
            foreach (LogItemsControlWriter.Item item in e.RemovedItems)
                viewModel.SelectedItems.Remove(item);
            foreach (LogItemsControlWriter.Item item in e.AddedItems)
                viewModel.SelectedItems.Add(item);
        }

        private void Debug_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Modifiers must be exactly Control, so Ctrl+Shift+G does not toggle.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Control)
            {
                if (e.Key == Key.G && debugDataGrid != null)
                {
                    // Any setting other than All, such as Horizontal, switches to All.
                    if (debugDataGrid.GridLinesVisibility == DataGridGridLinesVisibility.All)
                    {
                        Config.Instance.ToolBox.Debug.GridLines = false;
                        debugDataGrid.GridLinesVisibility = DataGridGridLinesVisibility.None;
                    }
                    else
                    {
                        Config.Instance.ToolBox.Debug.GridLines = true;
                        debugDataGrid.GridLinesVisibility = DataGridGridLinesVisibility.All;
                    }

                    debugDataGrid.Focus();
                }

                // Every Ctrl-only key is marked handled here, not just Ctrl+G.
                e.Handled = true;
            }
        }
    }
}
