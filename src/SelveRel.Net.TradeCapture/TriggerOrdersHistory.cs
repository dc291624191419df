/*
 * Declares two ServerContext subclasses, neither adding members; each constructor only forwards
 * waitable to the base.
 */
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public class TriggerHistoryUnsubscribeReportServerContext : ServerContext
    {
        public TriggerHistoryUnsubscribeReportServerContext(bool waitable) : base(waitable)
        {
        }
    }

    /// <summary>
    /// Structurally identical to the class above; only the type itself differs.
    /// </summary>
    public class TriggerHistoryUnsubscribeRejectServerContext : ServerContext
    {
        public TriggerHistoryUnsubscribeRejectServerContext(bool waitable) : base(waitable)
        {
        }
    }
}
