/*
 * Gets shell icons as frozen WPF images. Each public method picks the SHGetFileInfo flags, either
 * for a file-system path through GetPathImage or for a shell name turned into an item ID list
 * through GetShellFolderImage. Both hand the icon handle to ToImageSource, which copies it into a
 * bitmap and destroys the handle. No state is kept between calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Lorrivex.Controls.Utilities
{
    /// <summary>
    /// Shell icons of files, folders and the dialog's root folders: GetImage gives the 32-pixel
    /// icon, the others the 16-pixel one, and isOpen the opened look of a folder. An icon the
    /// shell cannot give is null.
    /// </summary>
    internal static class FileInfoHelper
    {
        /// <summary>
        /// Flags are OR'ed into uFlags of SHGetFileInfo; SHGFI_LARGEICON is zero, so leaving out
        /// SHGFI_SMALLICON is what picks the large icon.
        /// </summary>
        private const uint SHGFI_ICON = 0x100;
        private const uint SHGFI_LARGEICON = 0x0;
        private const uint SHGFI_SMALLICON = 0x1;
        private const uint SHGFI_OPENICON = 0x2;
        private const uint SHGFI_USEFILEATTRIBUTES = 0x10;
        private const uint SHGFI_PIDL = 0x8;
        /// <summary>
        /// The shell reads this attribute only when SHGFI_USEFILEATTRIBUTES is set, as in
        /// GetFolderImage, so the path it is given need not exist.
        /// </summary>
        private const uint FILE_ATTRIBUTE_DIRECTORY = 0x10;

        /// <summary>
        /// The sequential Unicode layout matches the native SHFILEINFO, and its size is passed as
        /// cbFileInfo; only hIcon is read here.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        /// <summary>
        /// The ID-list overload names the wide export explicitly, so both overloads call the same
        /// Unicode function that fills the Unicode-laid-out SHFILEINFO.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "SHGetFileInfoW")]
        private static extern IntPtr SHGetFileInfo(IntPtr pidl, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int SHParseDisplayName(string pszName, IntPtr pbc, out IntPtr ppidl, uint sfgaoIn, out uint psfgaoOut);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        internal static ImageSource GetImage(string path, bool isOpen) => GetPathImage(path, 0, SHGFI_LARGEICON | (isOpen ? SHGFI_OPENICON : 0));

        internal static ImageSource GetSmallImage(string path, bool isOpen) => GetPathImage(path, 0, SHGFI_SMALLICON | (isOpen ? SHGFI_OPENICON : 0));

        /// <summary>
        /// The icon of a plain folder, whatever folder it is.
        /// </summary>
        internal static ImageSource GetFolderImage(bool isOpen) => GetPathImage("folder", FILE_ATTRIBUTE_DIRECTORY, SHGFI_USEFILEATTRIBUTES | SHGFI_SMALLICON | (isOpen ? SHGFI_OPENICON : 0));

        internal static ImageSource GetFavoritesImage(bool isOpen) => GetShellFolderImage("shell:Links", isOpen);

        internal static ImageSource GetLibrariesImage(bool isOpen) => GetShellFolderImage("shell:Libraries", isOpen);

        internal static ImageSource GetComputerImage(bool isOpen) => GetShellFolderImage("shell:MyComputerFolder", isOpen);

        internal static ImageSource GetNetworkNeighborhoodImage(bool isOpen) => GetShellFolderImage("shell:NetworkPlacesFolder", isOpen);

        private static ImageSource GetPathImage(string path, uint attributes, uint flags)
        {
            // hIcon starts at zero in the new struct, so when the shell gives no icon,
            // ToImageSource returns null.
            var info = new SHFILEINFO();
            SHGetFileInfo(path, attributes, ref info, (uint)Marshal.SizeOf(info), SHGFI_ICON | flags);
            return ToImageSource(info.hIcon);
        }

        private static ImageSource GetShellFolderImage(string shellName, bool isOpen)
        {
            // SHParseDisplayName turns a shell: name into an item ID list; any nonzero HRESULT
            // returns null without asking for an icon.
            if (SHParseDisplayName(shellName, IntPtr.Zero, out var pidl, 0, out _) != 0)
                return null;

            try
            {
                var info = new SHFILEINFO();
                // SHGFI_PIDL tells the shell that the first argument is the ID list, not a path
                // string.
                SHGetFileInfo(pidl, 0, ref info, (uint)Marshal.SizeOf(info), SHGFI_PIDL | SHGFI_ICON | SHGFI_SMALLICON | (isOpen ? SHGFI_OPENICON : 0));
                return ToImageSource(info.hIcon);
            }
            finally
            {
                // The shell allocates the ID list with the COM task allocator, so it is freed
                // here, even when the icon conversion throws.
                Marshal.FreeCoTaskMem(pidl);
            }
        }

        /// <summary>
        /// Copies the icon into a frozen bitmap and frees the icon handle.
        /// </summary>
        private static ImageSource ToImageSource(IntPtr hIcon)
        {
            if (hIcon == IntPtr.Zero)
                return null;

            try
            {
                // The pixels are copied, so the bitmap stays valid after the handle is destroyed
                // below; Freeze makes it read-only and usable from any thread.
                var image = Imaging.CreateBitmapSourceFromHIcon(hIcon, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                image.Freeze();
                return image;
            }
            finally
            {
                // The icon handle from SHGetFileInfo is the caller's to free; destroying it in
                // finally frees it even if the conversion throws.
                DestroyIcon(hIcon);
            }
        }
    }
}
