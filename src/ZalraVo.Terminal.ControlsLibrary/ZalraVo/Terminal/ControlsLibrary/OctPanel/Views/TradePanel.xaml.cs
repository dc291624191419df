/*
 * Code-behind for a WPF user control that only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace ZalraVo.Terminal.ControlsLibrary.OctPanel.Views
{
    public partial class TradePanel : UserControl
    {
        public TradePanel()
        {
            InitializeComponent();
        }
    }
}
