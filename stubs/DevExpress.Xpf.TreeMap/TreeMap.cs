// Stand-in for DevExpress WPF, which no registry serves: the tree map control, its items and the palette colorizer base that picks an item's colour.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/treemap", "DevExpress.Xpf.TreeMap")]

namespace DevExpress.Xpf.TreeMap
{
    public class TreeMapControl : Control
    {
    }

    public class TreeMapItem : DependencyObject
    {
        public object Tag { get; set; }
    }

    public class TreeMapItemPanel : Panel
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
