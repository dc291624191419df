/*
 * Keeps a lock-guarded list of per-server view models in step with the controller's algo servers,
 * and re-raises each row's account, package and bot requests as its own events for the hosting
 * layer to handle. Init, called from the constructor, subscribes to server added, server removed
 * and language-change notifications, then loads the servers the controller already holds. Reset
 * undoes those subscriptions, then unhooks and disposes every row. CreateServerViewModel and
 * DisposeServerViewModel are a matched pair of event hookups. Of the commands, disconnect and
 * stop-reconnecting call the controller directly, while the rest only raise events.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Logger;

namespace ZalraVo.Terminal.AlgoServers.ViewModels
{
    public class AlgoServersListViewModel : CollectionViewModelBase<AlgoServerViewModel>
    {
        /// <summary>
        /// Supplies the initial server list, the add, remove and language notifications, and the
        /// async disconnect and stop-reconnecting operations.
        /// </summary>
        private readonly IController _controller;

        /// <summary>
        /// Connection-level requests: register carries no data, and the other three carry only the
        /// server name.
        /// </summary>
        public event Action RegisterAlgoServerEvent;
        public event AlgoServerNameEventHandler ConnectAlgoServerEvent;
        public event AlgoServerNameEventHandler RemoveAlgoServerEvent;
        public event AlgoServerNameEventHandler ChangeAlgoServerConnectionEvent;

        /// <summary>
        /// Forwarded from the child rows with the row's server model prepended, through the
        /// On...Event handlers below.
        /// </summary>
        public event AlgoAccountCredentialsEventHandler AddAccountEvent;
        public event ChangeAlgoAccountCredentialsEventHandler ChangeAccountEvent;
        public event RemoveAlgoAccountEventHandler RemoveAccountEvent;

        public event AlgoServerEventHandler UploadPackageEvent;
        public event AlgoServerPackageEventHandler DownloadPackageEvent;
        public event AlgoServerEventHandler OpenPackageManagerEvent;

        public event AddAlgoBotEventHandler AddBotEvent;
        public event ChangeAlgoBotEventHandler OpenBotSettingsEvent;
        public event ChangeAlgoBotEventHandler RemoveBotEvent;
        public event AlgoServerBotEventHandler OpenBotStatusEvent;
        public event AlgoServerBotEventHandler ManageBotFilesEvent;

        /// <summary>
        /// The commands are built before Init runs, so they already exist when the first add
        /// notification or the initial load fills Items.
        /// </summary>
        public AlgoServersListViewModel(IController controller)
        {
            _controller = controller;

            RegisterAlgoServerCommand = new DelegateCommand(OnRegisterAlgoServerCommand);
            ConnectAlgoServerCommand = new DelegateCommand<AlgoServerViewModel>(OnConnectAlgoServerCommand);
            DisconnectAlgoServerCommand = new DelegateCommand<AlgoServerViewModel>(OnDisconnectAlgoServerCommand);
            StopReconnectingAlgoServerCommand = new DelegateCommand<AlgoServerViewModel>(OnStopReconnectingAlgoServerCommand);
            ChangeAlgoServerConnectionCommand = new DelegateCommand<AlgoServerViewModel>(OnChangeAlgoServerConnectionCommand);
            RemoveAlgoServerCommand = new DelegateCommand<AlgoServerViewModel>(OnRemoveAlgoServerCommand);

            Init();
        }

        /// <summary>
        /// Rows are keyed by name, so a second add for a name already listed is ignored and the
        /// existing row and its hookups stay. The lock keeps this check-then-add step from
        /// interleaving with removal, Reset or the language refresh.
        /// </summary>
        private void OnAlgoServerAdded(IAlgoServerModel model)
        {
            lock (_itemsLock)
            {
                if (Items.FirstOrDefault(i => i.Name == model.Name) == null)
                    Items.Add(CreateServerViewModel(model));
            }
        }

        /// <summary>
        /// The predicate IndexOf returns a negative index when no row matches, so unknown names do
        /// nothing. The row is taken out of Items before it is unhooked and disposed, so the list
        /// never holds a disposed row.
        /// </summary>
        private void OnAlgoServerRemoved(string serverName)
        {
            lock (_itemsLock)
            {
                var index = Items.IndexOf(i => i.Name == serverName);
                if (index >= 0)
                {
                    var removedViewModel = Items[index];
                    Items.RemoveAt(index);
                    DisposeServerViewModel(removedViewModel);
                }
            }
        }

        private void OnLanguageChanged(object sender, EventArgs e)
        {
            // BeginInvoke queues the refresh on the UI dispatcher and returns at once. When there
            // is no current Application or Dispatcher, the null-conditional calls skip the refresh
            // without any error.
            System.Windows.Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                try
                {
                    // A failure in any row's UpdateLanguage ends the loop for the rest, and it is
                    // only logged.
                    lock (_itemsLock)
                        Items.ForEach(vm => vm.UpdateLanguage());
                }
                catch (Exception ex) { LoggerClass.Instance.ErrorFormat(LogSource.UI, "Failed to update language: {0}", ex); }
            }));
        }

        /// <summary>
        /// Each forwarder passes the child's arguments through unchanged. With no subscriber, the
        /// ?. call drops the request.
        /// </summary>
        private void OnAddAccountEvent(IAlgoServerModel serverModel, AlgoAccountCredentials accountCredentials)
            => AddAccountEvent?.Invoke(serverModel, accountCredentials);

        private void OnChangeAccountEvent(IAlgoServerModel serverModel, string accountId, AlgoAccountCredentials accountCredentials)
            => ChangeAccountEvent?.Invoke(serverModel, accountId, accountCredentials);

        private void OnRemoveAccountEvent(IAlgoServerModel serverModel, AlgoAccountModel model)
            => RemoveAccountEvent?.Invoke(serverModel, model);

        private void OnUploadPackageEvent(IAlgoServerModel serverModel)
            => UploadPackageEvent?.Invoke(serverModel);

        /// <summary>
        /// A null package is forwarded as null.
        /// </summary>
        private void OnDownloadPackageEvent(IAlgoServerModel serverModel, AlgoPackageInfo package = null)
            => DownloadPackageEvent?.Invoke(serverModel, package);

        private void OnOpenPackageManagerEvent(IAlgoServerModel serverModel)
            => OpenPackageManagerEvent?.Invoke(serverModel);

        private void OnAddBotEvent(IAlgoServerModel serverModel, string accountId, AlgoPluginKey pluginKey)
            => AddBotEvent?.Invoke(serverModel, accountId, pluginKey);

        private void OnOpenBotSettingsEvent(IAlgoServerModel serverModel, IAlgoBot bot)
            => OpenBotSettingsEvent?.Invoke(serverModel, bot);

        private void OnRemoveBotEvent(IAlgoServerModel serverModel, IAlgoBot bot)
            => RemoveBotEvent?.Invoke(serverModel, bot);

        private void OnOpenBotStatusEvent(IAlgoServerModel serverModel, string botId)
            => OpenBotStatusEvent?.Invoke(serverModel, botId);

        private void OnManageBotFilesEvent(IAlgoServerModel serverModel, string botId)
            => ManageBotFilesEvent?.Invoke(serverModel, botId);

        private void Init()
        {
            // The handlers are subscribed before the current servers are read. Each server in the
            // snapshot's Values is then wrapped through CreateServerViewModel, so initial rows get
            // the same hookups as rows added later.
            _controller.SubscribeOnAlgoServerAdded(OnAlgoServerAdded);
            _controller.SubscribeOnAlgoServerRemoved(OnAlgoServerRemoved);
            _controller.LanguageChanged += OnLanguageChanged;

            var servers = _controller.GetAlgoServers();
            lock (_itemsLock)
                Items.AddRange(servers.Values.Select(model => CreateServerViewModel(model)));
        }

        /// <summary>
        /// Unsubscribing first means no add or remove notification reaches Items while it is being
        /// torn down. Each row is then unhooked and disposed before the list is cleared.
        /// </summary>
        private void Reset()
        {
            _controller.UnsubscribeOnAlgoServerAdded(OnAlgoServerAdded);
            _controller.UnsubscribeOnAlgoServerRemoved(OnAlgoServerRemoved);
            _controller.LanguageChanged -= OnLanguageChanged;

            lock (_itemsLock)
            {
                foreach (var serverViewModel in Items)
                    DisposeServerViewModel(serverViewModel);

                Items.Clear();
            }
        }

        /// <summary>
        /// Attaches eleven forwarding handlers to the new row. DisposeServerViewModel detaches the
        /// same eleven. An event added here but not removed there would keep this list attached to
        /// a disposed row.
        /// </summary>
        private AlgoServerViewModel CreateServerViewModel(IAlgoServerModel model)
        {
            var viewModel = new AlgoServerViewModel(model);
            viewModel.AddAccountEvent += OnAddAccountEvent;
            viewModel.ChangeAccountEvent += OnChangeAccountEvent;
            viewModel.RemoveAccountEvent += OnRemoveAccountEvent;
            viewModel.UploadPackageEvent += OnUploadPackageEvent;
            viewModel.DownloadPackageEvent += OnDownloadPackageEvent;
            viewModel.OpenPackageManagerEvent += OnOpenPackageManagerEvent;
            viewModel.AddBotEvent += OnAddBotEvent;
            viewModel.OpenBotSettingsEvent += OnOpenBotSettingsEvent;
            viewModel.RemoveBotEvent += OnRemoveBotEvent;
            viewModel.OpenBotStatusEvent += OnOpenBotStatusEvent;
            viewModel.ManageBotFilesEvent += OnManageBotFilesEvent;
            return viewModel;
        }

        private void DisposeServerViewModel(AlgoServerViewModel vm)
        {
            // Tolerates a null row, so callers need not check.
            if (vm == null)
                return;

            vm.AddAccountEvent -= OnAddAccountEvent;
            vm.ChangeAccountEvent -= OnChangeAccountEvent;
            vm.RemoveAccountEvent -= OnRemoveAccountEvent;
            vm.UploadPackageEvent -= OnUploadPackageEvent;
            vm.DownloadPackageEvent -= OnDownloadPackageEvent;
            vm.OpenPackageManagerEvent -= OnOpenPackageManagerEvent;
            vm.AddBotEvent -= OnAddBotEvent;
            vm.OpenBotSettingsEvent -= OnOpenBotSettingsEvent;
            vm.RemoveBotEvent -= OnRemoveBotEvent;
            vm.OpenBotStatusEvent -= OnOpenBotStatusEvent;
            vm.ManageBotFilesEvent -= OnManageBotFilesEvent;
            // Dispose runs only after every handler is detached, so nothing the row raises while
            // disposing is forwarded.
            vm.Dispose();
        }

        #region Commands

        public DelegateCommand RegisterAlgoServerCommand { get; }
        /// <summary>
        /// No parameter and no precondition: the event fires on every execution.
        /// </summary>
        private void OnRegisterAlgoServerCommand()
        {
            RegisterAlgoServerEvent?.Invoke();
        }

        public DelegateCommand<AlgoServerViewModel> ConnectAlgoServerCommand { get; }
        private void OnConnectAlgoServerCommand(AlgoServerViewModel serverViewModel)
        {
            try
            {
                // Connecting is gated on the row's CanConnect and is delegated to subscribers by
                // name. A null row or a false flag does nothing, and exceptions thrown by
                // subscribers are logged rather than propagated.
                if (serverViewModel != null && serverViewModel.CanConnect)
                    ConnectAlgoServerEvent?.Invoke(serverViewModel.Name);
            }
            catch (Exception ex) { LoggerClass.Instance.ErrorFormat(LogSource.UI, "Failed to connect Algo Server '{0}': {1}", serverViewModel?.Name, ex); }
        }

        public DelegateCommand<AlgoServerViewModel> DisconnectAlgoServerCommand { get; }
        /// <summary>
        /// Because the method is async void, the try block must enclose the await. A faulted
        /// DisconnectAlgoServerAsync task then lands in the catch and is logged instead of escaping
        /// to the synchronization context.
        /// </summary>
        private async void OnDisconnectAlgoServerCommand(AlgoServerViewModel serverViewModel)
        {
            try
            {
                if (serverViewModel != null && serverViewModel.CanDisconnect)
                    await _controller.DisconnectAlgoServerAsync(serverViewModel.Name);
            }
            catch (Exception ex) { LoggerClass.Instance.ErrorFormat(LogSource.UI, "Failed to disconnect Algo Server '{0}': {1}", serverViewModel?.Name, ex); }
        }

        public DelegateCommand<AlgoServerViewModel> StopReconnectingAlgoServerCommand { get; }
        private async void OnStopReconnectingAlgoServerCommand(AlgoServerViewModel serverViewModel)
        {
            try
            {
                // Same pattern as disconnect, gated on CanStopReconnecting instead.
                if (serverViewModel != null && serverViewModel.CanStopReconnecting)
                    await _controller.StopReconnectingAlgoServerAsync(serverViewModel.Name);
            }
            catch (Exception ex) { LoggerClass.Instance.ErrorFormat(LogSource.UI, "Failed to stop reconnecting Algo Server '{0}': {1}", serverViewModel?.Name, ex); }
        }

        public DelegateCommand<AlgoServerViewModel> ChangeAlgoServerConnectionCommand { get; }
        private void OnChangeAlgoServerConnectionCommand(AlgoServerViewModel serverViewModel)
        {
            try
            {
                // Unlike connect and disconnect, there is no capability flag here: any non-null
                // row raises the event.
                if (serverViewModel != null)
                    ChangeAlgoServerConnectionEvent?.Invoke(serverViewModel.Name);
            }
            catch (Exception ex) { LoggerClass.Instance.ErrorFormat(LogSource.UI, "Failed to change connection for Algo Server '{0}': {1}", serverViewModel?.Name, ex); }
        }

        public DelegateCommand<AlgoServerViewModel> RemoveAlgoServerCommand { get; }
        private void OnRemoveAlgoServerCommand(AlgoServerViewModel serverViewModel)
        {
            try
            {
                // The row is not removed here. Rows leave Items only through OnAlgoServerRemoved
                // or Reset, so the list changes only when the controller reports the removal.
                if (serverViewModel != null)
                    RemoveAlgoServerEvent?.Invoke(serverViewModel.Name);
            }
            catch (Exception ex) { LoggerClass.Instance.ErrorFormat(LogSource.UI, "Failed to remove Algo Server '{0}': {1}", serverViewModel?.Name, ex); }
        }

        #endregion
    }
}
