/*
 * Behavior that gives a TreeView a bindable, two-way SelectedItem. A selection in the tree copies
 * the new data item into the property. Setting the property walks the realized item containers
 * depth first and selects the first one whose DataContext equals the value, so a bound view-model
 * can drive the tree's selection.
 */
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace ZalraVo.Terminal.PagesCollection.Indicators
{
    public class TreeViewSelectedItemBlendBehavior : Behavior<TreeView>
    {
        /// <summary>
        /// Binds two-way by default, so a plain binding carries tree selection back to the source.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem",
            typeof(object), typeof(TreeViewSelectedItemBlendBehavior),
            new FrameworkPropertyMetadata(null,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.SelectedItemChanged += OnTreeViewSelectedItemChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            if (AssociatedObject != null)
            {
                AssociatedObject.SelectedItemChanged -= OnTreeViewSelectedItemChanged;
            }
        }


        private void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Writing the property also runs OnSelectedItemChanged, which searches the tree again
            // and reselects the item just chosen.
            SelectedItem = e.NewValue;
        }

        private static void OnSelectedItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var treeView = (sender as TreeViewSelectedItemBlendBehavior)?.AssociatedObject;
            if (treeView == null) return;
            // A null value clears IsSelected only on top-level entries that are themselves
            // TreeViewItems, not on generated containers.
            if (e.NewValue == null)
            {
                foreach (TreeViewItem tvi in treeView.Items.OfType<TreeViewItem>())
                {
                    tvi.SetValue(TreeViewItem.IsSelectedProperty, false);
                }
            }

            if (e.NewValue is TreeViewItem item)
            {
                item.SetValue(TreeViewItem.IsSelectedProperty, true);
            }
            else
            {
                // TreeView gives no public access to its items panel, so the non-public ItemsHost
                // property is read by reflection. Only containers already in that panel are
                // searched, and with no panel nothing is selected.
                var panel = treeView.GetType()
                    .GetProperty("ItemsHost", BindingFlags.NonPublic | BindingFlags.Instance)
                    ?.GetValue(treeView) as Panel;
                if (panel == null) return;
                foreach (TreeViewItem tvi in panel.Children.OfType<TreeViewItem>())
                {
                    if (CheckTreeViewItem(tvi, e.NewValue)) return;
                }
            }

        }

        /// <summary>
        /// Depth-first search that selects and focuses the first container whose DataContext equals
        /// the value, then returns true so callers stop at that match.
        /// </summary>
        public static bool CheckTreeViewItem(TreeViewItem treeViewItem, object selectedValue)
        {

            if (treeViewItem.DataContext.Equals(selectedValue))
            {
                treeViewItem.SetValue(TreeViewItem.IsSelectedProperty, true);
                treeViewItem.Focus();

                return true;
            }
            foreach (object item in treeViewItem.Items)
            {
                if (item is TreeViewItem tvi)
                {
                    if (CheckTreeViewItem(tvi, selectedValue)) return true;
                }
                else
                {
                    // A data item has no container of its own, so its children are looked up in
                    // this item's generated panel; a missing panel ends the search of this branch
                    // with false.
                    var panel = treeViewItem.GetType()
                        .GetProperty("ItemsHost", BindingFlags.NonPublic | BindingFlags.Instance)
                        ?.GetValue(treeViewItem) as Panel;
                    if (panel == null) return false;
                    foreach (TreeViewItem generatedItem in panel.Children.OfType<TreeViewItem>())
                    {
                        if (CheckTreeViewItem(generatedItem, selectedValue)) return true;
                    }
                }
            }
            return false;
        }
    }
}
