/*
 * Searches the WPF visual tree in three ways. It can walk down depth-first to find the first
 * descendant of a type or to collect all of them. It can test whether a pointer position falls
 * inside a visual's descendant bounds. It can climb upward to the outermost ancestor of a type.
 * The downward walks go through VisualTreeHelper, so they visit only visual children, and a null
 * start gives null or an empty list.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ZalraVo.Terminal.Common.Delegates;

namespace ZalraVo.Terminal.Common.Extensions
{
    public static partial class VisualTreeExtensions
    {
        /// <summary>
        /// Checks each child before descending into it, so the first match in depth-first pre-order
        /// wins. For example, a matching grandchild under child 0 beats a match at child 1.
        /// </summary>
        public static T GetFirstVisualChild<T>(this DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    var child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                        return (T)child;

                    var childItem = GetFirstVisualChild<T>(child);
                    if (childItem != null) return childItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps descending below a match, so matches nested inside other matches are also
        /// collected, each parent before its descendants.
        /// </summary>
        public static System.Collections.Generic.List<T> FindVisualChildren<T>(this DependencyObject depObj) where T : System.Windows.DependencyObject
        {
            var result = new System.Collections.Generic.List<T>();

            if (depObj != null)
            {
                for (var i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    var child = System.Windows.Media.VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                        result.Add((T)child);

                    var childListItems = FindVisualChildren<T>(child);
                    if (childListItems != null && childListItems.Count() > 0)
                    {
                        foreach (var visual in childListItems)
                            result.Add(visual);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The bounds are in theTarget's own coordinates, and the delegate is called with
        /// theTarget, so the point it returns must be relative to that visual.
        /// </summary>
        public static bool IsMouseOverPanel(this Visual theTarget, GetPosition position)
        {
            var bounds = VisualTreeHelper.GetDescendantBounds(theTarget);
            var point = position((IInputElement)theTarget);
            return bounds.Contains(point);
        }

        /// <summary>
        /// Keeps climbing through GetParentOfType until nothing is found and returns the last
        /// ancestor reached, which is the outermost one of type T. If there is none, it returns
        /// default.
        /// </summary>
        public static T GetLastParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            T result = default; // previous element
            T current = element.GetParentOfType<T>(); // current element

            if (current != null)
                while (current != null)
                {
                    result = current;
                    current = current.GetParentOfType<T>();
                }

            return result;
        }
    }
}
