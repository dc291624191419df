/*
 * Receives FeedTick values through OnTick, and IFeeding takes it for quote subscriptions.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface IQuoteSubscriber
    {
        void OnTick(FeedTick tick);
    }
}
