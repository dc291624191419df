using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.Views
{
    /// <summary>
    /// The drawing objects of a chart: edit, delete or show the selected ones, or tick which are
    /// shown.
    /// </summary>
    public partial class ObjectsListDialog : Window
    {
        private readonly ObjectsListViewModel _viewModel;

        public ObjectsListDialog(ObjectsListViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
        }

        // The grid's selection is the view model's, so delete works on every selected row.
        private void ObjectsGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (ObjectViewModel item in e.RemovedItems)
                _viewModel.SelectedItems.Remove(item);
            foreach (ObjectViewModel item in e.AddedItems)
                _viewModel.SelectedItems.Add(item);
        }

        // A ticked or cleared object becomes the current one, and its change is saved.
        private void ObjectCheckBoxClick(object sender, RoutedEventArgs e)
        {
            _viewModel.SelectedItem = (ObjectViewModel)((FrameworkElement)sender).DataContext;
            if (_viewModel.ObjectSelectionChangedCommand.CanExecute(null))
                _viewModel.ObjectSelectionChangedCommand.Execute(null);
        }

        private void ObjectsGridMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (_viewModel.EditObjectCommand.CanExecute(null))
                _viewModel.EditObjectCommand.Execute(null);
        }
    }
}
