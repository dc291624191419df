/*
 * Severity levels passed to logger callbacks, from most to least verbose.
 */
namespace ZalraVo.Update.Common
{
    public enum LogLevels
    {
        Debug, Info, Error
    }
}
