/*
 * Hosts the symbol editor window around a SymbolEditorViewModel, which it builds from the
 * controller, symbol and create flag and sets as the DataContext. It reacts to the view model's
 * events by showing an owned information dialog or closing itself. Binding validation errors are
 * counted on the view model as they come and go. On closing, both handlers are detached before the
 * view model is disposed.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.PagesCollection.Algo.Common;
using GridColumn = DevExpress.Xpf.Grid.GridColumn;

namespace ZalraVo.Terminal.PagesCollection.FeedStorage.SymbolEditor
{
    /// <summary>
    /// Interaction logic for SymbolEditorDialog.xaml
    /// </summary>
    public partial class SymbolEditorDialog : Window
    {
        private readonly SymbolEditorViewModel _viewModel;

        public SymbolEditorDialog(IController controller, ZalraVo.Terminal.Common.BusinessObjects.Symbol symbol = null, bool isCreateNew = true)
        {
            InitializeComponent();

            // Created after InitializeComponent, so the view model is in place before the
            // DataContext assignment below lets bindings resolve against it.
            _viewModel = new SymbolEditorViewModel(controller, symbol, isCreateNew);
   
            _viewModel.NotificationEvent += ViewModelOnNotificationEvent;
            _viewModel.CloseEvent += ViewModelOnCloseEvent;
            DataContext = _viewModel;
        }

        private void ViewModelOnNotificationEvent(string message, string title)
        {
            var dlg = new OkDialog(message, title, System.Drawing.SystemIcons.Information){ Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner};
            // Show is modeless, so the editor stays usable while the message is open.
            dlg.Show();
        }

        private void ViewModelOnCloseEvent()
        {
            Close();
        }

        /// <summary>
        /// Bindings that report their errors (NotifyOnValidationError) keep the view model's count
        /// of view errors, which holds Submit back while any is shown.
        /// </summary>
        private void Window_ValidationError(object sender, ValidationErrorEventArgs e)
        {
            // Any action other than Added decrements, so the count returns to zero only when each
            // added error has a matching removal.
            if (e.Action == ValidationErrorEventAction.Added)
                _viewModel.ViewValidationErrorCount++;
            else
                _viewModel.ViewValidationErrorCount--;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            _viewModel.NotificationEvent -= ViewModelOnNotificationEvent;
            _viewModel.CloseEvent -= ViewModelOnCloseEvent;
            // Handlers are removed first, so events raised during Dispose no longer reach this
            // window.
            _viewModel.Dispose();
        }
    }
}
