using System.Windows;

namespace ZalraVo.Terminal.PagesCollection.Update
{
    /// <summary>
    /// Offers a newer version for download. OK closes with true, Cancel or the close box with
    /// false; the check box is read by the caller after either.
    /// </summary>
    public partial class NewVersionDialog : Window
    {
        public string NewVersion { get; set; }

        public string CurrentVersion { get; set; }

        public bool DoNotCheckUpdatesUntilNextStart { get; set; }

        public NewVersionDialog()
        {
            InitializeComponent();
            // The caller sets the versions after construction, so the bindings start on load.
            Loaded += (sender, e) => DataContext = this;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
