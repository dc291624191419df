using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalraVo.Terminal.WindowsManager.ViewModels;

namespace ZalraVo.Terminal.WindowsManager.Views
{
    /// <summary>
    /// The list of one tab of the windows manager. Its DataContext is a WindowsManagerViewModel or
    /// OtherWindowsManagerViewModel; the list's selection is handed to the view model's Select, and
    /// a cleared SelectedItem clears the list.
    /// </summary>
    public partial class WindowsManager : UserControl
    {
        private bool _isSyncing;

        public WindowsManager()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        private dynamic ViewModel => DataContext;

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is INotifyPropertyChanged oldViewModel)
                oldViewModel.PropertyChanged -= OnViewModelPropertyChanged;
            if (e.NewValue is INotifyPropertyChanged newViewModel)
                newViewModel.PropertyChanged += OnViewModelPropertyChanged;

            // Only the charts tab can put floating charts back.
            restoreAttachedButton.Visibility = e.NewValue is WindowsManagerViewModel ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_isSyncing || e.PropertyName != "SelectedItem" || ViewModel.SelectedItem != null)
                return;

            _isSyncing = true;
            windowsListBox.UnselectAll();
            _isSyncing = false;
        }

        private void WindowsListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_isSyncing || DataContext == null)
                return;

            _isSyncing = true;
            ViewModel.Select(windowsListBox.SelectedItems);
            _isSyncing = false;
        }

        private void WindowsListBox_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (DataContext != null)
                ViewModel.ActivateSelectedCommand.Execute(null);
        }
    }
}
