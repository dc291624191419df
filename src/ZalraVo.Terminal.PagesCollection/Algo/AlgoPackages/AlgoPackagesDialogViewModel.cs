/*
 * Shows the packages of one algo server model as a list of view models and turns the user's
 * commands into events for a host to handle. The constructor subscribes to the server model's
 * state, access-level and package-update events and then fills Packages from the model's current
 * packages. OnDispose removes the same three handlers. Selection flows from SelectedItem to
 * SelectedPackage, and changes to the selection, to IsLoading or to access rights re-raise the
 * Can* properties that gate each command. The commands do not act on the server; they raise events
 * that carry the server model and, where needed, the selected package's Model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.Algo.Common;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Extensions;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Common.BusinessObjects;
using Infragistics.Collections;
using ViewModelBase = ZalraVo.Terminal.Misc.ViewModels.ViewModelBase;

namespace ZalraVo.Terminal.PagesCollection.Algo.AlgoPackages
{
    public class AlgoPackagesDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared server model whose events are subscribed in the constructor; OnDispose must
        /// release them.
        /// </summary>
        private readonly IAlgoServerModel _serverModel;
        /// <summary>
        /// Raw selection from the view, which can be a package view model, a plugin view model or
        /// anything else.
        /// </summary>
        private object _selectedItem;
        private AlgoPackageViewModel _selectedPackage;
        private bool _isLoading;


        public AlgoPackagesDialogViewModel(IAlgoServerModel serverModel)
        {
            _serverModel = serverModel;
            _serverModel.StateChangedEvent += OnStateChangedEvent;
            _serverModel.AccessLevelChanged += OnAccessLevelChanged;
            _serverModel.AlgoPackageUpdated += OnAlgoPackageUpdated;

            // Packages already exists here because its field initializer runs before the
            // constructor body.
            Packages.AddRange(serverModel.Packages.Values.Select(p => new AlgoPackageViewModel(p)));

            UploadPackageCommand = new DevExpress.Mvvm.DelegateCommand(OnUploadPackageCommand);
            DownloadPackageCommand = new DevExpress.Mvvm.DelegateCommand(OnDownloadPackageCommand);
            CopyPathCommand = new DevExpress.Mvvm.DelegateCommand(OnCopyPathCommand);
            RemovePackageCommand = new DevExpress.Mvvm.DelegateCommand(OnRemovePackageCommand);
            CloseCommand = new DevExpress.Mvvm.DelegateCommand(OnCloseCommand);
        }

        /// <summary>
        /// Without unsubscribing, the server model's events would keep a reference to this view
        /// model and keep invoking its handlers after disposal.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            _serverModel.StateChangedEvent -= OnStateChangedEvent;
            _serverModel.AccessLevelChanged -= OnAccessLevelChanged;
            _serverModel.AlgoPackageUpdated -= OnAlgoPackageUpdated;
        }

        /// <summary>
        /// Only Disconnected closes the dialog; any other state change is ignored.
        /// </summary>
        private void OnStateChangedEvent()
        {
            if (_serverModel.State == AlgoServerStates.Disconnected)
                CloseEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// CanCopyPath is not re-raised here because it does not depend on access rights.
        /// </summary>
        private void OnAccessLevelChanged() => UpdateCommands();

        /// <summary>
        /// Keeps Packages in step with the server by matching PackageId. Add and Change reuse an
        /// existing entry, Remove drops matches and RemoveAll empties the list.
        /// </summary>
        private void OnAlgoPackageUpdated(ItemsUpdatedEventArgs<AlgoPackageInfo> e)
        {
            switch (e.Action)
            {
                case UpdateAction.Add:
                // Add and Change are handled the same way. A known id gets its Model swapped in
                // place, which keeps the existing view model and any selection bound to it.
                case UpdateAction.Change:
                    if (e.NewItems != null)
                    {
                        foreach (var package in e.NewItems)
                        {
                            // Linear search per incoming item, so an Add for an id already listed
                            // updates that entry instead of adding a duplicate.
                            var vmPackage = Packages.FirstOrDefault(p => p.PackageId == package.PackageId);
                            if (vmPackage == null)
                            {
                                vmPackage = new AlgoPackageViewModel(package);
                                Packages.Add(vmPackage);
                            }
                            else
                                vmPackage.Model = package;
                        }
                    }
                    break;
                case UpdateAction.Remove:
                    if (e.OldItems != null)
                    {
                        foreach (var package in e.OldItems)
                        {
                            // IndexOf returns -1 for an id that is not listed, and that package is
                            // skipped silently.
                            var index = Packages.IndexOf(p => p.PackageId == package.PackageId);
                            if (index >= 0)
                            {
                                var vmPackage = Packages[index];
                                Packages.RemoveAt(index);
                                // Disposed only after removal, so the bound list never shows a
                                // disposed view model.
                                vmPackage.Dispose();
                            }
                        }
                    }
                    break;
                case UpdateAction.RemoveAll:
                    // A RemoveAll without OldItems leaves the list unchanged.
                    if (e.OldItems != null)
                    {
                        // Only whether OldItems is null is checked; every current view model is
                        // disposed, not just those named in OldItems.
                        Packages.ForEach(vm => vm.Dispose());
                        Packages.Clear();
                    }
                    break;
            }
        }

        private void UpdateCommands()
        {
            RaisePropertyChanged(nameof(CanRemovePackage));
            RaisePropertyChanged(nameof(CanUploadPackage));
            RaisePropertyChanged(nameof(CanDownloadPackage));
        }


        public string ServerName => _serverModel.Name;


        public event AlgoServerEventHandler UploadPackageEvent;
        public event PackageEventHandler DownloadPackageEvent;
        public event PackageEventHandler RemovePackageEvent;
        public event EventHandler CloseEvent;


        public ObservableCollectionExtended<AlgoPackageViewModel> Packages { get; } = new ObservableCollectionExtended<AlgoPackageViewModel>();

        /// <summary>
        /// A plugin selection resolves to its owning package, so picking a plugin under package P
        /// makes P the SelectedPackage. Any other value clears it. The early return uses reference
        /// equality.
        /// </summary>
        public object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (_selectedItem == value)
                    return;
                _selectedItem = value;
                if (value is AlgoPackageViewModel packageViewModel)
                    SelectedPackage = packageViewModel;
                else if (value is AlgoPackagePluginViewModel pluginViewModel)
                    SelectedPackage = pluginViewModel?.Package;
                else
                    SelectedPackage = null;

                RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        /// <summary>
        /// A selection change re-raises every Can* property that depends on a selected package;
        /// CanUploadPackage is not among them.
        /// </summary>
        public AlgoPackageViewModel SelectedPackage
        {
            get { return _selectedPackage; }
            set
            {
                if (_selectedPackage == value)
                    return;
                _selectedPackage = value;
                RaisePropertyChanged(nameof(SelectedPackage));
                RaisePropertyChanged(nameof(CanRemovePackage));
                RaisePropertyChanged(nameof(CanDownloadPackage));
                RaisePropertyChanged(nameof(CanCopyPath));
            }
        }

        /// <summary>
        /// Every Can* property requires !IsLoading. Upload is the only one that works without a
        /// selection, and copy path is the only one that ignores access rights.
        /// </summary>
        public bool CanRemovePackage => SelectedPackage != null && _serverModel.AccessManager.CanRemovePackage() && !IsLoading;
        public bool CanUploadPackage => _serverModel.AccessManager.CanUploadPackage() && !IsLoading;
        public bool CanDownloadPackage => SelectedPackage != null && _serverModel.AccessManager.CanDownloadPackage() && !IsLoading;
        public bool CanCopyPath => SelectedPackage != null && !IsLoading;

        /// <summary>
        /// Switching this on disables all four commands at once, because each Can* property is
        /// re-raised.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                if (_isLoading == value)
                    return;
                _isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
                RaisePropertyChanged(nameof(CanRemovePackage));
                RaisePropertyChanged(nameof(CanUploadPackage));
                RaisePropertyChanged(nameof(CanDownloadPackage));
                RaisePropertyChanged(nameof(CanCopyPath));
            }
        }

        /// <summary>
        /// Looked up on every read with a null culture. UpdateLanguage re-raises the property so
        /// bindings read it again after a language change.
        /// </summary>
        public string LoadingStr => WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "pleaseWait", null);

        public void UpdateLanguage()
        {
            RaisePropertyChanged(nameof(LoadingStr));
        }


        #region UploadPackageCommand

        public DelegateCommand UploadPackageCommand { get; }

        /// <summary>
        /// The DelegateCommand has no CanExecute, so this handler checks CanUploadPackage again
        /// itself.
        /// </summary>
        private void OnUploadPackageCommand()
        {
            if (!CanUploadPackage)
                return;
            UploadPackageEvent?.Invoke(_serverModel);
        }

        #endregion UploadPackageCommand


        #region DownloadPackageCommand

        public DelegateCommand DownloadPackageCommand { get; }

        private void OnDownloadPackageCommand()
        {
            // The selection is read once, so the null check and the Model passed on refer to the
            // same instance.
            var name = SelectedPackage;
            if (name == null || !CanDownloadPackage)
                return;
            DownloadPackageEvent?.Invoke(_serverModel, name.Model);
        }

        #endregion DownloadPackageCommand


        #region CopyPathCommand

        public DelegateCommand CopyPathCommand { get; }

        private void OnCopyPathCommand()
        {
            var packageVm = SelectedPackage;
            if (packageVm == null || !CanCopyPath)
                return;

            // Clipboard.SetText can throw, for example when another process holds the clipboard. A
            // failure just leaves the clipboard unchanged.
            try
            {
                Clipboard.SetText(packageVm.FullPackagePath);
            }
            catch
            {
                // quietly ignore it
            }
        }

        #endregion CopyPathCommand


        #region RemovePackageCommand

        public DelegateCommand RemovePackageCommand { get; }

        private void OnRemovePackageCommand()
        {
            var package = SelectedPackage;
            // Same guard pattern as download: the local copy is checked for null, then the access,
            // loading and selection gate is checked.
            if (package == null || !CanRemovePackage)
                return;
            RemovePackageEvent?.Invoke(_serverModel, package.Model);
        }

        #endregion RemovePackageCommand


        #region CloseCommand

        public DelegateCommand CloseCommand { get; }

        private void OnCloseCommand()
        {
            // Raises the same event that a server disconnect raises, so the host handles both
            // kinds of closing the same way.
            CloseEvent?.Invoke(this, EventArgs.Empty);
        }

        #endregion CloseCommand


        /// <summary>
        /// Shared signature for the download and remove events, which carry the server and the
        /// package info.
        /// </summary>
        public delegate void PackageEventHandler(IAlgoServerModel serverModel, AlgoPackageInfo packageInfo);
    }
}
