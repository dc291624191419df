/*
 * Code-behind for a WPF dialog that builds its view model from a controller and server name,
 * optionally narrowed to a bot instance and folder, and binds it as the DataContext. Notices
 * raised by the view model appear as non-modal OK dialogs owned by this window. On closing, the
 * handler is detached and the view model disposed. The grid's Size column shows each file's
 * SizeStr text.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.ControlsLibrary.ExtendedControls;
using ZalraVo.Terminal.PagesCollection.Algo.Common;

namespace ZalraVo.Terminal.PagesCollection.Algo.FilesManagement
{
    public partial class AlgoFilesManagementDialog
    {
        private readonly AlgoFilesManagementDialogViewModel _viewModel;

        /// <summary>
        /// Both public constructors chain here, so the XAML is loaded before the view model and
        /// DataContext are set.
        /// </summary>
        private AlgoFilesManagementDialog()
        {
            InitializeComponent();
        }

        public AlgoFilesManagementDialog(IController controller, string serverName)
            : this()
        {
            _viewModel = new AlgoFilesManagementDialogViewModel(controller, serverName);
            _viewModel.NotificationEvent += ViewModelOnNotificationEvent;

            DataContext = _viewModel;
        }

        private void ViewModelOnNotificationEvent(string message, string title)
        {
            // Show rather than ShowDialog, so a notice does not block the dialog; Owner keeps it
            // tied to this window.
            var dialog = new OkDialog(message, title) { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterScreen, MinHeight = 150, Width = 450 };
            dialog.Show();
        }

        /// <summary>
        /// This overload also subscribes to NotificationEvent, so its notices pop up.
        /// </summary>
        public AlgoFilesManagementDialog(IController controller, string serverName, string botInstanceId, AlgoPluginFolderId folderId)
            : this()
        {
            _viewModel = new AlgoFilesManagementDialogViewModel(controller, serverName, botInstanceId, folderId);
            _viewModel.NotificationEvent += ViewModelOnNotificationEvent;

            DataContext = _viewModel;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The field is unset only if the private constructor ran alone.
            if (_viewModel != null)
            {
                // Detaching first drops the view model's reference to this window's handler before
                // disposal.
                _viewModel.NotificationEvent -= ViewModelOnNotificationEvent;
                _viewModel.Dispose();
            }
        }

        private void FilesGridControl_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Only the Size column is rewritten, and only for rows that are file view models; all
            // other cells keep the grid's default text.
            if (e.Column.FieldName == nameof(AlgoBotFileViewModel.Size))
            {
                var file = e.Row as AlgoBotFileViewModel;
                if (file != null)
                {
                    e.DisplayText = file.SizeStr;
                }
            }
        }
    }
}
