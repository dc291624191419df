/*
 * Wraps one algo server model for WPF binding. The constructor subscribes to the model's events
 * and builds a child view model for each bot, plugin and account already in the model's
 * dictionaries, passing this instance to each as its parent. Accounts are also exposed through a
 * grouped, sorted live view. Model events either raise change notifications for the derived
 * display and permission properties, or keep the three collections in step with the model by id.
 * Commands check flags, then either await the model's bot and connection calls or raise the public
 * events for a subscriber; command failures are logged, not thrown.
 */
using DevExpress.Mvvm;
using Infragistics.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.ViewModels;
using System.Linq;

namespace ZalraVo.Terminal.AlgoServers.ViewModels
{
    /// <summary>
    /// Name, DisplayName, State, StateStr, the Can* flags and the permission flags read through to
    /// Model or its AccessManager on every get and store nothing, so a binding only refreshes when
    /// the matching RaisePropertyChanged call below is made.
    /// </summary>
    public class AlgoServerViewModel : ViewModelBase<IAlgoServerModel>
    {
        /// <summary>
        /// Each account event passes the server Model as its first argument, so one subscriber can
        /// serve several server view models and still tell which server asked.
        /// </summary>
        public event AlgoAccountCredentialsEventHandler AddAccountEvent;
        public event ChangeAlgoAccountCredentialsEventHandler ChangeAccountEvent;
        public event RemoveAlgoAccountEventHandler RemoveAccountEvent;

        /// <summary>
        /// Raised by the upload, download and package-manager commands; DownloadPackageEvent is
        /// raised from this class only with a null second argument.
        /// </summary>
        public event AlgoServerEventHandler UploadPackageEvent;
        public event AlgoServerPackageEventHandler DownloadPackageEvent;
        public event AlgoServerEventHandler OpenPackageManagerEvent;

        /// <summary>
        /// AddBotEvent is raised by both AddBotCommand (null plugin key) and AddOneMoreBotCommand
        /// (the key of an existing bot's config); OpenBotSettingsEvent and RemoveBotEvent both
        /// carry the bot model.
        /// </summary>
        public event AddAlgoBotEventHandler AddBotEvent;
        public event ChangeAlgoBotEventHandler OpenBotSettingsEvent;
        public event ChangeAlgoBotEventHandler RemoveBotEvent;
        public event AlgoServerBotEventHandler OpenBotStatusEvent;
        public event AlgoServerBotEventHandler ManageBotFilesEvent;


        /// <summary>
        /// Each subscription here has a matching removal in OnDispose; a handler added here without
        /// its removal there keeps this instance reachable from the model after disposal.
        /// </summary>
        public AlgoServerViewModel(IAlgoServerModel model) : base(model)
        {
            Model.StateChangedEvent += OnStateChangedEvent;
            Model.ReconnectionStateChangedEvent += OnReconnectionStateChangedEvent;
            Model.AccessLevelChanged += OnAccessLevelChanged;
            Model.AlgoAccountUpdated += OnAlgoAccountUpdated;
            Model.AlgoBotUpdated += OnAlgoBotUpdated;
            Model.AlgoPluginUpdated += OnAlgoPluginUpdated;

            // Initial rows follow the order in which each dictionary's Values enumerates; only
            // AccountsCollection imposes a sort, so Bots and Plugins keep insertion order.
            Bots = new ObservableCollectionExtended<AlgoBotViewModel>(model.Bots.Values.Select(b => new AlgoBotViewModel(b, this)).ToList());
            Plugins = new ObservableCollectionExtended<AlgoPluginViewModel>(model.Plugins.Values.Select(p => new AlgoPluginViewModel(p, this)).ToList());
            Accounts = new ObservableCollectionExtended<AccountViewModel>(model.Accounts.Values.Select(a => new AccountViewModel(a, this)).ToList());
            // Live grouping and sorting make the view re-place an account when its Server or
            // AccountId value changes, not only on add or remove; the listed names must match
            // property names on AccountViewModel.
            AccountsCollection = new ListCollectionView(Accounts)
            {
                IsLiveGrouping = true,
                LiveGroupingProperties = { "Server" },
                IsLiveSorting = true,
                LiveSortingProperties = { "AccountId" }
            };
            // Accounts are grouped by Server and ordered by AccountId ascending within each group,
            // so ids B1 and A2 on the same server show as A2 then B1.
            AccountsCollection.GroupDescriptions.Add(new PropertyGroupDescription("Server"));
            AccountsCollection.SortDescriptions.Add(new SortDescription("AccountId", ListSortDirection.Ascending));

            // Every command is created without a CanExecute delegate, so each handler checks its
            // own permission or state flag when run. Typed commands take the view's
            // CommandParameter: a server string, an account id string, or the row's view model.
            AddAccountCommand = new DelegateCommand<string>(OnAddAccountCommand);
            ChangeAccountCommand = new DelegateCommand<AccountViewModel>(OnChangeAccountCommand);
            TestAccountConnectionCommand = new DelegateCommand<AccountViewModel>(OnTestAccountConnectionCommand);
            RemoveAccountCommand = new DelegateCommand<AccountViewModel>(OnRemoveAccountCommand);

            UploadPackageCommand = new DelegateCommand(OnUploadPackageCommand);
            DownloadPackageCommand = new DelegateCommand(OnDownloadPackageCommand);
            OpenPackageManagerCommand = new DelegateCommand(OnOpenPackageManagerCommand);

            StartBotCommand = new DelegateCommand<AlgoBotViewModel>(OnStartBotCommand);
            StopBotCommand = new DelegateCommand<AlgoBotViewModel>(OnStopBotCommand);
            AddBotCommand = new DelegateCommand<string>(OnAddBotCommand);
            AddOneMoreBotCommand = new DelegateCommand<AlgoBotViewModel>(OnAddOneMoreBotCommand);
            ChangeBotCommand = new DelegateCommand<AlgoBotViewModel>(OnChangeBotCommand);
            RemoveBotCommand = new DelegateCommand<AlgoBotViewModel>(OnRemoveBotCommand);
            OpenBotStatusCommand = new DelegateCommand<AlgoBotViewModel>(OnOpenBotStatusCommand);
            ManageBotFilesCommand = new DelegateCommand<AlgoBotViewModel>(OnManageBotFilesCommand);
        }

        public string Name => Model.Name;
        /// <summary>
        /// For name Main, login u1, address host and port 443 this gives "Main (u1 - host:443)".
        /// </summary>
        public string DisplayName => $"{Model.Name} ({Model.Login} - {Model.ServerAddress}:{Model.Port})";

        public AlgoServerStates State => Model.State;
        public string StateStr
        {
            get
            {
                // The state's Description text is used as the resource key in the Strings
                // dictionary, so a new state value needs a Description whose text names an entry
                // there.
                var state = LocalizeDictionary.GetLocalizedString("Strings", Model.State.GetAttributeOfType<DescriptionAttribute>().Description, null);
                // The login error is appended only while Disconnected, e.g. "Disconnected - <error>".
                // An empty or null error leaves the plain state text.
                if (Model.State == AlgoServerStates.Disconnected)
                {
                    var loginError = Model.LastError?.GetLocalizedAlgoServerLoginError();
                    if (!string.IsNullOrEmpty(loginError))
                        state = $"{state} - {loginError}";
                }
                return state;
            }
        }
        /// <summary>
        /// Two lines: DisplayName, then the localized fmtStrConnectionStatus format with StateStr
        /// as its only argument, so the tooltip also shows the login error while disconnected.
        /// </summary>
        public string ToolTip => DisplayName + System.Environment.NewLine + string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrConnectionStatus", null), StateStr);

        public bool CanConnect => Model.CanConnect;
        public bool CanDisconnect => Model.CanDisconnect;
        public bool CanStopReconnecting => Model.CanStopReconnecting;

        /// <summary>
        /// Asks the access manager on each read; the view learns of a changed answer only through
        /// OnAccessLevelChanged.
        /// </summary>
        public bool CanAddAccount => Model.AccessManager.CanAddAccount();
        public ObservableCollectionExtended<AccountViewModel> Accounts { get; }
        public ICollectionView AccountsCollection { get; }

        public bool CanUploadPackage => Model.AccessManager.CanUploadPackage();
        public bool CanDownloadPackage => Model.AccessManager.CanDownloadPackage();

        public bool CanAddBot => Model.AccessManager.CanAddPlugin();
        public bool CanChangeBotConfig => Model.AccessManager.CanChangePluginConfig();
        public ObservableCollectionExtended<AlgoBotViewModel> Bots { get; }
        public ObservableCollectionExtended<AlgoPluginViewModel> Plugins { get; }


        /// <summary>
        /// Re-raises the two texts this class localizes itself and forwards the call to each
        /// account view model; bots and plugins are not refreshed by this method.
        /// </summary>
        public void UpdateLanguage()
        {
            RaisePropertyChanged(nameof(StateStr));
            RaisePropertyChanged(nameof(ToolTip));
            Accounts.ForEach(vm => vm.UpdateLanguage());
        }


        /// <summary>
        /// Covers every property derived from State, plus DisplayName; CanStopReconnecting is
        /// refreshed by OnReconnectionStateChangedEvent and the permission flags by
        /// OnAccessLevelChanged.
        /// </summary>
        private void OnStateChangedEvent()
        {
            RaisePropertyChanged(nameof(DisplayName));
            RaisePropertyChanged(nameof(State));
            RaisePropertyChanged(nameof(StateStr));
            RaisePropertyChanged(nameof(ToolTip));
            RaisePropertyChanged(nameof(CanConnect));
            RaisePropertyChanged(nameof(CanDisconnect));
        }

        private void OnReconnectionStateChangedEvent()
        {
            RaisePropertyChanged(nameof(CanStopReconnecting));
        }

        /// <summary>
        /// Re-raises every AccessManager-backed flag so bound buttons re-query their permission.
        /// </summary>
        private void OnAccessLevelChanged()
        {
            RaisePropertyChanged(nameof(CanAddAccount));
            RaisePropertyChanged(nameof(CanUploadPackage));
            RaisePropertyChanged(nameof(CanDownloadPackage));
            RaisePropertyChanged(nameof(CanAddBot));
            RaisePropertyChanged(nameof(CanChangeBotConfig));
        }


        /// <summary>
        /// Keeps Accounts matched to the model by AccountId. A known id gets its new model swapped
        /// into the existing view model, so the same row object stays in the collection; unknown
        /// ids are gathered and appended in one AddRange.
        /// </summary>
        private void OnAlgoAccountUpdated(ItemsUpdatedEventArgs<AlgoAccountModel> e)
        {
            switch (e.Action)
            {
                case UpdateAction.Add:
                case UpdateAction.Change:
                    if (e.NewItems != null)
                    {
                        // Created only when an unknown id appears, so a batch of pure updates
                        // allocates nothing; its capacity is the batch size, the most it can hold.
                        List<AccountViewModel> insertAccounts = null;
                        foreach (var account in e.NewItems)
                        {
                            // Looks only in Accounts, not in insertAccounts, so two items in one
                            // batch with the same unknown id both miss and both get a new view
                            // model.
                            var accountViewModel = Accounts.FirstOrDefault(a => a.AccountId == account.AccountId);
                            if (accountViewModel != null)
                                accountViewModel.Model = account;
                            else
                            {
                                // Add and Change share one path, so a Change for an unknown id
                                // acts as an insert, and an Add for a known id acts as an
                                // update.
                                accountViewModel = new AccountViewModel(account, this);
                                if (insertAccounts == null)
                                    insertAccounts = new List<AccountViewModel>(e.NewItems.Count);
                                insertAccounts.Add(accountViewModel);
                            }
                        }
                        // New rows go at the end of Accounts; their on-screen position comes from
                        // AccountsCollection's grouping and sort.
                        if (insertAccounts != null)
                            Accounts.AddRange(insertAccounts);
                    }
                    break;

                case UpdateAction.Remove:
                    if (e.OldItems != null)
                    {
                        foreach (var account in e.OldItems)
                        {
                            // An id not found gives a negative index and is skipped, so a Remove
                            // for an unknown or already removed account changes nothing.
                            var idx = Accounts.IndexOf(a => a.AccountId == account.AccountId);
                            if (idx >= 0)
                            {
                                var accountViewModel = Accounts[idx];
                                // Removal happens before Dispose, so the collection never holds a
                                // disposed view model.
                                Accounts.RemoveAt(idx);
                                accountViewModel.Dispose();
                            }
                        }
                    }
                    break;

                // RemoveAll disposes every view model and leaves the collection empty. It does not
                // repopulate; later Add events must refill it.
                case UpdateAction.RemoveAll:
                    Accounts.ForEach(vm => vm.Dispose());
                    Accounts.Clear();
                    break;
            }
        }

        /// <summary>
        /// The same synchronization as for accounts, keyed by InstanceId; Add and Change share one
        /// path here too, so a Change for an unknown instance inserts it.
        /// </summary>
        private void OnAlgoBotUpdated(ItemsUpdatedEventArgs<IAlgoBot> e)
        {
            switch (e.Action)
            {
                case UpdateAction.Add:
                case UpdateAction.Change:
                    if (e.NewItems != null)
                    {
                        List<AlgoBotViewModel> insertBots = null;
                        foreach (var bot in e.NewItems)
                        {
                            // A match keeps its view model and only swaps Model, so commands bound
                            // to that row stay bound to the same object.
                            var botViewModel = Bots.FirstOrDefault(b => b.InstanceId == bot.InstanceId);
                            if (botViewModel != null)
                                botViewModel.Model = bot;
                            else
                            {
                                botViewModel = new AlgoBotViewModel(bot, this);
                                if (insertBots == null)
                                    insertBots = new List<AlgoBotViewModel>(e.NewItems.Count);
                                insertBots.Add(botViewModel);
                            }
                        }
                        if (insertBots != null)
                            Bots.AddRange(insertBots);
                    }
                    break;

                case UpdateAction.Remove:
                    if (e.OldItems != null)
                    {
                        foreach (var bot in e.OldItems)
                        {
                            // An instance id not in Bots is skipped.
                            var idx = Bots.IndexOf(b => b.InstanceId == bot.InstanceId);
                            if (idx >= 0)
                            {
                                var botViewModel = Bots[idx];
                                Bots.RemoveAt(idx);
                                botViewModel.Dispose();
                            }
                        }
                    }
                    break;

                case UpdateAction.RemoveAll:
                    // Every bot view model is disposed before Clear, so none is left undisposed or
                    // in the collection; later Add events must refill Bots.
                    Bots.ForEach(vm => vm.Dispose());
                    Bots.Clear();
                    break;
            }
        }

        /// <summary>
        /// Same synchronization as for accounts, keyed by plugin Key. Existing plugin view models
        /// are reused on Change, and RemoveAll leaves Plugins empty.
        /// </summary>
        private void OnAlgoPluginUpdated(ItemsUpdatedEventArgs<AlgoPluginInfo> e)
        {
            switch (e.Action)
            {
                case UpdateAction.Add:
                case UpdateAction.Change:
                    if (e.NewItems != null)
                    {
                        List<AlgoPluginViewModel> insertPlugins = null;
                        foreach (var plugin in e.NewItems)
                        {
                            // Matches on Key with ==, so the rule for Key's type decides whether
                            // two plugin infos count as the same plugin.
                            var pluginViewModel = Plugins.FirstOrDefault(p => p.Key == plugin.Key);
                            if (pluginViewModel != null)
                                pluginViewModel.Model = plugin;
                            else
                            {
                                pluginViewModel = new AlgoPluginViewModel(plugin, this);
                                if (insertPlugins == null)
                                    insertPlugins = new List<AlgoPluginViewModel>(e.NewItems.Count);
                                insertPlugins.Add(pluginViewModel);
                            }
                        }
                        if (insertPlugins != null)
                            Plugins.AddRange(insertPlugins);
                    }
                    break;

                case UpdateAction.Remove:
                    if (e.OldItems != null)
                    {
                        foreach (var plugin in e.OldItems)
                        {
                            // A key not in Plugins is skipped, as with accounts and bots.
                            var idx = Plugins.IndexOf(p => p.Key == plugin.Key);
                            if (idx >= 0)
                            {
                                var pluginViewModel = Plugins[idx];
                                Plugins.RemoveAt(idx);
                                pluginViewModel.Dispose();
                            }
                        }
                    }
                    break;

                case UpdateAction.RemoveAll:
                    Plugins.ForEach(vm => vm.Dispose());
                    Plugins.Clear();
                    break;
            }
        }


        /// <summary>
        /// Handlers are detached before the collections are emptied, so a model update arriving
        /// after this point cannot add new view models to the cleared lists.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            Model.StateChangedEvent -= OnStateChangedEvent;
            Model.ReconnectionStateChangedEvent -= OnReconnectionStateChangedEvent;
            Model.AccessLevelChanged -= OnAccessLevelChanged;
            Model.AlgoAccountUpdated -= OnAlgoAccountUpdated;
            Model.AlgoBotUpdated -= OnAlgoBotUpdated;
            Model.AlgoPluginUpdated -= OnAlgoPluginUpdated;

            Accounts.ForEach(vm => vm.Dispose());
            Accounts.Clear();
            (AccountsCollection as CollectionView)?.DetachFromSourceCollection();

            Bots.ForEach(vm => vm.Dispose());
            Bots.Clear();

            Plugins.ForEach(vm => vm.Dispose());
            Plugins.Clear();
        }


        public DelegateCommand<string> AddAccountCommand { get; }
        /// <summary>
        /// With a server string the credentials carry only Server, e.g. "srv1"; with null or empty
        /// the subscriber receives null credentials.
        /// </summary>
        private void OnAddAccountCommand(string server)
        {
            if (!CanAddAccount)
                return;
            try
            {
                // Checked before building credentials, so nothing is allocated when no subscriber
                // is attached.
                if (AddAccountEvent == null)
                    return;
                var credentials = !string.IsNullOrEmpty(server)
                    ? new AlgoAccountCredentials { Server = server }
                    : null;
                AddAccountEvent(Model, credentials);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerConnection, "Failed to add account for Algo Server '{0}': {1}", Name, ex);
            }
        }

        public DelegateCommand<AccountViewModel> ChangeAccountCommand { get; }
        /// <summary>
        /// Sends the account id separately from the credentials built by GetCredentials from the
        /// current account model; a view model with no model raises nothing.
        /// </summary>
        private void OnChangeAccountCommand(AccountViewModel accountViewModel)
        {
            if (accountViewModel == null || !accountViewModel.CanChangeAccount)
                return;
            try
            {
                if (accountViewModel?.Model != null)
                    ChangeAccountEvent?.Invoke(Model, accountViewModel.Model.AccountId, accountViewModel.Model.GetCredentials());
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerConnection, "Failed to change account '{0}' for Algo Server '{1}': {2}", accountViewModel.AccountId, Name, ex);
            }
        }

        public DelegateCommand<AccountViewModel> RemoveAccountCommand { get; }
        /// <summary>
        /// Only raises the event; the row leaves Accounts when the model later reports Remove
        /// through OnAlgoAccountUpdated.
        /// </summary>
        private void OnRemoveAccountCommand(AccountViewModel accountViewModel)
        {
            if (accountViewModel == null || !accountViewModel.CanRemoveAccount)
                return;
            try
            {
                if (accountViewModel?.Model != null)
                    RemoveAccountEvent?.Invoke(Model, accountViewModel.Model);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerConnection, "Failed to remove account '{0}' for Algo Server '{1}': {2}", accountViewModel.AccountId, Name, ex);
            }
        }

        public DelegateCommand<AccountViewModel> TestAccountConnectionCommand { get; }
        /// <summary>
        /// The test call is awaited inside the try, so a faulted task is caught and logged here;
        /// its result is not used by this handler.
        /// </summary>
        private async void OnTestAccountConnectionCommand(AccountViewModel accountViewModel)
        {
            if (accountViewModel == null || !accountViewModel.CanTestAccount)
                return;
            try
            {
                if (accountViewModel != null)
                    await Model.TestConnectionAsync(accountViewModel.AccountId);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerConnection, "Failed to test account '{0}' connection for Algo Server '{1}': {2}", accountViewModel.AccountId, Name, ex);
            }
        }


        public DelegateCommand UploadPackageCommand { get; }
        /// <summary>
        /// Returns quietly when the access manager denies uploads, without logging.
        /// </summary>
        private void OnUploadPackageCommand()
        {
            if (!CanUploadPackage)
                return;
            try
            {
                UploadPackageEvent?.Invoke(Model);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerConnection, "Failed to upload package for Algo Server '{0}': {1}", Name, ex);
            }
        }

        public DelegateCommand DownloadPackageCommand { get; }
        /// <summary>
        /// The null second argument asks the subscriber to choose the package.
        /// </summary>
        private void OnDownloadPackageCommand()
        {
            if (!CanDownloadPackage)
                return;
            try
            {
                DownloadPackageEvent?.Invoke(Model, null);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerConnection, "Failed to download package for Algo Server '{0}': {1}", Name, ex);
            }
        }

        public DelegateCommand OpenPackageManagerCommand { get; }
        /// <summary>
        /// No permission check here, unlike upload and download; any gating is left to the
        /// subscriber.
        /// </summary>
        private void OnOpenPackageManagerCommand()
        {
            try
            {
                OpenPackageManagerEvent?.Invoke(Model);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerConnection, "Failed to open package manager for Algo Server '{0}': {1}", Name, ex);
            }
        }


        public DelegateCommand<string> AddBotCommand { get; }
        /// <summary>
        /// accountId may be null; the plugin key argument is null, so no plugin is preset.
        /// </summary>
        private void OnAddBotCommand(string accountId)
        {
            try
            {
                if (CanAddBot)
                    AddBotEvent?.Invoke(Model, accountId, null);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerConnection, "Failed to add bot for Algo Server '{0}': {1}", Name, ex);
            }
        }

        public DelegateCommand<AlgoBotViewModel> AddOneMoreBotCommand { get; }
        /// <summary>
        /// Reuses the existing bot's account and config Key: a bot on account 42 with config key K
        /// raises AddBotEvent(Model, 42, K). A bot with no Info or Config passes a null key.
        /// </summary>
        private void OnAddOneMoreBotCommand(AlgoBotViewModel botViewModel)
        {
            try
            {
                if (CanAddBot && botViewModel != null)
                    AddBotEvent?.Invoke(Model, botViewModel.AccountId, botViewModel.Model.Info?.Config?.Key);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerConnection, "Failed to add bot for Algo Server '{0}': {1}", Name, ex);
            }
        }

        public DelegateCommand<AlgoBotViewModel> ChangeBotCommand { get; }
        /// <summary>
        /// No CanChangeBotConfig check here; the settings event fires for any non-null bot.
        /// </summary>
        private void OnChangeBotCommand(AlgoBotViewModel botViewModel)
        {
            try
            {
                if (botViewModel != null)
                    OpenBotSettingsEvent?.Invoke(Model, botViewModel.Model);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerConnection, "Failed to change bot '{0}' for Algo Server '{1}': {2}", botViewModel?.InstanceId, Name, ex);
            }
        }

        public DelegateCommand<AlgoBotViewModel> StartBotCommand { get; }
        /// <summary>
        /// Gated by the bot's own CanStart flag; the model call is awaited so a failed start
        /// reaches the catch and is logged.
        /// </summary>
        private async void OnStartBotCommand(AlgoBotViewModel botViewModel)
        {
            try
            {
                if (botViewModel != null && botViewModel.CanStart)
                    await Model.StartBotAsync(botViewModel.InstanceId);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerConnection, "Failed to start bot '{0}' for Algo Server '{1}': {2}", botViewModel.InstanceId, Name, ex);
            }
        }

        public DelegateCommand<AlgoBotViewModel> StopBotCommand { get; }
        /// <summary>
        /// Gated by CanStop and awaited like start, so a failed stop is logged.
        /// </summary>
        private async void OnStopBotCommand(AlgoBotViewModel botViewModel)
        {
            try
            {
                if (botViewModel != null && botViewModel.CanStop)
                    await Model.StopBotAsync(botViewModel.InstanceId);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerConnection, "Failed to stop bot '{0}' for Algo Server '{1}': {2}", botViewModel.InstanceId, Name, ex);
            }
        }

        public DelegateCommand<AlgoBotViewModel> RemoveBotCommand { get; }
        /// <summary>
        /// Only raises the event; this class removes the row from Bots when the model later reports
        /// Remove through OnAlgoBotUpdated.
        /// </summary>
        private void OnRemoveBotCommand(AlgoBotViewModel botViewModel)
        {
            try
            {
                if (botViewModel != null && botViewModel.CanRemove)
                    RemoveBotEvent?.Invoke(Model, botViewModel.Model);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerConnection, "Failed to remove bot '{0}' connection for Algo Server '{1}': {2}", botViewModel.InstanceId, Name, ex);
            }
        }

        public DelegateCommand<AlgoBotViewModel> OpenBotStatusCommand { get; }
        /// <summary>
        /// Passes only the instance id, so the subscriber looks up the bot itself.
        /// </summary>
        private void OnOpenBotStatusCommand(AlgoBotViewModel botViewModel)
        {
            try
            {
                if (botViewModel != null)
                    OpenBotStatusEvent?.Invoke(Model, botViewModel.Model.InstanceId);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerConnection, "Failed to open bot status dialog '{0}' for Algo Server '{1}': {2}", botViewModel.InstanceId, Name, ex);
            }
        }

        public DelegateCommand<AlgoBotViewModel> ManageBotFilesCommand { get; }
        /// <summary>
        /// Raised even for a null bot view model or a bot with no model, in which case the instance
        /// id argument is null.
        /// </summary>
        private void OnManageBotFilesCommand(AlgoBotViewModel botViewModel)
        {
            try
            {
                ManageBotFilesEvent?.Invoke(Model, botViewModel?.Model?.InstanceId);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerConnection, "Failed to open manage bot files dialog for Algo Server '{0}': {1}", Name, ex);
            }
        }
    }
}
