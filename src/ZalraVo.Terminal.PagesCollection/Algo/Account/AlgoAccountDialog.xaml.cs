/*
 * Runs the dialog for creating or editing an algo account by building a view model from the given
 * server model, credentials and account id, binding the window to it, and reacting to its submit,
 * close and credential-test events. Submit and close both just close the window. Closing detaches
 * those handlers and disposes the view model, so the view model's lifetime ends with the window.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.ControlsLibrary.EyePasswordBox;
using WPFLocalizeExtension.Engine;
using static ZalraVo.Terminal.PagesCollection.Algo.Account.AlgoAccountDialogViewModel;

namespace ZalraVo.Terminal.PagesCollection.Algo.Account
{
    /// <summary>
    /// Interaction logic for AlgoAccountDialog.xaml
    /// </summary>
    public partial class AlgoAccountDialog : Window
    {
        private readonly AlgoAccountDialogViewModel _viewModel;

        public AlgoAccountDialog(IAlgoServerModel serverModel, bool isNewAccount, AlgoAccountCredentials credentials = null, string accountId = null)
        {
            _viewModel = new AlgoAccountDialogViewModel(serverModel, isNewAccount, credentials, accountId);
            _viewModel.SubmitEvent += ViewModelOnSubmitEvent;
            _viewModel.CloseEvent += ViewModelOnCloseEvent;
            _viewModel.TestCredentialsResultEvent += ViewModelOTestCredentialsResultEvent;

            // DataContext is assigned before InitializeComponent so that bindings created while
            // the XAML loads resolve against the view model straight away.
            this.DataContext = _viewModel;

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

        private void ViewModelOTestCredentialsResultEvent(bool result, string message)
        {
            var title = LocalizeDictionary.GetLocalizedString("Strings", "credentialsTesting", (CultureInfo)null);
            var icon = result ? System.Drawing.SystemIcons.Information : System.Drawing.SystemIcons.Exclamation;
            // The test result appears in a non-modal box opened with Show and centred on this
            // dialog. It shows the view model's message with an information icon on success and an
            // exclamation icon on failure.
            var dialog = new OkDialog(message, title, icon, 400, 210)
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            dialog.Show();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (_viewModel != null)
            {
                // Handlers are detached before Dispose so a disposed view model cannot call back
                // into the closing window.
                _viewModel.SubmitEvent -= ViewModelOnSubmitEvent;
                _viewModel.CloseEvent -= ViewModelOnCloseEvent;
                _viewModel.TestCredentialsResultEvent -= ViewModelOTestCredentialsResultEvent;

                _viewModel.Dispose();
            }
        }

        private void PasswordBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (sender is EyePasswordBox box)
            {
                box.SelectAll();
            }
        }

        public void UpdateLanguage()
        {
            _viewModel?.UpdateLanguage();
        }
    }
}
