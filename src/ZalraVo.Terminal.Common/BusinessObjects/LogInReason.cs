/*
 * Tells a first log-in apart from a new log-in or a re-log-in.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum LogInReason
    {
        FirstLogIn, NewLogIn, ReLogIn
    }
}
