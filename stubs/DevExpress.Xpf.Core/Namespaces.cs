// Stand-in for DevExpress WPF, which no registry serves: namespaces that callers import but take nothing from.
namespace DevExpress.Xpf.Core.ServerMode
{
    internal static class NamespaceMarker
    {
    }
}

namespace DevExpress.Xpf.CodeView
{
    internal static class NamespaceMarker
    {
    }
}
