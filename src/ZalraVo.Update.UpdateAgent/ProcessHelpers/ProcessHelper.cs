/*
 * Finds, checks and kills processes on the local machine. Single processes are looked up by id
 * through System.Diagnostics. Processes of an executable come from a WMI query on Win32_Process,
 * and each row becomes a ProcessInfo whose owner is read through the WMI GetOwner method.
 * IsProcessRunning on a string is true exactly when that query returns at least one row.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;

namespace ZalraVo.Update.UpdateAgent.ProcessHelpers
{
    public static class ProcessHelper
    {
        /// <summary>
        /// Unlike IsProcessRunning, an id that names no process is not caught here: GetProcessById
        /// throws ArgumentException.
        /// </summary>
        public static void KillProcess(int processId)
        {
            using (var process = Process.GetProcessById(processId))
            {
                process.Kill();
            }
        }

        /// <summary>
        /// A process id that names no process, -1 among them, is not running.
        /// </summary>
        public static bool IsProcessRunning(this int processId)
        {
            try
            {
                using (var process = Process.GetProcessById(processId))
                {
                    return !process.HasExited;
                }
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        public static bool IsProcessRunning(this string executable)
        {
            return executable.GetWmiProcesses().Count > 0;
        }

        /// <summary>
        /// The processes started from the executable: matched by full path when one is given,
        /// otherwise by file name.
        /// </summary>
        public static List<ProcessInfo> GetWmiProcesses(this string executable)
        {
            // "C:\App\app.exe" is rooted and is matched on ExecutablePath; "app.exe" or
            // "bin\app.exe" is not rooted, so only its file name "app.exe" is matched on Name.
            var byPath = Path.IsPathRooted(executable);
            // WQL string literals escape with a backslash, so C:\App\app.exe becomes
            // C:\\App\\app.exe and a quote becomes \'. Backslashes are doubled first, so the
            // backslash added before a quote is not doubled again.
            var query = string.Format("SELECT ProcessId, ExecutablePath FROM Win32_Process WHERE {0} = '{1}'",
                byPath ? "ExecutablePath" : "Name",
                (byPath ? executable : Path.GetFileName(executable)).Replace("\\", "\\\\").Replace("'", "\\'"));

            var processes = new List<ProcessInfo>();
            using (var searcher = new ManagementObjectSearcher(query))
            using (var results = searcher.Get())
            {
                foreach (ManagementObject process in results)
                {
                    // Each ManagementObject is disposed once its values have been copied into the
                    // ProcessInfo.
                    using (process)
                    {
                        processes.Add(new ProcessInfo
                        {
                            ProcessId = Convert.ToInt32(process["ProcessId"]),
                            ExecutablePath = process["ExecutablePath"] as string,
                            Owner = GetOwner(process)
                        });
                    }
                }
            }
            return processes;
        }

        private static string GetOwner(ManagementObject process)
        {
            try
            {
                // GetOwner fills [user, domain] and returns 0 on success.
                var owner = new object[2];
                if (Convert.ToInt32(process.InvokeMethod("GetOwner", owner)) != 0)
                    return null;
                // User "svc" in domain "HOST" gives "HOST\svc"; an empty or missing domain gives
                // just "svc".
                return string.IsNullOrEmpty(owner[1] as string) ? owner[0] as string : owner[1] + "\\" + owner[0];
            }
            catch (ManagementException)
            {
                // A WMI error while asking leaves the owner null rather than failing the whole
                // list.
                return null;
            }
        }
    }
}
