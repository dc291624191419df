/*
 * Window that hosts a DownloadPackageDialogViewModel for a server and an optional preselected
 * package. The constructor subscribes to the view model's submit, close and notification events
 * before binding DataContext and loading the XAML. Submit and close both just close the window,
 * and Window_Closing detaches the handlers and disposes the view model. The file picker fills a
 * Windows Forms save dialog from the view model's base directory and file name, then writes the
 * chosen path back to TargetPackagePath.
 */
using System;
using System.ComponentModel;
using System.Windows;
using ZalraVo.Terminal.Common.Interfaces;
using DevExpress.Xpf.Core;
using ZalraVo.Terminal.PagesCollection.Algo.Common;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;
using DevExpress.Mvvm;
using Grid = System.Windows.Controls.Grid;
using MessageBox = System.Windows.MessageBox;

namespace ZalraVo.Terminal.PagesCollection.Algo.AlgoPackages
{
    /// <summary>
    /// Interaction logic for DownloadPackageDialog.xaml
    /// </summary>
    public partial class DownloadPackageDialog : Window
    {
        private readonly DownloadPackageDialogViewModel _viewModel;

        public DownloadPackageDialog(IAlgoServerModel serverModel, AlgoPackageInfo package = null)
        {
            // The view model is created before InitializeComponent so that bindings find the
            // DataContext from the start.
            _viewModel = new DownloadPackageDialogViewModel(serverModel, package);
            _viewModel.SubmitEvent += ViewModelOnSubmitEvent;
            _viewModel.CloseEvent += ViewModelOnCloseEvent;
            _viewModel.NotificationEvent += ViewModelOnNotificationEvent;

            DataContext = _viewModel;

            InitializeComponent();
        }

        private void ViewModelOnSubmitEvent(object sender, EventArgs e)
        {
            Close();
        }

        private void ViewModelOnCloseEvent(object sender, EventArgs e)
        {
            Close();
        }

        private void ViewModelOnNotificationEvent(string message)
        {
            // Shown without blocking and owned by this window, so it centres on the dialog and the
            // download dialog stays usable. The title uses a null culture.
            new OkDialog(message, LocalizeDictionary.GetLocalizedString("Strings", "downloadPackage", null)) { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner }.Show();
        }

        /// <summary>
        /// Runs for every way of closing, including submit, so cleanup happens once here. The view
        /// model is not used again afterwards.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (_viewModel != null)
            {
                _viewModel.SubmitEvent -= ViewModelOnSubmitEvent;
                _viewModel.CloseEvent -= ViewModelOnCloseEvent;
                _viewModel.NotificationEvent -= ViewModelOnNotificationEvent;
                _viewModel.Dispose();
            }
        }

        public void UpdateLanguage()
        {
            _viewModel?.UpdateLanguage();
        }

        private void SelectFileButton_Click(object sender, RoutedEventArgs e)
        {
            if (_viewModel == null)
                return;

            // The suggested folder and file name come from the view model.
            _viewModel.GetBaseDirectoryAndFileName(out var basePath, out var fileName);

            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.InitialDirectory = basePath;
            saveFileDialog.FileName = fileName;
            saveFileDialog.Title = LocalizeDictionary.GetLocalizedString("Strings", "downloadPackage", Config.Instance.CurrentCulture);
            saveFileDialog.Filter = LocalizeDictionary.GetLocalizedString("Strings", "algoFilter", Config.Instance.CurrentCulture);
            // Cancelling leaves TargetPackagePath unchanged. The title and filter use the
            // configured current culture, unlike the notification title.
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _viewModel.TargetPackagePath = saveFileDialog.FileName;
            }
        }
    }
}
