/*
 * Lets a user edit an indicator in a dialog window. The constructor creates the view model,
 * subscribes to its SaveChanges event and binds it as DataContext. When the view model raises
 * SaveChanges, the dialog closes with a true result, and closing unsubscribes the handler.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using ZalraVo.Terminal.Settings.Templates;

namespace ZalraVo.Terminal.PagesCollection.Indicators
{
    /// <summary>
    /// Interaction logic for EditIndicatorView.xaml
    /// </summary>
    public partial class EditIndicatorView : Window
    {
        public Indicator Indicator => _viewModel?.Indicator;

        private EditIndicatorViewModel _viewModel;

        public EditIndicatorView(Indicator indicator, IndicatorWindows windows, bool isChoosePositionAllowed)
        {
            InitializeComponent();

            _viewModel = new EditIndicatorViewModel(indicator, windows, isChoosePositionAllowed);
            // Released again in Window_Closing.
            _viewModel.SaveChanges += ViewModelOnSaveChanges;
            this.DataContext = _viewModel;

            if (indicator.Lines.Count == 0)
            {
                // if there are no lines, we show Inputs tab 
                tabInputs.IsSelected = true;
            }
        }

        private void ViewModelOnSaveChanges(object sender, EventArgs eventArgs)
        {
            // Reports success to the caller of ShowDialog.
            DialogResult = true;
            Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (_viewModel != null)
            {
                _viewModel.SaveChanges -= ViewModelOnSaveChanges;
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if (e.Uri != null)
            {
                try
                {
                    // UseShellExecute lets the operating system open the address with its default
                    // handler; any launch failure is silently ignored.
                    var psi = new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true };
                    Process.Start(psi);
                }
                catch { }
            }
            // Marking it handled stops the hyperlink from navigating on its own.
            e.Handled = true;
        }
    }
}
