/*
 * Holds one bar subscriber with the mode and module name copied from its subscribe request; Update
 * reports whether the mode really changed, and Reset drops only the subscriber reference, leaving
 * mode and name for ToString.
 */
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.BusinessAdapter.BarSubscription
{
    public class BarSubscriberModel
    {
        public IBarSubscriber BarSubscriber { get; private set; }
        public BarSubscriptionMode Mode { get; private set; }
        public string ModuleName { get; private set; }

        public BarSubscriberModel(ModuleBarSubscribeRequest request)
        {
            BarSubscriber = request.BarSubscriber;
            Mode = request.Mode;
            ModuleName = request.ModuleName.ToString();
        }

        public bool Update(BarSubscriptionMode mode)
        {
            // Returns true only on a real change, so setting the same mode twice gives false the
            // second time.
            if (Mode != mode)
            {
                Mode = mode;
                return true;
            }

            return false;
        }

        public void Reset()
        {
            BarSubscriber = null;
        }

        public override string ToString()
        {
            return $"{ModuleName}";
        }
    }
}
