using ZalraVo.Terminal.Logger;

namespace ZalraVo.Terminal.BusinessAdapter.QuoteSubscriptionManager
{
    /// <summary>
    /// The log sources the quote subscription code writes under.
    /// </summary>
    internal static class LogTags
    {
        public const LogSource QuoteSubscriptionTag = LogSource.Feeding;
    }
}
