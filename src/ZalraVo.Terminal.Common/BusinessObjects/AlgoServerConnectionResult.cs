/*
 * Immutable outcome of a server connection attempt: success flag, error text and whether only the
 * 2FA step failed.
 */
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoServerConnectionResult
    {
        public bool Success { get; }

        public string Error { get; }

        public bool Only2FAFailed { get; }


        public AlgoServerConnectionResult(bool success, string error, bool only2FAFailed)
        {
            Success = success;
            Error = error;
            Only2FAFailed = only2FAFailed;
        }


        /// <summary>
        /// Each access builds a new instance; InternalError looks up its localized message at that
        /// moment rather than once.
        /// </summary>
        public static AlgoServerConnectionResult NoError =>
            new AlgoServerConnectionResult(true, string.Empty, false);
        public static AlgoServerConnectionResult InternalError =>
            new AlgoServerConnectionResult(false,
                LocalizeDictionary.GetLocalizedString("Strings", "internalErrorSeeDetailsInLogs", null),
                false);
    }
}
