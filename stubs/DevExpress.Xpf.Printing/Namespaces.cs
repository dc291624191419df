// Stand-in for DevExpress WPF, which no registry serves: a namespace that callers import but take nothing from.
namespace DevExpress.Xpf.Printing.Preview
{
    internal static class NamespaceMarker
    {
    }
}
