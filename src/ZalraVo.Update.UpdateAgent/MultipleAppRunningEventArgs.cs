/*
 * Carries the processes that block an update to an event handler and carries the handler's choice
 * back, starting from Cancel. MultipleAppItem turns one process into a file name, a folder and
 * owner text for display.
 */
using System;
using System.Collections.Generic;
using ZalraVo.Update.UpdateAgent.ProcessHelpers;

namespace ZalraVo.Update.UpdateAgent
{
    public class MultipleAppItem
    {
        public string AppName { get; set; }
        public string AppPath { get; set; }
        public string UserName { get; set; }

        #region Constructors

        public MultipleAppItem()
        {
        }

        /// <summary>
        /// For example, ExecutablePath "C:\Apps\tool.exe" gives AppName "tool.exe" and AppPath
        /// "C:\Apps". If any step throws, the exception is swallowed and the remaining properties
        /// stay null.
        /// </summary>
        public MultipleAppItem(ProcessInfo processInfo)
        {
            try
            {
                AppName = System.IO.Path.GetFileName(processInfo.ExecutablePath);
                AppPath = System.IO.Path.GetDirectoryName(processInfo.ExecutablePath);
                UserName = processInfo.Owner != null ? processInfo.Owner.ToString() : null;
            }
            catch
            {
            }

        }

        #endregion

    }

    public class MultipleAppRunningEventArgs : EventArgs
    {
        public enum UserAnswer
        {
            Cancel,
            StopAll,
            Retry
        }

        public List<ProcessInfo> Processes { get; private set; }

        public UserAnswer Answer { get; set; }

        #region Constructors

        public MultipleAppRunningEventArgs(List<ProcessInfo> processes)
        {
            Processes = processes;
            // A handler that never sets Answer therefore reports Cancel.
            Answer = UserAnswer.Cancel;
        }

        #endregion
    }
}
