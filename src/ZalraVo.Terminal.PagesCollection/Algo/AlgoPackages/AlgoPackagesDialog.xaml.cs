/*
 * Hosts the algo package view model in a dialog window and serves as the bridge between that view
 * model and the rest of the terminal. Upload and download requests from the view model are passed
 * on unchanged through this window's own events. Removal is handled here: the user confirms, the
 * server call runs, and errors are shown. The constructor attaches four view model handlers, and
 * Window_Closing detaches them and disposes the view model, so each dialog instance owns its view
 * model for its whole lifetime.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc;
using ZalraVo.Terminal.PagesCollection.Algo.AlgoPackages;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.Algo.AlgoPackages
{
    /// <summary>
    /// Interaction logic for AlgoPackagesDialog.xaml
    /// </summary>
    public partial class AlgoPackagesDialog : Window
    {
        /// <summary>
        /// Created in the constructor, used as the DataContext, and disposed when the window
        /// closes.
        /// </summary>
        private readonly AlgoPackagesDialogViewModel _viewModel;

        /// <summary>
        /// Raised whenever the view model asks for an upload, so that listeners outside the dialog
        /// do the actual work.
        /// </summary>
        public event AlgoServerEventHandler UploadPackageEvent;
        public event AlgoPackagesDialogViewModel.PackageEventHandler DownloadPackageEvent;

        public AlgoPackagesDialog(IAlgoServerModel serverModel)
        {
            InitializeComponent();

            _viewModel = new AlgoPackagesDialogViewModel(serverModel);
            _viewModel.CloseEvent += ViewModelOnCloseEvent;
            _viewModel.UploadPackageEvent += ViewModelOnUploadPackageEvent;
            _viewModel.DownloadPackageEvent += ViewModelOnDownloadPackageEvent;
            _viewModel.RemovePackageEvent += ViewModelOnRemovePackageEvent;

            // Set after the handlers are attached so the XAML bindings resolve against the view
            // model built just above.
            DataContext = _viewModel;
        }

        private void ViewModelOnCloseEvent(object sender, EventArgs e)
        {
            Close();
        }

        private void ViewModelOnUploadPackageEvent(IAlgoServerModel model)
        {
            UploadPackageEvent?.Invoke(model);
        }

        private void ViewModelOnDownloadPackageEvent(IAlgoServerModel serverModel, AlgoPackageInfo packageInfo)
        {
            DownloadPackageEvent?.Invoke(serverModel, packageInfo);
        }

        /// <summary>
        /// Declared async void because it is an event handler, so failures of RemovePackageAsync
        /// must be caught inside it and cannot reach the caller.
        /// </summary>
        private async void ViewModelOnRemovePackageEvent(IAlgoServerModel serverModel, AlgoPackageInfo packageInfo)
        {
            if (serverModel == null || packageInfo == null)
                return;

            // If Identity is null, the file name passed to string.Format is null and shows as
            // empty text in the prompt.
            var res = new YesNoDialog(string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAreYouSureToRemoveAlgoPackage"), packageInfo.Identity?.FileName),
                LocalizeDictionary.GetLocalizedString("Strings", "removePackage"),
                System.Drawing.SystemIcons.Question)
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            }
                .ShowDialog();

            // ShowDialog returns a nullable bool, so only an explicit true goes on with removal;
            // false or null cancels it.
            if (res.HasValue && res.Value)
            {
                try
                {
                    _viewModel.IsLoading = true;
                    await serverModel.RemovePackageAsync(packageInfo.PackageId);
                    // Resets the loading flag on success only; the catch block resets it when the
                    // call throws.
                    _viewModel.IsLoading = false;
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Failed to remove package '{0}' for algo server '{1}': {2}", packageInfo.PackageId, serverModel.Name, ex);

                    // Resets the loading state and shows the error through the window's
                    // dispatcher, so the UI is updated on the UI thread.
                    Dispatcher.Invoke(() =>
                    {
                        _viewModel.IsLoading = false;
                        ShowNotification(string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrErrorRemovingPackage"),
                            packageInfo.Identity?.FileName, ex.Message));
                    });
                }
            }
        }

        private void ShowNotification(string message)
        {
            var notificationWin = new OkDialog(message, LocalizeDictionary.GetLocalizedString("Strings", "algoPackages"), null, null, null)
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                MinHeight = 150d,
                Width = 450d
            };
            // Show rather than ShowDialog, so the error window is non-modal and the handler
            // returns at once.
            notificationWin.Show();
        }

        /// <summary>
        /// Detaching the handlers before disposing stops the view model from calling back into a
        /// closed window.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_viewModel != null)
            {
                _viewModel.CloseEvent -= ViewModelOnCloseEvent;
                _viewModel.UploadPackageEvent -= ViewModelOnUploadPackageEvent;
                _viewModel.DownloadPackageEvent -= ViewModelOnDownloadPackageEvent;
                _viewModel.RemovePackageEvent -= ViewModelOnRemovePackageEvent;
                _viewModel.Dispose();
            }
        }

        public void UpdateLanguage()
        {
            _viewModel?.UpdateLanguage();
        }

        /// <summary>
        /// Expands any item straight away when it collapses, so the tree node bound to this handler
        /// stays open.
        /// </summary>
        private void algoServerRootTreeItem_Collapsed(object sender, RoutedEventArgs e)
        {
            var item = sender as TreeViewItem;
            if (item != null)
            {
                item.IsExpanded = true;
            }
        }
    }
}
