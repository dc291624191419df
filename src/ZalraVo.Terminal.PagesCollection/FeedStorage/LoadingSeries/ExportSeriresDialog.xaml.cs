/*
 * Hosts the series export view model as this window's data context, shows its notifications in an
 * owned OK dialog, closes the window when it raises its close event, and lets the user pick the
 * target file through a save dialog. The view model is created and its events are wired before
 * InitializeComponent, so the bindings have a data context from the start. When the window closes,
 * both handlers are detached and the view model is disposed.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.PagesCollection.Algo.Common;

namespace ZalraVo.Terminal.PagesCollection.FeedStorage.LoadingSeries
{
    public partial class ExportSeriresDialog : Window
    {
        private readonly ExportSeriresViewModel _viewModel;

        public ExportSeriresDialog(IController controller, IStorageSeries storageSeries)
        {
            _viewModel = new ExportSeriresViewModel(controller, storageSeries);
            _viewModel.NotificationEvent += ViewModelOnNotificationEvent;
            _viewModel.CloseEvent += ViewModelOnCloseEvent;
            DataContext = _viewModel;
            InitializeComponent();
        }

        /// <summary>
        /// Uses Show rather than ShowDialog, so the message box is modeless. Owner and CenterOwner
        /// place it over this window, and the title comes from the view model.
        /// </summary>
        private void ViewModelOnNotificationEvent(string message, string title)
        {
            new OkDialog(message, title, System.Drawing.SystemIcons.Information)
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            }
            .Show();
        }
        private void ViewModelOnCloseEvent()
        {
            Close();
        }

        #region Window handler

        /// <summary>
        /// Runs however the window closes, whether by the view model's close event or by the user.
        /// Detaching the handlers before disposal keeps the view model from holding or calling into
        /// this closed window.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (_viewModel != null)
            {
                _viewModel.NotificationEvent -= ViewModelOnNotificationEvent;
                _viewModel.CloseEvent -= ViewModelOnCloseEvent;
                _viewModel.Dispose();
            }
        }

        /// <summary>
        /// The dialog is seeded with the view model's folder, file name and format filter. On OK,
        /// the full path is split back into folder and name, and each setter raises a FilePath
        /// change. Cancelling leaves both values as they were.
        /// </summary>
        private void SelectFileButton_Click(object sender, RoutedEventArgs e)
        {
            var saveFileDialog = new System.Windows.Forms.SaveFileDialog()
            {
                InitialDirectory = _viewModel.FolderPath,
                FileName = _viewModel.FileName,
                Title = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "exportSeries"),
                Filter = _viewModel.Filter,
            };

            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _viewModel.FolderPath = Path.GetDirectoryName(saveFileDialog.FileName);
                _viewModel.FileName = Path.GetFileName(saveFileDialog.FileName);
            }
        }

        #endregion
    }
}
