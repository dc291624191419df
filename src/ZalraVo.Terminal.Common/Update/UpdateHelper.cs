/*
 * UpdateHelper reports facts about the running program's entry assembly: its version, a display
 * string for that version, and its build date. The build date comes from the linker timestamp in
 * the PE header of the assembly file. It also builds an HTTPS address from a server name and a
 * port-and-path suffix.
 */
using System;
using System.IO;
using System.Reflection;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.Common.Update
{
    public static class UpdateHelper
    {
        /// <summary>
        /// Reads the version from Assembly.GetEntryAssembly on every access, not from the assembly
        /// that contains this class.
        /// </summary>
        public static Version Version
        {
            get 
            {
                Assembly assembly = Assembly.GetEntryAssembly();
                return assembly.GetName().Version;
            }
        }

        public static DateTime BuildDate
        {
            get { return GetLinkerTimestamp(); }
        }

        public static string GetVersionString(Version version)
        {
            if (version == null)
                throw new ArgumentNullException("version");
            return string.Format("{0}.{1} {2} {3}",
                version.Major,
                version.Minor,
                LocalizeDictionary.GetLocalizedString("Strings", "build").ToLower(),
                version.Build);
        }

        /// <summary>
        /// Inserts no separator, so portAndPath must begin with ":" or "/" itself. A null or empty
        /// server returns null.
        /// </summary>
        public static string MakeUpdateAddress(string server, string portAndPath)
        {
            if (string.IsNullOrEmpty(server))
                return null;

            return string.Format("https://{0}{1}", server, portAndPath);
        }

        /// <summary>
        /// Offset 60 of a PE file holds the position of the PE signature. The timestamp sits 8
        /// bytes after it, past the 4-byte signature and the machine and section-count fields, and
        /// counts seconds since 1970 UTC. It is converted to local time before returning.
        /// </summary>
        private static DateTime GetLinkerTimestamp()
        {
            string fileName = Assembly.GetEntryAssembly().Location;
            const int fileHeaderStart = 60;
            const int linkerTimestampStart = 8;
            byte[] rawPeHeaderData = new byte[2048];
            Stream stream = null;

            try
            {
                stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                stream.Read(rawPeHeaderData, 0, 2048);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            int headerPos = BitConverter.ToInt32(rawPeHeaderData, fileHeaderStart);
            int linkerTimestampPos = headerPos + linkerTimestampStart;
            int secondsSince1970 = BitConverter.ToInt32(rawPeHeaderData, linkerTimestampPos);
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
            dt = dt.AddSeconds(secondsSince1970);
            dt = TimeZoneInfo.ConvertTimeFromUtc(dt, TimeZoneInfo.Local);
            return dt;
        }
    }
}
