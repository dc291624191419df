// Stand-in for DevExpress.Mvvm, which no registry serves: the namespaces the program imports without using a type of them.
namespace DevExpress.Mvvm.Native
{
    internal static class NamespaceMarker
    {
    }
}

namespace DevExpress.Mvvm.POCO
{
    internal static class NamespaceMarker
    {
    }
}

namespace DevExpress.Mvvm.UI.Interactions
{
    internal static class NamespaceMarker
    {
    }
}
