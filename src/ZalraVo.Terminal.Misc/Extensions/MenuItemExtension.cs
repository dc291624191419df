/*
 * Menu item helpers: header text with underscores escaped by doubling, the WPF access-key escape,
 * and bulk adding of child items.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace ZalraVo.Terminal.Misc.Extensions
{
    public static class MenuItemExtension
    {
        public static void SetHeaderWithUnderscope(this MenuItem menuItem, string header)
        {
            try
            {
                menuItem.Header = header.Replace("_", "__");
            }
            catch { }
        }

        public static string GetHeaderWithUnderscope(this MenuItem menuItem)
        {
            try
            {
                // A null header makes ToString throw, and the catch returns an empty string.
                return menuItem.Header.ToString().Replace("__", "_");
            }
            catch { return string.Empty; }
        }

        public static void AddItemsRange(this MenuItem menuItem, IEnumerable<MenuItem> items)
        {
            // Items are added in enumeration order. A null sequence throws, since nothing here
            // catches it.
            foreach (var item in items)
                menuItem.Items.Add(item);
        }
    }
}
