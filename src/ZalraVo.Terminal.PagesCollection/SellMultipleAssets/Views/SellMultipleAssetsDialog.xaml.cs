/*
 * Shows a window for selling several selected assets at once. The constructor builds the view
 * model from the controller, the sell manager and the selected asset names, and gives it two
 * callbacks: one asks the user to confirm the sell requests in a modal dialog, the other shows a
 * warning message. The view model closes the window by raising CloseEvent. Closing unhooks that
 * event and disposes the view model.
 */
using System.Collections.Generic;
using System.Windows;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.PagesCollection.SellMultipleAssets.ViewModels;
using ViewModel = ZalraVo.Terminal.PagesCollection.SellMultipleAssets.ViewModels.SellMultipleAssetsViewModel;

namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets.Views
{
    /// <summary>
    /// Interaction logic for SellMultipleAssetsDialog.xaml
    /// </summary>
    public partial class SellMultipleAssetsDialog : Window
    {
        private ViewModel _viewModel;

        public SellMultipleAssetsDialog(
            IController controller,
            ISellMultipleAssetsManager sellMultipleAssetsManager,
            IEnumerable<string> selectedAssets
            )
        {
            _viewModel = new ViewModel(
                controller,
                sellMultipleAssetsManager,
                selectedAssets,
                ConfirmSellAssets,
                ShowNotification);
            _viewModel.CloseEvent += ViewModel_CloseEvent;
            InitializeComponent();

            // The DataContext is set after InitializeComponent because sellAllAssetsView exists
            // only once the XAML has loaded.
            sellAllAssetsView.DataContext = _viewModel;
        }

        private bool ConfirmSellAssets(IReadOnlyCollection<SellAssetRequest> requests)
        {
            var dialogResult = new ConfirmSellAssetsDialog(requests) { Owner = this }.ShowDialog();
            // ShowDialog returns a bool?, so a null or false result both count as declined.
            return dialogResult.HasValue && dialogResult.Value;
        }

        private void ShowNotification(string message)
        {
            new OkDialog(
                message,
                WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "sellMultipleAssets", null),
                System.Drawing.SystemIcons.Warning
                )
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                MinHeight = 150,
                Width = 450,
            }.ShowDialog();
        }

        private void ViewModel_CloseEvent()
            => this.Close();

        private void Window_Closing(System.Object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Unsubscribing before disposing keeps the view model from holding on to this window.
            // Setting the field to null makes a second Closing do nothing.
            if (_viewModel != null)
            {
                _viewModel.CloseEvent -= ViewModel_CloseEvent;
                _viewModel.Dispose();
                _viewModel = null;
            }
        }
    }
}
