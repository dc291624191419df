/*
 * A WPF window for setting up an algo plugin, built either from a server name, account id and
 * plugin key or from an existing bot. Each variant creates an AlgoPluginSetupDialogViewModel,
 * subscribes to its events and makes it the DataContext. Add-account, upload-package and
 * bot-status requests from the view model are passed on through this window's own events. Submit
 * and close requests close the window, and notifications appear as owned, non-modal OK dialogs.
 * When the window closes, it removes its handlers and disposes the view model.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.PagesCollection.Algo.Common;

namespace ZalraVo.Terminal.PagesCollection.Algo.Setup
{
    /// <summary>
    /// Interaction logic for AlgoPluginSetupDialog.xaml
    /// </summary>
    public partial class AlgoPluginSetupDialog : Window
    {
        /// <summary>
        /// Handlers receive this dialog as the sender, along with the server model that the view
        /// model reported.
        /// </summary>
        public delegate void WindowServerEventHandler(System.Windows.Window sender, IAlgoServerModel serverModel);

        public event WindowServerEventHandler AddAccountEvent;
        public event WindowServerEventHandler UploadPackageEvent;
        public event AlgoServerBotEventHandler OpenBotStatusDialogEvent;

        private readonly AlgoPluginSetupDialogViewModel _viewModel;

        public object Key { get; set; }

        /// <summary>
        /// Only loads the XAML. Both public constructors chain here, so the named controls exist
        /// before the view model is created and bound.
        /// </summary>
        private AlgoPluginSetupDialog()
        {
            InitializeComponent();
        }

        public AlgoPluginSetupDialog(ZalraVo.Terminal.Common.Interfaces.IController controller, string serverName, string accountId, AlgoPluginKey pluginKey)
            : this()
        {
            _viewModel = new AlgoPluginSetupDialogViewModel(controller, serverName, accountId, pluginKey);
            // Each subscription here is matched by one in UnsubscribeViewModel, which runs from
            // Window_Closing. Any handler added to one list must be added to the other.
            SubscribeViewModel(_viewModel);
            DataContext = _viewModel;
        }

        public AlgoPluginSetupDialog(ZalraVo.Terminal.Common.Interfaces.IController controller, string serverName, IAlgoBot bot)
            : this()
        {
            _viewModel = new AlgoPluginSetupDialogViewModel(controller, serverName, bot);
            SubscribeViewModel(_viewModel);
            DataContext = _viewModel;
        }

        private void SubscribeViewModel(AlgoPluginSetupDialogViewModel viewModel)
        {
            viewModel.AddAccountEvent += ViewModelOnAddAccountEvent;
            viewModel.UploadPackageEvent += ViewModelOnUploadPackageEvent;
            viewModel.SubmitEvent += ViewModelOnSubmitEvent;
            viewModel.CloseEvent += ViewModelOnCloseEvent;
            viewModel.NotificationEvent += ViewModelOnNotificationEvent;
            viewModel.OpenBotStatusDialogEvent += ViewModelOnOpenBotStatusDialogEvent;
        }

        private void UnsubscribeViewModel(AlgoPluginSetupDialogViewModel viewModel)
        {
            viewModel.AddAccountEvent -= ViewModelOnAddAccountEvent;
            viewModel.UploadPackageEvent -= ViewModelOnUploadPackageEvent;
            viewModel.SubmitEvent -= ViewModelOnSubmitEvent;
            viewModel.CloseEvent -= ViewModelOnCloseEvent;
            viewModel.NotificationEvent -= ViewModelOnNotificationEvent;
            viewModel.OpenBotStatusDialogEvent -= ViewModelOnOpenBotStatusDialogEvent;
        }

        /// <summary>
        /// The view model's event carries no sender, so the window supplies itself when it raises
        /// AddAccountEvent. UploadPackageEvent below works the same way.
        /// </summary>
        private void ViewModelOnAddAccountEvent(IAlgoServerModel serverModel)
        {
            AddAccountEvent?.Invoke(this, serverModel);
        }

        private void ViewModelOnUploadPackageEvent(IAlgoServerModel serverModel)
        {
            UploadPackageEvent?.Invoke(this, serverModel);
        }

        /// <summary>
        /// Submit and close both just close the window. The resulting Closing event then does the
        /// cleanup.
        /// </summary>
        private void ViewModelOnSubmitEvent(object sender, EventArgs e)
        {
            Close();
        }

        private void ViewModelOnCloseEvent(object sender, EventArgs e)
        {
            Close();
        }

        private void ViewModelOnNotificationEvent(string message, string title)
        {
            var dialog = new OkDialog(message, title, null, null, null);
            dialog.Owner = this;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Show is used rather than ShowDialog, so this window stays usable. Setting Owner
            // keeps the notice centered on this window and tied to it.
            dialog.Show();
        }

        private void ViewModelOnOpenBotStatusDialogEvent(ZalraVo.Terminal.Common.Interfaces.IAlgoServerModel serverModel, string botId)
        {
            OpenBotStatusDialogEvent?.Invoke(serverModel, botId);
        }

        /// <summary>
        /// The null check covers a window built only through the private constructor. Handlers are
        /// detached before Dispose is called on the view model.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (_viewModel != null)
            {
                UnsubscribeViewModel(_viewModel);
                _viewModel.Dispose();
            }
        }

        /// <summary>
        /// When the inputs tab becomes invisible, the selection moves to the first tab so a hidden
        /// tab is not left selected. This only happens if the tab control has items. Any exception
        /// is swallowed.
        /// </summary>
        private void tabInputs_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (!tabInputs.IsVisible && tabControl.Items.Count > 0)
                    tabControl.SelectedIndex = 0;
            }
            catch
            {

            }
        }
    }
}
