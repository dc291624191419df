using System.Collections.Generic;
using System.Windows;

using DevExpress.Mvvm;
using Lorrivex.Controls.Model;
using Lorrivex.Controls.Utilities;

namespace Lorrivex.Controls
{
    /// <summary>
    /// View model of OpenDialogView: the folder tree (Favorites, Libraries, Computer, Network),
    /// the buttons, and Show, which opens the view's window as a modal dialog.
    /// </summary>
    public class OpenDialogViewModel : OpenDialogViewModelBase
    {
        private readonly OpenDialogView _view;
        private List<OpenFolderItem> _folders;

        public OpenDialogViewModel(OpenDialogView view)
        {
            _view = view;
            OpenCommand = new DelegateCommand(() => Confirm(FileDialogResult.Yes));
            OpenAllCommand = new DelegateCommand(() => Confirm(FileDialogResult.OpenAll));
            CancelCommand = new DelegateCommand(Cancel);
        }

        public Window Owner { get; set; }

        public WindowStartupLocation StartupLocation { get; set; }

        public DelegateCommand OpenCommand { get; }

        public DelegateCommand OpenAllCommand { get; }

        public DelegateCommand CancelCommand { get; }

        /// <summary>
        /// The roots of the folder tree, read once when the tree first asks for them.
        /// </summary>
        public IList<OpenFolderItem> Folders
        {
            get
            {
                if (_folders == null)
                {
                    var model = new OpenDialogModel();
                    _folders = new List<OpenFolderItem> { model.GetFavorites(), model.GetLibraries(), model.GetComputer(), model.GetNetwork() };
                }

                return _folders;
            }
        }

        /// <summary>
        /// Shows the dialog and waits until it closes; the result is null when it was cancelled or
        /// closed without a choice.
        /// </summary>
        public FileDialogResult? Show()
        {
            var window = _view.Window;
            window.Title = Caption;
            window.Owner = Owner;
            window.WindowStartupLocation = StartupLocation;

            // The texts and settings were given after the view bound to them, so every binding
            // reads them again.
            RaisePropertyChanged(string.Empty);
            window.ShowDialog();

            return DialogResult;
        }

        protected override void UpdateFiles()
        {
            base.UpdateFiles();

            foreach (var file in Files)
                file.Image = FileInfoHelper.GetSmallImage(file.Path, false);
        }
    }
}
