/*
 * Wraps the shell's shortcut COM object. The constructor creates it, loads the .lnk through
 * IPersistFile and resolves it with the caller's flags. TargetPath then reads the target, and
 * Dispose releases the object.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace Lorrivex.Controls.Utilities
{
    /// <summary>
    /// These flags are handed unchanged to IShellLinkW.Resolve.
    /// </summary>
    internal enum LinkResolution
    {
        NoUI = 0x1
    }

    /// <summary>
    /// A shell shortcut (.lnk) read through the shell's IShellLink: the constructor loads and
    /// resolves it and TargetPath gives the file or folder it points to. Loading a file that is no
    /// shortcut throws.
    /// </summary>
    internal sealed class ShellLink : IDisposable
    {
        [ComImport, Guid("00021401-0000-0000-C000-000000000046")]
        private class CShellLink
        {
        }

        /// <summary>
        /// The placeholder methods keep their vtable slots in native order, so GetPath and Resolve
        /// reach the right entries; the placeholders must not be called or reordered.
        /// </summary>
        [ComImport, Guid("000214F9-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IShellLinkW
        {
            void GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cch, IntPtr pfd, uint fFlags);
            void GetIDList();
            void SetIDList();
            void GetDescription();
            void SetDescription();
            void GetWorkingDirectory();
            void SetWorkingDirectory();
            void GetArguments();
            void SetArguments();
            void GetHotkey();
            void SetHotkey();
            void GetShowCmd();
            void SetShowCmd();
            void GetIconLocation();
            void SetIconLocation();
            void SetRelativePath();
            void Resolve(IntPtr hwnd, uint fFlags);
        }

        private IShellLinkW _link;

        internal ShellLink(string path, LinkResolution resolution)
        {
            _link = (IShellLinkW)new CShellLink();
            ((IPersistFile)_link).Load(path, 0);
            _link.Resolve(IntPtr.Zero, (uint)resolution);
        }

        internal string TargetPath
        {
            get
            {
                // The buffer holds 260 characters, and its capacity is passed as cch.
                var path = new StringBuilder(260);
                _link.GetPath(path, path.Capacity, IntPtr.Zero, 0);
                return path.ToString();
            }
        }

        public void Dispose()
        {
            // A second Dispose does nothing; TargetPath cannot be read afterwards because _link is
            // null.
            if (_link != null)
            {
                Marshal.ReleaseComObject(_link);
                _link = null;
            }
        }
    }
}
