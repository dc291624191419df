/*
 * Code-behind for the upload dialog window. It creates its own upload view model and closes the
 * window on the model's submit or close events. Notifications from the model appear in a non-modal
 * OK dialog owned by this window. The file picker writes the chosen path and file name into the
 * model. The last folder picked is kept in a static field shared by every instance of the dialog
 * for the life of the process.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.PagesCollection.Algo.Common;
using System.IO;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;
using WindowsForms = System.Windows.Forms;

namespace ZalraVo.Terminal.PagesCollection.Algo.AlgoPackages
{
	/// <summary>
	/// Interaction logic for UploadPackageDialog.xaml
	/// </summary>
	public partial class UploadPackageDialog : Window
	{
		private readonly UploadPackageDialogViewModel _viewModel;
		private static string _uploadPackageLastUsedFolderPath;
		public UploadPackageDialog(IAlgoServerModel serverModel)
		{
			_viewModel = new UploadPackageDialogViewModel(serverModel);
			_viewModel.SubmitEvent += ViewModelOnSubmitEvent;
			_viewModel.CloseEvent += ViewModelOnCloseEvent;
			_viewModel.NotificationEvent += ViewModelOnNotificationEvent;
			// The DataContext is assigned before InitializeComponent, so bindings declared in XAML
			// find the view model when they are created.
			DataContext = _viewModel;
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

		private void ViewModelOnNotificationEvent(string message)
		{
			OkDialog dialog = new OkDialog(message, LocalizeDictionary.GetLocalizedString("Strings", "uploadPackage", (CultureInfo)null))
			{
				Owner = this,
				WindowStartupLocation = WindowStartupLocation.CenterOwner
			};
			// Show rather than ShowDialog keeps the message non-modal; Owner keeps it above this
			// window and centred on it.
			dialog.Show();
		}

		/// <summary>
		/// Detaches from the view model's events and disposes it when the window begins closing, so
		/// the view model's own server subscriptions are released too.
		/// </summary>
		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (_viewModel != null)
			{
				_viewModel.SubmitEvent -= ViewModelOnSubmitEvent;
				_viewModel.CloseEvent -= ViewModelOnCloseEvent;
				_viewModel.NotificationEvent -= ViewModelOnNotificationEvent;
				_viewModel.Dispose();
			}
		}

		public void UpdateLanguage()
		{
			_viewModel?.UpdateLanguage();
		}

		private void SelectFileButton_Click(object sender, RoutedEventArgs e)
		{
			var dialog = new WindowsForms.OpenFileDialog()
			{
				InitialDirectory = GetUploadPackagesInitialDirectory(),
				Title = LocalizeDictionary.GetLocalizedString("Strings", "uploadPackage", Config.Instance.CurrentCulture),
				CheckFileExists = true,
				CheckPathExists = true,
				DefaultExt = ".exe",
				Filter = LocalizeDictionary.GetLocalizedString("Strings", "algoFilter", Config.Instance.CurrentCulture),
				FilterIndex = 0,
				RestoreDirectory = false,
			};

			if (dialog.ShowDialog() == WindowsForms.DialogResult.OK)
			{
				// Remembered for the next dialog of this type, which is opened in this folder if
				// it still exists.
				_uploadPackageLastUsedFolderPath = System.IO.Path.GetDirectoryName(dialog.FileName);
				if (_viewModel != null)
				{
					_viewModel.PackagePath = dialog.FileName;
					_viewModel.SourcePackageName = System.IO.Path.GetFileName(dialog.FileName);
				}
			}
		}

		/// <summary>
		/// Falls back to the configured packages directory when no folder has been picked yet or
		/// the remembered folder has since been deleted.
		/// </summary>
		private string GetUploadPackagesInitialDirectory()
		{
			if (string.IsNullOrEmpty(_uploadPackageLastUsedFolderPath)
				|| !Directory.Exists(_uploadPackageLastUsedFolderPath))
			{
				return Config.AlgoPackagesDirectory;
			}

			return _uploadPackageLastUsedFolderPath;
		}
	}
}
