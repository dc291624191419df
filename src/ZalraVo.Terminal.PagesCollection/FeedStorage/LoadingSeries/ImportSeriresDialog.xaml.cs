/*
 * Hosts the series import view model as this window's data context. It shows the view model's
 * messages in an owned OK dialog with a fixed import title, closes when the view model asks, and
 * lets the user pick an existing source file. Unlike the export dialog, InitializeComponent runs
 * before the view model is created and assigned as DataContext. When the window closes, the event
 * handlers are detached and the view model is disposed.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.PagesCollection.Algo.Common;

namespace ZalraVo.Terminal.PagesCollection.FeedStorage.LoadingSeries
{
    public partial class ImportSeriresDialog : Window
    {
        private readonly ImportSeriresViewModel _viewModel;

        public ImportSeriresDialog(IController controller, ISymbolKey symbolKey)
        {
            InitializeComponent();
            _viewModel = new ImportSeriresViewModel(controller, symbolKey);
            _viewModel.NotificationEvent += ViewModelOnNotificationEvent;
            _viewModel.CloseEvent += ViewModelOnCloseEvent;
            DataContext = _viewModel;
        }

        /// <summary>
        /// The view model passes only the message text, so the title is always the localized import
        /// caption. The dialog is modeless and centred on this window.
        /// </summary>
        private void ViewModelOnNotificationEvent(string message)
        {
            new OkDialog(
                    message,
                    WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "importSeries"),
                    System.Drawing.SystemIcons.Information)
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
        /// Runs however the window closes. Detaching before disposal keeps the view model from
        /// calling into this closed window.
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
        /// CheckFileExists and CheckPathExists make OK possible only for an existing file. With
        /// RestoreDirectory false, the process's current directory may stay at the chosen folder
        /// after the dialog closes. On OK, the full path is split into the view model's folder and
        /// name. Cancelling leaves them unchanged.
        /// </summary>
        private void SelectFileButton_Click(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog()
            {
                InitialDirectory = _viewModel.FolderPath,
                FileName = _viewModel.FileName,
                Title = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "importSeries"),
                CheckFileExists = true,
                CheckPathExists = true,
                Filter = _viewModel.Filter,
                FilterIndex = 0,
                RestoreDirectory = false,
            };

            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _viewModel.FolderPath = Path.GetDirectoryName(openFileDialog.FileName);
                _viewModel.FileName = Path.GetFileName(openFileDialog.FileName);
            }
        }

        #endregion
    }
}
