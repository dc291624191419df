/*
 * Code-behind that loads the XAML, creates a ClockTableViewModel from the given controller and
 * makes it the DataContext, so every binding in the view resolves against it.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Gauges;
using ZalraVo.Terminal.ControlsLibrary.ClockTable.ViewModels;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.ControlsLibrary.ClockTable.Views
{
    /// <summary>
    /// Interaction logic for ClockTableView.xaml
    /// </summary>
    public partial class ClockTableView : UserControl
    {
        #region Properties

        /// <summary>
        /// Exposed internally so that ClockTableContentPane can reset it when the pane closes.
        /// </summary>
        internal ClockTableViewModel ClockTableViewModel { get; }

        #endregion

        #region Constructors

        public ClockTableView(IController controller)
        {
            InitializeComponent();

            ClockTableViewModel = new ClockTableViewModel(controller);
            DataContext = ClockTableViewModel;
        }

        #endregion
    }
}
