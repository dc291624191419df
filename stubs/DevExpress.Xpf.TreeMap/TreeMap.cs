// Stand-in for DevExpress WPF, which no registry serves: the tree map control, which lays its items out as equal tiles coloured by its colorizer, its items and the palette colorizer base that picks an item's colour.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/treemap", "DevExpress.Xpf.TreeMap")]

namespace DevExpress.Xpf.TreeMap
{
    /// <summary>
    /// Each item of ItemsSource is a tile of equal size: a TreeMapItemPanel whose DataContext is a
    /// TreeMapItem tagged with the item, showing the item through ItemTemplate, its background the
    /// colour the Colorizer gives.
    /// </summary>
    public class TreeMapControl : ItemsControl
    {
        public static readonly DependencyProperty ColorizerProperty =
            DependencyProperty.Register("Colorizer", typeof(TreeMapPaletteColorizerBase), typeof(TreeMapControl), new PropertyMetadata(null, (d, e) => ((TreeMapControl)d).ColorizeItems()));

        public TreeMapControl()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(UniformGrid)));
        }

        public TreeMapPaletteColorizerBase Colorizer
        {
            get { return (TreeMapPaletteColorizerBase)GetValue(ColorizerProperty); }
            set { SetValue(ColorizerProperty, value); }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeMapItemPanel();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            var panel = (TreeMapItemPanel)element;
            panel.DataContext = new TreeMapItem { Tag = item };
            panel.Children.Clear();
            panel.Children.Add(new ContentPresenter { Content = item, ContentTemplate = ItemTemplate });
            Colorize(panel);
        }

        /// <summary>
        /// Repaints every tile after the items' values changed.
        /// </summary>
        private void ColorizeItems()
        {
            foreach (var item in Items)
            {
                if (ItemContainerGenerator.ContainerFromItem(item) is TreeMapItemPanel panel)
                    Colorize(panel);
            }
        }

        private void Colorize(TreeMapItemPanel panel)
        {
            var color = Colorizer?.GetItemColor((TreeMapItem)panel.DataContext, null);
            panel.Background = color.HasValue ? new SolidColorBrush(color.Value) : null;
        }
    }

    public class TreeMapItem : DependencyObject
    {
        public object Tag { get; set; }
    }

    public class TreeMapItemPanel : Grid
    {
    }

    public class TreeMapItemGroupInfo
    {
    }

    public class GroupDefinitionCollection : ObservableCollection<object>
    {
    }

    /// <summary>
    /// Its copies are made by CreateObject, so a subclass keeps its type when cloned.
    /// </summary>
    public abstract class TreeMapDependencyObject : Freezable
    {
        protected override Freezable CreateInstanceCore()
        {
            return CreateObject();
        }

        protected abstract TreeMapDependencyObject CreateObject();
    }

    public abstract class TreeMapPaletteColorizerBase : TreeMapDependencyObject
    {
        /// <summary>
        /// Null leaves the colour to the palette.
        /// </summary>
        public virtual Color? GetItemColor(TreeMapItem item, TreeMapItemGroupInfo group)
        {
            return null;
        }
    }
}
