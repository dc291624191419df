using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.CleanUpDialog
{
    /// <summary>
    /// The history folders offered for cleanup with their sizes. The connected server's folder is
    /// listed first and starts unchecked, since its history is in use; the others start checked.
    /// </summary>
    public class CleanupViewModel : ViewModelBase
    {
        public CleanupViewModel(Dictionary<string, decimal> folders, string connectedServerName)
        {
            Folders = new ObservableCollection<CleanupFolderViewModel>(folders
                .OrderByDescending(f => f.Key == connectedServerName)
                .Select(f => new CleanupFolderViewModel(f.Key, f.Value, f.Key != connectedServerName)));

            foreach (var folder in Folders)
                folder.PropertyChanged += OnFolderPropertyChanged;
        }

        public ObservableCollection<CleanupFolderViewModel> Folders { get; private set; }

        public decimal SelectedSize
        {
            get { return Folders.Where(f => f.IsSelected).Sum(f => f.Size); }
        }

        /// <summary>
        /// Stops following the check boxes; the selection itself is kept for the caller to read.
        /// </summary>
        public void Reset()
        {
            foreach (var folder in Folders)
                folder.PropertyChanged -= OnFolderPropertyChanged;
        }

        private void OnFolderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CleanupFolderViewModel.IsSelected))
                RaisePropertyChanged(nameof(SelectedSize));
        }
    }

    public class CleanupFolderViewModel : ViewModelBase
    {
        private bool _isSelected;

        public CleanupFolderViewModel(string name, decimal size, bool isSelected)
        {
            Name = name;
            Size = size;
            _isSelected = isSelected;
        }

        public string Name { get; private set; }

        public decimal Size { get; private set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                    return;
                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }
    }
}
