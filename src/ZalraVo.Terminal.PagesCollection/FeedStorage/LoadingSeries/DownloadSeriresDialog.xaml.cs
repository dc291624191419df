/*
 * Code-behind that creates a DownloadSeriresViewModel as the window's DataContext and turns its
 * events into window actions. A notification opens an owned, centred OK dialog, a close request
 * closes the window, and an export request is passed on through ExportSeriesEvent. When the window
 * closes, the three handlers are detached and the view model is disposed.
 */
using System.ComponentModel;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using System.Windows;

namespace ZalraVo.Terminal.PagesCollection.FeedStorage.LoadingSeries
{
    public partial class DownloadSeriresDialog
    {
        private readonly DownloadSeriresViewModel _viewModel;

        public event FeedStorageSymbolSeriesEventHandler ExportSeriesEvent;


        public DownloadSeriresDialog(IController controller, ISymbolKey symbolKey)
        {
            InitializeComponent();
            _viewModel = new DownloadSeriresViewModel(controller, symbolKey);
            _viewModel.NotificationEvent += ViewModelOnNotificationEvent;
            _viewModel.CloseEvent += ViewModelOnCloseEvent;
            _viewModel.ExportSeriesEvent += ViewModelOnExportSeriesEvent;

            DataContext = _viewModel;
        }

        private void ViewModelOnNotificationEvent(string message)
        {
            var result = new OkDialog(message, WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "downloadSeries"), System.Drawing.SystemIcons.Information)
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };

            // Show opens the dialog modelessly, so it does not block this window or the view model
            // raising the notification.
            result.Show();
        }

        private void ViewModelOnCloseEvent()
        {
            Close();
        }

        private void ViewModelOnExportSeriesEvent(IStorageSeries series)
        {
            ExportSeriesEvent?.Invoke(series);
        }


        /// <summary>
        /// Handlers are detached before Dispose, so nothing raised during disposal reaches a window
        /// that is already closing.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (_viewModel == null)
                return;

            _viewModel.NotificationEvent -= ViewModelOnNotificationEvent;
            _viewModel.CloseEvent -= ViewModelOnCloseEvent;
            _viewModel.ExportSeriesEvent -= ViewModelOnExportSeriesEvent;
            _viewModel.Dispose();
        }
    }
}
