// Stand-in for Infragistics WPF, which no registry serves: the tab control, a plain WPF TabControl.
using System.Windows.Controls;

namespace Infragistics.Windows.Controls
{
    public class XamTabControl : TabControl
    {
    }
}
