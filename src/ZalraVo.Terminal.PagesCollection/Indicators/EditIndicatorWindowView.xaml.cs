/*
 * Hosts the dialog for editing one indicator window. It builds a view model around the passed
 * window and binds it as the data context. When the view model raises SaveChanges, the dialog
 * closes with a true result; closing any other way leaves DialogResult unset, which callers treat
 * as cancel.
 */
using System;
using System.ComponentModel;
using System.Windows;
using ZalraVo.Terminal.Settings.Templates;

namespace ZalraVo.Terminal.PagesCollection.Indicators
{
    /// <summary>
    /// Interaction logic for EditIndicatorWindowView.xaml
    /// </summary>
    public partial class EditIndicatorWindowView : Window
    {
        private EditIndicatorWindowViewModel _viewModel;

        public IndicatorWindow IndicatorWindow => _viewModel?.Model;

        public EditIndicatorWindowView(IndicatorWindow window)
        {
            InitializeComponent();
            _viewModel = new EditIndicatorWindowViewModel(window);
            _viewModel.SaveChanges += ViewModelOnSaveChanges;
            DataContext = _viewModel;
        }

        private void ViewModelOnSaveChanges(object sender, EventArgs eventArgs)
        {
            this.DialogResult = true;
            Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (_viewModel != null)
            {
                // Detaches the handler so the view model no longer calls back into this closed
                // window.
                _viewModel.SaveChanges -= ViewModelOnSaveChanges;
            }
        }
    }
}
