/*
 * Backs a dialog for downloading one package from an algo server. It fills Packages from the
 * server model's packages and keeps the list in step with that model's package update events.
 * Choosing a source package recomputes the target file path. Submit runs the download
 * asynchronously, then reports success or failure through SubmitEvent or NotificationEvent on the
 * UI dispatcher. The dialog asks to close, through CloseEvent, when the server disconnects or
 * download access is refused; the subscriptions made in the constructor are released only in
 * OnDispose, so the owner must dispose it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Collections;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.Algo.Common;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;
using System.Globalization;
using System.ComponentModel;
using System.IO;
using ViewModelBase = ZalraVo.Terminal.Misc.ViewModels.ViewModelBase;

namespace ZalraVo.Terminal.PagesCollection.Algo.AlgoPackages
{
	public class DownloadPackageDialogViewModel : ViewModelBase, IDataErrorInfo
	{
		private readonly IAlgoServerModel _serverModel;
		private Common.AlgoPackageViewModel _sourcePackage;
		private string _targetPackagePath;
		private bool _isLoading;
		public event EventHandler SubmitEvent;
		public event EventHandler CloseEvent;
		public event NotificationEventHandler NotificationEvent;

		public ObservableCollectionExtended<Common.AlgoPackageViewModel> Packages { get; } = new ObservableCollectionExtended<Common.AlgoPackageViewModel>();

		/// <summary>
		/// When package is null or its id is not in the list, the first package is selected, or
		/// none if the list is empty; going through the SourcePackage setter also fills
		/// TargetPackagePath.
		/// </summary>
		public DownloadPackageDialogViewModel(IAlgoServerModel serverModel, AlgoPackageInfo package = null)
		{
			_serverModel = serverModel;
			_serverModel.StateChangedEvent += OnStateChangedEvent;
			_serverModel.AccessLevelChanged += OnAccessLevelChanged;
			_serverModel.AlgoPackageUpdated += OnAlgoPackageUpdated;
			Packages.AddRange(serverModel.Packages.Values.Select(p => new Common.AlgoPackageViewModel(p)));
			SourcePackage = Packages.FirstOrDefault(p => p.PackageId == package?.PackageId) ?? Packages.FirstOrDefault();
			SubmitCommand = new DevExpress.Mvvm.DelegateCommand(OnSubmitCommand);
			CancelCommand = new DevExpress.Mvvm.DelegateCommand(OnCancelCommand);
			LoadedCommand = new DevExpress.Mvvm.DelegateCommand(OnLoadedCommand);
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

		/// <summary>
		/// Add and Change merge by PackageId: a known id gets its Model replaced in place, so the
		/// existing view model, and any selection pointing at it, stays the same object, while an
		/// unknown id is appended.
		/// </summary>
		private void OnAlgoPackageUpdated(ItemsUpdatedEventArgs<AlgoPackageInfo> e)
		{
			switch (e.Action)
			{
				case UpdateAction.Add:
				case UpdateAction.Change:
					if (e.NewItems != null)
					{
						foreach (var package in e.NewItems)
						{
							var viewModel = Packages.FirstOrDefault(p => p.PackageId == package.PackageId);
							if (viewModel == null)
							{
								viewModel = new Common.AlgoPackageViewModel(package);
								Packages.Add(viewModel);
							}
							else
							{
								viewModel.Model = package;
							}
						}
					}
					break;
				case UpdateAction.Remove:
					if (e.OldItems != null)
					{
						foreach (var package in e.OldItems)
						{
							// Yields a negative index when no view model has that id, so ids that
							// are not listed are skipped.
							var index = Packages.IndexOf(p => p.PackageId == package.PackageId);
							if (index >= 0)
							{
								var viewModel = Packages[index];
								Packages.RemoveAt(index);
								viewModel.Dispose();
							}
						}
					}
					break;
				case UpdateAction.RemoveAll:
					// RemoveAll clears the list only when OldItems is present; a RemoveAll without
					// OldItems leaves Packages unchanged.
					if (e.OldItems != null)
					{
						// Each view model is disposed before the list drops its reference to it,
						// matching the disposal done for single removals.
						Packages.ForEach(vm => vm.Dispose());
						Packages.Clear();
					}
					break;
			}
		}

		public void ValidateAccess()
		{
			if (!_serverModel.AccessManager.CanDownloadPackage())
			{
				CloseEvent?.Invoke(this, EventArgs.Empty);
			}
		}

		public void UpdateLanguage()
		{
			RaisePropertyChanged(nameof(LoadingStr));
		}

		public static string PackageBaseDirectory => Config.AlgoPackagesDirectory;

		/// <summary>
		/// Splits TargetPackagePath into folder and file name, for example "C:\Pkgs\a.exe" gives
		/// "C:\Pkgs" and "a.exe". When the path is empty, or the path helpers throw on a malformed
		/// path, the exception is swallowed and the packages directory plus the selected package's
		/// file name are returned instead.
		/// </summary>
		public void GetBaseDirectoryAndFileName(out string directory, out string fileName)
		{
			try
			{
				if (!string.IsNullOrEmpty(TargetPackagePath))
				{
					directory = Path.GetDirectoryName(TargetPackagePath);
					fileName = Path.GetFileName(TargetPackagePath);
					return;
				}
			}
			catch
			{
			}

			directory = PackageBaseDirectory;
			fileName = SourcePackage?.FileName;
		}

		public string ServerName => _serverModel.Name;
		public Common.AlgoPackageViewModel SourcePackage
		{
			get => _sourcePackage;
			set
			{
				if (_sourcePackage == value)
					return;
				_sourcePackage = value;
				RaisePropertyChanged(nameof(SourcePackage));
				// Every selection change rebuilds the target path from the packages directory and
				// the new package's file name, replacing any path the user typed before.
				TargetPackagePath = CommonHelper.GenerateUniqueFilePath(PackageBaseDirectory, _sourcePackage?.FileName);
			}
		}

		public string TargetPackagePath
		{
			get => _targetPackagePath;
			set
			{
				if (_targetPackagePath == value)
					return;
				_targetPackagePath = value;
				RaisePropertyChanged(nameof(TargetPackagePath));
			}
		}
		public bool IsLoading
		{
			get => _isLoading;
			set
			{
				if (_isLoading == value)
					return;
				_isLoading = value;
				RaisePropertyChanged(nameof(IsLoading));
			}
		}

		public string LoadingStr => LocalizeDictionary.GetLocalizedString("Strings", "pleaseWait", (CultureInfo)null);

		public DevExpress.Mvvm.DelegateCommand SubmitCommand { get; }
		/// <summary>
		/// The id and path are read before awaiting, so edits made during the download do not
		/// affect it. Nothing happens when either value is empty. IsLoading is set before the await
		/// and cleared on the dispatcher in both the success and the failure branch.
		/// </summary>
		private async void OnSubmitCommand()
		{
			var packageId = SourcePackage?.PackageId;
			var targetPackagePath = TargetPackagePath;
			if (!string.IsNullOrEmpty(packageId) && !string.IsNullOrEmpty(targetPackagePath))
			{
				try
				{
					IsLoading = true;
					await _serverModel.DownloadPackageAsync(packageId, targetPackagePath, null);
					Application.Current?.Dispatcher?.BeginInvoke(() =>
					{
						IsLoading = false;
						SubmitEvent?.Invoke(this, EventArgs.Empty);
					});
				}
				catch (Exception ex)
				{
					// The full exception goes to the log, while the user only sees its message in
					// the localized notification.
					LoggerClass.Instance.ErrorFormat(LogSource.TabTrade, "Failed to download package '{0}' for algo server '{1}': {2}",
						packageId, _serverModel.Name, ex);
					Application.Current?.Dispatcher?.BeginInvoke(() =>
					{
						IsLoading = false;
						NotificationEvent?.Invoke(string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrErrorDownloadingPackage", (CultureInfo)null), ex.Message));
					});
				}
			}
		}

		public DevExpress.Mvvm.DelegateCommand CancelCommand { get; }
		private void OnCancelCommand()
		{
			CloseEvent?.Invoke(this, EventArgs.Empty);
		}

		public DevExpress.Mvvm.DelegateCommand LoadedCommand { get; }
		private void OnLoadedCommand()
		{
			ValidateAccess();
		}

		/// <summary>
		/// IDataErrorInfo validation: the indexer returns a localized message for an empty target
		/// path or a missing selection, and null for every other property name.
		/// </summary>
		public string Error => null;
		public string this[string name]
		{
			get
			{
				string errorMessage = null;
				switch (name)
				{
					case nameof(TargetPackagePath):
						if (string.IsNullOrWhiteSpace(TargetPackagePath))
							errorMessage = LocalizeDictionary.GetLocalizedString("Strings", "specifyPackagePath", (CultureInfo)null);
						break;
					case nameof(SourcePackage):
						if (SourcePackage == null)
							errorMessage = LocalizeDictionary.GetLocalizedString("Strings", "packageNotSelected", (CultureInfo)null);
						break;
				}
				return errorMessage;
			}
		}
	}
}
