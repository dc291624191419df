/*
 * Backs a dialog for browsing and transferring the files that an Algo Server keeps per bot and per
 * folder id. The user picks a server, a bot and a folder id, and RefreshBotFilesAsync reloads
 * BotFiles and Path from the server after each change. Upload and download use a two-step flow:
 * the Upload/Download commands open a pending operation and fill FromPath, ToPath and ToFileName,
 * then StartLoadingCommand runs the transfer. Delete and Clear act at once. Every server call sets
 * IsLoading, which disables all Can* gates until it ends, and each successful or failed call is
 * followed by a fresh listing.
 */
using DevExpress.Mvvm;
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
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.Algo.Common;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Logger;

namespace ZalraVo.Terminal.PagesCollection.Algo.FilesManagement
{
    /// <summary>
    /// Callers pass a server name, and optionally a bot instance id and a folder id, through the
    /// public constructors. The instance must be disposed so that it stops listening to the
    /// controller and to the selected server model.
    /// </summary>
    public class AlgoFilesManagementDialogViewModel : ZalraVo.Terminal.Misc.ViewModels.ViewModelBase
    {
        #region members
        private readonly IController _controller;

        private AlgoServerViewModel _selectedServer;
        private AlgoPluginFolderId _selectedFolderId;
        private AlgoBotViewModel _selectedBot;
        private AlgoBotFileViewModel _selectedBotFile;

        private bool _isDownloading;
        private bool _isUploading;
        private string _toFileName;
        private string _fromPath;
        private string _toPath;
        private string _toFileNameError;
        private string _toFileNameWarning;
        private string _fromPathError;
        private bool _isLoading;
        private string _path;
        /// <summary>
        /// The source of the most recent listing request. Its cancellation flag is checked after
        /// the server replies, so a reply that arrives after a newer refresh has started is dropped
        /// instead of overwriting the newer list.
        /// </summary>
        private CancellationTokenSource _updateFilesSrc;
        #endregion

        #region constructor/destructor

        public event NotificationEventHandler2 NotificationEvent;

        private AlgoFilesManagementDialogViewModel(IController controller)
        {
            // Both constructor chains run this one first, so the event subscriptions made here are
            // undone exactly once in OnDispose.
            _controller = controller;

            _controller.SubscribeOnAlgoServerAdded(OnAlgoServerAdded);
            _controller.SubscribeOnAlgoServerRemoved(OnAlgoServerRemoved);
            _controller.LanguageChanged += OnLanguageChanged;

            // Takes one view model wrapper per server model known to the controller at
            // construction time. Later additions and removals arrive through OnAlgoServerAdded and
            // OnAlgoServerRemoved.
            AlgoServers = new ObservableCollectionExtended<AlgoServerViewModel>(_controller.GetAlgoServers().Values.Select(s => new AlgoServerViewModel(s)).ToList());
            // Offers every value of the enum in the folder picker. BotLogs is the starting
            // selection until a constructor overrides it.
            AvailableFolderIds = Enum.GetValues(typeof(AlgoPluginFolderId)).Cast<AlgoPluginFolderId>().ToArray();
            _selectedFolderId = AlgoPluginFolderId.BotLogs;

            UploadFileCommand = new DelegateCommand(OnUploadFileCommand);
            DownloadFileCommand = new DelegateCommand(OnDownloadFileCommand);
            DeleteFileCommand = new DelegateCommand(OnDeleteFileCommand);
            StartLoadingCommand = new DelegateCommand(OnStartLoadingCommand);
            RefreshCommand = new DelegateCommand(OnRefreshCommand);
            ClearCommand = new DelegateCommand(OnClearCommand);
        }

        public AlgoFilesManagementDialogViewModel(IController controller, string serverName) 
            : this(controller)
        {
            // Falls back to the first server when no server has the given name, and to null when
            // there are no servers. The setter also builds BotsCollection for the chosen server.
            SelectedServer = AlgoServers.FirstOrDefault(s => s.Name == serverName) ?? AlgoServers.FirstOrDefault();

            // Called without awaiting. At this point no bot is selected, so the refresh only
            // clears Path and BotFiles and returns before its first await.
            RefreshBotFilesAsync();
        }

        public AlgoFilesManagementDialogViewModel(IController controller, string serverName, string botInstanceId, AlgoPluginFolderId folderId)
            : this(controller, serverName)
        {
            // Writes the fields directly rather than through the setters. This avoids the property
            // notifications and the extra refresh that each setter would trigger, so only the
            // single refresh below runs. The bot is looked up in BotsCollection, which the chained
            // constructor has already built. An unknown id leaves the bot null, and the refresh
            // then lists nothing.
            _selectedFolderId = folderId;
            _selectedBot = SelectedServerBots?.FirstOrDefault(b => b.InstanceId == botInstanceId);

            RefreshBotFilesAsync();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _controller.UnsubscribeOnAlgoServerAdded(OnAlgoServerAdded);
            _controller.UnsubscribeOnAlgoServerRemoved(OnAlgoServerRemoved);
            _controller.LanguageChanged -= OnLanguageChanged;

            // Disposes the server wrappers before DeinitAlgoServer. _selectedServer still holds
            // its reference, so the handlers can still be removed from its Model afterwards.
            AlgoServers.ForEach(s => s.Dispose());
            AlgoServers.Clear();

            DeinitAlgoServer(SelectedServer);

            // Detaches the live-sorted view so that it stops listening to the Bots collection of
            // the last selected server.
            if (BotsCollection is CollectionView cv)
                cv.DetachFromSourceCollection();
        }
        #endregion

        public ObservableCollectionExtended<AlgoServerViewModel> AlgoServers { get; }

        /// <summary>
        /// Gets or sets the selected Algo Server.
        /// </summary>
        public AlgoServerViewModel SelectedServer
        {
            get { return _selectedServer; }
            set
            {
                if (_selectedServer == value)
                    return;

                // Handlers must come off the old server before the field is replaced; otherwise
                // its AlgoBotUpdated and AccessLevelChanged events would keep reaching this
                // instance. Every Can* gate reads the server's access manager, so all of them are
                // re-raised.
                DeinitAlgoServer(_selectedServer);

                _selectedServer = value;
                RaisePropertyChanged(nameof(SelectedServer));
                RaisePropertyChanged(nameof(CanUploadFile));
                RaisePropertyChanged(nameof(CanDownloadFile));
                RaisePropertyChanged(nameof(CanStartLoading));
                RaisePropertyChanged(nameof(CanDeleteFile));
                RaisePropertyChanged(nameof(CanRefreshFolderInfo));
                RaisePropertyChanged(nameof(CanClear));

                // Runs after the assignment because InitAlgoServer builds its view from
                // SelectedServer. The setter does not reload the file list by itself.
                InitAlgoServer(_selectedServer);
            }
        }

        public IEnumerable<AlgoPluginFolderId> AvailableFolderIds { get; }

        /// <summary>
        /// Gets or sets the selected folder id.
        /// </summary>
        public AlgoPluginFolderId SelectedFolderId
        {
            get { return _selectedFolderId; }
            set
            {
                if (_selectedFolderId == value)
                    return;

                _selectedFolderId = value;
                RaisePropertyChanged(nameof(SelectedFolderId));
                RaisePropertyChanged(nameof(CanUploadFile));
                RaisePropertyChanged(nameof(CanStartLoading));

                // A different folder id means a different listing, so the files are reloaded for
                // the same bot.
                RefreshBotFilesAsync();
            }
        }

        public ICollectionView BotsCollection { get; private set; }

        /// <summary>
        /// Enumerates the bots in the view's sorted order. It is null until a server has been
        /// initialised.
        /// </summary>
        private IEnumerable<AlgoBotViewModel> SelectedServerBots => BotsCollection?.Cast<AlgoBotViewModel>();

        /// <summary>
        /// Gets or sets the currently selected bot.
        /// </summary>
        public AlgoBotViewModel SelectedBot
        {
            get { return _selectedBot; }
            set
            {
                if (_selectedBot == value)
                    return;

                _selectedBot = value;
                RaisePropertyChanged(nameof(SelectedBot));
                RaisePropertyChanged(nameof(CanUploadFile));
                RaisePropertyChanged(nameof(CanDownloadFile));
                RaisePropertyChanged(nameof(CanStartLoading));
                RaisePropertyChanged(nameof(CanRefreshFolderInfo));
                RaisePropertyChanged(nameof(CanClear));

                // Each bot change reloads the files. RefreshBotFilesAsync tries to re-select a
                // file with the same name as the current selection.
                RefreshBotFilesAsync();
            }
        }

        /// <summary>
        /// Gets or sets the selected bot file.
        /// </summary>
        public AlgoBotFileViewModel SelectedBotFile
        {
            get { return _selectedBotFile; }
            set
            {
                if (_selectedBotFile == value)
                    return;

                _selectedBotFile = value;
                RaisePropertyChanged(nameof(SelectedBotFile));
                RaisePropertyChanged(nameof(CanDownloadFile));
                RaisePropertyChanged(nameof(CanStartLoading));
                RaisePropertyChanged(nameof(CanDeleteFile));

                // Recomputes the pending transfer paths so that an open upload or download panel
                // follows the newly selected file.
                UpdatePaths();
            }
        }

        /// <summary>
        /// Gets if the upload file command is allowed.
        /// </summary>
        public bool CanUploadFile 
        {
            // Upload is offered only for the AlgoData folder. The other folder ids can be listed or
            // downloaded but not written to.
            get { return SelectedBot != null && SelectedFolderId == AlgoPluginFolderId.AlgoData && SelectedServer?.Model.AccessManager.CanUploadBotFile() == true && !IsLoading; }
        }

        /// <summary>
        /// Gets if the download file command is allowed.
        /// </summary>
        public bool CanDownloadFile
        {
            // Unlike delete and clear, the download permission is asked per folder id.
            get { return SelectedBot != null && SelectedBotFile != null && SelectedServer?.Model.AccessManager.CanDownloadBotFile(SelectedFolderId) == true && !IsLoading; }
        }

        /// <summary>
        /// Gets if the delete file command is allowed.
        /// </summary>
        public bool CanDeleteFile
        {
            // Does not require a selected bot. OnDeleteFileCommand checks for one separately
            // before calling the server.
            get { return SelectedBotFile != null && SelectedServer?.Model.AccessManager.CanDeleteBotFile() == true && !IsLoading; }
        }

        /// <summary>
        /// Gets if the refresh files command is allowed.
        /// </summary>
        public bool CanRefreshFolderInfo
        {
            get { return SelectedBot != null && SelectedServer?.Model.AccessManager.CanGetBotFolderInfo(SelectedFolderId) == true && !IsLoading; }
        }

        /// <summary>
        /// Gets if the clear files command is allowed.
        /// </summary>
        public bool CanClear
        {
            get { return SelectedBot != null && SelectedServer?.Model.AccessManager.CanClearBotFolder() == true && !IsLoading; }
        }

        public bool IsDownloading
        {
            get { return _isDownloading; }
            set
            {
                if (_isDownloading == value)
                    return;

                _isDownloading = value;
                // Setting the field directly keeps uploading and downloading mutually exclusive
                // without re-entering the other setter. Because of this, both notifications are
                // raised by hand. Setting this to false also leaves uploading false.
                _isUploading = false;
                RaisePropertyChanged(nameof(IsDownloading));
                RaisePropertyChanged(nameof(IsUploading));
                RaisePropertyChanged(nameof(CanStartLoading));
            }
        }
        public bool IsUploading
        {
            get { return _isUploading; }
            set
            {
                if (_isUploading == value)
                    return;

                _isUploading = value;
                _isDownloading = false;
                RaisePropertyChanged(nameof(IsUploading));
                RaisePropertyChanged(nameof(IsDownloading));
                RaisePropertyChanged(nameof(CanStartLoading));
            }
        }
        public string ToFileName
        {
            get { return _toFileName; }
            set
            {
                if (_toFileName == value)
                    return;

                _toFileName = value;
                RaisePropertyChanged(nameof(ToFileName));
                Validate();
            }
        }
        public string FromPath
        {
            get { return _fromPath; }
            set
            {
                if (_fromPath == value)
                    return;

                _fromPath = value;
                RaisePropertyChanged(nameof(FromPath));

                if (IsUploading)
                {
                    try
                    {
                        // In upload mode the target name follows the chosen local file, so
                        // "C:\data\prices.csv" yields "prices.csv". GetFileName can throw on a
                        // malformed path; in that case the name is blanked, and Validate then
                        // reports the missing name.
                        ToFileName = System.IO.Path.GetFileName(FromPath);
                    }
                    catch
                    {
                        ToFileName = string.Empty;
                    }
                }

                Validate();
            }
        }
        public string ToPath
        {
            get { return _toPath; }
            set
            {
                if (_toPath == value)
                    return;

                _toPath = value;
                RaisePropertyChanged(nameof(ToPath));
            }
        }


        public string ToFileNameError
        {
            get { return _toFileNameError; }
            set
            {
                if (_toFileNameError == value)
                    return;

                _toFileNameError = value;
                RaisePropertyChanged(nameof(ToFileNameError));
                RaisePropertyChanged(nameof(ToFileNameHasError));
                RaisePropertyChanged(nameof(CanStartLoading));
            }
        }
        /// <summary>
        /// Empty and whitespace-only messages both count as no error, which is why Validate writes
        /// string.Empty to clear them.
        /// </summary>
        public bool ToFileNameHasError => !string.IsNullOrWhiteSpace(ToFileNameError);

        public string ToFileNameWarning
        {
            get { return _toFileNameWarning; }
            set
            {
                if (_toFileNameWarning == value)
                    return;

                _toFileNameWarning = value;
                RaisePropertyChanged(nameof(ToFileNameWarning));
                RaisePropertyChanged(nameof(ToFileNameHasWarning));
            }
        }
        public bool ToFileNameHasWarning => !string.IsNullOrWhiteSpace(ToFileNameWarning);

        public string FromPathError
        {
            get { return _fromPathError; }
            set
            {
                if (_fromPathError == value)
                    return;

                _fromPathError = value;
                RaisePropertyChanged(nameof(FromPathError));
                RaisePropertyChanged(nameof(FromPathErrorHasError));
                RaisePropertyChanged(nameof(CanStartLoading));
            }
        }
        public bool FromPathErrorHasError => !string.IsNullOrWhiteSpace(FromPathError);

        /// <summary>
        /// The validation errors gate only the upload branch. A download needs just the selected
        /// file and the permission; its FromPath and ToPath are generated rather than typed.
        /// </summary>
        public bool CanStartLoading => 
            (IsUploading && !FromPathErrorHasError && !ToFileNameHasError && CanUploadFile)
            || (IsDownloading && CanDownloadFile);
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                if (_isLoading == value)
                    return;

                // All Can* gates include !IsLoading, so they are re-raised together. This disables
                // every command while a server call runs.
                _isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
                RaisePropertyChanged(nameof(CanUploadFile));
                RaisePropertyChanged(nameof(CanDownloadFile));
                RaisePropertyChanged(nameof(CanStartLoading));
                RaisePropertyChanged(nameof(CanDeleteFile));
                RaisePropertyChanged(nameof(CanRefreshFolderInfo));
                RaisePropertyChanged(nameof(CanClear));
            }
        }

        /// <summary>
        /// Computed on every read, so raising its change on a language switch is enough to show the
        /// new text.
        /// </summary>
        public string LoadingStr => LocalizeDictionary.GetLocalizedString("Strings", "pleaseWait");

        public ObservableCollectionExtended<AlgoBotFileViewModel> BotFiles { get; } = new ObservableCollectionExtended<AlgoBotFileViewModel>();

        public string Path 
        {
            get { return _path; } private set
            {
                if (_path == value)
                    return;

                _path = value;
                RaisePropertyChanged(nameof(Path));
            }
        }

        #region AlgoServer Event Handlers

        private void InitAlgoServer(AlgoServerViewModel serverViewModel)
        {
            if (serverViewModel == null)
                return;

            // Detaches the previous view before replacing it, so that only the current server's
            // collection stays observed.
            if (BotsCollection is CollectionView cv)
                cv.DetachFromSourceCollection();

            // Live sorting on InstanceId keeps the bot list ordered as bots are added to the
            // server's Bots collection or change.
            BotsCollection = new ListCollectionView(SelectedServer.Bots) { IsLiveSorting = true, LiveSortingProperties = { "InstanceId" } };
            BotsCollection.SortDescriptions.Add(new SortDescription("InstanceId", ListSortDirection.Ascending));
            RaisePropertyChanged(nameof(BotsCollection));

            serverViewModel.Model.AlgoBotUpdated += OnAlgoBotUpdated;
            serverViewModel.Model.AccessLevelChanged += OnAccessLevelChanged;
        }

        private void DeinitAlgoServer(AlgoServerViewModel serverViewModel)
        {
            if (serverViewModel == null)
                return;

            serverViewModel.Model.AlgoBotUpdated -= OnAlgoBotUpdated;
            serverViewModel.Model.AccessLevelChanged -= OnAccessLevelChanged;
        }

        /// <summary>
        /// Clears the list and Path synchronously before any await, so stale files from the
        /// previous bot or folder disappear at once. The name of the current file is captured first
        /// so the same file can be re-selected after reloading.
        /// </summary>
        private async Task RefreshBotFilesAsync()
        {
            // Cancels the previous request's source and replaces it. The local copy is what this
            // call checks after the await, because _updateFilesSrc may already point to a newer
            // request by then.
            _updateFilesSrc?.Cancel();
            var updateFilesSrc = new CancellationTokenSource();
            _updateFilesSrc = updateFilesSrc;
            var currentFile = SelectedBotFile?.Name;
            Path = null;
            BotFiles.Clear();

            if (SelectedServer == null || SelectedBot == null)
                return;

            IsLoading = true;

            var botId = SelectedBot.InstanceId;
            try
            {
                // Without the listing permission, no request is made, the list stays empty and
                // Path stays null. Execution still reaches the re-selection and validation below.
                if (SelectedServer.Model.AccessManager.CanGetBotFolderInfo(SelectedFolderId))
                {
                    var folderInfo = await SelectedServer.Model.GetBotFolderInfoAsync(SelectedBot.InstanceId, SelectedFolderId);
                    // A newer refresh has started meanwhile. Returning here leaves BotFiles and
                    // Path to that newer call.
                    if (updateFilesSrc.IsCancellationRequested)
                        return;

                    Path = folderInfo.Path;

                    // A null Files collection is treated as an empty folder.
                    folderInfo.Files?.ForEach(f => BotFiles.Add(new AlgoBotFileViewModel(f)));
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoModel, "Failed to refresh bot files for '{0}'", botId, ex);
                // A failure from a superseded request is only logged. A failure from the current
                // request falls through, so the empty list is still shown and the loading state is
                // reset.
                if (updateFilesSrc.IsCancellationRequested)
                    return;
            }

            // Matches by name across the reload. If "a.log" was selected and is still listed, it
            // becomes selected again; otherwise the selection becomes null.
            SelectedBotFile = BotFiles.FirstOrDefault(f => f.Name == currentFile);
            // Re-validates against the new listing, so the duplicate-name warning reflects the
            // files now on the server.
            Validate();

            IsLoading = false;
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Sets the three error and warning properties, which feed the Has* flags and, through
        /// them, CanStartLoading. A blank target name is an error. A name that matches a listed
        /// file only produces a warning, so the upload can still start. A blank source path is also
        /// an error.
        /// </summary>
        private void Validate()
        {
            if (string.IsNullOrWhiteSpace(ToFileName))
            {
                ToFileNameError = LocalizeDictionary.GetLocalizedString("Strings", "specifyFileName");
                ToFileNameWarning = string.Empty;
            }
            else
            {
                ToFileNameError = string.Empty;

                if (BotFiles.Any(f => f.Name == ToFileName))
                {
                    ToFileNameWarning = LocalizeDictionary.GetLocalizedString("Strings", "duplicateFileNameWarning");
                }
                else
                {
                    ToFileNameWarning = string.Empty;
                }
            }

            if (string.IsNullOrWhiteSpace(FromPath))
            {
                FromPathError = LocalizeDictionary.GetLocalizedString("Strings", "specifyFileName");
            }
            else
            {
                FromPathError = string.Empty;
            }
        }

        /// <summary>
        /// Keeps the pending transfer in step with the selected file. Remote paths are written as
        /// server, folder id and bot joined with backslashes, for example "Main\AlgoData\Bot1".
        /// </summary>
        private void UpdatePaths()
        {
            if (SelectedServer == null || SelectedBot == null)
                return;

            if (IsUploading)
            {
                ToPath = $"{SelectedServer.Name}\\{SelectedFolderId}\\{SelectedBot.InstanceId}";
                ToFileName = SelectedBotFile?.Name;
            }
            else if (IsDownloading && SelectedBotFile != null)
            {
                FromPath = $"{SelectedServer.Name}\\{SelectedFolderId}\\{SelectedBot.InstanceId}\\{SelectedBotFile.Name}";
                // Keeps the local directory the user already had in ToPath and falls back to the
                // configured packages directory only when ToPath is empty. The directory and the
                // file's name are both passed to CommonHelper.GenerateUniqueFilePath.
                ToPath = CommonHelper.GenerateUniqueFilePath((string.IsNullOrEmpty(ToPath) ? Config.AlgoPackagesDirectory : System.IO.Path.GetDirectoryName(ToPath)), SelectedBotFile.Name);
            }
        }

        #endregion

        #region Commands

        public DelegateCommand UploadFileCommand { get; }
        private void OnUploadFileCommand()
        {
            if (!CanUploadFile)
                return;

            // Resetting FromPath first means the later ToFileName assignment is not overwritten by
            // a name derived from an old local path. The new ToFileName defaults to the selected
            // remote file's name.
            FromPath = null;
            ToPath = SelectedServer == null || SelectedBot == null ? string.Empty : $"{SelectedServer.Name}\\{SelectedFolderId}\\{SelectedBot.InstanceId}\\";
            ToFileName = SelectedBotFile?.Name;

            // Acts as a toggle: a second invocation closes the pending upload. Setting IsUploading
            // also ends any pending download.
            IsUploading = !IsUploading;
        }

        public DelegateCommand DownloadFileCommand { get; }
        private void OnDownloadFileCommand()
        {
            if (!CanDownloadFile)
                return;

            FromPath = SelectedServer == null || SelectedBot == null || SelectedBotFile == null ? string.Empty : $"{SelectedServer.Name}\\{SelectedFolderId}\\{SelectedBot.InstanceId}\\{SelectedBotFile.Name}";
            // Each new download starts from the configured packages directory. Later file changes
            // keep whatever directory ToPath holds by then.
            ToPath = CommonHelper.GenerateUniqueFilePath(Config.AlgoPackagesDirectory, SelectedBotFile?.Name);

            IsDownloading = !IsDownloading;
        }

        public DelegateCommand DeleteFileCommand { get; }
        /// <summary>
        /// Async void because it is bound as a command handler. Any exception from the server call
        /// is caught below, so it does not escape the handler.
        /// </summary>
        private async void OnDeleteFileCommand()
        {
            if (!CanDeleteFile)
                return;

            if (SelectedServer == null || SelectedBot == null || SelectedBotFile == null)
                return;

            IsLoading = true;

            // These values are copied before the await so that the log and the notification
            // describe the file that was targeted, even if the selection changes while the call
            // runs.
            var serverName = SelectedServer.Name;
            var botId = SelectedBot.InstanceId;
            var folderId = SelectedFolderId;
            var fileName = SelectedBotFile.Name;
            try
            {
                await SelectedServer.Model.DeleteBotFileAsync(SelectedBot.InstanceId, SelectedFolderId, SelectedBotFile.Name);
            }
            catch (Exception exc)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoModel, "Failed to delete bot file '{0}' for bot '{1}' for Algo Server '{2}': {3}", fileName, botId, serverName, exc);
                NotificationEvent?.Invoke(string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrErrorRemovingFile"), fileName, exc.Message), LocalizeDictionary.GetLocalizedString("Strings", "deleteFile"));
            }

            // IsLoading is reset before the refresh, which sets it again while it loads. This
            // happens on success and on failure, so the list always shows the server's current
            // state.
            IsLoading = false;
            await RefreshBotFilesAsync();
        }

        public DelegateCommand StartLoadingCommand { get; }
        private async void OnStartLoadingCommand()
        {
            if (!CanStartLoading)
                return;

            if (SelectedServer == null || SelectedBot == null)
                return;

            IsLoading = true;

            // The server and ids are taken as snapshots so that the transfer and its error
            // messages keep using the targets chosen when it started, even if the user changes the
            // selection during the await.
            var server = SelectedServer;
            var serverName = SelectedServer.Name;
            var botId = SelectedBot.InstanceId;
            var folderId = SelectedFolderId;
            string selectedFileName;
            if (IsDownloading && SelectedBotFile != null)
            {
                selectedFileName = SelectedBotFile.Name;
                try
                {
                    // On success the download panel is closed. On failure, IsDownloading stays
                    // true so the user can retry with the same paths.
                    await server.Model.DownloadBotFileAsync(botId, folderId, selectedFileName, ToPath, null);

                    IsDownloading = false;
                }
                catch (Exception exc)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoModel, "Failed to download bot file for bot '{0}' for Algo Server '{1}' (folder id = {2}): {3}", botId, serverName, folderId, exc);
                    NotificationEvent?.Invoke(string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrErrorDownloadingFile"), selectedFileName, exc.Message), LocalizeDictionary.GetLocalizedString("Strings", "downloadFile"));
                }
            }
            else if (IsUploading)
            {
                // In upload mode FromPath is the local source. ToFileName is passed separately as
                // the name to send with it.
                selectedFileName = FromPath;
                try
                {
                    await server.Model.UploadBotFileAsync(botId, folderId, ToFileName, selectedFileName, null);

                    // Closes the upload panel only after success. A failure leaves the entered
                    // paths in place.
                    IsUploading = false;
                }
                catch (Exception exc)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoModel, "Failed to upload bot file for bot '{0}' for Algo Server '{1}' (folder id = {2}): {3}", botId, serverName, folderId, exc);
                    NotificationEvent?.Invoke(string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrErrorUploadingFile"), selectedFileName, exc.Message), LocalizeDictionary.GetLocalizedString("Strings", "uploadFile"));
                }
            }

            IsLoading = false;
            await RefreshBotFilesAsync();
        }

        public DelegateCommand RefreshCommand { get; }
        private async void OnRefreshCommand()
        {
            if (!CanRefreshFolderInfo)
                return;

            await RefreshBotFilesAsync();
        }

        public DelegateCommand ClearCommand { get; }
        private async void OnClearCommand()
        {
            if (!CanClear)
                return;

            if (SelectedServer == null || SelectedBot == null)
                return;

            IsLoading = true;

            var serverName = SelectedServer.Name;
            var botId = SelectedBot.InstanceId;
            try
            {
                // Clears the whole selected folder of the bot. The folder id is not part of the
                // CanClear check.
                await SelectedServer.Model.ClearBotFolderAsync(SelectedBot.InstanceId, SelectedFolderId);
            }
            catch (Exception exc)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoModel, "Failed to clear bot files for '{0}' for Algo Server '{1}': {2}", botId, serverName, exc);
                NotificationEvent?.Invoke(string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrErrorRemovingAllFiles"), exc.Message), LocalizeDictionary.GetLocalizedString("Strings", "deleteAllFiles"));
            }

            IsLoading = false;
            await RefreshBotFilesAsync();
        }

        #endregion

        #region IController Event Handlers

        private void OnAlgoServerAdded(IAlgoServerModel model)
        {
            // Ignores a server whose name is already listed, so a repeated notification does not
            // create a duplicate entry.
            if (AlgoServers.FirstOrDefault(i => i.Name == model.Name) == null)
            {
                AlgoServers.Add(new AlgoServerViewModel(model));
            }
        }

        private void OnAlgoServerRemoved(string serverName)
        {
            // Removes the wrapper from the collection before disposing it, so bound views never
            // show a disposed item.
            int index = AlgoServers.IndexOf(i => i.Name == serverName);
            if (index >= 0)
            {
                AlgoServerViewModel serverViewModel = AlgoServers[index];
                AlgoServers.RemoveAt(index);
                serverViewModel.Dispose();
            }
        }

        private void OnLanguageChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(nameof(LoadingStr));
            // Regenerates the localized error and warning texts in the new language.
            Validate();
        }

        private void OnAlgoBotUpdated(ItemsUpdatedEventArgs<IAlgoBot> e)
        {
        }

        private void OnAccessLevelChanged()
        {
            // A change in access level can change every permission check. CanStartLoading depends
            // on the upload and download gates, so it is re-raised too.
            RaisePropertyChanged(nameof(CanUploadFile));
            RaisePropertyChanged(nameof(CanDownloadFile));
            RaisePropertyChanged(nameof(CanStartLoading));
            RaisePropertyChanged(nameof(CanDeleteFile));
            RaisePropertyChanged(nameof(CanRefreshFolderInfo));
            RaisePropertyChanged(nameof(CanClear));
        }

        #endregion
    }
}
