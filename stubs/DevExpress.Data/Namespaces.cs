// Stand-in for DevExpress WPF, which no registry serves: a namespace that callers import but take nothing from.
namespace DevExpress.Utils.Commands
{
    internal static class NamespaceMarker
    {
    }
}
