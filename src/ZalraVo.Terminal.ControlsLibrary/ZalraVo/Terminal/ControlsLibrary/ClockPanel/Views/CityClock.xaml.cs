/*
 * Code-behind for a WPF user control whose content is defined entirely in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalraVo.Terminal.ControlsLibrary.ClockPanel.Views
{
    /// <summary>
    /// Interaction logic for CityClock.xaml
    /// </summary>
    public partial class CityClock : UserControl
    {
        public CityClock()
        {
            // Builds the control's elements from its XAML markup.
            InitializeComponent();
        }
    }
}
