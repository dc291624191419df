/*
 * Code-behind for a WPF user control whose layout comes wholly from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalraVo.Terminal.ControlsLibrary.ClockPanel.Views
{
    /// <summary>
    /// Interaction logic for ClockPanel.xaml
    /// </summary>
    public partial class ClockPanel : UserControl
    {
        public ClockPanel()
        {
            // Named child elements stay null until this call builds them from XAML.
            InitializeComponent();
        }
    }
}
