/*
 * Builds the fixed root nodes of the folder tree for Favorites, Libraries and Network, alongside
 * the Computer root inherited from the base model. Each method returns a new OpenFolderRoot with
 * its name and icon set directly. Only Favorites fills its children, from the shortcut files in
 * the user's Links folder. Libraries and Network return roots with no children assigned.
 */
using System.Collections.Generic;

using System.IO;

using Directory = System.IO.Directory;
using Environment = System.Environment;

using Lorrivex.Controls.Utilities;

namespace Lorrivex.Controls.Model
{
    /// <summary>
    /// Model for data used by dialog.
    /// </summary>
    internal class OpenDialogModel : OpenDialogModelBase
    {
        /// <summary>
        /// Each shortcut file becomes one child whose Path is the resolved target but whose icon
        /// comes from the shortcut file itself. Files that are not shortcuts are skipped. If the
        /// Links folder does not exist, Children is never assigned and stays null rather than
        /// empty.
        /// </summary>
        public OpenFolderRoot GetFavorites()
        {
            OpenFolderRoot folder = new OpenFolderRoot();
            folder.Name = "Favorites";
            folder.Image = FileInfoHelper.GetFavoritesImage(false);
            folder.Path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Links");
            if (Directory.Exists(folder.Path))
            {
                List<OpenFolderItem> children = new List<OpenFolderItem>();
                foreach (string file in Directory.GetFiles(folder.Path))
                {
                    if (ShortcutHelper.IsShortcut(file))
                    {
                        OpenFolderItem item = new OpenFolderItem();
                        string shortcut = ShortcutHelper.ResolveShortcut(file);
                        item.Path = shortcut;
                        item.Name = Path.GetFileNameWithoutExtension(file);
                        item.Image = FileInfoHelper.GetImage(file, false);
                        children.Add(item);
                    }
                }
                folder.Children = children;
            }

            return folder;
        }

        public OpenFolderRoot GetLibraries()
        {
            OpenFolderRoot folder = new OpenFolderRoot();
            folder.Name = "Libraries";
            folder.Image = FileInfoHelper.GetLibrariesImage(false);

            bool isMinWin7 = PlatformHelper.IsMinWin7;

            return folder;
        }

        public OpenFolderRoot GetNetwork()
        {
            OpenFolderRoot folder = new OpenFolderRoot();
            folder.Name = "Network";
            folder.Image = FileInfoHelper.GetNetworkNeighborhoodImage(false);

            return folder;
        }
    }
}
