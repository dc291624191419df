/*
 * Drives a dialog that adds a new algo bot or edits an existing one. The user picks a server, an
 * account on it and a trade-bot plugin, and a configuration editor is built from setup metadata
 * fetched for that account. Changing the server rebuilds the plugin view and resets account and
 * plugin; changing account or plugin calls UpdateSetup, which fetches or reuses metadata and
 * recreates Setup. CanOk combines selection, access, loading, bot state and Setup validity, and is
 * re-raised wherever any of them changes. Submitting sends the config to the server, uploads file
 * parameters, and reports through events.
 */
using Infragistics.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using ZalraVo.Terminal.AlgoServers.ViewModels;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.Algo.Common;
using WPFLocalizeExtension.Engine;
using DelegateCommand = DevExpress.Mvvm.DelegateCommand;

namespace ZalraVo.Terminal.PagesCollection.Algo.Setup
{
	public class AlgoPluginSetupDialogViewModel : ViewModelBase
	{
		private readonly IController _controller;

		private AlgoServerViewModel _selectedServer;

		private AccountViewModel _selectedAccount;

		private AlgoPluginViewModel _selectedPlugin;

		private bool _isLoading;

		private bool _setupInitialized;

		/// <summary>
		/// Belongs to the newest UpdateSetup call; each new call cancels the previous source, so a
		/// fetch that finishes late sees it was superseded and drops its result.
		/// </summary>
		private CancellationTokenSource _updateSetupMetadataSrc;

		/// <summary>
		/// Metadata cached for _metadataAccount; UpdateSetup reuses it while that account stays
		/// selected, so changing only the plugin avoids a server round trip.
		/// </summary>
		private AlgoSetupMetadata _setupMetadata;

		private AccountViewModel _metadataAccount;

		public IAlgoBot AlgoBot { get; private set; }

		public AlgoPluginConfigViewModel Setup { get; private set; }

		/// <summary>
		/// Edit mode is decided only by whether a bot was passed in, which the second constructor
		/// does after the first one has run.
		/// </summary>
		public bool IsEditMode => AlgoBot != null;

		public string Title
		{
			get
			{
				if (AlgoBot != null)
				{
					return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrBotInstance", null), AlgoBot.InstanceId);
				}
				return LocalizeDictionary.GetLocalizedString("Strings", "addBotInstance", null);
			}
		}

		public ObservableCollectionExtended<AlgoServerViewModel> AlgoServers { get; }

		public AlgoServerViewModel SelectedServer
		{
			get
			{
				return _selectedServer;
			}
			set
			{
				// The early return keeps a reselection of the same server from resetting the
				// account and plugin choices through InitAlgoServer.
				if (_selectedServer == value)
				{
					return;
				}
				// The old server's handlers come off before the field changes, so events from a
				// server no longer shown don't reach this dialog.
				UnsubscribeAlgoServer(_selectedServer);
				_selectedServer = value;
				RaisePropertyChanged("SelectedServer");
				RaisePropertyChanged("SelectedServerHasError");
				RaisePropertyChanged("CanAddAccount");
				RaisePropertyChanged("CanUploadPackage");
				RaisePropertyChanged("HasAccessRights");
				RaisePropertyChanged("CanOk");
				// InitAlgoServer must run before SubscribeAlgoServer; it rebuilds
				// PluginsCollection and picks the first account and plugin, which in turn start
				// UpdateSetup.
				InitAlgoServer();
				SubscribeAlgoServer(_selectedServer);
			}
		}

		private IEnumerable<AccountViewModel> SelectedServerAccounts
		{
			get
			{
				AlgoServerViewModel selectedServer = SelectedServer;
				// Null when no server is selected, so callers use ?. before FirstOrDefault.
				return selectedServer?.AccountsCollection.Cast<AccountViewModel>();
			}
		}

		public ICollectionView PluginsCollection { get; private set; }

		private IEnumerable<AlgoPluginViewModel> SelectedServerPlugins
		{
			get
			{
				ICollectionView pluginsCollection = PluginsCollection;
				return pluginsCollection?.Cast<AlgoPluginViewModel>();
			}
		}

		public AccountViewModel SelectedAccount
		{
			get
			{
				return _selectedAccount;
			}
			set
			{
				if (_selectedAccount != value)
				{
					_selectedAccount = value;
					RaisePropertyChanged("SelectedAccount");
					RaisePropertyChanged("SelectedAccountHasError");
					RaisePropertyChanged("CanOk");
					// Each change of account may need new metadata, so the setup editor is
					// rebuilt; a change to the same value is ignored.
					UpdateSetup();
				}
			}
		}

		public AlgoPluginViewModel SelectedPlugin
		{
			get
			{
				return _selectedPlugin;
			}
			set
			{
				if (_selectedPlugin != value)
				{
					_selectedPlugin = value;
					RaisePropertyChanged("SelectedPlugin");
					RaisePropertyChanged("SelectedPluginHasError");
					RaisePropertyChanged("CanOk");
					// A new plugin reuses cached metadata for the same account but still gets a
					// fresh Setup editor.
					UpdateSetup();
				}
			}
		}

		public bool IsLoading
		{
			get
			{
				return _isLoading;
			}
			set
			{
				if (_isLoading != value)
				{
					_isLoading = value;
					RaisePropertyChanged("IsLoading");
					RaisePropertyChanged("CanOk");
				}
			}
		}

		public bool SetupInitialized
		{
			get
			{
				return _setupInitialized;
			}
			set
			{
				if (_setupInitialized != value)
				{
					_setupInitialized = value;
					RaisePropertyChanged("SetupInitialized");
					RaisePropertyChanged("CanOk");
				}
			}
		}

		public string LoadingStr => LocalizeDictionary.GetLocalizedString("Strings", "pleaseWait", null);

		public bool SelectedServerHasError => SelectedServer == null;

		public bool SelectedAccountHasError => SelectedAccount == null;

		public bool SelectedPluginHasError => SelectedPlugin == null;

		public bool HasAccessRights
		{
			get
			{
				if (!IsEditMode)
				{
					// Adding needs the server's add-bot right and editing needs the change-config
					// right; with no server both give false.
					return SelectedServer?.CanAddBot ?? false;
				}
				return SelectedServer?.CanChangeBotConfig ?? false;
			}
		}

		public bool PluginIsStopped
		{
			get
			{
				if (AlgoBot != null)
				{
					// A new bot has no running state, so only an existing bot can block OK by not
					// being stopped.
					return AlgoBot.Info.State.IsBotStopped();
				}
				return true;
			}
		}

		public bool CanAddAccount
		{
			get
			{
				if (SelectedServer?.CanAddAccount ?? false)
				{
					// Adding accounts and uploading packages are offered only when creating a bot,
					// never while editing one.
					return !IsEditMode;
				}
				return false;
			}
		}

		public bool CanUploadPackage
		{
			get
			{
				if (SelectedServer?.CanUploadPackage ?? false)
				{
					return !IsEditMode;
				}
				return false;
			}
		}

		public bool CanOk
		{
			get
			{
				// Every condition must hold before Setup's own validity is asked; a null Setup
				// also yields false.
				if (PluginIsStopped && HasAccessRights && !IsLoading && !SelectedServerHasError && !SelectedAccountHasError && !SelectedPluginHasError && SetupInitialized)
				{
					return Setup?.IsValid ?? false;
				}
				return false;
			}
		}

		public event AlgoServerEventHandler AddAccountEvent;

		public event AlgoServerEventHandler UploadPackageEvent;

		public event EventHandler SubmitEvent;

		public event EventHandler CloseEvent;

		public event NotificationEventHandler2 NotificationEvent;

		public event AlgoServerBotEventHandler OpenBotStatusDialogEvent;

		public AlgoPluginSetupDialogViewModel(IController controller, string serverName, string accountId, AlgoPluginKey pluginKey)
		{
			_controller = controller;
			((IAlgo)_controller).SubscribeOnAlgoServerAdded(OnAlgoServerAdded);
			((IAlgo)_controller).SubscribeOnAlgoServerRemoved(OnAlgoServerRemoved);
			((IGuiControl)_controller).LanguageChanged += OnLanguageChanged;
			AlgoServers = new ObservableCollectionExtended<AlgoServerViewModel>(((IAlgo)_controller).GetAlgoServers().Values.Select((IAlgoServerModel s) => new AlgoServerViewModel(s)).ToList());
			// Falls back to the first server when the requested name is missing; the setter has
			// already chosen the first account and plugin, and the next two lines replace them
			// with the requested ones where found.
			SelectedServer = AlgoServers.FirstOrDefault((AlgoServerViewModel s) => s.Name == serverName) ?? AlgoServers.FirstOrDefault();
			// Account ids are matched with Equals; an unknown or null id leaves the first account
			// of the server selected.
			SelectedAccount = SelectedServerAccounts?.FirstOrDefault((AccountViewModel a) => a.AccountId.Equals(accountId)) ?? SelectedServerAccounts?.FirstOrDefault();
			SelectedPlugin = SelectedServerPlugins?.FirstOrDefault((AlgoPluginViewModel p) => p.Key.Equals(pluginKey)) ?? SelectedServerPlugins?.FirstOrDefault();
			// Commands are created after selection, so no command is reachable during the setup
			// work above.
			AddAccountCommand = new DelegateCommand(OnAddAccountCommand);
			UploadPackageCommand = new DelegateCommand(OnUploadPackageCommand);
			SubmitCommand = new DelegateCommand(OnSubmitCommand);
			CancelCommand = new DelegateCommand(OnCancelCommand);
		}

		public AlgoPluginSetupDialogViewModel(IController controller, string serverName, IAlgoBot bot)
			: this(controller, serverName, bot.Info.AccountId, bot.Info.Config.Key)
		{
			AlgoBot = bot;
			// Runs again now that IsEditMode is true, so Setup is rebuilt in edit mode and loaded
			// with the bot's current config.
			UpdateSetup();
		}

		private void SubscribeAlgoServer(AlgoServerViewModel serverViewModel)
		{
			if (serverViewModel != null)
			{
				serverViewModel.Model.AlgoPluginUpdated += OnAlgoPluginUpdated;
				serverViewModel.Model.AlgoBotStateChanged += OnAlgoBotStateChanged;
				serverViewModel.Model.AlgoBotUpdated += OnAlgoBotUpdated;
				serverViewModel.Model.AccessLevelChanged += OnAccessLevelChanged;
			}
		}

		private void UnsubscribeAlgoServer(AlgoServerViewModel serverViewModel)
		{
			if (serverViewModel != null)
			{
				serverViewModel.Model.AlgoPluginUpdated -= OnAlgoPluginUpdated;
				serverViewModel.Model.AlgoBotStateChanged -= OnAlgoBotStateChanged;
				serverViewModel.Model.AlgoBotUpdated -= OnAlgoBotUpdated;
				serverViewModel.Model.AccessLevelChanged -= OnAccessLevelChanged;
			}
		}

		private void InitAlgoServer()
		{
			(PluginsCollection as CollectionView)?.DetachFromSourceCollection();
			if (SelectedServer != null)
			{
				// Live filtering, sorting and grouping make plugins that change Type, FileName or
				// DisplayName move or disappear without rebuilding the view.
				ListCollectionView obj = new ListCollectionView(SelectedServer.Plugins)
				{
					IsLiveFiltering = true
				};
				((CollectionView)obj).Filter = (object plugin) => FilerPlugin((AlgoPluginViewModel)plugin);
				obj.LiveFilteringProperties.Add("Type");
				obj.IsLiveSorting = true;
				obj.LiveSortingProperties.Add("FileName");
				obj.LiveSortingProperties.Add("DisplayName");
				obj.IsLiveGrouping = true;
				obj.LiveGroupingProperties.Add("FileName");
				PluginsCollection = obj;
				// Plugins sort by file name, then by display name, and are grouped by file name,
				// so plugins from one package appear together.
				PluginsCollection.SortDescriptions.Add(new SortDescription("FileName", ListSortDirection.Ascending));
				PluginsCollection.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
				PluginsCollection.GroupDescriptions.Add(new PropertyGroupDescription("FileName"));
				RaisePropertyChanged("PluginsCollection");
			}
			// Both selections are reset to the first entries of the new server; with no server,
			// SelectedServerAccounts is null and the account becomes null.
			SelectedAccount = SelectedServerAccounts?.FirstOrDefault();
			SelectedPlugin = SelectedServerPlugins?.FirstOrDefault();
		}

		private bool FilerPlugin(AlgoPluginViewModel viewModel)
		{
			// Only trade bots are listed, since this dialog creates bot instances.
			return viewModel.Type == AlgoPluginType.TradeBot;
		}

		private async void UpdateSetup()
		{
			AlgoServerViewModel selectedServer = SelectedServer;
			AccountViewModel selectedAccount = SelectedAccount;
			// Without both a server and an account there is nothing to fetch, so the editor is
			// marked uninitialised and OK stays disabled.
			if (selectedServer != null && selectedAccount != null)
			{
				_updateSetupMetadataSrc?.Cancel();
				_updateSetupMetadataSrc?.Dispose();
				CancellationTokenSource updateSetupMetadataSrc;
				CancellationTokenSource cancellationTokenSource = (updateSetupMetadataSrc = new CancellationTokenSource());
				_updateSetupMetadataSrc = updateSetupMetadataSrc;
				AlgoSetupMetadata setupMetadata = _setupMetadata;
				// Example: account A is selected and loaded, then the plugin changes; the cache
				// for A is reused. Selecting account B instead triggers a fetch.
				if (setupMetadata == null || _metadataAccount != selectedAccount)
				{
					IsLoading = true;
					try
					{
						setupMetadata = await selectedServer.Model.GetSetupMetadataAsync(selectedAccount.AccountId);
						// A newer call has started; this one leaves the cache and Setup alone so
						// the newer result wins.
						if (cancellationTokenSource.IsCancellationRequested)
						{
							return;
						}
						_setupMetadata = setupMetadata;
						_metadataAccount = selectedAccount;
						IsLoading = false;
					}
					catch (Exception ex)
					{
						if (cancellationTokenSource.IsCancellationRequested)
						{
							return;
						}
						IsLoading = false;
						LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Error getting setup metadata of account '{0}' for '{1}': {2}", selectedAccount.AccountId, selectedServer.Name, ex);
						// On failure the cache is cleared but tagged with the account, and the
						// null metadata below marks the editor uninitialised; reselecting the same
						// account retries because the cache is empty.
						setupMetadata = null;
						_setupMetadata = null;
						_metadataAccount = selectedAccount;
					}
				}
				// A cached result also ends the loading that a superseded fetch left set.
				IsLoading = false;
				AlgoPluginViewModel selectedPlugin = SelectedPlugin;
				// Metadata plus a plugin is needed to build the editor; a failed fetch leaves
				// SetupInitialized false.
				if (selectedPlugin != null && setupMetadata != null)
				{
					if (Setup != null)
					{
						// The old editor's handler is removed before disposal so it no longer
						// raises CanOk.
						Setup.ValidityChanged -= Validate;
						Setup.Dispose();
					}
					Setup = new AlgoPluginConfigViewModel(selectedPlugin.PluginInfo, setupMetadata, IsEditMode, selectedServer.Model.PluginIdProvider);
					Setup.ValidityChanged += Validate;
					if (AlgoBot != null)
					{
						// In edit mode the editor is filled from the bot's existing config,
						// overriding the defaults built from metadata.
						Setup.Load(AlgoBot.Info.Config);
					}
					RaisePropertyChanged("Setup");
					SetupInitialized = true;
					// Raises CanOk once so the button reflects the new editor's validity right
					// away.
					Validate();
				}
				else
				{
					SetupInitialized = false;
				}
			}
			else
			{
				SetupInitialized = false;
			}
		}

		private void Validate()
		{
			RaisePropertyChanged("CanOk");
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			((IAlgo)_controller).UnsubscribeOnAlgoServerAdded(OnAlgoServerAdded);
			((IAlgo)_controller).UnsubscribeOnAlgoServerRemoved(OnAlgoServerRemoved);
			((IGuiControl)_controller).LanguageChanged -= OnLanguageChanged;
			(PluginsCollection as CollectionView)?.DetachFromSourceCollection();
			// The dialog owns the server view models it created and disposes each one before
			// clearing the list.
			AlgoServers.ForEach(delegate(AlgoServerViewModel s)
			{
				s.Dispose();
			});
			AlgoServers.Clear();
			UnsubscribeAlgoServer(SelectedServer);
			Setup?.Dispose();
			_updateSetupMetadataSrc?.Dispose();
		}

		public DelegateCommand AddAccountCommand { get; }

		private void OnAddAccountCommand()
		{
			if (SelectedServer != null)
			{
				this.AddAccountEvent?.Invoke(SelectedServer.Model);
			}
		}

		public DelegateCommand UploadPackageCommand { get; }

		private void OnUploadPackageCommand()
		{
			if (SelectedServer != null)
			{
				this.UploadPackageEvent?.Invoke(SelectedServer.Model);
			}
		}

		public DelegateCommand SubmitCommand { get; }

		private async void OnSubmitCommand()
		{
			// Re-checks CanOk because the command itself has no CanExecute.
			if (!CanOk)
			{
				return;
			}
			IsLoading = true;
			// The config is captured before any await, so later edits in the dialog don't change
			// what is sent.
			AlgoPluginConfig config = GetConfig();
			AlgoServerViewModel selectedServer = SelectedServer;
			if (!IsEditMode)
			{
				try
				{
					// Add path: create the bot, upload its files, start it if requested, then ask
					// for its status dialog and close; a failure in any awaited step shows the
					// adding error.
					await selectedServer.Model.AddBotAsync(SelectedAccount.AccountId, config);
					await UploadBotFilesAsync(selectedServer.Model, config);
					if (Setup.RunBot)
					{
						await selectedServer.Model.StartBotAsync(config.InstanceId);
					}
					this.OpenBotStatusDialogEvent?.Invoke(selectedServer.Model, config.InstanceId);
					IsLoading = false;
					this.SubmitEvent?.Invoke(this, EventArgs.Empty);
				}
				catch (Exception e)
				{
					LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Failed to add bot '{0}' for algo server '{1}': {2}", config.InstanceId, selectedServer.Name, e);
					IsLoading = false;
					NotificationEventHandler2 notificationEvent = this.NotificationEvent;
					if (notificationEvent != null)
					{
						notificationEvent(string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrErrorAddingBot", null), e.Message), Title);
					}
				}
				return;
			}
			try
			{
				// Edit path: the bot's own instance id is used rather than the one in the saved
				// config.
				await selectedServer.Model.ChangeBotConfigAsync(AlgoBot.InstanceId, config);
				await UploadBotFilesAsync(selectedServer.Model, config);
				IsLoading = false;
				this.SubmitEvent?.Invoke(this, EventArgs.Empty);
			}
			catch (Exception e2)
			{
				LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Failed to change bot '{0}' for algo server '{1}': {2}", AlgoBot.InstanceId, selectedServer.Name, e2);
				IsLoading = false;
				NotificationEventHandler2 notificationEvent2 = this.NotificationEvent;
				if (notificationEvent2 != null)
				{
					notificationEvent2(string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrErrorChangingBotSettings", null), e2.Message), Title);
				}
			}
		}

		private AlgoPluginConfig GetConfig()
		{
			AlgoPluginConfig obj = Setup.Save();
			// The key of the selected plugin overwrites whatever key the editor saved.
			obj.Key = SelectedPlugin.Key;
			return obj;
		}

		private async Task UploadBotFilesAsync(IAlgoServerModel serverModel, AlgoPluginConfig config)
		{
			if (serverModel == null || config == null)
			{
				return;
			}
			try
			{
				// Only file parameters are uploaded; other property kinds are skipped.
				foreach (AlgoFileParameterConfig item in config.Properties.Where((AlgoPropertyConfig p) => p is AlgoFileParameterConfig))
				{
					if (item == null)
					{
						continue;
					}
					string filePath = item.FilePath;
					// A file is sent only if it exists and its path is already full and
					// normalised; for example a relative "data.csv" fails the GetFullPath
					// comparison and is skipped.
					if (File.Exists(filePath) && Path.GetFullPath(filePath) == filePath)
					{
						await serverModel.UploadBotFileAsync(config.InstanceId, AlgoPluginFolderId.AlgoData, item.FileName, filePath, null);
					}
				}
			}
			catch (Exception e)
			{
				// Upload errors are logged and not rethrown, so submit still finishes; the first
				// failure stops the remaining uploads.
				LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Failed to upload files for bot '{0}' for algo server '{1}': {2}", config.InstanceId, serverModel.Name, e);
			}
		}

		public DelegateCommand CancelCommand { get; }

		private void OnCancelCommand()
		{
			this.CloseEvent?.Invoke(this, EventArgs.Empty);
		}

		private void OnAlgoServerAdded(IAlgoServerModel model)
		{
			// Servers are matched by name, so a duplicate notification adds nothing.
			if (AlgoServers.FirstOrDefault((AlgoServerViewModel i) => i.Name == model.Name) == null)
			{
				AlgoServers.Add(new AlgoServerViewModel(model));
			}
		}

		private void OnAlgoServerRemoved(string serverName)
		{
			int num = AlgoServers.IndexOf((AlgoServerViewModel i) => i.Name == serverName);
			if (num >= 0)
			{
				AlgoServerViewModel algoServerViewModel = AlgoServers[num];
				AlgoServers.RemoveAt(num);
				// The removed view model is disposed only after it has left the list.
				algoServerViewModel.Dispose();
			}
		}

		private void OnLanguageChanged(object sender, EventArgs e)
		{
			RaisePropertyChanged("Title");
			RaisePropertyChanged("LoadingStr");
			// Server view models and the editor refresh their own localized text; Title and
			// LoadingStr are re-read through property change.
			AlgoServers.ForEach(delegate(AlgoServerViewModel s)
			{
				s.UpdateLanguage();
			});
			Setup?.UpdateLanguage();
		}

		private void OnAlgoPluginUpdated(ItemsUpdatedEventArgs<AlgoPluginInfo> e)
		{
			if (SelectedPlugin == null)
			{
				return;
			}
			bool selectedReplaced = false;
			if (e.Action == UpdateAction.Change || e.Action == UpdateAction.Remove)
			{
				IEnumerable<AlgoPluginInfo> oldItems = e.OldItems;
				// A change or removal counts only if the selected plugin's key is among the old items.
				selectedReplaced = oldItems != null && oldItems.Any((AlgoPluginInfo p) => p.Key.Equals(SelectedPlugin.Key));
			}
			// The open editor was built from plugin info that is now changed or gone, so the
			// dialog closes instead of working on stale settings.
			if (selectedReplaced)
			{
				this.CloseEvent?.Invoke(this, EventArgs.Empty);
				return;
			}
			if (e.Action != UpdateAction.Add)
			{
				return;
			}
			IEnumerable<AlgoPluginInfo> newItems = e.NewItems;
			// A plugin with the selected key being added again rebuilds the editor from the new
			// plugin info.
			if (newItems != null && newItems.Any((AlgoPluginInfo p) => p.Key.Equals(SelectedPlugin.Key)))
			{
				UpdateSetup();
			}
		}

		private void OnAlgoBotStateChanged(IAlgoBot bot)
		{
			// Only the bot being edited matters; the stored reference is replaced so
			// PluginIsStopped reads the new state.
			if (AlgoBot != null && AlgoBot.InstanceId == bot?.InstanceId)
			{
				AlgoBot = bot;
				RaisePropertyChanged("PluginIsStopped");
				RaisePropertyChanged("CanOk");
			}
		}

		private void OnAlgoBotUpdated(ItemsUpdatedEventArgs<IAlgoBot> e)
		{
			if (e.Action == UpdateAction.Add || e.Action == UpdateAction.Change)
			{
				// Any bot added or changed re-runs Setup validation, since its result can depend on the
				// server's other bots.
				Setup?.Validate();
			}
		}

		/// <summary>
		/// Server permissions changed, so every flag built on the access level is raised again.
		/// </summary>
		private void OnAccessLevelChanged()
		{
			RaisePropertyChanged("HasAccessRights");
			RaisePropertyChanged("CanAddAccount");
			RaisePropertyChanged("CanUploadPackage");
			RaisePropertyChanged("CanOk");
		}
	}
}
