namespace SelveRel.Net.TradeCapture
{
    /// <summary>
    /// Describes supported types of dependency between contingent order activation and other orders' execution
    /// </summary>
    public enum ContingentOrderTriggerType : uint
    {
        /// <summary>
        /// Any order in the chain
        /// </summary>
        OrderActivation = 1,

        /// <summary>
        /// Last order in the chain
        /// </summary>
        OrderExecution = 2,

        /// <summary>
        /// Order in the chain that closes taker's position
        /// </summary>
        PositionClosing = 3
    }
}
