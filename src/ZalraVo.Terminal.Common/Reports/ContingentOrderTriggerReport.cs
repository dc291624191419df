/*
 * Carries one record of a contingent order's trigger: which order, how and when it fires, the
 * outcome, and the order it places. Nullable members may stay unset.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Reports
{
    public class ContingentOrderTriggerReport
    {
        public string Id { get; set; }
        public long ContingentOrderId { get; set; }
        public DateTime TransactionTime { get; set; }
        public ContingentOrderTriggerType TriggerType { get; set; }
        public TriggerResultState TriggerState { get; set; }
        public DateTime? TriggerTime { get; set; }
        public long? OrderIdTriggeredBy { get; set; }
        /// <summary>
        /// The name and the Symbol object are set apart, and nothing here keeps them in step.
        /// </summary>
        public string SymbolName { get; set; }
        public Symbol Symbol { get; set; }
        public OrderType Type { get; set; }
        public OrderSide Side { get; set; }
        public decimal? Price { get; set; }
        public decimal? StopPrice { get; set; }
        public decimal Amount { get; set; }
        public long? RelatedOrderId { get; set; }
    }
}
