/*
 * Appends log lines to a file whose name gets today's local date inserted before the extension.
 * The constructor fixes the name and creates its directory. WriteToLog calls OpenLog first, which
 * lazily opens the stream, and with SeparatedLog also rolls to a new dated file when the day
 * changes. The line itself is written on a background task. OpenLog, CloseLog and the write task
 * all lock on the instance, so they never use the stream at the same time.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.Logger.LogWriters
{
    public class LogFileWriter : ILogWriter
    {
        private StreamWriter _fStream;

        private string _filename;

        /// <summary>
        /// Default path is a Logs folder beside the entry assembly. It is used when the constructor
        /// gets no name.
        /// </summary>
        private string _originalFileName =
                Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Logs", "SeldaLinTrader.log");

        private DateTime _openedLogDate;

        private bool _separateLog;
        public bool SeparatedLog
        {
            get => _separateLog;
            set => _separateLog = value;
        }

        public string FileName
        {
            get => _filename;
            set
            {
                _originalFileName = value;
                // Keeps the undated name for later rolls and builds the dated one, e.g.
                // Logs/app.log becomes Logs/app-<today as yyyy-MM-dd>.log.
                _filename = Path.Combine(
                    Path.GetDirectoryName(_originalFileName),
                    string.Format("{0}-{1}{2}",
                    Path.GetFileNameWithoutExtension(_originalFileName),
                    DateTime.Now.Date.ToString("yyyy-MM-dd"),
                    Path.GetExtension(_originalFileName)));
            }
        }

        public LogFileWriter(bool separateLogFilesPerDay, string logFileName = null)
        {
            if (logFileName != null)
            {
                FileName = logFileName;
            }

            else
            {
                FileName = _originalFileName;
            }

            // MinValue guarantees the first OpenLog sees a date change when SeparatedLog is set.
            _openedLogDate = DateTime.MinValue;
            SeparatedLog = separateLogFilesPerDay;
            
            // The directory comes from the dated name, but both names share one directory.
            var directory = Path.GetDirectoryName(FileName);

            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                System.IO.Directory.CreateDirectory(directory);
        }

        public bool OpenLog()
        {
            try
            {
                lock (this)
                {
                    DateTime currentDate = DateTime.Now.Date;
                    // Opens when no stream exists yet, or with SeparatedLog whenever today differs
                    // from the date the current stream was opened. Without SeparatedLog, the dated
                    // name chosen at construction stays in use.
                    if (_fStream == null && FileName != null || SeparatedLog && currentDate != _openedLogDate)
                    {
                        
                        if (SeparatedLog)
                        {
                            if (_openedLogDate != DateTime.Now.Date)
                            {
                                // The old stream must be closed before FileName is reassigned,
                                // because reassigning recomputes the name with the new date.
                                CloseLog();
                                FileName = _originalFileName;
                            }
                        }                        
                        
                        // Append mode keeps earlier content of the same day, and AutoFlush puts
                        // each line on disk without an explicit flush.
                        _fStream = new StreamWriter(FileName, true) { AutoFlush = true };

                        _openedLogDate = DateTime.Now.Date;

                        _fStream.WriteLine(string.Format("{0,-28}Start logging", DateTime.UtcNow.ToString(TimeCommon.LoggingFormat)));
                    }
                }
            }
            catch (Exception)
            {
                // Any failure to open is reported as false, and WriteToLog then drops the message.
                return false;
            }
            return true;
        }

        public void CloseLog()
        {
            lock (this)
            {
                if (_fStream != null)
                {
                    _fStream.Close();
                    _fStream = null;
                }
            }
        }

        public void WriteToLog(LogSource source, LoggingLevel severityLevel, string format, params object[] args)
        {
            if (OpenLog())
            {
                // Only the write is deferred. The stream was opened synchronously above, so the
                // task may run after later calls, and line order between tasks is not fixed.
                Task.Factory.StartNew(() =>
                {
                    lock (this)
                    {
                        // The caller's format is first spliced in as plain text after the padded
                        // columns. A second formatting pass with args then resolves its
                        // placeholders.
                        string msg = string.Format("{0,-28}{1,-9}{2,-14}{3}", 
                                                TimeCommon.UtcNow.ToString(TimeCommon.LoggingFormat),
                                                severityLevel,
                                                source,
                                                format);

                        if (args != null)
                            _fStream.WriteLine(msg, args);
                        else
                            _fStream.WriteLine(msg);
                    }
                });
            }
        }
    }
}
