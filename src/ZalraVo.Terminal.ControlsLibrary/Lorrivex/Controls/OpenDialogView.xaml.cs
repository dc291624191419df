using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Lorrivex.Controls.Model;

namespace Lorrivex.Controls
{
    /// <summary>
    /// The open/save dialog. Its DataContext is an OpenDialogViewModel, and Window is the modal
    /// window that OpenDialogViewModel.Show opens with this view as its content.
    /// </summary>
    public partial class OpenDialogView : UserControl
    {
        public OpenDialogView()
        {
            InitializeComponent();

            var viewModel = new OpenDialogViewModel(this);
            viewModel.CloseRequested += () => Window.Close();
            DataContext = viewModel;

            Window = new Window
            {
                Content = this,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false
            };
        }

        public Window Window { get; }

        private OpenDialogViewModel ViewModel => (OpenDialogViewModel)DataContext;

        private void FoldersTree_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue is OpenFolderItem folder && !string.IsNullOrEmpty(folder.Path))
                ViewModel.SelectedFolder = folder;
        }

        /// <summary>
        /// A double click on a file is the same as the open (or save) button.
        /// </summary>
        private void FilesList_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ViewModel.SelectedFile != null)
                ViewModel.Confirm(OpenDialogViewModelBase.FileDialogResult.Yes);
        }
    }
}
