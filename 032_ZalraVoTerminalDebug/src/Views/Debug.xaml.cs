using System.Windows.Controls;
using System.Windows.Input;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Debug.Views
{
    public partial class Debug : UserControl
    {
        public Debug()
        {
            InitializeComponent();
        }

        private void Debug_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Exact match, so Ctrl together with Shift or Alt skips this block.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Control)
            {
                if (e.Key == Key.G && debugDataGrid != null)
                {
                    // Any state other than All, such as Horizontal, switches to All.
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

                // Every plain-Ctrl key is marked handled, not only Ctrl+G, so none of them travel
                // past this panel.
                e.Handled = true;
            }
        }
    }
}
