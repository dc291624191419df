// Stand-in for DevExpress WPF, which no registry serves: the grid data controller's threading switch and the layout-serialization event arguments.
using System.ComponentModel;

namespace DevExpress.Xpf.Core
{
    public static class DXGridDataController
    {
        public static bool DisableThreadingProblemsDetection { get; set; }
    }
}

namespace DevExpress.Xpf.Core.Serialization
{
    public class AllowPropertyEventArgs : System.EventArgs
    {
        public AllowPropertyEventArgs(PropertyDescriptor property)
        {
            Property = property;
        }

        public PropertyDescriptor Property { get; }
    }
}
