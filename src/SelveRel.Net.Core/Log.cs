using System;
using System.Threading;

namespace SelveRel.Net.Core
{
    /// <summary>
    /// One log file of a LogService. Every line carries the UTC time and its kind; the writing is
    /// done by the service's thread, so logging never blocks on the disk.
    /// </summary>
    internal class Log
    {
        private readonly LogService service_;
        private readonly ManualResetEventSlim closedEvent_ = new ManualResetEventSlim(true);
        private volatile bool opened_;

        public Log(LogService service, string fileName)
        {
            service_ = service;
            FileName = fileName;
        }

        public string FileName { get; }

        public void Open()
        {
            opened_ = true;
            closedEvent_.Reset();
        }

        /// <summary>
        /// Lines logged before Close are still written; later ones are dropped.
        /// </summary>
        public void Close()
        {
            if (!opened_)
                return;

            opened_ = false;
            if (!service_.Post(this, null))
                closedEvent_.Set();
        }

        /// <summary>
        /// Waits until the service has written the lines logged before Close and closed the file.
        /// </summary>
        public void Join()
        {
            closedEvent_.Wait();
        }

        public void LogError(string format, params object[] args) { Write("Error", format, args); }
        public void LogWarning(string format, params object[] args) { Write("Warning", format, args); }
        public void LogInfo(string format, params object[] args) { Write("Info", format, args); }
        public void LogEvent(string format, params object[] args) { Write("Event", format, args); }
        public void LogState(string format, params object[] args) { Write("State", format, args); }

        public void LogMessageIn(Message message) { Write("In", message.ToString(), null); }
        public void LogMessageOut(Message message) { Write("Out", message.ToString(), null); }

        internal void OnClosed()
        {
            closedEvent_.Set();
        }

        /// <summary>
        /// Without arguments the text is written as it is, so braces in an error message do not
        /// break the formatting.
        /// </summary>
        private void Write(string kind, string format, object[] args)
        {
            if (!opened_)
                return;

            string text = args == null || args.Length == 0 ? format : string.Format(format, args);
            service_.Post(this, string.Format("{0} {1,-7} {2}", Common.DateTimeToString(DateTime.UtcNow), kind, text));
        }
    }
}
