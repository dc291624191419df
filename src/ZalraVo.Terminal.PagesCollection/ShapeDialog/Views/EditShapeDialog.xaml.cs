using System.Windows;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.Views
{
    /// <summary>
    /// The property dialog of one drawing object: the tabs of its view model. The tabs edit the
    /// template in place; OK saves it and closes the dialog with true.
    /// </summary>
    public partial class EditShapeDialog : Window
    {
        private readonly EditShapeViewModel _viewModel;

        public EditShapeDialog(EditShapeViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            _viewModel.SaveShapeCommand.Execute(null);
            DialogResult = true;
        }
    }
}
