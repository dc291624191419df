/*
 * Shows a folder-selection dialog bound to a CleanupViewModel built from the folder map and server
 * name; once it closes, the caller reads SelectedFolders for the ticked names.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZalraVo.Terminal.PagesCollection.CleanUpDialog;

namespace ZalraVo.Terminal.PagesCollection
{
    public partial class CleanupDialog : Window
    {
        private CleanupViewModel _vm;

        public CleanupDialog(Dictionary<string, decimal> _dFolders, string connectedServerName)
        {
            InitializeComponent();
            _vm = new CleanupViewModel(_dFolders, connectedServerName);
            DataContext = _vm;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            _vm.Reset();
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            _vm.Reset();
            Close();
        }

        /// <summary>
        /// Rebuilt from the view model on each read, in Folders order; it is empty when nothing is
        /// selected.
        /// </summary>
        public List<string> SelectedFolders { get { return _vm.Folders.Where(f => f.IsSelected).Select(f => f.Name).ToList(); } }
    }
}
