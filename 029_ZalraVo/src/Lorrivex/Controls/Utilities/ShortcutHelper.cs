using System.IO;

using Vanara.PInvoke;
using Vanara.Windows.Shell;

using Shell32 = Vanara.PInvoke.Shell32;

namespace Lorrivex.Controls.Utilities
{
    internal static class ShortcutHelper
    {
        /// <summary>
        /// Returns true only for an existing file that the shell reports as a link. Any failure
        /// during the shell lookup gives false instead of an exception.
        /// </summary>
        internal static bool IsShortcut(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }

            string directory = Path.GetDirectoryName(path);
            string fileName = Path.GetFileName(path);

            try
            {
                Shell32.IShellDispatch shell = (Shell32.IShellDispatch)new Shell32.Shell();
                Shell32.Folder folder = shell.NameSpace(directory);
                Shell32.FolderItem folderItem = folder.ParseName(fileName);

                if (folderItem != null)
                {
                    return folderItem.IsLink;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Returns an empty string, never null, when the path is not a shortcut. NoUI stops
        /// resolution from showing a dialog when the target cannot be found.
        /// </summary>
        internal static string ResolveShortcut(string path)
        {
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
