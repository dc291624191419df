/*
 * Asks whether to restart now or later after an update. The result is returned through its own
 * DialogResult enum property, not Window's bool result. Cancel is the starting value, so closing
 * the window any way other than the two buttons reports Cancel.
 */
using System.Windows;

namespace ZalraVo.Terminal.PagesCollection.Update
{
    /// <summary>
    /// Interaction logic for NewUpdateRestartDialog.xaml
    /// </summary>
    public partial class NewUpdateRestartDialog : Window
    {
        public enum RestartDialogResult
        {
            Restart,
            Later,
            Cancel
        }

        /// <summary>
        /// Setting true collapses button1 and zeroes button2's margin. Setting false does nothing,
        /// so the button cannot be shown again.
        /// </summary>
        public bool HideRestartBtn
        {
            set
            {
                if (value)
                {
                    button1.Visibility = Visibility.Collapsed;
                    button2.Margin = new Thickness(0);
                }                   
            }
        }
              
        public NewUpdateRestartDialog.RestartDialogResult DialogResult { get; private set; }

        public NewUpdateRestartDialog()
        {
            DialogResult = RestartDialogResult.Cancel;
            // The view binds to this window itself.
            DataContext = this;
            InitializeComponent();
        }    

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = RestartDialogResult.Restart;
            Close();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = RestartDialogResult.Later;
            Close();
        }
    }
}
