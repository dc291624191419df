/*
 * Code-behind for a WPF user control that loads its XAML content and stops a tree item from
 * collapsing by expanding it again.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalraVo.Terminal.AlgoServers.Views
{
    /// <summary>
    /// Interaction logic for AlgoServersList.xaml
    /// </summary>
    public partial class AlgoServersList : UserControl
    {
        public AlgoServersList()
        {
            InitializeComponent();
        }


        private void algoServersRootTreeItem_Collapsed(object sender, RoutedEventArgs e)
        {
            // The sender is the element the handler is attached to, and the null check skips
            // senders that are not tree items.
            var treeItem = sender as TreeViewItem;
            if (treeItem != null)
                treeItem.IsExpanded = true;
        }
    }
}
