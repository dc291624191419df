// Stand-in for DevExpress WPF, which no registry serves: the layout control as a stack panel of its children.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/layoutcontrol", "DevExpress.Xpf.LayoutControl")]

namespace DevExpress.Xpf.LayoutControl
{
    public class LayoutControl : StackPanel
    {
    }
}
