/*
 * Locates the application and update folders and lists the application's files. It turns each file
 * into a FileDescriptor with a relative path, size and hash so it can be compared with server
 * files. It also reads and writes small text files. The folder paths are static, so they are
 * shared by every instance in the process.
 */
using System;
using System.IO;
using System.Linq;
using ZalraVo.Update.UpdateServiceContract;
using ZalraVo.Update.UpdateServiceContract.Entities;

namespace ZalraVo.Update.UpdateAgent
{
    public class FileManager
    {
        /// <summary>
        /// Files with these extensions are never described, and the extension is lowercased before
        /// the check.
        /// </summary>
        private readonly string[] _excludedExtensions = new []{ ".pdb", ".log", ".dmp" };
        private static readonly string[] _updatingAppDataFolders = new[] { "Config", "Templates" };
        private static string _targetAppFolder;
        private static string _targetUpdateFolder;

        public static string TargetAppFolder
        {
            get
            {
                // Defaults to the parent of the base directory: "C:\App\bin\" is trimmed to
                // "C:\App\bin", giving "C:\App". Setting it to null or empty brings the default
                // back on the next read.
                if (string.IsNullOrEmpty(_targetAppFolder))
                    _targetAppFolder = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
                return _targetAppFolder;
            }
            set { _targetAppFolder = value; }
        }

        public static string TargetUpdateFolder
        {
            // Computed on each read until set, so it follows later changes to TargetAppFolder.
            // Setting it to null returns to that default.
            get { return _targetUpdateFolder ?? Path.Combine(TargetAppFolder, "Update"); }
            set { _targetUpdateFolder = value; }
        }

        public static string[] GetUpdatingAppDataFolders() { return _updatingAppDataFolders; }

        public string GetRelativeFileName(string basePath, string absolutePath)
        {
            // Drops the base and one separator: "C:\App" and "C:\App\bin\a.dll" give "bin\a.dll".
            return absolutePath.Substring(basePath.Length + 1);
        }

        public string[] GetAppFilesRawList()
        {
            return Directory.GetFiles(TargetAppFolder, "*.*", SearchOption.AllDirectories);
        }

        /// <summary>
        /// Returns null for excluded extensions, for files that no longer exist, and when the
        /// length cannot be read. A hash failure does not drop the file; it leaves the check code
        /// null.
        /// </summary>
        public FileDescriptor ToFileDescriptor(string filePath)
        {
            var fileInfo = new FileInfo(filePath);
            if (_excludedExtensions.Contains(fileInfo.Extension.ToLower()))
                return null;

            if (!fileInfo.Exists)
                return null;

            // The separator trim means a TargetAppFolder with or without a trailing separator
            // gives the same relative path.
            var relativePath = filePath.Substring(TargetAppFolder.Length).Trim(Path.DirectorySeparatorChar);

            long file_size;
            try
            {
                file_size = fileInfo.Length;
            }
            catch (Exception)
            {
                return null;
            }

            string file_checkCode;
            try
            {
                file_checkCode = CommonMethods.CalculateFileHash(filePath);
            }
            catch 
            {
                file_checkCode = null;
            }

            return new FileDescriptor(relativePath, file_size, file_checkCode, null, 0);
        }

        public void SaveTextFile(string fullName, string content)
        {
            // FileMode.Create replaces any existing content.
            using (var writer = new FileStream(fullName, FileMode.Create))
            {
                using (var sWriter = new StreamWriter(writer))
                {
                    sWriter.Write(content);
                }
            }
        }

        public string ReadTextFile(string fileName)
        {
            // Returns null instead of throwing when the file is missing.
            if (!File.Exists(fileName))
                return null;

            using (var stream = new FileStream(fileName, FileMode.Open))
            {
                using (var sw = new StreamReader(stream))
                {
                    return sw.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// A new file gets the content exactly. An existing file gets a line break, then the
        /// content, then another line break.
        /// </summary>
        public void AppendOrCreate(string fileName, string content)
        {
            if (!File.Exists(fileName))
            {
                SaveTextFile(fileName, content);
                return;
            }

            using (var stream = new FileStream(fileName, FileMode.Append))
            {
                using (var writer = new StreamWriter(stream))
                {
                    writer.WriteLine();
                    writer.WriteLine(content);
                }
            }
        }
    }
}
