/*
 * Builds the Computer root of the folder tree with one child per drive that reports itself ready,
 * so drives that are not ready are left out.
 */
using System.Collections.Generic;
using System.Text;

using System.IO;
using DirectoryInfo = System.IO.DirectoryInfo;

using Lorrivex.Controls.Utilities;

namespace Lorrivex.Controls.Model
{
    internal class OpenDialogModelBase
    {
        public OpenFolderRoot GetComputer()
        {
            OpenFolderRoot folder = new OpenFolderRoot();
            folder.Name = "Computer";
            folder.Image = FileInfoHelper.GetComputerImage(false);

            List<OpenFolderItem> children = new List<OpenFolderItem>();
            DriveInfo[] drives = DriveInfo.GetDrives();
            foreach (DriveInfo drive in drives)
            {
                if (drive.IsReady)
                {
                    // The label is the drive type, then the drive name minus its last character in
                    // parentheses, then the volume label. A fixed drive named C:\ with label
                    // System gives "Fixed (C:) System". An empty volume label leaves a trailing
                    // space.
                    StringBuilder displayName = new StringBuilder();
                        displayName.Append(drive.DriveType);
                        displayName.Append(" (");
                        displayName.Append(drive.Name, 0, drive.Name.Length - 1);
                        displayName.Append(") ");
                        displayName.Append(drive.VolumeLabel);

                    // Path keeps the full drive name with its trailing separator, and both the
                    // icon lookup and later child loading use it.
                    OpenFolderItem item = new OpenFolderItem(drive.Name);
                    item.Name = displayName.ToString();
                    item.Image = FileInfoHelper.GetSmallImage(item.Path, false);
                    children.Add(item);
                }
            }
            folder.Children = children;

            return folder;
        }
    }
}
