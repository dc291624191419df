/*
 * Backs the dialog that uploads a package file to an algo server. It proposes a target file name
 * that does not clash with the server's packages and recomputes it when the source name or the
 * package list changes. It requests closing when the server disconnects or upload access is lost.
 * On submit it uploads in the background and reports the outcome through SubmitEvent or
 * NotificationEvent. It validates only the package path.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.PagesCollection.Algo.Common;
using ZalraVo.Terminal.Misc.ViewModels;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.Algo.AlgoPackages
{
    public class UploadPackageDialogViewModel : ZalraVo.Terminal.Misc.ViewModels.ViewModelBase, IDataErrorInfo
    {
        private readonly IAlgoServerModel _serverModel;
        private string _packagePath;
        private string _sourcePackageName;
        private string _targetPackageName;
        private bool _isLoading;

        public event EventHandler SubmitEvent;
        public event EventHandler CloseEvent;
        public event NotificationEventHandler NotificationEvent;

        /// <summary>
        /// Subscribes to three server events that OnDispose removes; until it is disposed, the
        /// server's handlers keep this instance reachable.
        /// </summary>
        public UploadPackageDialogViewModel(IAlgoServerModel serverModel)
        {
            _serverModel = serverModel;

            _serverModel.StateChangedEvent += OnStateChangedEvent;
            _serverModel.AccessLevelChanged += OnAccessLevelChanged;
            _serverModel.AlgoPackageUpdated += OnAlgoPackageUpdated;

            SubmitCommand = new DelegateCommand(OnSubmitCommand);
            CancelCommand = new DelegateCommand(OnCancelCommand);
            LoadedCommand = new DelegateCommand(OnLoadedCommand);
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            _serverModel.StateChangedEvent -= OnStateChangedEvent;
            _serverModel.AccessLevelChanged -= OnAccessLevelChanged;
            _serverModel.AlgoPackageUpdated -= OnAlgoPackageUpdated;
        }

        private void OnStateChangedEvent()
        {
            if (_serverModel.State == AlgoServerStates.Disconnected)
            {
                CloseEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnAccessLevelChanged()
        {
            ValidateAccess();
        }

        private void OnAlgoPackageUpdated(ItemsUpdatedEventArgs<AlgoPackageInfo> e)
        {
            RefreshTargetPackageName();
        }

        /// <summary>
        /// Called on load and on every access change; raising CloseEvent leaves the actual closing
        /// to whoever listens.
        /// </summary>
        public void ValidateAccess()
        {
            if (!_serverModel.AccessManager.CanUploadPackage())
            {
                CloseEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// LoadingStr is looked up on every read, so a change notification is enough to refresh it
        /// after a language switch.
        /// </summary>
        public void UpdateLanguage()
        {
            RaisePropertyChanged(nameof(LoadingStr));
        }

        private void RefreshTargetPackageName()
        {
            TargetPackageName = GenerateTargetFileName(SourcePackageName);
        }

        /// <summary>
        /// Tries candidates in order until one is unused, e.g. for "pkg.zip": i=0 gives "pkg.zip",
        /// i=1 "pkg - Copy.zip", i=2 "pkg - Copy (2).zip", i=3 "pkg - Copy (3).zip"; a null or
        /// empty name yields null.
        /// </summary>
        private string GenerateTargetFileName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            var extension = Path.GetExtension(name);
            name = Path.GetFileNameWithoutExtension(name);

            for (var i = 0; i < int.MaxValue; i++)
            {
                var fileName = $"{name}{(i > 0 ? " - Copy" : string.Empty)}{(i > 1 ? $" ({i})" : string.Empty)}{extension}";
                var existingPackage = _serverModel.Packages.Values.FirstOrDefault(p => string.Equals(p.Identity?.FileName, fileName, StringComparison.InvariantCultureIgnoreCase));

                // A match needs a package whose file name equals the candidate ignoring case, so
                // an empty result means the candidate is free.
                if (String.IsNullOrEmpty(existingPackage?.Identity?.FileName))
                {
                    return fileName;
                }
            }

            // This is reached only if every counter value up to int.MaxValue is taken; the current
            // tick count then makes the name distinct.
            return $"{name} - Copy ({DateTime.Now.Ticks}){extension}";
        }

        public string ServerName => _serverModel.Name;
        public string PackagePath
        {
            get { return _packagePath; }
            set
            {
                if (_packagePath == value) return;

                _packagePath = value;
                RaisePropertyChanged(nameof(PackagePath));
            }
        }
        public string SourcePackageName
        {
            get { return _sourcePackageName; }
            set
            {
                if (_sourcePackageName == value) return;

                _sourcePackageName = value;
                RaisePropertyChanged(nameof(SourcePackageName));

                // Each change of source recomputes the target, replacing any value written to
                // TargetPackageName directly; package list updates do the same.
                RefreshTargetPackageName();
            }
        }
        public string TargetPackageName
        {
            get { return _targetPackageName; }
            set
            {
                if (_targetPackageName == value) return;

                _targetPackageName = value;
                RaisePropertyChanged(nameof(TargetPackageName));
            }
        }
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                if (_isLoading == value) return;

                _isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }
        public string LoadingStr => LocalizeDictionary.GetLocalizedString("Strings", "pleaseWait", null);

        public DelegateCommand SubmitCommand { get; }
        /// <summary>
        /// Values are copied before the await, so the upload and the log use what was set when the
        /// command ran; the target name, not the source, is what gets uploaded.
        /// </summary>
        private async void OnSubmitCommand()
        {
            var name = TargetPackageName;
            var path = PackagePath;
            var source = SourcePackageName;

            try
            {
                IsLoading = true;

                await _serverModel.UploadPackageAsync(name, path, null);

                // The continuation may not run on the UI thread, so bound state and events are
                // touched through the dispatcher; with no current application, IsLoading stays
                // true and no event fires.
                Application.Current?.Dispatcher?.BeginInvoke((Action)(() =>
                {
                    IsLoading = false;
                    SubmitEvent?.Invoke(this, EventArgs.Empty);
                }));
            }
            catch (Exception e)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServer, "Failed to upload package '{0}' for algo server '{1}': {2}", source, _serverModel.Name, e);

                Application.Current?.Dispatcher?.BeginInvoke((Action)(() =>
                {
                    IsLoading = false;
                    NotificationEvent?.Invoke(string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrErrorUploadingPackage", null), e.Message));
                }));
            }
        }

        public DelegateCommand CancelCommand { get; }
        private void OnCancelCommand()
        {
            CloseEvent?.Invoke(this, EventArgs.Empty);
        }

        public DelegateCommand LoadedCommand { get; }
        private void OnLoadedCommand()
        {
            ValidateAccess();
        }

        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// Only PackagePath is validated: null, empty or whitespace yields a localized message, and
        /// every other property reports no error.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string result = null;

                if (name == "PackagePath" && string.IsNullOrWhiteSpace(PackagePath))
                {
                    result = LocalizeDictionary.GetLocalizedString("Strings", "specifyPackagePath", null);
                }

                return result;
            }
        }
    }
}
