/*
 * Runs the algo server login window around a view model built from the controller and an optional
 * config, which becomes its DataContext. A connect event closes the window with DialogResult true
 * and a close event closes it with false, so a ShowDialog caller can then read Config. On closing,
 * both handlers are detached and the view model is disposed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.PagesCollection.Algo.Login
{
    /// <summary>
    /// Interaction logic for AlgoServerLoginDialog.xaml
    /// </summary>
    public partial class AlgoServerLoginDialog : Window
    {
        private readonly AlgoServerLoginDialogViewModel _viewModel;

        /// <summary>
        /// Returns the view model's Model rather than a value held by the window.
        /// </summary>
        public AlgoServerConfig Config => _viewModel.Model;

        public AlgoServerLoginDialog(IController controller, AlgoServerConfig config = null)
        {
            InitializeComponent();
            _viewModel = new AlgoServerLoginDialogViewModel(controller, config);
            _viewModel.ConnectEvent += ViewModelOnConnectEvent;
            _viewModel.CloseEvent += ViewModelOnCloseEvent;
            DataContext = _viewModel;
        }

        private void ViewModelOnConnectEvent(object sender, EventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void ViewModelOnCloseEvent(object sender, EventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void PasswordBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Selecting the whole password on focus lets new typing replace it; focus on any other
            // control type does nothing.
            if (sender is ControlsLibrary.EyePasswordBox.EyePasswordBox passwordBox)
            {
                passwordBox.SelectAll();
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Both handlers are detached before Dispose, so no later connect or close event
            // reaches a window that is already closing.
            if (_viewModel != null)
            {
                _viewModel.ConnectEvent -= ViewModelOnConnectEvent;
                _viewModel.CloseEvent -= ViewModelOnCloseEvent;
                _viewModel.Dispose();
            }
        }
    }
}
