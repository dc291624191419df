// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: the library's folder and version, diagnostic dump files, and the device id it logs in with.
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ZalraVo.FDK.Common
{
    public static class Library
    {
        private static string _dumpOnErrorPath;
        private static bool _fullDumpOnError;
        private static bool _handlerAdded;

        /// <summary>The folder the library works from; the folder of its assembly until set.</summary>
        public static string Path { get; set; } = AppContext.BaseDirectory;

        public static string Version => typeof(Library).Assembly.GetName().Version.ToString();

        /// <summary>
        /// Writes the state of the process as text: its modules, threads and memory; the full
        /// dump adds the environment of the process.
        /// </summary>
        public static void WriteNormalDump(string path) => WriteDump(path, false, null);

        public static void WriteFullDump(string path) => WriteDump(path, true, null);

        /// <summary>From now on an unhandled exception writes a normal dump to the path.</summary>
        public static void WriteNormalDumpOnError(string path) => DumpOnError(path, false);

        public static void WriteFullDumpOnError(string path) => DumpOnError(path, true);

        private static void DumpOnError(string path, bool full)
        {
            lock (typeof(Library))
            {
                _dumpOnErrorPath = path;
                _fullDumpOnError = full;
                if (_handlerAdded)
                    return;
                _handlerAdded = true;
            }
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                string target;
                bool isFull;
                lock (typeof(Library))
                {
                    target = _dumpOnErrorPath;
                    isFull = _fullDumpOnError;
                }
                if (!string.IsNullOrEmpty(target))
                    WriteDump(target, isFull, e.ExceptionObject as Exception);
            };
        }

        private static void WriteDump(string path, bool full, Exception error)
        {
            var directory = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);

            var process = Process.GetCurrentProcess();
            var sb = new StringBuilder();
            sb.AppendLine($"Process {process.ProcessName} ({process.Id}), {DateTime.UtcNow:O} UTC, library {Version}");
            sb.AppendLine($"Working set {process.WorkingSet64}, private memory {process.PrivateMemorySize64}, managed heap {GC.GetTotalMemory(false)}");
            if (error != null)
                sb.AppendLine("Unhandled exception: " + error);
            sb.AppendLine("Threads:");
            foreach (ProcessThread thread in process.Threads)
                sb.AppendLine($"  {thread.Id} {thread.ThreadState}");
            sb.AppendLine("Modules:");
            foreach (ProcessModule module in process.Modules)
                sb.AppendLine("  " + module.FileName);
            if (full)
            {
                sb.AppendLine("Environment:");
                foreach (System.Collections.DictionaryEntry entry in Environment.GetEnvironmentVariables())
                    sb.AppendLine($"  {entry.Key}={entry.Value}");
            }
            File.WriteAllText(path, sb.ToString());
        }
    }

    public static class DeviceIdGenerator
    {
        /// <summary>The same id on every call on one machine for one user.</summary>
        public static string GetDeviceId()
        {
            var seed = Environment.MachineName + "\\" + Environment.UserName;
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(seed));
            return new Guid(hash.AsSpan(0, 16)).ToString("N");
        }
    }
}
