/*
 * Makes sure the directory named by the single argument exists, then has WMI compress it unless it
 * already has the Compressed attribute.
 */
using System;
using System.IO;
using System.Management;

namespace Compress
{
    class Program
    {
        static void Main(string[] args)
        {
            // /directory/path
            if (args.Length != 1)
                return;

            string directoryPath = args[0];

            if (!Directory.Exists(directoryPath))
                Directory.CreateDirectory(directoryPath);

            DirectoryInfo directoryInfo = new DirectoryInfo(directoryPath);

            if ((directoryInfo.Attributes & FileAttributes.Compressed) != FileAttributes.Compressed)
            {
                // Backslashes are doubled and single quotes escaped for the WMI object path, and
                // trailing backslashes are trimmed, so C:\Data\ becomes C:\\Data.
                ManagementObject obj = new ManagementObject("Win32_Directory.Name='" + directoryInfo.FullName.Replace("\\", "\\\\").TrimEnd('\\').Replace("'", "\\'") + "'");

                try
                {
                    ManagementBaseObject outParams = obj.InvokeMethod("Compress", null, null);
                    uint ret = (uint)outParams.Properties["ReturnValue"].Value;
                }
                finally
                {
                    // This runs even when InvokeMethod throws.
                    obj.Dispose();
                }
            }
        }
    }
}
