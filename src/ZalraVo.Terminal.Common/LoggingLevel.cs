/*
 * Log levels that rise by value from Debug = 0 to Error = 3.
 */
namespace ZalraVo.Terminal.Common
{
    public enum LoggingLevel
    {
        Debug,
        Info,
        Warning,
        Error
    }
}
