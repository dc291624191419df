/*
 * Contract every log destination implements to receive one message.
 */
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.Logger.LogWriters
{
    public interface ILogWriter
    {
        void WriteToLog(LogSource level, LoggingLevel severityLevel, string format, params object[] args);
    }
}
