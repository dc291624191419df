using System;
using System.Windows;

namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester.SetupPage
{
    /// <summary>
    /// The settings window of the tested plugin. The view model outlives the window: the setup
    /// page owns it and may open it again.
    /// </summary>
    public partial class BacktesterPluginSetupView : Window
    {
        public BacktesterPluginSetupView(BacktesterPluginSetupViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            Title = viewModel.Plugin.Descriptor?.UiDisplayName ?? viewModel.Plugin.Descriptor?.DisplayName;
            ViewModel.CloseEvent += ViewModelOnCloseEvent;
            DataContext = viewModel;
        }

        public BacktesterPluginSetupViewModel ViewModel { get; }

        private void ViewModelOnCloseEvent() => Close();

        protected override void OnClosed(EventArgs e)
        {
            ViewModel.CloseEvent -= ViewModelOnCloseEvent;
            base.OnClosed(e);
        }
    }
}
