/*
 * A node of the folder tree that lists its subfolders the first time Children is read and keeps
 * that list afterwards. Each child is itself an OpenFolderItem built from its directory path, so
 * the tree is read from disk one level at a time as nodes are opened. Roots derived from it
 * replace Children with a plain settable property, so they skip this loading.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Directory = System.IO.Directory;
using DirectoryNotFoundException = System.IO.DirectoryNotFoundException;
using Path = System.IO.Path;
using System.Windows.Media;

using Lorrivex.Controls.Utilities;
using ZalraVo.Terminal.Misc.ViewModels;

namespace Lorrivex.Controls.Model
{
    /// <summary>
    ///  Data model for folder view item.
    /// </summary>
    public class OpenFolderItem : ViewModelBase
    {
        private ICollection<OpenFolderItem> _Children;
        private bool _IsSelected;
        private bool _IsExpanded;

        public OpenFolderItem()
        {
        }

        public OpenFolderItem(string path)
        {
            Path = path;
        }

        /// <summary>
        /// Name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Path.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Icon image.
        /// </summary>
        public ImageSource Image { get; set; }

        /// <summary>
        /// Child items.
        /// </summary>
        public virtual ICollection<OpenFolderItem> Children
        {
            get
            {
                // LoadChildren never returns null, so each node reads its directory only once.
                // Later changes on disk are not seen by that node.
                if (_Children == null)
                {
                    _Children = LoadChildren();
                }

                return _Children;
            }

            set
            {
            }
        }

        private ICollection<OpenFolderItem> LoadChildren()
        {
            ICollection<OpenFolderItem> folders = new List<OpenFolderItem>();

            // Access denial, a null, empty or malformed path, a missing folder and other I/O
            // failures from the listing all end quietly. Each of these leaves the node with no
            // children instead of throwing to the caller.
            try
            {
                string[] directories = Directory.GetDirectories(Path);
                foreach (string directory in directories)
                {
                    OpenFolderItem folder = new OpenFolderItem(directory);
                    folder.Name = System.IO.Path.GetFileName(directory);
                    folder.Image = FileInfoHelper.GetFolderImage(false);

                    folders.Add(folder);
                }
            }
            catch (System.UnauthorizedAccessException)
            {
            }
            catch (System.ArgumentException)
            {
            }
            catch (DirectoryNotFoundException)
            {
            }
            catch (System.IO.IOException)
            {
            }

            // The result is copied into a read-only wrapper, so callers cannot add or remove
            // children from the cached list.
            return new ReadOnlyCollection<OpenFolderItem>(new List<OpenFolderItem>(folders));
        }
    }
}
