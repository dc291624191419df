/*
 * Window that asks for the password of an already configured algo server, backed by its own view
 * model. The view model's connect and cancel events become a DialogResult of true or false and
 * close the window. The caller then reads Password and IsSavePassword.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using ZalraVo.Terminal.Common.BusinessObjects;


namespace ZalraVo.Terminal.PagesCollection.Algo.Login
{
    public partial class AlgoServerPasswordDialog : Window
    {
        private readonly AlgoServerPasswordDialogViewModel _viewModel;

        public ProtectedString Password => _viewModel.ProtectedPassword;
        public bool IsSavePassword => _viewModel.IsSavePassword;

        public AlgoServerPasswordDialog(AlgoServerConfig config)
        {
            InitializeComponent();

            _viewModel = new AlgoServerPasswordDialogViewModel(config);
            _viewModel.ConnectEvent += ViewModelOnConnectEvent;
            _viewModel.CloseEvent += ViewModelOnCloseEvent;

            // DataContext is set only after the event handlers are attached.
            DataContext = _viewModel;
        }

        private void ViewModelOnConnectEvent(object sender, System.EventArgs e)
        {
            DialogResult = true;
            this.Close();
        }

        private void ViewModelOnCloseEvent(object sender, System.EventArgs e)
        {
            DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Selecting all text when focus arrives means typing replaces any prefilled password.
        /// </summary>
        private void PasswordBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var control = sender as ControlsLibrary.EyePasswordBox.EyePasswordBox;
            control?.SelectAll();
        }

        /// <summary>
        /// Runs on every close path, including the title-bar button, detaching the handlers and
        /// disposing the view model.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_viewModel != null)
            {
                _viewModel.ConnectEvent -= ViewModelOnConnectEvent;
                _viewModel.CloseEvent -= ViewModelOnCloseEvent;

                _viewModel.Dispose();
            }
        }
    }
}
