/*
 * Shows a modal window bound to a view model created from the supplied controller. The view model
 * asks to close through CloseAction, which sets the dialog result and closes the window. The
 * closing handler then detaches that callback and resets the view model.
 */
using System.ComponentModel;
using System.Windows;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.PagesCollection.News
{
    /// <summary>
    /// Interaction logic for CalendarCountriesDialog.xaml
    /// </summary>
    public partial class CalendarCountriesDialog : Window
    {
        private CalendarCountriesViewModel _vm;

        public CalendarCountriesDialog(IController controller)
        {
            InitializeComponent();
            _vm = new CalendarCountriesViewModel(controller);
            _vm.CloseAction += VmOnCloseAction;
            DataContext = _vm;
        }

        private void Reset()
        {
            // Detach first, so a CloseAction raised after closing no longer reaches this window.
            _vm.CloseAction -= VmOnCloseAction;
            _vm.Reset();
        }

        private void VmOnCloseAction(bool result)
        {
            DialogResult = result;
            Close();
        }

        private void CalendarCountriesDialog_OnClosing(object sender, CancelEventArgs e)
        {
            Reset();
        }
    }
}
