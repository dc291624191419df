/*
 * Recognises and resolves shell shortcut files by opening them as ShellLink objects with
 * LinkResolution.NoUI.
 */
using System.IO;

namespace Lorrivex.Controls.Utilities
{
    internal static class ShortcutHelper
    {
        internal static bool IsShortcut(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }

            // A file counts as a shortcut only if opening it this way throws nothing. Any
            // exception means false.
            try
            {
                using (new ShellLink(path, LinkResolution.NoUI))
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        internal static string ResolveShortcut(string path)
        {
            // Missing files and files that are not shortcuts give an empty string, not null.
            string result = string.Empty;

            if (IsShortcut(path))
            {
                using (ShellLink shellLink = new ShellLink(path, LinkResolution.NoUI))
                {
                    result = shellLink.TargetPath;
                }
            }

            return result;
        }
    }
}
