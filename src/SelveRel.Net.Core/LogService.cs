using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace SelveRel.Net.Core
{
    /// <summary>
    /// One writer thread for the logs of a server or a client session. Lines are queued by the
    /// session threads and written in order; a line posted after Stop is dropped.
    /// </summary>
    internal class LogService
    {
        private readonly object mutex_ = new object();
        private readonly Queue<KeyValuePair<Log, string>> queue_ = new Queue<KeyValuePair<Log, string>>();
        private readonly Dictionary<Log, StreamWriter> writers_ = new Dictionary<Log, StreamWriter>();
        private string directory_;
        private bool stopping_;
        private Thread thread_;

        /// <summary>
        /// "%ts" in the directory stands for the start time, so each run of a server or session
        /// logs into a directory of its own.
        /// </summary>
        public void Start(string directory)
        {
            lock (mutex_)
            {
                if (thread_ != null)
                    throw new Exception("Log service is already started");

                directory_ = directory.Replace("%ts", DateTime.UtcNow.ToString("yyyyMMdd-HHmmss-fff"));
                Directory.CreateDirectory(directory_);
                stopping_ = false;
                thread_ = new Thread(WriterThread) { IsBackground = true, Name = "Log Writer Thread" };
                thread_.Start();
            }
        }

        /// <summary>
        /// The writer finishes the lines already queued, closes every file and exits.
        /// </summary>
        public void Stop()
        {
            lock (mutex_)
            {
                stopping_ = true;
                Monitor.Pulse(mutex_);
            }
        }

        public void Join()
        {
            Thread thread;
            lock (mutex_)
                thread = thread_;
            thread?.Join();
        }

        /// <summary>
        /// A null text closes the log's file. Returns false when the service no longer writes.
        /// </summary>
        internal bool Post(Log log, string text)
        {
            lock (mutex_)
            {
                if (thread_ == null || stopping_)
                    return false;

                queue_.Enqueue(new KeyValuePair<Log, string>(log, text));
                Monitor.Pulse(mutex_);
                return true;
            }
        }

        private void WriterThread()
        {
            for (; ; )
            {
                KeyValuePair<Log, string> entry;
                lock (mutex_)
                {
                    while (queue_.Count == 0 && !stopping_)
                    {
                        foreach (StreamWriter writer in writers_.Values)
                            Try(writer.Flush);
                        Monitor.Wait(mutex_);
                    }

                    if (queue_.Count == 0)
                        break;

                    entry = queue_.Dequeue();
                }

                if (entry.Value != null)
                    Write(entry.Key, entry.Value);
                else
                    CloseLog(entry.Key);
            }

            foreach (Log log in new List<Log>(writers_.Keys))
                CloseLog(log);
        }

        private void Write(Log log, string text)
        {
            StreamWriter writer;
            if (!writers_.TryGetValue(log, out writer))
            {
                try
                {
                    var stream = new FileStream(Path.Combine(directory_, log.FileName), FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete);
                    writer = new StreamWriter(stream);
                }
                catch (Exception)
                {
                    // A log that cannot be opened is not written; the session goes on without it.
                    writer = null;
                }
                writers_.Add(log, writer);
            }

            if (writer != null)
                Try(() => writer.WriteLine(text));
        }

        private void CloseLog(Log log)
        {
            StreamWriter writer;
            if (writers_.TryGetValue(log, out writer))
            {
                writers_.Remove(log);
                if (writer != null)
                    Try(writer.Dispose);
            }
            log.OnClosed();
        }

        private static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (IOException)
            {
            }
        }
    }
}
