using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace ZalraVo.Terminal.Common.Extensions
{
    public static partial class VisualTreeExtensions
    {
        /// <summary>
        /// The nearest ancestor of type T, the element itself not counted. The visual tree is
        /// followed where there is one, the logical tree where not (e.g. from a pane in a floating
        /// window). Null when there is none.
        /// </summary>
        public static T GetParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            var parent = GetParent(element);
            while (parent != null && !(parent is T))
                parent = GetParent(parent);

            return parent as T;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            if (element == null)
                return null;

            var parent = element is Visual || element is Visual3D ? VisualTreeHelper.GetParent(element) : null;
            return parent ?? LogicalTreeHelper.GetParent(element);
        }
    }
}
