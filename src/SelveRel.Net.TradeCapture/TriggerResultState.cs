namespace SelveRel.Net.TradeCapture
{
    /// <summary>
    /// Describes the status of contingent order's time of activation
    /// </summary>
    public enum TriggerResultState : uint
    {
        /// <summary>
        /// Contingent order's condition is yet to be evaluated
        /// </summary>
        Expected = 1,

        /// <summary>
        /// Contingent order triggered
        /// </summary>
        Triggered = 2,

        /// <summary>
        /// Contingent order triggering attempt failed
        /// </summary>
        Failed = 3,

        /// <summary>
        /// Contingent order cancelled or expired
        /// </summary>
        Canceled = 4,
    }
}
