/*
 * Hosts the symbol manager view model in a window and acts as a relay between the two. The window
 * forwards the view model's download, import, export and symbol-config requests to the window's
 * own public events. It turns notifications into small dialogs and scrolls the grid to the newly
 * selected symbol. The view model closes the window by raising CloseWindow. All subscriptions are
 * made in the constructor and undone in Window_Closing, which also disposes the view model, so a
 * closed dialog cannot be shown again with the same view model.
 */
using System.Windows;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.PagesCollection.FeedStorage.Common;
using ZalraVo.Terminal.Misc;

namespace ZalraVo.Terminal.PagesCollection.FeedStorage.SymbolManager
{
    public partial class SymbolManagerDialog : Window
    {
        private SymbolManagerViewModel _viewModel;

        #region Events

        public event FeedStorageSymbolEventHandler DownloadSeriesEvent;

        public event FeedStorageSymbolEventHandler ImportSeriesEvent;

        public event FeedStorageSymbolSeriesEventHandler ExportSeriesEvent;

        public event FeedStorageSymbolConfigEventHandler SymbolConfigEvent;

        #endregion

        #region Constructor

        public SymbolManagerDialog(IController controller, ISymbolKey symbolKey = null)
        {
            // symbolKey may be null, and it is passed on to the view model unchanged.
            _viewModel = new SymbolManagerViewModel(controller, symbolKey);

            _viewModel.CloseWindow += ViewModelOnCloseWindow;
            _viewModel.NotificationEvent += ViewModelOnNotificationEvent;
            _viewModel.SelectedSymbolChanged += ScrollIntoView;
            _viewModel.DownloadSeriesEvent += ViewModelOnDownloadSeriesEvent;
            _viewModel.ImportSeriesEvent += ViewModelOnImportSeriesEvent;
            _viewModel.ExportSeriesEvent += ViewModelOnExportSeriesEvent;
            _viewModel.SymbolConfigEvent += ViewModelOnSymbolConfigEvent;
            // DataContext is assigned before InitializeComponent, so the bindings created while
            // the XAML loads resolve against the view model straight away.
            DataContext = _viewModel;
            InitializeComponent();
        }

        #endregion

        #region Event's Handlers

        private void ViewModelOnCloseWindow()
        {
            Close();
        }

        private void ScrollIntoView(SymbolDataViewModel item)
        {
            // The selection may be cleared and arrive as null, and the grid is not scrolled then.
            if (item != null)
                symbolsDataGrid.ScrollIntoView(item);
        }

        /// <summary>
        /// TreeView.SelectedItem can't be bound, so the chosen category or asset-type group is
        /// handed to the view model here.
        /// </summary>
        private void symbolsGroupsTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _viewModel.SelectedCategory = e.NewValue;
        }

        private void ViewModelOnDownloadSeriesEvent(ISymbolKey symbolKey)
        {
            // When nothing is subscribed to the window's event, the request from the view model is
            // dropped silently. The same applies to the other relays.
            DownloadSeriesEvent?.Invoke(symbolKey);
        }

        private void ViewModelOnImportSeriesEvent(ISymbolKey symbolKey)
        {
            ImportSeriesEvent?.Invoke(symbolKey);
        }

        private void ViewModelOnExportSeriesEvent(IStorageSeries series)
        {
            ExportSeriesEvent?.Invoke(series);
        }

        private void ViewModelOnNotificationEvent(string message, string title)
        {
            // Show rather than ShowDialog, so the notification does not block the manager. It is
            // owned by this window and centred over it.
            new OkDialog(message, title, System.Drawing.SystemIcons.Information) { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner }.Show();
        }

        private void ViewModelOnSymbolConfigEvent(Symbol symbolConfig, bool isAddNew)
        {
            SymbolConfigEvent?.Invoke(symbolConfig, isAddNew);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Removes exactly the handlers added in the constructor, so the view model keeps no
            // references back to this window after it closes.
            _viewModel.CloseWindow -= ViewModelOnCloseWindow;
            _viewModel.NotificationEvent -= ViewModelOnNotificationEvent;
            _viewModel.SelectedSymbolChanged -= ScrollIntoView;
            _viewModel.DownloadSeriesEvent -= ViewModelOnDownloadSeriesEvent;
            _viewModel.ImportSeriesEvent -= ViewModelOnImportSeriesEvent;
            _viewModel.ExportSeriesEvent -= ViewModelOnExportSeriesEvent;
            _viewModel.SymbolConfigEvent -= ViewModelOnSymbolConfigEvent;

            // Disposed last, after the handlers are detached, so nothing it raises while disposing
            // reaches this window.
            _viewModel.Dispose();
        }

        #endregion
    }
}
